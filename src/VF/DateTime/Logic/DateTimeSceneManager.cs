using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Data;
using UnityEngine;

namespace ElleLia.VF.DateTime.Logic
{
    public interface IDateTimeSceneManager
    {
        Calendar Calendar { get; }
        Timer CreateTimer(float p_minutes, object p_owner);
    }

    /// <summary>The game clock: each frame moves the calendar and the timers on by the frame's game minutes.</summary>
    public class DateTimeSceneManager : LogicManager<ISceneContainer>, IDateTimeSceneManager, ITickElement
    {
        private readonly DateTimeConfigSO _config;
        private readonly List<Timer> _timers = new();

        public Calendar Calendar { get; }

        public DateTimeSceneManager(ISceneContainer p_container, DateTimeConfigSO p_config) : base(p_container)
        {
            _config = p_config;
            Calendar = new Calendar(new GameDate(1, p_config.StartWeekDay, p_config.StartMinutes));
        }

        public Timer CreateTimer(float p_minutes, object p_owner)
        {
            var timer = new Timer(p_minutes);
            _timers.Add(timer);
            return timer;
        }

        public void TickElement()
        {
            var minutes = Time.deltaTime * _config.MinutesPerSecond;
            Calendar.AddMinutes(minutes);
            // Over a copy: timers made by completion handlers start on the next frame.
            foreach (var timer in _timers.ToArray())
            {
                if (timer.Tick(minutes))
                {
                    _timers.Remove(timer);
                }
            }
        }
    }
}
