/*
 * Holds the player's item stacks in insertion order and refuses additions past capacity or with a
 * Guid already held. OnItemAdded fires for each accepted addition unless MuteNotifications was
 * called. Removals raise nothing.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public interface IInventoryObjectManager
    {
        void Add(ItemSchemeSO p_scheme);
        void Add(Item p_item, out ItemStack p_stack);
    }

    /// <summary>The player's stacks, up to a capacity; additions are announced unless muted.</summary>
    public class InventoryPlayerManager : LogicManager<IObjectContainer>, IInventoryObjectManager
    {
        private readonly List<ItemStack> _stacks = new();
        private readonly int _capacity;
        private bool _muted;

        public IReadOnlyList<ItemStack> Stacks => _stacks;

        public event Action<Item> OnItemAdded;

        public InventoryPlayerManager(IObjectContainer p_container, int p_capacity) : base(p_container) => _capacity = p_capacity;

        /// <summary>
        /// Makes a new item from the scheme and discards the resulting stack, so a refusal goes
        /// unreported.
        /// </summary>
        public void Add(ItemSchemeSO p_scheme) => Add(p_scheme.CreateEntityInstance(Container.Scene), out _);

        // The stack is null when the item was not added.
        public void Add(Item p_item, out ItemStack p_stack)
        {
            p_stack = new ItemStack(Container.Scene, p_item);
            p_stack = AddWithGuid(p_stack) ? p_stack : null;
        }

        // False when full or already holding an item with that Guid.
        public bool AddWithGuid(ItemStack p_stack)
        {
            // With a capacity of 20, the 21st stack is refused. The Guid check scans every held
            // stack.
            if (_stacks.Count >= _capacity || _stacks.Exists(x => x.Item.Guid == p_stack.Item.Guid))
            {
                return false;
            }

            _stacks.Add(p_stack);
            // Muting suppresses only the event; the stack is still added.
            if (!_muted)
            {
                OnItemAdded?.Invoke(p_stack.Item);
            }

            return true;
        }

        /// <summary>
        /// Removes by reference, first occurrence only. A stack that is not held is ignored.
        /// </summary>
        public void Remove(ItemStack p_stack) => _stacks.Remove(p_stack);

        public void MuteNotifications() => _muted = true;

        public void UnmuteNotifications() => _muted = false;
    }
}
