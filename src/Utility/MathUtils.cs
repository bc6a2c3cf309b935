using UnityEngine;

namespace ElleLia.Utility
{
    public static class MathUtils
    {
        /// <summary>
        /// A random whole number from x to y, both included.
        /// </summary>
        public static int GetWithinRange(Vector2Int p_range)
        {
            return Random.Range(p_range.x, p_range.y + 1);
        }

        /// <summary>
        /// Whether the target lies within range of the origin and within half the cone angle of its forward.
        /// </summary>
        public static bool IsInsideCone(Transform p_origin, Transform p_target, float p_range, float p_coneAngle)
        {
            var delta = p_target.position - p_origin.position;
            return delta.magnitude <= p_range && Vector3.Angle(p_origin.forward, delta) <= p_coneAngle / 2;
        }
    }
}
