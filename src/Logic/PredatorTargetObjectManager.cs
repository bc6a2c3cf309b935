/*
 * Registers an object as a detectable predator target under PredatorTargetObjectManager on
 * initialize and removes it on dispose. This base version ignores hits and always reports dead, so
 * PredatorObjectManager skips it. Subclasses override Hit and IsDead to become targets that can be
 * attacked.
 */
using ElleLia.Core.Architecture.Data;

using ElleLia.Core.Architecture.Logic;

using ElleLia.Core.Detection.Logic;

using ElleLia.VF.Combat.Data;

using UnityEngine;

using Zenject;

using ElleLia.Core.Detection.Data;
namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorTargetObjectManager : LogicManager<IObjectContainer>,
		IPredatorTargetObjectManager, IInitializeElement, IDisposeElement
	{
		public Transform DetectableTransform => Container.GameObject.transform;

		public PredatorTargetObjectManager(IObjectContainer p_container) : base(p_container)
		{
		}

		public virtual void InitializeElement()
		{
			Container.Scene.GetElement<IDetectionSceneManager>().AddDetectableElement<PredatorTargetObjectManager>(this);
		}

		public virtual void DisposeElement()
		{
			Container.Scene.GetElement<IDetectionSceneManager>().RemoveDetectableElement<PredatorTargetObjectManager>(this);
		}

		public virtual void Hit(HitArgs p_hitArgs)
		{

		}

		public virtual bool IsDead()
		{
			// Returning true keeps plain instances out of predator target lists.
			return true;
		}
	}
}
