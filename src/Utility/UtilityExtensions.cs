/*
 * Extension helpers: an in-place random shuffle for lists, and a recursive layer change for
 * GameObject hierarchies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Utility
{
    public static class UtilityExtensions
    {
        public static void Shuffle<T>(this IList<T> p_list)
        {
            for (int i = p_list.Count - 1; i > 0; i--)
            {
                // Unity's integer Range excludes its maximum, so i + 1 lets an element stay in
                // place; this is Fisher–Yates, and every order is equally likely.
                int j = Random.Range(0, i + 1);
                (p_list[i], p_list[j]) = (p_list[j], p_list[i]);
            }
        }

        /// <summary>
        /// Sets the layer of every descendant, not of the object itself.
        /// </summary>
        public static void ChangeChildrenLayer(this GameObject p_gameObject, int p_layer)
        {
            for (int i = 0; i < p_gameObject.transform.childCount; i++)
            {
                var child = p_gameObject.transform.GetChild(i).gameObject;
                child.layer = p_layer;
                // The recursion reaches grandchildren and deeper.
                child.ChangeChildrenLayer(p_layer);
            }
        }
    }
}
