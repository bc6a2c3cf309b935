/*
 * A serializable span of game time in days, hours and minutes, set in the inspector.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    /// <summary>A span of game time.</summary>
    [Serializable]
    public class TimeReference
    {
        [SerializeField] private int _days;
        [SerializeField] private int _hours;
        [SerializeField] private int _minutes;

        /// <summary>
        /// For example, 1 day, 2 hours and 30 minutes gives (24 + 2) * 60 + 30 = 1590; the sum is
        /// computed in integers.
        /// </summary>
        public float TotalMinutes => (_days * 24 + _hours) * 60 + _minutes;
    }
}
