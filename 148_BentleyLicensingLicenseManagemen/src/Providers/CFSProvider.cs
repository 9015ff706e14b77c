using System;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.Discovery.Buddi.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.UsageLogging.ApiContracts.ClientSettings;
using Bentley.UsageLogging.Client;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    /// Decides whether the signed client fallback setting is in force and keeps the local database
    /// in step with it, so licensing can continue when the cloud cannot be reached.
    /// </summary>
    public class CFSProvider : ICFSProvider
    {
        public static readonly string CFSRefresh = "CFSRefresh";
        public static readonly string CFSMode = "CFSMode";
        public static readonly string CFS = "CFS";
        public static readonly string CFSKey = "CFSKey";
        public static readonly string WithPolicy = "Policy";
        public static readonly string WithoutPolicy = "NoPolicy";
        public static readonly string IsOffline = "OfflineUsageDetected";
        public static readonly string Detected = "Detected";
        public static readonly string CFSExpirationDate = "CFSExpirationDate";
        public static readonly string CFSCustomOnMessage = "CFSCustomOnMessage";
        public static readonly string CFSCustomOffMessage = "CFSCustomOffMessage";
        private readonly IDbManager _dbManager;
        private readonly IBuddiProvider _buddiProvider;
        private readonly IAuthentication _authentication;
        private readonly IUlasClient _ulasClient;
        /// <summary>
        /// The region code is read once per instance and picks which environment name goes into the
        /// signature check.
        /// </summary>
        private readonly int _svcRegion = UrlCache.GetBUDDIRegionCode();
        private const string ConfigFileName = "Bentley.Licensing.Service.exe";
        private static readonly ILog Logger = LogManager.GetLogger<CFSProvider>();
        /// <summary>
        /// The cache fields are static, so every CFSProvider instance in the process shares one
        /// cached response and one set of timestamps.
        /// </summary>
        private static string _CFSWebResponseCache = "";
        private static DateTime _LastCFSCheckCacheTime = DateTime.MinValue;
        private static DateTime _LastCFSEndCacheTime = DateTime.MinValue;
        private static bool _useCache = true;
        private static CFSHeartbeat m_cfsHeartbeat;

        public CFSProvider(IDbManager dbManager, IBuddiProvider buddiProvider, IAuthentication authentication,
            IUlasClient ulasClient)
        {
            _dbManager = dbManager;
            _buddiProvider = buddiProvider;
            _authentication = authentication;
            _ulasClient = ulasClient;
        }

        /// <summary>
        ///     First, attempt to the live CFS value from the web server. If that works, set local cache,
        ///     save settings to the DB, then return true
        ///     However, if that fails, then attempt to get the cached value just in case this is a temporary outage
        ///     If THAT fails, then check the DB, if the DB value is set to verified and CFS is turned on, then that means this is
        ///     the first time they ran -OR- we already went offline before.
        ///     and then we mark that we are offline, otherwise we return false.
        /// </summary>
        /// <returns></returns>
        public bool IsClientFallbackActive()
        {
            try
            {
                // A response fetched in the last three minutes is verified again rather than
                // fetched again; a failure here falls through to a fresh lookup.
                if (_LastCFSCheckCacheTime.AddMinutes(3) > DateTime.Now && IsUsingCachedCFSValue())
                {
                    return VerifyAndSaveCFSSettings(_CFSWebResponseCache);
                }
            }
            catch
            {
            }
            
             //First, check to see if they have a local key and use it
             if (CFSRegCheck() && UseConfigCFSKey())
             {
                return true;
             }
                
            try
            {
                string result;
                // Blocking on Result turns this into a synchronous call; any fault it raises is
                // caught below and leads to the direct HTTP attempt.
                var settingResponse = _ulasClient.GetClientSetting("LC.CFS").Result;
                if (settingResponse.Status == UsageLogging.ApiContracts.Common.ApiResponseStatus.Success)
                {
                    result = settingResponse.ClientSetting.SettingValue;
                }
                else
                {
                    // A response that is not Ok still goes to the direct HTTP lookup before the
                    // method falls back to the database.
                    result = Task.Run(() => ManuallyCheckCFS()).Result;
                }

                // The cache is filled before verification, so a setting that fails verification is
                // still reused for up to three minutes.
                _LastCFSCheckCacheTime = DateTime.Now;
                _CFSWebResponseCache = result;

                return VerifyAndSaveCFSSettings(result);
            }
            catch (Exception)
            {
                try
                {
                    var result = Task.Run(() => ManuallyCheckCFS()).Result;

                    //set caching here since we have retreived the Cloud Configuration file
                    _LastCFSCheckCacheTime = DateTime.Now;
                    _CFSWebResponseCache = result;

                    return VerifyAndSaveCFSSettings(result);
                }
                catch (Exception)
                {
                    // This branch is reached only when both cloud paths have failed. Offline use
                    // is recorded in either case, but the settings are kept only if the stored
                    // ones still verify.
                    bool isVerified = _dbManager.VerifyCFSSettings();

                    if (isVerified) //if DB is verified and CFS  -- means we are off line, and this is at least the second time its being checked or all it might be the first time
                    {
                        CFSOffline();
                        return true;
                    }
                    CFSOffline();
                    TurnCFSOff();
                    return false;
                }
            }
        }

        public virtual bool CFSRegCheck()
        {
            return MachineConfiguration.CFSLocalKey();
        }

        /// <summary>
        /// Returns true only when the config file holds a setting that verifies; a missing file,
        /// missing key or bad JSON gives false.
        /// </summary>
        public bool UseConfigCFSKey()
        {
            var installPath = MachineConfiguration.LicenseServiceInstallPath;
            var CFSJson = "";
            try
            {
                 CFSJson = CheckConfigFileForCFS(installPath);
            }
            catch
            {
            }
            //now we have succesfully gotten the CFS and are storing it in a string  
            if (!string.IsNullOrEmpty(CFSJson))
            {
                try
                {
                    // The cache is filled only after a successful verification, unlike the cloud
                    // path.
                    if (VerifyAndSaveCFSSettings(CFSJson)) //now verify the CFS and save it to database
                    {
                        //set caching here since we have retreived the Cloud Configuration file
                        _LastCFSCheckCacheTime = DateTime.Now;
                        _CFSWebResponseCache = CFSJson;
                        return true; 
                    }
                    
                }
                catch
                {
                    Logger.Error("Bentley.Licensing.Service.exe.config malformed or invalid, DB settings not updated");
                }
            }
            return false;
        }

        /// <summary>
        ///     This is virtual so that we can mock it for testing in our UT
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsUsingCachedCFSValue()
        {
            return _useCache;
        }

        /// <summary>
        ///     This is so that we can toggle the caching in our UTs where we don't really care about it
        /// </summary>
        /// <param name="value"></param>
        public void SetCFSCache(bool value)
        {
            _useCache = value;
        }


        /// <summary>
        /// The first call in each three-minute window returns false and starts the window; later
        /// calls in that window return true. This delays turning the fallback off until a second
        /// failed check.
        /// </summary>
        public bool TurnedOffRecentlyUsed()
        {
            //if we are using the cached value, check another time for 3 minutes before turning it off
            //this will ensure that if we do turn off we are using the correct settings
            if (_LastCFSEndCacheTime.AddMinutes(3) > DateTime.Now && IsUsingCachedCFSValue()) //first time it wont be in the cache
            {
                return true;
            }
            _LastCFSEndCacheTime = DateTime.Now;
            return false;
        }

        /// <summary>
        /// This function exists so that it can be overridden in the UTs and ensure nothign else works
        ///USED FOR CHECKING OF DCA
        /// </summary>
        /// <param name="installpath"></param>
        /// <returns></returns>

        protected virtual string CheckConfigFileForCFS(string installpath)
        {
            Configuration config = null;
            config = ConfigurationManager.OpenExeConfiguration(Path.Combine(installpath,ConfigFileName));
            // Null-conditionals make a missing appSettings section or a missing LC.CFS key return
            // null instead of throwing.
            return config?.AppSettings?.Settings["LC.CFS"]?.Value;
        }

        private bool VerifyAndSaveCFSSettings(string asString)
        {
            // A null or unparsable string makes this throw; callers either catch it or let it
            // propagate.
            var CFSJson = JsonConvert.DeserializeObject<CFSSetting>(asString);
            var verified = VerifyCFSSettings(CFSJson);
            if (verified)
            {
                CFSOnline();
                SaveCFSSettings(CFSJson); //turn CFS on to the user 
                return true;
            }
            // Verification failed even though a setting was obtained, so every stored fallback
            // value is cleared.
            TurnCFSOff(); //this would mean that the settings were malformed but we got access to the URL, that would be bad.
            return false;
        }

        protected virtual async Task<string> ManuallyCheckCFS()
        {
            var requestedUrl = _buddiProvider.GetUsageLoggingServicesClientSettingsURL().TrimEnd('/');

            var url = requestedUrl + "/LC.CFS";
            Logger.Info("CFS url: " + url);
            string result;
            // Error statuses throw here. The response must hold clientSetting.SettingValue,
            // otherwise the indexer throws a null reference.
            var getJson = await new HttpClient().GetStringAsync(url);

            result = getJson;
            Logger.Info($"CFS settings result: {result}");
            return JObject.Parse(result)["clientSetting"]["SettingValue"].ToString();
        }

        /// <summary>
        /// Accepts only a setting that is switched on, has a parseable expiry later than now in
        /// UTC, and carries a key equal to the hash of its mode, expiry and environment. Any
        /// exception counts as failure.
        /// </summary>
        private bool VerifyCFSSettings(CFSSetting CFSJson)
        {
            try
            {
                if (!CFSJson.CFSMode)
                {
                    Logger.Debug("CFS not on returning false");
                    return false;
                }

                DateTime expiritationDate;
                if (!DateTime.TryParse(CFSJson.ExpiryDate, out expiritationDate))
                {
                    Logger.Warn("CFS date invalid, returning false");
                    return false;
                }

                if (DateTime.UtcNow > expiritationDate.ToUniversalTime())
                {
                    Logger.Debug("CFS date expired, returning false");
                    return false;
                }
                // The hash takes the expiry text exactly as received, so a reformatted date breaks
                // the match even when it means the same time.
                var key = Security.GenerateClientFailSafeHash(CFSJson.CFSMode.ToString(), CFSJson.ExpiryDate, EnviromentString());
                
                if (string.Equals(key, CFSJson.Key))
                {
                    Logger.Trace("CFS validated, and on returning true");
                    return true;
                }

                Logger.Warn("CFS validation failed, invalid, returning false");
                return false;
            }
            catch
            {
                Logger.Error("Exception occured validating CFS, returning false");
                return false;
            }
        }

        private string EnviromentString()
        {
            // Region 1 maps to Production and 102 to QA; every other code maps to Development, so
            // keys signed for another environment do not match.
            if (_svcRegion == 1)
                return "Production";
            if (_svcRegion == 102)
                return "QA";
            return "Development";
        }

        public bool IsCFSActive()
        {
            Logger.Trace("Check if CFS is active");
            if (VerifyCFS())
            {
                // Any non-empty stored mode counts as active, including the text "False".
                bool isActive = !string.Empty.Equals(_dbManager.QuerySetting(CFSMode, string.Empty));
                Logger.Trace("CFS Is Active " + isActive);
                return isActive;
            }
            
            // The stored settings are wiped only on the first failure in a three-minute window.
            if (!TurnedOffRecentlyUsed())
            {
                TurnCFSOff();
               return false;
            }

            return false;
        }

        public bool IsCFSHeartbeatActive()
        {
            return m_cfsHeartbeat != null;
        }

        public void StartCFSHeartbeat()
        {
            if (m_cfsHeartbeat == null)
            {
                // The heartbeat is static and shared by all instances; Start is called again even
                // when it already exists.
                m_cfsHeartbeat = new CFSHeartbeat(_dbManager, _buddiProvider, _authentication, this);
                m_cfsHeartbeat.Start();
            }
            else
            {
                m_cfsHeartbeat.Start();
            }
        }

        public void StopCFSHeartbeat()
        {
            if (m_cfsHeartbeat != null)
            {
                m_cfsHeartbeat.Stop();
                m_cfsHeartbeat = null;
                // Runs only when a heartbeat was running, so the on-to-off transition is signalled
                // once per stop.
                LicenseManager.GetManager().HandleTransitionCFSOnToOff();
            }
        }

        public void TurnCFSOff()
        {
            Logger.Trace("Turning CFS Off");
            // The heartbeat is stopped before the settings are deleted. The custom off message is
            // kept so it can still be shown after the fallback ends.
            StopCFSHeartbeat();
            _dbManager.DeleteSetting(CFS);
            _dbManager.DeleteSetting(CFSKey);
            _dbManager.DeleteSetting(CFSMode);
            _dbManager.DeleteSetting(CFSRefresh); //off we can check again immediately
            _dbManager.DeleteSetting(CFSExpirationDate); //off we can check again immediately
            _dbManager.DeleteSetting(CFSCustomOnMessage);
        }

        public string CustomOnMessage()
        {
            return _dbManager.QuerySetting(CFSCustomOnMessage, string.Empty);
        }

        public string CustomOffMessage()
        {
            return _dbManager.QuerySetting(CFSCustomOffMessage, string.Empty);
        }

        public void TurnCFSOnWithPolicy()
        {
            if (!VerifyCFS()) //if new CFS validation fails, we turn of CFS
            {
                Logger.Warn("CFS Verification failed, turning off CFS");
                TurnCFSOff();
            }
            // The mode is written even when verification has just cleared the other settings.
            _dbManager.SaveSetting(CFS,WithPolicy); //where the CFS setting needs to be used with a policy file
            Logger.Trace("CFSPolicy");
        }

        public void TurnCFSOnWithoutPolicy()
        {
            if (!VerifyCFS()) //if new CFS validation fails, we turn off CFS
            {
                Logger.Warn("CFS Verification failed, turning off CFS");
                TurnCFSOff();
            }
            _dbManager.SaveSetting(CFS, WithoutPolicy); //where the CFS setting does not need to be used with a policy file
            Logger.Trace("CFSNoPolicy");
        }

        public string CurrentCFSSetting()
        {
            Logger.Trace("Check current CFS Setting");
            if (VerifyCFS())
            {
                string setting = _dbManager.QuerySetting(CFS, string.Empty);
                Logger.Trace(" CFS Setting: " + setting);
                return setting;
            }
            TurnCFSOff();
            return "";
        }

        public bool VerifyCFS()
        {
            //authoritative CFS settings are below, check user retreived CFS settings
            var key = _dbManager.QuerySetting(CFSKey, String.Empty);

            if (String.IsNullOrEmpty(key))
            {
                return false;
            }
            try
            {
                return _dbManager.VerifyCFSSettings();
            }
            catch (Exception e)
            {
                Logger.Error("VerifyCFS threw an exception " + e.Message);
                return false;
            }
        }

        public void CFSOffline()
        {
            Logger.Warn("CFS being used offline -- please reconnect to internet ASAP to prevent service outages");
            _dbManager.SaveSetting(IsOffline, Detected);
        }

        public void CFSOnline()
        {
            Logger.Trace("CFS Setting retrieved successfully");
            _dbManager.DeleteSetting(IsOffline);
        }

        public bool CFSPing()
        {
            Logger.Trace("CFS Ping Attempt");
            // The result is unused; the call is made for its side effect of setting or clearing
            // the offline marker that is read next.
            var isfallback = IsClientFallbackActive();
            var pingSucceded = !IsCFSBeingUsedOffline();
            Logger.Trace("Ping successful : " + pingSucceded);
            return pingSucceded;
        }

        public bool IsCFSBeingUsedOffline()
        {
            bool isOffline = !string.Empty.Equals(_dbManager.QuerySetting(IsOffline, string.Empty));
            Logger.Trace("CFS is being used offline : " + isOffline);
            return isOffline; //if offline string isn't there don't ping
        }

        public void SaveCFSSettings(CFSSetting CFSJson)
        {
            // A null setting stores empty strings, which IsCFSActive and IsCFSBeingUsedOffline
            // read as off.
            _dbManager.SaveSetting(CFSMode, CFSJson?.CFSMode.ToString() ?? string.Empty);
            _dbManager.SaveSetting(CFSKey, CFSJson?.Key?.ToString() ?? string.Empty);
            _dbManager.SaveSetting(CFSRefresh, CFSJson != null ? CFSJson.RefreshInterval.ToString() : string.Empty);
            _dbManager.SaveSetting(CFSExpirationDate, CFSJson?.ExpiryDate?.ToString() ?? string.Empty);
            _dbManager.SaveSetting(CFSCustomOnMessage, CFSJson?.CFSOnMessage?.ToString() ?? string.Empty);
            _dbManager.SaveSetting(CFSCustomOffMessage, CFSJson?.CFSOffMessage?.ToString() ?? string.Empty);
        }
    }
}
