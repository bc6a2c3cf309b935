/*
 * Per-category equip settings read by EquipmentPlayerManager. SlotDefinition picks the slot,
 * boneDefinition names the bone the object is parented to, GameObjectName renames the spawned
 * object, and EquipWithAnimation plays the first CustomAnimationsData state.
 */
using System;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    /// <summary>How items of a category are equipped.</summary>
    public class EquippableItemCategorySO : ScriptableObject
    {
        [Serializable]
        public class CustomAnimationData
        {
            public string StateName;
        }

        public ItemCategorySO ItemCategory;
        public EquipmentSlotDefinitionSO SlotDefinition;
        public EquipmentBoneDefinitionSO boneDefinition;
        public string GameObjectName;
        public CustomAnimationData[] CustomAnimationsData = Array.Empty<CustomAnimationData>();
        public bool CanBeShortcuted;
        public bool CanPlaySelectAnimation;
        public bool CanPlayDeselectAnimation;
    }
}
