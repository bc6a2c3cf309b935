/*
 * Unity component whose Install builds a FishSpawnerObjectManager for its container from the
 * serialized spawner data and fish pool reference.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FishSpawnerObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private FishSpawnerData _data;
        [SerializeField] private FishPoolRef _fishPool;
        
        public override void Install()
        {
            new FishSpawnerObjectManager(Container, _data, _fishPool);
        }
    }
}
