/*
 * Fetches an OpenID Connect discovery document from a host and builds an authorization request URL
 * from the authorization endpoint it lists. GetRequestUri checks its arguments and calls the
 * blocking GetOidcConfiguration, which runs GetOidcConfigurationAsync on a thread-pool thread and
 * waits for it to finish. It then appends the query parameters, generating state, nonce and a PKCE
 * challenge when the caller supplies none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Security.Claims;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Web.Script.Serialization;

namespace Bentley.Connect.Client.Oidc
{
    public static class OidcUtils
    {
        /// <summary>
        /// Blocking wrapper that lets synchronous callers use the async fetch without awaiting it.
        /// </summary>
        public static IDictionary<string, object> GetOidcConfiguration(string oauthHost) //IMS or AccessTokenService
        {
            // Written by the worker thread and read only after WaitOne returns, so the read sees
            // the finished result.
            IDictionary<string, object> oidConfiguration = null;
           
            ManualResetEvent resetEvent = new ManualResetEvent(false);
            // Holds any exception from the worker, because it cannot reach this thread any other
            // way.
            Exception fetchError = null;
            ThreadPool.QueueUserWorkItem(
                (arg) =>
                {
                    // If this throws, the exception is kept and raised again on the calling thread.
                    try
                    {
                        oidConfiguration = GetOidcConfigurationAsync(oauthHost).Result;
                    }
                    catch (Exception ex)
                    {
                        fetchError = ex;
                    }
                    finally
                    {
                        // Setting the event in finally means WaitOne returns whether the fetch
                        // succeeds or throws.
                        resetEvent.Set();
                    }
                });
            // Wait for event (async method) to complete in background while returning control to main thread
            resetEvent.WaitOne();
            // ExceptionDispatchInfo rethrows the worker's exception with its original stack trace
            // kept.
            if (fetchError != null)
                ExceptionDispatchInfo.Capture(fetchError).Throw();

            return oidConfiguration;
        }

        /// <summary>
        /// Assigning SecurityProtocol is process-wide, so every later ServicePointManager
        /// connection in the app domain is limited to TLS 1.2.
        /// </summary>
        public static async Task<IDictionary<string, object>> GetOidcConfigurationAsync(string oauthHost)
        {
            //SSL requirement on TLS 1.2
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpClient client = new HttpClient();
            string oidConfigUrl = String.Format("{0}.well-known/openid-configuration", oauthHost);
            var response = await client.GetAsync(oidConfigUrl);
            var serializer = new JavaScriptSerializer();
            // For a JSON object, JavaScriptSerializer returns a Dictionary<string, object>, which
            // is what lets the dynamic result be assigned to IDictionary.
            IDictionary<string, object> oidConfiguration = serializer.Deserialize<dynamic>(response.Content.ReadAsStringAsync().Result);
            return oidConfiguration;
        }

        public static string GetRequestUri(
            string host, string clientId, string scope, string redirectUri, string responseType = "code id_token",
            string codeChallenge = null, string challengeMethod = "S256",
            string state = null, string nonce = null)
        {
            if (string.IsNullOrEmpty(host))
                throw new ArgumentNullException("host");
            if (string.IsNullOrEmpty(clientId))
                throw new ArgumentException("clientId");
            if (string.IsNullOrEmpty(scope))
                throw new ArgumentException("scope");
            if (string.IsNullOrEmpty(scope))
                throw new ArgumentException("scope");
            if (string.IsNullOrEmpty(redirectUri))
                throw new ArgumentException("redirectUri");

            // Each call fetches the discovery document again over the network, because nothing is
            // cached.
            IDictionary<string, object> endpoints = GetOidcConfiguration(host);
            // A missing key throws KeyNotFoundException, and a non-string value yields null.
            string authLoginWindowStartUrl = endpoints["authorization_endpoint"] as string;

            // These are not required, but automatically created, if they are not originated by the developer
            var actualState = string.IsNullOrEmpty(state) ? new Func<string>(() => { var t = new byte[16]; t.FillRandom(); return t.ToHexString(); })() : state;
            // Uses the same pattern as state: 16 bytes filled by FillRandom and rendered by
            // ToHexString.
            var actualNonce = string.IsNullOrEmpty(nonce) ? new Func<string>(() => { var t = new byte[16]; t.FillRandom(); return t.ToHexString(); })() : nonce;
            var actualMethod = challengeMethod;
            var actualChallenge = codeChallenge;
            // With no challenge supplied, the generated method replaces challengeMethod, so a
            // method passed without a challenge is ignored.
            if (string.IsNullOrEmpty(actualChallenge))
            {
                var pkce = PKCEGenerator.Generate();
                actualChallenge = pkce.Challenge;
                actualMethod = pkce.Method;
            }

            // Build and return request url
            var builder = new StringBuilder();
            builder.Append(String.Format("{0}", authLoginWindowStartUrl));
            // Only response_type, scope and redirect_uri go through WebUtility.UrlEncode, which
            // turns "code id_token" into "code+id_token". The other values are appended unchanged.
            builder.Append(String.Format("?response_type={0}", WebUtility.UrlEncode(responseType)));
            builder.Append(String.Format("&nonce={0}", actualNonce));
            builder.Append(String.Format("&state={0}", actualState));
            builder.Append(String.Format("&code_challenge={0}", actualChallenge));
            builder.Append(String.Format("&code_challenge_method={0}", actualMethod));
            builder.Append(String.Format("&client_id={0}", clientId));
            builder.Append(String.Format("&scope={0}", WebUtility.UrlEncode(scope)));
            builder.Append(String.Format("&redirect_uri={0}", WebUtility.UrlEncode(redirectUri)));
            return builder.ToString();
        }
    }
}
