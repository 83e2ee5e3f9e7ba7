// Stand-in for the Unity engine's time, input, camera and particles: only what the game and the host call.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode
{
    R,
}

public static class Time
{
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

// The host sets the axes, the mouse, whether its left button is held, and the keys pressed this frame.
public static class Input
{
    public static readonly Dictionary<string, float> Axes = new();
    public static readonly HashSet<KeyCode> KeysDown = new();
    public static Vector3 mousePosition;
    public static bool MouseHeld;
    private static bool _mouseWasHeld;

    public static float GetAxis(string axis) => Axes.GetValueOrDefault(axis);
    public static bool GetMouseButtonDown(int button) => button == 0 && MouseHeld && _mouseWasHeld is false;
    public static bool GetMouseButtonUp(int button) => button == 0 && MouseHeld is false && _mouseWasHeld;
    public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);

    internal static void EndFrame()
    {
        _mouseWasHeld = MouseHeld;
        KeysDown.Clear();
    }
}

// Orthographic, on a 1920×1080 screen.
public class Camera : Component
{
    public float orthographicSize = 5;
    private float Zoom => 540 / orthographicSize;

    public Vector3 WorldToScreenPoint(Vector3 p) => new((p.x - transform.position.x) * Zoom + 960, (p.y - transform.position.y) * Zoom + 540, p.z - transform.position.z);
    public Vector3 ScreenToWorldPoint(Vector3 p) => new((p.x - 960) / Zoom + transform.position.x, (p.y - 540) / Zoom + transform.position.y, p.z + transform.position.z);
}

public class WaitForSeconds(float seconds)
{
    internal readonly float _seconds = seconds;
}

// Particles are not drawn here, so there is nothing to stop.
public class ParticleSystem : Component
{
    public void Stop()
    {
    }
}
