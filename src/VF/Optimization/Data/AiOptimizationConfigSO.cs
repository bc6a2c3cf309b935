/*
 * The optimization config kind that AI object managers require for TConfig.
 */
namespace ElleLia.VF.Optimization.Data
{
    public class AiOptimizationConfigSO : OptimizationConfigSO
    {
    }
}
