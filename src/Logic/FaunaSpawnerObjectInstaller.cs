/*
 * Object installer that builds a FaunaSpawnerObjectManager for its container with the serialized
 * spawner config. The created instance is not stored here.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    internal class FaunaSpawnerObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private FaunaSpawnerObjectConfigSO _config;


        public override void Install()
        {
            new FaunaSpawnerObjectManager(Container, _config);
        }

        private void Editor_ValueChangedHandler()
        {
        }
    }
}
