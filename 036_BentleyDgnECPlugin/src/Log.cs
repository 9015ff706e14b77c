/*
 * Holds the plugin's one logger, created by LoggerManager under the Bentley.DgnECPlugin name.
 */
#region Using directives

using Bentley.Logging;
using Bentley.ECSystem.Logging;

#endregion Using directives

namespace Bentley.DgnECPlugin
{
    internal static class Log
    {
        internal static ILogger Logger { get { return s_log; } }

        #region Private Variables

        /// <summary>
        /// Set during static initialization, before Logger is first read.
        /// </summary>
        private static ILogger s_log = LoggerManager.CreateLogger("Bentley.DgnECPlugin");

        #endregion Private Variables
    }
}
