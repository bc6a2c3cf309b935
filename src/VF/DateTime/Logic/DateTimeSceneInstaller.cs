/*
 * Binds one shared IDateTimeSceneManager for the scene, built with the configured asset and
 * created at install time rather than on first request.
 */
using ElleLia.VF.DateTime.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.DateTime.Logic
{
    [CreateAssetMenu(menuName = "Installers/Date Time/Date Time Scene Installer")]
    public class DateTimeSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private DateTimeConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IDateTimeSceneManager>().To<DateTimeSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
