// Stand-in for the game's receipt-check server (https://magic.example/verify.php?json=&signature=&deviceId=): answers "true" only for a purchase
// that the billing stand-in (stubs/Plugins/IAP.cs) recorded as paid, that is whose originalJson carries billing's signature, and "false" for any other.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public class ReceiptServer : HttpStandIn
{
    public struct Check
    {
        public string json;
        public bool paid;
    }

    readonly List<Check> checks = new List<Check>();

    public static ReceiptServer Start(int port)
    {
        var server = new ReceiptServer();
        server.Listen(port);
        return server;
    }

    // The purchases it was asked to check, in order, with its answers.
    public Check[] Checked
    {
        get { lock (checks) return checks.ToArray(); }
    }

    protected override byte[] Answer(HttpListenerRequest request)
    {
        if (request.Url.AbsolutePath != "/verify.php") return null;
        string json = request.QueryString["json"] ?? "";
        bool paid = request.QueryString["signature"] == IAP.Sign(json);
        lock (checks) checks.Add(new Check { json = json, paid = paid });
        return Encoding.UTF8.GetBytes(paid ? "true" : "false");
    }
}
