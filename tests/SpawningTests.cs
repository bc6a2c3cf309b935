/*
 * Checks fauna spawning on FaunaScene: the fauna scene manager's list and ticking, deer spawners
 * that fire only on activation days and up to a limit, constructions that block spawners near
 * them, spawner-to-animal links across save and load, and the fish spawner's capped placement at
 * pool waypoints. Each test builds its own scene and advances it with FaunaScene.Step. Static
 * helpers read spawner state, count living deer, kill with a 1000-damage hit and place huts on the
 * blocking layer. Save tests write to a temp file or a register and load into a freshly built
 * scene, so only state that goes through the save path carries over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.Example;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Save.Logic;
using GameCreator.Runtime.Common;
using UnityEngine;
using Xunit;

namespace ElleLia.Tests
{
    public class SpawningTests
    {
        private static IFaunaSpawnerObjectManager Spawner(GameObject p_spawner) => FaunaScene.Container(p_spawner).GetElement<IFaunaSpawnerObjectManager>();

        /// <summary>
        /// Counts deer spawners reporting IsSpawned, whether or not their deer is still alive.
        /// </summary>
        private static int Spawned(FaunaScene p_scene) => p_scene.DeerSpawners.Count(x => Spawner(x).IsSpawned);

        /// <summary>
        /// A dead deer waiting for removal is not counted, so this reflects the herd that is
        /// actually alive.
        /// </summary>
        private static int Living(FaunaScene p_scene) => p_scene.Get<IFaunaSceneManager>().FaunaObjects
            .Count(x => x.Config == p_scene.DeerConfig && !x.Container.GetElement<ITarget>().IsDead);

        /// <summary>
        /// A 1000-damage hit; the attacker defaults to null, so these kills have no attacker
        /// container unless one is passed.
        /// </summary>
        private static void Kill(GameObject p_animal, IObjectContainer p_attacker = null) => FaunaScene.Container(p_animal).GetElement<ITarget>().Hit(new HitArgs(p_attacker, 1000));

        private static ConstructionObjectManager Hut(Vector3 p_position, ConstructionState p_state)
        {
            // Each hut gets a fresh Guid string, the blocking layer and a BoxCollider, and its
            // installer's _state is set before SetActive, so it starts in the given state once it
            // is activated.
            var hut = FaunaScene.Place("Hut", p_position, Guid.NewGuid().ToString());
            hut.layer = FaunaScene.BlockLayer;
            FaunaScene.Add<BoxCollider>(hut);
            FaunaScene.Add<ConstructionObjectInstaller>(hut, "_state", p_state);
            hut.SetActive(true);
            return FaunaScene.Container(hut).GetElement<ConstructionObjectManager>();
        }

        /// <summary>
        /// Saves the fish spawner into a register and reads the first value of its only register as
        /// a float; Single throws if more than one register is written.
        /// </summary>
        private static float FishTimer(FaunaScene p_scene) => RegisterController.Save(FaunaScene.Container(p_scene.FishSpawner)
            .GetElement<ISavableObjectManager>().Save).Registers.Values.Single().Values[0].GetSingle();

        /// <summary>An enabled animal is listed once, raises the added event, is ticked every frame; destroying removes it.</summary>
        [Fact]
        public void FaunaSceneManager_ListsTicksAndRemovesAnimal()
        {
            var scene = FaunaScene.Build();
            var manager = scene.Get<IFaunaSceneManager>();
            var (added, removed) = (new List<IFaunaObjectManager>(), new List<IFaunaObjectManager>());
            manager.OnAddedFaunaObject += added.Add;
            manager.OnRemovedFaunaObject += removed.Add;
            var deer = scene.Root.InstantiatePrefab(scene.DeerPrefab, null);
            deer.transform.position = new Vector3(10, 0, 10);
            var fauna = FaunaScene.Container(deer).GetElement<IFaunaObjectManager>();
            // The animal is added explicitly after instantiation; one added event and exactly one
            // listed entry show it is not listed twice.
            manager.AddObject(fauna);
            Assert.Equal(new[] { fauna }, added);
            Assert.Single(manager.FaunaObjects, fauna);

            // With the player 2 units from the deer at (10,0,10), half a second in 0.25 s slices
            // gives it at least one predator; at 6 units away the count drops to 0.
            scene.Player.transform.position = new Vector3(10, 0, 8);
            FaunaScene.Step(0.5f, 0.25f);
            Assert.True(fauna.PredatorsCount > 0);
            scene.Player.transform.position = new Vector3(10, 0, 4);
            FaunaScene.Step(0.25f, 0.25f);
            Assert.Equal(0, fauna.PredatorsCount);

            // The removed event and the list are checked straight after Destroy, then the scene is
            // stepped again with the deer gone.
            UnityEngine.Object.Destroy(deer);
            Assert.Equal(new[] { fauna }, removed);
            Assert.DoesNotContain(fauna, manager.FaunaObjects);
            FaunaScene.Step(0.5f);
        }

        /// <summary>Tuesday spawns two deer from three spawners of limit 2; Monday and Wednesday nothing; next Tuesday removes the dead deer and refills the herd.</summary>
        [Fact]
        public void ActivationDay_SpawnsUpToLimitOnlyOnActivationDays()
        {
            var scene = FaunaScene.Build();
            // After 15 steps no spawner has fired; 2 more reach the activation day, where two
            // spawners fire.
            FaunaScene.Step(15);
            Assert.Equal(0, Spawned(scene));
            FaunaScene.Step(2);
            Assert.Equal(2, Spawned(scene));
            var deer = scene.Get<IFaunaSceneManager>().FaunaObjects.Where(x => x.Config == scene.DeerConfig).ToList();
            Assert.Equal(2, deer.Count);

            var dead = deer.Select(x => x.Container.GameObject).ToList();
            dead.ForEach(x => Kill(x));
            // A day later the dead bodies are still there and both spawners still count as
            // spawned.
            FaunaScene.Step(24);
            Assert.True(dead[0] != null);
            Assert.Equal(2, Spawned(scene));
            // 144 more steps of 1 reach the next activation day, where the bodies are removed and
            // two living deer are spawned again; another 168 keep the herd at two.
            FaunaScene.Step(144, 1);
            Assert.True(dead.All(x => x == null));
            Assert.Equal(2, Living(scene));
            FaunaScene.Step(168, 1);
            Assert.Equal(2, Living(scene));
        }

        /// <summary>On an activation day a dead deer is removed only when its manager allows it.</summary>
        [Fact]
        public void ActivationDay_RemovesDeadAnimalsTheirManagersAllow()
        {
            var scene = FaunaScene.Build();
            // Adding Wednesday makes the day after the spawn an activation day too, which is when
            // the removal runs.
            FaunaScene.Set(scene.SceneConfig, "_spawnersActivationDays", new[] { WeekDay.Tuesday, WeekDay.Wednesday });
            FaunaScene.Step(17);
            var deer = scene.Get<IFaunaSceneManager>().FaunaObjects.Where(x => x.Config == scene.DeerConfig).ToList();
            // deer[1]'s handler returns false, so its body is never allowed to be destroyed.
            deer[1].OnCanBeDestroyed += () => false;
            var (allowed, kept) = (deer[0].Container.GameObject, deer[1].Container.GameObject);
            Kill(allowed);
            Kill(kept);
            // After a day only the allowed body is gone, and two living deer are still counted
            // even though the vetoed body stays.
            FaunaScene.Step(24);
            Assert.True(allowed == null);
            Assert.True(kept != null);
            Assert.Equal(2, Living(scene));
        }

        /// <summary>A settled construction in reach blocks the spawner, which Tuesday skips; a Placing one blocks once settled.</summary>
        [Fact]
        public void Construction_BlocksSpawnerInReach()
        {
            var scene = FaunaScene.Build();
            // A placed hut at (30,0,-20) blocks only the first spawner.
            Hut(new Vector3(30, 0, -20), ConstructionState.Placed);
            Assert.True(Spawner(scene.DeerSpawners[0]).IsBlocked);
            Assert.False(Spawner(scene.DeerSpawners[1]).IsBlocked);
            // A hut in Placing state does not block; switching it to Placed blocks the third
            // spawner at once, without a step.
            var placing = Hut(new Vector3(30, 0, 20), ConstructionState.Placing);
            Assert.False(Spawner(scene.DeerSpawners[2]).IsBlocked);
            placing.SetState(ConstructionState.Placed);
            Assert.True(Spawner(scene.DeerSpawners[2]).IsBlocked);

            // On the spawn day only the unblocked middle spawner fires.
            FaunaScene.Step(17);
            Assert.Equal(new[] { false, true, false }, scene.DeerSpawners.Select(x => Spawner(x).IsSpawned));
        }

        /// <summary>A construction out of reach triggers no check; removing one checks again.</summary>
        [Fact]
        public void Construction_OutOfReachIgnored_RemovalUnblocks()
        {
            var scene = FaunaScene.Build();
            var spawner = Spawner(scene.DeerSpawners[0]);
            // A rock on the blocking layer that is not a construction; it alone does not make the
            // spawner re-check.
            var blocker = FaunaScene.Place("Rock", new Vector3(30, 0, -25));
            blocker.layer = FaunaScene.BlockLayer;
            FaunaScene.Add<BoxCollider>(blocker);
            blocker.SetActive(true);
            // A hut at z = -52 is out of reach, so no check runs and the rock does not count yet.
            Hut(new Vector3(30, 0, -52), ConstructionState.Placed);
            Assert.False(spawner.IsBlocked);
            // A hut at z = -49 is in reach and triggers the check that finds the spawner blocked.
            var hut = Hut(new Vector3(30, 0, -49), ConstructionState.Placed);
            Assert.True(spawner.IsBlocked);
            // Deactivating the rock and then the hut triggers a new check, and the spawner is
            // unblocked.
            blocker.SetActive(false);
            hut.Container.GameObject.SetActive(false);
            Assert.False(spawner.IsBlocked);
        }

        /// <summary>Spawners saved with their deer, loaded into a fresh scene, link the re-created deer, dead or wounded as saved.</summary>
        [Fact]
        public void SpawnerLink_RestoredOnLoad()
        {
            var path = Path.GetTempFileName();
            var scene = FaunaScene.Build();
            FaunaScene.Step(17);
            // One guid per spawner, null for spawners with no deer, so the comparison after
            // loading also checks spawners that stayed empty.
            var saved = scene.DeerSpawners.Select(x => Spawner(x).FaunaContainer?.Guid).ToList();
            var deer = scene.Get<IFaunaSceneManager>().FaunaObjects.Where(x => x.Config == scene.DeerConfig).Select(x => x.Container).ToList();
            Kill(deer[0].GameObject);
            // A 50-damage hit wounds deer[1] without killing it.
            deer[1].GetElement<ITarget>().Hit(new HitArgs(scene.PlayerContainer, 50));
            scene.Get<ISaveSceneManager>().Save(path);

            scene = FaunaScene.Build();
            scene.Get<ISaveSceneManager>().Load(path);
            // The fresh scene's spawners link the same guids, and each linked deer is reparented
            // under its spawner.
            Assert.Equal(saved, scene.DeerSpawners.Select(x => Spawner(x).FaunaContainer?.Guid));
            foreach (var spawner in scene.DeerSpawners.Where(x => Spawner(x).IsSpawned))
            {
                Assert.Equal(spawner.transform, Spawner(spawner).FaunaContainer.GameObject.transform.parent);
            }

            var guids = scene.Get<IGuidSceneManager>();
            var (dead, wounded) = (guids.ResolveGuid(deer[0].Guid).GameObject, guids.ResolveGuid(deer[1].Guid).GetElement<ITarget>());
            // The loaded dead deer satisfies ConditionFaunaIsDead and is removed within 16 more
            // steps.
            Assert.True(new ConditionFaunaIsDead().Check(new Args(dead)));
            FaunaScene.Step(16);
            Assert.True(dead == null);
            // The wounded deer is not at max HP after loading, and a second 50-damage hit kills
            // it.
            Assert.False(wounded.HasMaxHP || wounded.IsDead);
            wounded.Hit(new HitArgs(scene.PlayerContainer, 50));
            Assert.True(wounded.IsDead);
        }

        /// <summary>A link to a deer that appears after the spawner loads is made then; a link to an object with no ITarget is logged.</summary>
        [Fact]
        public void SpawnerLink_WaitsForLaterAnimal_LogsObjectWithoutTarget()
        {
            var scene = FaunaScene.Build();
            FaunaScene.Step(17);
            // The same index is reused in the fresh scene, so the test relies on Build creating
            // the deer spawners in the same order.
            var index = Array.FindIndex(scene.DeerSpawners, x => Spawner(x).IsSpawned);
            var guid = Spawner(scene.DeerSpawners[index]).FaunaContainer.Guid;
            // Only this spawner is saved, into an in-memory register instead of a file.
            var register = RegisterController.Save(Spawner(scene.DeerSpawners[index]).Save);

            scene = FaunaScene.Build();
            var manager = Spawner(scene.DeerSpawners[index]);
            // Loading before any deer with that guid exists leaves the link null; instantiating a
            // deer with the guid then completes the link and parents the deer under the spawner.
            RegisterController.Run(register, manager.Load);
            Assert.Null(manager.FaunaContainer);
            var deer = scene.Root.InstantiatePrefab(scene.DeerPrefab, null, guid);
            Assert.Equal(guid, manager.FaunaContainer.Guid);
            Assert.Equal(manager.Container.GameObject.transform, deer.transform.parent);

            var errors = 0;
            // Counts only error-level messages.
            Application.LogCallback log = (_, _, type) => errors += type == LogType.Error ? 1 : 0;
            Application.logMessageReceived += log;
            var flockGuid = FaunaScene.Container(scene.Flock).Guid;
            // A hand-built register marks the spawner as spawned and links it to the flock's guid;
            // loading it logs exactly one error and leaves no link.
            RegisterController.Run(RegisterController.Save(x =>
            {
                x.SetValue((uint)FaunaSpawnerObjectSaveKeys.TargetSpawned, true);
                x.SetValue((uint)FaunaSpawnerObjectSaveKeys.LinkedFauna, flockGuid);
            }), manager.Load);
            Application.logMessageReceived -= log;
            Assert.Equal(1, errors);
            Assert.Null(manager.FaunaContainer);
        }

        /// <summary>A completed interval spawns fish at the pool's waypoints; save and load keep the count and the timer.</summary>
        [Fact]
        public void FishSpawner_SpawnsAtWaypoints_SaveKeepsCountAndTimer()
        {
            var path = Path.GetTempFileName();
            var scene = FaunaScene.Build();
            // After one second the pool holds two or three fish.
            FaunaScene.Step(1);
            var count = scene.FishSpawner.transform.childCount;
            Assert.InRange(count, 2, 3);
            var pool = UnityEngine.Object.FindObjectOfType<FishPoolRef>();
            // Each expected position is a waypoint offset from the pool, then one unit lower.
            var points = pool.Waypoints.Select(x => pool.transform.position + x.LocalPosition + new Vector3(0, -1, 0)).ToList();
            for (var i = 0; i < count; i++)
            {
                Assert.Contains(scene.FishSpawner.transform.GetChild(i).position, points);
            }

            FaunaScene.Step(0.5f);
            // Half a second later the timer reads 30 to two decimals, and that value is saved.
            Assert.Equal(30, FishTimer(scene), 2);
            scene.Get<ISaveSceneManager>().Save(path);

            scene = FaunaScene.Build();
            scene.Get<ISaveSceneManager>().Load(path);
            Assert.Equal(count, scene.FishSpawner.transform.childCount);
            // The loaded timer reads 30 again and reaches 54 after 0.6 s more.
            Assert.Equal(30, FishTimer(scene), 2);
            FaunaScene.Step(0.6f);
            Assert.Equal(54, FishTimer(scene), 2);
        }

        /// <summary>The pool never holds more than MaxAnimals live fish, a dead fish frees its place; a pool with no waypoints gets none.</summary>
        [Fact]
        public void FishSpawner_NeverPastMax_NoneWithoutWaypoints()
        {
            var scene = FaunaScene.Build();
            // Forty one-second steps never show more than 4 fish, and the pool ends at exactly 4.
            for (var i = 0; i < 40; i++)
            {
                FaunaScene.Step(1);
                Assert.InRange(scene.FishSpawner.transform.childCount, 0, 4);
            }

            Assert.Equal(4, scene.FishSpawner.transform.childCount);
            // After the wolf kills one fish, 40 more seconds leave 5 children: the dead fish is
            // still a child while the live count is back at 4.
            Kill(scene.FishSpawner.transform.GetChild(0).gameObject, FaunaScene.Container(scene.Wolf));
            FaunaScene.Step(40);
            Assert.Equal(5, scene.FishSpawner.transform.childCount);

            scene = FaunaScene.Build();
            // With the waypoints replaced by an empty array, three seconds spawn no fish.
            FaunaScene.Set(UnityEngine.Object.FindObjectOfType<FishPoolRef>(), "_waypoints", new FishWaypoint[0]);
            FaunaScene.Step(3);
            Assert.Equal(0, scene.FishSpawner.transform.childCount);
        }
    }
}
