// The advisor's static logger and its timing logger, written from their callers (081, 039): both write through
// Common.Logging, under the names "CALogger" and "Performance".
using System;
using System.Diagnostics;
using Common.Logging;

namespace Bentley.Connect.Advisor.Logging
{
    public static class Logger
    {
        private static ILog s_log = LogManager.GetLogger("CALogger");

        /// <summary>Takes the logger again from the configured Common.Logging adapter.</summary>
        public static void Initialize() => s_log = LogManager.GetLogger("CALogger");

        public static void Debug(string message) => s_log.Debug(message);
        public static void Info(string message) => s_log.Info(message);
        public static void Error(string message) => s_log.Error(message);
        public static void Error(string message, Exception ex) => s_log.Error(message, ex);

        /// <summary>A failed operation: its name and the exception that ended it.</summary>
        public static void OperationError(string operation, Exception ex) => s_log.Error(operation + ": " + ex?.Message, ex);
    }

    /// <summary>Logs how long an operation took: from its creation until it is disposed.</summary>
    public sealed class PerformanceLogger : IDisposable
    {
        private static readonly ILog s_log = LogManager.GetLogger("Performance");
        private readonly string m_operation;
        private readonly Stopwatch m_watch = Stopwatch.StartNew();

        public PerformanceLogger(string operation)
        {
            m_operation = operation;
            s_log.Debug(operation + " started");
        }

        public void Dispose()
        {
            m_watch.Stop();
            s_log.Debug(m_operation + " took " + m_watch.ElapsedMilliseconds + " ms");
        }
    }
}
