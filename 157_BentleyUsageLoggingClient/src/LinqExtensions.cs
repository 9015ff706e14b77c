using Common.Logging;
using System;
using System.Linq;
using System.Text;

namespace Bentley.UsageLogging.Client
{
    static class LinqExtensions
    {
        /// <summary>
        /// Formats and prints the exception and all its inner exceptions.
        /// </summary>
        /// <param name="e">Exception</param>
        /// <returns>The contents of the exception, w/ inner exceptions</returns>
        internal static string PrintAllExceptions(this Exception e)
        {
            var sb = new StringBuilder();
            e.PrintAllExceptions(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Formats and prints the exception and all its inner exceptions
        /// and appends to the stringbuilder specified.
        /// </summary>
        /// <param name="e">Exception</param>
        /// <param name="sb">Cannot be null</param>
        internal static void PrintAllExceptions(this Exception e, StringBuilder sb)
        {
            if (sb == null)
                sb = new StringBuilder();

            // Exception.ToString already includes the inner chain, so each inner exception also
            // appears again in its own entry below.
            sb.Append(e.ToString() + "\n");

            if (e.InnerException != null)
            {
                // The recursion goes one level deep for each inner exception.
                e.InnerException.PrintAllExceptions(sb);
            }
        }        

        /// <summary>
        /// Wrapper around the Debug method to recieve a string.format,args signature
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        internal static void Debug(this ILog logger, String format, params object[] args)
        {
            // The format string is always formatted, even when debug output is off. Literal braces
            // must be written as {{ and }}, or string.Format throws.
            logger.Debug(string.Format(format, args));
        }
    }
}
