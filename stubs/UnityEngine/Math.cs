// Stand-in for UnityEngine (Unity's engine API): vectors, quaternions, Mathf, Color, LayerMask, AnimationCurve, Random.
using System;
using static System.MathF;

namespace UnityEngine;

[Serializable]
public struct Vector3
{
    public float x, y, z;

    public Vector3(float p_x, float p_y, float p_z) => (x, y, z) = (p_x, p_y, p_z);

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 forward => new(0, 0, 1);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static float Dot(Vector3 p_a, Vector3 p_b) => p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z;
    public static Vector3 Cross(Vector3 p_a, Vector3 p_b) => new(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x);
    public static float Distance(Vector3 p_a, Vector3 p_b) => (p_a - p_b).magnitude;
    public static Vector3 Scale(Vector3 p_a, Vector3 p_b) => new(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z);

    public static float Angle(Vector3 p_from, Vector3 p_to)
    {
        float d = Sqrt(p_from.sqrMagnitude * p_to.sqrMagnitude);
        return d < 1e-15f ? 0 : Acos(Math.Clamp(Dot(p_from, p_to) / d, -1, 1)) * Mathf.Rad2Deg;
    }

    public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
    public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);
    public static Vector3 operator -(Vector3 p_a) => new(-p_a.x, -p_a.y, -p_a.z);
    public static Vector3 operator *(Vector3 p_a, float p_d) => new(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d);
    public static Vector3 operator *(float p_d, Vector3 p_a) => p_a * p_d;
    public static Vector3 operator /(Vector3 p_a, float p_d) => p_a * (1 / p_d);
    public static bool operator ==(Vector3 p_a, Vector3 p_b) => (p_a - p_b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 p_a, Vector3 p_b) => !(p_a == p_b);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

[Serializable]
public struct Vector2
{
    public float x, y;

    public Vector2(float p_x, float p_y) => (x, y) = (p_x, p_y);

    public float magnitude => Sqrt(x * x + y * y);

    public static float Distance(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x - p_b.x, p_a.y - p_b.y).magnitude;
    public static implicit operator Vector2(Vector3 p_v) => new(p_v.x, p_v.y);
    public static implicit operator Vector3(Vector2 p_v) => new(p_v.x, p_v.y, 0);
}

[Serializable]
public struct Vector2Int
{
    public int x, y;

    public Vector2Int(int p_x, int p_y) => (x, y) = (p_x, p_y);
}

/// <summary>Left-handed; Euler angles in degrees, applied Z, then X, then Y (q = qY * qX * qZ).</summary>
[Serializable]
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float p_x, float p_y, float p_z, float p_w) => (x, y, z, w) = (p_x, p_y, p_z, p_w);

    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
    {
        var a = p_axis.normalized * Sin(p_angle * Mathf.Deg2Rad / 2);
        return new(a.x, a.y, a.z, Cos(p_angle * Mathf.Deg2Rad / 2));
    }

    public static Quaternion Euler(float p_x, float p_y, float p_z) =>
        AngleAxis(p_y, Vector3.up) * AngleAxis(p_x, Vector3.right) * AngleAxis(p_z, Vector3.forward);
    public static Quaternion Euler(Vector3 p_euler) => Euler(p_euler.x, p_euler.y, p_euler.z);
    public static Quaternion Inverse(Quaternion p_q) => new(-p_q.x, -p_q.y, -p_q.z, p_q.w);
    public static Quaternion LookRotation(Vector3 p_forward) => LookRotation(p_forward, Vector3.up);

    /// <summary>Yaw and pitch from the forward, then rolled about it until its up is the given one's part across it.</summary>
    public static Quaternion LookRotation(Vector3 p_forward, Vector3 p_up)
    {
        // A zero forward gives identity here with no message; Unity also returns identity but logs
        // that the viewing vector is zero.
        var f = p_forward.normalized;
        var q = Euler(-Asin(Math.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg, Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        var (u, up) = (q * Vector3.up, Vector3.Cross(f, Vector3.Cross(p_up, f)).normalized);
        return AngleAxis(Atan2(Vector3.Dot(Vector3.Cross(u, up), f), Vector3.Dot(u, up)) * Mathf.Rad2Deg, f) * q;
    }

    /// <summary>Each in [0, 360).</summary>
    public Vector3 eulerAngles
    {
        get
        {
            float m12 = 2 * (y * z - w * x), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), ey, ez = 0;
            if (Abs(m12) < 0.99999f)
            {
                ey = Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                ez = Atan2(m10, m11);
            }
            else
                ey = Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
            return new(Wrap(Atan2(-m12, Sqrt(m10 * m10 + m11 * m11))), Wrap(ey), Wrap(ez));
        }
    }

    private static float Wrap(float p_radians)
    {
        float d = p_radians * Mathf.Rad2Deg % 360;
        d = d < 0 ? d + 360 : d + 0f;
        return d >= 360 ? 0 : d;
    }

    public static Quaternion operator *(Quaternion p_a, Quaternion p_b) => new(
        p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
        p_a.w * p_b.y + p_a.y * p_b.w + p_a.z * p_b.x - p_a.x * p_b.z,
        p_a.w * p_b.z + p_a.z * p_b.w + p_a.x * p_b.y - p_a.y * p_b.x,
        p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);

    public static Vector3 operator *(Quaternion p_q, Vector3 p_v)
    {
        var u = new Vector3(p_q.x, p_q.y, p_q.z);
        var t = Vector3.Cross(u, p_v) * 2;
        return p_v + t * p_q.w + Vector3.Cross(u, t);
    }

    /// <summary>
    /// Compares the absolute value of the dot product, so q and -q, which are the same rotation,
    /// are equal here; Unity compares the signed dot and finds them unequal.
    /// </summary>
    public static bool operator ==(Quaternion p_a, Quaternion p_b) => Abs(p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z + p_a.w * p_b.w) > 0.999999f;
    public static bool operator !=(Quaternion p_a, Quaternion p_b) => !(p_a == p_b);
}

public static class Mathf
{
    public const float PI = MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;

    public static float Abs(float p_f) => MathF.Abs(p_f);
    public static float Min(float p_a, float p_b) => MathF.Min(p_a, p_b);
    public static int Min(int p_a, int p_b) => Math.Min(p_a, p_b);
    public static float Max(float p_a, float p_b) => MathF.Max(p_a, p_b);
    public static int Max(int p_a, int p_b) => Math.Max(p_a, p_b);
    public static float Clamp(float p_v, float p_min, float p_max) => Math.Clamp(p_v, p_min, p_max);
    public static int Clamp(int p_v, int p_min, int p_max) => Math.Clamp(p_v, p_min, p_max);
    public static float Clamp01(float p_v) => Math.Clamp(p_v, 0, 1);
    public static float Lerp(float p_a, float p_b, float p_t) => p_a + (p_b - p_a) * Clamp01(p_t);
    public static float Sqrt(float p_f) => MathF.Sqrt(p_f);
    public static float Atan2(float p_y, float p_x) => MathF.Atan2(p_y, p_x);
}

[Serializable]
public struct Color(float p_r, float p_g, float p_b, float p_a = 1)
{
    public float r = p_r, g = p_g, b = p_b, a = p_a;

    public static Color yellow => new(1, 0.92f, 0.016f);
}

[Serializable]
public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask p_mask) => p_mask.value;
    public static implicit operator LayerMask(int p_value) => new() { value = p_value };
}

[Serializable]
public struct Keyframe(float p_time, float p_value)
{
    public float time = p_time, value = p_value;
}

/// <summary>Linear between its keys, clamped outside them.</summary>
[Serializable]
public class AnimationCurve
{
    public Keyframe[] keys;

    public AnimationCurve(params Keyframe[] p_keys)
    {
        keys = p_keys;
        Array.Sort(keys, (p_a, p_b) => p_a.time.CompareTo(p_b.time));
    }

    public static AnimationCurve Linear(float p_timeStart, float p_valueStart, float p_timeEnd, float p_valueEnd) =>
        new(new Keyframe(p_timeStart, p_valueStart), new Keyframe(p_timeEnd, p_valueEnd));

    public float Evaluate(float p_time)
    {
        int i = Array.FindIndex(keys, k => k.time >= p_time);
        if (i <= 0)
            return keys.Length == 0 ? 0 : keys[i < 0 ? ^1 : 0].value;
        var (a, b) = (keys[i - 1], keys[i]);
        return a.value + (b.value - a.value) * (p_time - a.time) / (b.time - a.time);
    }
}

public static class Random
{
    private static System.Random s_random = new();

    public static void InitState(int p_seed) => s_random = new(p_seed);
    public static float value => (float)s_random.NextDouble();
    public static float Range(float p_min, float p_max) => p_min + value * (p_max - p_min);
    public static int Range(int p_min, int p_max) => p_max <= p_min ? p_min : s_random.Next(p_min, p_max);

    public static Vector2 insideUnitCircle
    {
        get
        {
            float angle = value * 2 * PI, radius = Sqrt(value);
            return new(radius * Cos(angle), radius * Sin(angle));
        }
    }
}
