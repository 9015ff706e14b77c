using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.OIDC.Login.Embedded.Tests
{
    /// <summary>An identity service on this machine: answers each path with the status and body the test gives, and keeps the request bodies.</summary>
    internal sealed class LocalIdentityService : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly Dictionary<string, Tuple<int, string>> m_answers = new Dictionary<string, Tuple<int, string>>();
        public readonly List<string> Bodies = new List<string>();
        public string Authority { get; }

        public LocalIdentityService(int port)
        {
            Authority = $"http://localhost:{port}";
            m_listener.Prefixes.Add(Authority + "/");
            m_listener.Start();
            Task.Run(Serve);
        }

        public LocalIdentityService Answer(string path, int status, string body)
        {
            m_answers[path] = Tuple.Create(status, body);
            return this;
        }

        /// <summary>Discovery naming this service as issuer and its token endpoint, and an empty key set.</summary>
        public LocalIdentityService WithDiscovery() =>
            Answer("/.well-known/openid-configuration", 200,
                $"{{\"issuer\":\"{Authority}\",\"token_endpoint\":\"{Authority}/connect/token\",\"jwks_uri\":\"{Authority}/jwks\",\"end_session_endpoint\":\"{Authority}/connect/endsession\"}}")
            .Answer("/jwks", 200, "{\"keys\":[]}");

        private async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_listener.GetContextAsync(); }
                catch { return; }
                using (var reader = new StreamReader(context.Request.InputStream))
                    lock (Bodies) Bodies.Add(context.Request.Url.AbsolutePath + " " + reader.ReadToEnd());
                Tuple<int, string> answer;
                if (!m_answers.TryGetValue(context.Request.Url.AbsolutePath, out answer))
                    answer = Tuple.Create(404, "<html>not found</html>");
                var bytes = Encoding.UTF8.GetBytes(answer.Item2);
                context.Response.StatusCode = answer.Item1;
                context.Response.ContentType = answer.Item2.StartsWith("{") ? "application/json" : "text/html";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => m_listener.Close();
    }
}
