/*
 * Adapts the Select ILogger interface onto a Bentley.Logging logger supplied at construction,
 * mapping each level to the wrapped logger's lowercase method, with Warn going to warning.
 * Overloads that take a format string build the final text here with string.Format on every call,
 * before the wrapped logger sees it. Overloads that take an exception add the exception's text on
 * a new line.
 */
using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;
using Blg = Bentley.Logging;

namespace BeLogger
{
    public class BeLogger : ILogger
    {
        /// <summary>
        /// Every method writes through this one logger. The constructor stores whatever it is given
        /// without checking it.
        /// </summary>
        readonly Blg.ILogger m_log4netLogger;

        public BeLogger(Blg.ILogger log4netLogger)
        {
            m_log4netLogger = log4netLogger;
        }

        /// <summary>
        /// string.Format throws a FormatException when the format refers to more placeholders than
        /// args supplies.
        /// </summary>
        public void Trace(string format, params object[] args)
        {
            m_log4netLogger.trace(string.Format(format, args));
        }

        public void Trace(string msg)
        {
            m_log4netLogger.trace(msg);
        }

        public void Debug(string format, params object[] args)
        {
            m_log4netLogger.debug(string.Format(format, args));
        }

        public void Debug(string msg)
        {
            m_log4netLogger.debug(msg);
        }

        public void Info(string format, params object[] args)
        {
            m_log4netLogger.info(string.Format(format, args));
        }

        public void Info(string msg)
        {
            m_log4netLogger.info(msg);
        }

        public void Warn(string format, params object[] args)
        {
            m_log4netLogger.warning(string.Format(format, args));
        }

        public void Warn(string msg)
        {
            m_log4netLogger.warning(msg);
        }

        public void Error(string msg)
        {
            m_log4netLogger.error(msg);
        }

        public void Error(string format, params object[] args)
        {
            m_log4netLogger.error(string.Format(format, args));
        }

        /// <summary>
        /// The arguments are formatted first, then the call goes to Error(msg, exception), so the
        /// exception layout is defined in one place.
        /// </summary>
        public void Error(string format, System.Exception exception, params object[] args)
        {
            Error(string.Format(format, args), exception);
        }

        public void Error(string msg, System.Exception exception)
        {
            // For example, msg "Save failed" gives "Save failed\n" followed by the result of
            // exception.Format(true).
            m_log4netLogger.error(string.Format("{0}\n{1}", msg, exception.Format(true)));
        }

        public void Fatal(string msg)
        {
            m_log4netLogger.fatal(msg);
        }

        public void Fatal(string format, params object[] args)
        {
            m_log4netLogger.fatal(string.Format(format, args));
        }

        public void Fatal(string format, System.Exception exception, params object[] args)
        {
            // The arguments are formatted first, then the call goes to Fatal(msg, exception),
            // matching the Error overloads.
            Fatal(string.Format(format, args), exception);
        }

        public void Fatal(string msg, System.Exception exception)
        {
            m_log4netLogger.fatal(string.Format("{0}\n{1}", msg, exception.Format(true)));
        }
    }
}
