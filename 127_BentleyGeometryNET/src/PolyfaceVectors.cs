using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using BC = Bentley.bentley_containers;

namespace Bentley.GeometryNET
    {

    /// <summary>
    /// Specialized data structures for edge codes and a set of vectors.
    /// </summary>
    public class PolyfaceVectors
        {
        private unsafe Bentley.PolyfaceVectors* m_native;

        /// <summary>
        /// enum equivalents to native BlockedVector<int>::IndexAction
        /// </summary>
        public enum IndexAction
            {
            /// <summary>
            /// No index action on reversal (equivalent to native BlockedVectorInt::IndexAction.None)
            /// </summary>
            None = 0,
            /// <summary>
            /// Force indexed entry to be positive on reversal (equivalent to native BlockedVectorInt::IndexAction.ForcePositive)
            /// </summary>
            ForcePositive = 1,
            /// <summary>
            /// Force indexed entry to be negative on reversal (equivalent to native BlockedVectorInt::IndexAction.ForceNegative)
            /// </summary>
            ForceNegative = 2,
            /// <summary>
            /// Negate indexed entry on reversal (equivalent to native BlockedVectorInt::IndexAction.Negate)
            /// </summary>
            Negate = 3,
            }

        /// <summary>
        /// Takes the native peer without copying it. The subclass that supplies the pointer owns
        /// its lifetime; this class never frees it.
        /// </summary>
        protected unsafe PolyfaceVectors(Bentley.PolyfaceVectors* peer)
            {
            m_native = peer;
            }

        /// <summary>
        /// Access native Bentley::PolyfaceVectors pointer.
        /// Allow NULL means ok to pass back NULL without expance.
        /// </summary>
        /// <param name="managed"></param>
        /// <param name="allowNull"></param>
        public static unsafe Bentley.PolyfaceVectors* GetNativePolyfaceVectorsP(PolyfaceVectors managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // A null managed object maps to a null native pointer only when allowNull is true.
            // With allowNull false, a null argument falls through and dereferencing it throws
            // NullReferenceException.
            if (null == managed && allowNull)
                return (Bentley.PolyfaceVectors*)0;
            // Hands out the raw peer pointer. It is valid only while the managed object stays
            // reachable, so callers must keep it alive for as long as they use the pointer.
            return managed.m_native;
            }


        /// <summary>
        /// copy points from this object to another (conditionally constructive)
        /// </summary>
        /// <param name="dest"></param>
        public unsafe void CopyTo (PolyfaceVectors dest)
            {
            BGRANATIVE.BGRA_COPYTO (m_native, dest.m_native);
            // Keeps dest reachable until the native copy has returned, so its finalizer cannot
            // release dest's native peer while BGRA_COPYTO is still writing into it.
            GC.KeepAlive (dest);
            }


        /// <summary>
        /// Enumerates the lxyz array of this object
        /// </summary>
        public unsafe IEnumerable<DPoint3d> Point
            {
            get
                {
                // Every collection property wraps a native blocked vector that lives inside this
                // object. Passing "this" lets the collection hold the owner, so the native storage
                // cannot be finalized while it is being enumerated.
                return new DPoint3dCollection((BC::BlockedVectorDPoint3d*)BGRANATIVE.BGRA_GET_LXYZ (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the lparam array of this object
        /// </summary>
        public unsafe IEnumerable<DPoint2d> Parameter
            {
            get
                {
                return new DPoint2dCollection((BC::BlockedVectorDPoint2d*)BGRANATIVE.BGRA_GET_LPARAM (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the lnorm array of this object
        /// </summary>
        public unsafe IEnumerable<DVector3d> Normal
            {
            get
                {
                return new DVector3dCollection((BC::BlockedVectorDVec3d*)BGRANATIVE.BGRA_GET_LNORM (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the lfsize array of this object
        /// </summary>
        public unsafe IEnumerable<DPoint2d> FaceSize
            {
            get
                {
                return new DPoint2dCollection((BC::BlockedVectorDPoint2d*)BGRANATIVE.BGRA_GET_LFSIZE (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the lporigin array of this object
        /// </summary>
        public unsafe IEnumerable<DPoint2d> ParameterOrigin
            {
            get
                {
                return new DPoint2dCollection((BC::BlockedVectorDPoint2d*)BGRANATIVE.BGRA_GET_LPORIGIN (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the ipoint array of this object
        /// </summary>
        public unsafe IEnumerable<int> PointIndex
            {
            get
                {
                return new Int32Collection((BC::BlockedVectorInt32*)BGRANATIVE.BGRA_GET_IPOINT (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the inorm array of this object
        /// </summary>
        public unsafe IEnumerable<int> NormalIndex
            {
            get
                {
                return new Int32Collection((BC::BlockedVectorInt32*)BGRANATIVE.BGRA_GET_INORM (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the iparam array of this object
        /// </summary>
        public unsafe IEnumerable<int> ParameterIndex
            {
            get
                {
                return new Int32Collection((BC::BlockedVectorInt32*)BGRANATIVE.BGRA_GET_IPARAM (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the ifcol array of this object
        /// </summary>
        public unsafe IEnumerable<int> ColorIndex
            {
            get
                {
                return new Int32Collection((BC::BlockedVectorInt32*)BGRANATIVE.BGRA_GET_IFCOL (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the lIntColor array of this object
        /// </summary>
        public unsafe IEnumerable<uint> IntColor
            {
            get
                {
                return new UInt32Collection((BC::BlockedVectorUInt32*)BGRANATIVE.BGRA_GET_LINTCOLOR (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the lColorTable array of this object
        /// </summary>
        public unsafe IEnumerable<uint> ColorTable
            {
            get
                {
                return new UInt32Collection((BC::BlockedVectorUInt32*)BGRANATIVE.BGRA_GET_LCOLORTABLE (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the DoubleColor array of this object
        /// </summary>
        public unsafe IEnumerable<RgbFactor> DoubleColor
            {
            get
                {
                return new RgbFactorCollection((BC::BlockedVectorRgbFactor*)BGRANATIVE.BGRA_GET_DOUBLECOLOR (m_native), this, true);
                }
            }
        /// <summary>
        /// Enumerates the FloatColor array of this object
        /// </summary>
        public unsafe IEnumerable<FloatRgb> FloatColor
            {
            get
                {
                return new FloatRgbCollection((BC::BlockedVectorFloatRgb*)BGRANATIVE.BGRA_GET_FLOATRGB (m_native), this, true);
                }
            }

        /// <summary>
        /// Clear the (indexed) index arrays.
        /// </summary>
        public unsafe void ClearAllIndexVectors ()
            {
            BGRANATIVE.BGRA_CLEAR_ALLOWEDINDEX (m_native);
            }
        /// <summary>
        /// Clear all data arrays and the corresponding index arrays.
        /// </summary>
        public unsafe void ClearAllVectors ()       // both data and index vectors
            {
            BGRANATIVE.BGRA_CLEAR_ALLVECTORS (m_native);
            }
        /// <summary>
        /// Call TerminateCurrentIndices on all vectors.
        /// </summary>
        public unsafe void TerminateAllActiveIndexVectors ()
            {
            BGRANATIVE.BGRA_TERMINATECURRENTINDICES (m_native);
            }
        /// <summary>
        /// Mark all arrays as allowing indexed  data that matches the arrays in another for indexing.
        /// No data is copied -- the caller is responsible for presenting data arrays with the same indexing in the
        /// same arrangement!!!.
        /// This function (in combination with calls querying index ranges) is primarily used to validate a mesh by checking each
        /// array's IndexRange.
        /// </summary>
        /// <param name="source">
        /// Assume all index arrays have exactly the same indexing pattern as the caller.
        /// </param>
        public unsafe void ActivateVectorsForIndexing (PolyfaceVectors source)
            {
            // Casts this object's peer type to PolyfaceQuery. The native call reads source through
            // the query interface, so only the index layout of source is consulted.
            BGRANATIVE.BGRA_ACTIVATEFORINDEXING (m_native, (Bentley.PolyfaceQuery*)source.m_native);
            // Keeps source reachable until the native call returns; only its raw pointer is
            // passed, and nothing else after this point references the managed object.
            GC.KeepAlive (source);
            }

        /// <summary>
        /// Mark all arrays as allowing indexed edge data that matches the arrays in another for indexing.
        /// No data is copied -- the caller is responsible for presenting data arrays with the same indexing in the
        /// same arrangement!!!.
        /// This function (in combination with calls querying index ranges) is primarily used to validate a mesh by checking each
        /// array's IndexRange.
        /// </summary>
        /// <param name="source">
        /// Assume all index arrays have exactly the same indexing pattern as the caller, but includes extra "terminator" indices for the vlines patterns.
        /// </param>
        public unsafe void ActivateVectorsForPolylineIndexing (PolyfaceVectors source)
            {
            BGRANATIVE.BGRA_ACTIVATEFORLINEINDEXING (m_native, (Bentley.PolyfaceQuery*)source.m_native);
            // Same reasoning as in ActivateVectorsForIndexing: source must outlive the native call
            // that reads through its pointer.
            GC.KeepAlive (source);
            }
        /// <summary>
        /// Copy the status flags for all index arrays from another mesh, matching them by the name of the array pair
        /// (i.e. the first array of (lpoint, ipoint) is the same for this and source).
        /// </summary>
        /// <param name="source">
        /// </param>
        public unsafe void CopyAllActiveFlagsFrom (PolyfaceVectors source)
            {
            BGRANATIVE.BGRA_COPYALL_ACTIVEVECTORFLAGS (m_native, source.m_native);
            // Keeps source alive across the native flag copy, because after its m_native is read
            // nothing else holds a reference to it.
            GC.KeepAlive (source);
            }

        /// <summary>
        ///  Get, or set, the """NumberPerFace value.""". OK for getter to be const -- setting value just
        /// changes internal invalidation logic.
        /// </summary>
        public unsafe uint NumberPerFace
            {
            get
                {
                // Reads through the query interface only. Setting the value goes through the same
                // pointer and, as the summary notes, just changes the invalidation logic.
                return BGRANATIVE.BGRA_GET_NUMBERPERFACE ((Bentley.PolyfaceQuery*)m_native);
                }
            set
                {
                BGRANATIVE.BGRA_SET_NUMBERPERFACE ((Bentley.PolyfaceQuery*)m_native, value);
                }
            }
        /// <summary>
        /// Get, or set, the"TwoSided" flag value. OK for getter to be const -- setting value just
        /// changes internal invalidation logic.
        /// </summary>
        public unsafe bool TwoSided
            {
            // The U1 marshalling makes the native bool travel as a single byte instead of the
            // default four-byte Win32 BOOL. The same applies to every bool return and parameter
            // below.
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // The getter and the setter access the same native two-sided flag, so a value
                // written through the setter is what the getter reports afterwards.
                return BGRANATIVE.BGRA_GET_TWOSIDED ((Bentley.PolyfaceQuery*)m_native);
                }
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                BGRANATIVE.BGRA_SET_TWOSIDED ((Bentley.PolyfaceQuery*)m_native, value);
                }
            }


        /// <summary>
        /// Determine whether edges are paired in all the polygons, so that if the mesh is a single connected surface,
        /// it encloses a volume.
        /// </summary>
        public unsafe bool IsClosedByEdgePairing
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return BGRANATIVE.BGRA_IS_CLOSED ((Bentley.PolyfaceQuery*)m_native);
                }
            }
        /// <summary>
        /// Determine whether there are points indexed by each face.
        /// </summary>
        public unsafe bool HasFacets
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return BGRANATIVE.BGRA_HAS_FACETS ((Bentley.PolyfaceQuery*)m_native);
                }
            }
        /// <summary>
        /// Determine whether all facets have exactly 3 points.
        /// </summary>
        public unsafe bool IsTriangulated
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return BGRANATIVE.BGRA_IS_TRIANGULATED ((Bentley.PolyfaceQuery*)m_native);
                }
            }
        /// <summary>
        /// Determine whether all facets are convex.
        /// </summary>
        public unsafe bool HasConvexFacets
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return BGRANATIVE.BGRA_HAS_CONVEX_FACETS ((Bentley.PolyfaceQuery*)m_native);
                }
            }
        /// <summary>
        /// Reverse the sequence of all index arrays between user-supplied positions, and correct any facet size arrays
        /// that precede and follow.
        /// </summary>
        /// <param name="firstIndexPosition">[in] Index of first entries to change.</param>
        /// <param name="lastIndexPosition">[in] Final entry to change</param>
        /// <param name="normalArrayIndexAction">[in] what to do after reversing the raw normal indices in this range.</param>
        public unsafe void ReverseIndexesOneFace 
                    (
                    uint firstIndexPosition, 
                    uint lastIndexPosition, 
                    IndexAction normalArrayIndexAction
                    )
            {
            // IndexAction is cast straight to the native enum, so its numeric values 0 to 3 must
            // stay in step with BlockedVectorInt::IndexAction. Reordering or renumbering the
            // managed members would silently change which action runs.
            BGRANATIVE.BGRA_REVERSEINDICES_ONE_FACE ((Bentley.PolyfaceQuery*)m_native, firstIndexPosition, lastIndexPosition, (Bentley.BlockedVectorInt.IndexAction)normalArrayIndexAction);
            }
        /// <summary>
        /// Reverse the sequence of the index arrays of all faces, and correct any facet size arrays
        /// that precede and follow.
        /// </summary>
        /// <returns>false if any facets fail consistency check.</returns>
        /// <param name="negateNormals">If true, so negate the next normal for each paired normal index.</param>
        /// <param name="flipMarked">[in] What to do after reversing the raw normal indices in range, for "marked" faces.</param>
        /// <param name="flipUnmarked">[in] what to do after reversing the raw normal indices in range, for "unmarked" faces.</param>
        /// <param name="normalIndexAction">[in] What to do after reversing the raw normal indices.</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool ReverseIndexesAllFaces 
                    (
                    [MarshalAs (UnmanagedType.U1)]bool negateNormals,
                    [MarshalAs (UnmanagedType.U1)]bool flipMarked,
                    [MarshalAs (UnmanagedType.U1)]bool flipUnmarked,
                    IndexAction normalIndexAction
                    )
            {
            // Returns false when any facet fails the native consistency check. The cast of
            // normalIndexAction depends on the same value alignment as in ReverseIndexesOneFace.
            return BGRANATIVE.BGRA_REVERSEINDICES_ALL_FACES ((Bentley.PolyfaceQuery*)m_native, negateNormals, flipMarked, flipUnmarked, (Bentley.BlockedVectorInt.IndexAction)normalIndexAction);
            }
        /// <summary>
        /// Returns the number of facets in the mesh data assuming the fixed-count-per-face structure.
        /// </summary>
        public unsafe uint FacetCount
            {
            get
                {
                // The native count is narrowed to uint with an unchecked cast. Any native value
                // above uint.MaxValue therefore wraps around rather than raising an error.
                return (uint)BGRANATIVE.BGRA_FACET_COUNT ((Bentley.PolyfaceQuery*)m_native);
                }
            }

        /// <summary>
        /// Returns the maximumum absolute value among xyz points.
        /// </summary>
        public unsafe double LargestCoordinate
            {
            get
                {
                return BGRANATIVE.BGRA_LARGEST_COORDINATE ((Bentley.PolyfaceQuery*)m_native);
                }
            }
        }
    }
