/*
 * Wraps a native dimension-style property mask and forwards each query or change to a native Cs_
 * function on the m_native pointer. Single property bits and per-template bits are set and read by
 * DimStyleProp value. From copies every bit from another mask, and ClearAllBits resets them.
 * Explicit Dispose and the finalizer release the mask by different paths: Dispose(true) runs
 * DestroyNative, while the finalizer runs FinalizeNative, which hands the pointer to the
 * marshaller.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

#pragma warning disable 1591, 1574  // XML Documentation comments and constructors not exposed by native code

namespace Bentley.DgnPlatformNET
{
    public partial class DimStylePropMask : IDisposable
    {
        private unsafe Bentley.DgnPlatform.DimStylePropMask* m_native;
        /// <summary>
        /// Used only in FinalizeNative, where the marshaller receives the native mask viewed as an
        /// IRefCounted object when the wrapper is finalized rather than disposed.
        /// </summary>
        private unsafe ReleaseMarshaller* m_marshaller;

        public unsafe Bentley.DgnPlatform.DimStylePropMask* GetNativeP ()
            {
            return m_native;
            }



        private unsafe void FinalizeNative ()
            {
            Cs_freeMarshaller (m_marshaller, (IRefCounted*)m_native);
            }

        ~DimStylePropMask ()
            {
            this.Dispose (false);
            }


        /// <summary>
        /// SetAllFromMask
        /// </summary>

        public unsafe void From(DimStylePropMask value)
            {
            StatusHandler.VerifyNotNull (value, "value");
            Bentley.DgnPlatform.DimStylePropMask* args0 = value.m_native;
            Cs_setAllFromMask (m_native, args0);
            // Keeps the source wrapper reachable until the native copy returns, so its finalizer
            // cannot release args0 while Cs_setAllFromMask is still reading it.
            GC.KeepAlive(value);
            }


        /// <summary>
        /// AnyBitSet
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]

        public unsafe bool AnyBitSet()
            {
            System.Boolean   _result  =  Cs_anyBitSet (m_native);
            return _result;
            }


        /// <summary>
        /// ClearAllBits
        /// </summary>

        public unsafe void ClearAllBits()
            {
             Cs_clearAllBits (m_native);
            }


        /// <summary>
        /// SetPropertyBit
        /// </summary>

        public unsafe StatusInt SetPropertyBit(DimStyleProp dimStyleProp, [MarshalAs (UnmanagedType.U1)] bool bitValue)
            {

            StatusInt _result = new StatusInt();
            // The managed DimStyleProp is cast to the native enum, so the two enums must keep the
            // same numeric values; the native status code is stored unchanged in the returned
            // StatusInt.
            _result.m_status =  Cs_setPropertyBit (m_native, (Bentley.DgnPlatform.DimStyleProp)dimStyleProp, bitValue);
            return _result;
            }


        /// <summary>
        /// SetTemplateBit
        /// </summary>

        public unsafe StatusInt SetTemplateBit(DimStyleProp dimStyleProp, [MarshalAs (UnmanagedType.U1)] bool bitValue, Int32 templateIndex)
            {

            StatusInt _result = new StatusInt();
            // templateIndex is passed unchanged; no range check is made in managed code.
            _result.m_status =  Cs_setTemplateBit (m_native, (Bentley.DgnPlatform.DimStyleProp)dimStyleProp, bitValue, templateIndex);
            return _result;
            }


        /// <summary>
        /// GetPropertyBit
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]

        public unsafe bool GetPropertyBit(DimStyleProp dimStyleProp)
            {
            System.Boolean   _result  =  Cs_getPropertyBit (m_native, (Bentley.DgnPlatform.DimStyleProp)dimStyleProp);
            return _result;
            }


        /// <summary>
        /// GetTemplateBit
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]

        public unsafe bool GetTemplateBit(DimStyleProp dimStyleProp, Int32 templateIndex)
            {
            System.Boolean   _result  =  Cs_getTemplateBit (m_native, (Bentley.DgnPlatform.DimStyleProp)dimStyleProp, templateIndex);
            return _result;
            }

        #region IDisposable Members
        /// <summary>
        /// disposing is true only when called from Dispose(); false means the finalizer is running,
        /// and then only the marshaller-based release is done.
        /// </summary>
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                DestroyNative ();
                }
            else
                {
                FinalizeNative ();
                }
            }

        public void  Dispose()
            {
            Dispose(true);
            // Once DestroyNative has run, this stops the finalizer from also handing the same
            // pointer to the marshaller.
            System.GC.SuppressFinalize (this);
            }
        #endregion IDisposable Members
        }
    }
