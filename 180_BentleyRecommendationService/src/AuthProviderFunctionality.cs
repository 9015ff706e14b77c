namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Net.Http;
    using System.Text;
    using Bentley.Connect.Client.Extensibility.Contracts;
    using Bentley.Select.Shareable;

    public static partial class Startup
        {
        /// <summary>
        /// The start of the service when the client service hosts it (written from its call): requests go out with the
        /// token that the auth provider gives for their server.
        /// </summary>
        public static void Initialize(IAuthProvider authProvider)
            {
            Initialize(new AuthProviderFunctionality(authProvider));
            }
        }

    /// <summary>
    /// Sends a request as the connection client does for its extensions: the serialized token for the request's server,
    /// Base64 behind "Token " in the Authorization header.
    /// </summary>
    internal class AuthProviderFunctionality : IExposedBentleyClientFunctionality
        {
        static readonly HttpClient s_client = new HttpClient();
        readonly IAuthProvider m_authProvider;

        public AuthProviderFunctionality(IAuthProvider authProvider)
            {
            m_authProvider = authProvider;
            }

        public HttpResponseMessage ProcessRequest(HttpRequestMessage request)
            {
            string token = m_authProvider.GetAuthorizationToken(request.RequestUri.GetLeftPart(UriPartial.Authority) + "/");
            request.Headers.TryAddWithoutValidation("Authorization", "Token " + Convert.ToBase64String(Encoding.UTF8.GetBytes(token)));
            return s_client.SendAsync(request).Result;
            }
        }
    }
