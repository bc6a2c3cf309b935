/*
 * Applies predator optimization settings. It sets the fauna tick time and the predator-search flag
 * on the fauna manager, and the target-search flag on the predator manager. Both managers are
 * looked up in InitializeElement, which has to run before settings arrive for the predator part.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Fauna.Data;

using ElleLia.VF.Optimization.Logic;
namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorAiOptimizationObjectManager : AiOptimizationObjectManager<PredatorAiOptimizationConfigSO>, IInitializeElement
	{
		private FaunaObjectManager _faunaObjectManager;
		private PredatorObjectManager _predatorObjectManager;

		public PredatorAiOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize) : base(p_container, p_boundingSphereSize)
		{

		}

		public void InitializeElement()
		{
			_faunaObjectManager = Container.GetElement<FaunaObjectManager>();
			_predatorObjectManager = Container.GetElement<PredatorObjectManager>();
		}

		public override void OptimizationChangedHandler(PredatorAiOptimizationConfigSO p_config)
		{
			base.OptimizationChangedHandler(p_config);

			// Only the fauna manager is null-checked. The predator manager is used below without a
			// check.
			if (_faunaObjectManager != null)
			{
				_faunaObjectManager.SetTickTime(1 / p_config.FaunaTicksPerSecond);
				_faunaObjectManager.EnableSearchForPredators = !p_config.DisableSearchingForPredators;
			}
			// The config's flag turns the search off, so it is inverted. TickElement also needs
			// senses detection enabled before a search runs.
			_predatorObjectManager.EnableSearchForTargets = !p_config.DisableSearchingForTargers;
		}
	}
}
