/*
 * Game Creator rotation property that turns the object toward its predator manager's first cached
 * target, keeping only the yaw.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
	[System.Serializable]
	[Title("Get Rotation To Target")]
	[Category("EVVOVO/Fauna/Get Rotation To Target")]
	[Image(typeof(IconBust), ColorTheme.Type.Blue, typeof(OverlayArrowRight))]
	internal class PropertyFaunaGetRotationToTarget : PropertyTypeGetRotation
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

		public override string String => "Get Rotation To Target";

		public override Quaternion Get(Args p_args)
		{
			IObjectContainer objectContainer = _character.GetContainer(p_args);
			PredatorObjectManager predatorObjectManager = objectContainer.GetElement<PredatorObjectManager>();
			// Identity, which faces world forward, is returned when there is no manager or no
			// target.
			if (predatorObjectManager is null || predatorObjectManager.TargetsCount <= 0) return Quaternion.identity;

			Transform thisTransform = objectContainer.GameObject.transform;
			Quaternion targetRotation = Quaternion.LookRotation(predatorObjectManager.CacheTargets[0].DetectableTransform.position - thisTransform.position);
			// Pitch and roll are dropped so the result stays upright when the target is above or
			// below; a target ahead and to the right at 45 degrees gives Euler (0, 45, 0).
			return Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
		}
	}
}
