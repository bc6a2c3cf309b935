/*
 * Binds, as a Zenject asset installer, a single construction scene manager, created as soon as the
 * container is built rather than when first asked for.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Construction.Logic
{
    [CreateAssetMenu(menuName = "Installers/Construction/Construction Scene Installer")]
    public class ConstructionSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IConstructionSceneManager>().To<ConstructionSceneManager>().AsSingle().NonLazy();
        }
    }
}
