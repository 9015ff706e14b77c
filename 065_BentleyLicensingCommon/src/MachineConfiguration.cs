/*
 * Reads and writes the licensing client's runtime settings in the Windows registry, and derives
 * data folders and file paths from them. Most values live under the LicenseService key. A value
 * read or written without an explicit hive goes to HKLM when server mode is on and to HKCU
 * otherwise, so ServerModeEnabled steers most other settings. Several flags are kept in static
 * fields for one minute, and a few values are read only once, when the type is initialized. Every
 * write goes through one helper that deletes the value when given null, also writes under the
 * Wow6432Node path from a 64-bit process on a 64-bit OS, and logs and rethrows any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Logging;
using System.Text;
using System.Security.Principal;
using System.Diagnostics;
using Microsoft.Win32;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Static settings store with no instance state. Every member shares the cache fields below,
    /// and the static constructor fills the read-once values before any member can run.
    /// </summary>
    public static class MachineConfiguration
    {
        private const string BentleyDataSubfolderName = "Bentley";
        private const string LicensingDataPathName = "Licensing";
        private const string FeatureDbUploadPathName = "Licensing\\FeatureDBsToUpload";
        private const string FeatureLogPathName = "FeatureTracking";
        private const string UncommittedUsageCsvPathName = "Licensing\\UncommittedUsageCSVs";
        private const string EulaFileName = "eula.pdf";

        private const string ValFIPSENABLED = "FIPSENABLED"; //STS only
        private const string ValNameHeadless = "Headless";
        private const string ValNameNoLogHeader = "NoLogHeader";
        private const string ValNameUseFLSService = "UseFLSService";
        private const string ValNameCCNeverLaunch = "LCNeverLaunchCC";
        private const string ValNamedKeySYSTEMProcess = "NamedKeySYSTEMProcess";
        private const string ValNameServerModeEnabled = "ServerModeEnabled";
        private const string ValNameWCFCacheDisabled = "WCFCacheDisabled";

        
        private const string ValNameDeployedSESPath = "DeployedSESPath";
        private const string ValNameDeployedSESKey = "DeployedSESKey";
        private const string ValNameDeployedSESEnabled = "DeployedSESEnabled";

        private const string ValNameInstallLocation = "Location";
        private const string ValNameDatabaseFileOverride = "DatabaseFileOverride";
        private const string ValNameFeatureLogPathOverride = "FeatureLogPathOverride";
        private const string ValNameClientLoggingOn = "ClientLoggingOn";
        private const string ValNameApiLoggingOn = "ApiLoggingOn";
        private const string ValNameLoggingVerbosity = "LoggingVerbosity";

        private const string ValNameProxyEnabled = "ProxyEnabled";
        private const string ValNameSystemProxyEnabled = "SystemProxyEnabled";
        private const string ValNameProxyName = "ProxyName";
        private const string ValNameProxyNeedsAuthentication = "ProxyNeedsAuthentication";
        private const string ValNameProxyUserName = "ProxyUserName";
        private const string ValNameProxyPassword = "ProxyPassword";
        private const string ValNameNamedAccessKeyFormAccessible = "NamedAccessKeyFormAccessible";

        private const string ValNameProxyUseDefaultCredentials = "ProxyUseDefaultCredentials";
        private const string ValNameForceSAML = "ForceSAML";

        private const string ValBatchStartEnabled = "BatchStartEnabled";

        private const string ValCloudTokenBypassEnabled = "CloudTokenBypassEnabled";
        private const string ValCloudTokenPathOverride = "CloudTokenPathOverride";
        /// <summary>
        /// Value names that ClearServerModeConfigurationValues deletes from both HKLM
        /// LicenseService paths when server mode is switched off. Add a name here if a new per-mode
        /// setting must not outlive server mode.
        /// </summary>
        private readonly static string[] ValueNameList = {ValNameServerModeEnabled, ValNameInstallLocation, ValNameDatabaseFileOverride, ValNameFeatureLogPathOverride, ValNameClientLoggingOn, ValNameApiLoggingOn, ValNameLoggingVerbosity};


        /// <summary>
        /// Allow the deployment SES client to intercept shared SES calls that would otherwise go over WCF.
        /// </summary>
        public static Microsoft.Win32.RegistryKey DeployedSESRegistrySaveLocation { get; set; } = Microsoft.Win32.Registry.LocalMachine;
        /// <summary>
        /// Loaded once by the static constructor and returned by the DeployedSESPath and
        /// DeployedSESKey getters. The setters write the registry but never touch these fields, so
        /// a new value is seen only after the type is initialized again.
        /// </summary>
        private static string _DeployedSESPathCache;
        private static string _DeployedSESKeyCache;

        /// <summary>
        /// Fixed when the type is initialized: the data subfolder under the user's local
        /// application data folder and under the machine-wide common application data folder.
        /// DataPath picks one of them on each call.
        /// </summary>
        public static readonly string DataPathUser;
        public static readonly string DataPathCommon;

        /// <summary>
        /// Read-once values backing CloudTokenBypassEnabled, DisablePolicyRefresh and
        /// CloudTokenPathOverride.
        /// </summary>
        private static bool _cloudTokenBypassEnabledCache;
        private static bool _disablePolicyRefreshCache;
        private static string _cloudTokenPathOverrideCache;


        //Cache variables - internal variables to avoid hitting the registry everytime.
        static bool _IsBMAPCache = false;
        /// <summary>
        /// Each flag pairs a cached value with the time it was read. The time starts at
        /// DateTime.MinValue, so the first call always reads the registry.
        /// </summary>
        static DateTime _IsBMAPCacheTime = DateTime.MinValue;
        static bool _ForceSAMLCache = false;
        static DateTime _ForceSAMLCacheTime = DateTime.MinValue;
        static bool _CFSLocalKeyCache = false;
        static DateTime _CFSLocalKeyLCacheTime = DateTime.MinValue;
        static bool _CCNeverLaunchCache = false;
        static DateTime _CCNeverLaunchCacheTime = DateTime.MinValue;

        /// <summary>
        /// The ServerModeEnabled and WCFCacheDisabled setters update these values but leave the
        /// time alone, so the next read after the minute is up goes back to the registry.
        /// </summary>
        static bool _ServerModeEnabledCache = false;
        static DateTime _LastServerModeCacheTime = DateTime.MinValue;
        static bool _WCFCacheDisabledCache = false;
        static DateTime _LastWCFCacheDisabledCacheTime = DateTime.MinValue;

        //Registry key bases
        static string RegKeyConnectionClientInstall
        {
            // Relative to HKLM. The install paths below read the Location value under this key.
            get { return @"SOFTWARE\Bentley\BentleyDesktopClient\Install"; }
        }
        static string RegKeyLicenseService
        {
            get { return @"SOFTWARE\Bentley\LicenseService"; }
        }
        static string RegKeyLicenseServiceInstall
        {
            get { return @"SOFTWARE\Bentley\LicenseService\Install"; }
        }

        /// <summary>
        /// Static field initializers run before this body, so ServerModeEnabled can already use its
        /// cache fields when GetBothRegistryValues asks for it. Server mode therefore decides, at
        /// load time, which hive the SES path and key come from.
        /// </summary>
        static MachineConfiguration()
        {
            // Empty values count as absent, and a missing value becomes String.Empty, so
            // DeployedSESMode is false unless a non-empty path was found in either hive.
            _DeployedSESPathCache = GetBothRegistryValues(ValNameDeployedSESPath, Registry.CurrentUser, true) as string ?? String.Empty;
            _DeployedSESKeyCache = GetBothRegistryValues(ValNameDeployedSESKey, Registry.CurrentUser, true) as string ?? String.Empty;
            // These flags must be DWORDs; a value of any other kind turns into null through the as
            // int? cast and reads as false. For example, a string "1" gives false, and a DWORD 5
            // gives true.
            _cloudTokenBypassEnabledCache = Convert.ToBoolean((GetBothRegistryValues(ValCloudTokenBypassEnabled, Registry.CurrentUser) as int?).GetValueOrDefault());
            _disablePolicyRefreshCache = Convert.ToBoolean((GetBothRegistryValues("DisablePolicyRefresh", Registry.CurrentUser) as int?).GetValueOrDefault());
            _cloudTokenPathOverrideCache = GetBothRegistryValues(ValCloudTokenPathOverride, Registry.CurrentUser) as string;

            // Each path is the special folder plus the subfolder. For example, with a common data
            // folder of C:\ProgramData the machine-wide path ends in that folder's subfolder.
            DataPathUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BentleyDataSubfolderName);
            DataPathCommon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BentleyDataSubfolderName);
        }
   
        #region Static methods used to determine the current operating mode
        /// <summary>
        /// Static property to determine whether the currently running process is 
        /// running as a system account (e.g. as a windows service).
        /// </summary>
        public static bool IsSystemAccount()
        {
            // A logger is fetched on each call. This method has no cache, so every call re-queries
            // the current Windows identity.
            ILog logger = LogManager.GetLogger("MachineConfiguration");

            // The identity is disposed at the end of the block, including on the early returns
            // inside it.
            using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
            {
                // Mono has no SIDs (User is not implemented): there the identity's IsSystem answers, true for root.
                if (Type.GetType("Mono.Runtime") != null)
                    return currentIdentity.IsSystem;
                // On Windows this needs a SID-based User, which is why the Mono case returns above
                // before reaching it.
                logger.DebugFormat("Instance (PID:{0}) running as user = {1}...", Process.GetCurrentProcess().Id, currentIdentity.User.ToString());

                // Debug-only diagnostics. The process SID is logged next to the three
                // service-account SIDs so that a mismatch is visible in the log.
                StringBuilder IdString = new StringBuilder();
                IdString.Append(string.Format("Current User SID: {0}", currentIdentity.User.Value));
                IdString.Append(string.Format(" ( Local System SID: {0}", new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Value));
                IdString.Append(string.Format(", Local Service SID: {0}", new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null).Value));
                IdString.Append(string.Format(", Network Service SID: {0} )", new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null).Value));
                logger.Debug(IdString.ToString());


                // True for LocalSystem (IsSystem) and for the LocalService and NetworkService
                // accounts; any interactive or ordinary service user gives false.
                if (currentIdentity.IsSystem
                    || currentIdentity.User.IsWellKnown(WellKnownSidType.LocalServiceSid)
                    || currentIdentity.User.IsWellKnown(WellKnownSidType.NetworkServiceSid)
                    )
                {
                    logger.Trace("IsSystemAccount() returning true");
                    return true;
                }
            }
            logger.Trace("IsSystemAccount() returning false");

            return false;
        }


        /// <summary>
        /// Reads only HKLM, so a per-user value has no effect here.
        /// </summary>
        public static bool IsBMAP()
        {
            // The cache holds for one minute from the last read. If it was read at 10:00:00, calls
            // until just before 10:01:00 return the cached value, because the comparison is
            // strictly greater.
            if (_IsBMAPCacheTime.AddMinutes(1) > DateTime.Now)
                return _IsBMAPCache;

            // A missing value, or a value that is not a DWORD, gives 0 and so false; any non-zero
            // DWORD gives true.
            bool RV = ((GetRegistryValue("HKLM", RegKeyLicenseService, "IsBMAP") as int?).GetValueOrDefault() != 0);

            ILog logger = LogManager.GetLogger("MachineConfiguration");
            logger.Trace("IsBMAP() returning : " + RV);

            _IsBMAPCacheTime = DateTime.Now;
            _IsBMAPCache = RV;

            return RV;
        }

        /// <summary>
        /// Uses the same one-minute caching as IsBMAP. The value comes from either hive through
        /// CheckHKLMandHKCU.
        /// </summary>
        public static bool ForceSAML()
        {
            if (_ForceSAMLCacheTime.AddMinutes(1) > DateTime.Now)
                return _ForceSAMLCache;

            bool RV = CheckHKLMandHKCU(ValNameForceSAML);

            _ForceSAMLCacheTime = DateTime.Now;
            _ForceSAMLCache = RV;

            return RV;
        }

        /// <summary>
        /// Not cached, so each call does two registry reads.
        /// </summary>
        public static bool BatchStartEnabled() {
            return CheckHKLMandHKCU(ValBatchStartEnabled);
        }

        /// <summary>
        /// The flag is looked up through CheckHKLMandHKCU, so a 1 in either hive turns it on; it is
        /// cached for one minute.
        /// </summary>
        public static bool CFSLocalKey()
        {
            if (_CFSLocalKeyLCacheTime.AddMinutes(1) > DateTime.Now)
                return _CFSLocalKeyCache;

            bool RV = CheckHKLMandHKCU("CFSLocalKey");

            _CFSLocalKeyLCacheTime = DateTime.Now;
            _CFSLocalKeyCache = RV;

            return RV;
        }

        #endregion


        #region Install paths

        /// <summary>
        /// An empty string, rather than null, stands for a missing value, so callers that combine
        /// paths get a relative path instead of an exception.
        /// </summary>
        public static string ConnectionClientInstallPath
        {
            get { return GetRegistryValue("HKLM", RegKeyConnectionClientInstall, ValNameInstallLocation) as string ?? ""; }
        }

        /// <summary>
        /// LicenseServiceEulaFile builds on this value; when it is empty, the EULA path is just the
        /// file name.
        /// </summary>
        public static string LicenseServiceInstallPath
        {
            get { return GetRegistryValue("HKLM", RegKeyLicenseServiceInstall, ValNameInstallLocation) as string ?? ""; }
        }

        #endregion


        #region Runtime options

        public static bool CCNeverLaunch
        {
            get
            {
                // Same one-minute cache as IsBMAP. There is no setter, so a change to either hive
                // shows up at most one minute later.
                if (_CCNeverLaunchCacheTime.AddMinutes(1) > DateTime.Now)
                    return _CCNeverLaunchCache;
                bool RV = CheckHKLMandHKCU(ValNameCCNeverLaunch);

                _CCNeverLaunchCacheTime = DateTime.Now;
                _CCNeverLaunchCache = RV;

                return RV;
            }
        }

        /// <summary>
        /// Not cached; each read hits both hives.
        /// </summary>
        public static bool NoLogHeader
        {
            get { return CheckHKLMandHKCU(ValNameNoLogHeader); }
        }

        /// <summary>
        /// The feature-level selector service shows the licence alerts; not cached.
        /// </summary>
        public static bool UseFLSService
        {
            get { return CheckHKLMandHKCU(ValNameUseFLSService); }
        }

        //I don't want to provide a set here.
        public static bool FIPSCompliant //STS only
        {
            // Read only; neither hive is written from here.
            get { return CheckHKLMandHKCU(ValFIPSENABLED); }
        }

        /// <summary>
        /// Reads are the HKCU-or-HKLM test, but writes go only to HKLM. A 1 left in HKCU therefore
        /// keeps Headless true even after it is set to false.
        /// </summary>
        public static bool Headless
        {
            get { return CheckHKLMandHKCU(ValNameHeadless); }
            set { SetDWordHKLM(value, ValNameHeadless); }
        }

        /// <summary>
        /// Always writes 1 or 0 rather than deleting, so the value exists after any set.
        /// </summary>
        private static void SetDWordHKLM(bool value, string keyName)
        {
            if (value)
                SetRegistryValue("HKLM", RegKeyLicenseService, keyName, 1, RegistryValueKind.DWord);
            else
                SetRegistryValue("HKLM", RegKeyLicenseService, keyName, 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Checks first whether a key is set in HKEY_CURRENT_USER(HKCU) and if not, checks whether the key is set in HKEY_LOCAL_MACHINE(HKLM)
        /// Used to check for non-BACM values that BACM is not configured to set.
        /// </summary>
        private static bool CheckHKLMandHKCU(string keyName)
        {
            // Only an exact DWORD 1 counts. For example, HKCU 0 with HKLM 1 gives true, and HKCU 2
            // with HKLM missing gives false. Because either hive can switch the flag on, a 0 in
            // HKCU cannot switch off a 1 in HKLM.
            int rv = ((GetRegistryValue("HKCU", RegKeyLicenseService, keyName) as int?) == 1 || (GetRegistryValue("HKLM", RegKeyLicenseService, keyName) as int?) == 1) ? 1 : 0;

            int? reg = rv;
            if (reg == null)
            {
                SetRegistryValue(keyName, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting(keyName) ? 1 : 0, RegistryValueKind.DWord);
                reg = GetRegistryValue(keyName) as int?;
            }
            return reg.GetValueOrDefault() != 0;
        }

        /// <summary>
        /// Always read from and written to HKLM, whatever the server mode, and not cached. DataPath
        /// reads it on every call in which server mode is off.
        /// </summary>
        public static bool NamedKeySYSTEMProcessEnabled
        {
            get
            {
                bool RV = ((GetRegistryValue("HKLM", RegKeyLicenseService, ValNamedKeySYSTEMProcess) as int?).GetValueOrDefault() != 0);
                return RV;
            }
            set
            {
                if (value)
                {
                    SetRegistryValue("HKLM", RegKeyLicenseService, ValNamedKeySYSTEMProcess, 1, RegistryValueKind.DWord);
                }
                else
                {
                    SetRegistryValue("HKLM", RegKeyLicenseService, ValNamedKeySYSTEMProcess, 0, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Read only from HKLM, cached for one minute. GetRegistryValue(string) and
        /// SetRegistryValue(string, ...) call it to pick their hive, so most settings depend on it.
        /// </summary>
        public static bool ServerModeEnabled
        {
            get
            {
                if (_LastServerModeCacheTime.AddMinutes(1) > DateTime.Now)
                    return _ServerModeEnabledCache;

                bool isServerModeEnabled = ((GetRegistryValue("HKLM", RegKeyLicenseService, ValNameServerModeEnabled) as int?).GetValueOrDefault() != 0);

                _LastServerModeCacheTime = DateTime.Now;
                _ServerModeEnabledCache = isServerModeEnabled;
                return isServerModeEnabled;
            }
            // Turning the mode on writes only this flag. Turning it off deletes this flag and the
            // other per-mode values in ValueNameList from both HKLM paths, so later reads in user
            // mode see only the HKCU copies.
            set
            {
                if (value)
                {
                    SetRegistryValue("HKLM", RegKeyLicenseService, ValNameServerModeEnabled, 1, RegistryValueKind.DWord);
                    _ServerModeEnabledCache = true;
                }
                else
                {
                    ClearServerModeConfigurationValues();
                    _ServerModeEnabledCache = false;
                }
            }
        }

        /// <summary>
        /// Server mode's licensing API port and connection client API port: the XUserSession ports that the licensing
        /// service interface and the connection client's licensing client read (DWORDs under HKLM); null deletes them.
        /// </summary>
        public static int? ServerModeLicensingPort
        {
            // Any value that is not a DWORD reads as null, the same as a missing one.
            get => GetRegistryValue("HKLM", RegKeyLicenseService, "XUserSessionPort") as int?;
            set => SetRegistryValue("HKLM", RegKeyLicenseService, "XUserSessionPort", value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Uses its own key under HKLM instead of the LicenseService key.
        /// </summary>
        public static int? ServerModeCCPort
        {
            get => GetRegistryValue("HKLM", @"Software\Bentley\BentleyDesktopClient", "XUserSessionPort") as int?;
            set => SetRegistryValue("HKLM", @"Software\Bentley\BentleyDesktopClient", "XUserSessionPort", value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Uses the same one-minute HKLM cache as ServerModeEnabled. Unlike that property, setting
        /// false stores 0 instead of deleting anything.
        /// </summary>
        public static bool WCFCacheDisabled
        {
            get
            {
                if (_LastWCFCacheDisabledCacheTime.AddMinutes(1) > DateTime.Now)
                    return _WCFCacheDisabledCache;

                bool isServerModeEnabled = ((GetRegistryValue("HKLM", RegKeyLicenseService, ValNameWCFCacheDisabled) as int?).GetValueOrDefault() != 0);

                _LastWCFCacheDisabledCacheTime = DateTime.Now;
                _WCFCacheDisabledCache = isServerModeEnabled;
                return isServerModeEnabled;
            }
            set
            {
                if (value)
                {
                    SetRegistryValue("HKLM", RegKeyLicenseService, ValNameWCFCacheDisabled, 1, RegistryValueKind.DWord);
                    _WCFCacheDisabledCache = true;
                }
                else
                {
                    SetRegistryValue("HKLM", RegKeyLicenseService, ValNameWCFCacheDisabled, 0, RegistryValueKind.DWord);
                    _WCFCacheDisabledCache = false;
                }
            }
        }

        /// <summary>
        /// Derived from the path cached at load time, not from a stored flag.
        /// </summary>
        public static bool DeployedSESMode
        {
            get { return (DeployedSESPath != String.Empty); }
            set
            {
                // Setting true does nothing; a path has to be assigned through DeployedSESPath
                // instead. The empty string written here is treated as absent the next time the
                // type loads.
                if (!value) //if we set to false, we clear the entire path so its not set.
                    DeployedSESPath = String.Empty;
            }
        }
        
        public static string DeployedSESPath
        {
            get { return _DeployedSESPathCache; }
            // The hive comes from DeployedSESRegistrySaveLocation; any key other than
            // Registry.LocalMachine is written under HKCU.
            set { SetRegistryValue(DeployedSESRegistrySaveLocation, RegKeyLicenseService, ValNameDeployedSESPath, value, RegistryValueKind.String); }
        }

        public static string DeployedSESKey
        {
            get { return _DeployedSESKeyCache; }
            set { SetRegistryValue(DeployedSESRegistrySaveLocation, RegKeyLicenseService, ValNameDeployedSESKey, value, RegistryValueKind.String); }
        }

        /// <summary>
        /// Unlike the path and key, this is read live from the save location each time.
        /// </summary>
        public static bool DeployedSESEnabled
        {
            get
            {
                int? deployedEnabled = GetRegistryValue(DeployedSESRegistrySaveLocation, RegKeyLicenseService, ValNameDeployedSESEnabled) as int?;
                // Only a DWORD equal to 1 is true; a missing value, any other number, or a string
                // gives false.
                return deployedEnabled != null && deployedEnabled == 1;
            }
            set
            {
                // Only true is written; assigning false leaves any stored value as it is.
                if (value)
                    SetRegistryValue(DeployedSESRegistrySaveLocation, RegKeyLicenseService, ValNameDeployedSESEnabled, 1, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// The folder is machine-wide when server mode is on or a named-key SYSTEM process is
        /// allowed. For example, server mode off with NamedKeySYSTEMProcess = 1 gives
        /// DataPathCommon; both off gives DataPathUser.
        /// </summary>
        public static string DataPath
        {
            get
            {
                //clientrest needs a DataPath in both scenarios (admin and user)
                if ((!ServerModeEnabled && !NamedKeySYSTEMProcessEnabled))
                    return DataPathUser;

                return DataPathCommon;
            }
        }

        public static string LicensingDataPath { get {
                return Path.Combine(DataPath, LicensingDataPathName);
            }
        }

        /// <summary>
        /// Any non-null override wins, including an empty string. Without one, the path is DataPath
        /// plus the feature tracking folder.
        /// </summary>
        public static string FeatureLogPath { get {
                return FeatureLogPathOverride ?? Path.Combine(DataPath, FeatureLogPathName);
            }
        }

        /// <summary>
        /// Both this path and UncommittedUsageCsvPath are subfolders of the Licensing folder under
        /// DataPath, so they move with DataPath when the mode changes.
        /// </summary>
        public static string FeatureDbUploadPath { get {
                return Path.Combine(DataPath, FeatureDbUploadPathName);
            }
        }

        public static string UncommittedUsageCsvPath { get {
                return Path.Combine(DataPath, UncommittedUsageCsvPathName);
            }
        }

        public static string LicenseServiceEulaFile { get {
                return Path.Combine(LicenseServiceInstallPath, EulaFileName);
            }
        }

        /// <summary>
        /// Logging settings follow the mode-selected hive: HKLM in server mode, HKCU otherwise. A
        /// missing value reads as off, or as verbosity 0.
        /// </summary>
        public static bool ClientLoggingOn {
            get => (GetRegistryValue(ValNameClientLoggingOn) as int?).GetValueOrDefault() != 0;
            set => SetRegistryValue(ValNameClientLoggingOn, value ? 1 : 0, RegistryValueKind.DWord);
        }
        public static bool ApiLoggingOn {
            get => (GetRegistryValue(ValNameApiLoggingOn) as int?).GetValueOrDefault() != 0;
            set => SetRegistryValue(ValNameApiLoggingOn, value ? 1 : 0, RegistryValueKind.DWord);
        }
        public static int LoggingVerbosity {
            get => (GetRegistryValue(ValNameLoggingVerbosity) as int?).GetValueOrDefault();
            set => SetRegistryValue(ValNameLoggingVerbosity, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The first read seeds the registry from the application setting UseProxy when the value
        /// is missing; after that the registry alone decides. If the write fails, the exception
        /// from SetRegistryValue reaches the caller.
        /// </summary>
        public static bool ProxyEnabled
        {
            get {
                // This read and the seed write both follow the server-mode hive, so switching
                // modes can trigger seeding again in the other hive.
                int? proxyEnabled = GetRegistryValue(ValNameProxyEnabled) as int?;
                if (proxyEnabled == null)
                {
                    SetRegistryValue(ValNameProxyEnabled, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting("UseProxy") ? 1 : 0, RegistryValueKind.DWord);
                    proxyEnabled = GetRegistryValue(ValNameProxyEnabled) as int?;
                }
                return proxyEnabled.GetValueOrDefault() != 0; 
            }
            set { SetRegistryValue(ValNameProxyEnabled, value ? 1 : 0, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// Seeded from the application setting UseSystemProxy in the same way as ProxyEnabled.
        /// </summary>
        public static bool SystemProxyEnabled
        {
            get {
                int? proxyEnabled = GetRegistryValue(ValNameSystemProxyEnabled) as int?;
                if (proxyEnabled == null)
                {
                    SetRegistryValue(ValNameSystemProxyEnabled, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting("UseSystemProxy") ? 1 : 0, RegistryValueKind.DWord);
                    proxyEnabled = GetRegistryValue(ValNameSystemProxyEnabled) as int?;
                }
                return proxyEnabled.GetValueOrDefault() != 0;  
            }
            set { SetRegistryValue(ValNameSystemProxyEnabled, value ? 1 : 0, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// The getter checks both hives for a 1, while the setter writes only to the mode-selected
        /// hive. A 1 in the other hive keeps the getter true.
        /// </summary>
        public static bool UseDefaultCredentials
        {
            get
            {
                return CheckHKLMandHKCU(ValNameProxyUseDefaultCredentials);
            }
            set { SetRegistryValue(ValNameProxyUseDefaultCredentials, value ? 1 : 0, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// The first missing read copies the application setting of the same name into the
        /// registry, or stores "" if the setting is null. Setting null also stores "", so the value
        /// stays present and the application setting is not consulted again.
        /// </summary>
        public static string ProxyName
        {
            get {
                string proxyName = GetRegistryValue(ValNameProxyName) as string;
                if (proxyName == null)
                {
                    SetRegistryValue(ValNameProxyName, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetSetting(ValNameProxyName) ?? "", RegistryValueKind.String);
                    proxyName = GetRegistryValue(ValNameProxyName) as string;
                }
                return proxyName; 
            }
            set { SetRegistryValue(ValNameProxyName, value ?? "", RegistryValueKind.String); }
        }

        public static bool ProxyNeedsAuthentication
        {
            get {
                int? needsAuth = GetRegistryValue(ValNameProxyNeedsAuthentication) as int?;
                if (needsAuth == null)
                {
                    SetRegistryValue(ValNameProxyNeedsAuthentication, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting(ValNameProxyNeedsAuthentication) ? 1 : 0, RegistryValueKind.DWord);
                    needsAuth = GetRegistryValue(ValNameProxyNeedsAuthentication) as int?;
                }
                return needsAuth.GetValueOrDefault() != 0; 
            }
            set { SetRegistryValue(ValNameProxyNeedsAuthentication, value ? 1 : 0, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// The user name and the password below are stored as plain registry strings in the
        /// mode-selected hive. They are seeded and null-handled the same way as ProxyName.
        /// </summary>
        public static string ProxyUserName
        {
            get {
                string encodedUserName = GetRegistryValue(ValNameProxyUserName) as string;
                if (encodedUserName == null)
                {
                    SetRegistryValue(ValNameProxyUserName, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetSetting(ValNameProxyUserName) ?? "", RegistryValueKind.String);
                    encodedUserName = GetRegistryValue(ValNameProxyUserName) as string;
                }
                return encodedUserName;
            }
            set { SetRegistryValue(ValNameProxyUserName, value ?? "", RegistryValueKind.String); }
        }

        public static string ProxyPassword
        {
            get {
                string encodedPassword = GetRegistryValue(ValNameProxyPassword) as string;
                if (encodedPassword == null)
                {
                    SetRegistryValue(ValNameProxyPassword, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetSetting(ValNameProxyPassword) ?? "", RegistryValueKind.String);
                    encodedPassword = GetRegistryValue(ValNameProxyPassword) as string;
                }
                return encodedPassword;
            }
            set { SetRegistryValue(ValNameProxyPassword, value ?? "", RegistryValueKind.String); }
        }

        /// <summary>
        /// Always in HKCU, even in server mode. A missing value is seeded from the application
        /// setting of the same name.
        /// </summary>
        public static bool NamedAccessKeyFormAccessible
        {
            get
            {
                int? val = GetRegistryValue("HKCU", RegKeyLicenseService, ValNameNamedAccessKeyFormAccessible) as int?;
                if (val == null)
                {
                    SetRegistryValue("HKCU", RegKeyLicenseService, ValNameNamedAccessKeyFormAccessible, Bentley.Cloud.ThickClient.Util.ApplicationSettings.GetBoolSetting(ValNameNamedAccessKeyFormAccessible) ? 1 : 0, RegistryValueKind.DWord);
                    val = GetRegistryValue("HKCU", RegKeyLicenseService, ValNameNamedAccessKeyFormAccessible) as int?;
                }
                return val.GetValueOrDefault() != 0; 
            }
            set { SetRegistryValue("HKCU", RegKeyLicenseService, ValNameNamedAccessKeyFormAccessible, value ? 1 : 0, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// Fixed when the type is initialized from either hive, HKCU first. A registry change
        /// therefore needs a new process to take effect.
        /// </summary>
        public static bool CloudTokenBypassEnabled
        {
            get => _cloudTokenBypassEnabledCache;
            set { } //we do not want to allow the user in other applications to attempt to set this value. The customer should only set it.
        }

        public static bool DisablePolicyRefresh
        {
            get => _disablePolicyRefreshCache;
            set{ } //we do not want to allow the user in other applications to attempt to set this value. The customer should only set it.
        }

        public static string CloudTokenPathOverride
        {
            get => _cloudTokenPathOverrideCache;
            set { } //we do not want to allow the user in other applications to attempt to set this value. The customer should only set it.
        }

        /// <summary>
        /// Uses the mode-selected hive. Assigning null deletes the value, because SetRegistryValue
        /// deletes on null.
        /// </summary>
        public static string DatabaseFileOverride {
            //For development testing only, use this to override the db File.
            get { return GetRegistryValue(ValNameDatabaseFileOverride) as string; }
            set { SetRegistryValue(ValNameDatabaseFileOverride, value, RegistryValueKind.String); }
        }

        /// <summary>
        /// FeatureLogPath returns this value whenever it is non-null.
        /// </summary>
        public static string FeatureLogPathOverride {
            //For development testing only, use this to override the path to where Feature Tracking logs are located.
            //In server mode, this is the root directory for the permanent archive.
            get => GetRegistryValue(ValNameFeatureLogPathOverride) as string;
            set => SetRegistryValue(ValNameFeatureLogPathOverride, value, RegistryValueKind.String);
        }


        #endregion



        #region Private helper methods


        /// <summary>
        /// Every call checks ServerModeEnabled first, so within one minute of a mode change the old
        /// hive may still be used.
        /// </summary>
        private static object GetRegistryValue(string valueName)
        {
            string rootKey = ServerModeEnabled ? "HKLM" : "HKCU";
            return GetRegistryValue(rootKey, RegKeyLicenseService, valueName);
        }


        /// <summary>
        /// Reads the value from both hives, and returns the preferred hive's value when it is
        /// present, otherwise whichever one exists, HKLM first. For example, with HKLM "A" and HKCU
        /// "B", preferring HKCU gives "B"; in server mode with serverModeOverride set, it gives
        /// "A". With HKCU missing, it gives "A".
        /// </summary>
        private static object GetBothRegistryValues(string valueName, RegistryKey preferredKey, bool serverModeOverride = false)
        {
            // The override lets load-time callers follow the mode: a server reads machine-wide
            // values even if the caller asked for HKCU.
            if (serverModeOverride && ServerModeEnabled)
                preferredKey = Registry.LocalMachine;

            var localKeyValue = GetRegistryValue("HKLM", RegKeyLicenseService, valueName);
            var currentKeyValue = GetRegistryValue("HKCU", RegKeyLicenseService, valueName);

            if ((localKeyValue as string) == String.Empty)
                localKeyValue = null; //providing a value of an empty string is the way to delete a value. We check to make sure we dont accidently grab it.
            else if ((currentKeyValue as string) == String.Empty)
                currentKeyValue = null; //providing a value of an empty string is the way to delete a value. We check to make sure we dont accidently grab it.

            // These are reference comparisons against the static root key fields. A key opened any
            // other way never matches and falls through to the fallback below.
            if (preferredKey == Registry.LocalMachine && localKeyValue != null)
                return localKeyValue;

            if (preferredKey == Registry.CurrentUser && currentKeyValue != null)
                return currentKeyValue;

            return localKeyValue ?? currentKeyValue;
        }

        /// <summary>
        /// Maps the key object to a hive name, and treats every root other than
        /// Registry.LocalMachine as HKCU.
        /// </summary>
        private static object GetRegistryValue(RegistryKey keyRoot, string keyPath, string valueName)
        {
            string rv = (keyRoot == Registry.LocalMachine) ? "HKLM" : "HKCU";

            return GetRegistryValue(rv, keyPath, valueName);
        }

        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            // Accepts the short names or the full root names. Any other root throws a plain
            // Exception.
            keyRoot = keyRoot == "HKLM" ? @"HKEY_LOCAL_MACHINE" : (keyRoot == "HKCU") ? @"HKEY_CURRENT_USER" : keyRoot;

            if (keyRoot != @"HKEY_CURRENT_USER" && keyRoot != @"HKEY_LOCAL_MACHINE")
                throw new Exception("Incorrect root registry key!!!!");

            string newPath = keyRoot + @"\" + keyPath;
            // Registry.GetValue returns null when the key is missing, and the given default, here
            // null, when only the value is missing. A caller therefore cannot tell those cases
            // apart, and missing always means null.
            return Registry.GetValue(newPath, valueName, null);
        }

        /// <summary>
        /// Same hive choice as the one-argument GetRegistryValue, so a getter and a setter that use
        /// these overloads always target the same hive at the same moment.
        /// </summary>
        private static void SetRegistryValue(string valueName, object value, RegistryValueKind kind)
        {
            string rootKey = ServerModeEnabled ? "HKLM" : "HKCU";
            SetRegistryValue(rootKey, RegKeyLicenseService, valueName, value, kind);
        }

        /// <summary>
        /// Treats any root other than Registry.LocalMachine as HKCU, like the matching read
        /// overload.
        /// </summary>
        private static void SetRegistryValue(RegistryKey keyroot, string keyPath, string valueName, object value, RegistryValueKind kind)
        {
            string rv = (keyroot == Registry.LocalMachine) ? "HKLM" : "HKCU";
            SetRegistryValue(rv, keyPath, valueName, value, kind);
        }

        /// <summary>
        /// Helper method to write a key/value to a specific key in the registry.
        /// </summary>
        /// <param name="keyRoot">either "HKLM" or
        /// "HKCU"</param> <param name="keyPath">The
        /// relative path to a key beneath "HKLM" or
        /// "HKCU".</param> <param name="valueName">The name of the value that is to be written.</param> <param name="value">The value that needs to be written.</param> <param
        /// name="kind"></param>
        private static void SetRegistryValue(string keyRoot, string keyPath, string valueName, object value, RegistryValueKind kind)
        {
            // The path is saved before the Wow6432Node rewrite below changes keyPath, so the error
            // log shows the path the caller asked for.
            string origKey = keyPath;
            try
            {
                keyRoot = keyRoot == "HKLM" ? @"HKEY_LOCAL_MACHINE" : (keyRoot == "HKCU") ? @"HKEY_CURRENT_USER" : keyRoot;

                if (keyRoot != @"HKEY_CURRENT_USER" && keyRoot != @"HKEY_LOCAL_MACHINE")
                    throw new Exception("Incorrect root registry key!!!!");

                // CreateSubKey opens the key, or creates it if it is missing, so writing a new
                // setting needs no separate create step. Writing under HKLM needs rights to that
                // hive; without them the call throws, and the catch below logs and rethrows.
                RegistryKey curKeyRoot = (keyRoot == @"HKEY_LOCAL_MACHINE") ? Registry.LocalMachine : Registry.CurrentUser;

                //first write to the process's own registry view
                using (RegistryKey regKey = curKeyRoot.CreateSubKey(keyPath))   //Should use CreateSubkey to create or open key if does not exist
                {
                    if (regKey != null)
                    {
                        // A null value means delete, which is how nullable properties such as the
                        // port settings remove their value.
                        if (value != null)
                            regKey.SetValue(valueName, value, kind);
                        else
                            HelpDeleteValue(regKey, valueName);
                    }
                }

                //then write to the 32b location too if OS version and App Process are 64b
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                {
                    // String.Replace is case-sensitive, so only paths containing "SOFTWARE" in
                    // capitals are redirected into Wow6432Node.
                    keyPath = keyPath.Replace("SOFTWARE", @"SOFTWARE\Wow6432Node");
                    using (RegistryKey regKey = curKeyRoot.CreateSubKey(keyPath))
                    {
                        if (regKey != null)
                        {
                            if (value != null)
                                regKey.SetValue(valueName, value, kind);
                            else
                                HelpDeleteValue(regKey, valueName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The value is included in the message, so a failed proxy password write puts the
                // password into the error log. The exception is rethrown after logging, so callers
                // still see the failure.
                ILog logger = LogManager.GetLogger("MachineConfiguration");
                logger.Error(string.Format("Error writing value \"{0}\" machine-level configuration to registry ({1}: {2}[{3}]).", value, keyRoot, origKey, valueName), exc);
                throw;
            }
        }

        /// <summary>
        /// Deletes only the names in ValueNameList, and only from HKLM, in both the process's own
        /// view and the Wow6432Node path. HKCU copies are left untouched.
        /// </summary>
        private static void ClearServerModeConfigurationValues()
        {
            // Opened writable. If the key does not exist, OpenSubKey returns null and that view is
            // skipped.
            var regKey = Registry.LocalMachine.OpenSubKey(RegKeyLicenseService, true);
            if (regKey != null)
            {
                foreach (var val in ValueNameList)
                    HelpDeleteValue(regKey, val);
            }

            // The same case-sensitive rewrite as in SetRegistryValue; it matches because
            // RegKeyLicenseService starts with "SOFTWARE".
            var regPath = RegKeyLicenseService.Replace("SOFTWARE", @"SOFTWARE\Wow6432Node");
            regKey = Registry.LocalMachine.OpenSubKey(regPath, true);
            if (regKey != null)
            {
                foreach (var val in ValueNameList)
                    HelpDeleteValue(regKey, val);
            }
        }

        /// <summary>
        /// Helps to delete a specified value from registry
        /// </summary>
        /// <param name="regKey">regKey where the specified value resides</param>
        /// <param name="valueName">value name to be searched for</param>
        private static void HelpDeleteValue(RegistryKey regKey, string valueName)
        {
            /* Checking whether the value exists in the regKey. If yes delete.*/
            if (regKey.GetValue(valueName, null) != null)
                regKey.DeleteValue(valueName);
        }

        #endregion
    }
}
