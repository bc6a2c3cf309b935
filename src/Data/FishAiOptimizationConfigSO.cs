/*
 * Asset for fish AI optimization that extends the shared AI optimization config with only a
 * per-second tick rate.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Optimization.Data;
using ElleLia.VF.Optimization.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Optimization/Fish Ai Optimization Config", 
        fileName = "Fish_AI_Optimization_Config")]
    public class FishAiOptimizationConfigSO : AiOptimizationConfigSO
    {
        public float FaunaTicksPerSecond;
    }
}
