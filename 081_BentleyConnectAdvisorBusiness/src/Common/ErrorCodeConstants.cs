namespace Bentley.Connect.Advisor.Business.Common
{
    /// <summary>
    /// Class ErrorCodeConstants.
    /// </summary>
    public static class ErrorCodeConstants
    {
        /// <summary>
        /// SUCCESS
        /// </summary>
        public const int SUCCESS = 0;

        /// <summary>
        /// The un defined error
        /// </summary>
        public const int UnDefinedError = 3001;
        /// <summary>
        /// The advisor dialog not open
        /// </summary>
        public const int AdvisorDialogNotOpen = 3002;
        /// <summary>
        /// The advisor dialog already open
        /// </summary>
        public const int AdvisorDialogAlreadyOpen = 3003;
        /// <summary>
        /// The connection client not installed
        /// </summary>
        public const int ConnectionClientNotInstalled = 3004;
        /// <summary>
        /// The cache build error
        /// </summary>
        public const int CacheBuildError = 3005;
        /// <summary>
        /// The service unavailable
        /// </summary>
        public const int ServiceUnavailable = 3006;
        /// <summary>
        /// The unable to close
        /// </summary>
        public const int UnableToClose = 3007;
        /// <summary>
        /// The unable to initialize
        /// </summary>
        public const int UnableToInitialize = 3008;
        /// <summary>
        /// The unable to parse string
        /// </summary>
        public const int UnableToParseString = 3009;
        /// <summary>
        /// The unable to rebuild
        /// </summary>
        public const int UnableToRebuild = 3010;
        /// <summary>
        /// The unable to refresh
        /// </summary>
        public const int UnableToRefresh = 3011;
        /// <summary>
        /// The unable to show dialog
        /// </summary>
        public const int UnableToShowDialog = 3012;
        /// <summary>
        /// The invalid buddi name
        /// </summary>
        public const int InvalidBuddiName = 3013;
        /// <summary>
        /// The invalid cache
        /// </summary>
        public const int InvalidCache = 3014;
        /// <summary>
        /// The invalid generation
        /// </summary>
        public const int InvalidGeneration = 3015;
        /// <summary>
        /// The invalid input
        /// </summary>
        public const int InvalidInput = 3016;
        /// <summary>
        /// The invalid locale
        /// </summary>
        public const int InvalidLocale = 3017;
        /// <summary>
        /// The invalid product identifier
        /// </summary>
        public const int InvalidProductId = 3018;
        /// <summary>
        /// The invalid product name
        /// </summary>
        public const int InvalidProductName = 3019;
        /// <summary>
        /// The invalid you tube channel
        /// </summary>
        public const int InvalidYouTubeChannel = 3020;
        /// <summary>
        /// The unable to set whats new tags
        /// </summary>
        public const int UnableToSetWhatsNewTags = 3021;
    }
}
