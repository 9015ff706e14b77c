using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.CloudLib.Tests
{
    /// <summary>A received request: method, path with query, headers and body.</summary>
    class Received
    {
        public string Method, Path;
        public NameValueCollection Headers;
        public byte[] Body;
    }

    /// <summary>An HTTP server on 127.0.0.1 that answers each request through the test's handler.</summary>
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Func<Received, (int status, string body)> handle;
        public readonly List<Received> Requests = new List<Received>();
        public readonly string Url;

        public LocalServer(Func<Received, (int, string)> handle)
        {
            this.handle = handle;
            Url = "http://127.0.0.1:" + FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        /// <summary>A port nothing listens on (an offline server refuses the connection at once).</summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Sets a setting of the program's configuration for the process (the URL overrides that the program reads).
        /// Under Mono the first HTML encoding moves the configuration to System.Web's, which keeps one settings
        /// collection; it is made so first, so that the setting stays.
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            System.Web.HttpUtility.HtmlEncode("<");
            NameValueCollection settings = ConfigurationManager.AppSettings;
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
            settings[key] = value;
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch { return; }
                var body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                var r = new Received { Method = c.Request.HttpMethod, Path = c.Request.Url.PathAndQuery, Headers = c.Request.Headers, Body = body.ToArray() };
                lock (Requests) Requests.Add(r);
                var (status, text) = handle(r);
                byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                c.Response.StatusCode = status;
                c.Response.ContentType = "application/json";
                c.Response.AddHeader("ETag", "\"0x1\"");
                c.Response.AddHeader("Last-Modified", DateTime.UtcNow.ToString("R"));
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
