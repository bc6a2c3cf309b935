/*
 * Registers the Guid scene manager as one shared, eagerly created instance; the installer asset
 * can be created from the asset menu.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Identification.Logic
{
    [CreateAssetMenu(menuName = "Installers/Identification/Guid Scene Installer")]
    public class GuidSceneInstaller : ScriptableObjectInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IGuidSceneManager>().To<GuidSceneManager>().AsSingle().NonLazy();
        }
    }
}
