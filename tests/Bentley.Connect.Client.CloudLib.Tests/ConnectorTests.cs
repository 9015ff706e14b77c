using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Connect.Client.CloudLib.Tests
{
    /// <summary>
    /// The cloud connectors against a local server: the credentials they send, the answers they accept, and what
    /// an offline server, an expired token and an error status give.
    /// </summary>
    public class ConnectorTests
    {
        /// <summary>The WSG connector with its filter query open to the test.</summary>
        class ProjectQuery : WSGConnector
        {
            public ProjectQuery(string url, SecurityToken token) : base(url, token) { }
            public JObject Filter(string objectUrl, string filter) => FilterObject(objectUrl, filter);
        }

        static SecurityToken Token(DateTime validTo)
        {
            var document = new XmlDocument();
            document.LoadXml("<Assertion xmlns=\"urn:oasis:names:tc:SAML:1.0:assertion\" AssertionID=\"a1\"/>");
            return new GenericXmlSecurityToken(document.DocumentElement, null, validTo.AddHours(-2), validTo, null, null, null);
        }

        [Fact]
        public void Projects_are_filtered_on_the_gateway_with_the_users_token()
        {
            using (var server = new LocalServer(r => (200, "{\"instances\":[{\"instanceId\":\"p1\",\"properties\":{\"Name\":\"Bridge\"}}]}")))
            using (var connector = new ProjectQuery(server.Url, Token(DateTime.UtcNow.AddHours(1))))
            {
                JObject result = connector.Filter(server.Url + "/v2.5/Repositories/Projects/Project", "Name+eq+'Bridge'");

                Assert.Equal("p1", (string)result["instances"][0]["instanceId"]);
                Received request = server.Requests.Single();
                Assert.Equal("/v2.5/Repositories/Projects/Project?$filter=Name+eq+'Bridge'", request.Path);
                string authorization = request.Headers["Authorization"];
                Assert.StartsWith("Token ", authorization);
                Assert.Contains("AssertionID=\"a1\"", Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))));
            }
        }

        [Fact]
        public void An_error_status_is_thrown_with_its_code()
        {
            using (var server = new LocalServer(r => (404, "{\"errorMessage\":\"no such class\"}")))
            using (var connector = new ProjectQuery(server.Url, Token(DateTime.UtcNow.AddHours(1))))
            {
                var error = Assert.Throws<WSGException>(() => connector.Filter(server.Url + "/v2.5/Repositories/Projects/Nothing", "x"));
                Assert.Equal(404, error.Code);
                Assert.Contains("no such class", error.Message);
            }
        }

        [Fact]
        public void An_offline_gateway_fails_the_query()
        {
            string offline = "http://127.0.0.1:" + LocalServer.FreePort();
            using (var connector = new ProjectQuery(offline, Token(DateTime.UtcNow.AddHours(1))))
            {
                var error = Assert.Throws<AggregateException>(() => connector.Filter(offline + "/v2.5/Repositories/Projects/Project", "x"));
                Assert.IsType<HttpRequestException>(error.InnerException);
            }
        }

        [Fact]
        public void An_expired_token_is_refused_before_any_request()
        {
            using (var server = new LocalServer(r => (200, "{}")))
            using (var connector = new ProjectQuery(server.Url, Token(DateTime.UtcNow.AddMinutes(-1))))
            {
                Assert.Throws<SecurityTokenExpiredException>(() => connector.Filter(server.Url + "/v2.5/Repositories/Projects/Project", "x"));
                Assert.Empty(server.Requests);
            }
        }

        [Fact]
        public void Learning_content_is_searched_with_the_token_of_the_token_function()
        {
            using (var server = new LocalServer(r => (200, "[{\"Title\":\"Bridge design basics\",\"CourseLevel\":\"Fundamental\"}]")))
            {
                LocalServer.SetAppSetting("CCAdvisorContentService.URL", server.Url);
                using (var connector = new AdvisorServiceConnector(() => "jwt-1") { TokenAuthenticationScheme = "Bearer" })
                {
                    List<ILearnItem> found = connector.GetLearnSearchResults("bridge deck", "en", new List<int> { 1000, 2000 }).Result;

                    var item = Assert.IsType<LearnItem>(Assert.Single(found));
                    Assert.Equal("Bridge design basics", item.Title);
                    Received request = server.Requests.Single();
                    Assert.Equal("/api/v1/Search/learn?Criteria=bridge%20deck&Language=en&ProductIds=1000,2000", request.Path);
                    Assert.Equal("Bearer jwt-1", request.Headers["Authorization"]);
                }
            }
        }

        [Fact]
        public void A_client_setting_is_read_once_and_then_served_from_the_cache()
        {
            string name = "Sync.Interval." + Guid.NewGuid().ToString("N");
            using (var server = new LocalServer(r => r.Path.EndsWith("/" + name)
                ? (200, "{\"clientSetting\":{\"Name\":\"" + name + "\",\"Value\":\"15\"}}")
                : (404, "{\"status\":\"Failure\",\"message\":\"Setting not found\"}")))
            {
                LocalServer.SetAppSetting("UsageLoggingServices.ClientSettings.Url", server.Url + "/v1/ClientSettings");
                var settings = new ClientSettingsConnector(() => null);

                Assert.Equal(15, settings.GetIntSetting(name, 5));
                Assert.Equal(15, settings.GetIntSetting(name, 5));
                Assert.Single(server.Requests);
                Assert.Equal(7, settings.GetIntSetting("Missing." + name, 7));
                Assert.False(settings.Exists("Missing." + name));
            }
        }

        [Fact]
        public void An_offline_settings_service_gives_the_default()
        {
            LocalServer.SetAppSetting("UsageLoggingServices.ClientSettings.Url", "http://127.0.0.1:" + LocalServer.FreePort() + "/v1/ClientSettings");
            var settings = new ClientSettingsConnector(() => null);

            Assert.Equal("fallback", settings.GetSetting("Offline." + Guid.NewGuid().ToString("N"), "fallback"));
        }
    }
}
