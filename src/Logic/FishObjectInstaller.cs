/*
 * Unity component whose Install builds a FishObjectManager for its container from the serialized
 * fish data.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FishObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private FishData _data;

        public override void Install()
        {
            new FishObjectManager(Container, _data);
        }
    }
}
