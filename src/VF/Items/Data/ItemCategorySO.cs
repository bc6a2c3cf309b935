using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>A kind of items (e.g. spears), compared by reference.</summary>
    public class ItemCategorySO : ScriptableObject
    {
    }
}
