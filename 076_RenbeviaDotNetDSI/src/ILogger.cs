using System;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// The low-level driver logging level. When set to log level X, only
    /// messages of level X and below will be logged (i.e. log level L
    /// includes all messages in log level L and below, Debug includes log
    /// level Info, Warning, Error, and Fatal).
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// The numeric order is the filter: a message is logged only when its level value is at or
        /// below the configured level, so None (0) admits no levels at all.
        /// </summary>
        None = 0,
        /// <summary>
        /// Fatal is the lowest nonzero value, so any level from Fatal (1) to Trace (6) lets fatal
        /// messages through.
        /// </summary>
        Fatal = 1,
        Error = 2,
        /// <summary>
        /// With the level set to Warning (3), Fatal, Error and Warning messages are logged while
        /// Info, Debug and Trace are dropped.
        /// </summary>
        Warning = 3,
        Info = 4,
        /// <summary>
        /// Debug (5) includes Info, Warning, Error and Fatal but still excludes Trace (6).
        /// </summary>
        Debug = 5,
        /// <summary>
        /// Trace is the highest value and so the most verbose setting; inserting or renumbering
        /// members would change which messages every existing level admits.
        /// </summary>
        Trace = 6
    }

    /// <summary>
    /// This allows logging of diagnostic calls made by the driver.
    /// </summary>
    public interface ILogger : IDisposable
    {
        /// <summary>
        /// Get or set whether logging is enabled.
        /// </summary>
        bool IsEnabled
        {
            // This switch is separate from Level, so a logger can keep its configured level while
            // it is turned off.
            get;
            // Turning logging off and on again need not reset Level, since the two are independent
            // properties.
            set;
        }

        /// <summary>
        /// Get or set the log level.
        /// </summary>
        LogLevel Level
        {
            // The level is compared against each message's LogLevel value, so a greater number
            // admits more messages.
            get;
            // Raising the level to a higher number makes the log more verbose; setting None
            // silences every level even when IsEnabled is true.
            set;
        }

        /// <summary>
        /// Log a debug message.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="message">Log message.</param>
        void LogDebug(string packageName, string className, string methodName,
            string message);

        /// <summary>
        /// Log an error message. The log level must at least be Error to
        /// log error messages.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="message">Log message.</param>
        void LogError(string packageName, string className, string methodName,
            string message);

        /// <summary>
        /// Log a fatal message. The log level must at least be Fatal to log
        /// fatal messages.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="message">Log message.</param>
        void LogFatal(string packageName, string className, string methodName,
            string message);

        /// <summary>
        /// Log a function entrance. The log level must at least be Info to
        /// log function entrances.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        void LogFunctionEntrance(string packageName, string className,
            string methodName);

        /// <summary>
        /// Log a function entrance at the specified log level.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="level">The level to log at. If this is set to
        /// LogLevelNone, this function logs at Info.</param>
        void LogFunctionEntrance(string packageName, string className,
            string methodName, LogLevel level);

        /// <summary>
        /// Log an info message. The log level must at least be Info to log
        /// info messages.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="message">Log message.</param>
        void LogInfo(string packageName, string className, string methodName,
            string message);

        /// <summary>
        /// Log a trace message. The log level must at least be Trace to log
        /// trace messages.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="message">Log message.</param>
        void LogTrace(string packageName, string className, string methodName,
            string message);

        /// <summary>
        /// Log a warning message. The log level must at least be Warning to
        /// log warning messages.
        /// </summary>
        /// <param name="packageName">Name of the library that the calling
        /// method is in.</param>
        /// <param name="className">Name of the class (if in nsDrvOM) that
        /// the calling method is in.</param>
        /// <param name="methodName">Name of the calling method.</param>
        /// <param name="message">Log message.</param>
        void LogWarning(string packageName, string className, string methodName,
            string message);
    }
}
