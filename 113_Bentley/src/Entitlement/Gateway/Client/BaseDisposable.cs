using System;
using System.Linq;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// Base implementation for disposable objects, defining a standard method of implementing both deterministic
    /// and non-deterministic destruction.
    /// </summary>
    internal class BaseDisposable : IDisposable
    {
        /// <summary>
        /// Set once and never cleared, so cleanup runs at most once per object.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Handles the destruction of native and managed memory on demand.
        /// </summary>
        public void Dispose()
        {
            // Prevent GC algorithm from calling the destructor for this object, causing it to be
            // destroyed twice. The only time you don't call ISuppressFinalize is if you don't
            // want to call the destructor at all.
            Dispose(true);
            // Once Dispose(true) has run, the finalizer is skipped, so Dispose(false) never
            // follows it.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Provides deterministic destruction of native and managed memory for this object.
        /// </summary>
        /// <param name="disposing">Whether the memory is being destroyed deterministically or non-deterministically.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Allow for multiple calls to Dispose while only destroying memory once
            if (disposed)
            {
                return;
            }

            // Overrides should release their own resources first and then call this base method.
            disposed = true;
        }

        /// <summary>
        /// Handles the non-deterministic destruction of native and managed memory.
        /// </summary>
        ~BaseDisposable()
        {
            // This runs only if Dispose was never called. Overrides must not touch other managed
            // objects when disposing is false.
            Dispose(false);
        }
    }

}
