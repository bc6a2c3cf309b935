/*
 * Registers the detection scene manager as one shared instance, created as soon as the container
 * is built.
 */
using Zenject;

namespace ElleLia.Core.Detection.Logic
{
    public class DetectionSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IDetectionSceneManager>().To<DetectionSceneManager>().AsSingle().NonLazy();
        }
    }
}
