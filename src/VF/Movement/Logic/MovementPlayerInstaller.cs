/*
 * Gives the player a MovementPlayerManager, which takes no settings.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Movement.Logic
{
    public class MovementPlayerInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new MovementPlayerManager(Container);
        }
    }
}
