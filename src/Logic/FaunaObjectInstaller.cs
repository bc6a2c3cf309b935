/*
 * Installs fauna logic on an object container by constructing a FaunaObjectManager from the
 * inspector-assigned config, without keeping a reference to it here.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private FaunaObjectConfigSO _config;

        public override void Install()
        {
            new FaunaObjectManager(Container, _config);
        }
    }
}
