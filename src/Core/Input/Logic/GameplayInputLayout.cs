/*
 * Builds the gameplay actions from the input config and polls them once per tick. It turns the
 * Interact press into an edge event and passes the frame time on to the hold interaction.
 */
using System;
using UnityEngine.InputSystem;

namespace ElleLia.Core.Input.Logic
{
    /// <summary>
    /// The gameplay actions; OnInteract is raised on the tick Interact becomes pressed.
    /// </summary>
    public class GameplayInputLayout
    {
        /// <summary>
        /// Holds the pressed state from the previous tick, so a held button raises OnInteract only
        /// on its first tick.
        /// </summary>
        private bool _interactWasPressed;

        public InputAction Interact { get; }
        public HoldInteraction HoldInteraction { get; }

        public event Action OnInteract;

        public GameplayInputLayout(InputSceneConfigSO p_config)
        {
            Interact = p_config.CreateInteract();
            HoldInteraction = new HoldInteraction(p_config.CreateHoldInteraction(), p_config.HoldDuration);
        }

        internal void Tick(float p_deltaTime)
        {
            var pressed = Interact.IsPressed();
            if (pressed && !_interactWasPressed)
            {
                OnInteract?.Invoke();
            }

            _interactWasPressed = pressed;
            // The hold interaction is ticked here, so it advances only while this layout is
            // ticked.
            HoldInteraction.Tick(p_deltaTime);
        }
    }
}
