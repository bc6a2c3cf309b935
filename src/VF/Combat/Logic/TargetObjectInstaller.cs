/*
 * Attaches a target manager to this object, with maximum hit points set in the inspector (100 by
 * default).
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Combat.Logic
{
    public class TargetObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private float _maxHP = 100;

        public override void Install()
        {
            new TargetObjectManager(Container, _maxHP);
        }
    }
}
