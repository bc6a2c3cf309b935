/*
 * Position property that returns the spawn position recorded by the object's fauna manager.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Title("Fauna Get Spawn Position")]
	[Category("EVVOVO/Fauna/Get Spawn Position")]
	[Image(typeof(IconBust), ColorTheme.Type.Blue, typeof(OverlayArrowRight))]
	internal class PropertyFaunaGetSpawnPosition : PropertyTypeGetPosition
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

		public override string String => "Fauna Get Spawn Position";

		public override Vector3 Get(Args p_args)
		{
			IFaunaObjectManager faunaObjectManager = _character.GetContainer(p_args).GetElement<IFaunaObjectManager>();
			// Without a fauna manager it returns the world origin, which callers cannot tell apart
			// from a real spawn at zero.
			if (faunaObjectManager == null) return Vector3.zero;

			return faunaObjectManager.SpawnPosition;
		}
	}
}
