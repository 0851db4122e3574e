// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager: scene loads that build the scene's start list (Resources/Scenes/<name>.json) on a following frame (an asynchronous one a frame later).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        sealed class SceneLoad : AsyncOperation
        {
            public string scene, file;
            public bool additive;
            public int framesLeft;
        }

        internal static string activeSceneName = "";
        static readonly List<SceneLoad> pending = new List<SceneLoad>();

        public static Scene GetActiveScene() { return new Scene { name = activeSceneName }; }
        public static void LoadScene(string sceneName) { Load(sceneName, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Load(sceneName, false, 1); }

        // An asynchronous load (framesLeft 1) is not done on the frame after it is asked for, but on the one after that.
        internal static AsyncOperation Load(string sceneName, bool additive, int framesLeft = 0)
        {
            string file;
            if (!AssetBundle.scenes.TryGetValue(sceneName, out file)) file = Path.Combine(Resources.Root, "Scenes", sceneName + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError(string.Format("Scene '{0}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.", sceneName));
                return null;
            }
            var load = new SceneLoad { scene = sceneName, file = file, additive = additive, framesLeft = framesLeft };
            pending.Add(load);
            return load;
        }

        // At the start of a frame: the loads asked for before it, in order; one held by allowSceneActivation stays at 0.9 and holds the rest.
        // A single load destroys the roots not kept by DontDestroyOnLoad; an additive one keeps everything.
        internal static void Activate()
        {
            foreach (var load in pending.ToArray())
            {
                if (!load.allowSceneActivation || load.framesLeft-- > 0) { load.progress = 0.9f; return; }
                pending.Remove(load);
                if (!load.additive)
                {
                    foreach (var go in GameObject.all.ToArray())
                        if (go.transform.parent == null && !go.dontDestroyOnLoad) Object.DestroyNow(go);
                    activeSceneName = load.scene;
                }
                Prefabs.LoadScene(load.file);
                load.progress = 1f;
                load.isDone = true;
            }
        }

        internal static void Reset() { pending.Clear(); activeSceneName = ""; AssetBundle.scenes.Clear(); }
    }
}
