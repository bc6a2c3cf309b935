/*
 * Asset for fauna AI optimization that extends the shared AI optimization config with a per-second
 * tick rate and a switch that disables searching for predators.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Optimization.Data;
using ElleLia.VF.Optimization.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Optimization/Fauna Ai Optimization Config", 
        fileName = "Fauna_AI_Optimization_Config")]
    public class FaunaAiOptimizationConfigSO : AiOptimizationConfigSO
    {
        public float FaunaTicksPerSecond;
        public bool DisableSearchingForPredators;
    }
}
