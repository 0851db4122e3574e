// Stand-in for the game's receipt-check server (https://magic.example/verify.php?json=&signature=&deviceId=): answers "true" only for a purchase
// that the billing stand-in (stubs/Plugins/IAP.cs) recorded as paid, that is whose originalJson carries billing's signature, and "false" for any other.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class ReceiptServer : IDisposable
{
    public struct Check
    {
        public string json;
        public bool paid;
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<Check> checks = new List<Check>();

    public static ReceiptServer Start(int port)
    {
        var server = new ReceiptServer();
        server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    // The purchases it was asked to check, in order, with its answers.
    public Check[] Checked
    {
        get { lock (checks) return checks.ToArray(); }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string answer = null;
            if (context.Request.Url.AbsolutePath == "/verify.php")
            {
                string json = context.Request.QueryString["json"] ?? "";
                bool paid = context.Request.QueryString["signature"] == IAP.Sign(json);
                lock (checks) checks.Add(new Check { json = json, paid = paid });
                answer = paid ? "true" : "false";
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer ?? "");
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
