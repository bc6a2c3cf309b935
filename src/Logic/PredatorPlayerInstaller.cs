/*
 * Installs the manager that lets the player count as a predator for detection.
 */
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorPlayerInstaller : ObjectContainerInstaller
	{
		public override void Install()
		{
			new PredatorPlayerManager(Container);
		}
	}
}
