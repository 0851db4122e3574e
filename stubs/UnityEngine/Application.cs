// Stand-in for the Unity engine's Application: data folder, version, language and the level-loading calls.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { Belarusian = 2, English = 10, Russian = 30, Ukrainian = 37 }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } internal set { dataPath = value; } }
        /// <summary>
        /// Settable here, as is systemLanguage, where Unity's version and systemLanguage are
        /// read-only.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        internal static bool quitRequested;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.activeSceneName; } }

        /// <summary>
        /// Only sets a flag here, where Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.Load(name, false); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManagement.SceneManager.Load(levelName, false, 1); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return SceneManagement.SceneManager.Load(levelName, true, 1); }

        // Nothing is drawn, so the screenshot is a blank 1x1 image.
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }
    }
}
