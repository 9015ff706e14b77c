using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.STS.Client.Tests
{
    /// <summary>An STS REST endpoint on this machine: answers every request with the test's status and body, and keeps what it was sent.</summary>
    internal sealed class LocalSts : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly int m_status;
        private readonly string m_body;
        public readonly List<string> Requests = new List<string>();
        public string Root { get; }

        public LocalSts(int port, int status, string body)
        {
            Root = $"http://localhost:{port}/";
            m_status = status;
            m_body = body;
            m_listener.Prefixes.Add(Root);
            m_listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_listener.GetContextAsync(); }
                catch { return; }
                using (var reader = new StreamReader(context.Request.InputStream))
                    lock (Requests) Requests.Add($"{context.Request.Url.AbsolutePath}\n{context.Request.Headers["Authorization"]}\n{reader.ReadToEnd()}");
                var bytes = Encoding.UTF8.GetBytes(m_body);
                context.Response.StatusCode = m_status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => m_listener.Close();
    }
}
