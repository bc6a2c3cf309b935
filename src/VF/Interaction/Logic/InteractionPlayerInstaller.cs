/*
 * Gives the player object an InteractionPlayerManager that reaches interactables within _range
 * units, two by default.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    public class InteractionPlayerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private float _range = 2;

        public override void Install()
        {
            new InteractionPlayerManager(Container, _range);
        }
    }
}
