/*
 * Attaches an attacker manager to the player's object container, with damage set in the inspector
 * (50 by default).
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Combat.Logic
{
    public class AttackerPlayerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private float _damage = 50;

        public override void Install()
        {
            new AttackerPlayerManager(Container, _damage);
        }
    }
}
