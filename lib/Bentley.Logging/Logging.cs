// The program's logging library, written from its callers: named loggers that hand each message to the
// registered log provider (log4net through Log4netProvider), or to System.Diagnostics.Trace while none is registered.
using System;
using System.Diagnostics;
using System.Globalization;
using Bentley.Logging.Provider;

namespace Bentley.Logging
{
    /// <summary>Severity of a log message, most severe first.</summary>
    public enum SEVERITY
    {
        /// <summary>
        /// Lower values are more severe; TraceProvider relies on this order by comparing severity
        /// &lt;= LOG_WARNING, so renumbering changes which messages it lets through.
        /// </summary>
        LOG_FATAL = 0,
        LOG_ERROR = 1,
        LOG_WARNING = 2,
        LOG_INFO = 3,
        LOG_DEBUG = 4,
        LOG_TRACE = 5,
    }

    /// <summary>A named logger; each call returns 0 once the message is handed on.</summary>
    public interface ILogger
    {
        bool isSeverityEnabled(SEVERITY severity);
        int message(SEVERITY severity, string msg);
        int message(SEVERITY severity, string msg, params object[] args);
        int fatal(string msg);
        int fatal(string msg, params object[] args);
        int error(string msg);
        int error(string msg, params object[] args);
        int warning(string msg);
        int warning(string msg, params object[] args);
        int info(string msg);
        int info(string msg, params object[] args);
        int debug(string msg);
        int debug(string msg, params object[] args);
        int trace(string msg);
        int trace(string msg, params object[] args);
    }

    /// <summary>Holds the one log provider of the process.</summary>
    public static class LoggerConfig
    {
        /// <summary>
        /// Null until registerLogInterface is called; readers go through Provider, which
        /// substitutes TraceProvider.Instance while it is null.
        /// </summary>
        static ILogProvider s_provider;

        /// <summary>
        /// Registering again replaces the provider; loggers already handed out notice the change on
        /// their next call, because Logger compares the current provider by reference and then asks
        /// the new one for a fresh context.
        /// </summary>
        public static void registerLogInterface(ILogProvider provider)
        {
            s_provider = provider;
        }

        public static bool isInterfaceRegistered()
        {
            return s_provider != null;
        }

        internal static ILogProvider Provider
        {
            // With nothing registered, messages still go somewhere: to System.Diagnostics.Trace,
            // warnings and worse only.
            get { return s_provider ?? TraceProvider.Instance; }
        }
    }

    /// <summary>Creates named loggers.</summary>
    public static class LoggerFactory
    {
        public static ILogger createLogger(string name)
        {
            return new Logger(name);
        }
    }

    /// <summary>Creates named loggers; the same loggers as LoggerFactory.</summary>
    public static class LoggerRegistry
    {
        public static ILogger CreateLogger(string name)
        {
            return LoggerFactory.createLogger(name);
        }
    }

    /// <summary>A logger that asks the provider registered at the time of each call for its context.</summary>
    class Logger : ILogger
    {
        readonly string m_name;
        ILogProvider m_provider;
        ILogProviderContext m_context;

        public Logger(string name)
        {
            m_name = name;
        }

        /// <summary>
        /// The context is cached per provider: on the first call m_provider is null, so a context
        /// is created; later calls reuse it until LoggerConfig.Provider yields a different
        /// instance. Example: a logger used before registration holds a TraceProvider context, then
        /// gets a Log4netProvider context once one is registered.
        /// </summary>
        ILogProviderContext Context(out ILogProvider provider)
        {
            provider = LoggerConfig.Provider;
            if (provider != m_provider)
            {
                provider.createLogger(m_name, out m_context);
                m_provider = provider;
            }
            return m_context;
        }

        public bool isSeverityEnabled(SEVERITY severity)
        {
            ILogProvider provider;
            ILogProviderContext context = Context(out provider);
            return provider.isSeverityEnabled(context, severity);
        }

        public int message(SEVERITY severity, string msg)
        {
            ILogProvider provider;
            ILogProviderContext context = Context(out provider);
            // The severity check comes first, so a disabled severity returns 0 without calling
            // logMessage.
            if (!provider.isSeverityEnabled(context, severity))
                return 0;
            return provider.logMessage(context, severity, msg);
        }

        public int message(SEVERITY severity, string msg, params object[] args)
        {
            // Formatting is skipped without arguments or when the severity is disabled, so braces
            // in an argument-less message are written literally and disabled calls pay nothing for
            // string.Format. Example: error("{0} failed", "load") logs "load failed", while
            // error("a {b}") logs "a {b}" unchanged.
            if (args == null || args.Length == 0 || !isSeverityEnabled(severity))
                return message(severity, msg);
            // Invariant culture keeps numbers the same whatever the thread culture, so 1.5 is
            // written as "1.5", never "1,5".
            return message(severity, string.Format(CultureInfo.InvariantCulture, msg, args));
        }

        public int fatal(string msg) { return message(SEVERITY.LOG_FATAL, msg); }
        public int fatal(string msg, params object[] args) { return message(SEVERITY.LOG_FATAL, msg, args); }
        public int error(string msg) { return message(SEVERITY.LOG_ERROR, msg); }
        public int error(string msg, params object[] args) { return message(SEVERITY.LOG_ERROR, msg, args); }
        public int warning(string msg) { return message(SEVERITY.LOG_WARNING, msg); }
        public int warning(string msg, params object[] args) { return message(SEVERITY.LOG_WARNING, msg, args); }
        public int info(string msg) { return message(SEVERITY.LOG_INFO, msg); }
        public int info(string msg, params object[] args) { return message(SEVERITY.LOG_INFO, msg, args); }
        public int debug(string msg) { return message(SEVERITY.LOG_DEBUG, msg); }
        public int debug(string msg, params object[] args) { return message(SEVERITY.LOG_DEBUG, msg, args); }
        public int trace(string msg) { return message(SEVERITY.LOG_TRACE, msg); }
        public int trace(string msg, params object[] args) { return message(SEVERITY.LOG_TRACE, msg, args); }
    }

    /// <summary>The provider in force while none is registered: warnings and worse go to System.Diagnostics.Trace.</summary>
    class TraceProvider : ILogProvider
    {
        /// <summary>
        /// A single shared instance, so Logger's reference comparison sees the same fallback
        /// provider on every call and keeps its context.
        /// </summary>
        internal static readonly TraceProvider Instance = new TraceProvider();

        class Context : ILogProviderContext
        {
            /// <summary>
            /// Kept only to print the logger name beside each message.
            /// </summary>
            internal string Name;
        }

        public int createLogger(string name, out ILogProviderContext context)
        {
            context = new Context { Name = name };
            return 0;
        }

        public int destroyLogger(ILogProviderContext context)
        {
            return 0;
        }

        public bool isSeverityEnabled(ILogProviderContext context, SEVERITY severity)
        {
            // By the enum order, LOG_FATAL (0), LOG_ERROR (1) and LOG_WARNING (2) pass; LOG_INFO
            // (3) and above are dropped.
            return severity <= SEVERITY.LOG_WARNING;
        }

        public int logMessage(ILogProviderContext context, SEVERITY severity, string msg)
        {
            // The severity is written by its enum name, so an error from logger "Calc" comes out
            // as "LOG_ERROR Calc: failed".
            Trace.WriteLine(string.Format("{0} {1}: {2}", severity, ((Context)context).Name, msg));
            return 0;
        }
    }
}
