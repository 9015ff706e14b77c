using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    namespace Provenance
        {
        /// <summary>
        /// This object represents a object in an event that provided it to the current file.
        /// </summary>	
        public partial class DgnSource : IDisposable
            {
            /// <summary>
            /// Pointer to the native source object. Every property below passes it straight to the
            /// engine, so it must be valid for as long as this wrapper is used.
            /// </summary>
            unsafe Bentley.DgnPlatform.Source* m_native;
            /// <summary>
            /// Marshaller kept beside the native pointer; this file only stores it and never reads
            /// it.
            /// </summary>
            unsafe ReleaseMarshaller* m_marshaller;

            unsafe internal Bentley.DgnPlatform.Source* GetNativeP ()
                {
                return m_native;
                }

            /// <summary>
            /// Returns the reference type of the source.
            /// </summary>
            public unsafe DgnReferenceType RefType
                {
                // The native integer is cast straight to the enum, so a value the engine returns
                // that the enum does not name passes through unchecked.
                get {return (DgnReferenceType) Bentley.DgnPlatformNET.Module1.gqb (m_native);}
                }
            /// <summary>
            /// Returns the the type of source.
            /// </summary>
            public unsafe DgnSourceType SourceType
                {
                get {return (DgnSourceType) Bentley.DgnPlatformNET.Module1.gqa (m_native);}
                }
            /// <summary>
            /// Returns True if the source is from external reference.
            /// </summary>
            public unsafe bool ExternalReference
                   {
                   // The engine's boolean comes back as a single byte, so the return value is
                   // marshalled as U1 rather than as a four-byte Win32 BOOL.
                   [return:MarshalAs(UnmanagedType.U1)]
                   get {return Bentley.DgnPlatformNET.Module1.gpw (m_native);}
                   }

            /// <summary>
            /// Disposes of this object's unmanaged resources
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
                {
                // True means Dispose() was called from code; false means the finalizer path, where
                // other managed objects may already be gone.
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
                // After an explicit dispose the finalizer must not run too, or the native object
                // could be released twice.
                GC.SuppressFinalize (this);
                }
            }

        }
    }
