/*
 * Builds HttpClient instances that carry an Authorization header, and converts security tokens to
 * and from XML. GetClientUsingAuthString puts a caller-supplied token string into the header as it
 * is. GetClientUsingToken first checks the token, then passes it through SerializeToken and
 * GetTokenXmlString, and Base64-encodes the resulting XML. DeserializeToken is the reverse path:
 * it reads the XML back and validates the token against the relying party given to the
 * constructor.
 */
using System;
using System.Configuration;
using System.IdentityModel.Metadata;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Common.Logging;
using Bentley.ULAS.Client.Infrastructure;
using Bentley.ULAS.Client.Proxy.IMS;
using Bentley.ULAS.Client.ProxyIMS;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// T must have a parameterless constructor, because each helper creates its own T instance for
    /// _buddi.
    /// </summary>
    public class RestAuthHelper<T> : BaseDisposable where T : IBUDDIProvider, new()
    {
        private readonly string m_clientRelyingParty;
        private readonly string m_loginServiceUrl;
        private readonly string m_delegationServiceUrl;
        private readonly string m_passiveAuthServiceUrl;
        private readonly string m_registerTokenServiceUrl;
        private readonly string m_registerTokenUsername;
        private readonly string m_registerTokenApiKey;
        private readonly string m_imsFederationMetadataUrl;
        private readonly IBUDDIProvider _buddi = new T();
        private static readonly IssuingAuthority s_authority;

        protected const string REGISTER_TOKEN_DEFAULT_USERNAME = "AppServiceUser@maker.example";
        /// <summary>
        /// 240 minutes is four hours.
        /// </summary>
        protected const int DEFAULT_TOKEN_VALIDITY_IN_MINUTES = 240;
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(RestAuthHelper<T>));

        /// <summary>
        /// The relying party is only stored here. DeserializeToken turns it into a Uri, so it must
        /// be an absolute URI or that call throws.
        /// </summary>
        public RestAuthHelper(string clientRelyingParty)
        {
            this.m_clientRelyingParty = clientRelyingParty;
        }

        public HttpClient GetClientUsingAuthString(AuthData authData)
        {
            // Only Unset, Token and Bearer are accepted. The header uses the enum name as the
            // scheme, so Bearer with token "abc" gives "Bearer abc", and Unset gives "Unset abc".
            if (authData.AuthenticationScheme != TokenAuthScheme.Unset &&
                authData.AuthenticationScheme != TokenAuthScheme.Token &&
                authData.AuthenticationScheme != TokenAuthScheme.Bearer)
                throw new ArgumentException("GetClient() - Token Authorization Type must be 'Token', 'SAML', 'Bearer'");

            HttpClient httpClient = NetworkHelper.GetClient();
            string authValue = string.Format("{0} {1}", (object)authData.AuthenticationScheme.ToString(), (object)authData.Token);
            httpClient.DefaultRequestHeaders.Add("Authorization", authValue);
            return httpClient;
        }

        public HttpClient GetClientUsingToken(SecurityToken token, TokenAuthScheme tokenAuthScheme)
        {
            if (tokenAuthScheme != TokenAuthScheme.Unset && tokenAuthScheme != TokenAuthScheme.Token)
                throw new ArgumentException("GetClient() - Token Authorization Type must be 'Token' or 'SAML'");

            // A token is rejected if it is null or if its ValidTo is at or before the current UTC
            // time.
            if (token == null || token.ValidTo <= DateTime.UtcNow)
                throw new ArgumentException("GetClient() - Invalid token");

            HttpClient httpClient = NetworkHelper.GetClient();
            // The header value is the scheme name, a space, then the token XML encoded as UTF-8
            // and then Base64, so it contains no raw XML characters.
            string authValue = string.Format("{0} {1}", (object)tokenAuthScheme.ToString(), (object)Convert.ToBase64String(Encoding.UTF8.GetBytes(SerializeToken(token))));
            httpClient.DefaultRequestHeaders.Add("Authorization", authValue);
            return httpClient;
        }

        public static string GetTokenXmlString(SecurityToken token)
        {
            SecurityTokenHandlerCollection handlerCollection =
                SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();

            // The default handlers are tried first. If none can write the token, a
            // GenericXmlSecurityToken falls back to its stored XML. Any other token type throws
            // InvalidOperationException.
            if (handlerCollection.CanWriteToken(token))
            {
                StringBuilder stringBuilder = new StringBuilder(128);
                handlerCollection.WriteToken(new XmlTextWriter(new StringWriter(stringBuilder)), token);
                return stringBuilder.ToString();
            }

            GenericXmlSecurityToken genericToken = token as GenericXmlSecurityToken;
            if (genericToken != null)
                return genericToken.TokenXml.OuterXml;
            throw new InvalidOperationException("Token type not suppoted");
        }

        public string SerializeToken(SecurityToken token)
        {
            return RestAuthHelper<T>.GetTokenXmlString(token);
        }

        public SecurityToken DeserializeToken(string serializedToken)
        {
            SecurityTokenHandlerCollection collection = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            // These settings make ReadToken validate the signing certificate chain and accept only
            // tokens whose audience is this helper's relying party.
            collection.Configuration.CertificateValidator = System.IdentityModel.Selectors.X509CertificateValidator.ChainTrust;
            collection.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(this.m_clientRelyingParty));
            // The reader is disposed once ReadToken returns or throws.
            using (var reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                return collection.ReadToken(reader);
            }
        }
    }
}
