using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElleLia.Core.Animator.Logic;
using ElleLia.Example;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Movement.Data;
using ElleLia.VF.Movement.Logic;
using ElleLia.VF.Optimization.Data;
using ElleLia.VF.Optimization.Logic;
using GameCreator.Runtime.Behavior;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static ElleLia.Example.FaunaScene;

namespace ElleLia.Tests
{
    public class BehaviourTests
    {
        private static GameObject Spawn(FaunaScene p_scene, GameObject p_prefab, Vector3 p_position, float p_yaw = 0)
        {
            return p_scene.Root.InstantiatePrefabForComponent<Transform>(p_prefab, p_position, Quaternion.Euler(0, p_yaw, 0), null).gameObject;
        }

        private static T Element<T>(GameObject p_gameObject) => Container(p_gameObject).GetElement<T>();

        private static T Field<T>(object p_object, string p_name)
        {
            return (T)p_object.GetType().GetField(p_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_object);
        }

        private static bool HasPredators(GameObject p_gameObject) => new ConditionFaunaHasPredatorsInRange().Check(new Args(p_gameObject));

        private static void Near(Vector3 p_expected, Vector3 p_actual, float p_tolerance = 0.001f)
        {
            Assert.True(Vector3.Distance(p_expected, p_actual) < p_tolerance, $"{p_expected} != {p_actual}");
        }

        // Sight cone and range, hearing, a remembered attacker, an unfeared species.
        [Fact]
        public void FaunaNoticesPredators()
        {
            var scene = Build();
            var deer = Spawn(scene, scene.DeerPrefab, new Vector3(0, 0, 5));
            var fauna = Element<FaunaObjectManager>(deer);
            scene.Wolf.transform.position = new Vector3(0, 0, -5);
            Step(0.5f);
            Assert.Equal(0, fauna.PredatorsCount);
            Assert.False(HasPredators(deer));

            Element<ITarget>(deer).Hit(new HitArgs(Container(scene.Wolf), 1));
            Step(0.5f);
            Assert.Equal(1, fauna.PredatorsCount);
            Assert.True(HasPredators(deer));
            Step(9.2f);
            Assert.Equal(1, fauna.PredatorsCount);
            Step(0.8f);
            Assert.Equal(0, fauna.PredatorsCount);

            scene.Wolf.transform.position = new Vector3(-30, 0, 0);
            deer.transform.rotation = Quaternion.Euler(0, 180, 0);
            Step(0.5f);
            Assert.Equal(1, fauna.PredatorsCount);

            deer.transform.rotation = Quaternion.identity;
            scene.Player.transform.position = new Vector3(0, 0, 3);
            Step(0.5f);
            Assert.Equal(1, fauna.PredatorsCount);
            scene.PlayerContainer.GetElement<IMovementPlayerManager>().Type = MoveType.Sprint;
            Step(0.5f);
            Assert.Equal(1, fauna.PredatorsCount);
            scene.PlayerContainer.GetElement<IMovementPlayerManager>().Type = MoveType.Crouching;
            Step(0.5f);
            Assert.Equal(0, fauna.PredatorsCount);
            scene.Player.transform.position = new Vector3(0, 0, 12);
            Step(0.5f);
            Assert.Equal(1, fauna.PredatorsCount);
            scene.Player.transform.position = new Vector3(0, 0, 13.5f);
            Step(0.5f);
            Assert.Equal(0, fauna.PredatorsCount);
            scene.Player.transform.position = new Vector3(3, 0, 8);
            Step(0.5f);
            Assert.Equal(0, fauna.PredatorsCount);

            var fish = Spawn(scene, scene.FishPrefab, new Vector3(10, 0, 0));
            var deer2 = Spawn(scene, scene.DeerPrefab, new Vector3(10, 0, 0));
            scene.Wolf.transform.position = new Vector3(10, 0, 4);
            Step(0.5f);
            Assert.Equal(1, Element<FaunaObjectManager>(deer2).PredatorsCount);
            Assert.Equal(0, Element<FaunaObjectManager>(fish).PredatorsCount);
        }

        // The flee direction points away on the ground plane; the flee lasts its time; the mean of the predators.
        [Fact]
        public void FaunaFleesFromPredators()
        {
            var scene = Build();
            var deer = Spawn(scene, scene.DeerPrefab, new Vector3(2, 0, 0));
            scene.Player.transform.position = new Vector3(0, 3, 0);
            Step(0.1f);
            var direction = new PropertyGetDirection(Set(new PropertyTypeFaunaPredatorsDirection(), "_character", GetGameObjectSelf.Create()));
            Near(Vector3.right, direction.Get(new Args(deer)));

            var flee = Run(new InstructionFaunaFleeInDirection(), deer, "_character", GetGameObjectSelf.Create(),
                "_time", new PropertyGetDecimal(2), "_direction", direction);
            Step(1);
            Assert.False(flee.IsCompleted);
            Step(1);
            Assert.True(flee.IsCompleted);
            var end = deer.transform.position;
            Assert.InRange(end.x, 3.8f, 4.01f);
            Near(Vector3.zero, new Vector3(0, end.y, end.z));
            Step(1);
            Near(end, deer.transform.position);

            var save = new PropertySetVector3();
            var average = new InstructionFaunaGetAveragePredatorsPosition();
            scene.Wolf.transform.position = new Vector3(4, 0, 6);
            Run(average, deer, "_character", GetGameObjectSelf.Create(), "_save", save);
            Near(new Vector3(2, 1.5f, 3), save.Get(null));
            deer.transform.position = new Vector3(100, 0, 0);
            Assert.True(Run(average, deer).IsCompletedSuccessfully);
            Near(new Vector3(2, 1.5f, 3), save.Get(null));
            Near(Vector3.zero, direction.Get(new Args(deer)));
        }

        // Random points stay within the radius of the spawn position, on the raised terrain; the spawn is retaken on enable.
        [Fact]
        public void FaunaWandersAroundSpawn()
        {
            var scene = Build();
            Terrain.activeTerrain.transform.position = new Vector3(0, 1.5f, 0);
            var spawn = new Vector3(10, 2, 10);
            var deer = Spawn(scene, scene.DeerPrefab, spawn);
            var save = new PropertySetVector3();
            var random = Set(new InstructionFaunaGetRandomPosition(), "_character", GetGameObjectSelf.Create(), "_radius", new PropertyGetInteger(5), "_save", save);
            var points = Enumerable.Range(0, 40).Select(_ => { random.Schedule(new Args(deer)); return save.Get(null); }).ToList();
            Assert.All(points, p => Assert.InRange(Vector2.Distance(new Vector2(p.x, p.z), new Vector2(10, 10)), 0f, 5f));
            Assert.All(points, p => Assert.Equal(1.5f, p.y));
            Assert.True(points.Distinct().Count() > 30);

            var spawnPosition = new PropertyFaunaGetSpawnPosition();
            deer.transform.position = new Vector3(20, 0, 20);
            Assert.Equal(spawn, spawnPosition.Get(new Args(deer)));
            deer.SetActive(false);
            deer.SetActive(true);
            Assert.Equal(new Vector3(20, 0, 20), spawnPosition.Get(new Args(deer)));
        }

        // Error path: instructions on an object with no fauna or fish manager write zero, its own position or nothing, and finish.
        [Fact]
        public async System.Threading.Tasks.Task InstructionsWithoutManagerWriteDefaults()
        {
            var scene = Build();
            var player = scene.Player;
            player.transform.position = new Vector3(3, 0, 4);
            var save = new PropertySetVector3();
            save.Set(Vector3.one, null);
            await Run(new InstructionFaunaGetRandomPosition(), player, "_radius", new PropertyGetInteger(5), "_save", save);
            Assert.Equal(Vector3.zero, save.Get(null));
            save.Set(Vector3.one, null);
            await Run(new InstructionFishGetRandomWaypoint(), player, "_save", save);
            Assert.Equal(Vector3.zero, save.Get(null));
            await Run(new InstructionFishGetFleeWaypoint(), player, "_save", save);
            Assert.Equal(new Vector3(3, 0, 4), save.Get(null));
            Assert.Equal(Vector3.zero, new PropertyFaunaGetSpawnPosition().Get(new Args(player)));
            Assert.Equal(Vector3.zero, new PropertyFishDeltaDistanceToWater().Get(new Args(player)));
            save.Set(Vector3.one, null);
            await Run(new InstructionFaunaGetAveragePredatorsPosition(), player, "_save", save);
            Assert.Equal(Vector3.one, save.Get(null));
            await Run(new InstructionFishUpdateSpeed(), player);
        }

        // A killed deer reads dead and stops its processor and navigation, unless its config says otherwise.
        [Fact]
        public void AnimalDies()
        {
            var scene = Build();
            var deer = Spawn(scene, scene.DeerPrefab, new Vector3(0, 0, 20));
            var dead = new ConditionFaunaIsDead();
            Assert.False(dead.Check(new Args(deer)));
            Element<ITarget>(deer).Hit(new HitArgs(scene.PlayerContainer, 100));
            Assert.True(dead.Check(new Args(deer)));
            Assert.False(deer.GetComponent<Processor>().enabled);
            Assert.False(deer.GetComponent<NavMeshAgent>().enabled);

            Set(scene.DeerConfig, "_disableProcessorOnDeath", false);
            var other = Spawn(scene, scene.DeerPrefab, new Vector3(0, 0, 30));
            Element<ITarget>(other).Hit(new HitArgs(scene.PlayerContainer, 100));
            Assert.True(dead.Check(new Args(other)));
            Assert.True(other.GetComponent<Processor>().enabled && other.GetComponent<NavMeshAgent>().enabled);
        }

        // The wolf lists the live player and gives its GameObject and the yaw to it; none: null and identity.
        [Fact]
        public void PredatorHunts()
        {
            var scene = Build();
            var wolf = scene.Wolf;
            scene.Player.transform.position = wolf.transform.position + new Vector3(2, 1, 2);
            Step(0.3f);
            var save = new PropertySetGameObject();
            var get = Set(new InstructionPredatorGetTargetGameObject(), "_save", save);
            var yaw = new PropertyFaunaGetRotationToTarget();
            Assert.True(new ConditionPredatorHasTargetsInRange().Check(new Args(wolf)));
            get.Schedule(new Args(wolf));
            Assert.Same(scene.Player, save.Get(null));
            Near(new Vector3(0, 45, 0), yaw.Get(new Args(wolf)).eulerAngles, 0.01f);

            scene.Player.transform.position = Vector3.zero;
            Step(0.3f);
            Assert.False(new ConditionPredatorHasTargetsInRange().Check(new Args(wolf)));
            get.Schedule(new Args(wolf));
            Assert.Null(save.Get(null));
            Assert.Equal(Quaternion.identity, yaw.Get(new Args(wolf)));
        }

        // With no target the attack does nothing; it runs its actions; the bite event damages the target in the cone; no attack during the cooldown.
        [Fact]
        public void PredatorAttacks()
        {
            var scene = Build();
            var wolf = scene.Wolf;
            var playerTarget = scene.PlayerContainer.GetElement<ITarget>();
            var animatorEvents = wolf.GetComponentInChildren<AnimatorEventsHandler>();
            Assert.True(Run(new InstructionPredatorAttack(), wolf).IsCompletedSuccessfully);
            scene.Player.transform.position = wolf.transform.position + new Vector3(0, 0, 2);
            Step(0.3f);
            var save = new PropertySetGameObject();
            Set(wolf.transform.Find("Bite").GetComponent<Actions>(), "_instructions",
                new List<Instruction> { Set(new InstructionPredatorGetTargetGameObject(), "_save", save) });
            Run(new InstructionPredatorAttack(), wolf);
            Assert.Same(scene.Player, save.Get(null));
            Assert.True(playerTarget.HasMaxHP);
            animatorEvents.OnAnimatorEvent("Bite");
            Assert.Equal(80f, Field<float>(playerTarget, "_hp"));

            save.Set((GameObject)null, null);
            Step(1);
            Run(new InstructionPredatorAttack(), wolf);
            Assert.Null(save.Get(null));
        }

        // Other events, a target outside the cone and a late event do nothing; zero weights give no attack.
        [Fact]
        public void PredatorHitRules()
        {
            var scene = Build();
            var wolf = scene.Wolf;
            var playerTarget = scene.PlayerContainer.GetElement<ITarget>();
            var animatorEvents = wolf.GetComponentInChildren<AnimatorEventsHandler>();
            scene.Player.transform.position = wolf.transform.position + new Vector3(0, 0, 2);
            Step(0.3f);
            Run(new InstructionPredatorAttack(), wolf);
            animatorEvents.OnAnimatorEvent("Step");
            Assert.True(playerTarget.HasMaxHP);
            scene.Player.transform.position = wolf.transform.position + new Vector3(2, 0, 0.5f);
            animatorEvents.OnAnimatorEvent("Bite");
            Assert.True(playerTarget.HasMaxHP);
            scene.Player.transform.position = wolf.transform.position + new Vector3(0, 0, 2);
            Step(2.1f);
            animatorEvents.OnAnimatorEvent("Bite");
            Assert.True(playerTarget.HasMaxHP);

            Set(wolf.GetComponentInChildren<PredatorAttackData>(), "_chanceWeight", 0f);
            Run(new InstructionPredatorAttack(), wolf);
            animatorEvents.OnAnimatorEvent("Bite");
            Assert.True(playerTarget.HasMaxHP);
        }

        // The player is a predator to fauna while enabled and a target to predators while alive.
        [Fact]
        public void PlayerIsPredatorAndTarget()
        {
            var scene = Build();
            var deer = Spawn(scene, scene.DeerPrefab, new Vector3(0, 0, 5), 180);
            Step(0.5f);
            Assert.Equal(1, Element<FaunaObjectManager>(deer).PredatorsCount);

            var wolf = Element<PredatorObjectManager>(scene.Wolf);
            scene.Wolf.transform.position = new Vector3(0, 0, -10);
            Step(0.3f);
            Assert.Same(scene.Player, wolf.CacheTargets[0].Container.GameObject);
            wolf.CacheTargets[0].Hit(new HitArgs(Container(scene.Wolf), 100));
            Assert.True(scene.PlayerContainer.GetElement<ITarget>().IsDead);
            Step(0.3f);
            Assert.Equal(0, wolf.TargetsCount);

            scene.Player.SetActive(false);
            Step(0.5f);
            Assert.Equal(0, Element<FaunaObjectManager>(deer).PredatorsCount);
        }

        // Near and far configs set the tick time and the searches of a deer, a fish and the wolf; an object with no fauna manager is left alone.
        [Fact]
        public void AiOptimizationByDistance()
        {
            var scene = Build();
            var sceneConfig = Field<OptimizationSceneConfigSO>(scene.Get<IOptimizationSceneManager>(), "_config");
            var farFish = Asset<FishAiOptimizationConfigSO>("_distance", 60f);
            farFish.FaunaTicksPerSecond = 2;
            Set(sceneConfig, "_configs", sceneConfig.Configs.Append(farFish).ToArray());
            var deer = Spawn(scene, scene.DeerPrefab, new Vector3(0, 0, 5), 180);
            var fish = Spawn(scene, scene.FishPrefab, new Vector3(0, 0, 10));
            var deerFauna = Element<FaunaObjectManager>(deer);
            var wolf = Element<PredatorObjectManager>(scene.Wolf);
            scene.Player.transform.position = new Vector3(-30, 0, 8);
            Step(0.5f);
            Assert.Equal(0.25f, Field<float>(deerFauna, "_tickTime"));
            Assert.Equal(0.25f, Field<float>(Element<FaunaObjectManager>(fish), "_tickTime"));
            Assert.Equal(0.25f, Field<float>(Element<FaunaObjectManager>(scene.Wolf), "_tickTime"));
            Assert.True(deerFauna.EnableSearchForPredators && wolf.EnableSearchForTargets);

            deer.transform.position = fish.transform.position = scene.Wolf.transform.position = new Vector3(0, 0, 100);
            Step(0.2f);
            Assert.Equal(1f, Field<float>(deerFauna, "_tickTime"));
            Assert.Equal(0.5f, Field<float>(Element<FaunaObjectManager>(fish), "_tickTime"));
            Assert.Equal(1f, Field<float>(Element<FaunaObjectManager>(scene.Wolf), "_tickTime"));
            Assert.False(deerFauna.EnableSearchForPredators || wolf.EnableSearchForTargets);

            var bare = Place("Bare", Vector3.zero, "6f1d3c1e-0000-4000-8000-000000000050");
            Add<FaunaAiOptimizationObjectInstaller>(bare);
            bare.SetActive(true);
        }

        // 20 birds show 20 at a curve value of 1 from the start; at 0.5 they show 10 with no config and 8 with a multiplier of 0.8.
        [Fact]
        public void FlockSizeFollowsTimeAndDistance()
        {
            var scene = Build();
            EnviroSkyMgr.instance.Time.solarTime = 1;
            Step(0.2f);
            Assert.Equal(20, scene.Flock.transform.childCount);
            EnviroSkyMgr.instance.Time.solarTime = 0.5f;
            Step(0.2f);
            Assert.Equal(10, scene.Flock.transform.childCount);
            scene.Flock.transform.position = new Vector3(0, 10, -80);
            Step(0.2f);
            Assert.Equal(8, scene.Flock.transform.childCount);
            scene.Flock.transform.position = new Vector3(0, 10, -40);
            Step(0.2f);
            Assert.Equal(10, scene.Flock.transform.childCount);
        }

        // Waypoints from the pool's connections, the farthest flee waypoint at the fish's depth, flee speed, depth, the driver.
        [Fact]
        public void FishSwims()
        {
            var scene = Build();
            scene.FishSpawner.transform.position = new Vector3(0, 1, 40);
            Step(1.2f);
            var fish = scene.FishSpawner.transform.GetChild(0).gameObject;
            fish.transform.position = new Vector3(0.5f, -1, 40.5f);
            var save = new PropertySetVector3();
            var random = Set(new InstructionFishGetRandomWaypoint(), "_character", GetGameObjectSelf.Create(), "_save", save);
            var waypoints = Enumerable.Range(0, 20).Select(_ => { random.Schedule(new Args(fish)); return save.Get(null); }).Distinct().OrderBy(x => x.x).ToList();
            Assert.Equal(new[] { new Vector3(-0.5f, 0, 40.5f), new Vector3(0.5f, 0, 39.5f) }, waypoints);

            var predator = new PropertySetVector3();
            predator.Set(new Vector3(-0.5f, 0, 39), null);
            var radius = new PropertyGetInteger(0);
            var flee = Set(new InstructionFishGetFleeWaypoint(), "_character", GetGameObjectSelf.Create(), "_predatorPosition", predator,
                "_radius", radius, "_prevWaypointPosition", new PropertySetVector3(), "_save", save);
            flee.Schedule(new Args(fish));
            Assert.Equal(new Vector3(-0.5f, -1, 40.5f), save.Get(null));
            flee.Schedule(new Args(fish));
            Assert.Equal(new Vector3(0.5f, -1, 39.5f), save.Get(null));
            radius.Set(1, null);
            for (int i = 0; i < 30; i++)
            {
                flee.Schedule(new Args(fish));
                var p = save.Get(null);
                Assert.True(Mathf.Min(Vector2.Distance(new Vector2(p.x, p.z), new Vector2(-0.5f, 40.5f)),
                    Vector2.Distance(new Vector2(p.x, p.z), new Vector2(0.5f, 39.5f))) <= 1.0001f, $"{p}");
            }

            Assert.Equal(new Vector3(0, 2, 0), new PropertyFishDeltaDistanceToWater().Get(new Args(fish)));
            var driver = (UnitDriverFaunaSpeedAnimation)fish.GetComponent<Character>().Driver;
            Set(driver, "m_SpeedCurve", AnimationCurve.Linear(0, 1, 1, 3));
            fish.GetComponent<Character>().Motion.MoveToLocation(new Vector3(0.5f, -1, 45.5f));
            Step(0.1f);
            Assert.Equal(40.6f, fish.transform.position.z, 4);
            Step(0.1f);
            Assert.Equal(40.704f, fish.transform.position.z, 4);
            Step(3.5f);
            Assert.Equal(new Vector3(0.5f, -1, 45.5f), fish.transform.position);
            driver.AddPosition(Vector3.up);
            Step(0.1f);
            Assert.Equal(new Vector3(0.5f, 0, 45.5f), fish.transform.position);

            Run(new InstructionFishUpdateSpeed(), fish, "_condition", new PropertyGetBool(true));
            Assert.True(driver.IsFleeing);
            Assert.Equal(4f, driver.FleeingSpeedMultiplier);
            fish.GetComponent<Character>().Motion.MoveToLocation(new Vector3(0.5f, -1, 55.5f));
            Step(0.1f);
            Assert.Equal(45.9f, fish.transform.position.z, 4);
            Run(new InstructionFishUpdateSpeed(), fish);
            Assert.False(driver.IsFleeing);
            Assert.Equal(1f, driver.FleeingSpeedMultiplier);
        }
    }
}
