using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary> This is used by Bentley internal code. Not part of the public API.</summary>
    public partial class DgnWorkSpace : IDisposable
        {
        unsafe public Bentley.DgnPlatform.DgnWorkSpace* GetNative ()
            {
            return m_native;
            }

        public unsafe IntPtr NativeObject
            {
            get{var __retVal = new System.IntPtr(m_native);return __retVal;}
            }

        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool AddWorkSet (DgnWorkSet ws)
            {
            // ws must not be null; GetNative is called on it without a check.
            return  Bentley.DgnPlatformNET.Module1.nbw(m_native, ws.GetNative());
            }

        public unsafe void ClearWorkSets ()
            {
            Bentley.DgnPlatformNET.Module1.neh(m_native);
            }
            
        public static unsafe DgnWorkSpace FromNative (IntPtr native)
            {
            // Wraps the given pointer as it is; a zero IntPtr yields a wrapper over a null native
            // pointer.
            return  new DgnWorkSpace((Bentley.DgnPlatform.DgnWorkSpace*)native.ToPointer());
            }

        unsafe Bentley.DgnPlatform.DgnWorkSpace *m_native;
        unsafe ReleaseMarshaller *m_marshaller;

        /// <summary>
        /// The native version of the Dispose method
        /// </summary>
        /// <param name="disposing">True if user called Dispose(), false if .NET garbage collector called Finalize().</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
           {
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
        public void Dispose ()
           {
           Dispose (true);
           // Stops a second release by the finalizer.
           GC.SuppressFinalize (this);
           }
        }
    }
