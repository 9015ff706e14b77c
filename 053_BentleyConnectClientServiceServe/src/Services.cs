/*
 * Starts, stops and queries a desktop client's background services and publishes their failures
 * and navigation requests through static events. StartApplicationBackgroundServices runs the start
 * methods in a fixed order. The API and license services are kept in static fields so that
 * StopApplicationBackgroundProcesses can stop them later. The project share feature creates a
 * local share folder and adds it to Windows Explorer, through shell namespace registry keys on
 * newer Windows or a Links shortcut on older Windows, and StopProjectShareService undoes this. The
 * advisor calls use session state that a background cache thread fills in, and getUpcomingEvents
 * waits for that thread to finish.
 */
using System;
using System.Configuration;
using Bentley.Select.Shareable;
using System.Linq;
using Bentley.Connect.Client.Service.V2;
using Bentley.Connect.Client.Service;
using System.Reflection;
using Common.Logging;
using Bentley.Connect.Client.Service.Server.V2;
using Bentley.Connect.Client.Service.Server.V1;
using Bentley.FENLERIO.Licensing.Interface.V1;
using System.ServiceModel;
using Bentley.Recommendation.Service;
using Bentley.Connect.Client.PrefSyncAPI;
using System.IO;
using IWshRuntimeLibrary;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.ProjectShareSync;
namespace Bentley.Connect.Client.Service.Server
{
    /// <summary>
    /// All members are static, so one set of service instances, paths and cached account data is
    /// shared across the whole process.
    /// </summary>
    public class Services
    {

        static readonly ILog s_logger = LogManager.GetLogger(typeof(Services));

        /// <summary>
        /// Set by StartAPIService and StartLicenseService just before Run is called. They stay null
        /// if construction throws, which is why the stop method checks them.
        /// </summary>
        private static APIServiceV2 m_apiService = null;
        private static ILicenseAuthService m_licServiceV1 = null;
        /// <summary>
        /// Registry key name used both when the Explorer entries are written and when they are
        /// deleted. The two places must use the same value or the delete will not find the keys.
        /// </summary>
        private const string ShareGuid = "{02c636e0-bb36-44c4-a0d0-86137c4bfadc}";
        private static SyncManager m_syncPoller = null;
        /// <summary>
        /// These static initializers run once, the first time the class is used, so the share
        /// folder path and the sync manager are fixed for the life of the process.
        /// </summary>
        private static string PathOfShareFolder = ProjectShareSyncManager.GetPathOfShareFolder();
        /// <summary>
        /// Shortcut path inside the user's Links folder. It is created only by the pre-6.2 branch
        /// of CreateShareFolderAndTab and deleted by DeleteShareFolderAndTab.
        /// </summary>
        private static string ProjectShareLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Links", "ProjectWise Share.lnk");
        static ProjectShareSyncManager m_projectShareSyncManager = ProjectShareSyncManager.GetProjectShareSyncManager();
        /// <summary>
        /// Holds OrgData from the last successful CheckCAPSStatus or SearchDropdownList call. It
        /// stays null until one of them succeeds, and NavigateToCCPage and GetAccountContentName
        /// return it as is.
        /// </summary>
        static string m_AccountContentName;

        /// <summary>
        /// Assigned and started by LoadConnectAdvisor. getUpcomingEvents joins it so that it never
        /// reads the advisor cache before the thread has filled it.
        /// </summary>
        public static System.Threading.Thread CacheBuilderThread { get; private set; } = null;

        
        #region Public Methods

        /// <summary>
        /// Each check skips a service whose start method never ran or threw before its field was
        /// assigned. The project share sync thread is not stopped here; StopProjectShareService
        /// stops it.
        /// </summary>
        public static void StopApplicationBackgroundProcesses()
        {
            if (m_apiService != null)
                m_apiService.RequestStop();

            if (m_licServiceV1 != null)
                m_licServiceV1.RequestStop();
            
            if(m_syncPoller != null)
                m_syncPoller.Stop();
        }

        /// <summary>
        /// The error handler is attached before Run so that start errors raised during Run are
        /// forwarded. Exceptions thrown directly out of the constructor or Run are only logged and
        /// are not rethrown to the caller.
        /// </summary>
        public static void StartAPIService()
        {
            try
            {
                s_logger.DebugFormat("Starting APIService");
                s_logger.DebugFormat("API Run Mode = {0}", Enum.GetName(typeof(ApiRunMode), DesktopApiRunMode.GetApiRunMode()));
                APIServiceV2 apiService = new APIServiceV2();
                apiService.APIServiceStartErrorOccurred += (object s, APIServiceV2.APIServiceErrorEventArgs e) =>
                    {
                        s_logger.ErrorFormat("{0} -  An error occured starting the API Service - {1}", MethodBase.GetCurrentMethod().Name, e.Exception.PrintAllExceptions());

                        // The null check avoids raising the static event when nobody has
                        // subscribed.
                        if (ApplicationBackgroundProcessErrorOccurred != null)
                            ApplicationBackgroundProcessErrorOccurred(s, new ApplicationBackgroundProcessErrorEventArgs(e.Exception));
                    };
                m_apiService = apiService;
                s_logger.DebugFormat("Created APIService.");
                s_logger.DebugFormat("Calling APIService.Run().");
                m_apiService.Run();
                return;
            }
            catch(Exception ex) 
            {
                s_logger.ErrorFormat("An error occured starting the API Service - {0}", ex.PrintAllExceptions());
            }
        }

        

        /// <summary>
        /// Carries the exception from a failed background service start to subscribers of
        /// ApplicationBackgroundProcessErrorOccurred.
        /// </summary>
        public class ApplicationBackgroundProcessErrorEventArgs : EventArgs
        {
            private Exception m_ex;

            public Exception Exception
            {
                get
                {
                    return m_ex;
                }
            }

            public ApplicationBackgroundProcessErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        }

        /// <summary>
        /// Follows the same steps as StartAPIService: subscribe to start errors, store the instance
        /// for later stopping, call Run, and log anything thrown without rethrowing.
        /// </summary>
        public static void StartLicenseService()
        {
            try
            {
                s_logger.DebugFormat("Starting LicenseService");
                LicenseServiceV1 licService = new LicenseServiceV1();
                licService.LicenseServiceStartErrorOccurred += licService_LicenseServiceStartErrorOccurred;
                m_licServiceV1 = licService;
                s_logger.DebugFormat("Created LicenseService.");
                s_logger.DebugFormat("Calling LicenseService.Run().");
                m_licServiceV1.Run();
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("An error occured starting the License Service - {0}", ex.PrintAllExceptions());
            }
        }

        /// <summary>
        /// Logs the license start error and then forwards it through the shared background error
        /// event, so subscribers handle both services the same way.
        /// </summary>
        private static void licService_LicenseServiceStartErrorOccurred(object sender, LicenseServiceV1.LicenseServiceErrorEventArgs e)
        {
            s_logger.ErrorFormat("{0} -  An error occured starting the License Service - {1}", MethodBase.GetCurrentMethod().Name, e.Exception.PrintAllExceptions());

            if (ApplicationBackgroundProcessErrorOccurred != null)
                ApplicationBackgroundProcessErrorOccurred(sender, new ApplicationBackgroundProcessErrorEventArgs(e.Exception));
        }

        public static void StartProfileRegistrationSyncService()
        {
            string syncEnabled = ConfigurationManager.AppSettings["IsProfileRegistrationSyncEnabled"];
            // The comparison ignores case, so "True" or "TRUE" enables the poller. A missing key,
            // an empty value or "yes" leaves it disabled and m_syncPoller null.
            if (!string.IsNullOrEmpty(syncEnabled) && string.Compare(syncEnabled, "true", true) == 0)
            {
                m_syncPoller = SyncManager.GetSyncManager();
                // The IsRunning guard stops a second call from starting the poller twice.
                if (!m_syncPoller.IsRunning())
                    m_syncPoller.Start();
            }
        }

        public static void StartRecommendationService()
        {            
            // Unlike the API and license start methods, this call has no try block, so its
            // exceptions reach the caller.
            Startup.Initialize(new ServerAuthProvider());
        }


        /// <summary>
        /// This Method will start project share sync thread which will start looking for content on a fixed interval.
        /// </summary>
        public static void StartProjectShareService()
        {
            // Sync starts only when the EnableSync setting is true and the sync thread is not
            // already running, so repeated calls do nothing.
            bool isSyncEnabled = ApplicationSettings.GetBoolSetting("EnableSync");

            bool isThreadRunning = m_projectShareSyncManager.IsSyncRunning();

            if (isSyncEnabled == true && isThreadRunning == false)
            {
                //Create Share folder if it is not exist
                if (!Directory.Exists(PathOfShareFolder))
                    System.IO.Directory.CreateDirectory(PathOfShareFolder);

                //validate path chosen is writeable or not
                if (IsAccessible() == true)
                {
                    // The Explorer entries are created before the sync thread starts. A failure to
                    // create them is logged inside CreateShareFolderAndTab and does not stop sync
                    // from starting.
                    CreateShareFolderAndTab();
                    m_projectShareSyncManager.Start();
                }
                else
                {
                    // This throws to the caller. Inside StartApplicationBackgroundServices it
                    // would skip LoadConnectAdvisor, which runs after this method.
                    throw new Exception(Properties.Resources.Error_FolderAccess + PathOfShareFolder);
                }
            }

        }

        /// <summary>
        /// Tests write access by creating and then deleting a TestFolder subfolder. On any failure
        /// it also sets EnableSync to false, so later calls to StartProjectShareService skip sync
        /// until the setting is turned on again.
        /// </summary>
        private static Boolean IsAccessible()
        {
            try
            {
                string DestinationFolderTest = Path.Combine(PathOfShareFolder, "TestFolder");
                Directory.CreateDirectory(DestinationFolderTest);
                Directory.Delete(DestinationFolderTest);
                return true;
            }
            catch(Exception ex)
            {
                ApplicationSettings.SetBoolSetting("EnableSync", false);
                s_logger.ErrorFormat("Getting error while accessing Share directory." + ex);
                return false;
            }
            
        }

        public static void CheckForSyncNow()
        {
            // CheckForSyncNow and TestSyncNow differ only in the flag they pass to SyncCall.
            m_projectShareSyncManager.SyncCall(false);
        }

        public static void TestSyncNow()
        {
            m_projectShareSyncManager.SyncCall(true);
        }

        /// <summary>
        /// This method will stop project share sync thread and clear folder structure and window explorer tab.
        /// </summary>
        public static void StopProjectShareService()
        {
            //Stop sync thread
            if (m_projectShareSyncManager.IsSyncRunning())
                m_projectShareSyncManager.Stop();

            //Check if share folder exists to delete and clean up the explorer registry
            if (Directory.Exists(PathOfShareFolder) && IsDirectoryEmpty())
                DeleteShareFolderAndTab();
        }

        /// <summary>
        /// This method validate share folder is empty now or not before deleting the folder structure
        /// </summary>
        private static Boolean IsDirectoryEmpty()
        {
            // Counts both subfolders and files at the top level only. The share folder and its
            // Explorer entries are removed only when both counts are zero, so a folder that still
            // holds content is left in place.
            string[] dirFolders = Directory.GetDirectories(PathOfShareFolder);
            string[] dirFiles = Directory.GetFiles(PathOfShareFolder);

            if (dirFolders.Length == 0 && dirFiles.Length == 0)
            {
                return true;
            }
            return false;
        }

        private static void DeleteShareFolderAndTab()
        {
            try
            {
                // The registry keys are removed first, then the folder, then the shortcut. An
                // exception in any step skips the later steps and is only logged.
                DeleteProjectShareRegistryKeys();
                Directory.Delete(PathOfShareFolder);
                if (System.IO.File.Exists(ProjectShareLink))
                {
                    System.IO.File.Delete(ProjectShareLink);
                }


            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("An error occured while deleting key for share - {0}", ex.PrintAllExceptions());
            }
        }

        private static string GetShareIconLocation()
        {
            string clientRegistryKey;
            // On a 64-bit OS the install key is read from the Wow6432Node view of HKLM.
            if (OSInfo.Is64BitOperatingSystem())
            {
                clientRegistryKey = "SOFTWARE\\Wow6432Node\\Bentley\\BentleyDesktopClient\\Install";
            }
            else
            {
                clientRegistryKey = "SOFTWARE\\Bentley\\BentleyDesktopClient\\Install";
            }

            string clientInstallLocation;
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(clientRegistryKey, false))
            {
                // Throws if the key or the Location value is missing. The exception then reaches
                // the catch in CreateShareFolderAndTab, so the Explorer entry is not created.
                clientInstallLocation = key.GetValue("Location").ToString();
            }

            // For example, Location "C:\App" gives "C:\App\share.ico".
            return Path.Combine(clientInstallLocation, "share.ico");
        }

        private static void CreateShareFolderAndTab()
        {
            try
            {
                //Windows 8 or higher
                if ((Environment.OSVersion.Version.Major > 6)
                    || ((Environment.OSVersion.Version.Major == 6) && (!(Environment.OSVersion.Version.Minor < 2))))
                {
                    WriteProjectShareRegistryKeys();
                }
                else
                {
                    //Windows 7 or below
                    WshShell wsh = new WshShell();

                    // The shortcut targets the share folder and uses it as the working directory.
                    // Its description comes from the same resource as the Explorer display name.
                    IWshShortcut Linkshortcut = (IWshShortcut)wsh.CreateShortcut(ProjectShareLink);
                    Linkshortcut.Arguments = "";
                    Linkshortcut.TargetPath = PathOfShareFolder;
                    Linkshortcut.WindowStyle = 1;
                    Linkshortcut.Description = Bentley.Connect.Client.Service.Server.Properties.Resources.ProjectShareWindowsExplorerName;
                    Linkshortcut.WorkingDirectory = PathOfShareFolder;
                    Linkshortcut.IconLocation = GetShareIconLocation();
                    Linkshortcut.Save();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so StartProjectShareService still starts
                // sync.
                s_logger.ErrorFormat("An error occured while creating key for share - {0}", ex.PrintAllExceptions());
            }
        }

        private static void WriteProjectShareRegistryKeys()
        {
            // Records whether the main CLSID key already existed. The desktop namespace and
            // NewStartPanel entries are written only when that key had to be created, so an
            // existing setup is not rewritten.
            bool is32BitOSKeyExists = true;
            var keyName = string.Format(@"SOFTWARE\Classes\CLSID\{0}", ShareGuid);
            var myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, true);
            if (myKey == null)
            {
                WriteProjectShareRegistryKeysForWindowsExplorer(keyName);
                is32BitOSKeyExists = false;
            }



            // On a 64-bit OS the WOW6432Node copy is checked and written on its own. It can be
            // created even when the main key already existed.
            if (OSInfo.Is64BitOperatingSystem())
            {
                keyName = string.Format(@"SOFTWARE\Classes\WOW6432Node\CLSID\{0}", ShareGuid);
                myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, true);
                if (myKey == null)
                {
                    WriteProjectShareRegistryKeysForWindowsExplorer(keyName);
                }
            }


            if (!is32BitOSKeyExists)
            {
                // Adds the GUID under the desktop NameSpace key with the display name, and a DWORD
                // value named by the GUID under HideDesktopIcons\NewStartPanel.
                // DeleteProjectShareRegistryKeys removes both of these entries.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace\");
                Microsoft.Win32.RegistryKey subKey = key.CreateSubKey(ShareGuid);
                subKey.SetValue("", Properties.Resources.ProjectShareWindowsExplorerName, Microsoft.Win32.RegistryValueKind.String);
                Microsoft.Win32.RegistryKey NewStartPanelKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel", true);
                NewStartPanelKey.SetValue(ShareGuid, 1, Microsoft.Win32.RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Writes the whole folder definition under the given CLSID key: display name, sort and
        /// pinning values, DefaultIcon, InProcServer32 and Instance. This method is used for both
        /// the main and the WOW6432Node key.
        /// </summary>
        private static void WriteProjectShareRegistryKeysForWindowsExplorer(string parentKey)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(parentKey);
            key.SetValue("", Properties.Resources.ProjectShareWindowsExplorerName, Microsoft.Win32.RegistryValueKind.String);
            key.SetValue("SortOrderIndex", 0x43, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("System.IsPinnedToNameSpaceTree", 1, Microsoft.Win32.RegistryValueKind.DWord);

            Microsoft.Win32.RegistryKey DefaultIconKey = key.CreateSubKey("DefaultIcon");
            // ExpandString lets environment variables in the stored path expand when the value is
            // read.
            DefaultIconKey.SetValue("", GetShareIconLocation(), Microsoft.Win32.RegistryValueKind.ExpandString);

            Microsoft.Win32.RegistryKey InProcServer32Key = key.CreateSubKey("InProcServer32");
            InProcServer32Key.SetValue("ThreadingModel", "Both", Microsoft.Win32.RegistryValueKind.String);
            // The path uses %systemroot%, so it is stored as ExpandString and not as a plain
            // string.
            InProcServer32Key.SetValue("", "%systemroot%\\system32\\shell32.dll", Microsoft.Win32.RegistryValueKind.ExpandString);

            Microsoft.Win32.RegistryKey InstanceKey = key.CreateSubKey("Instance");
            InstanceKey.SetValue("CLSID", "{0E5AAE11-A475-4c5b-AB00-C66DE400274E}", Microsoft.Win32.RegistryValueKind.String);

            Microsoft.Win32.RegistryKey initPropertyBagkey = key.CreateSubKey(@"Instance\InitPropertyBag");
            // TargetFolderPath points the Explorer entry at the share folder, so the entry and
            // PathOfShareFolder must agree.
            initPropertyBagkey.SetValue("TargetFolderPath", PathOfShareFolder, Microsoft.Win32.RegistryValueKind.ExpandString);
            initPropertyBagkey.SetValue("Attributes", 18, Microsoft.Win32.RegistryValueKind.DWord);


            Microsoft.Win32.RegistryKey ShellFolderKey = key.CreateSubKey("ShellFolder");
            ShellFolderKey.SetValue("Attributes", -260046770, Microsoft.Win32.RegistryValueKind.DWord);
            ShellFolderKey.SetValue("FolderValueFlags", 40, Microsoft.Win32.RegistryValueKind.DWord);


        }

        /// <summary>
        /// Removes each entry that WriteProjectShareRegistryKeys adds: both CLSID trees, the
        /// NameSpace subkey and the NewStartPanel value. These calls throw when an entry is
        /// missing, and DeleteShareFolderAndTab catches that.
        /// </summary>
        private static void DeleteProjectShareRegistryKeys()
        {

            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\CLSID", true);
            key.DeleteSubKeyTree(ShareGuid);

            if (OSInfo.Is64BitOperatingSystem())
            {
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Classes\WOW6432Node\CLSID", true);
                key.DeleteSubKeyTree(ShareGuid);
            }

            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace", true);
            key.DeleteSubKey(ShareGuid);

            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel", true);
            key.DeleteValue(ShareGuid);
        }


        private static void LoadConnectAdvisor()
        {
            // The cache is built on its own thread so that startup does not wait for it.
            // IsBackground means the thread will not keep the process alive on exit.
            CacheBuilderThread = new System.Threading.Thread((CacheEverything) =>
            {
                try
                {
                    s_logger.DebugFormat("Starting Sync...");
                    Bentley.Connect.Advisor.Business.Database.LocalCacheDatabase.Initialize();
                    Bentley.Connect.Advisor.UI.ResourceProvider.Initialize();

                    // These fixed session values are set before SetConfigValues and the region
                    // lookup run on the same thread.
                    Connect.Advisor.Entity.Globals.CASessionInformation.BuddiName = "";
                    Connect.Advisor.Entity.Globals.CASessionInformation.ProductId = 1000;
                    Connect.Advisor.Entity.Globals.CASessionInformation.Generation = "CONNECT Edition";
                    Connect.Advisor.Entity.Globals.CASessionInformation.ReleaseLabel = "";

                    Bentley.Connect.Advisor.UI.UIController.SetConfigValues();

                    int intRegionCode = Discovery.Buddi.Client.UrlCache.GetBUDDIRegionCode();
                    // The region code is mapped as 1 to "PROD", 102 to "QA" and 103 to "DEV". Any
                    // other code leaves Regioncode unchanged.
                    if (intRegionCode == 1)
                        Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode = "PROD";
                    if (intRegionCode == 102)
                        Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode = "QA";
                    else if (intRegionCode == 103)
                        Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode = "DEV";

                    s_logger.DebugFormat("ending Sync...");
                }
                catch (Exception e)
                {
                    // Errors are only logged, so after a failure the thread still ends and any
                    // Join returns.
                    s_logger.Error("Error while loading CONNECT Advisor", e);
                }
            });

            CacheBuilderThread.Priority = System.Threading.ThreadPriority.AboveNormal;
            CacheBuilderThread.IsBackground = true;
            CacheBuilderThread.Start();

        }




        /// <summary>
        /// Join blocks until the cache thread has finished. If LoadConnectAdvisor never ran, the
        /// thread is null and the events are read straight away. The method returns null on any
        /// exception.
        /// </summary>
        public static System.Collections.Generic.List<Connect.Advisor.Entity.CommonItem> getUpcomingEvents()
        {
            try
            {
                if (CacheBuilderThread != null)
                    CacheBuilderThread.Join();

                System.Collections.Generic.List<Connect.Advisor.Entity.CommonItem> upcomingEventItems
                    = Connect.Advisor.Business.DataManagers.UpcomingEventsDataManager.GetUpcomingEvents(true);
                return upcomingEventItems;
            }
            catch (Exception e)
            {
                s_logger.Error("Error while getting on24Events", e);
            }
            return null;
        }

        /// <summary>
        /// DisplayName and m_AccountContentName are set only after the content status check
        /// succeeds. On an exception DisplayName keeps the value it was passed and the method
        /// returns false.
        /// </summary>
        public static bool CheckCAPSStatus(ref string DisplayName)
        {
            try
            {
                Connect.Advisor.Business.Plugin.PluginHostProviderCA.CheckForProprietaryContentStatus(true, false);
                DisplayName = Connect.Advisor.Entity.Globals.CASessionInformation.OrgData;
                m_AccountContentName = Connect.Advisor.Entity.Globals.CASessionInformation.OrgData;
                return Connect.Advisor.Entity.Globals.CASessionInformation.IsSharepoint;
            }
            catch (Exception e)
            {
                s_logger.Error("Error while getting CheckForProprietaryContentStatus", e);
            }
            return false;
        }

        /// <summary>
        /// On success it returns the values of SearchDropdownSetting as a new list. On failure it
        /// returns the empty list created above, never null, and m_AccountContentName may then be
        /// unchanged.
        /// </summary>
        public static System.Collections.Generic.List<Connect.Advisor.Entity.SearchItemSetting> SearchDropdownList()
        {
            System.Collections.Generic.List<Connect.Advisor.Entity.SearchItemSetting> dropDownlist = new System.Collections.Generic.List<Connect.Advisor.Entity.SearchItemSetting>();
            try
            {
                Connect.Advisor.Business.Plugin.PluginHostProviderCA.CheckForProprietaryContentStatus(true, false);
                m_AccountContentName = Connect.Advisor.Entity.Globals.CASessionInformation.OrgData;
                return Connect.Advisor.Entity.Globals.CASessionInformation.SearchDropdownSetting.Values.ToList();
            }
            catch (Exception e)
            {
                s_logger.Error("Error while getting SearchDropdownList", e);
            }
            return dropDownlist;
        }


        /// <summary>
        /// Runs the same content status check and then returns CA_OrgSettings. It returns null if
        /// the check throws.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> GetProductIdUpgradeCodeMapping()
        {
            try
            {
                Connect.Advisor.Business.Plugin.PluginHostProviderCA.CheckForProprietaryContentStatus(true, false);
                return Connect.Advisor.Entity.Globals.CASessionInformation.CA_OrgSettings;
            }
            catch (Exception e)
            {
                s_logger.Error("Error while getting on24Events", e);
            }
            return null;
        }

        /// <summary>
        /// Packs the arguments with the cached account content name and raises
        /// CallingProductInfoEvent with a null sender, because the class is static. With no
        /// subscribers nothing happens, and the account name is null if no content check has
        /// succeeded yet.
        /// </summary>
        public static void NavigateToCCPage(string pageName, int productID, string generation = null, string releaseLabel = null)
        {
            var args = new ProductInfoEventArgs();
            args.Generation = generation;
            args.ReleaseLabel = releaseLabel;
            args.ProductID = productID;
            args.PageName = pageName;
            args.AccountContentName = m_AccountContentName;
            if (CallingProductInfoEvent != null)
                CallingProductInfoEvent(null, args);
        }

        public static string GetAccountContentName()
        {
            return m_AccountContentName;
        }

        public class ProductInfoEventArgs : EventArgs
        {
            public int ProductID { set; get; }
            public string Generation { set; get; }
            public string ReleaseLabel { set; get; }
            public string PageName { set; get; }
            public string AccountContentName { set; get; }

        }

        /// <summary>
        /// Both events are static, so subscribers stay attached for the life of the process unless
        /// they unsubscribe.
        /// </summary>
        public static event EventHandler<ApplicationBackgroundProcessErrorEventArgs> ApplicationBackgroundProcessErrorOccurred;

        public static event EventHandler<ProductInfoEventArgs> CallingProductInfoEvent;
        #endregion Public Methods

        /// <summary>
        /// Only the API and license start methods catch their own exceptions. An exception from the
        /// profile sync, recommendation or project share step, including the folder access error,
        /// stops the sequence there and skips the later steps.
        /// </summary>
        public static void StartApplicationBackgroundServices()
        {
            StartAPIService();
            StartLicenseService();
            StartProfileRegistrationSyncService();
            StartRecommendationService();
            StartProjectShareService();
            LoadConnectAdvisor();
        }        
    }
}
