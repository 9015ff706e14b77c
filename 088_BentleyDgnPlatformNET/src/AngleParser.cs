using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Parse strings so they can be understood by computers.
    /// </summary>
    public partial class AngleParser : IDisposable
    {
        /// <summary>
        /// Native angle parser held by this wrapper.
        /// </summary>
        private unsafe DgnPlatform.AngleParser* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.AngleParser* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Returns a clone, a new AngleParser of the requested class.
        /// </summary>
        public AngleParser Clone()
        {
            return new AngleParser(this);
        }

        /// <summary>
        /// Used to determine which of the different ways that the angle can be interpreted.
        /// </summary>
        public unsafe AngleMode AngleMode
        {
            // AngleMode is converted by numeric value, so the managed and native enums must stay
            // aligned.
            get { return (AngleMode)Methods.AngleParserInterop.GetAngleMode(m_native); }
            set { Methods.AngleParserInterop.SetAngleMode(m_native, (Bentley.DgnPlatform.AngleMode)value); }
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
        /// Dispose the AngleParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
