/*
 * Config asset listing a scene's achievement schemes; the achievements scene manager builds one
 * controller for each entry.
 */
using UnityEngine;

namespace ElleLia.VF.Achievements.Data
{
    [CreateAssetMenu(menuName = "Configs/Achievements/Achievements Scene Config")]
    public class AchievementsSceneConfigSO : ScriptableObject
    {
        [SerializeField] private AchievementSchemeSO[] _schemes;

        public AchievementSchemeSO[] Schemes => _schemes;
    }
}
