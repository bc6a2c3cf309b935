/*
 * Equips item stacks on the player by spawning the item's prefab under a bone in the player's
 * hierarchy. The item's category, looked up in the project's EquippableItemCategoriesDatabase,
 * decides the slot, the bone and the object's name. A slot holds one stack, and equipping over it
 * unequips first, which raises OnUnequipped. Slot 0 is the hand and slot 1 the second hand, fixed
 * at construction.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    public interface IEquipmentObjectManager
    {
        event Action<EquipmentSlot, Item> OnUnequipped;
        EquipmentSlot GetHandSlot();
        EquipmentSlot GetSecondHandSlot();
        void UnEquip(EquipmentSlot p_slot);
        bool ForceEquipToSlot(ItemStack p_stack, EquippableItemCategorySO p_category, EquipmentSlot p_slot);
    }

    public interface IEquipmentPlayerManager
    {
        EquipmentSlot GetSlotForItem(Item p_item);
        void Equip(ItemStack p_stack);
        void EquipWithAnimation(ItemStack p_stack);
    }

    /// <summary>The player's hand and second-hand slots.</summary>
    public class EquipmentPlayerManager : LogicManager<IObjectContainer>, IEquipmentObjectManager, IEquipmentPlayerManager
    {
        private readonly EquipmentSlot[] _slots;

        public event Action<EquipmentSlot, Item> OnUnequipped;

        public EquipmentPlayerManager(IObjectContainer p_container, EquipmentSlotDefinitionSO p_hand, EquipmentSlotDefinitionSO p_secondHand) : base(p_container)
        {
            _slots = new[] { new EquipmentSlot(p_hand), new EquipmentSlot(p_secondHand) };
        }

        public EquipmentSlot GetHandSlot() => _slots[0];

        public EquipmentSlot GetSecondHandSlot() => _slots[1];

        public EquipmentSlot GetSlotForItem(Item p_item)
        {
            var category = GetCategory(p_item);
            // Null when the item has no category or no slot uses its slot definition. If both
            // slots share a definition, the hand slot wins.
            return category == null ? null : Array.Find(_slots, x => x.Definition == category.SlotDefinition);
        }

        public void Equip(ItemStack p_stack) => ForceEquipToSlot(p_stack, GetCategory(p_stack.Item), GetSlotForItem(p_stack.Item));

        // Then plays the category's first custom animation on the player's animator.
        public void EquipWithAnimation(ItemStack p_stack)
        {
            Equip(p_stack);
            var animations = GetCategory(p_stack.Item).CustomAnimationsData;
            if (animations.Length > 0)
            {
                // The first Animator found on the player or its descendants plays the state.
                Container.GameObject.GetComponentInChildren<Animator>().Play(animations[0].StateName);
            }
        }

        // Replaces what the slot holds; false when the item has no prefab.
        public bool ForceEquipToSlot(ItemStack p_stack, EquippableItemCategorySO p_category, EquipmentSlot p_slot)
        {
            if (p_stack.Item is not IEquippableItem equippable)
            {
                return false;
            }

            if (p_slot.HasItem)
            {
                // Unequipping first destroys the old object and reports the old item before the
                // new stack takes the slot.
                UnEquip(p_slot);
            }

            // On the descendant named after the category's bone, else on the root.
            var root = Container.GameObject.transform;
            // The search includes inactive children.
            var bone = Array.Find(root.GetComponentsInChildren<Transform>(true), x => x.name == p_category.boneDefinition?.BoneName);
            p_slot.ItemStack = p_stack;
            p_slot.SetGO(Object.Instantiate(equippable.Prefab, bone ?? root));
            p_slot.GO.name = p_category.GameObjectName;
            return true;
        }

        public void UnEquip(EquipmentSlot p_slot)
        {
            // Read before clearing so the event still receives the removed item, which means the
            // slot must hold a stack. Destroy takes effect at the end of the frame, but GO is
            // cleared at once.
            var item = p_slot.ItemStack.Item;
            Object.Destroy(p_slot.GO);
            p_slot.SetGO(null);
            p_slot.ItemStack = null;
            OnUnequipped?.Invoke(p_slot, item);
        }

        private EquippableItemCategorySO GetCategory(Item p_item) =>
            Container.Scene.Project.Databases.GetElement<EquippableItemCategoriesDatabase>().GetCategoryByItem(p_item);
    }
}
