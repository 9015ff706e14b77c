/*
 * Tests URL resolution by URLManager and region listing by BUDDIClient against a fake directory
 * run on LocalServer. The constructor loads a certificate from an embedded resource and makes the
 * process-wide certificate check accept exactly that certificate. It then starts the server with
 * the certificate for tunnels and sets UrlCache.Proxy, so HTTPS calls are tunnelled to the server.
 * Dispose undoes these steps. Directory answers region lists, and URL lookups only for region 2.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Bentley.Discovery.Buddi.Client;
using Bentley.Tests;
using Xunit;

namespace Bentley.Discovery.Buddi.Client.Tests
{
    /// <summary>
    /// The directory service is played by a local server that the client reaches through
    /// UrlCache.Proxy: the request for https://directory.example/WebService is tunnelled to it.
    /// The service knows region 2 only.
    /// </summary>
    public class UrlDiscoveryTests : IDisposable
    {
        private readonly X509Certificate2 m_certificate;
        private readonly RemoteCertificateValidationCallback m_previousValidation;
        private readonly LocalServer m_directory;

        public UrlDiscoveryTests()
        {
            using (Stream pfx = typeof(UrlDiscoveryTests).Assembly.GetManifestResourceStream("directory.pfx"))
            using (var bytes = new MemoryStream())
            {
                pfx.CopyTo(bytes);
                m_certificate = new X509Certificate2(bytes.ToArray(), "");
            }
            m_previousValidation = ServicePointManager.ServerCertificateValidationCallback;
            // The callback is process-wide, so the previous one is saved here and restored in
            // Dispose. Comparing the hash with the thumbprint accepts this one certificate.
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                cert != null && cert.GetCertHashString() == m_certificate.Thumbprint;
            m_directory = new LocalServer(Directory, m_certificate);
            UrlCache.Proxy = new WebProxy(m_directory.Url);
        }

        private static Tuple<int, string> Directory(LocalServer.Request request)
        {
            if (request.Path == "/WebService/GetRegions")
                return Tuple.Create(200, "{\"Result\":[{\"Id\":1,\"name\":\"Production\"},{\"Id\":2,\"name\":\"Second\"}]}");
            // The query string after '?' is split into name=value pairs, e.g.
            // "url=IMS.SearchService.URL&region=2" gives url and region entries; values are not
            // URL-decoded.
            var query = request.Path.Substring(request.Path.IndexOf('?') + 1).Split('&')
                .Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            if (query["region"] != "2")
                return Tuple.Create(404, "{\"error\":\"unknown region\"}");
            // The resolved URL is the region host plus the requested key, so tests can tell which
            // key was asked for.
            return Tuple.Create(200, "{\"result\":{\"url\":\"https://region2.test/" + query["url"] + "\"}}");
        }

        public void Dispose()
        {
            UrlCache.Proxy = null;
            ServicePointManager.ServerCertificateValidationCallback = m_previousValidation;
            m_directory.Dispose();
        }

        [Fact]
        public void UrlIsResolvedForTheRegionAndThenServedFromCache()
        {
            // The repeated call for the same key and region must come from the cache, leaving a
            // single recorded request.
            string first = URLManager.GetIMSSearchServiceUrl(2);
            string second = URLManager.GetIMSSearchServiceUrl(2);

            Assert.Equal("https://region2.test/IMS.SearchService.URL", first);
            Assert.Equal(first, second);
            Assert.Equal("/WebService/GetUrl?url=IMS.SearchService.URL&region=2", Assert.Single(m_directory.Requests).Path);
        }

        [Fact]
        public void UnknownRegionOrUnreachableServiceGivesTheBuiltInDefaultAndIsNotCached()
        {
            // Region 7 gets a 404, so the built-in default is returned. Both calls reach the
            // server, giving two recorded requests, which shows the failure was not cached.
            Assert.Equal("https://ims.vendor.example/rest/DelegationSTSService", URLManager.GetSTSDelegationURL(7));
            Assert.Equal("https://ims.vendor.example/rest/DelegationSTSService", URLManager.GetSTSDelegationURL(7));
            Assert.Equal(2, m_directory.Requests.Count);

            // With the server stopped, even region 2 falls back to this key's default.
            m_directory.Dispose();
            Assert.Equal("https://ims.vendor.example/rest/ActiveSTSService", URLManager.GetSTSAuthURL(2));
        }

        [Fact]
        public void RegionsAreListedWithTheirNames()
        {
            // BUDDIClient is handed the same proxy explicitly, so its request is tunnelled too.
            var regions = new BUDDIClient { Proxy = UrlCache.Proxy }.GetRegions();

            Assert.Equal(new[] { "1 Production", "2 Second" }, regions.Select(r => r.Id + " " + r.DisplayName));
        }
    }
}
