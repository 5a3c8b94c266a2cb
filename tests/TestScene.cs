using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tests' shared helpers: a fresh engine with the game's first scene (example/FirstScene) or a scene of
// the test's own, built as a scene file would be (serialized fields set before Awake).
public static class TestScene
{
    public static void Reset(int savedLevel = -1)
    {
        // Engine first, then the static progress state, so no handler from an earlier test
        // survives.
        EngineHost.Reset();
        LevelProgress.Reset();
        LevelProgress.onProgressComplete = null;
        // -1 leaves the saved level alone.
        if (savedLevel >= 0)
            PlayerPrefs.SetInt("level", savedLevel);
    }

    public static void LoadFirst(int savedLevel = -1)
    {
        Reset(savedLevel);
        FirstScene.Load();
        // One step so the scene's objects have run a frame before the test reads them.
        EngineHost.Step();
    }

    // The given junk is put at the spawned crane's magnet, which takes what it can.
    public static void IntoMagnet(params CollactableCube[] cubes)
    {
        // A step first, so a crane spawned this frame exists before its magnet is read.
        EngineHost.Step();
        foreach (var cube in cubes)
            cube.transform.position = FirstScene.Crane.MagnetTransform.position;
        EngineHost.Run(0.5f);
    }

    public static void Build(System.Action build)
    {
        // Registers the builder as scene "Test" and loads it like a scene file.
        EngineHost.RegisterScene("Test", build);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Test");
    }
}
