/*
 * Stores the game object of the predator's first cached target in a property. It stores null when
 * the object has no predator manager or no targets.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Version(1, 0, 2)]
	[Title("Get Target GameObject")]
	[Category("EVVOVO/Predator/Get Target GameObject")]
	[Image(typeof(GameCreator.Runtime.Common.IconVector3), ColorTheme.Type.Blue)]
	public class InstructionPredatorGetTargetGameObject : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();
		[SerializeField] protected PropertySetGameObject _save = new PropertySetGameObject();
		public override string Title => $"Get {_character} Target GameObject";

		protected override Task Run(Args p_args)
		{
			PredatorObjectManager predatorObjectManager = _character.GetContainer(p_args).GetElement<PredatorObjectManager>();
			if (predatorObjectManager is null || predatorObjectManager.TargetsCount <= 0)
			{
				// Writing null on failure clears any target left in the property by an earlier
				// run.
				_save.Set((GameObject)null, p_args);
				return DefaultResult;
			}

			// Only the first entry of CacheTargets is used, so which target is returned depends on
			// the order in which the manager keeps that list.
			_save.Set(predatorObjectManager.CacheTargets[0].Container.GameObject, p_args);
			return DefaultResult;
		}
	}
}
