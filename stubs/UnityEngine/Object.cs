// Stand-in for UnityEngine (Unity's engine API): objects, GameObjects, components, the transform hierarchy, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

/// <summary>A destroyed object equals null and is false (Unity's null).</summary>
public class Object
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private string _name = "";
    internal bool _destroyed;

    /// <summary>
    /// The members of a destroyed object still work here, where Unity throws
    /// MissingReferenceException on access such as name.
    /// </summary>
    public virtual string name { get => _name; set => _name = value; }
    /// <summary>
    /// Gives only the short type name, as "Cube (GameObject)", where Unity writes the full one,
    /// "Cube (UnityEngine.GameObject)".
    /// </summary>
    public override string ToString() => $"{name} ({GetType().Name})";

    public static implicit operator bool(Object p_object) => p_object is { _destroyed: false };
    public static bool operator ==(Object p_a, Object p_b) => p_a ? ReferenceEquals(p_a, p_b) : !p_b;
    public static bool operator !=(Object p_a, Object p_b) => !(p_a == p_b);

    /// <summary>At once: OnDisable, then OnDestroy, over the whole hierarchy, which leaves its parent.</summary>
    public static void Destroy(Object p_object)
    {
        // Unity defers Destroy until after the current update loop, so the object stays usable for
        // the rest of that frame; here it is gone as soon as the call returns.
        if (p_object is GameObject g)
            g.Kill();
        else if (p_object is Component c)
        {
            // A Transform is skipped silently here; Unity refuses too but logs an error.
            if (c is not Transform && !c._destroyed)
                c._gameObject.Remove(c);
        }
        else if (p_object is not null)
            p_object._destroyed = true;
    }

    public static T Instantiate<T>(T p_original) where T : Object => Clone(p_original, null, null);
    public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object => Clone(p_original, p_parent, null);
    public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent) where T : Object =>
        Clone(p_original, p_parent, (p_position, p_rotation));

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.s_all.Where(g => g.Live).SelectMany(g => g._components).OfType<T>().ToArray();

    private static T Clone<T>(T p_original, Transform p_parent, (Vector3, Quaternion)? p_pose) where T : Object
    {
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        if (p_original is not (GameObject or Component))
        {
            var copy = (T)CloneValue(p_original, map, true);
            copy.name = p_original.name + "(Clone)";
            return copy;
        }
        var source = p_original as GameObject ?? (p_original as Component).gameObject;
        var root = CloneTree(source, map);
        foreach (var pair in map.ToArray())
        {
            if (pair.Key is Component c and not Transform)
                CopyFields(c, pair.Value, map);
        }
        root.name = source.name + "(Clone)";
        var t = root.transform;
        if (p_parent == null)
            t.SetLocalPositionAndRotation(source.transform.position, source.transform.rotation);
        t.Attach(p_parent);
        if (p_pose is var (position, rotation))
            t.SetPositionAndRotation(position, rotation);
        root.Refresh();
        return (T)map[p_original];
    }

    private static GameObject CloneTree(GameObject p_source, Dictionary<object, object> p_map)
    {
        var (g, s) = (new GameObject(p_source.name) { tag = p_source.tag, layer = p_source.layer, _activeSelf = p_source._activeSelf }, p_source.transform);
        g.transform.SetLocalPositionAndRotation(s.localPosition, s.localRotation);
        g.transform.localScale = s.localScale;
        p_map[p_source] = g;
        p_map[s] = g.transform;
        foreach (var c in p_source._components.Skip(1))
            p_map[c] = g.Add(c.GetType());
        foreach (var child in s._children)
            CloneTree(child.gameObject, p_map).transform.Attach(g.transform);
        return g;
    }

    // Fields below the engine's types. A plain object not deep-copied is shared unless the copy's constructor
    // set one (Unity would not serialize it); delegates are not copied.
    private static void CopyFields(object p_source, object p_copy, Dictionary<object, object> p_map)
    {
        for (var type = p_source.GetType(); type != typeof(Object) && type != typeof(Component) && type != typeof(Behaviour) && type != null; type = type.BaseType)
        {
            foreach (var f in type.GetFields(Members))
            {
                var (value, copy) = (f.GetValue(p_source), CloneValue(f.GetValue(p_source), p_map, false));
                if (value is not Delegate && !(value == copy && value is not (null or Object or string or ValueType) && f.GetValue(p_copy) != null))
                    f.SetValue(p_copy, copy);
            }
        }
        if (p_source is Behaviour b)
            ((Behaviour)p_copy)._enabled = b._enabled;
    }

    // Refs into the cloned hierarchy go to the clones; own [Serializable] classes, arrays and lists are deep-copied.
    private static object CloneValue(object p_value, Dictionary<object, object> p_map, bool p_asset)
    {
        if (p_value is null or string or ValueType)
            return p_value;
        if (p_map.TryGetValue(p_value, out var copy))
            return copy;
        var type = p_value.GetType();
        if (p_value is Array array)
        {
            var a = (Array)(p_map[array] = array.Clone());
            for (int i = 0; i < a.Length; i++)
                a.SetValue(CloneValue(array.GetValue(i), p_map, false), i);
            return a;
        }
        if (p_value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var l = (IList)(p_map[list] = Activator.CreateInstance(type));
            foreach (var item in list)
                l.Add(CloneValue(item, p_map, false));
            return l;
        }
        if (!p_asset && (p_value is Object or Delegate || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly))
            return p_value;
        p_map[p_value] = copy = type.GetConstructor(Members & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
            ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        CopyFields(p_value, copy, p_map);
        return copy;
    }
}

public sealed class GameObject : Object
{
    internal static readonly List<GameObject> s_all = new();
    internal readonly List<Component> _components = new();
    internal bool _activeSelf = true, _prefab, _dying;

    /// <summary>
    /// Any string is accepted here; Unity throws when a tag that is not defined in the project is
    /// assigned.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string p_name)
    {
        name = p_name;
        _components.Add(new Transform { _gameObject = this });
        s_all.Add(this);
    }

    public Transform transform => (Transform)_components[0];
    public bool activeSelf => _activeSelf;
    public bool activeInHierarchy => _activeSelf && (transform._parent?.gameObject.activeInHierarchy ?? true);
    internal bool InScene => !_destroyed && (transform._parent?.gameObject.InScene ?? !_prefab);
    internal bool Live => activeInHierarchy && InScene;

    public void SetActive(bool p_value)
    {
        _activeSelf = p_value;
        Refresh();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type p_type)
    {
        var c = Add(p_type);
        c.Refresh();
        return c;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type p_type) => _components.FirstOrDefault(p_type.IsInstanceOfType);
    public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
    public bool TryGetComponent<T>(out T p_component) => (p_component = GetComponent<T>()) != null;
    public T GetComponentInChildren<T>(bool p_includeInactive = false) => GetComponentsInChildren<T>(p_includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) => Descend(p_includeInactive).SelectMany(g => g._components).OfType<T>().ToArray();
    public bool CompareTag(string p_tag) => tag == p_tag;
    /// <summary>
    /// A tag that is not defined just finds nothing here, where Unity throws.
    /// </summary>
    public static GameObject FindWithTag(string p_tag) => s_all.FirstOrDefault(g => g.tag == p_tag && g.Live);

    private IEnumerable<GameObject> Descend(bool p_includeInactive) => p_includeInactive || activeInHierarchy
        ? transform._children.SelectMany(t => t.gameObject.Descend(p_includeInactive)).Prepend(this) : [];

    internal Component Add(Type p_type)
    {
        var c = (Component)Activator.CreateInstance(p_type, true);
        c._gameObject = this;
        _components.Add(c);
        return c;
    }

    // Awake, OnEnable or OnDisable as the hierarchy's activation now asks, parent first.
    internal void Refresh()
    {
        foreach (var c in _components.ToArray())
            c.Refresh();
        foreach (var child in transform._children.ToArray())
            child.gameObject.Refresh();
    }

    internal void Remove(Component p_component)
    {
        p_component.Disable();
        if (p_component._awoken)
            p_component.Send("OnDestroy");
        _components.Remove(p_component);
        p_component._destroyed = true;
    }

    internal void Kill()
    {
        if (_dying)
            return;
        var all = Descend(true).ToArray();
        foreach (var g in all)
            g._dying = true;
        var components = all.SelectMany(g => g._components).ToArray();
        foreach (var c in components)
            c.Disable();
        foreach (var c in components.Where(c => c._awoken))
            c.Send("OnDestroy");
        transform.Attach(null);
        foreach (var g in all)
        {
            g._destroyed = true;
            g._components.ForEach(c => c._destroyed = true);
            s_all.Remove(g);
        }
    }
}

public class Component : Object
{
    private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new();
    internal GameObject _gameObject;
    internal bool _awoken, _on, _started;

    public GameObject gameObject => _gameObject;
    public Transform transform => _gameObject.transform;
    public override string name { get => _gameObject.name; set => _gameObject.name = value; }
    public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
    internal virtual bool IsEnabled => true;

    public bool CompareTag(string p_tag) => _gameObject.CompareTag(p_tag);
    public T GetComponent<T>() => _gameObject.GetComponent<T>();
    public Component GetComponent(Type p_type) => _gameObject.GetComponent(p_type);
    public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool p_includeInactive = false) => _gameObject.GetComponentInChildren<T>(p_includeInactive);
    public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) => _gameObject.GetComponentsInChildren<T>(p_includeInactive);
    public bool TryGetComponent<T>(out T p_component) => _gameObject.TryGetComponent(out p_component);

    internal void Refresh()
    {
        if (_destroyed || _gameObject._dying)
            return;
        if (!_awoken && _gameObject.Live)
        {
            _awoken = true;
            Send("Awake");
        }
        if (!(_awoken && _gameObject.Live && IsEnabled))
            Disable();
        else if (!_on)
        {
            _on = true;
            Send("OnEnable");
        }
    }

    internal void Disable()
    {
        if (_on)
        {
            _on = false;
            Send("OnDisable");
        }
    }

    internal void Send(string p_message)
    {
        var key = (GetType(), p_message);
        if (!s_messages.TryGetValue(key, out var method))
        {
            for (var type = key.Item1; method == null && type != typeof(Component); type = type.BaseType)
                method = type.GetMethod(p_message, Members, Type.EmptyTypes);
            s_messages[key] = method;
        }
        // An exception from a message leaves this call and stops the Step or Refresh that sent it,
        // where Unity logs it and goes on. A Start declared as IEnumerator is invoked, but its
        // enumerator is dropped, so none of its body runs; Unity runs it as a coroutine.
        method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

public class Behaviour : Component
{
    internal bool _enabled = true;

    public bool enabled
    {
        get => _enabled;
        set
        {
            _enabled = value;
            Refresh();
        }
    }

    internal override bool IsEnabled => _enabled;
}

public class MonoBehaviour : Behaviour
{
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    /// <summary>
    /// Only constructs the object; Unity also sends it Awake and OnEnable.
    /// </summary>
    public static ScriptableObject CreateInstance(Type p_type) => (ScriptableObject)Activator.CreateInstance(p_type, true);
}

/// <summary>World pose from the parents' position, rotation and scale.</summary>
public class Transform : Component
{
    internal Transform _parent;
    internal readonly List<Transform> _children = new();

    internal Transform()
    {
    }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    public Transform parent { get => _parent; set => SetParent(value); }
    public Transform root => _parent?.root ?? this;
    public int childCount => _children.Count;
    public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 position
    {
        get => _parent?.TransformPoint(localPosition) ?? localPosition;
        set => localPosition = _parent?.InverseTransformPoint(value) ?? value;
    }

    public Quaternion rotation
    {
        get => _parent == null ? localRotation : _parent.rotation * localRotation;
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }

    public Transform GetChild(int p_index) => _children[p_index];

    public Transform Find(string p_name) =>
        p_name.Split('/').Aggregate(this, (t, n) => t?._children.FirstOrDefault(c => c.name == n));

    public Vector3 TransformPoint(Vector3 p_point)
    {
        var p = localPosition + localRotation * Vector3.Scale(localScale, p_point);
        return _parent?.TransformPoint(p) ?? p;
    }

    public Vector3 InverseTransformPoint(Vector3 p_point) =>
        Divide(Quaternion.Inverse(localRotation) * ((_parent?.InverseTransformPoint(p_point) ?? p_point) - localPosition), localScale);

    public Vector3 InverseTransformDirection(Vector3 p_direction) => Quaternion.Inverse(rotation) * p_direction;

    public void SetLocalPositionAndRotation(Vector3 p_position, Quaternion p_rotation)
    {
        localPosition = p_position;
        localRotation = p_rotation;
    }

    public void SetPositionAndRotation(Vector3 p_position, Quaternion p_rotation)
    {
        position = p_position;
        rotation = p_rotation;
    }

    public void SetParent(Transform p_parent) => SetParent(p_parent, true);

    public void SetParent(Transform p_parent, bool p_worldPositionStays)
    {
        var (position, rotation, scale) = (this.position, this.rotation, lossyScale);
        Attach(p_parent);
        if (p_worldPositionStays)
        {
            SetPositionAndRotation(position, rotation);
            localScale = p_parent == null ? scale : Divide(scale, p_parent.lossyScale);
        }
        gameObject.Refresh();
    }

    internal void Attach(Transform p_parent)
    {
        _parent?._children.Remove(this);
        _parent = p_parent;
        p_parent?._children.Add(this);
    }

    private static Vector3 Divide(Vector3 p_a, Vector3 p_b) => new(p_a.x / p_b.x, p_a.y / p_b.y, p_a.z / p_b.z);
}
