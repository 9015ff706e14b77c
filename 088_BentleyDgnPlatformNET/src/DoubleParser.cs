using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET 
{
    /// <summary>
    /// Parse strings so they can be understood by computers.
    /// </summary>
    public partial class DoubleParser : IDisposable
    {
        /// <summary>
        /// Native parser held by this wrapper.
        /// </summary>
        private unsafe DgnPlatform.DoubleParser* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.DoubleParser* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Returns a clone, a new DoubleParser of the requested class.
        /// </summary>
        public DoubleParser Clone()
        {
            // The clone is a separate wrapper created through the copy constructor.
            return new DoubleParser(this);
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
        /// Dispose the DoubleParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
