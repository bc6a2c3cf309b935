/*
 * Asset holding the per-predator settings, which here are only the cooldown between attacks.
 */
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Fauna/Predator Object Config",
        fileName = "Predator_Config")]
    public class PredatorObjectConfigSO : ScriptableObject
    {
        [SerializeField] private float _attackCooldown;
        public float AttackCooldown => _attackCooldown;
    }
}
