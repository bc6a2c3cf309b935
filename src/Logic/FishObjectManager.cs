/*
 * Drives a fish after it is hit. It listens to the target's hit event, remembers each distinct
 * projectile that struck it and, once the target is dead, picks one of two outcomes. A player kill
 * with the spear held in hand passes the fish to the player's FishingPlayerManager, which carries
 * it on the spear. Any other player kill turns the fish into a pickable object that an interaction
 * collects. InitializeElement must run before hits arrive, and TryCreateInteraction must succeed
 * before AssignToInteraction is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Core.Management.Logic;
using ElleLia.Utility;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using GameCreator.Runtime.Behavior;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    /// <summary>
    /// Serialized per-fish settings: the item given on pickup, the category that counts as a spear,
    /// and the default fish pool.
    /// </summary>
    [Serializable]
    class FishData
    {
        public ItemSchemeSO ItemScheme => _itemScheme;

        public ItemCategorySO SpearCategory => _spearCategory;

        public FishPoolRef FishPool => _fishPool;

        [SerializeField] private ItemSchemeSO _itemScheme;
        [SerializeField] private ItemCategorySO _spearCategory;
        [SerializeField] private FishPoolRef _fishPool;
    }
    
    class FishObjectManager : LogicManager<IObjectContainer>, IFishObjectManager
    {
        public FishData Data => _data;
        public float WaterSurfacePosition => _waterSurfacePosition;
        public FishPoolRef FishPool => _fishPool;
        public event Action OnInteractableUpdate;

        public Transform DetectableTransform => Container.GameObject.transform;
        public string InteractableName => _data.ItemScheme.Data.Name;

        public bool CanBeSelected => _readyToTake;
        public InteractionDefinitionSO InteractionDefinition { get; }

        private readonly FishData _data;
        private readonly ICoroutinesSceneManager _coroutinesSceneManager;
        private FishingPlayerManager _fishingPlayerManager;
        private TargetObjectManager _targetManager;
        private IFaunaObjectManager _faunaManager;
        private readonly Processor _processor;

        private PickFishInteraction _interaction;
        
        private readonly List<Projectile> _projectiles = new List<Projectile>();

        private bool _readyToTake;
        private float _waterSurfacePosition;
        private FishPoolRef _fishPool;

        public FishObjectManager(IObjectContainer p_container, FishData p_data) : base(p_container)
        {
            _data = p_data;
            // The pool starts from the serialized data and SetFishPoolAndPosition can replace it
            // later.
            _fishPool = p_data.FishPool;
            _processor = Container.GameObject.GetComponent<Processor>();
            _coroutinesSceneManager = Container.Scene.GetElement<ICoroutinesSceneManager>(true);
            // The interaction definition is looked up once, by a fixed database id.
            InteractionDefinition = Container.Scene.Project.Databases.GetDatabaseElement<InteractionDefinitionSO>(0x00_07_00_22, true);
        }
        
        /// <summary>
        /// Sibling and player elements are fetched here rather than in the constructor, and the hit
        /// subscription made here is removed again in DisposeElement.
        /// </summary>
        public void InitializeElement()
        {
            _targetManager = Container.GetElement<TargetObjectManager>(true);
            _faunaManager = Container.GetElement<IFaunaObjectManager>(true);
            _fishingPlayerManager = Container.Scene.Project.Player.GetElement<FishingPlayerManager>(true);
            _targetManager.OnHit += HitHandler;
        }

        public void DisposeElement()
        {
            _targetManager.OnHit -= HitHandler;
        }

        public void SetFishPoolAndPosition(FishPoolRef p_fishPool, float p_waterSurface)
        {
            _fishPool = p_fishPool;
            _waterSurfacePosition = p_waterSurface;
        }
        
        private void HitHandler(ITarget p_target, HitArgs p_args)
        { 
            // Each projectile is kept once even if it hits again. A hit without a projectile
            // stores null at most once, and the later loops skip null entries.
            if (!_projectiles.Contains(p_args.Projectile))
            {
                _projectiles.Add(p_args.Projectile);
            }
            
            // Only a hit that leaves the target dead goes further; earlier hits only collect
            // projectiles.
            if (_targetManager.IsDead)
            {
                HandleDeadlyHit(p_args);
            }
        }

        private void HandleDeadlyHit(HitArgs p_args)
        {
            // A kill by a non-player only logs an error, so the fish becomes neither pickable nor
            // carried on a spear.
            if (!IsKilledByPlayer(p_args))
            {
                Debug.LogError("Killing fishes is only fully supported by player");
                return;
            }
            
            IEquipmentObjectManager attackerEquipManager = p_args.Attacker.GetElement<IEquipmentObjectManager>(true);
            // It counts as a spear kill only when the hit had no projectile and the hand slot
            // holds a spear-category item. Any hit with a projectile, or with another weapon,
            // takes the pickable path.
            if (!IsKilledBySpearInHand(p_args, attackerEquipManager))
            {
                SetupPickable();
                return;
            }

            SetupFishOnSpearController(p_args);
        }

        private bool IsKilledBySpearInHand(HitArgs p_hitArgs, IEquipmentObjectManager p_equipment)
        {
            var handSlot = p_equipment.GetHandSlot();
                
            return p_hitArgs.Projectile == null &&
                   handSlot.ItemStack != null &&
                   handSlot.ItemStack.Item.ItemCategory == _data.SpearCategory;
        }

        private bool IsKilledByPlayer(HitArgs p_hitArgs)
        {
            return p_hitArgs.Attacker.IsPlayer;
        }

        /// <summary>
        /// Layer 18 is applied to the fish and all its children. Setting _readyToTake makes
        /// CanBeSelected true and lets TryCreateInteraction succeed.
        /// </summary>
        private void SetupPickable()
        {
            Container.GameObject.layer = 18;
            Container.GameObject.ChangeChildrenLayer(18);
            _readyToTake = true;
        }

        /// <summary>
        /// The yield lets one frame pass between starting the Death state and disabling the
        /// Animator.
        /// </summary>
        private IEnumerator DelayedDisablingAnimator()
        {
            _faunaManager.Character.Animim.Animator.Play("Death");
            yield return null;
            _faunaManager.Character.Animim.Animator.enabled = false;
        }

        /// <summary>
        /// Destroyed projectiles stay in the list. Unity's overloaded null check makes them compare
        /// equal to null, so any later loop over the list skips them.
        /// </summary>
        private void PickupProjectiles(InventoryPlayerManager p_inventory)
        {
            foreach (Projectile projectile in _projectiles)
            {
                if (projectile != null)
                {
                    p_inventory.Add(projectile.PickableItemScheme);
                    UnityEngine.Object.Destroy(projectile.gameObject);
                }
            }
        }

        /// <summary>
        /// The character and the Processor are stopped before the fish is handed over. The
        /// coroutine runs on the scene manager because this class is a plain object.
        /// </summary>
        private void SetupFishOnSpearController(HitArgs p_hitArgs)
        {
            _faunaManager.Character.enabled = false;
            _processor.enabled = false;
            _coroutinesSceneManager.StartCoroutine(DelayedDisablingAnimator(), this);
            
            InventoryPlayerManager attackerInventoryManager = p_hitArgs.Attacker.GetElement<InventoryPlayerManager>(true);
            PickupProjectiles(attackerInventoryManager);
            _fishingPlayerManager.EquipFishOnSpear(this);
        }

        /// <summary>
        /// At most one interaction is ever created. _interaction is never cleared, so after the
        /// first success this returns false.
        /// </summary>
        public bool TryCreateInteraction(IInteractionObjectManager p_insitgator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;
            if (_interaction != null)
            {
                return false;
            }

            if (!_readyToTake)
            {
                return false;
            }

            _interaction = new(p_insitgator, this);
            p_interaction = _interaction;
            return true;
        }

        /// <summary>
        /// Must follow a successful TryCreateInteraction; before that, _interaction is null.
        /// </summary>
        public void AssignToInteraction()
        {
            _interaction.OnStartInteraction += PickingInteractionHandler;
        }

        /// <summary>
        /// _readyToTake is cleared and the interaction finished first, so the fish cannot be
        /// selected again while the items are handed out.
        /// </summary>
        private void PickingInteractionHandler()
        {
            var inventoryManager = _interaction.Instigator.Container.GetElement<IInventoryObjectManager>(true);
            var equipmentManager = _interaction.Instigator.Container.GetElement<IEquipmentPlayerManager>(true);
            
            _readyToTake = false;
            _interaction.FinishInteraction();
            
            inventoryManager.Add(_data.ItemScheme);
            foreach (Projectile projectile in _projectiles)
            {
                if (projectile == null)
                {
                    continue;
                }
                
                // Unlike the spear path, each projectile becomes an item instance here, so the
                // resulting stack can be equipped.
                var itemFromProjectile = projectile.PickableItemScheme.CreateEntityInstance(Container.Scene);
                inventoryManager.Add(itemFromProjectile, out var stack);
                UnityEngine.Object.Destroy(projectile.gameObject);
                
                if(itemFromProjectile is Items.Inventory.Equipment.Data.IEquippableItem)
                {
                    // Only the first database of this type is consulted. An item with no category
                    // there stays in the inventory without being equipped.
                    var databaseCategory = Container.Scene.Project.Databases.GetDatabasesOfType<Items.Inventory.Equipment.Data.EquippableItemCategoriesDatabase>(true)[0];
                    var equipItem = databaseCategory.GetCategoryByItem(itemFromProjectile);
                    if (equipItem == null)
                    {
                        continue;
                    }
                    var slot = equipmentManager.GetSlotForItem(itemFromProjectile);
                    // Auto-equip happens only into a matching, empty slot, so an item already held
                    // is not replaced.
                    if (slot != null && slot.HasItem == false)
                    {
                        if (equipItem.CanPlaySelectAnimation)
                        {
                            equipmentManager.EquipWithAnimation(stack);
                        }
                        else
                        {
                            equipmentManager.Equip(stack);
                        }
                    }
                }
            }

            // The fish object is destroyed only after every item has been given out.
            UnityEngine.Object.Destroy(Container.GameObject);
        }
    }
}
