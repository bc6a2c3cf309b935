/*
 * Keeps at most one interaction prompt visible. ShowInteraction hides the current one, picks the
 * UI subcontroller whose definition id matches the interactable's definition, turns on that
 * subcontroller's panel and fills it. HideInteraction undoes those steps. The UI object is looked
 * up lazily, and the lookup is retried every tick until it exists.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.VF.Interaction.Presentation;
using UnityEngine;
using UnityEngine.InputSystem;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>Shows the interaction UI through the subcontroller of the interactable's definition.</summary>
    public class InteractionSceneManager : LogicManager<ISceneContainer>, IInteractionSceneManager, ITickElement
    {
        private InteractionUi _ui;
        private IInteractionSubcontroller _shown;

        public InteractionSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Polling here means a UI built after this manager still gets its subcontrollers
        /// initialized before the first prompt.
        /// </summary>
        public void TickElement() => GetUi();

        public string GetInputBindingString(string p_actionName)
        {
            var layout = Container.GetElement<IInputSceneManager>(true).GameplayInputLayout;
            // Only the Interact and HoldInteraction actions are searched, and they are matched by
            // action name.
            return Array.Find(new[] { layout.Interact, layout.HoldInteraction.Action }, x => x.name == p_actionName).GetBindingDisplayString();
        }

        public void ShowInteraction(IInteractableObjectManager p_interactable, RaycastHit p_hit)
        {
            HideInteraction();
            // A scene without interaction UI still interacts.
            _shown = GetUi() == null ? null : Array.Find(_ui.Subcontrollers, x => x.InteractionDefinitionID == p_interactable.InteractionDefinition.ElementID);
            // Null when no subcontroller handles this definition, in which case nothing is shown.
            if (_shown != null)
            {
                GetPanel(_shown).SetActive(true);
                _shown.Setup(p_interactable, p_hit);
            }
        }

        public void HideInteraction()
        {
            if (_shown != null)
            {
                _shown.Disable();
                GetPanel(_shown).SetActive(false);
                _shown = null;
            }
        }

        private GameObject GetPanel(IInteractionSubcontroller p_subcontroller) => _ui.Panels[p_subcontroller.InteractionUIPanelIndex].gameObject;

        // Found once it exists (it may be built after the scene's managers); its panels start hidden.
        private InteractionUi GetUi()
        {
            // Unity's == treats a destroyed UI as null, so a replaced UI is searched for and
            // initialized again.
            if (_ui == null && (_ui = Object.FindObjectOfType<InteractionUi>()) != null)
            {
                foreach (var subcontroller in _ui.Subcontrollers)
                {
                    subcontroller.Initialize(_ui.Panels[subcontroller.InteractionUIPanelIndex], Container);
                    GetPanel(subcontroller).SetActive(false);
                }
            }

            return _ui;
        }
    }
}
