using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Controls output of dates and time, so they can be displayed to users.
    /// </summary>
    public partial class DateTimeFormatter : IDisposable
    {
        /// <summary>
        /// Native date and time formatter that every member below forwards to.
        /// </summary>
        private unsafe DgnPlatform.DateTimeFormatter* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        public unsafe DgnPlatform.DateTimeFormatter* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Gets/sets the decimal separator for the DateTimeFormat.
        /// </summary>
        public unsafe char DecimalSeparator
        {
            get
            {
                return Methods.DateTimeFormatterInterop.GetDecimalSeparator(m_native);
            }

            set
            {
                Methods.DateTimeFormatterInterop.SetDecimalSeparator(m_native, value);
            }
        }

        /// <summary>
        /// Gets/sets the time separator for the DateTimeFormat.
        /// </summary>
        public unsafe char TimeSeparator
        {
            get
            {
                return Methods.DateTimeFormatterInterop.GetTimeSeparator(m_native);
            }

            set
            {
                Methods.DateTimeFormatterInterop.SetTimeSeparator(m_native, value);
            }
        }

        /// <summary>
        /// Gets or sets the separator used in the date portion of the DateFormat
        /// </summary>
        public unsafe char DateSeparator
        {
            get
            {
                return Methods.DateTimeFormatterInterop.GetDateSeparator(m_native);
            }

            set
            {
                Methods.DateTimeFormatterInterop.SetDateSeparator(m_native, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of decimal digits of fractional seconds in the DateTimeFormat
        /// </summary>
        public unsafe int FractionalSecondPrecision
        {
            get
            {
                return Methods.DateTimeFormatterInterop.GetFractionalSecondPrecision(m_native);
            }

            set
            {
                // The value is narrowed to a byte, so anything outside 0 to 255 wraps around. For
                // example, 260 becomes 4 and -1 becomes 255.
                Methods.DateTimeFormatterInterop.SetFractionalSecondPrecision(m_native, ((byte)value));
            }
        }

        /// <summary>
        /// Gets or sets if any zeros pad the end of the fractional seconds.
        /// </summary>
        public unsafe bool TrailingZeros
        {
            // Bools cross to native code as one byte in both directions.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Methods.DateTimeFormatterInterop.GetTrailingZeros(m_native);
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Methods.DateTimeFormatterInterop.SetTrailingZeros(m_native, value);
            }
        }
        /// <summary>
        /// Append a format part to this datetime formatter.
        /// </summary>
        public unsafe void AppendFormatPart(Bentley.DgnPlatform.DateTimeFormatPart part)
        {
            // Parts are added to the end of the native list, so the output order follows the order
            // of the calls.
            Methods.DateTimeFormatterInterop.AppendFormatPart(m_native, part);
        }
        /// <summary>
        /// Remove all the format data parts from this datetime formatter.
        /// </summary>
        public unsafe void ClearFormatParts()
        {
            // Empties the part list. AppendFormatPart must then rebuild it before any output is
            // made.
            Methods.DateTimeFormatterInterop.ClearFormatParts(m_native);
        }

        /// <summary>
        /// Revert to the invariant culture.
        /// </summary>
        public unsafe void Reset()
        {
            // Resets the native formatter's settings to their invariant-culture state.
            Methods.DateTimeFormatterInterop.Reset(m_native);
        }
        /// <summary>
        /// Returns a clone, a new DateTimeFormatter of the requested class.
        /// </summary>
        public DateTimeFormatter Clone()
        {
            return new DateTimeFormatter(this);
        }

        //! Dispose pattern for IDisposable
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the marshaller, so finalization alone still releases it.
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
        /// Dispose the DateTimeFormatter.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
