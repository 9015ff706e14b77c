using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace LocalHttp
{
    /// <summary>A received request: method, path with query, headers and body.</summary>
    class Received
    {
        public string Method, Path;
        public WebHeaderCollection Headers;
        public byte[] Body;
        public string Text => Encoding.UTF8.GetString(Body);
    }

    /// <summary>An HTTP server on 127.0.0.1 that answers each request through the test's handler (binary bodies kept as sent).</summary>
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Func<Received, (int status, string type, byte[] body)> handle;
        public readonly List<Received> Requests = new List<Received>();
        public readonly string Url;

        public LocalServer(Func<Received, (int, string, byte[])> handle)
        {
            this.handle = handle;
            Url = "http://127.0.0.1:" + FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public static (int, string, byte[]) Json(string json, int status = 200) => (status, "application/json", Encoding.UTF8.GetBytes(json));

        /// <summary>A port nothing listens on (an offline server answers at once with a refused connection).</summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch { return; }
                var body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                var r = new Received { Method = c.Request.HttpMethod, Path = c.Request.Url.PathAndQuery, Headers = (WebHeaderCollection)c.Request.Headers, Body = body.ToArray() };
                lock (Requests) Requests.Add(r);
                var (status, type, bytes) = handle(r);
                c.Response.StatusCode = status;
                if (type != null) c.Response.ContentType = type;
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
