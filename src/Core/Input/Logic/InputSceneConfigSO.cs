using UnityEngine;
using UnityEngine.InputSystem;

namespace ElleLia.Core.Input.Logic
{
    /// <summary>
    /// The gameplay input actions (name + binding path) and how long a hold interaction takes.
    /// </summary>
    public class InputSceneConfigSO : ScriptableObject
    {
        [SerializeField] private string _interact = "Interact", _interactBinding = "<Keyboard>/e";
        [SerializeField] private string _holdInteraction = "HoldInteraction", _holdInteractionBinding = "<Keyboard>/f";
        [SerializeField] private float _holdDuration = 1;

        public float HoldDuration => _holdDuration;

        public InputAction CreateInteract() => new(_interact, _interactBinding);
        public InputAction CreateHoldInteraction() => new(_holdInteraction, _holdInteractionBinding);
    }
}
