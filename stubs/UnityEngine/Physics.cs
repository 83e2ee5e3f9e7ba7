// Stand-in for the Unity engine's 2D physics, circles only: only what the game and the host call.
using System;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public bool simulated = true;
    /// <summary>
    /// Velocity is never changed by gravity here, unlike a Unity body with its default gravity
    /// scale of 1.
    /// </summary>
    public Vector2 linearVelocity;

    public Vector2 position => transform.position;
    public float rotation => transform.rotation.angle;

    /// <summary>
    /// Moves the transform at once, whereas Unity's MovePosition takes effect at the next physics
    /// step.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
    public void MoveRotation(float angle) => transform.rotation = new(angle);
}

public class Collider2D : Component
{
    public float radius = 0.5f;
    public bool enabled = true;
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public float distance;
    public Vector2 point;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public static class Physics2D
{
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        direction = direction.normalized;
        RaycastHit2D nearest = new() { distance = distance };
        foreach (Collider2D circle in Host.Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
        {
            Vector2 fromCenter = origin - (Vector2)circle.transform.position;
            float along = Vector3.Dot(fromCenter, direction), outside = Vector3.Dot(fromCenter, fromCenter) - circle.radius * circle.radius;
            float hit = outside <= 0 ? 0 : along > 0 || along * along < outside ? float.PositiveInfinity : -along - MathF.Sqrt(along * along - outside);
            if (hit <= nearest.distance)
            {
                nearest = new() { collider = circle, distance = hit, point = origin + direction * hit };
            }
        }
        return nearest;
    }
}
