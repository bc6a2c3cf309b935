/*
 * Contracts between the three sides of an interaction: the instigator, the interactable that
 * decides whether an interaction may start, and the scene manager that shows or hides its prompt.
 * The player manager calls TryCreateInteraction, then AssignToInteraction, then starts the
 * returned interaction.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractableObjectManager : ILogicManager<IObjectContainer>
    {
        event Action OnInteractableUpdate;
        string InteractableName { get; }
        bool CanBeSelected { get; }
        InteractionDefinitionSO InteractionDefinition { get; }
        bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hit, out Interaction p_interaction);
        void AssignToInteraction();
    }

    public interface IInteractionObjectManager : ILogicManager<IObjectContainer>
    {
    }

    public interface IInteractionSceneManager
    {
        string GetInputBindingString(string p_actionName);
        void ShowInteraction(IInteractableObjectManager p_interactable, RaycastHit p_hit);
        void HideInteraction();
    }
}
