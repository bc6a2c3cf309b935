/*
 * Visual scripting condition that is true when the IFaunaObjectManager handed to Result by the
 * generic base reports a PredatorsCount above zero. A count of zero gives false, and the args and
 * container are never read.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;

namespace ElleLia.VF.Fauna.Logic
{
    [Version(1, 0, 2)]
    [Title("Has Predators In Range")]
    [Category("EVVOVO/Fauna/Has Predators In Range")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]
    [Serializable]
    public class ConditionFaunaHasPredatorsInRange : ObjectContainerCondition<IFaunaObjectManager>
    {
        protected override string Summary => $"Has {_character} Predators In Range";

        protected override bool Result(Args p_args, IObjectContainer p_container, IFaunaObjectManager p_manager)
        {
            return p_manager.PredatorsCount > 0;
        }
    }
}
