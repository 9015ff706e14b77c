/*
 * Forwards messages at a given severity to one shared logger, which is created once,
 * thread-safely, on the first write and named after this class's full type name.
 */
using Bentley.Logging;
using System;
namespace Bentley.General
{
    internal static class Log
    {
        private static Lazy<ILogger> s_logger = new Lazy<ILogger>(() => LoggerFactory.createLogger(typeof(Log).FullName));

        internal static void Write(SEVERITY sev, string message)
        {
            s_logger.Value.message(sev, message);
        }
        internal static void Write(SEVERITY sev, string format, params object[] args)
        {
            s_logger.Value.message(sev, format, args);
        }
    }
}
