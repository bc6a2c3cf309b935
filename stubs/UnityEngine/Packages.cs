// Stand-in for Unity's packages: AI navigation, uGUI, TextMeshPro and the Input System.
using System;
using UnityEngine.InputSystem;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction(string p_name = null, string p_binding = null)
    {
        private bool _pressed;

        public string name { get; } = p_name;
        /// <summary>The binding path, e.g. "&lt;Keyboard&gt;/e".</summary>
        internal string Binding { get; } = p_binding;

        public bool IsPressed() => _pressed;

        // host
        public void SetPressed(bool p_pressed) => _pressed = p_pressed;
    }

    public struct InputBinding
    {
        [Flags]
        public enum DisplayStringOptions
        {
            DontUseShortDisplayNames = 1,
            DontOmitDevice = 2,
            DontIncludeInteractions = 4,
            IgnoreBindingOverrides = 8
        }
    }

    public static class InputActionRebindingExtensions
    {
        /// <summary>The control of the binding path: "&lt;Keyboard&gt;/e" gives "E", "&lt;Mouse&gt;/leftButton" gives "leftButton".</summary>
        public static string GetBindingDisplayString(this InputAction p_action, InputBinding.DisplayStringOptions p_options = 0)
        {
            var control = p_action.Binding?[(p_action.Binding.LastIndexOf('/') + 1)..] ?? "";
            return control.Length == 1 ? control.ToUpperInvariant() : control;
        }
    }
}
