namespace Bentley.Update.Client.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bentley.Update.Client.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActionPanel_CancelInProgress {
            get {
                return ResourceManager.GetString("ActionPanel_CancelInProgress", resourceCulture);
            }
        }
        
        public static string ActionPanel_CriticalUpdateGroupTitle {
            get {
                return ResourceManager.GetString("ActionPanel_CriticalUpdateGroupTitle", resourceCulture);
            }
        }
        
        public static string ActionPanel_PendingRebootWarning {
            get {
                return ResourceManager.GetString("ActionPanel_PendingRebootWarning", resourceCulture);
            }
        }
        
        public static string ActionPanel_ProductsGroupTitle {
            get {
                return ResourceManager.GetString("ActionPanel_ProductsGroupTitle", resourceCulture);
            }
        }
        
        public static string ActionPanel_ProductsTabTitle {
            get {
                return ResourceManager.GetString("ActionPanel_ProductsTabTitle", resourceCulture);
            }
        }
        
        public static string ActionPanel_RecommendedUpdateGroupTitle {
            get {
                return ResourceManager.GetString("ActionPanel_RecommendedUpdateGroupTitle", resourceCulture);
            }
        }
        
        public static string ActionPanel_UpdatesTabTitle {
            get {
                return ResourceManager.GetString("ActionPanel_UpdatesTabTitle", resourceCulture);
            }
        }
        
        public static string ActionPanel_VerifyUserCancel {
            get {
                return ResourceManager.GetString("ActionPanel_VerifyUserCancel", resourceCulture);
            }
        }
        
        public static string ItemView_CancelProgress {
            get {
                return ResourceManager.GetString("ItemView_CancelProgress", resourceCulture);
            }
        }
        
        public static string ItemView_Date {
            get {
                return ResourceManager.GetString("ItemView_Date", resourceCulture);
            }
        }
        
        public static string ItemView_Description {
            get {
                return ResourceManager.GetString("ItemView_Description", resourceCulture);
            }
        }
        
        public static string ItemView_State {
            get {
                return ResourceManager.GetString("ItemView_State", resourceCulture);
            }
        }
        
        public static string MainPanel_Cancel {
            get {
                return ResourceManager.GetString("MainPanel_Cancel", resourceCulture);
            }
        }
        
        public static string MainPanel_Close {
            get {
                return ResourceManager.GetString("MainPanel_Close", resourceCulture);
            }
        }
        
        public static string MainPanel_Install {
            get {
                return ResourceManager.GetString("MainPanel_Install", resourceCulture);
            }
        }
        
        public static string MainPanel_Resume {
            get {
                return ResourceManager.GetString("MainPanel_Resume", resourceCulture);
            }
        }
        
        public static string Notification_UpdateClientTitle {
            get {
                return ResourceManager.GetString("Notification_UpdateClientTitle", resourceCulture);
            }
        }
        
        public static string Notification_UpdatesDownloaded {
            get {
                return ResourceManager.GetString("Notification_UpdatesDownloaded", resourceCulture);
            }
        }
        
        public static string Settings_AM {
            get {
                return ResourceManager.GetString("Settings_AM", resourceCulture);
            }
        }
        
        public static string Settings_BrowseButtonToolTip {
            get {
                return ResourceManager.GetString("Settings_BrowseButtonToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Cancel {
            get {
                return ResourceManager.GetString("Settings_Cancel", resourceCulture);
            }
        }
        
        public static string Settings_CheckAlert {
            get {
                return ResourceManager.GetString("Settings_CheckAlert", resourceCulture);
            }
        }
        
        public static string Settings_CheckNever {
            get {
                return ResourceManager.GetString("Settings_CheckNever", resourceCulture);
            }
        }
        
        public static string Settings_CheckUpdateSettings {
            get {
                return ResourceManager.GetString("Settings_CheckUpdateSettings", resourceCulture);
            }
        }
        
        public static string Settings_Description {
            get {
                return ResourceManager.GetString("Settings_Description", resourceCulture);
            }
        }
        
        public static string Settings_DownloadAlert {
            get {
                return ResourceManager.GetString("Settings_DownloadAlert", resourceCulture);
            }
        }
        
        public static string Settings_DownloadFolder {
            get {
                return ResourceManager.GetString("Settings_DownloadFolder", resourceCulture);
            }
        }
        
        public static string Settings_EmptyDownloadFolder {
            get {
                return ResourceManager.GetString("Settings_EmptyDownloadFolder", resourceCulture);
            }
        }
        
        public static string Settings_Everyday {
            get {
                return ResourceManager.GetString("Settings_Everyday", resourceCulture);
            }
        }
        
        public static string Settings_Friday {
            get {
                return ResourceManager.GetString("Settings_Friday", resourceCulture);
            }
        }
        
        public static string Settings_InvalidDirectoryDownloadFolder {
            get {
                return ResourceManager.GetString("Settings_InvalidDirectoryDownloadFolder", resourceCulture);
            }
        }
        
        public static string Settings_InvalidDriveDownloadFolder {
            get {
                return ResourceManager.GetString("Settings_InvalidDriveDownloadFolder", resourceCulture);
            }
        }
        
        public static string Settings_IsRecommendedProductAllowed {
            get {
                return ResourceManager.GetString("Settings_IsRecommendedProductAllowed", resourceCulture);
            }
        }
        
        public static string Settings_IsRecommendedUpdateAllowed {
            get {
                return ResourceManager.GetString("Settings_IsRecommendedUpdateAllowed", resourceCulture);
            }
        }
        
        public static string Settings_Monday {
            get {
                return ResourceManager.GetString("Settings_Monday", resourceCulture);
            }
        }
        
        public static string Settings_NewUpdatesSchedule {
            get {
                return ResourceManager.GetString("Settings_NewUpdatesSchedule", resourceCulture);
            }
        }
        
        public static string Settings_NotRootedDownloadFolder {
            get {
                return ResourceManager.GetString("Settings_NotRootedDownloadFolder", resourceCulture);
            }
        }
        
        public static string Settings_OK {
            get {
                return ResourceManager.GetString("Settings_OK", resourceCulture);
            }
        }
        
        public static string Settings_PM {
            get {
                return ResourceManager.GetString("Settings_PM", resourceCulture);
            }
        }
        
        public static string Settings_RecommendedProducts {
            get {
                return ResourceManager.GetString("Settings_RecommendedProducts", resourceCulture);
            }
        }
        
        public static string Settings_RecommendedUpdates {
            get {
                return ResourceManager.GetString("Settings_RecommendedUpdates", resourceCulture);
            }
        }
        
        public static string Settings_Saturday {
            get {
                return ResourceManager.GetString("Settings_Saturday", resourceCulture);
            }
        }
        
        public static string Settings_Sunday {
            get {
                return ResourceManager.GetString("Settings_Sunday", resourceCulture);
            }
        }
        
        public static string Settings_Thursday {
            get {
                return ResourceManager.GetString("Settings_Thursday", resourceCulture);
            }
        }
        
        public static string Settings_TimeAt {
            get {
                return ResourceManager.GetString("Settings_TimeAt", resourceCulture);
            }
        }
        
        public static string Settings_Title {
            get {
                return ResourceManager.GetString("Settings_Title", resourceCulture);
            }
        }
        
        public static string Settings_Tuesday {
            get {
                return ResourceManager.GetString("Settings_Tuesday", resourceCulture);
            }
        }
        
        public static string Settings_UNCPathDownloadFolder {
            get {
                return ResourceManager.GetString("Settings_UNCPathDownloadFolder", resourceCulture);
            }
        }
        
        public static string Settings_Wednesday {
            get {
                return ResourceManager.GetString("Settings_Wednesday", resourceCulture);
            }
        }
        
        public static string State_AnotherInstallInProgress {
            get {
                return ResourceManager.GetString("State_AnotherInstallInProgress", resourceCulture);
            }
        }
        
        public static string State_BitsServiceNotFunctioning {
            get {
                return ResourceManager.GetString("State_BitsServiceNotFunctioning", resourceCulture);
            }
        }
        
        public static string State_DowloadFailed {
            get {
                return ResourceManager.GetString("State_DowloadFailed", resourceCulture);
            }
        }
        
        public static string State_Downloaded {
            get {
                return ResourceManager.GetString("State_Downloaded", resourceCulture);
            }
        }
        
        public static string State_DownloadFailedBITSNotFound {
            get {
                return ResourceManager.GetString("State_DownloadFailedBITSNotFound", resourceCulture);
            }
        }
        
        public static string State_DownloadFailedErrorCode {
            get {
                return ResourceManager.GetString("State_DownloadFailedErrorCode", resourceCulture);
            }
        }
        
        public static string State_Downloading {
            get {
                return ResourceManager.GetString("State_Downloading", resourceCulture);
            }
        }
        
        public static string State_FailedToVerifyFileHash {
            get {
                return ResourceManager.GetString("State_FailedToVerifyFileHash", resourceCulture);
            }
        }
        
        public static string State_Installed {
            get {
                return ResourceManager.GetString("State_Installed", resourceCulture);
            }
        }
        
        public static string State_InstallFailed {
            get {
                return ResourceManager.GetString("State_InstallFailed", resourceCulture);
            }
        }
        
        public static string State_Installing {
            get {
                return ResourceManager.GetString("State_Installing", resourceCulture);
            }
        }
        
        public static string State_None {
            get {
                return ResourceManager.GetString("State_None", resourceCulture);
            }
        }
        
        public static string State_PendingRestart {
            get {
                return ResourceManager.GetString("State_PendingRestart", resourceCulture);
            }
        }
        
        public static string State_RestartRequired {
            get {
                return ResourceManager.GetString("State_RestartRequired", resourceCulture);
            }
        }
        
        public static string State_UserCancelledInstall {
            get {
                return ResourceManager.GetString("State_UserCancelledInstall", resourceCulture);
            }
        }
        
        public static string UpdateClient_Help {
            get {
                return ResourceManager.GetString("UpdateClient_Help", resourceCulture);
            }
        }
        
        public static string UpdateClient_Settings {
            get {
                return ResourceManager.GetString("UpdateClient_Settings", resourceCulture);
            }
        }
        
        public static string UpdateClient_Title {
            get {
                return ResourceManager.GetString("UpdateClient_Title", resourceCulture);
            }
        }
        
        public static string WelcomePanel_CheckUpdates {
            get {
                return ResourceManager.GetString("WelcomePanel_CheckUpdates", resourceCulture);
            }
        }
        
        public static string WelcomePanel_CheckUpdatesButton {
            get {
                return ResourceManager.GetString("WelcomePanel_CheckUpdatesButton", resourceCulture);
            }
        }
        
        public static string WelcomePanel_CheckUpdatesIntroduction {
            get {
                return ResourceManager.GetString("WelcomePanel_CheckUpdatesIntroduction", resourceCulture);
            }
        }
        
        public static string WelcomePanel_CheckUpdatesTitle {
            get {
                return ResourceManager.GetString("WelcomePanel_CheckUpdatesTitle", resourceCulture);
            }
        }
        
        public static string WelcomePanel_Error_HttpError {
            get {
                return ResourceManager.GetString("WelcomePanel_Error_HttpError", resourceCulture);
            }
        }
        
        public static string WelcomePanel_Error_NoNewUpdatesFound {
            get {
                return ResourceManager.GetString("WelcomePanel_Error_NoNewUpdatesFound", resourceCulture);
            }
        }
        
        public static string WelcomePanel_Error_UserNotAuthorized {
            get {
                return ResourceManager.GetString("WelcomePanel_Error_UserNotAuthorized", resourceCulture);
            }
        }
        
        public static string WelcomePanel_LastCheckedUpdateDate {
            get {
                return ResourceManager.GetString("WelcomePanel_LastCheckedUpdateDate", resourceCulture);
            }
        }
    }
}
