/*
 * Forwards the flock optimization config's bird multiplier to the FlockVisibilityController on the
 * same GameObject. That controller scales the flock's size.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.VF.Fauna.Data;

using ElleLia.VF.Optimization.Logic;
namespace ElleLia.VF.Fauna.Logic
{
	public class FlockOptimizationObjectManager : OptimizationObjectManager<FlockOptimizationConfigSO>
	{
		private readonly FlockVisibilityController _birdsAmountController;

		public FlockOptimizationObjectManager(IObjectContainer p_container, float p_boundingSphereSize)
			: base(p_container, p_boundingSphereSize)
		{
			_birdsAmountController = Container.GameObject.GetComponent<FlockVisibilityController>();
		}

		public override void OptimizationChangedHandler(FlockOptimizationConfigSO p_config)
		{
			// With no config, the multiplier falls back to 1, which leaves the flock at its
			// time-of-day size.
			_birdsAmountController.SetMultiplier(p_config != null ? p_config.BirdsAmountMultiplier : 1);
		}
	}
}
