/*
 * Unity component whose Install builds the player's FishingPlayerManager, passing in the tutorial
 * note shown on the first spear catch.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FishingPlayerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private TakingFishFromSpearNoteSO _takingFishFromSpearNote;
        public override void Install()
        {
            new FishingPlayerManager(Container, _takingFishFromSpearNote);
        }
    }
}
