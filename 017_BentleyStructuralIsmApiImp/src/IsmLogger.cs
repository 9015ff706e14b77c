/*
 * Provides one process-wide logger named "ISM" behind static wrapper methods, set up once by the
 * static constructor. Setup registers a log4net provider only when the logging subsystem has none,
 * picks a client or server log file, and can lower the ISM logger to Debug through an environment
 * variable. A setup failure is stored in s_initializationException instead of escaping the type
 * initializer. Each plain-message wrapper checks for that failure before forwarding to
 * s_ismLogger. The Exception overloads build one text from the exception, its inner chain and,
 * when needed, a captured stack trace, and send it through error(string).
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

using Bentley.Logging;
using Bentley.Logging.Provider;
using Bentley.ECSystem.Logging;

namespace Bentley.Structural.Ism.ApiImp
    {
    public static class IsmLogger
        {
        /// <summary>
        /// Shared by every wrapper and assigned only in InternalInitialize, so it stays null when
        /// setup fails before that point.
        /// </summary>
        private static ILogger s_ismLogger;
        /// <summary>
        /// Non-null means setup failed; wrappers that call EnsureInitialized then report it, while
        /// the Exception overloads of error skip logging.
        /// </summary>
        public static Exception s_initializationException;

        /// <summary>
        /// These four properties go through isSeverityEnabled, so reading one also runs the
        /// initialization check.
        /// </summary>
        public static bool CurrentlyLoggingInfo
            {
            get {return isSeverityEnabled(SEVERITY.LOG_INFO);}
            }
        public static bool CurrentlyLoggingWarning
            {
            get {return isSeverityEnabled(SEVERITY.LOG_WARNING);}
            }
        public static bool CurrentlyLoggingError
            {
            get {return isSeverityEnabled(SEVERITY.LOG_ERROR);}
            }
        public static bool CurrentlyLoggingFatal
            {
            get {return isSeverityEnabled(SEVERITY.LOG_FATAL);}
            }

        /// <summary>
        /// IsmLogger::IsmLogger Constructor
        /// </summary>
        static IsmLogger ()
            {
            // Catching here keeps a setup failure from becoming a TypeInitializationException that
            // would make the whole type unusable; the cause is reported on later calls instead.
            try
                {
                InternalInitialize();
                }
            catch (Exception ex)
                {
                s_initializationException = ex;
                }
            }

        /// <summary>
        /// A call to any static member runs the static constructor first if it has not yet run, so
        /// calling this makes setup happen at a point the caller chooses.
        /// </summary>
        internal static void ForceInitialization ()
            {
            }

        private static void EnsureInitialized ()
            {
            if (IsmLogger.s_initializationException != null)
                {
                // The stored failure becomes the inner exception of the new one handed to
                // IsmExceptionHelper.Throw, so each later log call carries the original cause.
                string message = "Previous IsmLogger initialization failed.";
                IsmExceptionHelper.Throw(new Exception(message, IsmLogger.s_initializationException));
                }
            }

        /// <summary>
        /// IsmLogger::InternalInitialize Initializes the logging system. It registers a log4net based provider
        /// with the logging subsystem unless one is already registered.
        /// </summary>
        private static void InternalInitialize()
            {
            // A host that already registered its own provider keeps it, and ISM then logs through
            // that provider.
            if (!LoggerConfig.isInterfaceRegistered ())
                {
                // For example, in a client process the file is ism.client.log in the Logs folder
                // built under LOCALAPPDATA. The path is published as the process variable
                // ism_log_file before the provider is created.
                string logDir = Environment.GetEnvironmentVariable ("LOCALAPPDATA") + @"\Application Data\Bentley\Logs\";
                string logFile = IsmApiImplementation.IsApplicationProcess ? "ism.client.log" : "ism.server.log";
                string fullLogFile = Path.Combine (logDir, logFile);
                Environment.SetEnvironmentVariable ("ism_log_file", fullLogFile);
                // The log4net config file is looked up beside the executing assembly, not in the
                // current directory.
                string strAssemDir = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location) + @"\";
                string configLog4net = strAssemDir + @"ism.log4net.config.xml";

                ILogProvider logCreator = new Log4netProvider(configLog4net);

                LoggerConfig.registerLogInterface(logCreator);

                Trace.WriteLine("Using logging provider created by ISM.");
                }
            else
                {
                Trace.WriteLine("Using logging provider NOT created by ISM (another one already exists).");
                }

            s_ismLogger = LoggerManager.CreateLogger("ISM");
            s_ismLogger.warning ("=============== ISM logging started  ===============");

            string logDebug = Environment.GetEnvironmentVariable ("ISMLOGLEVELDEBUG");

            // Any non-empty value enables Debug, even "0". The level is set on the log4net logger
            // named ISM, the same name passed to CreateLogger above.
            if (!string.IsNullOrEmpty(logDebug))
                {
                log4net.ILog log4netLogger = log4net.LogManager.GetLogger("ISM");
                if (log4netLogger != null)
                    {
                    var logger = (log4net.Repository.Hierarchy.Logger)log4netLogger.Logger;
                    logger.Level = log4net.Core.Level.Debug;
                    }       
                }

            s_ismLogger.info(string.Format("Running Implementation Version \"{0}\"", IsmApiImplementation.ImplementationVersion()));
            }

        // Methods to wrap funtions in framwork IL, log4net, etc.

        public static ILogger CreateLogger(string loggerName)
            {
            // Skips EnsureInitialized, so it still returns a logger after setup failed.
            return LoggerManager.CreateLogger(loggerName);
            }

        public static int debug (string msg)
            {
            EnsureInitialized();
            return s_ismLogger.debug(msg);
            }

        public static int debug (string msg, params object[] args)
            {
            EnsureInitialized();
            return s_ismLogger.debug(msg, args);
            }

        public static int error (string msg)
            {
            EnsureInitialized();
            return s_ismLogger.error(msg);
            }

        public static void error (Exception e)
            {
            // Skipping one frame leaves this overload out of the captured trace, and true asks for
            // file and line information.
            error (e, null, new StackTrace (1, true));
            }

        public static void error (Exception exception, string label)
            {
            error (exception, label, new StackTrace (1, true));
            }

        public static void error (Exception e, StackTrace stackTrace)
            {
            error (e, null, stackTrace);
            }

        public static void error (Exception exception, string label, StackTrace stackTrace)
            {
            // The message is dropped when setup failed, so logging an exception never reaches the
            // failure path in EnsureInitialized.
            if (s_initializationException == null)
                {
                error (BuildExceptionLogMessage(exception, label, stackTrace));
                }
            }

        private static string BuildExceptionLogMessage (Exception exception, string label, StackTrace stackTrace)
            {
            label = label ?? "";
            StringBuilder builder = new StringBuilder();
            builder.Append (
                string.Format ("\r\n*** Start of Exception {0} *********************************\r\n", label));
            builder.Append(exception.ToString ());
            builder.Append("\r\n");
            // The captured trace is added only for an exception that was never thrown, because a
            // thrown one already shows its own trace in ToString.
            if (null == exception.StackTrace && null != stackTrace)
                {
                builder.Append("Stack Trace\r\n");
                builder.Append(stackTrace.ToString ());
                builder.Append("\r\n");
                }
            if (null != exception.InnerException)
                {
                // The recursive call passes a null trace, so only the outermost level can add the
                // captured one. Labels nest: "Load" gives " Load InnerException" for the inner
                // exception.
                builder.Append(BuildExceptionLogMessage(exception.InnerException, string.Format(" {0} InnerException", label), null));
                builder.Append("\r\n");
                }
            builder.Append (
                string.Format ("*** End of Exception {0} *********************************\r\n", label));
            return builder.ToString ();
            }

        public static int error (string msg, params object[] args)
            {
            EnsureInitialized();
            return s_ismLogger.error(msg, args);
            }

        public static int fatal(string msg)
            {
            EnsureInitialized();
            return s_ismLogger.fatal(msg);
            }

        public static int fatal (string msg, params object[] args)
            {
            EnsureInitialized();
            return s_ismLogger.fatal(msg, args);
            }

        public static int info (string msg)
            {
            EnsureInitialized();
            return s_ismLogger.info(msg);
            }

        public static int info (string msg, params object[] args)
            {
            EnsureInitialized();
            return s_ismLogger.info(msg, args);
            }

        public static int warning (string msg)
            {
            EnsureInitialized();
            return s_ismLogger.warning(msg);
            }

        public static int warning(string msg, params object[] args)
            {
            EnsureInitialized();
            return s_ismLogger.warning(msg, args);
            }

        public static int message (int severity, string msg)
            {
            EnsureInitialized();
            // A severity with no matching SEVERITY member is ignored and returns 0 instead of
            // reaching the logger.
            if (!Enum.IsDefined(typeof (SEVERITY), severity))
                {
                // Nothing to do
                return 0;
                }
            return s_ismLogger.message((SEVERITY) severity, msg);
            }

        public static bool isSeverityEnabled (SEVERITY severity)
            {
            EnsureInitialized();
            // A value cast from an undefined integer reports false without asking the logger.
            if (!Enum.IsDefined(typeof (SEVERITY), severity))
                {
                // Nothing to do
                return false;
                }
            return ((null != s_ismLogger) && s_ismLogger.isSeverityEnabled (severity));
            }
        }
    }
