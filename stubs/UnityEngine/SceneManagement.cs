// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager: the active scene's name and scene loads.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string activeSceneName = "";

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Load(sceneName, false); }

        internal static AsyncOperation Load(string sceneName, bool additive)
        {
            if (!additive) activeSceneName = sceneName;
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
