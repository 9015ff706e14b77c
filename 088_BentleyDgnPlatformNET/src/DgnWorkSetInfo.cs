using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// This is used by Bentley internal code. Not part of the public API.
    /// </summary>
    public partial class DgnWorkSetInfo : IDisposable
        {
        unsafe internal Bentley.DgnPlatform.IDgnWorkSetInfo* GetNative ()
            {
                return m_native;
            }
        public unsafe bool IsAssociatedWithConnectProject
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.ndy(m_native);}
            }
        public unsafe bool AreAllPropertiesLoaded
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.ndz(m_native);}
            }

        [return:MarshalAs(UnmanagedType.U1)]
        public  unsafe bool Equals (DgnWorkSetInfo other)
            {
            // Null gives false without calling the engine.
            if (null == other)
                {
                return false;
                }
            else
                {
                Bentley.DgnPlatform.IDgnWorkSetInfo* _other = other.m_native;
                return Bentley.DgnPlatformNET.Module1.nat(m_native, _other);
                }
            }

        /// <summary>
        /// The IntPtr does not keep this wrapper alive; the caller must keep it reachable while
        /// using the pointer.
        /// </summary>
        public unsafe IntPtr NativeObject
            {
            get{var __retVal = new System.IntPtr(m_native);return __retVal;}
            }

        unsafe Bentley.DgnPlatform.IDgnWorkSetInfo *m_native;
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
           GC.SuppressFinalize (this);
           }
        }
    }
