/*
 * Implements ILogger by sending every message to the exchange log listeners under one session ID
 * and, when the constructor flag is set, also to the shared Logger.Instance. Each severity
 * shortcut (trace, info, warning, debug, error, fatal) forwards to message(sev, ...), where
 * formatted overloads first expand their arguments. Overloads that take a namespace log nothing,
 * every method that returns int returns 0, and isSeverityEnabled always reports true.
 */
using System; 
using System.Globalization; 
using Bentley.Logging;

namespace Bentley.ECExchange
    { 
    internal class ExchangeLogger : ILogger
        {
        /// <summary>
        /// Session ID fixed at construction and attached to every message passed to
        /// ExchangeLog.Listeners.
        /// </summary>
        private Guid m_sessionID;
        /// <summary>
        /// When true, each message is written a second time through Logger.Instance.
        /// </summary>
        private bool _writeECFrameworkLog;

        public ExchangeLogger (Guid sessionId, bool writeECFrameworkLog)
            {
            m_sessionID = sessionId;
            _writeECFrameworkLog = writeECFrameworkLog;
            }

        #region ILogger Members

        public int trace (string msg, params object[] args)
            {
            return message (SEVERITY.LOG_TRACE, msg, args);
            }

        public int trace (string msg)
            {
            return message (SEVERITY.LOG_TRACE, msg);
            }

        public int info (string msg, params object[] args)
            {
            return message (SEVERITY.LOG_INFO, msg, args);
            }

        public int info (string msg)
            {
            return message (SEVERITY.LOG_INFO, msg);
            }

        /// <summary>
        /// The namespace overloads drop the message entirely and write to neither destination.
        /// </summary>
        public int message (string nameSpace, SEVERITY sev, string msg, params object[] args)
            {
            return 0;
            }

        public int message (string nameSpace, SEVERITY sev, string msg)
            {
            return 0;
            }

        /// <summary>
        /// Expands placeholders with the invariant culture before logging, e.g. "Query {0} failed"
        /// with args "A" logs "Query A failed"; placeholders that args cannot fill make
        /// string.Format throw before anything is written.
        /// </summary>
        public int message (SEVERITY sev, string msg, params object[] args)
            {
            return message (sev, string.Format (CultureInfo.InvariantCulture, msg, args));
            }

        /// <summary>
        /// Writes to the exchange log first, then optionally to the framework logger; returns 0 in
        /// either case.
        /// </summary>
        public int message (SEVERITY sev, string msg)
            {
            // log to the exchange log
            ExchangeLog.Listeners.Message (m_sessionID, sev, msg);
            
            // log to formatted text file in unmanaged ECFramework            
            if (_writeECFrameworkLog)
                    {
                    Logger.Instance.message(sev, msg);
                    }
                
            return 0;
            }

        public int warning (string msg, params object[] args)
            {
            return message (SEVERITY.LOG_WARNING, msg, args);
            }

        public int warning (string msg)
            {
            return message (SEVERITY.LOG_WARNING, msg);
            }

        public int debug (string msg, params object[] args)
            {
            return message (SEVERITY.LOG_DEBUG, msg, args);
            }

        public int debug (string msg)
            {
            return message (SEVERITY.LOG_DEBUG, msg);
            }

        public int error (string msg, params object[] args)
            {
            return message (SEVERITY.LOG_ERROR, msg, args);
            }

        public int error (string msg)
            {
            return message (SEVERITY.LOG_ERROR, msg);
            }

        public int fatal (string msg, params object[] args)
            {
            return message (SEVERITY.LOG_FATAL, msg, args);
            }

        public int fatal (string msg)
            {
            return message (SEVERITY.LOG_FATAL, msg);
            }

        /// <summary>
        /// Every severity counts as enabled, so callers never skip building a message.
        /// </summary>
        public bool isSeverityEnabled (SEVERITY sev)
            {
            return true;
            }

        #endregion
        }
    }
