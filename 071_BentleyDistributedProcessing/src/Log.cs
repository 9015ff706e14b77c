/*
 * Routes the framework's error and info messages to Bentley.Logging through one shared Log
 * instance. Each named logger is created on first use and then cached under its namespace string
 * for later calls.
 */
using System;
using System.Collections;
using Bentley.Logging;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Logger names of the distributed processing framework.
    /// </summary>
    public static class DPLog
    {
        public static class Namespaces
        {
            public const string Core = "Bentley.DistributedProcessing";
        }
    }

    /// <summary>
    /// Writes to the Bentley.Logging logger named by a DPLog namespace; one logger per name.
    /// </summary>
    public class Log
    {
        private static Log s_ref = new Log();
        /// <summary>
        /// Synchronized so that calls from several threads can read and add entries.
        /// </summary>
        private Hashtable m_loggers = Hashtable.Synchronized(new Hashtable());

        public static Log Ref
        {
            get { return s_ref; }
        }

        private ILogger GetLogger(string logNamespace)
        {
            ILogger logger = (ILogger)m_loggers[logNamespace];
            // On a miss the logger is created and stored, so later calls with the same name reuse
            // it.
            if (logger == null)
            {
                m_loggers[logNamespace] = logger = LoggerFactory.createLogger(logNamespace);
            }
            return logger;
        }

        public void Error(string logNamespace, string message)
        {
            GetLogger(logNamespace).error(message);
        }

        public void Error(string logNamespace, string message, Exception exception)
        {
            // The exception is appended through its ToString, so the text carries its type,
            // message and stack trace.
            GetLogger(logNamespace).error(message + " " + exception);
        }

        public void Info(string logNamespace, string message)
        {
            GetLogger(logNamespace).info(message);
        }
    }
}
