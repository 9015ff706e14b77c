using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Bentley.OIDC.Login.Embedded.Tests
{
    /// <summary>The helper's refresh in an application domain whose configuration is this assembly's App.config (it names the identity service, port 5700).</summary>
    public class RefreshRunner : MarshalByRefObject
    {
        public string Refresh(string refreshToken, string clientId) => OIDCTokenHelper.RefreshTokenAsync(refreshToken, clientId).GetAwaiter().GetResult();
    }

    /// <summary>Token refresh and discovery through OIDCTokenHelper against an identity service in the test.</summary>
    public class OIDCTokenHelperTests
    {
        private static readonly Lazy<RefreshRunner> s_runner = new Lazy<RefreshRunner>(() =>
        {
            var tests = typeof(RefreshRunner).Assembly;
            var domain = AppDomain.CreateDomain("refresh", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" });
            return (RefreshRunner)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(RefreshRunner).FullName);
        });

        private const string NewTokens = "{\"access_token\":\"at-2\",\"refresh_token\":\"rt-2\",\"token_type\":\"Bearer\",\"expires_in\":3600}";

        [Fact]
        public void RefreshToken_SpendsRefreshTokenAtDiscoveredTokenEndpoint()
        {
            using (var ims = new LocalIdentityService(5700).WithDiscovery().Answer("/connect/token", 200, NewTokens))
            {
                string raw = s_runner.Value.Refresh("rt-1", "client-a");

                Assert.Equal(NewTokens, raw);
                string form = ims.Bodies.Single(b => b.StartsWith("/connect/token "));
                Assert.Contains("grant_type=refresh_token", form);
                Assert.Contains("refresh_token=rt-1", form);
            }
        }

        [Fact]
        public void RefreshToken_RefusedOrUnreachable_GivesEmpty()
        {
            using (var ims = new LocalIdentityService(5700).WithDiscovery().Answer("/connect/token", 400, "{\"error\":\"invalid_grant\"}"))
                Assert.Equal("", s_runner.Value.Refresh("spent", "client-a"));
            // no service listening: discovery fails, so there is no token endpoint to call
            Assert.Equal("", s_runner.Value.Refresh("rt-1", "client-a"));
        }

        [Fact]
        public async Task OidcConfiguration_ReadsDiscoveryDocument_AndFailsOnNonJsonAnswer()
        {
            using (var ims = new LocalIdentityService(5701).WithDiscovery())
            {
                var config = await OIDCTokenHelper.GetOidcConfigurationAsync(ims.Authority + "/");
                Assert.Equal(ims.Authority + "/connect/token", config["token_endpoint"]);
                Assert.Equal(ims.Authority, config["issuer"]);
            }
            using (var ims = new LocalIdentityService(5702))
                await Assert.ThrowsAsync<ArgumentException>(() => OIDCTokenHelper.GetOidcConfigurationAsync(ims.Authority + "/"));
        }
    }
}
