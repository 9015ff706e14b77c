/*
 * Runs the usage-logging client against an HttpListener on a free loopback port. LocalUrls hands
 * that URL to the client and records which URL keys it asks for. WithServer serves one request in
 * the background, records its method, path, Authorization header and body, answers with a chosen
 * status and JSON, and returns whatever the call produced. The tests cover a successful post with
 * its bearer header and short JSON field names, rejection of an incomplete entry before any URL
 * lookup, and the exceptions for a server error and for a port with no listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.UsageLogging.Client.Tests
{
    /// <summary>
    /// The usage-logging client against a small HTTP server on this machine; the URL reaches the client
    /// through its BUDDI provider, as the program hands it in.
    /// </summary>
    public class PostingTests
    {
        class LocalUrls : IBUDDIProvider
        {
            public string Url;
            public List<string> Keys = new List<string>();
            public string GetUrl(string urlKey, int? buddiRegionCode = null, string defaultUrlValue = null)
            {
                // Recorded so tests can see whether, and for which key, the client looked up its
                // URL.
                Keys.Add(urlKey);
                return Url;
            }
        }

        class Received
        {
            public string Method, Path, Authorization, Body;
        }

        static int FreePort()
        {
            // Port 0 lets the system pick an unused port, which is read and then released for the
            // caller to use.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Serves one request with the given status and body, and hands back what it received.
        /// </summary>
        static async Task<T> WithServer<T>(int status, string responseBody, Func<string, Task<T>> call, List<Received> received)
        {
            // HttpListener prefixes must end with a slash; the path is where the client is
            // expected to post.
            string url = "http://127.0.0.1:" + FreePort() + "/api/v1/usage/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The server runs on its own task so the client call below can await the response.
            var serve = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                using (var reader = new StreamReader(ctx.Request.InputStream))
                    received.Add(new Received { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath, Authorization = ctx.Request.Headers["Authorization"], Body = reader.ReadToEnd() });
                var bytes = System.Text.Encoding.UTF8.GetBytes(responseBody);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it and ends the request.
                ctx.Response.Close();
            });
            try
            {
                return await call(url);
            }
            finally
            {
                // Waits for the serving task, but at most two seconds, because a call that fails
                // before sending leaves GetContextAsync waiting; closing the listener then ends
                // it.
                await Task.WhenAny(serve, Task.Delay(2000));
                listener.Close();
            }
        }

        /// <summary>
        /// A complete entry; each call draws new identifiers.
        /// </summary>
        static UsageLogEntry Entry()
        {
            return new UsageLogEntry
            {
                ImsUserId = Guid.NewGuid(),
                HostName = "host1",
                PolicyFileId = Guid.NewGuid(),
                SecurableId = "sec-1",
                ProductId = 1000,
                FeatureString = "F1",
                UsageType = "Production",
                Version = 10000000001,
                CorrelationId = Guid.NewGuid(),
                EventTimeUtc = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc),
            };
        }

        [Fact]
        public async Task UsagePostSendsTheEntryToThePostingUrl()
        {
            var urls = new LocalUrls();
            var received = new List<Received>();
            var entry = Entry();
            var requestId = Guid.NewGuid();

            var response = await WithServer(200, "{\"status\":\"Success\",\"reqID\":\"" + requestId + "\",\"msg\":\"ok\"}", url =>
            {
                urls.Url = url;
                var client = new UlasClient("abc", TokenAuthScheme.Bearer, new UlasClientOptions(urls));
                return client.PostClientLogAsync(entry);
            }, received);

            Assert.Equal(requestId, response.RequestId);
            Assert.Equal(LogPostingResponseStatus.Success, response.Status);
            // The client is expected to ask the URL provider for this key before posting.
            Assert.Contains("UsageLoggingServices.RealtimeLogging.Url", urls.Keys);
            var got = Assert.Single(received);
            Assert.Equal("POST", got.Method);
            Assert.Equal("/api/v1/usage/", got.Path);
            Assert.Equal("Bearer abc", got.Authorization);
            var body = JObject.Parse(got.Body);
            // The body uses short field names, for example corID for CorrelationId and hID for
            // HostName.
            Assert.Equal(entry.CorrelationId, (Guid)body["corID"]);
            Assert.Equal("host1", (string)body["hID"]);
            Assert.Equal(1000, (int)body["prdid"]);
            Assert.Equal(entry.ImsUserId, (Guid)body["imsID"]);
            Assert.Equal("Production", (string)body["uType"]);
        }

        [Fact]
        public async Task UsagePostRefusesAnIncompleteEntryBeforeSending()
        {
            var urls = new LocalUrls { Url = "http://127.0.0.1:" + FreePort() + "/" };
            var client = new UlasClient("abc", TokenAuthScheme.Bearer, new UlasClientOptions(urls));
            var entry = Entry();
            // An empty correlation id, and below a whitespace host name, are refused with
            // ArgumentException.
            entry.CorrelationId = Guid.Empty;

            var ex = await Assert.ThrowsAsync<ArgumentException>(() => client.PostClientLogAsync(entry));
            Assert.Contains("CorrelationId", ex.Message);
            entry = Entry();
            entry.HostName = " ";
            await Assert.ThrowsAsync<ArgumentException>(() => client.PostClientLogAsync(entry));
            // No URL key was asked for, so the checks run before the client looks up where to
            // send.
            Assert.Empty(urls.Keys);
        }

        [Fact]
        public async Task UsagePostReportsServerErrorsAndAnUnreachableServer()
        {
            var urls = new LocalUrls();
            var received = new List<Received>();
            var fault = await WithServer(500, "{\"error\":\"down\"}", url =>
            {
                urls.Url = url;
                var client = new UlasClient("abc", TokenAuthScheme.Bearer, new UlasClientOptions(urls));
                // ThrowsAsync returns the exception, which WithServer passes back as its result.
                return Assert.ThrowsAsync<UlasClientException>(() => client.PostClientLogAsync(Entry()));
            }, received);
            Assert.Equal(HttpStatusCode.InternalServerError, fault.StatusCode);
            Assert.Contains("down", fault.ResponseContent);

            // A freshly freed port with no listener refuses the connection, which surfaces as
            // HttpRequestException rather than the client's own exception.
            urls.Url = "http://127.0.0.1:" + FreePort() + "/";
            var unreachable = new UlasClient("abc", TokenAuthScheme.Bearer, new UlasClientOptions(urls));
            await Assert.ThrowsAsync<HttpRequestException>(() => unreachable.PostClientLogAsync(Entry()));
        }
    }
}
