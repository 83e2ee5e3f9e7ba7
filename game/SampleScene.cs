// Scene 0 built in code as the engine would load it: objects, components and serialized fields set by name.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;

public static class SampleScene
{
    public static void Build()
    {
        // The fourth argument of Make is z, so the camera sits at x 0, y 0, z -10.
        GameObject camera = Make("Camera", null, 0, -10);
        Camera mainCamera = camera.AddComponent<Camera>();
        mainCamera.orthographicSize = 20;
        // With sets serialized fields by name, private ones included, the way a scene file would.
        camera.AddComponent<Player>().With(("_mainCamera", mainCamera));

        GameObject svin = Make("Svin");
        // Layer 8 lies outside the hit mask 1 given to the laser. That mask selects only layer 0,
        // so a raycast with it passes over the Svin's own circle but still meets the building and
        // rockets.
        svin.layer = 8;
        Transform body = Make("Body", svin.transform).transform, head = Make("Head", svin.transform).transform;
        Unit unit = svin.AddComponent<Unit>().With(("<Faction>k__BackingField", Faction.Player), ("_maxHp", new ReactiveProperty<float>(100)), ("_destroyOnKill", false));
        svin.AddComponent<Collider2D>();
        // The Rigidbody2D and SpriteFlipper are created inside the argument list. The flipper gets
        // the body and head, the two parts whose x scale turns to -1 when the Svin aims left.
        svin.AddComponent<Fly>().With(("_unit", unit), ("_rb", svin.AddComponent<Rigidbody2D>()), ("_body", body), ("_head", head),
            ("_flipper", svin.AddComponent<SpriteFlipper>().With(("_flipped", new[] { body, head }), ("_root", svin.transform))));
        // LaserSource is a child of the head, 0.5 along its x axis, so it moves and turns with the
        // head.
        svin.AddComponent<Laser>().With(("_unit", unit), ("_laserSource", Make("LaserSource", head, 0.5f).transform), ("_laserVisualTransform", Make("LaserVisual").transform),
            ("_hitMask", (LayerMask)1), ("_laserPoint", Make("LaserPoint").transform), ("_flipTarget", head), ("_laserBodyVisual", Make("LaserBodyVisual", svin.transform)),
            ("_progressBar", Bar<UIProgressBar>("PowerBar", svin.transform, -1.5f)));
        // The bars are roots, not children of the Svin. Their UIFollower gets the Svin as target,
        // with the power bar offset 1.5 below and the health bar 1.5 above.
        Bar<UIHealthBar>("HealthBar", svin.transform, 1.5f).With(("_health", unit));

        GameObject building = Make("Building", null, 6);
        building.AddComponent<Collider2D>().radius = 1;
        building.AddComponent<Building>().With(("<Faction>k__BackingField", Faction.Neutral), ("_maxHp", new ReactiveProperty<float>(200)),
            ("_autoDestroy", building.AddComponent<AutoDestroy>().With(("_playInAwake", false))));

        Transform prefabs = Make("Prefabs").transform;
        // The prefab parent is inactive, so the rocket and explosion prefabs get no Awake or
        // updates and their circles stay out of physics. Instantiate makes active root copies of
        // them.
        prefabs.gameObject.SetActive(false);
        GameObject explosion = Make("Explosion", prefabs), rocket = Make("Rocket", prefabs);
        explosion.AddComponent<AutoDestroy>();
        Collider2D rocketCollider = rocket.AddComponent<Collider2D>();
        rocketCollider.radius = 0.3f;
        // Instantiate points references inside the rocket's own tree at the copy. The explosion
        // lies outside that tree, so every copy keeps pointing at this prefab explosion.
        Rocket rocketPrefab = rocket.AddComponent<Rocket>().With(("_collider", rocketCollider), ("_explosionPrefab", explosion),
            ("_unit", rocket.AddComponent<Unit>().With(("_maxHp", new ReactiveProperty<float>(10)), ("_autoDestroy", rocket.AddComponent<AutoDestroy>().With(("_playInAwake", false))))),
            ("_visual", Make("Visual", rocket.transform)), ("_rigidbody", rocket.AddComponent<Rigidbody2D>()), ("_fire", Make("Fire", rocket.transform).AddComponent<ParticleSystem>()));
        Make("Spawner").AddComponent<RocketSpawner>().With(("_rocketPrefabs", new List<Rocket> { rocketPrefab }), ("_svin", svin.transform));

        GameObject timer = Make("Timer"), deathNote = Make("DeathNote");
        timer.AddComponent<UITimer>().With(("_timerText", timer.AddComponent<TMP_Text>()), ("_unit", unit));
        deathNote.AddComponent<TMP_Text>().text = "You died. Press R";
        Make("DeathTempRestart").AddComponent<DeathTempRestart>().With(("_svin", unit), ("_deathNote", deathNote));
    }

    /// <summary>
    /// Only x and z can be given, and y is always 0. The position is local to the parent that is
    /// set just before it.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, 0, z);
        return gameObject;
    }

    /// <summary>
    /// Builds a root bar with a fill child. The returned component gets the fill, whose x scale the
    /// tests read as the bar's value.
    /// </summary>
    private static T Bar<T>(string name, Transform target, float offsetY) where T : UIProgressBar
    {
        GameObject bar = Make(name), fill = Make(name + "Fill");
        RectTransform rectTransform = bar.AddComponent<RectTransform>();
        fill.AddComponent<RectTransform>().SetParent(rectTransform);
        bar.AddComponent<UIFollower>().With(("_rectTransform", rectTransform), ("_offset", new Vector3(0, offsetY))).SetTarget(target);
        return bar.AddComponent<T>().With(("_bar", fill.transform));
    }

    /// <summary>
    /// Looks each name up through the type and its base types. A misspelt name makes First throw
    /// while the scene is built. The values are in place before Awake, which the host sends only at
    /// the next Frame.
    /// </summary>
    private static T With<T>(this T component, params (string name, object value)[] fields) where T : Component
    {
        foreach (var (name, value) in fields)
        {
            Host.Fields(component.GetType()).First(f => f.Name == name).SetValue(component, value);
        }
        return component;
    }
}
