/*
 * Holds a list of plain objects looked up by type: GetElement returns the first element assignable
 * to the asked type, and ForEach visits every match. ObjectContainer adds an object's GameObject,
 * scene, Guid and player flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture
{
    public class ElementContainer : IContainer
    {
        private readonly List<object> _elements = new();

        public IReadOnlyList<object> Elements => _elements;

        public void AddElement(object p_element)
        {
            _elements.Add(p_element);
        }

        public T GetElement<T>(bool p_required = false)
        {
            // Interfaces and base types match too, so the first added match wins; without one the
            // result is default.
            var element = _elements.OfType<T>().FirstOrDefault();
            if (p_required && element == null)
            {
                // The message prints this container; for an ObjectContainer that is its
                // GameObject's name.
                Debug.LogError($"{typeof(T).Name} element is missing in {this}");
            }

            return element;
        }

        /// <summary>
        /// Runs the action on every element of type T, over a copy, so elements may be added meanwhile.
        /// </summary>
        public void ForEach<T>(Action<T> p_action)
        {
            foreach (var element in _elements.OfType<T>().ToArray())
            {
                p_action(element);
            }
        }
    }

    public class ObjectContainer : ElementContainer, IObjectContainer
    {
        public GameObject GameObject { get; }
        public ISceneContainer Scene { get; }
        public Guid Guid { get; }
        public bool IsPlayer { get; }

        public ObjectContainer(GameObject p_gameObject, ISceneContainer p_scene, Guid p_guid, bool p_isPlayer)
        {
            GameObject = p_gameObject;
            Scene = p_scene;
            Guid = p_guid;
            IsPlayer = p_isPlayer;
        }

        public override string ToString()
        {
            // Gives the name used in GetElement's missing-element error.
            return GameObject.name;
        }
    }
}
