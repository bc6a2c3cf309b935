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
	/// <summary>
	/// Picks a ground point scattered around the fauna's spawn position within the given radius.
	/// </summary>
	[System.Serializable]
	[Version(1, 0, 2)]
	[Title("Get Random Position")]
	[Category("EVVOVO/Fauna/Get Random Position")]
	[Image(typeof(IconVector3), ColorTheme.Type.Blue)]
	public class InstructionFaunaGetRandomPosition : Instruction
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
		[SerializeField] protected PropertyGetInteger _radius = new PropertyGetInteger();
		[SerializeField] protected PropertySetVector3 _save = new PropertySetVector3();
		public override string Title => $"Get {_character} Random Position";

		protected override Task Run(Args p_args)
		{
			IFaunaObjectManager faunaObjectManager = _character.GetContainer(p_args).GetElement<IFaunaObjectManager>();
			// Zero is saved here so later steps read a defined value and not the previous one.
			if (faunaObjectManager == null)
			{
				_save.Set(Vector3.zero, p_args);
				return DefaultResult;
			}

			Vector3 position = faunaObjectManager.SpawnPosition;

			double radius = _radius.Get(p_args);

			// One random point inside the unit circle, so the offset stays within the radius.
			Vector2 offset = Random.insideUnitCircle;
			position.x += (float)radius * offset.x;
			position.z += (float)radius * offset.y;
			// Height comes from the active terrain, so the point sits on the ground whatever the
			// spawn height was; the sampled height is relative to the terrain's own position.
			position.y = Terrain.activeTerrain.SampleHeight(position) + Terrain.activeTerrain.transform.position.y;

			_save.Set(position, p_args);
			return DefaultResult;
		}
	}
}
