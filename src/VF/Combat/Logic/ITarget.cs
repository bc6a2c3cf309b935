/*
 * Contract for an object that takes hits: a hit entry point, dead and full-health state, and
 * events raised before a hit, after a hit, and on death.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Combat.Data;

namespace ElleLia.VF.Combat.Logic
{
    public interface ITarget : ILogicManager<IObjectContainer>
    {
        bool IsDead { get; }
        bool HasMaxHP { get; }
        event Action<ITarget, HitArgs> OnBeforeHit;
        event Action<ITarget, HitArgs> OnHit;
        event Action OnDeath;
        void Hit(HitArgs p_hitArgs);
    }
}
