using System;
using ElleLia.VF.DateTime.Data;

namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>The game's date; each midnight crossed moves to the next day and raises OnNextDay.</summary>
    public class Calendar
    {
        public event Action OnNextDay;
        public GameDate Date { get; private set; }

        public Calendar(GameDate p_date) => Date = p_date;

        internal void AddMinutes(float p_minutes)
        {
            Date = new GameDate(Date.Day, Date.WeekDay, Date.Minutes + p_minutes);
            while (Date.Minutes >= 1440)
            {
                Date = new GameDate(Date.Day + 1, (WeekDay)(((int)Date.WeekDay + 1) % 7), Date.Minutes - 1440);
                OnNextDay?.Invoke();
            }
        }
    }
}
