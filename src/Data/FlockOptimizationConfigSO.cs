/*
 * Asset for flock optimization that extends the base optimization config with a multiplier for the
 * number of birds.
 */
using ElleLia.VF.Optimization.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Optimization/Flock Optimization Data", 
        fileName = "Flock_Optimization_Data")]
    public class FlockOptimizationConfigSO : OptimizationConfigSO
    {
        public float BirdsAmountMultiplier;
    }
}
