/*
 * Component placed on a GameObject that describes one predator attack: its chance weight, its
 * damage and the Game Creator actions it runs.
 */
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    public class PredatorAttackData : MonoBehaviour
    {
        [SerializeField] private float _chanceWeight;
        [SerializeField] private float _damage;
        [SerializeField] private Actions _actions;
        
        public float ChanceWeight => _chanceWeight;
        public float Damage => _damage;
        public Actions Actions => _actions;

    }
}
