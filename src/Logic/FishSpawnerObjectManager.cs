/*
 * Spawns fish around a fish pool's waypoints on a repeating in-game timer and keeps a list of the
 * live fish. Each time the timer completes, a new timer is started and a chance roll decides
 * whether to spawn. The chance falls as the population nears MaxAnimals. Saving stores the fish
 * count and the timer. Loading respawns that many fish and swaps in the saved timer.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Extensions;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Save.Logic;

using ElleLia.Utility;

using UnityEngine;

using Zenject;
namespace ElleLia.VF.Fauna.Logic
{
	internal class FishSpawnerObjectManager : LogicManager<IObjectContainer>,
		IFishSpawnerObjectManager, ISavableObjectManager
	{
		/// <summary>
		/// Live fish containers. A fish is added on spawn and removed when its ITarget reports
		/// death, so Count is the current population.
		/// </summary>
		private readonly List<IObjectContainer> _fishInstances = new List<IObjectContainer>();

		private readonly FishSpawnerData _data;
		private readonly FishPoolRef _fishPool;
		private readonly IDateTimeSceneManager _dateTimeSceneManager;

		private Timer _spawnTimer;

		public string SaveRegisterID => "792c8dc2-6e03-4c33-b6cb-583fab2aede6";
		public bool CanSaveObject => true;

		public FishSpawnerObjectManager(IObjectContainer p_container, FishSpawnerData p_data, FishPoolRef p_fishPool) : base(p_container)
		{
			_data = p_data;
			_fishPool = p_fishPool;
			_dateTimeSceneManager = Container.Scene.GetElement<IDateTimeSceneManager>();
			CreateTimer();
		}

		private void CreateTimer()
		{
			// The interval is passed in minutes to the scene's date-time manager, and this object
			// is given as the timer's owner.
			_spawnTimer = _dateTimeSceneManager.CreateTimer(_data.SpawnInterval.TotalMinutes, this);
			_spawnTimer.OnComplete += SpawnTimerCompletedHandler;
		}

		private void SpawnTimerCompletedHandler()
		{
			// A new timer is started before the roll, so spawning keeps cycling whether or not
			// fish are spawned this time.
			CreateTimer();

			// Multiplying by 1f forces float division. Example: 5 fish, MaxAnimals 20 and
			// SpawnRate 0.8 give (1 - 0.25) * 0.8 = 0.6. A full pool gives 0.
			var chance = (1 - 1f * _fishInstances.Count / _data.MaxAnimals) * _data.SpawnRate;
			var val = (float)new System.Random().NextDouble();
			if (chance >= val)
			{
				int amountToSpawn = MathUtils.GetWithinRange(_data.SpawnLimit);
				// Caps the amount at the room left under MaxAnimals. Example: a roll of 4 with 18
				// of 20 fish spawns 2.
				amountToSpawn = Mathf.Min(amountToSpawn, _data.MaxAnimals - _fishInstances.Count);

				SpawnFishes(amountToSpawn);
			}
		}

		private void SpawnFishes(int p_count)
		{
			var waterPoints = new List<Vector3>(_fishPool.Waypoints.Length);
			foreach (var point in _fishPool.Waypoints)
			{
				// The waypoint offset is added to the pool's position without applying the pool's
				// rotation or scale.
				var worldPos = _fishPool.transform.position + point.LocalPosition;
				waterPoints.Add(worldPos);
			}

			// With no waypoints there is nowhere to place fish, so nothing is spawned.
			if (waterPoints.Count == 0)
				return;

			for (int i = 0; i < p_count; i++)
			{
				var spawnTarget = waterPoints.GetRandom();
				// Height comes from the spawner's own Y plus FishYPosition, not from the waypoint.
				spawnTarget.y = Container.GameObject.transform.position.y + _data.FishYPosition;

				var fishPrefab = _data.FishPrefabs[UnityEngine.Random.Range(0, _data.FishPrefabs.Length)];
				var installer = Container.Scene.InstantiatePrefabForComponent<ObjectInstaller>(fishPrefab, spawnTarget, Quaternion.identity, Container.GameObject.transform);
				var fishContainer = installer.ObjectContainer;

				_fishInstances.Add(fishContainer);
				// The fish receives the pool and an absolute surface height, which is the
				// spawner's Y plus WaterSurfaceY.
				fishContainer.GetElement<FishObjectManager>().SetFishPoolAndPosition(_fishPool, Container.GameObject.transform.position.y + _data.WaterSurfaceY);

				var fishTargetElement = fishContainer.GetElement<ITarget>();
				fishTargetElement.OnDeath += () => _fishInstances.Remove(fishContainer);
			}
		}

		public void Save(ElleLia.Core.Save.Logic.ISaveRegisterController p_register)
		{
			var timerRegister = p_register.CreateRuntimeRegister("27171bff-af47-49ff-885b-88cdc5bfcd2e");
			p_register.SubscribeRuntimeRegisterSaveCallback(timerRegister, _spawnTimer.Save);

			// These keys must match the ones read in Load.
			const uint fishCountKey = 0;
			const uint timerRegisterGuidKey = 1;
			p_register.SetValue(fishCountKey, _fishInstances.Count);
			p_register.SetValue(timerRegisterGuidKey, timerRegister);
		}

		public void Load(ElleLia.Core.Save.Logic.ILoadRegisterController p_register)
		{
			const uint fishCountKey = 0;
			const uint timerRegisterGuidKey = 1;

			var fishCount = p_register.GetValue<int>(fishCountKey);
			var timerRegisterGuid = p_register.GetValue<Guid>(timerRegisterGuidKey);
			// Respawned fish get fresh random waypoints, because only the count is stored.
			SpawnFishes(fishCount);

			p_register.SubscribeRuntimeRegisterLoadCallback(timerRegisterGuid, timerRegister =>
			{
				// Replaces the timer built in the constructor with the saved one once its register
				// loads, and moves the spawn handler over to it.
				_spawnTimer.OnComplete -= SpawnTimerCompletedHandler;
				_spawnTimer = Timer.LoadAndCreate(timerRegister, this, Container.Scene);
				_spawnTimer.OnComplete += SpawnTimerCompletedHandler;
			});
		}
	}
}
