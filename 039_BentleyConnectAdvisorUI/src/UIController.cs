/*
 * Static entry points through which a host application starts, shows, queries and closes the
 * advisor window, with all settings kept in the shared session globals rather than in instance
 * state. The usual order is an Initialize call, made directly or through InitializeCA or
 * InitializeAndShowCA, followed by ShowAdvisorDialog. Initialize reads app settings, stores
 * product and culture data and starts background database and settings work. ShowAdvisorDialog
 * waits for the settings thread, starts caching threads and queues window creation on the WPF
 * dispatcher. A one-shot timer it arms later checks version expiry and refreshes the local cache
 * database.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.RelevanceCalculation;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.Cache;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Reflection;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;
using SmartAdvisorConstants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;
using System.IO;
using Bentley.Connect.Advisor.Business.Plugin;
using System.Security.Cryptography;
using Bentley.Connect.Advisor.UI.Initializers;
using Bentley.Connect.Client.Framework;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using Timer = System.Threading.Timer;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Contains Controller classes for UI.
    /// </summary>
    public class UIController
    {
        /// <summary>
        /// Single logger for the class; methods log caught exceptions here instead of rethrowing,
        /// so failures reach callers only as return codes and log entries.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(UIController));

        /// <summary>
        /// Last non-zero parent window handle passed to the four-argument ShowAdvisorDialog; a zero
        /// handle leaves the previous value in place.
        /// </summary>
        public static IntPtr s_parentWindowHandle = IntPtr.Zero;

        public static int CAAccessStatus;
        public static int CAAccessPreviousStatus;
        public static int recheckLicenseTimeIntervalInHours;
        public static string CAAccessMessage;

        /// <summary>
        /// Window behaviour stored by setAdvisorWindowBehavior and read back by
        /// getAdvisorWindowBehavior; it starts as Floating and is not read anywhere else in this
        /// class.
        /// </summary>
        private static WindowBehaviour Style = WindowBehaviour.Floating;

        /// <summary>
        /// User info cached from the connection manager; Initialize refetches it only when it is
        /// null or has no UserId, and ShowAdvisorDialog only when it is null, so a cached value
        /// stays in use across calls.
        /// </summary>
        private static UserInfo UserDetails { get; set; }
        /// <summary>
        /// Single main window reference; null means the advisor is not open, and isDialogOpen,
        /// CloseAdvisorDialog and saveUserSettingstoDB use that as their only open check.
        /// </summary>
        private static ConnectAdvisorMainWindow m_ConnectAdvisorMainWindow;
        private static WhatsNewMainWindow m_WhatsNewMainWindow;
        /// <summary>
        /// Set after the deprecation warning box has been shown once, so later timer-driven checks
        /// in the same process do not show it again; the expiry box has no such guard.
        /// </summary>
        static bool IsWarningShown = false;

        private static bool IsFTInitializedClickedDone = false;

        private const int SW_RESTORE = 9;
        private const int SW_MAXIMIZE = 3;

        /// <summary>
        /// Win32 MoveWindow, used by ResizeConnectAdvisorWindow to place the advisor window in
        /// screen pixels; passing true for bRepaint asks for an immediate repaint.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hwnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// Exposes the same static field the rest of the class uses, so assigning it from outside
        /// changes what isDialogOpen and the show methods treat as the open window.
        /// </summary>
        public static ConnectAdvisorMainWindow ConnectAdvisorMainWindow
        {
            get => m_ConnectAdvisorMainWindow;
            set => m_ConnectAdvisorMainWindow = value;
        }

        /// <summary>
        /// Wraps the WhatsNew window field; nothing else in this class reads or writes that field.
        /// </summary>
        public static WhatsNewMainWindow WhatsNewMainWindow
        {
            get => m_WhatsNewMainWindow;
            set => m_WhatsNewMainWindow = value;
        }

        private static string CAAccessURL = string.Empty;
        /// <summary>
        /// Deprecation response cached by CheckCATimeValidity after the first non-empty fetch, so
        /// later checks reuse it; an empty response is fetched again on the next check.
        /// </summary>
        private static string CADeprecationJsonString = string.Empty;

        /// <summary>
        /// Docks the advisor window to the right quarter of the monitor that holds the parent
        /// window. For a working area at X 0, Y 0, 1920 wide and 1040 high, with
        /// ExpandScreenMinHeight 0, the window goes to X 1440, Y 0, 480 wide and 1040 high. A
        /// non-zero ExpandScreenMinHeight is used as the height instead. It needs
        /// m_ConnectAdvisorMainWindow to be set already, because the handle comes from that field,
        /// and any failure is only logged.
        /// </summary>
        public static void ResizeConnectAdvisorWindow(IntPtr parentWindow)
        {
            try
            {
                // The height starts from the session value and is replaced by the working height
                // of the matching screen only when that value is 0.
                double ExpandScreenMinHeight = Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ExpandScreenMinHeight;
                // EnsureHandle creates the native window if it does not exist yet, so MoveWindow
                // can position the window before Show is called.
                IntPtr windowHandle = new WindowInteropHelper(m_ConnectAdvisorMainWindow).EnsureHandle();
                Logger.Info("Number of screens available: " + Screen.AllScreens.Length);
                foreach (Screen s in Screen.AllScreens)
                {
                    Logger.Info("Screen Name: " + s.DeviceName);
                    Logger.Info("Screen Height: " + s.WorkingArea.Height);
                    Logger.Info("Screen Width: " + s.WorkingArea.Width);

                    // Only the screen equal to the one Screen.FromHandle picks for the parent
                    // window is used; the other screens are just logged.
                    if (s.Equals(Screen.FromHandle(parentWindow)))
                    {
                        Logger.Info("Updating above mentioned screen for advisor window resize.");
                        if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ExpandScreenMinHeight == 0)
                        {
                            ExpandScreenMinHeight = s.WorkingArea.Height;
                        }
                        // Convert.ToInt32 rounds the fractional quarter positions to the nearest
                        // integer, with exact halves going to the even value.
                        MoveWindow(windowHandle, Convert.ToInt32(s.WorkingArea.X + s.WorkingArea.Width * 0.75), s.WorkingArea.Y, Convert.ToInt32(s.WorkingArea.Width * 0.25), Convert.ToInt32(ExpandScreenMinHeight), true);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception occurred in resizing of the advisor dialog", e);
            }
        }
        /// <summary>
        /// Initialize.
        /// </summary>
        public static int InitializeCA(int productID, string generation = null, string cultureInfo = null, string releaseLabel = null)
        {
            // Loads product information for the id into the session globals, then calls the
            // seven-argument Initialize with the buddi and channel names that lookup stored. A
            // failed configuration initialization is only logged and does not stop the call, so
            // the returned code comes from Initialize alone.
            try
            {
                // Initialize repeats this same configuration initialization, so a failure here is
                // logged once more there and is not fatal in either place.
                if(!CAConfigurationManagerInitializer.Initialize())
                {
                    Logger.Info("CAConfigurationManager is not initialized.Please contact to system administrator.");
                }
                Bentley.Connect.Advisor.Business.Common.Utilities.setProductInfobyProductID(productID);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            return Initialize(productID, Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.BuddiName, generation, cultureInfo, Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.YoutubeChannelName, releaseLabel);
        }

        /// <summary>
        /// Initialize and show CA when auto start is set, otherwise exit
        /// </summary>
        public static int InitializeAndShowCA(int productID, string generation = null, string cultureInfo = null, string releaseLabel = null,
                IntPtr ParentWindowHandle = default)
        {
            // Auto-start path. After Initialize, it waits for the user settings thread so the
            // launch-on-startup flag in SessionComData is read after settings loading has
            // finished. When Initialize did not return CA_Success, or neither launch flag is set,
            // Environment.Exit(0) ends the whole process, so no failure code reaches the caller on
            // that path. Otherwise it shows the dialog on this thread and asks it to wait for
            // caching.
            int returnCode = (int)CAReturnCode.CA_InitializationFailure;
            try
            {
                if (!CAConfigurationManagerInitializer.Initialize())
                {
                    Logger.Info("CAConfigurationManager is not initialized.Please contact to system administrator.");
                }
                Bentley.Connect.Advisor.Business.Common.Utilities.setProductInfobyProductID(productID);
                returnCode = Initialize(productID, Entity.Globals.CASessionInformation.BuddiName, generation, cultureInfo, Entity.Globals.CASessionInformation.YoutubeChannelName, releaseLabel);
                if (UserSettingsInitializer.BuilderThread != null)
                {
                    // Join blocks until the settings builder thread ends; if settings caching was
                    // never started the thread is null and the wait is skipped.
                    UserSettingsInitializer.BuilderThread.Join();
                }
                if (returnCode == (int)CAReturnCode.CA_Success &&
                    ((Entity.Globals.CASessionInformation.SessionComData != null && Entity.Globals.CASessionInformation.SessionComData.LaunchCAOnStartup) ||
                        Globals.CASessionInformation.IsAutoStartByTime))
                {
                    // waitForCacheCompletion true makes the dialog's background task join every
                    // caching thread before that task finishes.
                    returnCode = ShowAdvisorDialog(ParentWindowHandle, null, null, true);
                }
                else
                {
                    Logger.Warn("InitializeAndShowCA Exiting Connect Advisor as AutoStart is not set");
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            return returnCode;
        }

        /// <summary>
        /// InitializeAndShow CA when LaunchCAOnStartup is not required
        /// </summary>
        public static int InitializeAndShowCA(int productID, string buddiName = null,  string generation = null, string cultureInfo = null, string youtubeChannelName = null, string releaseLabel = null,
                IntPtr ParentWindowHandle = default, string productDocumentationDirectory = null)
        {
            // Initializes without showing anything. The buddi and channel names passed in are used
            // as a pair: if either is non-empty both are stored as given, so a missing one becomes
            // null or empty. Only when both are empty are they looked up from the product id. A
            // documentation directory is stored only when non-empty, which leaves any earlier
            // value otherwise.
            int returnCode = (int)CAReturnCode.CA_InitializationFailure;
            try
            {
                if(!CAConfigurationManagerInitializer.Initialize())
                {
                    Logger.Info("CAConfigurationManager is not initialized.Please contact to system administrator.");
                }
                Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductId = productID;        // used during filtering and url formation

                if (string.IsNullOrEmpty(buddiName) && string.IsNullOrEmpty(youtubeChannelName))
                {
                    Bentley.Connect.Advisor.Business.Common.Utilities.setProductInfobyProductID(productID);
                }
                else
                {
                    Entity.Globals.CASessionInformation.BuddiName = buddiName;
                    Entity.Globals.CASessionInformation.YoutubeChannelName = youtubeChannelName;
                }

                if (!string.IsNullOrEmpty(productDocumentationDirectory))  // Now using by signin consumers.
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductDocumentationDirectory = productDocumentationDirectory;
                }

                returnCode = Initialize(productID, Entity.Globals.CASessionInformation.BuddiName, generation, cultureInfo, Entity.Globals.CASessionInformation.YoutubeChannelName, releaseLabel);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            return returnCode;
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        public static int Initialize(int productID, string buddiName = null, string generation = null, string cultureInfo = null, string youtubeChannelName = null)
        {
            // Forwards with releaseLabel and productName null, so those session values keep
            // whatever they already held.
            return Initialize(productID, buddiName, generation, cultureInfo, youtubeChannelName, null, null);
        }

        /// <summary>
        /// Core setup shared by every public initializer. When a main window already exists, it
        /// only reloads settings and returns CA_UiIsAlreadyOpen. Otherwise it stores product,
        /// culture and name values, starts local databases in a background task that is not
        /// awaited, applies the culture and starts settings caching. Empty arguments leave earlier
        /// values in place, except culture, which falls back to en. Feature tracking for the login
        /// state runs in both cases, and any exception caught at the outer level yields
        /// CA_InitializationFailure.
        /// </summary>
        public static int Initialize(int productID, string buddiName = null, string generation = null, string cultureInfo = null, string youtubeChannelName = null, string releaseLabel = null, string productName = null)
        {
            int returnCode = (int)CAReturnCode.CA_Success;
            try
            {
                if(!CAConfigurationManagerInitializer.Initialize())
                {
                    Logger.Info("CAConfigurationManager is not initialized.Please contact to system administrator.");
                }
                // Config values are read before the developer-mode and FTConsoleWindow checks
                // below, because both flags come from app settings.
                SetConfigValues();

                // Developer mode, read just above, starts a separate service call log here and
                // later logs the raw arguments at debug level.
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.info("============================ Service Logs File initialized ================================");
                }
                
                if (Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.FTConsoleWindow)
                {
                    try
                    {
                        // The empty catch keeps a failure to start the feature tracking console
                        // from affecting the return code.
                        FeatureTrackingAPIWrapper.InitializeFeatureTrackingAPI();
                    }
                    catch { }
                }

                // An open window skips the setup below but not the login feature tracking after
                // it, so a repeated call only refreshes configuration and tracking.
                if (m_ConnectAdvisorMainWindow != null)
                {
                    Logger.Debug("Advisor Dialog Already Open");
                    returnCode = (int)CAReturnCode.CA_UiIsAlreadyOpen;
                }
                else
                {
                    Logger.Info("started Initialize");
                    Entity.Globals.CASessionInformation.ProductId = productID;
                    // The standard time zone name is reduced to initials, for example Pacific
                    // Standard Time to PST.
                    Entity.Globals.CASessionInformation.LocalTimeZone = GetLocalTimeZoneAbbreviation();
                    if (!string.IsNullOrEmpty(buddiName))
                    {
                        Entity.Globals.CASessionInformation.BuddiName = buddiName;
                    }
                    if (!string.IsNullOrEmpty(generation))
                    {
                        // Any generation containing connect edition in any letter case is replaced
                        // whole, so connect edition update 4 becomes CONNECT Edition;
                        // setProductGeneration applies the same rule.
                        if (generation.ToLower().Contains("connect edition"))
                        {
                            generation = "CONNECT Edition";
                        }
                        Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Generation = generation;
                    }
                    if (!string.IsNullOrEmpty(releaseLabel))
                    {
                        Entity.Globals.CASessionInformation.ReleaseLabel = releaseLabel;
                    }
                    if (!string.IsNullOrEmpty(productName))
                    {
                        Entity.Globals.CASessionInformation.ProductName = productName;
                    }
                    if (!string.IsNullOrEmpty(cultureInfo))
                    {
                        Entity.Globals.CASessionInformation.CurrentCultureInfo = cultureInfo;
                    }
                    else
                    {
                        Entity.Globals.CASessionInformation.CurrentCultureInfo = "en";
                    }
                    if (!string.IsNullOrEmpty(youtubeChannelName))
                    {
                        Entity.Globals.CASessionInformation.YoutubeChannelName = youtubeChannelName;
                    }
                    Logger.Info("Calling Product ID:" + productID);
                    Logger.Info("Calling Product Name:" + productName);
                    Logger.Info("Calling Product Release Label:" + releaseLabel);
                    // A resource failure only sets the failure code; setup continues, and the icon
                    // path below is still resolved.
                    if(!ResourceProvider.Initialize())
                    {
                        returnCode = (int)CAReturnCode.CA_InitializationFailure;
                    }

                    // setting common Sharepoint icon path
                    Entity.Globals.CASessionInformation.SharePointIconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameSharePointIcon);
                    
                    // Move Local Database Initialization to Background Task.

                    Task _InitializeLocalDatabase = Task.Run(() => 
                    {
                        // Runs on a thread pool thread and is not awaited, so callers of
                        // Initialize can continue before these databases are ready; only the
                        // search history and contextual advisor databases report failure through
                        // returnCode, and local search history is updated before its Initialize
                        // call.
                        MyFavoriteDatabase.Initialize();
                        ProductMappingDatabase.Initialize();
                        PluginConfigurationsDatabase.Initialize();
                        WhatsNewDatabase.Initialize();
                        SharepointCourseStatusDatabase.Initialize();
                        SearchHistoryDatabase.UpdateLocalSearchHistory();
                        if(!SearchHistoryDatabase.Initialize())
                        {
                            returnCode = (int)CAReturnCode.CA_InitializationFailure;
                        }
                        if(!ContextualAdvisorDatabase.Initialize())
                        {
                            returnCode = (int)CAReturnCode.CA_InitializationFailure;
                        }
                    });
                    
                    // showing logs if developer mode is enabled from app.config
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Initializing the Background cache with the following information");
                        Logger.Debug("ProductId = " + productID);
                        Logger.Debug("BuddiName = " + buddiName);
                        Logger.Debug("Generation = " + generation);
                        Logger.Debug("YouTube Channel Name = " + youtubeChannelName);
                        Logger.Debug("Language = " + cultureInfo);
                    }
                    try
                    {
                        // cultureInfo is defaulted again here because only the session value, not
                        // the argument, was set to en above; the feature tracking task started
                        // later reads this defaulted value, while in the branch for an open window
                        // the Empty CultureInfo placeholder can still be recorded.
                        if (string.IsNullOrEmpty(cultureInfo))
                        {
                            cultureInfo = "en";
                        }
                        // setting culture info
                        Entity.Globals.CASessionInformation.ApplicationCulture = CultureManager.SafeApplicationCultureInfo(cultureInfo);
                        CultureInfo current = Entity.Globals.CASessionInformation.ApplicationCulture;
                        // The default thread cultures apply to threads that have not set their own
                        // culture, such as thread pool work started later; the current thread is
                        // set separately just below.
                        CultureInfo.DefaultThreadCurrentUICulture = current;
                        CultureInfo.DefaultThreadCurrentCulture = current;

                        Thread.CurrentThread.CurrentCulture =
                        Thread.CurrentThread.CurrentUICulture = Entity.Globals.CASessionInformation.ApplicationCulture;
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Set Current culture", e);
                    }

                    // Settings caching starts only when no builder thread exists yet, so repeated
                    // Initialize calls do not start a second one.
                    if (UserSettingsInitializer.BuilderThread == null)
                    {
                        UserSettingsInitializer.StartCaching();
                    }
                    // Startup.Initialize runs after culture and settings caching are set up, and
                    // its failure only changes the return code.
                    if (!Startup.Initialize())
                    {
                        returnCode = (int)CAReturnCode.CA_InitializationFailure;
                    }
                }
                // Login state is checked even when the window was already open, so each Initialize
                // call records one of the two connection status features.
                if (Manager.GetManager().UserManager.LoginSuccessFul)                  
                {
                    Task ClientFtTask = Task.Run(() =>
                    {
                        FeatureTrackingAPIWrapper.MarkFeature("ConnectionClientStatus", "UserLoggedIn", FeatureTrackingAPIWrapper.CONNECTAdvisorTriggered);
                        IsFTInitializedClickedDone = true;
                    });
                    Task _ProcessContextualFeatureTracking = Task.Run(() =>
                    {
                        List<KeyValuePair<string, string>> FTValues = new List<KeyValuePair<string, string>>();
                        FTValues.Add(new KeyValuePair<string, string>(Constants.ProductId, productID.ToString()));
                        // Empty arguments are replaced with readable placeholder text, so every
                        // tracked key carries a value.
                        FTValues.Add(new KeyValuePair<string, string>(Constants.Buddiname, string.IsNullOrEmpty(buddiName) ? "Empty BuddiName" : buddiName));
                        FTValues.Add(new KeyValuePair<string, string>(Constants.Generation, string.IsNullOrEmpty(generation) ? "Empty Generation" : generation));
                        FTValues.Add(new KeyValuePair<string, string>(Constants.Youtube_Channel_Name, string.IsNullOrEmpty(youtubeChannelName) ? "Empty YouTubeChannel Name" : youtubeChannelName));
                        FTValues.Add(new KeyValuePair<string, string>(Constants.CultureInfo, string.IsNullOrEmpty(cultureInfo) ? "Empty CultureInfo" : cultureInfo));
                        FTValues.Add(new KeyValuePair<string, string>(Constants.ReleaseLabel, string.IsNullOrEmpty(releaseLabel) ? "Empty ReleaseLabel" : releaseLabel));

                        FeatureTrackingAPIWrapper.MarkFeature(FTValues, FeatureTrackingAPIWrapper.InitializeClicked);

                        // Initialize EventTypeMap for clickstream
                        Bentley.Connect.Advisor.Entity.Globals.EventTypeMapper.InitializeEventTypeMap();
                    });

                    Task _InitializeUserInfo = Task.Run(() => 
                    {
                        // User info is refetched when it is missing or lacks a UserId, and the
                        // session UserGuid is set only once an id is available.
                        if (UserDetails == null || UserDetails.UserId == null)
                        {
                            UserDetails = Manager.GetManager().UserManager.UserInfo;
                        }

                        if (UserDetails != null && UserDetails.UserId != null)
                        {
                            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.UserGuid = UserDetails.UserId.ToString();
                        }
                    });
                }
                else
                {
                    // For a user who is not logged in, only the status feature is recorded; no
                    // user info or contextual tracking task is started.
                    FeatureTrackingAPIWrapper.MarkFeature("ConnectionClientStatus", "UserNotLoggedIn", FeatureTrackingAPIWrapper.CONNECTAdvisorTriggered);
                }
            }
            catch(Exception e)
            {
                Logger.Error("Initialize", e); 
                returnCode = (int)CAReturnCode.CA_InitializationFailure;
            }
            return returnCode;
        }

        /// <summary>
        /// Sets IsAutoStartByTime when the time since settings were last updated exceeds
        /// AutoStartIdleTime. The time is measured in minutes for format m, in hours for h and in
        /// days for any other value. For example, with format h, idle time 24 and a last update 30
        /// hours ago, 30 is greater than 24 and auto-start is turned on. The flag is only set to
        /// true here, never cleared, and nothing changes when UserSettingsCld is null.
        /// </summary>
        public static void CalculateCAIdleTimeAndSetAutoStart()
        {
            try
            {
                Logger.Info("In CalculateCAIdleTimeAndSetAutoStart method");
                if(Entity.Globals.CASessionInformation.UserSettingsCld != null)
                {
                    DateTime LastUpdatedCAUsageTime = Entity.Globals.CASessionInformation.UserSettingsCld.LastUpdated.ToLocalTime();
                    Logger.Info("Last CA opened time is: " + LastUpdatedCAUsageTime);
                    // A null AutoStartTimeFormat makes ToLower throw; the catch below logs it and
                    // the flag stays unchanged.
                    if (Globals.CASessionInformation.AutoStartTimeFormat.ToLower().Equals("m"))
                    {
                        if((DateTime.Now - LastUpdatedCAUsageTime).TotalMinutes > Globals.CASessionInformation.AutoStartIdleTime)
                        {
                            Entity.Globals.CASessionInformation.IsAutoStartByTime = true;
                        }
                    }else if(Globals.CASessionInformation.AutoStartTimeFormat.ToLower().Equals("h"))
                    {
                        if ((DateTime.Now - LastUpdatedCAUsageTime).TotalHours > Globals.CASessionInformation.AutoStartIdleTime)
                        {
                            Entity.Globals.CASessionInformation.IsAutoStartByTime = true;
                        }
                    }
                    else
                    {
                        if ((DateTime.Now - LastUpdatedCAUsageTime).TotalDays > Globals.CASessionInformation.AutoStartIdleTime)
                        {
                            Entity.Globals.CASessionInformation.IsAutoStartByTime = true;
                        }
                    }
                    Logger.Info("Auto Start by idle time is  " + Globals.CASessionInformation.IsAutoStartByTime);
                }
                else
                {
                    Logger.Info("CalculateCAIdleTimeAndSetAutoStart : CASessionInformation.UserSettingsCld is null");
                }
            }
            catch(Exception ex)
            {
                Logger.Error("Failed in CalculateCAIdleTimeAndSetAutoStart",ex);
            }
        }
        /// <returns>true if version is not expired</returns>
        private static bool CheckCATimeValidity()
        {
            // Looks up the running version in the deprecation list and returns false only when its
            // expiry month has been reached. Both dates use the MMyy format. A month counts as
            // reached when its year is the current year and its month is not later than the
            // current month, or when its year is earlier. Reaching the expiry month shows an error
            // box; reaching only the warning month shows a warning box once per process. Parse and
            // service errors are logged and leave the result true.
            bool validity = true;
            try
            {
                Logger.Debug("Inside CheckCATimeValidity ");
                 Logger.Debug("Current version is for  CheckCATimeValidity :" + Business.Common.Utilities.CCVersion);
                if (string.IsNullOrEmpty(CADeprecationJsonString))
                {
                    CADeprecationJsonString = SELRABEXImplementation.GetDatafromPSService("Deprecation", null);
                }

                if (!string.IsNullOrEmpty(CADeprecationJsonString))
                {
                    DeprecationResponse cADeprecationCld = JsonConvert.DeserializeObject<DeprecationResponse>(CADeprecationJsonString);
                    if (cADeprecationCld != null && cADeprecationCld.VersionList != null)
                    {
                        foreach (VersionDetails item in cADeprecationCld.VersionList)
                        {
                            Logger.Debug("Checking for :" + item.VersionNo);
                            // Only entries whose VersionNo equals the running version are checked;
                            // when none match, the result stays true.
                            if (item.VersionNo.Equals(Business.Common.Utilities.CCVersion))
                            {

                                DateTime WarningDate = DateTime.ParseExact(item.WarningDate, "MMyy", null);
                                DateTime ExpiryDate = DateTime.ParseExact(item.ExpiryDate, "MMyy", null);
                                // Expiry is tested before the warning, so a version past both
                                // dates gets only the expiry box.
                                if ((ExpiryDate.Year == DateTime.Now.Year && ExpiryDate.Month <= DateTime.Now.Month) || ExpiryDate.Year < DateTime.Now.Year)
                                {
                                    // The message places the response's CurrentVersion between two
                                    // resource strings.
                                    string ShutDownMessage = Resources.Version_Expired + cADeprecationCld.CurrentVersion + Resources.Version_DownloadInfo;
                                    MessageBox.Show(ShutDownMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                    validity = false;
                                }
                                else if ((WarningDate.Year == DateTime.Now.Year && WarningDate.Month <= DateTime.Now.Month) || WarningDate.Year < DateTime.Now.Year)
                                {
                                    if (!IsWarningShown)
                                    {
                                        string WarningMessage = Resources.Version_ShutDown_Warning + cADeprecationCld.CurrentVersion + Resources.Version_DownloadInfo;
                                        MessageBox.Show(WarningMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                                        IsWarningShown = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error in CheckCATimeValidity", e);
            }
            return validity;
        }

        /// <summary>
        /// Copies optional app settings from the configuration file of the executing assembly into
        /// the session globals. A key that is missing or empty leaves the current global untouched.
        /// Integer settings fall back to a fixed number when unparsable. A boolean setting other
        /// than true or false, in any letter case, makes Convert.ToBoolean throw, and the catch
        /// then skips every later setting. OpenExeConfiguration runs outside the try, so its
        /// exceptions reach the caller.
        /// </summary>
        public static void SetConfigValues()
        {
            System.Configuration.Configuration configManager = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            try
            {
                // developer mode
                if ((configManager.AppSettings.Settings["IsDeveloperMode"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["IsDeveloperMode"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsDeveloperMode = Convert.ToBoolean(configManager.AppSettings.Settings["IsDeveloperMode"].Value);
                }
                // RegionCode
                if ((configManager.AppSettings.Settings["RegionCode"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["RegionCode"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode = configManager.AppSettings.Settings["RegionCode"].Value;
                }
                // Load TP Features
                if ((configManager.AppSettings.Settings["ShowTPFeatures"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["ShowTPFeatures"].Value)))
                {
                    // ShowTPFeatures is a comma-separated list; each entry is trimmed and compared
                    // exactly with Constants.EnableRelevanceManager, and IsRelevanceManager is
                    // only ever set to true here, never back to false.
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ShowTPFeatures = configManager.AppSettings.Settings["ShowTPFeatures"].Value;
                    // whether Relevance Manager - restricted or not
                    IList<string> featureList = Globals.CASessionInformation.ShowTPFeatures.Split(',');
                    foreach (string feature in featureList)
                    {
                        if (feature.Trim().Equals(Constants.EnableRelevanceManager))
                        {
                            Entity.Globals.CASessionInformation.IsRelevanceManager = true;
                        }
                    }
                }
                if ((configManager.AppSettings.Settings["TimeSpanForOngoingTraining"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["TimeSpanForOngoingTraining"].Value)))
                {
                    int successVal;
                    // A value that is not an integer gives 30, so a malformed setting replaces the
                    // earlier value instead of leaving it.
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.TimeSpanForOngoingTraining = (int.TryParse(configManager.AppSettings.Settings["TimeSpanForOngoingTraining"].Value, out successVal)) ? successVal : 30;
                }
                if ((configManager.AppSettings.Settings["TimeSpanForSharepointOngoingTraining"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["TimeSpanForSharepointOngoingTraining"].Value)))
                {
                    int successVal;
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.TimeSpanForSharepointOngoingTraining = (int.TryParse(configManager.AppSettings.Settings["TimeSpanForSharepointOngoingTraining"].Value, out successVal)) ? successVal : 30;
                }
                if ((configManager.AppSettings.Settings["RecommendationTimeOut"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["RecommendationTimeOut"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.RecommendationTimeOut = configManager.AppSettings.Settings["RecommendationTimeOut"].Value;
                }
                if ((configManager.AppSettings.Settings["EnableCompleteLP"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["EnableCompleteLP"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.EnableCompleteLP = Convert.ToBoolean(configManager.AppSettings.Settings["EnableCompleteLP"].Value);
                }
                if ((configManager.AppSettings.Settings["FTConsoleWindow"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["FTConsoleWindow"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.FTConsoleWindow = Convert.ToBoolean(configManager.AppSettings.Settings["FTConsoleWindow"].Value);
                }
                if ((configManager.AppSettings.Settings["ProprietaryConfiguration"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["ProprietaryConfiguration"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProprietaryConfiguration = Convert.ToString(configManager.AppSettings.Settings["ProprietaryConfiguration"].Value);
                }
                // Load WhatsNew tags from config file
                if (string.IsNullOrEmpty(Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.WhatsNewTags) && (configManager.AppSettings.Settings["WhatsNewTags"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["WhatsNewTags"].Value)))
                {
                    // Config tags apply only when no tags are stored yet, so tags given to
                    // SetWhatsNewTags before Initialize are not overwritten; loading tags from
                    // config also turns the feature on.
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.WhatsNewTags = Convert.ToString(configManager.AppSettings.Settings["WhatsNewTags"].Value);
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsWhatsNewEnabled = true;
                }
                if ((configManager.AppSettings.Settings["EnableNLQ"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["EnableNLQ"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.EnableNLQ = Convert.ToBoolean(configManager.AppSettings.Settings["EnableNLQ"].Value);
                }
                if ((configManager.AppSettings.Settings["SharePointMultilevel"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["SharePointMultilevel"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsSharePointMultilevel = Convert.ToBoolean(configManager.AppSettings.Settings["SharePointMultilevel"].Value);
                }
                // PDF view options
                if ((configManager.AppSettings.Settings["PDFViewOptions"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["PDFViewOptions"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.PDFViewOption = Convert.ToString(configManager.AppSettings.Settings["PDFViewOptions"].Value);
                }
                if ((configManager.AppSettings.Settings["AutoStartTimeFormat"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["AutoStartTimeFormat"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.AutoStartTimeFormat = Convert.ToString(configManager.AppSettings.Settings["AutoStartTimeFormat"].Value);
                }
                if ((configManager.AppSettings.Settings["BuildCacheAfterSeconds"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["BuildCacheAfterSeconds"].Value)))
                {
                    int successVal;
                    // The value is in seconds, and ShowAdvisorDialog multiplies it by 1000 for its
                    // timer, so 30 waits 30000 ms; an unparsable value gives 120000 seconds.
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.BuildCacheAfterSeconds = (int.TryParse(configManager.AppSettings.Settings["BuildCacheAfterSeconds"].Value, out successVal)) ? successVal : 120000;
                }
                if ((configManager.AppSettings.Settings["UseNewLearnPlayer"] != null) && (!string.IsNullOrEmpty(configManager.AppSettings.Settings["UseNewLearnPlayer"].Value)))
                {
                    Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.UseNewLearnPlayer = Convert.ToBoolean(configManager.AppSettings.Settings["UseNewLearnPlayer"].Value);
                }
            }
            catch
            {
                // This log text is written for any exception in the block, including a bad boolean
                // value, not only for a missing file.
                Logger.Debug("Not found App.config file for project.");
            }
        }

        // Display CA Dialog on UI, via click on icon/task
        public static int ShowAdvisorDialog(IntPtr ParentWindowHandle, String search = null)
        {
            // Used from icon or task clicks: the work runs in a thread pool task that waits for
            // the settings thread and then calls the four-argument overload with
            // waitForCacheCompletion false. The task is not awaited, so this method returns
            // without waiting for the dialog to open.
            int returnCode = (int)CAReturnCode.CA_Success;
            Task showThread = Task.Run(() =>
            {
                if (UserSettingsInitializer.BuilderThread != null)
                {
                    // The wait happens inside the task, so the caller is not blocked by the
                    // settings thread.
                    UserSettingsInitializer.BuilderThread.Join();
                }
                returnCode = ShowAdvisorDialog(ParentWindowHandle, search, null, false);
            });
            return returnCode;
        }

      
        // Check (Auto Start Settings) and display CA Dialog on UI
        public static int ShowAdvisorDialogIfNeeded(IntPtr ParentWindowHandle, String search = null)
        {
            // Startup variant of ShowAdvisorDialog. The task shows the dialog only when
            // launch-on-startup or idle-time auto-start is set, and otherwise calls
            // Environment.Exit(0), which ends the process. It passes waitForCacheCompletion true,
            // and the method returns without waiting for the task.
            int returnCode = (int)CAReturnCode.CA_Success;
            Task showThread = Task.Run(() =>
            {
                if (UserSettingsInitializer.BuilderThread != null)
                {
                    UserSettingsInitializer.BuilderThread.Join();
                }
                if ((Entity.Globals.CASessionInformation.SessionComData != null && Entity.Globals.CASessionInformation.SessionComData.LaunchCAOnStartup) ||
                        Globals.CASessionInformation.IsAutoStartByTime)
                {
                    returnCode = ShowAdvisorDialog(ParentWindowHandle, search, null, true);
                }
                else
                {
                    Logger.Warn("ShowAdvisorDialogIfNeeded - Exiting Connect Advisor as AutoStart is not set");
                    Environment.Exit(0);
                }
            });
            
            return returnCode;
        }


        /// <summary>
        /// Passes live recommendation ids and context to the view model of the open window, and an
        /// empty guids string does nothing. It dereferences m_ConnectAdvisorMainWindow, so it may
        /// only be called while the dialog is open, and it returns 0 in every case.
        /// </summary>
        public static int showRecommendation(string guids, string helpTopic, string keyInCommand)
        {
            int returnCode = 0;
            if (!string.IsNullOrEmpty(guids))
            {
                ((Bentley.Connect.Advisor.UI.ViewModels.ConnectAdvisorViewModel)m_ConnectAdvisorMainWindow.connectAdvisor.DataContext).DisplayLiveRecommendations(guids, helpTopic, keyInCommand);
            }
            return returnCode;
        }

        /// <summary>
        /// Stores WhatsNew tags only while the main caching thread does not exist; after that it
        /// returns CA_invalidoperation and changes nothing. Non-empty tags enable the feature and
        /// store the open-on-WhatsNew choice; empty or null tags disable it. Because
        /// SetConfigValues loads config tags only when none are stored, tags set here before
        /// Initialize take precedence.
        /// </summary>
        public static int SetWhatsNewTags(string tags, bool openCAOnWhatsNew)
        {
            int returnCode = 0;
            try
            {
                if (StartupCaching.CacheBuilderThread == null)
                {
                    if (!string.IsNullOrEmpty(tags))
                    {
                        Entity.Globals.CASessionInformation.IsWhatsNewEnabled = true;
                        Entity.Globals.CASessionInformation.OpenCAOnWhatsNew = openCAOnWhatsNew;
                        Entity.Globals.CASessionInformation.WhatsNewTags = tags;
                        IList<string> tagList = tags.Split(',').ToList();
                    }
                    else
                    {
                        Entity.Globals.CASessionInformation.IsWhatsNewEnabled = false;
                        Logger.Info("WhatsNew tags are empty so disabling the feature");
                    }
                }
                else
                {
                    Logger.Info("Already initialized and cache started, cannot set WhatsNew tags");
                    returnCode = (int)CAReturnCode.CA_invalidoperation;
                }
            }
            catch(Exception ex)
            {
                Logger.Error("Failed in SetWhatsNewTags method",ex);
                returnCode = (int)CAReturnCode.CA_invalidoperation;
            }
            return returnCode;
        }
        
        public static int UpdateContextualSuggestions(string CommandNameStr = null)
        {
            int returnCode = (int)CAReturnCode.CA_Success;
            return returnCode;
        }

        /// <summary>
        /// Main show routine. It arms a one-shot timer for the delayed cache refresh, waits for
        /// settings loading and starts the main and WhatsNew caching threads if they are not
        /// running. It then takes one of three paths: open the window and start background logins
        /// and caching for a logged-in user, report and close or exit when not logged in, or bring
        /// an open window forward. All window access below goes through Dispatcher.BeginInvoke, so
        /// this method can run on a non-UI thread.
        /// </summary>
        public static int ShowAdvisorDialog(IntPtr ParentWindowHandle, string search = null, string guids = null, bool waitForCacheCompletion = true)
        {
            int returnCode = (int)CAReturnCode.CA_Success;
            Timer timer = null;
            try
            {
                if (ParentWindowHandle != IntPtr.Zero)
                {
                    s_parentWindowHandle = ParentWindowHandle;
                }

                // A new timer is created on each call, so each show schedules its own Cache run;
                // the due time is BuildCacheAfterSeconds times 1000 ms, Timeout.Infinite makes it
                // fire once, and the callback disposes its timer afterwards.
                timer = new Timer(obj =>
                {
                    Cache();
                    timer.Dispose();
                }, null, Globals.CASessionInformation.BuildCacheAfterSeconds * 1000, Timeout.Infinite);

                // join cache initialization thread if it is already in process
                if (UserSettingsInitializer.BuilderThread != null)
                {
                    // Settings loading must finish before the code below reads SessionComData for
                    // login, channel and AlwaysOnTop decisions.
                    UserSettingsInitializer.BuilderThread.Join();
                }
                // check for Cache dependencies, start thread if not in progress already
                if (StartupCaching.CacheBuilderThread == null)
                {
                    // GetDataFromLocal is set to true before the main caching thread starts;
                    // UpdateLocalCacheDatabase sets it back to false when the timer fires.
                    Entity.Globals.CASessionInformation.GetDataFromLocal = true;
                    StartupCaching.StartCaching();
                }
                // WhatsNew caching starts only when the feature is enabled, from config tags or
                // SetWhatsNewTags, and no WhatsNew caching thread exists yet.
                if (StartupCachingWhatsNew.CacheBuilderThread == null && Entity.Globals.CASessionInformation.IsWhatsNewEnabled)
                {
                    StartupCachingWhatsNew.StartCaching();
                }

                // if UI is not opened yet, open it now
                if (m_ConnectAdvisorMainWindow == null)
                {
                    if (Bentley.Connect.Client.Framework.Manager.GetManager().UserManager.LoginSuccessFul)
                    {
                        // BeginInvoke queues ShowCADialog without waiting, so the window is not
                        // open yet when the lines below run.
                        Application.Current.Dispatcher.BeginInvoke((Action)(() => ShowCADialog(ParentWindowHandle, search, guids)));
                        if (UserDetails == null)
                        {
                            UserDetails = Manager.GetManager().UserManager.UserInfo;
                        }                                          
                        // The email falls back to empty when no user info is available, and it is
                        // passed to both plugin logins below.
                        string userEmailID = UserDetails == null ? string.Empty : UserDetails.UserEmail;
                        Logger.Info("User Email ID: " + userEmailID);

                        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                        {
                            Logger.Debug("Username = " + UserDetails.UserFullName);
                        }

                        Logger.Info("Opening Connect Advisor dialog.");
                        // Cache in the background after login is successful and the UI is rendered.
                        Task sharePTCacheTask = null;
                        // Queued after ShowCADialog at the same dispatcher priority, so it runs
                        // after the window has been created and shown; the plugin logins run on
                        // the UI thread, and the caching is then handed to a thread pool task.
                        System.Windows.Threading.DispatcherOperation uiTask = Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                // Initialize the Sharepoint and Yammer logins and plugin configurations
                                try
                                {
                                    // If any of these three calls throws, the catch below logs it
                                    // and the caching task is never created.
                                    PluginHostProviderCA.CheckForProprietaryContentStatus(Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel,Entity.Globals.CASessionInformation.SessionComData.ShowYammerChannel);
                                    PluginHostProviderCA.LoginForYammer(userEmailID, Entity.Globals.CASessionInformation.SessionComData.ShowYammerChannel);
                                    PluginHostProviderCA.InitializeAndLoginForSharePoint(userEmailID, Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel);

                                    // start background caching (yammer, sharepoint)
                                    sharePTCacheTask = Task.Run(() =>
                                    {
                                        // Each channel cache starts only when the channel is
                                        // enabled both in the session and in SessionComData, its
                                        // token or login is present, and its caching thread does
                                        // not exist yet.
                                        if (Entity.Globals.CASessionInformation.IsYammer && Entity.Globals.CASessionInformation.SessionComData.ShowYammerChannel
                                                && PluginHostProviderCA.IsYammerAccessTokenPresent()
                                                && StartupYammerCaching.CacheBuilderThread == null)
                                        {
                                            StartupYammerCaching.StartCaching();
                                        }
                                        if (Entity.Globals.CASessionInformation.IsSharepoint && Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel
                                                && Entity.Globals.CASessionInformation.IsSharePointLoginSuccessful  
                                            && StartupSharePointCaching.CacheBuilderThread == null)
                                        {
                                            StartupSharePointCaching.StartCaching(Entity.Globals.CASessionInformation.ProductId.ToString());
                                        }

                                        // cache sharepoint user based suggestions
                                        Task.Run(() => 
                                        {
                                            // Runs as a separate task that nothing waits for, so
                                            // neither the joins below nor the wait on
                                            // sharePTCacheTask covers it.
                                            if (Globals.CASessionInformation.IsSharePointLoginSuccessful)
                                            {
                                                UserBasedSuggestion.CacheSharepointUserBasedSuggestions();
                                            }
                                        });

                                        // join caching threads to finish all the caching
                                        if (waitForCacheCompletion)
                                        {
                                            // The joins run in a fixed order; each one blocks this
                                            // task until that thread ends, and a thread that was
                                            // never started is skipped.
                                            if (StartupSharePointCaching.CacheBuilderThread != null)
                                                StartupSharePointCaching.CacheBuilderThread.Join();
                                            if (StartupYammerCaching.CacheBuilderThread != null)
                                                StartupYammerCaching.CacheBuilderThread.Join();
                                            if (StartupCaching.CacheBuilderThread != null)
                                                StartupCaching.CacheBuilderThread.Join();
                                            if (StartupCachingWhatsNew.CacheBuilderThread != null)
                                                StartupCachingWhatsNew.CacheBuilderThread.Join();
                                        }

                                    });
                                }
                                catch (Exception e)
                                {
                                    Logger.Error("Error while getting cookie from SharePoint or login failed", e);
                                }
                                
                            }));
                        // wait for all async tasks and UI thread task - to complete if asked to wait for cache completion
                        uiTask.Task.ContinueWith(t =>
                        {
                            // Runs after the dispatcher work has finished and waits on the caching
                            // task only when completion was requested; sharePTCacheTask stays null
                            // when the logins threw before the task was created.
                            if (sharePTCacheTask != null && waitForCacheCompletion)
                            {
                                sharePTCacheTask.Wait();
                            }
                        });
                        Task _ProcessContextualFeatureTracking = Task.Run(() =>
                        {
                            List<KeyValuePair<string, string>> FTValues = new List<KeyValuePair<string, string>>();
                            // Add Username
                            FTValues.Add(new KeyValuePair<string, string>(Constants.Username, UserDetails.UserFullName));
                            FTValues.Add(new KeyValuePair<string, string>(Constants.ProductId, Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductId.ToString()));                                 // Added within session, so must come from global objects
                            FeatureTrackingAPIWrapper.StartFeature(FTValues, FeatureTrackingAPIWrapper.ShowDialog);
                        });

                        Task _InitializeContextualSuggestion = Task.Run(() =>
                        {
                            // Region-based URLs are resolved first in this task, so the dependent
                            // initializer and relevance setup run only after those calls return.
                            Bentley.Connect.Advisor.Business.Common.Utilities.GetUrlsByRegionCode(Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode);
                            Bentley.Connect.Advisor.Business.Common.Utilities.GetCASuggestionsServiceUrlByRegionCode(Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode);

                            // The dependent initializer runs only if its thread has not been
                            // created yet, so repeated shows do not start it twice.
                            if (CCDependentInitializer.CacheBuilderThread == null)
                            {
                                CCDependentInitializer.Initialize();
                            }

                            // Initializing the RelevanceCalculation component
                            Relevance.InitializeRelevance();
                        });

                        

                        Task task = Task.Run(() =>
                        {
                            // This search setup runs only when enabled, and the session cookie is
                            // requested only after a non-empty publication name has been found.
                            if (Entity.Globals.CASessionInformation.IsEnabledSDLSearch)
                            {
                                SDLDataProvider.Instance.SetReachUrlByRegionCode(Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Regioncode);
                                SDLDataProvider.pubName = SDLDataProvider.Instance.GetDocumentPublicationName();
                                if (!string.IsNullOrEmpty(SDLDataProvider.pubName))
                                {
                                    SDLDataProvider.Instance.GetReachSessionCookie();
                                }
                            }
                        });
                    }
                    else
                    {
                       // A message box appears only on the interactive path, where
                       // waitForCacheCompletion is false; the startup paths exit without one.
                       if (!waitForCacheCompletion)
                       {
                            MessageBox.Show(Resources.ConnectionClientUserNotLogged, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                       }
                       Logger.Info("ShowAdvisorDialog Connect Advisor UserNotLoggedIn.");
                       Logger.Info("Exiting Connect Advisor as User not logged in CC");

                       // Queued on the dispatcher so the window check and Close run on the UI
                       // thread; with no window, the whole process exits.
                       Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                       {
                            // close CA if UI is opened already (highly unlikely)
                            if (m_ConnectAdvisorMainWindow != null)
                            {
                               m_ConnectAdvisorMainWindow.Close();
                            }
                            else
                            {
                               Environment.Exit(0);
                            }
                        }));                     
                    }
                }
                else
                {
                    // Brings the open window forward: it restores it from minimized, activates it
                    // and, when AlwaysOnTop is set, turns Topmost on around Focus and then back to
                    // its old value. A search string takes precedence over guids, and only one of
                    // them is applied.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (m_ConnectAdvisorMainWindow.WindowState == WindowState.Minimized)
                        {
                            m_ConnectAdvisorMainWindow.WindowState = WindowState.Normal;
                        }
                        m_ConnectAdvisorMainWindow.Activate();
                        if(Globals.CASessionInformation.SessionComData.AlwaysOnTop)
                        {
                            bool wasTop = m_ConnectAdvisorMainWindow.Topmost;
                            m_ConnectAdvisorMainWindow.Topmost = true;
                            m_ConnectAdvisorMainWindow.Focus();
                            m_ConnectAdvisorMainWindow.Topmost = wasTop;
                        }
                        if (!string.IsNullOrEmpty(search))
                        {
                            ((Bentley.Connect.Advisor.UI.ViewModels.ConnectAdvisorViewModel)m_ConnectAdvisorMainWindow.connectAdvisor.DataContext).ProcessGlobalSearch(search, true, true, true);
                        }
                        else if (!string.IsNullOrEmpty(guids))
                        {
                            ((Bentley.Connect.Advisor.UI.ViewModels.ConnectAdvisorViewModel)m_ConnectAdvisorMainWindow.connectAdvisor.DataContext).DisplayLiveRecommendations(guids, null, null); 
                        }
                    }));
                    Logger.Info("Connect Advisor dialog is already opened.");
                    returnCode = (int)CAReturnCode.CA_UiIsAlreadyOpen;
                }
            }
            catch (TimeoutException)
            {
                // only ignore this.
            }
            catch(Exception ex)
            {
                Logger.Error("ShowAdvisorDialog", ex);
                returnCode = (int)CAReturnCode.CA_UiClassException;
            }
            // After a caught TimeoutException the code keeps the value it had at that point, while
            // any other exception gives CA_UiClassException.
            return returnCode;
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher. It gets the singleton window, enables
        /// keyboard input for a WPF window opened from a non-WPF message loop, sets the title and
        /// stores the window before positioning it, because ResizeConnectAdvisorWindow reads that
        /// field. With no saved layout (SavedUploadJson null) the window is docked to the parent's
        /// screen; otherwise the view model restores the saved position. After Show it may open
        /// onboarding, and it clears Topmost unless AlwaysOnTop is set.
        /// </summary>
        public static void ShowCADialog(IntPtr ParentWindowHandle, String search = null, string guids = null)
        {
            try
            {
                // GetSingletonInstance receives search and guids, so the first open can carry an
                // initial search or recommendation.
                ConnectAdvisorMainWindow mainWindow = ConnectAdvisorMainWindow.GetSingletonInstance(search, guids);
                //Microsoft fix to allow dialog box entry at other PC's
                ElementHost.EnableModelessKeyboardInterop(mainWindow);
                Bentley.Connect.Advisor.Business.Common.Utilities.InteropKeyboardFix(mainWindow);
                mainWindow.ShowInTaskbar = true;
                string currentProductName = getCurrentAdvisorProductName();
                if(!string.IsNullOrEmpty(currentProductName))
                {
                    // The product name is appended only when one is stored, giving a title of the
                    // form window title, dash, product name.
                    mainWindow.Title = Resources.BentleyConnectAdvisorWindowTitle + " - " + currentProductName;
                }
                m_ConnectAdvisorMainWindow = mainWindow;
                if (Globals.CASessionInformation.SavedUploadJson == null)
                {
                    ResizeConnectAdvisorWindow(ParentWindowHandle);
                }
                else
                {
                    ((Bentley.Connect.Advisor.UI.ViewModels.ConnectAdvisorViewModel)m_ConnectAdvisorMainWindow.connectAdvisor.DataContext).SetPositionOfWindow();
                }
                mainWindow.Show();
                Logger.Info("Connect Advisor dialog is opened.");
                if (Entity.Globals.CASessionInformation.SessionComData.ShowOnboardingOnStartUp)
                {
                    try
                    {
                        // The onboarding window is created at most once, since this field is never
                        // reset in this class; setting Owner keeps it above the main window and
                        // closes it together with its owner.
                        if (onboardingWindow == null)
                        {
                            onboardingWindow = new Views.OnboardingWindow();
                            onboardingWindow.Owner = m_ConnectAdvisorMainWindow;
                            onboardingWindow.Show();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Error while Showing OnBoarding Screen", e);
                    }

                }
                if (!Entity.Globals.CASessionInformation.SessionComData.AlwaysOnTop)
                {
                    m_ConnectAdvisorMainWindow.Topmost = false;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed in ShowCADialog", e);
            }
        }

        /// <summary>
        /// Onboarding window opened by ShowCADialog, kept so a second one is not opened.
        /// </summary>
        private static OnboardingWindow onboardingWindow;
        // Close CA Dialog on UI
        public static int CloseAdvisorDialog()
        {
            // Uploads the search history to the cloud before closing, so the sync happens while
            // the window still exists. Returns CA_inputerror when no window is open and
            // CA_UiDestroyException when closing throws.
            int returnCode = (int)CAReturnCode.CA_Success;
            try
            {
                if (m_ConnectAdvisorMainWindow != null)
                {
                    SearchHistoryDatabase.UpdateCloudSearchHistory();
                    m_ConnectAdvisorMainWindow.Close();
                    Logger.Info("Closing Advisor Dialog.");
                }
                else
                {
                    returnCode = (int)CAReturnCode.CA_inputerror;
                }
            }
            catch (Exception e)
            {
                Logger.Error("CloseAdvisorDialog", e);
                returnCode = (int)CAReturnCode.CA_UiDestroyException;
            }
            return returnCode;
        }

        // Check if the Advisor UI is open
        public static bool isDialogOpen()
        {
            if (m_ConnectAdvisorMainWindow != null)
            {
                return true;
            }
            return false;
        }
        // save user settings in db
        public static int saveUserSettingstoDB()
        {
            // Like CloseAdvisorDialog, it syncs cloud search history first and then asks the view
            // model to save user settings with the argument false. No open window gives
            // CA_inputerror, and a caught exception also gives CA_inputerror rather than a
            // separate code.
            int returnCode = (int)CAReturnCode.CA_Success;
            try
            {
                if (m_ConnectAdvisorMainWindow != null)
                {
                    SearchHistoryDatabase.UpdateCloudSearchHistory();
                    ((Bentley.Connect.Advisor.UI.ViewModels.ConnectAdvisorViewModel)m_ConnectAdvisorMainWindow.connectAdvisor.DataContext).SaveUserSettingsToDb(false);
                    Logger.Info("Settings successfully saved to DB");
                }
                else
                {
                    returnCode = (int)CAReturnCode.CA_inputerror;
                }
            }
            catch (Exception e)
            {
                Logger.Error("saveUserSettingstoDB UIController ", e);
                returnCode = (int)CAReturnCode.CA_inputerror;
            }
            return returnCode;
        }

        // Get the product document path 
        public static string getProductDocumentationDirectory()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductDocumentationDirectory;
        }

        // Set the product document path
        public static int setProductDocumentationDirectory(string productDocumentationDirectory)
        {
            // Stored as given, null included; the second InitializeAndShowCA overload also writes
            // this value, but only when its argument is non-empty.
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductDocumentationDirectory = productDocumentationDirectory;
            return (int)CAReturnCode.CA_Success;
        }

        // Get Current Advisor Product
        public static int getCurrentAdvisorProduct()
        {
            // Returns the product id last stored by Initialize, the second InitializeAndShowCA
            // overload or setAdvisorProduct.
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductId;
        }

        // Set Current Advisor Product
        public static int setAdvisorProduct(int productID)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductId = productID;
            return (int)CAReturnCode.CA_Success;
        }

        //Get product name for current CA Product
        public static string getCurrentAdvisorProductName()
        {
            // ShowCADialog reads this for the window title; it is set by Initialize's productName
            // argument or by setAdvisorProductName.
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductName;
        }

        //Set advisor product name
        public static int setAdvisorProductName(string ProductName)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductName = ProductName;
            return (int)CAReturnCode.CA_Success;
        }

        /// <summary>
        /// Get Current Advisor Product Buddi Name
        /// </summary>
        /// <returns>Current Advisor Product Buddi Name</returns>
        public static string getCurrentProductBuddiName()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.BuddiName;
        }

        /// <summary>
        /// Set Product Buddi Name for Current Advisor Working
        /// </summary>
        /// <param name="BuddiName">Product Buddi Name</param>
        /// <returns>Integer Return Code</returns>
        public static int setProductBuddiName(string BuddiName)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.BuddiName = BuddiName;
            return (int)CAReturnCode.CA_Success;
        }

        // Get Current Advisor Product Generation
        public static string getCurrentProductGeneration()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Generation;
        }

        // Set Product Generation for Current Advisor Working
        public static int setProductGeneration(string generation)
        {
            // Same connect edition normalisation as in Initialize, but unlike Initialize this also
            // stores null or empty values.
            if (!string.IsNullOrEmpty(generation) && generation.ToLower().Contains("connect edition"))
            {
                generation = "CONNECT Edition";
            }
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.Generation = generation;
            return (int)CAReturnCode.CA_Success;
        }

        // Get Current Advisor Product culture
        public static string getCurrentProductCulture()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.CurrentCultureInfo;
        }

        // Set Product Culture for Current Advisor Working
        public static int setProductCulture(string locale)
        {
            // Only the stored culture string changes; the thread cultures applied in Initialize
            // are left as they were.
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.CurrentCultureInfo = locale;
            return (int)CAReturnCode.CA_Success;
        }

        // Get Current Advisor Product Youtube ChannelName
        public static string getCurrentProductYoutubeChannelName()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.YoutubeChannelName;
        }

        // Set Product Youtube ChannelName for Current Advisor Working
        public static int setProductYoutubeChannelName(string ChannelName)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.YoutubeChannelName = ChannelName;
            return (int)CAReturnCode.CA_Success;
        }

        /// <summary>
        /// Get the Current CA Window Handle
        /// </summary>
        public static IntPtr getAdvisorDialogHandle()
        {
            // Returns the native handle of the open window, or IntPtr.Zero when no window is open,
            // when its native window has not been created yet or when an exception was logged;
            // Window.GetWindow on a Window returns that same window.
            IntPtr hwnd = IntPtr.Zero;
            try
            {
                if (m_ConnectAdvisorMainWindow != null)
                {
                    Window parentWindow = Window.GetWindow(m_ConnectAdvisorMainWindow);
                    WindowInteropHelper wih = new WindowInteropHelper(parentWindow);
                    hwnd = wih.Handle;
                }
            }
            catch (Exception e)
            {
                Logger.Error("getAdvisorDialogHandle", e);
            }
            return hwnd;
        }

        /// <summary>
        /// Set Advisor Dialog Behavior
        /// </summary>
        /// <param name="style"></param>
        public static void setAdvisorWindowBehavior(int style)
        {
            // Set the window style
            Style = (WindowBehaviour)style;
        }

        /// <summary>
        /// Style holds whatever integer setAdvisorWindowBehavior cast to WindowBehaviour, with no
        /// range check, so the same number comes back here.
        /// </summary>
        public static int getAdvisorWindowBehavior()
        {
            return Convert.ToInt32(Style);
        }

        public static string getCurrentProductVersion()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductVersion;
        }

        public static int setCurrentProductVersion(string productVersion)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductVersion = productVersion;
            return (int)CAReturnCode.CA_Success;
        }

        public static int SetConnectedProjectGuid(string projectGuid)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ConnectedProjectGuid = projectGuid;
            return (int)CAReturnCode.CA_Success;
        }

        public static bool getIsOOP()
        {
            return Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsOOP;
            
        }
        public static void setIsOOP(bool value)
        {
            Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.IsOOP = value;
        }

        /// <summary>
        /// Get Invalid guids from Database
        /// </summary>
        /// <returns> Invalid guids list</returns>
        public static string GetInvalidGuidsList()
        {
            // Reads straight from ContextualAdvisorDatabase, so the result depends on the
            // background database initialization started by Initialize.
            return ContextualAdvisorDatabase.GetInvalidGuids();
        }

        /// <summary>
        /// Get Valid guids from Database
        /// </summary>
        /// <returns> Valid guids list</returns>
        public static string GetValidGuidsList()
        {
            return ContextualAdvisorDatabase.GetValidGuids();
        }

        /// <summary>
        /// Clear the temporary token files in AppData folder if any
        /// </summary>
        public static void ClearSession()
        {
            // Removes stored security tokens and resets the recommendation organization id; any
            // failure is logged and not reported to the caller.
            try
            {
                SecurityTokenManager.ClearTokens();
                AutoCompleteManagerForRecommend.OrganizationId = string.Empty;
            }
            catch(Exception ex)
            {
                Logger.Error("Failed in ClearSession method of UIController.cs", ex);
            }
        }

        /// <summary>
        /// Finding local timezone.
        /// </summary>
        /// <returns>timezone in string</returns>
        private static string GetLocalTimeZoneAbbreviation()
        {
            // Builds an abbreviation from the first letter of each space-separated word of the
            // standard time zone name and keeps any word that starts with a parenthesis whole.
            // Pacific Standard Time gives PST, and Central Standard Time (Mexico) gives
            // CST(Mexico). On error it logs and returns whatever was built so far, possibly an
            // empty string.
            string abbreviation = string.Empty;
            try
            {
                TimeZone local = TimeZone.CurrentTimeZone;
                String Str = local.StandardName;
                string[] tmp = Str.Split(' ');
                foreach (var str in tmp)
                {
                    if (str[0] != '(')
                        abbreviation += str[0];
                    else
                        abbreviation += str;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error occurred in Get local time zone", e);
            }
            return abbreviation;
        }

        /// <summary>
        /// Clears GetDataFromLocal, then refreshes ten cache sources at once with Parallel.Invoke,
        /// but only for a logged-in user. Parallel.Invoke returns only after every action finishes
        /// and gathers their exceptions into one AggregateException, which Cache catches. The last
        /// action loads plugin user data for the current product id, generation and release label.
        /// </summary>
        public static void UpdateLocalCacheDatabase()
        {
            Entity.Globals.CASessionInformation.GetDataFromLocal = false;
            if (Bentley.Connect.Client.Framework.Manager.GetManager().UserManager.LoginSuccessFul)
            {
                // parallel execution
                Parallel.Invoke(
                    () => { LocalCacheDatabase.UpdateOrganizationCASettingsData(); },
                    () => { LocalCacheDatabase.UpdateContextualLearnTable(); },
                    () => { LocalCacheDatabase.UpdateMostRecentLearn(); },
                    () => { LocalCacheDatabase.UpdateMostRecentCommunities(); },
                    () => { LocalCacheDatabase.UpdateMostRecentYoutube(); },
                    () => { LocalCacheDatabase.UpdateNews(); },
                    () => { LocalCacheDatabase.UpdateQuickStarts(); },
                    () => { LocalCacheDatabase.UpdateEvents(); },
                    () => { LocalCacheDatabase.UpdateLiveCourses(); },
                    () => 
                    {
                        PluginDataProvider.GetUserData(Convert.ToString(Entity.Globals.CASessionInformation.ProductId),
                            Entity.Globals.CASessionInformation.Generation, Entity.Globals.CASessionInformation.ReleaseLabel);
                        return;
                    });

            }
        }

        #region
        /// <summary>
        /// Timer callback from ShowAdvisorDialog, running on a thread pool thread. It checks
        /// version expiry first and closes the dialog when the version has expired, but the local
        /// cache refresh still runs afterwards in both cases; exceptions are only logged.
        /// </summary>
        private static void Cache()
        {
            try
            {
                if(!CheckCATimeValidity())
                {
                 Logger.Info("Connect Advisor version expire. Please upgrade");
                 CloseAdvisorDialog();
                }
                UpdateLocalCacheDatabase();
            }
            catch (Exception e)
            {
                Logger.Error("Exception in Cache method of UIController.", e);
            }
            return;
        }

        /// <summary>
        /// Instance method that ignores every event id it receives.
        /// </summary>
        public void EventRaised(int eventId)
        {
            return;// Do nothing.
        }
        #endregion

        /// <summary>
        /// Win32 rectangle layout, with pixel edges in the field order of the native RECT, used by
        /// the GetWindowRect and WINDOWPLACEMENT declarations.
        /// </summary>
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Layout for GetWindowPlacement and SetWindowPlacement; the Win32 API expects length to
        /// hold the structure size before either call.
        /// </summary>
        private struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public int showCmd;
            public System.Windows.Point ptMinPosition;
            public System.Windows.Point ptMaxPosition;
            public RECT rcNormalPosition;
        }
    }

}
