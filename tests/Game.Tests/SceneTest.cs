using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared scene-building helpers: each test starts from an empty engine and builds what its scene would hold.
public abstract class SceneTest
{
    protected const float Step = 1f / 60;

    protected SceneTest()
    {
        Engine.Reset();
        Engine.Log = null;
    }

    protected static GameObject Make(string name, Vector3 position = default, Transform parent = null) => Scenes.Make(name, position, parent);

    protected static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    protected static void Frames(int count, float dt = Step)
    {
        for (int i = 0; i < count; i++) Engine.Frame(dt);
    }

    protected static void Seconds(float seconds) => Frames((int)System.Math.Round(seconds / Step));

    /// <summary>One frame with the key held down, then one with it released.</summary>
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame(Step);
        Input.SetKey(key, false);
        Engine.Frame(Step);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

    protected static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.True(System.Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");
}
