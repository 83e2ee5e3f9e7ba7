// Stand-in for the Unity engine's objects, components and transforms (2D only): only what the game and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute;

public class HeaderAttribute(string header) : Attribute;

public class Object
{
    public string name;
    internal bool _destroyed;

    public static implicit operator bool(Object o) => o is not null && o._destroyed is false;

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Instantiate(original, position, rotation);

    /// <summary>
    /// Only GameObjects can be destroyed here: passing a component throws InvalidCastException,
    /// whereas Unity removes just that component.
    /// </summary>
    public static void Destroy(Object o) => Host._toDestroy.Add((GameObject)o);
}

public class GameObject : Object
{
    public int layer;
    internal readonly List<Component> _components = new();

    public GameObject(string name)
    {
        this.name = name;
        Add(typeof(Transform));
        Host.Objects.Add(this);
    }

    public Transform transform { get; private set; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Sends no OnEnable or OnDisable, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

    public bool TryGetComponent<T>(out T component) => (component = _components.OfType<T>().FirstOrDefault()) != null;

    internal Component Add(Type type)
    {
        var component = (Component)Activator.CreateInstance(type, true);
        component.gameObject = this;
        if (component is Transform t)
        {
            _components.Remove(transform);
            transform = t;
        }
        _components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class MonoBehaviour : Component
{
    // 0 until Awake, 1 until Start, then 2.
    internal int _stage;

    public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new(1, 1, 1);
    [SerializeField] private float _angle;
    internal readonly List<Transform> _children = new();

    public Transform parent { get; private set; }
    private float Angle => _angle + (parent?.Angle ?? 0);

    public void SetParent(Transform newParent)
    {
        parent?._children.Remove(this);
        parent = newParent;
        newParent?._children.Add(this);
    }

    public Vector3 position
    {
        get => parent is null ? localPosition : parent.position + Rotate(Vector3.Scale(localPosition, parent.localScale), parent.Angle);
        set => localPosition = parent is null ? value : Vector3.Scale(Rotate(value - parent.position, -parent.Angle), new(1 / parent.localScale.x, 1 / parent.localScale.y, 1));
    }

    public Quaternion rotation
    {
        get => new(Angle);
        set => _angle = value.angle - (parent?.Angle ?? 0);
    }

    public Vector3 right
    {
        get => Rotate(new(1, 0), Angle);
        set => rotation = new(Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg);
    }

    public Vector3 up
    {
        set => rotation = new(Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg);
    }

    private static Vector3 Rotate(Vector3 v, float degrees)
    {
        float cos = MathF.Cos(degrees / Mathf.Rad2Deg), sin = MathF.Sin(degrees / Mathf.Rad2Deg);
        return new(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

public class RectTransform : Transform;
