using Common.Logging;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Meant for a using block: construction logs Start, and Dispose logs End with the elapsed
    /// time. A caller that never disposes gets no End line, because the finalizer path does not
    /// log.
    /// </summary>
    public class MethodTimeLogger : IDisposable
    {
        /// <summary>
        /// The stopwatch
        /// </summary>
        private readonly Stopwatch stopwatch;
        /// <summary>
        /// The disposed
        /// </summary>
        private bool disposed;
        /// <summary>
        /// The caller name
        /// </summary>
        private string _callerName;

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger<MethodTimeLogger>();
        /// <summary>
        /// Initializes a new instance of the <see cref="MethodTimeLogger"/> class.
        /// </summary>
        /// <param name="callerName">Name of the caller.</param>
        public MethodTimeLogger([CallerMemberName] string callerName = "")
        {
            // CallerMemberName fills this with the calling method's name when no argument is
            // passed.
            _callerName = callerName;
            stopwatch = Stopwatch.StartNew();
            s_logger.TraceFormat("Start '{0}'", _callerName);
        }
        /// <summary>
        /// Ends the time logger.
        /// </summary>
        private void EndTimeLogger()
        {
            //Log slow ones
            if (stopwatch.Elapsed.TotalSeconds > 3)
            {
                // Calls over 3 seconds are logged at Warn, and shorter ones at Trace. For example,
                // a call taking 1.5 s logs "1.500".
                s_logger.WarnFormat("End '{0}' (Elapsed: {1} seconds)", _callerName, stopwatch.Elapsed.ToString(@"s\.fff"));
            }
            else
            {
                s_logger.TraceFormat("End '{0}' (Elapsed: {1} seconds)", _callerName, stopwatch.Elapsed.ToString(@"s\.fff"));
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MethodTimeLogger"/> class.
        /// </summary>
        ~MethodTimeLogger()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so End is logged at most once.
            if (!disposed)
            {
                // Note disposing has been done.
                disposed = true;

                // Only an explicit Dispose logs. A finalizer run should not rely on other managed
                // objects.
                if (disposing)
                {
                    // Stop the timer
                    stopwatch.Stop();
                    EndTimeLogger();
                }
            }
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            /*  This class uses the typical Dispose pattern
             *  with a protected virtual method called by the 
             *  destructor as well as the public IDisposable
             *  interface Dispose method. I've also included 
             *  the disposed flag to avoid excessive calls.
             */
            Dispose(true);
            // The End line is already written, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }        
    }
}
