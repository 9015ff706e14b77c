using System.Resources;
using System.Reflection;

using Bentley.ECSystem.Logging;
using Bentley.Logging;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Loads and exposes localized resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Loaded lazily on first GetString from the executing assembly's "LocalizedStrings"
        /// resource set.
        /// </summary>
        private static ResourceManager s_localizedStrings = new ResourceManager("LocalizedStrings", Assembly.GetExecutingAssembly());
        private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.ECSystem");

        /// <summary>
        /// Provides direct access to the subsystem's localized strings
        /// </summary>
        /// <example>
        /// This example demonstrates a potential implementation of the LocalizedStrings property accessor.
        /// 
        /// Resources.LocalizedStrings
        /// {
        ///     get
        ///     {
        ///         return s_localizedStrings;
        ///     }
        /// }
        /// </example>
        public static ResourceManager LocalizedStrings
        {
            get
            {
                return s_localizedStrings;
            }
        }

        /// <summary>
        /// Convenience method provided to expose a more natural syntax to read subsystem's localized strings
        /// </summary>
        public static string GetString(string key)
        {
            // A missing key returns null rather than throwing; null goes back to the caller after
            // a warning is logged.
            var localizedString = s_localizedStrings.GetString(key);

            if (null == localizedString)
            {
                s_logger.warning("Unable to locate requested localized string: '" + key + "'");
            }

            return localizedString;
        }
    }
}
