/*
 * Unity component whose Install builds a FaunaSensesObjectManager for its container from the
 * serialized senses config asset.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaSensesObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private FaunaSensesObjectConfigSO _config;

        public override void Install()
        {
            new FaunaSensesObjectManager(Container, _config);
        }
    }
}
