using System;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Dispose pattern base: derived classes release their resources in Dispose(bool), which runs
    /// once.
    /// </summary>
    public class BaseDisposable : IDisposable
    {
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            disposed = true;
        }

        ~BaseDisposable()
        {
            Dispose(false);
        }
    }
}
