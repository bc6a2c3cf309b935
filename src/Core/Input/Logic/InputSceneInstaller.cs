/*
 * Registers the input scene manager as one eager instance and passes the serialized input config
 * to its constructor.
 */
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Input.Logic
{
    public class InputSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private InputSceneConfigSO _config;

        public override void InstallBindings()
        {
            Container.Bind<IInputSceneManager>().To<InputSceneManager>().AsSingle().WithArguments(_config).NonLazy();
        }
    }
}
