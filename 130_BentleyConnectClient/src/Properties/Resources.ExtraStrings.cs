// Strings the client reads that the generated Resources class lacks (same look-up, same resource file).
namespace Bentley.Connect.Client.Properties {
    public partial class Resources {
        public static string About_Info_Country => ResourceManager.GetString("About_Info_Country", resourceCulture);
        public static string About_Info_Email => ResourceManager.GetString("About_Info_Email", resourceCulture);
        public static string About_Info_Entitlement => ResourceManager.GetString("About_Info_Entitlement", resourceCulture);
        public static string About_Info_Language => ResourceManager.GetString("About_Info_Language", resourceCulture);
        public static string About_Info_Role => ResourceManager.GetString("About_Info_Role", resourceCulture);
        public static string About_Info_Site => ResourceManager.GetString("About_Info_Site", resourceCulture);
        public static string About_Info_UltimateSite => ResourceManager.GetString("About_Info_UltimateSite", resourceCulture);
        public static string About_Info_UserBPID => ResourceManager.GetString("About_Info_UserBPID", resourceCulture);
        public static string About_Info_UserId => ResourceManager.GetString("About_Info_UserId", resourceCulture);
        public static string About_Info_UserName => ResourceManager.GetString("About_Info_UserName", resourceCulture);
        public static string Error_LogonMarketingProspect => ResourceManager.GetString("Error_LogonMarketingProspect", resourceCulture);
        public static string Login_ErrorConnectButtonText => ResourceManager.GetString("Login_ErrorConnectButtonText", resourceCulture);
        public static string Login_ErrorText => ResourceManager.GetString("Login_ErrorText", resourceCulture);
        public static string NotificationMenu_ActiveTransfers => ResourceManager.GetString("NotificationMenu_ActiveTransfers", resourceCulture);
        public static string NotificationMenu_Configuration => ResourceManager.GetString("NotificationMenu_Configuration", resourceCulture);
        public static string NotificationMenu_OpenUpdateClient => ResourceManager.GetString("NotificationMenu_OpenUpdateClient", resourceCulture);
        public static string NotificationMenu_Tools => ResourceManager.GetString("NotificationMenu_Tools", resourceCulture);
        public static string Notification_PackageTitle => ResourceManager.GetString("Notification_PackageTitle", resourceCulture);
        public static string Notification_UpdateClientTitle => ResourceManager.GetString("Notification_UpdateClientTitle", resourceCulture);
        public static string Notification_UpdatesAvailable => ResourceManager.GetString("Notification_UpdatesAvailable", resourceCulture);
        public static string Notification_UpdatesDownloaded => ResourceManager.GetString("Notification_UpdatesDownloaded", resourceCulture);
        public static string Options_ApplicationIsUpToDate => ResourceManager.GetString("Options_ApplicationIsUpToDate", resourceCulture);
        public static string Options_CheckForUpdate => ResourceManager.GetString("Options_CheckForUpdate", resourceCulture);
        public static string Options_ErrorCheckingForUpdates => ResourceManager.GetString("Options_ErrorCheckingForUpdates", resourceCulture);
        public static string ViewOnWeb_SignedIn => ResourceManager.GetString("ViewOnWeb_SignedIn", resourceCulture);
    }
}
