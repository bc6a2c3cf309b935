// Stand-in for GameCreator.Runtime.Characters (Game Creator's characters): character, motion, driver.
using System;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace GameCreator.Runtime.Characters
{
    /// <summary>A character whose FixedUpdate runs its driver, which moves it after its motion.</summary>
    public class Character : MonoBehaviour
    {
        public enum MovementType { None, MoveToDirection, MoveToLocation }

        [SerializeReference] private TUnitDriver _driver;
        [SerializeField] private UnitMotion _motion = new();

        public IUnitMotion Motion => _motion;
        public TUnitDriver Driver => _driver;
        public bool IsDead { get; set; }
        public CharacterTime Time => default;
        /// <summary>
        /// A new value on each call, which searches the children for an Animator every time; in
        /// Game Creator the character keeps one Animim whose Animator is set on it.
        /// </summary>
        public Animim Animim => new(this);
        public Vector3 Feet => transform.position - Vector3.up * (0.5f * _motion.Height);

        private void Awake() => _motion.Transform = transform;

        private void FixedUpdate()
        {
            if (_driver != null)
            {
                _driver.Character = this;
                _driver.OnFixedUpdate();
            }
        }
    }

    public readonly struct CharacterTime
    {
        public float DeltaTime => UnityEngine.Time.deltaTime;
    }

    public readonly struct Animim(Character p_character)
    {
        public Animator Animator => p_character.GetComponentInChildren<Animator>();
    }

    public interface IUnitMotion
    {
        Vector3 MoveDirection { get; }
        Vector3 MovePosition { get; }
        Character.MovementType MovementType { get; }
        float LinearSpeed { get; set; }
        float Height { get; set; }
        void SetMotionTransient(Vector3 p_direction, float p_speed, float p_duration, float p_fade);
        void MoveToLocation(Vector3 p_position);
    }

    /// <summary>A running transient motion gives the direction; else a move to a location points at it.</summary>
    [Serializable]
    public class UnitMotion : IUnitMotion
    {
        private Vector3 _transientDirection;
        private float _transientEnd;
        internal Transform Transform;

        public Vector3 MovePosition { get; private set; }
        public Character.MovementType MovementType { get; private set; }
        public float LinearSpeed { get; set; } = 4f;
        public float Height { get; set; } = 2f;
        public Vector3 MoveDirection => Time.time < _transientEnd ? _transientDirection
            : MovementType == Character.MovementType.MoveToLocation ? MovePosition - Transform.position : Vector3.zero;

        /// <summary>
        /// Speed and fade are ignored here, so the direction is held unchanged until the duration
        /// ends; Game Creator's transient motion uses both.
        /// </summary>
        public void SetMotionTransient(Vector3 p_direction, float p_speed, float p_duration, float p_fade)
        {
            _transientDirection = p_direction;
            _transientEnd = Time.time + p_duration;
        }

        public void MoveToLocation(Vector3 p_position)
        {
            MovePosition = p_position;
            MovementType = Character.MovementType.MoveToLocation;
        }
    }

    [Serializable]
    public abstract class TUnitDriver
    {
        public Character Character { get; internal set; }
        public Transform Transform => Character.transform;

        public abstract Vector3 WorldMoveDirection { get; }
        public abstract Vector3 LocalMoveDirection { get; }
        public abstract float SkinWidth { get; }
        public abstract bool IsGrounded { get; }
        public abstract Vector3 FloorNormal { get; }
        public abstract bool Collision { get; set; }
        public abstract Axonometry Axonometry { get; set; }
        public abstract void OnFixedUpdate();
        public abstract void ResetVerticalVelocity();
        public abstract void SetPosition(Vector3 p_position);
        public abstract void SetRotation(Quaternion p_rotation);
        public abstract void SetScale(Vector3 p_scale);
        public abstract void AddPosition(Vector3 p_amount);
        public abstract void AddRotation(Quaternion p_amount);
        public abstract void AddScale(Vector3 p_scale);
        public abstract void OnDrawGizmos(Character p_character);
    }

    public class Axonometry;

    public struct DriverAdditionalTranslation
    {
        private Vector3 _translation;

        public void Add(Vector3 p_amount) => _translation += p_amount;

        /// <summary>The translation added since the last call.</summary>
        public Vector3 Consume()
        {
            var translation = _translation;
            _translation = Vector3.zero;
            return translation;
        }
    }

    /// <summary>The forward direction of the character (Self by default).</summary>
    [Serializable]
    public class GetDirectionCharactersFacing : PropertyTypeGetDirection
    {
        [SerializeField] private PropertyGetGameObject _character = GetGameObjectSelf.Create();

        public override string String => $"{_character} Facing";
        public override Vector3 Get(Args p_args) => _character.Get(p_args).transform.forward;
    }
}
