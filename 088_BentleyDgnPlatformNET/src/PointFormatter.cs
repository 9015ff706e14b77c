using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Controls output of point numbers, so they can be displayed to users.
    /// </summary>
    public partial class PointFormatter : IDisposable
    {
        /// <summary>
        /// Native point formatter that the properties below forward to.
        /// </summary>
        private unsafe DgnPlatform.PointFormatter* m_native;

        unsafe ReleaseMarshaller* m_marshaller;
        public unsafe DgnPlatform.PointFormatter* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Gets/sets a flag as to whether the point has 2 or 3 dimensions.
        /// </summary>
        public unsafe bool Is3d
        {
            get
            {
                return Methods.PointFormatterInterop.GetIs3d(m_native);
            }

            set
            {
                Methods.PointFormatterInterop.SetIs3d(m_native,value);
            }
        }

        /// <summary>
        /// Gets or sets the DistanceFormatter for this PointFormatter.
        /// </summary>
        public unsafe DistanceFormatter DistanceFormatter
        {
            get
            {
                // Every read wraps the native distance formatter in a new DistanceFormatter object
                // that the caller should dispose.
                return new DistanceFormatter(Methods.PointFormatterInterop.GetDistanceFormatter(m_native));
            }

            set
            {
                DistanceFormatter distFormatter = value as DistanceFormatter;
                // Only the native pointer of the value is passed on, so the value must be
                // non-null.
                Methods.PointFormatterInterop.SetDistanceFormatter(m_native, distFormatter.GetNativeP());
            }
        }


        /// <summary>
        /// Get or set the auxiliary coordinate system.
        /// <para>
        /// The native non-Dispose()able IAuxCoordSys interface is wrapped by the .Net Dispose()able AuxiliaryCoordinateSystem class in order to control the lifetime.
        /// </para>
        /// </summary>
        public unsafe AuxiliaryCoordinateSystem AuxCoordSys
        {
            // The wrapper receives this formatter as well as the native coordinate system.
            get { return new AuxiliaryCoordinateSystem(Methods.PointFormatterInterop.GetAuxCoordSys(m_native), this); }
            // The value must be non-null, because its native pointer is read directly.
            set { Methods.PointFormatterInterop.SetAuxCoordSys(m_native,value.GetNativeP()); }
        }

        //! Dispose pattern for IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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
        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization after the marshaller has been freed explicitly.
            GC.SuppressFinalize(this);
        }
    }
}
