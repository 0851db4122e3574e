// Stand-in for the game's analytics server (http://analytics.example/collect.php?deviceId=&version=&paramName=&paramValue=&param2Value=):
// records each event it is sent, in order, prints it, and answers "ok".
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class AnalyticsServer : IDisposable
{
    public struct Event
    {
        public string deviceId, version, name, value, value2;

        public override string ToString() { return name + "=" + value + (value2 == null ? "" : "," + value2); }
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<Event> events = new List<Event>();

    public static AnalyticsServer Start(int port)
    {
        var server = new AnalyticsServer();
        server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    // The events recorded so far, oldest first.
    public Event[] Events
    {
        get { lock (events) return events.ToArray(); }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            var query = context.Request.QueryString;
            string answer = "";
            if (context.Request.Url.AbsolutePath == "/collect.php")
            {
                var e = new Event { deviceId = query["deviceId"], version = query["version"], name = query["paramName"], value = query["paramValue"], value2 = query["param2Value"] };
                lock (events) events.Add(e);
                Console.WriteLine("analytics: " + e);
                answer = "ok";
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
