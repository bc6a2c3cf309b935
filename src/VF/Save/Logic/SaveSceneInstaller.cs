/*
 * Binds one shared ISaveSceneManager for the scene, built with the save config whose prefab list
 * Load spawns from.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Save.Logic
{
    [CreateAssetMenu(menuName = "Installers/Save/Save Scene Installer")]
    public class SaveSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private SaveSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<ISaveSceneManager>().To<SaveSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
