/*
 * Game Creator unit driver for fauna that moves the character by writing its transform directly on
 * the horizontal plane. On each fixed update it scales speed either by a curve over progress
 * toward the motion's MovePosition or, while IsFleeing, by a constant multiplier, and then applies
 * any queued AddPosition offsets. It always reports being grounded with an upward floor normal,
 * and its set and add methods write the transform and sync physics.
 */
using System;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    /// <summary>
    /// Moves the Character using AnimationCurve to determine speed based on distance to end point or fleeing with
    /// constant (multipliable) speed.
    /// </summary>
    [Title("Fauna Movement")]
    [Image(typeof(IconDrag), ColorTheme.Type.Blue)]
    [Category("Fauna Movement")]
    [Description("Moves the Character using AnimationCurve to determine speed based on distance to end point " +
                 "or fleeing with constant (multipliable) speed")]
    [Serializable]
    public class UnitDriverFaunaSpeedAnimation : TUnitDriver
    {
        public override Vector3 WorldMoveDirection => m_Movement;
        public override Vector3 LocalMoveDirection => Transform.InverseTransformDirection(WorldMoveDirection);
        public override float SkinWidth => 0f;
        public override bool IsGrounded => true;
        public override Vector3 FloorNormal => Vector3.up;
        public override bool Collision { get; set; }
        public override Axonometry Axonometry { get; set; }

        public bool IsFleeing { get; set; }
        public float FleeingSpeedMultiplier { get; set; }

        [SerializeField] private AnimationCurve m_SpeedCurve;

        [NonSerialized] private DriverAdditionalTranslation m_AddTranslation;
        [NonSerialized] private Vector3 m_Movement;
        [NonSerialized] private Vector3 m_PrevMovePosition;

        /// <summary>
        /// This is the distance from the character to MovePosition, measured when that target last
        /// changed, and it is the base for the progress fraction.
        /// </summary>
        [NonSerialized] private float m_OriginDistance;


        public override void OnFixedUpdate()
        {
            // Dead characters are not moved, and queued offsets stay queued.
            if (Character.IsDead)
            {
                return;
            }

            // A new MovePosition restarts progress by recording the starting distance.
            if (m_PrevMovePosition != Character.Motion.MovePosition)
            {
                m_PrevMovePosition = Character.Motion.MovePosition;
                m_OriginDistance = Vector3.Distance(Transform.position, Character.Motion.MovePosition);
            }

            UpdateTranslation(Character.Motion);
            // Queued offsets from AddPosition are applied after the driver's own move, once per
            // fixed step.
            Transform.position += m_AddTranslation.Consume();
        }

        protected virtual void UpdateTranslation(IUnitMotion motion)
        {
            var moveDirection = motion.MoveDirection;
            var distanceToTarget = Vector3.Distance(Transform.position, Character.Motion.MovePosition);

            // The vertical part is dropped before normalizing, so speed is the same on slopes; a
            // zero direction stays zero.
            m_Movement = new Vector3(moveDirection.x, 0, moveDirection.z).normalized;

            float speedMultiplier;

            if (IsFleeing)
            {
                // Here the multiplier acts as units per second, since it scales the normalized
                // direction by delta time.
                speedMultiplier = FleeingSpeedMultiplier;
            }
            else
            {
                // Progress is 1 minus the remaining distance over the starting distance, so a
                // start of 10 and a remainder of 4 evaluates the curve at 0.6. The 0.01 floor
                // avoids division by zero when the target was already reached.
                var originDistance = Mathf.Max(0.01f, m_OriginDistance);
                speedMultiplier = m_SpeedCurve.Evaluate(1f - distanceToTarget / originDistance);
            }

            Transform.position += m_Movement * (Character.Time.DeltaTime * speedMultiplier);

            //  by move easing, it never reach to MovePosition
            if (motion.MovementType == Character.MovementType.MoveToLocation)
            {
                var distanceToTargetAfter = Vector3.Distance(Transform.position, Character.Motion.MovePosition);

                //  check if character's not crossing the target point, and if crossed, position is corrected.

                if (distanceToTargetAfter > distanceToTarget)
                {
                    // Only x and z snap to MovePosition; the current height is kept.
                    Transform.position = new Vector3(motion.MovePosition.x, Transform.position.y, motion.MovePosition.z);
                }
            }
        }

        public override void ResetVerticalVelocity()
        {
        }

        public override void SetPosition(Vector3 position)
        {
            // The given position is raised by half of Motion.Height before it is assigned, and
            // SyncTransforms pushes the new transform to colliders at once instead of at the next
            // simulation step.
            position += Vector3.up * (0.5f * Character.Motion.Height);
            Transform.position = position;
            Physics.SyncTransforms();
        }

        public override void SetRotation(Quaternion rotation)
        {
            Transform.rotation = rotation;
            Physics.SyncTransforms();
        }

        public override void SetScale(Vector3 scale)
        {
            Transform.localScale = scale;
            Physics.SyncTransforms();
        }

        public override void AddPosition(Vector3 amount)
        {
            // Additional translation is collected here and applied after the next move.
            m_AddTranslation.Add(amount);
        }

        public override void AddRotation(Quaternion amount)
        {
            Transform.rotation *= amount;
            Physics.SyncTransforms();
        }

        public override void AddScale(Vector3 scale)
        {
            Transform.localScale += scale;
            Physics.SyncTransforms();
        }

        public override void OnDrawGizmos(Character character)
        {
            // Gizmos draw only in play mode, and only as a yellow line from the feet to the target
            // for MoveToLocation movement.
            if (!Application.isPlaying)
            {
                return;
            }

            var motion = character.Motion;
            if (motion == null)
            {
                return;
            }

            switch (motion.MovementType)
            {
                case Character.MovementType.MoveToLocation:
                    OnDrawGizmosToTarget(motion);
                    break;
            }
        }

        protected void OnDrawGizmosToTarget(IUnitMotion motion)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(Character.Feet, motion.MovePosition);
        }

        public override string ToString()
        {
            return "Rigidbody";
        }
    }
}
