using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Parse strings so they can be understood by computers.
    /// </summary>
    public partial class DirectionParser : IDisposable
    {
        /// <summary>
        /// Native direction parser that the properties below forward to.
        /// </summary>
        private unsafe DgnPlatform.DirectionParser* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DgnPlatform.DirectionParser* GetNativeP()
        {
            return m_native;
        }
        /// <summary>
        /// Returns a clone, a new DirectionParser of the requested class.
        /// </summary>
        public DirectionParser Clone()
        {
            return new DirectionParser(this);
        }

        /// <summary>
        /// Gets or sets the true north value held by the native direction parser.
        /// </summary>
        public unsafe double TrueNorthValue
        {
            get
            {
                return Methods.DirectionParserInterop.GetTrueNorthValue(m_native);
            }

            set
            {
                Methods.DirectionParserInterop.SetTrueNorthValue(m_native, value);
            }
        }
        /// <summary>
        /// Return the current direction mode for a direction.
        /// </summary>

        public unsafe DirectionMode DirectionMode
        {
            // DirectionMode is converted by numeric value, so the managed and native enums must
            // match.
            get { return (DirectionMode)Methods.DirectionParserInterop.GetDirectionMode(m_native); }
            set { Methods.DirectionParserInterop.SetDirectionMode(m_native, (Bentley.DgnPlatform.DirectionMode)value); }
        }

        /// <summary>
        /// Gets or sets if a direction is clockwise or not.
        /// </summary>
        public unsafe bool Clockwise
        {
            // Bools cross to native code as one byte in both directions.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.DirectionParserInterop.GetClockwise(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.DirectionParserInterop.SetClockwise(m_native, value);
            }
        }

        /// <summary>
        /// Gets or sets the base direction held by the native direction parser.
        /// </summary>
        public unsafe double BaseDirection
        {
            get
            {
                return Methods.DirectionParserInterop.GetBaseDirection(m_native);
            }

            set
            {
                Methods.DirectionParserInterop.SetBaseDirection(m_native, value);
            }
        }

        public unsafe AngleParser AngleParser
        {
            get
            {
                // Every read wraps the native angle parser in a new AngleParser object that the
                // caller should dispose. There is no setter.
                return new AngleParser(Methods.DirectionParserInterop.GetAngleParser(m_native));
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
        /// Dispose the DirectionParser.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
