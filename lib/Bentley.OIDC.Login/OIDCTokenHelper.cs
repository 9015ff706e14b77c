using System;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.Discovery.Buddi.Client;
using IdentityModel.Client;

namespace Bentley.OIDC.Login
{
    /// <summary>
    /// Token calls to the identity service of a region (its address from URL discovery): refresh and sign-out,
    /// through the endpoints its discovery document names.
    /// </summary>
    public static class OIDCTokenHelper
    {
        /// <summary>
        /// Spends the refresh token; the identity service's answer (JSON with id_token, access_token and
        /// refresh_token), or "" when the service refused or could not be reached.
        /// </summary>
        public static async Task<string> RefreshTokenAsync(string refreshToken, string clientId = null, string clientSecret = null, int buddiRegion = 1)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    DiscoveryDocumentResponse discovery = await client.GetDiscoveryDocumentAsync(URLManager.GetIMSFederatedAuthenticationUrl(buddiRegion));
                    if (discovery.IsError)
                        return string.Empty;
                    TokenResponse response = await client.RequestRefreshTokenAsync(new RefreshTokenRequest
                    {
                        Address = discovery.TokenEndpoint,
                        ClientId = clientId,
                        ClientSecret = clientSecret,
                        RefreshToken = refreshToken
                    });
                    return response.IsError ? string.Empty : response.Raw;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>Ends the identity service's session of the id token; true when the service accepted it.</summary>
        public static async Task<bool> LogoutAsync(string identityToken, string redirectUri = null, int buddiRegion = 1)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    DiscoveryDocumentResponse discovery = await client.GetDiscoveryDocumentAsync(URLManager.GetIMSFederatedAuthenticationUrl(buddiRegion));
                    if (discovery.IsError || string.IsNullOrEmpty(discovery.EndSessionEndpoint))
                        return false;
                    string url = new RequestUrl(discovery.EndSessionEndpoint).CreateEndSessionUrl(identityToken, redirectUri);
                    HttpResponseMessage response = await client.GetAsync(url);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
