/*
 * Drives the REST authentication helper against local servers that record each request and answer
 * with a chosen status and body. The tests check the shape of the login and token-registration
 * requests, which failures reach the caller as exceptions and which come back as null or false,
 * and how role replies map to a boolean.
 */
using System;
using System.Net;
using System.Text;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Tests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Cloud.ThickClient.Tests
{
    /// <summary>
    /// The token service is a local server; its addresses reach the helper through the helper's
    /// own service-URL settings.
    /// </summary>
    public class ImsTests
    {
        /// <summary>
        /// Sent as AppliesTo in login requests and as Realm when a token is registered.
        /// </summary>
        private const string RelyingParty = "sso://wsfed_desktop/APP_ID";

        [Fact]
        public void LoginTokenRequestCarriesTheCredentialsAndTheRelyingParty()
        {
            // Every request gets 401, and the helper answers with null rather than throwing.
            using (var sts = new LocalServer(r => Tuple.Create(401, "{}")))
            using (var helper = new RESTAuthHelper(RelyingParty) { LoginServiceUrl = sts.Url + "/rest/ActiveSTSService" })
            {
                Assert.Null(helper.GetLoginToken("user@firm.test", "secret", new ClientProperties("app-7")));

                LocalServer.Request request = Assert.Single(sts.Requests);
                Assert.Equal("POST /rest/ActiveSTSService/json/IssueEx", request.Method + " " + request.Path);
                // Basic scheme: Base64 of the UTF-8 bytes of user, colon, password.
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user@firm.test:secret")), request.Headers["Authorization"]);
                JObject body = JObject.Parse(request.Body);
                Assert.Equal(RelyingParty, (string)body["AppliesTo"]);
                Assert.Equal(240, (int)body["Lifetime"]);
                Assert.Equal("app-7", (string)body["AppId"]);
            }
        }

        [Fact]
        public void UnreachableServiceAndMalformedReplyReachTheCaller()
        {
            string closedUrl;
            // The server is disposed at once, so its URL refuses connections and the helper raises
            // a WebException with ConnectFailure status.
            using (var closed = new LocalServer(r => null)) closedUrl = closed.Url;
            using (var helper = new RESTAuthHelper(RelyingParty) { LoginServiceUrl = closedUrl })
                Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.Throws<WebException>(() => helper.GetLoginToken("user@firm.test", "secret")).Status);

            // A 200 reply whose body is not JSON surfaces as a JsonReaderException or a subtype of
            // it, hence ThrowsAny.
            using (var sts = new LocalServer(r => Tuple.Create(200, "<RequestSecurityTokenResponse")))
            using (var helper = new RESTAuthHelper(RelyingParty) { LoginServiceUrl = sts.Url })
                Assert.ThrowsAny<JsonReaderException>(() => helper.GetLoginToken("user@firm.test", "secret"));
        }

        [Fact]
        public void RegisteredTokenGivesTheServiceKey()
        {
            using (var helperService = new LocalServer(r => Tuple.Create(200, "\"handle-1\"")))
            using (var helper = new RESTAuthHelper(RelyingParty) { RegisterTokenServiceUrl = helperService.Url + "/rest/STSHelperService" })
            {
                // The reply is the JSON string "handle-1"; the helper returns its content without
                // the quotes.
                Assert.Equal("handle-1", helper.RegisterToken("<Assertion/>", "https://portal.test", "key-1"));

                LocalServer.Request request = Assert.Single(helperService.Requests);
                Assert.Equal("/rest/STSHelperService/json/RegisterToken", request.Path);
                JObject body = JObject.Parse(request.Body);
                Assert.Equal(new[] { RelyingParty, "key-1", "<Assertion/>", "https://portal.test" },
                    new[] { (string)body["Realm"], (string)body["TokenKey"], (string)body["TokenXml"], (string)body["TargetRealm"] });
            }
        }

        [Fact]
        public void RoleMembershipIsTrueOnlyForAnExplicitTrue()
        {
            Guid user = Guid.NewGuid(), role = Guid.NewGuid(), otherRole = Guid.NewGuid();
            // The role check reaches the login server's host under a path of its own, not under
            // the /rest/ActiveSTSService address set below.
            string rolePath = "/services/bentleyconnectservice/rest/json/IsUserInRole/" + user + "/";
            using (var sts = new LocalServer(r =>
                r.Path == rolePath + role ? Tuple.Create(200, "\"true\"") :
                r.Path == rolePath + otherRole ? Tuple.Create(200, "\"unknown\"") : Tuple.Create(500, "{}")))
            using (var helper = new RESTAuthHelper(RelyingParty) { LoginServiceUrl = sts.Url + "/rest/ActiveSTSService" })
            {
                Assert.True(helper.IsUserInRole(user, role));
                Assert.False(helper.IsUserInRole(user, otherRole));
                Assert.False(helper.IsUserInRole(Guid.NewGuid(), role));
                Assert.False(helper.IsUserInRole(Guid.Empty, role));
                // Three requests, not four: the Guid.Empty user gets false without a call, the
                // unknown user gets a 500, and the "unknown" reply, like the 500, gives false.
                Assert.Equal(3, sts.Requests.Count);
            }
        }
    }
}
