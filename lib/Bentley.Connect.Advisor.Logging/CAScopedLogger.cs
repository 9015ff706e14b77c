using System;
using System.Diagnostics;

namespace Bentley.Connect.Advisor.Logging
{
    /// <summary>
    /// Written from the advisor UI's callers (039): logs entering a scope and, when disposed, leaving it with the time
    /// taken, and the process's memory when asked to.
    /// </summary>
    public sealed class CAScopedLogger : IDisposable
    {
        private readonly string m_scope;
        private readonly bool m_logMemory;
        private readonly Stopwatch m_watch = Stopwatch.StartNew();

        public CAScopedLogger(string scope, bool logMemory = false)
        {
            m_scope = scope;
            m_logMemory = logMemory;
            CALogger.Instance.Debug("Entering " + scope + MemoryText());
        }

        public void Dispose()
        {
            m_watch.Stop();
            CALogger.Instance.Debug("Exiting " + m_scope + " after " + m_watch.ElapsedMilliseconds + " ms" + MemoryText());
        }

        private string MemoryText()
        {
            return m_logMemory ? " (memory " + GC.GetTotalMemory(false) + " bytes)" : string.Empty;
        }
    }
}
