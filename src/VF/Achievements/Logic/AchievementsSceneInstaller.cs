/*
 * Registers the achievements scene manager as one eagerly created instance and injects the
 * achievements config set on this asset-menu installer.
 */
using ElleLia.VF.Achievements.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Achievements.Logic
{
    [CreateAssetMenu(menuName = "Installers/Achievements/Achievements Scene Installer")]
    public class AchievementsSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private AchievementsSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IAchievementsSceneManager>().To<AchievementsSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
