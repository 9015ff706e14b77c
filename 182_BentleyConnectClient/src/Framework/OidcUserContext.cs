using Common.Logging;
using Bentley.Cloud.ThickClient.Util;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Claims;
using System.IdentityModel.Tokens;
using Bentley.Discovery.Buddi.Client;
using Bentley.Cloud.ThickClient.IMS;
using System.Configuration;
using Newtonsoft.Json.Linq;
using Bentley.Select.Shareable;
using Bentley.OIDC.Login.Helpers;
using Newtonsoft.Json;
using System.Text;
using System.Linq;
using Bentley.Connect.Client.Database;
using System.Threading.Tasks;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// The signed-in user's profile. Each value comes from the user directory service when that
    /// lookup has succeeded, and otherwise from the access token claims.
    /// </summary>
    internal class OidcUserContext : NotificationObject, IUserContext, IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(OidcUserContext));

        private const int DEFAULT_USERINFO_RETRY_IN_MINUTES = 10;
        private Task m_taskServerRetry = null; // -- one call at a time
        private System.Threading.CancellationTokenSource m_canceServiceRetry = null;

        private OidcTokenSet m_oidcTokenSet = null;
        
        private IMSUserInfo m_imsUserInfo = null;
        private string m_bootstrapRp = @"sso://wsfed_desktop/1805";
        private bool disposed = false;

        /// <summary>
        /// Initializes the <see cref="UserContext"/> class.
        /// </summary>
        public OidcUserContext()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserContext"/> class.
        /// </summary>
        public OidcUserContext(OidcTokenSet tokenSet)
            : this()
        {
            this.m_oidcTokenSet = tokenSet;
        }

        /// <summary>
        /// With claimValue given, only a claim of that type carrying that exact value matches, so
        /// the result is non-null only when the value is present. Any conversion failure is logged
        /// and gives default(T).
        /// </summary>
        private T GetClaimValue<T>(string claimType, string claimValue = null)
        {
            try { 
                Func<Claim, bool> filter = c => c.Type == claimType && c.Value == claimValue;
                if (claimValue == null)
                    filter = c => c.Type == claimType;

                string sClaimValue = m_oidcTokenSet?.AccessToken?.GetOidcClaimsPrincipal()?.Claims.Where(filter).FirstOrDefault()?.Value;
                return (T)Convert.ChangeType(sClaimValue, typeof(T));

            }catch (Exception ex)
            {
                s_logger.Error($"An error occurred attempting to get ClaimValue '{claimType}'", ex);
            }
            return default(T);
        }
        
        /// <summary>
        /// Returns null, not an empty list, when there is no token or reading the claims fails; an
        /// empty list means the token holds no claim of that type.
        /// </summary>
        private List<string> GetClaimsValueList(string claimType)
        {
            try
            {
                return m_oidcTokenSet?.AccessToken?.GetOidcClaimsPrincipal()?.Claims.Where(c => c.Type == claimType).Select(c => c.Value).ToList();
            }
            catch (Exception ex)
            {
                s_logger.Error($"An error occurred attempting to get ClaimValues for '{claimType}'", ex);
            }            
            return null;
        }
        
        /// <summary>
        /// Gets the IMS user info.
        /// </summary>
        /// <value>
        /// The IMS user info.
        /// </value>
        private IMSUserInfo IMSUserInfo
        {
            // Each read while the value is null and no retry is running makes a synchronous
            // network call, so the first profile property read can block for the full HTTP
            // timeout.
            get
            {
                if (m_imsUserInfo == null)
                {
                    InitIMSUserInfo(); // Now initialized in 'deferred' mode (when a client 'property' is accessed)
                }
                return m_imsUserInfo;
            }
            set
            {
                if (m_imsUserInfo != value)
                    m_imsUserInfo = value;
            }
        }

        /// <summary>
        /// Read on every access, so a changed setting is used by the next retry delay. A missing or
        /// non-numeric value gives 10 minutes; zero or a negative number is not rejected.
        /// </summary>
        protected int UserInfoRetryIntervalInMinutes
        {
            get
            {
                string setting = ConfigurationManager.AppSettings["IMS_UserInfoRetryIntervalInMinutes"];
                int retryInterval = DEFAULT_USERINFO_RETRY_IN_MINUTES;
                if (string.IsNullOrEmpty(setting) || !int.TryParse(setting, out retryInterval))
                    retryInterval = DEFAULT_USERINFO_RETRY_IN_MINUTES; // 10 minute default
                return retryInterval;
            }
        }

        /// <summary>
        /// Initializes the IMS user info.
        /// </summary>
        private void InitIMSUserInfo()
        {
            // skip whole thing if we have a an attempt running in the background
            if (m_taskServerRetry != null && !m_taskServerRetry.IsCompleted)
                return;

            if (!this.InitFromServer())
            {
                s_logger.Debug("UserContext.InitFromServer failed. Starting background retry sequence (Retrying every {0} mins, until success", UserInfoRetryIntervalInMinutes);
                
                m_canceServiceRetry = new System.Threading.CancellationTokenSource();
                // The loop stops only when the lookup succeeds. The token passed to Task.Run is
                // checked only before the task starts, so cancelling it does not stop a loop
                // already running.
                m_taskServerRetry = Task.Run(async () =>
                {
                    int retry = 1;
                    do
                    {
                        await Task.Delay(TimeSpan.FromMinutes(UserInfoRetryIntervalInMinutes));
                        s_logger.Debug("UserContext.InitFromServer Retry# {0}", retry++);

                    } while (!this.InitFromServer());  // keep trying (until success)
                    s_logger.Debug("UserContext.InitFromServer retry succeeded.");
                }, m_canceServiceRetry.Token);
            }
        }

        /// <summary>
        /// On any failure the cached info is reset to null so readers fall back to claims; true
        /// means a value was stored, which may be an empty IMSUserInfo.
        /// </summary>
        private bool InitFromServer()
        {
            try
            {
                if (m_oidcTokenSet?.AccessToken == null)
                    throw new SecurityTokenException("InitIMSUserInfo() - access token invalid.");

                m_imsUserInfo = GetIMSUserInfo(m_oidcTokenSet);
            }
            catch (Exception exception)
            {
                s_logger.Error("Pulling user information from search service failed: ", exception);
                m_imsUserInfo = null;
                return false; // m_imsUserInfo remained NULL 
            }
            return true;
        }

        /// <summary>
        /// Gets the user information.
        /// </summary>
        private IMSUserInfo GetIMSUserInfo(OidcTokenSet tokenSet)
        {
            s_logger.Debug("GetIMSUserInfo() called.");

            Uri ClientBaseAddress = new Uri(URLManager.GetIMSSearchServiceUrl());

            HttpClient client;
            try
            {
                // Try to get a http client connection
                client = GetClientWithToken(tokenSet);
                s_logger.Debug("HttpClient successfully obtained. Attempting to ping IMS Search API now.");
            }
            catch(Exception ex)
            {
                s_logger.Error("GetIMSUserInfo() encountered an error retrieving a HttpClient from GetClient(): {0}", ex.Message);
                throw;
            }

            client.BaseAddress = ClientBaseAddress;
            
            // Blocks on the async call, and the status code is never checked; an error body fails
            // to parse and is rethrown from the catch below.
            HttpResponseMessage response = client.GetAsync("token/IMS/User/select").Result;

            try
            {
                string result = response.Content.ReadAsStringAsync().Result;

                JToken output = JToken.Parse(result.ToString());
                var docs = output["response"]["docs"];
                if ((docs != null) && (docs.Count() > 0))
                {
                    s_logger.Debug("Received user info! Deserializing into IMSUserInfo obj.");
                    string responseDoc = output["response"]["docs"][0].ToString();
                    return JsonConvert.DeserializeObject<IMSUserInfo>(responseDoc);
                }
                else
                {
                    s_logger.Debug("Received a response from IMS, but it didn't contain the expected json object.");
                    // An empty result still counts as success, so retries stop and the getters
                    // return the empty object's fields rather than claim values.
                    return new IMSUserInfo(); // unable to find matching doc - 
                }
            }
            catch(Exception ex)
            {
                s_logger.Error("GetIMSUserInfo() encountered an error parsing response from IMS Search API: {0}", ex.Message);
                throw;
            }
        }

        private HttpClient GetClientWithToken(OidcTokenSet tokenSet)
        {
            // Refuses an expired access token up front rather than letting the server reject the
            // request.
            if (tokenSet?.AccessToken == null || tokenSet?.AccessToken.ValidTo <= DateTime.UtcNow) // use the 'normal' access token instead of a delegate token
                throw new ArgumentException("GetClient() - Invalid token");

            // Pass the token as an Authorization header 
            HttpClient client = NetworkHelper.GetClient();

            // Get the Oidc Bearer token
            string sToken = tokenSet?.GetAccessTokenAsString();

            // Only the token length is logged, even when sensitive logging is turned on.
            if (ApplicationSettings.GetBoolSetting("NORLANIA_LOG_SENSITIVE_INFO"))
                s_logger.Debug($"GetClientWithToken() serialized token length = {sToken?.Length ?? 0}");

            string bearerToken = string.Format("Bearer {0}", sToken);
            client.DefaultRequestHeaders.Add("Authorization", bearerToken);
            client.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
            client.Timeout = NetworkHelper.GetSendTimeoutValue();
            return client;
        }
        #region IUserContext Members

        public OidcTokenSet OidcTokenSet { get => m_oidcTokenSet; }
        public IEnumerable<Claim> Claims { get => m_oidcTokenSet?.IdToken.GetOidcClaimsPrincipal().Claims; }

        /// <summary>
        /// Gets the user email address
        /// </summary>
        /// <value>
        /// The user email address.
        /// </value>
        public string Email
        {
            get => IMSUserInfo?.Email ?? GetClaimValue<string>("email");
        }

        /// <summary>
        /// Gets the full name of the user.
        /// </summary>
        /// <value>
        /// The full name of the user.
        /// </value>
        public string FullName
        {
            // Both parts can be null, giving a string with a leading or trailing space, or just "
            // ".
            get => FirstName + " " + SurName;
        }

        /// <summary>
        /// Gets the user firstname.
        /// </summary>
        /// <value>
        /// The firstname.
        /// </value>
        public string FirstName
        {
            get => IMSUserInfo?.FirstName ?? GetClaimValue<string>("given_name");
        }

        /// <summary>
        /// Gets the user surname.
        /// </summary>
        /// <value>
        /// The last name.
        /// </value>
        public string SurName
        {
            get => IMSUserInfo?.LastName ?? GetClaimValue<string>("family_name");
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            // Once the directory data is loaded, its email is used as the user name rather than
            // the preferred_username claim.
            get => IMSUserInfo?.Email ?? GetClaimValue<string>("preferred_username");
        }

        /// <summary>
        /// Gets the userid.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        public string UserId
        {
            get => IMSUserInfo?.UserId ?? GetClaimValue<string>("sub");
        }

        /// <summary>
        /// Gets the language code.
        /// </summary>
        /// <value>
        /// The language code.
        /// </value>
        public string LanguageISO
        {
            get => IMSUserInfo?.LanguageISO;
        }

        /// <summary>
        /// Gets the country code.
        /// </summary>
        /// <value>
        /// The country code.
        /// </value>
        public string CountryISO
        {
            get => IMSUserInfo?.CountryISO ?? GetClaimValue<string>("usage_country_iso");
        }

        public string Country
        {
            get => IMSUserInfo?.Country;
        }


        /// <summary>
        /// Determines whether the user is a Marketing Prospect (an account term used for so called unaccounted for users).
        /// </summary>
        /// <value>
        ///   <c>True</c> if marketing prospect; otherwise, <c>false</c>.
        /// </value>
        public bool IsMarketingProspect
        {
            // Always false here; this sign-in flow has no prospect concept.
            get => false; // Falling back to the IMS protocol might be easier in this particular case since we don't have this accounts prospect concept in OIDC 
        }

        /// <summary>
        /// Determines whether the user is a Bentley Employee.
        /// </summary>
        /// <value>
        ///   <c>True</c> if the user is a Bentley Employee; otherwise, <c>false</c>.
        /// </value>
        public bool IsBentleyEmployee
        {
            // True when any role claim equals BENTLEY_EMPLOYEE; the role type alone is not enough.
            get => GetClaimValue<string>("role", "BENTLEY_EMPLOYEE") != null;
        }

        /// <summary>
        /// Determines whether this user has SELECT rights.
        /// </summary>
        /// <value>
        ///   <c>True</c> if user has select; otherwise, <c>false</c>.
        /// </value>
        public bool HasSelect
        {
            get => GetClaimValue<string>("entitlement", "SELECT_2006") != null;
        }

        /// <summary>
        /// Gets the organization number.
        /// </summary>
        /// <value>
        /// The organization.
        /// </value>
        public string Organization
        {
            get => IMSUserInfo?.OrganizationName ?? GetClaimValue<string>("org_name");
        }

        public string UltimateSite { get => GetClaimValue<string>("ultimate_site"); }

        /// <summary>
        /// Gets the user's sites.
        /// </summary>
        /// <value>
        /// The user's sites.
        /// </value>
        public List<string> Sites { get => IMSUserInfo?.SiteName; }

        /// <summary>
        /// Gets the user's roles.
        /// </summary>
        /// <value>
        /// The user's roles.
        /// </value>
        public List<string> Roles { get => IMSUserInfo?.RoleName ?? GetClaimsValueList("role"); }

        /// <summary>
        /// Gets the user's entitlements.
        /// </summary>
        /// <value>
        /// The user's entitlements.
        /// </value>
        public List<string> Entitlements { get => GetClaimsValueList("entitlement"); }

        /// <summary>
        /// Gets the job title.
        /// </summary>
        /// <value>
        /// The job title.
        /// </value>
        public string JobTitle { get => IMSUserInfo?.JobTitle ?? string.Empty; }

        /// <summary>
        /// Gets the city.
        /// </summary>
        /// <value>
        /// The city.
        /// </value>
        public string City{ get => IMSUserInfo?.City ?? string.Empty; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public string State { get => IMSUserInfo?.State ?? string.Empty; }

        /// <summary>
        /// Gets the phone number.
        /// </summary>
        /// <value>
        /// The phone number.
        /// </value>
        public string Phone { get => IMSUserInfo?.Phone ?? string.Empty; }

        /// <summary>
        /// Gets the zip.
        /// </summary>
        /// <value>
        /// The zip.
        /// </value>
        public string Zip { get => IMSUserInfo?.Zip ?? string.Empty; }

        /// <summary>
        /// Gets the account id.
        /// </summary>
        /// <value>
        /// The account id.
        /// </value>
        public string AccountId { get => IMSUserInfo?.AccountId ?? string.Empty; }

        /// <summary>
        /// Gets the created date.
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        public string CreatedDate { get => IMSUserInfo?.CreatedDate ?? string.Empty; }

        /// <summary>
        /// Gets the alternate email.
        /// </summary>
        /// <value>
        /// The alternate email.
        /// </value>
        public string AlternateEmail { get => IMSUserInfo?.AlternateEmail ?? string.Empty; }

        /// <summary>
        /// Gets the organisation id.
        /// </summary>
        /// <value>
        /// The organisation id.
        /// </value>
        public string OrganizationId { get => IMSUserInfo?.OrganizationId ?? string.Empty; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="UserInfo"/> is locked.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if locked; otherwise, <c>false</c>.
        /// </value>
        public int Locked { get => IMSUserInfo?.Locked ?? 1; }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        public string Language { get => IMSUserInfo?.Language ?? string.Empty; }

        /// <summary>
        /// Gets the address 1.
        /// </summary>
        /// <value>
        /// The address 1.
        /// </value>
        public string Address1 { get => IMSUserInfo?.Address1 ?? string.Empty; }

        /// <summary>
        /// Gets the last login.
        /// </summary>
        /// <value>
        /// The last login.
        /// </value>
        public string LastLogin { get => IMSUserInfo?.LastLogin ?? string.Empty; }

        /// <summary>
        /// Gets the name of the account.
        /// </summary>
        /// <value>
        /// The name of the account.
        /// </value>
        public string AccountName { get => IMSUserInfo?.AccountName ?? string.Empty; }

        /// <summary>
        /// Gets the friendly name.
        /// </summary>
        /// <value>
        /// The friendly name.
        /// </value>
        public List<string> FriendlyName { get => IMSUserInfo?.FriendlyName; }

        /// <summary>
        /// Gets a value indicating whether [is user in role].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is user in role]; otherwise, <c>false</c>.
        /// </value>
        public bool IsUserInRole { get => IMSUserInfo?.IsUserInRole ?? false; }

        /// <summary>
        /// Gets the role ids.
        /// </summary>
        /// <value>
        /// The role ids.
        /// </value>
        public List<string> RoleIds { get => IMSUserInfo?.RoleId; }

        /// <summary>
        /// Gets the site ids.
        /// </summary>
        /// <value>
        /// The site ids.
        /// </value>
        public List<string> SiteIDs { get => IMSUserInfo?.SiteID; }

        public SecurityToken SecurityToken { get => m_oidcTokenSet?.AccessToken; }

        /// <summary>
        /// Exchanges the stored refresh token for a bootstrap token, caches it per user, and then
        /// requests a delegate token for the relying party. Returns null on any failure and never
        /// throws. ignoreCache is never read.
        /// </summary>
        public SecurityToken GetDelegateToken(string relyingPartyUrl, bool ignoreCache=false)
        {
            try
            {
                RESTAuthHelper wsfedHelper;
                wsfedHelper = new RESTAuthHelper(m_bootstrapRp);

                SecurityToken bootstrapToken = DbManager.QueryToken(m_bootstrapRp, UserId);
                if (bootstrapToken != null)
                {
                    // bootstrapToken cannot be null inside this branch, so only the expiry test
                    // decides the result.
                    bool tokenInvalid = bootstrapToken == null || DateTime.UtcNow > bootstrapToken.ValidTo;
                    if (tokenInvalid)
                    {
                        DbManager.DeleteToken(bootstrapToken);
                        bootstrapToken = null; // Throw it away so we don't keep trying...
                    }
                    else
                    {
                        // A cached token that fails validation is dropped here but stays in the
                        // store, so it is read back on every call.
                        if (wsfedHelper.GetClaimsIdentity(bootstrapToken, new List<string>() { m_bootstrapRp }) == null)
                        {
                            s_logger.Warn("Stored token thumbprint fails validation against ims certificate thumbprint values. (3)");
                            bootstrapToken = null;
                        }
                    }
                }   

                if (bootstrapToken == null)
                {
                    HttpClient httpClient = NetworkHelper.GetClient();
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
                    httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    httpClient.Timeout = NetworkHelper.GetSendTimeoutValue();
                    s_logger.DebugFormat("GetClient() Request Timeout Value = {0}", httpClient.Timeout.TotalMinutes);

                    //Create dictionary with parameter for form posting
                    var valuesToPost = new[]
                    {
                        new KeyValuePair<string, string>("client_id", MySelectConstants.OidcClientConfig.ClientId),
                        new KeyValuePair<string, string>("grant_type", "refresh_token"),
                        new KeyValuePair<string, string>("scope",      m_bootstrapRp ?? ""),
                        new KeyValuePair<string, string>("refresh_token",      OidcTokenSet.RefreshToken)
                    };

                    FormUrlEncodedContent pairs = new FormUrlEncodedContent(valuesToPost);
                    var baseAddress = URLManager.GetUrl("IMSOpenID", null, UrlCache.GetBUDDIRegionCode());
                    
                    HttpResponseMessage response = httpClient.PostAsync(baseAddress.AppendForwardSlash() + "connect/token", pairs).Result;
                    s_logger.Debug($" OIDC->SAML Exchange Response - {(int)response.StatusCode} ({response.ReasonPhrase})");

                    string contents = response.Content.ReadAsStringAsync().Result;
                    if (ApplicationSettings.GetBoolSetting("NORLANIA_LOG_SENSITIVE_INFO"))
                        s_logger.Debug($" OIDC->SAML Exchange Response Contents length - {contents?.Length ?? 0}");

                    // A failed exchange returns null without logging the body; the refresh token
                    // in use is kept.
                    if (!response.IsSuccessStatusCode) return null;
                    
                    //parse token from JSON response
                    Dictionary<string, object> oidcEntries = JsonConvert.DeserializeObject<Dictionary<string, object>>(contents);
                    // The indexer throws if the response has no refresh_token key; the outer catch
                    // then turns that into null.
                    var refreshToken = oidcEntries["refresh_token"].ToString();
                    if (!string.IsNullOrEmpty(refreshToken))
                    {
                        // we've been given a new refresh token - update and save it off
                        s_logger.Debug("Updating refresh token");                        
                        // Builds a new token set instead of changing the old one, so a reader
                        // holding the previous set keeps a consistent one.
                        lock (this)
                        { 
                            m_oidcTokenSet = new OidcTokenSet(m_oidcTokenSet.GetIdTokenAsString(), m_oidcTokenSet.GetAccessTokenAsString(), refreshToken);
                            DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, m_oidcTokenSet.RefreshToken, "refresh_token", m_oidcTokenSet.RefreshTokenExpiration,UserId);
                        }
                    }

                    var base64Value = oidcEntries["access_token"].ToString();
                    // The access token field holds the SAML token Base64-encoded as UTF-8 text,
                    // not a JWT.
                    var contextTokenString = Encoding.UTF8.GetString(Convert.FromBase64String(base64Value));

                    bootstrapToken = wsfedHelper.DeserializeToken(contextTokenString);
                    DbManager.SaveToken(m_bootstrapRp, bootstrapToken, UserId); // save it for next time
                }

                SecurityToken delegateToken = wsfedHelper.GetDelegateToken(bootstrapToken, relyingPartyUrl);
                if (delegateToken == null)
                {
                    s_logger.Debug($"Could not get a delegate token for Relying Party = '{relyingPartyUrl}'");
                    return null;
                }
                s_logger.Debug($"Delegate token obtained for RelyingParty='{relyingPartyUrl}'. ValidTo='{delegateToken.ValidTo.ToString("s")}'");
                return delegateToken;

            }catch (Exception exc)
            {
                s_logger.Error($"Failure calling the OIDC->SAML token exchange endpoint", exc);
            }
            return null;
        }

        /// <summary>
        /// Determines whether [is user in role].
        /// </summary>
        /// <param name="roleGuid">The role ID.</param>
        /// <returns>
        /// 	<c>true</c> if [is user in role]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasRole(Guid roleGuid)
        {
            using (RESTAuthHelper authHelper = new RESTAuthHelper())
            {
                // Throws FormatException if UserId is not a GUID.
                return authHelper.IsUserInRole(new Guid(UserId), roleGuid);
            }
        }

        /// <summary>
        /// Returns 0 on success, -1 on failure. On failure the token set becomes null, after which
        /// the profile falls back to nothing and delegate exchange fails.
        /// </summary>
        public int RefreshToken(bool ignoreCache=false)
        {
           
            lock(this)
            {                 
                m_oidcTokenSet = OidcHelper.RefreshOIDCTokenSet(m_oidcTokenSet);
            }

            if (m_oidcTokenSet == null)
                return -1;  // failed
            
            return 0; // success.
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }
            }

            this.disposed = true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
