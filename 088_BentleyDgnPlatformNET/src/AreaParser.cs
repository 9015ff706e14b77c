using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Parse strings so they can be understood by computers.
    /// </summary>
    public partial class AreaParser : IDisposable
    {
        /// <summary>
        /// Native area parser. It is passed to the area-or-volume interop calls below.
        /// </summary>
        private unsafe DgnPlatform.AreaParser* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.AreaParser* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// The current master unit scale.
        /// </summary>
        public unsafe double MasterUnitScale
        {
            get
            {
                // The interop calls take the shared area-or-volume parser type, so the area
                // pointer is cast to that type on every call.
                return Methods.AreaParserInterop.GetMasterUnitScale((DgnPlatform.AreaOrVolumeParser*)m_native);
            }
            set
            {
                Methods.AreaParserInterop.SetMasterUnitScale((DgnPlatform.AreaOrVolumeParser*)m_native, value);
            }
        }

        /// <summary>
        /// The current combined scale.
        /// </summary>
        public unsafe double Scale
        {
            get
            {
                return Methods.AreaParserInterop.GetScale((DgnPlatform.AreaOrVolumeParser*)m_native);
            }
            set
            {
                // Sets the combined scale through the same area-or-volume cast.
                Methods.AreaParserInterop.SetScale((DgnPlatform.AreaOrVolumeParser*)m_native, value);
            }
        }

        /// <summary>
        /// Returns a clone, a new AreaParser of the requested class.
        /// </summary>
        public AreaParser Clone()
        {
            // The clone is a separate wrapper created through the copy constructor.
            return new AreaParser(this);
        }

        //! Dispose pattern for IDisposable
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the marshaller, so an undisposed parser is still released by the
            // finalizer.
            if (disposing)
            {
                //! dispose call, clean up any managed resources and call the destructor
                FreeMarshaller();
            }
            else
            {
                //! finalizer call clean up unmanaged resources here
                FreeMarshaller();
            }
        }

        /// <summary>
        /// Dispose the AreaParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
