using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Controls output of angle numbers, so they can be displayed to users.
    /// </summary>
    public partial class AngleFormatter : IDisposable
    {
        /// <summary>
        /// Native angle formatter that every property below reads and writes. It must stay valid
        /// for as long as this wrapper is in use.
        /// </summary>
        private unsafe DgnPlatform.AngleFormatter* m_native;
        /// <summary>
        /// Marshaller that FreeMarshaller releases from both the Dispose path and the finalizer
        /// path.
        /// </summary>
        unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Raw native pointer that lets other wrappers hand this formatter to native calls, for
        /// example the DirectionFormatter.AngleFormatter setter.
        /// </summary>
        internal unsafe DgnPlatform.AngleFormatter* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Turns on or off the writing out of leading zeros for values less than one.
        /// </summary>
        public unsafe bool LeadingZero
        {
            get
            {
                return Methods.AngleFormatterInterop.GetLeadingZero(m_native);
            }

            set
            {
                Methods.AngleFormatterInterop.SetLeadingZero(m_native, value);
            }
        }

        /// <summary>
        /// Turns on or off the writing out of trailing zeros.
        /// </summary>
        public unsafe bool TrailingZeros
        {
            get
            {
                return Methods.AngleFormatterInterop.GetTrailingZeros(m_native);
            }

            set
            {
                Methods.AngleFormatterInterop.SetTrailingZeros(m_native, value);
            }
        }

        /// <summary>
        /// Used to set or return whether the AngleFormatter will honor negative angle values or treat them as zero.
        /// </summary>
        public unsafe bool AllowNegative
        {
            get
            {
                return Methods.AngleFormatterInterop.GetAllowNegative(m_native);
            }

            set
            {
                Methods.AngleFormatterInterop.SetAllowNegative(m_native, value);
            }
        }

        /// <summary>
        /// Sets or returns the character the AngleFormatter uses to separate the angle value into its integral and fractional parts.
        /// </summary>
        public unsafe char DecimalSeparator
        {
            get
            {
                return Methods.AngleFormatterInterop.GetDecimalSeparator(m_native);
            }

            set
            {
                Methods.AngleFormatterInterop.SetDecimalSeparator(m_native, value);
            }
        }

        /// <summary>
        /// Used to determine which of the different ways that the angle can be interpreted.
        /// </summary>
        public unsafe AngleMode AngleMode
        {
            // The managed and native AngleMode enums are converted by numeric value, so their
            // member values must stay aligned.
            get { return (AngleMode)Methods.AngleFormatterInterop.GetAngleMode(m_native); }
            set { Methods.AngleFormatterInterop.SetAngleMode(m_native, (Bentley.DgnPlatform.AngleMode)value); }
        }

        /// <summary>
        /// Used to determine how precise to display the angle.
        /// </summary>
        public unsafe AnglePrecision AnglePrecision
        {
            // AnglePrecision is converted by numeric value in the same way, so the managed and
            // native members must match one for one.
            get { return (AnglePrecision)Methods.AngleFormatterInterop.GetAnglePrecision(m_native); }
            set { Methods.AngleFormatterInterop.SetAnglePrecision(m_native, (Bentley.DgnPlatform.AnglePrecision)value); }
        }

        /// <summary>
        /// Returns a clone, a new AngleFormatter of the requested class.
        /// </summary>
        public AngleFormatter Clone()
        {
            // Built through the copy constructor, so the clone is a separate wrapper object from
            // this one.
            return new AngleFormatter(this);
        }
        //! Dispose pattern for IDisposable

        /// <summary>
        /// Dispose the AngleFormatter.
        /// </summary>
        /// <param name="disposing">True for a dispose call and false for a finalizer call.</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the marshaller, so a formatter that is never disposed is still
            // released when it is finalized.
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
        /// Dispose the AngleFormatter.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is suppressed, so the finalizer path does
            // not repeat the release.
            GC.SuppressFinalize(this);
        }
    }
}
