// Stand-in for the Unity engine's Resources and TextAsset: texts and prefabs read from the Resources folder beside the built game, blank art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        internal TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Text from .xml/.json/.txt; a prefab (its GameObject or a component of it) from the plain JSON form, built once per path as a
        // template that is not alive until instantiated; any other asset (sprites, textures, sounds) is a blank placeholder.
        internal static Object Load(string path, Type type)
        {
            var file = Path.Combine(Root, path);
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".xml", ".json", ".txt" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go;
                if (!prefabs.TryGetValue(path, out go) && File.Exists(file + ".json")) prefabs[path] = go = Prefabs.LoadPrefab(file + ".json");
                return go == null || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            return Blank(type, Path.GetFileName(path));
        }

        internal static Object Blank(Type type, string name)
        {
            var o = type == typeof(Texture2D) ? new Texture2D(1, 1) : type.IsAbstract ? null : (Object)Activator.CreateInstance(type, true);
            if (o != null) o.name = name;
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }
}
