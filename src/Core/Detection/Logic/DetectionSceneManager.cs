/*
 * Keeps detectable elements in lists keyed by the type argument given when they were registered,
 * and answers range queries against one of those lists. Add, Remove and the query must all use the
 * same type argument. An element added as a derived type is found only by queries for that exact
 * type, not by queries for its interfaces. Query results are sorted by distance from the origin's
 * position, nearest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using UnityEngine;

namespace ElleLia.Core.Detection.Logic
{
    public interface IDetectionSceneManager
    {
        void AddDetectableElement<T>(T p_element) where T : IDetectable;
        void RemoveDetectableElement<T>(T p_element) where T : IDetectable;
        List<T> GetAllDetectablesOfTypeInRange<T>(Transform p_origin, float p_range) where T : IDetectable;
    }

    /// <summary>
    /// Keeps the detectables per type they were added as; finds them by range, nearest first.
    /// </summary>
    public class DetectionSceneManager : LogicManager<ISceneContainer>, IDetectionSceneManager
    {
        /// <summary>
        /// The key is typeof(T) at the call site, not the element's runtime type; each list holds
        /// no duplicates.
        /// </summary>
        private readonly Dictionary<Type, List<IDetectable>> _detectables = new();

        public DetectionSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void AddDetectableElement<T>(T p_element) where T : IDetectable
        {
            // Creates the list the first time a type is added; adding the same element again does
            // nothing.
            if (!_detectables.TryGetValue(typeof(T), out var list))
            {
                _detectables[typeof(T)] = list = new List<IDetectable>();
            }

            if (!list.Contains(p_element))
            {
                list.Add(p_element);
            }
        }

        public void RemoveDetectableElement<T>(T p_element) where T : IDetectable
        {
            // Removing under a type that was never added, or removing an element not in the list,
            // does nothing.
            _detectables.GetValueOrDefault(typeof(T))?.Remove(p_element);
        }

        /// <summary>
        /// The origin's own detectable is left out.
        /// </summary>
        public List<T> GetAllDetectablesOfTypeInRange<T>(Transform p_origin, float p_range) where T : IDetectable
        {
            // The range check is inclusive, so with p_range 5, elements at distances 3, 5 and 6
            // come back as [3, 5]. A type that was never added gives an empty list.
            var origin = p_origin.position;
            return _detectables.GetValueOrDefault(typeof(T), new List<IDetectable>()).OfType<T>()
                .Where(x => x.DetectableTransform != p_origin && Vector3.Distance(x.DetectableTransform.position, origin) <= p_range)
                .OrderBy(x => Vector3.Distance(x.DetectableTransform.position, origin))
                .ToList();
        }
    }
}
