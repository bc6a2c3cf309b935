/*
 * Counts down game minutes. The constructor is internal, so outside this assembly timers come from
 * IDateTimeSceneManager.CreateTimer, as LoadAndCreate shows. The remaining minutes are the only
 * saved state, kept in register slot 0.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>Counts game minutes down and raises OnComplete once when they run out.</summary>
    public class Timer
    {
        public event Action OnComplete;
        public float RemainingMinutes { get; private set; }

        internal Timer(float p_minutes) => RemainingMinutes = p_minutes;

        /// <summary>
        /// Clamps at zero, so any overshoot is dropped: with 5 left, Tick(7) gives 0, raises
        /// OnComplete and returns true, and every later call at 0 does the same.
        /// </summary>
        internal bool Tick(float p_minutes)
        {
            RemainingMinutes = Math.Max(0, RemainingMinutes - p_minutes);
            if (RemainingMinutes > 0)
            {
                return false;
            }

            OnComplete?.Invoke();
            return true;
        }

        public void Save(ISaveRegisterController p_register) => p_register.SetValue(0, RemainingMinutes);

        /// <summary>
        /// Reads the slot Save writes and creates the timer through the manager, the same way a new
        /// timer is made for the given owner.
        /// </summary>
        public static Timer LoadAndCreate(ILoadRegisterController p_register, object p_owner, ISceneContainer p_scene) =>
            p_scene.GetElement<IDateTimeSceneManager>(true).CreateTimer(p_register.GetValue<float>(0), p_owner);
    }
}
