using Bentley.Logging;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// Wrapper class that provides for using the Bentley Standard Logger and to access localizable strings
    /// used in the message logged and used in the Bentley Framework exception handling policy for displaying user
    /// notification of exceptions.
    /// </summary>
    static class UnitsLogger
        {
        static string s_bentleyUnitsLoggerName = "Bentley.Units.Logger";

        // Need a default logger used if the exception arises before any explicit logger is set
        // We can not use an XmlLogger since it needs to read a configuration file which itself might not be found.
        static ILogger s_unitsLogger = InitLogger();

        static ILogger InitLogger()
            {
            return LoggerRegistry.CreateLogger(Namespace);
            }

        internal static string Namespace
            {
            get
                {
                return s_bentleyUnitsLoggerName;
                }
            }

        /// <summary>
        /// Each log method retries creating the logger if the first attempt produced null. If it is
        /// still null, the message is dropped without error.
        /// </summary>
        internal static void LogDebugMessage(string message)
            {
            if (s_unitsLogger == null)
                {
                s_unitsLogger = LoggerRegistry.CreateLogger(Namespace);
                }

            if (s_unitsLogger != null)
                {
                s_unitsLogger.debug(message);
                }
            }


        internal static void LogErrorMessage(string message)
            {
            if (s_unitsLogger == null)
                {
                s_unitsLogger = LoggerRegistry.CreateLogger(Namespace);
                }

            if (s_unitsLogger != null)
                {
                s_unitsLogger.error(message);
                }
            }


        internal static void LogInfoMessage(string message)
            {
            if (s_unitsLogger == null)
                {
                s_unitsLogger = LoggerRegistry.CreateLogger(Namespace);
                }

            if (s_unitsLogger != null)
                {
                s_unitsLogger.info(message);
                }
            }


        internal static void LogWarningMessage(string message)
            {
            if (s_unitsLogger == null)
                {
                s_unitsLogger = LoggerRegistry.CreateLogger(Namespace);
                }

            if (s_unitsLogger != null)
                {
                s_unitsLogger.warning(message);
                }
            }
        }
    }
