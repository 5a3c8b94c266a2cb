using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tests' one shared helper: a fresh engine with the game's first scene (example/FirstScene) or a scene of
// the test's own, built as a scene file would be (serialized fields set before Awake).
public static class TestScene
{
    public static void Reset(int savedLevel = -1)
    {
        EngineHost.Reset();
        LevelProgress.Reset();
        LevelProgress.onProgressComplete = null;
        if (savedLevel >= 0)
            PlayerPrefs.SetInt("level", savedLevel);
    }

    public static void LoadFirst(int savedLevel = -1)
    {
        Reset(savedLevel);
        FirstScene.Load();
        EngineHost.Step();
    }

    public static void Build(System.Action build)
    {
        EngineHost.RegisterScene("Test", build);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Test");
    }
}
