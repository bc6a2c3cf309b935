/*
 * Editor-created asset holding per-species fauna settings: a flee speed modifier, whether the
 * processor is disabled on death, and the other fauna configs this species fears.
 */
namespace ElleLia.VF.Fauna.Data
{
	using UnityEngine;

	[CreateAssetMenu(menuName = "Configs/Fauna/Fauna Object Config", fileName = "Fauna_Config")]
	public class FaunaObjectConfigSO : ScriptableObject
	{
		[SerializeField] private FaunaObjectConfigSO[] _fearOfFaunas;
		
		[SerializeField] private float _fleeSpeedModifier = 4f;
		[SerializeField] private bool _disableProcessorOnDeath = true;

		public float FleeSpeedModifier => _fleeSpeedModifier;
		public bool DisableProcessorOnDeath => _disableProcessorOnDeath;
		public FaunaObjectConfigSO[] FearOfFaunas => _fearOfFaunas;


		public bool IsFearOf(FaunaObjectConfigSO p_faunaConfig)
		{
			// Matches by asset reference, not by field values, so two configs with equal settings
			// still count as different species; an empty fear list gives false.
			foreach (var fearOfFauna in _fearOfFaunas)
			{
				if (fearOfFauna == p_faunaConfig) return true;
			}
			
			return false;
		}
	}
}
