/*
 * Shows a speared fish on the player's spear and turns it into an inventory item when the player
 * lets go of it. EquipFishOnSpear blocks aiming and attacking, equips a temporary item stack built
 * from the fish's item scheme into the second hand slot, and reparents the fish object onto the
 * spear. The state ends through the hold interaction input or through unequipping the spear or the
 * temporary item. Ending it silently removes the temporary stack, adds the real fish item and
 * lifts the block. _fishOnSpearManager marks the active state, and each exit path clears it along
 * with the event subscriptions.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Tutorial.Notes.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    class FishingPlayerManager : LogicManager<IObjectContainer>, IFishingPlayerManager
    {
        public bool HasFishOnSpear => _fishOnSpearManager != null;

        public event Action<bool> OnToggledFishOnSpear;

        private readonly TakingFishFromSpearNoteSO _takingFishFromSpearNote;
        private readonly IInputSceneManager _inputSceneManager;

        private IAttackerPlayer _attackerManager;
        private InventoryPlayerManager _inventoryManager;
        private IEquipmentObjectManager _equipmentManager;
        
        private FishObjectManager _fishOnSpearManager;
        /// <summary>
        /// Shows the tutorial note only for the first fish in this manager's lifetime.
        /// </summary>
        private bool _firstEquipFish = true;
        /// <summary>
        /// Temporary stack that stands for the fish while it sits on the spear; UnequipFishHandle
        /// recognises the fish being unequipped by this stack's Item.
        /// </summary>
        private ItemStack _tempFishItemStack;
        
        public FishingPlayerManager(IObjectContainer p_container, TakingFishFromSpearNoteSO p_takingFishFromSpearNote) : base(p_container)
        {
            _takingFishFromSpearNote = p_takingFishFromSpearNote;
            _inputSceneManager = Container.Scene.GetElement<IInputSceneManager>(true);
        }

        public void InitializeElement()
        {
            _attackerManager = Container.GetElement<IAttackerPlayer>(true);
            _inventoryManager = Container.GetElement<InventoryPlayerManager>(true);
            _equipmentManager = Container.GetElement<IEquipmentObjectManager>(true);
        }
        
        internal void EquipFishOnSpear(FishObjectManager p_fish)
        {
            // Only one fish can be on the spear at a time; a second fish passed in is ignored.
            if (HasFishOnSpear)
            {
                return;
            }

            if (_firstEquipFish)
            {
                _firstEquipFish = false;
                Container.Scene.GetElement<Tutorial.Notes.Logic.ITutorialNotesSceneManager>(true).CreateNote(_takingFishFromSpearNote);
            }

            // Requires the hand slot to still hold a stack of the spear category, the same
            // condition the fish checked when it decided on a spear kill.
            EquipmentSlot handSlot = _equipmentManager.GetHandSlot();
            if (handSlot.ItemStack.Item.ItemCategory != p_fish.Data.SpearCategory)
            {
                Debug.LogError("Trying to create FishOnSpearController when player doesnt have equipped spear!");
                return;
            }
            
            // The fish is stored before TryEquipFish, which reads its item scheme through
            // _fishOnSpearManager.
            _fishOnSpearManager = p_fish;

            BlockPlayerSpear(true);
            // If equipping the placeholder fails, the fish has already been added straight to the
            // inventory, so the block is lifted and the spear is free again.
            if (!TryEquipFish())
            {
                BlockPlayerSpear(false);
                _fishOnSpearManager = null;
                return;
            }

            EquipmentSlot secondaryHandSlot = _equipmentManager.GetSecondHandSlot();
            // The object spawned for the temporary item is replaced by the fish object itself,
            // which is then parented under the spear.
            UnityEngine.Object.Destroy(secondaryHandSlot.GO);
            secondaryHandSlot.SetGO(p_fish.Container.GameObject);
            secondaryHandSlot.GO.transform.SetParent(handSlot.GO.transform);
            if (!handSlot.GO.TryGetComponent(out SpearProjectile spearProjectile))
            {
                Debug.LogError("Failed to get spear projectile component!!");
            }
            // Without a SpearProjectile component, TryGetComponent leaves the variable null and
            // the fish is placed at the spear's own position.
            p_fish.Container.GameObject.transform.position = spearProjectile?.PenetrationPoint.position ?? handSlot.GO.transform.position;
            p_fish.Container.GameObject.transform.localRotation = Quaternion.Euler(0, 0, -90);
            p_fish.Container.GameObject.transform.localScale = Vector3.one;

            // Both subscriptions made here are removed on each exit path, in
            // UnEquipAndAddToInventory or in UnequipFishHandle.
            _equipmentManager.OnUnequipped += UnequipFishHandle;

            _inputSceneManager.GameplayInputLayout.HoldInteraction.OnPerformed += UnEquipAndAddToInventory;
            OnToggledFishOnSpear?.Invoke(true);
        }

        public void UnEquipAndAddToInventory()
        {
            if (!HasFishOnSpear)
            {
                return;
            }
            
            _inputSceneManager.GameplayInputLayout.HoldInteraction.OnPerformed -= UnEquipAndAddToInventory;
            
            // While the temporary stack is still equipped, this only unequips it. The rest of the
            // cleanup runs in UnequipFishHandle once OnUnequipped reports that item.
            if (_equipmentManager.GetSecondHandSlot().ItemStack == _tempFishItemStack)
            {
                EquipmentSlot secondaryHandSlot = _equipmentManager.GetSecondHandSlot();
                _equipmentManager.UnEquip(secondaryHandSlot);
                return;
            }
            
            // Otherwise the temporary item has already left the slot, so the cleanup is done here.
            AddFishToInventory();
            BlockPlayerSpear(false);

            _equipmentManager.OnUnequipped -= UnequipFishHandle;
            _fishOnSpearManager = null;
            OnToggledFishOnSpear?.Invoke(false);
        }

        bool BlockAimAndAttack()
        {
            return false;
        }

        /// <summary>
        /// Removing first keeps each delegate subscribed at most once. Blocking then adds
        /// BlockAimAndAttack, whose false answer vetoes aiming and attacking.
        /// </summary>
        private void BlockPlayerSpear(bool p_mode)
        {
            _attackerManager.CanAimDelegate -= BlockAimAndAttack;
            _attackerManager.CanAttackDelegate -= BlockAimAndAttack;
                
            if (p_mode)
            {
                _attackerManager.CanAimDelegate += BlockAimAndAttack;
                _attackerManager.CanAttackDelegate += BlockAimAndAttack;
            }
        }

        /// <summary>
        /// Builds a temporary equippable item from the fish's item scheme, with an empty GameObject
        /// as its prefab. It adds the item with notifications muted, then force-equips it into the
        /// second hand slot through a category created at runtime. Each failure path undoes what
        /// was done so far, adds the real fish item to the inventory and returns false.
        /// </summary>
        private bool TryEquipFish()
        {
            GameObject emptyPrefab = new GameObject("Empty_Prefab");
            emptyPrefab.transform.SetParent(_fishOnSpearManager.Container.GameObject.transform);
            
            Item fakeEquipableFishItem = _fishOnSpearManager.Data.ItemScheme.CreateEntityInstance(Container.Scene);
            EquipmentSlot secondaryHandSlot = _equipmentManager.GetSecondHandSlot();
            UniversalEquipmentItem itemToEquip = new UniversalEquipmentItem(fakeEquipableFishItem, emptyPrefab);
            _tempFishItemStack = new ItemStack(Container.Scene, itemToEquip);
            
            _inventoryManager.MuteNotifications();
            if (!_inventoryManager.AddWithGuid(_tempFishItemStack))
            {
                _inventoryManager.UnmuteNotifications();
                UnityEngine.Object.Destroy(emptyPrefab);
                Debug.LogError("Failed to add fake temp fish item. Fish will be added directly to inventory!");
                _inventoryManager.Add(_fishOnSpearManager.Data.ItemScheme);
                return false;
            }
            _inventoryManager.UnmuteNotifications();
            
            EquippableItemCategorySO fishCategory = ScriptableObject.CreateInstance<EquippableItemCategorySO>();
            fishCategory.ItemCategory = fakeEquipableFishItem.ItemCategory;
            fishCategory.SlotDefinition = secondaryHandSlot.Definition;
            // The bone definition comes from a fixed database id.
            fishCategory.boneDefinition = Container.Scene.Project.Databases.GetDatabaseElement<EquipmentBoneDefinitionSO>(0x00_0A_00_02, true);
            fishCategory.GameObjectName = "Fish";
            fishCategory.CustomAnimationsData = Array.Empty<EquippableItemCategorySO.CustomAnimationData>();
            // The runtime category cannot be put on a shortcut and plays no select or deselect
            // animation.
            fishCategory.CanBeShortcuted = false;
            fishCategory.CanPlaySelectAnimation = false;
            fishCategory.CanPlayDeselectAnimation = false;
            
            if (!_equipmentManager.ForceEquipToSlot(_tempFishItemStack, fishCategory, secondaryHandSlot))
            {
                UnityEngine.Object.Destroy(emptyPrefab);
                UnityEngine.Object.Destroy(fishCategory);
                Debug.LogError("Failed to directly equip fake fish slot. Fish will be added directly to inventory!");
                _inventoryManager.Remove(_tempFishItemStack);
                _inventoryManager.Add(_fishOnSpearManager.Data.ItemScheme);
                return false;
            }

            return true;
        }

        private void UnequipFishHandle(EquipmentSlot p_slot, Item p_item)
        {
            // Unequipping the spear ends the fish state through UnEquipAndAddToInventory, which
            // then unequips the temporary item as well.
            if (p_item.ItemCategory == _fishOnSpearManager.Data.SpearCategory)
            {
                UnEquipAndAddToInventory();
                return;
            }

            // Unrelated items leaving a slot are ignored.
            if (p_item != _tempFishItemStack.Item)
            {
                return;
            }
            
            BlockPlayerSpear(false);
            AddFishToInventory();
            
            _inputSceneManager.GameplayInputLayout.HoldInteraction.OnPerformed -= UnEquipAndAddToInventory;
            _equipmentManager.OnUnequipped -= UnequipFishHandle;
            _fishOnSpearManager = null;
            OnToggledFishOnSpear?.Invoke(false);
        }

        /// <summary>
        /// Only the removal of the temporary stack is muted, so the player gets a single
        /// notification, for the real fish item.
        /// </summary>
        private void AddFishToInventory()
        {
            _inventoryManager.MuteNotifications();
            _inventoryManager.Remove(_tempFishItemStack);
            _inventoryManager.UnmuteNotifications();
            _inventoryManager.Add(_fishOnSpearManager.Data.ItemScheme);
        }
    }
}
