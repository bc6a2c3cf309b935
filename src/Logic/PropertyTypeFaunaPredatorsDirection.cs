/*
 * Direction property that returns the direction opposite to the object's predators, as computed by
 * its fauna manager; the default object is the player.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Title("Fauna Predators Direction")]
	[Category("EVVOVO/Fauna/Fauna Predators Direction")]
	[Image(typeof(IconBust), ColorTheme.Type.Blue, typeof(OverlayArrowRight))]
	public class PropertyTypeFaunaPredatorsDirection : PropertyTypeGetDirection
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
		/// <summary>
		/// Create builds a characters-facing direction property, not an instance of this class.
		/// </summary>
		public static PropertyGetDirection Create => new PropertyGetDirection(new GetDirectionCharactersFacing());

		public override string String => $"{_character} Direction";

		public override Vector3 Get(Args p_args)
		{
			return GetDirection(p_args);
		}

		private Vector3 GetDirection(Args p_args)
		{
			var faunaObjectManager = _character.GetContainer(p_args).GetElement<IFaunaObjectManager>();
			// The manager is used without a null check, so the chosen object must carry a fauna
			// manager.
			return faunaObjectManager.GetOppositeDirectionToPredators();
		}
	}
}
