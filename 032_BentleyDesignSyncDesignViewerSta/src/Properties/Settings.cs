// The starter's settings (the designer-generated class is not shipped): the name of the preference file in the
// per-user application data folder.
using System.Configuration;

namespace Bentley.DesignSync.DesignViewer.Starter.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("DesignViewerPrefs.xml")]
        public string ApplicationSettingsPrefs
        {
            get { return (string)this["ApplicationSettingsPrefs"]; }
        }
    }
}
