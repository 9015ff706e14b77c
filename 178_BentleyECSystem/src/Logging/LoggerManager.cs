using System;
using System.Diagnostics;
using Bentley.Logging;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.Logging
    {
    /// <summary>
    /// Creates the EC framework's named loggers and writes the messages that name a session or that report an
    /// unexpected state.
    /// </summary>
    public static class LoggerManager
        {
        /// <summary>
        /// Returns the logger of the given name.
        /// </summary>
        public static ILogger CreateLogger (string name)
            {
            return LoggerFactory.createLogger (name);
            }

        /// <summary>
        /// Logs the message as an error and, when assert is set, fails a debug assertion.
        /// </summary>
        public static void LogErrorAndAssert (ILogger logger, string message, bool assert)
            {
            if (null != logger)
                logger.error (message);
            if (assert)
                Debug.Fail (message);
            }

        /// <summary>
        /// Logs the message as an error and fails a debug assertion.
        /// </summary>
        public static void LogErrorAndAssert (ILogger logger, string message)
            {
            LogErrorAndAssert (logger, message, true);
            }

        /// <summary>
        /// Logs the exception as an error and fails a debug assertion.
        /// </summary>
        public static void LogErrorAndAssert (ILogger logger, Exception exception)
            {
            LogErrorAndAssert (logger, null == exception ? "null exception" : exception.ToString (), true);
            }

        /// <summary>
        /// Logs the message at the given severity, prefixed with the id of the session it belongs to.
        /// </summary>
        public static void LogSessionMessage (this ILogger logger, ECSession session, SEVERITY severity, string message)
            {
            if (null == logger || !logger.isSeverityEnabled (severity))
                return;
            logger.message (severity, null == session ? message : "[Session " + session.ID + "] " + message);
            }
        }
    }
