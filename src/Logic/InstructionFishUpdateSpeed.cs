/*
 * Sets a fish's fleeing state from a boolean property and sets its driver's speed multiplier: the
 * config's flee modifier while fleeing, otherwise 1. It acts only when the object has a fauna
 * manager whose character uses the speed-animation fauna driver.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Version(1, 0, 2)]
	[Title("Update Fish Speed")]
	[Category("EVVOVO/Fauna/Update Fish Speed")]
	[Image(typeof(GameCreator.Runtime.Common.IconVector3), ColorTheme.Type.Blue)]
	public class InstructionFishUpdateSpeed : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();
		[SerializeField] protected PropertyGetBool _condition = new PropertyGetBool();

		public override string Title => $"Update {_character} Fish Speed";

		protected override Task Run(Args p_args)
		{
			IFaunaObjectManager faunaObjectManager = _character.GetContainer(p_args).GetElement<IFaunaObjectManager>();
			if (faunaObjectManager == null) return DefaultResult;

			if (faunaObjectManager.Character.Driver is not UnitDriverFaunaSpeedAnimation driver) return DefaultResult;

			driver.IsFleeing = _condition.Get(p_args);
			// Resetting to 1 when not fleeing undoes an earlier boost; with the default modifier
			// of 4, the multiplier is 4 while fleeing and back to 1 afterwards.
			driver.FleeingSpeedMultiplier = driver.IsFleeing ? faunaObjectManager.Config.FleeSpeedModifier : 1f;

			return DefaultResult;
		}
	}
}
