/*
 * Writes the scene's state to an indented JSON file and reads it back. Objects spawned from a
 * prefab and flagged for saving are stored with their prefab name, parent Guid, local position and
 * rotation, and their own Guid. Every object's savable managers store a register under that
 * object's Guid, and achievements store a register plus an unlocked flag. Load respawns the saved
 * objects with their saved Guids first, so the register lookup by Guid reaches them too, then
 * restores registers and achievements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Logic;
using UnityEngine;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>Saves the scene to a JSON file: spawned saved objects, the objects' registers, the achievements; loads them in that order.</summary>
    public class SaveSceneManager : LogicManager<ISceneContainer>, ISaveSceneManager
    {
        private readonly SaveSceneConfigSO _config;

        /// <summary>
        /// Empty when the scene has no achievements manager, so saving and loading work without
        /// one.
        /// </summary>
        private IEnumerable<AchievementController> Achievements =>
            Container.GetElement<IAchievementsSceneManager>()?.Controllers ?? Enumerable.Empty<AchievementController>();

        public SaveSceneManager(ISceneContainer p_container, SaveSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void Save(string p_path)
        {
            var data = new SaveData();
            foreach (var container in Container.Objects)
            {
                // Every scene object is expected to carry an ObjectInstaller.
                var installer = container.GameObject.GetComponent<ObjectInstaller>();
                var transform = container.GameObject.transform;
                if (installer.Prefab != null && installer.SaveObject)
                {
                    var (position, rotation) = (transform.localPosition, transform.localRotation);
                    // Guid.Empty marks no parent, or a parent without an ObjectInstaller. The
                    // rotation is kept as the quaternion's four components x, y, z, w.
                    data.Objects.Add(new SavedObjectData
                    {
                        Prefab = installer.Prefab.name,
                        Parent = transform.parent != null && transform.parent.TryGetComponent(out ObjectInstaller parentInstaller)
                            ? parentInstaller.ObjectContainer.Guid : Guid.Empty,
                        Position = new[] { position.x, position.y, position.z },
                        Rotation = new[] { rotation.x, rotation.y, rotation.z, rotation.w },
                        Guid = container.Guid
                    });
                }

                // Keyed by SaveRegisterID, so two managers on one object with the same id make
                // ToDictionary throw. Objects with nothing to save get no entry.
                var registers = container.Elements.OfType<ISavableObjectManager>().Where(x => x.CanSaveObject)
                    .ToDictionary(x => x.SaveRegisterID, x => RegisterController.Save(x.Save));
                if (registers.Count > 0)
                {
                    data.Registers[container.Guid] = registers;
                }
            }

            foreach (var achievement in Achievements)
            {
                var id = achievement.GetSaveRegisterID();
                data.Achievements[id] = RegisterController.Save(achievement.Save);
                if (achievement.IsUnlocked)
                {
                    data.UnlockedAchievements.Add(id);
                }
            }

            // Overwrites any existing file at the path.
            File.WriteAllText(p_path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        public void Load(string p_path)
        {
            var data = JsonSerializer.Deserialize<SaveData>(File.ReadAllText(p_path));
            var guidManager = Container.GetElement<IGuidSceneManager>(true);
            foreach (var saved in data.Objects)
            {
                var (position, rotation) = (saved.Position, saved.Rotation);
                // First throws when the saved prefab name is missing from the config's prefab
                // list.
                var prefab = _config.Prefabs.First(x => x.name == saved.Prefab);
                // Objects spawn in saved order, so a parent must already exist when its child is
                // spawned. When the Guid resolves to nothing, the parent is null.
                var parent = guidManager.ResolveGuid(saved.Parent)?.GameObject.transform;
                Container.InstantiatePrefab(prefab, parent, saved.Guid).transform
                    .SetLocalPositionAndRotation(new Vector3(position[0], position[1], position[2]),
                        new Quaternion(rotation[0], rotation[1], rotation[2], rotation[3]));
            }

            // Over a copy: loading spawns objects.
            foreach (var container in Container.Objects.ToArray())
            {
                if (data.Registers.TryGetValue(container.Guid, out var registers))
                {
                    foreach (var manager in container.Elements.OfType<ISavableObjectManager>())
                    {
                        // Managers with no stored register keep their current state.
                        if (registers.TryGetValue(manager.SaveRegisterID, out var register))
                        {
                            RegisterController.Run(register, manager.Load);
                        }
                    }
                }
            }

            foreach (var achievement in Achievements)
            {
                var id = achievement.GetSaveRegisterID();
                // The unlocked flag is set before the register loads. Every current achievement
                // must have an entry in the file, or the indexer throws.
                achievement.IsUnlocked = data.UnlockedAchievements.Contains(id);
                RegisterController.Run(data.Achievements[id], achievement.Load);
            }
        }
    }
}
