/*
 * Acts as the process-wide hub for a desktop client's sign-in session, its extensions, feature
 * tracking and dialogs. GetManager lazily builds one shared instance, whose constructor checks the
 * local database, reads the SAML-or-OIDC switch and loads the saved context. Sign-in flows either
 * restore a saved token (one-shot registry value, then database) or take a fresh one through a
 * Logon overload; every overload ends in PostLoginSetup, which stores tokens and user info and
 * raises UserHasLoggedIn. Logoff clears what PostLoginSetup stored and calls Reset, which drops
 * the shared instance so the next GetManager starts fresh. Static events and delegates carry
 * feature, publishing and sign-in notices to any listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using System.Xml;
using System.Collections.Specialized;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using System.IdentityModel.Tokens;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Claims;
using System.Security;

using Microsoft.Win32;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.OIDC.Login;
using Bentley.Connect.Client.Extensibility;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.Client.Extensibility.Contracts;
using Bentley.Connect.Client.CloudLib;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Database;
using Bentley.Select.Shareable;
using Bentley.Discovery.Buddi.Client;
using Bentley.Update.Client;
using Bentley.Update.Data;

using Bentley.Cloud.ThickClient.Util.YACLAP;
using System.IdentityModel.Selectors;
using System.Xml.Serialization;
using System.Linq;
using Common.Logging;
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
using NetworkHelper = Bentley.Cloud.ThickClient.Util.NetworkHelper;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// The one instance per instance object manager for thick-client operations...
    /// </summary>
    /// 
    [Serializable]
    public partial class Manager : BaseDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(Manager));
        /// <summary>
        /// Static, so it survives Reset and a new instance: once extensions have loaded
        /// successfully, later StartUserBackgroundServices calls do not load them again.
        /// </summary>
        private static bool m_extensionsLoaded = false;
        /// <summary>
        /// The shared instance handed out by GetManager; Reset sets it back to null so the next
        /// GetManager call runs the constructor again.
        /// </summary>
        private static Manager m_manager = null;
        /// <summary>
        /// Loaded in the constructor and saved on login and logout; LogonCredentialsPresent and
        /// StoreLogonCredentials read and write its UserID.
        /// </summary>
        private Context context;
        /// <summary>
        /// Kept out of binary serialization, unlike the other instance fields; it is rebuilt on
        /// demand by the Logon overloads and set to null by Reset.
        /// </summary>
        [NonSerialized]
        private UserManager m_userManager;
        private ExtensionManager m_extensionManager;
        private UpdateClientManager m_updateClientManager;
        /// <summary>
        /// Value names under the client's current-user registry key; the token value is read once
        /// and deleted, while the user id and email persist until ClearUserInfo.
        /// </summary>
        private const string Registry_Token_Key = "BootstrapToken";
        private const string Registry_UserId_Key = "IMSUserId";
        private const string Registry_UserEmail_Key = "IMSUserEmail";
        /// <summary>
        /// Created when the type is first used and never replaced, so its subscriptions to
        /// UserHasLoggedIn and UserHasLoggedOut last for the life of the process.
        /// </summary>
        private static ManagerEventListener s_eventLister = new ManagerEventListener();
        /// <summary>
        /// Parses the process command line, treating arguments that start with '-' or '/' as
        /// switches and ':' as the separator between a switch and its value.
        /// </summary>
        private static ArgParser s_argParser = new ArgParser(Environment.GetCommandLineArgs(), new char[] { '-', '/' }, ':');
        /// <summary>
        /// Used as a thread-safe set of features already reported by MarkFeatureOnce; the bool
        /// value carries no meaning.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, bool> s_markedOnceAlready = new ConcurrentDictionary<Guid, bool>();
        public event EventHandler<ManagerNotificationEventArgs> ManagerNotificationEvent;
        public delegate void PublishEventHandler(string fileName);
        public static event PublishEventHandler FilePublished = null;
        public delegate void PublishFileCompleteHandler(string data);
        public static event PublishFileCompleteHandler PublishFileComplete = null;
        public delegate void FeatureTrackedHandler(Guid feature);
        public static event FeatureTrackedHandler FeatureTracked;
        public delegate void FeatureWithDataTrackedHandler(Guid feature, StringDictionary userdata);
        public static event FeatureWithDataTrackedHandler FeatureWithDataTracked;
        public delegate void FeatureStartedHandler(Guid feature, StringDictionary userdata);
        public static event FeatureStartedHandler FeatureStarted;
        public delegate void FeatureStopedHandler(Guid feature, uint instanceId);
        public static event FeatureStopedHandler FeatureStoped;
        public delegate void NotificationReadHandler(string id);
        public static event NotificationReadHandler NotificaitonRead;
        public static event EventHandler<TrialsChangedEventArgs> TrialsChanged;

        /// <summary>
        /// These are public static delegate fields, not events, so subscribers must use +=;
        /// assigning with = would replace the listener's handlers and ExplicitSignOutDetected would
        /// stop updating.
        /// </summary>
        public static EventHandler<EventArgs> PersonalPublishingDisabled;
        public static EventHandler<EventArgs> UserHasLoggedIn;
        public static EventHandler<EventArgs> UserHasLoggedOut;

        /// <summary>
        /// Raised with a null sender because the trial change is not tied to any Manager instance;
        /// nothing happens if no handler is attached.
        /// </summary>
        public static void NotifyTrialsChanged(int trialProduct)
        {
            if (TrialsChanged != null)
            {
                TrialsChanged(null, new TrialsChangedEventArgs(trialProduct));
            }
        }

        /// <summary>
        /// Setters are internal, so only this assembly can change Title and Message after
        /// construction.
        /// </summary>
        public class ManagerNotificationEventArgs : EventArgs
        {
            public string Title { get; internal set; }
            public string Message { get; internal set; }

            public ManagerNotificationEventArgs(string title, string message)
            {
                Title = title;
                Message = message;
            }
        }

        /// <summary>
        /// Listen and track event to make appropriate actions
        /// </summary>
        class ManagerEventListener
        {
            /// <summary>
            /// Indicate an explicit sign out was detected
            /// </summary>
            internal bool ExplicitSignOutDetected { get { return m_ExplicitSignOutDetected; } }
            /// <summary>
            /// Volatile so a read from another thread sees the latest login or logout result
            /// without locking.
            /// </summary>
            private volatile bool m_ExplicitSignOutDetected = false;
            /// <summary>
            /// A login clears the flag and a logout sets it; since Reset raises UserHasLoggedOut,
            /// every Logoff also counts as an explicit sign-out here.
            /// </summary>
            public ManagerEventListener()
            {
                UserHasLoggedIn += (object s, EventArgs e) =>
                {
                    m_ExplicitSignOutDetected = false;
                };

                UserHasLoggedOut += (object s, EventArgs e) =>
                {
                    m_ExplicitSignOutDetected = true;
                };

            }
        }

        /// <summary>
        /// Filled from the creating thread's UI culture in the constructor and overwritten by
        /// SetUICulture.
        /// </summary>
        public CultureInfo UICulture { get; set; }

        /// <summary>
        /// Sets how login is completed... choses SAML vs OIDC implementation.
        /// </summary>
        public bool UseSAML { get; set; } = false;
        /// <summary>
        /// Gets whether an explicit sign out was recorded
        /// </summary>
        public bool ExplicitSignOutDetected { get => s_eventLister.ExplicitSignOutDetected; }

        /// <summary>
        /// Paired with GetApplicationVersion in GetClientUserAgent to form the user agent sent to
        /// the cloud connectors.
        /// </summary>
        static public readonly string USER_AGENT_CLIENT_NAME = "Bentley-CONNECT-WinClient";
        /// <summary>
        /// Cache for the license text; PostLoginSetup fills it when the user has not accepted yet,
        /// and EULAText fills it lazily otherwise.
        /// </summary>
        private string m_eulaText = null;

        /// <summary>
        /// Lazy creation without a lock; the first call pays for database verification and context
        /// loading in the constructor.
        /// </summary>
        public static Manager GetManager()
        {
            // Create the framework manager if it doesn't exist ...
            if (null == m_manager)
                m_manager = new Manager();

            return m_manager;
        }

        /// <summary>
        /// Each connector factory reads UseSAML from the shared instance, so calling one may create
        /// that instance.
        /// </summary>
        public static Connect.Cloud.Interface.IPersonalPublishingConnector GetPersonalPublishingConnector(string gatewayUrl, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
        {
            PersonalPublishingConnector pubConnector = new PersonalPublishingConnector(gatewayUrl, tokenRequestFunction, userAgent);
            // In OIDC mode the token is sent with the Bearer scheme; in SAML mode the connector
            // keeps its own default scheme.
            if (!GetManager().UseSAML)
                pubConnector.TokenAuthenticationScheme = "Bearer";

            return pubConnector;
        }

        public static Connect.Cloud.Interface.IProjectShareConnector GetProjectShareConnector(string gatewayUrl, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
        {
            ProjectShareConnector connector = new ProjectShareConnector(gatewayUrl, tokenRequestFunction, userAgent);
            if (!GetManager().UseSAML)
                connector.TokenAuthenticationScheme = "Bearer";

            // Forwards completed file creation to PublishFileComplete through whatever instance
            // GetManager returns when the event fires, so it still works after Reset replaced the
            // instance.
            connector.FileCreateComplete += (object o, CloudStorageOperationEventArgs e) =>
            {
                Manager.GetManager().NotifyPublishFileComplete(e.Data);
            };
            return connector;
        }

        /// <summary>
        /// Same pattern as the other factories: build the connector, then switch to Bearer unless
        /// SAML is configured.
        /// </summary>
        public static Connect.Cloud.Interface.IProjectSpaceConnector GetProjectSpaceConnector(string gatewayUrl, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
        {
            ConnectedContextConnector connector = new ConnectedContextConnector(gatewayUrl, tokenRequestFunction, userAgent);
            if (!GetManager().UseSAML)
                connector.TokenAuthenticationScheme = "Bearer";

            return connector;
        }

        /// <summary>
        /// Private so instances come only from GetManager; each construction repeats the database
        /// check and context load.
        /// </summary>
        private Manager()
        {
            // Runs first because LoadContext and the settings lookups below may read from the
            // local database.
            DbManager.VerifyDatabase();

            UICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Read once here; after Reset, a new instance picks up any changed setting.
            UseSAML = ApplicationSettings.GetBoolSetting("UseSAML");
            s_logger.Debug($"UseSAML={UseSAML}");

            // LoadContext assigns the context field, which SaveContext, SyncWithServer and
            // LogonCredentialsPresent later dereference.
            LoadContext();

            if (m_userManager == null)
                m_userManager = new UserManager();

            if (null == m_updateClientManager)
                m_updateClientManager = new UpdateClientManager();
        }

        /// <summary>
        /// Each call adds one more pair of handlers, so it is meant to be called once per process
        /// before settings are read or written.
        /// </summary>
        public static void InitializeApplicationSettingsStorage()
        {
            // Lookups that the settings library does not resolve itself fall back to
            // GetOverriddenSetting's registry and database search.
            ApplicationSettings.ContinueSearch += new ApplicationSettings.ContinueSearchHandler((name) =>
            {
                return GetOverriddenSetting(name);
            });
            // Writes from the settings library are persisted into the local database.
            ApplicationSettings.StoreSetting += new ApplicationSettings.StoreSettingHandler((name, value) =>
            {
                DbManager.SaveSetting(name, value);
            });
        }

        /// <summary>
        /// Returns the first non-empty value found in order: current-user install subkey,
        /// current-user client key, machine install subkey, machine client key, then the database.
        /// A registry value that is not a string is treated as missing, and a null result means the
        /// setting exists nowhere.
        /// </summary>
        public static string GetOverriddenSetting(string name)
        {
            string foundValue;

            //HKCU HKLM FENLERIO1 FENLERIO2 remains the priority
            foundValue = RegistryHelper.GetRegistryValue("HKCU", @"Software\Bentley\BentleyDesktopClient\Install", name) as string;

            // An empty string counts as not found, so an empty user value lets a machine or
            // database value through.
            if (!string.IsNullOrEmpty(foundValue))
                return foundValue;

            foundValue = RegistryHelper.GetRegistryValue("HKCU", @"Software\Bentley\BentleyDesktopClient", name) as string;

            if (!string.IsNullOrEmpty(foundValue))
                return foundValue;

            foundValue = RegistryHelper.GetRegistryValue("HKLM", @"Software\Bentley\BentleyDesktopClient\Install", name) as string;

            if (!string.IsNullOrEmpty(foundValue))
                return foundValue;

            foundValue = RegistryHelper.GetRegistryValue("HKLM", @"Software\Bentley\BentleyDesktopClient", name) as string;

            if (!string.IsNullOrEmpty(foundValue))
                return foundValue;

            //FENLERIO3 database value
            string result = DbManager.QuerySetting(name, null);

            return result;
        }

        /// <summary>
        /// Returns null for a null token so callers can store the result without checking first.
        /// </summary>
        public static string SerializeToken(SecurityToken token)
        {
            if (null == token)
                return null;

            string serializedToken;

            // A GenericXmlSecurityToken already carries its XML, so its outer XML text is returned
            // unchanged rather than rewritten by a handler.
            if (token is GenericXmlSecurityToken)
            {
                serializedToken = new StringReader((token as GenericXmlSecurityToken).TokenXml.OuterXml).ReadToEnd();
            }
            else
            {
                // Other token types are written by the default handler collection into a
                // StringBuilder; Flush is required or buffered output may be missing from the
                // string.
                StringBuilder outputBuilder = new StringBuilder();

                XmlWriter writer = XmlWriter.Create(outputBuilder);
                var writeHandler = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
                writeHandler.WriteToken(writer, token);
                writer.Flush();

                serializedToken = outputBuilder.ToString();
            }

            return serializedToken;
        }

        /// <summary>
        /// Reverses SerializeToken for the registry path of RestoreSamlToken; the handler only
        /// accepts tokens whose audience is the login relying party added below.
        /// </summary>
        internal SecurityToken DeserializeToken(string serializedToken)
        {
            SecurityToken deserializedToken = null;
            SecurityTokenHandlerCollection readHandler = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            readHandler.Configuration.CertificateValidator = X509CertificateValidator.None;
            readHandler.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(UserManager.RelyingPartyForLogin));

            // Disposing the reader releases it even when ReadToken throws; the exception itself
            // propagates to the caller.
            using (XmlReader reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                deserializedToken = readHandler.ReadToken(reader);
            }

            return deserializedToken;
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it if absent, so this works on a first-ever login.
        /// </summary>
        private void SaveUserInfo()
        {
            RegistryKey subKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Bentley\CONNECTIONclient");
            if (null != subKey && null != m_userManager)
            {
                // Only non-empty values are written, so a user without an email leaves any earlier
                // email value in place.
                if (!string.IsNullOrEmpty(m_userManager.UserId))
                    subKey.SetValue(Registry_UserId_Key, m_userManager.UserId);

                if (!string.IsNullOrEmpty(m_userManager.Email))
                    subKey.SetValue(Registry_UserEmail_Key, m_userManager.Email);

                subKey.Close();
            }
        }

        /// <summary>
        /// Counterpart of SaveUserInfo, run on Logoff; missing values or a missing key are skipped
        /// silently.
        /// </summary>
        private void ClearUserInfo()
        {
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Bentley\CONNECTIONclient", true);
            if (null != subKey)
            {
                if (subKey.ValueExists(Registry_UserId_Key))
                    subKey.DeleteValue(Registry_UserId_Key);

                if (subKey.ValueExists(Registry_UserEmail_Key))
                    subKey.DeleteValue(Registry_UserEmail_Key);

                subKey.Close();
            }
        }

        /// <summary>
        /// Removes the one-shot registry token and then both SAML and OIDC tokens from the
        /// database, so neither restore path can find a token after Logoff.
        /// </summary>
        private void ClearSavedToken()
        {
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Bentley\CONNECTIONclient", true);
            if (null != subKey && subKey.ValueExists(Registry_Token_Key))
            {
                subKey.DeleteValue(Registry_Token_Key);
                subKey.Close();
            }
            DbManager.DeleteAllOtherTokens(string.Empty);
            DbManager.DeleteAllOtherOidcTokens(string.Empty);
        }

        /// <summary>
        /// Called from PostLoginSetup after other users' tokens were deleted; the stored rows are
        /// what RestoreSamlToken and RestoreOidcToken look up on the next start.
        /// </summary>
        private void StoreToken()
        {
            if (GetManager().UseSAML)
            {
                DbManager.SaveToken(UserManager.RelyingPartyForLogin, m_userManager.SecurityToken, m_userManager.UserId);
            }
            else
            {
                // store tokens, id_token, access_token, and refresh_token in db
                DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, m_userManager.OidcTokenSet.GetIdTokenAsString(), "id_token", m_userManager.OidcTokenSet.IdToken.ValidTo, m_userManager.UserId);
                // Each OIDC token is stored as its own row under the same client id and scopes,
                // with a type name; RestoreOidcToken queries by exactly these type names, so they
                // must stay in sync.
                DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, m_userManager.OidcTokenSet.GetAccessTokenAsString(), "access_token", m_userManager.OidcTokenSet.AccessToken.ValidTo, m_userManager.UserId);
                DbManager.SaveOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, m_userManager.OidcTokenSet.RefreshToken, "refresh_token", m_userManager.OidcTokenSet.RefreshTokenExpiration, m_userManager.UserId);
            }
        }

        /// <summary>
        /// Chooses the restore path by the shared instance's UseSAML; both return true only when a
        /// Logon completes with code 0.
        /// </summary>
        public bool RestoreToken()
        {
            if (GetManager().UseSAML)
                return RestoreSamlToken();
            else
                return RestoreOidcToken();
        }

        // quick validation that ims can be reached at all
        private bool PassedPingTest()
        {
            // Both restore paths call this first; any failure here returns false, so no saved
            // token is restored while the identity service is unreachable.
            try
            {
                s_logger.InfoFormat("{0}()- Ping Test - checking for access to ims.bentley.com... ", MethodBase.GetCurrentMethod().Name);

                var httpClient = NetworkHelper.GetClient(false);
                // Caps the blocking wait at 15 seconds, so an offline start delays restore by at
                // most that long before giving up.
                httpClient.Timeout = TimeSpan.FromSeconds(15);
                HttpResponseMessage response = null;
                try
                {
                    // Blocking on Result wraps request failures in an AggregateException, which is
                    // unwrapped below.
                    response = httpClient.GetAsync("https://ims.bentley.com/").Result;
                }
                catch (AggregateException ae)
                {
                    // Digs through AggregateException, HttpRequestException and WebException to
                    // find a 407 proxy authentication status and log it specifically; other
                    // request failures leave response null and fail at the status check.
                    var hREx = ae.InnerException as HttpRequestException;
                    var webEx = hREx?.InnerException as WebException;
                    var httpResp = webEx?.Response as HttpWebResponse;

                    if (null != httpResp && httpResp.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        s_logger.ErrorFormat("{0}()- Ping Test failed - Proxy authentication required. ", MethodBase.GetCurrentMethod().Name);
                        return false;
                    }
                }
                catch(Exception aex)
                {
                    s_logger.ErrorFormat("Exception checking for IMS access: {0}", aex.ToString());
                    return false;
                }

                // Only 200 passes; a redirect that is not followed or any other status makes the
                // test fail.
                if (null == response || response.StatusCode != HttpStatusCode.OK)
                {
                    s_logger.ErrorFormat("{0}()- Ping Test - Unable to reach ims.bentley.com - Status = {1}. Token will not be restored. ", MethodBase.GetCurrentMethod().Name, response?.StatusCode);
                    return false;
                }

                s_logger.InfoFormat("{0}()- Ping Test - ims.bentley.com can be reached. ", MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Ping failed. Will not restore token");
                return false;
            }

            return true;
        }

/// <summary>
/// Retrieves a token (saml or ousaml) from the registry
/// </summary>
/// <returns></returns>
private string GetTokenFromRegistry()
        {
            // The value is deleted as soon as it is read, before decryption, so a corrupt value is
            // not retried on the next start.
            s_logger.DebugFormat("Checking registry for token...");
            string registryTokenXml = null;

            try
            {
                RegistryKey regHandle = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Bentley\CONNECTIONclient", true);
                if (null != regHandle && regHandle.ValueExists(Registry_Token_Key))
                {
                    registryTokenXml = regHandle.GetValue(Registry_Token_Key) as string; 
                    regHandle.DeleteValue(Registry_Token_Key); //make it one-shot
                    regHandle.Close();
                    // The stored text is protected; Unprotect turns it back into the token XML
                    // that DeserializeToken expects.
                    registryTokenXml = EncryptionHelper.Unprotect(registryTokenXml);
                }
            }
            catch (Exception ex)
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() - An exception occured attempting to check registry for token", ex);
                return null;
            }

            return registryTokenXml;
        }

        /// <summary>
        /// Retrieves the user from registery
        /// </summary>
        /// <returns></returns>
        private string GetUserIdFromRegistry()
        {
            // Unlike the token, the user id is left in place because both restore paths use it to
            // find this user's rows in the database.
            s_logger.DebugFormat("Checking registry for user id...");
            string userId = null;
            try
            {
                RegistryKey regHandle = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Bentley\CONNECTIONclient", true);
                if (null != regHandle && regHandle.ValueExists(Registry_UserId_Key))
                {
                    userId = regHandle.GetValue(Registry_UserId_Key) as string; //dont make one-shot, might be needed to get from db?
                }
            }
            catch (Exception ex)
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() - An exception occurred attempting to check registry for user id", ex);
                return null;
            }

            return userId;
        }

        /// <summary>
        /// Null counts as stale. The comparison is strict, so a token whose ValidTo equals UtcNow
        /// is still accepted, while one that expired a second ago is rejected.
        /// </summary>
        private bool IsTokenOutOfDate(SecurityToken token)
        {
            //restore saves token to db, restore will get valid token from db if registry is corrupted or nonexistent.
            return token == null || DateTime.UtcNow > token.ValidTo;
        }

        /// <summary>
        /// if this a new instance, attempt to retrieve and re-use token from memory, db, or registry. Any error encountered returns false.
        /// </summary>
        /// <returns></returns>
        public bool RestoreSamlToken()
        {
            // Order: registry token first (one-shot), then the database; each candidate must pass
            // issuer and thumbprint checks before Logon is attempted.
            if (!PassedPingTest())
                return false;

            // The lambdas below capture the variable token, not its current value, so they always
            // act on whichever token was assigned last, registry or database.
            SecurityToken token = null; // saml token associated with login credentials.
            //logon procedure
            Func<bool> logon = () => { return Logon(token, null) == 0; };
            //check that the thumbprint matches the environment
            Func<bool> checkThumbprint =  () =>
            {
                // A null claims identity means the token's signing certificate does not match the
                // relying party, so the token is unusable.
                using (var restAuthHelper = new RESTAuthHelper(UserManager.RelyingPartyForLogin))
                {
                    if (restAuthHelper.GetClaimsIdentity(token, new List<string> { UserManager.RelyingPartyForLogin }) == null)
                    {
                        s_logger.ErrorFormat("Stored token thumbprint fails validation against ims certificate thumbprint values.");
                        // A freshly generated id belongs to no user, so every user's saved token
                        // is removed.
                        DbManager.DeleteAllOtherTokens(Guid.NewGuid().ToString()); //this token is not usable; delete all tokens in db
                        return false;
                    }
                }
                return true;
            };

            //1. ------check the registry for a saved token 

            string serializedTokenFromRegistry = GetTokenFromRegistry();

            // A missing or unreadable registry value leaves token null, which sends the method on
            // to the database lookup.
            if (!string.IsNullOrEmpty(serializedTokenFromRegistry))
            {
                token = DeserializeToken(serializedTokenFromRegistry); //turn it back into a token
                SamlSecurityToken sToken = token as SamlSecurityToken;

                //check that the registry token matches the targeted environment
                if (null != sToken && sToken.Assertion.Issuer != URLManager.GetIMSFederatedAuthenticationUrl())
                {
                    // The issuer must equal the federated authentication URL of the current
                    // environment; a mismatch ends restore without trying the database.
                    s_logger.ErrorFormat("Stored registry token doesnt match buddi environment.");
                    DbManager.DeleteAllOtherTokens(Guid.NewGuid().ToString()); //this token is not usable; delete all tokens in db
                    return false;
                }
            }

            // Read even when no registry token exists, because the database lookup below is keyed
            // by this id.
            string userId = GetUserIdFromRegistry();

            // Skipped when no registry token was found; a null token cannot be checked.
            if (null != token && !checkThumbprint())
                return false;

            // Also false for a null token, so only a present, unexpired registry token is saved to
            // the database and used for logon.
            if (!IsTokenOutOfDate(token)) //look in registry for token
            {
                s_logger.DebugFormat("Valid registry token found...");

                //Save token to database for later use.
                DbManager.SaveToken(UserManager.RelyingPartyForLogin, token, userId);

                // Returns true only when Logon reports code 0.
                return logon();
            }

            //2. ------check the database for stored tokens

            s_logger.DebugFormat("Checking db for token...");

            //Get current token from database which may have been retreived for another player in the session...
            token = DbManager.QueryToken(UserManager.RelyingPartyForLogin, userId);
            // Reaching here means the registry gave no usable token, so the database copy saved by
            // an earlier login is tried.
            if (null == token)
            {
                s_logger.DebugFormat("No valid stored token found.");
                return false;
            }
            else if (null != token && IsTokenOutOfDate(token))
            {
                s_logger.WarnFormat("Expired token found.");
                return false;
            }

            s_logger.DebugFormat("Valid db token found...");

            // Repeats the checks on the database token because it may have been saved under
            // another environment or certificate.
            if (null != token && !checkThumbprint())
                return false;

            SamlSecurityToken tmpToken = token as SamlSecurityToken;

            // A database token that is not a SAML token fails here too, since tmpToken is then
            // null.
            if (null == tmpToken || tmpToken.Assertion.Issuer != URLManager.GetIMSFederatedAuthenticationUrl())
            {
                s_logger.ErrorFormat("Stored token doesnt match buddi environment.");
                DbManager.DeleteAllOtherTokens(Guid.NewGuid().ToString()); //this token is not usable; delete all tokens in db
                return false;
            }
            // Logs on with the database token, which the logon lambda sees through the reassigned
            // token variable.
            return logon();
        }

        /// <summary>
        /// OIDC tokens are restored from the database only; all three of id, access and refresh
        /// token must exist for this user.
        /// </summary>
        public bool RestoreOidcToken()
        {
            // Same reachability gate as the SAML path.
            if (!PassedPingTest())
                return false;

            // Stays null unless a valid set is built; the logon lambda reads this variable when
            // called.
            OidcTokenSet oidcTokenSet = null; // oidc tokenset associated with login credentials.
            //logon procedure
            Func<bool> logon = () => { return Logon(oidcTokenSet, null) == 0; };

            //1. ------check for saved tokens in the database

            //get the current userId (should be the earlier read from the registry...)
            string userId = GetUserIdFromRegistry();
            // The user id from the registry may be null; the database query then searches with a
            // null user.
            s_logger.DebugFormat("Checking db for token...");

            // get saved id_token, access_token, and refresh_token from db
            var idToken = DbManager.QueryOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, userId, "id_token");
            // Any one missing token ends the restore with false; nothing is deleted.
            if (string.IsNullOrEmpty(idToken))
            {
                s_logger.Debug($"id_token not found for clientId[{UserManager.OidcClientId}], userId[{userId}]");
                return false;
            }
            var accessToken = DbManager.QueryOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, userId, "access_token");
            if (string.IsNullOrEmpty(accessToken))
            {
                s_logger.Debug($"access__token not found for clientId[{UserManager.OidcClientId}], userId[{userId}]");
                return false;
            }
            var refreshToken = DbManager.QueryOidcToken(UserManager.OidcClientId, UserManager.OidcClientScopes, userId, "refresh_token");
            if (string.IsNullOrEmpty(refreshToken))
            {
                s_logger.Debug($"refresh_token not found for clientId[{UserManager.OidcClientId}], userId[{userId}]");
                return false;
            }

            // Only the access token's expiry decides whether a refresh is needed; the id token's
            // expiry is not checked.
            if (IsTokenOutOfDate(Tokens.DeserializeOidcToken(accessToken))) //look in db for token
            {
                // access token out of date.. attempt refresh if refresh token still valid
                DateTime? refreshExpiration = DbManager.QueryOidcTokenExpiration(UserManager.OidcClientId, UserManager.OidcClientScopes, userId, "refresh_token");
                // The refresh token's expiry is read from its stored row, not from the token text;
                // a missing or past expiry skips straight to the failure below.
                if (refreshExpiration.HasValue && refreshExpiration.Value > DateTime.UtcNow)
                {
                    try
                    {
                        s_logger.WarnFormat($"Refresh token in db still valid (expires {refreshExpiration.Value.ToLocalTime():u}). Attempting refresh");
                        // The context is disposed on every path, including the early return after
                        // a good refresh.
                        using (var context = new OidcUserContext(new OidcTokenSet(idToken, accessToken, refreshToken)))
                        {
                            var refreshSuccessful = (context.RefreshToken(true) == 0);
                            s_logger.Debug($"Was db token refresh successul?: {refreshSuccessful}");
                            // Refresh must both return 0 and yield an access token valid beyond
                            // now; otherwise control falls through to the expired-token failure.
                            if (refreshSuccessful && context.OidcTokenSet.AccessToken.ValidTo > DateTime.UtcNow)
                            {
                                oidcTokenSet = context.OidcTokenSet;
                                return logon();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        s_logger.Error("An error occurred attempting refresh of OIDC tokens in db", ex);
                    }
                }

                // Reached when the refresh failed, threw or was not possible; the stored rows are
                // left as they are.
                s_logger.Warn($"Expired token found.");
                return false;
            }

            s_logger.Debug($"Saved token (db) appears to be good, using that to complete signin procedure");

            // The unexpired tokens are wrapped as found; PostLoginSetup later stores them again.
            oidcTokenSet = new OidcTokenSet(idToken, accessToken, refreshToken);

            return logon();
        }

        /// <summary>
        /// Username and password logon exists only in SAML mode; in OIDC mode it returns -1 without
        /// contacting any service.
        /// </summary>
        public int Logon(string username, SecureString password, bool startUserServicesAfterLogin = true)
        {
            // -1 is outside the LOGON_ERROR codes used by PostLoginSetup, so callers can tell this
            // case apart.
            if (!GetManager().UseSAML)
            {
                s_logger.Warn($"Username\\Password logon method is not implemented in this version of CONNECTION Client");
                return -1;
            }

            if (null == m_userManager)
                m_userManager = new UserManager();

            s_logger.InfoFormat("Logging in with username/password ({0})", username);

            // PostLoginSetup runs only on a 0 result; a failed login returns the user manager's
            // code unchanged and stores nothing.
            int loginResult = m_userManager.BentleyLogin(username, password);
            if (0 == loginResult)
            {
                loginResult = PostLoginSetup(startUserServicesAfterLogin);
            }

            return loginResult;
        }

        /// <summary>
        /// Used by RestoreSamlToken and by callers that already hold a SAML token; a null token
        /// returns -1.
        /// </summary>
        public int Logon(SecurityToken token, ClaimsPrincipal principal, bool startUserServicesAfterLogin = true)
        {
            if (token == null)
            {
                s_logger.ErrorFormat("No Token found to complete login process");
                return -1;
            }

            if (null == m_userManager)
                m_userManager = new UserManager();

            s_logger.InfoFormat("Logging in with token ({0})", principal != null ? principal.Identity.Name : "unknown");
            // The token is handed to the user manager before PostLoginSetup, which reads the user
            // id and name from it.
            UserManager.SetUserToken(token);

            return PostLoginSetup(startUserServicesAfterLogin);
        }

        /// <summary>
        /// OIDC counterpart of the token overload; same -1 for a null set, same PostLoginSetup
        /// afterwards.
        /// </summary>
        public int Logon(OidcTokenSet tokenSet, ClaimsPrincipal principal, bool startUserServicesAfterLogin = true)
        {
            if (tokenSet == null)
            {
                s_logger.ErrorFormat("No OIDC Token set found to complete login process");
                return -1;
            }

            if (null == m_userManager)
                m_userManager = new UserManager();

            s_logger.InfoFormat("Logging in with token ({0})", principal != null ? principal.Identity.Name : "unknown");
            UserManager.SetUserToken(tokenSet);

            return PostLoginSetup(startUserServicesAfterLogin);
        }
        /// <summary>
        /// Shared tail of every Logon overload. Order matters: other users' tokens are deleted
        /// before this user's are stored, and any failure in the try block signs out and returns
        /// the token-failure code before events or services start.
        /// </summary>
        private int PostLoginSetup(bool startUserServicesAfterLogin)
        {
            try
            {
                s_logger.InfoFormat("PostLoginSetup");
                // delete tokens for other user in db
                DbManager.DeleteAllOtherTokens(m_userManager.UserId);

                // Store logon credentials in application context
                StoreLogonCredentials(GetManager().UserManager.UserName);
                // Must follow the user-id lookup above, because the stored rows are keyed by the
                // user id that StoreToken reads from the user manager.
                StoreToken();

                // keep track of initial login...
                ApplicationSettings.SetBoolSetting("EverSignedIn", true);

                // A marketing or unaffiliated user is logged as not associated to an account;
                // login continues either way.
                s_logger.InfoFormat("Is User Associated To Account? {0}", m_userManager.IsMarketingOrUnaffiliated ? "No" : "Yes");

                // Check if user has Accepted EULA for this release
                m_userManager.CheckEULA();
                // CheckEULA must run first so HasAcceptedEULA reflects this release before the
                // text is prefetched.
                if (!UserAcceptedEULA)
                {
                    // Get EULA text ...
                    m_eulaText = m_userManager.EULAText;
                }
            }
            catch (Exception ex)
            {
                // Logoff undoes partial work, including tokens already stored and the instance
                // itself via Reset.
                s_logger.ErrorFormat("Failed to get WSG token: {0}", ex);
                Logoff();
                return (int)LOGON_ERROR.FAILED_TO_GET_WSG_TOKEN;
            }

            // Start the User's background services...
            if (startUserServicesAfterLogin)
            {
                // Starts extension loading in the background; the call returns before loading
                // finishes.
                StartUserBackgroundServices();
            }

            // Notify...
            if (UserHasLoggedIn != null)
                UserHasLoggedIn(null, new EventArgs());

            // Saved after the login event so the user name stored in the context by
            // StoreLogonCredentials persists.
            SaveContext();
            // Writes user id and email to the registry, where GetUserIdFromRegistry finds them on
            // the next start.
            SaveUserInfo();

            //clear old trials
            DbManager.ClearOldTrials();
            // Any failure after the try block, such as in SaveContext, throws to the caller
            // instead of returning a code.
            return (int)LOGON_ERROR.SUCCESS;
        }

        /// <summary>
        /// Returns LOGOFF_FAILED if any step throws; steps after the failing one are then skipped.
        /// </summary>
        public int Logoff()
        {
            try
            {
                s_logger.DebugFormat("signing out user {0}.", (GetManager().UserManager != null && GetManager().UserManager.UserName != null) ? GetManager().UserManager.UserName.ToLower() : string.Empty);
                // The context is saved before clearing, so its stored user name is kept even
                // though tokens and registry user info are removed.
                SaveContext();
                ClearSavedToken();
                ClearUserInfo();
                // Reset drops the shared instance; this object should not be used afterwards, and
                // the next GetManager builds a new one.
                Reset();
            }
            catch (System.Exception ex)
            {
                s_logger.ErrorFormat("Error occurred in Logoff() procedure: {0}", ex.PrintAllExceptions());
                return (int)LOGOFF_ERROR.LOGOFF_FAILED;
            }
            return (int)LOGOFF_ERROR.SUCCESS;
        }

        private void ServerLogOff()
        {
            if (GetManager().UseSAML)
                return;
            if (null == m_userManager)
                return;
            if (m_userManager?.OidcTokenSet == null)
                return;
            try
            {
                var task = Task.Run(async () =>
                {
                    var logoutResult = await OIDCTokenHelper.LogoutAsync(m_userManager.OidcTokenSet.GetIdTokenAsString(), "http://localhost:32354/signout-oidc", UrlCache.GetBUDDIRegionCode());
                });
            }
            catch (System.Exception ex)
            {
                s_logger.ErrorFormat("Error occurred in ServerLogOff() procedure: {0}", ex.PrintAllExceptions());
            }
        }

        /// <summary>
        /// Only extension loading is started; it runs on a worker thread.
        /// </summary>
        public static void StartUserBackgroundServices()
        {
            LoadConnectExtensions();
        }

        private static void LoadConnectExtensions()
        {
            // Runs off the calling thread, so extension load time does not hold up PostLoginSetup.
            Task.Run(() =>
            {
                // Start any extensions (sync process is one)
                if (!m_extensionsLoaded)
                {
                    try
                    {
                        LoadExtensions();
                        // Set only after a load that did not throw, so a failed load is tried
                        // again on the next call.
                        m_extensionsLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        s_logger.ErrorFormat("An error occured starting '{0}' sync - {1}", MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
                    }
                }
            });
        }

        /// <summary>
        /// Each call builds a new ExtensionManager on the shared instance, replacing any earlier
        /// one without stopping its extensions.
        /// </summary>
        public static void LoadExtensions()
        {
            GetManager().m_extensionManager = new ExtensionManager(new BentleyClientConsumablePart());
            GetManager().m_extensionManager.LoadExtensions();

            s_logger.DebugFormat("Number of extensions loaded: {0}", GetManager().m_extensionManager.AvailableNumberOfExtensions);
            // With no extensions loaded, the listing below is skipped.
            if (GetManager().m_extensionManager.AvailableNumberOfExtensions == 0)
                return;

            foreach (IBentleyClientExtension item in GetManager().m_extensionManager.Extensions)
            {
                s_logger.DebugFormat(" {0} - {1} - {2}", item.Name, item.Identifier, item.Description);
            }
        }

        /// <summary>
        /// Does nothing if extensions were never loaded on the current shared instance; after Reset
        /// that is a new instance with no extension manager.
        /// </summary>
        public static void StopExtensions()
        {
            if (null == GetManager().m_extensionManager)
                return;

            s_logger.DebugFormat("Number of extensions loaded: {0}", GetManager().m_extensionManager.AvailableNumberOfExtensions);
            if (GetManager().m_extensionManager.AvailableNumberOfExtensions == 0)
                return;

            foreach (IBentleyClientExtension item in GetManager().m_extensionManager.Extensions)
            {
                // Extensions are stopped in the order the extension manager lists them; an
                // exception from one stops the loop.
                item.Stop();
            }
        }

        public void SyncWithServer(bool cleanLocalCopy)
        {
            s_logger.DebugFormat("SyncWithServer() called...");

            // Passes through to the context; cleanLocalCopy is interpreted by Context.Refresh.
            context.Refresh(cleanLocalCopy);
        }

        /// <summary>
        /// Context is available after load
        /// </summary>
        public Context Context
        {
            get
            {
                return context;
            }
        }

        /// <summary>
        /// Will be true if user logged in successfully
        /// </summary>
        public bool UserLoginSucceeded
        {
            get
            {
                // False before any login attempt, because the user manager is created lazily and
                // set to null by Reset.
                return (m_userManager != null) ? m_userManager.LoginSuccessFul : false;
            }
        }

        /// <summary>
        /// Will be true if user accepted EULA
        /// </summary>
        public bool UserAcceptedEULA
        {
            get
            {
                if (null == m_userManager)
                    return false;

                // Acceptance counts only with a successful login, so a stale acceptance flag from
                // a failed login reads as false.
                return (m_userManager.LoginSuccessFul && m_userManager.HasAcceptedEULA);
            }
        }

        public void AcceptEULA()
        {
            if (null == m_userManager)
                throw new Exception();

            m_userManager.AcceptEULA();
        }

        public string EULAText
        {
            get
            {
                // Null when no login succeeded, so the text is never fetched for an anonymous
                // session.
                if (null == m_userManager || !UserLoginSucceeded )
                    return null;
                
                // Fetches once when PostLoginSetup did not prefetch; an empty result is fetched
                // again on the next read.
                if( string.IsNullOrEmpty(m_eulaText))
                    m_eulaText = m_userManager.EULAText;

                return m_eulaText;
            }
        }

        public void LoadContext()
        {
            // Replaces the current context with the stored one; unsaved changes to the old context
            // are lost.
            context = Context.Load();
        }

        public bool LogonCredentialsPresent
        {
            get
            {
                // True once a user name was stored by StoreLogonCredentials and saved; Logoff does
                // not clear it.
                return !string.IsNullOrEmpty(context.UserID);
            }
        }

        /// <summary>
        ///  Store credentials for auto-login at next start-up 
        /// </summary>
        public void StoreLogonCredentials(string userId)
        {
            // Only sets the context in memory; SaveContext must run for it to persist, as
            // PostLoginSetup does.
            context.UserID = userId;
        }

        /// <summary>
        /// Static so it can run after sign-out without a caller-held instance. A failure in any
        /// step is logged and swallowed, so later steps, including the logged-out event and
        /// clearing the instance, are skipped.
        /// </summary>
        public static void Reset()
        {
            try
            {
                // Acts on the current shared instance; if none exists this throws and the catch
                // below only logs it.
                m_manager.StopUserBackgroundProcesses();
                m_manager.m_userManager = null;

                ApplicationCache.Clear();

                // Notify...
                if (UserHasLoggedOut != null)
                    UserHasLoggedOut(null, new EventArgs());

                // Cleared last so the logged-out handlers can still reach the old instance through
                // GetManager.
                m_manager = null;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
                s_logger.DebugFormat("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
            }
        }

        /// <summary>
        /// Raises FeatureTracked only when someone subscribed; otherwise the feature use is not
        /// recorded anywhere.
        /// </summary>
        public void MarkFeature(Guid featureId)
        {
            if (FeatureTracked != null)
            {
                FeatureTracked(featureId);
            }
        }

        public void MarkFeature(Guid featureId, StringDictionary userdata)
        {
            if (FeatureWithDataTracked != null)
            {
                FeatureWithDataTracked(featureId, userdata);
            }
        }

        public void MarkFeatureOnce(Guid feature, StringDictionary userdata = null)
        {
            // TryAdd is atomic, so when several threads mark the same feature only the first
            // raises an event; the rest do nothing.
            if (s_markedOnceAlready.TryAdd(feature, true))
            {
                if (userdata != null)
                    MarkFeature(feature, userdata);
                else
                    MarkFeature(feature);
            }
        }

        public void ResetMarkFeatureOnce(Guid feature)
        {
            bool value;
            // Removing the entry lets the next MarkFeatureOnce for this feature raise its event
            // again; removing an absent entry does nothing.
            s_markedOnceAlready.TryRemove(feature, out value);
            return;
        }

        public uint StartFeature(Guid featureId, StringDictionary userdata = null)
        {
            uint instanceId = 0;
            if (FeatureStarted != null)
            {
                FeatureStarted(featureId, userdata);
            }
            return instanceId;
        }

        public void EndFeature(Guid featureId, uint instanceId)
        {
            if (FeatureStoped != null)
            {
                FeatureStoped(featureId, instanceId);
            }
        }

        public void MarkNotificationRead(string id)
        {
            if (NotificaitonRead != null)
            {
                NotificaitonRead(id);
            }
        }

        public void OnOpenHelp()
        {
            MarkFeature(ClientFeatureTracking.ID_ShowHelp);
            string url = URLManager.GetHelpUrl();
            // Process.Start with a URL opens it with the system's default handler for that address
            // type.
            System.Diagnostics.Process.Start(url);
        }

        public UserManager UserManager
        {
            get
            {
                return m_userManager;
            }
        }

        private string GetAppLocation()
        {
            // Builds the client executable's path from the application base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bentley.Connect.Client.exe");
        }

        public static ClientUserAgent GetClientUserAgent()
        {
            // Combines the fixed client name with the running assembly's file version.
            return new ClientUserAgent(Manager.USER_AGENT_CLIENT_NAME, Manager.GetApplicationVersion());
        }

        public static string GetApplicationVersion()
        {
            // CodeBase is a URI, so its LocalPath is taken to get a file path usable by
            // FileVersionInfo; the result is the four file-version parts joined with dots.
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            var path = uri.LocalPath;
            var fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            string version = $"{fileVersion.FileMajorPart}.{fileVersion.FileMinorPart}.{fileVersion.FileBuildPart}.{fileVersion.FilePrivatePart}";
            return version;
        }

        public void SaveContext()
        {
            s_logger.DebugFormat("Saving application context...");

            // Throws if the context was never loaded; the constructor always loads one.
            context.Save();
        }

        public void StopProcesses()
        {
            s_logger.DebugFormat("Stopping any application processes...");

            // Stopping extensions is the only process shutdown done here.
            StopExtensions();
        }

        /// <summary>
        /// The finalizer routes to Close, which goes through BaseDisposable's Dispose.
        /// </summary>
        ~Manager()
        {
            Close();
        }

        public void Close()
        {
            base.Dispose();
        }

        public void StopUserBackgroundProcesses()
        {
            s_logger.DebugFormat("Stopping user services...");
        }

        private bool disposed = false;

        /// <summary>
        /// The disposed flag makes repeated calls a no-op apart from the base call; user processes
        /// are stopped only on an explicit dispose, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    StopUserBackgroundProcesses();
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        public void NotifyPersonalPublish(string filename)
        {
            if (FilePublished != null)
                FilePublished(filename);
        }

        public void NotifyPublishFileComplete(string data)
        {
            if (PublishFileComplete != null)
                PublishFileComplete(data);
        }

        public void SendNotificationMessage(string title, string message)
        {
            // Raised with this instance as sender; title and message are passed through unchanged.
            if (null != ManagerNotificationEvent)
                ManagerNotificationEvent(this, new ManagerNotificationEventArgs(title, message));
        }

        /// <summary>
        /// The view manager is disposed once the dialog returns; the result is whatever the login
        /// window reports.
        /// </summary>
        public bool ShowLoginWindow(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeSpan)
        {
            bool loginSuccessful = false;
            using (ExternalViewManager manager = new ExternalViewManager())
            {
                loginSuccessful = manager.ViewCreator.ShowLoginWindowWithTimeout(parentWindowHandle, showLoginWarning, timeSpan, false);
            }
            return loginSuccessful;
        }

        public bool ShowSnoozableLoginWindow(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeSpan)
        {
            //check if login alarm is going
            DateTime? snoozeAlarm = GetLoginSnoozeAlarm();
            // A null alarm means no snooze; with an alarm, the dialog is suppressed up to and
            // including the wake-up moment, compared in local time.
            bool loginWasSnoozed = snoozeAlarm is DateTime dt
                ? DateTime.Now <= dt
                : false;

            if (loginWasSnoozed)
            {
                s_logger.InfoFormat("Snooze alarm active until '{0}'. No dialog will be shown - No-op.", snoozeAlarm);
                return false;
            }
            else
            {
                //if the login is not successful, dialog comes up and usr has option to postpone again
                bool loginSuccessful = false;
                using (ExternalViewManager manager = new ExternalViewManager())
                {
                    // The final true lets the dialog offer postponing again, which presumably sets
                    // a new snooze alarm.
                    loginSuccessful = manager.ViewCreator.ShowLoginWindowWithTimeout(parentWindowHandle, showLoginWarning, timeSpan, true);
                }
                return loginSuccessful;
            }
        }

        public void SetLoginSnoozeAlarm(DateTime alarmWakeupTime)
        {
            // Stored as a round-trip UTC string so the wake-up time does not depend on the
            // machine's time zone at read time.
            string date = alarmWakeupTime.ToUniversalTime().ToString("o");
            ApplicationSettings.SetSetting("LoginAlarmWakeupTime", date);

            s_logger.DebugFormat($"Login snooze alarm set. Wake Up time = '{date}'");
        }

        public DateTime? GetLoginSnoozeAlarm()
        {
            // No stored setting or an empty one means no snooze.
            string dateString = ApplicationSettings.GetSetting("LoginAlarmWakeupTime");

            if (string.IsNullOrEmpty(dateString))
                return null;

            try
            {
                DateTime date = DateTime.MaxValue;
                // An unparsable value falls through to the final null, so a bad setting turns
                // snoozing off rather than blocking the dialog.
                if (DateTime.TryParse(dateString, out date))
                {
                    s_logger.DebugFormat($"Retrieving wake Up time = '{date}'");
                    // Converted to local time because ShowSnoozableLoginWindow compares it with
                    // DateTime.Now.
                    return date.ToLocalTime();
                }
            }
            catch (Exception ex)
            {
                //something went wrong, just ignore snooze...
                s_logger.DebugFormat("Erorr parsing snooze wakeup value from db", ex.Message);
                return null;
            }

            return null;
        }

        /// <summary>
        /// Launch an OIDC signin 
        /// </summary>
        /// <param name="parentWindowHandle"></param>
        /// <param name="authUrl"></param>
        /// <param name="payload"></param>
        /// <returns></returns>
        public bool LaunchOidcAuthWindow(IntPtr parentWindowHandle, string authUrl, string payload)
        {
            bool loginSuccessful = false;
            using (ExternalViewManager manager = new ExternalViewManager())
            {
                // authUrl and payload are passed unchanged to the view creator, which shows the
                // sign-in window.
                loginSuccessful = manager.ViewCreator.LaunchOidcAuthWindow(parentWindowHandle, authUrl, payload);
            }
            return loginSuccessful;
        }

        public IWSGProjectInfo ShowProjectChooserDialog(IntPtr parentWindowHandle, int productID, Guid projectID, string culture, string windowTitle, string prompt)
        {
            IWSGProjectInfo externalProject = null;
            using (ExternalViewManager manager = new ExternalViewManager())
            {
                // Null when the chooser returns no project.
                externalProject = manager.ViewCreator.ShowProjectChooserWindow(parentWindowHandle, productID, projectID, culture, windowTitle, prompt);
            }
            return externalProject;
        }

        /// <summary>
        /// set the UI culture given the culture identifier
        /// </summary>
        /// <param name="culture"></param>
        public void SetUICulture(string culture)
        {
            // Applies the culture to the calling thread as well as the process defaults.
            SetUICulture(culture, System.Threading.Thread.CurrentThread);
        }

        public bool CheckUpdates(string upgradeCode, bool forceLaunchUpdateClient, UInt32 attributes)
        {
            try
            {
                // Uses the shared instance's update manager rather than this object's; any
                // exception is logged and reported as false.
                return Manager.GetManager().m_updateClientManager.CheckUpdates(upgradeCode, forceLaunchUpdateClient, attributes);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat(Bentley.Update.Client.Utils.PrintAllExceptions(ex));
                return false;
            }
        }

        /// <summary>
        /// test if the Culture setting is valid, if it is create the meaningful culture and set the app thread UI culture and the framework 
        /// UI culture.
        /// </summary>
        /// <param name="culture"></param>
        public void SetUICulture(string culture, System.Threading.Thread thread)
        {
            try
            {
                s_logger.DebugFormat("Setting Culture = \"{0}\"...", culture);

                // CreateSpecificCulture turns a neutral name into a specific culture, so "fr"
                // yields a culture with a region such as "fr-FR".
                System.Globalization.CultureInfo cInfo = System.Globalization.CultureInfo.CreateSpecificCulture(culture);

                // Formatting culture and UI culture of the thread are set together, and the
                // manager's UICulture follows.
                thread.CurrentUICulture = thread.CurrentCulture = UICulture = cInfo;

                // Sets the defaults for threads started later, including the worker threads used
                // for extensions.
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture =
                 System.Globalization.CultureInfo.DefaultThreadCurrentCulture = cInfo;
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                // An unknown name leaves every culture unchanged; the log shows the calling
                // thread's current UI culture as the one kept.
                s_logger.ErrorFormat("Invalid culture {0}. Defaulting to {1}", culture, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            }
            catch (System.Exception ex)
            {
                s_logger.ErrorFormat("An error occured setting culture in application - {0}", ex.Message);
            }
        }

        public AsyncOperationInfo GetAsyncOperationStatus(Guid asyncOperationId)
        {
            // Reads the operation's status from the shared tracker; the id is whatever the tracker
            // assigned when the operation began.
            return AsyncOperationTracker.GetOperationInfo(asyncOperationId);
        }
    }
}
