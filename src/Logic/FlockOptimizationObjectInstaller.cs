/*
 * Installs a flock optimization manager, using a bounding sphere size set in the inspector.
 */
using ElleLia.Core.Architecture;

using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Fauna.Data;

using ElleLia.VF.Optimization.Logic;

using UnityEngine;

using Zenject;
namespace ElleLia.VF.Fauna.Logic
{
	public class FlockOptimizationObjectInstaller : ObjectContainerInstaller
	{
		[SerializeField]
		private float _boundingSphereSize;

		public override void Install()
		{
			new FlockOptimizationObjectManager(Container, _boundingSphereSize);
		}
	}
}
