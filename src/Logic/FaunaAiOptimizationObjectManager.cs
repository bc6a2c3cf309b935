/*
 * Applies optimization settings to an animal's fauna logic by changing how often it ticks and
 * whether it looks for predators. The fauna manager is looked up in InitializeElement, so settings
 * applied before that only reach the base class.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Fauna.Data;

using ElleLia.VF.Optimization.Logic;
namespace ElleLia.VF.Fauna.Logic
{
	public class FaunaAiOptimizationObjectManager : AiOptimizationObjectManager<FaunaAiOptimizationConfigSO>, IInitializeElement
	{
		private FaunaObjectManager _faunaObjectManager;

		public FaunaAiOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize)
			: base(p_container, p_boundingSphereSize)
		{
		}

		public void InitializeElement()
		{
			_faunaObjectManager = Container.GetElement<FaunaObjectManager>();
		}

		public override void OptimizationChangedHandler(FaunaAiOptimizationConfigSO p_config)
		{
			base.OptimizationChangedHandler(p_config);

			// The fauna manager is null until InitializeElement has run, or if the container has
			// none.
			if (_faunaObjectManager != null)
			{
				_faunaObjectManager.SetTickTime(1 / p_config.FaunaTicksPerSecond);
				_faunaObjectManager.EnableSearchForPredators = !p_config.DisableSearchingForPredators;
			}
		}
	}
}
