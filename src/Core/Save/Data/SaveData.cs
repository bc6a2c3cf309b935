using System;
using System.Collections.Generic;
using System.Text.Json;

namespace ElleLia.Core.Save.Data
{
    /// <summary>The save file.</summary>
    public class SaveData
    {
        public List<SavedObjectData> Objects { get; set; } = new();
        /// <summary>By container Guid, then by SaveRegisterID.</summary>
        public Dictionary<Guid, Dictionary<string, RegisterData>> Registers { get; set; } = new();
        /// <summary>By the controller's save register id.</summary>
        public Dictionary<string, RegisterData> Achievements { get; set; } = new();
        public List<string> UnlockedAchievements { get; set; } = new();
    }

    /// <summary>A spawned object: its prefab's name, its parent's container Guid (empty for none), local pose, Guid.</summary>
    public class SavedObjectData
    {
        public string Prefab { get; set; }
        public Guid Parent { get; set; }
        public float[] Position { get; set; }
        public float[] Rotation { get; set; }
        public Guid Guid { get; set; }
    }

    /// <summary>Values by key, and runtime child registers by Guid with the id they were made with.</summary>
    public class RegisterData
    {
        public string Id { get; set; }
        public Dictionary<uint, JsonElement> Values { get; set; } = new();
        public Dictionary<Guid, RegisterData> Registers { get; set; } = new();
    }
}
