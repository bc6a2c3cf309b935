/*
 * An interaction type for picking a fish that adds nothing beyond the base Interaction.
 */
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Fauna.Logic
{
	public class PickFishInteraction : Interaction.Logic.Interaction
	{
		public PickFishInteraction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable) : base(p_instigator, p_interactable)
		{
		}
	}
}
