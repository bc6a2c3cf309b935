using UnityEngine;

namespace ElleLia.VF.Combat.Logic
{
    /// <summary>
    /// A spear: what it pierces sits at its penetration point.
    /// </summary>
    public class SpearProjectile : Projectile
    {
        [SerializeField] private Transform _penetrationPoint;

        public Transform PenetrationPoint => _penetrationPoint;
    }
}
