/*
 * Registers the player as a detectable predator while enabled, so other systems can find the
 * player under IPredatorObjectManager. All other lifecycle methods are empty.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

using Zenject;

using ElleLia.Core.Detection.Logic;
using UnityEngine;
namespace ElleLia.VF.Fauna.Logic
{
	public class PredatorPlayerManager : LogicManager<IObjectContainer>,
		IPredatorObjectManager
	{
		public Transform DetectableTransform => Container.GameObject.transform;

		public PredatorPlayerManager(IObjectContainer p_container) : base(p_container)
		{
		}

		public void InitializeElement()
		{

		}

		public void DisposeElement()
		{
		}

		public void EnableElement()
		{
			Container.Scene.GetElement<IDetectionSceneManager>().AddDetectableElement<IPredatorObjectManager>(this);
		}

		public void DisableElement()
		{
			Container.Scene.GetElement<IDetectionSceneManager>().RemoveDetectableElement<IPredatorObjectManager>(this);
		}

		public void TickElement()
		{
		}
	}
}
