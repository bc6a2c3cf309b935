/*
 * Holds hit points for one object and applies hits to them. Each hit raises OnBeforeHit, subtracts
 * the damage clamped at zero, raises OnHit, and raises OnDeath on the hit that empties the hit
 * points. The current hit points are written to and read from the object's save register under one
 * key.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Combat.Logic
{
    /// <summary>
    /// Hit points of an object: hits take damage until it dies; a dead target ignores hits. The hit
    /// points are saved with the object.
    /// </summary>
    public class TargetObjectManager : LogicManager<IObjectContainer>, ITarget, ISavableObjectManager
    {
        /// <summary>
        /// The key for the hit points inside this object's register.
        /// </summary>
        private const uint HPKey = 0;

        private readonly float _maxHP;
        private float _hp;

        public bool IsDead => _hp <= 0;
        public bool HasMaxHP => _hp >= _maxHP;

        public string SaveRegisterID => "19a40530-7f1a-4e7b-8eae-f372a876679c";
        public bool CanSaveObject => true;

        public event Action<ITarget, HitArgs> OnBeforeHit;
        public event Action<ITarget, HitArgs> OnHit;
        public event Action OnDeath;

        public TargetObjectManager(IObjectContainer p_container, float p_maxHP) : base(p_container)
        {
            // The target starts at full hit points.
            _maxHP = _hp = p_maxHP;
        }

        public void Hit(HitArgs p_hitArgs)
        {
            if (IsDead)
            {
                return;
            }

            // Listeners see the hit before any damage is applied.
            OnBeforeHit?.Invoke(this, p_hitArgs);
            // For example, 30 hit points and 50 damage gives 0, not -20.
            _hp = Mathf.Max(0, _hp - p_hitArgs.Damage);
            OnHit?.Invoke(this, p_hitArgs);
            // OnDeath fires once, because later hits return early at the IsDead check.
            if (IsDead)
            {
                OnDeath?.Invoke();
            }
        }

        public void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(HPKey, _hp);
        }

        public void Load(ILoadRegisterController p_register)
        {
            // With RegisterController, a missing key loads 0, which leaves the target dead.
            _hp = p_register.GetValue<float>(HPKey);
        }
    }
}
