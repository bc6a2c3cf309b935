// Stand-in for GameCreator.Runtime.Common (Game Creator's visual scripting): args, attributes, properties.
using System;
using UnityEngine;

#pragma warning disable CS9113 // the attributes only mark types

namespace GameCreator.Runtime.Common
{
    public class Args(GameObject p_self, GameObject p_target = null)
    {
        public GameObject Self { get; } = p_self;
        public GameObject Target { get; } = p_target;
    }

    public class VersionAttribute(int p_major, int p_minor, int p_patch) : Attribute;
    public class TitleAttribute(string p_title) : Attribute;
    public class CategoryAttribute(string p_category) : Attribute;
    public class DescriptionAttribute(string p_description) : Attribute;
    public class ImageAttribute(Type p_icon, ColorTheme.Type p_color, Type p_overlay = null) : Attribute;

    public static class ColorTheme
    {
        public enum Type { Blue }
    }

    public class IconVector3;
    public class IconBust;
    public class IconDrag;
    public class OverlayArrowRight;

    /// <summary>A GameObject: Args.Self, the player (tagged "Player") or a fixed one.</summary>
    [Serializable]
    public class PropertyGetGameObject
    {
        internal enum Source { Self, Player, Instance }

        [SerializeField] private Source _source;
        [SerializeField] private GameObject _instance;

        internal PropertyGetGameObject(Source p_source, GameObject p_instance = null)
        {
            _source = p_source;
            _instance = p_instance;
        }

        /// <summary>
        /// The player is whatever object carries the Player tag here, unlike Game Creator, which
        /// gives the character it has registered as the player.
        /// </summary>
        public GameObject Get(Args p_args) => _source switch { Source.Self => p_args.Self, Source.Player => GameObject.FindWithTag("Player"), _ => _instance };
        public override string ToString() => _source != Source.Instance ? $"{_source}" : _instance ? _instance.name : "(none)";
    }

    public static class GetGameObjectSelf
    {
        public static PropertyGetGameObject Create() => new(PropertyGetGameObject.Source.Self);
    }

    public static class GetGameObjectPlayer
    {
        public static PropertyGetGameObject Create() => new(PropertyGetGameObject.Source.Player);
    }

    /// <summary>A value: a constant for PropertyGet*, a variable that Set writes for PropertySet*.</summary>
    [Serializable]
    public class PropertyValue<T>(T p_value = default)
    {
        [SerializeField] private T _value = p_value;

        /// <summary>
        /// Gives only the stored constant and ignores the args; Game Creator's properties get their
        /// value through a chosen property type, such as a variable.
        /// </summary>
        public T Get(Args p_args) => _value;
        public void Set(T p_value, Args p_args) => _value = p_value;
        public override string ToString() => $"{_value}";
    }

    [Serializable]
    public class PropertyGetDecimal(double p_value = 0) : PropertyValue<double>(p_value);

    [Serializable]
    public class PropertyGetInteger(int p_value = 0) : PropertyValue<int>(p_value);

    [Serializable]
    public class PropertyGetBool(bool p_value = false) : PropertyValue<bool>(p_value);

    [Serializable]
    public class PropertySetVector3 : PropertyValue<Vector3>;

    [Serializable]
    public class PropertySetGameObject : PropertyValue<GameObject>
    {
        public void Set(Component p_value, Args p_args) => Set(p_value ? p_value.gameObject : null, p_args);
    }

    public abstract class PropertyTypeGet<T>
    {
        public virtual string String => GetType().Name;
        public abstract T Get(Args p_args);
        public override string ToString() => String;
    }

    public abstract class PropertyTypeGetPosition : PropertyTypeGet<Vector3>;
    public abstract class PropertyTypeGetRotation : PropertyTypeGet<Quaternion>;
    public abstract class PropertyTypeGetDirection : PropertyTypeGet<Vector3>;

    /// <summary>A direction given by its property type; zero when it has none.</summary>
    [Serializable]
    public class PropertyGetDirection(PropertyTypeGetDirection p_property = null)
    {
        [SerializeReference] private PropertyTypeGetDirection _property = p_property;

        public Vector3 Get(Args p_args) => _property?.Get(p_args) ?? Vector3.zero;
        public override string ToString() => _property?.String ?? "None";
    }
}
