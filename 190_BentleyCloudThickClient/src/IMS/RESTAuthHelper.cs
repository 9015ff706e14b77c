using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Globalization;
using System.IdentityModel.Configuration;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Security.Claims;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using System.Xml;

using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Common.Logging;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// A helper class for performing interactions with IMS WSTrust services using REST requests.
    /// The response is parsed into a SecurityToken that can be passed on to other systems.
    /// </summary>
    public class RESTAuthHelper : BaseDisposable
    {
        /// <summary>
        /// Default username used by the client in registering user signing tokens.
        /// </summary>
        protected const string REGISTER_TOKEN_DEFAULT_USERNAME = "service-user@mail.example";
        /// <summary>
        /// Default api key used by the client in registering user signing tokens.
        /// </summary>
        protected const string REGISTER_TOKEN_DEFAULT_APIKEY = "YOUR_IMS_API_KEY";

        protected const int DEFAULT_TOKEN_VALIDITY_IN_MINUTES = 240; // default time a user signing token is valid for. (4 hours)

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(RESTAuthHelper));

        #region Fields

        private string m_clientRelyingParty;
        private string m_loginServiceUrl;
        private string m_delegationServiceUrl;
        private string m_passiveAuthServiceUrl;
        private string m_registerTokenServiceUrl;

        private string m_registerTokenUsername;
        private string m_registerTokenApiKey;

        private string m_imsFederationMetadataUrl;

        private static IssuingAuthority s_authority;
        #endregion

        // <summary>
        // Constructor
        //</summary>
        public RESTAuthHelper() { }

        public RESTAuthHelper(string clientRelyingParty)
        {
            m_clientRelyingParty = clientRelyingParty;
        }

        /// <summary>
        /// Convenience property to retrieve application setting for token validity in minutes.
        /// If no valid setting is found, will default to 4 hours.
        /// </summary>
        protected int IMSTokenValidityInMinutes
        {
            get
            {
                string expiresSetting = ConfigurationManager.AppSettings["IMS_TokenValidityInMinutes"];
                int expires = DEFAULT_TOKEN_VALIDITY_IN_MINUTES;
                if (string.IsNullOrEmpty(expiresSetting) || !int.TryParse(expiresSetting, out expires))
                {
                    expires = DEFAULT_TOKEN_VALIDITY_IN_MINUTES;
                }
                return expires;
            }
        }

        /// <summary>
        /// STS Auth service endpoint. Used on GetLoginToken()
        /// If not specified, the service url will be the STS auth URL provided by the URL manager
        /// </summary>
        public string LoginServiceUrl
        {
            get { return string.IsNullOrEmpty(this.m_loginServiceUrl) ? URLManager.GetSTSAuthURL() : this.m_loginServiceUrl; }
            set
            {
                if (value != this.m_loginServiceUrl)
                {
                    this.m_loginServiceUrl = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the delegation service URL. Used on GetDelegateToken
        /// </summary>
        public string DelegationServiceUrl
        {
            get { return string.IsNullOrEmpty(this.m_delegationServiceUrl) ? URLManager.GetSTSDelegationURL() : this.m_delegationServiceUrl; }
            set
            {
                if (value != this.m_delegationServiceUrl)
                {
                    this.m_delegationServiceUrl = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the passive authentication service URL. Used on GetActiveToPassiveUrl
        /// </summary>
        public string PassiveAuthServiceUrl
        {
            get { return string.IsNullOrEmpty(this.m_passiveAuthServiceUrl) ? URLManager.GetPassiveAuthURL() : this.m_passiveAuthServiceUrl; }
            set
            {
                if (value != this.m_passiveAuthServiceUrl)
                {
                    this.m_passiveAuthServiceUrl = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the register token service URL. Used on RegisterToken
        /// </summary>
        public string RegisterTokenServiceUrl
        {
            get
            {
                return string.IsNullOrEmpty(this.m_registerTokenServiceUrl) ? URLManager.GetSTSHelperURL() : this.m_registerTokenServiceUrl;
            }
            set
            {
                if (value != this.m_registerTokenServiceUrl)
                {
                    this.m_registerTokenServiceUrl = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the username for the token services - defaults to REGISTER_TOKEN_DEFAULT_USERNAME
        /// </summary>
        public string RegisterTokenUsername
        {
            get { return String.IsNullOrEmpty(this.m_registerTokenUsername) ? RESTAuthHelper.REGISTER_TOKEN_DEFAULT_USERNAME : this.m_registerTokenUsername; }
            set
            {
                if (value != this.m_registerTokenUsername)
                {
                    this.m_registerTokenUsername = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the apikey for the token services - defaults to REGISTER_TOKEN_DEFAULT_APIKEY
        /// </summary>
        public string RegisterTokenApiKey
        {
            get { return String.IsNullOrEmpty(this.m_registerTokenApiKey) ? RESTAuthHelper.REGISTER_TOKEN_DEFAULT_APIKEY : this.m_registerTokenApiKey; }
            set
            {
                if (value != this.m_registerTokenApiKey)
                {
                    this.m_registerTokenApiKey = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the IMS FederationMetadata URL - this URL provides information about valid certificates and issuer names
        /// </summary>
        public string IMSFederationMetadataUrl
        {
            get { return String.IsNullOrEmpty(this.m_imsFederationMetadataUrl) ? URLManager.GetIMSFederationMetadataUrl() : this.m_imsFederationMetadataUrl; }
            set
            {
                if (value != this.m_imsFederationMetadataUrl)
                {
                    this.m_imsFederationMetadataUrl = value;
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Invokes the STS auth service to acquire the login token. 
        /// This method submits an HTTPS request to the STS auth service.
        /// </summary>
        /// <param name="username">user's login username</param>
        /// <param name="password">user's login password</param>
        /// <returns>SecurityToken</returns>
        public SecurityToken GetLoginToken(string username, string password)
        {
            return GetLoginToken(username, password, null);
        }

        /// <summary>
        /// Invokes the STS auth service to acquire the login token. 
        /// This method submits an HTTPS request to the STS auth service.
        /// </summary>
        /// <param name="username">user's login username</param>
        /// <param name="password">user's login password</param>
        /// <param name="properties">Additional parameters to be included with the request</param>
        /// <returns>SecurityToken</returns>
        public SecurityToken GetLoginToken(string username, string password, ClientProperties properties)
        {
            // build json request
            string loginContext = null;
            string appId = null;
            if (properties != null)
            {
                if (properties.ContainsKey(ClientProperties.KEY_LOGINCONTEXT))
                {
                    loginContext = properties[ClientProperties.KEY_LOGINCONTEXT];
                }
                if (properties.ContainsKey(ClientProperties.KEY_APPID))
                {
                    appId = properties[ClientProperties.KEY_APPID];
                }
            }

            string json = JsonConvert.SerializeObject(new RequestSecurityToken() { AppliesTo = this.m_clientRelyingParty, Lifetime = this.IMSTokenValidityInMinutes, AppId = appId ?? "", LoginContext = loginContext ?? "" }, new JsonSerializerSettings() { ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver(), NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore });

            string authHeader = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(username + ":" + password));


            // call sts service
            string submitRequestUrl = GetJsonRequestUrlForService(this.LoginServiceUrl);
            HttpWebRequest request = this.CreateRESTRequest(submitRequestUrl, authHeader, json);

            HttpWebResponse response = null;

            // make request
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                s_logger.ErrorFormat("GetLoginToken failed -  {0} - {1}", ex.Status, ex.Message);
                HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    s_logger.ErrorFormat("GetLoginToken HttpWebResponse: -  {0} - {1} : {2}", errorResponse.ResponseUri, errorResponse.StatusCode, errorResponse.StatusDescription);
                }
                return null;
            }

            // parse result
            string parsedResponse = this.ParseStsResponse(response);


            // deserialize token
            return this.DeserializeToken(parsedResponse);
        }

        /// <summary>
        /// This method submits an HTTPS request to the delegation service.
        /// </summary>
        /// <param name="bootstrapToken">bootstrap token</param>
        /// <param name="delegateRelyingParty">URI of the other web app for which the delegation token is needed</param>
        /// <returns></returns>
        public SecurityToken GetDelegateToken(SecurityToken bootstrapToken, string delegateRelyingParty)
        {
            // build json request
            string actAsToken = GetTokenXmlString(bootstrapToken);
            string json = JsonConvert.SerializeObject(new RequestSecurityToken() { ActAs = actAsToken, AppliesTo = delegateRelyingParty, AppliesToBootstrapToken = this.m_clientRelyingParty, Lifetime = this.IMSTokenValidityInMinutes }, new JsonSerializerSettings() { ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver(), NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore });

            // build auth header
            string authHeader = "X509 access_token=" + System.Convert.ToBase64String(this.GetRawCertificateDataFromToken(bootstrapToken));


            // call sts service
            string submitRequestUrl = this.GetJsonRequestUrlForService(this.DelegationServiceUrl);
            HttpWebRequest request = this.CreateRESTRequest(submitRequestUrl, authHeader, json);

            HttpWebResponse response = null;

            // make request
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                s_logger.ErrorFormat("GetDelegateToken failed -  {0} - {1}", ex.Status, ex.Message);
                HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    s_logger.ErrorFormat("GetDelegateToken HttpWebResponse: -  {0} - {1} : {2}", errorResponse.ResponseUri, errorResponse.StatusCode, errorResponse.StatusDescription);
                }
                return null;
            }

            // parse result
            string parsedResponse = this.ParseStsResponse(response);


            // deserialize token
            return this.DeserializeToken(parsedResponse);
        }

        /// <summary>
        /// Helper method to register a token with an external service. 
        /// Useful for web applications that need to set a cookie for the user to preserve the identity between post-backs and page requests.
        /// </summary>
        /// <param name="secToken">The token to be registered - registration ties IMS tokens to the target application of the token, allowing the application to look up the users token when requested</param>
        /// <param name="relyingParty">The applicable relying party</param>
        /// <param name="newTokenKey">Key used so that the application can look up (obtain) the target token</param>
        /// <returns>The applicable key for the token - RegistrationKey</returns>
        public string RegisterToken(SecurityToken secToken, string relyingParty, string newTokenKey)
        {
            if (null == secToken)
            {
                s_logger.Error("RegisterToken - passed null SecurityToken. returning null");
                return null;
            }

            return RegisterToken(GetTokenXmlString(secToken), relyingParty, newTokenKey);
        }

        /// <summary>
        /// Helper method to register a token with an external service. 
        /// Useful for web applications that need to set a cookie for the user to preserve the identity between post-backs and page requests.
        /// </summary>
        /// <param name="secTokenXml">The XML representation of the token to be registered - registration ties IMS tokens to the target application of the token, allowing the application to look up the users token when requested</param>
        /// <param name="relyingParty">The applicable relying party</param>
        /// <param name="newTokenKey">Key used so that the application can look up (obtain) the target token</param>
        /// <returns>The applicable key for the token - RegistrationKey</returns>
        public string RegisterToken(string secTokenXml, string relyingParty, string newTokenKey)
        {
            HttpClient httpClient = RESTAuthHelper.GetImsHttpClient();

            HttpResponseMessage response = null;
            try
            {
                JObject requestObject = new JObject();
                requestObject.Add("Realm", this.m_clientRelyingParty);
                requestObject.Add("TokenKey", newTokenKey);
                requestObject.Add("TokenXml", secTokenXml);
                requestObject.Add("TargetRealm", relyingParty);

                StringContent content = new StringContent(JsonConvert.SerializeObject(requestObject), System.Text.Encoding.UTF8, "application/json");

                var requestUri = GetJsonRequestUrlForService(this.RegisterTokenServiceUrl, "json/RegisterToken");
                response = httpClient.PostAsync(requestUri, content).Result;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("RegisterToken() encountered an error registering token on ims server: {0}", ex.Message);
                return null;
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                string errorResponse = response.Content.ReadAsStringAsync().Result;
                s_logger.TraceFormat(" RegisterToken(): Http error (full response)- {0}{1}", response.ToString(), errorResponse ?? string.Empty);
                return null;
            }

            string registrationKey = null;
            try
            {
                registrationKey = JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("RegisterToken() encountered an error parsing response from server: {0}", ex.Message);
                return null;
            }
            return registrationKey;
        }

        /// <summary>
        /// For active to passive sign-in, returns a url to the passive sign-in service with the user identity for a target url/relying party.
        /// </summary>
        /// <param name="token">The token for the user</param>
        /// <param name="relyingParty">The applicable relying party</param>
        /// <param name="url">The url that the passive sign-in service should redirect to after validating the token</param>
        /// <returns></returns>
        public string GetActiveToPassiveUrl(SecurityToken token, string relyingParty, string url)
        {
            if (null == token)
            {
                return url;
            }

            string tokenKey = Guid.NewGuid().ToString();

            // Register the token with the target server. Essentially - make sure the token can be retrieve from a service
            string tokenHandle = this.RegisterToken(token, relyingParty, tokenKey);

            if (string.IsNullOrEmpty(tokenHandle))
            {
                return url;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>(1);

            parameters.Add("key1", tokenKey);
            parameters.Add("key2", tokenHandle);
            parameters.Add("rpUrl", url);

            string uri = this.AddParametersToUrl(this.PassiveAuthServiceUrl, parameters);

            s_logger.DebugFormat("GetActiveToPassiveUrl returning: '{0}'", uri);
            return uri;
        }

        /// <summary>
        /// Appends the given parameters to the url as an escaped query string
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string AddParametersToUrl(string url, IDictionary<string, string> parameters)
        {
            string uri = url;

            if (null != parameters && parameters.Count > 0)
            {
                // constructing query string
                uri += "?";
                int queryCounter = 0;

                foreach (var item in parameters)
                {
                    uri += ((queryCounter++ > 0) ? "&" : "") + Uri.EscapeDataString(item.Key) + "=" + Uri.EscapeDataString(item.Value);
                }
            }

            return uri;
        }

        /// <summary>
        /// Reaches out to the IMS FederationMetadata endpoint to obtain information about valid IMS certificates and issuers.
        /// </summary>
        /// <returns>An object representation of the IMS FederationMetadata endpoint. It contains a collection of certificates and issuers.</returns>
        public static IssuingAuthority GetIMSCertificates()
        {
            if (null == s_authority)
            {
                string imsFederationMetadataUrl = null;
                using (RESTAuthHelper helper = new RESTAuthHelper(null))
                {
                    imsFederationMetadataUrl = helper.IMSFederationMetadataUrl;
                }

                s_authority = ValidatingIssuerNameRegistry.GetIssuingAuthority(imsFederationMetadataUrl);
            }
            return s_authority;
        }

        /// <summary>
        /// Returns an HttpClient that can be used to make Basic IMS-authenticated requests using a username and apikey.
        /// </summary>
        /// <returns></returns>
        public static HttpClient GetImsHttpClient()
        {
            HttpClient client = null;

            using (RESTAuthHelper helper = new RESTAuthHelper(null))
            {
                client = GetImsHttpClient(helper.RegisterTokenUsername, helper.RegisterTokenApiKey);
            }

            return client;
        }

        /// <summary>
        /// Returns a <see cref="System.Net.Http.HttpClient"/> object for performing REST web service communication that will automatically handle the IMS Authentication header boilerplate code with the provided IMS user credentials. 
        /// </summary>
        /// <param name="username">The username for authentication.</param>
        /// <param name="apikey">The password for authentication.</param>
        /// <returns>A System.Net.Http.HttpClient instance.</returns>
        public static HttpClient GetImsHttpClient(string username, string apikey)
        {
            HttpClient httpClient = new HttpClient();

            string authHeader = string.Format("Basic {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", username, apikey)), Base64FormattingOptions.None));
            if (!string.IsNullOrEmpty(authHeader))
            {
                httpClient.DefaultRequestHeaders.Add("Authorization", authHeader);
            }
            return httpClient;
        }

        /// <summary>
        /// Returns a <see cref="System.Net.Http.HttpClient"/> object for performing REST web service communication that will automatically handle the IMS SAML / Token Authentication header boilerplate code. The tokenAuthorizationType can either be 'SAML' or 'Token' dependent where
        /// the token has been issued from.  The 'Token' authorization type is reserved for tokens issued internally from IMS STS, and SAML is used otherwise.
        /// </summary>
        /// <param name="token">The security token.</param>
        /// <param name="tokenAuthorizationType">The Authorization Type to use to present the SecurityToken to the service layer.  This can be either 'SAML' or 'Token', dependent on the source of the SecurityToken parameter.</param>
        /// <returns>A <see cref="System.Net.Http.HttpClient" /> instance.</returns>
        public HttpClient GetClientUsingToken(SecurityToken token, string tokenAuthorizationType)
        {
            if (!tokenAuthorizationType.Equals("SAML") && !tokenAuthorizationType.Equals("Token"))
            {
                throw new ArgumentException("GetClient() - Token Authorization Type must be 'Token' or 'SAML'");
            }

            if (null == token || token.ValidTo <= System.DateTime.UtcNow)
            {
                throw new ArgumentException("GetClient() - Invalid token");
            }

            HttpClient httpClient = NetworkHelper.GetClient();
            string authHeader = string.Format("{0} {1}", tokenAuthorizationType, Convert.ToBase64String(Encoding.UTF8.GetBytes(SerializeToken(token)), Base64FormattingOptions.None));
            httpClient.DefaultRequestHeaders.Add("Authorization", authHeader);
            httpClient.DefaultRequestHeaders.Add("Accept-Language", System.Globalization.CultureInfo.CurrentCulture.ToString());

            // override default timeout
            httpClient.Timeout = NetworkHelper.GetSendTimeoutValue();
            return httpClient;
        }

        /// <summary>
        /// Determines whether user is assigned to a role or not.
        /// </summary>
        /// <param name="userGuid">User's GUID obtained from Login Service.</param>
        /// <param name="roleGuid">Role GUID to which user membership is being validated.</param>
        /// <returns></returns>
        public bool IsUserInRole(Guid userGuid, Guid roleGuid)
        {
            if (userGuid == Guid.Empty)
            {
                s_logger.Warn("IsUserInRole() could not form the url to the service because the userGuid was not defined. returning false");
                return false;
            }

            if (roleGuid == Guid.Empty)
            {
                s_logger.Warn("IsUserInRole() could not form the url to the service because the roleGuid was not defined. returning false");
                return false;
            }

            if (null == LoginServiceUrl)
            {
                s_logger.Warn("IsUserInRole() could not form the url to the service because the STS Auth url was not defined. returning false");
                return false;
            }

            HttpClient httpClient = new HttpClient();

            string authHeader = string.Format("Basic {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", this.RegisterTokenUsername, this.RegisterTokenApiKey)), Base64FormattingOptions.None));
            if (!string.IsNullOrEmpty(authHeader))
            {
                httpClient.DefaultRequestHeaders.Add("Authorization", authHeader);
            }


            HttpResponseMessage response = null;
            try
            {
                Uri uri = new Uri(this.LoginServiceUrl);
                var requestUri = string.Format("{0}/services/bentleyconnectservice/rest/", uri.GetLeftPart(UriPartial.Authority));
                requestUri = string.Format("{0}/{1}/{2}", this.GetJsonRequestUrlForService(requestUri, "json/IsUserInRole"), userGuid, roleGuid); // appending guid path
                s_logger.Debug(requestUri);
                response = httpClient.GetAsync(requestUri).Result;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("IsUserInRole() encountered an error registering token on ims server: {0}", ex.Message);
                return false;
            }

            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                string errorResponse = response.Content.ReadAsStringAsync().Result;
                s_logger.TraceFormat(" IsUserInRole(): Http error (full response)- {0}{1}", response.ToString(), errorResponse ?? string.Empty);
                return false;
            }

            bool returnValue = false;
            try
            {
                string returnValueStr = JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result); // convert to string rather than bool so we can distinguish between an error and a false
                s_logger.DebugFormat("IsUserInRole('{0}', '{1}') = {2}", userGuid, roleGuid, returnValueStr);
                if (!bool.TryParse(returnValueStr, out returnValue))
                {
                    s_logger.ErrorFormat("IsUserInRole() could not parse response (\"{0}\") as a Boolean. Returning false", returnValueStr);
                    return false;
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("IsUserInRole() encountered an error parsing response from server: {0}", ex.Message);
                return false;
            }
            return returnValue;
        }
        #endregion

        #region Serialization Methods

        /// <summary>
        /// Gets the raw data of the certificate used to sign the SecurityToken
        /// </summary>
        /// <param name="token">The security token in question</param>
        /// <returns>Raw certificate data, where available (only on saml tokens)</returns>
        protected byte[] GetRawCertificateDataFromToken(SecurityToken token)
        {
            if (!(token is SamlSecurityToken))
            {
                s_logger.Warn("GetRawCertificateDataFromToken() - token is not a saml security token. Will not try to parse certificate");
                return null;
            }
            SamlSecurityToken samlToken = token as SamlSecurityToken;
            X509RawDataKeyIdentifierClause key = (X509RawDataKeyIdentifierClause)samlToken.Assertion.SigningCredentials.SigningKeyIdentifier[0];

            byte[] rawDataFromToken = key.GetX509RawData();

            if (null == rawDataFromToken)
            {
                return null;
            }

            return rawDataFromToken;
        }

        /// <summary>
        /// Parses an X509Certificate from a SecurityToken
        /// </summary>
        /// <param name="token">The token object</param>
        /// <returns>A X509Certificate</returns>
        public X509Certificate2 GetCertificateFromToken(SecurityToken token)
        {
            byte[] rawDataFromToken = this.GetRawCertificateDataFromToken(token);
            if (null == rawDataFromToken)
            {
                return null;
            }

            X509Certificate2 cert = new X509Certificate2(rawDataFromToken);

            return cert;
        }

        /// <summary>
        /// Gets the ClaimsIdentity from the SecurityToken
        /// </summary>
        /// <param name="token">The token object</param>
        /// <returns>A ClaimsIdentity</returns>
        public ClaimsIdentity GetClaimsIdentity(SecurityToken token)
        {
            return GetClaimsIdentity(token, new List<string>() { m_clientRelyingParty, m_clientRelyingParty });
        }

        /// <summary>
        /// Gets the ClaimsIdentity from the SecurityToken
        /// </summary>
        /// <param name="token">The token object</param>
        /// <returns>A ClaimsIdentity</returns>
        public ClaimsIdentity GetClaimsIdentity(SecurityToken token, List<string> allowedAudiences)
        {
            SecurityTokenHandlerCollection handlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            handlers.Configuration.SaveBootstrapContext = true;

            handlers.Configuration.CertificateValidator = X509CertificateValidator.None;

            allowedAudiences.ForEach((audienceUrl) => {
                handlers.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(audienceUrl));
            });

            ConfigurationBasedIssuerNameRegistry issuerRegistry = new ConfigurationBasedIssuerNameRegistry();

            // read the authority's issuers
            IssuingAuthority authority = GetIMSCertificates();
            foreach (string issuer in authority.Issuers)
            {
                foreach (string thumbprint in authority.Thumbprints)
                {
                    issuerRegistry.AddTrustedIssuer(thumbprint, issuer);
                }
            }

            handlers.Configuration.IssuerNameRegistry = issuerRegistry;

            ReadOnlyCollection<System.Security.Claims.ClaimsIdentity> identityCollection = handlers.ValidateToken(token);

            if (null != identityCollection && identityCollection.Count > 0)
            {
                return identityCollection[0];
            }

            return null;
        }

        /// <summary>
        /// Returns the xml string representation of the SecurityToken
        /// </summary>
        /// <param name="token">The token object (SecurityToken)</param>
        /// <returns>Returns the serialized token as an xml string</returns>
        public static string GetTokenXmlString(SecurityToken token)
        {
            SecurityTokenHandlerCollection handlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();

            if (handlers.CanWriteToken(token))
            {
                StringBuilder tokenStringBuilder = new StringBuilder(128);
                handlers.WriteToken(new XmlTextWriter(new StringWriter(tokenStringBuilder)), token);
                return tokenStringBuilder.ToString();
            }
            else
            {
                if (token is GenericXmlSecurityToken)
                {
                    GenericXmlSecurityToken genToken = token as GenericXmlSecurityToken;
                    if (null != genToken)
                    {
                        return genToken.TokenXml.OuterXml;
                    }
                }

            }
            throw new InvalidOperationException("Token type not suppoted");
        }

        #region Private Methods
        /// <summary>
        /// Creates an HttpWebRequest with IMS authentication using the given parameters
        /// </summary>
        /// <param name="serviceUriString">service to request</param>
        /// <param name="authHeaderString">authentication header (username & password / cert)</param>
        /// <param name="requestBody">json request string</param>
        /// <returns></returns>
        private HttpWebRequest CreateRESTRequest(string serviceUriString, string authHeaderString, string requestBody)
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(serviceUriString);
            request.Method = "POST";
            request.ContentType = "application/json";

            request.Headers.Add(HttpRequestHeader.Authorization, authHeaderString);

            // write body
            using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
            {
                writer.Write(requestBody);
            }
            return request;
        }

        private string ParseStsResponse(HttpWebResponse restResponse)
        {
            string stsResponse = null;
            using (StreamReader reader = new StreamReader(restResponse.GetResponseStream()))
            {
                stsResponse = reader.ReadToEnd();
            }

            JToken token = JToken.Parse(stsResponse);

            string requestedSecurityToken = (string)token["RequestedSecurityToken"];

            return requestedSecurityToken;
        }
        #endregion

        /// <summary>
        /// Serialize the token out into a string (typically xml)
        /// </summary>
        public string SerializeToken(SecurityToken token)
        {
            return GetTokenXmlString(token);
        }

        /// <summary>
        /// Deserialize the token from a string (typically xml)
        /// </summary>
        public SecurityToken DeserializeToken(string serializedToken)
        {
            SecurityToken token = null;

            // deserialize token
            SecurityTokenHandlerCollection handlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            // it is OK to skip certificate validation since we trust the block on loadbalance that does the validation
            handlers.Configuration.CertificateValidator = X509CertificateValidator.None;
            handlers.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(m_clientRelyingParty));

            using (XmlReader reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                token = handlers.ReadToken(reader);
            }

            return token;
        }

        #endregion

        #region Formatter methods

        private string GetJsonRequestUrlForService(string serviceUrl)
        {
            return GetJsonRequestUrlForService(serviceUrl, "json/IssueEx");
        }

        private string GetJsonRequestUrlForService(string serviceUrl, string jsonCommandRequestPath)
        {
            return string.Format("{0}{1}", serviceUrl, serviceUrl.EndsWith("/") ? jsonCommandRequestPath : "/" + jsonCommandRequestPath);
        }

        #endregion
    }
}
