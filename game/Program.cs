// The host's loop: typed commands set the input and play frames; each wait prints the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UniRx;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Start();
        // Reads until standard input ends, when ReadLine gives null. Commands that return null
        // print nothing.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (Command(line) is string output)
            {
                Console.WriteLine(output);
            }
        }
    }

    public static void Start()
    {
        // Makes float.Parse and the F1/F2 formats use a dot whatever the machine's locale, so
        // "0.5" reads the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Registers the builder under index 0, so loading scene 0 runs it. Load first removes
        // every existing object, so calling Start again gives a fresh scene.
        Host.Scenes[0] = SampleScene.Build;
        Host.Load(0);
    }

    public static string Command(string line)
    {
        string[] words = line.ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words)
            {
                case ["move", _, _]:
                    // Each axis is clamped, so "move 3 -0.5" sets Horizontal 1 and Vertical -0.5.
                    Input.Axes["Horizontal"] = Mathf.Clamp(float.Parse(words[1]), -1, 1);
                    Input.Axes["Vertical"] = Mathf.Clamp(float.Parse(words[2]), -1, 1);
                    return null;
                case ["aim", _, _]:
                    // Aim takes world coordinates and turns them into screen pixels through the
                    // camera. With the camera at x 0, y 0 and size 20, one unit is 540 / 20 = 27
                    // pixels, so "aim 10 0" gives (1230, 540).
                    Input.mousePosition = Get<Camera>("Camera").WorldToScreenPoint(new Vector3(float.Parse(words[1]), float.Parse(words[2])));
                    return null;
                case ["mouse", "down" or "up"]:
                    Input.MouseHeld = words[1] == "down";
                    return null;
                case ["key", "r"]:
                    // The key counts as pressed only during the next frame, because Input.EndFrame
                    // clears the set when that frame ends.
                    Input.KeysDown.Add(KeyCode.R);
                    return null;
                case ["wait", _]:
                    // Plays whole 0.02 s frames. The 0.01 margin absorbs float rounding, so "wait
                    // 0.1" plays 5 frames, where the exact end would need a sixth.
                    for (double end = Host.Time + float.Parse(words[1]) - 0.01; Host.Time < end;)
                    {
                        Host.Frame();
                    }
                    return State();
            }
        }
        catch (FormatException)
        {
        }
        // Unknown commands and numbers that fail to parse both end here, with the usage text.
        return "commands: move H V | aim X Y | mouse down | mouse up | key r | wait S";
    }

    /// <summary>
    /// Names repeat, as with prefabs and their copies, so this gives the first match in creation
    /// order, or null.
    /// </summary>
    public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name) is GameObject found && found.TryGetComponent(out T component) ? component : default;

    /// <summary>
    /// The rocket prefab sits under an inactive parent and dead rockets linger, so both filters are
    /// needed to keep only live rockets.
    /// </summary>
    public static IEnumerable<Transform> Rockets() => Host.Objects.Where(o => o.name == "Rocket" && o.activeInHierarchy && o.TryGetComponent(out Unit rocket) && rocket.IsAlive.Value).Select(o => o.transform);

    private static string State()
    {
        Unit svin = Get<Unit>("Svin"), building = Get<Unit>("Building");
        // Reads the laser's private _power through Host.Fields. First throws if no field has that
        // name.
        var power = (ReactiveProperty<float>)Host.Fields(typeof(Laser)).First(f => f.Name == "_power").GetValue(Get<Laser>("Svin"));
        var rockets = Rockets().Select(t => $" ({t.position.x:F1}, {t.position.y:F1})").ToList();
        return $"t={Host.Time:F2} svin=({svin.transform.position.x:F2}, {svin.transform.position.y:F2}) hp={svin.HP.Value:0}/{svin.MaxHP.Value:0} "
            + $"hpbar={Find("HealthBarFill").transform.localScale.x:F2} power={power.Value:F2} powerbar={Find("PowerBarFill").transform.localScale.x:F2} "
            + $"laser={(Find("LaserVisual").activeSelf ? "on" : "off")} timer={Get<TMPro.TMP_Text>("Timer").text} rockets={rockets.Count}{string.Concat(rockets)} "
            + $"building={(building ? building.HP.Value.ToString("0") : "gone")} note={(Find("DeathNote").activeSelf ? "shown" : "hidden")}";
    }
}
