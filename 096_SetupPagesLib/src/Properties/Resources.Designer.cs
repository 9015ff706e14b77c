// The page library's strings (Resources.resx beside this file): plain texts made from their key names, with a
// placeholder for each argument that the pages format into them.
namespace SetupPagesLib.Properties
{
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("SetupPagesLib.Properties.Resources", typeof(Resources).Assembly)); }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string AcceptCheckBoxCompanionApp_Title
        {
            get { return ResourceManager.GetString("AcceptCheckBoxCompanionApp_Title", Culture); }
        }

        public static string ActionButtonName_Install
        {
            get { return ResourceManager.GetString("ActionButtonName_Install", Culture); }
        }

        public static string ActionButtonName_Layout
        {
            get { return ResourceManager.GetString("ActionButtonName_Layout", Culture); }
        }

        public static string ActionButtonName_Modify
        {
            get { return ResourceManager.GetString("ActionButtonName_Modify", Culture); }
        }

        public static string ActionButtonToolTip_Install
        {
            get { return ResourceManager.GetString("ActionButtonToolTip_Install", Culture); }
        }

        public static string ActionButtonToolTip_Layout
        {
            get { return ResourceManager.GetString("ActionButtonToolTip_Layout", Culture); }
        }

        public static string ActionButtonToolTip_Modify
        {
            get { return ResourceManager.GetString("ActionButtonToolTip_Modify", Culture); }
        }

        public static string Alert_Confirmation_SavePackageCache
        {
            get { return ResourceManager.GetString("Alert_Confirmation_SavePackageCache", Culture); }
        }

        public static string Alert_Confirmation_Title
        {
            get { return ResourceManager.GetString("Alert_Confirmation_Title", Culture); }
        }

        public static string CompanionFeature_AlreadyInstalled
        {
            get { return ResourceManager.GetString("CompanionFeature_AlreadyInstalled", Culture); }
        }

        public static string CompanionFeature_BundleNotAvailable
        {
            get { return ResourceManager.GetString("CompanionFeature_BundleNotAvailable", Culture); }
        }

        public static string CompanionFeature_UninstallMessage
        {
            get { return ResourceManager.GetString("CompanionFeature_UninstallMessage", Culture); }
        }

        public static string CompanionProduct_AlreadyInstalled
        {
            get { return ResourceManager.GetString("CompanionProduct_AlreadyInstalled", Culture); }
        }

        public static string CompanionProduct_BundleNotAvailable
        {
            get { return ResourceManager.GetString("CompanionProduct_BundleNotAvailable", Culture); }
        }

        public static string CompanionProduct_UninstallMessage
        {
            get { return ResourceManager.GetString("CompanionProduct_UninstallMessage", Culture); }
        }

        public static string Companion_UpgradeMessage
        {
            get { return ResourceManager.GetString("Companion_UpgradeMessage", Culture); }
        }

        public static string DoneButton_ToolTip
        {
            get { return ResourceManager.GetString("DoneButton_ToolTip", Culture); }
        }

        public static string Done_Title
        {
            get { return ResourceManager.GetString("Done_Title", Culture); }
        }

        public static string ErrorPackageCacheAlreadyDefined
        {
            get { return ResourceManager.GetString("ErrorPackageCacheAlreadyDefined", Culture); }
        }

        public static string ErrorText_Admin_Elevation_PackageCache
        {
            get { return ResourceManager.GetString("ErrorText_Admin_Elevation_PackageCache", Culture); }
        }

        public static string ErrorText_AlreadyAvailable
        {
            get { return ResourceManager.GetString("ErrorText_AlreadyAvailable", Culture); }
        }

        public static string ErrorText_EmptyPackageCacheLocation
        {
            get { return ResourceManager.GetString("ErrorText_EmptyPackageCacheLocation", Culture); }
        }

        public static string ErrorText_FaileToRegister
        {
            get { return ResourceManager.GetString("ErrorText_FaileToRegister", Culture); }
        }

        public static string ErrorText_InvalidPackageCache
        {
            get { return ResourceManager.GetString("ErrorText_InvalidPackageCache", Culture); }
        }

        public static string ErrorText_InvalidSymbols
        {
            get { return ResourceManager.GetString("ErrorText_InvalidSymbols", Culture); }
        }

        public static string Error_PackageCache_ExternalHardDiskErr
        {
            get { return ResourceManager.GetString("Error_PackageCache_ExternalHardDiskErr", Culture); }
        }

        public static string FeatureDescription_DownloadSize
        {
            get { return ResourceManager.GetString("FeatureDescription_DownloadSize", Culture); }
        }

        public static string FeatureDescription_PackageUpgradeDetected
        {
            get { return ResourceManager.GetString("FeatureDescription_PackageUpgradeDetected", Culture); }
        }

        public static string FeatureDescription_Size
        {
            get { return ResourceManager.GetString("FeatureDescription_Size", Culture); }
        }

        public static string FeatureDescription_State
        {
            get { return ResourceManager.GetString("FeatureDescription_State", Culture); }
        }

        public static string HelpMenu_ExportSuccess_TitleText
        {
            get { return ResourceManager.GetString("HelpMenu_ExportSuccess_TitleText", Culture); }
        }

        public static string InstallDirectory_CustomOrganizationMsg
        {
            get { return ResourceManager.GetString("InstallDirectory_CustomOrganizationMsg", Culture); }
        }

        public static string InstallDirectory_CustomOrganizationToolTip
        {
            get { return ResourceManager.GetString("InstallDirectory_CustomOrganizationToolTip", Culture); }
        }

        public static string InstallDirectory_CustomWorkSpacesMsg
        {
            get { return ResourceManager.GetString("InstallDirectory_CustomWorkSpacesMsg", Culture); }
        }

        public static string InstallDirectory_CustomWorkSpacesPathToolTip
        {
            get { return ResourceManager.GetString("InstallDirectory_CustomWorkSpacesPathToolTip", Culture); }
        }

        public static string NextButton_Title
        {
            get { return ResourceManager.GetString("NextButton_Title", Culture); }
        }

        public static string NextButton_ToolTip
        {
            get { return ResourceManager.GetString("NextButton_ToolTip", Culture); }
        }

        public static string PackageCache_Warnings
        {
            get { return ResourceManager.GetString("PackageCache_Warnings", Culture); }
        }

        public static string UpdateErrorControl_CantUninstall
        {
            get { return ResourceManager.GetString("UpdateErrorControl_CantUninstall", Culture); }
        }
    }
}
