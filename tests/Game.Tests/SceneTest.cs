using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared scene-building helpers: each test starts from an empty engine and builds what its scene would hold.
public abstract class SceneTest
{
    /// <summary>
    /// One frame at 60 frames per second, so one simulated second is 60 frames.
    /// </summary>
    protected const float Step = 1f / 60;

    protected SceneTest()
    {
        // xUnit builds a new instance for every test, so each test starts from a reset engine. The
        // engine is shared static state, which is why parallel test runs are disabled for the
        // assembly.
        Engine.Reset();
        // Clears any log sink an earlier test installed.
        Engine.Log = null;
    }

    protected static GameObject Make(string name, Vector3 position = default, Transform parent = null) => Scenes.Make(name, position, parent);

    /// <summary>A body with a unit box collider and no engine gravity.</summary>
    protected static Rigidbody Body(string name, Vector3 at)
    {
        Rigidbody body = Add<Rigidbody>(Make(name, at));
        body.useGravity = false;
        Add<BoxCollider>(body.gameObject);
        return body;
    }

    protected static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    protected static void Frames(int count, float dt = Step)
    {
        for (int i = 0; i < count; i++) Engine.Frame(dt);
    }

    /// <summary>
    /// Rounds to whole frames. For example, 6.1 s is 366 frames and 0.1 s is 6 frames.
    /// </summary>
    protected static void Seconds(float seconds) => Frames((int)System.Math.Round(seconds / Step));

    /// <summary>Runs frames until the condition holds; returns the seconds it took.</summary>
    protected static float Until(System.Func<bool> condition, float maxSeconds = 90)
    {
        float seconds = 0;
        while (!condition())
        {
            // Checked before each frame, so a condition that never holds fails once maxSeconds
            // have passed instead of looping forever.
            Assert.True(seconds < maxSeconds, "timed out");
            Engine.Frame(Step);
            seconds += Step;
        }
        return seconds;
    }

    /// <summary>One frame with the key held down, then one with it released.</summary>
    protected static void Press(KeyCode key)
    {
        // The release frame is part of the press, so a key-down is never left on for the next
        // step.
        Input.SetKey(key, true);
        Engine.Frame(Step);
        Input.SetKey(key, false);
        Engine.Frame(Step);
    }

    /// <summary>
    /// The tolerance is the straight-line distance between the two points, not a per-axis limit.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

    protected static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.True(System.Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");
}

// A match scene as the start leaves it: the bot and the scene switch kept from the menu, then the match's own objects.
public abstract class MatchTest : SceneTest
{
    protected static Scenes.MatchScene Match(int targetScore = 3, int minutes = 1, int bots = 1)
    {
        var glyphs = Scenes.Glyphs();
        SceneSwitchControl sceneSwitch = Make("Scene Switch").AddComponent<SceneSwitchControl>();
        sceneSwitch.tag = "SceneInputContainer";
        sceneSwitch.botExemplar = Scenes.BotPrefab(glyphs);
        Frames(1);
        sceneSwitch.SetSceneValues(bots, targetScore, minutes);
        return Scenes.Match(glyphs);
    }

    /// <summary>Past the 6 s countdown: the match is playing.</summary>
    protected static void Countdown() => Seconds(6.1f);
}
