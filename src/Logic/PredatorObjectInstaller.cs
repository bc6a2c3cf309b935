/*
 * Installs a predator manager using an inspector-set config and a flag that decides whether it
 * runs its own target search.
 */
using ElleLia.Core.Architecture;

using ElleLia.Core.Architecture.Logic;

using ElleLia.VF.Fauna.Data;

using UnityEngine;

using Zenject;
namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorObjectInstaller : ObjectContainerInstaller
	{
		[SerializeField]
		private PredatorObjectConfigSO _config;

		[SerializeField]
		private bool _enableSensesDetection;

		public override void Install()
		{
			new PredatorObjectManager(Container, _config, _enableSensesDetection);
		}
	}
}
