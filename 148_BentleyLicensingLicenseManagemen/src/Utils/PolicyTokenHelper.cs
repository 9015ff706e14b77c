using System;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using JwtSecurityTokenHandler = System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>
    /// Reads the policy out of a signed policy token. A token counts only when its signature checks
    /// against the given certificate (or, with none given, the entitlement service's signing
    /// certificate) and its issuer is the policy service; its lifetime is checked unless the caller
    /// asks otherwise. Any failure gives null.
    /// </summary>
    public static class PolicyTokenHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PolicyTokenHelper));

        internal const string PolicyTokenIssuer = "http://policyservice.example";
        internal const string PolicyClaimType = "http://schemas.bentley.com/ws/2011/03/identity/claims/policy";

        /// <summary>
        /// The policy and the certificate its signature was checked against, or null.
        /// </summary>
        public static Tuple<Policy, X509Certificate2> GetPolicyFromToken(IBuddiProvider buddiProvider, string policyToken, X509Certificate2 certificate = null, bool validateLifetime = true)
        {
            try
            {
                var cert = certificate ?? GetPolicyTokenSigningCertificate().GetAwaiter().GetResult();
                if (cert == null)
                {
                    Logger.Error("GetPolicyFromToken - no signing certificate to check the token against");
                    return null;
                }
                var claim = ValidateToken(buddiProvider, policyToken, cert, !validateLifetime).GetAwaiter().GetResult();
                var policy = JsonConvert.DeserializeObject<Policy>(Encoding.UTF8.GetString(Convert.FromBase64String(claim.Value)));
                return policy == null ? null : Tuple.Create(policy, cert);
            }
            catch (Exception ex)
            {
                Logger.Error($"GetPolicyFromToken - token refused: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// The certificate the entitlement service signs policy tokens with; null when the service
        /// can't be reached or refuses.
        /// </summary>
        public static async Task<X509Certificate2> GetPolicyTokenSigningCertificate()
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    return await new GatewayClient<Providers.BuddiProvider>(null, httpClient, "").GetPolicyTokenSigningCertificate().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"GetPolicyTokenSigningCertificate - {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// A certificate that comes with an imported policy counts only when it chains to a root
        /// this machine trusts or is the policy service's signing certificate.
        /// </summary>
        public static bool IsTrustedSigningCertificate(X509Certificate2 certificate)
        {
            using (var chain = new X509Chain())
            {
                if (chain.Build(certificate))
                    return true;
            }
            var signing = GetPolicyTokenSigningCertificate().GetAwaiter().GetResult();
            return signing != null && signing.Thumbprint == certificate.Thumbprint;
        }

        /// <summary>
        /// Checks the token's signature against the certificate and returns its data claim (the
        /// Base64 of UTF-8 JSON). Throws when the token is unsigned, signed by another key, from
        /// another issuer, expired (unless ignoreLifetime), or has no data claim.
        /// </summary>
        public static Task<Claim> ValidateToken(IBuddiProvider buddiProvider, string token, X509Certificate2 certificate, bool ignoreLifetime = false)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            var parameters = new TokenValidationParameters
            {
                IssuerSigningKey = new X509SecurityKey(certificate),
                RequireSignedTokens = true,
                ValidIssuer = PolicyTokenIssuer,
                ValidateAudience = false,
                ValidateLifetime = !ignoreLifetime
            };
            var principal = new JwtSecurityTokenHandler().ValidateToken(token.Replace("\"", ""), parameters, out _);
            return Task.FromResult(principal.Claims.First(c => c.Type == PolicyClaimType));
        }
    }
}
