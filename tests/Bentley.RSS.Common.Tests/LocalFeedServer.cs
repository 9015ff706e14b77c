using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Bentley.RSS.Common.Tests
{
    /// <summary>
    /// A local HTTP server on 127.0.0.1 that is also the web proxy (so the reader's online check reaches it, not the
    /// internet): it answers a request for a path it serves from a file, any other path of the feed host with 404, and
    /// the online check with 200.
    /// </summary>
    public sealed class LocalFeedServer : IDisposable
    {
        /// <summary>A feed of four items (its links on this server's port, {0}).</summary>
        public const string Feed = "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Local</title>"
            + "<item><title>Release notes</title><link>http://127.0.0.1:{0}/b/release</link><pubDate>Tue, 10 Jun 2014 04:00:00 GMT</pubDate><description>&lt;b&gt;New&lt;/b&gt; release</description><category>9.0</category></item>"
            + "<item><title>Old tip</title><link>http://127.0.0.1:{0}/b/tip</link><pubDate>Thu, 12 Jun 2014 04:00:00 GMT</pubDate><description>For 8.5</description><category>8.5</category></item>"
            + "<item><title>Training week</title><link>http://127.0.0.1:{0}/w/training</link><pubDate>Wed, 11 Jun 2014 09:30:00 GMT</pubDate><description>Learn</description></item>"
            + "<item><title>Elsewhere on the site</title><link>http://127.0.0.1:{0}/x/page</link><pubDate>Fri, 13 Jun 2014 09:30:00 GMT</pubDate><description>Not a feed page</description></item>"
            + "</channel></rss>";

        private readonly TcpListener m_listener;
        private readonly string m_folder;
        private int m_feedRequests;

        public LocalFeedServer(int port, string folder)
        {
            m_folder = folder;
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public string Url(string file) { return "http://127.0.0.1:" + Port + "/rss/" + file; }

        public int FeedRequests { get { return m_feedRequests; } }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = m_listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string[] request = (reader.ReadLine() ?? "").Split(' ');
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        Uri uri = new Uri(new Uri("http://127.0.0.1:" + Port), request.Length > 1 ? request[1] : "/");
                        string status = "200 OK", body = "online";
                        if (uri.Host == "127.0.0.1")
                        {
                            Interlocked.Increment(ref m_feedRequests);
                            string file = Path.Combine(m_folder, Path.GetFileName(uri.AbsolutePath));
                            if (File.Exists(file))
                                body = File.ReadAllText(file);
                            else
                            {
                                status = "404 Not Found";
                                body = "not found";
                            }
                        }
                        byte[] content = Encoding.UTF8.GetBytes(body);
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(content, 0, content.Length);
                    }
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }

        public void Dispose()
        {
            m_listener.Stop();
        }
    }
}
