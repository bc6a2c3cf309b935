/*
 * Makes the player a predator target by passing hits and the dead state to the container's
 * ITarget. ITarget is found after the base registration in InitializeElement.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.VF.Combat.Data;

using ElleLia.VF.Combat.Logic;
namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorTargetPlayerManager : PredatorTargetObjectManager
	{
		private ITarget _targetManager;

		public PredatorTargetPlayerManager(IObjectContainer p_container) : base(p_container)
		{
		}

		public override void InitializeElement()
		{
			base.InitializeElement();

			_targetManager = Container.GetElement<ITarget>();
		}

		public override void Hit(HitArgs p_hitArgs)
		{
			_targetManager.Hit(p_hitArgs);
		}

		public override bool IsDead()
		{
			return _targetManager.IsDead;
		}
	}
}
