/*
 * Contract for something a predator can target: it can be detected, can report whether it is dead,
 * and can take a hit.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;

namespace ElleLia.VF.Fauna.Logic
{
    public interface IPredatorTargetObjectManager : ILogicManager<IObjectContainer>, IDetectable
    {
        bool IsDead();
        void Hit(HitArgs p_hitArgs);
    }
}
