/*
 * Provides one shared logger for these controls, created once during the class's static
 * initialization and read through Instance.
 */
using Bentley.Logging;
using Bentley.ECSystem.Logging;

namespace Bentley.EC.Controls
{
    internal static class Logger
    {
        internal static ILogger Instance
        {
            get
            {
                return m_logInstance;
            }
        }

        /// <summary>
        /// Every caller of Instance gets this same logger.
        /// </summary>
        private static ILogger m_logInstance = LoggerManager.CreateLogger("Bentley.EC.Controls");
    }
}
