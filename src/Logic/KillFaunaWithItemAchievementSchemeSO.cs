/*
 * Defines an achievement that unlocks when fauna of a chosen config is killed using only a chosen
 * item. The scheme asset builds the controller. The controller subscribes to the before-hit and
 * hit events of each matching fauna that the scene registers. A target joins the observed list on
 * a hit with the item while HasMaxHP holds, and it leaves the list on any hit without that item. A
 * killing hit with the item on an observed target unlocks the achievement. The observed list is
 * saved as container GUIDs and restored by resolving them.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    [CreateAssetMenu(menuName = "Schemes/Fauna/Achievement/Kill Fauna With Item Achievement")]
    public class KillFaunaWithItemAchievementSchemeSO : AchievementSchemeSO
    {
        [SerializeField] private ItemSchemeSO _itemScheme;
        [SerializeField] private FaunaObjectConfigSO _faunaConfig;

        protected override AchievementController OnCreateController(AchievementControllerArgs p_args)
        {
            return new KillFaunaWithItemAchievementController(p_args, _itemScheme, _faunaConfig);
        }
    }
    
    public class KillFaunaWithItemAchievementController : AchievementController
    {
        private readonly ItemSchemeSO _itemScheme;
        private readonly FaunaObjectConfigSO _faunaConfig;
        private IFaunaSceneManager _faunaSceneManager;
        /// <summary>
        /// These are targets whose hits so far have all used the required item.
        /// </summary>
        private readonly List<ITarget> _observeList = new();

        public KillFaunaWithItemAchievementController(AchievementControllerArgs p_args, ItemSchemeSO p_itemScheme, FaunaObjectConfigSO p_faunaConfig) : base(p_args)
        {
            _itemScheme = p_itemScheme;
            _faunaConfig = p_faunaConfig;
        }

        public override void Initialize()
        {
            _faunaSceneManager = Container.GetElement<IFaunaSceneManager>();
        }

        public override void Dispose()
        {
        }

        public override void AttachEvents()
        {
            // This subscribes to future registrations and also processes fauna already in the
            // scene, so objects that existed before attaching are covered.
            _faunaSceneManager.OnAddedFaunaObject += AddedFaunaObjectHandler;
            _faunaSceneManager.OnRemovedFaunaObject += RemovedFaunaObjectHandler;
            
            foreach (var faunaManager in _faunaSceneManager.FaunaObjects)
            {
                AddedFaunaObjectHandler(faunaManager);
            }
        }
        
        public override void DetachEvents()
        {
            _faunaSceneManager.OnAddedFaunaObject -= AddedFaunaObjectHandler;
            _faunaSceneManager.OnRemovedFaunaObject -= RemovedFaunaObjectHandler;

            // Unsubscribing from every current fauna, including those of other configs, is
            // harmless, because removing a handler that was never added does nothing.
            foreach (var faunaManager in _faunaSceneManager.FaunaObjects)
            {
                RemovedFaunaObjectHandler(faunaManager);
            }
        }
        
        /// <summary>
        /// This fixed identifier keys this controller's save data.
        /// </summary>
        public override string GetSaveRegisterID()
        {
            return "ef195b62-aac4-475a-b8b0-3acfe5ee139c";
        }
        
        public override void Save(ISaveRegisterController p_register)
        {
            // Slot 0 holds the GUIDs of the observed targets' containers. Load reads the same
            // slot.
            p_register.SetValue(0, _observeList.Select(x => x.Container.Guid).ToArray());
        }
        
        public override void Load(ILoadRegisterController p_register)
        {
            var guidSceneManager = Container.GetElement<IGuidSceneManager>();
            var guids = p_register.GetValue<System.Guid[]>(0);

            foreach (var guid in guids)
            {
                var container = guidSceneManager.ResolveGuid(guid);

                // GUIDs that no longer resolve, and containers without a target, are logged and
                // skipped instead of failing the load.
                if (container is null)
                {
                    Debug.LogError($"Failed to load fauna container with Guid {guid}");
                    continue;
                }
                
                if (container.GetElement<ITarget>(false) is not { } target)
                {
                    Debug.LogWarning("Loaded fauna doesnt have ITarget element!");
                    continue;
                }
                
                _observeList.Add(target);
            }
        }

        private void AddedFaunaObjectHandler(IFaunaObjectManager p_faunaObject)
        {
            // This is a reference comparison, so only fauna using this exact config asset are
            // tracked.
            if (p_faunaObject.Config != _faunaConfig)
                return;

            if (p_faunaObject.Container.GetElement<ITarget>(false) is not { } target)
                return;
                
            target.OnBeforeHit += FaunaBeforeHitHandler;
            target.OnHit += FaunaHitHandler;
        }
        
        private void RemovedFaunaObjectHandler(IFaunaObjectManager p_faunaObject)
        {
            if (p_faunaObject.Container.GetElement<ITarget>(false) is not { } target)
                return;
            
            target.OnBeforeHit -= FaunaBeforeHitHandler;
            target.OnHit -= FaunaHitHandler;
        }
        
        private void FaunaBeforeHitHandler(ITarget p_targetManager, Combat.Data.HitArgs p_hitArgs)
        {
            // A hit with no item, or with a different item, disqualifies the target by dropping it
            // from the list.
            if (p_hitArgs.AttackItem == default || p_hitArgs.AttackItem.ID.GetUintID() != _itemScheme.ElementID)
            {
                _observeList.Remove(p_targetManager);
                return;
            }
            // Tracking starts only while HasMaxHP is true. Contains prevents duplicate entries
            // when the target is hit repeatedly.
            if (p_targetManager.HasMaxHP && !_observeList.Contains(p_targetManager))
            {
                _observeList.Add(p_targetManager);
            }
        }
        
        private void FaunaHitHandler(ITarget p_targetManager, Combat.Data.HitArgs p_hitArgs)
        {
            // Both handlers apply the same item test, so a non-matching hit drops the target in
            // whichever event fires.
            if (p_hitArgs.AttackItem == default || p_hitArgs.AttackItem.ID.GetUintID() != _itemScheme.ElementID)
            {
                _observeList.Remove(p_targetManager);
                return;
            }
            
            if (p_targetManager.IsDead && _observeList.Contains(p_targetManager))
            {
                // The target is removed before unlocking, so a later death event for it cannot
                // unlock again.
                _observeList.Remove(p_targetManager);
                Unlock();
            }
        }
    }
}
