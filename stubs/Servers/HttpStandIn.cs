// The HTTP side that the local server stand-ins share: it listens on 127.0.0.1 at the given port and answers each
// request with the body that Answer gives, or "not found" when Answer gives none.
using System;
using System.Net;
using System.Threading.Tasks;

public abstract class HttpStandIn : IDisposable
{
    readonly HttpListener listener = new HttpListener();

    protected void Listen(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    // The body of the answer to a request, or null for a path it does not serve.
    protected abstract byte[] Answer(HttpListenerRequest request);

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            byte[] body = Answer(context.Request);
            if (body == null)
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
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
