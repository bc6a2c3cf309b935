/*
 * Decides whether a world position is visible to the object by combining a horizontal view cone
 * around its yaw with a distance limit. Ranges and angles are copied from the config, with crouch
 * modifiers applied, only when Update runs. Queries made before the first Update therefore see
 * ranges of 0 and angles of 1 degree. IsDistantSeen and IsCloseSeen both go through IsSeen, which
 * uses the crouch angle and the crouch range when the target is crouching.
 */
using ElleLia.VF.Fauna.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    
    public class FaunaSightController
    {
        public float SightAngle => _sightAngle;
        public float DistantSightRange => _distantSightRange;
        public float CloseSightRange => _closeSightRange;
        public float DistantSightRangeCrouch => _distantSightRangeCrouch;
        public float CloseSightRangeCrouch => _closeSightRangeCrouch;
        private readonly Transform _transform;
        private readonly FaunaSensesObjectConfigSO _config;

        private float _distantSightRange;
        private float _closeSightRange;
        private float _distantSightRangeCrouch;
        private float _closeSightRangeCrouch;
        private float _sightAngle = 1f;
        private float _sightAngleCrouch = 1f;
        
        public FaunaSightController(Transform p_transform, FaunaSensesObjectConfigSO p_config)
        {
            _transform = p_transform;
            _config = p_config;
        }
        
        public bool IsSeen(Vector3 p_position, float p_sightRange, float p_crouchSightRange, bool p_isCrouching = false)
        {
            if (IsInsideSight(p_position, p_isCrouching ? _sightAngleCrouch : _sightAngle))
            {
                // The cone test ignores height, but this distance is full 3D, so a target inside
                // the cone can still fall out of range because of a height difference.
                float distance = Vector3.Distance(_transform.position, p_position);
                if (p_isCrouching)
                {
                    return distance <= p_crouchSightRange;
                }

                return distance <= p_sightRange;
            }

            return false;
        }

        public bool IsDistantSeen(Vector3 p_position, bool p_isCrouching = false)
        {
            return IsSeen(p_position, _distantSightRange, _distantSightRangeCrouch, p_isCrouching);
        }
        
        public bool IsCloseSeen(Vector3 p_position, bool p_isCrouching = false)
        {
            return IsSeen(p_position, _closeSightRange, _closeSightRangeCrouch, p_isCrouching);
        }
        
        public void Update()
        {
            UpdateSightDay();
        }
        
        /// <summary>
        /// Runs on every tick, so a change to the config asset takes effect at the next Update. For
        /// example, a distant range of 20 with a crouch modifier of 0.5 gives a crouching distant
        /// range of 10.
        /// </summary>
        private void UpdateSightDay()
        {
            _distantSightRange = _config.DistantSightRange;
            _distantSightRangeCrouch = _config.DistantSightRange * _config.CrouchSightRangeModifier;
            
            _closeSightRange = _config.CloseSightRange;
            _closeSightRangeCrouch = _config.CloseSightRange * _config.CrouchSightRangeModifier;

            _sightAngle = _config.SightAngle;
            _sightAngleCrouch = _config.SightAngle * _config.CrouchSightAngleModifier;
        }

        private bool IsInsideSight(Vector3 p_point, float p_sightAngle)
        {
            float angleY = _transform.rotation.eulerAngles.y;

            Vector3 npcPosition = _transform.position;

            // Atan2(dx, dz) measures the bearing clockwise from +Z toward +X, the same convention
            // as a Y euler angle. The modulo folds the -180..180 result into 0..360.
            float angle = Mathf.Atan2(p_point.x - npcPosition.x, p_point.z - npcPosition.z) * Mathf.Rad2Deg;
            angle = (angle + 360) % 360;

            // Adding 360 before the modulo keeps both bounds non-negative. With yaw 0 and an angle
            // of 90, left is 315 and right is 45; with yaw 90, left is 45 and right is 135.
            float leftBundary = (angleY + (p_sightAngle / -2.0f + 360)) % 360;
            float rightBundary = (angleY + (p_sightAngle / 2.0f + 360)) % 360;

            if (leftBundary < rightBundary)
            {
                return leftBundary < angle && angle < rightBundary;
            }
            else
            {
                // Here the cone crosses 0/360, so a point matches if it lies past either bound.
                // With yaw 0 and angle 90, a bearing of 0 passes and 45 fails because the bounds
                // are exclusive. When the bounds coincide, as for an angle of 0 or 360, nothing
                // matches.
                return leftBundary > rightBundary && (angle > leftBundary || angle < rightBundary);
            }
        }
    }
}
