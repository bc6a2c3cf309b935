using UnityEngine;

namespace ElleLia.VF.Save.Logic
{
    [CreateAssetMenu(menuName = "Configs/Save/Save Scene Config")]
    public class SaveSceneConfigSO : ScriptableObject
    {
        /// <summary>Saved objects are re-created from these, found by name.</summary>
        [SerializeField] private GameObject[] _prefabs;

        public GameObject[] Prefabs => _prefabs;
    }
}
