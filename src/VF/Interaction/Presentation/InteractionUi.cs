/*
 * Exposes the interaction panels and subcontrollers set in the inspector. The subcontrollers are
 * serialized by reference, so each slot can hold any class that implements
 * IInteractionSubcontroller.
 */
using ElleLia.Core.UI.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Presentation
{
    /// <summary>The interaction panels and the subcontrollers that fill them.</summary>
    public class InteractionUi : MonoBehaviour
    {
        [SerializeField] private UiElement[] _panels;
        [SerializeReference] private IInteractionSubcontroller[] _subcontrollers;

        public UiElement[] Panels => _panels;
        public IInteractionSubcontroller[] Subcontrollers => _subcontrollers;
    }
}
