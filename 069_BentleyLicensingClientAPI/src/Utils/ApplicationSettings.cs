using System;
using System.Configuration;
using System.Diagnostics;
using Common.Logging;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.Client.API.Utils
    {
// Couple of key features to understand about this class:
// 1. type safe, no need to worry about string conversion by clients
// 2. supports search proxies
/// <summary>
/// Class that allows access to application settings stored in a configuration file.
/// </summary>
/// <seealso cref="System.Configuration.ConfigurationManager" />
    public static class ApplicationSettings
        {
        private static ILog s_logger = new ApiLogger();

        public delegate string ContinueSearchHandler(string key);
        public delegate void StoreSettingHandler(string key, string val);

/// <summary>
/// Fires when we can't find a key in our config file, delegate should look elsewhere (CV registry or environment var for example)
/// </summary>
        public static event ContinueSearchHandler ContinueSearch;

/// <summary>
/// Fires when setting should be stored (CV registry for example)
/// </summary>
        public static event StoreSettingHandler StoreSetting;


/// <summary>
/// Gets the int setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <returns></returns>
        public static int GetIntSetting(string setting)
            {
            return GetIntSetting(setting, 0);
            }

/// <summary>
/// Gets the int setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <param name="defaultValue">The default value.</param>
/// <returns></returns>
        public static int GetIntSetting(string setting, int defaultValue)
            {
            // Missing, empty or unparsable text all give defaultValue. For example "abc" gives the
            // default, and "42" gives 42.
            string s = GetSetting(setting);
            if (String.IsNullOrEmpty(s))
                return defaultValue;

            int value;
            if (int.TryParse(s, out value))
                return value;

            return defaultValue;
            }

/// <summary>
/// Gets the double setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <returns></returns>
        public static double GetDoubleSetting(string setting)
            {
            return GetDoubleSetting(setting, 0.0);
            }

/// <summary>
/// Gets the double setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <param name="defaultValue">The default value.</param>
/// <returns></returns>
        public static double GetDoubleSetting(string setting, double defaultValue)
            {
            string s = GetSetting(setting);
            if (String.IsNullOrEmpty(s))
                return defaultValue;

            double value;
            // Parsing uses the current culture, so "1.5" can fail under a culture that uses a
            // comma decimal separator. SetDoubleSetting writes with the same culture.
            if (double.TryParse(s, out value))
                return value;

            return defaultValue;
            }

/// <summary>
/// Gets the bool setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <returns></returns>
        public static bool GetBoolSetting(string setting)
            {
            string s = GetSetting(setting);
            if (String.IsNullOrEmpty(s))
                return false;

            bool value;
            // Only "true" or "false" are accepted, in any case. Values such as "1" or "yes" give
            // false.
            if (bool.TryParse(s, out value))
                return value;

            return false;
            }

/// <summary>
/// Determines whether [contains] [the specified setting].
/// </summary>
/// <param name="setting">The setting.</param>
/// <returns>
///   <c>true</c> if [contains] [the specified setting]; otherwise, <c>false</c>.
/// </returns>
        public static bool Exists(string setting)
            {
            // Exists is true only when some source returns non-empty text. Every lookup also runs
            // the search handlers and logs.
            if (null == GetSetting(setting))
                return false;

            return true;
            }

/// <summary>
/// Gets the setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <returns>setting value or null if not found</returns>
        public static string GetSetting(string setting)
            {
            return GetSetting(setting, null);
            }

/// <summary>
/// Gets the setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <param name="defaultValue">The default value.</param>
/// <returns>setting value or defaultValue if not found</returns>
        public static string GetSetting(string setting, string defaultValue)
            {
            // A null or empty key never reaches the config file or the handlers.
            if (String.IsNullOrEmpty(setting))
                return defaultValue;

            // try config file first
            string val = ConfigurationManager.AppSettings[setting];
            // The value is written to the debug log, so a setting holding sensitive data will
            // appear there.
            s_logger.Debug("Get setting[" + setting + "]=" + val);

            // An empty value in the config file counts as absent, and the search falls through to
            // the handlers.
            if (!String.IsNullOrEmpty(val))
                return val;

            // not found, continue searching if allowed
            if (ContinueSearch != null)
                {
                // Handlers run in subscription order and the first non-empty result wins. A
                // handler that throws is logged and skipped, so it cannot stop the rest.
                foreach (ContinueSearchHandler fun in ContinueSearch.GetInvocationList())
                    {
                    try
                        {
                        string searchResult = fun(setting);
                        if (!String.IsNullOrEmpty(searchResult))
                            {
                            s_logger.Debug(fun.Method.Name + "() found the setting");
                            return searchResult;
                            }
                        }
                    catch (Exception ex)
                        {
                        s_logger.Error(fun.Method.Name + "() encountered an error - " + ex.Message);
                        }
                    }
                }

            s_logger.Debug("Using default setting[" + setting + "]=" + (defaultValue ?? "(null)"));
            return defaultValue;
            }

/// <summary>
/// Sets the int setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <param name="value">The value.</param>
        public static void SetIntSetting(string setting, int value)
            {
            SetSetting(setting, value.ToString());
            }

/// <summary>
/// Sets the double setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <param name="value">The value.</param>
        public static void SetDoubleSetting(string setting, double value)
            {
            SetSetting(setting, value.ToString());
            }

/// <summary>
/// Sets the bool setting.
/// </summary>
/// <param name="setting">The setting.</param>
/// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetBoolSetting(string setting, bool value)
            {
            SetSetting(setting, value.ToString());
            }

        /// <summary>
        /// Sets the setting.
        /// </summary>
        /// <param name="key">The Key.</param>
        /// <param name="value">The value.</param>
        public static void SetSetting(string key, string value)
            {
            // notify setting listeners
            if (StoreSetting != null)
                {
                // Every handler is called even when an earlier one throws. With no subscribers the
                // value is silently dropped and never reaches the config file.
                foreach (StoreSettingHandler fun in StoreSetting.GetInvocationList())
                    {
                    try
                        {
                        fun(key, value);
                        }
                    catch (Exception ex)
                        {
                        s_logger.Error(fun.Method.Name + "() encountered an error - " + ex.Message);
                        }
                    }
                }
            }
        }
}
