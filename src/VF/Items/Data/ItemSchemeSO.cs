/*
 * Scheme assets describe a kind of item: its display data, its category, and an optional prefab
 * shown when the item is equipped.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [Serializable]
    public class ItemData
    {
        [SerializeField] private string _name;

        public string Name => _name;
    }

    /// <summary>A kind of item: makes its items, equippable ones when it has an equip prefab.</summary>
    public class ItemSchemeSO : DatabaseElementSO
    {
        [SerializeField] private ItemData _data = new();
        [SerializeField] private ItemCategorySO _category;
        [SerializeField] private GameObject _equipPrefab;

        public ItemData Data => _data;
        public ItemCategorySO Category => _category;

        /// <summary>
        /// Each call gets a fresh Guid, so two items of one scheme count as distinct in the
        /// inventory's Guid check. With an equip prefab, the item is wrapped as a
        /// UniversalEquipmentItem.
        /// </summary>
        public Item CreateEntityInstance(ISceneContainer p_scene)
        {
            var item = new Item(this, Guid.NewGuid());
            return _equipPrefab != null ? new UniversalEquipmentItem(item, _equipPrefab) : item;
        }
    }
}
