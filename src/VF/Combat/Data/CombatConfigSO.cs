using System;
using UnityEngine;

namespace ElleLia.VF.Combat.Data
{
    /// <summary>
    /// Scene-wide combat settings: the animation event on which an attack lands.
    /// </summary>
    public class CombatConfigSO : ScriptableObject
    {
        [Serializable]
        public class AnimEvent
        {
            [SerializeField] private string _name;

            public string Name => _name;
        }

        [SerializeField] private AnimEvent _attackAnimEvent = new();

        public AnimEvent AttackAnimEvent => _attackAnimEvent;
    }
}
