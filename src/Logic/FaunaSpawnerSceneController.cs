/*
 * Scene-wide scheduler that keeps the list of enabled spawners. On each new calendar day that is a
 * configured activation day, it fills spawners up to their limits and then clears dead animals. It
 * subscribes to the calendar on construction, and Dispose must be called to unsubscribe. Counts
 * are kept per FaunaConfig, so spawners that share an animal config share one count.
 */
using System;
using System.Collections.Generic;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.Utility;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaSpawnerSceneController : IDisposable
    {
        private readonly FaunaSceneConfigSO _config;
        private readonly IDateTimeSceneManager _dateTimeManager;
        private List<IFaunaSpawnerObjectManager> _spawners;


        public FaunaSpawnerSceneController(FaunaSceneConfigSO p_config, IDateTimeSceneManager p_dateTimeManager)
        {
            _config = p_config;
            _dateTimeManager = p_dateTimeManager;
            _spawners = new List<IFaunaSpawnerObjectManager>();

            _dateTimeManager.Calendar.OnNextDay += NextDayHandler;
            ActivateSpawners();
        }

        public void Dispose()
        {
            _dateTimeManager.Calendar.OnNextDay -= NextDayHandler;
        }

        public void AddSpawner(IFaunaSpawnerObjectManager p_spawnerManager)
        {
            // Duplicates are ignored, so a spawner is visited once per pass.
            if (_spawners.Contains(p_spawnerManager))
            {
                return;
            }

            _spawners.Add(p_spawnerManager);
        }

        public void RemoveSpawner(IFaunaSpawnerObjectManager p_spawnerManager)
        {
            _spawners.Remove(p_spawnerManager);
        }

        private void NextDayHandler()
        {
            var day = _dateTimeManager.Calendar.Date.WeekDay;

            if (!CheckWeekDay(day))
            {
                return;
            }

            ActivateSpawners();
            RemoveDeadAnimals();
        }

        private void ActivateSpawners()
        {
            // Shuffling varies which spawners get filled when the limit stops spawning part way
            // through the list.
            _spawners.Shuffle();
            var faunaInArea = new Dictionary<FaunaObjectConfigSO, int>(12);

            // The first pass counts the living animals of unblocked spawners for each FaunaConfig.
            // Animals of blocked spawners, destroyed objects and dead animals are not counted.
            foreach (var spawner in _spawners)
            {
                if (spawner.IsBlocked)
                {
                    continue;
                }

                var faunaConfig = spawner.Config.FaunaConfig;

                if (!faunaInArea.ContainsKey(faunaConfig))
                {
                    faunaInArea.Add(faunaConfig, 0);
                }

                if (spawner.IsSpawned && spawner.FaunaContainer.GameObject != null &&
                    !spawner.FaunaContainer.GetElement<ITarget>(true).IsDead)
                {
                    faunaInArea[faunaConfig]++;
                }
            }

            // The second pass spawns until a config's count reaches the spawner's own Limit. For
            // example, a Limit of 3 with two living animals counted lets only the first free
            // spawner in shuffled order add one. Spawners that share a config but have different
            // Limits each compare the shared count against their own.
            foreach (var spawner in _spawners)
            {
                if (spawner.IsBlocked)
                {
                    continue;
                }

                var faunaConfig = spawner.Config.FaunaConfig;

                if (faunaInArea[faunaConfig] >= spawner.Config.Limit)
                {
                    continue;
                }

                // TrySpawn returns false while the slot is taken, so the count grows only for a
                // real spawn.
                if (spawner.TrySpawn())
                {
                    faunaInArea[faunaConfig]++;
                }
            }
        }

        private void RemoveDeadAnimals()
        {
            // This also covers blocked spawners and those skipped for the limit, destroying dead
            // animals whose manager allows it so their slots are free on the next activation day.
            foreach (var spawner in _spawners)
            {
                if (!spawner.IsSpawned)
                {
                    continue;
                }

                var faunaContainer = spawner.FaunaContainer;

                if (faunaContainer == null)
                {
                    continue;
                }

                var faunaTarget = faunaContainer.GetElement<ITarget>(true);
                var faunaManager = faunaContainer.GetElement<IFaunaObjectManager>(true);

                if (faunaTarget.IsDead && faunaManager.CanBeDestroyed())
                {
                    UnityEngine.Object.Destroy(faunaContainer.GameObject);
                }
            }
        }

        private bool CheckWeekDay(WeekDay p_weekDay)
        {
            // An empty day list means a day change never activates spawners.
            foreach (var day in _config.SpawnersActivationDays)
            {
                if (day == p_weekDay)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
