using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Optimization.Data;
using UnityEngine;

namespace ElleLia.VF.Optimization.Logic
{
    public interface IOptimizationSceneManager
    {
        TConfig GetConfig<TConfig>(Vector3 p_position, float p_boundingSphereSize) where TConfig : OptimizationConfigSO;
    }

    /// <summary>Gives the config of a type with the greatest Distance within the distance to the player.</summary>
    public class OptimizationSceneManager : LogicManager<ISceneContainer>, IOptimizationSceneManager
    {
        private readonly OptimizationSceneConfigSO _config;

        public OptimizationSceneManager(ISceneContainer p_container, OptimizationSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        /// <summary>The distance less the bounding sphere is 0 inside it or while there is no player; null where no config applies.</summary>
        public TConfig GetConfig<TConfig>(Vector3 p_position, float p_boundingSphereSize) where TConfig : OptimizationConfigSO
        {
            var player = Container.Project.Player;
            var distance = player == null ? 0
                : Mathf.Max(0, Vector3.Distance(p_position, player.GameObject.transform.position) - p_boundingSphereSize);
            TConfig result = null;
            foreach (var config in _config.Configs)
            {
                if (config is TConfig typed && typed.Distance <= distance && (result == null || typed.Distance > result.Distance))
                {
                    result = typed;
                }
            }

            return result;
        }
    }
}
