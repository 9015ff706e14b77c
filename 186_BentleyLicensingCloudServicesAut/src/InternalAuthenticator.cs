/*
 * Holds one user's credentials for the licensing cloud services. It accepts either a SAML token
 * or, when that fails to deserialize, an OIDC JWT. SetCredentials decodes the token, wraps it in a
 * UserContext, refreshes it, reads the user's info and caches the token in the database. Later
 * calls such as IsLoggedIn, GetUserInfo and GetTokenAsXml read that context and the JwtOIDCToken
 * flag set during decoding. For SAML users, delegate tokens for other relying parties come from
 * RESTAuthHelper and are used to look up user info and EULA acceptance over HTTP. The SAML paths
 * depend on the static helper created by GetAuthenticator or SetInternalAuthentication.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Cloud.ThickClient.Util;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Common.Logging;

namespace Bentley.Licensing.CloudServices.Authentication.Client
{
    public class InternalAuthenticator : IAuthentication
    {
        /// <summary>
        /// Shared helper bound to RelyingParty that deserializes incoming SAML tokens. It is
        /// created together with _auth and is shared by every instance.
        /// </summary>
        private static RESTAuthHelper _authHelper;
        private static readonly ILog s_logger = LogManager.GetLogger<InternalAuthenticator>(); 
        private static InternalAuthenticator _auth;
        /// <summary>
        /// Raw token string exactly as passed to SetCredentials. OIDC tokens are never
        /// re-serialized, so this string is what callers get back for them.
        /// </summary>
        private string originalToken;
        /// <summary>
        /// Set by DecryptToken: false after a SAML parse succeeds, true after the OIDC fallback
        /// succeeds. When both parses fail it keeps its previous value.
        /// </summary>
        private bool JwtOIDCToken;

        private UserContext _userContext;

        public event EventHandler<AuthEventArgs> AuthEvents;
        private const string RelyingParty = "sso://wsfed_desktop/APP_ID";

        /// <summary>
        /// Floor for GetUpdateInterval, so refreshes are never scheduled sooner than ten minutes.
        /// </summary>
        public readonly TimeSpan MinimumUpdateInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Maps each message text to the local time it was last written. LogStagger uses it to
        /// throttle repeats, and it is shared across instances.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DateTime> LastLogged =
            new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// EULA result and the time of the last accepted check. Both are static and cached for a
        /// day by HasAcceptedEULA.
        /// </summary>
        private static bool _lastCheckedEULAState = false;
        private static DateTime? _lastCheckedEULATime = null;

        /// <summary>
        /// The first call creates the instance and its helper; later calls return that same
        /// instance.
        /// </summary>
        public static InternalAuthenticator GetAuthenticator()
        {
            if (_auth == null)
            {
                _auth = new InternalAuthenticator();
                _authHelper= new RESTAuthHelper(RelyingParty);
            }

            return _auth;
        }

        /// <summary>
        /// Replaces the shared instance and always rebuilds the helper, which every instance uses.
        /// </summary>
        public static void SetInternalAuthentication(InternalAuthenticator internalAuth)
        {
            _auth = internalAuth;
            _authHelper = new RESTAuthHelper(RelyingParty);
        }
       
        /// <summary>
        /// Returns true only when the token deserializes and its ValidTo is not in the past. Any
        /// exception, including one from a missing helper, yields false.
        /// </summary>
        public bool IsSAMLNotExpired(string tokenXml)
        {
            try
            {
                var t = _authHelper.DeserializeToken(tokenXml);
                if (t.ValidTo < DateTime.UtcNow){
                    s_logger.Trace("Expired Credentials provided.");
                    return false;
                }
            }
            catch
            {
                s_logger.Trace("Invalid SAML token");
                return false;
            }

            return true;
        }

        /// <summary>
        /// ReadToken only parses the JWT, so the result depends solely on whether it parses and on
        /// its ValidTo.
        /// </summary>
        public bool IsOIDCNotExpired(string tokenXml)
        {
            try
            {
                var handler = new JwtSecurityTokenHandler();
                var t = handler.ReadToken(tokenXml);
                if (t.ValidTo < DateTime.UtcNow){
                    s_logger.Trace("Expired Credentials provided.");
                    return false;
                }
            }
            catch
            {
                s_logger.Trace("Invalid OIDC token");
                return false;
            }

            return true;
        }

        /// <summary>
        /// With the context null, _bootstrapToken is null. IsLoggedIn then returns false and
        /// GetTokenAsXml returns null until SetCredentials succeeds again.
        /// </summary>
        public void ClearUserContext()
        {
            _userContext = null;
        }

        /// <summary>
        /// Drops the credentials set through SetCredentials, on a login as on a logout.
        /// </summary>
        public void ClearCachedTokens(bool isLogin = false)
        {
            // JwtOIDCToken is not reset here; it keeps its value until the next DecryptToken call.
            ClearUserContext();
            originalToken = null;
        }

        /// <summary>
        /// Order matters. The raw token is stored first, even if decoding later fails. An expired
        /// token clears the database cache. RefreshToken runs before GetTokenAsXml, so the cached
        /// value is read after the refresh. Any exception clears the context, leaving the
        /// authenticator logged out.
        /// </summary>
        public void SetCredentials(string tokenXml, IDbManager dbManager, Func<string, string> GetUserSID)
        {
            try {
                originalToken = tokenXml;
                var securityToken = DecryptToken(tokenXml);
                // A token that decodes as neither SAML nor OIDC leaves the database cache
                // untouched.
                if (securityToken == null){
                    s_logger.Error($"SetCredentials - token did not decrypt");
                    return;
                }

                if (securityToken.ValidTo < DateTime.UtcNow){
                    s_logger.Trace("Expired Credentials provided. Clearing cache");
                    dbManager.ClearCachedSecurityToken();
                    return;
                }

                s_logger.TraceFormat("Internal UserContext Created Successfully");
                _userContext = new UserContext(securityToken, RelyingParty);

                s_logger.TraceFormat("Refreshing token");
                RefreshToken();

                s_logger.TraceFormat("Caching refreshed token");
                var currentUserInfo = GetUserInfo();
                Guid clientUserId = Guid.Empty;
                // A UserId that is not a GUID, such as an empty string, leaves clientUserId as
                // Guid.Empty.
                Guid.TryParse(currentUserInfo.UserId, out clientUserId);
                var currentEmail = currentUserInfo.Email;

                // The caller-supplied callback maps the user's email to the SID the token is
                // cached under.
                var currentUserSID = GetUserSID(currentEmail);
                s_logger.TraceFormat("Caching credentials");
                dbManager.CacheSecurityToken(currentUserSID, GetTokenAsXml(), clientUserId, currentEmail);

                s_logger.TraceFormat("Successfully finished setting internal credentials");
            }
            catch (Exception e)            {
                s_logger.Error($@"Setting credentials for Internal Auth: 
		{e.Message}");
                _userContext = null;
            }
        }

        /// <summary>
        /// Tries SAML first, then OIDC, setting JwtOIDCToken for whichever succeeds. Returns null
        /// when neither parses.
        /// </summary>
        public SecurityToken DecryptToken(string token){
            SecurityToken securityToken = null;

            try{
                securityToken = _authHelper.DeserializeToken(token);
                JwtOIDCToken = false;
            }
            catch{
                // pass
            }

            if (securityToken == null){
                try {
                    securityToken = new OidcSecurityToken(token);
                    JwtOIDCToken = true;
                }
                catch{
                    // pass
                }
            }

            return securityToken;
        }

        /// <summary>
        /// Null-safe view of the context's token; most methods treat null as "no credentials set".
        /// </summary>
        private SecurityToken _bootstrapToken
        {
            get
            {
                if (_userContext == null)
                    return null;
                return _userContext.SecurityToken;
            }
        }


        /// <summary>
        /// A valid, unexpired token is required. OIDC users skip the EULA check. SAML users also
        /// need EULA acceptance, and a failed check (HTTP or parse error) counts as logged out.
        /// </summary>
        public bool IsLoggedIn()
        {
            if (_bootstrapToken == null || IsExpired()){
                // Throttled because this path can be hit repeatedly; the message is written at
                // most once a second.
                LogStagger("Internal Authenticator token invalid");
                return false;
            }

            if (JwtOIDCToken){
                return true;
            }

            try{
                return HasAcceptedEULA();
            }
            catch (Exception ex){
                s_logger.Error($@"While checking EULA: 
		{ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Always reports false for this authenticator.
        /// </summary>
        public bool IsCCLoggedIn() {
            return false;
        }

        /// <summary>
        /// Skipped calls do not update the timestamp. For example, a message logged at 0.2s is
        /// suppressed at 0.9s (0.7 &lt; 1) and logged again at 1.3s, which resets the time.
        /// </summary>
        private void LogStagger(string logContents, int secondsToWait = 1){
            DateTime lastLoggedTime;
            if (LastLogged.TryGetValue(logContents, out lastLoggedTime))
            {
                if ((DateTime.Now - lastLoggedTime).TotalSeconds < secondsToWait){
                    return;
                }
            }

            LastLogged[logContents] = DateTime.Now;
            s_logger.Trace(logContents);
        }

        /// <summary>
        /// The delegate token request always runs, but for OIDC tokens its result is ignored and
        /// the original token string is returned.
        /// </summary>
        public string GetSerializedDelegateSecurityToken(string relyingParty)
        {
            if (_bootstrapToken == null){
                throw new InvalidOperationException("Credentials have not been set");
            }

            if (String.IsNullOrEmpty(relyingParty)){
                throw new ArgumentException("RelyingParty is null or empty");
            }

            var securityToken = GetAlternateRelyingPartyToken(_bootstrapToken, relyingParty);
            
            if(JwtOIDCToken){
                return originalToken;
            }
            
            return RESTAuthHelper.GetTokenXmlString(securityToken);
        }

        /// <summary>
        /// Round-trips the token through the shared helper to XML, then deserializes it with a
        /// helper for the IMS search service before querying. Any failure returns null.
        /// </summary>
        public IMSUserInfo GetSAMLUserInfo(string token)
        {
            try{
                var tokenXml = RESTAuthHelper.GetTokenXmlString(_authHelper.DeserializeToken(token));
                using (var authHelper = new RESTAuthHelper(URLManager.GetIMSSearchServiceUrl())){
                    var securityToken = authHelper.DeserializeToken(tokenXml);
                    return SearchAPIHelper.GetIMSUserInfo(securityToken);
                }
            }
            catch{
                s_logger.Trace("Invalid SAML token --- returning null for IMSUserInfo");
                return null;
            }
        }

        /// <summary>
        /// Reads claims straight from the JWT, and missing claims become empty strings. Unlike
        /// GetUserInfo there is no UserIdFallback lookup. A token that is not a JwtSecurityToken
        /// fails the cast and returns null through the catch.
        /// </summary>
        public IMSUserInfo GetOIDCUserInfo(string token)
        {
            try{
                var tokenOIDC = (new JwtSecurityTokenHandler()).ReadToken(token);
                var userInfo = new IMSUserInfo();
                //host uses new User object from the ims token the following get default to "" if they don't exist in the token
                var claims = (tokenOIDC as JwtSecurityToken).Claims;
                userInfo.UserId = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.UserId, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                userInfo.Email = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.Email, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                userInfo.FirstName = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.FirstName, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                userInfo.LastName = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.LastName, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
				userInfo.OrganizationName = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.OrganizationName, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                userInfo.OrganizationId = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.OrganizationId, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                userInfo.CountryISO = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.CountryIso, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;

                return userInfo;
            }
            catch {
                s_logger.Trace("Invalid OIDC token --- returning null for IMSUserInfo");
                return null;
            }
        }

        /// <summary>
        /// Returns null without credentials. OIDC user info is built locally from claims. SAML user
        /// info needs a delegate token for the IMS search service and a service call.
        /// </summary>
        public IMSUserInfo GetUserInfo(){
            if (_bootstrapToken == null){
                s_logger.Trace("Internal credentials have not been set");
                return null;
            }

            if (JwtOIDCToken){
                var _userInfo = new IMSUserInfo();
                //host uses new User object from the ims token the following get default to "" if they don't exist in the token
                var claims = (_bootstrapToken as OidcSecurityToken).Claims;
                // UserId prefers "sub", then "nameidentifier", then empty. For example, a token
                // with only nameidentifier=abc gives UserId "abc".
                _userInfo.UserId = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.UserId, StringComparison.InvariantCultureIgnoreCase))?.Value ?? claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.UserIdFallback, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                _userInfo.Email = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.Email, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                _userInfo.FirstName = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.FirstName, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                _userInfo.LastName = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.LastName, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
				_userInfo.OrganizationName = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.OrganizationName, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                _userInfo.OrganizationId = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.OrganizationId, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                _userInfo.CountryISO = claims.FirstOrDefault(claim => claim.Type.Equals(OIDCUserDefaults.CountryIso, StringComparison.InvariantCultureIgnoreCase))?.Value ?? String.Empty;
                return _userInfo;
            }
            // This path is SAML-only. The delegate token is serialized to XML and then
            // deserialized by a helper bound to the same search service URL.
            var delegateToken = GetSerializedDelegateSecurityToken(URLManager.GetIMSSearchServiceUrl());
            using (var authHelper = new RESTAuthHelper(URLManager.GetIMSSearchServiceUrl()))
            {
                var securityToken = authHelper.DeserializeToken(delegateToken);
                return SearchAPIHelper.GetIMSUserInfo(securityToken);
            }
        }

        /// <summary>
        /// Falls back to Guid.Empty when the user id is not a valid GUID.
        /// </summary>
        public Guid GetClientUserId()
        {
            Guid userGuid = Guid.Empty;
            Guid.TryParse(GetUserInfo().UserId, out userGuid);

            return userGuid;
        }

        /// <summary>
        /// Returns the url unchanged when not logged in, including when the EULA has not been
        /// accepted.
        /// </summary>
        public string GetActiveToPassiveUrl(string relyingParty, string url)
        {
            if (!IsLoggedIn())
                return url;
            return _userContext.GetActiveToPassiveUrl(relyingParty, url);
        }
        public bool IsTokenOIDC(){
            return JwtOIDCToken;
        }
        /// <summary>
        /// OIDC returns the stored raw string; SAML re-serializes the bootstrap token to XML.
        /// </summary>
        public string GetTokenAsXml()
        {
            if (_bootstrapToken == null){
                s_logger.Trace("Internal credentials have not been set");
                return null;
            }

            if(JwtOIDCToken){
                return originalToken;
            }
            
            return RESTAuthHelper.GetTokenXmlString(_bootstrapToken);
        }


        /// <summary>
        /// Having no credentials counts as expired, so callers can treat true as "must sign in".
        /// </summary>
        public bool IsExpired(){
            if (_bootstrapToken == null){
                s_logger.Trace("Internal credentials have not been set");
                return true;
            }

            if (DateTime.UtcNow > _bootstrapToken.ValidTo){
                s_logger.TraceFormat("Internal Authenticator token expired at {0}", _bootstrapToken.ValidTo);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The interval is the time to expiry minus one hour, floored at MinimumUpdateInterval. For
        /// example, expiry in 3h gives 2h, 1h20m gives 20m, and 50m gives -10m, raised to 10m. With
        /// no credentials the null token throws and the floor is returned.
        /// </summary>
        public TimeSpan GetUpdateInterval(){
            try{
                var updateInterval = _bootstrapToken.ValidTo.ToUniversalTime() - DateTime.UtcNow -
                                     TimeSpan.FromHours(1);

                //never update earlier than MinimumUpdateInterval
                return updateInterval < MinimumUpdateInterval ? MinimumUpdateInterval : updateInterval;
            }
            catch (Exception ex){
                s_logger.Error("GetUpdateInterval() -- likely not configured:\n\t\t{0}", ex.Message);
                return MinimumUpdateInterval;
            }
        }

        /// <summary>
        /// Returns -1 without a context; otherwise passes through the value from
        /// UserContext.RefreshToken.
        /// </summary>
        public int RefreshToken(){
            if (_userContext == null){
                s_logger.Trace("UserContext not set -- cannot refresh");
                return -1;
            }

            return _userContext.RefreshToken();
        }

        /// <summary>
        /// Returns null for a missing or expired token or on any exception. A token that is not
        /// SAML is passed on as null by the cast. The helper for the target relying party is
        /// disposed after the request, which is timed and logged.
        /// </summary>
        private SecurityToken GetAlternateRelyingPartyToken(SecurityToken bootstrapToken, string relyingPartyUrl){
            if (bootstrapToken == null || DateTime.UtcNow > bootstrapToken.ValidTo){
                s_logger.Error("bootstrapToken is invalid");
                return null;
            }

            SecurityToken validToken = null;
            try{
                using (var authHelper = new RESTAuthHelper(relyingPartyUrl)){
                    s_logger.Trace($"In {MethodInfo.GetCurrentMethod().Name}()...");
                    using (new OperationTimeLogger("Timing:" + MethodInfo.GetCurrentMethod().Name)){
                        validToken = authHelper.GetDelegateToken(bootstrapToken as SamlSecurityToken, relyingPartyUrl);
                    }
                }
            }
            catch (Exception ex){
                s_logger.Error(ex.Message);
                return null;
            }

            return validToken;
        }


        /// <summary>
        /// Shape of the agreement service's JSON reply; only accepted is read.
        /// </summary>
        private class AcceptedDTO
        {
            public bool accepted { get; set; }
            public object agreementAppUrl { get; set; }
        }

        /// <summary>
        /// Queries the service at most once a day after an accepted result, because only acceptance
        /// records the time. A false result keeps the old time, so the next call queries again. A
        /// non-OK status throws WebException, which IsLoggedIn catches.
        /// </summary>
        private bool HasAcceptedEULA()
        {
            // For example, acceptance recorded at 09:00 UTC serves cached true until 09:00 the
            // next day.
            if (_lastCheckedEULATime == null || DateTime.UtcNow > _lastCheckedEULATime + TimeSpan.FromDays(1))
            {
                s_logger.Trace($"In {MethodInfo.GetCurrentMethod().Name}....");

                string agreementUrl = $"{URLManager.GetConnectAgreementServiceURL()}/rest/Agreements/1/Types/EULA/state";
                HttpClient httpClient = GetClient(URLManager.GetConnectAgreementServiceURL());

                s_logger.Trace($"{MethodInfo.GetCurrentMethod().Name}() checking eula acceptance ....");

                // Blocks on the async calls by reading Result.
                HttpResponseMessage response = httpClient.GetAsync(agreementUrl).Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    string responseContent = response.Content.ReadAsStringAsync().Result;
                    s_logger.Trace($" HasAcceptedEULA: Http error (full response)- {response.ToString()}{responseContent ?? string.Empty}");
                    throw new WebException(string.Format("HTTP Error: {0} - {1}{2}", response.StatusCode, response.ReasonPhrase, responseContent ?? string.Empty));
                }

                try
                {
                    string json = response.Content.ReadAsStringAsync().Result;
                    AcceptedDTO dto = Newtonsoft.Json.JsonConvert.DeserializeObject<AcceptedDTO>(json);
                    s_logger.Trace("Has accepted EULA: " + dto.accepted);
                    // A reply that parses to null throws on dto.accepted and lands in the catch,
                    // which stores false.
                    _lastCheckedEULAState = dto.accepted;
                }
                catch (Exception ex)
                {
                    s_logger.Error($"HasAcceptedEULA encountered an error parsing response: {ex.Message}");
                    _lastCheckedEULAState = false;
                }

                if(_lastCheckedEULAState)
                {
                    //only remember last successful check
                    s_logger.Trace("Successful EULA check");
                    _lastCheckedEULATime = DateTime.UtcNow;
                }
            }
            else
                s_logger.Trace($"Using cached EULA state: {_lastCheckedEULAState}");

            return _lastCheckedEULAState;
        }

        /// <summary>
        /// Builds an HttpClient authorized with a delegate SAML token for the given relying party.
        /// The token XML is UTF-8 encoded, Base64 encoded and sent with a "Token " prefix. The
        /// client also sends language, user agent and timeout settings.
        /// </summary>
        private HttpClient GetClient(string relyingParty)
        {
            HttpClient httpClient = NetworkHelper.GetClient();

            SecurityToken delegatedToken = GetAlternateRelyingPartyToken(_bootstrapToken, relyingParty);

            //credentials
            string header = $"Token {Convert.ToBase64String(Encoding.UTF8.GetBytes(RESTAuthHelper.GetTokenXmlString(delegatedToken)))}";
            httpClient.DefaultRequestHeaders.Add("Authorization", header);
            httpClient.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
            httpClient.DefaultRequestHeaders.Add("User-Agent", GetClientUserAgent().ToString());
            httpClient.Timeout = NetworkHelper.GetSendTimeoutValue();
            s_logger.Trace("GetClient() Request Timeout Value = {0}", httpClient.Timeout.TotalMinutes);

            return httpClient;
        }

        /// <summary>
        /// Client name sent in the User-Agent header, together with the assembly version.
        /// </summary>
        private static readonly string USER_AGENT_CLIENT_NAME = "Bentley-CONNECT-LicClient";

        private static ClientUserAgent GetClientUserAgent()
        {
            string applicationVersion = GetApplicationVersion();
            return new ClientUserAgent(USER_AGENT_CLIENT_NAME, applicationVersion);
        }

        private static string GetApplicationVersion()
        {
            FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            return $"{fileInfo.FileMajorPart}.{fileInfo.FileMinorPart}.{fileInfo.FileBuildPart}.{fileInfo.FilePrivatePart}";
        }
    }

    /// <summary>
    /// Claim type names matched case-insensitively against token claims. UserIdFallback is used
    /// only by GetUserInfo, when "sub" is absent.
    /// </summary>
    public static class OIDCUserDefaults
    {
        public static string UserId { get; } = "sub";
        public static string Email { get; } = "email";
        public static string FirstName { get; } = "given_name";
        public static string LastName { get; } = "family_name";
        public static string OrganizationId { get; } = "org";
        public static string OrganizationName { get; } = "org_name";
        public static string CountryIso { get; } = "usage_country_iso";
        public static string UserIdFallback { get; } = "nameidentifier";//legacy value received from some environments
    }
}
