/*
 * Holds one slot's state. HasItem depends only on ItemStack, not on GO. ItemStack can be set only
 * inside this assembly, as EquipmentPlayerManager does, and it keeps both in step.
 */
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    /// <summary>An equipment slot: the equipped stack and its shown object.</summary>
    public class EquipmentSlot
    {
        public EquipmentSlotDefinitionSO Definition { get; }
        public ItemStack ItemStack { get; internal set; }
        public GameObject GO { get; private set; }
        public bool HasItem => ItemStack != null;

        public EquipmentSlot(EquipmentSlotDefinitionSO p_definition) => Definition = p_definition;

        public void SetGO(GameObject p_go) => GO = p_go;
    }
}
