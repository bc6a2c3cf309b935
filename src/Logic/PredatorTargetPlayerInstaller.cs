/*
 * Installs the player's predator target manager, so predators can detect and attack the player.
 */
using ElleLia.Core.Architecture.Logic;

using UnityEngine;

using Zenject;
namespace ElleLia.VF.Fauna.Logic
{
	internal class PredatorTargetPlayerInstaller : ObjectContainerInstaller
	{
		public override void Install()
		{
			new PredatorTargetPlayerManager(Container);
		}
	}
}
