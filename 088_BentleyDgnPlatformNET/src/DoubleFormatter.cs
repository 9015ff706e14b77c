using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Base class defining how the precision of a double is represented when translated into text.
    /// </summary>
    unsafe public abstract class DoubleFormatterBase
    {
        /// <summary>
        /// Each subclass supplies its native formatter pointer; every property here reads and
        /// writes through it.
        /// </summary>
        internal abstract unsafe Bentley.DoubleFormatterBase* GetFormatterBaseP();
        /// <summary>
        /// Internal, so only types in this assembly can derive from it.
        /// </summary>
        internal DoubleFormatterBase()  {}

        /// <summary>
        /// Gets or sets the precision format of the double.
        /// </summary>
        public unsafe PrecisionFormat Precision
            {
            get
                {
                Bentley.PrecisionFormat nativeFormat;
                nativeFormat = DoubleFormatterBase_GetPrecision(GetFormatterBaseP());
                // The managed and native PrecisionFormat enums are cast directly, so their values
                // must match.
                return (PrecisionFormat)nativeFormat;
                }

            set
                {
                Bentley.PrecisionFormat nativeFormat = (Bentley.PrecisionFormat)value;
                DoubleFormatterBase_SetPrecision(GetFormatterBaseP(), nativeFormat);
                }
            }
        [DllImport("DgnPlatformNET")]
        extern static Bentley.PrecisionFormat DoubleFormatterBase_GetPrecision(Bentley.DoubleFormatterBase* obj);
        [DllImport("DgnPlatformNET")]
        extern static void DoubleFormatterBase_SetPrecision(Bentley.DoubleFormatterBase* obj, Bentley.PrecisionFormat value);

        /// <summary>
        /// Gets or sets the decimal separator that indicates any digits after the decimal point.
        /// </summary>
        public unsafe char DecimalSeparator
            {
            // Marshalled as a two-byte unsigned value, the same size as a .NET char.
            [return: MarshalAs(UnmanagedType.U2)]
            get
                {
                return DoubleFormatterBase_GetDecimalSeparator(GetFormatterBaseP());
                }
            [param: MarshalAs(UnmanagedType.U2)]
            set
                {
                DoubleFormatterBase_SetDecimalSeparator(GetFormatterBaseP(), value);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.U2)]
        extern static char DoubleFormatterBase_GetDecimalSeparator(Bentley.DoubleFormatterBase* obj);
        [DllImport("DgnPlatformNET")]
        extern static void DoubleFormatterBase_SetDecimalSeparator(Bentley.DoubleFormatterBase* obj, [MarshalAs(UnmanagedType.U2)] char value);

        /// <summary>
        /// Gets or sets a flag indicating whether or not to include the thousands separator in formatting.
        /// </summary>
        public unsafe bool InsertThousandsSeparator
            {
            // One-byte bool on both sides, as with the other flags.
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DoubleFormatterBase_GetInsertThousands(GetFormatterBaseP());
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                DoubleFormatterBase_SetInsertThousands(GetFormatterBaseP(), value);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool DoubleFormatterBase_GetInsertThousands(Bentley.DoubleFormatterBase* obj);
        [DllImport("DgnPlatformNET")]
        extern static void DoubleFormatterBase_SetInsertThousands(Bentley.DoubleFormatterBase* obj, [MarshalAs(UnmanagedType.I1)] bool value);

        /// <summary>
        /// Gets or sets the character to use as the thousands separator.
        /// </summary>
        public unsafe char ThousandsSeparator
            {
            [return: MarshalAs(UnmanagedType.U2)]
            get
                {
                return DoubleFormatterBase_GetThousandsSeparator(GetFormatterBaseP());
                }
            [param: MarshalAs(UnmanagedType.U2)]
            set
                {
                DoubleFormatterBase_SetThousandsSeparator (GetFormatterBaseP(), value);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.U2)]
        extern static char DoubleFormatterBase_GetThousandsSeparator(Bentley.DoubleFormatterBase* obj);
        [DllImport("DgnPlatformNET")]
        extern static void DoubleFormatterBase_SetThousandsSeparator(Bentley.DoubleFormatterBase* obj, [MarshalAs(UnmanagedType.U2)] char value);

        /// <summary>
        /// Gets or sets a flag indicating whether or not to include the zero before the decimal point when the value is less than one.
        /// </summary>
        public unsafe bool LeadingZero
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DoubleFormatterBase_GetLeadingZero (GetFormatterBaseP());
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                DoubleFormatterBase_SetLeadingZero (GetFormatterBaseP(), value);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool DoubleFormatterBase_GetLeadingZero(Bentley.DoubleFormatterBase* obj);
        [DllImport("DgnPlatformNET")]
        extern static void DoubleFormatterBase_SetLeadingZero(Bentley.DoubleFormatterBase* obj, [MarshalAs(UnmanagedType.I1)] bool value);

        /// <summary>
        /// Gets or sets a flag indicating whether or not to fill in the zeros after the decimal point up to the number of digits indicated by the precision.
        /// </summary>
        public unsafe bool TrailingZeros
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return DoubleFormatterBase_GetTrailingZeros(GetFormatterBaseP());
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                DoubleFormatterBase_SetTrailingZeros(GetFormatterBaseP(), value);
                }
            }
        [DllImport("DgnPlatformNET")]
        [return: MarshalAs(UnmanagedType.I1)]
        extern static bool DoubleFormatterBase_GetTrailingZeros(Bentley.DoubleFormatterBase* obj);
        [DllImport("DgnPlatformNET")]
        extern static void DoubleFormatterBase_SetTrailingZeros(Bentley.DoubleFormatterBase* obj, [MarshalAs(UnmanagedType.I1)] bool value);
        }

    /// <summary>
    /// Defines how the precision of a double is represented when translated into text.
    /// </summary>
    public partial class DoubleFormatter : DoubleFormatterBase, IDisposable
    {

        private unsafe Bentley.DoubleFormatter* m_native;
        unsafe ReleaseMarshaller * m_marshaller;

        /// <summary>
        /// Returns the raw pointer, which is no longer usable once this formatter is disposed.
        /// </summary>
        internal unsafe Bentley.DoubleFormatter* GetNativeP() { return m_native; }

        /// <summary>
        /// Get the precision type of a PrecisionFormat value.
        /// </summary>
        public static PrecisionType GetTypeFromPrecision(PrecisionFormat @in)
            {
            // The conversion goes through the native enums in both directions.
            return (PrecisionType)DoubleFormatter_GetTypeFromPrecision((Bentley.PrecisionFormat)@in);
            }

        [DllImport("DgnPlatformNET")]
        extern static Bentley.PrecisionType DoubleFormatter_GetTypeFromPrecision(Bentley.PrecisionFormat inFormat);

        /// <summary>
        /// Create a copy of this DoubleFormatter.
        /// </summary>
        /// <returns>The copy.</returns>
        public DoubleFormatter Clone()
            {
            // Builds a separate formatter from this one, so disposing one does not dispose the
            // other.
            return new DoubleFormatter(this);
            }

        /// <summary>
        /// Lets corrupted-state exceptions raised during native release reach this method instead
        /// of bypassing it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // True when called from Dispose(), where managed cleanup may run. False means the
            // finalizer path, where only the native handle is released.
            if (disposing)
                {
                ReleaseNativeHandle();
                }
            else
                {
                ReleaseNativeHandleNoMngCleanup();
                }
            }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // Skips the finalizer, since the native handle is already released.
            GC.SuppressFinalize(this);
            }
        }
}
