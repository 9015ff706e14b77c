using System;
using System.Diagnostics;

namespace Bentley.Recommendation.API.V1
    {
    /// <summary>
    /// The API's troubleshooting log (written from Service's calls): lines go to the logger the caller set, or to
    /// Trace when none is set, indented by the current depth.
    /// </summary>
    internal static class Logging
        {
        internal delegate void Logger(string message);

        static Logger s_logger;
        static int s_depth;

        internal static void SetLogger(Logger logger)
            {
            s_logger = logger;
            }

        internal static void Log(string message)
            {
            string line = new string(' ', 2 * s_depth) + message;
            if (s_logger != null)
                s_logger(line);
            else
                Trace.WriteLine(line);
            }

        internal static void Indent()
            {
            s_depth++;
            }

        internal static void Exdent()
            {
            if (s_depth > 0)
                s_depth--;
            }

        /// <summary>The exception's type and message, then those of each inner exception, one level deeper each.</summary>
        internal static void LogException(Exception e)
            {
            int depth = 0;
            for (; e != null; e = e.InnerException, depth++)
                {
                Log(e.GetType().FullName + ": " + e.Message);
                Indent();
                }
            for (; depth > 0; depth--)
                Exdent();
            }
        }
    }
