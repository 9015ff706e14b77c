/*
 * A log4net pattern layout whose header is the text of a process-info dump, captured by an
 * in-memory logger. LicensePatternLayout owns one LoggerToString; each Header read dumps process
 * info into it unless xUser session mode is enabled, then drains its buffer and returns the text.
 * LoggerToString formats each message as a line with a timestamp, thread id, padded level and
 * logger name.
 */
using System.Text;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.ServiceInterface.V1;
using Common.Logging;
using Common.Logging.Factory;
using log4net.Layout;

namespace Bentley.Licensing.Service
{
    using ProcessHelper = Bentley.Cloud.ThickClient.Util.ProcessHelper;
    internal class LicensePatternLayout : PatternLayout
    {
        private readonly LoggerToString _headerLogger;

        public LicensePatternLayout() : base()
        {
            _headerLogger = new LoggerToString("SystemInfo", "MM-dd-yy HH:mm:ss.fff");
        }

        public override string Header
        {
            get
            {
                // Only add system info if not xUser mode.
                bool isXUserSessionModeEnabled = DesktopApiRunMode.IsXUserSessionModeEnabled();
                // In xUser session mode nothing is dumped, so the header is whatever the buffer
                // already holds, normally an empty string.
                if (!isXUserSessionModeEnabled)
                    ProcessHelper.DumpProcessInfo(_headerLogger, null);
                return _headerLogger.GetLinesLogged();
            }
        }
    }

    internal class LoggerToString : AbstractLogger
    {
        private readonly StringBuilder _linesLogged = new StringBuilder();
        private readonly string _dateTimeFormat;
        private readonly string _loggerName;

        public LoggerToString(string loggerName, string dateTimeFormat)
        {
            _loggerName = loggerName;
            _dateTimeFormat = dateTimeFormat;
        }

        protected override void WriteInternal(LogLevel level, object message, System.Exception exception)
        {
            // Padding comes before upper-casing, so "Info" becomes "INFO " and every level fills
            // five characters, keeping the columns aligned.
            string levelString = level.ToString().PadRight(5).ToUpper();
            _linesLogged.AppendLine(string.Format("{0} [{1}] {2} - {3} - {4}",
                System.DateTime.Now.ToString(_dateTimeFormat),
                System.Threading.Thread.CurrentThread.ManagedThreadId,
                levelString,
                _loggerName,
                message));
        }

        public string GetLinesLogged()
        {
            string lines = _linesLogged.ToString();
            // Clearing means each read returns only the lines logged since the previous read, so
            // repeated headers do not pile up.
            _linesLogged.Clear();
            return lines;
        }

        /// <summary>
        /// Every level reports enabled, so the dump's messages are all captured whatever their
        /// level.
        /// </summary>
        public override bool IsTraceEnabled
        {
            get { return true; }
        }

        public override bool IsDebugEnabled
        {
            get { return true; }
        }

        public override bool IsInfoEnabled
        {
            get { return true; }
        }

        public override bool IsWarnEnabled
        {
            get { return true; }
        }

        public override bool IsErrorEnabled
        {
            get { return true; }
        }

        public override bool IsFatalEnabled
        {
            get { return true; }
        }
    }
}
