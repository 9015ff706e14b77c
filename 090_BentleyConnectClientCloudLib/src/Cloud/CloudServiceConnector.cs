using System;
using System.Collections.Generic;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// Base of the connectors to the cloud services: builds HTTP clients that carry the user's credentials, checks
    /// the status of the answers, and raises notifications for the user.
    /// Credentials come, in this order, from the token function (its text is sent as is), from the security token
    /// the connector was made with (its XML, Base64), or from a user name and password (Basic). The header is
    /// "Authorization: {TokenAuthenticationScheme} {token}". A security token that has expired is refused before
    /// any request is made.
    /// </summary>
    public abstract class CloudServiceConnector : ICloudServiceConnector
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(CloudServiceConnector));

        private readonly SecurityToken m_securityToken;
        private readonly string m_userName;
        private readonly string m_password;
        private readonly List<HttpClient> m_clients = new List<HttpClient>();
        private CultureInfo m_uiCulture;
        private bool m_disposed;

        protected CloudServiceConnector()
        {
        }

        protected CloudServiceConnector(string baseURL, SecurityToken securityToken)
        {
            BaseURL = baseURL;
            m_securityToken = securityToken;
        }

        /// <param name="tokenRequestFunction">gives the token of each request, sent under the "Token" scheme until another is set</param>
        protected CloudServiceConnector(string baseURL, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
        {
            BaseURL = baseURL.TrimEnd('/');
            RequestTokenFunction = tokenRequestFunction;
            UserAgent = userAgent;
            TokenAuthenticationScheme = "Token";
        }

        protected CloudServiceConnector(string baseURL, string userName, string password)
        {
            BaseURL = baseURL;
            m_userName = userName;
            m_password = password;
        }

        /// <summary>The service's address, as the connector was made with it.</summary>
        public string BaseURL { get; protected set; }

        /// <summary>The scheme of the Authorization header: "Token" or "SAML" for SAML tokens, "Bearer" for OIDC.</summary>
        public string TokenAuthenticationScheme { get; set; }

        /// <summary>Gives the token text for each client; when set it is used before the security token.</summary>
        public RequestTokenDelegate RequestTokenFunction { get; set; }

        public ClientUserAgent UserAgent { get; set; }

        public CultureInfo UICulture
        {
            get { return m_uiCulture ?? System.Threading.Thread.CurrentThread.CurrentUICulture; }
            set { m_uiCulture = value; }
        }

        public event EventHandler<CloudNotificationEventArgs> CloudNotificationEvent;

        public void SendNotificationMessage(string title, string message)
        {
            CloudNotificationEvent?.Invoke(this, new CloudNotificationEventArgs(title, message));
        }

        /// <summary>
        /// The relying party of a service: the scheme and authority of its address ("https://host"); text that is
        /// not an absolute address is returned as it is.
        /// </summary>
        public static string GetServiceRelyingPartyFromUrl(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return url;
            return uri.GetLeftPart(UriPartial.Authority);
        }

        public HttpClient GetClient()
        {
            return GetClient((string)null);
        }

        /// <summary>
        /// A client that carries the connector's credentials. The relying party names the service the token is
        /// for; a token function decides on its own which token that is.
        /// </summary>
        public HttpClient GetClient(string relyingParty)
        {
            string authorization = null;
            if (RequestTokenFunction != null)
            {
                authorization = RequestTokenFunction();
                if (string.IsNullOrEmpty(authorization))
                    s_logger.WarnFormat("No token was given for relying party [{0}]; the request goes without credentials.", relyingParty);
            }
            else if (m_securityToken != null)
            {
                return GetClient(m_securityToken);
            }
            else if (m_userName != null)
            {
                return CreateClient("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(m_userName + ":" + m_password)));
            }
            return CreateClient(TokenAuthenticationScheme, authorization);
        }

        public HttpClient GetClient(SecurityToken token)
        {
            if (token == null)
                return CreateClient(TokenAuthenticationScheme, null);
            if (token.ValidTo < DateTime.UtcNow)
                throw new SecurityTokenExpiredException(string.Format("The security token expired at {0:u}.", token.ValidTo));
            return CreateClient(TokenAuthenticationScheme, SerializeToken(token));
        }

        /// <summary>
        /// Exchanging a token for one of another relying party is the sign-in server's work, which a connector
        /// can't reach: the bootstrap token is handed on while it is valid.
        /// </summary>
        public SecurityToken GetAlternateRelyingPartyToken(SecurityToken bootstrapToken, string relyingPartyUrl)
        {
            if (bootstrapToken == null)
                throw new ArgumentNullException(nameof(bootstrapToken));
            if (bootstrapToken.ValidTo < DateTime.UtcNow)
                throw new SecurityTokenExpiredException(string.Format("The security token expired at {0:u}.", bootstrapToken.ValidTo));
            return bootstrapToken;
        }

        /// <summary>
        /// Throws a WSGException with the answer's status code and text unless its status is one of the given ones.
        /// </summary>
        protected void ErrorIfResponseStatusNotPresent(HttpResponseMessage response, HttpStatusCode[] acceptedCodes)
        {
            if (acceptedCodes.Contains(response.StatusCode))
                return;
            string content = response.Content != null ? response.Content.ReadAsStringAsync().Result : null;
            throw new WSGException((int)response.StatusCode,
                string.Format("HTTP Error: {0} - {1}{2}", response.StatusCode, response.ReasonPhrase, content ?? string.Empty));
        }

        /// <summary>The body of a GET of url, which must answer 200.</summary>
        protected string GetJson(string url)
        {
            HttpResponseMessage response = GetClient(GetServiceRelyingPartyFromUrl(url)).GetAsync(url).Result;
            ErrorIfResponseStatusNotPresent(response, new[] { HttpStatusCode.OK });
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The body of the answer to body, posted as JSON (null values left out); 200 and 201 are accepted.</summary>
        protected string PostJson(string url, object body)
        {
            string json = JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            HttpResponseMessage response = GetClient(GetServiceRelyingPartyFromUrl(url)).PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            ErrorIfResponseStatusNotPresent(response, new[] { HttpStatusCode.OK, HttpStatusCode.Created, HttpStatusCode.NoContent });
            return response.Content.ReadAsStringAsync().Result;
        }

        protected void DeleteResource(string url)
        {
            HttpResponseMessage response = GetClient(GetServiceRelyingPartyFromUrl(url)).DeleteAsync(url).Result;
            ErrorIfResponseStatusNotPresent(response, new[] { HttpStatusCode.OK, HttpStatusCode.NoContent });
        }

        private HttpClient CreateClient(string scheme, string token)
        {
            HttpClient client = NetworkHelper.GetClient();
            if (!string.IsNullOrEmpty(token))
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", string.IsNullOrEmpty(scheme) ? token : scheme + " " + token);
            client.DefaultRequestHeaders.TryAddWithoutValidation("Accept-Language", UICulture.Name);
            if (UserAgent != null)
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", UserAgent.ToString());
            // A client asked for after disposal (a publication that goes on after its start) is the caller's to dispose.
            if (!m_disposed)
                m_clients.Add(client);
            return client;
        }

        private static string SerializeToken(SecurityToken token)
        {
            string xml;
            if (token is GenericXmlSecurityToken)
            {
                xml = ((GenericXmlSecurityToken)token).TokenXml.OuterXml;
            }
            else
            {
                var builder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(builder))
                    SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection().WriteToken(writer, token);
                xml = builder.ToString();
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposes the clients that the connector made.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
                return;
            if (disposing)
                m_clients.ForEach(c => c.Dispose());
            m_clients.Clear();
            m_disposed = true;
        }
    }
}
