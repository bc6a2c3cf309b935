/*
 * Visual scripting condition that reads the IsDead flag of the ITarget element handed to Result by
 * the generic base and returns it unchanged, ignoring the args and container.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using ElleLia.VF.Combat.Logic;
using GameCreator.Runtime.Common;

namespace ElleLia.VF.Fauna.Logic
{
    [Version(1, 0, 2)]
    [Title("Is Dead")]
    [Category("EVVOVO/Fauna/Is Dead")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]
    [Serializable]
    public class ConditionFaunaIsDead : ObjectContainerCondition<ITarget>
    {
        protected override string Summary => $"{_character} Is Dead";

        protected override bool Result(Args p_args, IObjectContainer p_container, ITarget p_manager)
        {
            return p_manager.IsDead;
        }
    }
}
