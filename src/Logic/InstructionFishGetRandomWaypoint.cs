/*
 * Chooses a random waypoint among those the pool reports as connected to the waypoint nearest the
 * fish. It then saves that waypoint's world position, found by adding the pool's position to the
 * waypoint's local one.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;
using IconVector3 = GameCreator.Runtime.Common.IconVector3;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Version(1, 0, 2)]
	[Title("Get Fish Random Waypoint")]
	[Category("EVVOVO/Fauna/Get Fish Random Waypoint")]
	[Image(typeof(IconVector3), ColorTheme.Type.Blue)]
	public class InstructionFishGetRandomWaypoint : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
		[SerializeField] protected PropertySetVector3 _save = new PropertySetVector3();

		public override string Title => $"Get {_character} Fish Random Waypoint";

		protected override Task Run(Args p_args)
		{
			IObjectContainer objectContainer = _character.GetContainer(p_args);
			FishObjectManager fishObjectManager = objectContainer.GetElement<FishObjectManager>();
			if (fishObjectManager is null)
			{
				// Vector3.zero marks no result here, unlike the flee instruction, which falls back
				// to the fish's own position.
				_save.Set(Vector3.zero, p_args);
				return DefaultResult;
			}

			// The nearest waypoint serves only as a lookup key; the saved target is one of its
			// connected waypoints.
			FishWaypoint closestWaypoint = fishObjectManager.FishPool.GetClosestWaypoint(objectContainer.GameObject.transform.position);

			var randomWaypoint = fishObjectManager.FishPool.GetConnectedWaypoints(closestWaypoint).GetRandom();

			_save.Set(fishObjectManager.FishPool.transform.position + randomWaypoint.LocalPosition, p_args);
			return DefaultResult;
		}
	}
}
