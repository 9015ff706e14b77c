/*
 * Measures how long a block of code runs: the constructor starts a stopwatch, and Dispose stops it
 * and writes the elapsed time at debug level. The class is meant to wrap an operation in a using
 * statement.
 */
using Common.Logging;
using System;
using System.Diagnostics;

namespace Bentley.Cloud.ThickClient.Util
{
    public class OperationTimeLogger : IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(OperationTimeLogger));

        private Stopwatch m_stopWatch;
        private string m_operationLogStringPrefix;
        private bool disposed = false;

        public OperationTimeLogger(string operationLogStringPrefix)
        {
            this.m_operationLogStringPrefix = operationLogStringPrefix;
            this.m_stopWatch = new Stopwatch();
            this.m_stopWatch.Start();
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
            }
            disposed = true;
        }


        public void Dispose()
        {
            this.m_stopWatch.Stop();
            TimeSpan ts = this.m_stopWatch.Elapsed;
            // An elapsed time of 1 h 2 min 3.045 s prints as "01:02:03.045", and whole days are
            // left out of this output.
            string formattedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:000}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);
            OperationTimeLogger.s_logger.DebugFormat("{0}: Elapsed Time={1}", (object)m_operationLogStringPrefix, (object)formattedTime);
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
