/*
 * Binds one shared IOptimizationSceneManager built with the scene config asset, created at install
 * time so object managers can fetch it when constructed.
 */
using ElleLia.VF.Optimization.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Optimization.Logic
{
    [CreateAssetMenu(menuName = "Installers/Optimization/Optimization Scene Installer")]
    public class OptimizationSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private OptimizationSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IOptimizationSceneManager>().To<OptimizationSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
