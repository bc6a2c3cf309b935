/*
 * Registers the coroutine scene manager as one shared, eagerly created instance.
 */
using Zenject;

namespace ElleLia.Core.Management.Logic
{
    public class CoroutinesSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<ICoroutinesSceneManager>().To<CoroutinesSceneManager>().AsSingle().NonLazy();
        }
    }
}
