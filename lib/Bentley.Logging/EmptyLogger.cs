/*
 * Implements ILogger as a sink that discards everything, for callers that need a logger but want
 * no output. No message, format string or argument is ever looked at, so nothing is formatted and
 * no provider is consulted.
 */
namespace Bentley.Logging
{
    /// <summary>A logger that writes nothing: every severity is disabled and each call returns 0.</summary>
    public class EmptyLogger : ILogger
    {
        /// <summary>
        /// Always false, so callers that check before building a costly message skip that work
        /// entirely.
        /// </summary>
        public bool isSeverityEnabled(SEVERITY severity) { return false; }
        public int message(SEVERITY severity, string msg) { return 0; }
        public int message(SEVERITY severity, string msg, params object[] args) { return 0; }
        public int fatal(string msg) { return 0; }
        public int fatal(string msg, params object[] args) { return 0; }
        public int error(string msg) { return 0; }
        public int error(string msg, params object[] args) { return 0; }
        public int warning(string msg) { return 0; }
        public int warning(string msg, params object[] args) { return 0; }
        public int info(string msg) { return 0; }
        public int info(string msg, params object[] args) { return 0; }
        public int debug(string msg) { return 0; }
        public int debug(string msg, params object[] args) { return 0; }
        public int trace(string msg) { return 0; }
        public int trace(string msg, params object[] args) { return 0; }
    }
}
