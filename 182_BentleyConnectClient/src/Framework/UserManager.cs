/*
 * Keeps the signed-in user's session in m_userContext, either a SAML UserContext or an
 * OidcUserContext, and turns it into authorization for a range of web services. A login or an
 * externally supplied token goes through SetUserToken, which builds the context and arms a
 * one-shot timer. When the timer fires, TokenRefreshDelegate refreshes and stores the tokens and
 * then re-arms the timer, or it clears the context and logs off. Service wrappers call
 * EnsureTokenIsValid and then open a short-lived connector. That connector's token delegate, from
 * CreateTokenRequestDelegate, picks a relying-party SAML token or the OIDC access token each time
 * it is invoked.
 */
using Bentley.Cloud.ThickClient.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Connect.Client.Database;
using Bentley.Connect.Client.CloudLib;
using Bentley.Discovery.Buddi.Client;
using System.Globalization;
using Common.Logging;
using Microsoft.Win32;
using Bentley.Connect.Client.CloudLib.Cloud;
using Newtonsoft.Json;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.Client.Database.Model;
using Bentley.Connect.Client.Framework.Model;
using Bentley.Select.Shareable;
using Bentley.Update.Data;
using Bentley.Update.Client;
using Bentley.Connect.Client.CloudLib.Model;
using System.Configuration;
using Bentley.Connect.Client.Oidc;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
using NetworkHelper = Bentley.Cloud.ThickClient.Util.NetworkHelper;

namespace Bentley.Connect.Client.Framework
{
    public partial class UserManager : NotificationObject
    {

        /// <summary>
        /// Shape of the agreement document returned by the EULA endpoint. EULAText reads only the
        /// text property, and the lower-case property names mirror the keys in the JSON reply.
        /// </summary>
        private class AgreementDTO {
            public int id { get; set; }
            public string applicationName { get; set; }
            public string type { get; set; }
            public string description { get; set; }
            public string text { get; set; }
        }

        /// <summary>
        /// Reply of the EULA state endpoint. AcceptedEULA reads only accepted, so a reply that
        /// lacks that key leaves it at its default of false.
        /// </summary>
        private class AcceptedDTO {
            public bool accepted { get; set; }
            public object agreementAppUrl { get; set; }
        }

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UserManager));
        /// <summary>
        /// Static, so one helper is shared by every UserManager instance. Login replaces it on each
        /// explicit login, and SetUserToken creates one only while it is still null. Claims needs
        /// it and returns null until one of those two has run.
        /// </summary>
        private static Bentley.Cloud.ThickClient.IMS.RESTAuthHelper m_restAuthHelper = null;

        #region Refresh control members

        /// <summary>
        /// One-shot timer that drives token refresh. SetupTokenRefreshTimer disposes and recreates
        /// it. TokenRefreshDelegate and CheckForMissedTokenRefresh only reschedule it with Change,
        /// so they depend on it having been created first.
        /// </summary>
        private System.Threading.Timer m_timer = null;
        /// <summary>
        /// Delay last used to arm the refresh timer. MinValue only marks that no refresh cycle has
        /// been set up yet.
        /// </summary>
        private System.TimeSpan m_timerInterval = System.TimeSpan.MinValue;
        /// <summary>
        /// Local-clock time at which the timer is expected to fire, always set from DateTime.Now
        /// and compared against DateTime.Now in CheckForMissedTokenRefresh. The initial MaxValue
        /// makes that check report the timer as still valid before any cycle exists.
        /// </summary>
        private System.DateTime m_timerFireTime = System.DateTime.MaxValue;
        /// <summary>
        /// Static, so a refresh started by the timer thread and the forced refresh inside
        /// GetOidcTokenString never run at the same time, even across instances.
        /// </summary>
        private static object s_tokenRefreshLock = new object();

        #endregion

        private Bentley.Cloud.ThickClient.IMS.ClientProperties m_clientProperties = null;

        /// <summary>
        /// Created on first use from the client user agent string and then reused. Login hands it
        /// to the auth helper together with the credentials.
        /// </summary>
        private Bentley.Cloud.ThickClient.IMS.ClientProperties ClientProperties
        {
            get
            {
                if (m_clientProperties == null)
                    m_clientProperties = new Bentley.Cloud.ThickClient.IMS.ClientProperties(Manager.GetClientUserAgent().ToString());

                return m_clientProperties;
            }
        }

        /// <summary>
        ///     Contains all information on User, incl. security token.
        /// </summary>
        private Bentley.Cloud.ThickClient.IMS.IUserContext m_userContext = null;

        /// <summary>
        /// Every field keeps its initial value here. No user context exists until a SetUserToken
        /// overload succeeds, so all profile getters start out returning null or false.
        /// </summary>
        internal UserManager()
        {
        }

        #region PUBLIC USER PROPERTIES

        /// <summary>
        ///     User email.
        /// </summary>
        public string Email
        {
            // This getter, like every profile getter down to State, forwards to m_userContext.
            // With no context it returns null, or false for the flags. That happens before the
            // first SetUserToken, after a SetUserToken failure, and after TokenRefreshDelegate
            // clears the context.
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.Email;

                return null;
            }
        }

        /// <summary>
        ///     User full name.
        /// </summary>
        public string FullName
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.FullName;

                return null;
            }
        }

        /// <summary>
        ///     User first name.
        /// </summary>
        public string FirstName
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.FirstName;

                return null;
            }
        }

        /// <summary>
        ///     User surname.
        /// </summary>
        public string SurName
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.SurName;

                return null;
            }
        }

        /// <summary>
        ///     User name.
        /// </summary>
        public string UserName
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.UserName;

                return null;
            }
        }

        /// <summary>
        ///     User ID.
        /// </summary>
        public string UserId
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.UserId;

                return null;
            }
        }

        /// <summary>
        ///     User language.
        /// </summary>
        public string Language
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.Language;

                return null;
            }
        }

        /// <summary>
        ///     User country.
        /// </summary>
        public string Country
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.Country;

                return null;
            }
        }

        /// <summary>
        ///     User marketing prospect.
        /// </summary>
        public bool IsMarketingProspect
        {
            get
            {
                // False here also covers the no-session case, so callers cannot tell "not a
                // prospect" from "not logged in" through this property alone.
                if (m_userContext != null)
                    return
                        m_userContext.IsMarketingProspect;

                return false;
            }
        }

        /// <summary>
        ///     User bentley employee.
        /// </summary>
        public bool IsBentleyEmployee
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.IsBentleyEmployee;

                return false;
            }
        }

        /// <summary>
        ///     User holds CONNECT-compatible SELECT subscription
        /// </summary>
        public bool HasSelect
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.HasSelect;

                return false;
            }
        }

        /// <summary>
        ///     User organization.
        /// </summary>
        public string Organization
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.Organization;

                return null;
            }
        }

        /// <summary>
        ///     User ultimate site.
        /// </summary>
        public string UltimateSite
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.UltimateSite;

                return null;
            }
        }

        /// <summary>
        ///     User sites.
        /// </summary>
        public List<string> Sites
        {
            get
            {
                // Null here means there is no session, not that the user has no sites. A logged-in
                // user's list comes straight from the context.
                if (m_userContext != null)
                    return


                        m_userContext.Sites;

                return null;
            }
        }

        /// <summary>
        ///     User roles.
        /// </summary>
        public List<string> Roles
        {
            get
            {
                // As with Sites, null signals a missing context. Role checks by id go through
                // IsUserInRole instead.
                if (m_userContext != null)
                    return


                        m_userContext.Roles;

                return null;
            }
        }

        /// <summary>
        ///     User entitlements.
        /// </summary>
        public List<string> Entitlements
        {
            get
            {
                // Null signals a missing context rather than an empty entitlement list.
                if (m_userContext != null)
                    return

                        m_userContext.Entitlements;

                return null;
            }
        }

        /// <summary>
        ///     User job title.
        /// </summary>
        public string JobTitle
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.JobTitle;

                return null;
            }
        }

        /// <summary>
        ///     User phone.
        /// </summary>
        public string Phone
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.Phone;

                return null;
            }
        }

        /// <summary>
        ///     User city.
        /// </summary>
        public string City
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.City;

                return null;
            }
        }

        /// <summary>
        ///     User state.
        /// </summary>
        public string State
        {
            get
            {
                if (m_userContext != null)
                    return
                        m_userContext.State;

                return null;
            }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        ///     Accepted latest EULA version? Null = unknown.
        /// </summary>
        private bool? m_acceptedEula;

        /// <summary>
        /// Tri-state flag that stays null until CheckEULA or AcceptEULA sets it. The setter raises
        /// PropertyChanged only when the value actually changes, so assigning true twice in a row
        /// notifies listeners once.
        /// </summary>
        internal bool? AcceptedEula
        {
            get { return m_acceptedEula; }
            set
            {
                if (m_acceptedEula != value)
                {
                    m_acceptedEula = value;
                    RaisePropertyChanged(() => AcceptedEula);
                }
            }
        }

        public bool LoginSuccessFul
        {
            get
            {
                // Only tests that a context with a token exists, never ValidTo. An expired token
                // therefore still counts as logged in until the refresh callback clears the
                // context.
                return SecurityToken != null;
            }
        }

        public bool HasAcceptedEULA
        {
            get
            {
                // An unknown state (null) is reported as not accepted. A caller that needs the
                // server's real answer must run CheckEULA first.
                if (!AcceptedEula.HasValue) {
                    return false;
                }

                return AcceptedEula.Value;
            }
        }

        public bool IsMarketingOrUnaffiliated
        {
            get
            {
                // With no context UltimateSite is null, so the first test is true and
                // m_userContext is never dereferenced. Otherwise the prospect flag decides. For
                // example, a site "S1" with prospect false gives false.
                return string.IsNullOrEmpty(UltimateSite) || m_userContext.IsMarketingProspect;
            }
        }

        public void CheckEULA()
        {
            // Performs a blocking GET through AcceptedEULA. An HTTP error propagates as
            // WSGException and leaves AcceptedEula unchanged, while an unreadable body stores
            // false.
            AcceptedEula = AcceptedEULA();
        }

        #endregion

        public OidcTokenSet OidcTokenSet {
            get {
                // The cast assumes the context is an OidcUserContext. In a SAML session with a
                // token present, the cast throws InvalidCastException rather than returning null.
                if (m_userContext != null && m_userContext.SecurityToken != null)
                    return ((OidcUserContext) m_userContext).OidcTokenSet;
                return null;
            }
        }

        public SecurityToken SecurityToken
        {
            get
            {
                // Token of the main login relying party. Other services get tokens of their own
                // through GetAlternateRelyingPartyToken.
                if (m_userContext != null && m_userContext.SecurityToken != null)
                    return m_userContext.SecurityToken;

                return null;
            }
        }

        /// <summary>
        /// Token for the gateway service relying party.
        /// </summary>
        public SecurityToken WSGSecurityToken
        {
            get
            {
                // Resolved through GetAlternateRelyingPartyToken, so the token may come from the
                // stored token table. The result is null when neither a valid stored token nor a
                // new delegate token can be had.
                return GetAlternateRelyingPartyToken(URLManager.GetConnectGatewayServiceRP());
            }
        }

        public static string RelyingPartyForLogin
        {
            get
            {
                // Read from configuration on every access, falling back to the built-in default.
                // This value is the audience used for login, for the bootstrap refresh in
                // SetUserToken and for saving SAML tokens in RefreshToken.
                return ApplicationSettings.GetSetting(ConfigurationSettingKeys.KEY_DESKTOPCLIENT_RP, "sso://wsfed_desktop/1805");
            }
        }

        #region Claims stuff

        public static string OidcClientId {
            get {
                // Configured OIDC client id, or the constant default. RefreshToken stores the OIDC
                // tokens under this id, while GetTransferToken uses the constant directly.
                return ApplicationSettings.GetSetting(ConfigurationSettingKeys.KEY_DESKTOPCLIENT_OIDC_ID, MySelectConstants.OidcClientConfig.ClientId);
            }
        }

        public static IEnumerable<string> OidcClientScopes {
            get {
                var configString = ApplicationSettings.GetSetting(ConfigurationSettingKeys.KEY_DESKTOPCLIENT_OIDC_SCOPES,
                    MySelectConstants.OidcClientConfig.Scope);
                // The scopes come as a single space-separated setting. RemoveEmptyEntries drops
                // doubled spaces, so "openid  profile" yields two scopes. A null setting yields
                // null rather than an empty sequence.
                return configString?.Split(new [] {' '}, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Return the claims
        /// </summary>
        public IEnumerable<Claim> Claims
        {
            get
            {
                // No shared helper or no token gives null.
                if (m_restAuthHelper == null || SecurityToken == null)
                    return null;

                // The as-cast means only a SamlSecurityToken is passed through. Any other token
                // type reaches GetClaimsIdentity as null.
                var claimsIdentity = m_restAuthHelper.GetClaimsIdentity(SecurityToken as SamlSecurityToken);

                if (claimsIdentity == null)
                    return null;

                // An empty claim set is reported as null as well, so callers only need to test for
                // null.
                if (claimsIdentity.Claims == null || claimsIdentity.Claims.Count() <= 0)
                    return null;

                return  claimsIdentity.Claims;
            }
        }
        /// <summary>
        /// Get the default username from DB that was cached at last login
        /// </summary>
        public string DefaultUsername
        {
            get
            {
                // Returns the value stored under KEY_UserId, or an empty string when nothing has
                // been stored yet.
                var retval = DbManager.QuerySetting(KEY_UserId, string.Empty);
                return retval;
            }
        }
        /// <summary>
        /// Get the first claim that matches the key
        /// </summary>
        /// <param name="claim">Claim key</param>
        /// <returns>Claim value</returns>
        public string GetClaimValue(string claim)
        {
            Claim c = null;
            try
            {
                if (Claims == null)
                    return null;

                // Claims is rebuilt on each access, here and in the null test above. Type matching
                // ignores case using the invariant culture, so "Role" and "role" match the same
                // request, and the first match wins.
                c = Claims.FirstOrDefault(x => x.Type.Equals(claim, StringComparison.InvariantCultureIgnoreCase));

                if (c == null)
                    return null;
            }
            catch (Exception e)
            {
                // Any failure while building the claims identity is caught here, so the caller
                // gets null instead of an exception.
                s_logger.ErrorFormat("An error has occured attempting to retrieve claim values - {0}", e.Message);
                s_logger.DebugFormat(Bentley.Connect.Client.ExceptionHelper.PrintAllExceptions(e));
                return null;
            }

            return c.Value;
        }
        /// <summary>
        /// Get all claims values for the claim
        /// </summary>
        /// <param name="claim">the claim key</param>
        /// <returns>array of values</returns>
        public string[] GetClaimValueList(string claim)
        {   
            // Null when there are no claims at all.
            if (Claims == null)
                return null;

            // When claims exist but none has the requested type, the result is an empty array
            // rather than null. Repeated types all appear, in claim order.
            var listofClaimValues = Claims.Where(c => c.Type.Equals(claim, StringComparison.InvariantCultureIgnoreCase)).Select(c => c.Value);

            return listofClaimValues.ToArray();
        }
        /// <summary>
        /// Dump all claims associated with logged in user - helper method for debugging
        /// </summary>
        /// <returns></returns>
        string DumpClaims(IEnumerable<Claim> claims)
        {
            // Returns null when there are no claims. Otherwise it writes each claim as type:value
            // and joins them with commas, so two claims give "t1:v1,t2:v2".
            if (claims == null || claims.Count() == 0)
                return null;

            List<string> claimList = new List<string>();

            claims.ForEach(c => claimList.Add(string.Format("{0}:{1}", c.Type, c.Value)));

            return string.Join(",", claimList);
        }

        #endregion//claims

        #region EY methods

        public UserInfo UserInfo {
            get {
                // A new UserInfo is built on each access. It is null before login, and every
                // missing text field becomes an empty string so consumers never see null strings.
                // UserBPID and UserId both carry the same user id.
                if (SecurityToken == null)
                    return null;
                return new UserInfo
                {
                    UserBPID = UserId ?? string.Empty,
                    UserFullName = FullName ?? string.Empty,
                    UserEmail = Email ?? string.Empty,
                    UserName = UserName ?? string.Empty,
                    UserCountry = Country ?? string.Empty,
                    UserLanguage = Language ?? string.Empty,
                    UserUltimateSite = UltimateSite ?? string.Empty,
                    UserId = UserId ?? string.Empty,
                    IsMarketingProspect = IsMarketingProspect,
                    IsBentleyEmployee = IsBentleyEmployee,
                    HasSelect = HasSelect,
                    Organization = Organization ?? string.Empty
                };
            }
        }

        public void AcceptEULA() {
            s_logger.DebugFormat("In {0}....", MethodInfo.GetCurrentMethod().Name);
            // Reading (GET) and accepting (POST) use the same state endpoint. GetClient supplies
            // the token of the agreement service relying party.
            var url = $"{URLManager.GetConnectAgreementServiceURL()}/rest/Agreements/1/Types/EULA/state";
            var client = GetClient(() =>
            {
                // GetClient invokes this delegate immediately, so the token is fetched once per
                // call and fixed into the client's default Authorization header.
                return CreateTokenRequestDelegate(URLManager.GetAgreementServiceRelyingPartyUrl()).Invoke();
            });
            s_logger.DebugFormat("{0}() posting eula acceptance ....", MethodInfo.GetCurrentMethod().Name);
            // Blocks on .Result. Any status other than 200, even another 2xx code, becomes a
            // WSGException carrying the status code and the reply body.
            var response = client.PostAsync(url, new StringContent("{\"accepted\": true}", System.Text.Encoding.UTF8, "application/json")).Result;
            if (response.StatusCode != System.Net.HttpStatusCode.OK) {
                var responseContent = response.Content.ReadAsStringAsync().Result;

                s_logger.DebugFormat(" AcceptEULA: Http error (full response)- {0}{1}", response.ToString(), responseContent ?? string.Empty);

                throw new Bentley.Connect.Client.CloudLib.WSGException((int)response.StatusCode,
                    string.Format("HTTP Error: {0} - {1}{2}", response.StatusCode, response.ReasonPhrase, responseContent ?? string.Empty));
            }
            // The local flag turns true, and the feature use is recorded, only after a 200 reply.
            // A failed post leaves AcceptedEula as it was.
            AcceptedEula = true;
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_AcceptTOS);
        }

        private bool AcceptedEULA() {
            s_logger.DebugFormat("In {0}....", MethodInfo.GetCurrentMethod().Name);
            var url = $"{URLManager.GetConnectAgreementServiceURL()}/rest/Agreements/1/Types/EULA/state";
            var client = GetClient(() =>
            {
                return CreateTokenRequestDelegate(URLManager.GetAgreementServiceRelyingPartyUrl()).Invoke();
            });
            s_logger.DebugFormat("{0}() checking eula acceptance ....", MethodInfo.GetCurrentMethod().Name);
            // Blocking GET. Non-200 replies throw in the same way as in AcceptEULA.
            var response = client.GetAsync(url).Result;
            if (response.StatusCode != System.Net.HttpStatusCode.OK) {
                var responseContent = response.Content.ReadAsStringAsync().Result;

                s_logger.DebugFormat(" AcceptedEULA: Http error (full response)- {0}{1}", response.ToString(), responseContent ?? string.Empty);

                throw new Bentley.Connect.Client.CloudLib.WSGException((int)response.StatusCode,
                    string.Format("HTTP Error: {0} - {1}{2}", response.StatusCode, response.ReasonPhrase, responseContent ?? string.Empty));
            }
            try {
                // A parse failure is logged and reported as false. That makes "not accepted" and
                // "unreadable reply" look the same to CheckEULA.
                var content = response.Content.ReadAsStringAsync().Result;
                AcceptedDTO dto = Newtonsoft.Json.JsonConvert.DeserializeObject<AcceptedDTO>(content);
                return dto.accepted;
            } catch (System.Exception ex) {
                s_logger.ErrorFormat("AcceptedEULA encountered an error parsing response: {0}", ex.Message);
                s_logger.DebugFormat(Bentley.Connect.Client.ExceptionHelper.PrintAllExceptions(ex));
            }
            return false;
        }

        public TimeSpan GetNotificationRefreshIntervalValue()
        {
            // The setting is read in seconds. Zero or a negative value falls back to 600 seconds
            // (10 minutes). For example, a setting of 120 gives a 2-minute interval.
            int noteFrequency = ApplicationSettings.GetIntSetting("Notifications.RefreshIntervalInSeconds", 0);

            if (noteFrequency > 0)
            {
                s_logger.DebugFormat("Using database notification frequency setting: {0} seconds", noteFrequency);
                return new TimeSpan(0, 0, noteFrequency);
            }

            int defaultFrequency = 600;
            s_logger.DebugFormat("Using default notification frequency setting: {0} seconds", defaultFrequency);
            return new TimeSpan(0, 0, defaultFrequency);
        }

        // DESIGNX-128- added mthod for getting Org Settings

        public async Task<string> GetOrgSettings(string settingKeyName)
        {
            // The token comes from the product settings relying party. For OIDC sessions the
            // connector is switched to Bearer; otherwise its own default scheme is kept.
            var tokenDelegate = CreateTokenRequestDelegate(URLManager.GetProductSettingsServiceRPUrl());
            using (var ssc = new SettingsServiceConnector(tokenDelegate))
            {
                if (!Manager.GetManager().UseSAML)
                    ssc.TokenAuthenticationScheme = "Bearer";
                var settingsServiceResponse = await ssc.GetOrgSettingsFromPRDSS<SettingPropertiesBag>("1805", "orgsettings", "configuration");
                // Organization-level settings are tried first. Only when they carry no Properties
                // does the call fall back to the global settings of the same namespace and key.
                if (settingsServiceResponse.Properties == null)
                {
                    settingsServiceResponse = await ssc.GetGlobalSettingsFromPRDSS<SettingPropertiesBag>("1805", "orgsettings", "configuration");

                }
                if(settingsServiceResponse.Properties != null)
                { 
                    // Returns the value of the first entry whose name equals settingKeyName
                    // exactly (a case-sensitive ==), or null when no entry matches or neither
                    // level returned Properties.
                    return settingsServiceResponse.Properties.settingslist.FirstOrDefault(x => x.name == settingKeyName)?.value;
              
                }
                return null;
            }
        }

        public string EULAText {
            get {
                s_logger.DebugFormat("In {0}....", MethodInfo.GetCurrentMethod().Name);
                // Same agreement base path as the state calls, but without /state, so the reply is
                // the whole agreement document.
                var url = $"{URLManager.GetConnectAgreementServiceURL()}/rest/Agreements/1/Types/EULA/";
                var client = GetClient(() =>
                {
                    return CreateTokenRequestDelegate(URLManager.GetAgreementServiceRelyingPartyUrl()).Invoke();
                });
                s_logger.DebugFormat("{0}() getting eula text ....", MethodInfo.GetCurrentMethod().Name);
                // This property makes a blocking network request on every read and throws
                // WSGException on any non-200 reply.
                var response = client.GetAsync(url).Result;
                if (response.StatusCode != System.Net.HttpStatusCode.OK) {
                    var responseContent = response.Content.ReadAsStringAsync().Result;

                    s_logger.DebugFormat(" EULAText: Http error (full response)- {0}{1}", response.ToString(), responseContent ?? string.Empty);

                    throw new Bentley.Connect.Client.CloudLib.WSGException((int)response.StatusCode,
                        string.Format("HTTP Error: {0} - {1}{2}", response.StatusCode, response.ReasonPhrase, responseContent ?? string.Empty));
                }
                try {
                    var content = response.Content.ReadAsStringAsync().Result;
                    // Only the text field is returned. Parse failures are logged and yield null,
                    // so an absent text and an unreadable reply look the same.
                    AgreementDTO dto = Newtonsoft.Json.JsonConvert.DeserializeObject<AgreementDTO>(content);
                    return dto.text;
                } catch (System.Exception ex) {
                    s_logger.ErrorFormat("EULAText encountered an error parsing response: {0}", ex.Message);
                    s_logger.DebugFormat(Bentley.Connect.Client.ExceptionHelper.PrintAllExceptions(ex));
                }
                return null;
            }
        }

        private string GetSamlTokenString(string targetRelyingParty)
        {
            // A missing relying party is logged and gives null. GetClient treats null as "no token
            // available".
            if (string.IsNullOrEmpty(targetRelyingParty))
            {
                s_logger.Error("GetSamlTokenHeader() - No targetRelyingParty passed in");
                return null;
            }

            try
            {
                // The token may be a stored one or a newly delegated one. Any failure, including
                // during serialization, ends in the catch below and yields null.
                var token = GetAlternateRelyingPartyToken(targetRelyingParty);
                return Tokens.SerializeToken(token);
            }
            catch (Exception e)
            {
                s_logger.Error("An error occurred attempting to get the SAML token header for RP ='" + targetRelyingParty + "'", e);
                return null;
            }
        }

        private string GetOidcTokenString()
        {
            // The OIDC path always uses the main access token. Unlike the SAML path, it does not
            // depend on a relying party.
            if (OidcTokenSet == null)
            {
                s_logger.Error("GetOidcTokenHeader() - No OIDC token set found");
                return null;
            }

            try
            {
                // SecurityToken is known to be non-null here, because OidcTokenSet is only
                // non-null while the context's SecurityToken is. The refresh below runs
                // synchronously under s_tokenRefreshLock and also reschedules the timer.
                if (DateTime.UtcNow > SecurityToken.ValidTo)
                {
                    // we pass null to force the refresh
                    TokenRefreshDelegate(null);

                    // second check in case this is a first time login and just refreshed. SHOULD be valid when we are done!
                    if (DateTime.UtcNow > SecurityToken?.ValidTo) {
                        s_logger.Debug("GetOidcTokenString() - Attempted a refresh but the token still isn't valid");
                        return null;
                    }                    
                }
                // If the refresh cleared the context, SecurityToken is null and the lifted
                // comparison above is false, so execution reaches this line and the ?. operator
                // returns null.
                var accessToken = OidcTokenSet?.GetAccessTokenAsString();
                return accessToken;
            }
            catch (Exception e)
            {
                s_logger.Error("An error occurred attempting to get the OIDC token header", e);
                return null;
            }
        }

        private HttpClient GetClient(Func<string> getTokenStringFunction)
        {
            // A new client is created on every call, so headers added below never leak between
            // callers.
            var client = NetworkHelper.GetClient();
            var token = getTokenStringFunction.Invoke(); // this will either be a SAML token or a JWT OIDC Access token
            // With no token, the method returns null rather than a client that would send
            // unauthenticated requests.
            if (string.IsNullOrEmpty(token))
            {
                s_logger.Error("GetClient called getTokenStringFunction, but no token string was returned!");
                return null;
            }

            // The scheme follows UseSAML at this moment: "Token <serialized SAML>" for SAML
            // sessions and "Bearer <JWT>" for OIDC sessions.
            var tokenHeaderString = Manager.GetManager().UseSAML ? "Token" : "Bearer";
            client.DefaultRequestHeaders.Add("Authorization", tokenHeaderString + " " + token);
            // Sends the current UI culture, for example "de-DE", so the services can answer in the
            // user's language.
            client.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
            client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
            // The timeout comes from the shared send-timeout setting. It is logged in minutes.
            client.Timeout = NetworkHelper.GetSendTimeoutValue();

            s_logger.DebugFormat("GetClient() Request Timeout Value = {0}", client.Timeout.TotalMinutes);

            return client;
        }

        public RequestTokenDelegate CreateTokenRequestDelegate(string relyingParty)
        {
            // The delegate defers all work until a connector invokes it. UseSAML and the token
            // state are therefore read at request time, not when the delegate is built, and
            // relyingParty matters only on the SAML path.
            var tokenDelegate = new RequestTokenDelegate(() =>
            {
                return Manager.GetManager().UseSAML ? GetSamlTokenString(relyingParty) : GetOidcTokenString();
            });
            return tokenDelegate;
        }

        // DESIGNX-122- added mthod for project creation

        public string RegisterProject(string number, string name, string location, Double latitude, Double longitude, int industryId, int assetId)
        {
            // EnsureTokenIsValid neither throws nor returns a result, so this call continues
            // whether or not an expired token was found. The context service URL serves as both
            // endpoint and relying party. Failures are logged and reported as null.
            EnsureTokenIsValid();
            try
            {
                using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                {
                    return psc.RegisterProject(number, name, location, latitude, longitude, industryId, assetId);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in RegisterProject - {0}", exc.Message);
            }

            return null;
        }

        /// <summary>
        ///     Remove registration of the project ProjectSpace.
        /// </summary>
        public void UnRegisterProject(string projectGuid)
        {
            // Failures are only logged, so the caller is not told whether the unregistration took
            // effect.
            EnsureTokenIsValid();
            try
            {
                using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                {
                    psc.UnregisterProject(projectGuid);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in UnRegisterProject - {0}", exc.Message);
            }
        }

        public List<ProjectProperty> GetProjectDisplayProperties(string projectId)
        {
            // GetProject does not catch errors, so connector exceptions propagate out of this
            // method. Only a null project turns into a null result.
            IWSGProjectInfo projectInfo = GetProject(projectId);

            if (projectInfo == null)
                return null;

            // The result can be null on error; an empty dictionary then stands in, so the keys are the names.
            Dictionary<string, string> translatedProperties = GetTranslatedProjectProperties() ?? new Dictionary<string, string>();

            // we need to add Id, IsFavorite,  and, IsMRU- as they are not part of the standard properties
            translatedProperties["Id"] = Properties.Resources.Property_Id;
            translatedProperties["IsFavorite"] = Properties.Resources.Property_Favorite;
            translatedProperties["IsMRU"] = Properties.Resources.Property_MRU;

            // The list order is the display order. Display is false for Id, Active, Status and
            // CountryCode, so those entries are carried but flagged as not shown.
            List<ProjectProperty> placeHolder = new List<ProjectProperty>();
            placeHolder.Add(CreateProperty(translatedProperties, "Id", projectInfo.Id, false));
            placeHolder.Add(CreateProperty(translatedProperties, "Name", projectInfo.Name, true));
            // Active arrives as text. Only "true", in any casing, maps to the True resource
            // string; any other text maps to False.
            placeHolder.Add(CreateProperty(translatedProperties, "Active", projectInfo.Active.Equals("true", StringComparison.OrdinalIgnoreCase) ? Properties.Resources.Propety_Value_True : Properties.Resources.Property_Value_False, false));
            placeHolder.Add(CreateProperty(translatedProperties, "AssetType", projectInfo.AssetType, true));
            placeHolder.Add(CreateProperty(translatedProperties, "Industry", projectInfo.Industry, true));
            placeHolder.Add(CreateProperty(translatedProperties, "LastModified", projectInfo.LastModified, true));
            placeHolder.Add(CreateProperty(translatedProperties, "Number", projectInfo.Number, true));
            placeHolder.Add(CreateProperty(translatedProperties, "RegisteredDate", projectInfo.RegisteredDate, true));
            placeHolder.Add(CreateProperty(translatedProperties, "Status", projectInfo.Status, false));
            // The two flags are shown as the localized True and False resource strings rather than
            // as raw booleans.
            placeHolder.Add(CreateProperty(translatedProperties, "IsFavorite", projectInfo.IsFavorite ? Properties.Resources.Propety_Value_True : Properties.Resources.Property_Value_False, true));
            placeHolder.Add(CreateProperty(translatedProperties, "IsMRU", projectInfo.IsMRU ? Properties.Resources.Propety_Value_True : Properties.Resources.Property_Value_False, true));
            placeHolder.Add(CreateProperty(translatedProperties, "CountryCode", projectInfo.CountryCode, false));

            // The location comes either as a latitude/longitude pair or as a single Location text,
            // and exactly one of the two branches is added.
            if (projectInfo.LocationIsUsingLatLong)
            {
                placeHolder.Add(CreateProperty(translatedProperties, "Latitude", projectInfo.Latitude.ToString(), true));
                placeHolder.Add(CreateProperty(translatedProperties, "Longitude", projectInfo.Longitude.ToString(), true));
            }
            else
            {
                placeHolder.Add(CreateProperty(translatedProperties, "Location", projectInfo.Location, true));
            }

            return placeHolder;
        }
        
        private ProjectProperty CreateProperty(Dictionary<string, string> translatedProperties, string key, string value, bool display)
        {
            // Name falls back to the key itself when the service supplied no translation. For
            // example, an untranslated "AssetType" is shown as "AssetType".
            return new ProjectProperty()
            {
                Key = key,
                Display = display,
                Value = value,
                Name = translatedProperties.ContainsKey(key) ? translatedProperties[key]: key
            };
        }

        public IWSGProjectInfo GetProject(string projectId)
        {
            // No catch here, so connector errors reach the caller, unlike in RegisterProject or
            // FindProject.
            EnsureTokenIsValid();
            using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
            {
                IWSGProjectInfo retval = psc.GetProject(projectId);
                return retval;
            }
        }

        /// <summary>
        /// Return the URL of the Projects' homepage in CONNECT portal.
        /// </summary>
        public string GetProjectHomepage(string projectId)
        {
            EnsureTokenIsValid();
            try
            {
                // Only builds a string from the portal URL, so the catch covers failures in
                // URLManager. The result has the form "<portal>/project/index?projectId=<id>".
                return string.Format("{0}/project/index?projectId={1}",URLManager.GetConnectPortalUrl(),projectId);
 
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in GetProjectHomepage - {0}", exc.Message);
            }

            return null;
        }

        /// <summary>
        ///     Find the projects with the given name that the user has access to.
        /// </summary>
        public List<IWSGProjectInfo> FindProject(string name)
        {
            EnsureTokenIsValid();
            try
            {
                // A null result means the search failed and was logged. A successful search
                // returns the connector's list.
                using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                {
                    List<IWSGProjectInfo> retval = psc.FindProject(name);
                    return retval;
                }
            } catch(Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in {0} - {1}", MethodInfo.GetCurrentMethod().Name, exc.Message);
            }

            return null;
        }

        /// <summary>
        ///     check if project exists
        /// </summary>
        public bool ProjectExists(string name)
        {
            EnsureTokenIsValid();
            // No catch, so errors propagate instead of being reported as false.
            using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
            {
                return psc.ProjectExists(name);
            }
        }

        /// <summary>
        ///     Return the properties of the project.
        /// </summary>
        public Dictionary<string, string> GetProjectProperties(string projectId)
        {
            EnsureTokenIsValid();
            Dictionary<string, string> retval = null;
            try
            {
                // retval stays null when the connector throws, so null signals a failed lookup.
                using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                {
                    retval = psc.GetProjectProperties(projectId);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in GetProjectProperties - {0}", exc.Message);
            }
            return retval;
        }

        /// <summary>
        ///     Return the translated display names of the project properties.
        /// </summary>
        public Dictionary<string, string> GetTranslatedProjectProperties()
        {
            EnsureTokenIsValid();
            Dictionary<string, string> retval = null;
            try
            {
                using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                {
                    // Null on failure. GetProjectDisplayProperties replaces that null with an
                    // empty dictionary so that keys serve as names.
                    retval = psc.GetProjectPropertyNames();
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in GetTranslatedProjectProperties - {0}", exc.Message);
            }
            return retval;
        }

        /// <summary>
        ///     Return a list of all projects user has access to.
        /// </summary>
        public List<IWSGProjectInfo> GetProjects(bool myProjectsOnly = false)
        {
            EnsureTokenIsValid();
            using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
            {
                // myProjectsOnly picks the connector's own-projects query; the default false lists
                // every accessible project.
                List<IWSGProjectInfo> retval = myProjectsOnly ? psc.GetMyProjects() : psc.GetProjects();
                return retval;
            }
        }

        /// <summary>
        ///     Add project to favorites.
        /// </summary>
        public void AddProjectToFavorite(string projectId)
        {
            EnsureTokenIsValid();
            // Favorites and MRU updates let connector exceptions propagate to the caller.
            using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
            {
                psc.AddProjectToFavorite(projectId);
            }
        }

        /// <summary>
        ///     Remove project from favorites.
        /// </summary>
        public void RemoveProjectFromFavorite(string projectId)
        {
            EnsureTokenIsValid();
            using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
            {
                psc.RemoveProjectFromFavorite(projectId);
            }
        }

        public void AddProjectToMRU(string projectId, string projectName)
        {
            EnsureTokenIsValid();
            using (IProjectSpaceConnector psc = Manager.GetProjectSpaceConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
            {
                psc.AddProjectToMRU(projectId, projectName);
            }
        }

        public void PublishFileAsync(string fileName, string fullPath, string fileDescription, Guid projectGuid, bool overwrite)
        {
            EnsureTokenIsValid();
            try
            {
                // The notification and the feature mark happen before the connector is opened, so
                // they are recorded even when the publish that follows fails. All exceptions are
                // only logged.
                Manager.GetManager().NotifyPersonalPublish(fileName);
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_PersonalPublishing_Upload);
                using (IPersonalPublishingConnector ppc = Manager.GetPersonalPublishingConnector(URLManager.GetCONNECTEDContextServiceUrl(), CreateTokenRequestDelegate(URLManager.GetCONNECTEDContextServiceUrl()), Manager.GetClientUserAgent()))
                {
                    // Cloud notifications are forwarded only while _personalPublishingEnabled is
                    // true. The handler is attached to a connector that is disposed when the using
                    // block ends.
                    ppc.CloudNotificationEvent += (s, e) =>
                    {
                        if (_personalPublishingEnabled)
                            Manager.GetManager().SendNotificationMessage(e.Title, e.Message);
                    };
                    // The overwrite flag maps to OverwriteIfExists or to no flags.
                    ppc.PublishFileAsync(fileName, fullPath, fileDescription, overwrite ? CreateFileFlags.OverwriteIfExists : CreateFileFlags.None, projectGuid);
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("UserManager caught exception in {0}() - {1}", MethodInfo.GetCurrentMethod().Name, ex.Message);
            }
        }

        public List<string> GetSyncProjects()
        {
            EnsureTokenIsValid();
            // ProjectShare wrappers from here on share one pattern: a token check, then a new
            // connector on the ProjectShare URL whose tokens come from the separate ProjectShare
            // relying party. Connector exceptions propagate.
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                List<string> retval = psc.GetSyncProjects();
                return retval;
            }
        }

        public List<IProjectShareFolderInfo> GetFolders(string instanceId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                List<IProjectShareFolderInfo> retval = psc.GetFolders(instanceId);
                return retval;
            }
        }

        public List<IProjectShareFileInfo> GetFiles(string instanceId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                List<IProjectShareFileInfo> retval = psc.GetFiles(instanceId);
                return retval;
            }
        }

        /// <summary>
        /// Get most recently used viewable Files for user
        /// </summary>
        /// <returns></returns>
        public List<IProjectShareFileInfo> GetMRUFiles()
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Reads m_userContext.UserId directly, so it requires a live session.
                List<IProjectShareFileInfo> retval = psc.GetMRUFiles(m_userContext.UserId);
                return retval;
            }
        }

        // DESIGNX-118 Projectshare methods

        public bool CreateShareRootFolder(string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Returns the connector's boolean result as is, with no interpretation added here.
                return psc.CreateShareRootFolder(projectGuid);
            }
        }

        public bool DoesShareRootFolderExist(string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.DoesShareRootFolderExist(projectGuid);
            }
        }

        public string CreateShareFolder(string name, string parentId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.CreateShareFolder(name, parentId);
            }
        }

        public bool CreateSyncFolder(string folderId, string projectId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.CreateSyncFolder(folderId, projectId);
            }
        }

        public bool DeleteSyncFolder(string folderId, string projectId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Adds the current UserId to the call; that id is null without a session.
                return psc.DeleteSyncFolder(folderId, UserId, projectId);
            }
        }

        public string CreateShareFile(string fileName, string filePath, string parentId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // The author name comes from m_userContext.FullName, so a live session is
                // required.
                return psc.CreateShareFile(fileName, filePath, m_userContext.FullName, parentId);
            }
        }

        public bool UpdateShareFolder(string instanceId, string folderName, string folderDesc)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.UpdateShareFolder(instanceId, folderName, folderDesc);
            }
        }

        public bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDesc)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Same as the overload above with projectGuid added. Each overload maps one-to-one
                // to the matching connector overload.
                return psc.UpdateShareFolder(instanceId, projectGuid, folderName, folderDesc);
            }
        }

        public bool UpdateShareFile(string instanceId, string fileName, string fileDesc)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.UpdateShareFile(instanceId, fileName, fileDesc);
            }
        }

        public bool DeleteShareFolder(string instanceId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.DeleteShareFolder(instanceId);
            }
        }

        public bool DeleteShareFolder(string instanceId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Project-scoped overload of DeleteShareFolder; the argument order follows the
                // connector.
                return psc.DeleteShareFolder(instanceId, projectGuid);
            }
        }

        public bool DeleteShareFile(string instanceId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.DeleteShareFile(instanceId);
            }
        }

        public bool DeleteShareFile(string instanceId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.DeleteShareFile(instanceId, projectGuid);
            }
        }

        public bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // The argument order differs between the two MoveShareFolder overloads: here
                // projectGuid sits between the folder and its new parent.
                return psc.MoveShareFolder(folderId, projectGuid, parentFolderId);
            }
        }

        public bool MoveShareFolder(string folderId, string parentFolderId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.MoveShareFolder(folderId, parentFolderId);
            }
        }

        public bool MoveShareFile(string fileId, string parentFolderId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.MoveShareFile(fileId, parentFolderId);
            }
        }

        public bool MoveShareFile(string fileId, string projectGuid, string parentFolderId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.MoveShareFile(fileId, projectGuid, parentFolderId);
            }
        }

        public bool MoveShareFolderToRecycleBin(string folderId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Recycle-bin moves and the restores below pair with GetRecycleBinFiles and
                // GetRecycleBinFolders for listing.
                return psc.MoveShareFolderToRecycleBin(folderId);
            }
        }

        public bool MoveShareFolderToRecycleBin(string folderId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.MoveShareFolderToRecycleBin(folderId, projectGuid);
            }
        }

        public bool MoveShareFileToRecycleBin(string fileId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.MoveShareFileToRecycleBin(fileId);
            }
        }

        public bool MoveShareFileToRecycleBin(string fileId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.MoveShareFileToRecycleBin(fileId, projectGuid);
            }
        }

        public bool RestoreShareFolder(string folderId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.RestoreShareFolder(folderId);
            }
        }

        public bool RestoreShareFolder(string folderId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.RestoreShareFolder(folderId, projectGuid);
            }
        }

        public bool RestoreShareFile(string fileId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.RestoreShareFile(fileId);
            }
        }

        public bool RestoreShareFile(string fileId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.RestoreShareFile(fileId, projectGuid);
            }
        }

        public bool IsProjectShareEnabledForOrganization()
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Organization-wide check; IsProjectShareEnabledForProject narrows it to one
                // project.
                return psc.IsProjectShareEnabledForOrganization();
            }
        }

        public bool IsProjectShareEnabledForProject(string project)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.IsProjectShareEnabledForProject(project);
            }
        }

        public string CreateShareFolder(string name, string parentId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.CreateShareFolder(name, parentId, projectGuid);
            }
        }

        public string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId,List<CustomProperty> fileCustomProperties)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                List<ICustomProperty> customProperties = new List<ICustomProperty>();
                // List<CustomProperty> cannot be passed where List<ICustomProperty> is expected,
                // so each item is copied into a new CustomProperty in an interface-typed list.
                // fileCustomProperties must not be null, and an empty list sends no properties.
                fileCustomProperties.ForEach(cp => customProperties.Add(new CustomProperty
                {
                    Name = cp.Name,
                    Value = cp.Value,
                    IsDeleted = cp.IsDeleted
                }));
                return psc.CreateShareFile(fileName, projectGuid, filePath, parentId, customProperties);
            }
        }

        public Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, List<CustomProperty> fileCustomProperties)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                List<ICustomProperty> customProperties = new List<ICustomProperty>();
                // Same copy as in CreateShareFile. This variant returns the connector's Guid
                // instead of a string id.
                fileCustomProperties.ForEach(cp => customProperties.Add(new CustomProperty
                {
                    Name = cp.Name,
                    Value = cp.Value,
                    IsDeleted = cp.IsDeleted
                }));
                return psc.CreateShareFileAsync(fileName, projectGuid, filePath, parentId, customProperties);
            }
        }

        public List<IProjectShareFileInfo> GetFiles(string instanceId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.GetFiles(instanceId, projectGuid);
            }
        }

        public List<IProjectShareFolderInfo> GetFolders(string instanceId, string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.GetFolders(instanceId, projectGuid);
            }
        }

        public bool UpdateShareFile(string fileId, string projectGuid, string fileName, string description, List<CustomProperty> fileCustomProperties, bool EnableAdHocChangeset)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                List<ICustomProperty> customProperties = new List<ICustomProperty>();
                // Same property copy. EnableAdHocChangeset is passed through unchanged.
                fileCustomProperties.ForEach(cp => customProperties.Add(new CustomProperty
                {
                    Name = cp.Name,
                    Value = cp.Value,
                    IsDeleted = cp.IsDeleted
                }));
                return psc.UpdateShareFile(fileId, projectGuid, fileName, description, customProperties, EnableAdHocChangeset);
            }
        }

        public List<IProjectShareFileInfo> GetRecycleBinFiles(string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.GetRecycleBinFiles(projectGuid);
            }
        }

        public List<IProjectShareFolderInfo> GetRecycleBinFolders(string projectGuid)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.GetRecycleBinFolders(projectGuid);
            }
        }

        /// <summary>
        /// Search the project's referencable folders recursively for names that contain the search string. If path is empty, search the root folders
        /// </summary>
        /// <param name="projectGuid"></param>
        /// <param name="path">The path to search in- pass null to search all project folders for the given project</param>
        /// <param name="searchString"></param>
        /// <returns></returns>
        public List<IProjectShareFolderInfo> SearchFolders(string projectGuid, string path, string searchString)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.SearchFolders(projectGuid, path, searchString);
            }
        }

        public List<IProjectShareFolderInfo> SearchFolders(string projectGuid, string path, DateTime? modifiedTime = null)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // A null modifiedTime, the default, applies no time filter in this method; the
                // value goes to the connector as given.
                return psc.SearchFolders(projectGuid, path, modifiedTime);
            }
        }

        public List<IProjectShareFileInfo> SearchFiles(string projectGuid, string path, string searchString, string contentType)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Overload that filters by name and contentType instead of by modification time.
                return psc.SearchFiles(projectGuid, path, searchString,contentType);
            }
        }

        public List<IProjectShareFileInfo> SearchFiles(string projectGuid, string path, DateTime? modifiedTime = null)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.SearchFiles(projectGuid, path, modifiedTime);
            }
        }

        public bool LockShareFile(string projectId, string fileId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                // Lock and unlock both take projectId first and fileId second, the reverse of most
                // file calls above.
                return psc.LockShareFile(projectId, fileId);
            }
        }

        public bool UnlockShareFile(string projectId, string fileId)
        {
            EnsureTokenIsValid();
            using (IProjectShareConnector psc = Manager.GetProjectShareConnector(URLManager.GetProjectShareURL(), CreateTokenRequestDelegate(URLManager.GetProjectShareRP()), Manager.GetClientUserAgent()))
            {
                return psc.UnlockShareFile(projectId, fileId);
            }
        }


        /// <summary>
        /// Return the token to be used for the Search service.
        /// </summary>
        public SecurityToken SearchServiceToken
        {
            get
            {
                // Returns a token only while a login token exists. Unlike WSGSecurityToken, it
                // never consults the stored token table without a session.
                if (m_userContext != null && m_userContext.SecurityToken != null)
                {
                    return GetAlternateRelyingPartyToken(URLManager.GetIMSSearchServiceUrl());
                }

                return null;
            }
        }

        /// <summary>
        /// A public delegate field, invoked from the NewNotificationReceived handler set up in
        /// ListenForNewNotifications with this UserManager as sender. The ?. operator skips the
        /// call when no handler is attached.
        /// </summary>
        public EventHandler<INotificationMessage> NewNotificationForUser;

        /// <summary>
        /// MinValue marks "never fetched", so the first GetNotifications call always fetches.
        /// </summary>
        private DateTime m_lastNotificationRetrievalTime = DateTime.MinValue;
        /// <summary>
        /// Serializes concurrent GetNotifications calls so they cannot both fetch and update the
        /// shared cache at once.
        /// </summary>
        private object m_notificationRetrievalLock = new object();

        public List<INotificationMessage> GetNotifications() {
            s_logger.DebugFormat("UserManager.GetNotifications() called.");
            TimeSpan notificationIntervalValue = GetNotificationRefreshIntervalValue();
            DateTime currentTime = DateTime.Now;
            TimeSpan timeSinceLastRefreshCheck = System.TimeSpan.Zero;
            IEnumerable<INotificationMessage> latest = null;
            List<INotificationMessage> userNotifications = null;
            // Messages are compared by Id only, so a message fetched again with changed content
            // keeps its first cached form.
            var comparer = GenericEqualityComparer<INotificationMessage>.Create(c => c.Id);
            lock (m_notificationRetrievalLock) {
                if (m_lastNotificationRetrievalTime == DateTime.MinValue) {
                    s_logger.DebugFormat("Notifications not initialized. Will retrieve and cache notifications now.");
                    latest = GetUserNotifications();
                    m_lastNotificationRetrievalTime = currentTime;
                } else {
                    s_logger.DebugFormat("Notifications last retrieved @ {0}. Getting notifications since then.", m_lastNotificationRetrievalTime.ToString("u"));
                    timeSinceLastRefreshCheck = currentTime.Subtract(m_lastNotificationRetrievalTime);
                    // Example with the default 600-second interval: a call 4 minutes after the
                    // last fetch skips the network and merges nothing, while a call after 11
                    // minutes fetches and moves the timestamp forward. The timestamp advances only
                    // when a fetch happens.
                    var fetchNotifications = timeSinceLastRefreshCheck >= notificationIntervalValue;
                    s_logger.DebugFormat("Should check notifications for the last {0} seconds ({1} mins) ? {2}", Convert.ToInt32(timeSinceLastRefreshCheck.TotalSeconds), Convert.ToInt32(timeSinceLastRefreshCheck.TotalMinutes),
                        fetchNotifications ? " Yes - Notification Interval sufficient to check notifications" : "No - Notification Interval too short. Skipping call to check notifications");
                    // A skipped fetch uses an empty list, so the merge below changes nothing and
                    // the cached list is returned unchanged.
                    latest = fetchNotifications ? GetUserNotifications() : new List<INotificationMessage>();
                    if (fetchNotifications)
                        m_lastNotificationRetrievalTime = currentTime;
                }
                if (latest == null) {
                    s_logger.ErrorFormat("Failed to get notifications");
                } else {
                    s_logger.DebugFormat("Updating In-Memory cache of notifications");
                    // use app cache to store cache
                    userNotifications = ApplicationCache.GetObjectFromCache("UserNotifications", () => {
                        return latest.Distinct(comparer).ToList();
                    }); // this will create the first time it is called
                        //append latest- we'll handle cache update (UI) after we have done network latency
                    userNotifications.AddRange(latest.Except(userNotifications, comparer));
                    // Example: cache {a,b} and latest {b,c}. Except removes b by Id, AddRange
                    // appends c, and the merged {a,b,c} is written back under the same key.
                    ApplicationCache.Update("UserNotifications", userNotifications);
                }
            }
            // Returns the whole cached set, not just the new messages. The result is null only
            // when latest was null.
            return userNotifications; // return combination of cached and latest
        }


        public List<INotificationMessage> GetUserNotifications() {
            // Any failure is logged and turned into an empty list, so callers cannot tell a failed
            // request from "no notifications".
            EnsureTokenIsValid();
            try {
                using (NotificationsServiceConnector nsc = 
                    new NotificationsServiceConnector(URLManager.GetNotificationService2Url(), URLManager.GetIMSNotificationServiceUrl(), CreateTokenRequestDelegate(URLManager.GetNotificationService2Url()), Manager.GetApplicationVersion())
                    {
                        UserAgent = Manager.GetClientUserAgent()
                    })
                {
                    // OIDC sessions switch the connector to Bearer; SAML sessions keep its default
                    // scheme.
                    if (!Manager.GetManager().UseSAML)
                        nsc.TokenAuthenticationScheme = "Bearer";
                    return nsc.GetNotifications20();
                }
            }
            catch (Exception exc) {
                s_logger.ErrorFormat("UserManager caught exception in {0}() - {1}", MethodInfo.GetCurrentMethod().Name, exc.Message);
            }
            return new List<INotificationMessage>();
        }

        public void MarkNotificationAsRead(string strMessageGuid)
        {
            EnsureTokenIsValid();
            try
            {
                using (NotificationsServiceConnector nsc = 
                    new NotificationsServiceConnector(URLManager.GetNotificationService2Url(), URLManager.GetIMSNotificationServiceUrl(), CreateTokenRequestDelegate(URLManager.GetNotificationService2Url()), Manager.GetApplicationVersion())
                    { 
                        UserAgent = Manager.GetClientUserAgent()
                    })
                {
                    if (!Manager.GetManager().UseSAML)
                        nsc.TokenAuthenticationScheme = "Bearer";
                    // Marks the message on the server first and locally second. If the server call
                    // throws, the local mark is skipped and the error is only logged.
                    nsc.MarkRead20(new[] { strMessageGuid });
                    Manager.GetManager().MarkNotificationRead(strMessageGuid);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in {0}() - {1}", MethodInfo.GetCurrentMethod().Name, exc.Message);
            }
        }

        /// <summary>
        /// One cancellation source for the life of the instance. Once it is cancelled, its token
        /// stays cancelled.
        /// </summary>
        CancellationTokenSource m_not20CancelTokenSource = new CancellationTokenSource();

        public void ListenForNewNotifications()
        {
            // Since the source is never replaced, a call made after StopListenForNewNotifications
            // gets an already-cancelled token, and Task.Run then does not start the delegate.
            CancellationToken cancelToken = m_not20CancelTokenSource.Token;
            Task.Run(() =>
            {
                try
                {
                    using (NotificationsServiceConnector nsc =
                        new NotificationsServiceConnector(URLManager.GetNotificationService2Url(), URLManager.GetIMSNotificationServiceUrl(), CreateTokenRequestDelegate(URLManager.GetNotificationService2Url()), Manager.GetApplicationVersion())
                        {
                            UserAgent = Manager.GetClientUserAgent()
                        })
                    {
                        if (!Manager.GetManager().UseSAML)
                            nsc.TokenAuthenticationScheme = "Bearer";
                        // Both cancellation and a user logout stop the connector's listening. Each
                        // call here attaches one more UserHasLoggedOut handler.
                        cancelToken.Register(() =>
                        {
                            s_logger.Debug("ListenForNewNotifications() cancellation requested");
                            nsc.StopListeningForNewNotifications();
                        });
                        Manager.UserHasLoggedOut += (s,e) => {
                            nsc.StopListeningForNewNotifications();
                        };
                        nsc.NewNotificationReceived += (s, n) =>
                        {
                            NewNotificationForUser?.Invoke(this, n);
                        };
                        // The connector is disposed when this call returns. Errors raised during
                        // setup or listening are only logged, and nothing restarts the listener.
                        nsc.ListenForNewNotifications();
                    }
                }
                catch (Exception exc)
                {
                    s_logger.ErrorFormat("ListenForNewNotifications caught exception in {0}() - {1}", System.Reflection.MethodInfo.GetCurrentMethod().Name, exc.Message);
                }

            }, cancelToken);
        }

        public void StopListenForNewNotifications()
        {
            m_not20CancelTokenSource.Cancel();
        }

        #region Client Usage Logging Analytics

        public string GetULASStringClientSetting(string settingName, string defaultValue = null)
        {
            EnsureTokenIsValid();
            try
            {
                // The token comes from the usage-logging settings relying party. Any failure is
                // logged and defaultValue is returned instead.
                using (ClientSettingsConnector csc = new ClientSettingsConnector(CreateTokenRequestDelegate(URLManager.GetUsageLoggingServicesClientSettingsURL())) { UserAgent = Manager.GetClientUserAgent() })
                {
                    if (!Manager.GetManager().UseSAML)
                        csc.TokenAuthenticationScheme = "Bearer";
                    return csc.GetSetting(settingName, defaultValue);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in {0}() - {1}", MethodInfo.GetCurrentMethod().Name, exc.Message);
            }

            return defaultValue;
        }

        public int GetULASIntClientSetting(string settingName, int defaultValue = -1)
        {
            EnsureTokenIsValid();
            try
            {
                using (ClientSettingsConnector csc = new ClientSettingsConnector(CreateTokenRequestDelegate(URLManager.GetUsageLoggingServicesClientSettingsURL())) { UserAgent = Manager.GetClientUserAgent() })
                {
                    if (!Manager.GetManager().UseSAML)
                        csc.TokenAuthenticationScheme = "Bearer";
                    // Returns -1 by default when the setting or the service is unavailable.
                    // TokenRefreshEndTimeSubtractMinutes passes 0 so that only positive values
                    // count.
                    return csc.GetIntSetting(settingName, defaultValue);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in {0}() - {1}", MethodInfo.GetCurrentMethod().Name, exc.Message);
            }

            return defaultValue;
        }

        public bool GetULASBoolClientSetting(string settingName)
        {
            EnsureTokenIsValid();
            try
            {
                using (ClientSettingsConnector csc = new ClientSettingsConnector(CreateTokenRequestDelegate(URLManager.GetUsageLoggingServicesClientSettingsURL())) { UserAgent = Manager.GetClientUserAgent() })
                {
                    if (!Manager.GetManager().UseSAML)
                        csc.TokenAuthenticationScheme = "Bearer";
                    // With no default parameter, both a missing setting and any failure yield
                    // false.
                    return csc.GetBoolSetting(settingName);
                }
            }
            catch (Exception exc)
            {
                s_logger.ErrorFormat("UserManager caught exception in {0}() - {1}", MethodInfo.GetCurrentMethod().Name, exc.Message);
            }

            return false;
        }



        #endregion // Client Usage Logging Analytics

        /// <summary>
        /// Gate for forwarding personal-publishing notifications in PublishFileAsync.
        /// </summary>
        private bool _personalPublishingEnabled = true;
        #region Getting Started

        /// <summary>
        /// Memo for GetProductOnboardingSeriesListAsync. It is set only after a successful parse,
        /// so failures are not cached and the next call tries again.
        /// </summary>
        private IEnumerable<ProductGettingStarted> _gettingStartedCache = null;

        public List<GettingStartedStep> LoadGettingStartedSteps() {
            var retValue = new List<GettingStartedStep>();
            // Maps each stored completed step into a GettingStartedStep.
            // MarkGettingStartedStepComplete adds to the same store through DbManager.
            foreach (var completedProgress in DbManager.LoadGettingStartedSteps()) {
                retValue.Add(new GettingStartedStep()
                {
                    ProductId = completedProgress.ProductId,
                    Series = completedProgress.Series,
                    Step = completedProgress.Step
                });
            }
            return retValue;
        }

        public void MarkGettingStartedStepComplete(int productId, int series, int step) {
            DbManager.MarkStepComplete(productId, series, step);
        }

        public List<TrialProduct> GetTrialProducts() {
            List<TrialProduct> retObjects = new List<TrialProduct>();
            // When the TrialProductsJson app setting names a file, that file replaces the database
            // list entirely, and read or parse errors propagate to the caller.
            var overrideConfigFile = System.Configuration.ConfigurationManager.AppSettings["TrialProductsJson"];
            if(!string.IsNullOrEmpty(overrideConfigFile))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TrialProduct>>(System.IO.File.ReadAllText(overrideConfigFile));
            }

            var dbTrialProducts = DbManager.GetTrialProducts();
            // Builds TrialProduct objects from the database rows, copying id, name and expiry.
            foreach (var trialProduct in dbTrialProducts)
                retObjects.Add(new TrialProduct()
                {
                    ProductID = trialProduct.TrialProductId,
                    ProductName = trialProduct.ProductName,
                    Expires = trialProduct.Expires
                });
            return retObjects;
        }

        public async Task<IEnumerable<ProductGettingStarted>> GetProductOnboardingSeriesListAsync() 
        {
            // The cache is not keyed by culture, so once filled it keeps the language chosen on
            // the first successful call.
            if (_gettingStartedCache != null)
            {
                return _gettingStartedCache;
            }

            string jsonResponseString = null;

            try { 
                string localJSONFile = System.Configuration.ConfigurationManager.AppSettings["ProductOnboardingSeriesJson"];
                // A local JSON file named by ProductOnboardingSeriesJson takes precedence over the
                // server. A missing file is skipped silently, and read errors are logged at debug
                // level before falling back to the server.
                if (!string.IsNullOrEmpty(localJSONFile) && System.IO.File.Exists(localJSONFile))
                {
                    using (StreamReader textFile = System.IO.File.OpenText(localJSONFile))
                    {
                        jsonResponseString = textFile.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.DebugFormat("CallUpdateService (): Cannot read local JSON file {0}", ex.ToString());
            }

            try
            {
                if (string.IsNullOrEmpty(jsonResponseString))
                {
                    var client = GetClient(() =>
                    {
                        return CreateTokenRequestDelegate(URLManager.GetProductSettingsServiceRPUrl()).Invoke();
                    });
                    var reqUrl = URLManager.GetNewProductSettingsServiceUrl();
                    // Asks the product settings service for application-level settings whose
                    // namespace is 'GettingStarted', with the spaces URL-encoded as %20.
                    reqUrl += "Application/1805/Global/setting?$filter=namespace%20eq%20'GettingStarted'";
                    var response = await client.GetAsync(reqUrl);

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        s_logger.Error($"An error occurred attempting token refresh: {Convert.ToInt32(response.StatusCode)}-{response.StatusCode}: '{response.Content.ReadAsStringAsync().Result}'");
                        // A non-OK reply returns an empty list without caching it.
                        return new List<ProductGettingStarted>();
                    }
                    jsonResponseString = response.Content.ReadAsStringAsync().Result;
                    if (string.IsNullOrEmpty(jsonResponseString))
                    {
                        s_logger.Error("No content available from get messages call");
                        return new List<ProductGettingStarted>();
                    }
                }
            }
            catch (Exception ex)
            {
                // After a request failure, jsonResponseString stays null. The parse below then
                // fails, and its catch returns an empty list.
                s_logger.Error("Error retrieving series list for trial products from server", ex);
            }

            try
            {
                var js = new Newtonsoft.Json.JsonSerializer()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
                };
                var content = JsonConvert.DeserializeObject<List<DTOProductGettingStarted>>(jsonResponseString);

                // Two-letter language of the current culture, for example "de" for German.
                var culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                var results = new List<ProductGettingStarted>();
                foreach (DTOProductGettingStarted dtoProduct in content)
                {
                    // Series in the user's language are preferred, with "en" as the fallback. For
                    // example, a product with only "en" and "fr" series shows its "en" series to a
                    // "de" user.
                    List<DTOSeries> localized = dtoProduct.properties.series.Where(s => s.culture.Equals(culture, System.StringComparison.OrdinalIgnoreCase)).ToList();

                    if (localized == null || localized.Count == 0)
                        localized = dtoProduct.properties.series.Where(s => s.culture.Equals("en", System.StringComparison.OrdinalIgnoreCase)).ToList();

                    if (localized == null || localized.Count == 0)
                        // no localized content, skip this root settings entry

                        continue;

                    ProductGettingStarted result = new ProductGettingStarted()
                    {
                        GprID = int.Parse(dtoProduct.name),
                        ProductName = dtoProduct.properties.productname,
                        Series = new List<GettingStartedSeries>()
                    };

                    foreach (DTOSeries dtoSeries in localized)
                    {
                        GettingStartedSeries series = new GettingStartedSeries()
                        {
                            Name = dtoSeries.name,
                            Series = dtoSeries.series,
                            Steps = new List<GettingStartedStep>()
                        };

                        // Each step keeps its finished flag, name and URL, and its order becomes
                        // Step.
                        foreach (DTOStep dtoStep in dtoSeries.steps)
                        {
                            GettingStartedStep step = new GettingStartedStep()
                            {
                                Finished = dtoStep.finished,
                                Name = dtoStep.name,
                                Url = dtoStep.url,
                                Step = dtoStep.order
                            };
                            series.Steps.Add(step);
                        }

                        result.Series.Add(series);
                    }

                    results.Add(result);
                }
                // Cached only here, after every product has parsed.
                _gettingStartedCache = results;

                return _gettingStartedCache;
            }
            catch (Exception exc)
            {
                s_logger.Error("Error Parsing Notification20 Service GET response:\n" + LinqExtensions.PrintAllExceptions(exc));
            }

            return new List<ProductGettingStarted>();
        }

        #endregion

        #region SLS Communication
        public void AddTrialProduct(int productId, string productName, DateTime expiration)
        {
            // Adding replaces any existing entry with the same id (delete, then add), so at most
            // one row per product id remains. Listeners are notified after the add.
            var ts = DbManager.GetTrialProducts().FirstOrDefault(t => t.TrialProductId == productId);
            if (ts!=null)
            {
                DbManager.DeleteTrialProduct(productId);
            }
            DbManager.AddTrialProduct(productId, productName, expiration);
            Manager.NotifyTrialsChanged(productId);
        }

        public void DeleteTrialProduct(int productId)
        {
            // Deletes without raising the trials-changed notification that AddTrialProduct sends.
            DbManager.DeleteTrialProduct(productId);
        }
        #endregion
        #region "Singles-Sign-On methods"

        private RESTAuthHelper CreateRESTAuthHelper(string relyingPartyUrl)
        {
            if (relyingPartyUrl != null)
                s_logger.DebugFormat("Relying Party={0}", relyingPartyUrl);

            // This local variable shares the static field's name but is a separate local. Login
            // and SetUserToken are the ones that store the result in the shared field.
            RESTAuthHelper m_restAuthHelper = new RESTAuthHelper(relyingPartyUrl);
            return m_restAuthHelper;
        }
 
        private SecurityToken Login(
            string username,
            SecureString password,
            string relyingPartyUrl)
        {
            SecurityToken token = null;
            try
            {
                // The shared helper is replaced before the credentials are tried, so the new
                // helper stays in place even when login fails.
                m_restAuthHelper = CreateRESTAuthHelper(relyingPartyUrl);
                s_logger.DebugFormat("Attempting login using user [{0}] (explicit) credentials...", username);
                token = m_restAuthHelper.GetLoginToken(username, password.Unwrap(), ClientProperties);
            }
            catch (Exception ex)
            {
                // Any failure becomes a null token, which BentleyLogin reports as 1.
                s_logger.DebugFormat("Error attempting login - {0}", Bentley.Connect.Client.ExceptionHelper.PrintAllExceptions(ex));
                token = null;
            }

            return token;
        }

        public bool IsUserInRole(System.Guid roleGuid)
        {
            // Requires a live context; the role check itself is done by the context.
            return m_userContext.HasRole(roleGuid);
        }

 
        /// <summary>
        /// Return a token for the SAML token consumer URL- the Relying Party string (named audience URI on IIS)
        /// Does NOT check for expiration. Call EnsureTokenIsValid to do that.
        /// </summary>
        /// <param name="relyingPartyUrl">RP string</param>
        /// <returns>The token for the relyingParty or null</returns>
        public SecurityToken GetAlternateRelyingPartyToken(string relyingPartyUrl)
        {
            // Stored tokens are looked up per relying party and user id.
            SecurityToken current = DbManager.QueryToken(relyingPartyUrl, UserId);
            if (current != null)
            {
                bool tokenExpired = current == null ? true : DateTime.UtcNow > current.ValidTo;
                if (tokenExpired)
                {
                    // Expired tokens are removed from the store, so the next lookup does not see
                    // them again.
                    DbManager.DeleteToken(current);
                }
                else
                {
                    // do a quick sanity check to see that this token is good
                    using (var temporaryAuthHelper = new RESTAuthHelper(relyingPartyUrl))
                    {
                        // A stored token is reused only if a claims identity can be built from it
                        // with this relying party as the audience. Otherwise execution falls
                        // through to request a new delegate token.
                        if (temporaryAuthHelper.GetClaimsIdentity(current, new List<string> () { relyingPartyUrl } ) != null)
                        {
                            return current;
                        }
                        else
                        {
                            s_logger.ErrorFormat("Stored token thumbprint fails validation against ims certificate thumbprint values. (2)");
                        }
                    }
                }
            }

            // still here? Lets create a new relying party token if we can
            if (m_userContext !=null && m_userContext.SecurityToken != null)
            {
                // A new delegate token is derived from the live session for this relying party;
                // the second argument is passed as false.
                current = m_userContext.GetDelegateToken(relyingPartyUrl,false);
                if (current != null)
                {
                    // Saving the token lets later calls reuse it until its ValidTo has passed.
                    DbManager.SaveToken(relyingPartyUrl, current, UserId);
                    return current;
                }
            }
            // Null when there is no live session to delegate from.
            return null;
        }

        private string GetTransferToken(string targetClientId) {
            try {
                // The subject token is the current OIDC access token, which may trigger a forced
                // refresh. A null token is sent as an empty string.
                var accessTokenAsString = GetOidcTokenString();
                var url = URLManager.GetIMSFederatedAuthenticationUrl() + "connect/token";
                // An OAuth token-exchange request: the access token is traded for one whose
                // audience is targetClientId, with the transfer-token scope and resource.
                var contetnt = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("grant_type", "urn:ietf:params:oauth:grant-type:token-exchange"),
                    new KeyValuePair<string, string>("subject_token", accessTokenAsString ?? ""),
                    new KeyValuePair<string, string>("subject_token_type", "urn:ietf:params:oauth:token-type:access_token"),
                    new KeyValuePair<string, string>("requested_token_type", "urn:ietf:params:oauth:token-type:access_token"),
                    new KeyValuePair<string, string>("client_id", MySelectConstants.OidcClientConfig.ClientId ?? ""),
                    new KeyValuePair<string, string>("aud", targetClientId ?? ""),
                    new KeyValuePair<string, string>("scope", "delegated-authentication-transfer-token"),
                    new KeyValuePair<string, string>("resource", URLManager.GetIMSFederatedAuthenticationUrl() + "resources/transfer_token")
                });
                using (var client = NetworkHelper.GetClient()) {
                    try {
                        var response = client.PostAsync(url ?? "", contetnt)?.Result;
                        // EnsureSuccessStatusCode throws HttpRequestException for a non-success
                        // status. That is caught below, and the method returns null.
                        response.EnsureSuccessStatusCode();
                        // The raw JSON reply is returned. GenerateTokenExchangePayload then
                        // extracts access_token from it.
                        return response?.Content?.ReadAsStringAsync().Result;
                    } catch (HttpRequestException hrex) {
                        s_logger.Error("Error making tranfer token request", hrex);
                    }
                }
            } catch (Exception ex) {
                s_logger.Error($"Could not retrieve a transfer token for '{targetClientId}'", ex);
            }

            return null;
        }

        private HttpContent GenerateTokenExchangePayload(string clientId, string scope, string redirectUri, string codeChallenge, string codeChallengeMethod, string state,
            string transferTokenJson) {
            try {
                var tokenPayload = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string,object>>(transferTokenJson);
                // A reply without access_token makes the dictionary indexer throw
                // KeyNotFoundException, which the catch turns into null.
                var transferToken = tokenPayload["access_token"].ToString();
                if (string.IsNullOrEmpty(transferToken)) {
                    s_logger.Error($"could not find access token in string: {transferTokenJson}");
                    return null;
                }

                var pkceCode = PKCEGenerator.Generate();
                // Builds an authorization-code request form carrying the caller's PKCE challenge
                // and state, and sends the transfer token as the credential through acr_values.
                var postBody = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>("response_type", "code"),
                    new KeyValuePair<string, string>("client_id", clientId ?? ""),
                    new KeyValuePair<string, string>("scope", scope ?? ""),
                    new KeyValuePair<string, string>("redirect_uri", redirectUri ?? ""),
                    new KeyValuePair<string, string>("state", state ?? ""),
                    new KeyValuePair<string, string>("code_challenge", codeChallenge ?? ""), // pkce code
                    new KeyValuePair<string, string>("code_challenge_method", codeChallengeMethod ?? ""), // most commonly, implicit method is "S256"
                    new KeyValuePair<string, string>("transfer-token", transferToken ?? ""),
                    new KeyValuePair<string, string>("acr_values", "transfer-token"),
                });
                return postBody;
            } catch (Exception ex) {
                s_logger.Error($"Error generating payload for client_id='{clientId}'", ex);
            }

            return null;
        }
        
        public bool InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge = null, string state = null)
            {
            // Only null is rejected for clientId and redirectUri; empty strings pass these checks.
            if (clientId == null)
            {
                s_logger.Error("client id is null or empty;");
                return false;
            }

            if (scopes == null || scopes.Count == 0)
            {
                s_logger.Error("scopes list is null or empty;");
                return false;
            }

            if (redirectUri == null)
            {
                s_logger.Error("redirectUri is null or empty;");
                return false;
            }

            // The transfer token is requested with the target clientId as its audience.
            var transferToken = GetTransferToken(clientId);
            if (string.IsNullOrEmpty(transferToken)) {
                s_logger.Error("Could not get a transfer token. Value null or empty");
                return false;
            }

            s_logger.Debug($"InitiateTokenRequest for {{\"clientid\":\"{clientId}\", \"scope\":\"{string.Join(" ", scopes)}\", \"redirectUri\":\"{redirectUri}\"}}");
            s_logger.Debug($"Performing auth request with redirect uri {redirectUri}");
            s_logger.Debug($"redirect URI: {redirectUri}");
            try {
                var startUrl = URLManager.GetIMSFederatedAuthenticationUrl() + "as/authorization.oauth2";
                // The challenge method is fixed to "S256". A null codeChallenge or state becomes
                // an empty form value.
                var content = GenerateTokenExchangePayload(clientId, string.Join(" ", scopes), redirectUri,
                    codeChallenge, "S256", state, transferToken);
                s_logger.Debug($"Start URL: {startUrl}");
                // The URL-encoded form body is handed to the auth window with a zero window
                // handle. A null payload fails here, and the catch returns false.
                Manager.GetManager().LaunchOidcAuthWindow(IntPtr.Zero, startUrl, content.ReadAsStringAsync().Result);
            }
            catch (Exception exc)
            {
                s_logger.Error("error during InitiateTokenRequest call", exc);
                return false;
            }
            return true;
        }

        public bool RegisterIMSUser(string fname, string lname, string emailAddress, string orgId)
        {
            s_logger.DebugFormat("Registering IMS user fname: {0}, lname: {1}, email: {2}", fname, lname, emailAddress);
            var client = Bentley.Cloud.ThickClient.IMS.RESTAuthHelper.GetImsHttpClient();

            // The country comes from the machine's current region, as a two-letter code.
            var user = new Connect.Client.Framework.IMS.User
            {
                FirstName = fname,
                LastName = lname,
                AccountId = orgId,
                PrimaryEmail = emailAddress,
                CommunicationAddress = new Framework.IMS.Address
                {
                    CountryIso2 = RegionInfo.CurrentRegion.TwoLetterISORegionName
                }
            };

            var content = JsonConvert.SerializeObject(user, new JsonSerializerSettings());
            var url = URLManager.GetIMSUserRegistrationURL();
            var response = client.PostAsync(url,
                new System.Net.Http.StringContent(content, System.Text.Encoding.UTF8, "application/json")).Result;

            // Only 200 counts as success. A 400 reply whose body parses with Code 1001 becomes an
            // IMSUserRegistrationException built from its first error entry. Every other failure
            // becomes a WSGException.
            if (response.StatusCode != HttpStatusCode.OK) {

                var responseContent = response.Content.ReadAsStringAsync().Result;
                if (responseContent != null && response.StatusCode == HttpStatusCode.BadRequest)
                {
                    ResultData errorObject = null;
                    try
                    {
                        errorObject = JsonConvert.DeserializeObject<ResultData>(responseContent);
                    }
                    catch (System.Exception ex)
                    {
                        s_logger.ErrorFormat("An error occurred during IMS user registration, but could not parse reponse - {0}", ex.Message);
                    }
                    if (errorObject != null && errorObject.Code == 1001)
                    {
                        throw new IMSUserRegistrationException(errorObject.Errors[0].Code, errorObject.Errors[0].Message);
                    }
                }

                s_logger.ErrorFormat("RegisterIMSUser: Http error (full response)- {0}{1}", response.ToString(), responseContent ?? string.Empty);

                throw new Bentley.Connect.Client.CloudLib.WSGException((int)response.StatusCode,
                    string.Format("HTTP Error: {0} - {1}{2}", response.StatusCode, response.ReasonPhrase, responseContent ?? string.Empty));
            }

            // Failures always throw, so a returned value is always true.
            return true;            
        }

        /// <summary>
        ///     Login.
        /// </summary>
        /// <returns>
        ///     0 - success
        ///     1 - login failed
        /// </returns>
        internal int BentleyLogin(
            string username, SecureString password)
        {
            // Logs in against the login relying party and installs the token only when one was
            // obtained.
            SecurityToken token = Login(username, password, UserManager.RelyingPartyForLogin);
            if (token != null)
            {
                SetUserToken(token);
            }
            // The result comes from the current SecurityToken, not from this login's token. A
            // session that is still set from earlier therefore also yields 0.
            int retVal = SecurityToken != null ? 0 : 1;
            return retVal;
        }

        private int TokenRefreshEndTimeSubtractMinutes
        {
            get
            {
                // Sources in order: a positive configuration value, then a positive value from the
                // usage-logging setting service (a network call on each read), then a default of
                // 5760 minutes (4 days) for SAML or 60 minutes for OIDC.
                int noteFrequency = ApplicationSettings.GetIntSetting("TokenRefresh_EndTimeSubtractMinutes", 0);
                if (noteFrequency > 0)
                {
                    s_logger.DebugFormat("Using configuration override 'token refresh end time' setting: {0} minutes", noteFrequency);
                    return noteFrequency;
                }
                int ulasFrequency = Manager.GetManager().UserManager.GetULASIntClientSetting("CC.TokenRefreshEndTimeSubtractMinutes", 0);
                if (ulasFrequency > 0)
                {
                    s_logger.DebugFormat("Using setting service 'token refresh end time' setting: {0} minutes", ulasFrequency);
                    return ulasFrequency;
                }
                return Manager.GetManager().UseSAML ? 5760 : 60;
            }
        }

        public void SetUserToken(SecurityToken token)
        {
            // A null token is ignored and leaves the current context in place.
            if (token == null)
                return;


            try
            {
                // Creates the shared helper only if Login has not already set one.
                if (m_restAuthHelper == null)
                    m_restAuthHelper = CreateRESTAuthHelper(UserManager.RelyingPartyForLogin);

                var token2bUsed = token;


                // A token with between 0 and 5 minutes left is swapped for a delegate token first.
                // For example, 3 minutes left triggers the swap, while 10 minutes left, or a token
                // that has already expired, is used as is.
                if ((token.ValidTo - DateTime.Now.ToUniversalTime()) > TimeSpan.Zero && (token.ValidTo - DateTime.Now.ToUniversalTime()) < TimeSpan.FromMinutes(5.0) )
                {
                    s_logger.DebugFormat("SetUserToken() - time left on bootstrap token is: '{0}'. Refreshing now, to be safe...", token.ValidTo - DateTime.Now.ToUniversalTime());
                    token2bUsed = m_restAuthHelper.GetDelegateToken(token, UserManager.RelyingPartyForLogin);
                }

                m_userContext = new UserContext(token2bUsed, UserManager.RelyingPartyForLogin);
                s_logger.DebugFormat("Login valid until: {0}", m_userContext.SecurityToken.ValidTo.ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));


                // The refresh cycle is based on the login token's ValidTo.
                InitializeRefreshCycle(SecurityToken.ValidTo, TokenRefreshDelegate);
            }
            catch (Exception ex)
            {
                // Any failure clears the context, so LoginSuccessFul turns false and BentleyLogin
                // returns 1.
                m_userContext = null;
                s_logger.ErrorFormat("Failed to login/refresh tokens: {0}", ex.ToString());
            }
        }

        public void SetUserToken(OidcTokenSet tokenSet) {
            if (tokenSet == null) return;

            try {
                var token2BeUsed = tokenSet;
                // Same 5-minute rule as the SAML overload, applied to the access token's ValidTo.
                if ((tokenSet.AccessToken.ValidTo - DateTime.Now.ToUniversalTime()) > TimeSpan.Zero && (tokenSet.AccessToken.ValidTo - DateTime.Now.ToUniversalTime()) < TimeSpan.FromMinutes(5.0)) {
                    s_logger.DebugFormat("SetUserToken() (OIDC) - time left on bootstrap token is: '{0}'. Refreshing now, to be safe...", tokenSet.AccessToken.ValidTo - DateTime.Now.ToUniversalTime());
                    token2BeUsed = OidcHelper.RefreshOIDCTokenSet(tokenSet);
                }

                m_userContext = new OidcUserContext(token2BeUsed);
                s_logger.DebugFormat("Login valid until (OIDC): {0}", tokenSet.AccessToken.ValidTo.ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));
                s_logger.DebugFormat("Refresh token valid until (OIDC): {0}", tokenSet.RefreshTokenExpiration.ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));


                // The OIDC cycle is keyed on the refresh token's expiry, not the access token's.
                // Until the timer fires, GetOidcTokenString refreshes expired access tokens on
                // demand.
                InitializeRefreshCycle(tokenSet.RefreshTokenExpiration, TokenRefreshDelegate);
            }
            catch (Exception ex) {
                m_userContext = null;
                s_logger.ErrorFormat("Failed to login/refresh tokens: {0}", ex.ToString());
            }
        }

        private void InitializeRefreshCycle(DateTime tokenEndTime, TimerCallback callback) {
            // Using the time this available to us, setup timer.
            // We want the end time of the session to land a little before the actual token expiration
            // because we KNOW we will have network latency. And it's better to get to an error (which is handled- see below)
            // DESIGNX-7224- The early minutes, reduce further by a random number of hours. If we get some eareler refreshes that is not a 
            // bad thing and it will spread out expirations hours and hours ahead.
            var tokenRefreshInterval = tokenEndTime - TimeSpan.FromMinutes(VaryTokenEndTimeDeduction(TokenRefreshEndTimeSubtractMinutes)) - DateTime.Now.ToUniversalTime();
            // Example: a SAML token ending in 96 hours with a varied deduction of 5580 minutes
            // gives a 180-minute interval. With 90 minutes left and a deduction of 5760, the
            // interval is negative, and since 90 is not above 120, the timer fires at once.
            if (tokenRefreshInterval.TotalMilliseconds <= 0.0) {
                // something wrong: wait 1 hr if more than 2 hours remain, otherwise refresh now
                double minutes = (tokenEndTime - DateTime.Now.ToUniversalTime()).TotalMinutes;
                tokenRefreshInterval = (minutes > 120.0) ? TimeSpan.FromMinutes(60) : TimeSpan.FromMinutes(0);
            }
            s_logger.DebugFormat("Bootstrap token refresh interval: {0}", tokenRefreshInterval);
            // Disposes any earlier timer and arms a new one-shot timer for the computed delay.
            SetupTokenRefreshTimer(tokenRefreshInterval, callback);

        }

        public void CheckForMissedTokenRefresh()
        {
            // Needs a live token, because SecurityToken.ValidTo is read outside the try. An
            // expired token leaves rescheduling alone.
            if (DateTime.UtcNow > SecurityToken.ValidTo)
            { return; }

            // Both sides are local time, matching how m_timerFireTime is always set.
            if (DateTime.Now < m_timerFireTime)
            {
                s_logger.DebugFormat("CheckForMissedTokenRefresh: timer still valid");
                return;
            }
            s_logger.WarnFormat("CheckForMissedTokenRefresh: timer missed!");

            try
            {
                // set the timer: 1 hr if more than 2 hours remain, otherwise 20 minutes
                double minutes = (SecurityToken.ValidTo - DateTime.Now.ToUniversalTime()).TotalMinutes;
                // For example, 5 hours left reschedules in 60 minutes, while 90 minutes left
                // reschedules in 20 minutes.
                var timerInterval = (minutes > 120.0) ? TimeSpan.FromMinutes(60) : TimeSpan.FromMinutes(20);
                s_logger.DebugFormat("Will attempt to refresh security token @ {0} ", (DateTime.Now.ToUniversalTime() + timerInterval).ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));
                m_timerFireTime = DateTime.Now.Add(timerInterval);
                // Change needs an existing timer. Without one, the catch only logs the failure.
                m_timer.Change(timerInterval, System.TimeSpan.FromMilliseconds(-1));

            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Failed to setup missed timer {0}", ex.ToString());
            }
        }

        private void SetupTokenRefreshTimer(TimeSpan refreshTimeInterval, TimerCallback callback)
        {
            // cleanup and terminate old timer
            if (m_timer != null)
            {
                // Disposing the old timer means at most one refresh callback is pending at a time.
                m_timer.Dispose();
                m_timer = null;
            }

            m_timerInterval = refreshTimeInterval;
            this.m_timerFireTime = DateTime.Now.Add(m_timerInterval);
            TimerCallback tmCallback = new TimerCallback(callback);
            s_logger.DebugFormat("Will refresh security token @ {0} ", (DateTime.Now.ToUniversalTime() + refreshTimeInterval).ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));

            // A zero interval makes the callback run right away on a thread-pool thread.
            m_timer = new Timer(tmCallback, null, m_timerInterval, new TimeSpan(0, 0, 0, 0, -1));//fires only once
        }

        private void TokenRefreshDelegate(object StateObject)
        {
            // DESIGNX-5945: "We need logging for failed "scheduled" token renewals/fetching"
            // DESIGNX-5613: SAML mixed with OIDC and JWT token validation
            // DESIGNX-3378- ulas enhancements: If we can't refresh, remind user and advise to re-login!
            try
            {
                lock (s_tokenRefreshLock)
                {
                    // SAML sessions end at the login token's ValidTo; OIDC sessions end at the
                    // refresh token's expiry. MinValue when there is no token set makes the check
                    // below sign the user out.
                    DateTime tokenEndExpiration = Manager.GetManager().UseSAML ? this.SecurityToken.ValidTo : this.OidcTokenSet?.RefreshTokenExpiration ?? DateTime.MinValue;    
                    if (SecurityToken == null || DateTime.UtcNow > tokenEndExpiration)
                    {
                        // The context is cleared before Logoff, so profile getters already return
                        // null while logoff runs.
                        m_userContext = null;
                        s_logger.ErrorFormat(MethodInfo.GetCurrentMethod().Name + " - Token no longer valid. Signing out.");
                        Manager.GetManager().Logoff();
                    }
                    else
                    {
                        s_logger.DebugFormat("Refreshing security token before timeout @ {0}  ", this.SecurityToken.ValidTo.ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));
                        // RefreshToken returns 0 on success. Any other value takes the retry path
                        // below.
                        int retval = RefreshToken();
                        if (retval != 0)
                        {
                            s_logger.ErrorFormat("Failed to refresh login\\security token. BentleyLogin returned: {0}", retval);

                            // DESIGNX-5414: Security Token - Refresh service can timeout
                            if (SecurityToken == null)
                            {
                                // A failed refresh that also cleared the token ends the session
                                // instead of retrying.
                                s_logger.ErrorFormat("Token was cleared. Signing out.");
                                Manager.GetManager().Logoff();
                                return;
                            }

                            //set timer and try again one hour later, or 20 minutes if < 2 hour...
                            double minutes = (SecurityToken.ValidTo - DateTime.Now.ToUniversalTime()).TotalMinutes;
                            // The retry follows the same rule as CheckForMissedTokenRefresh: 60
                            // minutes when more than 2 hours remain, otherwise 20 minutes.
                            var timerInterval = (minutes > 120.0) ? TimeSpan.FromMinutes(60) : TimeSpan.FromMinutes(20);
                            s_logger.DebugFormat("Will attempt to refresh security token @ {0} ", (DateTime.Now.ToUniversalTime() + timerInterval).ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));
                            m_timerFireTime = DateTime.Now.Add(timerInterval);
                            m_timer.Change(timerInterval, System.TimeSpan.FromMilliseconds(-1));
                        }
                        else
                        {
                            // On success the next fire time is recomputed from the new ValidTo
                            // with a fresh random deduction. A zero or negative value falls back
                            // to the same 60/20 minute rule used after a failed refresh.
                            m_timerInterval = SecurityToken.ValidTo - new System.TimeSpan(0,VaryTokenEndTimeDeduction(TokenRefreshEndTimeSubtractMinutes),0) - DateTime.Now.ToUniversalTime();
                            if (m_timerInterval <= TimeSpan.Zero)
                            {
                                double remaining = (SecurityToken.ValidTo - DateTime.Now.ToUniversalTime()).TotalMinutes;
                                m_timerInterval = (remaining > 120.0) ? TimeSpan.FromMinutes(60) : TimeSpan.FromMinutes(20);
                            }
                            // Example: a new ValidTo 4 days away with a varied deduction of 5580
                            // minutes gives 180 minutes. The fire time is recorded in local time
                            // for CheckForMissedTokenRefresh.
                            m_timerFireTime = DateTime.Now.Add(m_timerInterval);
                            s_logger.DebugFormat("m_timerInterval (Refresh) Interval: {0}", m_timerInterval.ToString());
                            s_logger.DebugFormat("Will refresh security token @ {0} ", (DateTime.Now.ToUniversalTime() + m_timerInterval).ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));
                            m_timer.Change(m_timerInterval, System.TimeSpan.FromMilliseconds(-1));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Error encountered in " + MethodInfo.GetCurrentMethod().Name + "()", ex);
            }
        }

        /// <summary>
        /// Make a random vari minutes to the tokenRefreshTimeInMinutes- if accurate, this way the tokens won't all need refreshing on the
        /// same day/time- 1-9 hours.
        /// </summary>
        /// <param name="tokenRefreshEndTimeInMinutes">Initial calculation: (Amount of time "shaved" from token refresh window)</param>
        /// <returns>Amount of time "shaved" from token refresh window, INCLUDING vari amount</returns>
        private int VaryTokenEndTimeDeduction(int tokenRefreshEndTimeInMinutes)
        {
            // Deductions under 60 minutes are returned unchanged; for example, 30 stays 30.
            if (tokenRefreshEndTimeInMinutes  < 60)  // not much time side, don't do anything
                return tokenRefreshEndTimeInMinutes;

            // OIDC sessions skip the variation, so the default 60 minutes stays 60.
            if (!Manager.GetManager().UseSAML)
            {
                s_logger.Debug("**TODO** OIDC tokens have very short lifespans. Find out exact number and rework VaryTokenEndTimeDeduction. Just return the passed in number for now");
                return tokenRefreshEndTimeInMinutes;
            }

            // Uses a per-thread Random from the shared provider instead of creating a new one.
            Random varTime = global::RandomProvider.GetThreadRandom();

            // Next(1, 10) returns 1 to 9, so the deduction shrinks by 60 to 540 minutes. With a
            // deduction under 540 minutes the result could reach zero or below, which would move
            // the fire time to or past the token end, so the deduction is then used as given.
            int variHours = varTime.Next(1, 10);
            int variMinutes = variHours * 60;
            int variablExpirationMinutes = tokenRefreshEndTimeInMinutes - variMinutes;
            s_logger.Debug($"VaryTokenEndTimeDeduction: varyHours = {variHours}, varyMinutes = {variMinutes}, variableDeductionInMinutes={variablExpirationMinutes}");
            // Example: 5760 with 3 hours drawn gives 5760 - 180 = 5580. An input of 300 with 9
            // hours drawn gives -240, so 300 is returned unchanged.
            return variablExpirationMinutes > 0 ? variablExpirationMinutes : tokenRefreshEndTimeInMinutes;
        }

        /// <summary>
        ///     Refresh user security token.
        /// </summary>
        /// <returns> On success </returns>
        private int RefreshToken()
        {
            s_logger.DebugFormat("Refreshing token @  {0}", DateTime.Now.ToString("MM-dd-yyyyTHH:mm:ss"));

            int retVal = -1;
            try
            {
                // The refresh itself is done by the context; 0 means success.
                retVal = m_userContext.RefreshToken(true);

                if (retVal == 0)
                {
                    // These checks only log; the tokens are saved whether or not they pass.
                    if (String.IsNullOrEmpty(m_userContext.UserId))
                        s_logger.ErrorFormat("No user id! I should have one. Cannot record user in licensing.");
                    else if (!HasAcceptedEULA)
                        s_logger.DebugFormat("{0}() called, but determined that user has not accepted a Eula.  This will be a no-op. Cannot record user in licensing", MethodInfo.GetCurrentMethod().Name);


                    // SAML sessions store the refreshed login token under the login relying party.
                    if (Manager.GetManager().UseSAML)
                        DbManager.SaveToken(UserManager.RelyingPartyForLogin, this.SecurityToken, this.UserId);
                    else {
                        var OidcTokenSet = ((OidcUserContext) m_userContext).OidcTokenSet;
                        
                        // OIDC sessions store three rows (id, access and refresh token) under the
                        // configured client id and scopes, each with its own expiry.
                        DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, OidcTokenSet.GetIdTokenAsString(), "id_token", OidcTokenSet.IdToken.ValidTo, this.UserId);
                        DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, OidcTokenSet.GetAccessTokenAsString(), "access_token", OidcTokenSet.AccessToken.ValidTo, this.UserId);
                        DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, OidcTokenSet.RefreshToken, "refresh_token", OidcTokenSet.RefreshTokenExpiration,this.UserId);
                    }
                    return retVal;
                }



            }
            catch (Exception ex)
            {

                s_logger.ErrorFormat("RefreshToken() encountered an error - {0}", Bentley.Connect.Client.ExceptionHelper.PrintAllExceptions(ex));
            }

            // -1 means the context's refresh threw before returning. Any other nonzero value comes
            // from the context itself.
            return retVal;
        }

        /// <summary>
        /// Ensure token is valid. 
        /// If not, log off user
        /// </summary>
        internal void EnsureTokenIsValid()
        {
            try
            {
                // Locks on this instance, which is a different lock from the static
                // s_tokenRefreshLock used by the refresh callback.
                lock (this)
                {
                    // With no session there is nothing to check, and the caller continues.
                    if (SecurityToken == null)
                        return;

                    var tokenExpired = DateTime.UtcNow > SecurityToken.ValidTo;
                    s_logger.DebugFormat("EnsureTokenIsValid() - Checking token is current. Is (Now [{0}] > Token Expiration [{1}]) =  {2}  ", DateTime.Now.ToString("MM-dd-yyyyTHH:mm:ss"), SecurityToken.ValidTo.ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"), tokenExpired);
                    // An expired token triggers Logoff. Errors are logged and never rethrown, so
                    // callers never see an exception from this check.
                    if (tokenExpired)
                    {
                        s_logger.ErrorFormat(MethodInfo.GetCurrentMethod().Name + " - Token no longer valid. Signing out.");
                        Manager.GetManager().Logoff();
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("EnsureTokenIsValid() encountered an error - {0}", Bentley.Connect.Client.ExceptionHelper.PrintAllExceptions(ex));
            }
        }


        /// <summary>
        /// Settings key that DefaultUsername reads the cached user id from.
        /// </summary>
        internal static readonly string KEY_UserId = "KEY_UserId";

        #endregion // SingleSignOn methods

        #endregion

    }
}
