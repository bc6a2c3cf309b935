/*
 * Game Creator instruction that finds the fauna manager on the chosen object (the player by
 * default) and writes the average position of its predators into a Vector3 property.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;
using IconVector3 = GameCreator.Runtime.Common.IconVector3;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Version(1, 0, 2)]
	[Title("Get Predator Position")]
	[Category("EVVOVO/Fauna/Get Average Predators Position")]
	[Image(typeof(IconVector3), ColorTheme.Type.Blue)]
	public class InstructionFaunaGetAveragePredatorsPosition : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
		[SerializeField] protected PropertySetVector3 _save = new PropertySetVector3();

		public override string Title => $"Get {_character} Average Predators Position";

		protected override Task Run(Args p_args)
		{
			IFaunaObjectManager faunaObjectManager = _character.GetContainer(p_args).GetElement<IFaunaObjectManager>();
			// Without a fauna manager the target property is left untouched rather than cleared.
			if (faunaObjectManager == null) return DefaultResult;

			Vector3 averagePredatorsPosition = faunaObjectManager.GetAveragePredatorsPosition();
			// Vector3.zero is read as no result, so the saved property keeps its old value; a true
			// average lying exactly at the world origin is skipped the same way.
			if (averagePredatorsPosition == Vector3.zero) return DefaultResult;

			_save.Set(averagePredatorsPosition, p_args);
			return DefaultResult;
		}
	}
}
