/*
 * Holds the advisor session's state as static fields and properties: feature switches, display
 * limits, zoom level, culture, region, project and SharePoint details, and the session and cloud
 * setting objects. Every member is static, so all callers read and write one shared copy, and each
 * value keeps its initializer default, or the type default where none is given, until some code
 * assigns it. Apart from ZoomLevelValue and ConnectedProjectGuid, each property only stores or
 * returns its value; ZoomLevelValue derives a number from the ZoomLevel text, and
 * ConnectedProjectGuid raises ConnectedProjectChanged whenever it receives a different value.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Bentley.Connect.Advisor.Entity.Globals
{
    public partial class CASessionInformation
    {
        /// <summary>
        /// Starts null, so ChmFileList returns null until a list is assigned.
        /// </summary>
        private static List<string> chmFileList;
        /// <summary>
        /// Extensions are listed in lower case without a leading dot, so a case-sensitive match
        /// against "PDF" or ".pdf" finds nothing.
        /// </summary>
        public static string[] SharePointSupportedDoc = new string[] { "docx", "pdf", "ppt", "pptx" };
        public static string[] SharePointSupportedVideo = new string[] { "mp4", "wmv" };
        /// <summary>
        /// Exposed only through the getter-only CurentSettingsVersion, so "11.0" changes only by
        /// editing this initializer; keyAndIVSettingVersion is read-only in the same way.
        /// </summary>
        private static string curentSettingsVersion = "11.0";
        private static string keyAndIVSettingVersion = "1.0";
        private static string searchKeyword = string.Empty;
        /// <summary>
        /// Culture name "en" until CurrentCultureInfo is assigned; ApplicationCulture is a separate
        /// property and stays null on its own.
        /// </summary>
        private static string currentCultureInfo = "en";
        private static string regionCode = "PROD";
        private static bool isDeveloperMode = false;
        private static bool isDisplayEntire = false;
        /// <summary>
        /// Default limits of 60 title characters and 175 description characters, read and replaced
        /// through RestrictedTitleLength and RestrictedDescriptionLength.
        /// </summary>
        private static int restrictedTitleLength = 60;
        private static int restrictedDescriptionLength = 175;
        /// <summary>
        /// Kept as text, with "N" as the default.
        /// </summary>
        private static string useUserSaved = "N";
        /// <summary>
        /// Has no initializer, so it is null until a dictionary is assigned.
        /// </summary>
        public static Dictionary<string, string> CA_OrgSettings { get; set; }
        /// <summary>
        /// Every feature switch from here down to IsEnabledAssets starts true except
        /// IsEnabledMySuggestions, which has no initializer and starts false.
        /// </summary>
        public static bool IsEnabledLearn { get; set; } = true;
        public static bool IsEnabledContextual { get; set; } = true;
        public static bool IsEnabledYoutube { get; set; } = true;
        public static bool IsEnabledCommunities { get; set; } = true;
        public static bool IsEnabledEvents { get; set; } = true;
        public static bool IsEnabledNews { get; set; } = true;
        public static bool IsEnabledQuickStarts { get; set; } = true;
        public static bool IsEnabledKnowledgeMap { get; set; } = true;
        public static bool IsEnabledLearningPaths { get; set; } = true;
        public static bool IsEnabledMySuggestions { get; set; }
        public static bool IsEnabledOngoingTrainings { get; set; } = true;
        public static bool IsEnabledFavorites { get; set; } = true;
        public static bool IsEnabledRecommendedToOthers { get; set; } = true;
        public static bool IsEnabledProjects { get; set; } = true;
        public static bool IsEnabledAssets { get; set; } = true;
        /// <summary>
        /// IsEnabledSDLSearch, UseNewLearnPlayer, GetDataFromLocal and FTConsoleWindow start false,
        /// and BuildCacheAfterSeconds starts at 0.
        /// </summary>
        public static bool IsEnabledSDLSearch { get; set; }
        public static bool UseNewLearnPlayer { get; set; }
        public static bool GetDataFromLocal { get; set; }
        public static int BuildCacheAfterSeconds { get; set; }
        public static bool FTConsoleWindow { get; set; }

        /// <summary>
        /// Backed by enableNLQ, declared further down with a true initializer; static field
        /// initializers run before a static field is first read, so EnableNLQ reads true until set,
        /// while EnableCompleteLP starts false.
        /// </summary>
        public static bool EnableNLQ { get { return enableNLQ; } set { enableNLQ = value; } }
        public static bool EnableCompleteLP { get; set; }
        public static string BuddiUrl { get; set; }

        /// <summary>
        /// Both session objects start null, so SessionComData and UserSettingsCld return null until
        /// assigned.
        /// </summary>
        private static SessionCommonData sessionComData = null;
        private static UserSettingsCloud userSettingsCld = null;
        private static bool isSettingFetchedFromCloud = false;
        /// <summary>
        /// The timeout is held as the text "150"; nothing here parses it or gives it a unit.
        /// </summary>
        private static string recommendationTimeOut = "150";
        private static string projectGUID = string.Empty;
        private static string productDocumentationDirectory = string.Empty;
        private static bool isSharePointLoginSuccessful = false;
        private static string connectedProjectGuid = string.Empty;
        private static bool isOOP = false;
        private static bool isOfflineMode = false;
        private static string whatsNewTags = string.Empty;
        private static bool isWhatsNewEnabled = false;
        private static bool openCAOnWhatsNew = false;
        private static bool enableNLQ = true;
        private static bool isSharePointMultilevel = false;
        private static string pdfViewOption = string.Empty;
        private static bool isAutoStartByTime = false;
        private static string autoStartTimeFormat = string.Empty;
        private static string sharePointIconPath = string.Empty;
        private static bool isSharePointIconDownloaded = false;
        private static int autoStartIdleTime = 0;

        /// <summary>
        /// The slider start value 100.00 and the ZoomLevel text default are set independently, so
        /// changing one does not update the other.
        /// </summary>
        public static double ZoomSliderMovementStartValue { get; set; } = 100.00;
        public static string ZoomLevel { get; set; } = Constants.ZoomValue100;
        public static int ZoomLevelValue
        {
            get
            {
                // Removes every "%", trims spaces and parses with Convert.ToInt16 on each read:
                // "125%" gives 125 and " 90 % " gives 90. Text that is not a whole number throws
                // FormatException, a value above 32767 throws OverflowException, and a null
                // ZoomLevel throws NullReferenceException at Replace.
                return Convert.ToInt16(ZoomLevel.Replace("%", "").Trim());
            }
        }
        public static double ExpandScreenMinHeight { get; set; }
        public static double ExpandScreenHeight { get; set; }
        public static bool IsSharePointLoginSuccessful { get { return isSharePointLoginSuccessful; } set { isSharePointLoginSuccessful = value; } }
        public static string BrandName { get; set; }
        public static string OrgData { get; set; } = string.Empty;
        public static string OrgSocialChannelName { get; set; } = string.Empty;
        public static bool IsSharepoint { get; set; }
        public static string SharePointIconPath { get { return sharePointIconPath; } set { sharePointIconPath = value; } }
        public static bool IsSharePointIconDownloaded { get { return isSharePointIconDownloaded; } set { isSharePointIconDownloaded = value; } }
        public static bool IsYammer { get; set; }
        public static bool IsRelevanceManager { get; set; }
        public static string ProprietaryConfiguration { get; set; }
        public static string Ca_Version { get; set; }
        public static string ProductDocumentationDirectory { get { return productDocumentationDirectory; } set { productDocumentationDirectory = value; } }
        public static int TimeSpanForOngoingTraining { get; set; }
        public static int TimeSpanForSharepointOngoingTraining { get; set; }
        public static string ProjectGUID { get { return projectGUID; } set { projectGUID = value; } }
        public static string ShowTPFeatures { get; set; }
        public static string ProductVersion { get; set; }

        public static string RecommendationTimeOut { get { return recommendationTimeOut; } set { recommendationTimeOut = value; } }

        /// <summary>
        /// These nullable selections start null, so HasValue is false until a type is stored.
        /// </summary>
        public static ContentType? ExpandContentType_Favorite { get; set; }
        public static ContentType? ExpandContentType_Recent { get; set; }
        public static ContentType? ExpandContentType_Search { get; set; }
        public static ContentSubType? ExpandSubContentType_Favorite { get; set; }
        public static ContentType? ExpandContentType_OngoingTraining { get; set; }
        public static ContentType? ExpandContentType_RecommendedByOthers { get; set; }
        public static ContentType? ExpandContentType_Suggestions { get; set; }
        public static string UseUserSaved { get { return useUserSaved; } set { useUserSaved = value; } }

        public static string SavedUploadJson { get; set; }
        public static List<string> ChmFileList { get { return chmFileList; } set { chmFileList = value; } }
        public static string LocalTimeZone { get; set; }
        public static string ReleaseLabel { get; set; }

        public static int ProductId { get; set; }

        public static string ProductName { get; set; }

        public static string BuddiName { get; set; }

        public static string Generation { get; set; }

        public static List<string> Generations { get; set; }

        public static string CurrentCultureInfo { get { return currentCultureInfo; } set { currentCultureInfo = value; } }
        public static CultureInfo ApplicationCulture { get; set; }

        public static string YoutubeChannelName { get; set; }
        public static string YoutubeChannelId { get; set; }
        public static Dictionary<string, SearchItemSetting> SearchDropdownSetting { get; set; }
        public static bool IsInHouseHostedContent { get; set; }

        public static string SearchKeyword { get { return searchKeyword; } set { searchKeyword = value; } }

        /// <summary>
        /// Getter only, so callers can read the settings version but never set it.
        /// </summary>
        public static string CurentSettingsVersion { get { return curentSettingsVersion; } }

        public static string KeyAndIVSettingVersion { get { return keyAndIVSettingVersion; } }

        public static string Regioncode { get { return regionCode; } set { regionCode = value; } }

        public static bool IsDeveloperMode { get { return isDeveloperMode; } set { isDeveloperMode = value; } }
        public static SessionCommonData SessionComData { get { return sessionComData; } set { sessionComData = value; } }

        public static UserSettingsCloud UserSettingsCld { get { return userSettingsCld; } set { userSettingsCld = value; } }

        public static bool IsSettingFetchedFromCloud { get { return isSettingFetchedFromCloud; } set { isSettingFetchedFromCloud = value; } }

        public static bool IsDisplayEntire { get => isDisplayEntire; set => isDisplayEntire = value; }

        public static int RestrictedTitleLength { get => restrictedTitleLength; set => restrictedTitleLength = value; }

        public static int RestrictedDescriptionLength { get => restrictedDescriptionLength; set => restrictedDescriptionLength = value; }

        /// <summary>
        /// Unlike the other properties, its setter notifies ConnectedProjectChanged subscribers.
        /// </summary>
        public static string ConnectedProjectGuid
        {
            get { return connectedProjectGuid; }
            set
            {
                // String == compares ordinally, so assigning the same text again returns early and
                // raises nothing, while a change of letter case counts as new; the default is
                // string.Empty, so assigning null also counts as a change.
                if (connectedProjectGuid == value) return;
                connectedProjectGuid = value;
                // The field is updated before the event fires, so handlers that read
                // ConnectedProjectGuid see the new value.
                ChangeConnectedProject("ConnectedProjectGuid");
            }
        }
        public static bool IsOOP { get { return isOOP; } set { isOOP = value; } }

        public static bool IsOfflineMode { get { return isOfflineMode; } set { isOfflineMode = value; } }
        public static string WhatsNewTags { get { return whatsNewTags; } set { whatsNewTags = value; } }
        public static bool IsWhatsNewEnabled { get { return isWhatsNewEnabled; } set { isWhatsNewEnabled = value; } }

        public static bool OpenCAOnWhatsNew { get { return openCAOnWhatsNew; } set { openCAOnWhatsNew = value; } }

        public static bool IsSharePointMultilevel { get { return isSharePointMultilevel; } set { isSharePointMultilevel = value; } }

        public static string PDFViewOption { get { return pdfViewOption; } set { pdfViewOption = value; } }

        public static bool IsAutoStartByTime { get { return isAutoStartByTime; } set { isAutoStartByTime = value; } }

        public static int AutoStartIdleTime { get { return autoStartIdleTime; } set { autoStartIdleTime = value; } }
        public static string AutoStartTimeFormat { get { return autoStartTimeFormat; } set { autoStartTimeFormat = value; } }

        public static string UserGuid { get; set; }

        /// <summary>
        /// Static, so one subscription hears changes made from anywhere in the process, and the
        /// handler stays referenced until it unsubscribes.
        /// </summary>
        public static event PropertyChangedEventHandler ConnectedProjectChanged;
        static void ChangeConnectedProject([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = ConnectedProjectChanged;
            if (handler != null)
            {
                // With no instance to pass, the sender is the CASessionInformation type itself,
                // and the arguments carry only the property name.
                handler(typeof(CASessionInformation), new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
