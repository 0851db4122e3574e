// Stand-in for the game's analytics server (http://analytics.example/collect.php?deviceId=&version=&paramName=&paramValue=&param2Value=):
// records each event it is sent, in order, prints it, and answers "ok".
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public class AnalyticsServer : HttpStandIn
{
    public struct Event
    {
        public string deviceId, version, name, value, value2;

        public override string ToString() { return name + "=" + value + (value2 == null ? "" : "," + value2); }
    }

    readonly List<Event> events = new List<Event>();

    public static AnalyticsServer Start(int port)
    {
        var server = new AnalyticsServer();
        server.Listen(port);
        return server;
    }

    // The events recorded so far, oldest first.
    public Event[] Events
    {
        get { lock (events) return events.ToArray(); }
    }

    protected override byte[] Answer(HttpListenerRequest request)
    {
        if (request.Url.AbsolutePath != "/collect.php") return null;
        var query = request.QueryString;
        var e = new Event { deviceId = query["deviceId"], version = query["version"], name = query["paramName"], value = query["paramValue"], value2 = query["param2Value"] };
        lock (events) events.Add(e);
        Console.WriteLine("analytics: " + e);
        return Encoding.UTF8.GetBytes("ok");
    }
}
