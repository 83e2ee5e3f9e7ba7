// Stand-in for the Unity engine's vectors and maths (2D only): only what the game and the host call.
using System;

namespace UnityEngine;

public struct Vector3(float x, float y, float z = 0)
{
    public float x = x, y = y, z = z;

    public static Vector3 up => new(0, 1);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public float magnitude => ((Vector3)this).magnitude;
    public Vector2 normalized => ((Vector3)this).normalized;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => a + b * -1;
    public static Vector2 operator *(Vector2 a, float k) => new(a.x * k, a.y * k);

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDelta) => (target - current).magnitude <= maxDelta ? target : current + (target - current).normalized * maxDelta;
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
}

// Only the rotation about z, in degrees; default is no rotation.
public struct Quaternion(float angle)
{
    public float angle = angle;
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;

    public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(max, value));
    public static float MoveTowards(float current, float target, float maxDelta) => MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;
    public static float MoveTowardsAngle(float current, float target, float maxDelta) => MoveTowards(current, current + ((target - current) % 360 + 540) % 360 - 180, maxDelta);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
}

public static class Random
{
    /// <summary>
    /// The seed is fixed at 1, so every run draws the same sequence. Unity seeds differently on
    /// each run.
    /// </summary>
    private static readonly System.Random _random = new(1);

    /// <summary>
    /// Max is exclusive here, whereas Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    public static int Range(int min, int max) => _random.Next(min, max);
}
