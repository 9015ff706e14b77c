/*
 * Wraps a native named presentation in a disposable managed object that exposes its element id and
 * a static call to set up the presentation table for a model, with every native call going through
 * NamedPresentationNative.VirtualMethods.
 */
using System;
using Bentley.DgnPlatform.Elements;

namespace Bentley.DgnPlatformNET
    {
    #pragma warning disable 1591
    public partial class NamedPresentation : IDisposable
        {
        unsafe Bentley.DgnPlatform.NamedPresentation* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        public unsafe Bentley.DgnPlatform.NamedPresentation* GetNativeP()
            {
            return m_native;
            }

        #region Public Properties
        public unsafe ElementId ID
            {
            get
                {
                ElementId _retval;
                // The native id comes back as a raw ulong and is copied into the m_elementId field
                // of the returned ElementId value.
                ulong _call = NamedPresentationNative.VirtualMethods.GetPresentationId(m_native);
                GC.KeepAlive(this);
                _retval.m_elementId = _call;
                return _retval;
                }
            }
        #endregion
        #region Public Methods
        #region Other Methods
        public unsafe static BentleyStatus InitTable(DgnModelRef model)
            {
            BentleyStatus _retval;
            // The model is converted with allowNull-style argument false, and the native int
            // result is cast to BentleyStatus; the method is static, so there is no instance to
            // keep alive.
            int _call = NamedPresentationNative.VirtualMethods.__InitTable(DgnModelRef.GetNativeDgnModelRefP(model, false));
            _retval = (BentleyStatus) _call;
            return _retval;
            }
        #endregion
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Implements the Disposable Pattern to clean up unmanaged resources held by this object and frees up memory.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
            {
            // Dispose(true) runs FreeManaged and Dispose(false) runs FreeUnmanaged, never both.
            if (disposing)
                {
                FreeManaged();
                }
            else
                {
                FreeUnmanaged();
                }
            }

        /// <summary>
        /// Destroys the current instance of the NamedPresentation.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        #endregion
    }

    #pragma warning restore 1591
    }
