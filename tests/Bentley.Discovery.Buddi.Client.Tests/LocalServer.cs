/*
 * Runs a small HTTP/1.1 server on a free loopback port that answers one request per connection.
 * The constructor starts a background accept loop that hands each client to Serve on its own task.
 * Serve reads a request through ReadRequest and ReadLine, first upgrading a CONNECT tunnel to TLS
 * when one is asked for. It then records the request and writes the handler's status and body with
 * Connection: close. Dispose stops the listener, which makes the pending accept throw and ends the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 for the cloud clients' tests. It also acts as an HTTP
    /// proxy: a CONNECT is answered and the tunnel served over TLS with the given certificate.
    /// Every request is recorded and answered by the handler with a status and a JSON body.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        public sealed class Request
        {
            /// <summary>
            /// Method and Path are the first two space-separated fields of the request line; the
            /// HTTP version is dropped.
            /// </summary>
            public string Method, Path, Body;
            /// <summary>
            /// Header names match case-insensitively, so lookups of Expect or Content-Length work
            /// whatever case the client sends. A repeated header keeps its last value.
            /// </summary>
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Port 0 lets the system choose a free port, and Url reads the chosen one back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Func<Request, Tuple<int, string>> m_handler;
        private readonly X509Certificate2 m_tunnelCertificate;
        /// <summary>
        /// Filled from concurrent Serve tasks under a lock on the list itself.
        /// </summary>
        public readonly List<Request> Requests = new List<Request>();

        public LocalServer(Func<Request, Tuple<int, string>> handler, X509Certificate2 tunnelCertificate = null)
        {
            m_handler = handler;
            m_tunnelCertificate = tunnelCertificate;
            m_listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    // After Stop, the pending accept throws and the loop returns; that is its only
                    // exit.
                    try { client = await m_listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    // The task is not awaited, so a slow connection does not hold up the next
                    // accept.
                    var ignored = Task.Run(() => Serve(client));
                }
            });
        }

        public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    Request request = ReadRequest(stream);
                    if (request.Method == "CONNECT")
                    {
                        Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                        var ssl = new SslStream(stream);
                        // The client must accept this certificate for the tunnel, and the real
                        // request then follows inside it. m_tunnelCertificate has to be set for
                        // any client that sends CONNECT.
                        ssl.AuthenticateAsServer(m_tunnelCertificate);
                        stream = ssl;
                        request = ReadRequest(stream);
                    }
                    // For a tunnel, only the inner request is recorded, not the CONNECT.
                    lock (Requests) Requests.Add(request);
                    Tuple<int, string> reply = m_handler(request);
                    // Content-Length must be a byte count, so the body is encoded as UTF-8 before
                    // the head is written; a null body is sent empty.
                    byte[] body = Encoding.UTF8.GetBytes(reply.Item2 ?? "");
                    // Connection: close together with the exact length lets the client finish
                    // reading. The reason phrase stays "Reply" whatever the status.
                    Write(stream, "HTTP/1.1 " + reply.Item1 + " Reply\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(body, 0, body.Length);
                    stream.Flush();
                }
                catch (IOException) { }
            }
        }

        private static Request ReadRequest(Stream stream)
        {
            string[] first = ReadLine(stream).Split(' ');
            var request = new Request { Method = first[0], Path = first[1] };
            // Header lines are read until the blank line that ends the head.
            for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
            {
                int colon = line.IndexOf(':');
                request.Headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
            }
            string value;
            if (request.Headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
            int length = request.Headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
            var body = new byte[length];
            // Read may return fewer bytes than asked, so the loop continues until Content-Length
            // bytes are in. A request without that header gets an empty body.
            for (int read = 0; read < length;)
                read += stream.Read(body, read, length - read);
            request.Body = Encoding.UTF8.GetString(body);
            return request;
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            // Bytes are read one at a time and cast straight to char, so the head is treated as
            // single-byte text. CR is dropped and LF ends the line.
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                // End of stream before LF raises IOException, which Serve catches and ends the
                // connection quietly.
                if (b < 0) throw new IOException("connection closed");
                if (b != '\r') line.Append((char)b);
            }
            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            m_listener.Stop();
        }
    }
}
