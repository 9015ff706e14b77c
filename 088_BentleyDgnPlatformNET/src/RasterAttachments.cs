/*
 * Wraps native raster clipping data for managed callers. RasterClipProperties reports whether a
 * clipping polygon exists and hands out a RasterClipCollection built from the native mask
 * collection and itself. The collection creates a RasterClipEnumerator for each enumeration and
 * passes along the same native collection and properties object. The enumerator yields RasterClip
 * wrappers. Each disposable class sends Dispose() to Dispose(true) and then suppresses
 * finalization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Contains clipping data.
    /// </summary>	
    public partial class RasterClip : IDisposable
    {
        /// <summary>
        /// Native clip that IsValid, Invalidate and Equals all pass to RasterClipManaged.
        /// </summary>
        unsafe private Bentley.DgnPlatform.RasterClip* m_native;
        unsafe private ReleaseMarshaller* m_marshaller;

        internal unsafe Bentley.DgnPlatform.RasterClip* GetNativeP()
        {
            return this.m_native;
        }

        /// <summary>
        /// Returns null only when managed is null and allowNull is true. A null managed with
        /// allowNull false reaches managed.m_native and throws NullReferenceException.
        /// </summary>
        internal unsafe static Bentley.DgnPlatform.RasterClip* GetNativeRasterClipP(RasterClip managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
        {
            if (null == managed && allowNull)
                return null;

            return managed.m_native;
        }

        /// <summary>
        /// Gets whether the clipping mask is valid and up to date.
        /// </summary>
        public unsafe bool IsValid
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return RasterClipManaged.InvokeIsValid(this.m_native); }
        }

        /// <summary>
        /// Forces recalculation of the clipping mask from current clipping settings.
        /// </summary>
        public unsafe void Invalidate()
        {
            RasterClipManaged.InvokeInvalidate (this.m_native);
        }

        /// <summary>
        /// Compares the equality of this object with another clipping data object.
        /// </summary>
        ///<param name="clip">Another clipping data object.</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(RasterClip clip)
        {
            // A null argument compares unequal without any native call. Otherwise the two native
            // pointers are compared by RasterClipManaged.InvokeAreEqual.
            if (null == clip)
                return false;

            bool tmpValue = Bentley.DgnPlatformNET.RasterClipManaged.InvokeAreEqual (this.m_native,
                clip.m_native);

            // Keeps clip reachable until the comparison has returned, since only its native
            // pointer was passed.
            System.GC.KeepAlive(clip);

            return tmpValue;
        }

        /// <summary>
        /// Explicit disposal runs DtorNoFree and finalization runs NativeDispose. The attribute
        /// lets corrupted-state exceptions raised by native code during cleanup be handled in this
        /// method.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DtorNoFree();
            }
            else
            {
                this.NativeDispose();
            }
        }

        /// <summary>
        /// Dispose(true) takes the explicit path, and SuppressFinalize then keeps any finalizer
        /// from running the cleanup a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Provides a enumerator for iterating over the elements of a raster clipping mask.
    /// </summary>	
    public partial class RasterClipEnumerator : IEnumerator<RasterClip>
    {
        unsafe private Bentley.DgnPlatform.RasterClipCollection* m_native;
        /// <summary>
        /// The properties object this enumeration came from; holding it keeps that owner reachable
        /// for as long as the enumerator lives.
        /// </summary>
        private RasterClipProperties m_container;


        /// <summary>
        /// Cleared by Reset together with m_current.
        /// </summary>
        private bool m_haveIndex = false;

        unsafe private Bentley.DgnPlatformNET.RasterClipEnumeratorData* m_data;

        private RasterClip m_current;

        /// <summary>
        /// After Reset, Current returns null until the enumerator moves to an element again.
        /// </summary>
        public virtual void Reset()
        {
            m_haveIndex = false;
            m_current = null;
        }

        //
        // Returns the current RasterClip.
        //
        object System.Collections.IEnumerator.Current
        {
            // Returns the same RasterClip as the typed Current property.
            get
            {
                return m_current;
            }
        }

        public virtual RasterClip Current
        {
            get
            {
                return m_current;
            }
        }

        unsafe private void NativeDispose()
        {
            // NativeDispose and DtorNoFree both free the m_data marshaller through
            // GCHandleUtilities.
            GCHandleUtilities.FreeMarshaller(m_data);
        }

        unsafe private void DtorNoFree()
        {
            GCHandleUtilities.FreeMarshaller(m_data);
        }

        /// <summary>
        /// Both branches free m_data. The disposing branch frees it directly, and the finalizer
        /// branch reaches the same call through DtorNoFree.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                GCHandleUtilities.FreeMarshaller(m_data);
            }
            else
            {
                this.DtorNoFree();
            }
        }

        public void Dispose()
        {
            // Frees through the explicit path, then suppresses finalization so the finalizer
            // branch does not run as well.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A collection of raster clippings.
    /// </summary>	
    public class RasterClipCollection : IEnumerable<RasterClip>
    {
        unsafe private Bentley.DgnPlatform.RasterClipCollection* m_native;
        /// <summary>
        /// Properties object given to each enumerator, so it stays reachable while this collection
        /// or its enumerators are in use.
        /// </summary>
        private RasterClipProperties m_container;

        unsafe internal RasterClipCollection(Bentley.DgnPlatform.RasterClipCollection* peer,
                        RasterClipProperties container)
        {
            m_native = peer;
            m_container = container;
        }

        unsafe internal Bentley.DgnPlatform.RasterClipCollection* GetNativeP()
        {
            return this.m_native;
        }

        /// <summary>
        /// The non-generic enumerator comes from the typed GetEnumerator, so both interfaces
        /// enumerate the same way.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        unsafe public virtual IEnumerator<RasterClip> GetEnumerator()
        {
            // Each call creates a new enumerator with its own current item and data, so separate
            // enumerations do not share a position.
            return new Bentley.DgnPlatformNET.RasterClipEnumerator(m_native, m_container);
        }
    }

    /// <summary>
    /// Contains clipping data.
    /// </summary>	
    public partial class RasterClipProperties : IDisposable
    {
        unsafe private Bentley.DgnPlatform.RasterClipProperties* m_native;
        unsafe private ReleaseMarshaller* m_marshaller;

        unsafe internal Bentley.DgnPlatform.RasterClipProperties* GetNativeP()
        {
            return this.m_native;
        }

        /// <summary>
        /// Gets whether this clip has a clipping polygon.
        /// </summary>
        public unsafe bool HasBoundary
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return RasterClipManaged.InvokeHasPolygon (this.m_native); }
        }

        /// <summary>
        /// Gets the collection of clipping masks.
        /// </summary>
        public unsafe RasterClipCollection GetMaskCollection()
        {
            // The collection is built with this object as its container, so the collection keeps a
            // reference back to these properties.
            return Convert.RasterClipCollectionToManaged(Bentley.DgnPlatformNET.RasterClipManaged.InvokeGetMaskCollection (this.m_native), this);
        }

        /// <summary>
        /// The same split as in RasterClip: explicit disposal runs DtorNoFree, and finalization
        /// runs NativeDispose.
        /// </summary>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DtorNoFree();
            }
            else
            {
                this.NativeDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
