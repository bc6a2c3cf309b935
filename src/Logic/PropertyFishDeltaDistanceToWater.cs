/*
 * Position property that returns the vertical gap between the fish and its water surface, packed
 * into the y of an otherwise zero vector.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Title("Get Fish Delta Distance To Water")]
	[Category("EVVOVO/Fauna/Get Fish Delta Distance To Water")]
	[Image(typeof(IconBust), ColorTheme.Type.Blue, typeof(OverlayArrowRight))]
	internal class PropertyFishDeltaDistanceToWater : PropertyTypeGetPosition
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

		public override string String => $"Get {_character} Fish Delta Distance To Water";

		public override Vector3 Get(Args p_args)
		{
			IObjectContainer objectContainer = _character.GetContainer(p_args);
			FishObjectManager fishObjectManager = objectContainer.GetElement<FishObjectManager>();
			if (fishObjectManager == null) return Vector3.zero;

			Transform thisTransform = objectContainer.GameObject.transform;

			// Positive when the fish is below the surface, negative above it: surface at 10 and
			// fish at 7 gives (0, 3, 0). No manager also gives zero, the same as a fish exactly at
			// the surface.
			float distance = fishObjectManager.WaterSurfacePosition - thisTransform.position.y;

			return new Vector3(0, distance, 0);
		}
	}
}
