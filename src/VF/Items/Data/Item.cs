using System;

namespace ElleLia.VF.Items.Data
{
    /// <summary>An item made from a scheme.</summary>
    public class Item
    {
        public ItemSchemeSO Scheme { get; }
        public Guid Guid { get; }
        public ItemCategorySO ItemCategory => Scheme.Category;
        public ItemID ID => new(Scheme.ElementID);

        public Item(ItemSchemeSO p_scheme, Guid p_guid)
        {
            Scheme = p_scheme;
            Guid = p_guid;
        }
    }

    /// <summary>The id of an item's kind: its scheme's ElementID.</summary>
    public readonly record struct ItemID(uint Value)
    {
        public uint GetUintID() => Value;
    }
}
