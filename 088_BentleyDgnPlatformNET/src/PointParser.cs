using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Parse strings so they can be understood by computers.
    /// </summary>
    public partial class PointParser : IDisposable
    {
        /// <summary>
        /// Native point parser that the properties below forward to.
        /// </summary>
        private unsafe DgnPlatform.PointParser* m_native;

        unsafe ReleaseMarshaller* m_marshaller;
        internal unsafe DgnPlatform.PointParser* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Gets or sets a flag as to whether the point are parsed as 2 or 3 dimensions.
        /// </summary>
        public unsafe bool Is3d
        {
            // Bools cross to native code as one byte in both directions.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.PointParserInterop.GetIs3d(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.PointParserInterop.SetIs3d(m_native, value);
            }
        }

        /// <summary>
        /// Gets the DistanceParser for this Point parser.
        /// </summary>
        public unsafe DistanceParser DistanceParser
        {
            get
            {
                // Every read wraps the native distance parser in a new DistanceParser object that
                // the caller should dispose.
                return new DistanceParser(Methods.PointParserInterop.GetDistanceParser(m_native));
            }
        }

        ///<summary>
        /// Returns a clone, a new PointParser of the requested class.
        /// </summary>
        public PointParser Clone()
        {
            // The clone is a separate wrapper created through the copy constructor.
            return new PointParser(this);
        }

        //! Dispose pattern for IDisposable
        [HandleProcessCorruptedStateExceptions]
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
        /// Dispose the PointParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
