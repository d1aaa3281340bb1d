// Stand-in for the Unity engine's SceneManager: a scene is a builder registered by the host, loaded at the end of the frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Only the name is kept here. Unity's Scene also has a handle, path, build index and load
    /// state.
    /// </summary>
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            var n = name;
            return Engine.sceneObjects.Where(g => g.sceneName == n && g.transform.parentT is null && !g.destroyed).ToArray();
        }
    }

    /// <summary>
    /// Scenes load and unload only by name here. Unity's SceneManager also takes build indexes and
    /// has async loading and scene events.
    /// </summary>
    public static class SceneManager
    {
        internal static string activeName;
        static readonly List<string> loaded = new List<string>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        public static Scene GetActiveScene() => new Scene(activeName);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode));

        // Unity refuses to unload the last loaded scene.
        public static bool UnloadScene(string sceneName)
        {
            if (!loaded.Contains(sceneName))
                return false;
            if (loaded.Count == 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + sceneName + ", is not supported. Please use SceneManager.LoadScene() to switch to another scene.");
                return false;
            }
            foreach (var go in new Scene(sceneName).GetRootGameObjects().Where(g => !g.keepOnLoad))
                Engine.DestroyNow(go);
            loaded.Remove(sceneName);
            if (activeName == sceneName)
                activeName = loaded[0];
            return true;
        }

        internal static void Reset()
        {
            activeName = null;
            loaded.Clear();
            pending.Clear();
        }

        internal static void RunPendingLoad()
        {
            while (pending.Count > 0)
            {
                var (name, mode) = pending[0];
                pending.RemoveAt(0);
                if (!EngineHost.scenes.TryGetValue(name, out var build))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                    continue;
                }
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var go in Engine.sceneObjects.Where(g => g.transform.parentT is null && !g.keepOnLoad).ToArray())
                        Engine.DestroyNow(go);
                    loaded.Clear();
                    activeName = name;
                }
                loaded.Add(name);
                Engine.buildingScene = name;
                try
                {
                    Engine.Deferred(() =>
                    {
                        build();
                        return 0;
                    });
                }
                finally
                {
                    Engine.buildingScene = null;
                }
            }
        }
    }
}
