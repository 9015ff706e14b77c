using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Bentley.Entitlement.Gateway.Client;
using Bentley.SelectServer.SES.ApiContracts;
using Xunit;

namespace Bentley.Entitlement.Gateway.Client.Tests
{
    /// <summary>
    /// The entitlement gateway's facade client against a small HTTP server on this machine that, like the
    /// gateway stand-in, refuses every entitlement.
    /// </summary>
    public class FacadeClientTests
    {
        class Received
        {
            public string Method, PathAndQuery, Authorization, Body;
        }

        static string FreeUrl()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "http://127.0.0.1:" + port + "/gateway/";
        }

        /// <summary>
        /// Answers one request with the status and body given, and records what came in.
        /// </summary>
        static async Task<T> WithServer<T>(int status, string body, List<Received> received, Func<string, Task<T>> call)
        {
            string url = FreeUrl();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var serve = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                using (var reader = new StreamReader(ctx.Request.InputStream))
                    received.Add(new Received { Method = ctx.Request.HttpMethod, PathAndQuery = ctx.Request.Url.PathAndQuery, Authorization = ctx.Request.Headers["Authorization"], Body = reader.ReadToEnd() });
                var bytes = System.Text.Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            });
            try
            {
                return await call(url);
            }
            finally
            {
                await Task.WhenAny(serve, Task.Delay(2000));
                listener.Close();
            }
        }

        [Fact]
        public async Task EntitlementCheckIsRefused()
        {
            var received = new List<Received>();
            var refusal = await WithServer(403, "{\"message\":\"not entitled\"}", received, url =>
            {
                var client = new FacadeClient(url, new AuthData("Bearer tok", TokenAuthScheme.Bearer));
                return Assert.ThrowsAsync<GatewayException>(() => client.CheckEntitlementAsync(new EntitlementCheckRequestData()));
            });

            Assert.Equal(HttpStatusCode.Forbidden, refusal.StatusCode);
            Assert.Contains("not entitled", refusal.ResponseContent);
            var got = Assert.Single(received);
            Assert.Equal("POST", got.Method);
            Assert.Equal("/gateway/api/SelectServer/CheckEntitlement", got.PathAndQuery);
            Assert.Equal("Bearer tok", got.Authorization);
            Assert.Equal("{}", got.Body);
        }

        [Fact]
        public async Task ActivationKeyLookupAsksForTheKey()
        {
            var received = new List<Received>();
            var reply = await WithServer(200, "{}", received, url =>
                new FacadeClient(url, new AuthData("tok", TokenAuthScheme.Token)).ActivationKeyLookupAsync("KEY-1"));

            Assert.NotNull(reply);
            var got = Assert.Single(received);
            Assert.Equal("GET", got.Method);
            Assert.Equal("/gateway/api/SelectServer/KeyLookup?activationKey=KEY-1", got.PathAndQuery);
            Assert.Equal("Token tok", got.Authorization);
        }

        [Fact]
        public async Task LicensingModeFailsOnAnEmptyReplyAnExpiredTokenAndAnUnreachableGateway()
        {
            var received = new List<Received>();
            var empty = await WithServer(200, "", received, url =>
                Assert.ThrowsAsync<GatewayException>(() => new FacadeClient(url, new AuthData("tok", TokenAuthScheme.Bearer)).GetLicensingModeAsync("KEY-1")));
            Assert.Equal("Response body is empty", empty.Message);

            var expired = new AuthData("tok", TokenAuthScheme.Bearer) { TokenValidTo = DateTime.UtcNow.AddMinutes(-1) };
            var ex = await Assert.ThrowsAsync<ArgumentException>(() => new FacadeClient(FreeUrl(), expired).GetLicensingModeAsync("KEY-1"));
            Assert.Equal("Expired token was supplied", ex.Message);

            await Assert.ThrowsAsync<HttpRequestException>(() => new FacadeClient(FreeUrl(), new AuthData("tok", TokenAuthScheme.Bearer)).GetLicensingModeAsync("KEY-1"));
        }

        [Fact]
        public async Task RequestStatusAsksForTheIdUnderItsRoute()
        {
            var received = new List<Received>();
            await WithServer(200, "{}", received, url =>
                new AdminEntitlementClient(url, new AuthData("tok", TokenAuthScheme.Bearer)).GetRequestStatus("42"));

            Assert.Equal("/gateway/entitlement/api/GetRequestStatus/42", Assert.Single(received).PathAndQuery);
        }

        [Fact]
        public async Task LoggingClientGivesTheSendFailureItself()
        {
            var client = new HttpClient(new HttpClientLoggingHandler(new HttpClientHandler()));
            await Assert.ThrowsAsync<HttpRequestException>(() => client.GetAsync(FreeUrl()));
        }
    }
}
