using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// Holds the elements (managers) of an object or of the scene.
    /// </summary>
    public interface IContainer
    {
        IReadOnlyList<object> Elements { get; }
        void AddElement(object p_element);
        /// <summary>
        /// The first element assignable to T, or null; a missing required element is also logged.
        /// </summary>
        T GetElement<T>(bool p_required = false);
    }

    public interface IObjectContainer : IContainer
    {
        GameObject GameObject { get; }
        ISceneContainer Scene { get; }
        Guid Guid { get; }
        bool IsPlayer { get; }
    }

    public interface ISceneContainer : IContainer
    {
        ProjectContainer Project { get; }
        IReadOnlyList<IObjectContainer> Objects { get; }
        event Action<IObjectContainer> OnObjectAdded;
        event Action<IObjectContainer> OnObjectRemoved;
        void AddObject(IObjectContainer p_object);
        void RemoveObject(IObjectContainer p_object);
        /// <summary>
        /// A given Guid replaces the new one of the instance's container (used to re-create saved objects).
        /// </summary>
        GameObject InstantiatePrefab(GameObject p_prefab, Transform p_parent, Guid p_guid = default);
        T InstantiatePrefabForComponent<T>(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation, Transform p_parent);
    }
}
