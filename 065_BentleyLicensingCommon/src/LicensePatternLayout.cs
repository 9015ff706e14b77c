/*
 * Produces a header text block by running ProcessHelper.DumpProcessInfo against an in-memory
 * logger and returning the lines it collected. LoggerToString accepts every level. It formats each
 * line as time, thread id, padded level, logger name and message, and buffers the lines in a
 * StringBuilder until GetLinesLogged drains it.
 */
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using System;
using System.Text;

namespace Bentley.Licensing.Common
{
    public class LicensePatternLayout
    {
        private readonly LoggerToString _headerLogger;
        public LicensePatternLayout()
        {
            _headerLogger = new LoggerToString("SystemInfo", "MM-dd-yy HH:mm:ss.fff");
        }

        public string Header
        {
            get
            {
                // Each read of Header runs the dump again and returns only that run's lines,
                // because GetLinesLogged clears the buffer.
                Bentley.Cloud.ThickClient.Util.ProcessHelper.DumpProcessInfo(_headerLogger, null);
                return _headerLogger.GetLinesLogged();               
            }
        }
    }

    // A logger that collects the logged lines in memory so they can be returned as a string
    internal class LoggerToString : global::Common.Logging.Factory.AbstractLogger
    {
        readonly string _dateTimeFormat;
        readonly string _loggerName;
        readonly StringBuilder _linesLogged = new StringBuilder();

        public LoggerToString(string loggerName, string dateTimeFormat)
        {
            _loggerName = loggerName;
            _dateTimeFormat = dateTimeFormat;
        }
        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
            // Right-aligns level names to five characters before upper-casing, so Info becomes "
            // INFO" while Error stays "ERROR", keeping the message column aligned.
            var paddedLevel = level.ToString().PadLeft(5).ToUpper();
            _linesLogged.AppendLine($"{DateTime.Now.ToString(_dateTimeFormat)} [{System.Threading.Thread.CurrentThread.ManagedThreadId}] {paddedLevel} - {_loggerName} - {message}");
        }

        public string GetLinesLogged()
        {
            var lines = _linesLogged.ToString();
            _linesLogged.Clear();
            return lines;
        }

        public override bool IsTraceEnabled => true;
        public override bool IsDebugEnabled => true;
        public override bool IsInfoEnabled => true;
        public override bool IsWarnEnabled => true;
        public override bool IsErrorEnabled => true;
        public override bool IsFatalEnabled => true;
    }
}
