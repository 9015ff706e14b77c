/*
 * Wraps one native provenance attribute pointer, hands it to internal callers and releases it
 * through the standard dispose pattern, where explicit disposal and finalization go to separate
 * hooks.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    namespace Provenance
        {
        /// <summary>
        /// This class represents a single attribute.
        /// </summary>	
        public partial class DgnProvenanceAttribute : IDisposable
            {
            unsafe Bentley.DgnPlatform.ProvenanceAttribute* m_native;
            unsafe ReleaseMarshaller* m_marshaller;

            unsafe internal Bentley.DgnPlatform.ProvenanceAttribute* GetNativeP ()
                {
                return m_native;
                }

            /// <summary>
            /// Disposes of this object's unmanaged resources
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
                {
                // True comes from Dispose() and false from a finalizer, so each path calls its own
                // release hook.
                if (disposing)
                    {
                    OnDispose ();
                    }
                else
                    {
                    OnFinalize ();
                    }
                }
            /// <summary>
            /// Disposes of this object's unmanaged resources
            /// </summary>
            public void Dispose()
                {
                Dispose (true);
                // After explicit disposal the finalizer is no longer needed, so it is suppressed
                // to keep OnFinalize from running as well.
                GC.SuppressFinalize (this);
                }
            }

        }
    }
