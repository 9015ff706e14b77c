/*
 * Holds shared registry names for bundle lookups: the uninstall and dependency key paths, the name
 * of the dependents subkey, and the value names listed for a bundle install under its uninstall
 * entry. The key paths carry no hive and are only meaningful under a base key the caller opens.
 */
using Microsoft.Win32;

namespace Bentley.QueryWindowsInstaller
    {
    public static class BundleUtil
        {
        /// <summary>
        /// Relative path with no hive prefix; the caller picks the hive and registry view.
        /// </summary>
        internal static readonly string UNINSTALL_REG_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        internal static readonly string DEPENDENCY_REG_KEY = @"Installer\Dependencies";

        internal static readonly string DEPENDENT_REG_SUBKEY_NAME = "Dependents";

        // Registry value name of a bundle install
        internal static readonly string UNINSTALL_REG_DISPLAY_NAME = "DisplayName";
        internal static readonly string UNINSTALL_REG_VERSION = "DisplayVersion";
        internal static readonly string UNINSTALL_REG_UNINSTALL_COMMAND = "UninstallString";
        internal static readonly string UNINSTALL_REG_QUIET_INSTALL_COMMAND = "QuietUninstallString";
        internal static readonly string UNINSTALL_REG_PARENT_DISPLAY_NAME = "ParentDisplayName";
        internal static readonly string UNINSTALL_REG_DISPLAYICON = "DisplayIcon";
        internal static readonly string UNINSTALL_REG_BUNDLECACHEPATH = "BundleCachePath";
        internal static readonly string UNINSTALL_REG_UPGRADECODE = "BundleUpgradeCode";
        internal static readonly string UNINSTALL_REG_ADDONCODE = "BundleAddonCode";
        internal static readonly string UNINSTALL_REG_PATCHCODE = "BundlePatchCode";
        internal static readonly string UNINSTALL_REG_BUNDLETAG = "BundleTag";
        }
    }
