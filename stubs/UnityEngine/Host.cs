// Stand-in for UnityEngine (Unity's engine API): the player loop and the host's driving members, Time, Debug, Application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

/// <summary>What Unity's player and editor do: step frames, set serialized fields, keep prefabs.</summary>
public static class Host
{
    private static readonly List<(double Due, TaskCompletionSource Source)> s_timers = new();

    // host
    public static void Step(float p_deltaTime)
    {
        var context = SynchronizationContext.Current;
        // Awaits begun inside the messages capture no context and resume inline, whereas Unity's
        // main-thread context resumes them on a later frame.
        SynchronizationContext.SetSynchronizationContext(null);
        try
        {
            // One FixedUpdate per Step, with fixedDeltaTime equal to the frame's delta; Unity runs
            // as many fixed steps as the elapsed time needs, at its own timestep.
            Time.deltaTime = Time.fixedDeltaTime = p_deltaTime;
            Time.s_time += p_deltaTime;
            Time.frameCount++;
            foreach (var message in new[] { "Start", "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (var b in GameObject.s_all.ToArray().SelectMany(g => g._components).OfType<MonoBehaviour>().ToArray())
                {
                    // Start once for those not started yet; the updates only for started ones.
                    if (b._on && b._started == (message != "Start"))
                    {
                        b._started = true;
                        b.Send(message);
                    }
                }
            }
            foreach (var timer in s_timers.Where(t => t.Due <= Time.s_time + 1e-4).OrderBy(t => t.Due).ToArray())
            {
                s_timers.Remove(timer);
                timer.Source.SetResult();
            }
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(context);
        }
    }

    // host
    public static void Reset()
    {
        foreach (var g in GameObject.s_all.ToArray())
        {
            if (g.transform._parent == null)
                Object.Destroy(g);
        }
        GameObject.s_all.Clear();
        s_timers.Clear();
        Time.s_time = 0;
        Time.frameCount = 0;
        Terrain.activeTerrain = null;
        EnviroSkyMgr.instance = null;
    }

    // host
    public static void SetField(object p_target, string p_name, object p_value)
    {
        for (var type = p_target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(p_name, Object.Members);
            if (field != null)
            {
                field.SetValue(p_target, p_value);
                return;
            }
        }
        throw new MissingFieldException(p_target.GetType().Name, p_name);
    }

    /// <summary>Kept out of the scene with all under it: no messages, not found by Find* or Physics.</summary>
    // host
    public static GameObject CreatePrefab(string p_name) => new(p_name) { _prefab = true };

    /// <summary>Completes, running its continuations inline, in the Step in which Time.time reaches now + seconds.</summary>
    // host
    public static Task WaitSeconds(float p_seconds)
    {
        var source = new TaskCompletionSource();
        s_timers.Add((Time.s_time + p_seconds, source));
        return source.Task;
    }
}

public static class Time
{
    internal static double s_time;

    public static float time => (float)s_time;
    public static float deltaTime { get; internal set; }
    public static float fixedDeltaTime { get; internal set; } = 0.02f;
    public static int frameCount { get; internal set; }
}

public enum LogType { Error, Assert, Warning, Log, Exception }

public static class Debug
{
    public static void Log(object p_message) => Application.Log(p_message, LogType.Log);
    public static void LogWarning(object p_message) => Application.Log(p_message, LogType.Warning);
    public static void LogError(object p_message) => Application.Log(p_message, LogType.Error);
}

public static class Application
{
    public delegate void LogCallback(string p_condition, string p_stackTrace, LogType p_type);

    public static event LogCallback logMessageReceived;
    /// <summary>
    /// Always true here; Unity gives false in the editor outside play mode.
    /// </summary>
    public static bool isPlaying => true;

    internal static void Log(object p_message, LogType p_type)
    {
        var text = p_message?.ToString() ?? "Null";
        Console.WriteLine(p_type == LogType.Log ? text : $"{p_type}: {text}");
        logMessageReceived?.Invoke(text, Environment.StackTrace, p_type);
    }
}

public static class Gizmos
{
    public static Color color { get; set; }

    /// <summary>
    /// Draws nothing here; Unity draws the line in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 p_from, Vector3 p_to)
    {
    }
}
