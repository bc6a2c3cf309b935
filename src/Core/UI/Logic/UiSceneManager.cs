/*
 * Finds every panel in the scene once, then drives their controllers from the scene tick.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    public interface IUiSceneManager
    {
        IReadOnlyList<PanelController> Controllers { get; }
    }

    /// <summary>Makes the panels' controllers on its first tick and starts them with their panels hidden; updates them every tick.</summary>
    public class UiSceneManager : LogicManager<ISceneContainer>, IUiSceneManager, ITickElement
    {
        private readonly List<PanelController> _controllers = new();
        private bool _started;

        public IReadOnlyList<PanelController> Controllers => _controllers;

        public UiSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void TickElement()
        {
            if (!_started)
            {
                _started = true;
                // FindObjectsOfType skips inactive objects, so panels that are already inactive at
                // the first tick get no controller. Panels added after the first tick are never
                // picked up.
                foreach (var references in Object.FindObjectsOfType<PanelReferences>())
                {
                    var data = new PanelControllerBaseData { SceneContainer = Container, PanelReferences = references };
                    var controller = references.Scheme.CreatePanelController(ref data);
                    _controllers.Add(controller);
                    // The panel is hidden before OnStart runs, so a controller can choose to show
                    // it from OnStart.
                    references.gameObject.SetActive(false);
                    controller.OnStart();
                }
            }

            // This also runs on the first tick, straight after the controllers are started.
            foreach (var controller in _controllers)
            {
                controller.OnUpdate();
            }
        }
    }
}
