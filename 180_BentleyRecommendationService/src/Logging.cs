namespace Bentley.Recommendation.Service
    {
    using System;
    using Bentley.Select.Shareable;

    /// <summary>
    /// The service's log (written from its callers): lines go to the shared logger of Bentley.Select.Shareable
    /// named after this assembly.
    /// </summary>
    internal static class Logging
        {
        static readonly Bentley.Select.Shareable.Logging.V1.ILogger s_logger = LoggerManager.GetLogger("Bentley.Recommendation.Service");

        public static void Debug(string message) { s_logger.Debug(message); }

        public static void Info(string message) { s_logger.Info(message); }

        public static void Error(string message) { s_logger.Error(message); }

        /// <summary>An operation that failed: "Failed to {operation}" with the exception.</summary>
        public static void OperationError(string operation, Exception e)
            {
            s_logger.Error("Failed to " + operation, e);
            }
        }
    }
