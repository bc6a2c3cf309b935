/*
 * Internal asset holding one curve that maps solar time to the amount of flock shown.
 */
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Date Time/Flock Time Visibility Config")]
    internal class FlockTimeVisibilityConfigSO : ScriptableObject
    {
        [SerializeField] private AnimationCurve _solarTimeToFlockAmount;

        public AnimationCurve SolarTimeToFlockAmount => _solarTimeToFlockAmount;

    }
}
