/*
 * Per-spawner logic that keeps at most one fauna animal as a child of the spawner object and
 * reports whether the spot is blocked by nearby constructions. Enabling registers the spawner with
 * the scene's FaunaSpawnerSceneController, which later calls TrySpawn, and disabling destroys the
 * animal and unregisters the spawner. Constructions that are added, removed or finish changing
 * state within range trigger a physics overlap check that sets IsBlocked. Save stores whether an
 * animal exists and its container Guid, and Load relinks that animal through the Guid manager,
 * either at once or when it registers.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaSpawnerObjectManager : LogicManager<IObjectContainer>, IFaunaSpawnerObjectManager,
        IInitializeElement, IDisposeElement, ISwitchableElement, ISavableObjectManager
    {
        public FaunaSpawnerObjectConfigSO Config => _config;
        /// <summary>
        /// This stays true after the animal is destroyed, because the reference is not cleared, so
        /// TryRespawn tells these cases apart.
        /// </summary>
        public bool IsSpawned => _spawnedTargetManager != null;
        public bool IsBlocked => _isBlocked;

        public IObjectContainer FaunaContainer => _spawnedTargetManager?.Container;

        // save    
        public string SaveRegisterID => "28345198-d895-4532-85e4-4fb7861acc25";
        public bool CanSaveObject => true;

        private readonly FaunaSpawnerObjectConfigSO _config;
        private readonly IGuidSceneManager _guidManager;

        private IConstructionSceneManager _constructionManager;
        private ITarget _spawnedTargetManager;

        // Block checks
        private bool _isBlocked;


        public FaunaSpawnerObjectManager(IObjectContainer p_container,
            FaunaSpawnerObjectConfigSO p_config) : base(p_container)
        {
            _config = p_config;
            _guidManager = Container.Scene.GetElement<IGuidSceneManager>(true);

            // An animal already placed as the first child of the spawner is adopted. That child
            // must carry an ObjectInstaller whose container has an ITarget.
            if (Container.GameObject.transform.childCount > 0)
            {
                var existFauna = Container.GameObject.transform.GetChild(0).gameObject;
                _spawnedTargetManager = existFauna.GetComponent<ObjectInstaller>()
                    .ObjectContainer.GetElement<ITarget>(true);
            }
        }

        public void InitializeElement()
        {
            // The construction manager is fetched here, not in the constructor, and DisposeElement
            // relies on it to unsubscribe.
            _constructionManager = Container.Scene.GetElement<IConstructionSceneManager>(true);

            _constructionManager.OnConstructionAdded += ConstructionAddedHandler;
            _constructionManager.OnConstructionRemoved += ConstructionRemovedHandler;
        }

        public void DisposeElement()
        {
            _constructionManager.OnConstructionAdded -= ConstructionAddedHandler;
            _constructionManager.OnConstructionRemoved -= ConstructionRemovedHandler;
        }

        public void EnableElement()
        {
            var faunaSceneManager = Container.Scene.GetElement<IFaunaSceneManager>(true);
            faunaSceneManager.SpawnerController.AddSpawner(this);
        }

        public void DisableElement()
        {
            if (_spawnedTargetManager != null)
            {
                // Unity destroys the object at the end of the frame, so the reference stays set
                // but compares equal to null afterwards.
                UnityEngine.Object.Destroy(_spawnedTargetManager.Container.GameObject);
            }

            var faunaSceneManager = Container.Scene.GetElement<IFaunaSceneManager>(true);
            faunaSceneManager.SpawnerController.RemoveSpawner(this);
        }

        /// <summary>
        /// Spawns only when the slot counts as free.
        /// </summary>
        public bool TrySpawn()
        {
            if (!TryRespawn())
            {
                return false;
            }

            var spawnerTransform = Container.GameObject.transform;
            var faunaCharacter = Container.Scene.InstantiatePrefab(_config.FaunaPrefab, spawnerTransform);
            var agent = faunaCharacter.GetComponent<UnityEngine.AI.NavMeshAgent>();
            // The prefab must have a NavMeshAgent. The agent is switched off while the transform
            // moves to the spawner's local origin and switched back on, so that it is placed at
            // the new position.
            agent.enabled = false;

            faunaCharacter.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);

            agent.enabled = true;

            _spawnedTargetManager = faunaCharacter.GetComponent<ObjectInstaller>()
                .ObjectContainer.GetElement<ITarget>(true);

            return true;
        }

        /// <summary>
        /// An empty slot is free. A taken one is freed when the animal object is already destroyed,
        /// or when it is dead and its fauna manager allows destruction, in which case it is
        /// destroyed here.
        /// </summary>
        private bool TryRespawn()
        {
            if (_spawnedTargetManager == null)
            {
                return true;
            }

            // Unity's overloaded == treats a destroyed GameObject as null, so an animal destroyed
            // elsewhere frees the slot.
            if (_spawnedTargetManager.Container.GameObject == null)
            {
                return true;
            }

            if (_spawnedTargetManager.IsDead && FaunaContainer.GetElement<IFaunaObjectManager>(true)
                    .CanBeDestroyed())
            {
                UnityEngine.Object.Destroy(_spawnedTargetManager.Container.GameObject);
                return true;
            }

            // A living animal, or a dead one whose manager refuses destruction, keeps the slot and
            // blocks spawning.
            return false;
        }

        private void ConstructionAddedHandler(IConstruction p_construction)
        {
            // Constructions that are still being placed or destroyed are not checked yet; the
            // spawner waits for their next state change.
            if (p_construction.State == ConstructionState.Placing ||
                p_construction.State == ConstructionState.Destroying)
            {
                p_construction.OnStateChanged += ConstructionStateChangedHandler;
                return;
            }

            CheckBlockersAroundAndDistance(p_construction);
        }

        private void ConstructionRemovedHandler(IConstruction p_construction)
        {
            CheckBlockersAroundAndDistance(p_construction);
        }

        private void ConstructionStateChangedHandler(IConstruction p_construction)
        {
            // The handler unsubscribes itself once the state is neither Placing nor Destroying, so
            // each deferred construction triggers one check.
            if (p_construction.State != ConstructionState.Placing &&
                p_construction.State != ConstructionState.Destroying)
            {
                p_construction.OnStateChanged -= ConstructionStateChangedHandler;
                CheckBlockersAroundAndDistance(p_construction);
            }
        }

        private void CheckBlockersAroundAndDistance(IConstruction p_construction)
        {
            // Constructions that are too far away cannot change the result, so the overlap query
            // is skipped for them.
            var isCheckRequired = CheckDistanceToConstruction(p_construction);

            if (!isCheckRequired)
            {
                return;
            }

            CheckBlockersAround();
        }

        private void CheckBlockersAround()
        {
            // Any collider on BlockLayers inside the radius counts, not only the construction that
            // triggered the check, so the spawner stays blocked while any other blocker remains.
            var colliders = Physics.OverlapSphere(Container.GameObject.transform.position,
                _config.BlockCheckRadius, _config.BlockLayers);
            _isBlocked = colliders.Length > 0;
        }

        private bool CheckDistanceToConstruction(IConstruction p_construction)
        {
            // The squared distance is compared with twice the squared radius, so the range is the
            // radius times the square root of two. A BlockCheckRadius of 5 gives 50, which accepts
            // constructions up to about 7.07 away.
            var sphereRadius = _config.BlockCheckRadius * _config.BlockCheckRadius * 2;
            var deltaPosition = Container.GameObject.transform.position - p_construction.GameObject.transform.position;
            return deltaPosition.sqrMagnitude <= sphereRadius;
        }

        #region SAVE&LOAD

        /// <summary>
        /// When no animal exists, Guid.Empty is written alongside a false TargetSpawned flag.
        /// </summary>
        public void Save(ISaveRegisterController p_register)
        {
            // Is target spawned
            p_register.SetValue((uint)FaunaSpawnerObjectSaveKeys.TargetSpawned, _spawnedTargetManager != null);
            // Target Guid
            p_register.SetValue((uint)FaunaSpawnerObjectSaveKeys.LinkedFauna,
                _spawnedTargetManager?.Container.Guid ?? Guid.Empty);
        }

        public void Load(ILoadRegisterController p_register)
        {
            var targetSpawned = p_register.GetValue<bool>((uint)FaunaSpawnerObjectSaveKeys.TargetSpawned);

            // With no saved animal the current state is kept, including any child adopted in the
            // constructor.
            if (!targetSpawned)
            {
                return;
            }

            // An animal that was adopted or spawned before loading is destroyed, so only the saved
            // one stays linked.
            if (_spawnedTargetManager != null)
            {
                UnityEngine.Object.Destroy(_spawnedTargetManager.Container.GameObject);
            }

            var fauna = p_register.GetValue<Guid>((uint)FaunaSpawnerObjectSaveKeys.LinkedFauna);
            // If the saved container is not registered yet, CheckLoadedTarget runs later through
            // the Guid subscription.
            var faunaContainer = _guidManager.ResolveGuid(fauna);
            if (faunaContainer != null)
            {
                CheckLoadedTarget(faunaContainer);
            }
            else
            {
                _guidManager.SubscribeGuid(fauna, CheckLoadedTarget);
            }
        }

        private void CheckLoadedTarget(IObjectContainer p_container)
        {
            // Unlike the other lookups this one is not marked required, so a missing ITarget
            // yields null and only logs.
            _spawnedTargetManager = p_container.GetElement<ITarget>();

            if (_spawnedTargetManager == null)
            {
                Debug.LogError($"Loaded object \"{p_container.GameObject.name}\" doesnt have ITaret element!");
                return;
            }

            // Reparenting under the spawner restores the child link that the constructor and
            // TrySpawn also rely on.
            _spawnedTargetManager.Container.GameObject.transform.SetParent(Container.GameObject.transform);
        }

        #endregion
    }
}
