/*
 * Appends timestamped log lines to a text file and raises each message as an event to any
 * subscriber. Open lazily creates an append-mode, synchronized writer, and WriteSeparator and
 * Write call it first, so callers need not open the file themselves. Close and Dispose release the
 * writer, and a later write reopens it. Failures in opening, event handlers, formatting and
 * writing are all swallowed.
 */
using System;
using System.IO;
using System.Text;

namespace Bentley.InstllFramework.Common
{
    // log class
    public class LogFile : IDisposable
    {
        /// <summary>
        /// Placeholders take the timestamp, the level, the subject and the already formatted
        /// message text.
        /// </summary>
        private const string LogStringFormat = "[{0}] [{1}]: [{2}] {3}";

        internal const string DatetimeFormat = "dd-MM-yyyy HH:mm:ss.ff";

        private const string LargeSeparator =
            "============================================================================";

        private readonly string _logFilePath;

        private TextWriter _logFileStream;

        // event for raise log messages
        public EventHandler<LogEventArgs> LogEvent;

        // creat log file class with file path
        public LogFile(string logFilePath)
        {
            _logFileStream = null;
            _logFilePath = logFilePath;
        }

        // open a text file
        public void Open()
        {
            if (_logFileStream == null)
                try
                {
                    _logFileStream = new StreamWriter(_logFilePath, true, Encoding.Default);
                    // The synchronized wrapper lets threads share one writer so that a single
                    // WriteLine call is not interleaved with another.
                    _logFileStream = TextWriter.Synchronized(_logFileStream);
                }
                catch
                {
                    // The writer stays null, so the next call tries to open the file again; a
                    // write in the meantime throws inside its own try and is ignored.
                    _logFileStream = null;
                }
        }

        // write line
        public void WriteSeparator()
        {
            Open();
            try
            {
                _logFileStream.WriteLine(LargeSeparator);
                _logFileStream.Flush();
            }
            catch
            {
            }
        }

        public void Write(LogLevel level, string subject, string message, params object[] args)
        {
            Open();
            if (LogEvent != null)
                try
                {
                    LogEvent(this, new LogEventArgs
                    {
                        LogLevel = level,
                        Subject = subject,
                        Message = string.Format(message, args)
                    });
                }
                catch
                {
                }

            // fortmat log string and write to txt file
            try
            {
                _logFileStream.WriteLine(LogStringFormat, DateTime.Now.ToString(DatetimeFormat), level, subject,
                    string.Format(message, args));
                _logFileStream.Flush();
            }
            catch
            {
                // Fallback for a message whose placeholders do not match args: the raw message
                // fills the fourth field, and args goes unprinted because the format has only four
                // slots.
                try
                {
                    _logFileStream.WriteLine(LogStringFormat, DateTime.Now.ToString(DatetimeFormat), level, subject,
                        message, args);
                    _logFileStream.Flush();
                }
                catch
                {
                }
            }
        }

        // close
        public void Close()
        {
            if (_logFileStream != null)
            {
                try
                {
                    _logFileStream.Close();
                }
                catch
                {
                }

                // Clearing the field lets a later Open create a fresh writer.
                _logFileStream = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
