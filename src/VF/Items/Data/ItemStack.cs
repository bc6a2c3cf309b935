using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Items.Data
{
    /// <summary>An item as held in an inventory or an equipment slot.</summary>
    public class ItemStack
    {
        public Item Item { get; }

        public ItemStack(ISceneContainer p_scene, Item p_item) => Item = p_item;
    }
}
