using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Parse strings so they can be understood by computers.
    /// </summary>
    public partial class DistanceParser : IDisposable
    {
        /// <summary>
        /// Native distance parser that the properties below forward to.
        /// </summary>
        private unsafe DgnPlatform.DistanceParser* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.DistanceParser* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Returns a clone, a new DistanceParser of the requested class.
        /// </summary>
        public DistanceParser Clone()
        {
            return new DistanceParser(this);
        }

        /// <summary>The current master unit label.</summary>
        ///<returns>The current master unit label</returns>
        public unsafe string MasterUnitLabel
        {
            get
            {
                // Copies the native character pointer into a new managed string on every read.
                return new string (Methods.DistanceParserInterop.GetMasterUnitLabel(m_native));
            }
        }

        /// <summary>The current sub unit label.</summary>
        ///<returns>The current sub unit label</returns>
        public unsafe string SubUnitLabel
        {
            get
            {
                // Copies the native character pointer into a new managed string on every read.
                return new string(Methods.DistanceParserInterop.GetSubUnitLabel(m_native));
            }
        }

        /// <summary>The current master unit scale.</summary>
        ///<returns>The current master unit scale</returns>
        public unsafe double MasterUnitScale
        {
            get
            {
                return Methods.DistanceParserInterop.GetMasterUnitScale(m_native);
            }

            set
            {
                Methods.DistanceParserInterop.SetMasterUnitScale(m_native, value);
            }
        }

        /// <summary>The current sub unit scale.</summary>
        ///<returns>The current sub unit scale</returns>
        public unsafe double SubUnitScale
        {
            get
            {
                return Methods.DistanceParserInterop.GetSubUnitScale(m_native);
            }

            set
            {
                Methods.DistanceParserInterop.SetSubUnitScale(m_native, value);
            }
        }
        /// <summary>The current combined scale.</summary>
        ///<returns>The current combined scale</returns>

        public unsafe double Scale
        {
            get
            {
                // Combined scale held by the native parser. It is read and set separately from the
                // master and sub unit scales.
                return Methods.DistanceParserInterop.GetScale(m_native);
            }

            set
            {
                Methods.DistanceParserInterop.SetScale(m_native, value);
            }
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
        /// Dispose the DistanceParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
