/*
 * Measures how long its input action has been held and reports that as a 0-to-1 progress value.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ElleLia.Core.Input.Logic
{
    /// <summary>
    /// Fills while its action is held; performed once when full, reset on release.
    /// </summary>
    public class HoldInteraction
    {
        private readonly float _duration;
        private float _heldTime;

        public InputAction Action { get; }
        public float CurrentHoldProgress => Mathf.Clamp01(_heldTime / _duration);

        public event Action OnPerformed;

        public HoldInteraction(InputAction p_action, float p_duration)
        {
            Action = p_action;
            _duration = p_duration;
        }

        internal void Tick(float p_deltaTime)
        {
            if (!Action.IsPressed())
            {
                _heldTime = 0;
            }
            else if (_heldTime < _duration && (_heldTime += p_deltaTime) >= _duration)
            {
                OnPerformed?.Invoke();
            }
        }
    }
}
