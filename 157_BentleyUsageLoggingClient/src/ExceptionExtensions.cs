/*
 * Turns an exception and its whole InnerException chain into one multi-line text report.
 * FormatException first writes environment details, then calls ProcessException once per exception
 * in the chain. Each ProcessException call adds a header, the type, the message, the same
 * environment details again and, if asked, the stack trace. All of these details come from
 * CollectAdditionalInfo, which reads the process environment rather than the exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace Bentley.UsageLogging.Client
{
    internal static class ExceptionExtensions
    {
        public static string FormatException(this Exception exception, bool includeStackTrace = false)
        {
            var exceptionBuilder = new StringBuilder();

            try
            {
                // The environment block is written once at the very top, before any exception
                // section.
                foreach (var info in CollectAdditionalInfo(exception))
                {
                    exceptionBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, info.Key, info.Value);
                }

                var ex = exception;
                // A do-while runs at least once, so the outer exception is always processed. With
                // one inner exception the output holds three environment blocks: top, "Exception
                // Details:" and "Inner Exception Details:".
                do
                {
                    ProcessException(ex, exceptionBuilder, includeStackTrace, ex != exception);
                    ex = ex.InnerException;
                }
                while (ex != null);
            }
            catch (Exception)
            {
                // Any failure while formatting yields an empty string instead of throwing from the
                // caller's error path.
                return string.Empty;
            }

            return exceptionBuilder.ToString();
        }

        private static void ProcessException
            (
            Exception currException,
            StringBuilder exceptionBuilder,
            bool includeStackTrace,
            bool innerException
            )
        {
            exceptionBuilder.AppendFormat(
                "{0}{0}{1}{0}",
                Environment.NewLine,
                innerException ? "Inner Exception Details:" : "Exception Details:");

            exceptionBuilder.AppendFormat(
                "{0}{1}: {2}",
                Environment.NewLine,
                "Exception Type: ",
                currException.GetType().FullName);

            exceptionBuilder.AppendFormat(
                "{0}{1}: {2}",
                Environment.NewLine,
                "Exception Message: ",
                currException.Message);

            foreach (var info in CollectAdditionalInfo(currException))
            {
                exceptionBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, info.Key, info.Value);
            }

            // Stack text is added only when the caller asks for it and the runtime has one; an
            // exception that was never thrown has none.
            if (includeStackTrace && currException.StackTrace != null)
            {
                exceptionBuilder.AppendFormat(
                    "{0}{0}{1}{0}",
                    Environment.NewLine,
                    "Exception Stack Trace:");

                exceptionBuilder.AppendFormat(
                    "{1}{0}",
                    currException.StackTrace,
                    Environment.NewLine);
            }
        }

        private static Dictionary<string, string> CollectAdditionalInfo(Exception ex)
        {
            // GetEntryAssembly can return null, for example when called from unmanaged code, so
            // the calling assembly is used then.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            // The "o" format gives a round-trip ISO 8601 timestamp that does not depend on the
            // current culture.
            var additionalInfo = new Dictionary<string, string>
            {
                { "UTC Timestamp", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) },
                { "Machine Name", Environment.MachineName },
                { "Assembly Full Name", assembly.FullName },
                { "Assembly Version", assembly.GetName().Version.ToString() },
                { "App Domain Name", AppDomain.CurrentDomain.FriendlyName },
                { "Application Base Path", AppDomain.CurrentDomain.SetupInformation.ApplicationBase },
                { "Windows Identity", Environment.UserDomainName + "\\" + Environment.UserName }
            };

            return additionalInfo;
        }
    }
}
