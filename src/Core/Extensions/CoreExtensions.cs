using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.Core.Extensions
{
    public static class CoreExtensions
    {
        /// <summary>
        /// The container of the GameObject that the property gives, or null when it has none.
        /// </summary>
        public static IObjectContainer GetContainer(this PropertyGetGameObject p_property, Args p_args)
        {
            var gameObject = p_property.Get(p_args);
            return gameObject != null && gameObject.TryGetComponent(out ObjectInstaller installer) ? installer.ObjectContainer : null;
        }

        public static T GetRandom<T>(this IList<T> p_list)
        {
            return p_list[Random.Range(0, p_list.Count)];
        }
    }
}
