/*
 * Holds a user's security token and its relying party, and answers profile questions from two
 * sources: a user-info record fetched from the IMS search service with a delegated token, and the
 * claims read from the token through RESTAuthHelper. Most profile properties take the user-info
 * value first and fall back to a claim when that value or the whole record is null. The first read
 * of the record makes one synchronous fetch attempt; if that fails, a background task keeps
 * retrying at a configured interval until a fetch succeeds. Delegated tokens are cached per target
 * relying party and reused until they expire, and RefreshToken replaces the user's own token
 * through that same path. Dispose cancels and disposes the token source handed to the retry task.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;

using Common.Logging;

using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Cloud.ThickClient.IMS
{
    public class UserContext : NotificationObject, IUserContext, IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UserContext));

        /// <summary>
        /// Reads the app setting on every access. A missing or unparsable value gives the default
        /// of 10 minutes. Any value that parses, including zero or a negative number, is returned
        /// unchanged.
        /// </summary>
        protected int UserInfoRetryIntervalInMinutes
        {
            get
            {
                string retryIntervalInMinutes = System.Configuration.ConfigurationManager.AppSettings["IMS_UserInfoRetryIntervalInMinutes"];
                int time = DEFAULT_USERINFO_RETRY_IN_MINUTES;

                // Int32.TryParse writes 0 into time when it fails, which is why the default has to
                // be assigned again here; for "abc", time would otherwise end up 0.
                if (String.IsNullOrEmpty(retryIntervalInMinutes) ||
                    (false == Int32.TryParse(retryIntervalInMinutes, out time)))
                    time = DEFAULT_USERINFO_RETRY_IN_MINUTES;
                return time;
            }
        }


        /// <summary>
        /// Either given to the three-argument constructor or created on first use by AuthHelper.
        /// </summary>
        private RESTAuthHelper m_restAuthHelper;
        /// <summary>
        /// The background retry task. InitIMSUserInfo checks it so that a second retry sequence is
        /// not started while one is still running.
        /// </summary>
        private Task m_taskServerRetry;
        /// <summary>
        /// Created only when a retry sequence starts, so it stays null if the first fetch succeeds.
        /// Dispose checks for that.
        /// </summary>
        private CancellationTokenSource m_canceServiceRetry;
        private const int DEFAULT_USERINFO_RETRY_IN_MINUTES = 10;

        #region "Resource Management"
        private bool disposed = false;

        /// <summary>
        /// Only the retry token source is released here. The disposed flag is set on every call, so
        /// later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!disposed)
            {
                if (disposing)
                {
                    if(null != m_canceServiceRetry)
                    {
                        m_canceServiceRetry.Cancel();
                        m_canceServiceRetry.Dispose();
                    }
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// m_securityToken is the user's own token, which RefreshToken replaces. m_claimsIdentity
        /// is built once from it. m_imsUserInfo stays null until a fetch from the search service
        /// succeeds.
        /// </summary>
        private SecurityToken m_securityToken;
        private string m_tokenRelyingParty;
        private ClaimsIdentity m_claimsIdentity;
        private IMSUserInfo m_imsUserInfo;

        /// <summary>
        /// Builds the helper lazily from TokenRelyingParty. An injected helper is used as given.
        /// </summary>
        private RESTAuthHelper AuthHelper
        {
            get
            {
                if (m_restAuthHelper == null)
                {
                    m_restAuthHelper = new RESTAuthHelper(TokenRelyingParty);
                }

                return m_restAuthHelper;

            }
        }

        /// <summary>
        /// Passes a null helper, so AuthHelper creates one on first use.
        /// </summary>
        public UserContext(SecurityToken securityToken, string tokenRelyingParty)
            : this(securityToken, tokenRelyingParty, null)
        {
        }

        /// <summary>
        /// Holds the latest delegated token for each target relying party. GetDelegateToken reads
        /// and writes it.
        /// </summary>
        ObjectRegistry<string, SecurityToken> m_tokenRegistry = new ObjectRegistry<string, SecurityToken>();

        /// <summary>
        /// Only stores the values; no network call happens here. Claims and user info are loaded on
        /// first use.
        /// </summary>
        public UserContext(SecurityToken securityToken, string tokenRelyingParty, RESTAuthHelper restAuthHelper)
        {
            SecurityToken = securityToken;
            TokenRelyingParty = tokenRelyingParty;
            m_restAuthHelper = restAuthHelper;
        }

        /// <summary>
        /// Returns true only when both the delegated token and the user info were obtained. Any
        /// exception, including the one thrown for a null token, is logged, resets m_imsUserInfo to
        /// null and returns false, so properties fall back to claims.
        /// </summary>
        bool InitFromServer()
        {
            try
            {
                // Goes through the token cache, so a search-service token that has not expired is
                // reused without a new request.
                SecurityToken searchServiceToken = GetDelegateToken(URLManager.GetIMSSearchServiceUrl());
                if (null == searchServiceToken)
                    throw new SecurityTokenException("InitIMSUserInfo() - searchServiceToken invalid.");

                m_imsUserInfo = SearchAPIHelper.GetIMSUserInfo(searchServiceToken);
            }
            catch(Exception ex)
            {
                s_logger.Error("Pulling user information from search service failed: ", ex);
                m_imsUserInfo = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs on the caller's thread, so the first profile read can block on a network call.
        /// While a retry task is running, it returns at once and callers see null user info.
        /// </summary>
        void InitIMSUserInfo()
        {
            // In progress
            if (null != m_taskServerRetry && false == m_taskServerRetry.IsCompleted)
                return;

            // Only a failed immediate attempt starts the background sequence.
            if (!InitFromServer())
            {
                s_logger.Debug("UserContext.InitFromServer failed. Starting background retry sequence (Retrying every {0} mins, until success", UserInfoRetryIntervalInMinutes);

                // A new source is created for each retry sequence and is the one Dispose cancels.
                m_canceServiceRetry = new CancellationTokenSource();
                // The loop waits before each attempt, because the immediate attempt has already
                // failed. With the default 10 minutes, attempts come about 10, 20 and 30 minutes
                // after the failure, plus the time each attempt takes. A successful attempt sets
                // m_imsUserInfo and ends the task.
                m_taskServerRetry = Task.Run( async () => 
                {
                    int retry = 1;
                    do
                    {
                        await Task.Delay(TimeSpan.FromMinutes(UserInfoRetryIntervalInMinutes));
                        s_logger.Debug("UserContext.InitFromServer Retry# {0}", retry++);
                    }
                    while (!InitFromServer());
                    s_logger.Debug("UserContext.InitFromServer retry succeeded.");
                }, m_canceServiceRetry.Token);

            }
        }

        /// <summary>
        /// Returns the cached token for the target while its ValidTo is in the future. Otherwise it
        /// asks AuthHelper for a new one based on the current SecurityToken and caches any non-null
        /// result. With ignoreCache set, the lookup is skipped but the new token is still stored. A
        /// null result leaves any old entry in place and returns null.
        /// </summary>
        public SecurityToken GetDelegateToken(string targetRelyingParty, bool ignoreCache = false)
        {
            // Both null and empty strings are rejected before the cache is touched.
            if (String.IsNullOrEmpty(targetRelyingParty))
                throw new ArgumentException("missing or null value", targetRelyingParty);

            SecurityToken token = null;
            if (!ignoreCache)
            {
                token = m_tokenRegistry[targetRelyingParty];
                // A token is reused right up to its ValidTo instant, with no early-expiry margin.
                // ValidTo is compared against UTC time.
                if (token != null && token.ValidTo > DateTime.UtcNow)
                {
                    return token;
                }
            }

            // Uses the current SecurityToken, so delegations made after RefreshToken are based on
            // the refreshed token.
            token = AuthHelper.GetDelegateToken(this.SecurityToken, targetRelyingParty);
            if (token != null)
            {
                m_tokenRegistry[targetRelyingParty] = token;
                return token;
            }
            return null;
        }

        public string GetActiveToPassiveUrl(string relyingParty, string url)
        {
            return AuthHelper.GetActiveToPassiveUrl(this.SecurityToken, relyingParty, url);
        }

        /// <summary>
        /// UserId is parsed as a Guid. A null or non-GUID value makes the Guid constructor throw,
        /// and reading UserId can trigger the user-info fetch.
        /// </summary>
        public bool HasRole(Guid roleGuid)
        {
            return AuthHelper.IsUserInRole(new Guid(UserId), roleGuid);
        }

        /// <summary>
        /// Returns 0 when a refreshed token was stored and -1 otherwise. Exceptions never reach the
        /// caller.
        /// </summary>
        public int RefreshToken(bool ignoreCache = false)
        {
            // Logs local time, not UTC.
            s_logger.Debug("Refreshing token @  {0}", DateTime.Now.ToString("MM-dd-yyyyTHH:mm:ss"));

            // Starts at -1, so an exception thrown before Retry.Do returns still yields -1.
            int returnCode = -1;
            try
            {
                // This method would be used to do the actual calls internally
                Func<int>
                    refreshCalls =
                         () =>
                         {
                             // The stored token is replaced only by a non-null result, so a failed
                             // attempt keeps the current token for the next try. Passing ignoreCache
                             // as false can return the same cached token without contacting the server.
                             SecurityToken refreshed = GetDelegateToken(this.TokenRelyingParty, ignoreCache);
                             if (refreshed == null)
                                 return (-1);

                             this.SecurityToken = refreshed;
                             return 0;
                         };

                // Make it retriable 5 times with at most 0.5 seconds between each
                returnCode =
                    Retry.Do(
                        () => { return refreshCalls(); },
                        0, TimeSpan.FromMilliseconds(500), 5);
                // Both this return and the final one give the same value.
                if (returnCode == 0)
                    return returnCode;
            }
            catch (Exception e)
            {
                // Errors are only logged, so the caller sees nothing but -1.
                s_logger.Error("RefreshToken() encountered an error - {0}", e.PrintAllExceptions());
            }
            return returnCode;
        }

        /// <summary>
        /// Set only by the constructor and by a successful RefreshToken.
        /// </summary>
        public SecurityToken SecurityToken
        {
            get
            {
                return m_securityToken;
            }
            private set
            {
                m_securityToken = value;
            }
        }

        /// <summary>
        /// Set only by the constructor. It is also the relying party used when AuthHelper and
        /// ClaimsIdentity create their helpers.
        /// </summary>
        public string TokenRelyingParty
        {
            get
            {
                return m_tokenRelyingParty;
            }
            private set
            {
                m_tokenRelyingParty = value;
            }
        }

        /// <summary>
        /// Built on first access from the token held at that time, using a separate helper that is
        /// disposed right away. A later RefreshToken does not rebuild it. A null result is not
        /// cached, so each access tries again.
        /// </summary>
        public ClaimsIdentity ClaimsIdentity
        {
            get
            {
                if (m_claimsIdentity == null)
                {
                    using (RESTAuthHelper restAuthHelper = new RESTAuthHelper(this.TokenRelyingParty))
                    {
                        this.m_claimsIdentity = restAuthHelper.GetClaimsIdentity(this.SecurityToken);
                    }
                }
                return m_claimsIdentity;
            }
            private set
            {
                // Only fills an empty field and never overwrites an identity that already exists.
                if (this.m_claimsIdentity == null) this.m_claimsIdentity = value;
            }
        }

        /// <summary>
        /// While the record is null, each read calls InitIMSUserInfo. With no retry running, that
        /// means another synchronous fetch attempt.
        /// </summary>
        private IMSUserInfo IMSUserInfo
        {
            get
            {
                if (null == m_imsUserInfo)
                    InitIMSUserInfo();

                return m_imsUserInfo;
            }
            set
            {
                if (m_imsUserInfo != value)
                    m_imsUserInfo = value;
            }
        }

        /// <summary>
        /// Returns null for no token, no identity, null claims or zero claims, so callers need to
        /// check only for null. Each access counts the claims again.
        /// </summary>
        public IEnumerable<Claim> Claims
        {
            get
            {
                if (this.SecurityToken == null) return null;
                if (this.ClaimsIdentity == null) return null;
                if (this.ClaimsIdentity.Claims == null) return null;
                if (this.ClaimsIdentity.Claims.Count() <= 0) return null;
                return ClaimsIdentity.Claims;
            }
        }

        /// <summary>
        /// Prefers the user-info email and otherwise uses the email-address claim.
        /// </summary>
        public string Email
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Email)
                    return IMSUserInfo.Email;

                if (Claims == null) return null;

                return GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress");
            }
        }

        /// <summary>
        /// Uses user info only when both names are present. Otherwise it formats the claim values,
        /// where a missing claim becomes an empty string: a given name "Ana" with no surname gives
        /// "Ana ", and no claims at all give " ".
        /// </summary>
        public string FullName
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.FirstName && null != IMSUserInfo.LastName)
                    return String.Format("{0} {1}", IMSUserInfo.FirstName, IMSUserInfo.LastName);

                string firstName = GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname");
                string surname = GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname");
                return String.Format("{0} {1}", firstName, surname);
            }
        }
        public string FirstName
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.FirstName)
                    return IMSUserInfo.FirstName;

                if (Claims == null) return null;

                return GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname");
            }
        }

        public string SurName
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.LastName)
                    return IMSUserInfo.LastName;

                if (Claims == null) return null;

                return GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname");
            }
        }

        /// <summary>
        /// Returns the user-info email, not a name, whenever that email exists. Only otherwise does
        /// it use the name claim.
        /// </summary>
        public string UserName
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Email)
                    return IMSUserInfo.Email;

                return GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name");
            }
        }

        /// <summary>
        /// This value is what HasRole parses as a Guid.
        /// </summary>
        public string UserId
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.UserId)
                    return IMSUserInfo.UserId;

                return GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/userid");
            }
        }

        public string LanguageISO
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.LanguageISO)
                    return IMSUserInfo.LanguageISO;

                return GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/languageiso");
            }
        }

        public string CountryISO
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.CountryISO)
                    return IMSUserInfo.CountryISO;

                return GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/countryiso");
            }
        }

        /// <summary>
        /// Comes only from user info. There is no claim fallback.
        /// </summary>
        public string Country
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Country)
                    return IMSUserInfo.Country;

                return null;
            }
        }

        /// <summary>
        /// This and the next two flags come only from claims. Boolean.TryParse accepts "true" or
        /// "false" in any letter case. A missing claim or any other text yields false.
        /// </summary>
        public bool IsMarketingProspect
        {
            get
            {
                bool isMarketingProspect = false;
                if (!Boolean.TryParse(GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/ismarketingprospect"), out isMarketingProspect))
                    return false;
                return isMarketingProspect;
            }
        }

        public bool IsBentleyEmployee
        {
            get
            {
                bool isBentleyEmployee = false;
                if (!Boolean.TryParse(GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/isbentleyemployee"), out isBentleyEmployee))
                    return false;
                return isBentleyEmployee;
            }
        }

        public bool HasSelect
        {
            get
            {
                bool hasSelect = false;
                if (!Boolean.TryParse(GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/has_select"), out hasSelect))
                    return false;
                return hasSelect;
            }
        }

        public string Organization
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.OrganizationName)
                    return IMSUserInfo.OrganizationName;

                return GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/organization");
            }
        }

        /// <summary>
        /// Comes only from claims.
        /// </summary>
        public string UltimateSite
        {
            get
            {
                return GetClaimValue("http://schemas.bentley.com/ws/2011/03/identity/claims/ultimatesite");
            }
        }

        public List<string> Sites
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.SiteName)
                    return IMSUserInfo.SiteName;

                // These lists are built from claims. GetClaimValueList returns null when there are
                // no claims, and the list is then empty.
                List<string> sites = new List<string>();

                foreach (string site in GetClaimValueList("http://schemas.bentley.com/ws/2011/03/identity/claims/site") ?? Enumerable.Empty<string>())
                {
                    sites.Add(site);
                }
                return sites;
            }
        }

        /// <summary>
        /// Same pattern as Sites, using the standard role claim type.
        /// </summary>
        public List<string> Roles
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.RoleName)
                    return IMSUserInfo.RoleName;

                List<string> roles = new List<string>();

                foreach (string role in GetClaimValueList("http://schemas.microsoft.com/ws/2008/06/identity/claims/role") ?? Enumerable.Empty<string>())
                {
                    roles.Add(role);
                }
                return roles;
            }
        }

        /// <summary>
        /// Comes only from claims and is never null; with no matching claims it is an empty list.
        /// </summary>
        public List<string> Entitlements
        {
            get
            {
                List<string> entitlements = new List<string>();

                foreach (string entitlement in GetClaimValueList("http://schemas.bentley.com/ws/2011/03/identity/claims/entitlement") ?? Enumerable.Empty<string>())
                {
                    entitlements.Add(entitlement);
                }

                return entitlements;
            }
        }

        /// <summary>
        /// This and the properties down to OrganizationId come only from user info and return null
        /// until a fetch has succeeded.
        /// </summary>
        public String JobTitle
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.JobTitle)
                    return IMSUserInfo.JobTitle;
                else
                    return null;
            }
        }
        public String City
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.City)
                    return IMSUserInfo.City;
                else
                    return null;
            }
        }
        public String State
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.State)
                    return IMSUserInfo.State;
                else return null;
            }
        }
        public String Phone
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Phone)
                    return IMSUserInfo.Phone;
                else
                    return null;
            }
        }
        public String Zip
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Zip)
                    return IMSUserInfo.Zip;
                else
                    return null;
            }
        }
        public String AccountId
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.AccountId)
                    return IMSUserInfo.AccountId;
                else return null;
            }
        }
        public String CreatedDate
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.CreatedDate)
                    return IMSUserInfo.CreatedDate;
                else
                    return null;
            }
        }
        public String AlternateEmail
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.AlternateEmail)
                    return IMSUserInfo.AlternateEmail;
                else
                    return null;
            }
        }
        public String OrganizationId
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.OrganizationId)
                    return IMSUserInfo.OrganizationId;
                else
                    return null;
            }
        }

        /// <summary>
        /// Reports 1 when no user info is loaded, so unknown reads the same as a user-info value of
        /// 1.
        /// </summary>
        public Int32 Locked
        {
            get
            {
                if (null != IMSUserInfo)
                    return IMSUserInfo.Locked;
                else
                    return 1;
            }
        }
        public String Language
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Language)
                    return IMSUserInfo.Language;
                else
                    return null;
            }
        }
        public String Address1
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.Address1)
                    return IMSUserInfo.Address1;
                else
                    return null;
            }
        }
        public String LastLogin
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.LastLogin)
                    return IMSUserInfo.LastLogin;
                else
                    return null;
            }
        }
        public String AccountName
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.AccountName)
                    return IMSUserInfo.AccountName;
                else
                    return null;
            }
        }
        public List<string> FriendlyName
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.FriendlyName)
                    return IMSUserInfo.FriendlyName;
                else
                    return null;
            }
        }

        /// <summary>
        /// False whenever user info is not loaded.
        /// </summary>
        public bool IsUserInRole
        {
            get
            {
                if (null != IMSUserInfo)
                    return IMSUserInfo.IsUserInRole;
                return false;
            }
        }

        /// <summary>
        /// Unlike Roles and Sites, this and SiteIDs return null, not an empty list, when user info
        /// is missing.
        /// </summary>
        public List<string> RoleIds
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.RoleId)
                    return IMSUserInfo.RoleId;
                else
                    return null;
            }
        }
        public List<string> SiteIDs
        {
            get
            {
                if (null != IMSUserInfo && null != IMSUserInfo.SiteID)
                    return IMSUserInfo.SiteID;
                else
                    return null;
            }
        }
        /// <summary>
        /// Returns the value of the first claim whose type matches, ignoring case under the
        /// invariant culture. It returns null when there are no claims or no match. Exceptions are
        /// logged and also give null.
        /// </summary>
        public string GetClaimValue(string claim)
        {
            Claim _claim = null;
            try
            {
                // Claims is evaluated twice here, and each evaluation repeats its null and count
                // checks.
                if ((Claims == null) ||
                    ((_claim = Claims.FirstOrDefault(x => x.Type.Equals(claim,
                        StringComparison.InvariantCultureIgnoreCase))) == null))
                {
                    return null;
                }
            }
            catch (Exception whyException)
            {
                s_logger.ErrorFormat("An error has occured attempting to retrieve claim values - {0}", whyException.Message);
                s_logger.Trace(whyException.PrintAllExceptions());
                return null;
            }
            return _claim.Value;
        }

        /// <summary>
        /// Returns null when there are no claims, and otherwise an array of all matching values,
        /// which may be empty. Callers use ?? to treat null as empty. Unlike GetClaimValue, this
        /// method catches no exceptions.
        /// </summary>
        public string[] GetClaimValueList(string claim)
        {
            if (Claims == null) return null;

            return Claims.Where(c => c.Type.Equals(claim,
                StringComparison.InvariantCultureIgnoreCase)).Select(c => c.Value).ToArray<string>();
        }

        /// <summary>
        /// Joins each claim as "Type:Value" with commas, so two claims give "a:1,b:2". A null or
        /// empty sequence gives null.
        /// </summary>
        private string DumpClaims(IEnumerable<Claim> claims)
        {
            if (null == claims || claims.Count() == 0)
                return null;

            List<string> claimList = new List<string>();
            claims.ForEach(c => { claimList.Add(string.Format("{0}:{1}", c.Type, c.Value)); });
            return string.Join(",", claimList);
        }
    }
}
