/*
 * Supplies two loggers created on first use: one named Bentley.Print for general messages and one
 * named Bentley.PrintAPI for public API tracing. Level methods forward a message and its format
 * arguments to them. When s_allPrintExceptionsToLogFile is set, each call also goes to
 * LogMessageToFile with a severity and a flag that is true only for public API tracing.
 */
using System;
using Bentley.Logging;
using Bentley.ECSystem.Logging;
namespace Bentley.Print
{
    public sealed partial class PrintLogger
    {
        private static ILogger s_logger = null;

        public static ILogger Logger
        {
	        get
	        {
		        // Once created, the logger is cached in s_logger and returned on every later call.
		        if (null != s_logger)
			        return s_logger;
		
		        // A CompatibilityHacks object is constructed immediately before CreateLogger and
		        // is not kept afterwards.
		        CompatibilityHacks compatibilityHacks = new CompatibilityHacks();
		
		        s_logger = LoggerManager.CreateLogger("Bentley.Print");
		        return s_logger;
	        }
        }

        private static ILogger s_publicAPILogger = null;

        public static ILogger PublicAPILogger
        {
	        get
	        {
		        if (null != s_publicAPILogger)
			        return s_publicAPILogger;
		
		        CompatibilityHacks compatibilityHacks = new CompatibilityHacks();
		
		        s_publicAPILogger = LoggerManager.CreateLogger("Bentley.PrintAPI");
		        return s_publicAPILogger;
	        }
        }

        public static void Error(String msg, params object[] args)
        {
	        Logger.error(msg, args);
	        if (s_allPrintExceptionsToLogFile)
	        {
		        LogMessageToFile(SEVERITY.LOG_ERROR, false, msg, args);
	        }
        }

        public static void Info(String msg, params object[] args)
        {
	        Logger.info(msg, args);
	        if (s_allPrintExceptionsToLogFile)
	        {
		        LogMessageToFile(SEVERITY.LOG_INFO, false, msg, args);
	        }
        }
        /// <summary>
        /// Debug goes to the logger's trace level just like Trace, but the copy sent to the file is
        /// marked LOG_DEBUG.
        /// </summary>
        public static void Debug(String msg, params object[] args)
        {
	        Logger.trace(msg, args);
	        if (s_allPrintExceptionsToLogFile)
	        {
		        LogMessageToFile(SEVERITY.LOG_DEBUG, false, msg, args);
	        }
        }
        public static void Trace(String msg, params object[] args)
        {
	        Logger.trace(msg, args);
	        if (s_allPrintExceptionsToLogFile)
	        {
		        LogMessageToFile(SEVERITY.LOG_TRACE, false, msg, args);
	        }
        }
        public static void PublicAPITrace(String msg, params object[] args)
        {
	        PublicAPILogger.trace(msg, args);
	        if (s_allPrintExceptionsToLogFile)
	        {
		        LogMessageToFile(SEVERITY.LOG_TRACE, true, msg, args);
	        }
        }
    }
}
