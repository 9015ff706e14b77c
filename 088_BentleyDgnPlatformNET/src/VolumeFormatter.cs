using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Controls output of volume numbers such as 23m <superscript>3</superscript>.
    /// </summary>
    public partial class VolumeFormatter : AreaOrVolumeFormatterBase, IDisposable
    {
        /// <summary>
        /// Native volume formatter. It also serves as the base pointer that the inherited
        /// properties use.
        /// </summary>
        private unsafe DgnPlatform.VolumeFormatter* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.VolumeFormatter* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Returns a clone, a new VolumeFormatter of the requested class.
        /// </summary>
        public VolumeFormatter Clone()
        {
            // The clone is a separate wrapper created through the copy constructor.
            return new VolumeFormatter(this);
        }

        //! Dispose pattern for IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the marshaller, so an undisposed instance is still released by
            // the finalizer.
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
        /// Dispose the VolumeFormatter.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
