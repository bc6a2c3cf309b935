/*
 * An asset listing the scene's optimization configs, which its installer hands to
 * OptimizationSceneManager.
 */
using UnityEngine;

namespace ElleLia.VF.Optimization.Data
{
    [CreateAssetMenu(menuName = "Configs/Optimization/Optimization Scene Config")]
    public class OptimizationSceneConfigSO : ScriptableObject
    {
        [SerializeField] private OptimizationConfigSO[] _configs;

        public OptimizationConfigSO[] Configs => _configs;
    }
}
