// Stand-in for UnityEngine (Unity's engine API): physics queries, colliders, terrain, animator, canvas group, attributes.
using System;
using System.Linq;

namespace UnityEngine;

public static class Physics
{
    /// <summary>Enabled colliders of live scene objects on the mask's layers whose world bounding box meets the sphere.</summary>
    public static Collider[] OverlapSphere(Vector3 p_position, float p_radius, int p_layerMask = -1) =>
        Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (p_layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(p_position, p_radius)).ToArray();

    /// <summary>
    /// Empty here, since OverlapSphere reads the transforms directly; Unity's SyncTransforms pushes
    /// pending transform changes into the physics scene.
    /// </summary>
    public static void SyncTransforms()
    {
    }
}

public class Collider : Component
{
    public bool enabled = true;
    public Vector3 center;

    internal virtual Vector3 Extents => Vector3.zero;

    internal bool Overlaps(Vector3 p_point, float p_radius)
    {
        var (q, e) = (transform.rotation, Vector3.Scale(Extents, transform.lossyScale));
        var d = Abs(p_point - transform.TransformPoint(center)) - Abs(q * new Vector3(e.x, 0, 0)) - Abs(q * new Vector3(0, e.y, 0)) - Abs(q * new Vector3(0, 0, e.z));
        return new Vector3(Mathf.Max(d.x, 0), Mathf.Max(d.y, 0), Mathf.Max(d.z, 0)).sqrMagnitude <= p_radius * p_radius;
    }

    private static Vector3 Abs(Vector3 p_v) => new(Mathf.Abs(p_v.x), Mathf.Abs(p_v.y), Mathf.Abs(p_v.z));
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;

    internal override Vector3 Extents => size / 2;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;

    /// <summary>
    /// A sphere is tested as the box around it: a sphere of radius 0.5 at the origin counts as
    /// touching a zero-radius query at (0.5, 0.5, 0), which is 0.71 away and which Unity's exact
    /// sphere test rejects.
    /// </summary>
    internal override Vector3 Extents => Vector3.one * radius;
}

/// <summary>Upright, along Y.</summary>
public class CapsuleCollider : Collider
{
    public float radius = 0.5f, height = 2;

    internal override Vector3 Extents => new(radius, Mathf.Max(height / 2, radius), radius);
}

public struct RaycastHit
{
    public Vector3 point;
    public float distance;
    public Collider collider;

    public Transform transform => collider ? collider.transform : null;
}

/// <summary>A flat terrain at its transform's height; sampled heights are relative to that position, as in Unity.</summary>
public class Terrain : Component
{
    public static Terrain activeTerrain { get; internal set; }

    public float SampleHeight(Vector3 p_worldPosition) => 0f;

    private void OnEnable() => activeTerrain = this;

    private void OnDisable()
    {
        if (activeTerrain == this)
            activeTerrain = null;
    }
}

public class Animator : Behaviour
{
    /// <summary>The state last given to Play.</summary>
    public string CurrentState { get; private set; }

    public void Play(string p_stateName) => CurrentState = p_stateName;
}

public class CanvasGroup : Component
{
    public float alpha = 1;
}

public sealed class SerializeField : Attribute;
public sealed class SerializeReference : Attribute;
public sealed class HideInInspector : Attribute;
public sealed class ExecuteAlways : Attribute;
public sealed class HeaderAttribute(string p_header) : Attribute;
public sealed class TooltipAttribute(string p_tooltip) : Attribute;
public sealed class SpaceAttribute(float p_height = 8) : Attribute;
public sealed class RangeAttribute(float p_min, float p_max) : Attribute;
public sealed class MinAttribute(float p_min) : Attribute;

public sealed class CreateAssetMenuAttribute : Attribute
{
    public string menuName { get; set; }
    public string fileName { get; set; }
    public int order { get; set; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent(Type p_type) : Attribute;
