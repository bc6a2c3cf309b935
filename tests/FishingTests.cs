/*
 * Exercises spear fishing end to end through a freshly built FaunaScene. Begin rebuilds the scene,
 * steps it so the pool fills with fish and, by default, equips a spear. The tests then drive the
 * player's attacker, hold-interaction input and equipment, and check what the fishing manager,
 * inventory, HUD, tutorial notes and achievement report. Every private property reads from the
 * current _scene, so it must only be used after Begin or Deer has set it, and a second Begin swaps
 * the scene all of them see. Time moves only through FaunaScene.Step, so each assertion reflects
 * the state after the stepped seconds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.Example;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Fauna.Logic;
using ElleLia.VF.Fauna.Presentation;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Tutorial.Notes.Data;
using ElleLia.VF.Tutorial.Notes.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace ElleLia.Tests
{
    public class FishingTests
    {
        /// <summary>
        /// Set by every Begin call; nothing else assigns it, so the helpers below always point at
        /// the latest built scene.
        /// </summary>
        private FaunaScene _scene;

        /// <summary>
        /// These expression-bodied getters look the element up on each access instead of caching
        /// it, so after Begin builds a new scene they return the new player's managers.
        /// </summary>
        private IAttackerPlayer Attacker => _scene.PlayerContainer.GetElement<IAttackerPlayer>();
        private InventoryPlayerManager Inventory => _scene.PlayerContainer.GetElement<InventoryPlayerManager>();
        private IEquipmentObjectManager Equipment => _scene.PlayerContainer.GetElement<IEquipmentObjectManager>();
        private FishingPlayerManager Fishing => _scene.PlayerContainer.GetElement<FishingPlayerManager>();
        /// <summary>
        /// Pressing this action while a fish sits on the spear is what takes the fish off in these
        /// tests; it stays pressed until a test releases it.
        /// </summary>
        private InputAction Hold => _scene.Get<IInputSceneManager>().GameplayInputLayout.HoldInteraction.Action;

        /// <summary>
        /// Resolves the ITarget through the object's container, so it works for fish, deer and any
        /// other container-backed object.
        /// </summary>
        private static ITarget Target(GameObject p_object) => FaunaScene.Container(p_object).GetElement<ITarget>();

        /// <summary>
        /// Names come out in stack order, so an assertion such as Spear then Trout also checks
        /// which stack came first.
        /// </summary>
        private string[] Items => Inventory.Stacks.Select(x => x.Item.Scheme.Data.Name).ToArray();

        // The scene with fish in the pool (after 1.5 s); with a spear in hand when asked.
        private GameObject[] Begin(bool p_spear = true, float p_seconds = 1.5f)
        {
            _scene = FaunaScene.Build();
            // The default 1.5 s lets the fish spawner put fish in the pool before they are read;
            // Deer passes 16 to reach the point where deer exist.
            FaunaScene.Step(p_seconds);
            if (p_spear)
            {
                // The spear is instantiated under the scene root, added to the inventory, and the
                // resulting stack is equipped, so it is both the first stack and the hand item.
                Inventory.Add(_scene.Spear.CreateEntityInstance(_scene.Root), out var spear);
                _scene.PlayerContainer.GetElement<IEquipmentPlayerManager>().Equip(spear);
            }

            // Fish are returned in child order of the spawner; callers index fish[0] and fish[1],
            // so they rely on at least two fish having spawned.
            return Enumerable.Range(0, _scene.FishSpawner.transform.childCount).Select(x => _scene.FishSpawner.transform.GetChild(x).gameObject).ToArray();
        }

        /// <summary>
        /// Asserts that the attack was accepted, then steps 0.2 s so the fish has settled on the
        /// spear before the caller checks anything.
        /// </summary>
        private void Spear(GameObject p_fish)
        {
            Assert.True(Attacker.Attack(Target(p_fish)));
            FaunaScene.Step(0.2f);
        }

        /// <summary>
        /// Leaves the action pressed; callers release it with SetPressed(false) before a later hold
        /// has to start again from nothing.
        /// </summary>
        private void HoldFor(float p_seconds)
        {
            Hold.SetPressed(true);
            FaunaScene.Step(p_seconds);
        }

        [Fact]
        public void SpearFishing_FishSitsOnSpearUntilHeldOffOrUnequipped()
        {
            var fish = Begin();
            Spear(fish[0]);
            var spear = Equipment.GetHandSlot().GO;
            // While the fish is on the spear it is parented to the spear at its penetration point,
            // aiming is off, and an attack on another fish is refused and leaves that fish alive.
            Assert.True(Fishing.HasFishOnSpear);
            Assert.Same(spear.transform, fish[0].transform.parent);
            Assert.Equal(spear.GetComponent<SpearProjectile>().PenetrationPoint.position, fish[0].transform.position);
            Assert.False(Attacker.CanAim);
            Assert.False(Attacker.Attack(Target(fish[1])));
            Assert.False(Target(fish[1]).IsDead);

            // A 1.2 s hold takes the fish off: it becomes a Trout stack, the fish object is
            // destroyed (Unity's == null), and the spear stays in hand.
            HoldFor(1.2f);
            Assert.False(Fishing.HasFishOnSpear);
            Assert.True(Attacker.CanAim && Attacker.CanAttack);
            Assert.Equal(new[] { "Spear", "Trout" }, Items);
            Assert.True(fish[0] == null);
            Assert.Same(spear, Equipment.GetHandSlot().GO);

            // Releasing and stepping 0.1 s ends the previous hold before the next fish is speared.
            Hold.SetPressed(false);
            FaunaScene.Step(0.1f);
            Spear(fish[1]);
            Assert.True(Fishing.HasFishOnSpear && !Attacker.CanAttack);
            // Unequipping with a fish on the spear also banks the catch as a second Trout, frees
            // aiming, and leaves the second hand slot empty.
            Equipment.UnEquip(Equipment.GetHandSlot());
            Assert.False(Fishing.HasFishOnSpear);
            Assert.True(Attacker.CanAim && Attacker.CanAttack);
            Assert.Equal(new[] { "Spear", "Trout", "Trout" }, Items);
            Assert.False(Equipment.GetSecondHandSlot().HasItem);
        }

        // Error path: a full inventory takes no placeholder, so the fish leaves the spear at once and the next one sits on it.
        [Fact]
        public void SpearFishing_FullInventoryFreesTheSpear()
        {
            var fish = Begin();
            // Starts at the current stack count so the spear stack counts toward the 20 stacks
            // that fill the inventory.
            for (int i = Inventory.Stacks.Count; i < 20; i++)
            {
                Inventory.Add(_scene.Fish);
            }

            Spear(fish[0]);
            Assert.False(Fishing.HasFishOnSpear);
            Assert.True(Attacker.CanAttack);
            // Removing the last stack frees exactly one slot, which is enough for the next fish to
            // stay on the spear.
            Inventory.Remove(Inventory.Stacks[19]);
            Spear(fish[1]);
            Assert.True(Fishing.HasFishOnSpear);
        }

        [Fact]
        public void PickFish_ThrownSpearKillMakesFishPickable()
        {
            // No spear is equipped here, so the thrown spear is the only weapon involved.
            var fishes = Begin(false);
            var fish = fishes[0];
            // The projectile is spawned as a child of the fish it will be thrown at.
            var thrown = Object.Instantiate(_scene.SpearPrefab, fish.transform);
            var manager = FaunaScene.Container(fish).GetElement<FishObjectManager>();
            var instigator = _scene.PlayerContainer.GetElement<IInteractionObjectManager>();
            // A living fish offers no interaction before the throw.
            Assert.False(manager.TryCreateInteraction(instigator, default, out _));
            Assert.True(Attacker.Throw(thrown.GetComponent<Projectile>(), Target(fish)));
            // After the thrown kill the fish and its Model child are on layer 18, and nothing sits
            // on a hand spear.
            Assert.Equal(18, fish.layer);
            Assert.Equal(18, fish.transform.Find("Model").gameObject.layer);
            Assert.False(Fishing.HasFishOnSpear);

            // Standing one unit in front of the fish and stepping 0.2 s lets the first interaction
            // panel show the fish name, the key and the action.
            _scene.Player.transform.position = fish.transform.position + new Vector3(0, 0, -1);
            FaunaScene.Step(0.2f);
            var prompt = Object.FindObjectOfType<InteractionUi>().Panels[0];
            Assert.True(prompt.gameObject.activeSelf);
            Assert.Equal(new[] { "Trout", "E", "Take" }, new[] { "Object Name", "Input Text", "Action Text" }.Select(x => prompt.GetReference<TextMeshProUGUI>(x).text));

            var interact = _scene.Get<IInputSceneManager>().GameplayInputLayout.Interact;
            // A single 0.1 s press takes the fish: the Trout is stacked first, then the thrown
            // spear as a second stack that also becomes the hand item.
            interact.SetPressed(true);
            FaunaScene.Step(0.1f);
            interact.SetPressed(false);
            Assert.Equal(new[] { "Trout", "Spear" }, Items);
            Assert.Same(Inventory.Stacks[1], Equipment.GetHandSlot().ItemStack);
            Assert.NotNull(Equipment.GetHandSlot().GO);
            // Both the fish and the thrown spear are destroyed; the old manager reference is still
            // queried to show it can no longer be selected or interacted with.
            Assert.True(fish == null && thrown == null);
            Assert.False(manager.CanBeSelected || manager.TryCreateInteraction(instigator, default, out _));

            // A second thrown kill makes fishes[1] pickable, and only the first
            // TryCreateInteraction succeeds; the second call returns false.
            manager = FaunaScene.Container(fishes[1]).GetElement<FishObjectManager>();
            Attacker.Throw(Object.Instantiate(_scene.SpearPrefab, fishes[1].transform).GetComponent<Projectile>(), Target(fishes[1]));
            Assert.True(manager.TryCreateInteraction(instigator, default, out _));
            Assert.False(manager.TryCreateInteraction(instigator, default, out _));
        }

        [Fact]
        public void PickFish_FishKilledByNonPlayerLogsErrorAndStaysUnpickable()
        {
            var fish = Begin()[0];
            var errors = new List<string>();
            // Collects only error-level messages so the assertion below sees exactly the fauna
            // error.
            Application.LogCallback log = (x, _, type) =>
            {
                if (type == LogType.Error)
                {
                    errors.Add(x);
                }
            };
            Application.logMessageReceived += log;
            // The wolf's container is the attacker and the hit does 100 damage.
            Target(fish).Hit(new HitArgs(FaunaScene.Container(_scene.Wolf), 100));
            Application.logMessageReceived -= log;
            // Exactly one error is logged; the fish dies but stays unselectable, is not moved to
            // layer 18, and nothing lands on the spear.
            Assert.Equal(new[] { "Killing fishes is only fully supported by player" }, errors);
            Assert.True(Target(fish).IsDead);
            Assert.False(FaunaScene.Container(fish).GetElement<FishObjectManager>().CanBeSelected);
            Assert.NotEqual(18, fish.layer);
            Assert.False(Fishing.HasFishOnSpear);
        }

        [Fact]
        public void FishingHud_ShowsWhileFishOnSpearAndBarFollowsHold()
        {
            var fish = Begin();
            var hud = _scene.Get<IUiSceneManager>().Controllers.OfType<FishingUiController>().Single();
            // PanelElements[1] is the panel that holds the progress canvas group and fill image.
            var element = hud.PanelReferences.PanelElements[1];
            var canvas = element.GetReference<CanvasGroup>("Progress_Canvas");
            var bar = element.GetReference<Image>("Progress");
            Assert.False(hud.IsShown);
            Spear(fish[0]);
            Assert.True(hud.IsShown);
            // Right after spearing, the HUD is shown with zero alpha and zero fill.
            Assert.Equal((0f, 0f), (canvas.alpha, bar.fillAmount));

            // After 0.1 s of hold the fill is 0.1 and alpha 0.8; after a further 0.4 s the fill is
            // 0.5 and alpha 1, so here the fill tracks seconds held (0.1 → 0.1, 0.5 → 0.5).
            HoldFor(0.1f);
            Assert.Equal(0.8f, canvas.alpha, 3);
            Assert.Equal(0.1f, bar.fillAmount, 3);
            FaunaScene.Step(0.4f);
            Assert.Equal(1f, canvas.alpha, 3);
            Assert.Equal(0.5f, bar.fillAmount, 3);
            // Another 0.6 s brings the total hold to 1.1 s, so the fish comes off, the HUD hides
            // and alpha drops back to 0.
            FaunaScene.Step(0.6f);
            Assert.False(hud.IsShown);
            Assert.Equal(0f, canvas.alpha);

            // The HUD also shows for a second catch and hides as soon as the spear is unequipped.
            Hold.SetPressed(false);
            Spear(fish[1]);
            Assert.True(hud.IsShown);
            Equipment.UnEquip(Equipment.GetHandSlot());
            Assert.False(hud.IsShown);
        }

        [Fact]
        public void TutorialNote_ShowsHoldKeyOnceAndClosesWhenFishLeavesSpear()
        {
            var fish = Begin();
            var notes = _scene.Get<ITutorialNotesSceneManager>();
            var shown = new List<TutorialNoteSO>();
            // Records every note shown so the second catch can be checked for a repeat.
            notes.OnNoteShown += shown.Add;
            Spear(fish[0]);
            // Landing the first fish opens exactly the scene's note, whose display text names the
            // F key.
            Assert.Equal(new TutorialNoteSO[] { _scene.Note }, notes.ActiveNotes);
            Assert.Equal("Hold F to take the fish off the spear", _scene.Note.GetDisplayText());
            // Unequipping the spear with the fish on it closes the note.
            Equipment.UnEquip(Equipment.GetHandSlot());
            Assert.Empty(notes.ActiveNotes);

            // Re-equips the spear from the first stack, which holds it since Begin.
            _scene.PlayerContainer.GetElement<IEquipmentPlayerManager>().Equip(Inventory.Stacks[0]);
            Spear(fish[1]);
            Assert.True(Fishing.HasFishOnSpear);
            // The second catch puts a fish on the spear without showing the note again: one note
            // shown in total and none open.
            Assert.Single(shown);
            Assert.Empty(notes.ActiveNotes);
        }

        /// <summary>
        /// Single throws unless the scene holds exactly one achievement controller.
        /// </summary>
        private bool Unlocked => _scene.Get<IAchievementsSceneManager>().Controllers.Single().IsUnlocked;

        /// <summary>
        /// Builds the scene stepped 16 s with a spear equipped and returns the game objects of
        /// animals using the deer config; callers index deer[0] and deer[1].
        /// </summary>
        private GameObject[] Deer()
        {
            Begin(true, 16);
            return _scene.Get<IFaunaSceneManager>().FaunaObjects.Where(x => x.Config == _scene.DeerConfig).Select(x => x.Container.GameObject).ToArray();
        }

        [Fact]
        public void Achievement_UnlocksOnlyForDeerKilledWithSpearAlone()
        {
            var deer = Deer();
            // A bare Projectile whose _pickableItemScheme is set to the fish scheme acts as a
            // non-spear weapon.
            var stone = new GameObject("Stone").AddComponent<Projectile>();
            FaunaScene.Set(stone, "_pickableItemScheme", _scene.Fish);
            // The stone throw plus one spear attack kill deer[0], yet the achievement stays
            // locked.
            Attacker.Throw(stone, Target(deer[0]));
            Attacker.Attack(Target(deer[0]));
            Assert.True(Target(deer[0]).IsDead);
            Assert.False(Unlocked);

            // The achievement stays locked after the first spear attack on deer[1] and unlocks
            // after the second.
            Attacker.Attack(Target(deer[1]));
            Assert.False(Unlocked);
            Attacker.Attack(Target(deer[1]));
            Assert.True(Unlocked);
        }

        // The loaded deer keeps the HP of its saved spear hit, so one more hit kills it.
        [Fact]
        public void Achievement_ObservedDeerSurvivesSaveAndLoadAndMissingGuidIsSkipped()
        {
            var deer = Deer();
            // Each deer takes one spear attack before the save, so both are wounded only by the
            // spear.
            Attacker.Attack(Target(deer[1]));
            Attacker.Attack(Target(deer[0]));
            var (gone, kept) = (FaunaScene.Container(deer[1]).Guid, FaunaScene.Container(deer[0]).Guid);
            // deer[1] is destroyed before saving, and its guid is kept for the error check after
            // loading.
            Object.Destroy(deer[1]);
            // The temp file is deleted right after the load.
            var path = Path.GetTempFileName();
            _scene.Get<ISaveSceneManager>().Save(path);

            // Begin replaces the scene and equips a fresh spear before the save is loaded into it.
            Begin();
            var errors = new List<string>();
            // Every message is recorded with its type so the exact error line can be matched.
            Application.LogCallback log = (x, _, type) => errors.Add($"{type}: {x}");
            Application.logMessageReceived += log;
            _scene.Get<ISaveSceneManager>().Load(path);
            Application.logMessageReceived -= log;
            File.Delete(path);
            Assert.Contains($"Error: Failed to load fauna container with Guid {gone}", errors);
            // The kept deer is resolved by its guid in the new scene; a single spear attack kills
            // it and unlocks the achievement.
            var loaded = _scene.Get<IGuidSceneManager>().ResolveGuid(kept).GetElement<TargetObjectManager>();
            Attacker.Attack(loaded);
            Assert.True(loaded.IsDead);
            Assert.True(Unlocked);
        }
    }
}
