// Stand-in for the scene's plug-ins: Flocking's FlockController, Enviro's sky manager, Odin Inspector, Behavior Designer.
using System;
using UnityEngine;

/// <summary>A flock whose birds are its children.</summary>
public class FlockController : MonoBehaviour
{
    public int _childAmount;

    /// <summary>The flock creates its _childAmount birds when it starts.</summary>
    private void Start() => UpdateChildAmount();

    /// <summary>Creates or destroys child birds until there are _childAmount of them.</summary>
    public void UpdateChildAmount()
    {
        for (int i = transform.childCount; i < _childAmount; i++)
            new GameObject("Bird").transform.SetParent(transform, false);
        while (transform.childCount > Mathf.Max(_childAmount, 0))
            Destroy(transform.GetChild(transform.childCount - 1).gameObject);
    }
}

public class EnviroSkyMgr : MonoBehaviour
{
    public static EnviroSkyMgr instance;

    public EnviroTime Time = new();

    private void Awake() => instance = this;
}

[Serializable]
public class EnviroTime
{
    /// <summary>The sky's time of day; set by whoever drives the sky.</summary>
    public float solarTime;
}

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequiredComponentAttribute(Type p_type) : Attribute;
}
