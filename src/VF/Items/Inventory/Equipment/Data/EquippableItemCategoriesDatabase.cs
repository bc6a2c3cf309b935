/*
 * Maps item categories to their equip settings through a serialized list rather than id-keyed
 * elements.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    public class EquippableItemCategoriesDatabase : DatabaseSO
    {
        [SerializeField] private List<EquippableItemCategorySO> _categories = new();

        // Categories have no ids, so none is a database element.
        public override IEnumerable<DatabaseElementSO> Elements => Array.Empty<DatabaseElementSO>();

        /// <summary>
        /// The first entry wins when two share a category. Null when none matches, which
        /// GetSlotForItem turns into no slot.
        /// </summary>
        public EquippableItemCategorySO GetCategoryByItem(Item p_item) => _categories.Find(x => x.ItemCategory == p_item.ItemCategory);
    }
}
