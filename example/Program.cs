/*
 * Builds the fauna scene and scripts one session against it, printing each event. Main hooks
 * console output to the calendar, the fauna manager, tutorial notes, the inventory and player
 * hits. It then alternates between moving the player, raising input or running instructions and
 * calling FaunaScene.Step so the game reacts. The steps depend on each other: deer exist only
 * after the Tuesday wait, fish only after the spawner's hour, and the second fish is speared only
 * after the first is taken. It ends by saving, rebuilding a fresh scene and loading, printing the
 * deer spawners' links before and after.
 */
using System.IO;
using System.Linq;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Tutorial.Notes.Logic;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.Example
{
    /// <summary>
    /// The start: builds the scene and plays a short session of the player's input, printing what
    /// the game does.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// This is replaced by the fresh scene before loading, so PrintSpawners always reads the
        /// current scene.
        /// </summary>
        private static FaunaScene s_scene;

        public static void Main()
        {
            s_scene = FaunaScene.Build();
            var date = s_scene.Get<IDateTimeSceneManager>().Calendar;
            date.OnNextDay += () => Print($"A new day: {date.Date.WeekDay}");
            s_scene.Get<IFaunaSceneManager>().OnAddedFaunaObject += x => Print($"{x.Container.GameObject.name} appears at {x.DetectableTransform.position}");
            s_scene.Get<ITutorialNotesSceneManager>().OnNoteShown += x => Print($"Note: {x.GetDisplayText()}");
            var player = s_scene.PlayerContainer;
            var inventory = player.GetElement<InventoryPlayerManager>();
            inventory.OnItemAdded += x => Print($"Inventory: + {x.Scheme.Data.Name}");
            player.GetElement<ITarget>().OnHit += (_, x) => Print($"{x.Attacker.GameObject.name} hits the player for {x.Damage}");

            Print("Monday 08:00; the game clock runs an hour a second. Waiting for Tuesday...");
            // Sixteen seconds at an hour a second take Monday 08:00 to Tuesday 00:00, the
            // spawners' activation day.
            FaunaScene.Step(16);

            // Later lines use herd[0] and herd[1], so at least two deer must have spawned.
            var herd = s_scene.Get<IFaunaSceneManager>().FaunaObjects.Where(x => x.Config == s_scene.DeerConfig).ToList();
            var deerManager = herd[0];
            var deer = deerManager.Container.GameObject;
            Print($"{deer.name} counts {deerManager.PredatorsCount} predators; the player walks up behind it");
            // This puts the player 2 m west of the deer, inside its 3 m hearing range.
            s_scene.Player.transform.position = deer.transform.position + new Vector3(-2, 0, 0);
            FaunaScene.Step(0.5f);
            Print($"{deer.name} hears the player: {deerManager.PredatorsCount} predator(s); it flees");
            var direction = new PropertyGetDirection(FaunaScene.Set(new PropertyTypeFaunaPredatorsDirection(), "_character", GetGameObjectSelf.Create()));
            var start = deer.transform.position;
            // The task is ignored; the Step(2) below advances the flee.
            FaunaScene.Run(new InstructionFaunaFleeInDirection(), deer, "_character", GetGameObjectSelf.Create(), "_time", new PropertyGetDecimal(2), "_direction", direction);
            FaunaScene.Step(2);
            Print($"{deer.name} ran {Vector3.Distance(start, deer.transform.position):0.0} m away from the player");

            // This puts the player 2 m north of the wolf, inside its 3 m combat range.
            s_scene.Player.transform.position = s_scene.Wolf.transform.position + new Vector3(0, 0, 2);
            FaunaScene.Step(0.5f);
            var wolf = FaunaScene.Container(s_scene.Wolf).GetElement<PredatorObjectManager>();
            // CacheTargets[0] needs at least one target found during that half second.
            Print($"The wolf hunts: {wolf.TargetsCount} target(s), the first is {wolf.CacheTargets[0].Container.GameObject.name}");
            FaunaScene.Run(new InstructionPredatorAttack(), s_scene.Wolf);
            // Raises the Bite event, which CombatConfigSO names as the attack event, on the
            // handler Create added to the wolf's Model.
            s_scene.Wolf.GetComponentInChildren<Core.Animator.Logic.AnimatorEventsHandler>().OnAnimatorEvent("Bite");
            // The player goes back to the origin, away from the wolf.
            s_scene.Player.transform.position = Vector3.zero;

            // The fish spawner works on a one-game-hour interval, one real second here, so 1.5 s
            // covers it. The fish are counted as children of FishSpawner.
            FaunaScene.Step(1.5f);
            Print($"Fish in the pool: {s_scene.FishSpawner.transform.childCount}");

            // Assumes the first UI controller is the fishing HUD.
            var hud = s_scene.Get<IUiSceneManager>().Controllers[0];
            Print($"The player takes a spear, walks to the pool and spears a fish; the fishing HUD shows: {hud.IsShown}");
            inventory.Add(s_scene.Spear.CreateEntityInstance(s_scene.Root), out var spear);
            player.GetElement<IEquipmentPlayerManager>().Equip(spear);
            // Fish are read as children of the spawner; the player stands 1 m south of the first
            // one.
            var first = s_scene.FishSpawner.transform.GetChild(0).gameObject;
            s_scene.Player.transform.position = first.transform.position + new Vector3(0, 0, -1);
            var attacker = player.GetElement<IAttackerPlayer>();
            attacker.Attack(FaunaScene.Container(first).GetElement<ITarget>());
            FaunaScene.Step(0.2f);
            Print($"The fish sits on the spear; the player can attack: {attacker.CanAttack}; the fishing HUD shows: {hud.IsShown}");
            // Interaction is held for 1.2 s and then released, to take the fish off the spear.
            var hold = s_scene.Get<IInputSceneManager>().GameplayInputLayout.HoldInteraction.Action;
            hold.SetPressed(true);
            FaunaScene.Step(1.2f);
            hold.SetPressed(false);
            FaunaScene.Step(0.1f);
            Print($"Held F: the player can attack: {attacker.CanAttack}; the fishing HUD shows: {hud.IsShown}");

            var second = s_scene.FishSpawner.transform.GetChild(0).gameObject;
            // The spear instance is parented to the second fish, and the hand is emptied before
            // the throw.
            var thrown = Object.Instantiate(s_scene.SpearPrefab, second.transform);
            player.GetElement<IEquipmentObjectManager>().UnEquip(player.GetElement<IEquipmentObjectManager>().GetHandSlot());
            attacker.Throw(thrown.GetComponent<Projectile>(), FaunaScene.Container(second).GetElement<ITarget>());
            s_scene.Player.transform.position = second.transform.position + new Vector3(0, 0, -1);
            FaunaScene.Step(0.2f);
            Print($"A thrown spear kills a fish; the prompt reads: {Prompt("Object Name")} [{Prompt("Input Text")}] {Prompt("Action Text")}");
            var interact = s_scene.Get<IInputSceneManager>().GameplayInputLayout.Interact;
            // Interact is pressed for one tick to pick up the fish.
            interact.SetPressed(true);
            FaunaScene.Step(0.1f);
            interact.SetPressed(false);
            Print($"Picked up; the spear is back in the hand: {player.GetElement<IEquipmentObjectManager>().GetHandSlot().HasItem}");

            var prey = herd[1].Container.GameObject;
            Print($"The player spears {prey.name} twice");
            // Two spear attacks on the second deer; the spawner links printed next show whether it
            // is dead.
            attacker.Attack(FaunaScene.Container(prey).GetElement<ITarget>());
            attacker.Attack(FaunaScene.Container(prey).GetElement<ITarget>());

            // The save goes to the system temp folder.
            var path = Path.Combine(Path.GetTempPath(), "fauna.save.json");
            PrintSpawners();
            s_scene.Get<ISaveSceneManager>().Save(path);
            Print($"Saved to {path}; loading it into a fresh scene");
            // Build resets and reseeds before the load, so the load fills a fresh scene.
            s_scene = FaunaScene.Build();
            s_scene.Get<ISaveSceneManager>().Load(path);
            PrintSpawners();
        }

        private static void PrintSpawners()
        {
            foreach (var spawner in s_scene.DeerSpawners)
            {
                var link = FaunaScene.Container(spawner).GetElement<IFaunaSpawnerObjectManager>().FaunaContainer;
                // A spawner with no linked fauna prints "nothing".
                Print($"{spawner.name} holds {(link != null ? $"{link.GameObject.name} {link.Guid}, dead: {link.GetElement<ITarget>().IsDead}" : "nothing")}");
            }
        }

        private static string Prompt(string p_name)
        {
            // Reads the first panel of the InteractionUi found in the scene, by the names of its
            // child texts.
            return Object.FindObjectOfType<InteractionUi>().Panels[0].GetReference<TMPro.TextMeshProUGUI>(p_name).text;
        }

        private static void Print(string p_line)
        {
            // Time.time is padded to six characters with one decimal, e.g. [  16.0s].
            System.Console.WriteLine($"[{Time.time,6:0.0}s] {p_line}");
        }
    }
}
