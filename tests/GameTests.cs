/*
 * Plays the game through Program.Command lines and direct Host.Frame calls, then checks positions,
 * bars, HP and object lifetimes. Before each test, the constructor calls Program.Start, which
 * removes every object of the previous test and builds scene 0 again. It then plays one frame with
 * neutral input, so Awake and Start have run. Host time, input and objects are static and shared,
 * so the tests must not run in parallel.
 */
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Program.Start();
        // Axes and mouse state are static and survive the reload, so each test starts with no
        // movement, the button up and the aim to the right.
        Play("move 0 0", "mouse up", "aim 10 0", "wait 0.02");
    }

    private static Unit Svin => Program.Get<Unit>("Svin");

    private static string Timer => Program.Get<TMP_Text>("Timer").text;

    /// <summary>
    /// Runs the lines in order and keeps only the last one's output.
    /// </summary>
    private static string Play(params string[] lines) => lines.Aggregate("", (_, line) => Program.Command(line));

    private static float Scale(string name) => Program.Find(name).transform.localScale.x;

    private static T Get<T>(Transform transform) => transform.gameObject.TryGetComponent(out T component) ? component : default;

    private static void Until(System.Func<bool> done)
    {
        // Capped at 1000 frames, which is 20 s of play, so a condition that never comes true ends
        // the loop and the asserts after it fail.
        for (int frames = 0; frames < 1000 && done() is false; frames++)
        {
            Host.Frame();
        }
    }

    private static Transform UntilRocket(System.Func<Vector3, bool> where)
    {
        Transform Find() => Program.Rockets().FirstOrDefault(t => where(t.position));
        Until(() => Find());
        return Find();
    }

    [Fact]
    public void FlyMovesTiltsAndFlips()
    {
        Play("move 1 0", "wait 2");
        Assert.InRange(Svin.transform.position.x, 0.5f, 0.7f);
        Assert.InRange(Program.Find("Body").transform.rotation.angle, -10, -5);
        Play("aim -10 0", "wait 0.02");
        Assert.Equal(-1, Scale("Body"));
        Assert.Equal(-1, Scale("Head"));
    }

    [Fact]
    public void LaserDrainsPowerAndKillsARocket()
    {
        Play("aim 0 10", "mouse down", "wait 4.2");
        float drained = Scale("PowerBarFill");
        Assert.InRange(drained, 0.15f, 0.19f);
        Play("mouse up", "wait 0.1", "mouse down", "wait 0.1");
        Assert.False(Program.Find("LaserVisual").activeSelf);
        Assert.True(Scale("PowerBarFill") > drained);

        Transform rocket = UntilRocket(p => p.x < 0 && p.magnitude < 15);
        // The button goes up and a frame passes first, because a press registers only when the
        // previous frame had the button up.
        Play("mouse up", $"aim {rocket.position.x} {rocket.position.y}", "wait 0.02", "mouse down", "wait 1.2");
        Assert.False(Get<Unit>(rocket).IsAlive.Value);
        Assert.Contains(Host.Objects, o => o.name == "Explosion" && o.activeInHierarchy);
        Play("wait 5");
        Assert.False(rocket);
    }

    [Fact]
    public void RocketSpawnsHomesAndHitsTheSvin()
    {
        Transform rocket = UntilRocket(p => true);
        // Rockets spawn 60 units from the Svin at the origin. Precision 3 compares both values
        // rounded to three decimals.
        Assert.Equal(60, rocket.position.magnitude, 3);
        Play("wait 1");
        // That is about 8 units closer after 50 frames.
        Assert.InRange(rocket.position.magnitude, 51.5f, 52.5f);
        Until(() => Svin.HP.Value < 100);
        // One hit takes 50 of the 100 HP.
        Assert.Equal(50, Svin.HP.Value);
        rocket = Host.Objects.Select(o => o.transform).Single(t => t.gameObject.name == "Rocket" && Get<Unit>(t).IsAlive.Value is false);
        Assert.False(Host.Objects.Single(o => o.name == "Visual" && o.transform.parent == rocket).activeSelf);
        Assert.False(Get<Collider2D>(rocket).enabled);
        // The dead rocket stays for about 5 s: it is still present after 4.9 s and gone by 5.1 s.
        Play("wait 4.9");
        Assert.True(rocket);
        Play("wait 0.2");
        Assert.False(rocket);
    }

    [Fact]
    public void RocketsHitTheBuildingUntilItIsDestroyed()
    {
        Unit building = Program.Get<Unit>("Building");
        for (int hits = 1; hits <= 4; hits++)
        {
            // A live rocket placed on the building makes the next frame's Step see the two touch
            // and send OnCollisionEnter2D. Each hit costs 50, so four hits take 200 to 0.
            UntilRocket(p => true).position = building.transform.position;
            Play("wait 0.02");
            Assert.Equal(200 - 50 * hits, building.HP.Value);
        }
        Play("wait 5");
        Assert.False(building);
    }

    [Fact]
    public void HudFollowsTheSvinAndShowsHealthAndTime()
    {
        Play("move 1 1", "wait 2.5");
        // Two and a half seconds show as 00:02.
        Assert.Equal("00:02", Timer);
        Vector3 screen = Program.Get<Camera>("Camera").WorldToScreenPoint(Svin.transform.position + new Vector3(0, 1.5f));
        // The bar's screen position must equal the point 1.5 above the Svin, passed through the
        // camera.
        Assert.Equal(0, (screen - Program.Find("HealthBar").transform.position).magnitude, 3);
        Svin.DealDamage(30);
        Assert.Equal(0.7f, Scale("HealthBarFill"), 3);
    }

    [Fact]
    public void DeathShowsTheNoteAndOnlyThenRRestarts()
    {
        GameObject svin = Program.Find("Svin");
        Play("key r", "wait 0.1");
        Assert.True(svin);
        Svin.DealDamage(100);
        string timer = Timer;
        Assert.Contains("note=shown", Play("move 1 0", "aim 0 10", "mouse down", "wait 1"));
        Assert.Equal(timer, Timer);
        Assert.Equal(0, Svin.transform.position.x);
        Assert.False(Program.Find("LaserVisual").activeSelf);
        // A scene load asked for in one frame is built only at the start of the next, so two
        // frames are needed.
        Assert.Contains("hp=100/100 hpbar=1.00 power=5.00 powerbar=1.00 laser=off timer=00:00 rockets=0 building=200 note=hidden", Play("key r", "wait 0.04"));
        Assert.False(svin);
    }

    [Fact]
    public void HealthClampsReturnsTheChangeAndDiesOnce()
    {
        int deaths = 0;
        // Subscribe sends the current true value at once, which adds 0, so only falls to false are
        // counted.
        Svin.IsAlive.Subscribe(alive => deaths += alive ? 0 : 1);
        Assert.Equal(0, Svin.DeltaHealth(20));
        Assert.Equal(-30, Svin.DealDamage(30));
        Assert.Equal(10, Svin.DeltaHealth(10));
        // HP goes 100, 100, 70, 80, and then 500 damage can take only the remaining 80.
        Assert.Equal(-80, Svin.DealDamage(500));
        Svin.DealDamage(10);
        // The extra damage at 0 HP raises no second death.
        Assert.Equal(1, deaths);
    }
}
