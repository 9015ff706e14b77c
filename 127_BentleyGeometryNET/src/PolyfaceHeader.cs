using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// A polyface structure.
    /// </summary>
    public partial class PolyfaceHeader : AnyGeometry, IDisposable
        {
        /// <summary>
        /// Enumeration of possible actions for reversing index arrays.
        /// </summary>
        public enum IndexAction
            {
            /// <summary>
            /// No action
            /// </summary>
            None = 0,
            /// <summary>
            /// Ensure positive indices
            /// </summary>
            ForcePositive = 1,
            /// <summary>
            /// Ensure negative indices
            /// </summary>
            ForceNegative = 2,
            /// <summary>
            /// Replace current indices with their negatives
            /// </summary>
            Negate = 3
            }
        #region Unmanaged Wrappers

        /// <summary>
        /// Raw pointer to the native header. A zero value means there is nothing to release, and
        /// every accessor below reads through it without a null check.
        /// </summary>
        internal unsafe NORLANIAPolyfaceHeader* m_native;
        /// <summary>
        /// Marshaller handed back to the native release call together with m_native.
        /// </summary>
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Hands the native header back through its marshaller. It skips the call when the pointer
        /// is zero, so running it on an empty wrapper does nothing.
        /// </summary>
        private unsafe void ReleaseUnmanagedResources()
            {
            NORLANIAPolyfaceHeader* pNative = m_native;
            if (IntPtr.Zero != (IntPtr)pNative)
                {
                NORLANIAPolyfaceHeaderMarshaler.Release (m_marshaller, pNative);
                }
            }


        internal unsafe NORLANIAPolyfaceHeader* GetNativePolyfaceHeaderP () => m_native;

        /// <remarks>If allowNull is true and managed instance is null a NULL pointer is returned.
        /// </remarks>
        public static unsafe IntPtr DereferenceToNative (PolyfaceHeader managed, bool allowNull)
            {
            // A null wrapper maps to a zero pointer only when allowNull is set.
            if (null == managed && allowNull)
                return System.IntPtr.Zero;
            // Reads m_native directly, so the wrapper must be non-null here.
            return WrapperHelper.Wrap (managed.m_native);
            }

        /// <remarks> nativeBits may NOT be null</remarks>
        public static unsafe PolyfaceHeader CreateFromNative (IntPtr nativeBits)
            {
            // The wrapped pointer is unwrapped as a polyface header and a new managed wrapper is
            // built around it.
            return new PolyfaceHeader (WrapperHelper.UnWrapAsPolyfaceHeader (nativeBits));
            }
        #endregion unmanaged wrappers

        #region simple properties

        /// <summary>Collection of Point Coordinates</summary>
        public unsafe IEnumerable<DPoint3d> Point
            {
            // The collection receives the native point array together with this wrapper. Assigning
            // the property writes the given values into the same native array that the getter
            // reads.
            get { return new DPoint3dCollection((NorlaniaCoreGeomBlockedVectorDPoint3dCP)NORLANIAPolyfaceVectorsMarshaler.GetPointOfPolyface (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorDPoint3dCP)NORLANIAPolyfaceVectorsMarshaler.GetPointOfPolyface (m_native)); }
            }


        /// <summary>Collection of Parameter Coordinates</summary>
        public unsafe IEnumerable<DPoint2d> Parameter
            {
            get { return new DPoint2dCollection((NorlaniaCoreGeomBlockedVectorDPoint2dCP)NORLANIAPolyfaceVectorsMarshaler.GetParamOfPolyface (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorDPoint2dCP)NORLANIAPolyfaceVectorsMarshaler.GetParamOfPolyface (m_native)); }
            }

        /// <summary>Collection of Normal Vectors</summary>

        public unsafe IEnumerable<DVector3d> Normal
            {
            get { return new DVector3dCollection((NorlaniaCoreGeomBlockedVectorDVector3dCP)NORLANIAPolyfaceVectorsMarshaler.GetNormalOfPolyface (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorDVector3dCP)NORLANIAPolyfaceVectorsMarshaler.GetNormalOfPolyface (m_native)); }
            }

        /// <summary>Collection of Point Indices</summary>
        public unsafe IEnumerable<int> PointIndex
            {
            // The index arrays can only be read through this wrapper. They are changed through the
            // clear, copy, reverse and triangulate calls below.
            get { return new Int32Collection((BlockedVectorIntP)NORLANIAPolyfaceVectorsMarshaler.GetPointIndexOfPolyface (m_native), this, true); }
            }

        /// <summary>Collection of Normal Indices</summary>
        public unsafe IEnumerable<int> NormalIndex
            {
            get { return new Int32Collection((BlockedVectorIntP)NORLANIAPolyfaceVectorsMarshaler.GetNormalIndexOfPolyface (m_native), this, true); }
            }

        /// <summary>Collection of Parameter Indices</summary>
        public unsafe IEnumerable<int> ParameterIndex
            {
            get { return new Int32Collection((BlockedVectorIntP)NORLANIAPolyfaceVectorsMarshaler.GetParamIndexOfPolyface (m_native), this, true); }
            }

        /// <summary>Collection of Color Indices</summary>
        public unsafe IEnumerable<int> ColorIndex
            {
            get { return new Int32Collection((BlockedVectorIntP)NORLANIAPolyfaceVectorsMarshaler.GetColorIndexOfPolyface (m_native), this, true); }
            }

        /// <summary>Collection of Int Colors</summary>
        public unsafe IEnumerable<uint> IntColor
            {
            get { return new UInt32Collection((NorlaniaCoreGeomBlockedVectorintP)NORLANIAPolyfaceVectorsMarshaler.GetIntColorOfPolyface (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorintP)NORLANIAPolyfaceVectorsMarshaler.GetIntColorOfPolyface (m_native)); }
            }

        /// <summary>Collection of Color Values</summary>
        public unsafe IEnumerable<uint> ColorTable
            {
            get { return new UInt32Collection((NorlaniaCoreGeomBlockedVectorintP)NORLANIAPolyfaceVectorsMarshaler.GetColorTbl (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorintP)NORLANIAPolyfaceVectorsMarshaler.GetColorTbl (m_native)); }
            }

        /// <summary>Collection of Double (0-1) Colors</summary>
        public unsafe IEnumerable<RgbFactor> DoubleColor
            {
            get { return new RgbFactorCollection ((NorlaniaCoreGeomBlockedVectorRgbFactorCP)NORLANIAPolyfaceVectorsMarshaler.GetDblColorOfPolyface (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorRgbFactorCP)NORLANIAPolyfaceVectorsMarshaler.GetDblColorOfPolyface (m_native)); }
            }


        /// <summary>Collection of Double Colors as DVector3d</summary>
        public unsafe IEnumerable<DVector3d> DoubleColorAsDVector3d
            {
            // This reads the same native RgbFactor array as DoubleColor, just viewed as vectors.
            // Writing through either property changes what the other one returns.
            get { return new RgbFactorAsDVector3dCollection ((NorlaniaCoreGeomBlockedVectorRgbFactorCP)NORLANIAPolyfaceVectorsMarshaler.GetDblColorOfPolyface (m_native), this, true); }
            // Each vector is converted into an RgbFactor entry of the native array.
            set { WrapperHelper.DVector3dToNativeRgbFactor (value, (NorlaniaCoreGeomBlockedVectorRgbFactorCP)NORLANIAPolyfaceVectorsMarshaler.GetDblColorOfPolyface (m_native)); }
            }


        /// <summary>Collection of Float (0-1) Colors as FloatRgb</summary>
        public unsafe IEnumerable<FloatRgb> FloatColor
            {
            get { return new FloatRgbCollection ((NorlaniaCoreGeomBlockedVectorFloatRgbCP)NORLANIAPolyfaceVectorsMarshaler.GetFloatColorOfPolyface (m_native), this, true); }
            set { WrapperHelper.ToNative (value, (NorlaniaCoreGeomBlockedVectorFloatRgbCP)NORLANIAPolyfaceVectorsMarshaler.GetFloatColorOfPolyface (m_native)); }
            }

        #endregion simple properties

        #region native array access, count, no copy

        /// <summary>
        /// Clear all arrays except the main point array.
        /// </summary>
        public unsafe void ClearAllIndexVectors ()
            {
            // Passes the whole header, not the vectors view at offset 8 that most members below
            // use.
            PolyfaceVectorsMarshaler.ClearAllIndexVectors (m_native);
            }

        /// <summary>
        /// Clear the point array and all auxiliary data arrays.
        /// </summary>
        public unsafe void ClearAllVectors ()
            {
            PolyfaceVectorsMarshaler.ClearAllVectors (m_native);
            }

        /// <summary>
        /// Clear active flags for point index, plane normal index, param index , and color index. Terminate flags for index arrays.
        /// </summary>
        public unsafe void TerminateAllActiveIndexVectors ()
            {
            PolyfaceVectorsMarshaler.TerminateAllActiveIndexVectors (m_native);
            }

        /// <summary>
        /// Activate vectors for index arrays to match the given source.
        /// </summary>
        public unsafe void ActivateVectorsForIndexing (PolyfaceHeader source)
            {
            // A source whose native pointer is zero is passed on as a null query rather than being
            // dereferenced. The source wrapper itself must still be non-null.
            NORLANIAPolyfaceQuery* qSource =(NORLANIAPolyfaceQuery*) (source.m_native == null ? null
                : NativeFunctions.GetNorlaniaPolyfaceQueryFromPolyfaceHeader (source.m_native));
            PolyfaceVectorsMarshaler.ActivateVectorsForIndexing (m_native, qSource);
            // Keeps the source wrapper reachable until the native call returns. Without this, its
            // finalizer could release the native data while qSource is still in use.
            GC.KeepAlive (source);
            }

        /// <summary>
        /// Activate vectors for index arrays to match the given source.
        /// </summary>
        public unsafe void ActivateVectorsForPolylineIndexing (PolyfaceHeader source)
            {
            NORLANIAPolyfaceQuery* qSource =(NORLANIAPolyfaceQuery*) (source.m_native == null ? null
                : NativeFunctions.GetNorlaniaPolyfaceQueryFromPolyfaceHeader (source.m_native));
            PolyfaceVectorsMarshaler.ActivateVectorsForPolylineIndexing (m_native, qSource);
            GC.KeepAlive (source);
            }

        /// <summary>
        /// Push flags for each active vector, color indices, color table, point, params, normal, num/2sided, normal indices, param indices.
        /// </summary>
        public unsafe void CopyAllActiveFlagsFrom (PolyfaceHeader source)
            {
            // Unlike ActivateVectorsForIndexing, the destination here is the vectors view found 8
            // bytes past the header start.
            NORLANIAPolyfaceQuery* qSource = (NORLANIAPolyfaceQuery*)(source.m_native == null ? null
                : NativeFunctions.GetNorlaniaPolyfaceQueryFromPolyfaceHeader (source.m_native));
            // The vectors view of this header begins 8 bytes into the native object. Every query
            // and setter that takes NORLANIAPolyfaceQuery* or NORLANIAPolyfaceVectors* must use
            // this same offset.
            PolyfaceVectorsMarshaler.CopyAllActiveFlagsFrom ((NORLANIAPolyfaceVectors*)((byte*)m_native + 8), qSource);
            GC.KeepAlive (source);
            }




        /// <summary>
        /// Number of indices per face. It is read through the query view and written through the
        /// vectors view, both at offset 8.
        /// </summary>
        public unsafe uint NumberPerFace
            {
            get { return PolyfaceVectorsMarshaler.NumberPerFace ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            set { PolyfaceVectorsMarshaler.SetNumberPerFace ((NORLANIAPolyfaceVectors*)((byte*)m_native + 8), value); }
            }

        /// <summary>
        /// true if two-sided mesh.  When mesh is two sided, only even lengths are allowed for index vectors.
        /// </summary>
        public unsafe bool TwoSided
            {
            // The native bool is one byte, so it is marshalled as U1 in both directions.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return PolyfaceVectorsMarshaler.TwoSided ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            [param: MarshalAs (UnmanagedType.U1)]
            set { PolyfaceVectorsMarshaler.SetTwoSided ((NORLANIAPolyfaceVectors*)((byte*)m_native + 8), value); }
            }

        /// <summary>
        /// true if this mesh has boundary edge count zero.
        /// </summary>
        public unsafe bool IsClosedByEdgePairing
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return PolyfaceVectorsMarshaler.IsClosedByEdgePairing ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            }

        /// <summary>
        /// true if there is any nonzero-length index array.
        /// </summary>
        public unsafe bool HasFacets
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return PolyfaceVectorsMarshaler.HasFacets ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            }

        /// <summary>
        /// true if all indices are triangles
        /// </summary>
        public unsafe bool IsTriangulated
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return PolyfaceVectorsMarshaler.IsTriangulated ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            }

        /// <summary>
        /// true if every facet is flagged convex at each vertex.
        /// </summary>
        public unsafe bool HasConvexFacets
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return PolyfaceVectorsMarshaler.HasConvexFacets ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            }


        /// <summary>
        /// Reverses the index entries from firstIndexPosition through lastIndexPosition. The
        /// managed IndexAction values 0 to 3 are cast directly to the native enum, so the two enums
        /// must keep the same numbering.
        /// </summary>
        public unsafe void ReverseIndexesOneFace (uint firstIndexPosition, uint lastIndexPosition, IndexAction normalArrayIndexAction)
            {
            PolyfaceVectorsMarshaler.ReverseIndicesOneFace (
                    (NORLANIAPolyfaceQuery*)((byte*)m_native + 8),
                    firstIndexPosition,
                    lastIndexPosition,
                    (IndexActionType)normalArrayIndexAction);
            }

        /// <summary>
        /// Reverse indices on all faces.  Blindly reverses all index arrays.  caller (who knows what is in vertex arrays) must decide whether flipMarked/flipUnmarked are proper.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool ReverseIndexesAllFaces
            (
            bool negateNormals,
            bool flipMarked,
            bool flipUnmarked,
            IndexAction normalIndexAction
            )
            {
            // The flip flags are passed through unchanged. The caller decides which of them apply
            // to the vertex data.
            return PolyfaceVectorsMarshaler.ReverseIndicesAllFaces
                (
                (NORLANIAPolyfaceQuery*)((byte*)m_native + 8),
                negateNormals,
                flipMarked,
                flipUnmarked,
                (IndexActionType)normalIndexAction
                );
            }
        #endregion native array access

        #region queries



        /// <summary>
        /// Count of facets as computed by the native query. It is read-only here.
        /// </summary>
        public unsafe uint FacetCount
            {
            get { return PolyfaceVectorsMarshaler.FacetCount ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            }

        /// <summary>
        /// Largest coordinate as reported by the native query on the vectors view.
        /// </summary>
        public unsafe double LargestCoordinate
            {
            get { return PolyfaceVectorsMarshaler.LargestCoordinate ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8)); }
            }

        /// <summary>
        /// The native style comes back as uint and is cast to MeshStyle, so the numeric values must
        /// match on both sides.
        /// </summary>
        public unsafe MeshStyle GetMeshStyle ()
            {
            return (MeshStyle)PolyfaceVectorsMarshaler.GetMeshStyle ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8));
            }

        public unsafe void SetMeshStyle (MeshStyle meshStyle)
            {
            // The managed MeshStyle is passed as its uint value.
            PolyfaceVectorsMarshaler.SetMeshStyle ((NORLANIAPolyfaceVectors*)((byte*)m_native + 8), (uint)meshStyle);
            }

        #endregion

        #region mutations

        /// <summary>
        /// Clear destination arrays (except main point array) then copy num/2sided flag and all index arrays.
        /// Method fails silently if extents of source data exceed extents of dest data.
        /// </summary>
        public unsafe void CopyTo (PolyfaceHeader dest)
            {
            // The whole headers are passed, not the views at offset 8. Both this header and dest
            // must be non-null.
            PolyfaceVectorsMarshaler.CopyTo (m_native, dest.m_native);
            // Keeps dest alive until the native copy completes.
            GC.KeepAlive (dest);
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool Triangulate ()
            {
            // Returns true only when the native call reports Success. Any other status returns
            // false.
            return BentleyStatus.Success == PolyfaceVectorsMarshaler.Triangulate (m_native);
            }

        /// <summary>
        /// Copy contents from given other to this, MATCHING OR EXCEEDING the other vector's allocations , filling in empties where needed.
        /// </summary>
        public unsafe void CopyFrom (PolyfaceHeader source)
            {
            // A source with a zero native pointer is passed on as a null query. The source wrapper
            // itself must still be non-null.
            NORLANIAPolyfaceQuery* qSource = (NORLANIAPolyfaceQuery*)(source.m_native == null ? null
                    : NativeFunctions.GetNorlaniaPolyfaceQueryFromPolyfaceHeader (source.m_native));
            PolyfaceVectorsMarshaler.CopyFrom (m_native, qSource);
            GC.KeepAlive (source);
            }

        /// <summary>
        /// Create a PolyfaceHeader with no indices and no data arrays.
        /// </summary>
        /// <returns> New PolyfaceHeader with all data arrays cleared. Ready to use again.</returns>
		public static new PolyfaceHeader New ()
		{
			// The header starts with no indices and no data arrays.
			return new PolyfaceHeader();
		}

        /// <summary>
        /// Return a tolerance that seems reasonable given the average edge length of the mesh.
        /// Do not place too much faith in this value as "correct".
        /// </summary>
        public unsafe double TightTolerance ()
			{
            return PolyfaceVectorsMarshaler.TightTolerance ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8));
			}

        /// <summary>
        /// Return a tolerance that seems reasonable given the average edge length of the mesh.
        /// This is 3 times the TightTolerance, and seems to work reasonably well for mesh maintenance at the VuPoint level.
        /// Somewhat less "tight" meshes may call for selecting your own multiple of TightTolerance.
        /// </summary>
        public unsafe double MediumTolerance ()
			{
            return PolyfaceVectorsMarshaler.MediumTolerance ((NORLANIAPolyfaceQuery*)((byte*)m_native + 8));
			}
        /// <summary>
        /// Trim variable size vectors back to exact required length
        /// </summary>
        public unsafe void Compress ()
            {
            PolyfaceVectorsMarshaler.Compress (m_native);
            }
        #endregion mutations
        /// <summary>
        /// Clears dest first, then adds one new wrapper for each native header pointer, in order.
        /// An empty source leaves dest empty.
        /// </summary>
        private static unsafe void NativeToManaged (NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderPtrCR source, IList<PolyfaceHeader> dest)
            {
            dest.Clear ();
            for (uint i = 0; i < BentleyApi.Dgn.NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderP.Size (source); i++)
                {
                dest.Add (new PolyfaceHeader (NORLANIAPolyfaceHeader.GetPolyfaceHeaderCP (BentleyApi.Dgn.NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderP.GetCPtr (source, i))));
                }
            }

        /// <summary>
        /// With disposing true only the managed release runs. The native release happens on the
        /// finalizer path, when disposing is false.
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
        /// Release the native polyface.
        /// </summary>
        public void Dispose ()
            {
            // Finalization is suppressed after the explicit dispose runs.
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        }
    }
