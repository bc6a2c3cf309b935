/*
 * Editor-created asset that stores an array of week days, exposed read-only for spawner
 * activation.
 */
using ElleLia.VF.DateTime.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
	[CreateAssetMenu(menuName = "Configs/Fauna/Fauna Scene Config", fileName = "Fauna_Scene_Config")]
	public class FaunaSceneConfigSO : ScriptableObject
	{
		[SerializeField] private WeekDay[] _spawnersActivationDays;
		public WeekDay[] SpawnersActivationDays => _spawnersActivationDays;
	}
}
