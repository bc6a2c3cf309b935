using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    public interface IEquippableItem
    {
        GameObject Prefab { get; }
    }

    /// <summary>The item (same scheme and Guid) with the prefab shown while it is equipped.</summary>
    public class UniversalEquipmentItem : Item, IEquippableItem
    {
        public GameObject Prefab { get; }

        public UniversalEquipmentItem(Item p_item, GameObject p_prefab) : base(p_item.Scheme, p_item.Guid)
        {
            Prefab = p_prefab;
        }
    }
}
