using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Bentley.STS.Client.Helpers;
using Bentley.STS.Entity;
using Xunit;

namespace Bentley.STS.Client.Tests
{
    /// <summary>The IMS token exchange (ADFS_SSO over SSOHelper's REST call) against an STS in the test (ports 5710-5711).</summary>
    public class TokenExchangeTests
    {
        private const string ActAs = "<saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:1.0:assertion\" AssertionID=\"_a1\" />";

        private static void Configure(string root)
        {
            ADFS_SSO.WSTrustWindowsEndpoint = "https://localhost/adfs/services/trust/13/windows";
            ADFS_SSO.STSIdentifierUri = "urn:ims";
            ADFS_SSO.STSRoot = root;
            ADFS_SSO.STSRestEndpointRelative = "/sts/rest";
            ADFS_SSO.STSCertificates = new List<ImsCertificate> { new ImsCertificate { IssuerName = "urn:ims", Thumbprint = "00" } };
        }

        [Fact]
        public void ExchangePostsTheRequestWithDefaults_AndGivesNoPrincipalWhenNoTokenComesBack()
        {
            using (var sts = new LocalSts(5710, 200, "{\"TokenType\":\"urn:oasis:names:tc:SAML:1.0:assertion\",\"RequestedSecurityToken\":null}"))
            {
                Configure(sts.Root);
                var rst = new RequestSecurityToken { AppliesTo = "urn:rp", ActAs = ActAs, Lifetime = 30 };

                Assert.Null(ADFS_SSO.GetLoggedInUserClaims("user:secret", rst));

                string[] request = sts.Requests.Single().Split('\n');
                Assert.Equal("/sts/rest/Json/IssueEx", request[0]);
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:secret")), request[1]);
                Assert.Contains("\"AppliesTo\":\"urn:rp\"", request[2]);
                Assert.Contains("\"KeyType\":\"Bearer\"", request[2]);
                Assert.Contains("\"BootstrapTokenFormat\":\"SAML\"", request[2]);
                Assert.Contains("saml:Assertion", request[2]);
            }
        }

        [Fact]
        public void ExchangeRefusals()
        {
            var rst = new RequestSecurityToken { AppliesTo = "urn:rp", ActAs = ActAs };
            Configure(null);
            Assert.Throws<InvalidOperationException>(() => ADFS_SSO.GetLoggedInUserClaims("user:secret", rst));
            using (var sts = new LocalSts(5711, 401, "{}"))
            {
                Configure(sts.Root);
                Assert.Throws<ArgumentNullException>(() => ADFS_SSO.GetLoggedInUserClaims(" ", rst));
                Assert.Throws<ArgumentNullException>(() => ADFS_SSO.GetSSOHelper().GetTokenREST("user:secret", new RequestSecurityToken(), RequestResponseFormat.Json));
                var refused = Assert.Throws<WebException>(() => ADFS_SSO.GetLoggedInUserClaims("user:secret", rst));
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)refused.Response).StatusCode);
            }
        }
    }
}
