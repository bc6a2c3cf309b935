/*
 * Asks the predator manager on the object for an attack and runs the actions that come with it.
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
	[Title("Attack")]
	[Category("EVVOVO/Predator/Attack")]
	[Image(typeof(GameCreator.Runtime.Common.IconVector3), ColorTheme.Type.Blue)]
	public class InstructionPredatorAttack : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();
		public override string Title => $"Predator attack";

		protected override async Task Run(Args p_args)
		{
			PredatorObjectManager predatorObjectManager = _character.GetContainer(p_args).GetElement<PredatorObjectManager>();
			if (predatorObjectManager == null) return;

			Data.PredatorAttackData attackData = predatorObjectManager.Attack();
			// No attack data means no actions run and the instruction finishes at once.
			if (attackData == null) return;

			// Awaiting keeps the instruction from completing until the attack's actions have
			// finished.
			await attackData.Actions.Run(p_args);
		}
	}
}
