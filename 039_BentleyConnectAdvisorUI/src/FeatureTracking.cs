/*
 * Starts desktop usage logging once, in the static constructor, and then forwards feature events
 * to LicenseClient under the usage id that start produced. The constructor appends a
 * registry-derived folder to PATH, builds a four-part version string from this assembly's file
 * version, sets override server information and starts a desktop license; tracking is switched on
 * only for three success statuses. MarkFeature and StartFeature return at once when tracking is
 * off; otherwise they call LicenseClient inside one shared lock and log any nonzero result code or
 * exception rather than throwing. MarkFeatureOnce filters repeats through a concurrent set that
 * ResetMarkFeatureOnce clears per feature, and EndFeature ends whatever instance id StartFeature
 * last stored.
 */
using System;
using Bentley.Connect.Advisor.Logging;
using System.Collections.Concurrent;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Specialized;
using Bentley.SelectServer.Client;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Because the class has an explicit static constructor, it runs exactly once, before the first
    /// access to any member, so the license start happens on the first MarkFeature, StartFeature or
    /// Guid field read.
    /// </summary>
    static class FeatureTracking
    {
        // Hashed guids for features of Connectivity Dashboard Element:
        public static readonly Guid GetCommunitiesItems = new Guid("1AC8232C-C9E2-4395-AC9B-5B6E0CC2599F");
        public static readonly Guid GetLearnVideos = new Guid("9087E585-F8B8-4C34-A95E-67E13F130996");
        public static readonly Guid GetYoutubeVideos = new Guid("431C98AD-0FBF-4826-9AE7-FA05A366117A");
        public static readonly Guid GetNewsAnnouncements = new Guid("99F4EEE9-7B6A-4878-BFBC-D266C1F04766");
        public static readonly Guid GetQuickStarts = new Guid("B9A95691-9950-4270-86CD-070F54A53880");
        public static readonly Guid GetModules = new Guid("43653A0E-F665-433C-8BCE-732FFECE33C9");

        public static readonly Guid LearnPersonalFeatureComboBoxClicked = new Guid("0A7CE6F5-8E4C-48BE-B457-AD8331E318E3");
        public static readonly Guid InitializeClicked = new Guid("9BB8F1CD-C76F-42E6-A532-26D221CEC2C2");
        public static readonly Guid FeaturesComboboxClicked = new Guid("FD4488B8-A7B3-4A0B-B361-3B1D7ED8ABF5");
        public static readonly Guid NewsandAnnouncementsClicked = new Guid("6BCE7431-E1C0-484C-B737-8DA34EFBC2D4");
        public static readonly Guid RapidfeedsClicked = new Guid("28C86245-0625-4539-BE48-BA5F3A956BFE");
        public static readonly Guid RapidContentTypeClicked = new Guid("A519C6F8-B2D2-4789-AF81-957B43E1B978");
        public static readonly Guid LearnModuleItemClicked = new Guid("08BDB26B-AC1C-4073-89BE-E32D7D911928");
        public static readonly Guid SearchEnterPressed = new Guid("31EF6408-663A-4F16-A6D3-98641DB5B60E");
        public static readonly Guid LearnExpanderClicked = new Guid("22D2D857-E2FE-4AFA-8AF4-C93CDEAFFC39");
        public static readonly Guid ShowVideoDialog = new Guid("6713A394-6073-43D3-A289-EBFDA63FEAFB");
        public static readonly Guid VideoDialogClose = new Guid("122C5162-B3E5-4620-A829-BFE730DCEA83");
        public static readonly Guid ShowDialog = new Guid("02DF9D3A-E2C5-4B62-9E86-786E53AB2016");
        public static readonly Guid CloseDialog = new Guid("766F84D8-97E6-4F95-B737-AA4B1673CF41");
        public static readonly Guid LearnItemClicked = new Guid("5B5A644C-4E98-4F72-A437-7F1EAA1766FA");

        // Youtube
        public static readonly Guid YoutubeItemClicked = new Guid("6D1B89BE-E539-4399-878C-AE4F7DA5F51A");

        public static readonly Guid RSSListItemClicked = new Guid("6879D48E-C5DC-4887-983A-DDA25DA8C1D8");

        // Dashboard: sorting navigation
        public static readonly Guid SortByAuthorClicked = new Guid("98055472-ACB2-4E3A-AAD2-6F82C2A61CB0");
        public static readonly Guid SortByDateClicked = new Guid("E24A2258-20B5-4905-8C6D-B9A70E2EAB6B");
        public static readonly Guid SortByTitleClicked = new Guid("4028D137-9DA0-4310-8B51-3551B1B69FA2");

        // Dashboard: Filter Navigation
        public static readonly Guid FilterComboboxClicked = new Guid("F5CD384E-8E04-4C82-8AEB-C00E75DE98BE");
        public static readonly Guid FilterByTagClicked = new Guid("EF2FC882-9422-4671-AB42-E07F245DDB25");
        public static readonly Guid FilterByRegionClicked = new Guid("D30B02D8-E68B-4D63-89A7-C2F9BB799B1D");
        public static readonly Guid ClearAllFiltersClicked = new Guid("382C4968-7A36-4748-966C-294994900F83");

        public static readonly Guid SearchIconClicked = new Guid("806E0E88-92A4-4EA8-9478-3C8F9C506121");
        public static readonly Guid ContentComboboxClicked = new Guid("D80987EC-A503-41D3-BFBE-69F66785CA8D");
        public static readonly Guid ShowContentByLearnClicked = new Guid("055F790A-7F11-4391-82EE-008A77FDC7DE");
        public static readonly Guid ShowContentByYoutubeClicked = new Guid("5EED8F03-4814-4361-8392-349E8E84984E");
        public static readonly Guid SettingsButtonClicked = new Guid("1703FE7A-627F-423C-86CD-1001883F48F0");
        public static readonly Guid SortByRelevanceClicked = new Guid("0DFEDF34-F4AE-4C7F-9CD5-92189D13D4C3");
        public static readonly Guid SortByViewsClicked = new Guid("79D65EBC-7A93-4944-AF73-1601E8BE2131");
        public static readonly Guid AboutButtonClicked = new Guid("61C42EE1-E10D-453A-A6EF-5EA55584DDFE");
        public static readonly Guid OnboardingScreenOpen = new Guid("DB32B762-D9F7-4834-AC05-835D791538ED");
        public static readonly Guid OnboardingShowOnStartupClicked = new Guid("20785145-7916-45F1-BB26-909E2C089696");
        public static readonly Guid HelpIconClicked = new Guid("37E104BE-844C-4024-BA6B-76B7DCBB2481");
        public static readonly Guid FavoriteIconClicked = new Guid("8FB795E2-DB35-45E6-B199-1AA572D0E4EF");
        public static readonly Guid UserSettingsItemClicked = new Guid("FDE94033-A61E-4382-B8DB-DE8350ED9FDA");
        public static readonly Guid RefreshIconClicked = new Guid("B4407682-5068-4D97-A47D-0C32B7184660");

        public static readonly Guid AddToFavoritesClicked = new Guid("8A4E0B10-3676-43F4-BB46-04740CEF5D00");
        public static readonly Guid RemovedFromFavoritesClicked = new Guid("7bf9ac0f-dc4a-4267-a070-16bb682f7933");

        // CHM
        public static readonly Guid ChmItemClicked = new Guid("2F3D5C92-CCD5-49AC-A933-98BF2A35E71D");

        // feature tracking
        public static readonly Guid RestoreButtonClicked = new Guid("885B386E-80BD-4083-9ACA-1F2BE9090DA2");
        public static readonly Guid ResizeCheckBoxClicked = new Guid("9A471D8B-510F-4923-A6D7-6C7C5B8ADD81");
        public static readonly Guid LastSettingsRadioButtonClicked = new Guid("D06DBE9E-C017-4DD7-93BA-F534144C8567");
        public static readonly Guid SavedSettingsRadioButtonClicked = new Guid("69167446-4D76-4562-8484-D9FB7960197E");
        public static readonly Guid SavedSettingsButtonClicked = new Guid("C7B6BBBE-F810-49AA-A123-DCDDB52992BC");
        public static readonly Guid LaunchOnStartupCheckClicked = new Guid("F028648F-C371-4E6B-A21D-4BB72B45FA27");
        public static readonly Guid UseClassicTabsUIRadioButtonClicked = new Guid("8A1AF851-BAA0-4C6A-9C9B-127F16F39656");
        public static readonly Guid UseModernUIRadioButtonClicked = new Guid("9125F1C4-DC4E-40A9-B484-29E84ED6A78C");
        public static readonly Guid AutoRefreshCheckClicked = new Guid("1CE31938-0962-4097-A095-FEFF576384BB");
        public static readonly Guid AlwaysOnTopCheckClicked = new Guid("8C7DD9EE-050C-48F3-84B6-5D4AD9CA722C");


        // Select product ID for usage logging:
        private const int ProductId = 2543;

        /// <summary>
        /// Filled by StartDesktopLicense through its ref argument and then sent with every
        /// MarkFeature and StartFeature call; if startup fails it may keep its default value, but
        /// tracking is then off and it is not used by those methods.
        /// </summary>
        private static Guid s_usageId;
        /// <summary>
        /// A single slot that each StartFeature call overwrites; if two features are started before
        /// EndFeature runs, only the later instance id is left for EndFeature.
        /// </summary>
        private static int s_instanceId;
        /// <summary>
        /// Being static readonly, this can be set only in the static constructor, and it becomes
        /// true only when the license status is one of the three cases in the switch.
        /// </summary>
        private static readonly bool s_trackFeatures;

        /// <summary>
        /// Only the keys matter: a Guid present here has already been sent by MarkFeatureOnce, and
        /// the bool value is always true.
        /// </summary>
        static readonly ConcurrentDictionary<Guid, bool> s_markedOnceAlready = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Serializes every LicenseClient call made after startup, so writes to s_instanceId
        /// through the ref argument never overlap with each other or with EndFeature reading it.
        /// </summary>
        static object feature_Lock = new object();
        static FeatureTracking()
        {
            // Any exception is logged instead of escaping; an exception leaving a static
            // constructor would make every later use of the class throw
            // TypeInitializationException, while here tracking simply stays off.
            try
            {
                // Add the advisor folder to the PATH:
                string szPath = Environment.GetEnvironmentVariable("PATH");
                // Appends the registry folder, separated by ';', to this process's PATH, which
                // Windows searches when loading DLLs by name; only this process's environment
                // changes.
                Environment.SetEnvironmentVariable("PATH", szPath + ";" + UI.Utilities.getCONNECTAdvisorPathfromRegistry());

                // Get product version:
                string szAssembly = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(szAssembly);
                string szProductVersion = string.Format("{0}.{1}.{2}.{3}", fvInfo.FileMajorPart, fvInfo.FileMinorPart, fvInfo.FileBuildPart, fvInfo.FilePrivatePart);
                CALogger.Instance.Info("Product Version : " + szProductVersion);

                // Set override server information:
                Bentley.SelectServer.Client.LicenseClient.SetOverrideServerInformation(ProductId, Properties.Constants.License_Server_Name, Properties.Constants.License_Key, false);
                // Start usage logging:
                LicenseStatus emStatus = LicenseClient.StartDesktopLicense(ProductId, szProductVersion, "", IntPtr.Zero, null, ref s_usageId);
                CALogger.Instance.Info("UsageID: " + s_usageId);
                // The three listed statuses fall through to one shared branch that enables
                // tracking and returns, skipping the error log; any other status reaches the Error
                // line and leaves tracking off.
                switch (emStatus)
                {
                    case LicenseStatus.Status_ActivationExists: // Existing activation found.  Feature logging will continue using that location.
                    case LicenseStatus.Status_FilesDownloaded:  // Files uploaded on to local machine
                    case LicenseStatus.Status_ActivationCreated:
                        s_trackFeatures = true;
                        return;
                }
                CALogger.Instance.Error(string.Format("Bad License Status \"{0}\"", emStatus));
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("initialize FeatureTracking", ex);
            }
        }
        /// <summary>
        /// Marks a product feature as being active.
        /// </summary>
        public static void MarkFeature(Guid feature)
        {
            // When tracking is off the call does nothing at all: no LicenseClient call and no log
            // entry.
            if (!s_trackFeatures)
            {
                return;
            }

            try
            {
                int nResult;
                lock (feature_Lock)
                {
                    // Sends the feature with no user data and the current UTC time while holding
                    // the lock.
                    nResult = LicenseClient.MarkFeature(s_usageId, feature, null, DateTime.UtcNow);
                   
                }

                // The caller gets no signal of failure; a nonzero code is only written to the
                // error log with its value.
                if (nResult != 0)
                {
                    CALogger.Instance.Error(string.Format("SELECTserver error (code = {0})", nResult));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from LicenseClient are logged and swallowed, so UI code calling this
                // never sees them.
                CALogger.Instance.Error("mark a feature", ex);
            }
        }
        /// <summary>
        /// Marks a product feature as being active.
        /// </summary>
        public static void MarkFeature(Guid feature, StringDictionary userdata)
        {
            if (!s_trackFeatures)
            {
                return;
            }

            try
            {
                int nResult;
                lock (feature_Lock)
                {
                    // Same as the overload without user data, except the given dictionary, which
                    // may be null, is passed through unchanged.
                    nResult = LicenseClient.MarkFeature(s_usageId, feature, userdata, DateTime.UtcNow);
                    
                }

                if (nResult != 0)
                {
                    CALogger.Instance.Error(string.Format("SELECTserver error (code = {0})", nResult));
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("mark a feature", ex);
            }
        }

        /// <summary>
        /// Marks a product feature as being active, but only one. Can be reseted by ResetMarkFeatureOnce().
        /// </summary>
        public static void MarkFeatureOnce(Guid feature)
        {
            // TryAdd succeeds atomically for only the first caller per Guid, so concurrent calls
            // send at most one mark; e.g. calling twice with the same Guid sends once, and after
            // ResetMarkFeatureOnce for it the next call sends again. The Guid is recorded even
            // when tracking is off and MarkFeature returns without sending.
            if (s_markedOnceAlready.TryAdd(feature, true))
            {
                MarkFeature(feature);
            }
        }

        public static void ResetMarkFeatureOnce(Guid feature)
        {
            bool unused;
            // Removing a Guid that was never marked is a no-op; the removed value is discarded.
            s_markedOnceAlready.TryRemove(feature, out unused);
        }


        /// <summary>
        /// Starts tracking a product feature.
        /// </summary>
        public static void StartFeature(Guid feature)
        {
            if (!s_trackFeatures)
            {
                return;
            }

            try
            {
                int nResult;
                lock (feature_Lock)
                {
                    // The instance id written through ref lands in the shared s_instanceId while
                    // the lock is held, replacing any earlier one.
                    nResult = LicenseClient.StartFeature(s_usageId, feature, ref s_instanceId, null, DateTime.UtcNow);
                   
                }

                if (nResult != 0)
                {
                    CALogger.Instance.Error(string.Format("SELECTserver error (code = {0})", nResult));
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("mark a feature", ex);
            }
        }
        /// <summary>
        /// Starts tracking a product feature.
        /// </summary>
        public static void StartFeature(Guid feature, StringDictionary userdata)
        {
            if (!s_trackFeatures)
            {
                return;
            }

            try
            {
                int nResult;
                lock (feature_Lock)
                {
                    // Same as the overload without user data, storing the new instance id in
                    // s_instanceId and passing the dictionary through.
                    nResult = LicenseClient.StartFeature(s_usageId, feature, ref s_instanceId, userdata, DateTime.UtcNow);
                   
                }

                if (nResult != 0)
                {
                    CALogger.Instance.Error(string.Format("SELECTserver error (code = {0})", nResult));
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("mark a feature", ex);
            }
        }

        /// <summary>
        /// Ends tracking of the last started product feature.
        /// </summary>
        public static void EndFeature(Guid feature)
        {
            // Unlike the other methods, this has no tracking check and no try block, so exceptions
            // from LicenseClient reach the caller; it passes the stored s_instanceId rather than
            // the feature argument.
            lock (feature_Lock)
            {
                LicenseClient.EndFeature(s_instanceId);
            }
        }
    }
}
