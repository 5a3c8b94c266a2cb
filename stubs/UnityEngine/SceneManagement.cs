// Stand-in for Unity's UnityEngine.SceneManagement (scenes are built by host-registered builders), written for this project (plays Unity's part on .NET).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal SceneData(string name) => this.name = name;
    }

    public struct Scene
    {
        internal SceneData data;

        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return EngineHost.objects.Where(g => d != null && g.scene == d && !g.destroyed && g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (EngineHost.inStep) EngineHost.pendingSingle = sceneName;
            else EngineHost.LoadNow(sceneName, true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.pendingLoads.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var s = EngineHost.scenes.LastOrDefault(x => x.name == sceneName);
            if (s == null) throw new System.ArgumentException("Scene to unload is invalid");
            foreach (var g in new Scene { data = s }.GetRootGameObjects()) Object.Destroy(g);
            EngineHost.scenes.Remove(s);
            if (EngineHost.activeScene == s) EngineHost.activeScene = EngineHost.scenes.FirstOrDefault() ?? s;
            // Here the unload finishes at once and the returned operation already reports progress
            // 1, unlike Unity, where the unload completes over later frames.
            return new AsyncOperation { progress = 1 };
        }

        public static Scene GetSceneByName(string name) => new Scene { data = EngineHost.scenes.LastOrDefault(x => x.name == name) };

        public static Scene[] GetAllScenes() => EngineHost.scenes.Select(s => new Scene { data = s }).ToArray();
    }
}
