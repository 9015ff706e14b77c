/*
 * Holds one process-wide Configuration object and reads integer app settings from it.
 * InitConfigurationManager must run first. Until then, GetInt sees no configuration and returns
 * the caller's default.
 */
using Bentley.Connect.Advisor.Business.Globals;
using Common.Logging;
using System;
using System.Configuration;
using System.Linq;

namespace Bentley.Connect.Advisor.Business.Globals
{
    public sealed class CAConfigurationManager
    {
        static ILog Logger = LogManager.GetLogger(typeof(CAConfigurationManager));


        static Configuration s_appConfig = null;
        private CAConfigurationManager()
        {
        }

        /// <summary>
        /// Once a non-null configuration is stored, later calls leave it in place and return false.
        /// A call passing null stores nothing usable, so a later call can still set it.
        /// </summary>
        public static bool InitConfigurationManager(Configuration appConfig)
        {
            if (s_appConfig == null)
            {
                s_appConfig = appConfig;
                return true;
            }
            return false;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;

            try
            {
                if (s_appConfig != null && s_appConfig.AppSettings.Settings.AllKeys.Contains(key))
                {
                    string stringValue = s_appConfig.AppSettings.Settings[key].Value;
                    // A key that is present but not a valid Int32, such as "abc" or "3.5", yields
                    // defaultValue instead of throwing.
                    value = Int32.TryParse(stringValue, out value) ? value : defaultValue;
                    return value;
                }

                return defaultValue;
            }
            catch (Exception e)
            {
                Logger.Error("Failed getting key: " + key + " from config.", e);
                return defaultValue;
            }
        }
    }
}
