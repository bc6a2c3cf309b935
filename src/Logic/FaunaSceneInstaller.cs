/*
 * Zenject installer asset that binds IFaunaSceneManager to one shared FaunaSceneManager.
 */
using ElleLia.VF.Fauna.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Fauna.Logic
{
    [CreateAssetMenu(menuName = "Installers/Fauna/Fauna Scene Installer", fileName = "Fauna_Scene_Installer")]
    public class FaunaSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private FaunaSceneConfigSO _config;

        public override void InstallBindings()
        {
            // WithArguments passes the serialized config to the manager's constructor, and NonLazy
            // builds the manager at install time rather than on first resolve.
            Container
                .Bind<IFaunaSceneManager>()
                .To<FaunaSceneManager>()
                .AsSingle()
                .WithArguments(_config)
                .NonLazy();
        }
    }
}
