/*
 * Installs the base predator target manager on this object's container.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Fauna.Logic
{
	internal class PredatorTargetObjectInstaller : ObjectContainerInstaller
	{
		public override void Install()
		{
			new PredatorTargetObjectManager(Container);
		}
	}
}
