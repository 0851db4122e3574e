/*
 * Sends a map by email from a coroutine: it replaces the screenshot file, builds a message with
 * the map name as subject and the JSON as body, optionally redirects the SMTP host from an
 * environment variable, waits for the screenshot to appear, attaches it and sends. Instance points
 * to the most recently awakened component.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using UnityEngine.Networking;
using UnityEngine;

public class Email : MonoBehaviour
{
    public static Email Instance;

    private void Awake()
    {
        Instance = this;
    }
    
    public IEnumerator Send(string mapName, string mapJSON) {
        string filename = "screen.png";
        string path = Path.Combine(Application.persistentDataPath, filename);
        // Removing the old file keeps the wait loop below from seeing a stale screenshot.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        Application.CaptureScreenshot(path);
        
        MailMessage mail = new MailMessage();

        mail.From = new MailAddress ("map.sender@mail.example");
        mail.To.Add("map.reviewer@mail.example");
        mail.Subject = "MapName: " + mapName;
        mail.Body = mapJSON;
      
        SmtpClient smtpServer = new SmtpClient("smtp.gmail.com");
      
        smtpServer.Port = 587;
        // The setting GAME_HOSTS ("smtp.gmail.com=127.0.0.1:2525,...") may point the host at another address.
        foreach (string host in (System.Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(','))
        {
            // Splitting on both separators turns "host=addr:port" into three parts; other shapes,
            // including an empty variable, are skipped, and a non-numeric port makes int.Parse
            // throw.
            string[] address = host.Trim().Split('=', ':');
            if (address.Length == 3 && address[0] == smtpServer.Host)
            {
                smtpServer.Host = address[1];
                smtpServer.Port = int.Parse(address[2]);
            }
        }
        smtpServer.Credentials = new NetworkCredential("map.sender@mail.example", "SMTP_PASSWORD") as ICredentialsByHost;
        smtpServer.EnableSsl = true;
        string attachmentPath = path;

        // The screenshot is written later than the call, so the coroutine yields a frame at a time
        // until the file exists.
        while (!File.Exists(path))
            yield return null;
        Attachment attachment = new Attachment(attachmentPath);
        mail.Attachments.Add(attachment);
        // Process-wide: certificates are accepted only when there are no SSL policy errors.
        ServicePointManager.ServerCertificateValidationCallback =
            delegate(object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
            {
                return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            };

        // Sends synchronously on the main thread; an exception stops the coroutine before the
        // success log.
        smtpServer.Send(mail);
        Debug.Log("success");
    }
}
