/*
 * Builds a complete fauna scene in code and provides helpers to drive it. Build calls Host.Reset,
 * seeds Random and then Create, which makes the assets first, then the prefabs, then the scene
 * root. Activating the root runs every installer, and only after that does Create make the HUD,
 * player, spawners, wolf, fish pool and flock. Objects come inactive from Place, have their fields
 * filled by name through Set, and are then activated, so each Awake sees its fields already set.
 * Step advances the host in fixed ticks, Run schedules a Game Creator instruction on an object,
 * and callers reach the built objects through the public fields.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.Detection.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.Management.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Fauna.Presentation;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Movement.Logic;
using ElleLia.VF.Optimization.Data;
using ElleLia.VF.Optimization.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Tutorial.Notes.Logic;
using GameCreator.Runtime.Behavior;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Zenject;

namespace ElleLia.Example
{
    /// <summary>
    /// Builds the scene in code the way the scene file and the assets would: the scene root with
    /// every module's installer, the terrain, the player, three deer spawners, a wolf, a fish spawner
    /// with its pool, a flock and the HUD. The tests build the same scene.
    /// </summary>
    public class FaunaScene
    {
        /// <summary>
        /// Spawner blocking uses this layer; SpawnerConfig turns it into the mask 1 &lt;&lt; 9 =
        /// 512.
        /// </summary>
        public const int BlockLayer = 9;

        public SceneContainer Root;
        /// <summary>
        /// Create fills these, and Program and the tests read them to move objects and reach their
        /// containers.
        /// </summary>
        public GameObject Player, Wolf, FishSpawner, Flock, DeerPrefab, FishPrefab, SpearPrefab;
        public GameObject[] DeerSpawners;
        internal FishPoolRef Pool;
        public FaunaObjectConfigSO DeerConfig, WolfConfig;
        public FaunaSceneConfigSO SceneConfig;
        public FaunaSpawnerObjectConfigSO SpawnerConfig;
        public FaunaSensesObjectConfigSO SensesConfig;
        public ItemSchemeSO Spear, Fish;
        public ItemCategorySO SpearCategory;
        public TakingFishFromSpearNoteSO Note;
        public OptimizationConfigSO FarFauna, FlockOptimization;

        /// <summary>
        /// The session starts on Monday 08:00; the game clock runs one game hour per second.
        /// </summary>
        public static FaunaScene Build(int p_seed = 1)
        {
            // Reset runs before seeding and Create, so a second Build, which Program does before
            // loading a save, starts again with the same seed.
            Host.Reset();
            Random.InitState(p_seed);
            var scene = new FaunaScene();
            scene.Create();
            return scene;
        }

        public IObjectContainer PlayerContainer => Container(Player);
        /// <summary>
        /// Required lookup: if no element of type T is bound, the root's element container logs an
        /// error and returns default.
        /// </summary>
        public T Get<T>() => Root.GetElement<T>(true);

        /// <summary>
        /// Only objects with an ObjectInstaller have a container. Place adds one only when it is
        /// given a guid, so Terrain, Sky, the HUD and the scene root have none.
        /// </summary>
        public static IObjectContainer Container(GameObject p_gameObject) => p_gameObject.GetComponent<ObjectInstaller>().ObjectContainer;

        public static void Step(float p_seconds, float p_deltaTime = 0.1f)
        {
            // Time is rounded up to whole ticks: Step(0.25) runs three ticks of 0.1 and Step(0.5)
            // runs five. The 0.001 slack keeps float drift, which can leave the sum a hair under
            // p_seconds, from adding an extra tick.
            for (var time = 0f; time < p_seconds - 0.001f; time += p_deltaTime)
            {
                Host.Step(p_deltaTime);
            }
        }

        /// <summary>
        /// Runs a Game Creator instruction on the given object, as its visual-scripting graph would.
        /// </summary>
        public static System.Threading.Tasks.Task Run(Instruction p_instruction, GameObject p_self, params object[] p_fields)
        {
            // Set writes the instruction's fields first, then Schedule runs it with p_self as the
            // Args target. The task goes back to the caller; Program ignores it and calls Step
            // afterwards.
            return Set(p_instruction, p_fields).Schedule(new Args(p_self));
        }

        public static T Set<T>(T p_target, params object[] p_fields)
        {
            // p_fields alternates a field name, which must be a string, with its value, so its
            // length must be even. For example ("_hp", 10f, "_name", "Deer") sets two fields in
            // order. The target is returned so calls can nest.
            for (int i = 0; i < p_fields.Length; i += 2)
            {
                Host.SetField(p_target, (string)p_fields[i], p_fields[i + 1]);
            }

            return p_target;
        }

        public static T Asset<T>(params object[] p_fields) where T : ScriptableObject
        {
            // The asset lives only in memory, and its fields are written after CreateInstance
            // returns.
            return Set(ScriptableObject.CreateInstance<T>(), p_fields);
        }

        public static T Add<T>(GameObject p_gameObject, params object[] p_fields) where T : Component
        {
            // AddComponent on an active object runs Awake before Set writes the fields, which is
            // why scene objects come from Place inactive.
            return Set(p_gameObject.AddComponent<T>(), p_fields);
        }

        public static GameObject Child(GameObject p_parent, string p_name, Vector3 p_position = default)
        {
            var child = new GameObject(p_name);
            // worldPositionStays false makes p_position local to the parent: the spear's Tip sits
            // 1 m ahead of the spear, and the LeftHand sits 0.3 m left of the player.
            child.transform.SetParent(p_parent.transform, false);
            child.transform.localPosition = p_position;
            return child;
        }

        /// <summary>
        /// An object placed in the scene: built inactive, so its serialized fields are set before Awake.
        /// </summary>
        public static GameObject Place(string p_name, Vector3 p_position, string p_guid = null, bool p_isPlayer = false)
        {
            var gameObject = new GameObject(p_name);
            // Callers must call SetActive(true) themselves once the object is set up; until then
            // nothing on it runs.
            gameObject.SetActive(false);
            gameObject.transform.position = p_position;
            if (p_guid != null)
            {
                // Only objects given a guid get an ObjectInstaller, and so a container; _isPlayer
                // marks the one player.
                Add<ObjectInstaller>(gameObject, "_guid", p_guid, "_isPlayer", p_isPlayer);
            }

            return gameObject;
        }

        private static GameObject Animal(GameObject p_gameObject, FaunaObjectConfigSO p_config, FaunaSensesObjectConfigSO p_senses, float p_hp)
        {
            // The linear curve from (0,1) to (1,1) is flat, so it reads 1 everywhere on its range.
            Add<Character>(p_gameObject, "_driver", Set(new UnitDriverFaunaSpeedAnimation(), "m_SpeedCurve", AnimationCurve.Linear(0, 1, 1, 1)));
            Add<Processor>(p_gameObject);
            Add<NavMeshAgent>(p_gameObject);
            // The Animator goes on a child named Model; Create later finds the wolf's Model by
            // that name to add the AnimatorEventsHandler.
            Add<Animator>(Child(p_gameObject, "Model"));
            // Deer get 100 HP, fish 10 and the wolf 100.
            Add<TargetObjectInstaller>(p_gameObject, "_maxHP", p_hp);
            Add<FaunaObjectInstaller>(p_gameObject, "_config", p_config);
            Add<FaunaSensesObjectInstaller>(p_gameObject, "_config", p_senses);
            return p_gameObject;
        }

        /// <summary>
        /// A config that applies from the distance on; the value is the ticks per second, or the flock's bird multiplier.
        /// </summary>
        private static OptimizationConfigSO Optimization<T>(float p_distance, float p_value, bool p_disableSearch) where T : OptimizationConfigSO
        {
            var config = Asset<T>("_distance", p_distance);
            // Only the fields of the concrete type are set; any other type keeps just its
            // distance.
            switch (config)
            {
                case FaunaAiOptimizationConfigSO fauna:
                    (fauna.FaunaTicksPerSecond, fauna.DisableSearchingForPredators) = (p_value, p_disableSearch);
                    break;
                case FishAiOptimizationConfigSO fish:
                    fish.FaunaTicksPerSecond = p_value;
                    break;
                case PredatorAiOptimizationConfigSO predator:
                    (predator.FaunaTicksPerSecond, predator.DisableSearchingForPredators, predator.DisableSearchingForTargers) = (p_value, p_disableSearch, p_disableSearch);
                    break;
                case FlockOptimizationConfigSO flock:
                    // For the flock the value is a multiplier, not ticks: 0.8 in
                    // FlockOptimization.
                    flock.BirdsAmountMultiplier = p_value;
                    break;
            }

            return config;
        }

        private void Create()
        {
            // Assets
            WolfConfig = Asset<FaunaObjectConfigSO>("_fearOfFaunas", new FaunaObjectConfigSO[0]);
            DeerConfig = Asset<FaunaObjectConfigSO>("_fearOfFaunas", new[] { WolfConfig });
            var fishConfig = Asset<FaunaObjectConfigSO>("_fearOfFaunas", new FaunaObjectConfigSO[0]);
            // This gives a 3 m hearing range, so Program's player, standing 2 m from a deer, is
            // inside it.
            SensesConfig = Asset<FaunaSensesObjectConfigSO>("_hearingDistance", 3f);
            // Spawners activate on Tuesday. The clock starts Monday 08:00 and runs 60 game minutes
            // per second, so 16 seconds of Step reach Tuesday 00:00.
            SceneConfig = Asset<FaunaSceneConfigSO>("_spawnersActivationDays", new[] { WeekDay.Tuesday });
            var hand = Asset<EquipmentSlotDefinitionSO>();
            var secondHand = Asset<EquipmentSlotDefinitionSO>();
            SpearCategory = Asset<ItemCategorySO>();
            // The spear prefab, its item scheme and its projectile refer to each other. So the
            // prefab is created empty, the scheme points at it, and the projectile is added last.
            SpearPrefab = Host.CreatePrefab("Spear");
            Spear = Asset<ItemSchemeSO>("_elementID", 0x00_05_00_01u, "_data", Set(new ItemData(), "_name", "Spear"), "_category", SpearCategory, "_equipPrefab", SpearPrefab);
            Add<SpearProjectile>(SpearPrefab, "_pickableItemScheme", Spear, "_penetrationPoint", Child(SpearPrefab, "Tip", new Vector3(0, 0, 1)).transform);
            Fish = Asset<ItemSchemeSO>("_elementID", 0x00_05_00_02u, "_data", Set(new ItemData(), "_name", "Trout"), "_category", Asset<ItemCategorySO>());
            Note = Asset<TakingFishFromSpearNoteSO>("_format", "Hold {0} to take the fish off the spear");
            // From 60 m on, deer tick once a second and stop searching for predators; nearer, the
            // 0 m config at 4 ticks a second applies.
            FarFauna = Optimization<FaunaAiOptimizationConfigSO>(60, 1, true);
            FlockOptimization = Optimization<FlockOptimizationConfigSO>(60, 0.8f, false);
            // The achievement pairs the spear with the deer config; name sets the asset's own
            // name.
            var hunt = Asset<KillFaunaWithItemAchievementSchemeSO>("_itemScheme", Spear, "_faunaConfig", DeerConfig);
            hunt.name = "Deer hunter";
            // These go to the root's Databases. The bone name matches the player's LeftHand child
            // made below, and the equippable category maps SpearCategory to the hand slot.
            var databases = new DatabaseSO[]
            {
                Asset<InteractionsDatabaseSO>("_elements", new List<InteractionDefinitionSO>
                {
                    Asset<InteractionDefinitionSO>("_elementID", 458786u, "_input", "Interact", "_interactionText", "Take")
                }),
                Asset<EquippableItemCategoriesDatabase>("_categories", new List<EquippableItemCategorySO>
                {
                    Set(ScriptableObject.CreateInstance<EquippableItemCategorySO>(), "ItemCategory", SpearCategory, "SlotDefinition", hand, "GameObjectName", "Spear")
                }),
                Asset<EquipmentBonesDatabaseSO>("_elements", new List<EquipmentBoneDefinitionSO>
                {
                    Asset<EquipmentBoneDefinitionSO>("_elementID", 0x00_0A_00_02u, "_boneName", "LeftHand")
                })
            };

            // Prefabs
            DeerPrefab = Animal(Host.CreatePrefab("Deer"), DeerConfig, SensesConfig, 100);
            Add<CapsuleCollider>(DeerPrefab);
            Add<ObjectInstaller>(DeerPrefab, "_saveObject", true);
            Add<FaunaAiOptimizationObjectInstaller>(DeerPrefab);
            FishPrefab = Animal(Host.CreatePrefab("Fish"), fishConfig, SensesConfig, 10);
            Add<ObjectInstaller>(FishPrefab);
            Add<FishAiOptimizationObjectInstaller>(FishPrefab);

            // The scene root and its installers
            var root = Place("Scene", Vector3.zero);
            // SceneContainer.Awake runs these installers in this array order.
            Root = Add<SceneContainer>(root, "_databases", databases, "_installers", new ScriptableObjectInstaller[]
            {
                Asset<FaunaSceneInstaller>("_config", SceneConfig),
                Asset<DateTimeSceneInstaller>("_config", Asset<DateTimeConfigSO>("_minutesPerSecond", 60f)),
                Asset<GuidSceneInstaller>(),
                Asset<SaveSceneInstaller>("_config", Asset<SaveSceneConfigSO>("_prefabs", new[] { DeerPrefab })),
                Asset<ConstructionSceneInstaller>(),
                Asset<OptimizationSceneInstaller>("_config", Asset<OptimizationSceneConfigSO>("_configs", new[]
                {
                    Optimization<FaunaAiOptimizationConfigSO>(0, 4, false), FarFauna,
                    Optimization<FishAiOptimizationConfigSO>(0, 4, false),
                    Optimization<PredatorAiOptimizationConfigSO>(0, 4, false), Optimization<PredatorAiOptimizationConfigSO>(60, 1, true),
                    FlockOptimization
                })),
                Asset<AchievementsSceneInstaller>("_config", Asset<AchievementsSceneConfigSO>("_schemes", new AchievementSchemeSO[] { hunt })),
                Asset<DetectionSceneInstaller>(),
                Asset<CombatSceneInstaller>("_config", Set(Asset<CombatConfigSO>(), "_attackAnimEvent", Set(new CombatConfigSO.AnimEvent(), "_name", "Bite"))),
                Asset<InputSceneInstaller>("_config", Asset<InputSceneConfigSO>()),
                Asset<CoroutinesSceneInstaller>(),
                Asset<InteractionSceneInstaller>(),
                Asset<UiSceneInstaller>(),
                Asset<TutorialNotesSceneInstaller>()
            });
            // Activation runs SceneContainer.Awake, which installs and initializes the scene
            // elements; every other placed object is activated after this.
            root.SetActive(true);

            var terrain = Place("Terrain", Vector3.zero);
            Add<Terrain>(terrain);
            terrain.SetActive(true);
            var sky = Place("Sky", Vector3.zero);
            // The flock's Linear(0,0,1,1) curve below maps solar time t to t, so at 0.5 it reads
            // 0.5.
            Add<EnviroSkyMgr>(sky).Time.solarTime = 0.5f;
            sky.SetActive(true);

            // HUD: the fishing panel and the interaction prompt
            var hud = Place("Fishing HUD", Vector3.zero);
            var progress = new GameObject("Progress Element");
            // SetParent without false keeps the world position; the HUD sits at the origin, so
            // local and world positions agree.
            progress.transform.SetParent(hud.transform);
            Add<CanvasGroup>(Child(progress, "Progress_Canvas"));
            Add<Image>(Child(progress, "Progress"));
            Add<PanelReferences>(hud, "_scheme", Asset<FishingUiControllerSchemeSO>(), "_panelElements",
                new[] { Add<UiElement>(Child(hud, "Title")), Add<UiElement>(progress) });
            hud.SetActive(true);
            var prompt = Place("Interaction UI", Vector3.zero);
            var panel = Child(prompt, "Prompt");
            // Program.Prompt looks these three texts up by these exact names.
            foreach (var name in new[] { "Object Name", "Input Text", "Action Text" })
            {
                Add<TextMeshProUGUI>(Child(panel, name));
            }

            // The one panel here is what Prompt reads as Panels[0].
            Add<InteractionUi>(prompt, "_panels", new[] { Add<UiElement>(panel) }, "_subcontrollers", new IInteractionSubcontroller[] { new PickFishUISubcontroller() });
            prompt.SetActive(true);

            // The player
            Player = Place("Player", Vector3.zero, "6f1d3c1e-0000-4000-8000-000000000001", true);
            Player.tag = "Player";
            // The bone database uses this same name; the child sits 0.3 m left, 1 m up and 0.3 m
            // ahead of the player.
            Child(Player, "LeftHand", new Vector3(-0.3f, 1, 0.3f));
            Add<TargetObjectInstaller>(Player);
            Add<MovementPlayerInstaller>(Player);
            Add<AttackerPlayerInstaller>(Player);
            Add<InventoryPlayerInstaller>(Player);
            // _handSlot is the slot the spear category equips into; no category uses the second
            // hand slot.
            Add<EquipmentPlayerInstaller>(Player, "_handSlot", hand, "_secondHandSlot", secondHand);
            Add<InteractionPlayerInstaller>(Player);
            Add<PredatorPlayerInstaller>(Player);
            Add<PredatorTargetPlayerInstaller>(Player);
            Add<FishingPlayerInstaller>(Player, "_takingFishFromSpearNote", Note);
            Player.SetActive(true);

            // Three deer spawners east of the player, a wolf to the west
            SpawnerConfig = Asset<FaunaSpawnerObjectConfigSO>("_faunaConfig", DeerConfig, "_faunaPrefab", DeerPrefab, "_limit", 2, "_blockLayers", (LayerMask)(1 << BlockLayer));
            DeerSpawners = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Spawners stand at x = 30 with z = -30, 0 and 30. The index is appended to the
                // guid so each guid differs.
                DeerSpawners[i] = Place($"Deer Spawner {i}", new Vector3(30, 0, 30 * i - 30), $"6f1d3c1e-0000-4000-8000-00000000001{i}");
                Add<FaunaSpawnerObjectInstaller>(DeerSpawners[i], "_config", SpawnerConfig);
                DeerSpawners[i].SetActive(true);
            }

            Wolf = Animal(Place("Wolf", new Vector3(-30, 0, 0), "6f1d3c1e-0000-4000-8000-000000000020"), WolfConfig, SensesConfig, 100);
            // Processor parameters are doubles: a 3 m combat range and a 90 degree cone. Program
            // later puts the player 2 m from the wolf, inside the range.
            Wolf.GetComponent<Processor>().RuntimeData.SetParameter("combatRange", 3.0);
            Wolf.GetComponent<Processor>().RuntimeData.SetParameter("combatCone", 90.0);
            // The Model child comes from Animal, and Program raises the Bite event on this
            // handler.
            Add<AnimatorEventsHandler>(Wolf.transform.Find("Model").gameObject);
            var bite = Child(Wolf, "Bite");
            // The wolf has one attack, with weight 1 and 20 damage; its actions run
            // InstructionPredatorGetTargetGameObject.
            Add<PredatorAttackData>(bite, "_chanceWeight", 1f, "_damage", 20f, "_actions", Add<Actions>(bite, "_instructions",
                new List<Instruction> { new InstructionPredatorGetTargetGameObject() }));
            // The wolf waits two seconds between attacks, and its senses can find targets.
            Add<PredatorObjectInstaller>(Wolf, "_config", Asset<PredatorObjectConfigSO>("_attackCooldown", 2f), "_enableSensesDetection", true);
            Add<PredatorAiOptimizationObjectInstaller>(Wolf);
            Wolf.SetActive(true);

            // A square fish pool north of the player, with its spawner
            var pool = Place("Fish Pool", new Vector3(0, 0, 40));
            // Four connectors link waypoints 0-1-2-3 and back to 0, forming a closed loop.
            Pool = Add<FishPoolRef>(pool, "_waypointConnectors", new List<FishWaypointsConnection>
            {
                new() { Waypoint0 = 0, Waypoint1 = 1 }, new() { Waypoint0 = 1, Waypoint1 = 2 },
                new() { Waypoint0 = 2, Waypoint1 = 3 }, new() { Waypoint0 = 3, Waypoint1 = 0 }
            });
            // The pool is active before the fish prefab and the spawner refer to it.
            pool.SetActive(true);
            // This is added to the prefab, so each spawned fish carries the fish item, the spear
            // category and this pool.
            Add<FishObjectInstaller>(FishPrefab, "_data", Set(new FishData(), "_itemScheme", Fish, "_spearCategory", SpearCategory, "_fishPool", Pool));
            FishSpawner = Place("Fish Spawner", new Vector3(0, 0, 40), "6f1d3c1e-0000-4000-8000-000000000030");
            // The spawner shares the pool's position. It uses a one-game-hour interval (one real
            // second at 60 minutes a second), _spawnLimit 2 to 3 and _maxAnimals 4. Fish sit at y
            // -1, under the water surface at 0.
            Add<FishSpawnerObjectInstaller>(FishSpawner, "_fishPool", Pool, "_data", Set(new FishSpawnerData(),
                "_fishPrefabs", new[] { FishPrefab }, "_spawnLimit", new Vector2Int(2, 3), "_spawnInterval", Set(new TimeReference(), "_hours", 1),
                "_spawnRate", 1f, "_maxAnimals", 4, "_fishYPosition", -1f, "_waterSurfaceY", 0f));
            FishSpawner.SetActive(true);

            // A flock of 20 birds south of the player, sized by the time of day
            Flock = Place("Flock", new Vector3(0, 10, -40), "6f1d3c1e-0000-4000-8000-000000000040");
            // _childAmount is a public field, set directly; the flock hangs 10 m up.
            Add<FlockController>(Flock)._childAmount = 20;
            Add<FlockVisibilityController>(Flock, "_config", Asset<FlockTimeVisibilityConfigSO>("_solarTimeToFlockAmount", AnimationCurve.Linear(0, 0, 1, 1)));
            Add<FlockOptimizationObjectInstaller>(Flock, "_boundingSphereSize", 5f);
            Flock.SetActive(true);
        }
    }
}
