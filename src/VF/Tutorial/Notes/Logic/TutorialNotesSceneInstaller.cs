/*
 * Binds one shared ITutorialNotesSceneManager for the scene, created at install time.
 */
using Zenject;

namespace ElleLia.VF.Tutorial.Notes.Logic
{
    public class TutorialNotesSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ITutorialNotesSceneManager>().To<TutorialNotesSceneManager>().AsSingle().NonLazy();
        }
    }
}
