/*
 * Provides the client side of an entitlement and policy web service, plus the helpers around it.
 * RESTAuthHelper builds HttpClient instances whose default headers carry an Authorization value of
 * scheme "SAML" or "Token", and turns security tokens into XML and back. EntitlementClient gives
 * one public method per service endpoint. Each method builds a relative path, wraps any input as
 * UTF-8 JSON content, and passes the HttpRequestMessage to a MakeRequest variant inherited from
 * BaseClient, which returns either a typed result or the raw response. ValidatePolicyToken chains
 * three steps: it fetches the signing certificate, validates the JWT, and decodes a claim into a
 * Policy. ExceptionExtensions renders an exception and its inner exceptions as log text and never
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Common.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Globalization;
using Bentley.Licensing.CloudServices.Interfaces;
using System.Linq;
using System.Collections;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Http.Results;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Entitlement.ApiContracts.PolicyService;
using JwtSecurityTokenHandler = System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler;
using TokenValidationParameters = Microsoft.IdentityModel.Tokens.TokenValidationParameters;
using X509SecurityKey = Microsoft.IdentityModel.Tokens.X509SecurityKey;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// Creates HttpClients that carry authorization headers, and serializes or deserializes
    /// security tokens. The new() constraint on the type parameter is needed because the provider
    /// field is created by its parameterless constructor.
    /// </summary>
    internal class RESTAuthHelper<BUDDIProvider> : BaseDisposable where BUDDIProvider : IBUDDIProvider, new()
    {
        #region Constants

        /// <summary>
        /// Because the field is static in a generic class, each closed type RESTAuthHelper&lt;X&gt;
        /// gets its own logger field.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(RESTAuthHelper<BUDDIProvider>));

        protected const string REGISTER_TOKEN_DEFAULT_USERNAME = "connect-app-service@service.example";

        /// <summary>
        /// The value is in minutes, so 240 is four hours.
        /// </summary>
        protected const int DEFAULT_TOKEN_VALIDITY_IN_MINUTES = 240;

        #endregion

        #region Data Members

        /// <summary>
        /// Relying party string from the constructor. DeserializeToken passes it to new Uri, so it
        /// must be an absolute URI or that call throws UriFormatException.
        /// </summary>
        private string m_clientRelyingParty;
        private string m_loginServiceUrl;
        private string m_delegationServiceUrl;
        private string m_passiveAuthServiceUrl;
        private string m_registerTokenServiceUrl;
        private string m_registerTokenUsername;
        private string m_registerTokenApiKey;
        private string m_imsFederationMetadataUrl;
        
        /// <summary>
        /// Created once per helper, when the instance is constructed.
        /// </summary>
        private IBUDDIProvider _buddi = new BUDDIProvider();

        #endregion

        #region Constructors

        /// <summary>
        /// Stores only the relying party. Every other connection setting comes from NetworkHelper
        /// at call time.
        /// </summary>
        internal RESTAuthHelper(string clientRelyingParty)
        {
            m_clientRelyingParty = clientRelyingParty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the header as the scheme, a space, then the supplied string unchanged; for
        /// example "Token" and "abc" give "Token abc". The scheme check is ordinal and
        /// case-sensitive, so "token" throws ArgumentException, and a null type throws on the
        /// Equals call.
        /// </summary>
        internal HttpClient GetClientUsingAuthString(string tokenAuthorization, string tokenAuthorizationType)
        {
            if (!tokenAuthorizationType.Equals("SAML") && !tokenAuthorizationType.Equals("Token"))
            {
                throw new ArgumentException(String.Format("GetClient() - Token Authorization Type must be '{0}' or '{1}'", "Token", "SAML"));
            }
            
        // The headers are added to DefaultRequestHeaders, so they go with every request sent
        // through the returned client.
        HttpClient client = NetworkHelper.GetClient();
            string authorization = String.Format("{0} {1}", tokenAuthorizationType, tokenAuthorization, Base64FormattingOptions.None);
 
            client.DefaultRequestHeaders.Add("Authorization", authorization);
            // Sends the current culture's name (for example "en-US") so the service can localize
            // its messages.
            client.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
                   
            // The timeout comes from NetworkHelper, so both client builders in this class use the
            // same send timeout.
            client.Timeout = NetworkHelper.GetSendTimeoutValue();
         
            return client;
        }
        /// <summary>
        /// Same checks as GetClientUsingAuthString, but it also requires a live token. The header
        /// value is base64(UTF-8(token XML)) rather than a caller-supplied string.
        /// </summary>
        internal HttpClient GetClientUsingToken(SecurityToken token, string tokenAuthorizationType)
        {
            if (!tokenAuthorizationType.Equals("SAML") && !tokenAuthorizationType.Equals("Token"))
            {
                throw new ArgumentException(String.Format("GetClient() - Token Authorization Type must be '{0}' or '{1}'", "Token", "SAML"));
            }
          
            // The null test comes first, so ValidTo is never read on a null token. A token whose
            // ValidTo is at or before the current UTC time counts as expired and is rejected.
            if (null == token || token.ValidTo <= DateTime.UtcNow)
            {
                throw new ArgumentException(String.Format("GetClient() - Invalid token"));
            }
           
            HttpClient client = NetworkHelper.GetClient();

            // Order of encoding: the token is written to XML by SerializeToken, the XML text
            // becomes UTF-8 bytes, and the bytes become one unbroken base64 string. The result is
            // placed after the scheme, giving for example "SAML <base64>".
            string authorization = String.Format("{0} {1}", tokenAuthorizationType, Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(SerializeToken(token)),Base64FormattingOptions.None));
            
            client.DefaultRequestHeaders.Add("Authorization", authorization);
            client.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
            
            client.Timeout = NetworkHelper.GetSendTimeoutValue();
          
            return client;
        }
        #endregion

        #region Serialize/Deserialize SecurityToken methods

        /// <summary>
        /// First asks the default handler collection to write the token. If no handler can, it
        /// falls back to the raw XML held by a GenericXmlSecurityToken. Any other token type throws
        /// InvalidOperationException.
        /// </summary>
        internal static string GetTokenXmlString(SecurityToken token)
        {
            SecurityTokenHandlerCollection sthc = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();

            if (sthc.CanWriteToken(token))
            {
                // 128 is only the starting capacity; the builder grows as the XML is written into
                // it.
                StringBuilder tokenString = new StringBuilder(128);
                sthc.WriteToken(new XmlTextWriter(new StringWriter(tokenString)), token);
                return tokenString.ToString();
            }
            if (token is GenericXmlSecurityToken)
            {
                GenericXmlSecurityToken genericToken = token as GenericXmlSecurityToken;
                if (genericToken != null)
                    return genericToken.TokenXml.OuterXml;
            }
            throw new InvalidOperationException("Token type not suppoted");
        }

        /// <summary>
        /// Instance wrapper over the static GetTokenXmlString, so GetClientUsingToken can serialize
        /// through the helper object.
        /// </summary>
        internal String SerializeToken(SecurityToken token)
        {
            return GetTokenXmlString(token);
        }

        /// <summary>
        /// Builds a fresh handler collection on each call. It validates certificates by chain trust
        /// and allows only the relying-party audience, so the audience list never holds more than
        /// that one URI. It then reads a token from the XML string.
        /// </summary>
        internal SecurityToken DeserializeToken(String serializedToken)
        {
            SecurityTokenHandlerCollection sthc = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            sthc.Configuration.CertificateValidator = X509CertificateValidator.ChainTrust;
            sthc.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(m_clientRelyingParty));

            // The reader is disposed only after ReadToken has finished consuming it.
            using (XmlReader reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                return sthc.ReadToken(reader);
            }
        }

        #endregion
    }

    /// <summary>
    /// Typed wrapper over the policy service. Both constructors only forward to BaseClient: one
    /// passes a ready SecurityToken, the other passes AuthData. The base class is responsible for
    /// sending requests and turning responses into results.
    /// </summary>
    internal class EntitlementClient : BaseClient, IEntitlementClient
    {
        #region Constructors

        public EntitlementClient(
            string serviceUrl,
            SecurityToken token,
            ILog logger = null,
            string userAgent = "")
            : base(serviceUrl, token, logger, userAgent)
        {
        }

        public EntitlementClient(
            string serviceUrl,
            AuthData authData,
            ILog logger = null,
            string userAgent = "")
            : base(serviceUrl, authData, logger, userAgent)
        {
        }
        #endregion

        /// <summary>
        /// The six policy-token entry points differ only in the RequestType they pass in.
        /// InternalGetPolicyTokenAsync maps that value to an endpoint and returns the response body
        /// as a string.
        /// </summary>
        public Task<string> GetOnBehalfOfPolicyTokenAsync(OnBehalfOfRequestData input)
        {
            return InternalGetPolicyTokenAsync(input, RequestType.OnBehalfOf);
        }

        public Task<string> GetPolicyTokenWithAccessKeyAsync(AccessKeyRequestData input)
        {
            return InternalGetPolicyTokenAsync(input, RequestType.AccessKey);
        }

        public Task<string> GetOnBehalfOfPolicyTokenWithAccessKeyAsync(AccessKeyOnBehalfOfRequestData input)
        {
            return InternalGetPolicyTokenAsync(input, RequestType.OnBehalfOfAccessKey);
        }

        public Task<string> GetReservedPolicyTokenAsync(CheckoutRequestData input)
        {
            return InternalGetPolicyTokenAsync(input, RequestType.Checkout);
        }

        public Task<string> GetReservedOemPolicyTokenAsync(CheckoutOemRequestData input)
        {
            return InternalGetPolicyTokenAsync(input, RequestType.OemCheckout);
        }

        public Task<string> GetPolicyTokenAsync(RequestData input)
        {
            return InternalGetPolicyTokenAsync(input, RequestType.Policy);
        }

        /// <summary>
        /// Values go into the query as given, with no escaping. The enum is written by name through
        /// interpolation. The POST body is empty JSON content, so the request is driven entirely by
        /// the query.
        /// </summary>
        public async Task<PolicyEntities.EnterprisePolicyDataToken> GetEnterprisePolicyData(long ultimateId,
            string countryIso, Bentley.Entitlement.PolicyEntities.EnterprisePolicyDataInputType enterprisePolicyDataInputType)
        {
            string specificPath = $"v1.0/api/EnterprisePolicyData?ultimateId={ultimateId}&countryIso={countryIso}&enterprisePolicyDataInputType={enterprisePolicyDataInputType}";
            
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, specificPath))
            {
                 requestMessage.Content = new StringContent(String.Empty, Encoding.UTF8, JsonContentType);
                 return await MakeRequest<PolicyEntities.EnterprisePolicyDataToken>(requestMessage);
            }
        }
        
        /// <summary>
        /// Posts the request data as JSON to the unversioned web-entitlement endpoint and returns
        /// the typed result and status wrapper.
        /// </summary>
        public async Task<Bentley.Entitlement.PolicyEntities.ApiResponseResult<Bentley.Entitlement.PolicyEntities.WebEntitlement, Bentley.Entitlement.PolicyEntities.ApiResponseStatus>> GetWebEntitlement(Bentley.Entitlement.PolicyEntities.WebEntitlementRequestData requestData)
        {
            string requestPath = "api/WebEntitlement";
            
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<Bentley.Entitlement.PolicyEntities.ApiResponseResult<Bentley.Entitlement.PolicyEntities.WebEntitlement, Bentley.Entitlement.PolicyEntities.ApiResponseStatus>>(requestMessage);
            }
        }

        /// <summary>
        /// Uses the untyped MakeRequest to get the raw response. The body is a JSON string, so its
        /// quotes are removed and the rest is base64-decoded into certificate bytes. Malformed
        /// base64 throws FormatException.
        /// </summary>
        public async Task<X509Certificate2> GetPolicyTokenSigningCertificate()
        {
            var requestPath = "api/PolicyTokenSigningCertificate";
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestPath))
            {
                var result = await MakeRequest(requestMessage);

                var certificateString = await result.Content.ReadAsStringAsync();

                return new X509Certificate2(Convert.FromBase64String(certificateString.Replace("\"", "")));
            }
        }

        /// <summary>
        /// Guid.ToString() without a format gives the hyphenated 36-character form, which is placed
        /// in the query unchanged.
        /// </summary>
        public async Task<Bentley.Entitlement.ApiContracts.ApiResponse<Guid>> GetEntitlementGroupId(Guid userId)
        {
            string requestPath = "GetEntitlementGroupId?userId=" + userId.ToString();
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestPath))
            {
                return await MakeRequest<Bentley.Entitlement.ApiContracts.ApiResponse<Guid>>(requestMessage);
            }
        }

		/// <summary>
		/// Maps each RequestType to an endpoint through the nested conditional. For example,
		/// Checkout maps to "api/ReservePolicy" and OemCheckout to "api/ReserveOemPolicy". Any
		/// value not listed falls through to "api/GetPolicy", the same endpoint as Policy.
		/// </summary>
		private async Task<string> InternalGetPolicyTokenAsync(RequestData requestData, RequestType requestType)
        {
            // SerializeObject receives the object, so it writes the runtime type's properties.
            // Derived inputs such as AccessKeyRequestData therefore keep their extra fields even
            // though the parameter is typed RequestData.
            string serializedRequestData = JsonConvert.SerializeObject(requestData);
			
			var requestPath = requestType == RequestType.Policy
				? "api/GetPolicy"
				: requestType == RequestType.OnBehalfOf
					? "api/GetOnBehalfOfPolicy"
					: requestType == RequestType.AccessKey
						? "api/GetPolicyWithAccessKey"
						: requestType == RequestType.OnBehalfOfAccessKey
							? "api/GetOnBehalfOfPolicyWithAccessKey"
							: requestType == RequestType.Checkout
								? "api/ReservePolicy"
								: requestType == RequestType.PolicyWithCert ? "api/PolicyWithCert"
								: requestType == RequestType.InternalPolicy ? "api/GetInternalPolicy"
								: requestType == RequestType.OemCheckout ? "api/ReserveOemPolicy"
								: "api/GetPolicy";

            // The request message is disposed only after the awaited response has been read into
            // the result.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(serializedRequestData, Encoding.UTF8, JsonContentType);
                return await MakeRequest<string>(requestMessage);
            }
        }

#region PolicyV3

        /// <summary>
        /// Same shape as GetWebEntitlement, but it posts the V3 request data to the v3.0 route.
        /// </summary>
        public async Task<Bentley.Entitlement.PolicyEntities.ApiResponseResult<Bentley.Entitlement.PolicyEntities.WebEntitlement, Bentley.Entitlement.PolicyEntities.ApiResponseStatus>> GetWebEntitlement_V3(Bentley.Entitlement.PolicyEntities.WebEntitlementRequestDataV3 requestData)
        {
            string requestPath = "v3.0/api/WebEntitlement";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<Bentley.Entitlement.PolicyEntities.ApiResponseResult<Bentley.Entitlement.PolicyEntities.WebEntitlement, Bentley.Entitlement.PolicyEntities.ApiResponseStatus>>(requestMessage);
            }
        }

        /// <summary>
        /// Always posts to "api/PolicyWithCert", whatever RequestType is passed, and deserializes
        /// the body into PolicyWithCert.
        /// </summary>
        public async Task<Bentley.Entitlement.PolicyEntities.PolicyWithCert> InternalGetPolicyWithCertTokenAsync(Bentley.Entitlement.PolicyEntities.RequestData requestData, RequestType requestType)
        {
            string serializedRequestData = JsonConvert.SerializeObject(requestData);
            var requestPath = "api/PolicyWithCert";

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(serializedRequestData, Encoding.UTF8, JsonContentType);
                return await MakeRequest<Bentley.Entitlement.PolicyEntities.PolicyWithCert>(requestMessage);
            }
        }

        /// <summary>
        /// Steps, in order: strip quotes from the token, fetch the signing certificate, and
        /// validate the JWT against that key, the fixed issuer and the given audience. Then take
        /// the first policy claim, base64-decode its value as UTF-8, and deserialize the JSON into
        /// Policy. Each step throws on failure instead of returning null.
        /// </summary>
        public async Task<Bentley.Entitlement.PolicyEntities.Policy> ValidatePolicyToken(string policyToken, string audience)
        {
            try
            {
                // Must match the token's issuer exactly, or validation fails.
                string policyTokenIssuer = "http://policyservice.example";
                //remove any '"'
                policyToken = policyToken.Replace("\"", "");
                // Each validation makes a fresh certificate request to the service; nothing here
                // caches the certificate.
                var certificate = await GetPolicyTokenSigningCertificate();
                // First throws InvalidOperationException when the validated token has no claim of
                // the policy type.
                var cliam = ValidateTokenWithX509SecurityToken(new X509SecurityKey(certificate), policyToken, policyTokenIssuer, audience).Claims
                    .First(c => c.Type == "http://schemas.bentley.com/ws/2011/03/identity/claims/policy");

                return JsonConvert.DeserializeObject<Bentley.Entitlement.PolicyEntities.Policy>
                    (Base64Decode(cliam.Value));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Validates the JWT against the certificate key, issuer and audience, with the clientId
        /// used as the expected audience. The TokenValidationParameters defaults also leave
        /// lifetime checking on. The handler throws on any failed check, so a returned principal
        /// has passed all of them.
        /// </summary>
        private ClaimsPrincipal ValidateTokenWithX509SecurityToken(X509SecurityKey x509securityKey, string token, string tokenIssuerName, string clientId)
        {
            var handler = new JwtSecurityTokenHandler();
            var parameter = new TokenValidationParameters
            {
                ValidAudience = clientId,
                IssuerSigningKey = x509securityKey,
                ValidIssuer = tokenIssuerName
            };
            Microsoft.IdentityModel.Tokens.SecurityToken validatedToken;
            return handler.ValidateToken(token, parameter, out validatedToken);
        }

        /// <summary>
        /// Expects standard base64 and decodes the bytes as UTF-8. Invalid input throws
        /// FormatException.
        /// </summary>
        private string Base64Decode(string encodedString)
        {
            var decodedBytes = Convert.FromBase64String(encodedString);
            return Encoding.UTF8.GetString(decodedBytes);
        }

        #endregion

#region LicensingMigration

        /// <summary>
        /// Path segments are filled in by Replace and the rest by interpolation. For example,
        /// ultimateId "100", countryIso "US", productId 5 and defaults give
        /// "api/SelMasterId/100/US?productId=5&amp;includePractitionerBundles=False&amp;userId="; a
        /// null userId interpolates as nothing. The optional feature and version parameters are
        /// added only when they are not blank.
        /// </summary>
        public async Task<HttpResponseMessage> GetSelMasterId(string ultimateId, string countryIso, int productId, string featureString = "", string version = "", bool includePractitionerBundles = false, Guid? userId = default(Guid?))
        {
            string requestPath = "api/SelMasterId/{ultimateId}/{countryIso}".Replace("{ultimateId}", ultimateId).Replace("{countryIso}", countryIso) +
                $"?productId={productId}&includePractitionerBundles={includePractitionerBundles}&userId={userId}";

            if (!string.IsNullOrWhiteSpace(featureString))
            {
                requestPath += "&featureString=" + featureString;
            }

            if (!string.IsNullOrWhiteSpace(version))
            {
                requestPath += "&version=" + version;
            }

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestPath))
            {
                return await MakeRequest<HttpResponseMessage>(requestMessage);
            }
        }

        /// <summary>
        /// Takes the same V3 request data but posts to the v4.0 route, and the result carries
        /// WebEntitlementV4 instead of WebEntitlement.
        /// </summary>
        public async Task<PolicyEntities.ApiResponseResult<PolicyEntities.WebEntitlementV4, PolicyEntities.ApiResponseStatus>>
            GetWebEntitlement_V4(PolicyEntities.WebEntitlementRequestDataV3 requestData)
        {
            string requestPath = "v4.0/api/WebEntitlement";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<PolicyEntities.ApiResponseResult<PolicyEntities.WebEntitlementV4, PolicyEntities.ApiResponseStatus>>(requestMessage);
            }
        }
        
         /// <summary>
         /// Access-key variant of GetWebEntitlement: it posts AccessKeyRequestData to its own route
         /// and returns the same result shape.
         /// </summary>
         public async Task<Bentley.Entitlement.PolicyEntities.ApiResponseResult<Bentley.Entitlement.PolicyEntities.WebEntitlement, Bentley.Entitlement.PolicyEntities.ApiResponseStatus>> GetWebEntitlementWithAccessKey(Bentley.Entitlement.PolicyEntities.AccessKeyRequestData requestData)
        {
            string requestPath = "api/WebEntitlement/AccessKey";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<Bentley.Entitlement.PolicyEntities.ApiResponseResult<Bentley.Entitlement.PolicyEntities.WebEntitlement, Bentley.Entitlement.PolicyEntities.ApiResponseStatus>>(requestMessage);
            }
        }

        /// <summary>
        /// The activation key is appended to the query unchanged. The POST has no content.
        /// </summary>
        public async Task<HttpResponseMessage> ClearEntitlementGroupMapping(string activationKey)
        {
            string requestPath = "api/Cache/EntitlementGroupMappingClear" + "?activationKey="+activationKey;
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                return await MakeRequest(requestMessage);
            }
        }
        
        /// <summary>
        /// Posts to the same endpoint as InternalGetPolicyWithCertTokenAsync, but goes through
        /// MakeNegotiatedRequest, so the caller gets a NegotiatedContentResult rather than a bare
        /// PolicyWithCert.
        /// </summary>
        public async Task<NegotiatedContentResult<PolicyWithCert>> GetPolicyWithCertTokenAsync(RequestData input)
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, "api/PolicyWithCert"))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(input), Encoding.UTF8, JsonContentType);
                return await MakeNegotiatedRequest<PolicyWithCert>(requestMessage);
            }
        }

        /// <summary>
        /// The four document operations are single calls to PostForResponse with their own routes.
        /// Status checks and reading the body are left to the caller.
        /// </summary>
        public Task<HttpResponseMessage> GetDocumentsFromCosmosDb(CosmosDbRequestData requestData)
        {
            return PostForResponse("api/CosmosDb/GetDocuments", requestData);
        }

        public Task<HttpResponseMessage> UpsertDocumentsInCosmosDb(CosmosDbUpsertRequestData requestData)
        {
            return PostForResponse("api/CosmosDb/UpsertDocuments", requestData);
        }

        public Task<HttpResponseMessage> DeleteDocumentsFromCosmosDb(CosmosDbRequestData requestData)
        {
            return PostForResponse("api/CosmosDb/DeleteDocuments", requestData);
        }

        public Task<HttpResponseMessage> DeleteDocumentsFromCosmosDbTrialEntitlement(List<string> principalIds)
        {
            // The id list is serialized as a JSON array, for example ["a","b"], and used as the
            // whole request body.
            return PostForResponse("api/CosmosDb/DeleteTrialEntitlementDocuments", principalIds);
        }

        /// <summary>
        /// POSTs the data as JSON and hands back the raw response; status and body are the caller's to read.
        /// </summary>
        private async Task<HttpResponseMessage> PostForResponse(string requestPath, object data)
        {
            // Only the request is disposed here. Nothing in this method disposes the returned
            // response, so that stays with the caller.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, JsonContentType);
                return await MakeRequest(requestMessage);
            }
        }

        /// <summary>
        /// Builds the query one parameter at a time and skips blank values. The separator depends
        /// on whether "?" is already present: both values give "?ultimateSapId=X&amp;countryIso=Y",
        /// only the country gives "?countryIso=Y", and neither gives the bare path.
        /// </summary>
        public async Task<SES.ApiContracts.EntitlementManagement.SubscriptionInformation>
            GetSubscriptionInformationAsync(string ultimateSapId, string countryIso)
        {
            var requestPath = "api/EntitlementManagement/SubscriptionInformation";
            if (!string.IsNullOrWhiteSpace(ultimateSapId))
            {
                requestPath += "?ultimateSapId=" + ultimateSapId;   
            }
            if (!string.IsNullOrWhiteSpace(countryIso))
            {
                requestPath += (requestPath.Contains("?") ? "&" : "?") + "countryIso=" + countryIso;
            }

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, requestPath))
            {
                return await MakeRequest<SES.ApiContracts.EntitlementManagement.SubscriptionInformation>(requestMessage);
            }
        }

#endregion

#region Refresh Policy

        /// <summary>
        /// Sends every refresh request in one POST and expects a list of response entries back.
        /// </summary>
        public async Task<List<PolicyEntities.RefreshPolicyResponseData>> GetRefreshPolicyAsync(List<PolicyEntities.RefreshPolicyRequestData> refreshRequestData)
        {
            string requestPath = "api/GetRefreshPolicy";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(refreshRequestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<List<PolicyEntities.RefreshPolicyResponseData>>(requestMessage);
            }
        }

        /// <summary>
        /// Identical to GetRefreshPolicyAsync apart from the anonymous route.
        /// </summary>
        public async Task<List<PolicyEntities.RefreshPolicyResponseData>> GetAnonymousRefreshPolicyAsync(List<PolicyEntities.RefreshPolicyRequestData> refreshRequestData)
        {
            string requestPath = "api/Anonymous/GetRefreshPolicy";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(refreshRequestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<List<PolicyEntities.RefreshPolicyResponseData>>(requestMessage);
            }
        }

#endregion

		#region CloudToken
		
        /// <summary>
        /// Posts the setup data as JSON and returns the response body as a string.
        /// </summary>
        public async Task<string> SetupCloudToken(PolicyEntities.CloudTokenSetupRequestData cloudTokenSetupRequestData)
        {
            string requestPath = "api/CloudToken/SetupCloudToken";

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(cloudTokenSetupRequestData), Encoding.UTF8, JsonContentType);
                return await MakeRequest<string>(requestMessage);
            }
        }

        /// <summary>
        /// The hash goes into the query unchanged. The body is a JSON-serialized empty string, so
        /// the request still carries JSON content.
        /// </summary>
        public async Task<string> RetrieveToken(string hash)
        {
            string requestPath = "api/CloudToken/RetrieveToken" + "?hash=" + hash;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(string.Empty), Encoding.UTF8, JsonContentType);
                return await MakeRequest<string>(requestMessage);
            }
        }

        /// <summary>
        /// Same request shape as RetrieveToken, against the clean route.
        /// </summary>
        public async Task<string> CleanToken(string hash)
        {
            string requestPath = "api/CloudToken/CleanToken" + "?hash=" + hash;

            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, requestPath))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(string.Empty), Encoding.UTF8, JsonContentType);
                return await MakeRequest<string>(requestMessage);
            }
        }

#endregion

		#region Practitioners
		/// <summary>
		/// Unlike GetSelMasterId, every query parameter is always present. A null featureString or
		/// userId interpolates as nothing, and productId sends "productId=0" when it is left at its
		/// default.
		/// </summary>
		public Task<Entitlement.ApiContracts.PolicyService.PractitionerResponse> GetPractitioners(string ultimateSapId, string countryIso, int productId = 0, string featureString = null, Guid? userId = default(Guid?))
		{
			string requestPath = "api/Practitioners/{ultimateSapId}/{countryIso}".Replace("{ultimateSapId}", ultimateSapId).Replace("{countryIso}", countryIso) + $"?productId={productId}&featureString={featureString}&userId={userId}";

			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, requestPath))
			{
				return MakeRequest<Entitlement.ApiContracts.PolicyService.PractitionerResponse>(requestMessage);
			}
		}

		#endregion
	}

	#region Exceptions
	/// <summary>
	/// Formats exceptions as multi-line text for logging.
	/// </summary>
	internal static class ExceptionExtensions
	{
		/// <summary>
		/// Writes the environment fields once at the top, then one block for each exception in the
		/// InnerException chain, outermost first. Any failure while formatting returns an empty
		/// string instead. A null exception ends up there too, because ProcessException
		/// dereferences it.
		/// </summary>
		public static string FormatException(
		this Exception exception, bool includeStackTrace = false)
		{
			var exceptionBuilder = new StringBuilder();

			try
			{
				foreach (var kvp in CollectAdditionalInfo(exception))
				{
					exceptionBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, kvp.Key, kvp.Value);
				}

				Exception currException = exception;

				do
				{
					// ReferenceEquals picks out the top-level exception, so only the first block
					// is labelled "Exception Details:" and the rest "Inner Exception Details:".
					ProcessException(currException, exceptionBuilder, includeStackTrace,
						!ReferenceEquals(exception, currException));
					// The do-while always processes the first exception and stops at the first
					// null InnerException.
					currException = currException.InnerException;
				} while (currException != null);
			}
			catch(System.Exception e)
			{
				// do not allow logger to throw - return an empty string instead
				return string.Empty;
			}

			return exceptionBuilder.ToString();
		}

		static void ProcessException(Exception currException, StringBuilder exceptionBuilder, bool includeStackTrace, bool innerException)
		{
			exceptionBuilder.AppendFormat("{0}{0}{1}{0}", Environment.NewLine, innerException ? "Inner Exception Details:" : "Exception Details:");

			// Exception details
			exceptionBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, "Exception Type: ", currException.GetType().FullName);
			exceptionBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, "Exception Message: ", currException.Message);

			// The environment fields are gathered again for each block, so the timestamp is taken
			// anew and can differ between blocks.
			foreach (var kvp in CollectAdditionalInfo(currException))
			{
				exceptionBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, kvp.Key, kvp.Value);
			}

			// The trace is added only when it is requested and present; an exception that was
			// never thrown has a null StackTrace.
			if (includeStackTrace && currException.StackTrace != null)
			{
				exceptionBuilder.AppendFormat("{0}{0}{1}{0}", Environment.NewLine, "Exception Stack Trace:");
				// The arguments are in reverse order on purpose: the trace is {0} and the newline
				// {1}, so a newline is written before the trace.
				exceptionBuilder.AppendFormat("{1}{0}", currException.StackTrace, Environment.NewLine);
			}
		}

		static Dictionary<string,string> CollectAdditionalInfo(Exception ex)
		{
			//gather additional formatting
			var asm = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();

		    return new Dictionary<string, string>
		    {
		        {"UTC Timestamp", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)},
		        {"Machine Name", Environment.MachineName},
		        {"Assembly Full Name", asm.FullName},
		        {"Assembly Version", asm.GetName().Version.ToString()},
		        {"App Domain Name", AppDomain.CurrentDomain.FriendlyName},
		        {"Windows Identity", string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName)}
		    };
		}
	}
	#endregion
}
