/*
 * Acts as a Common.Logging logger that forwards each write to the V1 ILogger that LoggerManager
 * returns for the same name. The constructor looks up that target once. The Is*Enabled properties
 * compare the level against the threshold, which decides which writes get through.
 */
using Bentley.Select.Shareable.Logging.V1;
using Common.Logging;
using Common.Logging.Factory;
using System;

namespace Bentley.Select.Shareable.Logging
{
	public class SharedLogger : AbstractLogger
	{
		string _loggerName;
		ILogger _logger;
		LogLevel _useLogLevel;

		public SharedLogger(string loggerName, LogLevel useLogLevel)
		{
			_loggerName = loggerName;
			_useLogLevel = useLogLevel;
			_logger = LoggerManager.GetLogger(loggerName);
		}

		/// <summary>
		/// Joins message and exception into one string, then sends it through the single-string
		/// overload that matches the level.
		/// </summary>
		protected override void WriteInternal(LogLevel level, object message, Exception exception)
		{
			string msg = "";
			if (exception != null)
			{
				// The exception follows the message after one space, in the form given by its
				// ToString.
				msg = string.Format("{0} {1}", message, exception);
			}
			else
			{
				msg = message.ToString();
			}

			switch (level)
			{
				case LogLevel.Trace: _logger.Trace(msg); break;
				case LogLevel.Debug: _logger.Debug(msg); break;
				case LogLevel.Info: _logger.Info(msg); break;
				case LogLevel.Warn: _logger.Warn(msg); break;
				case LogLevel.Error: _logger.Error(msg); break;
				case LogLevel.Fatal: _logger.Fatal(msg); break;
				// Any other value, such as All or Off, is logged at Debug.
				default: _logger.Debug(msg); break;
			}
		}

		/// <summary>
		/// Relies on the enum order All &lt; Trace &lt; Debug &lt; Info &lt; Warn &lt; Error &lt;
		/// Fatal &lt; Off; with a Warn threshold, Info is false and Error is true.
		/// </summary>
		public override bool IsTraceEnabled => _useLogLevel <= LogLevel.Trace;
		public override bool IsDebugEnabled => _useLogLevel <= LogLevel.Debug;
		public override bool IsInfoEnabled => _useLogLevel <= LogLevel.Info;
		public override bool IsWarnEnabled => _useLogLevel <= LogLevel.Warn;
		public override bool IsErrorEnabled => _useLogLevel <= LogLevel.Error;
		public override bool IsFatalEnabled => _useLogLevel <= LogLevel.Fatal;
	}
}
