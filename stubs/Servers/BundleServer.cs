// Stand-in for the server the level editor is downloaded from (http://bundles.example/x3Chicken/Constructor/..., reached through
// GAME_HOSTS). It serves lib.dll, the game's own assembly (Assembly-CSharp.dll beside this program), which holds the editor's classes,
// and release_constructor.unity3d, a scene bundle in the plain form: {"scenes": {"Release_Constructor": <start list>}}, the start list
// being the game's Constructor scene (Resources/Scenes/Constructor.json beside this program). Any other path is not found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

public class BundleServer : HttpStandIn
{
    const string Folder = "/x3Chicken/Constructor/";

    readonly List<string> downloaded = new List<string>();

    public static BundleServer Start(int port)
    {
        var server = new BundleServer();
        server.Listen(port);
        return server;
    }

    // The paths it served, in order.
    public string[] Downloaded
    {
        get { lock (downloaded) return downloaded.ToArray(); }
    }

    protected override byte[] Answer(HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath;
        byte[] body = null;
        if (path == Folder + "lib.dll")
        {
            body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assembly-CSharp.dll"));
        }
        else if (path == Folder + "release_constructor.unity3d")
        {
            string scene = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Scenes", "Constructor.json"));
            body = Encoding.UTF8.GetBytes("{\"scenes\": {\"Release_Constructor\": " + scene + "}}");
        }
        if (body != null)
            lock (downloaded) downloaded.Add(path);
        return body;
    }
}
