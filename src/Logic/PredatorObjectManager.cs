/*
 * Runs a predator's target detection and melee combat. On each tick it may gather targets in range
 * that its sight or hearing notices, and it counts down the attack cooldown. Attack chooses a
 * weighted random attack and locks in the first cached target. The damage is applied later, when
 * the animator raises the combat config's attack event, and only if the target is inside the
 * combat cone. The cone's range and angle are read from the behaviour processor in
 * InitializeElement.
 */
using System.Collections.Generic;
using System.Linq;

using ElleLia.Core.Architecture.Data;

using ElleLia.Core.Architecture.Logic;

using ElleLia.Core.Detection.Logic;

using ElleLia.Core.Animator.Logic;

using ElleLia.Utility;

using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;

using ElleLia.VF.Fauna.Data;

using ElleLia.VF.Movement.Data;

using ElleLia.VF.Movement.Logic;

using GameCreator.Runtime.Behavior;

using UnityEngine;

using Zenject;
namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorObjectManager : LogicManager<IObjectContainer>,
		IPredatorObjectManager
	{
		private readonly Processor _processor;
		private readonly IDetectionSceneManager _detectionManager;
		private readonly ICombatSceneManager _combatManager;
		private readonly PredatorObjectConfigSO _config;
		private readonly bool _enableSensesDetection;

		/// <summary>
		/// Cleared by optimization settings. While false, the target list keeps whatever the last
		/// search found.
		/// </summary>
		public bool EnableSearchForTargets
		{
			get;
			set;
		} = true;

		public Transform DetectableTransform => Container.GameObject.transform;

		public IReadOnlyList<PredatorTargetObjectManager> CacheTargets => _cacheTargets;
		public int TargetsCount => _cacheTargets.Count;
		/// <summary>
		/// Refilled from scratch on every search tick. Index 0 becomes the attack target.
		/// </summary>
		private List<PredatorTargetObjectManager> _cacheTargets = new List<PredatorTargetObjectManager>(12);

		private AnimatorEventsHandler _animatorEventsHandler;
		private FaunaSensesObjectManager _faunaSensesManager;

		private PredatorAttackData[] _attackDatas;
		/// <summary>
		/// Seconds left before another attack. Reaching zero also clears the locked target and
		/// attack.
		/// </summary>
		private float _attackCooldown;

		private float _combatRangeParameter;
		private float _combatConeParameter;

		/// <summary>
		/// Target and attack locked by Attack for the next matching animation event.
		/// </summary>
		private PredatorTargetObjectManager _cacheTarget;
		private PredatorAttackData _cacheAttackData;

		public PredatorObjectManager(IObjectContainer p_container, PredatorObjectConfigSO p_config, bool p_enableSensesDetection = false) : base(p_container)
		{
			_config = p_config;
			_enableSensesDetection = p_enableSensesDetection;
			_detectionManager = Container.Scene.GetElement<IDetectionSceneManager>();
			_combatManager = Container.Scene.GetElement<ICombatSceneManager>();
			_processor = Container.GameObject.GetComponent<Processor>();
		}

		public void InitializeElement()
		{
			_animatorEventsHandler = Container.GameObject.GetComponentInChildren<AnimatorEventsHandler>();
			_faunaSensesManager = Container.GetElement<FaunaSensesObjectManager>();

			FetchAllAttacks();

			// Subscribes here and unsubscribes in DisposeElement, so each initialize must be
			// paired with a dispose.
			_animatorEventsHandler.OnAnimationEvent += AnimationEventHandler;

			// Read as double and narrowed to float. These two values set the hit cone used by Hit.
			_combatRangeParameter = (float)(double)_processor.RuntimeData.GetParameter("combatRange");
			_combatConeParameter = (float)(double)_processor.RuntimeData.GetParameter("combatCone");
		}

		public void DisposeElement()
		{
			_animatorEventsHandler.OnAnimationEvent -= AnimationEventHandler;
		}

		public void EnableElement()
		{
			// Registers this predator so other objects can find it by IPredatorObjectManager while
			// it is enabled.
			Container.Scene.GetElement<IDetectionSceneManager>().AddDetectableElement<IPredatorObjectManager>(this);
		}

		public void DisableElement()
		{
			Container.Scene.GetElement<IDetectionSceneManager>().RemoveDetectableElement<IPredatorObjectManager>(this);
		}

		private void FetchAllAttacks()
		{
			_attackDatas = Container.GameObject.GetComponentsInChildren<PredatorAttackData>();
		}

		public void TickElement()
		{
			if (EnableSearchForTargets && _enableSensesDetection)
				TickTargets();

			// The cooldown counts down even when target search is off.
			TickCombat();
		}

		/// <summary>
		/// Returns null while cooling down, with no cached target or when no attack can be picked;
		/// otherwise locks in the target and attack for the later hit.
		/// </summary>
		public PredatorAttackData Attack()
		{
			if (_attackCooldown > 0)
				return null;

			var attackData = GetRandomAttack();
			if (attackData == null || _cacheTargets.Count == 0)
				return null;

			_attackCooldown = _config.AttackCooldown;
			// The target is the first entry in the target list, in the order the detection manager
			// returned.
			_cacheTarget = _cacheTargets[0];
			_cacheAttackData = attackData;

			return attackData;
		}

		private PredatorAttackData GetRandomAttack()
		{
			if (_attackDatas.Length == 0)
				return null;

			var sumChanceWeight = 0f;
			foreach(var attack in _attackDatas)
			{
				sumChanceWeight += attack.ChanceWeight;
			}

			// Example: weights 1 and 3 sum to 4. A roll of 2.5 passes the first total of 1 and
			// stops at 4, choosing the second attack.
			var randomVal = UnityEngine.Random.Range(0, sumChanceWeight);

			var chanceWeight = 0f;
			foreach (var attack in _attackDatas)
			{
				chanceWeight += attack.ChanceWeight;
				if (randomVal < chanceWeight)
					return attack;
			}

			// Reached when every weight is zero or the roll equals the total exactly, since
			// Unity's float Range can return its maximum.
			return null;
		}

		private void Hit()
		{
			if (_cacheTarget == null || _cacheAttackData == null)
				return;

			var ownTransform = Container.GameObject.transform;
			var targetTransform = _cacheTarget.Container.GameObject.transform;

			// The target may have moved since Attack, so its position is checked again at the
			// moment of the animation event.
			if (!MathUtils.IsInsideCone(ownTransform, targetTransform, _combatRangeParameter, _combatConeParameter))
				return;

			_cacheTarget.Hit(new HitArgs(Container, _cacheAttackData.Damage));
		}

		private void TickCombat()
		{
			if(_attackCooldown > 0)
			{
				_attackCooldown -= Time.deltaTime;
				if(_attackCooldown <= 0)
				{
					// Clearing here stops an animation event that arrives after the cooldown from
					// landing a stale hit.
					_cacheTarget = null;
					_cacheAttackData = null;
				}
			}
		}

		private void TickTargets()
		{
			// Candidates are limited to the distant sight range, even for hearing checks.
			var nearestDetectables = GetNearestTargets(_faunaSensesManager.SightController.DistantSightRange);

			_cacheTargets.Clear();
			if (nearestDetectables == null || nearestDetectables.Count <= 0)
				return;

			foreach (var target in nearestDetectables)
			{
				// Base PredatorTargetObjectManager reports dead, so only subclasses that override
				// IsDead can be chosen as targets.
				if (target.IsDead())
					continue;

				var targetPosition = target.DetectableTransform.position;

				bool isCrouching = false;
				// Only a tagged player has a movement state; other targets count as standing.
				if (target.DetectableTransform.gameObject.CompareTag("Player"))
				{
					var playerMovement = target.Container.GetElement<IMovementPlayerManager>().Type;
					isCrouching = playerMovement == MoveType.Crouching;
				}

				var seen = _faunaSensesManager.SightController.IsDistantSeen(targetPosition, isCrouching);
				var heard = _faunaSensesManager.HearingController.IsHeard(targetPosition, isCrouching);

				if (seen || heard)
				{
					_cacheTargets.Add(target);
				}
			}
		}

		private List<PredatorTargetObjectManager> GetNearestTargets(float p_range)
		{
			return _detectionManager.GetAllDetectablesOfTypeInRange<PredatorTargetObjectManager>(DetectableTransform, p_range);	
		}

		private void AnimationEventHandler(string p_eventName)
		{
			// Other animation events are ignored. Only the attack event named in the combat config
			// deals damage.
			if (_combatManager.Config.AttackAnimEvent.Name != p_eventName)
				return;

			Hit();
		}
	}
}
