using System;
using System.Linq;
using System.Text;
using Bentley.Connect.Client.CloudLib.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>
    /// Sign-in with OIDC tokens through the client's manager: the user's licence-agreement state comes from the
    /// agreement service, and the identity service refreshes an expired access token; both are local servers that
    /// the program's URL settings point at (the usage-logging settings service answers nothing, so its defaults
    /// hold).
    /// </summary>
    public class SignInTests : IDisposable
    {
        private const string UserId = "0b7d8a52-5a3e-4c55-9d2e-3c1f7e2d9a10";

        public SignInTests()
        {
            DataFolder.Use();
        }

        public void Dispose()
        {
            Manager.GetManager().Logoff();
        }

        /// <summary>An unsigned JSON web token of the user, valid until the given time.</summary>
        internal static string Jwt(DateTime validTo, string id)
        {
            var payload = new JObject
            {
                ["sub"] = UserId,
                ["email"] = "ann@example.com",
                ["jti"] = id,
                ["exp"] = new DateTimeOffset(validTo).ToUnixTimeSeconds()
            };
            return "eyJhbGciOiJub25lIn0." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString()))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".";
        }

        private static void UseServices(string agreementUrl, string identityUrl, string settingsUrl)
        {
            LocalServer.SetAppSetting("AgreementServiceUrl", agreementUrl);
            LocalServer.SetAppSetting("IMS.FederatedAuth.Url", identityUrl + "/");
            LocalServer.SetAppSetting("UsageLoggingServices.ClientSettings.Url", settingsUrl + "/v1/ClientSettings");
            LocalServer.SetAppSetting("IMS.SearchService.URL", settingsUrl + "/");
        }

        private static (int, string) Agreement(Received request)
        {
            if (request.Path == "/rest/Agreements/1/Types/EULA/state")
                return (200, "{\"accepted\":true}");
            return (404, "{}");
        }

        [Fact]
        public void Signing_in_checks_the_users_agreement_with_the_access_token()
        {
            string access = Jwt(DateTime.UtcNow.AddHours(1), "access-1");
            using (var agreement = new LocalServer(Agreement))
            using (var settings = new LocalServer(r => (404, "{}")))
            {
                UseServices(agreement.Url, settings.Url, settings.Url);
                Manager manager = Manager.GetManager();

                int result = manager.Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id-1"), access, "refresh-1"), null, false);

                Assert.Equal((int)LOGON_ERROR.SUCCESS, result);
                Assert.True(manager.UserLoginSucceeded);
                Assert.True(manager.UserAcceptedEULA);
                Assert.Equal(UserId, manager.UserManager.UserId);
                Assert.Equal("ann@example.com", manager.UserManager.Email);
                Received check = agreement.Requests.Single();
                Assert.Equal("GET", check.Method);
                Assert.Equal("Bearer " + access, check.Headers["Authorization"]);
            }
        }

        [Fact]
        public void An_access_token_about_to_expire_is_refreshed_before_it_is_sent()
        {
            string fresh = Jwt(DateTime.UtcNow.AddHours(1), "access-2");
            using (var agreement = new LocalServer(Agreement))
            using (var settings = new LocalServer(r => (404, "{}")))
            {
                LocalServer identity = null;
                identity = new LocalServer(r =>
                {
                    if (r.Path == "/.well-known/openid-configuration")
                        return (200, new JObject { ["issuer"] = identity.Url, ["token_endpoint"] = identity.Url + "/connect/token", ["jwks_uri"] = identity.Url + "/jwks" }.ToString());
                    if (r.Path == "/jwks")
                        return (200, "{\"keys\":[]}");
                    if (r.Path == "/connect/token" && Encoding.UTF8.GetString(r.Body).Contains("refresh_token=refresh-1"))
                        return (200, new JObject { ["id_token"] = Jwt(DateTime.UtcNow.AddHours(1), "id-2"), ["access_token"] = fresh, ["refresh_token"] = "refresh-2" }.ToString());
                    return (400, "{\"error\":\"invalid_grant\"}");
                });
                using (identity)
                {
                    UseServices(agreement.Url, identity.Url, settings.Url);
                    Manager manager = Manager.GetManager();

                    int result = manager.Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddMinutes(2), "id-1"), Jwt(DateTime.UtcNow.AddMinutes(2), "access-1"), "refresh-1"), null, false);

                    Assert.Equal((int)LOGON_ERROR.SUCCESS, result);
                    Assert.Equal("Bearer " + fresh, agreement.Requests.Single().Headers["Authorization"]);
                    Assert.Equal("refresh-2", manager.UserManager.OidcTokenSet.RefreshToken);
                }
            }
        }

        [Fact]
        public void An_expired_access_token_fails_the_sign_in_and_signs_the_user_out()
        {
            using (var agreement = new LocalServer(Agreement))
            using (var settings = new LocalServer(r => (404, "{}")))
            {
                UseServices(agreement.Url, settings.Url, settings.Url);
                Manager manager = Manager.GetManager();

                int result = manager.Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(-1), "id-1"), Jwt(DateTime.UtcNow.AddMinutes(-5), "access-1"), "refresh-1"), null, false);

                Assert.Equal((int)LOGON_ERROR.FAILED_TO_GET_WSG_TOKEN, result);
                Assert.Empty(agreement.Requests);
                Assert.False(Manager.GetManager().UserLoginSucceeded);
            }
        }

        [Fact]
        public void An_offline_agreement_service_fails_the_sign_in_and_signs_the_user_out()
        {
            using (var settings = new LocalServer(r => (404, "{}")))
            {
                UseServices("http://127.0.0.1:" + LocalServer.FreePort(), settings.Url, settings.Url);
                Manager manager = Manager.GetManager();

                int result = manager.Logon(new OidcTokenSet(Jwt(DateTime.UtcNow.AddHours(1), "id-1"), Jwt(DateTime.UtcNow.AddHours(1), "access-1"), "refresh-1"), null, false);

                Assert.Equal((int)LOGON_ERROR.FAILED_TO_GET_WSG_TOKEN, result);
                Assert.NotSame(manager, Manager.GetManager());
                Assert.False(Manager.GetManager().UserLoginSucceeded);
            }
        }

        [Fact]
        public void An_offline_identity_service_fails_the_oidc_discovery_in_the_caller()
        {
            Assert.ThrowsAny<Exception>(() => Oidc.OidcUtils.GetOidcConfiguration("http://127.0.0.1:" + LocalServer.FreePort() + "/"));
        }
    }
}
