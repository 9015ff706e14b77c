using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;
using DPLib = Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// This clas represents details of a Palette.  It can be associated with a palette embedded in a DWG
    /// </summary>
    public partial class PaletteInfo : IDisposable
        {
        /// <summary>
        /// Pointer to the native palette info; every member forwards to it, so it must stay valid
        /// for this object's lifetime.
        /// </summary>
        unsafe DPLib.PaletteInfo* m_native;
        unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Holds a reference to the owning object so the owner outlives this wrapper's use of
        /// m_native.
        /// </summary>
        object m_container;

        public unsafe DPLib.PaletteInfo* GetNativeP() { return m_native; }

        /// <summary>
        /// The name of the palette
        /// </summary>
        public unsafe string Name
            {
            // Converts the native wide string on each read, so each call returns a new managed
            // string.
            get { return Convert.WStringToManaged(PInvoke.PaletteInfoGetName(m_native)); }
            }
        /// <summary>
        /// Types of palettes
        /// </summary>
        public enum PaletteType
            {
            /// <summary>
            /// MicroStation dgnlib
            /// </summary>
            Dgn = 0,
            /// <summary>
            /// AutoCAD dwg
            /// </summary>
            Pal = 1,
            /// <summary>
            /// Unknown
            /// </summary>
            Other = 2
            };
        /// <summary>
        /// Get/Set the PaletteType
        /// </summary>
        public unsafe PaletteInfo.PaletteType Type
            {
            // Casts the native value straight to PaletteType; a native value outside 0 to 2
            // becomes an unnamed enum value.
            get { return (PaletteInfo.PaletteType)PInvoke.PaletteInfoGetType(m_native); }
            set { PInvoke.PaletteInfoSetType(m_native, (DPLib.PaletteInfo.PaletteType)value); }
            }

        /// <summary>
        /// Compares this palette info with another
        /// </summary>
        public unsafe bool Equals(PaletteInfo rhs, bool testLibrary)
            {
            // A null argument is never equal; the reference check then avoids a native call when
            // comparing an object with itself.
            if (null == rhs)
                {
                return false;
                }
            if (ReferenceEquals(rhs, this))
                {
                return true;
                }
            // testLibrary is forwarded to the native comparison, which decides whether the library
            // moniker takes part.
            bool retval = PInvoke.PaletteInfoEqual(m_native, rhs.m_native, testLibrary);
            GC.KeepAlive(rhs);
            return retval;
            }

        /// <summary>
        /// Copies the source to here.
        /// </summary>
        public unsafe void Copy(PaletteInfo rhs)
            {
            StatusHandler.VerifyNotNull(rhs, "source");
            PInvoke.PaletteInfoCopy(m_native, rhs.m_native);
            GC.KeepAlive(rhs);
            }

        /// <summary>
        /// Gets the DgnDocumentMoniker of the source for this PaletteInfo(can be MicroStation dgnlib or AutoCAD dwg)
        /// </summary>
        /// <returns>( DgnDocumentMoniker ) The DgnDocumentMoniker representing the source of this palette.</returns>
        public unsafe DgnDocumentMoniker GetSource()
            {
            // Passes this wrapper as the owner of the returned moniker so the palette stays alive
            // while the moniker is used.
            return Convert.DgnDocumentMonikerToManaged(PInvoke.PaletteInfoGetSource(m_native), this);
            }

        /// <summary>
        /// Sets the source of this palette.
        /// </summary>
        /// <param name="source">( in ) The DgnDocumentMoniker representing the new source.</param>
        public unsafe void SetSource(DgnDocumentMoniker source)
            {
            // The false argument is forwarded with a null source unchecked.
            DPLib.DgnDocumentMoniker* sourceP = DgnDocumentMoniker.GetNativeDgnDocumentMonikerP(source, false);
            PInvoke.PaletteInfoSetSource(m_native, sourceP);
            GC.KeepAlive(source);
            }

        /// <summary>
        /// Gets the DgnDocumentMoniker of the library, if any, for this PaletteInfo.
        /// </summary>
        public unsafe DgnDocumentMoniker GetLibrary()
            {
            return Convert.DgnDocumentMonikerToManaged(PInvoke.PaletteInfoGetLibrary(m_native), this);
            }

        /// <summary>
        /// Sets the library of this palette.
        /// </summary>
        public unsafe void SetLibrary(DgnDocumentMoniker library)
            {
            DPLib.DgnDocumentMoniker* libraryP = DgnDocumentMoniker.GetNativeDgnDocumentMonikerP(library, false);
            PInvoke.PaletteInfoSetLibrary(m_native, libraryP);
            GC.KeepAlive(library);
            }

        /// <summary>
        /// Releases the resources held by this palette info.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // On Dispose the managed path runs; from a finalizer only the native release runs,
            // because other managed objects may already be gone.
            if (disposing)
                DisposeManaged();
            else
                ReleaseNative();
            }

        /// <summary>
        /// Releases the resources held by this palette info.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // Finalization is suppressed only after the release has completed.
            GC.SuppressFinalize(this);
            }
        }
    }
