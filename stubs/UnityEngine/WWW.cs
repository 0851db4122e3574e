// Stand-in for the Unity engine's WWW, AssetBundle and Caching: a real HTTP GET in the background to the hosts GAME_HOSTS points at this machine;
// a bundle holds scenes in the plain form, {"scenes": {"<name>": <start list>}}, which scene loads find while it is loaded.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task request;
        int done;
        byte[] body = new byte[0];
        string errorText;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.GetAsync(Route(url)))
                    {
                        body = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { errorText = e.Message; }
                finally { Volatile.Write(ref done, 1); }
            });
        }

        // GAME_HOSTS="magic.example=127.0.0.1:8081,..." points a host the code names at an address (over http when it is this machine);
        // any other host but this machine fails, as nothing goes out.
        static Uri Route(string url)
        {
            var uri = new Uri(url);
            foreach (var entry in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(','))
            {
                var pair = entry.Split('=');
                if (pair.Length != 2 || !string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                var to = new Uri("http://" + pair[1].Trim());
                return new UriBuilder(uri) { Scheme = to.IsLoopback ? "http" : uri.Scheme, Host = to.Host, Port = to.Port }.Uri;
            }
            if (uri.IsLoopback && !uri.IsFile) return uri;
            throw new HttpRequestException("Cannot resolve destination host: " + uri.Host);
        }

        // A coroutine that yields the request resumes once it is done; the frame waits for it.
        internal void Wait() { try { request.Wait(); } catch (AggregateException) { } }

        public bool isDone { get { return Volatile.Read(ref done) == 1; } }
        public string error { get { return isDone ? errorText : null; } }
        public byte[] bytes { get { return isDone ? body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string data { get { return text; } }
        // Images are not decoded: a blank placeholder stands for the downloaded picture.
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public AssetBundle assetBundle { get { return isDone && errorText == null ? new AssetBundle(body) : null; } }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }

    public sealed class AssetBundle : Object
    {
        internal static readonly System.Collections.Generic.Dictionary<string, string> scenes = new System.Collections.Generic.Dictionary<string, string>();
        readonly System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

        internal AssetBundle(byte[] body)
        {
            try
            {
                using (var doc = System.Text.Json.JsonDocument.Parse(body))
                    foreach (var scene in doc.RootElement.GetProperty("scenes").EnumerateObject())
                    {
                        var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N") + ".json");
                        System.IO.File.WriteAllText(file, scene.Value.GetRawText());
                        scenes[scene.Name] = file;
                        names.Add(scene.Name);
                    }
            }
            catch (Exception) { }
        }

        public Object[] LoadAllAssets() { return new Object[0]; }
        public string[] GetAllScenePaths() { return names.ToArray(); }
        public void Unload(bool unloadAllLoadedObjects) { foreach (var name in names) scenes.Remove(name); }
    }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }
}
