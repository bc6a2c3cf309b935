/*
 * Attaches a construction manager to this object, with a starting state chosen in the inspector
 * (Placed by default).
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private ConstructionState _state = ConstructionState.Placed;

        public override void Install()
        {
            new ConstructionObjectManager(Container, _state);
        }
    }
}
