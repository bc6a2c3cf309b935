/*
 * Scales a flock's child count each frame. The scale is the product of a curve over the sky
 * system's solar time and a multiplier set from outside, applied to the count found in Awake. The
 * flock is only rebuilt when the computed count changes.
 */
using BehaviorDesigner.Runtime.Tasks;

using ElleLia.Utility;
using ElleLia.VF.Fauna.Data;

using UnityEngine;
namespace ElleLia.VF.Fauna.Logic
{
	[RequiredComponent(typeof(FlockController))]
	internal class FlockVisibilityController : MonoBehaviour
	{
		[SerializeField]
		private FlockTimeVisibilityConfigSO _config;

		private FlockController _flockController;
		/// <summary>
		/// Stays 0 until SetMultiplier is called, so until then Update sets the flock size to 0.
		/// </summary>
		private float _multiplier;

		private int _originFlockAmount;

		private void Awake()
		{
			_flockController = GetComponent<FlockController>();
			_originFlockAmount = _flockController._childAmount;
		}

		private void Update()
		{
			float enviroTime = EnviroSkyMgr.instance.Time.solarTime;
			float multiplier = _config.SolarTimeToFlockAmount.Evaluate(enviroTime);

			// The result is truncated. Example: 20 * 0.5 * 0.75 = 7.5 gives 7.
			int flockAmount = (int)(_originFlockAmount * multiplier * _multiplier);
			// Comparing first avoids calling UpdateChildAmount every frame.
			if (_flockController._childAmount != flockAmount)
			{
				_flockController._childAmount = flockAmount;
				_flockController.UpdateChildAmount();
			}
		}

		public void SetMultiplier(float p_multiplier)
		{
			_multiplier = p_multiplier;
		}
	}
}
