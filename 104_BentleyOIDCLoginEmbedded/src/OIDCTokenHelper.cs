/*
 * Wraps OpenID Connect token work behind static async methods. Token refresh resolves a discovery
 * URL for the given region, reads the token endpoint from the discovery document, then sends the
 * refresh request there. Failures of the refresh are reported through LogCallBack, with level 4
 * for errors and 1 for success, and come back as an empty string instead of an exception.
 * Configuration lookup returns the provider's openid-configuration JSON as a dictionary, and
 * logout returns true without using its arguments.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Bentley.OIDC.Login.Embedded.Helpers;
using IdentityModel.Client;

namespace Bentley.OIDC.Login.Embedded
{
    public class OIDCTokenHelper
    {
        /// <summary>
        /// Each call goes through ?. so while this is null nothing is logged.
        /// </summary>
        private static Action<int, string> LogCallBack { get; set; } = null;

        /// <summary>
        ///     Refreshes the token.
        /// </summary>
        /// <param name="refreshToken">The refresh token.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="clientSecret">The client secret.</param>
        /// <param name="buddiRegion">The buddiRegion.  Defaults to 1.</param>
        /// <returns></returns>
        public static async Task<string> RefreshTokenAsync(string refreshToken,
            string clientId = null,
            string clientSecret = null,
            int buddiRegion = 1)
        {
            try
            {
                var discoveryEndpoint = BuddiRESTClient.GetUrlInThread("IMS.FederatedAuth.Url", buddiRegion, "https://identity.example/");
                var discoveryClient = new HttpClient();
                var discoveryResponse = await discoveryClient.GetDiscoveryDocumentAsync(discoveryEndpoint);
                var tokenClient = new HttpClient();
                var response = await tokenClient.RequestRefreshTokenAsync(new RefreshTokenRequest
                {
                    Address = discoveryResponse.TokenEndpoint,
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                    RefreshToken = refreshToken
                });

                string newBearerToken = string.Empty;

                if (response.IsError)
                {
                    // The status is written as its number and its name, so BadRequest appears as
                    // "400-BadRequest", followed by the raw response body.
                    LogCallBack?.Invoke(4, $"An error occurred attempting token refresh: {Convert.ToInt32(response.HttpStatusCode)}-{response.HttpStatusCode}: '{response.Raw}'");

                    return newBearerToken;
                }

                LogCallBack?.Invoke(1, "refreshed token");

                // Returns the whole raw JSON body of the token response, so callers must parse it
                // themselves to get the access token.
                return response.Raw;
            }
            catch (Exception ex)
            {
                LogCallBack?.Invoke(4, $"RefreshToken error - {ex.Message}");
            }

            // Reached only after an exception, giving the same empty string as the error branch.
            return await Task.FromResult("");
        }

        /// <summary>
        ///     Gets the oidc configuration asynchronous.
        /// </summary>
        /// <param name="oauthHost">The oauth host.</param>
        /// <returns></returns>
        public static async Task<IDictionary<string, object>> GetOidcConfigurationAsync(string oauthHost)
        {
            var http = new HttpClient();
            var response = await http.GetAsync($"{oauthHost}.well-known/openid-configuration");
            var serializer = new JavaScriptSerializer();
            // .Result waits synchronously for the body to be read.
            return serializer.Deserialize<dynamic>(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        ///     Logouts using an OIDC token
        /// </summary>
        /// <param name="identityToken">The identity token.</param>
        /// <param name="redirectUri">The redirect URI.</param>
        /// <param name="buddiRegion">The buddi region.</param>
        /// <returns></returns>
        public static async Task<bool> LogoutAsync(string identityToken,
            string redirectUri = null,
            int buddiRegion = 1)
        {
            return await Task.FromResult(true);
        }
    }
}
