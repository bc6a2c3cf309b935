/*
 * Visual scripting instruction that moves a fauna character in a given direction for a set number
 * of seconds and waits until that time has passed.
 */
using System;
using System.Threading.Tasks;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;
using Object = System.Object;

namespace ElleLia.VF.Fauna.Logic
{
    [Version(1, 0, 2)]
    [Title("Flee In Direction")]
    [Category("EVVOVO/Fauna/Flee In Direction")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]
    [Serializable]
    public class InstructionFaunaFleeInDirection : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
        [SerializeField] protected PropertyGetDecimal _time = new PropertyGetDecimal();
        [SerializeField] protected PropertyGetDirection _direction = new PropertyGetDirection();

        public override string Title => $"Flee {_character} In Direction";


        protected override async Task Run(Args p_args)
        {
            // The object must carry an IFaunaObjectManager, because this lookup is not marked
            // required.
            var fauna = _character.GetContainer(p_args).GetElement<IFaunaObjectManager>();
            var direction = _direction.Get(p_args);
            var time = (float)_time.Get(p_args);

            var motion = fauna.Character.Motion;
            // The transient motion keeps the character's current LinearSpeed for the given
            // duration.
            motion.SetMotionTransient(direction, motion.LinearSpeed, time, 1f);

            // Awaiting the same duration holds the instruction list until the flee ends.
            await Time(time);
        }
    }
}
