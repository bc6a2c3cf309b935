/*
 * Asset for predator AI optimization that extends the shared AI optimization config with a tick
 * rate and switches that disable searching for targets and for predators.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Optimization.Data;
using ElleLia.VF.Optimization.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Optimization/Predator Ai Optimization Config", 
        fileName = "Predator_AI_Optimization_Config")]
    public class PredatorAiOptimizationConfigSO : AiOptimizationConfigSO
    {
        public float FaunaTicksPerSecond;
        public bool DisableSearchingForTargers;
        public bool DisableSearchingForPredators;
    }
}
