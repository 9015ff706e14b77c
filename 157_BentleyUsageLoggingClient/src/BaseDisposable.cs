using System;

namespace Bentley.UsageLogging.Client
{
    public class BaseDisposable : IDisposable
    {
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true when called from Dispose and false when called from the finalizer,
        /// where other managed objects must not be touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // Only the first call gets past this check.
                disposed = true;
            }
        }

        // This finalizer will run only if the Dispose method
        // does not get called.
        // This gives your base class the opportunity to finalize.
        // Do not provide finalize methods in types derived from this class.
        ~BaseDisposable()
        {
            Dispose(false);
        }
    }
}
