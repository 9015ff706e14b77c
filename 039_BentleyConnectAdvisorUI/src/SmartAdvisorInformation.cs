/*
 * Holds process-wide settings and product context in static fields. Each field has a static
 * property that reads or writes it directly, so every caller in the process shares one copy.
 * Values keep their field defaults until a caller overwrites them, with no locking or validation.
 * Only the channel name setter does more: it clears the stored channel id, so a caller setting
 * both must set the name first and the id second.
 */
using System.Collections.Generic;
using System.Globalization;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Properties;
using Bentley.Connect.Client.API;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// The class has no instance members and is used only through its static properties.
    /// </summary>
    public class SmartAdvisorInformation
    {
        /// <summary>
        /// Culture defaults to the string "en". It is stored apart from ApplicationCulture, and
        /// neither setter updates the other.
        /// </summary>
        private static string currentCultureInfo = "en";
        private static string searchKeyword = string.Empty;
        /// <summary>
        /// Region defaults to "PROD" and is exposed through the property spelled Regioncode.
        /// </summary>
        private static string regionCode = "PROD";
        private static bool isDeveloperMode = false;
        private static bool isDisplayEntire = false;
        /// <summary>
        /// Default title length limit. The shown code only stores the title and description limits;
        /// callers read them through the Restricted length properties.
        /// </summary>
        private static int restrictedTitleLength = 60;
        private static int restrictedDescriptionLength = 175; //175 value for ticket#CP-6834
        /// <summary>
        /// Fields without initializers start as 0 for the id and null for the strings, so readers
        /// must handle null until the product context is filled in.
        /// </summary>
        private static int productId;
        private static string productName;
        private static string buddiName;
        private static string buddiUrl;
        private static string generation;
        private static string youtubeChannelName;
        private static string youtubeChannelId;
        private static string localTimeZone;
        private static string releaseLabel;
        private static string productVersion;
        /// <summary>
        /// Flag kept as a string that defaults to "N"; the saved upload JSON beside it starts null.
        /// </summary>
        private static string useUserSaved = "N";
        private static string savedUploadJson = null;

        /// <summary>
        /// One nullable content type each for the recent, search and favorite views, all null at
        /// start.
        /// </summary>
        private static ContentType? expandContentType_Recent = null;
        private static ContentType? expandContentType_Search = null;
        private static ContentType? expandContentType_Favorite = null;
        private static SessionDataController.SessionCommonData sessionComData = null;
        private static string showTPFeatures = "";
        /// <summary>
        /// Because it is a string, callers must parse it before using it as a number.
        /// </summary>
        private static string recommendationTimeOut = "150";        //For ticket#CP-7159 Updated timeout as string to match the server config type.
        private static string productDocumentationDirectory = string.Empty;
        /// <summary>
        /// Starts null, and ChmFileList hands out the same list object, so changes made through it
        /// are seen by every reader.
        /// </summary>
        private static List<string> chmFileList;
        private static CultureInfo applicationCulture;

        public static string ShowTPFeatures { get => showTPFeatures; set => showTPFeatures = value; }

        public static ContentType? ExpandContentType_Favorite { get => expandContentType_Favorite; set => expandContentType_Favorite = value; }

        public static ContentType? ExpandContentType_Recent { get => expandContentType_Recent; set => expandContentType_Recent = value; }

        public static ContentType? ExpandContentType_Search { get => expandContentType_Search; set => expandContentType_Search = value; }

        public static string UseUserSaved { get => useUserSaved; set => useUserSaved = value; }

        public static string SavedUploadJson { get => savedUploadJson; set => savedUploadJson = value; }

        public static List<string> ChmFileList { get => chmFileList; set => chmFileList = value; }

        public static string LocalTimeZone { get => localTimeZone; set => localTimeZone = value; }

        public static string ReleaseLabel { get => releaseLabel; set => releaseLabel = value; }

        public static int ProductId { get => productId; set => productId = value; }

        public static string ProductName { get => productName; set => productName = value; }

        public static string BuddiName { get => buddiName; set => buddiName = value; }

        public static string BuddiUrl { get => buddiUrl; set => buddiUrl = value; }

        public static string Generation { get => generation; set => generation = value; }

        public static string ProductVersion { get => productVersion; set => productVersion = value; }
        public static string CurrentCultureInfo { get => currentCultureInfo; set => currentCultureInfo = value; }
        public static string ProductDocumentationDirectory { get => productDocumentationDirectory; set => productDocumentationDirectory = value; }
        public static string RecommendationTimeOut { get => recommendationTimeOut; set => recommendationTimeOut = value; }
        public static CultureInfo ApplicationCulture { get => applicationCulture; set => applicationCulture = value; }
        /// <summary>
        /// Any assignment to the name resets the channel id to null. Assigning the id and then the
        /// name therefore loses the id.
        /// </summary>
        public static string YoutubeChannelName { get => youtubeChannelName; set { youtubeChannelId = null; youtubeChannelName = value; } }
        public static string YoutubeChannelId { get => youtubeChannelId; set => youtubeChannelId = value; }
        public static string SearchKeyword { get => searchKeyword; set => searchKeyword = value; }
        public static string Regioncode { get => regionCode; set => regionCode = value; }
        public static bool IsDeveloperMode { get => isDeveloperMode; set => isDeveloperMode = value; }
        public static SessionDataController.SessionCommonData SessionComData { get => sessionComData; set => sessionComData = value; }
        public static bool IsDisplayEntire { get => isDisplayEntire; set => isDisplayEntire = value; }
        public static int RestrictedTitleLength { get => restrictedTitleLength; set => restrictedTitleLength = value; }
        public static int RestrictedDescriptionLength { get => restrictedDescriptionLength; set => restrictedDescriptionLength = value; }
    }
}
