/*
 * Visual scripting condition for predators that is true when the PredatorObjectManager handed to
 * Result reports a TargetsCount above zero, and false at zero. It needs the concrete manager
 * class, not an interface.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;

namespace ElleLia.VF.Fauna.Logic
{
    [Version(1, 0, 2)]
    [Title("Has Targets In Range")]
    [Category("EVVOVO/Predator/Has Targets In Range")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]
    [Serializable]
    public class ConditionPredatorHasTargetsInRange : ObjectContainerCondition<PredatorObjectManager>
    {
        protected override string Summary => $"Has {_character} Targets In Range";

        protected override bool Result(Args p_args, IObjectContainer p_container, PredatorObjectManager p_manager)
        {
            return p_manager.TargetsCount > 0;
        }
    }
}
