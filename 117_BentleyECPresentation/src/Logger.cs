using Bentley.Logging;

namespace Bentley.EC.Presentation
{
    /// <summary>
    /// Logger object used for logging
    /// </summary>
    internal static class Logger
    {
        /// <summary>
        /// One logger is created when the type is first used and is shared by every caller in the
        /// assembly.
        /// </summary>
        static private ILogger m_logInstance = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.EC.Presentation.Common");

        /// <summary>
        /// Gets the instance of logger to be used
        /// </summary>
        internal static ILogger Instance { get { return m_logInstance; } }
    }
}
