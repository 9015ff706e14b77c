/*
 * Loads plugin assemblies from a Plugins folder beside the running assembly, creates an instance
 * of every type that implements IPluginCA, and forwards nearly every public call to the first
 * loaded plugin host. Organization settings come from the local cache database or from
 * SELRABEXImplementation and go into Globals.CASessionInformation, where they switch the
 * SharePoint, Yammer and content-feature flags on or off. The same settings are also passed to the
 * plugin through Initialize. Plugins must be loaded before configuration, and configuration must
 * happen before login, cookie checks or data queries, because every forwarding member indexes
 * PluginHost[0]. Shared static state lasts for the whole process: the plugin list, cached
 * mappings, cached user details and an apply-once flag.
 */
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PluginContract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Windows;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.Business.Plugin
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    /// <summary>
    /// Every forwarding member uses element 0 of PluginHost. When several plugin types are found,
    /// only the first in discovery order receives calls. When none are found, the index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static class PluginHostProviderCA
    {
        /// <summary>
        /// Stays null until PluginHost is first read or LoadPlugin is called. After that,
        /// LoadPlugin clears and refills this same list instance rather than replacing it.
        /// </summary>
        private static List<PluginHostCA> m_pluginHost = null;
        /// <summary>
        /// Filled from the framework user manager the first time it is needed and reused
        /// afterwards, because it is only assigned while null.
        /// </summary>
        static UserInfo UserDetails { get; set; }
        #region Private Variables

        private static ILog Logger = LogManager.GetLogger(typeof(PluginHostProviderCA));
        private static List<ProductLibraryMapping> m_productLibraryMappingData = null;
        private static List<YammerGroupProductMapping> m_yammerGroupProductMappingData = null;
        /// <summary>
        /// Set to true only after CheckForProprietaryContentStatus finishes its work without an
        /// exception. Once true, later calls to that method do nothing for the rest of the process.
        /// </summary>
        private static bool isConfigurationApplied = false;
        /// <summary>
        /// Guards the check-and-apply sequence in CheckForProprietaryContentStatus, so two threads
        /// cannot both pass the isConfigurationApplied test and apply settings twice.
        /// </summary>
        private static readonly object lockobject = new object();
        /// <summary>
        /// Key under which the serialized settings dictionary is stored in the LocalCacheData
        /// table. Its stored timestamp decides whether the cache is refreshed.
        /// </summary>
        private const string ProprietaryConfigurations = "ProprietaryConfigData";
        /// <summary>
        /// Settings key that holds the cache lifetime in days, read by IsRefreshRequired.
        /// </summary>
        private const string ProprietaryConfigRefreshInterval = "ProprietaryConfigRefreshInterval";
        #endregion
        /// <summary>
        /// Property to get the number of plugin loaded in the plugin host
        /// </summary>
        public static List<PluginHostCA> PluginHost
        {
            get
            {
                // The first read scans the Plugins folder. Later reads return the cached list,
                // even when it is empty, so an empty folder is not rescanned.
                if (m_pluginHost == null)
                    LoadPlugin();
                return m_pluginHost;
            }
        }

        /// <summary>
        /// Like the other forwarding properties below, reading this may trigger LoadPlugin on first
        /// use, and it throws if no plugin was found.
        /// </summary>
        public static string PluginName
        {
            get
            {
                return PluginHost[0].PluginName;
            }
        }

        public static string PluginCookie
        {
            get
            {
                return PluginHost[0].PluginCookie;
            }
        }

        public static string OrgData
        {
            get
            {
                return PluginHost[0].OrgData;
            }
        }

        public static string OrgSocialChannel
        {
            get
            {
                return PluginHost[0].OrgSocialChannel;
            }
        }

        public static string YammerGroupName
        {
            get
            {
                return PluginHost[0].YammerGroupName;
            }
        }

        public static string DomainUrl
        {
            get
            {
                return PluginHost[0].DomainUrl;
            }
        }
        public static List<ProductLibraryMapping> ProductLibraryMappingData
        {
            get
            {
                // An empty list counts as missing, so the getter refetches on every read until a
                // non-empty mapping arrives. The cookie is validated first so that the mapping
                // query runs with a session, and the icon download follows.
                if (m_productLibraryMappingData == null || (m_productLibraryMappingData != null && m_productLibraryMappingData.Count < 1))
                {
                    Logger.Info("ProductLibraryMappingData is null or count 0");
                    Logger.Info("Ensuring cookie validation ProductLibraryMappingData");
                    // The return value is ignored, so the mapping fetch is attempted even when
                    // cookie validation fails.
                    EnsureCookieValidation();
                    Logger.Info("Fetching data from Mapping table");
                    SetAllProductLibraryMapping();
                    DownloadSharePointIcon();
                }
                return m_productLibraryMappingData;
            }
            set
            {
                // Replaces the cached list without checks. Assigning null or an empty list makes
                // the next get run the fetch sequence again.
                m_productLibraryMappingData = value;
            }
        }

        public static List<YammerGroupProductMapping> YammerGroupProductMappingData
        {
            // Stays null until SetYammerGroupProductMapping fills it; that method fetches only
            // while this is null.
            get { return m_yammerGroupProductMappingData; }
            set { m_yammerGroupProductMappingData = value; }
        }

        public static void LoadPlugin()
        {
            Logger.Info("[CA-PC]: In LoadPlugin method of PluginHostProviderCA");
            // Reusing the list instance means that references already taken from PluginHost see
            // the reloaded contents.
            if (m_pluginHost == null)
                m_pluginHost = new List<PluginHostCA>();
            else
                m_pluginHost.Clear();
            // One PluginHostCA wraps each plugin instance, in the order GetPlugIns returned them,
            // which follows file order and then type order within each assembly.
            List<Assembly> assemblies = LoadPlugInAssemblies();
            List<IPluginCA> plugIns = GetPlugIns(assemblies);
            foreach (IPluginCA plugIn in plugIns)
            {
                m_pluginHost.Add(new PluginHostCA(plugIn));

            }
        }
        private static List<IPluginCA> GetPlugIns(List<Assembly> plugInAssemblies)
        {
            Logger.Info("[CA-PC]: In GetPlugIns method of PluginHostProviderCA");
            List<Type> exportedTypes = new List<Type>();
            foreach (Assembly assembly in plugInAssemblies)
            {
                // GetTypes returns all types, not only public ones. If an assembly has types that
                // cannot be loaded, the resulting ReflectionTypeLoadException propagates out of
                // LoadPlugin.
                exportedTypes.AddRange(assembly.GetTypes());
                Logger.Info("[CA-PC]: Current Plugin Assenbly location: " + assembly.Location);
            }

            // A type qualifies only if IPluginCA is among the interfaces it implements. The
            // interface's own Type does not list itself, so the interface is never selected.
            List<Type> idaPlugInTypes = exportedTypes.FindAll(t =>
            {
                List<Type> interfaces = new List<Type>(t.GetInterfaces());
                return interfaces.Contains(typeof(IPluginCA));
            });

            // Each match is created through its public parameterless constructor. A matching type
            // without one makes CreateInstance throw, which aborts the whole load.
            List<IPluginCA> idaPlugIns = idaPlugInTypes.ConvertAll(t => Activator.CreateInstance(t) as IPluginCA);

            return idaPlugIns;
        }

        private static List<Assembly> LoadPlugInAssemblies()
        {

            Logger.Info("[CA-PC]: In LoadPlugInAssemblies method of PluginHostProviderCA");

            // The folder is resolved relative to the location of this executing assembly, not the
            // process working directory. GetFiles throws DirectoryNotFoundException if the folder
            // does not exist.
            DirectoryInfo directory = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Plugins"));

            /*This logic is to load the dependent dlls and Sharepoint specific dlls within the respective folders*/
            FileInfo[] dependentDLLFiles = directory.GetFiles("*.dll");
            List<Assembly> assemblies = new List<Assembly>();
            if (dependentDLLFiles != null)
            {
                foreach (FileInfo file in dependentDLLFiles)
                {
                    // The test uses an ordinal, case-sensitive Contains on the file name. Only
                    // matching files are returned for type scanning; every other DLL is loaded,
                    // but its types are never searched for plugins.
                    if (file.Name.Contains("SharePointPlugin"))
                    {
                        assemblies.Add(Assembly.LoadFile(file.FullName));
                        Logger.Info("[CA-PC]: LoadPlugInAssemblies FileName: " + file.FullName);
                    }
                    else
                    {
                        // The returned Assembly is discarded, so the only effect is that the
                        // assembly is present in the process.
                        Assembly.LoadFile(file.FullName);
                        Logger.Info("[CA-PC]: LoadPlugInAssemblies FileName: " + file.FullName);
                    }
                }
            }
            // When no file name matches, the list is empty, which leaves PluginHost empty and
            // makes every forwarding call throw.
            return assemblies;
        }
        public static void Initialize(List<KeyValuePair<string, string>> pluginConfigurations)
        {
            // Receives the settings as key/value pairs. Both InitializePluginConfigurations and
            // ApplyConfiguration call it after adjusting the session flags.
            PluginHost[0].Initialize(pluginConfigurations);
        }
        public static bool SetCookieContainer()
        {
            // Used by EnsureCookieValidation, which tests afterwards, and by EnsureCookiForReuse,
            // which only calls this after a failed test.
            return PluginHost[0].SetCookieContainer();
        }
        public static bool TestPluginCookie()
        {
            return PluginHost[0].TestPluginCookie();
        }
        /// <summary>
        /// This parameterless Login is the one InitializeAndLoginForSharePoint uses when the
        /// existing cookie cannot be validated.
        /// </summary>
        public static bool Login()
        {
            return PluginHost[0].Login();
        }

        public static void Login(string username, string password)
        {
            PluginHost[0].Login(username, password);
        }

        public static List<CAProperties> GetRootFolderList(string libraryName, string generation, string releaseLabel)
        {
            return PluginHost[0].GetRootFolderList(libraryName, generation, releaseLabel);
        }

        public static List<CAProperties> GetRootFolderList(string libraryName)
        {
            return PluginHost[0].GetRootFolderList(libraryName);
        }

        /// <summary>
        /// Returns list of plugin contact properties(which includes document name, type, modified date, location) 
        /// suggestion specific to product, release version and ELD tags 
        /// </summary>
        /// <returns>list of plugin contact properties</returns>
        public static List<CAProperties> GetSharepointSuggestionsBasedonTags(string libraryName, string generation, string releaseLabel, List<string> tags)
        {
            return PluginHost[0].GetSharepointSuggestionsBasedonTags(libraryName, generation, releaseLabel, tags);
        }

        public static List<CAProperties> GetModulesList(string libraryName, string serverRelativeUrl, string rootFolderId)
        {
            // A null return, not an empty list, signals that no usable cookie could be
            // established, so callers must tell that apart from an empty result. The same guard
            // precedes the next four SharePoint queries.
            if (!EnsureCookiForReuse())
            {
                return null;
            }
            return PluginHost[0].GetModulesList(libraryName, serverRelativeUrl, rootFolderId);
        }


        public static List<CAProperties> GetSharePointSearchResults(string keyword,List<string> libraryNames)
        {
            if (!EnsureCookiForReuse())
            {
                return null;
            }
            return PluginHost[0].GetSharePointSearchResults(keyword, libraryNames);
        }

        public static List<CAProperties> GetSharePointSearchResultsForTreeView(string keyword, List<string> libraryNames)
        {
            if (!EnsureCookiForReuse())
            {
                return null;
            }
            return PluginHost[0].GetSharePointSearchResultsForTreeView(keyword, libraryNames);

        }

        public static List<CAProperties> GetSharepointOngoingTrainings(List<string> ongoingCourseLinks)
        {
            if (!EnsureCookiForReuse())
            {
                return null;
            }
            return PluginHost[0].GetSharepointOngoingTrainings(ongoingCourseLinks);
        }

        public static List<CAProperties> getItemsByUniqueId(List<string> FolderId, List<string> FileId)
        {
            if (!EnsureCookiForReuse())
            {
                return null;
            }
            return PluginHost[0].getItemsByUniqueId(FolderId, FileId);
        }

        public static List<TreeItem> getFolderData(Window ownerWindow, string libraryName, string title, string url, string uniqueId)
        {
            // Unlike the queries above, this call and the Yammer calls below go straight to the
            // plugin without a cookie check.
            return PluginHost[0].getFolderData(ownerWindow, libraryName, title, url, uniqueId);
        }

        public static List<CAProperties> getYammerData()
        {
            return PluginHost[0].getYammerData();
        }
        public static bool IsYammerAccessTokenPresent()
        {
            return PluginHost[0].IsYammerAccessTokenPresent();
        }
        public static string GetYammerAccessToken()
        {
            return PluginHost[0].GetYammerAccessToken();
        }
        public static void SetYammerAccessToken(List<KeyValuePair<string, string>> pluginConfigurations)
        {
            // Callers pass rows read from PluginConfigurationsDatabase for the user's email domain
            // organization name.
            PluginHost[0].SetYammerAccessToken(pluginConfigurations);
        }
        public static List<CAProperties> getYammerSearchResults(string keyword)
        {
            return PluginHost[0].getYammerSearchResults(keyword);
        }

        public static List<CAProperties> GetCompletePost(string messageId)
        {
            return PluginHost[0].GetCompletePost(messageId);
        }

        public static string LikeYammerPost(string messageId)
        {
            return PluginHost[0].LikeYammerPost(messageId);
        }

        public static string UnlikeYammerPost(string messageId)
        {
            return PluginHost[0].UnlikeYammerPost(messageId);
        }

        public static string ReplyYammerPost(string messageId, string body)
        {
            return PluginHost[0].ReplyYammerPost(messageId, body);
        }

        public static void InitializeAndLoadPlugin(bool ShowSharepointChannel, bool ShowYammerChannel)
        {
            try
            {
                Logger.Info("[CA-PC]: In InitializeAndLoadPlugin method of PluginHostProviderCA");
               
                // A channel counts only when it is enabled in the session and also requested by
                // the caller. Either channel qualifying is enough to load plugins.
                if ((Globals.CASessionInformation.IsSharepoint && ShowSharepointChannel ) ||
                    (Globals.CASessionInformation.IsYammer && ShowYammerChannel))
                {
                    Logger.Info("[CA-PC]: In InitializeAndLoadPlugin method of PluginHostProviderCA: calling LoadPlugin");
                    LoadPlugin();
                    Logger.Info("[CA-PC]: Done with : calling LoadPlugin");
                    // The configuration and organization checks need the user's email, so nothing
                    // beyond loading runs until the framework login has succeeded.
                    if (Bentley.Connect.Client.Framework.Manager.GetManager().UserManager.LoginSuccessFul)
                    {
                        if (UserDetails == null)
                            UserDetails = Bentley.Connect.Client.Framework.Manager.GetManager().UserManager.UserInfo;
                        // If UserInfo is null, this dereference throws and the outer catch logs
                        // it, leaving plugins loaded but not configured.
                        string userEmailId = UserDetails.UserEmail;
                        Logger.Info("[CA-PC]: User Email ID: " + userEmailId);
                        Logger.Info("[CA-PC]: In InitializeAndLoadPlugin method of PluginHostProviderCA: getting plugin configurations");
                        /* Call the Cloud Config Service and get the configs
                         * if likeso the initialize iwth this config else with Local configs
                         */
                        InitializePluginConfigurations(userEmailId, ShowSharepointChannel, ShowYammerChannel);
                        Logger.Info("[CA-PC]: Done with : getting plugin configurations");
                        // The flag is tested again because InitializePluginConfigurations may have
                        // just turned SharePoint off.
                        if (Globals.CASessionInformation.IsSharepoint && ShowSharepointChannel)
                        {
                            SharepointTranscriptDatabase.Initialize();
                            // PluginName is read from the plugin after configuration. It serves as
                            // the organization name that the user's email must match.
                            string orgName = PluginName;
                            Logger.Info("[CA-PC]: OrgName from Plugin is: " + orgName);
                            if ((!string.IsNullOrEmpty(userEmailId)) && (!string.IsNullOrEmpty(orgName)))
                            {
                                if ((userEmailId.ToLower().Contains(orgName.ToLower())) ||
                                    (userEmailId.ToLower().Contains("bentley")))
                                    Globals.CASessionInformation.IsSharepoint = true;
                                else
                                {
                                    Globals.CASessionInformation.IsSharepoint = false;
                                }
                            }
                            else
                            {
                                Globals.CASessionInformation.IsSharepoint = false;
                            }
                        }
                    }
                }
               
            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Error in InitializeAndLoadPlugin method ", ex);
            }
        }
        public static void InitializePluginConfigurations(string userEmailID, bool ShowSharepointChannel, bool ShowYammerChannel)
        {
            try
            {
                Logger.Info("[CA-PC]: In InitializePluginConfigurations method of PluginHostProviderCA");

                // The nested if combines three conditions: a requested channel is enabled, and the
                // plugin has no name yet. A plugin that already reports a name is treated as
                // configured, and the method does nothing.
                if ((Globals.CASessionInformation.IsSharepoint && ShowSharepointChannel) || 
                    (Globals.CASessionInformation.IsYammer && ShowYammerChannel))
                    if (string.IsNullOrEmpty(PluginName))
                {
                    string userEmailDomainOrgName = userEmailID.ToLower().Split(new char[] { '@' }, 2)[1].Split('.')[0];

                    Dictionary<string, string> configurationsData = new Dictionary<string, string>();
                    // The local cache is preferred, and the cloud service is queried only when the
                    // cache is null or empty. The dictionary created on the line above is replaced
                    // immediately.
                    configurationsData = LocalCacheDatabase.GetOrganizationCASettingsData();
                    if (configurationsData == null || configurationsData.Count < 1)
                    {
                        configurationsData = SELRABEXImplementation.GetOrganizationCASettingsData();
                    }
                    // If the cloud call returns null, Count throws and the catch logs it without
                    // changing the session flags.
                    if (configurationsData.Count > 0)
                    {
                        Logger.Info("[CA-PC]: Started: getting plugin configurations from cloud");
                        Globals.CASessionInformation.CA_OrgSettings = configurationsData;
                        List<KeyValuePair<string, string>> configurationsList = new List<KeyValuePair<string, string>>();
                        foreach (KeyValuePair<string, string> pair in configurationsData)
                            configurationsList.Add(pair);
                        // FirstOrDefault yields a default pair with a null key and value when
                        // nothing matches. Equality with default therefore means the key is
                        // missing or its value is empty, and that only clears the flag; this step
                        // never sets it to true.
                        KeyValuePair<string, string> result = configurationsList.FirstOrDefault(item => (item.Key == "OrgSocialChannelName" && !string.IsNullOrEmpty(item.Value)));
                        if (result.Equals(default(KeyValuePair<string, string>)))
                        {
                            Globals.CASessionInformation.IsYammer = false;
                        }
                        result = configurationsList.FirstOrDefault(item => (item.Key == "SharePointUrl" && !string.IsNullOrEmpty(item.Value)));
                        if (result.Equals(default(KeyValuePair<string, string>)))
                        {
                            Globals.CASessionInformation.IsSharepoint = false;
                        }
                        // The plugin receives the full settings list regardless of which flags
                        // were cleared above.
                        Initialize(configurationsList);

                        /* This code will execute only if client uses Yammer */
                        List<KeyValuePair<string, string>> yammerConfigDataFromDB = PluginConfigurationsDatabase.GetPluginConfigurations(userEmailDomainOrgName);
                        if (yammerConfigDataFromDB != null)
                            SetYammerAccessToken(yammerConfigDataFromDB);
                        /***********************************************************************/
                        Logger.Info("[CA-PC]: Done with: getting plugin configurations from cloud");
                    }
                    else
                    {
                        Logger.Info("[CA-PC]: Started: getting plugin configurations from local DB");
                        /**********Code to get plugin configurations for SharePoint and Yammer from local DB*************/
                        List<KeyValuePair<string, string>> configDataFromDB = PluginConfigurationsDatabase.GetPluginConfigurations(userEmailDomainOrgName);
                        if (configDataFromDB != null)
                        {
                            KeyValuePair<string, string> result = configDataFromDB.FirstOrDefault(item => (item.Key == "OrgSocialChannelName" && !string.IsNullOrEmpty(item.Value)));
                            if (result.Equals(default(KeyValuePair<string, string>)))
                            {
                                Globals.CASessionInformation.IsYammer = false;
                            }
                            result = configDataFromDB.FirstOrDefault(item => (item.Key == "SharePointUrl" && !string.IsNullOrEmpty(item.Value)));
                            if (result.Equals(default(KeyValuePair<string, string>)))
                            {
                                Globals.CASessionInformation.IsSharepoint = false;
                            }
                            Initialize(configDataFromDB);
                        }
                        else
                        {
                            // With no settings from any source, both channels are turned off for
                            // the session.
                            Globals.CASessionInformation.IsYammer = false;
                            Globals.CASessionInformation.IsSharepoint = false;
                        }
                        Logger.Info("[CA-PC]: Done with: getting plugin configurations from local DB");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Failed in InitializePluginConfigurations", ex);
            }
        }
        #region CR #786 - Sprint 2
        /// <summary>
        /// This method can have several backup checklist OR lookups
        /// Each method should be capable of being called from this method
        /// </summary>
        public static void CheckForProprietaryContentStatus(bool ShowSharepointChannel, bool ShowYammerChannel)
        {
            try
            {
                Logger.Info("[CA-PC]: In CheckForProprietaryContentStatus method");
                /* Lock the method so that parallel methods will not access the same method at a time 
                 * */
                lock (lockobject)
                {
                    
                    /* If the Config is not applied only than execute this method*/
                    if (!isConfigurationApplied)
                    {
                        /* Get the last config data updated date from the local db */
                        DateTime lastUpdatedOn = LocalCacheDatabase.GetLastUpdatedTimeForTable("LocalCacheData", ProprietaryConfigurations);
                        var configData = new Dictionary<string, string>();
                        /*Get the config data from the local DB */
                        configData = LocalCacheDatabase.GetOrganizationCASettingsData();

                        /*Update the local DB cache with the latest data IF 
                         * 1. No record is there in the Local DB OR 
                         * 2. Local DB Record exists but the record was updated before the refresh interval 
                         */
                        if (IsRefreshRequired(lastUpdatedOn, configData))
                        {
                            configData = SELRABEXImplementation.GetOrganizationCASettingsData();
                            string temp = JsonConvert.SerializeObject(configData);
                            LocalCacheDatabase.UpdateLocalCacheDataTable(ProprietaryConfigurations, temp);
                            Logger.Info("[CA-PC]: Done with getting cloud configurations");
                        }

                        
                        // ApplyConfiguration runs only for non-empty settings. With empty settings
                        // the session flags keep their earlier values, while CA_OrgSettings is
                        // still assigned below.
                        if (configData.Count > 0)
                        {
                            Logger.Info("[CA-PC]: Calling ApplyConfiguration method");
                            /* Apply the configuration to plugin*/
                            ApplyConfiguration(configData, ShowSharepointChannel, ShowYammerChannel);
                            
                        }
                        // Must be assigned before SearchDropdownListConfiguration runs, because
                        // that method reads CA_OrgSettings.
                        Globals.CASessionInformation.CA_OrgSettings = configData;
                        /*Apply the dropdown list*/
                        Globals.CASessionInformation.SearchDropdownSetting = SearchDropdownListConfiguration();
                       
                        isConfigurationApplied = true;

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Failed in CheckForProprietaryContentStatus", ex);
            }
        }

        /// <summary>
        /// Configures the search drop down list based on the configuration
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, SearchItemSetting> SearchDropdownListConfiguration()
        {
            var dropdownItems = new Dictionary<string, SearchItemSetting>();
            try
            {
                if (Globals.CASessionInformation.CA_OrgSettings != null)
                {
                    // The value under "SearchDropdownSetting" is a JSON array of
                    // SearchItemSetting. If the key is absent, the indexer throws
                    // KeyNotFoundException, the catch logs it, and an empty dictionary is
                    // returned.
                    List<SearchItemSetting> searchItemsSetting = JsonConvert.DeserializeObject<List<SearchItemSetting>>(Globals.CASessionInformation.CA_OrgSettings["SearchDropdownSetting"]);
                    {
                        // Disabled entries are dropped, and the rest are sorted in ascending
                        // Order, so entries with Order 3, 1 and 2 are processed as 1, 2, 3.
                        foreach (SearchItemSetting item in searchItemsSetting.FindAll(i => i.IsEnabled).OrderBy(o => o.Order).ToList())
                        {
                            // For AccountContent, enablement follows the session SharePoint flag
                            // instead of the configured IsEnabled. Its Title is used as a format
                            // string, with OrgData filling placeholder {0}.
                            if (item.ContentType.Equals("AccountContent"))
                            {
                                /*Check if content is enabled or not*/
                                item.IsEnabled = Globals.CASessionInformation.IsSharepoint;
                                item.Title = string.Format(item.Title, Globals.CASessionInformation.OrgData);
                            }
                            // The dictionary is keyed by ContentType, so a later entry with the
                            // same ContentType overwrites an earlier one.
                            dropdownItems[item.ContentType] = item;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Failed in SetSearchDropdownList", ex);
            }
            return dropdownItems;
        }

        /// <summary>
        /// Checks if the cache from local DB should be refreshed or not
        /// </summary>
        /// <param name="LastUpdatedOn"></param>
        /// <param name="configData"></param>
        /// <returns></returns>
        private static bool IsRefreshRequired(DateTime LastUpdatedOn, Dictionary<string, string> configData)
        {
            // No settings, or no interval key, means a refresh is required, so a first run with an
            // empty cache always fetches.
            if ((configData != null && configData.Count > 0) && configData.ContainsKey(ProprietaryConfigRefreshInterval))
            {
                double refreshInterval;
                bool flag = double.TryParse(configData[ProprietaryConfigRefreshInterval], out refreshInterval);
                if (!flag)
                {
                    // An interval that cannot be parsed falls back to one day. Parsing follows the
                    // current culture.
                    refreshInterval = 1;
                }
                // Example: with an interval of "7" and a last update ten days ago, LastUpdatedOn
                // plus 7 days is already past, so the result is true. An interval of "0.5" means
                // twelve hours.
                return DateTime.Now > LastUpdatedOn.AddDays(refreshInterval);

            }
            else
                return true;
        }

        /// <summary>
        /// Raised at the end of ApplyConfiguration with a null sender and null arguments. It is not
        /// raised when an exception reaches that method's catch.
        /// </summary>
        public static event EventHandler ApplyConfigurationCompleted;
        /// <summary>
        /// Applies the organization configuration to the session and initializes the plugin with it
        /// </summary>
        /// <param name="cloudConfigData"></param>
        /// <param name="ShowSharepointChannel"></param>
        /// <param name="ShowYammerChannel"></param>
        public static void ApplyConfiguration(Dictionary<string, string> cloudConfigData, bool ShowSharepointChannel, bool ShowYammerChannel)
        {
            try
            {
                // All three conditions must hold. The status must equal "active" in any case.
                // PCGeneration must contain the session Generation as a case-insensitive
                // substring, for example "ce" inside "connect,ce". The released state must equal
                // GetReleasedState. A null session Generation throws and reaches the catch.
                if (cloudConfigData.ContainsKey(Constants.PCStatus) && 
                    cloudConfigData[Constants.PCStatus].ToString().ToLower().Equals("active") &&
                    cloudConfigData.ContainsKey(Constants.PCGeneration) &&
                    cloudConfigData[Constants.PCGeneration].ToString().ToLower().Contains(Globals.CASessionInformation.Generation.ToLower()) &&
                    cloudConfigData.ContainsKey(Constants.PCReleasedState) &&
                    cloudConfigData[Constants.PCReleasedState].ToString().ToLower().Equals(GetReleasedState()))
                {
                    Logger.Info("[CA-PC]: Proprietary Content is active in "+cloudConfigData[Constants.PCReleasedState].ToString() + " state");
                    // bool.Parse accepts only "true" or "false" in any case. Any other value
                    // throws FormatException, and the catch turns both channels off, skips the
                    // feature toggles below and does not raise the completion event.
                    Globals.CASessionInformation.IsSharepoint = cloudConfigData.ContainsKey(Constants.PCIsSharepoint) ? bool.Parse(cloudConfigData[Constants.PCIsSharepoint].ToString().ToLower()): false;
                    Logger.Info("[CA-PC]: SharePoint status: " + Globals.CASessionInformation.IsSharepoint);
                    Globals.CASessionInformation.IsSharePointMultilevel = cloudConfigData.ContainsKey(Constants.PCIsSharepointMultiLevel) ? bool.Parse(cloudConfigData[Constants.PCIsSharepointMultiLevel].ToString().ToLower()) : false;
                    Logger.Info("[CA-PC]: SharePointMultiLevel status: " + Globals.CASessionInformation.IsSharePointMultilevel);
                    Globals.CASessionInformation.IsYammer = cloudConfigData.ContainsKey(Constants.PCIsYammer) ? bool.Parse(cloudConfigData[Constants.PCIsYammer].ToString().ToLower()):false;
                    Logger.Info("[CA-PC]: Yammer status: " + Globals.CASessionInformation.IsYammer);
                    Globals.CASessionInformation.OrgData = cloudConfigData.ContainsKey("OrgData") ? cloudConfigData["OrgData"].ToString() : "";
                    Logger.Info("[CA-PC]: OrgData: " + Globals.CASessionInformation.OrgData);
                    Globals.CASessionInformation.OrgSocialChannelName = cloudConfigData.ContainsKey("OrgSocialChannelName") ? cloudConfigData["OrgSocialChannelName"].ToString() : "";
                    
                                        
                    Logger.Info("[CA-PC]: OrgSocialChannelName: " + Globals.CASessionInformation.OrgSocialChannelName);
                   
                    // The plugin is configured only when a channel is both active in the session
                    // and requested by the caller. The feature toggles below are applied either
                    // way.
                    if ((Globals.CASessionInformation.IsSharepoint && ShowSharepointChannel) || (Globals.CASessionInformation.IsYammer && ShowYammerChannel))
                    {                        
                        List<KeyValuePair<string, string>> configurationsList = new List<KeyValuePair<string, string>>();
                        foreach (KeyValuePair<string, string> pair in cloudConfigData)
                            configurationsList.Add(pair);
                        
                        Logger.Info("[CA-PC]: Calling LoadPlugin method");
                        Logger.Info("[CA-PC]: Now initializing cloud configurations to plugin");
                        Initialize(configurationsList);
                        if (Globals.CASessionInformation.IsYammer && ShowYammerChannel)
                        {
                            if (UserDetails == null)
                                UserDetails = Bentley.Connect.Client.Framework.Manager.GetManager().UserManager.UserInfo;
                            string userEmailDomainOrgName = UserDetails.UserEmail.ToLower().Split(new char[] { '@' }, 2)[1].Split('.')[0];
                            List<KeyValuePair<string, string>> yammerConfigDataFromDB = PluginConfigurationsDatabase.GetPluginConfigurations(userEmailDomainOrgName);
                            if (yammerConfigDataFromDB != null)
                            {
                                SetYammerAccessToken(yammerConfigDataFromDB);
                                Logger.Info("[CA-PC]: Done with SetYammerAccessToken method");                                
                                // The group mapping is fetched only once the stored token has been
                                // handed to the plugin and the plugin reports a token present.
                                if (IsYammerAccessTokenPresent())
                                    SetYammerGroupProductMapping(Globals.CASessionInformation.ProductId.ToString());
                            }
                       }
                    }
                }
                else
                {
                    // Any failed condition disables both channels, but the feature toggles below
                    // are still applied and the event is still raised.
                    Globals.CASessionInformation.IsSharepoint = false;
                    Globals.CASessionInformation.IsYammer = false;
                    Logger.Info("[CA-PC]: Proprietary Content is Inactive");
                }
                // For each toggle, a missing key keeps the default of true. A present key yields
                // true only for "true" in any case, so "yes" or "1" yields false.
                Globals.CASessionInformation.IsEnabledYoutube = cloudConfigData.ContainsKey(Constants.IsEnabledYoutube) ? cloudConfigData[Constants.IsEnabledYoutube].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledCommunities = cloudConfigData.ContainsKey(Constants.IsEnabledCommunities) ? cloudConfigData[Constants.IsEnabledCommunities].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledEvents = cloudConfigData.ContainsKey(Constants.IsEnabledEvents) ? cloudConfigData[Constants.IsEnabledEvents].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledNews = cloudConfigData.ContainsKey(Constants.IsEnabledNews) ? cloudConfigData[Constants.IsEnabledNews].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledOngoingTrainings = cloudConfigData.ContainsKey(Constants.IsEnabledOngoingTrainings) ? cloudConfigData[Constants.IsEnabledOngoingTrainings].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledFavorites = cloudConfigData.ContainsKey(Constants.IsEnabledFavorites) ? cloudConfigData[Constants.IsEnabledFavorites].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledRecommendedToOthers = cloudConfigData.ContainsKey(Constants.IsEnabledRecommendedToOthers) ? cloudConfigData[Constants.IsEnabledRecommendedToOthers].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledContextual = cloudConfigData.ContainsKey(Constants.IsEnabledContextual) ? cloudConfigData[Constants.IsEnabledContextual].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledProjects = cloudConfigData.ContainsKey(Constants.IsEnabledProjects) ? cloudConfigData[Constants.IsEnabledProjects].ToString().ToLower().Equals("true") : true;
                Globals.CASessionInformation.IsEnabledAssets = cloudConfigData.ContainsKey(Constants.IsEnabledAssets) ? cloudConfigData[Constants.IsEnabledAssets].ToString().ToLower().Equals("true") : true;
                // SDL search is the one top-level toggle that defaults to false when its key is
                // missing.
                Globals.CASessionInformation.IsEnabledSDLSearch = cloudConfigData.ContainsKey(Constants.IsEnabledSDLSearch) ? cloudConfigData[Constants.IsEnabledSDLSearch].ToString().ToLower().Equals("true") : false;
                Globals.CASessionInformation.IsEnabledLearn = cloudConfigData.ContainsKey(Constants.IsEnabledLearn) ? cloudConfigData[Constants.IsEnabledLearn].ToString().ToLower().Equals("true") : true;
                // The four Learn sub-features can be on only when Learn is on; otherwise they are
                // forced off whatever their keys say. MySuggestions defaults to false.
                if (Globals.CASessionInformation.IsEnabledLearn)
                {
                    Globals.CASessionInformation.IsEnabledQuickStarts = cloudConfigData.ContainsKey(Constants.IsEnabledQuickStarts) ? cloudConfigData[Constants.IsEnabledQuickStarts].ToString().ToLower().Equals("true") : true;
                    Globals.CASessionInformation.IsEnabledKnowledgeMap = cloudConfigData.ContainsKey(Constants.IsEnabledKnowledgeMap) ? cloudConfigData[Constants.IsEnabledKnowledgeMap].ToString().ToLower().Equals("true") : true;
                    Globals.CASessionInformation.IsEnabledLearningPaths = cloudConfigData.ContainsKey(Constants.IsEnabledLearningPaths) ? cloudConfigData[Constants.IsEnabledLearningPaths].ToString().ToLower().Equals("true") : true;
                    Globals.CASessionInformation.IsEnabledMySuggestions = cloudConfigData.ContainsKey(Constants.IsEnabledMySuggestions) ? cloudConfigData[Constants.IsEnabledMySuggestions].ToString().ToLower().Equals("true") : false;
                }
                else
                {
                    Globals.CASessionInformation.IsEnabledQuickStarts = false;
                    Globals.CASessionInformation.IsEnabledKnowledgeMap = false;
                    Globals.CASessionInformation.IsEnabledLearningPaths = false;
                    Globals.CASessionInformation.IsEnabledMySuggestions = false;
                }
                // Raised after every flag has been assigned, so subscribers see the final session
                // state.
                if (ApplyConfigurationCompleted != null)
                    ApplyConfigurationCompleted.Invoke(null, null);

            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Failed in ApplyConfiguration", ex);
                // The feature toggles keep whatever values they had before the failure.
                Globals.CASessionInformation.IsSharepoint = false;
                Globals.CASessionInformation.IsYammer = false;

            }

        }

        #endregion

        private static String GetReleasedState()
        {
            // This value is returned when the subkey is missing or the registry read throws.
            String releasedStateFromRegistry = "generalavailable";
            try
            {
                RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                // Opened read-only under the local machine hive. Only the existence of the subkey
                // matters, and no values are read from it. The result is compared with the
                // lower-cased PCReleasedState setting.
                rk = rk.OpenSubKey(@"SOFTWARE\Bentley\CAPSPilot", false);
                if (rk != null)
                {
                    releasedStateFromRegistry = "pilot";
                    Logger.Info("Got CAPS released state from Registry: " + releasedStateFromRegistry);
                }
                else
                    Logger.Info("CAPS Released State not found in registry so setting it to GeneralAvailable");
            }
            catch (Exception)
            {
                Logger.Error("Error getting Released State from Registry so setting it to generalavailable");
            }
            return releasedStateFromRegistry;

        }

        public static void InitializeAndLoginForSharePoint(string userEmailID,bool ShowSharepointChannel)
        {
            try
            {
                Logger.Info("[CA-PC]: In InitializeAndLoginForSharePoint method of PluginHostProviderCA");

                if (Globals.CASessionInformation.IsSharepoint && ShowSharepointChannel)
                {
                    SharepointTranscriptDatabase.Initialize();
                    // A cookie that still validates is reused. The plugin's Login runs only when
                    // validation fails, and its result becomes the session login flag.
                    if (!EnsureCookieValidation())
                    {
                        Globals.CASessionInformation.IsSharePointLoginSuccessful = Login();
                        if (Globals.CASessionInformation.IsSharePointLoginSuccessful)
                        {
                            if (TestPluginCookie())
                            {
                            }
                        }
                    }
                    else
                    {
                        Globals.CASessionInformation.IsSharePointLoginSuccessful = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Error in InitializeAndLoginForSharePoint method", ex);
            }
        }

        public static bool EnsureCookieValidation()
        {
            try
            {
                // Builds the cookie container and then tests it. IsSharePointLoginSuccessful is
                // set to true only when both steps succeed, and it is never reset to false here.
                // An exception from either call returns false.
                if (SetCookieContainer())
                {
                    if (TestPluginCookie())
                    {
                        Globals.CASessionInformation.IsSharePointLoginSuccessful = true;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public static bool EnsureCookiForReuse()
        {
            try
            {
                // The current cookie is tested first, and the container is rebuilt only when that
                // test fails. A successful rebuild returns true without testing again.
                if (!TestPluginCookie())
                {
                    if (!SetCookieContainer())
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void LoginForYammer(string userEmailID, bool ShowYammerChannel)
        {
            Logger.Info("[CA-PC]: In LoginForYammer method");
            if (Globals.CASessionInformation.IsYammer && ShowYammerChannel)
            {
                // Without a token, only the plugin's own Yammer login runs and nothing is saved
                // here. A later call, once a token exists, takes the other branch and stores it.
                if (!IsYammerAccessTokenPresent())
                    PluginHost[0].LoginForYammer();
                else
                    if (IsYammerAccessTokenPresent())
                    {
                        string userEmailDomainOrgName = userEmailID.ToLower().Split(new char[] { '@' }, 2)[1].Split('.')[0];
                        string yammerAccessToken = GetYammerAccessToken();
                        // The token is stored only when non-empty, keyed by the domain
                        // organization name, so that later configuration runs can load it from
                        // PluginConfigurationsDatabase.
                        if(!string.IsNullOrEmpty(yammerAccessToken))
                            PluginConfigurationsDatabase.AddYammerAccessTokenToDB(GetYammerAccessToken(), userEmailDomainOrgName);
                        Logger.Info("[CA-PC]: Calling SetYammerGroupProductMapping from LoginForYammer method");
                        SetYammerGroupProductMapping(Globals.CASessionInformation.ProductId.ToString());
                    }
            }
        }

        public static void DownloadSharePointIcon()
        {
            try
            {
                Logger.Info("In DownloadSharePointIcon method");
                // The plugin's success result is recorded as a session flag for the icon at
                // SharePointIconPath.
                Globals.CASessionInformation.IsSharePointIconDownloaded = PluginHost[0].DownloadSharePointIcon(Globals.CASessionInformation.SharePointIconPath);
                // On failure, any file already at the icon path is deleted, so a file exists there
                // only when the flag is true.
                if (!Globals.CASessionInformation.IsSharePointIconDownloaded && File.Exists(Globals.CASessionInformation.SharePointIconPath))
                    File.Delete(Globals.CASessionInformation.SharePointIconPath);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in DownloadSharePointIcon", ex);
            }
        }

        public static void SetAllProductLibraryMapping()
        {
            List<ProductLibraryMapping> MappingData = new List<ProductLibraryMapping>();
            try
            {
                Logger.Info("[CA-PC]: In SetAllProductLibraryMapping method of PluginHostProviderCA");
                var list = new List<ProductLibraryMapping>();
                Logger.Info("[CA-PC]: Supported product list: ");
                ProductLibraryMapping commonLibrary = new ProductLibraryMapping();
                commonLibrary.ProductID = "common";
                commonLibrary.ProductName = "common";
                // The plugin supplies all mappings. A null result leaves the cached list
                // unchanged, and the getter will try again on its next read.
                list = PluginHost[0].GetAllProductLibraryMapping();
                if (list != null)
                {
                    // Keeps the first entry for each ProductID in source order: (P1, LibA), (P1,
                    // LibB), (P2, LibC) become (P1, LibA), (P2, LibC).
                    list = list.GroupBy(productLibraryItem => new { productLibraryItem.ProductID }).Select(p => p.FirstOrDefault()).ToList();
                    Logger.Info("[CA-PC]: Writing product mapping data after removing duplicates");
                    foreach (ProductLibraryMapping i in list)
                        Logger.Info("[CA-PC]: Data in ProductLibraryMappingData : " + i.LibraryName + " " + i.ProductID + " " + i.ProductName + " " + i.LibraryType);

                    // Assigned through the setter, not the getter, so the fetch logic in
                    // ProductLibraryMappingData is not re-entered. An empty result is stored and
                    // causes another fetch on the next read.
                    ProductLibraryMappingData = list;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Something went wrong in SetAllProductLibraryMapping. ", ex);
            }
        }
        public static void SetYammerGroupProductMapping(string productID)
        {
            try
            {
                Logger.Info("[CA-PC]: In SetYammerGroupProductMapping method");
                // Fetched only while nothing is cached, so later calls with a different productID
                // keep the first result. A null result from the plugin leaves the next call free
                // to try again.
                if (YammerGroupProductMappingData == null)
                    YammerGroupProductMappingData = PluginHost[0].GetYammerGroupProductMapping(productID);
            }
            catch (Exception ex)
            {
                Logger.Error("[CA-PC]: Failed in SetYammerGroupProductMapping", ex);
            }
        }
    }
}
