/*
 * At initialization, builds one controller per scheme in the config, keeps them in config order,
 * and relays each unlock through OnUnlocked with a log line. Disposal detaches and then disposes
 * every controller, in the same order.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Achievements.Data;
using UnityEngine;

namespace ElleLia.VF.Achievements.Logic
{
    public interface IAchievementsSceneManager
    {
        IReadOnlyList<AchievementController> Controllers { get; }
        event Action<AchievementController> OnUnlocked;
    }

    /// <summary>Runs a controller for each achievement scheme of the scene and reports the unlocks.</summary>
    public class AchievementsSceneManager : LogicManager<ISceneContainer>, IAchievementsSceneManager, IInitializeElement,
        IDisposeElement
    {
        private readonly AchievementsSceneConfigSO _config;
        private readonly List<AchievementController> _controllers = new();

        public IReadOnlyList<AchievementController> Controllers => _controllers;

        public event Action<AchievementController> OnUnlocked;

        public AchievementsSceneManager(ISceneContainer p_container, AchievementsSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            foreach (var scheme in _config.Schemes)
            {
                // Unlocked is subscribed before Initialize, so an unlock raised during Initialize
                // or AttachEvents is still reported. The controller joins Controllers only after
                // AttachEvents has run.
                var controller = scheme.CreateController(Container);
                controller.Unlocked += UnlockedHandler;
                controller.Initialize();
                controller.AttachEvents();
                _controllers.Add(controller);
            }
        }

        public void DisposeElement()
        {
            foreach (var controller in _controllers)
            {
                controller.DetachEvents();
                controller.Dispose();
            }
        }

        private void UnlockedHandler(AchievementController p_controller)
        {
            // Logs the name of the scheme asset.
            Debug.Log($"Achievement unlocked: {p_controller.Scheme.name}");
            OnUnlocked?.Invoke(p_controller);
        }
    }
}
