namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Defaults for browsing for a DgnDocument
    /// </summary>
    public class DgnDocumentBrowserDefaults
        {
        /// <summary>
        /// Default filter for DgnDocument open dialog
        /// </summary>
        public string DefaultFilter;
        /// <summary>
        /// Suggested DgnDocument filename for new DgnDocument save dialog
        /// </summary>
        public string SuggestedFileName;
        /// <summary>
        /// Default dialog directory
        /// </summary>
        public string DefaultDirectory;
        /// <summary>
        /// Title of dialog
        /// </summary>
        public string DialogTitle;
        }

    /// <summary>
    /// Defaults for browsing for a DgnFolder
    /// </summary>
    public class DgnFolderBrowserDefaults
        {
        /// <summary>
        /// New folder name to create
        /// </summary>
        public string SuggestedFolderName;
        /// <summary>
        /// Default dialog directory
        /// </summary>
        public string DefaultDirectory;
        /// <summary>
        /// Title of dialog
        /// </summary>
        public string DialogTitle;
        }
    }
