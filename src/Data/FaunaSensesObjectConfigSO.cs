using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
	using System;
	using Sirenix.OdinInspector;

	[CreateAssetMenu(menuName = "Configs/Fauna/Fauna Senses Object Config", fileName = "Fauna_Senses_Config")]
	public class FaunaSensesObjectConfigSO : SerializedScriptableObject
	{
		[Header("- Range -")]
		[SerializeField] private Vector2 _sightRange = new Vector2(8, 12);
		[SerializeField, Range(0f, 2f)] private float _crouchSightRangeModifier = 5f / 8f;
		[SerializeField, Range(0f, 2f)] private float _nightSightRangeModifier = 0.5f;

		[Header("- Angle -")]
		[SerializeField, Range(0f, 360f)] private float _sightAngle = 120f;
		[SerializeField, Range(0f, 2f)] private float _nightSightAngleModifier = 5f / 8f;
		[SerializeField, Range(0f, 2f)] private float _crouchSightAngleModifier = 0.5f;

		[SerializeField, Range(0f, 60f)] private float _hearingDistance;
		[SerializeField, Range(0f, 2f)] private float _hearingNightDistanceModifier = 0.5f;

		public float DistantSightRange => _sightRange.y;
		public float CloseSightRange => _sightRange.x;
		public float NightSightRangeModifier => _nightSightRangeModifier;
		public float CrouchSightRangeModifier => _crouchSightRangeModifier;

		public float SightAngle => _sightAngle;
		public float NightSightAngleModifier => _nightSightAngleModifier;
		public float CrouchSightAngleModifier => _crouchSightAngleModifier;

		public float HearingDistance => _hearingDistance;
		public float HearingNightDistanceModifier => _hearingNightDistanceModifier;

#if UNITY_EDITOR
		private bool Editor_IsNight, Editor_IsCrouching;

		private void Editor_AnyValueChanged()
		{
			
		}
#endif
	}
}
