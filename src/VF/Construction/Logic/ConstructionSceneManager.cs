/*
 * Declares the construction states, the construction contract, and a scene manager that only
 * relays add and remove calls as events.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public enum ConstructionState
    {
        Placing,
        Placed,
        Destroying
    }

    public interface IConstruction
    {
        ConstructionState State { get; }
        event Action<IConstruction> OnStateChanged;
        GameObject GameObject { get; }
    }

    /// <summary>Reports the constructions that come into or leave the scene (enabled or disabled).</summary>
    public interface IConstructionSceneManager
    {
        event Action<IConstruction> OnConstructionAdded;
        event Action<IConstruction> OnConstructionRemoved;
        void AddConstruction(IConstruction p_construction);
        void RemoveConstruction(IConstruction p_construction);
    }

    public class ConstructionSceneManager : LogicManager<ISceneContainer>, IConstructionSceneManager
    {
        public event Action<IConstruction> OnConstructionAdded;
        public event Action<IConstruction> OnConstructionRemoved;

        public ConstructionSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Nothing is stored, so a listener that subscribes late misses constructions that were
        /// already added.
        /// </summary>
        public void AddConstruction(IConstruction p_construction) => OnConstructionAdded?.Invoke(p_construction);

        public void RemoveConstruction(IConstruction p_construction) => OnConstructionRemoved?.Invoke(p_construction);
    }
}
