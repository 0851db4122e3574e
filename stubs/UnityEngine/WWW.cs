// Stand-in for the Unity engine's WWW, AssetBundle and Caching: a real HTTP GET in the background; bundles hold no assets.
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
        int done;
        byte[] body = new byte[0];
        string errorText;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.GetAsync(url))
                    {
                        body = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { errorText = e.Message; }
                finally { Volatile.Write(ref done, 1); }
            });
        }

        public bool isDone { get { return Volatile.Read(ref done) == 1; } }
        public string error { get { return isDone ? errorText : null; } }
        public byte[] bytes { get { return isDone ? body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public string data { get { return text; } }
        // Images are not decoded: a blank placeholder stands for the downloaded picture.
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public AssetBundle assetBundle { get { return isDone && errorText == null ? new AssetBundle() : null; } }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }

    public sealed class AssetBundle : Object
    {
        public Object[] LoadAllAssets() { return new Object[0]; }
        public string[] GetAllScenePaths() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
    }
}
