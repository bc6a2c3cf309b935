/*
 * Pairs an instigator with the interactable it acts on. StartInteraction only raises
 * OnStartInteraction, so listeners must subscribe before it is called. FinishInteraction sets a
 * flag and notifies nobody, so callers read IsFinished.
 */
using System;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>An instigator's interaction with an interactable, from its start until finished.</summary>
    public class Interaction
    {
        public IInteractionObjectManager Instigator { get; }
        public IInteractableObjectManager Interactable { get; }
        public bool IsFinished { get; private set; }

        public event Action OnStartInteraction;

        public Interaction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable)
        {
            Instigator = p_instigator;
            Interactable = p_interactable;
        }

        public void StartInteraction() => OnStartInteraction?.Invoke();

        public void FinishInteraction() => IsFinished = true;
    }
}
