using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Controls output of direction numbers, so they can be displayed to users.
    /// </summary>
    public partial class DirectionFormatter : IDisposable
    {
        /// <summary>
        /// Native direction formatter that every property below forwards to.
        /// </summary>
        private unsafe DgnPlatform.DirectionFormatter* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// GetNativeP
        /// </summary>
        public unsafe DgnPlatform.DirectionFormatter* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Gets a flag as to whether to add true north or not.
        /// </summary>
        public unsafe bool AddTrueNorth
        {
            get
            {
                return Methods.DirectionFormatterInterop.GetAddTrueNorth(m_native);
            }

            set
            {
                Methods.DirectionFormatterInterop.SetAddTrueNorth(m_native, value);
            }
        }

        /// <summary>
        /// The true north value that is applied to the direction value when AddTrueNorth is true.
        /// </summary>
        public unsafe double TrueNorthValue
        {
            get
            {
                return Methods.DirectionFormatterInterop.GetTrueNorthValue(m_native);
            }

            set
            {
                Methods.DirectionFormatterInterop.SetTrueNorthValue(m_native, value);
            }
        }

        /// <summary>
        /// The base direction defaults to zero. 
        ///<para>
        /// If you want the direction output to be relative to some other direction than east then that direction 
        /// can be entered here.
        ///</para>
        /// </summary>
        public unsafe double BaseDirection
        {
            get
            {
                // The managed name BaseDirection maps onto the native base angle accessors.
                return Methods.DirectionFormatterInterop.GetBaseAngle(m_native);
            }

            set
            {
                Methods.DirectionFormatterInterop.SetBaseAngle(m_native, value);
            }
        }

        /// <summary>
        /// Gets/sets a flag as to whether the formatter will interpret directions as clockwise or counter-clockwise.
        /// </summary>
        public unsafe bool Clockwise
        {
            get
            {
                return Methods.DirectionFormatterInterop.GetClockwise(m_native);
            }

            set
            {
                Methods.DirectionFormatterInterop.SetClockwise(m_native,value);
            }
        }

        /// <summary>
        /// When true, include spaces in the output if in Bearing mode.
        /// </summary>
        public unsafe bool BearingSpaces
        {
            get
            {
                return Methods.DirectionFormatterInterop.GetBearingSpaces(m_native);
            }

            set
            {
                Methods.DirectionFormatterInterop.SetBearingSpaces(m_native,value);
            }
        }

        /// <summary>
        /// A DirectionFormatter and an AngleFormatter work in tandem.
        /// They must be compatible.
        /// </summary>
        public unsafe AngleFormatter AngleFormatter
        {
            get
            {
                // Every read creates a new AngleFormatter wrapper around the native pointer.
                // Callers own that wrapper and should dispose it.
                return new AngleFormatter(Methods.DirectionFormatterInterop.GetAngleFormatter(m_native));
            }

            set
            {
                // Only the native pointer of the given formatter is passed on, so the value must
                // be non-null.
                var angleFormatter = (value as AngleFormatter);
                Methods.DirectionFormatterInterop.SetAngleFormatter(m_native, angleFormatter.GetNativeP());
            }
        }

        /// <summary>
        /// The output direction mode.
        /// </summary>
        public unsafe DirectionMode DirectionMode
        {
            // DirectionMode is converted by numeric value, so the managed and native enums must
            // keep the same member values.
            get { return (DirectionMode)Methods.DirectionFormatterInterop.GetFormat(m_native); }
            set { Methods.DirectionFormatterInterop.SetFormat(m_native, (Bentley.DgnPlatform.DirectionMode)value); }
        }

        /// <summary>
        /// Clone this DirectionFormatter.
        /// </summary>
        /// <returns>a clone, a new DirectionFormatter of the requested class.</returns>
        public DirectionFormatter Clone()
        {
            return new DirectionFormatter(this);
        }
        //! Dispose pattern for IDisposable

        /// <summary>
        /// Dispose the DirectionFormatter.
        /// </summary>
        /// <param name="disposing">True for a dispose call and false for a finalizer call.</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both the dispose path and the finalizer path release the marshaller.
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
        /// Dispose the DirectionFormatter.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization means the finalizer path does not release the marshaller a
            // second time.
            GC.SuppressFinalize(this);
        }
    }
}
