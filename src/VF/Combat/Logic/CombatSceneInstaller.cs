/*
 * Registers the combat scene manager as one eager instance and injects the combat config set on
 * this installer.
 */
using ElleLia.VF.Combat.Data;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Combat.Logic
{
    public class CombatSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private CombatConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<ICombatSceneManager>().To<CombatSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
