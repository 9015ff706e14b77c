using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.Dgn
    {
    /// <summary>Holds the native polyface construction and releases it on disposal.</summary>
    internal partial class PolyfaceConstructionHolder : IDisposable
        {
        unsafe IPolyfaceConstruction* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        private unsafe void ReleaseNativePointer ()
            {
            // The marshaller is what gets tested for null here, not the native pointer; both are
            // passed to the release call together.
            ReleaseMarshaller* marshaller = m_marshaller;
            if (null != marshaller)
                global::Module1.iy (marshaller, (IRefCounted*) m_native);
            }

        /// <summary>The native polyface construction.</summary>
        public unsafe IPolyfaceConstruction* Native
            {
            get { return m_native; }
            }

        /// <summary>Releases all resources used by this holder.</summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The explicit path goes through akm; the finalizer path only drops the native
            // reference.
            if (disposing)
                akm ();
            else
                ReleaseNativePointer ();
            }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose ()
            {
            this.Dispose (true);
            GC.SuppressFinalize (this);
            }
        }
    }
