/*
 * Applies fish optimization settings by setting the fauna manager's tick time from the configured
 * ticks per second. The fauna manager is found in InitializeElement.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Fauna.Data;

using ElleLia.VF.Optimization.Logic;
namespace ElleLia.VF.Fauna.Logic
{
	public class FishAiOptimizationObjectManager : AiOptimizationObjectManager<FishAiOptimizationConfigSO>, IInitializeElement
	{
		private FaunaObjectManager _faunaObjectManager;

		public FishAiOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize) : base(p_container, p_boundingSphereSize)
		{

		}

		public void InitializeElement()
		{
			_faunaObjectManager = Container.GetElement<FaunaObjectManager>();
		}

		public override void OptimizationChangedHandler(FishAiOptimizationConfigSO p_config)
		{
			base.OptimizationChangedHandler(p_config);

			// The null-conditional call skips this when InitializeElement has not run or the
			// container has no fauna manager.
			_faunaObjectManager?.SetTickTime(1 / p_config.FaunaTicksPerSecond);
		}
	}
}
