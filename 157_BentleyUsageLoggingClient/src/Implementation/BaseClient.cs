using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// Plumbing shared by the usage-logging sub-clients: the service URL (looked up by its key through the
    /// options' BUDDI provider), the Authorization header and JSON responses.
    /// </summary>
    internal class BaseClient
    {
        protected internal const string JsonContentType = "application/json";

        private readonly string buddiKey;
        private readonly IUlasClientOptions options;
        private readonly AuthData authData;
        private readonly ILog logger;

        public BaseClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null)
        {
            this.buddiKey = buddiKey;
            this.options = options;
            this.authData = authData;
            this.logger = logger ?? options?.Logger ?? LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// A SAML token travels as its XML, UTF-8 and then Base64 encoded; a null token gives an unauthenticated client.
        /// </summary>
        public BaseClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null)
            : this(buddiKey, options, token == null ? null : new AuthData(Convert.ToBase64String(Encoding.UTF8.GetBytes(SerializeToken(token))), TokenAuthScheme.SAML), logger)
        {
        }

        protected ILog Logger => logger;

        /// <summary>
        /// SAML when the client has no auth data.
        /// </summary>
        protected TokenAuthScheme AuthScheme => authData?.AuthenticationScheme ?? TokenAuthScheme.SAML;

        internal static string SerializeToken(SecurityToken token)
        {
            var handlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            if (handlers.CanWriteToken(token))
            {
                var builder = new StringBuilder(128);
                using (var writer = new XmlTextWriter(new StringWriter(builder)))
                    handlers.WriteToken(writer, token);
                return builder.ToString();
            }
            if (token is GenericXmlSecurityToken xmlToken)
                return xmlToken.TokenXml.OuterXml;
            throw new InvalidOperationException("Token type not supported");
        }

        private async Task<string> GetServiceUrl()
        {
            string url = options.BuddiProvider != null
                ? options.BuddiProvider.GetUrl(buddiKey, options.BuddiRegionCode)
                : await options.BuddiProviderAsync.GetUrlAsync(buddiKey, options.BuddiRegionCode);
            if (string.IsNullOrEmpty(url))
                throw new UlasClientException("No URL for " + buddiKey);
            // Without a trailing "/" the last path segment of the service URL would be lost when a route is resolved against it.
            return url.EndsWith("/") ? url : url + "/";
        }

        /// <summary>
        /// Sends the request to the service and hands back the raw response, whatever its status.
        /// </summary>
        internal async Task<HttpResponseMessage> MakeRequest(HttpRequestMessage request)
        {
            var baseUri = new Uri(await GetServiceUrl());
            request.RequestUri = request.RequestUri == null ? baseUri : new Uri(baseUri, request.RequestUri.OriginalString);
            if (authData?.Token != null)
                request.Headers.TryAddWithoutValidation("Authorization", authData.AuthenticationScheme + " " + authData.Token);
            HttpResponseMessage response = null;
            try
            {
                return response = await NetworkHelper.GetClient().SendAsync(request);
            }
            finally
            {
                Logger.Debug(request.Method + ":" + request.RequestUri + " Status:" + (response == null ? "no response" : response.StatusCode.ToString()));
            }
        }

        /// <summary>
        /// Sends the request and reads the JSON body as T; a status other than 200 or an empty body throws
        /// UlasClientException. For T = HttpResponseMessage the response itself is returned, undisposed.
        /// </summary>
        internal async Task<T> MakeRequest<T>(HttpRequestMessage request)
        {
            HttpResponseMessage response = await MakeRequest(request);
            if (typeof(T) == typeof(HttpResponseMessage))
                return (T)(object)response;
            using (response)
            {
                string body = response.Content == null ? null : await response.Content.ReadAsStringAsync();
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    var fault = new UlasClientException(string.Format("Server error: {0}", response.StatusCode), response, body);
                    Logger.Error("Server error: " + fault.FormatException());
                    throw fault;
                }
                if (string.IsNullOrEmpty(body))
                    throw new UlasClientException("Response body is empty", response);
                if (typeof(T) == typeof(string) && !body.TrimStart().StartsWith("\""))
                    return (T)(object)body;
                return JsonConvert.DeserializeObject<T>(body);
            }
        }
    }
}
