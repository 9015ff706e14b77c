/*
 * Keeps one process-wide license manager that builds an Autofac container from the Autofac modules
 * in the assemblies already loaded into the AppDomain, and resolves every service from that
 * container each time it is needed. GetManager creates the single instance under ManagerLock, and
 * its constructor runs Initialize, which builds the container and must finish before any service
 * property is read. Initialize then starts the background heartbeats and usage check and launches
 * the cache and policy refreshes. Authentication events from the authentication provider pass
 * through CcAuthenticatorOnAuthEvents, which records Connection Client usage, appends feature rows
 * to a CSV upload file and forwards the event. ResetManager stops everything, clears state and
 * disposes the container, so the next GetManager builds a new instance.
 */
using Autofac;

namespace Bentley.Licensing.LicenseManagement
{
    using System;
    using System.Linq;
    using System.Security;
    using System.Security.Permissions;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Globalization;

    //For ULAS posting
    using Bentley.UsageLogging.Client;
    using Bentley.UsageLogging.ApiContracts.InfoService;
    using System.Threading.Tasks;
    using System.Text;
    using System.IO;
    using Microsoft.Win32;
    using static ConfigurationSettingKeys;
    using Bentley.Discovery.Buddi.Client;
    using Bentley.Cloud.ThickClient;
    using Bentley.Cloud.ThickClient.Util;
    using System.Threading;
    using global::Common.Logging;
    using Bentley.Licensing.Database;
    using Bentley.Licensing.CloudServices.Interfaces;
    using Bentley.Entitlement.Gateway.Client;
    using Bentley.Licensing.LicenseManagement.Interfaces;
    using Bentley.Licensing.LicenseManagement.Providers;
    using Bentley.Licensing.ServiceUI;
    using Bentley.Licensing.ServiceUI.ViewModel;

    using static Bentley.Licensing.Common.QuickLogger;
    using Bentley.Licensing.Common;
    using Bentley.Licensing.LicenseManagement.Utils;
    using Newtonsoft.Json.Linq;
    using System.Diagnostics;
    using System.Runtime.Remoting.Contexts;
    using Bentley.Licensing.Client.API.Utils;
    using ApplicationHeartbeatMapEntry = Bentley.Licensing.Common.ApplicationHeartbeatMapEntry;
    using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
    using System.Reflection;

    //the main class
    public partial class LicenseManager : IDisposable
    {
        //singleton
        private static volatile LicenseManager m_manager;
        /// <summary>
        /// The heartbeats are static, so they belong to the type rather than to an instance.
        /// Initialize creates and starts them, and ResetManager stops, disposes and nulls each one.
        /// </summary>
        private static UsageHeartbeat m_usageHeartbeat;
        private static ColdUsageHeartbeat m_coldUsageHeartbeat;
        private static HousekeepingHeartbeat m_housekeepingHeartbeat;
        private static FeatureTrackingHeartbeat m_featureHeartbeat;
        private static MiscTasksHeartbeat m_miscHeartbeat;

        //feature cache
        private readonly AsyncLock _fetchingFeatureStrings = new AsyncLock();   //feature string caching task

        //products cache
        private readonly AsyncLock _fetchingProducts = new AsyncLock();         //product list caching task

        /// <summary>
        /// These caches are keyed by integer. ResetManager sets all three to null instead of
        /// clearing them.
        /// </summary>
        private IDictionary<int, List<string>> s_featureStringsCache;
        private IDictionary<int, ProductsTableResponse> s_productListCache;
        private IDictionary<int, string> s_productNameCache;
        /// <summary>
        /// Initialize creates these three collections after the heartbeats have started, and
        /// ResetManager clears them. usageWindowHndDict is handed out as-is through
        /// GetWindowHandleDict.
        /// </summary>
        private IDictionary<string, DateTime> dialogStaggerDictionary;
        private IDictionary<Guid, Tuple<IntPtr, int>> usageWindowHndDict;
        private IList<string> usageDeferralHistory;
        private const string ServerUserSid = "00000000-0000-0000-0000-000000000000";

        
        /// <summary>
        /// CcMarkFeature sets this after writing its first client-attributes line. Later feature
        /// marks from the same manager instance skip that line.
        /// </summary>
        private bool CCFeaturesSent = false;

        //To accommodate the Connection Client as a product.
        private Guid _connectionClientUsageId = Guid.Empty;
        /// <summary>
        /// CcMarkFeature writes no row at all while _connectionClientUsageId is still Guid.Empty.
        /// </summary>
        private ApplicationHeartbeatMapEntry _connectionClientUsageHeartbeat;
        private Guid _connectionClientUserImsId = Guid.Empty;
        /// <summary>
        /// This is created once per manager instance and written as the sessionId of every
        /// Connection Client CSV row, so rows from one instance can be grouped together.
        /// </summary>
        Guid m_connectionClientSessionId = Guid.NewGuid();

        //For CC authentication events
        public event EventHandler<AuthEventArgs> AuthEvents;

        /// <summary>
        /// Only three exact, case-sensitive names map to handshake features; any other name only
        /// logs a warning. A null featureName throws on Equals. processId is used only to find the
        /// user the feature is recorded against.
        /// </summary>
        public void InternalFeatureTrack(string featureName, int processId)
        {
            s_logger.Debug("Marking feature for " + featureName);
            var userImsId = GetCurrentUserId(processId);
            if (featureName.Equals("IsValidHandShake"))
                _featureTracking.MarkFeature(FeatureTracking.Features.IsValidHandshake, userImsId);
            else if (featureName.Equals("IsValidHandShakeSHA1"))
                _featureTracking.MarkFeature(FeatureTracking.Features.IsValidHandshakeSHA1, userImsId);
            else if (featureName.Equals("IsValidHandShakeSHA256"))
                _featureTracking.MarkFeature(FeatureTracking.Features.IsValidHandshakeSHA256, userImsId);
            else
                s_logger.Warn("Trying to track feature for unregistered FeatureId -- features must be tracked by product via client API -- Service Client API for LC Team use only");
        }

        // Posting services
        public event EventHandler<UsagePostEventArgs> UsagePosted;
        /// <summary>
        /// Every Notify method raises its event with a null sender, except NotifyUsageSkipped.
        /// </summary>
        public event EventHandler<int> ProductShutdown;
        public event EventHandler<DeferredUsageEventArgs> DeferredUsage;
        public event EventHandler UsageHeartbeatSkipped;

        /** @brief Call to signal that usage has been successfully sent to some location, or queued or registered for local sending.
        *
        * Because machine usage ends eventually, it's generally not appropriate to wait for an uploading round-trip before registering
        * something as being sent.  Also, it might not be possible to determine if a round-trip succeeded -- for instance, if the call
        * crosses a DataGateway.  Hence, it might be appropriate for this to be signaled mere fractions of a second after the call to the
        * posting service has returned.
        * @param[in] type   Was the event routed to a sync logging service, or an async service, or both.
        * @param[in] logData    The content of the usage message that was sent.
        */
        public void NotifyUsagePosted(ReportPathType type, UsagePostEvent logData)
        {
            // A successful post resets the usage failure state kept by _usageSentCheck before
            // subscribers are told.
            _usageSentCheck.ClearUsageFailureFlag();
            UsagePosted?.Invoke(null, new UsagePostEventArgs(type, logData));
        }

        public void NotifyUsageDeferred(List<UsageDeferredEvent> usages)
        {
            DeferredUsage?.Invoke(null, new DeferredUsageEventArgs(usages));
        }

        public void NotifyUsageSkipped(DateTime lastBeat)
        {
            // The last heartbeat time is passed as the sender, boxed as a DateTime, so handlers
            // must read it from the sender and not from the event args.
            UsageHeartbeatSkipped?.Invoke(lastBeat, EventArgs.Empty);
        }

        private void CcAuthenticatorOnAuthEvents(object sender, AuthEventArgs authEventArgs)
        {
            if (_machineConfigResolver.ServerModeEnabled)
            {
                return;
            }
            // Check for CC version
            bool valid = false; 
            using (var client = new Bentley.FENLERIO.Licensing.Client.CCLicenseClient())
            {
                var ccBuildVersion = client.GetInstalledVersion();
                if (null != ccBuildVersion && ccBuildVersion > new System.Version(10, 0, 11, 8))
                {
                    valid = true;
                }
            }
            if (!valid) return;

            // Wait blocks the thread that raised the event until TrackConnectionClientUsage
            // completes. That work therefore finishes before the feature is marked and before
            // subscribers are called, and any failure comes out of Wait as an AggregateException.
            Task.Run(async () =>
            {
                await TrackConnectionClientUsage().ConfigureAwait(false);
            }).Wait();

            // For this event the EventData string carries the feature GUID that CcMarkFeature
            // parses.
            if (authEventArgs.EventId == 5) // feature marked event
            {
                CcMarkFeature(authEventArgs.EventData);
            }
            // Lets forward these on so others dont have to subscribe to both AuthC and the LM.
            AuthEvents?.Invoke(sender, authEventArgs);
        }
       
        /// <summary>
        /// The GUID is checked on the caller's thread, and an invalid one returns after a debug
        /// log. The file writing then runs on a background task the caller does not wait for, so
        /// exceptions inside it are caught and logged at Debug level only.
        /// </summary>
        private void CcMarkFeature(string metadata)
        {
            var featureGuidAsString = metadata;

            s_logger.Debug("CcMarkFeature => featureGuidAsString = " + featureGuidAsString);

            Guid featureGuid;
            if (!Guid.TryParse(featureGuidAsString, out featureGuid))
            {
                s_logger.Debug("CcMarkFeature => Invalid feature Guid specified");
                return;
            }
            Task.Factory.StartNew(() =>
            {
                int productId = CONNECTION_CLIENT_PID;
                try
                {
                    // To be called after Authentication event succeeds/fails
                    if (_connectionClientUsageId == Guid.Empty) return;
                    // The stored usage record supplies the version, feature string, user SID, IMS
                    // id and project id that are written into both CSV lines.
                    var data = _dbManager.GetUsageInfo(_connectionClientUsageId);

                    DateTime markedTime = DateTime.UtcNow;

                    var versionString = data.ProductVersion.GetVersionString(4).Replace(".", "");
                    long numericVersionString = long.Parse(versionString);

                    // Without a stored policy, the SAP id stays 0 and the region comes from the
                    // machine's current region. long.TryParse also leaves the id at 0 when the
                    // policy's value does not parse.
                    long ultimateSapId = 0;
                    string region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                    Guid currentUserId = GetCurrentUserId(0); //zero is not used in this call
                    var policyUser = _policyProvider.GetAnyStoredPolicy(currentUserId, true);
                    if (policyUser != null)
                    {
                        long.TryParse(policyUser.UserData.UltimateSAPId, out ultimateSapId);

                        if (policyUser.UserData?.UsageCountryISO != null)
                            region = policyUser.UserData.UsageCountryISO;
                    }
                    else
                        s_logger.Error("CcMarkFeature => No policy file found");

                    // The file name joins the product id, the SAP id and a fixed GUID with ^. Each
                    // product and SAP id pair therefore gets one file, which later calls keep
                    // appending to.
                    var csvFileName = Path.Combine(_machineConfigResolver.FeatureDbUploadPath, $"{productId}^{ultimateSapId}^65F78FFD-8DB3-4EC3-BD42-74759166153F.csv");

                    // Existence is checked before AppendText creates the file, so the header row
                    // is written only into a file that is new.
                    bool add_headers = !File.Exists(csvFileName);

                    // The ordinary feature row always carries an empty client-attributes field;
                    // attributes go only into the separate line below.
                    var conCliClientAttributesLine = "";
                    using (StreamWriter outputFile = File.AppendText(csvFileName))
                    {
                        if (add_headers)
                        {
                            // Append headers first
                            var hdrs = FeatureTrackingLogItem.GetHeaders().ToString();
                            outputFile.Write(hdrs);
                            s_logger.Debug("CcMarkFeature => Creating feature tracking file: " + csvFileName);
                        }

                        var machineName = HostInfo.GetMachineName();
                        var machineSID = HostInfo.GetMachineSID(null);
                        var userName = HostInfo.GetUserName();

                        var entryLine = FeatureTrackingLogItem.EntryLine(
                            ultimateSapId, // Ultimate_SAP_ID
                            region, // Region
                            productId, // ProductId
                            data.FeatureString, // FeatureString
                            numericVersionString, // versionString,
                            machineName, // MachineName
                            machineSID, // MachineSID
                            userName, // UserName
                            data.UserSID, // userSID
                            data.ImsId, // userIMSId
                            data.ProjectId, // projectId
                            m_connectionClientSessionId, // sessionId
                            featureGuid, // FeatureId
                            markedTime, // MarkedTime
                            markedTime, // postingTime
                            false, // Posting
                            conCliClientAttributesLine
                        );
                        outputFile.WriteLine(entryLine);

                        if (!CCFeaturesSent) // Only send clientAttributes for one of the CC Features.
                        {
                            StringBuilder clientAttrbs = new StringBuilder();
                            var attrbs = _dbManager.GetClientAttributeValues(_connectionClientUsageId);
                            foreach (var key in attrbs)
                            {
                                // Each attribute becomes key^first^second#. For example, "arch"
                                // with ("X64","") yields "arch^X64^#".
                                clientAttrbs.Append(key.Key + "^" + key.Value.Item1 + "^" + key.Value.Item2 + "#");
                            }
                            // CSV quoting doubles any inner quote and wraps the whole value in
                            // quotes, so a"b is written as "a""b".
                            var clientAttributes = "\"" + clientAttrbs.ToString().Replace("\"", "\"\"") + "\"";
                            var clientAttributesLine = FeatureTrackingLogItem.ClientAttrsEntryLine(
                                ultimateSapId, // Ultimate_SAP_ID
                                region, // Region
                                productId, // ProductId
                                data.FeatureString, // FeatureString
                                numericVersionString, // versionString,
                                machineName, // MachineName
                                machineSID, // MachineSID
                                userName, // UserName
                                data.UserSID, // userSID
                                data.ImsId, // userIMSId
                                data.ProjectId, // projectId
                                m_connectionClientSessionId, // sessionId
                                markedTime, // MarkedTime
                                markedTime, // postingTime
                                clientAttributes);
                            // The flag is set only after the line is written, so an exception
                            // before this point lets a later mark try again.
                            outputFile.WriteLine(clientAttributesLine);
                            CCFeaturesSent = true;
                        }
                    }
                    s_logger.Debug("CcMarkFeature => Feature " + featureGuidAsString + " marked");
                }
                catch(Exception ex)
                {
                    s_logger.Debug("CcMarkFeature => Feature " + featureGuidAsString + " not marked: " + ex.Message);
                }
            });
        }

        // Error Events
        public event EventHandler<UsagePostErrorEventArgs> UsagePostingErrorOccurred;

        public void NotifyUsagePostingErrorOccurred(UsagePostingErrorCode code, string message = null, UsagePostEvent data = null, Exception exception = null)
        {
            // Callers may leave message, data and exception null; they are passed into the event
            // args unchanged.
            UsagePostingErrorOccurred?.Invoke(null, new UsagePostErrorEventArgs(code, message, data, exception));
        }
        
        /// <summary>
        /// None of these properties cache anything; each read resolves again from ServiceContainer.
        /// What comes back, a shared or a new instance, depends on how each module registers it.
        /// </summary>
        private IDbManager _dbManager
        { get { return ResolveDependency<IDbManager>(); } }
        private ICheckoutResolver _checkoutResolver
        { get { return ResolveDependency<ICheckoutResolver>(); } }
        private IEvaluationResolver _evaluationResolver
        { get { return ResolveDependency<IEvaluationResolver>(); } }
        private IPolicyProvider _policyProvider
        { get { return ResolveDependency<IPolicyProvider>(); } }
        private IMachineConfigResolver _machineConfigResolver
        { get { return ResolveDependency<IMachineConfigResolver>(); } }
        private IAccessKeyProvider _accessKeyProvider
        { get { return ResolveDependency<IAccessKeyProvider>(); } }
        private UsageSentCheck _usageSentCheck
        { get { return ResolveDependency<UsageSentCheck>(); } }
        private IFeatureTracking _featureTracking
        { get { return ResolveDependency<IFeatureTracking>(); } }
        private IFeatureTrackingDb _featureTrackingDb
        { get { return ResolveDependency<IFeatureTrackingDb>(); } }
        private IRelatedProductManager _relatedProductManager
        { get { return ResolveDependency<IRelatedProductManager>(); } }
        private IBuddiProvider _buddiProvider
        { get { return ResolveDependency<IBuddiProvider>(); } }
        private IProxyProvider _proxyProvider
        { get { return ResolveDependency<IProxyProvider>(); } }
        private IAuthentication _authProvider
        { get { return ResolveDependency<IAuthentication>(); } }
        private IUlasClient _ulasClient
        { get { return ResolveDependency<IUlasClient>(); } }
        private ICFSProvider _CFSProvider
        { get { return ResolveDependency<ICFSProvider>(); } }
        private IProductStatusProvider _productStatusProvider
        { get { return ResolveDependency<IProductStatusProvider>(); } }
        private IPolicyHelperFactory _policyHelperFactory
        { get { return ResolveDependency<IPolicyHelperFactory>(); } }
        private IPostingServiceClientExtra _postingServiceExtras
        { get { return ResolveDependency<IPostingServiceClientExtra>(); } }
        private IConnectionProvider _connectionProvider
        { get { return ResolveDependency<IConnectionProvider>(); } }
        private ILicenseUI _uiManager
        { get { return ResolveDependency<ILicenseUI>(); } }
        private IGatewayClient _gatewayClient
        { get { return ResolveDependency<IGatewayClient>(); } }
        private IUsageHandler _usageHandler
        { get { return ResolveDependency<IUsageHandler>(); } }
        private ICloudTokenHandler _cloudTokenHandler
        { get { return ResolveDependency<ICloudTokenHandler>(); } }
        /// <summary>
        /// Initialize assigns the container and ResetManager disposes it. Because the setter is
        /// public, replacing the container changes every service property.
        /// </summary>
        public IContainer ServiceContainer
        { get; set; }

        /// <summary>
        /// The text combines "Server" with the quoted machine name, for example Server 'HOST01'.
        /// </summary>
        private string ServerUserName
        { get { return "Server '" + HostInfo.GetMachineName() + "'"; } }

        /// <summary>
        /// Reading any service before Initialize has assigned ServiceContainer logs the type name
        /// and the current stack trace, then throws a plain Exception.
        /// </summary>
        private T ResolveDependency<T>()
        {
            if (this.ServiceContainer == null)
            {
                s_logger.Error(typeof(T).FullName + " attempted to be used before initialize. Stack trace: " + Environment.StackTrace);
                throw new Exception("Must call initialize first");
            }
            return this.ServiceContainer.Resolve<T>();
        }

        /// <summary>
        /// Each read of these durations goes back to application settings, falling back to the
        /// shared default when the key is not set.
        /// </summary>
        public int LicenseDurationDesktop
        { get { return ApplicationSettings.GetIntSetting(ConfigurationSettingKeys.KEY_LICENSEDURATION_DESKTOP, DEFAULT_LICENSEDURATION_ALL_TYPES); } }

        public int LicenseDurationServer
        { get { return ApplicationSettings.GetIntSetting(ConfigurationSettingKeys.KEY_LICENSEDURATION_SERVER, DEFAULT_LICENSEDURATION_ALL_TYPES); } }

        public int LicenseDurationClient
        { get { return ApplicationSettings.GetIntSetting(ConfigurationSettingKeys.KEY_LICENSEDURATION_CLIENT, DEFAULT_LICENSEDURATION_ALL_TYPES); } }

        public int PreActivationPeriodDuration
        { get { return ApplicationSettings.GetIntSetting(ConfigurationSettingKeys.KEY_DURATION_DAYS_PREACTIVATION, DEFAULT_PREACTIVATION_DURATION_DAYS); } }

        public int TrialPeriodDuration
        { get { return ApplicationSettings.GetIntSetting(ConfigurationSettingKeys.KEY_DURATION_DAYS_TRIAL, DEFAULT_TRIAL_DURATION_DAYS); } }

        public bool IsTransientState { get; set; }

        /// <summary>
        /// This hands out the live dictionary and not a copy, so callers see later changes and
        /// ResetManager's Clear.
        /// </summary>
        public IDictionary<Guid, Tuple<IntPtr, int>> GetWindowHandleDict { get { return usageWindowHndDict; } }

        internal bool OverageDeclined { get; set; }

        /// <summary>
        /// The map is created lazily on first read, without locking. ResetManager clears it with
        /// Clear(true) but keeps the same object.
        /// </summary>
        internal PolicyHeartbeatMap PolicyHeartbeatMap
        {
            get
            {
                if (null == m_policyHeartbeatMap)
                    m_policyHeartbeatMap = new PolicyHeartbeatMap();

                return m_policyHeartbeatMap;
            }
        }
        private PolicyHeartbeatMap m_policyHeartbeatMap;

        public static Product ConnectionClientProduct
        {
            get
            {
                lock (ManagerLock)
                {
                    if (null == _connCliProductInternal)
                    {
                        string currentCCBuild = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Bentley\BentleyDesktopClient\Install", @"Version", null)?.ToString();
                        if (null == currentCCBuild)
                        {
                            currentCCBuild = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Bentley\CONNECTIONClient\{FA95DCB2-7F5F-4B5C-AD0B-5E8B7E87A557}", @"Version", null)?.ToString() ?? "00.00.00.00";
                        }
                        _connCliProductInternal = new Product()
                        {
                            Id = CONNECTION_CLIENT_PID,
                            Name = "Bentley.Connect.Client",
                            Version = new Bentley.Cloud.ThickClient.Version(currentCCBuild),
                            FeatureString = ""
                        };
                    }
                }
                return _connCliProductInternal;
            }
        }
        private static Product _connCliProductInternal = null;

        /// <summary>
        /// The attribute set is built once per manager instance. osver, arch and locale have an
        /// empty second item. licver pairs the client executable's file version with its processor
        /// architecture.
        /// </summary>
        private ConcurrentDictionary<string, Tuple<string, string>>  ConnectionClientClientAttributes
        {
            get
            {
                if (_connCliClientAttributesInternal == null)
                {
                    _connCliClientAttributesInternal = new ConcurrentDictionary<string, Tuple<string, string>>();
                    _connCliClientAttributesInternal["osver"] = new Tuple<string, string>(Environment.OSVersion.VersionString, "");
                    _connCliClientAttributesInternal["arch"] = new Tuple<string, string>(Environment.Is64BitOperatingSystem ? "X64" : "X86", "");
                    _connCliClientAttributesInternal["locale"] = new Tuple<string, string>(Thread.CurrentThread.CurrentCulture.ToString(), "");

                    // These defaults are kept when neither registry location gives an install
                    // folder.
                    string CCVersionString = "00.00.00.00";
                    string CCArch = "X??";
                    
                    string ccInstallDir = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Bentley\BentleyDesktopClient\Install", @"Location", null)?.ToString();
                    if (null == ccInstallDir)
                    {
                        ccInstallDir = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Bentley\CONNECTIONClient\{FA95DCB2-7F5F-4B5C-AD0B-5E8B7E87A557}", "InstallDir", null)?.ToString();
                    }

                    if (null != ccInstallDir)
                    {
                        var ccPath = Path.Combine(ccInstallDir, "Bentley.Connect.Client.exe");

                        FileVersionInfo ccFileInfo = FileVersionInfo.GetVersionInfo(ccPath);
                        CCVersionString = $"{ccFileInfo.FileMajorPart}.{ccFileInfo.FileMinorPart}.{ccFileInfo.FileBuildPart}.{ccFileInfo.FilePrivatePart}";

                        AssemblyName ccAssemblyName = AssemblyName.GetAssemblyName(ccPath);
                        // Amd64 and IA64 are both reported as "X64". Any other architecture is
                        // written with its enum name, such as "X86" or "MSIL".
                        if (ccAssemblyName.ProcessorArchitecture == ProcessorArchitecture.Amd64 || ccAssemblyName.ProcessorArchitecture == ProcessorArchitecture.IA64)
                        {
                            CCArch = "X64";
                        }
                        else // Should be "X86" only...
                        {
                            CCArch = ccAssemblyName.ProcessorArchitecture.ToString();
                        }
                    }
                    _connCliClientAttributesInternal["licver"] = new Tuple<string, string>(CCVersionString, CCArch);
                }
                return _connCliClientAttributesInternal;
            }
        }
        ConcurrentDictionary<string, Tuple<string, string>> _connCliClientAttributesInternal = null;

        private int ConnectionClientProcessId
        {
            get
            {
                // Returns the id of the first process with that name, or 0 when none is running,
                // because FirstOrDefault on an int sequence returns 0.
                var connectProcs = Process.GetProcessesByName("Bentley.Connect.Client");
                return connectProcs.Select((p) => { return p.Id; }).FirstOrDefault();
            }
        }

        private void Initialize()
        {
            
            // The logger is set up first because every later step, including ResolveDependency's
            // error path, writes to s_logger.
            if (s_logger == null || quick_logger == null)
            {
                s_logger = LogManager.GetLogger("LM");
                quick_logger = QuickLog;
            }

            s_logger.Debug("Initializing LicenseManager...");

            // Make sure the application settings exist
            InitializeApplicationSettingsStorage();

            // Autofac container initialization
            var dllFiles = AppDomain.CurrentDomain.GetAssemblies();

            ContainerBuilder builder = new ContainerBuilder();
            // Only assemblies already loaded at this moment are scanned for Autofac modules; a
            // module in an assembly loaded later is never registered.
            builder.RegisterAssemblyModules(dllFiles);

            ServiceContainer = builder.Build();

            // Checkout records are removed using the current UTC time before any heartbeat starts.
            _dbManager.DeleteAllCheckoutRecords(DateTime.UtcNow);

            m_usageHeartbeat = new UsageHeartbeat(_dbManager, _policyProvider, _machineConfigResolver, _usageHandler);
            m_usageHeartbeat.Start();

            m_housekeepingHeartbeat = new HousekeepingHeartbeat(_dbManager);
            m_housekeepingHeartbeat.Start();

            m_featureHeartbeat = new FeatureTrackingHeartbeat(_dbManager, _featureTrackingDb, _policyProvider);
            m_featureHeartbeat.Start();

            m_coldUsageHeartbeat = new ColdUsageHeartbeat(_dbManager, _CFSProvider, _policyProvider, _usageHandler);
            m_coldUsageHeartbeat.Start();

            // The two cache refreshes run one after the other on a task that nobody waits for, so
            // Initialize returns before they finish.
            Task.Run(async () =>
            {
                await RefreshFeatureStringCache().ConfigureAwait(false);
                await RefreshProductListCache().ConfigureAwait(false);
            });

            Task.Run(async () =>
            {
                // The policy refresh starts 250 ms after Initialize launches it, on a separate
                // task that is also not awaited.
                await Task.Delay(TimeSpan.FromMilliseconds(250)).ConfigureAwait(false);
                await _policyProvider.RefreshDuePoliciesAsync(false).ConfigureAwait(false);
             });

            m_miscHeartbeat = new MiscTasksHeartbeat(_dbManager, _buddiProvider);
            m_miscHeartbeat.Start();

            // _usageSentCheck is started here; NotifyUsagePosted clears its failure flag on every
            // successful post.
            _usageSentCheck.Start();

            dialogStaggerDictionary = new ConcurrentDictionary<string, DateTime>();
            usageWindowHndDict = new ConcurrentDictionary<Guid, Tuple<IntPtr, int>>();
            usageDeferralHistory = new List<string>();

            // The manager subscribes to its own events, and ResetManager removes these same two
            // handlers.
            UsageHeartbeatSkipped += OnUsageSkipped;
            DeferredUsage += OnDeferredUsage;

            s_logger.Debug("LicenseManager initialized.");
            s_logger.Info("Current OS identified as: " + (HostInfo.IsDesktopOS() ? "Desktop" : "Server"));
            s_logger.Info("Physical Machine: " + HostInfo.GetPhysicalMachineName());
            s_logger.Info("Remote Machine: " + HostInfo.GetRemoteMachineNameIfExists());
            s_logger.Info("Usage Machine: " + HostInfo.GetMachineName());
        }

        //singleton constructor
        private LicenseManager()
        {
            Initialize();
        }

        private bool disposed;

        /// <summary>
        /// This uses double-checked locking on a volatile field, so only the first caller builds
        /// the instance. The AuthEvents subscription is made inside the lock, after Initialize has
        /// built the container that resolves _authProvider. If the constructor throws, m_manager
        /// stays null and the next call tries again.
        /// </summary>
        public static LicenseManager GetManager()
        {
            if (m_manager == null)
                lock (ManagerLock)
                    if (m_manager == null)
                    {
                        m_manager = new LicenseManager();
                        m_manager._authProvider.AuthEvents += m_manager.CcAuthenticatorOnAuthEvents;
                    }
            return m_manager;
        }

        /// <summary>
        /// Heartbeats are stopped and disposed before the caches are cleared and the container
        /// disposed, since they were built with services resolved from that container. Nothing
        /// happens when no manager exists.
        /// </summary>
        public static void ResetManager()
        {
            lock (ManagerLock)
            {
                if (m_manager != null)
                {
                    if (m_coldUsageHeartbeat != null)
                    {
                        m_coldUsageHeartbeat.Stop();
                        m_coldUsageHeartbeat.Dispose();
                    }
                    m_coldUsageHeartbeat = null;

                    if (m_featureHeartbeat != null)
                    {
                        m_featureHeartbeat.Stop();
                        m_featureHeartbeat.Dispose();
                    }
                    m_featureHeartbeat = null;

                    if (m_usageHeartbeat != null)
                    {
                        m_usageHeartbeat.Stop();
                        m_usageHeartbeat.Dispose();
                    }
                    m_usageHeartbeat = null;

                    if (m_housekeepingHeartbeat != null)
                    {
                        m_housekeepingHeartbeat.Stop();
                        m_housekeepingHeartbeat.Dispose();
                    }
                    m_housekeepingHeartbeat = null;

                    if (m_miscHeartbeat != null)
                    {
                        m_miscHeartbeat.Stop();
                        m_miscHeartbeat.Dispose();
                    }
                    m_miscHeartbeat = null;

                    m_manager.PolicyHeartbeatMap.Clear(true);
                    m_manager.s_featureStringsCache = null;
                    m_manager.s_productListCache = null;
                    m_manager.s_productNameCache = null;
                    m_manager.usageWindowHndDict.Clear();
                    m_manager.usageDeferralHistory.Clear();
                    m_manager.dialogStaggerDictionary.Clear();
                    m_manager.DeferredUsage -= m_manager.OnDeferredUsage;
                    m_manager.UsageHeartbeatSkipped -= m_manager.OnUsageSkipped;
                    // Unsubscribing resolves _authProvider from the container, so it must come
                    // before ServiceContainer.Dispose; Autofac refuses to resolve from a disposed
                    // container.
                    m_manager._authProvider.AuthEvents -= m_manager.CcAuthenticatorOnAuthEvents;
                    m_manager.ServiceContainer.Dispose();
                    // Clearing the field makes the next GetManager call build and initialize a new
                    // instance.
                    m_manager = null;
                }
            }
        }

        /// <summary>
        /// Returns a handle to the database
        /// </summary>
        /// <returns></returns>
        public IDbManager GetDbManager()
        {
            return _dbManager;
        }

        public IMachineConfigResolver GetMachineConfigResolver()
        {
            // Each of these public getters resolves again from the container, so it throws if the
            // manager has no container yet.
            return _machineConfigResolver;
        }

        public IAccessKeyProvider GetAccessKeyProvider()
        {
            return _accessKeyProvider;
        }

        public IProxyProvider GetProxyProvider()
        {
            return _proxyProvider;
        }

        public IAuthentication GetAuthenticationService()
        {
            return _authProvider;
        }
    }
}
