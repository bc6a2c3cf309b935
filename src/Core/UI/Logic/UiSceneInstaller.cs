/*
 * Registers the UI scene manager as one shared, eagerly created instance.
 */
using Zenject;

namespace ElleLia.Core.UI.Logic
{
    public class UiSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IUiSceneManager>().To<UiSceneManager>().AsSingle().NonLazy();
        }
    }
}
