/*
 * For each object, asks the scene's optimization manager which config applies at the object's
 * position and bounding sphere size, then passes it to the overridable OptimizationChangedHandler.
 * The scene manager is fetched in the constructor, so it must exist before objects are built.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Optimization.Data;

namespace ElleLia.VF.Optimization.Logic
{
    /// <summary>Hands the object the config of type TConfig for its distance to the player: on enable, then on each change.</summary>
    public class OptimizationObjectManager<TConfig> : LogicManager<IObjectContainer>, ISwitchableElement, ITickElement
        where TConfig : OptimizationConfigSO
    {
        private readonly float _boundingSphereSize;
        private readonly IOptimizationSceneManager _sceneManager;
        private TConfig _config;

        public OptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize) : base(p_container)
        {
            _boundingSphereSize = p_boundingSphereSize;
            _sceneManager = Container.Scene.GetElement<IOptimizationSceneManager>(true);
        }

        /// <summary>
        /// Always calls the handler on enable, even when the config is the same one held before
        /// disabling.
        /// </summary>
        public void EnableElement() => OptimizationChangedHandler(_config = GetConfig());

        public void DisableElement()
        {
        }

        public void TickElement()
        {
            var config = GetConfig();
            // Each tick pays for the lookup, but the handler runs only when the config differs
            // from the last one handed over.
            if (config != _config)
            {
                OptimizationChangedHandler(_config = config);
            }
        }

        public virtual void OptimizationChangedHandler(TConfig p_config)
        {
        }

        private TConfig GetConfig() => _sceneManager.GetConfig<TConfig>(Container.GameObject.transform.position, _boundingSphereSize);
    }

    /// <summary>
    /// Narrows TConfig to AI configs and otherwise behaves as the base.
    /// </summary>
    public class AiOptimizationObjectManager<TConfig> : OptimizationObjectManager<TConfig> where TConfig : AiOptimizationConfigSO
    {
        public AiOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize)
            : base(p_container, p_boundingSphereSize)
        {
        }
    }
}
