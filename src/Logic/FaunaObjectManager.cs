/*
 * Tracks which predators a fauna object currently notices and answers flee queries about them.
 * Every frame, Tick counts down short-lived memories of attackers, which HitHandler adds when the
 * fauna is hit. On each interval set by SetTickTime, Tick rebuilds the predator list over a close
 * and a distant sight range. A predator goes on the list when it is remembered, seen or heard.
 * While enabled, the object is registered with the scene fauna manager. CanBeDestroyed lets
 * subscribers veto destruction.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Core.Detection.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Movement.Data;
using ElleLia.VF.Movement.Logic;
using GameCreator.Runtime.Behavior;
using GameCreator.Runtime.Characters;
using UnityEngine;
using UnityEngine.AI;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaObjectManager : LogicManager<IObjectContainer>, IFaunaObjectManager, IInitializeElement,
        IDisposeElement, ISwitchableElement
    {
        /// <summary>
        /// CanBeDestroyed consults these subscribers. DisposeElement clears them, after which
        /// destruction is always allowed.
        /// </summary>
        public event BoolDelegate OnCanBeDestroyed;
        
        private readonly FaunaObjectConfigSO _config;
        private readonly IFaunaSceneManager _faunaManager;
        private readonly IDetectionSceneManager _detectionManager;

        private FaunaSensesObjectManager _sensesManager;
        private Character _character;
        private ITarget _targetManager;

        /// <summary>
        /// This is the search interval. The countdown below starts at zero, so the very first Tick
        /// runs a search, and an unset interval of zero searches every frame.
        /// </summary>
        private float _tickTime;
        private float _tickTimer;

        /// <summary>
        /// This is the position at the most recent EnableElement, not at construction.
        /// </summary>
        private Vector3 _spawnPosition;
        public FaunaObjectConfigSO Config => _config;
        public Character Character => _character;
        public Vector3 SpawnPosition => _spawnPosition;
        public int PredatorsCount => _cachePredators.Count;
        public Transform DetectableTransform => Container.GameObject.transform;
        
        /// <summary>
        /// When this is false, intervals still elapse but the cached predator list is neither
        /// cleared nor rebuilt, so PredatorsCount keeps its last value.
        /// </summary>
        public bool EnableSearchForPredators { get; set; } = true;

        /// <summary>
        /// These are attackers remembered after a hit, each with its own forget timer.
        /// </summary>
        private List<PredatorAware> _cacheAwareOfPredators = new (12);
        /// <summary>
        /// These are the predators found in the latest search, without duplicates.
        /// </summary>
        private List<IPredatorObjectManager> _cachePredators = new (16);

        public FaunaObjectManager(IObjectContainer p_container, FaunaObjectConfigSO p_config): base(p_container)
        {
            _config = p_config;
            // Scene-level managers are resolved here, while container-level elements wait for
            // InitializeElement.
            _detectionManager = Container.Scene.GetElement<IDetectionSceneManager>();
            _faunaManager = Container.Scene.GetElement<IFaunaSceneManager>();
        }
        
        public void InitializeElement()
        {
            _sensesManager = Container.GetElement<FaunaSensesObjectManager>();
            _character = Container.GameObject.GetComponent<Character>();
            _targetManager = Container.GetElement<ITarget>(false);
            _targetManager.OnHit += HitHandler;
            
            var capsuleCollider = Container.GameObject.GetComponent<CapsuleCollider>();
            if (capsuleCollider)
            {
                capsuleCollider.enabled = false;
            }

            // With this option, death switches off the behavior Processor and the NavMeshAgent, so
            // the dead fauna stops running behavior and navigating.
            if (_config.DisableProcessorOnDeath)
            {
                _targetManager.OnDeath += () =>
                {
                    Container.GameObject.GetComponent<Processor>().enabled = false;
                    Container.GameObject.GetComponent<NavMeshAgent>().enabled = false;
                };
            }
        }

        public void DisposeElement()
        {
            OnCanBeDestroyed = null;
        }

        public void EnableElement()
        {
            // Registering on every enable keeps the scene fauna list in step with active objects.
            // DisableElement removes the object again.
            _faunaManager.AddObject(this);
            _spawnPosition = Container.GameObject.transform.position;
        }

        public void DisableElement()
        {
            _faunaManager.RemoveObject(this);
        }

        public bool CanBeDestroyed()
        {
            // When no one has subscribed, destruction is allowed; otherwise the subscribers'
            // combined answer from InvokeAllMembers decides.
            return OnCanBeDestroyed is null || OnCanBeDestroyed.InvokeAllMembers();
        }
        public void SetTickTime(float p_tickTime)
        {
            _tickTime = p_tickTime;
        }

        public void Tick()
        {
            _tickTimer -= Time.deltaTime;


            // Memories decay every frame regardless of the search interval. Iterating backwards
            // lets RemoveAt drop an expired entry without skipping the next one.
            for (int i = _cacheAwareOfPredators.Count - 1; i >= 0; i--)
            {
                _cacheAwareOfPredators[i].TimeToForgot -= Time.deltaTime;
                
                if (_cacheAwareOfPredators[i].TimeToForgot <= 0)
                    _cacheAwareOfPredators.RemoveAt(i);
            }
            
            if (_tickTimer <= 0)
            {
                // The interval is added rather than the timer being reset, so any overshoot
                // carries over. For example, an interval of 0.5 and a timer at -0.1 give 0.4 until
                // the next search.
                _tickTimer += _tickTime;

                if (!EnableSearchForPredators)
                    return;

                // The list is rebuilt close range first, then distant range. A predator already
                // added by the close pass is skipped in the distant pass, so it is not tested
                // twice.
                _cachePredators.Clear();
                
                UpdatePredators(_sensesManager.SightController.CloseSightRange,
                    _sensesManager.SightController.CloseSightRangeCrouch);
                
                UpdatePredators(_sensesManager.SightController.DistantSightRange,
                    _sensesManager.SightController.DistantSightRangeCrouch);
            }
        }

        /// <summary>
        /// The public version always measures over the distant sight range.
        /// </summary>
        public Vector3 GetOppositeDirectionToPredators()
        {
            return GetOppositeDirectionToPredators(_sensesManager.SightController.DistantSightRange);
        }

        public Vector3 GetAveragePredatorsPosition()
        {
            // This uses every predator detectable within range, not only those that passed the
            // sense checks in Tick.
            var predators = GetNearestPredators(_sensesManager.SightController.DistantSightRange);

            if (predators is null || predators.Count <= 0)
                return Vector3.zero;
            
            Vector3 averagePredatorsPosition = Vector3.zero;

            foreach (var predator  in predators)
            {
                averagePredatorsPosition += predator.DetectableTransform.position;
            }

            averagePredatorsPosition /= predators.Count;
            
            return averagePredatorsPosition;
        }

        private Vector3 GetOppositeDirectionToPredators(float p_sightRange)
        {
            var predators = GetNearestPredators(p_sightRange);

            if (predators is null || predators.Count <= 0)
                return Vector3.zero;
            
            Vector3 averagePredatorsPosition = Vector3.zero;

            foreach (var predator in predators)
            {
                averagePredatorsPosition += predator.DetectableTransform.position;
            }

            averagePredatorsPosition /= predators.Count;

            // The direction points from the predators' centroid toward this fauna, flattened to
            // the ground plane. Example: fauna at (0,0,0) and predators at (2,1,0) and (4,3,0)
            // give a centroid of (3,2,0), a direction of (-3,0,0) and a result of (-1,0,0).
            var direction = Container.GameObject.transform.position - averagePredatorsPosition;
            direction.y = 0;

            // If the fauna stands on the centroid, the zero vector normalizes to zero.
            return direction.normalized;
        }

        private void UpdatePredators(float p_sightRange, float p_crouchSightRange)
        {
            var predators = GetNearestPredators(p_sightRange);
            
            if (predators is null || predators.Count <= 0)
                return;
            
            foreach (var predator in predators)
            {
                // This skips predators already collected in this search, including those from the
                // close-range pass.
                if (_cachePredators.Contains(predator))
                    continue;

                var predatorPosition = predator.DetectableTransform.position;
                // Only a predator tagged Player can count as crouching; every other predator is
                // checked as standing.
                bool isCrouching = false;

                // Check if player is predator
                if (predator.DetectableTransform.gameObject.CompareTag("Player"))
                {
                    // Crouching is passed on to both sight and hearing checks.
                    isCrouching = predator.Container.GetElement<IMovementPlayerManager>().Type == MoveType.Crouching;
                }
                else
                {
                    // Check if this fauna is afraid of another fauna
                    var manager = predator.Container.GetElement<IFaunaObjectManager>(false);

                    // A predator without a fauna manager is not filtered by fear and goes straight
                    // to the sense checks.
                    if (manager is not null)
                    {
                        var predatorConfig = manager.Config;

                        if (!_config.IsFearOf(predatorConfig))
                            continue;
                    }
                }

                bool isAware = false;

                foreach (var aware in _cacheAwareOfPredators)
                {
                    if (aware.PredatorManager == predator)
                    {
                        isAware = true;
                        break;
                    }
                }

                // An attacker remembered from a hit is kept without any sight or hearing check
                // until its memory expires.
                if (isAware)
                {
                    _cachePredators.Add(predator);
                    continue;
                }
                
                bool isSeen = _sensesManager.SightController.IsSeen(predatorPosition, p_sightRange, p_crouchSightRange, isCrouching);
                // Hearing uses the hearing controller's own distance, not p_sightRange, so this
                // check gives the same answer in both passes.
                bool isHeard = _sensesManager.HearingController.IsHeard(predatorPosition, isCrouching);
               
                if (isSeen || isHeard)
                {
                    _cachePredators.Add(predator);
                }
            }
        }

        /// <summary>
        /// Asks the detection manager for predators around this object's transform. The caller
        /// checks the result for both null and empty.
        /// </summary>
        private List<IPredatorObjectManager> GetNearestPredators(float p_range)
        {
            return _detectionManager.GetAllDetectablesOfTypeInRange<IPredatorObjectManager>
            (
                Container.GameObject.transform, 
                p_range
            );
        }

        private void HitHandler(ITarget p_self, HitArgs p_hitArgs)
        {
            // Hits that arrive after death are ignored.
            if (p_self.IsDead)
                return;
            
            var predatorManager = p_hitArgs.Attacker.GetElement<IPredatorObjectManager>();
            bool contains = false;
            
            foreach (var aware in _cacheAwareOfPredators)
            {
                if (aware.PredatorManager == predatorManager)
                {
                    contains = true;
                    break;
                }
            }
           
            // A repeated hit from an attacker already remembered does not reset its timer, so the
            // memory still expires about 10 seconds after the first hit.
            if (!contains)
                _cacheAwareOfPredators.Add(new PredatorAware { PredatorManager = predatorManager });
        }
        
        private class PredatorAware
        {
            public IPredatorObjectManager PredatorManager;
            /// <summary>
            /// This counts seconds until the attacker is forgotten, and Tick reduces it every
            /// frame.
            /// </summary>
            public float TimeToForgot = 10;
        }
    }
}
