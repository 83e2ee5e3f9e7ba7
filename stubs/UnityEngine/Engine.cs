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

// The host sets the axes, the mouse, its left button and the keys pressed.
public static class Input
{
    public static readonly Dictionary<string, float> Axes = new();
    public static Vector3 mousePosition;
    private static bool _mouse, _mouseDown, _mouseUp;
    private static readonly HashSet<KeyCode> _keysDown = new();

    public static float GetAxis(string axis) => Axes.GetValueOrDefault(axis);
    public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
    public static bool GetMouseButtonUp(int button) => button == 0 && _mouseUp;
    public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
    public static void PressKey(KeyCode key) => _keysDown.Add(key);

    public static void SetMouseButton(bool held)
    {
        _mouseDown |= held && _mouse is false;
        _mouseUp |= held is false && _mouse;
        _mouse = held;
    }

    internal static void EndFrame()
    {
        _mouseDown = _mouseUp = false;
        _keysDown.Clear();
    }
}

// Orthographic, on a 1920×1080 screen.
public class Camera : Component
{
    public float orthographicSize = 5;
    private static readonly Vector3 _screenCenter = new(960, 540);
    private Vector3 PixelsPerUnit => new(540 / orthographicSize, 540 / orthographicSize, 1);

    public Vector3 WorldToScreenPoint(Vector3 world) => Vector3.Scale(world - transform.position, PixelsPerUnit) + _screenCenter;
    public Vector3 ScreenToWorldPoint(Vector3 screen) => Vector3.Scale(screen - _screenCenter, new(1 / PixelsPerUnit.x, 1 / PixelsPerUnit.y, 1)) + transform.position;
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
