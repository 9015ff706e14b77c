/*
 * Wraps native region geometry, made of a graphics point array of loops and a buffer of loop start
 * indices, as a managed IIsmRegion. The constructor takes ownership of both native pointers and
 * caches the solid count. Queries map solid and hole indices to positions in the loop array and
 * turn those loops into curves. Union, Intersection, Subtract and Offset allocate fresh native
 * buffers and run the native operation. On an empty result they free those buffers and return
 * null; otherwise they hand the buffers to a new Region, which then owns them until it is
 * disposed.
 */
using System;
using System.Diagnostics;

using Bentley.bentley_containers;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.ApiImp;
using static IsmGraphicsPointArrayNatives;

namespace Bentley.Structural.Ism.GeometryUtils
    {
    public partial class Region : IIsmRegion, IDisposable
        {
        /// <summary>
        /// Takes ownership of both native buffers, so the caller must not free them afterwards;
        /// Dispose releases them. The solid count is read once here and never refreshed.
        /// </summary>
        public unsafe Region (GraphicsPointArray* gpa, f* startIndices)
            {
            m_gpa = new IntPtr ((void*) gpa);
            m_startIndices = new IntPtr ((void*) startIndices);
            m_solidCount = CountSolids (startIndices);
            }

        unsafe void CleanupUnmanagedResources (bool disposing)
            {
            // Releases only when called with disposing true and while m_gpa is still set; zeroing
            // both pointers afterwards makes a second Dispose a no-op.
            if (disposing && IntPtr.Zero != m_gpa)
                {
                GraphicsPointArray* gpa = (GraphicsPointArray*) m_gpa.ToPointer ();
                void* startIndices = m_startIndices.ToPointer ();

                ISMGraphicsPointArrayFree (gpa);
                Freef ((f*) startIndices);
                m_gpa = IntPtr.Zero;
                m_startIndices = IntPtr.Zero;
                }
            }

        public virtual bool IsEmpty ()
            {
            // A region with no solids, such as one whose start-index buffer yields a count of
            // zero, counts as empty.
            return (m_solidCount < 1);
            }

        public virtual int SolidCount ()
            {
            return m_solidCount;
            }

        public virtual ICurve OuterBoundary (int solidIndex)
            {
            int index = SolidLoopArrayIndex (solidIndex);
            return ParseLoop (index);
            }

        /// <summary>
        /// The first loop of the next solid is used as a bound, and 2 is subtracted from it; the
        /// last solid uses the value from Countf on the start-index buffer instead. Example: if
        /// solid 0 is at loop index 0 and solid 1 is at loop index 3, then 3 - 2 - 0 gives 1 hole.
        /// </summary>
        unsafe int HoleCount (int solidIndex, int solidLoopArrayIndex)
            {
            int nextLoopArrayIndex;

            if (solidIndex == (m_solidCount - 1))
                {
                nextLoopArrayIndex = ((int) Countf ((f*) m_startIndices.ToPointer ())) - 2;
                }
            else
                {
                nextLoopArrayIndex = (SolidLoopArrayIndex (solidIndex + 1)) - 2;
                }

            return (nextLoopArrayIndex - solidLoopArrayIndex);
            }

        /// <summary>
        /// Looks up the solid's loop index first, because the private overload needs it to measure
        /// the distance to the next solid.
        /// </summary>
        public virtual int HoleCount (int solidIndex)
            {
            int solidLoopArrayIndex = SolidLoopArrayIndex (solidIndex);
            return HoleCount (solidIndex, solidLoopArrayIndex);
            }

        public virtual ICurve HoleBoundary (int solidIndex, int holeIndex)
            {
            int index = HoleLoopArrayIndex (solidIndex, holeIndex);
            return ParseLoop (index);
            }

        /// <summary>
        /// A null argument returns this same instance rather than a copy, so disposing the result
        /// also disposes this region.
        /// </summary>
        public virtual unsafe IIsmRegion Union (IIsmRegion withIsmRegion)
            {
            Region region = GetRegion (withIsmRegion);
            if (null == region)
                {
                return this;
                }

            GraphicsPointArray* op1 = (GraphicsPointArray*) m_gpa.ToPointer ();
            GraphicsPointArray* op2 = (GraphicsPointArray*) region.m_gpa.ToPointer ();
            // These new buffers belong to the returned Region, or they are freed below if the
            // result is empty.
            GraphicsPointArray* opResult = ISMGraphicsPointArrayNew ();
            f* opStartIndices = Newf ();

            bool status = ISMGraphicsPointArrayUnion (opResult, opStartIndices, op1, op2);
            // The status is checked only by Debug.Assert, so release builds go straight on to the
            // solid-count test.
            Debug.Assert (true == status);

            if (0 == ISMGraphicsPointArraySolidCount (opResult))
                {
                // empty result has no meaning, so handle it on behalf of the caller:
                ISMGraphicsPointArrayFree (opResult);
                Freef (opStartIndices);
                return null;
                }

            Region unionRegion = new Region (opResult, opStartIndices);
            return unionRegion;
            }

        /// <summary>
        /// Unlike Union and Subtract, a null argument yields null here, since intersecting with
        /// nothing leaves nothing.
        /// </summary>
        public virtual unsafe IIsmRegion Intersection (IIsmRegion withIsmRegion)
            {
            Region region = GetRegion (withIsmRegion);
            if (null == region)
                {
                return null;
                }

            GraphicsPointArray* op1 = (GraphicsPointArray*) m_gpa.ToPointer ();
            GraphicsPointArray* op2 = (GraphicsPointArray*) region.m_gpa.ToPointer ();
            GraphicsPointArray* opResult = ISMGraphicsPointArrayNew ();
            f* opStartIndices = Newf ();

            bool status = ISMGraphicsPointArrayIntersection (opResult, opStartIndices, op1, op2);
            Debug.Assert (true == status);

            if (0 == ISMGraphicsPointArraySolidCount (opResult))
                {
                // empty result has no meaning, so handle it on behalf of the caller:
                ISMGraphicsPointArrayFree (opResult);
                Freef (opStartIndices);
                return null;
                }

            Region unionRegion = new Region (opResult, opStartIndices);
            return unionRegion;
            }

        /// <summary>
        /// Subtracting nothing leaves this region unchanged, so the same instance is returned.
        /// </summary>
        public virtual unsafe IIsmRegion Subtract (IIsmRegion ismRegionToSubtract)
            {
            Region regionToSubtract = GetRegion (ismRegionToSubtract);
            if (null == regionToSubtract)
                {
                return this;
                }

            GraphicsPointArray* op1 = (GraphicsPointArray*) m_gpa.ToPointer ();
            GraphicsPointArray* op2 = (GraphicsPointArray*) regionToSubtract.m_gpa.ToPointer ();
            GraphicsPointArray* opResult = ISMGraphicsPointArrayNew ();
            f* opStartIndices = Newf ();

            bool status = ISMGraphicsPointArraySubtraction (opResult, opStartIndices, op1, op2);
            Debug.Assert (true == status);

            if (0 == ISMGraphicsPointArraySolidCount (opResult))
                {
                // empty result has no meaning, so handle it on behalf of the caller:
                ISMGraphicsPointArrayFree (opResult);
                Freef (opStartIndices);
                return null;
                }

            Region subtractRegion = new Region (opResult, opStartIndices);
            return subtractRegion;
            }

        /// <summary>
        /// Offset accepts only a single solid without holes; any other shape throws before native
        /// memory is touched.
        /// </summary>
        public virtual unsafe IIsmRegion Offset (double offsetDistance)
            {
            if (m_solidCount > 1)
                {
                Debug.Assert (false);
                throw new Exception ("Invalid Region Operation - cannot Offset Region with multiple solids.");
                }

            if (HoleCount(0) > 0)
                {
                Debug.Assert (false);
                throw new Exception ("Invalid Region Operation - cannot Offset Region with holes.");
                }

            GraphicsPointArray* op1 = (GraphicsPointArray*) m_gpa.ToPointer ();
            GraphicsPointArray* opResult = ISMGraphicsPointArrayNew ();

            // The distance is negated before it is passed to the native offset call.
            ISMGraphicsPointArrayOffsetRegionTolerant (opResult, op1, -1.0, 1.6, -offsetDistance, true);

            if (0 == ISMGraphicsPointArraySolidCount (opResult))
                {
                // empty result has no meaning, so handle it on behalf of the caller:
                ISMGraphicsPointArrayFree (opResult);
                return null;
                }

            // The offset call produces no start indices of its own, so they are derived from the
            // resulting point array.
            Region offsetRegion = new Region (opResult, DetermineStartLoopIndices (opResult));
            return offsetRegion;
            }

        /// <summary>
        /// A null argument passes through as null so that each operation can apply its own null
        /// rule. Any IIsmRegion that is not this Region type throws, because the operations need
        /// its native pointer.
        /// </summary>
        static Region GetRegion (IIsmRegion ismRegion)
            {
            if (null == ismRegion)
                {
                return null;
                }

            if (false == (ismRegion is Region))
                {
                throw new Exception ("Argument of type IIsmRegion is not an instance of Region");
                }

            Region region = ismRegion as Region;
            return region;
            }

        /// <summary>
        /// Turns a hole number into a loop-array position after checking it against the solid's
        /// hole count. Hole loops follow their solid's outer loop directly; for example, a solid at
        /// loop index 4 has hole 0 at index 5.
        /// </summary>
        int HoleLoopArrayIndex (int solidIndex, int holeIndex)
            {
            if (holeIndex < 0)
                {
                Debug.Assert (false);
                throw new Exception ("HoleLoopArrayIndex called with a negative holeIndex");
                }

            int solidLoopArrayIndex = SolidLoopArrayIndex (solidIndex);
            int numHoles = HoleCount (solidIndex, solidLoopArrayIndex);
            if (holeIndex > (numHoles - 1))
                {
                Debug.Assert (false);
                throw new Exception ("HoleLoopArrayIndex called with too large a holeIndex");
                }

            int holeLoopArrayIndex = solidLoopArrayIndex + holeIndex + 1;
            return holeLoopArrayIndex;
            }

        /// <summary>
        /// Writes newly allocated buffers through the out pointers. The outer boundary goes in
        /// first and each hole follows, and every curve is closed with a loop-begin mark, so that
        /// loop positions match the solid-then-holes layout assumed by the index methods.
        /// </summary>
        unsafe void CreateGpaData (ICurve outerBoundary, ICurve [] holes, GraphicsPointArray** gpa, f** startIndices)
            {
            *gpa = ISMGraphicsPointArrayNew ();
            *startIndices = Newf ();

            AddGpaData (*gpa, outerBoundary);
            ISMGraphicsPointArrayMarkLoopBegin (*gpa);

            // now add any holes
            if ( null != holes )
                {
                for (int n = 0; n < holes.Length; ++n)
                    {
                    AddGpaData (*gpa, holes [n]);
                    ISMGraphicsPointArrayMarkLoopBegin (*gpa);
                    }
                }

            *startIndices = DetermineStartLoopIndices (*gpa);
            }

        /// <summary>
        /// Sends each curve type to its own overload. A chain adds its primitives one after another
        /// without marking a new loop, so the whole chain forms one loop. An unsupported curve type
        /// throws.
        /// </summary>
        unsafe void AddGpaData (GraphicsPointArray* gpa, ICurve curve)
            {
            if (curve is ILineSegment)
                {
                AddGpaData (gpa, (ILineSegment) curve);
                }
            else if (curve is ILineString)
                {
                AddGpaData (gpa, (ILineString) curve);
                }
            else if (curve is ICircularArc)
                {
                AddGpaData (gpa, (ICircularArc) curve);
                }
            else if (curve is IEllipticArc)
                {
                AddGpaData (gpa, (IEllipticArc) curve);
                }
            else if (curve is ICurveChain)
                {
                ICurveChain chain = (ICurveChain) curve;
                int count = chain.GetCurveCount ();
                foreach (IPrimitiveCurve primitive in chain.Curves ())
                    {
                    AddGpaData (gpa, (ICurve) primitive);
                    }
                }
            else
                {
                Debug.Assert (false);
                throw new Exception ("Unknown ICurve Type \"" + curve.GetType ().ToString () + "\".");
                }
            }

        protected virtual void Dispose (bool disposing)
            {
            CleanupUnmanagedResources (disposing);
            }

        /// <summary>
        /// Releases the native buffers and suppresses finalization, since nothing is left to clean
        /// up.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        #region Private Data Members 

        /// <summary>
        /// Owned native pointers; both are IntPtr.Zero once the region has been disposed.
        /// </summary>
        IntPtr m_gpa;
        IntPtr m_startIndices;
        /// <summary>
        /// Cached at construction and kept as it is after disposal.
        /// </summary>
        int m_solidCount;

        #endregion
        }
    }
