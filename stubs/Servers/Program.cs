// Starts the local stand-ins for the outside servers on the ports that GAME_HOSTS names for their hosts, e.g.
// GAME_HOSTS="magic.example=127.0.0.1:8081,analytics.example=127.0.0.1:8082,smtp.gmail.com=127.0.0.1:2525,
// bundles.example=127.0.0.1:8083", and runs until stopped.
using System;
using System.Collections.Generic;
using System.Threading;

static class Program
{
	static void Main()
	{
		var ports = new Dictionary<string, int>();
		foreach (var entry in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var parts = entry.Split('=');
			ports[parts[0].Trim()] = int.Parse(parts[1].Substring(parts[1].LastIndexOf(':') + 1));
		}
		var servers = new List<IDisposable>();
		if (ports.ContainsKey("magic.example")) servers.Add(ReceiptServer.Start(ports["magic.example"]));
		if (ports.ContainsKey("analytics.example")) servers.Add(AnalyticsServer.Start(ports["analytics.example"]));
		if (ports.ContainsKey("smtp.gmail.com")) servers.Add(SmtpServer.Start(ports["smtp.gmail.com"]));
		if (ports.ContainsKey("bundles.example")) servers.Add(BundleServer.Start(ports["bundles.example"]));
		Console.WriteLine("serving " + string.Join(", ", ports.Keys));
		Thread.Sleep(Timeout.Infinite);
	}
}
