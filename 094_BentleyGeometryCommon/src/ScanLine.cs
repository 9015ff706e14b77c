/* Declarations file for C# */
using System;
using System.Collections.Generic;
using Bentley.Geometry;
using Bentley.Exceptions;

namespace Bentley.Geometry.Common
    {
    // Implement a horizontal scan line, containing
    //   counts of crossings
    //   counts of vertex hits
    //   counts of vertex hits and edge hits (i.e. a vertex hit
    //         is overladen with edge hit)
    // Any marginal cases take the query out of the scanner only
    // if they are consistent.
    struct ScanLine
        {
        /********************************************************************
         * Private data
         ********************************************************************/
        private int mNumLeft;
        private int mNumRight;
        private int mNumVertexOnScanLine;
        private int mNumEdgeHit;
        private int mNumVertexThisLoop;
        private int mNumVertexTotal;
        private DPoint3d mFirstPoint;
        private DPoint3d mOldPoint;
        private double mOldAltitude;
        private double mTolerance;
        private int mErrors;
        private double mSlope;
        private DPoint3d mRefPoint;
        /********************************************************************
         * Construct scanner at zero slope through a point.
         ********************************************************************/
        public ScanLine(
        DPoint3d refPoint)
            {
            mRefPoint = refPoint;
            mNumLeft = mNumRight = mNumVertexOnScanLine
                = mNumEdgeHit = mNumVertexThisLoop = mNumVertexTotal = 0;
            mOldPoint = mFirstPoint = DPoint3d.Zero;
            mSlope = 0.0;
            mRefPoint = refPoint;
            mOldAltitude = 0.0;
            mTolerance = 1.0e-10;
            mErrors = 0;
            }

        /**************************************************************************
         * Group "Loop level operations"
         * Update counts to account for a pending loop, so the next point tests
         * operate on a new loop.
         **************************************************************************/
        public void NewLoop()
            {
            // Accumulate parity of left and right crossings
            mNumVertexTotal += mNumVertexThisLoop;
            mNumVertexThisLoop = 0;
            }
        public void BadType(IGeometry geometry)
            {
            mErrors++;
            }

        /******************************************************************
         * Group "Introspection"
         * Return true if there are any errors from bad types inside the
         * scanner loops.
         * @return False if not have errors
         ******************************************************************/
        public int Errors {get{ return mErrors;}}
        public bool HasEdgeHits {get{return mNumEdgeHit > 0;}}
        public bool HasVertexHits {get{return mNumVertexOnScanLine > 0;}}
        /******************************************************************
         * Reinitialize
         * @param INPUT slope The slope of the baseline
         ******************************************************************/
        public void ClearAtSlope(double slope)
            {
            // Start a new scan operation at an indicated slope.
            //
            mNumLeft = mNumRight = mNumVertexOnScanLine
                = mNumEdgeHit = mNumVertexThisLoop = mNumVertexTotal = 0;
            mOldPoint = DPoint3d.Zero;
            mSlope = slope;
            mOldAltitude = 0.0;
            mErrors = 0;
            }

        public void ClearAtNewSlope()
            {
            // Builds a new slope from the previous one so that a retry tilts the scan line away
            // from vertices that fell on the old line.
            double aSlope = -mSlope * Math.Sqrt(1.0872323) + Math.Sqrt(0.0138978971);
            ClearAtSlope(aSlope);
            }
        /// <summary>
        /// Return diagnosis of the status of a point test.
        /// </summary>
        /// <returns>In, On, Out, or Unknown if the counts are inconsistent.</returns>
        public InOnOut Analyze()
            {
            // A vertex on the scan line makes the crossing parity ambiguous, so the result is left
            // to a retry at another slope.
            if (mNumVertexOnScanLine > 0)
                return InOnOut.Unknown;
            // Fewer than two vertices in the current loop cannot bound a region.
            if (mNumVertexThisLoop < 2)
                return InOnOut.Unknown;
            if (mNumEdgeHit > 0)
                return InOnOut.On;
            int num_left = mNumLeft & 0x01;
            int num_right = mNumRight & 0x01;
            // For a closed boundary, the crossing parities on the left and right must agree. A
            // mismatch means the input was inconsistent.
            if (num_left != num_right)
                return InOnOut.Unknown;
            // An odd crossing count on each side means inside; an even count means outside.
            if (num_left == 1)
                return InOnOut.In;
            return InOnOut.Out;
            }

        /// <summary>
        /// Return signed function value for a point.  In/on/out
        /// relationship to a boundary is determined by signs of altitude
        /// function.
        /// </summary>
        /// <param name="xyz">Input coordinate.</param>
        /// <returns>Signed altitude relative to the scan line.</returns>
        public double Altitude(ref DPoint3d xyz)
            {
            // This is zero along a line through the reference point. With slope s, a point (1, s)
            // away from the reference sits at altitude 0.
            return xyz.y - mRefPoint.y - (xyz.x - mRefPoint.x) * mSlope;
            }
        /// <summary>
        ///
        ///Test if point detail matches reference (i.e. query) point.
        /// </summary>
        /// <param name="xyz">Input new point.</param>
        /// <returns>Boolean is True if x and y of new point are within tolerance of reference x and y.</returns>
        public bool RecordRefPointHit(ref DPoint3d xyz)
            {
            // Tolerance is tested per axis, so the accepted zone is a square, not a circle.
            if (Math.Abs(xyz.x - mRefPoint.x) <= mTolerance && Math.Abs(xyz.y - mRefPoint.y) <= mTolerance)
                {
                mNumEdgeHit++;
                return true;
                }
            return false;
            }

        public void RecordXCrossing(double x)
            {
            // A crossing within tolerance of the reference x means the query point lies on the
            // boundary; it is counted as an edge hit, not on either side.
            if (x > mRefPoint.x + mTolerance)
                mNumRight++;
            else if (x < mRefPoint.x - mTolerance)
                mNumLeft++;
            else
                mNumEdgeHit++;
            }
        /// <summary>
        /// Record information about hit vertex.
        /// </summary>
        /// <param name="xyz">Vertex point to record.</param>
        /// <returns>Boolean is True if recorded vertex is on the scanline (y is within tolerance of reference y), otherwise False.</returns>
        public bool RecordVertexConditions(ref DPoint3d xyz)
            {
            if (Math.Abs(xyz.y - mRefPoint.y) <= mTolerance)
                {
                mNumVertexOnScanLine++;
                if (Math.Abs(xyz.x - mRefPoint.x) <= mTolerance)
                    mNumEdgeHit++;
                return true;
                }
            return false;
            }

        public void TestDEllipse3d(ref DEllipse3d ellipse)
            {
            // The plane's normal is (-slope, 1, 0), which matches the gradient of Altitude, so the
            // plane cuts the ellipse along the scan line.
            DPlane3d plane = new DPlane3d { mOrigin = mRefPoint, mNormal = new DVector3d(-mSlope, 1.0, 0.0) };
            double[] fractions = new double[2];
            DPoint3d[] points = new DPoint3d[2];
            int numInt;
            DPoint3d P = ellipse.PointAtFraction (0.0);
            DPoint3d Q = ellipse.PointAtFraction (1.0);
            // The start point sets the loop's first or previous point. The end point is tested
            // without an edge from the start, because the ellipse crossings below replace that
            // chord.
            TestPoint (P, true);
            TestPoint (Q, false);
            if (DEllipse3d.Intersect (ref ellipse, ref plane, fractions, points, out numInt))
                {
                for (int i = 0; i < numInt; i++)
                    {
                    // Only intersections within the arc's own fraction range count; crossings on
                    // the rest of the full ellipse are ignored.
                    if (Geometry.FractionInBounds(fractions[i], ParameterExtensionCode.ClampNearestZero))
                        {
                        RecordXCrossing( points[i].x );
                        }
                    }
                }
            }
        /// <summary>
        /// Record information about a point.
        /// Recursion tasks
        ///   1) Compute signed altitude;
        ///   2) Record ref point hit if any;
        ///   Recursion-Case (a) If this is the first point of the loop, store it as
        ///     first and last points.
        ///   Recursion-Case (b) Otherwise, if the *previous* point was a recorded
        ///      vertex hit, and this is the same vertex
        ///      (a) skip this one to avoid double processing all vertex on a curve.
        ///      (b) This point was a surface vertex.  Do NOT diddle with in/out,
        ///             since the vertex is already taken care of.
        ///   Recursion-Case (c) Otherwise, if sign change from last point, compute
        ///      crossing.
        ///   3) Record info about next point.
        ///
        /// </summary>
        /// <param name="xyz">New point.</param>
        /// <param name="considerEdgeFromPriorPoint">Tells whether to consider edge from 
        /// prior point.</param>
        public void TestPoint(
        DPoint3d xyz,
        bool considerEdgeFromPriorPoint)
            {
            double newAltitude = Altitude(ref xyz);
            // A vertex within tolerance of the line is treated as on it. This counts as a vertex
            // hit, and Classify then retries at another slope.
            bool onScanline = Math.Abs(newAltitude) <= mTolerance;
            if (onScanline)
                {
                mNumVertexOnScanLine++;
                if (Math.Abs(xyz.x - mRefPoint.x) <= mTolerance)
                    {
                    mNumEdgeHit++;
                    }
                // mOldAltitude isn't the altitude of the true
                // old point.  It is an intermediate point computed
                // in the edge search!!!
                // A better message might be:
                // "mOldAltitude is already zero" and
                // "The stored oldpoint is on the opposite side of the reference point, and x's are the same"
                if (mOldAltitude == 0.0 && (mRefPoint.x - xyz.x) * (mRefPoint.x - mOldPoint.x) < 0.0)
                    {
                    // Odd oscillation -- both new point and old are on the scanline, but the old one is on the opposite side of the reference point.
                    mNumEdgeHit++;
                    }
                }

            // The first vertex of each loop is kept so FinishLoop can close the loop back to it.
            if (mNumVertexThisLoop++ == 0)
                {
                // save this vertex
                mFirstPoint = xyz;
                }
            else
                {
                if (onScanline)
                    {
                    // Do NOT change sign for vertex on scan line.
                    // Let this handled naturally by mOldAltitude either
                    //    +anything then 0 (crossing == 0)
                    //    -anything then 0 (crossing == 0)
                    // (An apparent crossing of 0 is possible with multiloop and
                    // a bridge or island passing through the collinear vertex)

                    // At disagreement even when crossing is 0:
                    // -3,0                    ==> +1 below/on/above          -1 below/above                  0
                    // -3,0, 0,0                   +1  below/on/on/above          -1   below/above                0
                    // -3,0, 0,0, 0,0              +1  below/on/on/on/above       -1   below/above                0
                    // -3,0, 0,0, 0,0, 0,0,        +1  below/on/on/on/on/above    -1   below/above                0

                    // At agreement, when left and bottom are both 0
                    // -3,0  ==> below                     below       0  0
                    // -3,0, 0,0 ==> below/on              below       0  0
                    // -3,0, 0,0, 0,0 ==> below/on/on      below       0  0
                    // -3,0, 0,0, 0,0, 0,0 ==> below/on/on below       0  0

                    // At agreement, when left and bottom BOTH 1
                    // -3,0  0,-3 ==> below            below on below  0  1
                    // -3,0, 0,0  0,-3                 below on on below  0  1
                    // -3,0, 0,0  0,0  0,-3            below on on on below   0  1
                    // -3,0, 0,0  0,0 0,0  0,-3        below on on on on below   0  1

                    // At agreement when left and bottom BOTH 0
                    // -3,0  3,0 ==> below             above on outside         0  0
                    // -3,0, 0,0  3,0 ==>              below on on above       0  0
                    // -3,0, 0,0  0,0  3,0             below on on on  above    0  0
                    // -3,0, 0,0 0,0 0,0 3,0           below on on on on above    0  0

                    // At agreement when left and bottom BOTH 0
                    // 3,0  -3,0 ==> above             below on outside         0  0
                    // 3,0, 0,0  -3,0 ==>              above  on on below      0  0
                    // 3,0, 0,0 0,0 -3,0               above  on on on below    0  0
                    // 3,0, 0,0 0,0 0,0 -3,0           above  on on on on below    0  0

                    // Notice that the zero steps do not arise from a bug.
                    // without the zero steps the 'crossing' count in the
                    // fourth item (return here) is still 0.
                    newAltitude = 0.0;
                    }
                else if (considerEdgeFromPriorPoint && newAltitude * mOldAltitude < 0.0)
                    {

                    // crossing edge !!!
                    // We know the edge above or below ...
                    double fraction = -mOldAltitude / (newAltitude - mOldAltitude);
                    // Linear interpolation to the zero of altitude. For example, old altitude -1
                    // and new +3 give fraction 0.25 along the edge.
                    double x = mOldPoint.x + fraction * (xyz.x - mOldPoint.x);
                    RecordXCrossing(x);
                    }
                }

            // Always updated, even when the edge was skipped, so the next point compares against
            // this one.
            mOldPoint = xyz;
            mOldAltitude = newAltitude;
            }

        /// <summary>
        /// Close a loop if any vertices are recorded for the loop.
        /// </summary>
        public void FinishLoop()
            {
            // Closes the loop by repeating the first vertex, which tests the closing edge.
            if (this.mNumVertexThisLoop > 0)
                this.TestPoint (this.mFirstPoint, true);
            }

        /******************************************************************
         * Add a linestring to the front of the scanner.
         * @param linestring istring being added; do not mark the loop closed
         ******************************************************************/
        public void TestLineString(ILineString linestring)
            {
            foreach (var xyz in linestring.Points())
                this.TestPoint(xyz, true);
            // NOTE: do not call FinishLoop; Add does not mark the loop closed.
            }
        /******************************************************************
         * Add a polygon object to the front of the state structure. The loop
         * is closed.
         * @param polygon polygon
         ******************************************************************/
        public void TestPolygon(IPolygon polygon)
            {
            // Unlike TestCurveChainAsLoop, this does not call FinishLoop. The closing edge comes
            // from the repeated start point in PointsWithClosure.
            this.NewLoop ();
            foreach (var xyz in ((IPolygonTraversal)polygon).PointsWithClosure())
                this.TestPoint(xyz, true);
            }

        public void TestLineSegment(ILineSegment lineSegment)
            {
            DPoint3d endA, endB;
            lineSegment.GetLineSegment (out endA, out endB);
            this.TestPoint (endA, true);
            this.TestPoint (endB, true);
            }   

        public void TestCircularArc(ICircularArc circularArc)
            {
            DEllipse3d ellipse = Curve.AsDEllipse3d (circularArc);
            TestDEllipse3d (ref ellipse);
            }   

        public void TestEllipticArc(IEllipticArc ellipticArc)
            {
            DEllipse3d ellipse = Curve.AsDEllipse3d (ellipticArc);
            TestDEllipse3d (ref ellipse);
            }   

        public void TestCurveChainAsLoop(ICurveChain chain)
            {
            IEnumerable<ICurve> curves = chain.Curves();
            this.NewLoop ();
            ILineSegment lineSegment;
            ILineString lineString;
            ICircularArc circularArc;
            IEllipticArc ellipticArc;
            foreach (var curve in curves)
                {
                if ((lineSegment = curve as ILineSegment) != null)
                   {
                   this.TestLineSegment (lineSegment);
                   }
                else if ((lineString = curve as ILineString) != null)
                   {
                   this.TestLineString (lineString);
                   }
                else if ((circularArc = curve as ICircularArc) != null)
                   {
                   this.TestCircularArc (circularArc);
                   }
                else if ((ellipticArc = curve as IEllipticArc) != null)
                   {
                   this.TestEllipticArc (ellipticArc);
                   }
                else
                    {
                    this.BadType (curve);
                    }
                }
            // Each chain is closed separately, so holes contribute their own crossings and flip
            // the parity.
            FinishLoop ();
            }
        /******************************************************************
         * Classify a Surface as within, without, or at its boundary.
         ******************************************************************/
        public InOnOut Classify(ISurface surface)
            {
            if (surface == null)
                {
                return InOnOut.Unknown;
                }
            IPolygon polygon = surface as IPolygon;
            ISurfacePatch patch = null;
            if (polygon != null)
                {
                // Slope 0 means a horizontal scan line for the first attempt.
                this.ClearAtSlope(0);
                for (int attempt = 0; attempt < ScanLine.mMaxAttempts; attempt++)
                    {
                    // Add the polygon to and set the scanner to zero slope
                    this.TestPolygon(polygon);
                    if (this.HasEdgeHits)
                        return InOnOut.On;
                    if (!this.HasVertexHits && 0 == this.Errors)
                        return this.Analyze();
                    // Called twice in the polygon branch but once in the patch branch, so the two
                    // branches walk different slope sequences on retries.
                    this.ClearAtNewSlope();
                    this.ClearAtNewSlope();
                    }
                }
            else if ((patch = surface as ISurfacePatch) != null)
                {
                this.ClearAtSlope(0);
                for (int attempt = 0; attempt < ScanLine.mMaxAttempts; attempt++)
                    {
                    // Add the surface patch and set the scanner to zero slope
                    this.TestCurveChainAsLoop (patch.GetExteriorLoop());
                    // Hole loops are added after the exterior, and all crossings are summed, so a
                    // point inside a hole gets even parity and is reported as outside.
                    foreach (var loop in patch.HoleLoops ())
                        this.TestCurveChainAsLoop (loop);

                    if (this.HasEdgeHits)
                        return InOnOut.On;
                    if (!this.HasVertexHits && 0 == this.Errors)
                        return this.Analyze();
                    this.ClearAtNewSlope();
                    }
                }
            // Also reached when every attempt hit a vertex or a bad curve type.
            return InOnOut.Unknown;
            }
        /// <summary>
        /// Upper limit on slope retries before the classification gives up as Unknown.
        /// </summary>
        const int mMaxAttempts = 20;
    };
}
