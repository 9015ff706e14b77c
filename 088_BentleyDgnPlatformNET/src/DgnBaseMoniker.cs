using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Common base of the monikers that name a DgnDocument or a DgnFolder.
    /// </summary>
    public abstract class DgnBaseMoniker : IDisposable
        {
        /// <summary>
        /// Creates the base part of a moniker.
        /// </summary>
        protected DgnBaseMoniker ()
            {
            }

        /// <summary>
        /// The native version of the Dispose method
        /// </summary>
        /// <param name="A_0">True if user called Dispose(), false if .NET garbage collector called Finalize().</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool A_0)
            {
            }

        /// <summary>
        /// Disposes of this object's unmanaged resources
        /// </summary>
        public void Dispose ()
            {
            // The base Dispose(bool) is empty; subclasses override it and call back into it from a
            // finally block.
            Dispose (true);
            // Keeps the finalizer from running after an explicit dispose.
            GC.SuppressFinalize (this);
            }
        }
    }
