/*
 * Static extension helpers. One joins an exception chain into text, two give call-style string and
 * sequence helpers, and five let an ILog logger take a format string with arguments by forwarding
 * to its *Format methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common.Logging;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Exception text, eager iteration, and string.Format-style logging calls.
    /// </summary>
    public static class LinqExtensions
    {
        /// <summary>
        /// The exception and each of its inner exceptions, one after the other.
        /// </summary>
        public static string PrintAllExceptions(this Exception e)
        {
            var sb = new StringBuilder();
            // A null e gives an empty string; each exception's ToString is followed by a newline.
            for (Exception current = e; current != null; current = current.InnerException)
                sb.Append(current.ToString() + "\n");
            return sb.ToString();
        }

        /// <summary>
        /// Because this is an extension method, it can be called on a null string, and it then
        /// returns true.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> act)
        {
            foreach (T item in source)
                act(item);
        }

        /// <summary>
        /// A call binds here only when no ILog instance overload fits. With a single string
        /// argument, or a string and an Exception, the library's own Trace is chosen and no
        /// formatting is applied.
        /// </summary>
        public static void Trace(this ILog logger, string format, params object[] args)
        {
            logger.TraceFormat(format, args);
        }

        public static void Debug(this ILog logger, string format, params object[] args)
        {
            logger.DebugFormat(format, args);
        }

        public static void Info(this ILog logger, string format, params object[] args)
        {
            logger.InfoFormat(format, args);
        }

        public static void Warn(this ILog logger, string format, params object[] args)
        {
            logger.WarnFormat(format, args);
        }

        public static void Error(this ILog logger, string format, params object[] args)
        {
            logger.ErrorFormat(format, args);
        }
    }
}
