using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Iterator for walking across the individual facets of a PolyfaceHeader.
    /// Caller constructs with respect to a specific polyface via various constructors.
    /// </summary>
    public partial class PolyfaceVisitor : IDisposable
        {
        #region Unmanaged Wrappers

        /// <summary>
        /// Raw pointer to the native visitor. A zero value means there is nothing to release.
        /// </summary>
        internal unsafe NORLANIAPolyfaceVisitor* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe PolyfaceVisitor (NORLANIAPolyfaceVisitor* nativeP)
            {
            RegisterNativePointer (nativeP);
            }

        /// <summary>
        /// Extracts the visitor pointer from a ref-counted native object and registers it with this
        /// wrapper.
        /// </summary>
        internal unsafe PolyfaceVisitor (RefCountedPtr.IRefCounted* nativePtr)
			{
            RegisterNativePointer (NORLANIAPolyfaceVisitorMarshaler.GetPolyfaceVisitorP (nativePtr));
			}


        /// <summary>
        /// The release call is skipped when the pointer is zero, so running it more than once on an
        /// empty wrapper does nothing.
        /// </summary>
        private unsafe void ReleaseUnmanagedResources ()
            {
            NORLANIAPolyfaceVisitor* pNative = m_native;
            if (IntPtr.Zero != (IntPtr)pNative)
                {
                NORLANIAPolyfaceVisitorMarshaler.Release (m_marshaller, pNative);
                }

            }


        internal static unsafe NORLANIAPolyfaceVisitor* GetNativePolyfaceVisitorP (PolyfaceVisitor managed, bool allowNull)
            {
            // A null wrapper yields a zero pointer only when allowNull is set. Otherwise the
            // wrapper must be non-null.
            if (null == managed && allowNull)
                return (NORLANIAPolyfaceVisitor*)IntPtr.Zero;
            return managed.m_native;
            }

        internal unsafe NORLANIAPolyfaceVisitor* GetNativePolyfaceVisitorP () => m_native;

        internal static unsafe IntPtr DereferenceToNative (PolyfaceVisitor managed, bool allowNull)
            {
            if (null == managed && allowNull)
                return System.IntPtr.Zero;
            return WrapperHelper.Wrap (managed.m_native);
            }

        internal static unsafe PolyfaceVisitor CreateFromNative (IntPtr nativeBits)
            {
            return new PolyfaceVisitor (WrapperHelper.UnWrapAsPolyfaceVisitor (nativeBits));
            }
        #endregion unmanaged wrappers

        #region simple properties

        /// <summary>
        /// Set and get the wrap count (i.e. number of vertex facets to return).  USUALLY, this will be 1,
        /// but many applications will want 2 returns (e.g. wireframe rendering) or 3 (e.g. barycentric computations);
        /// this automatic wraparound avoids collection and use of return values from the various ...FollowingIndex() functions.
        /// </summary>
        public unsafe uint NumberWrap
            {
            // Controls how many leading vertices are repeated at the end of each facet's arrays.
            // For example, with a wrap of 1, a triangle's point array holds 4 entries with the
            // first point repeated.
            get { return PolyfaceVisitorMarshaler.NumberWrap (m_native); }
            set { PolyfaceVisitorMarshaler.SetNumberWrap (m_native, value); }
            }

        /// <summary>The facet's coordinates, in terms of NumberWrap</summary>
        public unsafe IEnumerable<DPoint3d> Point
            {
            // The facet arrays are rebuilt on every advance, so values read from this collection
            // describe only the current face.
            get { return new DPoint3dCollection ((NorlaniaCoreGeomBlockedVectorDPoint3dCP)NORLANIAPolyfaceVisitorMarshaler.GetPointOfPolyface (m_native), this, true); }
            }

        /// <summary>The facet's parameters, in terms of NumberWrap</summary>
        public unsafe IEnumerable<DPoint2d> Parameter
            {
            get { return new DPoint2dCollection ((NorlaniaCoreGeomBlockedVectorDPoint2dCP)NORLANIAPolyfaceVisitorMarshaler.GetParamOfPolyface (m_native), this, true); }
            }

        /// <summary>The facet's normals, in terms of NumberWrap</summary>
        public unsafe IEnumerable<DVector3d> Normal
            {
            get { return new DVector3dCollection ((NorlaniaCoreGeomBlockedVectorDVector3dCP)NORLANIAPolyfaceVisitorMarshaler.GetNormalOfPolyface (m_native), this, true); }
            }

        /// <summary>The facet's int color values, in terms of NumberWrap</summary>
        public unsafe IEnumerable<uint> IntColor
            {
            get { return new UInt32Collection ((NorlaniaCoreGeomBlockedVectorintP)NORLANIAPolyfaceVisitorMarshaler.GetIntColor (m_native), this, true); }
            }

        /// <summary>The facet's color table values, in terms of NumberWrap</summary>
        public unsafe IEnumerable<uint> ColorTable
            {
            get { return new UInt32Collection ((NorlaniaCoreGeomBlockedVectorintP)NORLANIAPolyfaceVisitorMarshaler.GetColorTbl (m_native), this, true); }
            }

        /// <summary> The facet's double color values, in terms of NumberWrap</summary>        
        public unsafe IEnumerable<RgbFactor> DoubleColor
            {
            get { return new RgbFactorCollection ((NorlaniaCoreGeomBlockedVectorRgbFactorCP)NORLANIAPolyfaceVisitorMarshaler.GetDoubleColorOfPolyface (m_native), this, true); }
            }

        /// <summary>The facet's float color values as FloatRgb, in terms of NumberWrap</summary>
        public unsafe IEnumerable<FloatRgb> FloatColor
            {
            get { return new FloatRgbCollection ((NorlaniaCoreGeomBlockedVectorFloatRgbCP)NORLANIAPolyfaceVisitorMarshaler.GetFloatColorOfPolyface (m_native), this, true); }
            }

        #endregion simple properties


        #region queries

        public unsafe void Reset ()
            {
            // Moves the visitor back to its start so that the next AdvanceToNextFace returns the
            // first face.
            PolyfaceVisitorMarshaler.Reset (m_native);
            }

        /// <summary>
        /// Return true if new loop exists.  This reflects a change in the face done by the marker
        /// at the end of the read index list.  If there are multiple loops on the face, you really
        /// need to walk the face outside this iterator to identify the different loops.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool AdvanceToNextFace ()
            {
            // Returns false once no faces remain. Typical use is while (AdvanceToNextFace())
            // followed by reading the face arrays.
            return PolyfaceVisitorMarshaler.AdvanceToNextFace (m_native);
            }

        /// <summary>
        /// Get the number of facet vertices, assuming their indices were identified by the caller.
        /// </summary>
        public unsafe uint NumberEdgesThisFace ()
            {
            // Counts vertices without the NumberWrap repeats.
            return PolyfaceVisitorMarshaler.NumberEdgesThisFace (m_native);
            }
        #endregion queries

        #region mutations

        /// <summary>
        /// Compress "close points" by tolerance, updating ALL pointers (parallel, param, normal, aux) and by geometric average.
        /// </summary>
        public unsafe void CompressClosePoints (double tolerance)
            {
            // The tolerance is in the mesh's coordinate units. TightTolerance or MediumTolerance
            // from the header give a suitable scale.
            PolyfaceVisitorMarshaler.CompressClosePoints (m_native, tolerance);
            }

        #endregion mutations

        /// <summary>
        /// With disposing true only the managed release runs. The native visitor is released on the
        /// finalizer path.
        /// </summary>
        protected virtual void Dispose (bool disposing)
            {
            if (disposing)
                {
                ReleaseManagedResources ();
                }
            else
                {
                ReleaseUnmanagedResources ();
                }
            }

        /// <summary>
        /// Release the native visitor.
        /// </summary>
        public void Dispose ()
            {
            // Finalization is suppressed after the explicit dispose runs.
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        }
    }
