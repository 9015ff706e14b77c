using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// BsplineCurveProxy sits on top of a bezer server as well as a geometry.  It implements
    /// the curve functions needed from IBsplineCurve.
    /// </summary>
    public class BsplineCurveProxy : GeometryProxy<IBsplineCurve>, IBoundedParametricCurve
        {
        /// <summary>
        /// All curve queries run against this server rather than the wrapped geometry, so both must
        /// describe the same curve.
        /// </summary>
        IBsplineGetIndexedBezier mBezierServer;
        /// <summary> Constructor with geometry and bezier server. </summary>
        public BsplineCurveProxy (IBsplineCurve geometryClient, IBsplineGetIndexedBezier bezierServer) : base (geometryClient)
            {
            mBezierServer = bezierServer;
            }
        /// <summary> Returns the point at fractional position along curve </summary>
        public DPoint3d PointAtFraction (double fraction)
            {
            // Fraction spans the whole curve, 0 at the start and 1 at the end, across all Bezier
            // pieces of the server.
            return Curve.PointAtFraction (mBezierServer, fraction);
            }
        /// <summary> Returns the point and derivative at fractional position along curve </summary>
        public DPoint3d PointAtFraction (double fraction, out DVector3d derivative)
            {
            return Curve.PointAtFraction (mBezierServer, fraction, out derivative);
            }
        /// <summary> Returns the point at fractional position along curve </summary>
        /// <remarks> The same signature (fraction --> point/single derivarive/two derivatives) will be used in many contexts.</remarks>
        public DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            return Curve.PointAtFraction (mBezierServer, fraction, out derivative1, out derivative2);
            }
        /// <summary>Returns the total length of the curve </summary>
        public double Length ()
            {
            return  Curve.Length (mBezierServer);
            }
        /// <summary>Returns the curve length between two fractions.  Numerically integrates over arcs.  Result is positive (increasing fraction) or negative (decreasing).</summary>
        public double Length (double fraction0, double fraction1)
            {
            // Swapping the fractions flips the sign of the result rather than returning the same
            // length.
            return Curve.Length (mBezierServer, fraction0, fraction1);
            }
        /// <summary>Returns the x-y plane length of the curve.</summary>
        public double LengthXY ()
            {
            return  Curve.LengthXY (mBezierServer);
            }
        /// <summary>Returns the x-y plane length of the curve, between two fractions</summary>
        public double LengthXY (double fraction0, double fraction1)
            {
            return Curve.LengthXY (mBezierServer, fraction0, fraction1);
            }

        /// <summary> Invoke a stroke handler with piecewise curve approximations.  </summary>
        public void Stroke (IStrokeOptions options, IStrokeCollector collector)
            {
            // The collector receives the strokes; this call returns nothing itself.
            Curve.Stroke (mBezierServer, options, collector);
            }

        /// <summary> Compute the smoothness code.   -1 for disjoint,0 for break, 1 for C0, 2 for C1.  Continues until no more smoothness at any particular end. </summary>
        public int DegreeOfContinuity ()
            {
            // Codes follow the shared routine: -1 disjoint, 0 break, 1 for C0, 2 for C1, and
            // higher while smoothness continues.
            return Curve.DegreeOfContinuity (mBezierServer);
            }

        /// <summary> Append the intervals over which the curve intersects a plane. </summary>
        public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DInterval1d> intervals)
            {
            // Intervals are appended, so existing entries in the list are kept.
            Curve.AppendPlaneIntersectionIntervals (mBezierServer, plane, intervals);
            }

        // ILinearlyBoundedCurve methods passed through ...
        /// <summary> Return the fraction at any forward or backward distance along a ILinearlyBoundedCurve.  If the curve is less than that distance, return false. </summary>
        /// <param name="startFraction">Starting fractional position</param>
        /// <param name="signedDistance">Arclength distance between two fractional positions.  This may cross discontinuities.</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction)
            {
            // Returns false when the curve runs out before the requested distance is covered.
            return Curve.FractionAtSignedDistance (mBezierServer, startFraction, signedDistance, out resultFraction);
            }
        /// <summary> Return the fraction at any forward or backward distance in the xy-plane.  If the curve is less than that distance, return false. </summary>
        /// <param name="startFraction">Starting fractional position</param>
        /// <param name="signedDistance">Distance between two fractional positions in the xy-plane.  This may cross discontinuities.</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
            {
            return Curve.FractionAtSignedDistanceXY (mBezierServer, startFraction, signedDistance, out resultFraction);
            }

        /// <summary> Compute the closest point on the instance geometry to a given space point. </summary>
        public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            {
            // Both the fraction and the point of the closest location are returned through out
            // parameters.
            Curve.ClosestPoint (mBezierServer, spacePoint, out fraction, out xyz);
            }
        /// <summary> Compute the closest point on the instance geometry to a given space point, measuring only xy parts. </summary>
        public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            {
            // Only x and y count in the distance; the returned point still has its z.
            Curve.ClosestPointXY (mBezierServer, spacePoint, out fraction, out xyz);
            }

        /// <summary> True if the instance is a periodic curve. </summary>
        public bool IsPeriodic ()
            {
            // Periodicity and closure are answered from the server, not from the wrapped
            // geometry's own flags.
            return Curve.IsPeriodic (mBezierServer);
            }

        /// <summary> True if the geometry is closed. </summary>
        public bool IsClosed ()
            {
            // A closed answer here comes only from the bezier server.
            return Curve.IsClosed (mBezierServer);
            }
        }
}
