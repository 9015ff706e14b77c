/*
 * Holds the OIDC client settings, a token-set wrapper, a token refresh helper, and data contracts
 * for WS-Trust token requests and result messages. A refresh starts with
 * OidcHelper.RefreshOIDCTokenSet: it takes the set's refresh token and calls the token endpoint
 * under a lock shared by all callers, with retries. The id, access and refresh tokens in the
 * response are then parsed into a new OidcTokenSet. OidcTokenSet keeps the raw token strings and
 * turns them into SecurityToken objects when read. Its RefreshTokenExpiration asks OidcHelper for
 * the access token's expiry plus a configured window the first time it is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Security.Claims;
using System.IdentityModel.Metadata;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using System.IdentityModel.Tokens;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.OIDC.Login;
using Bentley.Select.Shareable;

using IdentityModel;
using IdentityModel.Client;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Bundle of OIDC authorization parameters; each property is serialized under the snake_case
    /// JSON name given in its attribute.
    /// </summary>
    public class OidcClientConfig
    {
        [JsonProperty("response_type")]
        public string ResponseType { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("redirect_uri")]
        public string RedirectUri { get; set; }

        [JsonProperty("nonce")]
        public string Nonce { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }
    }

    internal static class OidcHelper
    {
        static readonly ILog s_logger = LogManager.GetLogger(typeof(OidcHelper));

        /// <summary>
        /// Shared by every caller, so only one refresh runs at a time across threads; later callers
        /// block until the current refresh finishes.
        /// </summary>
        static readonly Object s_refreshLock = new Object();

        public static OidcTokenSet RefreshOIDCTokenSet(OidcTokenSet tokenSet)
        {
            // A null set is logged and yields null rather than an exception, so callers must check
            // the result for null.
            if (tokenSet == null)
            {
                s_logger.Error(MethodBase.GetCurrentMethod().Name + "() passed null token set.");
                return null;
            }

            // Without a refresh token no network call is made and null is returned.
            if (string.IsNullOrEmpty(tokenSet.RefreshToken))
            {
                s_logger.Error(MethodBase.GetCurrentMethod().Name + "() OidcTokenSet.RefreshToken was null or empty.");
                return null;
            }

            lock (s_refreshLock)
            {
                s_logger.Debug("Refreshing token @  {0}", DateTime.Now.ToString("MM-dd-yyyyTHH:mm:ss"));

                OidcTokenSet returnTokenSet = null;

                // Stays -1, meaning failure, unless a retried attempt reports 0.
                int result = -1;
                try
                {
                    // Each attempt returns 0 on success and -1 on failure. Exceptions are caught
                    // inside so the retry loop always gets a value, and the parsed set is passed
                    // out through the captured returnTokenSet.
                    Func<int> refreshCalls = () =>
                    {
                        try
                        {
                            // Token values reach the log only when this application setting is
                            // turned on.
                            if (ApplicationSettings.GetBoolSetting("NORLANIA_LOG_SENSITIVE_INFO"))
                                s_logger.Debug(MethodBase.GetCurrentMethod().Name + "() Current Refresh Token Value: " + tokenSet.RefreshToken + " ");

                            string tokenCallResult = null;
                            // Task.Run runs the async call on the thread pool, and Wait blocks
                            // this thread, which still holds the lock, until it ends. A fault
                            // surfaces from Wait as an AggregateException and is caught below.
                            Task.Run(async () =>
                            {
                                tokenCallResult = await OIDCTokenHelper.RefreshTokenAsync(tokenSet.RefreshToken, MySelectConstants.OidcClientConfig.ClientId, null, UrlCache.GetBUDDIRegionCode());
                            }).Wait();

                            // An empty response counts as a failed attempt, so the retry loop may
                            // try again.
                            if (string.IsNullOrEmpty(tokenCallResult))
                            {
                                return -1;
                            }

                            // Each field is read from the raw response, and a value that is not a
                            // string becomes null through the as cast.
                            returnTokenSet = new OidcTokenSet(Tokens.GetObjectFromTokenResponse(tokenCallResult, "id_token") as string,
                                                              Tokens.GetObjectFromTokenResponse(tokenCallResult, "access_token") as string,
                                                              Tokens.GetObjectFromTokenResponse(tokenCallResult, "refresh_token") as string);

                            if (ApplicationSettings.GetBoolSetting("NORLANIA_LOG_SENSITIVE_INFO"))
                                s_logger.Debug(MethodBase.GetCurrentMethod().Name + "() New Refresh Token Value: " + returnTokenSet.RefreshToken + " ");

                            return 0;

                        }
                        catch (Exception ex)
                        {
                            s_logger.Error("refreshCalls function encountered an error", ex);
                            return -1;
                        }
                    };

                    // The arguments are 0, a 500 ms interval and 5. Only a returned 0 makes the
                    // freshly parsed set be handed back; any other value falls through to null.
                    result = Retry.Do<int>(() => { return refreshCalls(); }, 0, new TimeSpan(0, 0, 0, 0, 500), 5);
                    if (result == 0)
                    {
                        return returnTokenSet;
                    }
                }
                catch (Exception ex)
                {
                    // Errors thrown by the retry helper are logged, and the method still returns
                    // null.
                    s_logger.Error("RefreshToken() encountered an error - {0}", ex.PrintAllExceptions());
                }
                return null;
            }
        }

        public static DateTime GetRefreshExpirationDateTime(OidcTokenSet tokenSet)
        {
            try
            {
                // The window is read as minutes from a client setting, defaulting to 43200
                // minutes, which is 30 days. For example, an access token valid until 10:00 on the
                // 1st gives 10:00 on the 31st.
                int refreshMinutes = Manager.GetManager().UserManager.GetULASIntClientSetting("CC.OidcTokenExpirationRefreshWindowMinutes", 43200);
                s_logger.Debug(string.Format("OidcTokenRefreshWindow (minutes) = {0}", refreshMinutes));

                // If AccessToken is null this throws, and the catch below turns that into
                // DateTime.MinValue.
                return tokenSet.AccessToken.ValidTo + new TimeSpan(0, 0, refreshMinutes, 0);
            }
            catch (Exception ex)
            {
                s_logger.Error("GetRefreshExpirationDateTime() encountered an error - {0}", ex.PrintAllExceptions());
            }

            // MinValue marks failure; RefreshTokenExpiration also reads MinValue as "not yet
            // computed", so after a failure the next read tries again.
            return DateTime.MinValue;
        }

    }

    /// <summary>
    /// Wrapper for a complete set of authorization tokens from our wrapper for an IDP (e.g. STS).
    /// </summary>
    public class OidcTokenSet : IDisposable
    {
        /// <summary>
        /// Parameterless constructor used for serialization.  Use parameterized constructor instead.
        /// </summary>
        public OidcTokenSet() : base()
        {
        }

        /// <summary>
        /// Only the strings are stored here; security tokens are built from them when the
        /// properties are read.
        /// </summary>
        public OidcTokenSet(string strIdToken, string strAccessToken, string strRefreshToken)
        {
            m_strIdToken = strIdToken;
            m_strAccessToken = strAccessToken;
            RefreshToken = strRefreshToken;
        }

        /// <summary>
        /// Returns the string version of the ID token.
        /// </summary>
        /// <returns></returns>
        public string GetIdTokenAsString()
        {
            return m_strIdToken;
        }

        /// <summary>
        /// Returns the string version of the access token.
        /// </summary>
        /// <returns></returns>
        public string GetAccessTokenAsString()
        {
            return m_strAccessToken;
        }

        /// <summary>
        /// Constructs the ID token if needed, and returns the ID token security token.
        /// </summary>
        public SecurityToken IdToken
        {
            get
            {
                // The cached field is never assigned outside Dispose, so whenever the string is
                // set, each read deserializes it again and returns a new object.
                if (m_idToken == null && m_strIdToken != null)
                    return Tokens.DeserializeOidcToken(m_strIdToken);
                else
                    return m_idToken;
            }
        }

        /// <summary>
        /// Constructs the access token if needed, and returns the access token security token.
        /// </summary>
        public SecurityToken AccessToken
        {
            get
            {
                // Same behaviour as IdToken: each read with a non-null string runs
                // DeserializeOidcToken again.
                if (m_accessToken == null && m_strAccessToken != null)
                    return Tokens.DeserializeOidcToken(m_strAccessToken);
                else
                    return m_accessToken;
            }
        }
        private string m_strIdToken = string.Empty;
        private string m_strAccessToken = string.Empty;

        /// <summary>
        /// OIDC refresh token.  No expiration, only expires if session expires.
        /// </summary>
        // No deserialization, only a string.
        public string RefreshToken { get; private set; }

        /// <summary>
        /// Lazy evaluated. On first call it will calculate calls GetRefreshExpirationDateTime() see GetRefreshExpirationDateTime() for specifics.
        /// Get GetRefreshExpirationDateTime().
        /// </summary>
        public System.DateTime RefreshTokenExpiration 
        {
            get
            {
                // Computed on the first read and kept afterwards, unless the computation failed
                // and left MinValue.
                if (DateTime.MinValue.Equals(m_refreshTokenExpiration)) 
                    m_refreshTokenExpiration = OidcHelper.GetRefreshExpirationDateTime(this);

                return m_refreshTokenExpiration;
            }

            // An explicit value skips the computation; assigning MinValue makes the next read
            // compute it again.
            set
            {
                m_refreshTokenExpiration = value;
            }
        }
        private System.DateTime m_refreshTokenExpiration = System.DateTime.MinValue;



        /// <summary>
        /// Deserialized if nessecary.
        /// </summary>
        private System.IdentityModel.Tokens.SecurityToken m_idToken = null;

        /// <summary>
        /// Deserialized if nessecary
        /// </summary>
        private System.IdentityModel.Tokens.SecurityToken m_accessToken = null;

        #region IDisposable Members

        /// <summary>
        /// Dispose only drops references; there are no unmanaged resources to release.
        /// </summary>
        public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposable)
        {
            if (disposable)
            {
            }
            // Cleared whatever the flag says. Afterwards both token getters return null because
            // their source strings are null.
            m_idToken = null;
            m_accessToken = null;
            m_strIdToken = null;
            m_strAccessToken = null;
            RefreshToken = null;
        }
        #endregion
    }


    /// <summary>
    /// WS-Trust request body for DataContractSerializer; the Name values must match the element
    /// names the service expects.
    /// </summary>
    [DataContract(Name = "RequestSecurityToken", Namespace = "http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public class RequestSecurityToken
    {
        [DataMember(Name = "TokenType")]
        public string TokenType { get; set; }

        [DataMember(Name = "KeyType")]
        public string KeyType { get; set; }

        [DataMember(Name = "AppliesTo")]
        public string AppliesTo { get; set; }

        [DataMember(Name = "AppliesToBootstrapToken")]
        public string AppliesToBootstrapToken { get; set; }

        /// <summary>
        /// Serialized under the element name "Claims", not the property name.
        /// </summary>
        [DataMember(Name = "Claims")]
        public List<ClaimTypeRequirement> ClaimRequirements { get; set; }

        [DataMember(Name = "Lifetime")]
        public int Lifetime { get; set; }

        [DataMember(Name = "ActAs")]
        public string ActAs { get; set; }

        [DataMember(Name = "OnBehalfOf")]
        public string OnBehalfOf { get; set; }

        [DataMember(Name = "Properties")]
        public Dictionary<string, object> Properties { get; set; }

        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }

        [DataMember(Name = "AppId")]
        public string AppId { get; set; }

        [DataMember(Name = "LoginContext")]
        public string LoginContext { get; set; }

        /// <summary>
        /// Marked not required, so this element may be absent from a message.
        /// </summary>
        [DataMember(Name = "BootstrapTokenFormat", IsRequired = false)]
        public string BootstrapTokenFormat { get; set; }

    }

    /// <summary>
    /// Single claim requirement inside a token request: the claim type URI and whether the claim is
    /// optional.
    /// </summary>
    [DataContract(Name = "ClaimType", Namespace = "http://schemas.microsoft.com/ws/2005/05/identity")]
    public class ClaimTypeRequirement
    {
        [DataMember(Name = "Uri")]
        public string Uri { get; set; }

        [DataMember(Name = "Optional")]
        public bool IsOptional { get; set; }
    }

    /// <summary>
    /// WS-Trust response carrying the issued token as a string together with its type.
    /// </summary>
    [DataContract(Name = "RequestSecurityTokenResponse", Namespace = "http://schemas.xmlsoap.org/ws/2005/02/trust")]
    public class RequestSecurityTokenResponse
    {
        [DataMember(Name = "TokenType")]
        public string TokenType { get; set; }

        [DataMember(Name = "RequestedSecurityToken")]
        public string RequestedSecurityToken { get; set; }
    }

    /// <summary>
    /// Result payload with a numeric code, a message and per-field validation errors.
    /// </summary>
    public class ResultData
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ValidationErrorData[] Errors { get; set; }
    }


    /// <summary>
    /// One validation failure, naming the field it concerns together with its own code and message.
    /// </summary>
    public class ValidationErrorData
    {
        public int Code { get; set; }
        public string Field { get; set; }
        public string Message { get; set; }
    }
}
