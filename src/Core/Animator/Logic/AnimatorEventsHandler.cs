using System;
using UnityEngine;

namespace ElleLia.Core.Animator.Logic
{
    /// <summary>
    /// Sits beside the Animator, whose clip events call OnAnimatorEvent, and passes them on.
    /// </summary>
    public class AnimatorEventsHandler : MonoBehaviour
    {
        public event Action<string> OnAnimationEvent;

        public void OnAnimatorEvent(string p_eventName)
        {
            OnAnimationEvent?.Invoke(p_eventName);
        }
    }
}
