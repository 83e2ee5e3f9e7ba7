// Stand-in for the Unity engine's player loop: the host's own part, none of it called by the game. Scenes by build index; Frame plays 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    public static readonly Dictionary<int, Action> Scenes = new();
    public static readonly List<GameObject> Objects = new();
    internal static int? _sceneToLoad;
    internal static readonly List<GameObject> _toDestroy = new();
    private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static List<(MonoBehaviour owner, IEnumerator routine, double due)> _routines = new();
    private static HashSet<(Collider2D, Collider2D)> _touching = new();

    public static double Time { get; private set; }

    public static void Frame()
    {
        Time += UnityEngine.Time.deltaTime;
        if (_sceneToLoad is int index)
        {
            _sceneToLoad = null;
            Load(index);
        }
        // Awake is sent only here, at the start of the next Frame, whereas Unity calls it at once
        // inside AddComponent or Instantiate.
        Send("Awake", 0);
        Send("Start", 1);
        // Exactly one FixedUpdate and one physics step run per frame, whereas Unity may run none
        // or several.
        Send("FixedUpdate", 2);
        Step();
        Send("Update", 2);
        var routines = _routines;
        // Routines keep running while their object is inactive, whereas Unity stops them when the
        // object is deactivated.
        _routines = routines.Where(r => r.owner && Time + 1e-6 < r.due).ToList();
        routines.Where(r => r.owner && Time + 1e-6 >= r.due).ToList().ForEach(r => Run(r.owner, r.routine));
        Send("LateUpdate", 2);
        _toDestroy.ForEach(Remove);
        _toDestroy.Clear();
        Input.EndFrame();
    }

    public static void Load(int sceneBuildIndex)
    {
        Objects.ToList().ForEach(Remove);
        Scenes[sceneBuildIndex]();
    }

    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            _routines.Add((owner, routine, Time + ((routine.Current as WaitForSeconds)?._seconds ?? 1e-5)));
        }
    }

    internal static IEnumerable<Collider2D> Colliders() => Active().OfType<Collider2D>().Where(c => c.enabled);

    private static List<Component> Active() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).ToList();

    private static void Send(string message, int stage)
    {
        foreach (MonoBehaviour behaviour in Active().OfType<MonoBehaviour>().Where(b => b._stage == stage))
        {
            behaviour._stage = Math.Min(stage + 1, 2);
            Send(behaviour, message);
        }
    }

    // By name, private too, the most derived first.
    private static void Send(MonoBehaviour behaviour, string message, params object[] arguments) => Method(behaviour.GetType(), message)?.Invoke(behaviour, arguments);

    private static MethodInfo Method(Type type, string name) => type == typeof(MonoBehaviour) ? null : type.GetMethod(name, Declared) ?? Method(type.BaseType, name);

    private static void Step()
    {
        Active().OfType<Rigidbody2D>().Where(b => b.simulated).ToList().ForEach(b => b.MovePosition(b.position + b.linearVelocity * UnityEngine.Time.fixedDeltaTime));
        List<Collider2D> circles = Colliders().ToList();
        HashSet<Collider2D> simulated = circles.Where(c => c.gameObject.TryGetComponent(out Rigidbody2D body) && body.simulated).ToHashSet();
        HashSet<(Collider2D a, Collider2D b)> touching = circles.SelectMany((a, i) => circles.Skip(i + 1).Select(b => (a, b)))
            .Where(p => (simulated.Contains(p.a) || simulated.Contains(p.b)) && (p.a.transform.position - p.b.transform.position).magnitude < p.a.radius + p.b.radius).ToHashSet();
        // Touching circles only raise OnCollisionEnter2D. Unlike Unity, they are never pushed
        // apart.
        foreach (var (a, b) in touching.Except(_touching))
        {
            Collide(a, b);
            Collide(b, a);
        }
        _touching = touching;
    }

    private static void Collide(Collider2D self, Collider2D other) => self.gameObject._components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject }));

    private static void Remove(GameObject gameObject)
    {
        if (gameObject._destroyed)
        {
            return;
        }
        gameObject.transform._children.ToList().ForEach(child => Remove(child.gameObject));
        gameObject.transform.SetParent(null);
        Objects.Remove(gameObject);
        gameObject._destroyed = true;
        gameObject._components.ForEach(c => c._destroyed = true);
        // OnDestroy reaches every behaviour, even on objects that were never active. Unity calls
        // it only on objects that were once active.
        gameObject._components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnDestroy"));
    }

    internal static IEnumerable<FieldInfo> Fields(Type type) => type is null ? [] : type.GetFields(Declared).Concat(Fields(type.BaseType));

    // New components get their originals' serialized fields; references into the tree point at the copies.
    internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var copies = new Dictionary<Object, Object>();
        GameObject clone = CopyTree(original as GameObject ?? (original as Component).gameObject, copies);
        copies.Where(pair => pair.Key is Component).ToList().ForEach(pair => CopyFields(pair.Key, pair.Value, copies));
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return (T)copies[original];
    }

    private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
    {
        var clone = new GameObject(original.name) { layer = original.layer };
        clone.SetActive(original.activeSelf);
        copies[original] = clone;
        original._components.ForEach(c => copies[c] = clone.Add(c.GetType()));
        original.transform._children.ForEach(child => CopyTree(child.gameObject, copies).transform.SetParent(clone.transform));
        return clone;
    }

    private static object CopyFields(object from, object to, Dictionary<Object, Object> copies)
    {
        foreach (FieldInfo field in Fields(from.GetType()).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
        {
            // Lists and arrays are shared with the copy, and references inside them are not
            // remapped. Unity gives the copy its own serialized lists.
            field.SetValue(to, field.GetValue(from) switch
            {
                Object o => copies.GetValueOrDefault(o, o),
                object value and not IEnumerable when value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute)) => CopyFields(value, Activator.CreateInstance(value.GetType()), copies),
                var value => value,
            });
        }
        return to;
    }
}
