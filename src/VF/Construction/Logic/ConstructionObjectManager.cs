/*
 * Presents an object container as an IConstruction whose state can be changed and observed. It
 * uses the scene's construction manager to announce itself when enabled and to withdraw when
 * disabled.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>A construction: registered with the construction scene manager while enabled.</summary>
    public class ConstructionObjectManager : LogicManager<IObjectContainer>, IConstruction, ISwitchableElement
    {
        private readonly IConstructionSceneManager _sceneManager;

        public ConstructionState State { get; private set; }
        public GameObject GameObject => Container.GameObject;

        public event Action<IConstruction> OnStateChanged;

        public ConstructionObjectManager(IObjectContainer p_container, ConstructionState p_state) : base(p_container)
        {
            State = p_state;
            // Looked up once at construction time, so the scene manager must be resolvable before
            // objects install.
            _sceneManager = Container.Scene.GetElement<IConstructionSceneManager>(true);
        }

        public void EnableElement() => _sceneManager.AddConstruction(this);

        public void DisableElement() => _sceneManager.RemoveConstruction(this);

        public void SetState(ConstructionState p_state)
        {
            // OnStateChanged fires even when the new state equals the old one.
            State = p_state;
            OnStateChanged?.Invoke(this);
        }
    }
}
