/*
 * Wraps a native multiline style property mask, held as a raw pointer, and passes every bit query
 * or update straight to native wrapper calls. The general bits apply to the whole style, while cap
 * and profile bits are chosen by an index before the item. Disposal follows the standard pattern,
 * with the native release routed through the marshaller field.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;

namespace Bentley.DgnPlatformNET
{
    public unsafe partial class MultilineStylePropMask : IDisposable
    {
        public Bentley.DgnPlatform.MultilineStylePropMask* GetNativeP()
        {
            return m_native;
        }

        private Bentley.DgnPlatform.MultilineStylePropMask* m_native;
        private ReleaseMarshaller* m_marshaller;

        private void ReleaseUnmanagedAndManagedResources()
        {
            // The native cleanup gets both the marshaller and this mask, viewed through its
            // ref-counted base, so the release goes through that routine.
            WrapperMethods.NativeIRefCountedMarshallerCleanup (this.m_marshaller, (Bentley.ECObjects.IRefCounted*)this.m_native);
        }

        #region Access to members

        public bool GetGeneralBit(uint item)
        {
            return WrapperMethods.GetMlineStyleProperty(this.m_native, item);
        }

        public BentleyStatus SetGeneralBit(uint item, bool bitValue)
        {
            return (BentleyStatus)WrapperMethods.SetMlineStyleProperty(this.m_native, item, bitValue);
        }

        /// <summary>
        /// The cap index picks which cap's bits are read, and the item picks the property within
        /// that cap. Profile bits below work the same way, keyed by profile index.
        /// </summary>
        public bool GetCapBit(uint capIndex, uint item)
        {
            return WrapperMethods.GetMlineCapStyleProperty(this.m_native, capIndex, item);
        }

        public BentleyStatus SetCapBit(uint capIndex, uint item, bool bitValue)
        {
            return (BentleyStatus)WrapperMethods.SetMlineCapStyleProperty(this.m_native, capIndex, item, bitValue);
        }

        public bool GetProfileBit(uint profileIndex, uint item)
        {
            return WrapperMethods.GetMlineSymProperty(this.m_native, profileIndex, item);
        }

        public BentleyStatus SetProfileBit(uint profileIndex, uint item, bool bitValue)
        {
            return (BentleyStatus)WrapperMethods.SetMlineSymProperty(this.m_native, profileIndex, item, bitValue);
        }

        public bool AnyBitSet()
        {
            return WrapperMethods.AnyMlinePropertiesSet(this.m_native);
        }

        public void ClearAllBits()
        {
            WrapperMethods.InitMlineProperties(this.m_native);
        }

        public void CopyValues(MultilineStylePropMask other)
        {
            // The other mask is checked first, so a null argument fails before its native pointer
            // is read.
            StatusHandler.VerifyNotNull(other, "other");
            WrapperMethods.CopyMlinePropMask(this.m_native,other.m_native);
            // Keeps the other mask reachable until the native copy returns, so its native data
            // cannot be released mid-copy.
            GC.KeepAlive (other);
        }

        #endregion

        #region Dispose pattern
        /** Releases all resources used by the MultilineStylePropMask object. */
        protected virtual void Dispose(bool disposing)
        {
            // True means the call came through Dispose(). False is the finalizer path of the
            // pattern, which runs only the native cleanup.
            if (disposing)
            {
                /** Dispose of managed resources */
                ReleaseManagedResources();
            }
            else
            {
                /** Dispose of unmanaged resources. */
                ReleaseUnmanagedAndManagedResources();
            }
        }

        /** Releases the resources used by the MultilineStylePropMask. */
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed after disposing, so the cleanup does not run a second
            // time.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
