/*
 * Tutorial note that listens to the player's fishing manager and destroys itself once the fish is
 * taken off the spear. Activate subscribes, Deactivate unsubscribes, and the text shows the
 * current binding of the hold interaction.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Tutorial.Notes.Data;

using ElleLia.VF.Tutorial.Notes.Logic;

using UnityEngine;

using UnityEngine.InputSystem;

using Zenject;
namespace ElleLia.VF.Fauna.Logic
{
	[CreateAssetMenu(menuName = "Configs/Tutorial/Taking Fish From Spear")]
	public class TakingFishFromSpearNoteSO : TutorialNoteSO
	{
		private FishingPlayerManager _fishingManager;

		public override void Activate(IObjectContainer p_playerContainer)
		{
			base.Activate(p_playerContainer);

			_fishingManager = p_playerContainer.GetElement<FishingPlayerManager>();
			_fishingManager.OnToggledFishOnSpear += ToggledFishOnSpearHandler;
		}

		public override void Deactivate(IObjectContainer p_playerContainer)
		{
			base.Deactivate(p_playerContainer);

			_fishingManager.OnToggledFishOnSpear -= ToggledFishOnSpearHandler;
		}

		private void ToggledFishOnSpearHandler(bool p_value)
		{
			// A true value means a fish was placed on the spear, so the note stays.
			if (p_value == false)
				Destroy();
		}

		public override string GetDisplayText()
			=> string.Format(Format, _inputSceneManager.GameplayInputLayout.HoldInteraction.Action.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions));
	}
}
