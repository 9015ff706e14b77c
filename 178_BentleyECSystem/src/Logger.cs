using Bentley.ECSystem.Logging;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// The logger of the EC system, named "Bentley.ECSystem".
    /// </summary>
    internal static class Logger
        {
        private static Bentley.Logging.ILogger s_logInstance = LoggerManager.CreateLogger ("Bentley.ECSystem");

        internal static Bentley.Logging.ILogger Instance
            {
            get { return s_logInstance; }
            }
        }
    }
