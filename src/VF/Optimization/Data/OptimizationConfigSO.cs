using UnityEngine;

namespace ElleLia.VF.Optimization.Data
{
    /// <summary>Settings that apply to an object from Distance to the player on.</summary>
    public class OptimizationConfigSO : ScriptableObject
    {
        [SerializeField, Min(0)] private float _distance;

        public float Distance => _distance;
    }
}
