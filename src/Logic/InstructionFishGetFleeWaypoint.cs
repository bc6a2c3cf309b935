/*
 * Picks the next flee target for a fish. Among the waypoints connected to the one nearest the
 * fish, it takes the one farthest from the predator on the ground plane and avoids repeating the
 * previous choice. It then scatters the point within a radius and stores it. The chosen waypoint's
 * local position is written back to a property so the next run can compare against it. When the
 * fish manager, the predator position or the connected waypoints are missing, the fish's current
 * position is saved instead.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using IconVector3 = GameCreator.Runtime.Common.IconVector3;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Version(1, 0, 2)]
	[Title("Get Fish Flee Waypoint")]
	[Category("EVVOVO/Fauna/Get Fish Flee Waypoint")]
	[Image(typeof(IconVector3), ColorTheme.Type.Blue)]
	public class InstructionFishGetFleeWaypoint : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
		[SerializeField] protected PropertySetVector3 _predatorPosition = new PropertySetVector3();
		[SerializeField] protected PropertyGetInteger _radius = new PropertyGetInteger();
		[SerializeField] protected PropertySetVector3 _prevWaypointPosition = new PropertySetVector3();
		[SerializeField] protected PropertySetVector3 _save = new PropertySetVector3();

		public override string Title => $"Get {_character} Fish Flee Waypoint";

		protected override Task Run(Args p_args)
		{
			IObjectContainer objectContainer = _character.GetContainer(p_args);
			FishObjectManager fishObjectManager = objectContainer.GetElement<FishObjectManager>();
			if (fishObjectManager is null)
			{
				_save.Set(objectContainer.GameObject.transform.position, p_args);
				return DefaultResult;
			}

			FishWaypoint closestWaypoint = fishObjectManager.FishPool.GetClosestWaypoint(objectContainer.GameObject.transform.position);
			var availableWaypoints = fishObjectManager.FishPool.GetConnectedWaypoints(closestWaypoint);
			Vector3 predatorPosition = _predatorPosition.Get(p_args);

			// Vector3.zero in the predator property is read as no predator, so the saved target
			// becomes the fish's own position.
			if (predatorPosition == Vector3.zero || availableWaypoints.Count == 0)
			{
				_save.Set(objectContainer.GameObject.transform.position, p_args);
				return DefaultResult;
			}
			var sortedWaypoints = new System.Collections.Generic.List<(FishWaypoint waypoint, float distance)>();
			foreach (var waypoint in availableWaypoints)
			{
				Vector3 waypointPosition = fishObjectManager.FishPool.transform.position + waypoint.LocalPosition;
				// Measured on the ground plane (x and z), so height does not count.
				float distance = Vector2.Distance(new Vector2(predatorPosition.x, predatorPosition.z),
					new Vector2(waypointPosition.x, waypointPosition.z));
				sortedWaypoints.Add((waypoint, distance));
			}

			// OrderByDescending is stable, so waypoints at equal distance keep the order the pool
			// returned them in.
			sortedWaypoints = sortedWaypoints.OrderByDescending(waypoint => waypoint.distance).ToList();
			var selectedWaypoint = sortedWaypoints[0].waypoint;
			// Example: distances 9, 6 and 2, with the stored previous position equal to the 9
			// waypoint, select the 6 one; with a single candidate the repeat is allowed.
			if (sortedWaypoints.Count > 1 && selectedWaypoint.LocalPosition == _prevWaypointPosition.Get(p_args))
			{
				selectedWaypoint = sortedWaypoints[1].waypoint;
			}
			// Waypoints are stored relative to the pool, so the pool's world position is added
			// before the random offset.
			Vector3 newPosition = selectedWaypoint.LocalPosition;
			newPosition += fishObjectManager.FishPool.transform.position;
			double radius = _radius.Get(p_args);
			Vector2 offset = UnityEngine.Random.insideUnitCircle;
			newPosition.x += (float)radius * offset.x;
			newPosition.z += (float)radius * offset.y;
			// Height is kept at the fish's current y, so the flee target is level with the fish
			// whatever the waypoint's height.
			newPosition.y = objectContainer.GameObject.transform.position.y;
			// The local position is stored, not the world one, because the check above compares
			// against LocalPosition.
			_prevWaypointPosition.Set(selectedWaypoint.LocalPosition, p_args);
			_save.Set(newPosition, p_args);
			return DefaultResult;
		}
	}
}
