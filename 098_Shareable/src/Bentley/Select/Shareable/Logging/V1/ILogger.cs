/*
 * Declares the logging contract that SharedLogger writes to. Each level offers a plain-message
 * overload and a format-with-arguments overload, and Error and Fatal add overloads that carry an
 * exception.
 */
using System;

namespace Bentley.Select.Shareable.Logging.V1
{
	public interface ILogger
	{
		void Trace(string format, params object[] args);
		void Trace(string msg);

		void Debug(string format, params object[] args);
		void Debug(string msg);

		void Info(string format, params object[] args);
		void Info(string msg);

		void Warn(string format, params object[] args);
		void Warn(string msg);

		void Error(string msg);
		void Error(string format, params object[] args);
		/// <summary>
		/// Takes the exception before the params arguments, so it can't be confused with a format
		/// argument.
		/// </summary>
		void Error(string format, Exception exception, params object[] args);
		void Error(string msg, Exception exception);

		void Fatal(string msg);
		void Fatal(string format, params object[] args);
		void Fatal(string format, Exception exception, params object[] args);
		void Fatal(string msg, Exception exception);
	}
}
