/*
 * Wraps a licensing service that runs in a separate local desktop client process, reached over WCF
 * through a named pipe or, when normal-session-over-HTTP is on, a duplex HTTP binding. Public
 * calls go through MakeAPIServiceCall: it checks the environment, starts the client process if
 * needed, opens a fresh channel for each attempt and retries while the endpoint cannot be found.
 * GetUserSecurityToken returns a bearer token. It can come from an OIDC authorization-code flow
 * with PKCE, which uses a local callback server, or from a delegated SAML token fetched from the
 * service. Both token caches are static, so every instance in the process shares them, and the
 * OIDC refresh token is also stored in the SQLite Settings table for the next process. A
 * one-second timer watches whether the client process is up, raises CCEvents on each start or
 * stop, and re-subscribes the duplex callback channel when the process comes back.
 */
using Bentley.FENLERIO.Licensing.Interface.V1;

using Bentley.Cloud.ThickClient.Util;

using Common.Logging;

using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Bentley.Licensing.Common;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Security;
using System.IdentityModel.Tokens;
using System.Configuration;
using Bentley.Discovery.Buddi.Client;
using System.Globalization;
using System.Security.Claims;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Bentley.Cloud.ThickClient.IMS;
using System.Runtime.Serialization.Json;
using System.Web;
using Bentley.FENLERIO.Licensing.Client.PKCE;
using Bentley.FENLERIO.Licensing.Client.Request;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SQLite;
using Dapper;

namespace Bentley.FENLERIO.Licensing.Client
{
    /// <summary>
    /// Connection Client API includes access to ConnectionClient features for client applications
    /// </summary>
    public class CCLicenseClient : IDisposable, ILicenseAuthCallback
    {
        #region Constants and defaults

        /// <summary>
        /// Defaults in minutes for GetTimeoutValue, used when neither the registry nor app.config
        /// gives a parsable number. The receive default of 1440 minutes is 24 hours.
        /// </summary>
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;
        private static readonly int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 1440;
        /// <summary>
        /// Pipe connection limit used by MaxConnections when the ConnectAPI_MaxConnections app
        /// setting is missing or not an integer.
        /// </summary>
        private static readonly int DEFAULT_MAXIMUM_CONNECTIONS = 200;

        /// <summary>
        /// Keyed by the exact message text and shared by all instances, so LogStagger throttles
        /// identical messages process-wide. Entries are overwritten and never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DateTime> LastLogged = new ConcurrentDictionary<string, DateTime>();

        #endregion


        protected string HTTP_API_SERVICE_ENDPOINT
        {
            get
            {
                // Port comes from XSessionHelpers at each read, so the address follows whatever
                // port that helper reports at call time.
                return string.Format("http://localhost:{0}/bentley/lic/api/V1", XSessionHelpers.GetXUserSessionPort());
            }
        }

        protected string NORMAL_SESSION_HTTP_API_SERVICE_ENDPOINT
        {
            get
            {
                // The current process's session id is the last path segment, so processes in
                // different sessions reach different paths on the same port; for example port 8080
                // and session 2 give ".../api/V1/2". GetServiceEndpointAddress uses this address
                // only when normal-session-over-HTTP is enabled.
                return string.Format("http://localhost:{0}/bentley/lic/api/V1/{1}", XSessionHelpers.GetNormalSessionOverHttpCcPort(), Process.GetCurrentProcess().SessionId);
            }
        }

        private string NET_PIPE_API_SERVICE_ENDPOINT
        {
            get
            {
                // Fixed pipe address used whenever normal-session-over-HTTP is off.
                return "net.pipe://localhost/bentleyconnect/client/licenseservice";
            }
        }
        
        private string MSG_NULL_API_SERVICE_CLIENT
        {
            get
            { 
                return "Failed to get API Service Client!";
            }
        }

        /// <summary>
        /// If the client process is not up yet, m_firedClientStoppedEvent starts true. The first
        /// timer tick that then sees the process raises APP_STARTUP and subscribes for callbacks.
        /// If the process is already up, no startup event is raised and nothing subscribes until a
        /// caller does so or the process restarts.
        /// </summary>
        public CCLicenseClient()
        {
            m_apiHelper = new ApiHelper();
            s_logger.Info($"API Run Mode = {Enum.GetName(typeof(XSessionHelpers.ApiRunMode), XSessionHelpers.GetApiRunMode())}");

            if (!IsRunning_Base())
            {
                m_firedClientStoppedEvent = true;
            }

            SetupEventRefreshTimer();
        }

        /// <summary>
        /// Returns null when the install key or its Location value is missing. It throws
        /// FileNotFoundException when the value exists but the executable is not there, so callers
        /// such as IsDesktopClientApiInstalled and IsRunning can throw instead of returning false.
        /// </summary>
        private string GetClientLocation()
        {
            using (RegistryKey installKey = Registry.LocalMachine.OpenSubKey("Software\\Bentley\\BentleyDesktopClient\\Install", false))
            {
                if (installKey == null)
                {
                    s_logger.Error("Cannot find connection client install subkey in registry");
                    return null;
                }

                string location = installKey.GetValue("Location") as string;
                if (string.IsNullOrEmpty(location))
                {
                    s_logger.Error("Cannot find connection client install location in registry");
                    return null;
                }

                // The executable name is joined to the registry location; the same path is what
                // StartConnectionClient launches.
                string clientPath = Path.Combine(location, "Bentley.Connect.Client.exe");
                if (!File.Exists(clientPath))
                {
                    string message = string.Format("{0} was not found at location \"{1}\" ", "Bentley.Connect.Client.exe", clientPath);
                    s_logger.Error("ConnectClientAPIException: " + message);
                    throw new FileNotFoundException(message);
                }

                return clientPath;
            }
        }

        private string DatabaseFile
        {
            get
            {
                // Region 1 uses "LicenseService.db" and any other region gets a suffix, for
                // example region 102 gives "LicenseService-102.db": the licensing database's own
                // file names, which differ from lower case on a case-sensitive file system.
                return Path.Combine(MachineConfiguration.LicensingDataPath,
                                    UrlCache.GetBUDDIRegionCode() == 1 ? "LicenseService.db" : string.Format("LicenseService-{0}.db", UrlCache.GetBUDDIRegionCode()));
            }
        }

        private string GetSqliteConnectionString()
        {
            // Enlist=False: under Mono a WCF channel leaves an ambient transaction on the calling
            // thread, and a connection that joined it would keep the database locked.
            return string.Format("Data Source={0};Enlist=False;", DatabaseFile);
        }

        /// <summary>
        /// Reads the Settings row keyed CFSMode; any non-empty string mapped from the first column
        /// of the first matching row counts as active. A missing file, a missing table or any other
        /// failure is logged and treated as inactive. Both outcomes record the time of the read and
        /// the result in static fields shared by every instance.
        /// </summary>
        public virtual bool IsCFSActive()
        {
            try
            {
                using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    string cfsMode = connection.QueryFirstOrDefault<string>("SELECT * FROM Settings WHERE Key = 'CFSMode'");
                    if (!string.IsNullOrEmpty(cfsMode))
                    {
                        m_CFSReadTime = DateTime.Now;
                        m_cachedCFSWasOn = true;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Logs each exception in the inner-exception chain separately, each with the
                // connection string, so the root SQLite cause is visible.
                for (Exception inner = e; inner != null; inner = inner.InnerException)
                {
                    Utils.LogError(s_logger, "Exception raised!", GetSqliteConnectionString(), inner);
                }
            }

            m_CFSReadTime = DateTime.Now;
            m_cachedCFSWasOn = false;
            return false;
        }

        private bool ValidCCVersion()
        {
            Version installedVersion = GetInstalledVersion();

            Version developmentVersion = Version.Parse("9.99.99.99");
            if (installedVersion == developmentVersion)
            {
                s_logger.Warn("Development Connection Client version found");
                return true;
            }

            Version minimumVersion = Version.Parse("10.0.7.0");
            if (installedVersion != null && installedVersion > minimumVersion)
            {
                return true;
            }

            s_logger.Error("Incompatible Connection Client version");
            return false;
        }

        /// <summary>
        /// Returns null, with an error logged, when the key or the Version value is missing. An
        /// unparsable value also returns null but logs nothing.
        /// </summary>
        public Version GetInstalledVersion()
        {
            using (RegistryKey installKey = Registry.LocalMachine.OpenSubKey("Software\\Bentley\\BentleyDesktopClient\\Install", false))
            {
                if (installKey == null)
                {
                    s_logger.Error("Registry entry not found");
                    return null;
                }

                string versionValue = installKey.GetValue("Version") as string;
                if (string.IsNullOrEmpty(versionValue))
                {
                    s_logger.Error("No connection client version found");
                    return null;
                }

                Version version;
                if (Version.TryParse(versionValue, out version))
                {
                    return version;
                }

                return null;
            }
        }

        /// <summary>
        /// Raised from EventRefresh on the timer thread while that method holds the lock on this
        /// instance, so handlers run on a pool thread, not the caller's.
        /// </summary>
        private void NotifyAppStart()
        {
            (s_logger).Debug($"{MethodBase.GetCurrentMethod().Name}(): AppStartEvent.");
            if (CCEvents != null)
            {
                CCEventArgs eventArgs = new CCEventArgs(CCEventArgs.APP_STARTUP);
                CCEvents(this, eventArgs);
            }
        }

        /// <summary>
        /// Counterpart of NotifyAppStart, raised when the timer first sees the client process gone.
        /// </summary>
        private void NotifyAppExit()
        {
            (s_logger).Debug($"{MethodBase.GetCurrentMethod().Name}(): NotifyAppExit.");
            if (CCEvents != null)
            {
                CCEventArgs eventArgs = new CCEventArgs(CCEventArgs.APP_SHUTDOWN);
                CCEvents(this, eventArgs);
            }
        }

        /// <summary>
        /// Maps service event codes to CCEventArgs ids; unknown ids are ignored. The early return
        /// when no handler is attached also skips the server-mode token clearing on logout. On
        /// logout in server mode both static token caches are cleared, so the next
        /// GetUserSecurityToken starts over. FEATURE_TRACKED passes the JSON payload on as
        /// EventData.
        /// </summary>
        public void NotifyGenericEvent(int eventId, string json)
        {
            if (CCEvents == null)
            {
                return;
            }

            if (eventId == EventCodes.USER_LOGIN)
            {
                CCEvents(this, new CCEventArgs(CCEventArgs.LOGIN));
                return;
            }

            if (eventId == EventCodes.USER_LOGOUT)
            {
                CCEvents(this, new CCEventArgs(CCEventArgs.LOGOUT));
                if (MachineConfiguration.ServerModeEnabled)
                {
                    ClearCachedTokens();
                    return;
                }
            }
            else if (eventId == EventCodes.FEATURE_TRACKED)
            {
                CCEvents(this, new CCEventArgs(CCEventArgs.FEATURE_TRACK, json));
            }
        }

        /// <summary>
        /// No timer is created for the SYSTEM account in server mode, where no client process is
        /// expected. A second call does nothing while a timer exists. The first tick comes after 5
        /// seconds and later ticks come every second.
        /// </summary>
        private void SetupEventRefreshTimer()
        {
            if (MachineConfiguration.IsSystemAccount() && MachineConfiguration.ServerModeEnabled)
            {
                return;
            }
            if (m_timer != null)
            {
                return;
            }

            (s_logger).Debug("Setup event refresh timer");

            TimeSpan interval = new TimeSpan(0, 0, 1);
            TimeSpan DueTimeSpan = new TimeSpan(0, 0, 5);

            TimerCallback CBRef = new TimerCallback(EventRefresh);
            m_timer = new Timer(CBRef, null, DueTimeSpan, interval);
        }

        /// <summary>
        /// Disposes and clears the timer so that SetupEventRefreshTimer could create a new one;
        /// UnsubscribeFromEventNotifications calls it before unsubscribing.
        /// </summary>
        private void StopEventRefreshTimer()
        {
            if (m_timer == null)
            {
                return;
            }

            m_timer.Dispose();
            m_timer = null;
        }

        /// <summary>
        /// Edge detection on m_firedClientStoppedEvent: a running-to-stopped change raises
        /// APP_SHUTDOWN, and a stopped-to-running change raises APP_STARTUP and re-subscribes. The
        /// lock on this instance keeps overlapping one-second ticks from firing the same change
        /// twice while a slow subscription, with up to 15 retries 2 seconds apart, is still
        /// running.
        /// </summary>
        private void EventRefresh(Object StateObject)
        {
            lock (this)
            {

                if (IsRunning_Base() == false && m_firedClientStoppedEvent == false)
                {
                    NotifyAppExit();
                    m_firedClientStoppedEvent = true;
                }

                if (IsRunning_Base() == true && m_firedClientStoppedEvent == true)
                {
                    NotifyAppStart();
                    // The flag is cleared before subscribing, so a failed subscription is only
                    // logged and is not tried again until the process stops and starts again.
                    m_firedClientStoppedEvent = false;

                    try
                    {
                        SubscribeToEventNotifications();
                    }
                    catch (Exception e)
                    {
                        s_logger.Error($"Failed to SubscribeToEventNotifications in EventRefresh: {e}");
                    }
                }

            }

            return;
        }

        /// <summary>
        /// Returns without launching in DeployedSESMode, in server mode or when CCNeverLaunch is
        /// set. It throws when the client API is not installed or when the caller is SYSTEM and
        /// NamedKeySYSTEMProcessEnabled is set outside server mode. After launching, it polls
        /// IsRunning, which makes a real service round trip, once per second up to 30 times. It
        /// throws if the process never answers.
        /// </summary>
        public void StartConnectionClient()
        {
            s_logger.Trace($"{MethodBase.GetCurrentMethod().Name} called");

            if (MachineConfiguration.DeployedSESMode)
            {
                return;
            }

            if (MachineConfiguration.ServerModeEnabled)
            {
                s_logger.Warn("License Service call to launch CC stopped because Server Mode is on. In order to use CC users can manually open it");
                return;
            }

            if (MachineConfiguration.CCNeverLaunch)
            {
                s_logger.Warn("License Service call to launch CC stopped because CCNeverLaunch is set. In order to use CC this setting must be disabled");
                return;
            }

            if (!IsDesktopClientApiInstalled())
            {
                throw new Exception("Connection Client API not installed.");
            }

            if (MachineConfiguration.NamedKeySYSTEMProcessEnabled && !MachineConfiguration.ServerModeEnabled && MachineConfiguration.IsSystemAccount())
            {
                s_logger.Warn("License Service call to launch CC stopped because Connection Client does not run as SYSTEM process");
                throw new Exception("Connection Client does not run as SYSTEM process");
            }

            if (IsRunning())
            {
                return;
            }

            try
            {
                string clientLocation = GetClientLocation();
                // No window, and no shell execute, so the executable path is run directly.
                ProcessStartInfo startInfo = new ProcessStartInfo(clientLocation);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                string message = "An error occurred trying to start the connection client";
                s_logger.Error("Exception: " + ex.Message);
                // Launch failures are wrapped in a generic Exception with the original as inner
                // exception.
                throw new Exception(message, ex);
            }

            int retryCount = 30;
            // Each poll calls IsRunning, which opens and closes a channel, so a process that is up
            // but not yet serving still counts as not started.
            bool started = Retry.Do(() => IsRunning(), true, TimeSpan.FromSeconds(1), retryCount);
            if (!started)
            {
                string message = string.Format("Could not start Connection Client after {0} retries", retryCount);
                s_logger.Error(message);
                throw new Exception("Unable to start Connection Client");
            }

            // Pauses a further second after the first successful answer before returning to the
            // caller.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Only checks the startup wait handle through ApiHelper and never contacts the service; it
        /// is the cheap check that the timer and the subscription code use.
        /// </summary>
        private bool IsRunning_Base()
        {
            return m_apiHelper.IsStartupWaitHandleUp();
        }

        private static Common.Logging.ILog s_logger = Common.Logging.LogManager.GetLogger("CCLicenseClient");

        /// <summary>
        /// EventId holds one of the constants below. EventData is null except for FEATURE_TRACK,
        /// which carries the JSON from NotifyGenericEvent.
        /// </summary>
        public class CCEventArgs : EventArgs
        {
            public CCEventArgs(int id)
            {
                EventId = id;
                EventData = null;
            }
            public CCEventArgs(int id, string data)
            {
                EventId = id;
                EventData = data;
            }
            public int EventId { get; set; }
            public string EventData { get; set; }

            public const int APP_STARTUP = 1;
            public const int APP_SHUTDOWN = 2;
            public const int LOGIN = 3;
            public const int LOGOUT = 4;
            public const int FEATURE_TRACK = 5;
        }

        public event System.EventHandler<CCEventArgs> CCEvents;

        /// <summary>
        /// Shape of each service call passed to MakeAPIServiceCall; it receives a freshly opened
        /// channel for one attempt.
        /// </summary>
        delegate T ClientAPICallDelegate<T>(ILicenseAuthService serviceInterface);
        ApiHelper m_apiHelper;

        /// <summary>
        /// Per instance, so each instance logs its endpoint address once, on the first channel it
        /// builds.
        /// </summary>
        bool endpointLogDisplayed = false;
        /// <summary>
        /// Hold the most recent channel and factory built by GetAPIServiceClient_Base. Each build
        /// overwrites them, and Abort and Dispose act only on these latest ones.
        /// </summary>
        private ILicenseAuthService cachedChannel = null;
        private DuplexChannelFactory<ILicenseAuthService> cachedFactory = null;

        /// <summary>
        /// Guards the static OIDC cache below, which is shared by every instance in the process.
        /// </summary>
        private static readonly object m_tokenLock = new object();
        private static SecurityToken m_cachedDecryptedToken = null;
        private static string m_cachedToken = null;
        private static string m_cachedRefreshToken = null;
        /// <summary>
        /// Stored in local time by GetOIDCTokenExpiration and compared with DateTime.Now; MinValue
        /// means there is no token.
        /// </summary>
        private static DateTime m_cachedTokenExpiration = DateTime.MinValue;
        private static DateTime m_cachedRefreshTokenExpiration = DateTime.MinValue;
        private static Guid m_cachedUser = Guid.Empty;
        /// <summary>
        /// Set by DecryptToken: false when the SAML-style deserializer succeeded, true when the
        /// OIDC JWT parser did.
        /// </summary>
        private bool JwtOIDCToken = false;
        /// <summary>
        /// Passed to RESTAuthHelper when DecryptToken deserializes a SAML-style token.
        /// </summary>
        private const string RelyingParty = "sso://wsfed_desktop/YOUR-APP-ID";

        /// <summary>
        /// Separate lock and static cache for the delegated SAML token, so SAML validation does not
        /// wait on OIDC work.
        /// </summary>
        private static readonly object m_tokenLockSAML = new object();
        private static string m_cachedSAMLToken = null;
        private static DateTime m_cachedSAMLTokenExpiration = DateTime.MinValue;
        private static Guid m_cachedSAMLUser = Guid.Empty;
        private static SecurityToken m_cachedSAMLDecryptedToken = null;

        /// <summary>
        /// Counts OIDC attempts that produced no token and is reset to zero on success. Once it
        /// exceeds 3, GetUserSecurityToken returns a still-valid cached SAML token before trying
        /// OIDC again.
        /// </summary>
        private static int m_OIDCFailureCount = 0;

        /// <summary>
        /// Evaluated once when the type is initialized, so later changes to server mode or account
        /// are not seen by IsServerModeAndSYSTEM.
        /// </summary>
        private static bool m_ServerModeAndSystem = (MachineConfiguration.ServerModeEnabled & MachineConfiguration.IsSystemAccount());

        /// <summary>
        /// Set when a call returned null because CFS was active. The next call that finds CFS off
        /// pays a staggered delay and schedules a delayed cache clear.
        /// </summary>
        private static bool m_CFSWasOn = false;

        /// <summary>
        /// The long-lived duplex channel whose InstanceContext receives service callbacks; it is
        /// separate from the per-call channels in MakeAPIServiceCall.
        /// </summary>
        private ILicenseAuthService m_callbackClient = null;

        private bool m_isInstanceRegisteredForEvents = false;
        private string m_clientIdentification;
        private Timer m_timer = null;
        private bool m_firedClientStoppedEvent = false;
        private AddressHeader[] m_clientAddressHeaders;
        private bool disposed;

        /// <summary>
        /// Process-wide lock that serializes the first-pass session restore and every token
        /// acquisition in GetUserSecurityToken.
        /// </summary>
        private static readonly object m_singleRequest = new object();

        /// <summary>
        /// Written by every IsCFSActive call.
        /// </summary>
        private static DateTime m_CFSReadTime = DateTime.MinValue;
        private static bool m_cachedCFSWasOn = false;

        /// <summary>
        /// Static, so the session restore in SessionPersistanceCheck runs once per process, not
        /// once per instance.
        /// </summary>
        private static bool firstPass = true;

        private string ClientApiAssemblyVersion
        {
            get
            {
                // CodeBase is a file URI; LocalPath turns it into a plain file system path for
                // FileVersionInfo.
                String path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(path);
                return string.Format("{0}.{1}.{2}.{3}", fileVersion.FileMajorPart, fileVersion.FileMinorPart, fileVersion.FileBuildPart, fileVersion.FilePrivatePart);
            }
        }
        private string ClientApiAssemblyPath
        {
            get
            {
                return new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            }
        }
        /// <summary>
        /// Built on first use and then fixed for the life of the instance: process id, process name
        /// and a timestamp with milliseconds, joined by underscores and upper-cased. Two instances
        /// in one process therefore differ only by the timestamp.
        /// </summary>
        private string ClientIdentification
        {
            get
            {
                if (m_clientIdentification != null)
                {
                    return m_clientIdentification;
                }

                DateTime now = DateTime.Now;
                m_clientIdentification = string.Format("{0}_{1}_{2}",
                                                       Process.GetCurrentProcess().Id,
                                                       Process.GetCurrentProcess().ProcessName,
                                                       now.ToString("MMddyyyyTHHmmss.FFF", CultureInfo.InvariantCulture)).ToUpper();
                
                return m_clientIdentification;
            }
        }

        /// <summary>
        /// Built once per instance and attached to every endpoint address, so the service can tell
        /// which process, assembly and version is calling. The identity header is added only when
        /// normal-session-over-HTTP is on when the array is first built; a later change of mode
        /// does not alter the cached array.
        /// </summary>
        private AddressHeader[] ClientAddressHeaders
        {
            get
            {
                if (m_clientAddressHeaders != null)
                {
                    return m_clientAddressHeaders;
                }

                s_logger.DebugFormat("ClientId={0}", ClientIdentification);

                var headers = new List<AddressHeader>
                {
                    AddressHeader.CreateAddressHeader("ClientIdentification", string.Empty, ClientIdentification),
                    AddressHeader.CreateAddressHeader("ClientApiAssemblyPath", string.Empty, ClientApiAssemblyPath),
                    AddressHeader.CreateAddressHeader("ClientApiAssemblyVersion", string.Empty, ClientApiAssemblyVersion),
                    AddressHeader.CreateAddressHeader("ClientCallingAssemblyPath", string.Empty, Process.GetCurrentProcess().MainModule.FileName),
                    AddressHeader.CreateAddressHeader("ClientCallingAssemblyVersion", string.Empty, GetApplicationVersion())
                };

                if (XSessionHelpers.IsNormalSessionOverHttpEnabled())
                {
                    headers.Add(AddressHeader.CreateAddressHeader("ClientNormalSessionOverHttpIdentity", string.Empty, XSessionHelpers.GetNormalSessionOverHttpIdentity().ToString()));
                }

                m_clientAddressHeaders = headers.ToArray();
                return m_clientAddressHeaders;
            }
        }

        /// <summary>
        /// Read from app.config on each call. A missing or non-integer value gives 200; a parsable
        /// value, including zero or a negative number, is returned as it is.
        /// </summary>
        private int MaxConnections
        {
            get
            {
                string setting = ConfigurationManager.AppSettings["ConnectAPI_MaxConnections"];
                int maxConnections = DEFAULT_MAXIMUM_CONNECTIONS;
                if (string.IsNullOrEmpty(setting) || !int.TryParse(setting, out maxConnections))
                {
                    return DEFAULT_MAXIMUM_CONNECTIONS;
                }
                return maxConnections;
            }
        }

        /// <summary>
        /// Order of precedence: a registry value under the license service key, then the app
        /// setting, then the default. For example, registry "30" gives 30 minutes whatever
        /// app.config says. With no registry value and an app setting of "abc", the result is the
        /// default. A failed registry parse sets minutes to 0, but that value is never returned
        /// because the app-setting branch reassigns or returns.
        /// </summary>
        private TimeSpan GetTimeoutValue(string appSettingName, int defaultValueInMinutes)
        {
            string appSetting = ConfigurationManager.AppSettings[appSettingName];
            int minutes = defaultValueInMinutes;

            string registryValue = RegistryHelper.GetRegistryValue("SOFTWARE\\Bentley\\LicenseService", appSettingName) as string;
            if (!string.IsNullOrEmpty(registryValue) && int.TryParse(registryValue, out minutes))
            {
                return new TimeSpan(0, minutes, 0);
            }

            if (string.IsNullOrEmpty(appSetting) || !int.TryParse(appSetting, out minutes))
            {
                return new TimeSpan(0, defaultValueInMinutes, 0);
            }

            return new TimeSpan(0, minutes, 0);
        }

        /// <summary>
        /// Does nothing while the client process is not up. Otherwise it closes any previous
        /// callback channel, ignoring errors, and replaces it. GetAPIServiceClient may launch the
        /// process first. On failure the callback channel is cleared and the exception is rethrown,
        /// which EventRefresh catches and logs.
        /// </summary>
        public void SubscribeToEventNotifications()
        {
            if (!IsRunning_Base())
            {
                return;
            }

            try
            {
                if (m_callbackClient != null)
                {
                    try
                    {
                        ((ICommunicationObject)m_callbackClient).Close();
                        ((IDisposable)m_callbackClient).Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    m_callbackClient = null;
                }

                m_callbackClient = GetAPIServiceClient();

                RegisterCallbackOnServer();
                m_isInstanceRegisteredForEvents = true;
            }
            catch (Exception ex)
            {
                m_callbackClient = null;
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}(): {ex.Message}");
                throw ex;
            }
        }

        /// <summary>
        /// Event handlers are attached before Subscribe so that a fault during subscription already
        /// triggers the repair path. Subscribe is retried on EndpointNotFoundException every 2
        /// seconds up to 15 times.
        /// </summary>
        private void RegisterCallbackOnServer()
        {
            LinkCallbackChannelEvents();

            int retryCount = 15;
            Retry.Do<bool, EndpointNotFoundException>(() =>
            {
                m_callbackClient.Subscribe();
                return true;
            }, TimeSpan.FromSeconds(2), retryCount);
        }

        /// <summary>
        /// Returns quietly when never subscribed. The refresh timer is stopped first so that a tick
        /// cannot re-subscribe while unsubscribing. A failure resets the subscription state and is
        /// logged, never thrown; on success the channel and flag are left as they are.
        /// </summary>
        public void UnsubscribeFromEventNotifications()
        {
            try
            {
                if (!m_isInstanceRegisteredForEvents || m_callbackClient == null)
                {
                    return;
                }

                StopEventRefreshTimer();

                int retryCount = 15;
                Retry.Do<bool, EndpointNotFoundException>(() =>
                {
                    m_callbackClient.Unsubscribe();
                    return true;
                }, TimeSpan.FromSeconds(2), retryCount);
            }
            catch (Exception ex)
            {
                m_callbackClient = null;
                m_isInstanceRegisteredForEvents = false;
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}(): {ex.Message}");
            }
        }

        /// <summary>
        /// Faulted is the only handler with behavior; the other handlers only trace state changes.
        /// </summary>
        private void LinkCallbackChannelEvents()
        {
            s_logger.Trace("GetAPIServiceClient connecting to ICommunicationObject events...");

            ((ICommunicationObject)m_callbackClient).Opening += (sender, args) => s_logger.Trace("Callback channel Opening.");
            ((ICommunicationObject)m_callbackClient).Closing += (sender, args) => s_logger.Trace("Callback channel Closing.");
            ((ICommunicationObject)m_callbackClient).Opened += (sender, args) => s_logger.Trace("Callback channel in Opened state.");
            ((ICommunicationObject)m_callbackClient).Closed += (sender, args) => s_logger.Trace("Callback channel in Closed State.");
            ((ICommunicationObject)m_callbackClient).Faulted += (sender, args) =>
            {
                s_logger.Trace("CallBack Channel in Faulted State.");
                // Repair is attempted only while the process appears up. RegisterCallbackOnServer
                // attaches these handlers to the new channel, so later faults are handled too.
                // Repair errors are swallowed, leaving the channel as RepairChannel left it.
                if (IsRunning_Base())
                {
                    try
                    {
                        RepairChannel(ref m_callbackClient);
                        RegisterCallbackOnServer();
                    }
                    catch (Exception)
                    {
                    }
                }
            };
        }

        /// <summary>
        /// A faulted channel is aborted first, because Close would throw on it. The reference is
        /// then always replaced by a new channel from GetAPIServiceClient_Base, whatever state the
        /// old one was in.
        /// </summary>
        private void RepairChannel(ref ILicenseAuthService service)
        {
            s_logger.Trace("Repairing channel...");

            ICommunicationObject communicationObject = (ICommunicationObject)service;
            if (communicationObject != null && communicationObject.State == CommunicationState.Faulted)
            {
                try
                {
                    ((IClientChannel)service).Abort();
                }
                catch (Exception)
                {
                }
                service = null;
            }

            service = GetAPIServiceClient_Base();
            s_logger.Trace("channel repaired.");
        }

        /// <summary>
        /// HTTP mode needs a dual binding because the contract has callbacks. Its readers allow
        /// strings, arrays and name tables up to int.MaxValue and messages up to 50,000,000 bytes,
        /// and it does not use the system proxy. Pipe mode turns off pipe security and applies
        /// MaxConnections. Both bindings then get timeouts from GetTimeoutValue.
        /// </summary>
        protected Binding GetServiceBinding()
        {
            Binding binding = null;

            if (XSessionHelpers.IsNormalSessionOverHttpEnabled())
            {
                WSDualHttpBinding httpBinding = new WSDualHttpBinding { MaxReceivedMessageSize = 50000000L };
                System.Xml.XmlDictionaryReaderQuotas readerQuotas = new System.Xml.XmlDictionaryReaderQuotas();
                readerQuotas.MaxStringContentLength = int.MaxValue;
                readerQuotas.MaxArrayLength = int.MaxValue;
                readerQuotas.MaxBytesPerRead = 4096;
                readerQuotas.MaxDepth = 32;
                readerQuotas.MaxNameTableCharCount = int.MaxValue;
                httpBinding.ReaderQuotas = readerQuotas;
                httpBinding.UseDefaultWebProxy = false;
                binding = httpBinding;
            }
            else
            {
                NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) { MaxReceivedMessageSize = 50000000L, MaxConnections = MaxConnections };
                binding = pipeBinding;
                LogStagger(string.Format("GetAPIServiceClient.MaximumConnections={0}", pipeBinding.MaxConnections), 1000);
            }

            binding.SendTimeout = GetTimeoutValue("ConnectAPI_SendTimeout", DEFAULT_SENDTIMEOUT_IN_MINUTES);
            LogStagger(string.Format("GetAPIServiceClient.SendTimeout={0}", binding.SendTimeout.TotalMinutes), 1000);
            binding.ReceiveTimeout = GetTimeoutValue("ConnectAPI_ReceiveTimeout", DEFAULT_RECEIVETIMEOUT_IN_MINUTES);
            LogStagger(string.Format("GetAPIServiceClient.ReceiveTimeout={0}", binding.ReceiveTimeout.TotalMinutes), 1000);

            return binding;
        }

        /// <summary>
        /// Traces a message only if the same text has not been logged within the window. For
        /// example, with 1000 ms, calls at 0, 400 and 1200 ms log at 0 and 1200. The timestamp is
        /// updated only when the message is actually logged.
        /// </summary>
        private void LogStagger(string logContents, int millisecondsToWait = 1000)
        {
            DateTime lastLoggedTime;
            if (LastLogged.TryGetValue(logContents, out lastLoggedTime))
            {
                if ((DateTime.Now - lastLoggedTime).TotalMilliseconds < millisecondsToWait)
                {
                    return;
                }
            }

            LastLogged[logContents] = DateTime.Now;
            s_logger.Trace(logContents);
        }

        /// <summary>
        /// Pipe or HTTP address, matching the choice in GetServiceBinding, with the same cached
        /// identification headers in both cases.
        /// </summary>
        protected EndpointAddress GetServiceEndpointAddress()
        {
            if (!XSessionHelpers.IsNormalSessionOverHttpEnabled())
            {
                return new EndpointAddress(new Uri(NET_PIPE_API_SERVICE_ENDPOINT), ClientAddressHeaders);
            }

            return new EndpointAddress(new Uri(NORMAL_SESSION_HTTP_API_SERVICE_ENDPOINT), ClientAddressHeaders);
        }

        /// <summary>
        /// Aborts only the most recently created channel and ignores any error.
        /// </summary>
        public void Abort()
        {
            try
            {
                if (cachedChannel != null)
                {
                    ((IClientChannel)cachedChannel).Abort();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null for the SYSTEM account in server mode, so callers can receive null here.
        /// Each call builds a new duplex factory whose InstanceContext wraps this instance, so
        /// service callbacks arrive on this object as ILicenseAuthCallback. The factory is closed
        /// when its channel closes. Any failure is logged and replaced by a generic Exception
        /// carrying only a fixed message.
        /// </summary>
        public virtual ILicenseAuthService GetAPIServiceClient_Base()
        {
            try
            {
                if (IsServerModeAndSYSTEM())
                {
                    return null;
                }

                Binding binding = GetServiceBinding();
                EndpointAddress endpointAddress = GetServiceEndpointAddress();

                if (!endpointLogDisplayed)
                {
                    s_logger.Info("CC GetAPIServiceClient_Base: Endpoint = " + endpointAddress.Uri.AbsoluteUri);
                    endpointLogDisplayed = true;
                }

                var factory = new DuplexChannelFactory<ILicenseAuthService>(new InstanceContext(this), binding, endpointAddress);
                cachedFactory = factory;

                ILicenseAuthService channel = factory.CreateChannel();
                ((IClientChannel)channel).Closed += (sender, args) => factory.Close();

                cachedChannel = channel;
                return cachedChannel;
            }
            catch (Exception e)
            {
                s_logger.Error("CC GetAPIServiceClient_Base(): " + MSG_NULL_API_SERVICE_CLIENT);
                s_logger.TraceFormat("{0}() An error has occurred - {1}", MethodBase.GetCurrentMethod().Name, e);
                throw new Exception(MSG_NULL_API_SERVICE_CLIENT);
            }
        }

        /// <summary>
        /// Four-part file version of the host executable, sent in the ClientCallingAssemblyVersion
        /// header.
        /// </summary>
        private static string GetApplicationVersion()
        {
            FileVersionInfo fileVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo;
            return string.Format("{0}.{1}.{2}.{3}", fileVersion.FileMajorPart, fileVersion.FileMinorPart, fileVersion.FileBuildPart, fileVersion.FilePrivatePart);
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls do nothing. Only the cached channel and
        /// factory are released here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeCachedChannelAndFactory();
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes cleanly only when Opened and aborts in every other state. A failed close falls
        /// back to Abort. The factory is handled the same way, with its fallback abort also
        /// swallowing errors.
        /// </summary>
        private void DisposeCachedChannelAndFactory()
        {
            try
            {
                if (cachedChannel != null)
                {
                    if (((IClientChannel)cachedChannel).State == CommunicationState.Opened)
                    {
                        ((ICommunicationObject)cachedChannel).Close();
                    }
                    else
                    {
                        ((IClientChannel)cachedChannel).Abort();
                    }
                }
            }
            catch (Exception)
            {
                Abort();
            }

            try
            {
                if (cachedFactory != null)
                {
                    if (cachedFactory.State == CommunicationState.Opened)
                    {
                        cachedFactory.Close();
                    }
                    else
                    {
                        cachedFactory.Abort();
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    cachedFactory.Abort();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// If the process is not answering, tries to start it first. StartConnectionClient may
        /// throw, or may return without launching in modes where launching is suppressed; the
        /// channel is then built anyway.
        /// </summary>
        private ILicenseAuthService GetAPIServiceClient()
        {
            if (!IsRunning())
            {
                StartConnectionClient();
            }

            return GetAPIServiceClient_Base();
        }

        private T MakeAPIServiceCall<T>(Action verificationRoutine, ClientAPICallDelegate<T> callDelegate)
        {
            // Default policy is 12 attempts, 5 seconds apart, so roughly a minute before an
            // unreachable endpoint is reported.
            return MakeAPIServiceCall(verificationRoutine, callDelegate, 12, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// The verification routine runs once, outside the retry, so its exceptions reach the
        /// caller unwrapped. Each attempt opens a new channel and closes it in the finally block
        /// even when the call fails. Errors that escape the retry become plain Exception: a service
        /// ApiFault as "code message", and anything else, including an endpoint still missing after
        /// all retries, as the full exception text.
        /// </summary>
        private T MakeAPIServiceCall<T>(Action verificationRoutine, ClientAPICallDelegate<T> callDelegate, int numberOfRetries, TimeSpan retryInterval)
        {
            if (verificationRoutine != null)
            {
                verificationRoutine();
            }

            try
            {
                return Retry.Do<T, EndpointNotFoundException>(() =>
                {
                    // A fresh channel per attempt, so a faulted channel from a failed attempt is
                    // never reused.
                    ILicenseAuthService client = GetAPIServiceClient();
                    try
                    {
                        return callDelegate(client);
                    }
                    finally
                    {
                        if (client != null)
                        {
                            try
                            {
                                ((ICommunicationObject)client).Close();
                                ((IDisposable)client).Dispose();
                                client = null;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }, retryInterval, numberOfRetries);
            }
            catch (FaultException<ApiFault> fault)
            {
                s_logger.ErrorFormat("{0}() ConnectClientFault: {1} - {2}", new StackFrame(1).GetMethod().Name, fault.Detail.Code, fault.Detail.Message);
                throw new Exception(string.Format("{0} {1}", fault.Detail.Code, fault.Detail.Message));
            }
            catch (EndpointNotFoundException notFound)
            {
                string message = "APIService not currently running.";
                s_logger.ErrorFormat("{0}(): " + message, MethodBase.GetCurrentMethod().Name);
                throw new Exception(notFound.ToString());
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("{0}(): " + ex.Message, MethodBase.GetCurrentMethod().Name);
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Requires both a resolvable executable path and an accepted version. It can throw
        /// FileNotFoundException from GetClientLocation rather than return false.
        /// </summary>
        public bool IsDesktopClientApiInstalled()
        {
            return !string.IsNullOrEmpty(GetClientLocation()) && ValidCCVersion();
        }

        /// <summary>
        /// Stricter than IsRunning_Base: after the install and wait-handle checks it makes a real
        /// IsUserSessionActive round trip on a new channel. The answer is ignored; only whether the
        /// call completes matters, and any exception makes the result false. Failures are throttled
        /// to one log line per 999 ms per distinct message.
        /// </summary>
        public bool IsRunning()
        {
            if (IsServerModeAndSYSTEM())
            {
                return false;
            }

            if (!IsDesktopClientApiInstalled())
            {
                LogStagger("IsRunning: IsDesktopClientApiInstalled returned false", 999);
                return false;
            }

            bool running = IsRunning_Base();
            if (!running)
            {
                LogStagger("IsRunning: IsRunning_Base returned false", 999);
                return false;
            }

            ILicenseAuthService client = GetAPIServiceClient_Base();
            try
            {
                client.IsUserSessionActive();
            }
            catch (EndpointNotFoundException e)
            {
                LogStagger("IsRunning: EndpointNotFoundException, returning false. Exceptions: " + e.PrintAllExceptions(), 999);
                running = false;
            }
            catch (Exception e)
            {
                LogStagger("IsRunning: Exception: " + e.PrintAllExceptions() + ", returning false", 999);
                running = false;
            }
            finally
            {
                if (client != null)
                {
                    try
                    {
                        ((ICommunicationObject)client).Close();
                        ((IDisposable)client).Dispose();
                        client = null;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return running;
        }

        /// <summary>
        /// Runs before every MakeAPIServiceCall attempt sequence. It refuses SYSTEM callers when
        /// NamedKeySYSTEMProcessEnabled is set outside server mode, requires an installed client
        /// and starts the process when it does not answer. The stack frame two levels up is logged
        /// to show which wrapper triggered the check.
        /// </summary>
        private void VerifyConnection()
        {
            s_logger.Trace($"{MethodBase.GetCurrentMethod().Name} called from {new StackFrame(2, true).GetMethod().Name}.");

            if (MachineConfiguration.NamedKeySYSTEMProcessEnabled && !MachineConfiguration.ServerModeEnabled && MachineConfiguration.IsSystemAccount())
            {
                s_logger.Warn("VerifyConnection stopped because Connection Client does not run as SYSTEM process");
                throw new Exception("Connection Client does not run as SYSTEM process");
            }

            if (!IsDesktopClientApiInstalled())
            {
                throw new Exception("Connection Client API not installed.");
            }

            if (!IsRunning())
            {
                s_logger.Debug("Connection Client not running, attempting to start.");
                StartConnectionClient();
            }
        }

        public bool IsServerModeAndSYSTEM()
        {
            return m_ServerModeAndSystem;
        }

        /// <summary>
        /// Same guard as the other public wrappers: when launching is disabled, or the caller is
        /// SYSTEM in server mode, the service is only queried if it already answers, and otherwise
        /// false is returned. For SYSTEM in server mode IsRunning is always false, so this returns
        /// false without any call.
        /// </summary>
        public bool IsUserSessionActive()
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return false;
                }
            }
            return MakeAPIServiceCall(VerifyConnection, (client) => client.IsUserSessionActive());
        }

        /// <summary>
        /// Sends a refresh_token grant to the federated authentication token endpoint. The cached
        /// refresh token is replaced by the one in the response, but its expiration is left
        /// unchanged. The POST is awaited synchronously through Result. A missing refresh token, an
        /// empty response, a missing JSON key or any other error gives an empty string.
        /// </summary>
        public virtual string ProcessOIDCRefresh()
        {
            try
            {
                if (string.IsNullOrEmpty(m_cachedRefreshToken))
                {
                    s_logger.Error("OIDC ProcessOIDCRefresh Could not retrieve refresh token");
                    return string.Empty;
                }

                var oidcClientConfig = GetOIDCConfig();
                string tokenUrl = URLManager.GetIMSFederatedAuthenticationUrl() + "connect/token";

                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("grant_type", "refresh_token"),
                    new KeyValuePair<string, string>("client_id", oidcClientConfig.ClientId ?? ""),
                    new KeyValuePair<string, string>("refresh_token", m_cachedRefreshToken ?? ""),
                    new KeyValuePair<string, string>("scope", oidcClientConfig.Scope ?? "")
                });

                string responseContent = RequestHelper.MakePostRequest(tokenUrl, content).Result;
                if (string.IsNullOrEmpty(responseContent))
                {
                    s_logger.Error("OIDC ProcessOIDCRefresh Could not retrieve access token");
                    return string.Empty;
                }

                s_logger.Debug("OIDC ProcessOIDCRefresh Token Request Response Received");
                var tokenResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseContent);
                s_logger.Debug("access_token deserialized");

                m_cachedRefreshToken = tokenResponse["refresh_token"] as string;
                return tokenResponse["access_token"] as string;
            }
            catch (Exception e)
            {
                s_logger.Error("Error in ProcessOIDCRefresh", e.PrintAllExceptions());
                return string.Empty;
            }
        }

        /// <summary>
        /// The redirect response may be a full absolute URI or a bare query string; in both cases
        /// the "code" parameter is extracted. The code is exchanged together with the PKCE verifier
        /// that matches the challenge sent to the service. On success the refresh token is cached
        /// with an expiration 30 days from now.
        /// </summary>
        public virtual string ProcessAuthResponse(string response, OidcClientConfig oidcConfig, string pkceVerifier)
        {
            try
            {
                s_logger.Debug("Response from authorize endpoint received");
                if (string.IsNullOrEmpty(response))
                {
                    s_logger.Error("empty response back from callback (server)");
                    return string.Empty;
                }

                Uri responseUri = null;
                string code = Uri.TryCreate(response, UriKind.Absolute, out responseUri)
                    ? HttpUtility.ParseQueryString(responseUri.Query)["code"]
                    : HttpUtility.ParseQueryString(response)["code"];

                if (string.IsNullOrEmpty(code))
                {
                    s_logger.Error("Cannot proceed.  Could not find 'code' param");
                    return string.Empty;
                }

                string tokenUrl = URLManager.GetIMSFederatedAuthenticationUrl() + "connect/token";

                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("grant_type", "authorization_code"),
                    new KeyValuePair<string, string>("client_id", oidcConfig.ClientId ?? ""),
                    new KeyValuePair<string, string>("code", code ?? ""),
                    new KeyValuePair<string, string>("redirect_uri", oidcConfig.RedirectUri ?? ""),
                    new KeyValuePair<string, string>("code_verifier", pkceVerifier ?? "")
                });

                string responseContent = RequestHelper.MakePostRequest(tokenUrl, content).Result;
                if (string.IsNullOrEmpty(responseContent))
                {
                    s_logger.Error("OIDC ProcessAuthResponse Could not retrieve access token");
                    return string.Empty;
                }

                s_logger.Debug("OIDC ProcessAuthResponse Token Request Response Received");
                var tokenResponse = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseContent);
                s_logger.Debug("access_token deserialized");

                m_cachedRefreshToken = tokenResponse["refresh_token"] as string;
                m_cachedRefreshTokenExpiration = DateTime.Now.AddDays(30);
                return tokenResponse["access_token"] as string;
            }
            catch (Exception e)
            {
                s_logger.Error("Error processing auth callback response", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// One-shot timer that clears both token caches after a random delay between 480,000 and
        /// 3,360,000 ms, that is 8 to 56 minutes, so that clients that left CFS mode together do
        /// not all re-authenticate at once. The callback disposes its own timer and completes the
        /// awaited task even if clearing throws.
        /// </summary>
        private async Task RunExpirationTimerAsync()
        {
            var tcs = new TaskCompletionSource<bool>();
            var rand = new Random();
            int delay = rand.Next(480000, 3360000);
            s_logger.Debug($"RunExpirationTimerAsync will clear tokens in {delay} milliseconds");

            Timer timer = null;
            timer = new Timer(_ =>
            {
                try
                {
                    s_logger.Debug($"RunExpirationTimerAsync ClearCachedTokens was called at {DateTime.Now:HH:mm:ss.fff}");
                    ClearCachedTokens();
                }
                catch (Exception e)
                {
                    s_logger.Debug("RunExpirationTimerAsync Exception in timer callback: " + e.Message);
                }
                finally
                {
                    timer?.Dispose();
                    tcs.SetResult(true);
                }
            }, null, delay, Timeout.Infinite);

            await tcs.Task;
        }

        /// <summary>
        /// Starts a listener thread to handle protocol file and return the data
        /// </summary>
        /// <returns></returns>
        public virtual string GetUserSecurityToken(string relyingParty)
        {
            // Order of resolution: CFS mode returns only cached tokens or null; otherwise a
            // once-per-process session restore runs, then a cached or newly obtained OIDC token is
            // tried, and SAML is the fallback. Everything after the CFS and mode checks runs under
            // m_singleRequest, so concurrent callers wait through any interactive flow and random
            // sleeps.
            LogStagger($"CCLicenseClient GetUserSecurityToken called", 1000);

            if (IsCFSActive())
            {
                //cloud front

                if (ValidateCachedOIDCToken())
                {
                    LogStagger("Using cached OIDC token", 1000);
                    return m_cachedToken;
                }

                if (ValidateCachedSAMLToken())
                {
                    LogStagger("Using cached SAML token", 1000);
                    return m_cachedSAMLToken;
                }

                LogStagger("CFS on, CCLicenseClient GetUserSecurityToken returning null", 1000);
                m_CFSWasOn = true;


                return null;//cloudfront replaces sign in so just return null
            }

            // With launching disabled, or as SYSTEM in server mode, null is returned unless the
            // service already answers.
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return null;
                }
            }

            if (firstPass)
            {
                // Double-checked: the outer test avoids the lock once the restore has run, and the
                // inner test stops two fast concurrent first calls from both restoring.
                lock (m_singleRequest)
                {
                    //if they called twice fast we still only want first pass once
                    if (firstPass)
                    {
                        s_logger.Trace("Initial process pass of GetUserSecurityToken");

                        SessionPersistanceCheck();
                        firstPass = false;
                    }
                }
            }



            lock (m_singleRequest)
            {
                // First call after CFS mode turned off: waits 5 to 300 seconds, then schedules a
                // cache clear 8 to 56 minutes later in the background, spreading the load when
                // many clients switch at the same time.
                if (m_CFSWasOn)
                {
                    m_CFSWasOn = false;
                    StaggeredDelay();
                    Task.Run(() => RunExpirationTimerAsync());
                }




                if (NotForceSAML())
                {
                    LogStagger($"CCLicenseClient GetUserSecurityToken OIDC flow", 1000);

                    if (ValidateCachedOIDCToken())
                    {
                        LogStagger("Using cached OIDC token", 1000);
                        return m_cachedToken;
                    }

                    // After more than 3 OIDC failures in this process, a valid SAML token is
                    // returned before another interactive OIDC attempt is made.
                    if (m_OIDCFailureCount > 3 && ValidateCachedSAMLToken())
                    {//fallback to SAML if we have failed more than 3 times in the session for OIDC fallback
                        LogStagger("Using cached SAML token", 1000);
                        return m_cachedSAMLToken;
                    }



                    // Scopes sent to the service to start the request; the same names appear in
                    // the scope string of GetOIDCConfig used for token refresh.
                    var scopes = new List<string>
                        {"openid",
                        "profile",
                        "email",
                        "offline_access",
                        "entitlement-policy-service-2576",
                        "evaluation-entitlement-service" ,
                        "entitlement-search-service-2576" ,
                        "ulas-log-location-2728"          ,
                        "ulas-realtime-log-posting-2733"  ,
                        "ulas-alerting-2720"              ,
                        "ulas-checkout-2722"              ,
                        "ulas-access-key-2721"            
                        };

                    string token = string.Empty;
                    var oidcClientConfig = GetOIDCConfig();

                    // 32 random bytes, base64url-encoded, given both to the callback server and to
                    // the service request, so that the callback can be matched to this request.
                    var state = PKCEExtensions.Base64UrlEncode(PKCEGenerator.CreateRandomFilledByteArray(32));

                    // The verifier stays in this process for the code exchange; only the challenge
                    // is sent to the service.
                    var pkce = PKCEGenerator.Generate();


                    // The callback server starts before the token request is initiated so that a
                    // fast redirect is not missed. The token is written through the closure by
                    // ProcessAuthResponse.
                    var task = Task.Run(async () =>
                    {
                        s_logger.Debug("Running callback manager");
                        var response = await RunServer(state);

                        token = ProcessAuthResponse(response, oidcClientConfig, pkce.Verifier);
                    });

                    // Asks the service to start the browser-based sign-in with the client id,
                    // scopes, redirect URI, PKCE challenge and state. It goes through the usual
                    // verification and retry path.
                    var inititated = MakeAPIServiceCall(VerifyConnection, (client) => client.InitiateTokenRequest(oidcClientConfig.ClientId, scopes, "com-bentley-YOUR-APP-ID://desktop", pkce.Challenge, state));

                    if (inititated)
                    {
                        s_logger.Trace("InitiateTokenRequest returned true, setting up Callback server for protocol handler ");

                        // Waits at most 10 seconds for the redirect and code exchange. On timeout
                        // the token is still empty when read below, so the code falls through to
                        // SAML.
                        var waited = task.Wait(TimeSpan.FromSeconds(10));
                        if (!waited)
                        {
                            s_logger.Error("Timeout occurred in CallbackServer / ProcessAuthResponse -- fallback to SAML");
                        }
                    }
                    else
                    {
                        s_logger.Error("Failed to initiate token request or it returned false -- fallback to SAML");
                        task.Wait(1); // have to do a brief wait or it only shuts down at the next timeout interval
                    }


                    if (!string.IsNullOrEmpty(token))
                    {
                        // Caching under m_tokenLock keeps ValidateCachedOIDCToken in other threads
                        // from seeing a half-written cache.
                        lock (m_tokenLock)
                        {
                            s_logger.Debug("OIDC token request completed successfully returning token");
                            CacheOIDCToken(token);
                            m_OIDCFailureCount = 0;
                            return token;
                        }
                    }

                    // Interlocked increment because the counter is static; it is also read without
                    // m_tokenLock.
                    System.Threading.Interlocked.Increment(ref m_OIDCFailureCount);

                    s_logger.Warn("Empty token string, will now fallback to SAML - count " + m_OIDCFailureCount.ToString());

                    var rand = new Random();
                    // Random 50 to 8000 ms pause, made while still holding m_singleRequest, before
                    // the SAML fallback, so that many failing clients do not hit the service at
                    // the same moment.
                    int delay = rand.Next(50, 8000); // delay between 50ms and 8s

                    s_logger.Trace($"OIDC transfer token failure Waiting for {delay / 1000.0} seconds before retry.");
                    Thread.Sleep(delay);
                }


                LogStagger($"CCLicenseClient GetUserSecurityToken SAML flow", 1000);


                if (ValidateCachedSAMLToken())
                {
                    LogStagger("Using cached SAML token", 1000);
                    return m_cachedSAMLToken;
                }

                // Delegated SAML token for the caller's relying party. It is cached under the SAML
                // lock inside the retried call; an empty token is returned but not cached.
                return MakeAPIServiceCall(VerifyConnection, (client) =>
                {
                    var token = client.GetDelegateSecurityToken(relyingParty);

                    lock (m_tokenLockSAML)
                    {
                        CacheSAMLToken(token);
                    }

                    return token;
                });
            }

        }

        private static string RetrieveDataProtectedString(string value, ILog logger = null)
        {
            // Thin wrappers over Security's protect and unprotect helpers, used for the
            // refresh-token row in SQLite.
            return Security.RetrieveDataProtectedString(value, logger);
        }
        private static string DataProtectString(string value, ILog logger = null)
        {
            return Security.DataProtectString(value, logger);
        }

        /// <summary>
        /// Restores a sign-in from an earlier process. It reads the protected row that
        /// CacheOIDCToken writes as "refreshToken|userId|expiration" and loads the fields only when
        /// there are exactly three parts. After a 2-second pause, it refreshes only if a user
        /// session is active and the signed-in user matches the stored one. Every failure is logged
        /// and ignored, and token lookup then continues normally.
        /// </summary>
        public virtual void SessionPersistanceCheck()
        {
            try
            {
                string data;

                using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    data = connection.QueryFirstOrDefault<string>("SELECT Value FROM Settings WHERE Key = 'RefreshTokenData'");
                    data = RetrieveDataProtectedString(data, s_logger);
                    if (!string.IsNullOrEmpty(data))
                    {
                        var parts = data.Split('|');
                        if (parts.Length == 3)
                        {
                            m_cachedRefreshToken = parts[0];
                            m_cachedUser = new Guid(parts[1]);
                            // The expiration was written with the default DateTime string form in
                            // CacheOIDCToken and is parsed here with the current culture; a parse
                            // failure ends in the catch below.
                            m_cachedRefreshTokenExpiration = DateTime.Parse(parts[2]);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(data))
                {
                    Thread.Sleep(2000);//just in case login is still in progress
                    // GetUserID may itself clear both caches, including the refresh token just
                    // restored, when the service reports a different user.
                    if (IsUserSessionActive() && m_cachedUser == GetUserID())
                    {
                        s_logger.Trace("First time refresh from GetUserSecurityToken starting TryRefreshOIDC");
                        var refreshed = TryRefreshOIDC();
                        s_logger.Trace("First time refresh from GetUserSecurityToken completed TryRefreshOIDC with success: " + refreshed.ToString());
                    }
                    else
                    {
                        s_logger.Trace("First time refresh - Not logged in or user does not match -- will fallback to normal workflow");
                    }
                }
                else
                {
                    s_logger.Trace("First time refresh - No data or invalid data in DB -- will fallback to normal workflow");
                }
            }
            catch (Exception e)
            {
                s_logger.Error("Error in SessionPersistanceCheck", e.PrintAllExceptions());
            }
        }

        /// <summary>
        /// Builds OIDC client config
        /// </summary>
        /// <returns></returns>
        private static OidcClientConfig GetOIDCConfig()
        {
            // Region code 102 selects a separate client id; every other region, including the
            // default region 1, uses the other one. The redirect URI matches the one passed to
            // InitiateTokenRequest.
            int regionCode = UrlCache.GetBUDDIRegionCode();

            string clientId;
            if (regionCode == 102)
            {
                clientId = "YOUR_QA_CLIENT_ID";
            }
            else
            {
                clientId = "YOUR_CLIENT_ID";
            }

            var oidcClientConfig = new OidcClientConfig()
            {
                ClientId = clientId,
                RedirectUri = "com-bentley-YOUR-APP-ID://desktop",
                Scope = "openid email profile offline_access " +
                        "entitlement-policy-service-2576  " +
                        "evaluation-entitlement-service " +
                        "entitlement-search-service-2576 " +
                        "ulas-log-location-2728 " +
                        "ulas-realtime-log-posting-2733 " +
                        "ulas-alerting-2720 " +
                        "ulas-checkout-2722 " +
                        "ulas-access-key-2721"
            };
            return oidcClientConfig;
        }

        /// <summary>
        /// Will run callback server, For Abstraction purpose
        /// </summary>
        /// <param name="state"></param>
        public virtual async Task<string> RunServer(string state)
        {
            // Runs a local callback server bound to this state and returns its raw response, which
            // ProcessAuthResponse then parses for the authorization code.
            var response = await (new CallbackServer(state).RunServer());
            return response;
        }



        /// <summary>
        /// Checks to see if SAML is to be forced
        /// </summary>
        /// <returns></returns>
        /// <remarks>Abstraction Support</remarks>
        public virtual bool NotForceSAML()
        {
            // Inverted so that the OIDC branch in GetUserSecurityToken reads as a positive test.
            return !MachineConfiguration.ForceSAML();
        }

        /// <summary>
        /// Sets the OIDC token caching variables
        /// </summary>
        /// <param name="token"></param>
        public virtual void CacheOIDCToken(string token)
        {
            // Parses the token, derives its local-time expiration and the user from the "sub"
            // claim, then saves the current refresh token, user and refresh expiration as one
            // protected row. INSERT OR REPLACE keeps a single RefreshTokenData row. Fields are
            // assigned in order, so an exception partway through leaves the earlier ones set;
            // errors are only logged.
            try
            {
                m_cachedDecryptedToken = DecryptToken(token);
                m_cachedToken = token;
                m_cachedTokenExpiration = GetOIDCTokenExpiration();
                m_cachedUser = GetOIDCTokenUser();

                var data = m_cachedRefreshToken + "|" + m_cachedUser + "|" + m_cachedRefreshTokenExpiration;
                data = DataProtectString(data, s_logger);

                using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    var command = connection.CreateCommand();
                    command.CommandText = "INSERT OR REPLACE INTO Settings (Key, Value) VALUES ('RefreshTokenData', @refreshTokenData)";

                    command.Parameters.AddWithValue("@refreshTokenData", data);

                    connection.Open();
                    command.ExecuteNonQuery();
                    connection.Close();

                }



            }
            catch (Exception e)
            {
                s_logger.Error("Error caching OIDC token", e);
            }
        }

        private void CacheSAMLToken(string samlToken)
        {
            try
            {
                if (!string.IsNullOrEmpty(samlToken))
                {
                    // ValidTo is in UTC; converting it to local time matches the DateTime.Now
                    // comparison in isTokenExpired.
                    m_cachedSAMLDecryptedToken = DecryptToken(samlToken);
                    m_cachedSAMLToken = samlToken;
                    m_cachedSAMLTokenExpiration = m_cachedSAMLDecryptedToken.ValidTo.ToLocalTime();
                    // Resolving the user is a network lookup; a failure gives Guid.Empty without
                    // discarding the cached token.
                    m_cachedSAMLUser = GetSAMLUserInfo();
                }
            }
            catch (Exception e)
            {
                s_logger.Error("Error caching SAML token", e);
            }


        }

        /// <summary>
        /// Blocks the calling thread, which holds m_singleRequest, for a random 5 to 300 seconds.
        /// </summary>
        public virtual void StaggeredDelay()
        {
            var rand = new Random();
            var delay = rand.Next(5000, 300000);
            s_logger.Trace($"CFS off first request Waiting for {delay / 1000.0} seconds.");
            Thread.Sleep(delay);
        }


        /// <summary>
        /// Serializes the cached SAML token to XML, deserializes it through a helper bound to the
        /// search service URL, and looks up the user. Any failure returns Guid.Empty.
        /// </summary>
        public Guid GetSAMLUserInfo()
        {
            try
            {
                var tokenString = RESTAuthHelper.GetTokenXmlString(m_cachedSAMLDecryptedToken);
                using (var helper = new RESTAuthHelper(URLManager.GetIMSSearchServiceUrl()))
                {
                    IMSUserInfo userInfo = SearchAPIHelper.GetIMSUserInfo(helper.DeserializeToken(tokenString));
                    return new Guid(userInfo.UserId);
                }
            }
            catch
            {
                s_logger.Trace("Invalid SAML token --- returning null for IMSUserInfo");
                return default(Guid);
            }
        }
        private Guid GetOIDCTokenUser()
        {
            // Takes the first "sub" claim of the cached OIDC token and parses it as a Guid; a
            // missing claim or a non-Guid value throws, which CacheOIDCToken catches.
            return new Guid(((m_cachedDecryptedToken as OidcSecurityToken).Claims.FirstOrDefault(_ => _.Type == "sub") as Claim)?.Value);
        }

        private DateTime GetOIDCTokenExpiration()
        {
            return m_cachedDecryptedToken.ValidTo.ToLocalTime();
        }

        /// <summary>
        /// Checks if oidc cached token is still valid
        /// </summary>
        /// <returns>cachedTokenValid</returns>
        /// <remarks>Abstraction Support</remarks>
        public virtual bool ValidateCachedOIDCToken()
        {
            // A null token is invalid. An unexpired token is accepted without checking which user
            // it belongs to. An expired token is refreshed, and after a successful refresh the
            // user is checked against the service. A failed refresh or a user mismatch clears the
            // whole OIDC cache, including the refresh token. The refresh network call runs while
            // m_tokenLock is held.
            lock (m_tokenLock)
            {
                try
                {
                    if (m_cachedToken == null)
                    {
                        return false;
                    }

                    if (isTokenExpired(true))
                    {
                        var refreshed = TryRefreshOIDC();
                        if (refreshed)
                        {
                            if (!doesTokenBelongToCurrentUser(true))
                            {
                                ResetCachedOIDCToken();
                                return false;
                            }

                            return true;
                        }
                        else
                        {
                            ResetCachedOIDCToken();
                            return false;
                        }

                    }
                }
                catch (Exception e)
                {
                    s_logger.Error("Error validating cached OIDC token", e);
                    return false;
                }


                return true;
            }
        }

        /// <summary>
        /// Refuses without a refresh token or when the stored refresh expiration plus 29 days is
        /// already past. Otherwise it calls ProcessOIDCRefresh and caches the new access token,
        /// which also rewrites the persisted row. Only a non-empty token counts as success.
        /// </summary>
        public virtual bool TryRefreshOIDC()
        {
            s_logger.Trace("Attempting to refresh OIDC token");
            if (m_cachedRefreshToken == null)
            {
                s_logger.Warn("No refresh token in place, cannot refresh OIDC token");
                return false;
            }

            if (m_cachedRefreshTokenExpiration.AddDays(29) < DateTime.Now)
            {
                s_logger.Warn("Refresh token expired, cannot refresh OIDC token");
                return false;
            }

            try
            {
                string token = ProcessOIDCRefresh();

                if (string.IsNullOrEmpty(token))
                {
                    s_logger.Warn("Refresh token request failed, cannot refresh OIDC token");
                    return false;
                }
                CacheOIDCToken(token);
                return true;
            }
            catch (Exception e)
            {
                s_logger.Error("Error refreshing OIDC token", e.PrintAllExceptions());
                return false;
            }
        }

        /// <summary>
        /// Checks if SAML cached token is still valid
        /// </summary>
        /// <returns></returns>
        /// <remarks>Abstraction Support</remarks>
        public virtual bool ValidateCachedSAMLToken()
        {
            // SAML tokens are never refreshed: once past their local-time expiration they are
            // dropped, and GetUserSecurityToken then requests a new one.
            lock (m_tokenLockSAML)
            {
                try
                {
                    if (m_cachedSAMLToken == null)
                    {
                        return false;
                    }

                    if (isTokenExpired(false))
                    {
                        ResetCachedSAMLToken();
                        return false;
                    }
                }
                catch (Exception e)
                {
                    s_logger.Error("Error validating cached SAML token", e);
                    return false;
                }

                return true;
            }

        }

        /// <summary>
        /// Also drops the refresh token, so the next OIDC token needs the full interactive flow.
        /// The persisted SQLite row is not touched.
        /// </summary>
        static void ResetCachedOIDCToken()
        {
            m_cachedToken = null;
            m_cachedDecryptedToken = null;
            m_cachedUser = Guid.Empty;
            m_cachedTokenExpiration = DateTime.MinValue;
            m_cachedRefreshToken = null;
            m_cachedRefreshTokenExpiration = DateTime.MinValue;
        }

        static void ResetCachedSAMLToken()
        {
            m_cachedSAMLToken = null;
            m_cachedSAMLDecryptedToken = null;
            m_cachedSAMLUser = Guid.Empty;
            m_cachedSAMLTokenExpiration = DateTime.MinValue;
        }

        /// <summary>
        /// Tries the SAML-style deserializer first and then the OIDC JWT parser, each failure being
        /// swallowed. The result is null when neither parser accepts the string; callers that read
        /// ValidTo on it then throw inside their own catch blocks.
        /// </summary>
        SecurityToken DecryptToken(string token)
        {
            SecurityToken decryptedToken = null;

            try
            {
                decryptedToken = new RESTAuthHelper(RelyingParty).DeserializeToken(token);
                JwtOIDCToken = false;
            }
            catch { }

            if (decryptedToken == null)
            {
                try
                {
                    decryptedToken = new OidcSecurityToken(token);
                    JwtOIDCToken = true;
                }
                catch { }

            }

            return decryptedToken;
        }

        /// <summary>
        /// Compares the cached user with the service's current user. GetUserID is a service call
        /// that may itself clear the caches when the user has changed.
        /// </summary>
        private bool doesTokenBelongToCurrentUser(bool isOIDC)
        {
            if (isOIDC)
            {
                return (m_cachedUser == GetUserID());
            }
            else
            {
                return (m_cachedSAMLUser == GetUserID());
            }
        }

        private bool isTokenExpired(bool isOIDC)
        {
            if (isOIDC)
            {
                // The strict less-than means a token expiring exactly now still counts as valid. A
                // reset cache holds MinValue, so it always counts as expired.
                if (m_cachedTokenExpiration < DateTime.Now)
                {
                    //attempt to refresh it
                    return true;
                }
            }
            else
            {
                if (m_cachedSAMLTokenExpiration < DateTime.Now)
                {
                    //attempt to refresh it
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns an empty string instead of a culture name when the service cannot be reached in
        /// the restricted modes.
        /// </summary>
        public String GetCurrentCulture()
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return "";
                }
            }
            return MakeAPIServiceCall(VerifyConnection, (client) => client.GetCurrentCulture());
        }

        public bool ShowLoginWindow(IntPtr parentWindowHandle, bool showSignInWarning)
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return false;
                }
            }
            // The service is given 5 minutes for the login dialog, shown over the caller's parent
            // window.
            return MakeAPIServiceCall(VerifyConnection, (client) => client.ShowLoginWindow(parentWindowHandle, showSignInWarning, TimeSpan.FromMinutes(5)));
        }

        /// <summary>
        /// Returns Guid.Empty without a call in the restricted modes when the service does not
        /// answer. When the service reports a user that matches neither cached user, and at least
        /// one cache holds a user, both caches are cleared. For example, with A cached for OIDC,
        /// nothing cached for SAML and B returned, both caches are cleared; a later call returning
        /// B again clears nothing.
        /// </summary>
        public Guid GetUserID()
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return Guid.Empty;
                }
            }
            return MakeAPIServiceCall(VerifyConnection, (client) =>
                                      {
                                          Guid userId = client.GetUserID();

                                          if (m_cachedUser != userId && m_cachedSAMLUser != userId)
                                          {
                                              //new user login
                                              if (m_cachedUser != Guid.Empty || m_cachedSAMLUser != Guid.Empty)
                                              {
                                                  //someone changed from cached user to new
                                                  ClearCachedTokens();
                                              }
                                          }

                                          return userId;
                                      });
        }

        public Guid SelectProjectDialog(IntPtr parentWindow)
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return Guid.Empty;
                }
            }
            return MakeAPIServiceCall(VerifyConnection, (client) => client.SelectProjectDialog(parentWindow));
        }

        /// <summary>
        /// Falls back to region 1 in the restricted modes when the service does not answer, which
        /// is the region DatabaseFile maps to the unsuffixed file name.
        /// </summary>
        public int GetBuddiRegion()
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return 1;
                }
            }
            return MakeAPIServiceCall(VerifyConnection, (client) => client.GetBuddiRegion());
        }

        /// <summary>
        /// Void service call wrapped to return 0 so it fits ClientAPICallDelegate; skipped without
        /// error in the restricted modes when the service does not answer.
        /// </summary>
        public void NotifyTrialProductStarted(int productId, string productName, DateTime trialEnd)
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return;
                }
            }
            MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                client.NotifyTrialProductStarted(productId, productName, trialEnd);
                return 0;
            });
        }
        /// <summary>
        /// Same wrapper pattern as NotifyTrialProductStarted; the product list is passed to the
        /// service as it is.
        /// </summary>
        public void NotifyActiveProducts(List<Product> products)
        {
            if (MachineConfiguration.CCNeverLaunch || IsServerModeAndSYSTEM())
            {
                var isRunning = this.IsRunning();
                if (!isRunning)
                {
                    return;
                }
            }
            MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                client.NotifyActiveProducts(products);
                return 0;
            });
        }

        /// <summary>
        /// With isLogin true and the service still reporting the cached OIDC user, both caches are
        /// kept; with isLogin false the user lookup is skipped by short-circuit evaluation and both
        /// caches are always cleared. GetUserID calls this method with the default false, so the
        /// two never recurse into each other.
        /// </summary>
        public void ClearCachedTokens(bool isLogin = false)
        {
            if (isLogin && m_cachedUser == GetUserID())
            {
                return;
            }

            ResetCachedOIDCToken();
            ResetCachedSAMLToken();
        }

    }
}
