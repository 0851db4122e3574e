// Stand-in for the SMTP server the level editor mails its maps through (smtp.gmail.com:587, reached through GAME_HOSTS): takes mail
// over SMTP with STARTTLS and AUTH LOGIN and keeps each message with its attachments, printing a line for it. Its certificate, for 127.0.0.1, is made at start
// and trusted by this user while the server runs, so the client's own certificate check passes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Unlike a real mail server it relays nothing and checks no credentials, and its EHLO reply offers
/// only STARTTLS before TLS and only AUTH LOGIN after it, where a real server lists more of its
/// extensions.
/// </summary>
public class SmtpServer : IDisposable
{
    public class Message
    {
        public string user;
        public string from;
        public List<string> to = new List<string>();
        public string subject;
        public string body;
        public Dictionary<string, byte[]> attachments = new Dictionary<string, byte[]>();
    }

    readonly TcpListener listener;
    readonly X509Certificate2 certificate;
    readonly List<Message> messages = new List<Message>();

    SmtpServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        using (var rsa = RSA.Create(2048))
        {
            var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        }
        using (var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            root.Open(OpenFlags.ReadWrite);
            // One left trusted by a server that was killed would make the chain of this one fail.
            root.RemoveRange(root.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=127.0.0.1", false));
            root.Add(X509CertificateLoader.LoadCertificate(certificate.RawData));
        }
    }

    public static SmtpServer Start(int port)
    {
        var server = new SmtpServer(port);
        server.listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    // The messages it took, in order.
    public Message[] Messages
    {
        get { lock (messages) return messages.ToArray(); }
    }

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Session(client));
        }
    }

    // One connection: greeting, EHLO, STARTTLS, EHLO again, AUTH LOGIN, then MAIL, RCPT and DATA until QUIT.
    void Session(TcpClient client)
    {
        using (client)
        {
            Stream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            Action<string> reply = line => { var bytes = Encoding.ASCII.GetBytes(line + "\r\n"); stream.Write(bytes, 0, bytes.Length); stream.Flush(); };
            var message = new Message();
            try
            {
                reply("220 127.0.0.1 ESMTP");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    if (verb == "EHLO" || verb == "HELO")
                    {
                        reply("250-127.0.0.1");
                        reply(stream is SslStream ? "250 AUTH LOGIN" : "250 STARTTLS");
                    }
                    else if (verb == "STARTTLS")
                    {
                        reply("220 Ready to start TLS");
                        var tls = new SslStream(stream);
                        tls.AuthenticateAsServer(certificate);
                        stream = tls;
                        reader = new StreamReader(stream, Encoding.ASCII);
                    }
                    else if (verb == "AUTH")
                    {
                        string[] words = line.Split(' ');
                        if (words.Length < 3)
                        {
                            reply("334 VXNlcm5hbWU6");
                            words = new[] { "", "", reader.ReadLine() };
                        }
                        message.user = Encoding.UTF8.GetString(Convert.FromBase64String(words[2]));
                        reply("334 UGFzc3dvcmQ6");
                        // The password line is read and dropped, so any password is accepted,
                        // where a real server rejects wrong credentials with an error reply.
                        reader.ReadLine();
                        reply("235 2.7.0 Authentication successful");
                    }
                    else if (verb == "MAIL")
                    {
                        message.from = Address(line);
                        reply("250 OK");
                    }
                    else if (verb == "RCPT")
                    {
                        message.to.Add(Address(line));
                        reply("250 OK");
                    }
                    else if (verb == "DATA")
                    {
                        // DATA is taken even when no MAIL or RCPT came first, where a real server
                        // answers such an order with a 503 error.
                        reply("354 End data with <CR><LF>.<CR><LF>");
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        Read(message, data.ToString());
                        lock (messages) messages.Add(message);
                        Console.WriteLine("mail: \"" + message.subject + "\" from " + message.from + " to " + string.Join(", ", message.to) + ", attached " + string.Join(", ", message.attachments.Keys));
                        message = new Message { user = message.user };
                        reply("250 OK");
                    }
                    else if (verb == "QUIT")
                    {
                        reply("221 Bye");
                        return;
                    }
                    else
                    {
                        reply(verb == "RSET" || verb == "NOOP" ? "250 OK" : "502 Command not implemented");
                    }
                }
            }
            catch (Exception) { }
        }
    }

    static string Address(string line)
    {
        int start = line.IndexOf('<'), end = line.IndexOf('>');
        return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
    }

    // The subject, the text body and the attachments of a MIME message, one level of multipart deep.
    static void Read(Message message, string mime)
    {
        var headers = Headers(mime, out string content);
        message.subject = Header(headers, "Subject");
        string type = Header(headers, "Content-Type");
        int boundaryAt = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
        if (boundaryAt < 0)
        {
            message.body = Encoding.UTF8.GetString(Body(headers, content));
            return;
        }
        string boundary = "--" + type.Substring(boundaryAt + 9).Split(';')[0].Trim('"', ' ');
        foreach (string part in content.Split(new[] { boundary }, StringSplitOptions.None))
        {
            if (!part.StartsWith("\r\n") || !part.Contains("\r\n\r\n")) continue;
            var partHeaders = Headers(part.Substring(2), out string partContent);
            string disposition = Header(partHeaders, "Content-Disposition") + ";" + Header(partHeaders, "Content-Type");
            int nameAt = disposition.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
            if (nameAt >= 0)
                message.attachments[disposition.Substring(nameAt + 5).Split(';')[0].Trim('"', ' ')] = Body(partHeaders, partContent);
            else if (message.body == null)
                message.body = Encoding.UTF8.GetString(Body(partHeaders, partContent));
        }
    }

    static Dictionary<string, string> Headers(string text, out string content)
    {
        int end = text.IndexOf("\r\n\r\n");
        content = end < 0 ? "" : text.Substring(end + 4);
        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string name = null;
        foreach (string line in (end < 0 ? text : text.Substring(0, end)).Split(new[] { "\r\n" }, StringSplitOptions.None))
        {
            if ((line.StartsWith(" ") || line.StartsWith("\t")) && name != null) headers[name] += " " + line.Trim();
            else if (line.IndexOf(':') > 0) headers[name = line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
        }
        return headers;
    }

    static string Header(Dictionary<string, string> headers, string name)
    {
        return headers.TryGetValue(name, out string value) ? value : "";
    }

    // The content as its Content-Transfer-Encoding gives it: base64, quoted-printable, or the text itself.
    static byte[] Body(Dictionary<string, string> headers, string content)
    {
        string encoding = Header(headers, "Content-Transfer-Encoding").ToLowerInvariant();
        if (encoding == "base64") return Convert.FromBase64String(content.Replace("\r\n", "").Trim());
        string text = content.TrimEnd('\r', '\n');
        if (encoding != "quoted-printable") return Encoding.UTF8.GetBytes(text);
        var bytes = new List<byte>();
        text = text.Replace("=\r\n", "");
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '=' && i + 2 < text.Length) { bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16)); i += 2; }
            else bytes.Add((byte)text[i]);
        }
        return bytes.ToArray();
    }

    public void Dispose()
    {
        listener.Stop();
        using (var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            root.Open(OpenFlags.ReadWrite);
            root.Remove(X509CertificateLoader.LoadCertificate(certificate.RawData));
        }
    }
}
