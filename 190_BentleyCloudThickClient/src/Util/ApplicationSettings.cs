using System;
using System.Configuration;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Typed access to the settings in the program's configuration file (appSettings).
    /// </summary>
    public static class ApplicationSettings
    {
        /// <summary>
        /// Returns the setting's text, or null when it is missing or empty.
        /// </summary>
        public static string GetSetting(string setting)
        {
            if (String.IsNullOrEmpty(setting))
                return null;
            string val = ConfigurationManager.AppSettings[setting];
            return String.IsNullOrEmpty(val) ? null : val;
        }

        /// <summary>
        /// Only "true" or "false", in any case, are read; anything else gives false.
        /// </summary>
        public static bool GetBoolSetting(string setting)
        {
            bool value;
            return bool.TryParse(GetSetting(setting), out value) && value;
        }

        /// <summary>
        /// The setting as a whole number, or defaultValue when it is missing or not a number.
        /// </summary>
        public static int GetIntSetting(string setting, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetSetting(setting), out value) ? value : defaultValue;
        }

        /// <summary>Stores the setting in the running program's configuration file (its appSettings).</summary>
        public static void SetBoolSetting(string setting, bool value)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(setting);
            config.AppSettings.Settings.Add(setting, value.ToString());
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
