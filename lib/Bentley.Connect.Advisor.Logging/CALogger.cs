// The advisor's logger, written from its callers (081, 039): one shared instance that writes through Common.Logging
// under the logger name "CALogger", so the program's Common.Logging configuration decides where the lines go.
using System;
using Common.Logging;

namespace Bentley.Connect.Advisor.Logging
{
    public sealed class CALogger
    {
        private static readonly Lazy<CALogger> s_instance = new Lazy<CALogger>(() => new CALogger());
        private readonly ILog m_log = LogManager.GetLogger("CALogger");

        private CALogger() { }

        public static CALogger Instance => s_instance.Value;

        public void Debug(string message) => m_log.Debug(message);
        public void Info(string message) => m_log.Info(message);
        public void Warning(string message) => m_log.Warn(message);
        public void Error(string message) => m_log.Error(message);
        public void Error(string message, Exception ex) => m_log.Error(message, ex);
        public void Exception(string message, Exception ex) => m_log.Error(message, ex);
    }
}
