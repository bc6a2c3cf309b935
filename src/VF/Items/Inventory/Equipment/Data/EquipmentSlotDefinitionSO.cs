using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    /// <summary>Names a slot (hand, second hand); categories point at it.</summary>
    public class EquipmentSlotDefinitionSO : ScriptableObject
    {
    }
}
