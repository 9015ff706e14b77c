/*
 * Keeps one ResourceManager for the "LocalizedStrings" resources of the executing assembly and
 * returns strings from it by key. When a key has no entry, a warning is logged and null is still
 * returned to the caller.
 */
using System.Reflection;
using Bentley.Logging;

namespace Bentley.ECSystem
    {
    class Resources
        {
        private static System.Resources.ResourceManager s_localizedStrings = new System.Resources.ResourceManager ("LocalizedStrings", System.Reflection.Assembly.GetExecutingAssembly());
        public static System.Resources.ResourceManager LocalizedStrings
            {
            get
                {
                return s_localizedStrings;
                }
            }

        private static ILogger s_logger = Logging.LoggerManager.CreateLogger ("Bentley.ECSystem");
        public static string GetString (string key)
            {
            string s = s_localizedStrings.GetString (key);
            if (null == s)
                s_logger.warning ("Unable to locate requested localized string: '" + key + "'");

            return s;
            }
        }
    }
