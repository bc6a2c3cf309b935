/*
 * Exposes a single gameplay input layout for the scene and drives its polling from the scene tick,
 * using Unity's frame delta time.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.Input.Logic
{
    public interface IInputSceneManager
    {
        GameplayInputLayout GameplayInputLayout { get; }
    }

    /// <summary>
    /// Builds the gameplay layout from the config and ticks it each frame.
    /// </summary>
    public class InputSceneManager : LogicManager<ISceneContainer>, IInputSceneManager, ITickElement
    {
        public GameplayInputLayout GameplayInputLayout { get; }

        public InputSceneManager(ISceneContainer p_container, InputSceneConfigSO p_config) : base(p_container)
        {
            GameplayInputLayout = new GameplayInputLayout(p_config);
        }

        public void TickElement()
        {
            // The layout only polls and never listens, so OnInteract and the hold interaction fire
            // only while this tick runs.
            GameplayInputLayout.Tick(Time.deltaTime);
        }
    }
}
