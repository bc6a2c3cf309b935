/*
 * Installs a fauna AI optimization manager on this object's container, passing a bounding sphere
 * size of 2.
 */
using ElleLia.Core.Architecture;

using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Optimization.Data;
namespace ElleLia.VF.Fauna.Logic
{
	public class FaunaAiOptimizationObjectInstaller : ObjectContainerInstaller
	{
		public override void Install()
		{
			new FaunaAiOptimizationObjectManager(Container, 2);
		}
	}
}
