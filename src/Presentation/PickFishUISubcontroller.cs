/*
 * Fills the interaction prompt for fish. Initialize looks up the interaction definition by its
 * fixed ID and fetches three text fields by name from the UI element. Setup then writes the fish's
 * name, the input binding text and the action text. Setup ignores interactables that are not a
 * FishObjectManager and leaves the texts unchanged. Initialize must run before Setup.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Fauna.Presentation
{
    public class PickFishUISubcontroller : IInteractionSubcontroller
    {
        public uint InteractionUIPanelIndex => 0;
        /// <summary>
        /// This ID is resolved against the interactions database in Initialize.
        /// </summary>
        public uint InteractionDefinitionID => 458786;
        
        private IInteractionSceneManager _interactionSceneManager;
        private InteractionDefinitionSO _interactionDefinition;

        private TextMeshProUGUI _lootableName;
        private TextMeshProUGUI _inputText;
        private TextMeshProUGUI _lootAction;

        public void Initialize(UiElement p_uiElement, ISceneContainer p_container)
        {
            var interactionsDatabaseSo = p_container.Project.Databases.GetElement<InteractionsDatabaseSO>();
            _interactionDefinition = interactionsDatabaseSo.GetElementByID(InteractionDefinitionID);
            _interactionSceneManager = p_container.GetElement<IInteractionSceneManager>();
            
            // These names must match the references set on the UI element.
            _lootableName = p_uiElement.GetReference<TextMeshProUGUI>("Object Name");
            _inputText = p_uiElement.GetReference<TextMeshProUGUI>("Input Text");
            _lootAction = p_uiElement.GetReference<TextMeshProUGUI>("Action Text");
        }
        
        public void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit)
        {
            if (p_interactable is not FishObjectManager fishObject)
                return;

            _lootableName.text = fishObject.InteractableName;

            // The binding text comes from the scene interaction manager, so it reflects the
            // definition's current input.
            _inputText.text = _interactionSceneManager.GetInputBindingString(_interactionDefinition.Input);
            _lootAction.text = _interactionDefinition.GetInteractionText();
        }


        /// <summary>
        /// This does nothing, so the texts keep their last values until the next Setup.
        /// </summary>
        public void Disable()
        {
        }
    }
}
