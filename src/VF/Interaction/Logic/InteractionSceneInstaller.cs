/*
 * Binds one shared IInteractionSceneManager for the scene, created at install time.
 */
using Zenject;

namespace ElleLia.VF.Interaction.Logic
{
    public class InteractionSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IInteractionSceneManager>().To<InteractionSceneManager>().AsSingle().NonLazy();
        }
    }
}
