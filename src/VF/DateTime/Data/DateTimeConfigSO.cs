/*
 * Game clock settings: game minutes that pass per real second, the starting weekday, and the
 * starting minute count (480 by default).
 */
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [CreateAssetMenu(menuName = "Configs/Date Time/Date Time Config")]
    public class DateTimeConfigSO : ScriptableObject
    {
        [SerializeField] private float _minutesPerSecond = 1;
        [SerializeField] private WeekDay _startWeekDay;
        [SerializeField] private float _startMinutes = 480;

        public float MinutesPerSecond => _minutesPerSecond;
        public WeekDay StartWeekDay => _startWeekDay;
        public float StartMinutes => _startMinutes;
    }
}
