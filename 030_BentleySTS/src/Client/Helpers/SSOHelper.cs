using Bentley.STS.Entity;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IdentityModel.Selectors;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Web;
using System.Xml;

#nullable disable
namespace Bentley.STS.Client.Helpers
{
    /// <summary>
    /// Interacts with the STS on IMS Server located at the configured endpoint.
    /// </summary>
    /// <remarks>
    /// This is NOT a general implementation and should only be used in the context 
    /// of IMS Server. For example, this client sets the AppliesTo to be the same as
    /// the token issuer. In a general case, the AppliesTo is what matters most. 
    /// Also, the lifetime of the token is 24 hours. In a general case, this can be 
    /// as little as 1 second.
    /// </remarks>
    public class SSOHelper
    {
        #region Constants

        private const string AccessTokenKeyPrefix = "Basic ";

        protected bool enableTokenDecryption = false;

        protected bool ignoreTransportCertificateValidation = true;
        protected X509RevocationMode x509RevocationMode = X509RevocationMode.Offline;
        protected AudienceUriMode audienceUriMode = AudienceUriMode.Always;

        protected X509CertificateValidationMode x509CertificateValidationMode;

        protected const string stsTokenSigningCertificateError = "Please provide a valid certificate for Token Signature validation using SetSTSCertificate or use ignore Certificate validation (not secure).";
        protected const string rpTokenDecryptionCertificateError = "Please provide a valid certificate for Token decryption using SetRelyingPartyCertificate.";

        #endregion Constants

        /// <summary>
        /// URL to IP-STS Active endpoint.
        /// </summary>
        public string IPStsWindowsEndpoint
        {
            get;
            set;
        }

        /// <summary>
        /// Thumbprint for STS certificate used for Token Signature validation.
        /// </summary>
        public string IPStsTokenSigningCertThumbprint
        {
            get;
            set;
        }

        /// <summary>
        /// Using WSTrust Old Endpoint?
        /// </summary>
        public bool IPStsWSTrust2005Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Applies TO.
        /// </summary>
        public string StsUri
        {
            get; set;
        }

        /// <summary>
        /// URL for REST endpoint on IMS Server.
        /// </summary>
        public string StsRoot
        {
            get;
            set;
        }

        /// <summary>
        /// Relative URL for REST endpoint on IMS Server.
        /// </summary>
        public string StsRestEndpointRelative
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the list of certificates on the client. Currently using X509 certificate. 
        /// If not provided, helper will fallback on Web.config certificate settings
        /// given to it at constructor.
        /// </summary>
        public List<ImsCertificate> StsCertificates
        {
            get;
            set;
        }

        /// <summary>
        /// Certificate thumbprint that is used for Token Decryption. The certificate with 
        /// private keys are required for decryption. 
        /// </summary>
        public string TokenDecryptionCertificateThumbprint
        {
            get;
            set;
        }

        /// <summary>
        /// Construct SSOHelper.
        /// </summary>
        public SSOHelper()
        {
        }

        /// <summary>
        /// Constructor that initializes helper.
        /// </summary>
        /// <param name="stsRESTEndpointRelative">URL to IMS Server REST endpoint.</param>
        /// <param name="tokenDecryptionCertificateThumbprint">Certificate to use with encryption, maybe null.</param>
        public SSOHelper(string stsRESTEndpointRelative, List<ImsCertificate> certs, string tokenDecryptionCertificateThumbprint = null)
        {
            this.StsRestEndpointRelative = stsRESTEndpointRelative;
            this.StsCertificates = certs;
            this.TokenDecryptionCertificateThumbprint = tokenDecryptionCertificateThumbprint;
        }

        /// <summary>
        /// True if we want the Helper to accept untrusted certificates on transport level.
        /// </summary>
        /// <param name="transportIgnore"></param>
        public virtual void IgnoreTransportCertificateValidation(bool transportIgnore)
        {
            this.ignoreTransportCertificateValidation = transportIgnore;
            SSOHelper.SetupTransportCertificateValidation(transportIgnore);
        }

        /// <summary>
        /// True if we want the Helper to accept untrusted certificates on transport level.
        /// </summary>
        /// <param name="transportIgnore"></param>
        public static void SetupTransportCertificateValidation(bool transportIgnore)
        {
            if (transportIgnore)
            {
                Debug.WriteLine("SSOHelper: Ignoring Certificate on transport");
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate(Object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors) { return true; });
            }
            else
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }

        /// <summary>
        /// Set certificate validation modes for Token Signature verification. By default, the modes are X509CertificateValidationMode.None with 
        /// X509RevocationMode.Offline and AudienceUriMode.Always.
        /// </summary>
        /// <param name="validationMode">Validation mode.</param>
        /// <param name="revocationMode">Revocation mode.</param>
        public void SetCertificateValidationMode(X509CertificateValidationMode validationMode, X509RevocationMode revocationMode)
        {
            this.x509CertificateValidationMode = validationMode;
            this.x509RevocationMode = revocationMode;
        }

        #region REST
        /// <summary>
        /// Get Security Token from STS via Passive endpoint, given an existing valid accessToken. This token can then be serialized and set to clients.
        /// </summary>
        /// <param name="accessToken">Valid SAML token received from the Passive endpoint. This token is generated and can be handed to the client.</param>
        /// <param name="rst">Request Security Token - RST. This could provide issuer info, lifetime of the token typically. The caller can pass its own RST, pass null, or invoke the
        /// ctor of RST with minute input, as follows: new RequestSecurityToken(lifetimeMinutes) 
        /// </param>
        /// <param name="format">Request-Response format. JSON (faster) or Xml.</param>
        /// <returns>THE TOKEN. Null if access token is empty.</returns>
        public SecurityToken GetTokenREST(string accessToken, RequestSecurityToken rst, RequestResponseFormat format)
        {
            if (string.IsNullOrWhiteSpace(StsRestEndpointRelative) || StsCertificates == null || StsCertificates.Count == 0)
            {
                throw new InvalidOperationException("SSO helper is uninitialized");
            }

            if (string.IsNullOrWhiteSpace(accessToken))
            {
                throw new ArgumentNullException("accessToken");
            }

            if (rst == null || string.IsNullOrWhiteSpace(rst.AppliesTo))
            {
                throw new ArgumentNullException("accessToken or AppliesTo");
            }

            var rstr = GetSecurityToken<RequestSecurityToken>(accessToken, rst, "IssueEx", format);
            return DeserializeToken(rstr, rst.AppliesTo);
        }

        /// <summary>
        /// Deserializes string into a SecurityToken
        /// </summary>
        /// <param name="xmlSerializedToken">Serialized XML token </param>
        /// <param name="realm">Realm</param>
        /// <param name="logger">optional action to receive debug info</param>
        public SecurityToken DeserializeToken(string xmlSerializedToken, string realm, Action<string> logger = null)
        {
            SecurityToken token = null;
            if (!string.IsNullOrEmpty(xmlSerializedToken))
            {
                token = null;
                SecurityTokenHandlerCollection handlers = GetSecurityTokenHandlersForRelyingParty(realm);
                using (XmlReader reader = XmlReader.Create(new StringReader(xmlSerializedToken)))
                {
                    if (handlers.CanReadToken(reader))
                        token = handlers.ReadToken(reader);
                }

                if (token == null)
                {
                    try
                    {
                        XmlReader reader = GetSAMLAssertionXml(xmlSerializedToken);
                        using (reader)
                            token = handlers.ReadToken(reader);
                    }
                    catch (Exception e)
                    {
                        if (logger != null)
                            logger("GetSAMLAssertionXml and ReadToken Failed: " + e.ToString());
                    }
                }

                //Finally validate the token
                if (token != null)
                    handlers.ValidateToken(token);
            }
            return token;
        }

        /// <summary>
        /// Returns the xml of the given token
        /// </summary>
        public static string GetTokenXml(SecurityToken token)
        {
            GenericXmlSecurityToken genericXmlSecurityToken = token as GenericXmlSecurityToken;
            return genericXmlSecurityToken?.TokenXml.OuterXml;
        }

        /// <summary>
        /// Converts a token to a ClaimsPrincipal 
        /// </summary>
        /// <param name="tokenXml"></param>
        /// <param name="appliesTo"></param>
        public ClaimsPrincipal GetClaimsPrincipal(string tokenXml, string appliesTo, AudienceUriMode audienceRestrictionMode = AudienceUriMode.Always)
        {
            if (string.IsNullOrWhiteSpace(tokenXml))
                return null;

            var handlers = GetSecurityTokenHandlersForRelyingParty(appliesTo, audienceRestrictionMode);
            var secToken = handlers.ReadToken(new XmlTextReader(new StringReader(tokenXml)) { DtdProcessing = DtdProcessing.Prohibit });

            // maybe it's Saml?
            if (secToken == null)
            {
                try
                {
                    XmlReader reader = GetSAMLAssertionXml(tokenXml);

                    using (reader)
                        secToken = handlers.ReadToken(reader);
                }
                catch { }
            }

            return this.GetClaimsPrincipal(secToken, appliesTo, handlers, audienceRestrictionMode);
        }

        /// <summary>
        /// Converts a SecurityToken to a ClaimsPrincipal 
        /// </summary>
        /// <param name="token"></param>
        /// <param name="appliesTo"></param>
        public ClaimsPrincipal GetClaimsPrincipal(SecurityToken token, string appliesTo, AudienceUriMode audienceRestrictionMode = AudienceUriMode.Always)
        {
            SecurityTokenHandlerCollection tokenHandler = this.GetSecurityTokenHandlersForRelyingParty(appliesTo, audienceRestrictionMode);
            return this.GetClaimsPrincipal(token, appliesTo, tokenHandler, audienceRestrictionMode);
        }

        /// <summary>
        /// Gets a readable <see cref="XmlReader"/> from the assertion to use in a Rest call.
        /// </summary>
        /// <param name="tokenXml">The token containing the assertion.</param>
        /// <returns>Your readable <see cref="XmlReader"/>.</returns>
        private XmlReader GetSAMLAssertionXml(string tokenXml)
        {
            try
            {
                XmlDocument xDocument = new XmlDocument();
                xDocument.LoadXml(tokenXml);
                // second child is the body of the request
                tokenXml = xDocument.DocumentElement.ChildNodes[0].ChildNodes[2].InnerXml;
            }
            catch
            {
            }
            return XmlReader.Create(new StringReader(tokenXml));
        }

        /// <summary>
        /// Gets a ClaimsPrincipal from a token using a handler.
        /// </summary>
        /// <param name="token">The token you want to convert.</param>
        /// <param name="appliesTo">The app to which the token will be restricted or empty.</param>
        /// <param name="handlers">The handler you'd like to use to convert the token.</param>
        /// <returns>Your converted ClaimsPrincipal.</returns>
        private ClaimsPrincipal GetClaimsPrincipal(SecurityToken token, string appliesTo, SecurityTokenHandlerCollection handlers, AudienceUriMode audienceRestrictionMode = AudienceUriMode.Always)
        {
            if (token == null)
                return null;

            GenericXmlSecurityToken gxst = token as GenericXmlSecurityToken;
            if (gxst != null)
                //use readers to fix the gxst token since passing the gxst directly to validateToken() is unsupported in .Net 4.5.2
                token = handlers.ReadToken(new XmlTextReader(new StringReader(gxst.TokenXml.OuterXml)) { DtdProcessing = DtdProcessing.Prohibit });

            ReadOnlyCollection<ClaimsIdentity> tokenIdentities = handlers.ValidateToken(token);
            ClaimsPrincipal newPrin = null;

            if (tokenIdentities != null && tokenIdentities.Count > 0)
            {
                ClaimsIdentity identity = tokenIdentities[0];

                if (identity != null)
                {
                    // Make a copy so we can modify the claims if needed
                    ClaimsIdentity newId = new ClaimsIdentity(identity);
                    newPrin = new ClaimsPrincipal(new ClaimsIdentity[] { newId });

                    // Write cookie 
                    if (HttpContext.Current != null)
                    {
                        try
                        {
                            SessionAuthenticationModule FAM = FederatedAuthentication.SessionAuthenticationModule;
                            if (FAM != null)
                            {
                                SessionSecurityToken sst = new SessionSecurityToken(newPrin);
                                FAM.WriteSessionTokenToCookie(sst);
                            }
                        }
                        catch
                        {
                            //ignore - cookie propagation fails when SSL is not turned on.
                        }
                    }
                }
            }

            return newPrin;
        }

        /// <summary>
        /// Factory method to create http request.
        /// </summary>
        /// <param name="url">Url of an HTTP endpoint.</param>
        /// <param name="headerKey">The header key needed in Http Request.</param>
        /// <param name="headerValue">The header value needed in Http Request.</param>
        /// <param name="contentType">Content type expected in the request header.</param>
        /// <param name="verb">HTTP verb. Default is POST</param>
        public static HttpWebRequest BuildRESTRequest(string url, string headerKey, string headerValue, string contentType, string verb = "POST")
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = verb;
            request.ContentType = contentType;
            if (!string.IsNullOrEmpty(headerKey))
            {
                request.Headers.Add(headerKey, headerValue);
            }
            return request;
        }

        private HttpWebRequest PrepareRequest<T>(T data, string authHeaderValue, string methodName, RequestResponseFormat format)
        {
            HttpWebRequest request = BuildSTSRESTRequest(HttpRequestHeader.Authorization.ToString(), authHeaderValue, methodName, format);
            using (var stream = request.GetRequestStream())
            {
                Serializer.SerializeContent<T>(data, stream, format);
                return request;
            }
        }

        protected HttpWebRequest BuildSTSRESTRequest(string headerKey, string headerValue, string methodName, RequestResponseFormat format, string verb = "POST")
        {
            var relativeUrl = format.ToString() + "/" + methodName;
            return BuildRESTRequest(this.StsRestEndpoint + relativeUrl, headerKey, headerValue, "application/" + format.ToString(), verb);
        }

        private string StsRestEndpoint
        {
            get { return StsRoot.AppendSlash() + StsRestEndpointRelative.TrimStart('/').AppendSlash(); }
        }

        private string GetSecurityToken<T>(string accessToken, T data, string methodName, RequestResponseFormat format)
        {
            try
            {
                string header = AccessTokenKeyPrefix + accessToken.ToBase64String();
                HttpWebResponse response = (HttpWebResponse)PrepareRequest(data, header, methodName, format).GetResponse();
                string requestedSecurityToken = null;
                using (var stream = response.GetResponseStream())
                {
                    requestedSecurityToken = ((RequestSecurityTokenResponse)Serializer.DeserializeContent<RequestSecurityTokenResponse>(stream, format)).RequestedSecurityToken;
                }

                return requestedSecurityToken;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private SecurityTokenHandlerCollection GetSecurityTokenHandlersForRelyingParty(string relyingPartyUrl, AudienceUriMode audienceRestrictionMode = AudienceUriMode.Always)
        {
            SecurityTokenHandlerCollection tokenHandlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();

            tokenHandlers.Configuration.CertificateValidationMode = x509CertificateValidationMode; // X509CertificateValidationMode.None by default 
            if(x509CertificateValidationMode == X509CertificateValidationMode.None)
            {
                tokenHandlers.Configuration.CertificateValidator = X509CertificateValidator.None;
            }

            tokenHandlers.Configuration.RevocationMode = x509RevocationMode; // X509RevocationMode.Offline by default.
            tokenHandlers.Configuration.AudienceRestriction.AudienceMode = audienceRestrictionMode; // AudienceUriMode.Always by default.  

            tokenHandlers.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(relyingPartyUrl));

            ConfigurationBasedIssuerNameRegistry configBasedIssuerNameRegistry = new ConfigurationBasedIssuerNameRegistry();
            foreach (var certKeyVal in this.StsCertificates)
            {
                // X509 cert of Token Signer
                configBasedIssuerNameRegistry.AddTrustedIssuer(certKeyVal.Thumbprint,  // X509 Certificate thumbprint for Token signature validation.
                    certKeyVal.IssuerName); // Issuer name
            }
            tokenHandlers.Configuration.IssuerNameRegistry = configBasedIssuerNameRegistry;

            // Token Encryption - X509 certificate that has the private keys. Usually, this is specified at the RP level. The helper can decrypt without this if not encrypting. 
            if (!string.IsNullOrWhiteSpace(TokenDecryptionCertificateThumbprint))
            {
                SecurityTokenResolver tokenResolver = SecurityTokenResolver.CreateDefaultSecurityTokenResolver(
                        new List<SecurityToken>()
                        {
                            new X509SecurityToken(FindCertificateByThumbprint(TokenDecryptionCertificateThumbprint))
                        }.AsReadOnly(), true);

                // Connfigure Token Resovler for Service
                tokenHandlers.Configuration.ServiceTokenResolver = tokenResolver;
            }

            return tokenHandlers;
        }

        private static X509Certificate2 FindCertificateByThumbprint(string thumbprint)
        {
            foreach (StoreLocation location in new[] { StoreLocation.LocalMachine, StoreLocation.CurrentUser })
            {
                X509Store store = new X509Store(StoreName.My, location);
                try
                {
                    store.Open(OpenFlags.ReadOnly);
                    X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                    if (found.Count > 0)
                        return found[0];
                }
                finally
                {
                    store.Close();
                }
            }
            throw new InvalidOperationException(rpTokenDecryptionCertificateError);
        }


        /// <summary>
        /// Windows Binding for the SCT.
        /// </summary>
        private System.ServiceModel.Channels.Binding GetWindowsBinding()
        {
            WS2007HttpBinding wsBinding = new WS2007HttpBinding();
            wsBinding.Security.Mode = SecurityMode.TransportWithMessageCredential;
            wsBinding.Name = "wsTrustWindows";

            // Message Security:
            // Set this to true for wsHttpBinding on child channel
            wsBinding.Security.Message.EstablishSecurityContext = true;

            // Windows Auth
            wsBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            wsBinding.Security.Message.NegotiateServiceCredential = true;
            wsBinding.Security.Message.AlgorithmSuite = SecurityAlgorithmSuite.Default;

            // Transport Seciruty - for Certs
            wsBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            wsBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Windows;
            wsBinding.Security.Transport.Realm = "";

            wsBinding.OpenTimeout = new TimeSpan(0, 2, 0);
            wsBinding.CloseTimeout = new TimeSpan(0, 2, 0);
            wsBinding.SendTimeout = new TimeSpan(0, 2, 0);
            wsBinding.ReceiveTimeout = new TimeSpan(0, 5, 0);

            return wsBinding;
        }


        /// <summary>
        /// Requests a bearer token from the IP-STS using the Windows credentials of the current user.
        /// </summary>
        internal SecurityToken GetTokenFromIPSTS(int minutes)
        {
            EndpointAddress endpointAddress = new EndpointAddress(new Uri(this.IPStsWindowsEndpoint));
            WSTrustChannelFactory channelFactory = new WSTrustChannelFactory(GetWindowsBinding(), endpointAddress);

            // Set to 1.3
            channelFactory.TrustVersion = TrustVersion.WSTrust13;
            channelFactory.Credentials.SupportInteractive = false;

            IWSTrustChannelContract channel = null;
            try
            {
                var rst = new System.IdentityModel.Protocols.WSTrust.RequestSecurityToken();

                var endpointAppliesTo = new System.IdentityModel.Protocols.WSTrust.EndpointReference(this.StsUri);

                // We want a Bearer Token
                rst.RequestType = System.IdentityModel.Protocols.WSTrust.RequestTypes.Issue;
                rst.KeyType = System.IdentityModel.Protocols.WSTrust.KeyTypes.Bearer;
                rst.AppliesTo = endpointAppliesTo;

                DateTime now = DateTime.UtcNow;
                rst.Lifetime = new System.IdentityModel.Protocols.WSTrust.Lifetime(now, now.AddMinutes(minutes));

                channel = channelFactory.CreateChannel();
                System.IdentityModel.Tokens.SecurityToken securityToken = channel.Issue(rst);

                ((ICommunicationObject)channel).Close();
                channel = null;
                channelFactory.Close();
                channelFactory = null;

                return securityToken;
            }
            finally
            {
                if (channel != null)
                {
                    ((IChannel)channel).Abort();
                }

                if (channelFactory != null)
                {
                    channelFactory.Abort();
                }
            }
        }

        /// <summary>
        /// Read the SSO domain name from registry
        /// </summary>
        /// <returns>The domain hint from the registry, or null if none is set.</returns>
        public static string GetSSOOverride()
        {
            try
            {
                const string bbsRegistryKey = @"SOFTWARE\Bentley\BentleyDesktopClient";
                const string ssoDomainHintKey = "SsoDomainHint";
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(bbsRegistryKey))
                {
                    var val = key.GetValue(ssoDomainHintKey) as string;

                    if (null != val)
                        return val;

                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        internal static string GetDomainName(Action<string> loggerCallback, int timeout = 1000)
        {
            try
            {
                string samlDomainName = null;

                samlDomainName = GetSSOOverride();
                if (!string.IsNullOrEmpty(samlDomainName))
                {
                    loggerCallback($"Found overriden SSODomainName = {samlDomainName}");
                    return samlDomainName;
                }

                samlDomainName = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
                if (!string.IsNullOrEmpty(samlDomainName))
                {
                    loggerCallback($"USERDNSDOMAIN: {samlDomainName}");
                    return samlDomainName;
                }

                loggerCallback("No domain found");
                
                return null;
            }
            catch (Exception ex)
            {
                loggerCallback($"Domain lookup exception: {ex.ToString()}");
                return null;
            }
        }

        #endregion REST
    }
}
