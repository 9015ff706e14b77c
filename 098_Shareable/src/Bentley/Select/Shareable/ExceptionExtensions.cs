using System;
using System.Text;

namespace Bentley.Select.Shareable
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Type and message of the exception and of each inner exception, one after another, each
        /// with its stack trace when includeStackTrace is set. A null exception gives an empty string.
        /// </summary>
        public static string Format(this Exception exception, bool includeStackTrace = true)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception ex = exception; ex != null; ex = ex.InnerException)
            {
                if (sb.Length > 0)
                    sb.AppendLine().Append("Inner exception: ");
                sb.AppendFormat("{0}: {1}", ex.GetType().FullName, ex.Message);
                if (includeStackTrace && ex.StackTrace != null)
                    sb.AppendLine().Append(ex.StackTrace);
            }
            return sb.ToString();
        }
    }
}
