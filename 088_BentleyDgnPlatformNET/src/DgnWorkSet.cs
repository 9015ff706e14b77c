using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary> This is used by Bentley internal code. Not part of the public API.</summary>
    public partial class DgnWorkSet : IDisposable
        {
        unsafe public Bentley.DgnPlatform.DgnWorkSet* GetNative ()
            {
            return m_native;
            }

        /// <summary>
        /// Get the work space that this work set is a member of.
        /// </summary>
        public unsafe Bentley.DgnPlatformNET.DgnWorkSpace WorkSpace
            {
            // A new wrapper is created on every get, so two reads do not return the same managed
            // object.
            get{return new DgnWorkSpace(Bentley.DgnPlatformNET.Module1.nbt(m_native));}
            }

        public unsafe Bentley.DgnPlatformNET.DgnWorkSetInfo WorkSetInfo
            {
            // Write-only property; value must not be null.
            set{Bentley.DgnPlatformNET.Module1.nbz(m_native, value.GetNative());}
            }
        public unsafe bool HasPcfFile
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.ned(m_native);}
            }
        public unsafe bool HasDgnWorkSetFile
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.nee(m_native);}
            }

        public unsafe IntPtr NativeObject
            {
            get{var __retVal = new System.IntPtr(m_native);return __retVal;}
            }

        [return:MarshalAs(UnmanagedType.U1)]
        public  unsafe bool Equals (DgnWorkSet other)
            {
            // Null gives false, so the engine is never handed a null pointer.
            if (null == other)
                {
                return false;
                }
            else
                {
                Bentley.DgnPlatform.DgnWorkSet* _other = other.m_native;
                return Bentley.DgnPlatformNET.Module1.nbq(m_native, _other);
                }
            }
        /// <summary>
        /// Wraps the native pointer as it is; the pointer is not checked here.
        /// </summary>
        public static unsafe DgnWorkSet Create (Bentley.DgnPlatform.DgnWorkSet* native)
            {
            return new DgnWorkSet(native);
            }
        public unsafe WorkSetStatus Write ()


            {
            // The native integer is cast straight to WorkSetStatus.
            return (WorkSetStatus)Bentley.DgnPlatformNET.Module1.nbp(m_native) ;
            }
        unsafe Bentley.DgnPlatform.DgnWorkSet *m_native;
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
