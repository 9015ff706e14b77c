using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace Bentley.Geometry
{
    /// <summary>
    /// Representation of a line segment
    ///</summary>
    ///<group>Point Groups</group>
    [ComVisible (true)]
    [GuidAttribute ("EB354344-59FB-4761-A957-A09287EF15F8")]
	[Serializable]
    public partial struct  DSegment3d
    {
        /// <summary>
        /// coordinates of first point.
        /// </summary>
        public DPoint3d mStartPoint;
        /// <summary>
        /// coordinates of first=end point
        /// </summary>
        public DPoint3d mEndPoint;
        /// <summary>
        /// property access to start point
        /// </summary>
        [Description("segment start point.")]
        public DPoint3d StartPoint
        {
            [DebuggerStepThrough]
            get { return mStartPoint; }
            [DebuggerStepThrough]
            set { mStartPoint = value; }
        }
        /// <summary>
        /// property access to end point
        /// </summary>
        [Description("segment start point.")]
        public DPoint3d EndPoint
        {
            [DebuggerStepThrough]
            get { return mEndPoint; }
            [DebuggerStepThrough]
            set { mEndPoint = value; }
        }
        /// <summary>
        /// Property access to length of the segment.
        /// </summary>
        [Description("Length of segment.")]
        public double Length
        {
            [DebuggerStepThrough]
            get { return mStartPoint.Distance (ref mEndPoint); }
        }
        /// <summary>
        /// Property accsess to xy length of the segment.
        /// </summary>
        [Description("Length of xy projection of segment.")]
        public double LengthXY
        {
            [DebuggerStepThrough]
            get { return mStartPoint.DistanceXY (ref mEndPoint); }
        }

        /// <summary>
        /// Property access to extent vector (i.e. vector from start to end)
        /// </summary>
        [Description("Vector from start to end.")]
        public DVector3d Extent
        {
            [DebuggerStepThrough]
            get { return new DVector3d (ref mStartPoint, ref mEndPoint); }
        }
        /// <summary>
        /// Property access to unit vector from start towards end.
        /// </summary>
        [Description("Unit vector from start towards end.")]
        public DVector3d UnitTangent
        {
            [DebuggerStepThrough]
            get
            {
                DVector3d result = new DVector3d ();
                result.NormalizedDifferenceOf (ref mEndPoint, ref mStartPoint);
                return result;
            }
        }

        /// <summary>
        /// Create an instance from xy only start and end coordinates
        /// </summary>
        [Description("Constructor from xy coordinates of start and end points, both to have z=0")]
        public DSegment3d
                (
                [Description("Start point x")] double ax,
                [Description("Start point y")] double ay,
                [Description("End point x")] double bx,
                [Description("End point y")] double by
                )
        {
            // The two-argument DPoint3d constructor is used for z = 0, as the constructor's
            // description states.
            this.mStartPoint = new DPoint3d (ax, ay);
            this.mEndPoint = new DPoint3d (bx, by);
        }
        /// <summary>
        /// Create an instance from xyz start and end coordinates
        /// </summary>
        [Description("Consructor from start and end point coordinates.")]
        public DSegment3d
                (
                [Description("Start point x")] double ax,
                [Description("Start point y")] double ay,
                [Description("Start point z")] double az,
                [Description("End point x")] double bx,
                [Description("End point y")] double by,
                [Description("End point z")] double bz
                )
        {
            this.mStartPoint = new DPoint3d (ax, ay, az);
            this.mEndPoint = new DPoint3d (bx, by, bz);
        }
        /// <summary>
        /// return an xml representation
        /// </summary>
        /// <returns></returns>
        [Description("Return an xml string")]
        public override string ToString()
        {
            return String.Format ("<DSegment3d xyzStart=\"{0}\" xyzEnd=\"{1}\"/>",
                    String.Format("{0},{1},{2}",mStartPoint.x.ToString(),mStartPoint.y.ToString(),mStartPoint.z.ToString()),
                    String.Format ("{0},{1},{2}", mEndPoint.x.ToString(), mEndPoint.y.ToString(), mEndPoint.z.ToString()));
        }
        /// <summary>
        /// Return a point at fractional coordinate.   Fraction is NOT bounded.
        /// compute derivatives.
        /// </summary>
        /// <param name="fraction"></param>
        /// <param name="Derivative1"></param>
        /// <param name="Derivative2"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        [Description("Return point and two derivative at fractional position")]
        public DPoint3d PointAtFraction
            (
            [Description("Fractional coordinate.")]
                double fraction,
            [Description("Computed first derivative.")]
                out DVector3d Derivative1,
            [Description ("Computed second derivative.")]
                out DVector3d Derivative2
            )
        {
            Derivative1 = new DVector3d (ref mStartPoint, ref mEndPoint);
            Derivative2 = DVector3d.Zero;
            // The point is start + fraction * (end - start). A straight line has a constant first
            // derivative and a zero second derivative.
            return DPoint3d.FromSumOf(ref mStartPoint, ref Derivative1, fraction);
        }

        /// <summary>
        /// Retrn a point at fractional coordinate.   Fraction is NOT bounded.
        /// Compute first derivative
        /// </summary>
        /// <param name="fraction"></param>
        /// <param name="Derivative1"></param>
        /// <returns></returns>
        [DebuggerStepThrough]
        [Description("Return point and derivative at fractional position")]
        public DPoint3d PointAtFraction
                (
                [Description("Fractional coordinate.")]
                    double fraction,
                [Description("First derivative vector.")]
                    out DVector3d Derivative1
                )
        {
            Derivative1 = new DVector3d (ref mStartPoint, ref mEndPoint);
            return DPoint3d.FromSumOf (ref mStartPoint, ref Derivative1, fraction);
        }
        /// <summary>
        /// Return a point at fractional coordinate
        /// </summary>
        [DebuggerStepThrough]
        [Description("Return a point at fractional coordiante.")]
        public DPoint3d PointAtFraction
            (
            [Description("Fractional coordinate.")]
                double fraction
            )
        {
            // Fractions outside [0,1] extrapolate along the line; for example, 2 gives end + (end
            // - start).
            return DPoint3d.FromInterpolate (ref mStartPoint, fraction, ref mEndPoint);
        }

        /// <summary>
        /// return the fractional coordinate where a point projects onto this line.
        /// </summary>
        [DebuggerStepThrough]
        [Description("Return fractional coordinate where a point projects to the segment.")]
        public double FractionAtPoint
            (
            [Description("Point to project")]
                ref DPoint3d SpacePoint
            )
        {
            double fraction;
            DVector3d ray0 = new DVector3d (ref mStartPoint, ref mEndPoint);
            DVector3d ray1 = new DVector3d (ref mStartPoint, ref SpacePoint);
            // fraction = ((P - A) . (B - A)) / |B - A|^2. A zero-length segment makes the
            // denominator 0, and the result is then 0, the start point.
            Geometry.SafeDivide (out fraction, ray0.DotProduct (ref ray1), ray0.DotProduct (ref ray0), 0.0);
            return fraction;
           }
        /// <summary>
        /// compute the closest point to a space point.
        /// </summary>
        /// <param name="SpacePoint"></param>
        /// <param name="bounded"></param>
        [Description("Compute the closest point to a space point, optionally considering only the bounded segment")]
        public void ClosestFractionAndPoint
                (
                [Description("Point to project")]
                    ref DPoint3d SpacePoint,
                [Description("true to consider only the bounded segment.")]
                    [MarshalAs (UnmanagedType.U1)]
                    bool bounded,
                [Description("Computed fraction.")]
                    out double fraction,
                [Description("Computed point.")]
                    out DPoint3d ClosePoint
                )
        {
            ClosestFractionAndPoint (ref SpacePoint, bounded, bounded, out fraction, out ClosePoint);
        }

        /// <summary>
        /// Compute the closest point to a space point using both end bounds (optionally)
        /// </summary>
        /// <param name="SpacePoint"></param>
        /// <param name="bounded0"></param>
        /// <param name="bounded1"></param>
        /// <param name="fraction"></param>
        /// <param name="ClosePoint"></param>
        [Description("Compute the closest point to a space point, optionally applying bounds at each end.")]
        public void ClosestFractionAndPoint
                (
                [Description("Point to project")]
                ref DPoint3d SpacePoint,
                [Description("true if bounded at 0.")]
                [MarshalAs (UnmanagedType.U1)]
                bool bounded0,
                [Description("true if bounded at 1.")]
                [MarshalAs (UnmanagedType.U1)]
                bool bounded1,
                [Description("Computed fraction.")]
                out double fraction,
                [Description("Computed point.")]
                out DPoint3d ClosePoint
                )
        {
            DVector3d ray0 = new DVector3d (ref mStartPoint, ref mEndPoint);
            DVector3d ray1 = new DVector3d (ref mStartPoint, ref SpacePoint);
            // Same projection as FractionAtPoint. If start and end coincide, this gives fraction 0
            // and ClosePoint = start.
            Geometry.SafeDivide (out fraction, ray0.DotProduct (ref ray1), ray0.DotProduct (ref ray0), 0.0);
            // Each end is clamped on its own, so the segment can be treated as a ray, for example
            // bounded0 true and bounded1 false.
            if (bounded0 && fraction < 0.0)
                fraction = 0.0;
            if (bounded1 && fraction > 1.0)
                fraction = 1.0;
            // The point is rebuilt from the clamped fraction, so ClosePoint always matches the
            // fraction returned.
            DPoint3d result = DPoint3d.FromSumOf (ref mStartPoint, ref ray0, fraction);
            ClosePoint = result;
        }
        /// <summary>
        /// Compute the closest point to a space point, using xy part only (level.
        /// </summary>
        [Description("Compute the closest point to a space point, using only xy parts, and optionally considering only the bounded segment")]
        public void ClosestFractionAndPointXY
                (
                [Description("Point to project")]
                    ref DPoint3d SpacePoint,
                [Description("true to consider only the bounded segment.")]
                [MarshalAs (UnmanagedType.U1)]
                    bool bounded,
                [Description("Computed fraction.")]
                    out double fraction,
                [Description("Computed point.")]
                    out DPoint3d ClosePoint
                )
        {
            ClosestFractionAndPointXY (ref SpacePoint, bounded, bounded, out fraction, out ClosePoint);
        }
        /// <summary>
        /// Compute the closest point to a space point, using xy part only (level.
        /// </summary>
        [Description("Compute the closest point to a space point, using only xy parts, and optionally applying bounds at each end.")]
        public void ClosestFractionAndPointXY
                (
                [Description("Point to project")]
                    ref DPoint3d SpacePoint,
                [Description("true if bounded at 0.")]
                    [MarshalAs (UnmanagedType.U1)]
                    bool bounded0,
                [Description("true if bounded at 1.")]
                    [MarshalAs (UnmanagedType.U1)]
                    bool bounded1,
                [Description("Computed fraction.")]
                    out double fraction,
                [Description("Computed point.")]
                    out DPoint3d ClosePoint
                )
        {
            DVector3d ray0 = new DVector3d (ref mStartPoint, ref mEndPoint);
            DVector3d ray1 = new DVector3d (ref mStartPoint, ref SpacePoint);

            // Only x and y enter the projection, but ClosePoint is computed in full 3D on the
            // segment, so its z is interpolated, not taken from SpacePoint.
            Geometry.SafeDivide (out fraction, ray0.DotProductXY (ref ray1), ray0.DotProductXY (ref ray0), 0.0);
            if (bounded0 && fraction < 0.0)
                fraction = 0.0;
            if (bounded1 && fraction > 1.0)
                fraction = 1.0;
            DPoint3d result = DPoint3d.FromSumOf (ref mStartPoint, ref ray0, fraction);
            ClosePoint = result;
        }


        /// <summary>
        /// Transform the input line.  Return as instance contents.
        /// </summary>
        [Description("Transform the input segment.  Return as instance contents.")]
        public void ProductOf
                (
                [Description ("Transform to apply.")]
                ref DTransform3d transform,
                [Description ("Segment to transform.")]
                ref DSegment3d segment
                )
        {
            this.mStartPoint.ProductOf (ref transform, ref segment.mStartPoint);
            // Each field is read only from segment, so passing this instance as segment is
            // allowed.
            this.mEndPoint.ProductOf (ref transform, ref segment.mEndPoint);
        }
        /// <summary>
        /// Return intersection of xy parts of two segments.
        /// </summary>
        /// <param name="lineA">first line</param>
        /// <param name="lineB">second line</param>
        /// <param name="fractionA">the computed fraction along lineA</param>
        /// <param name="pointA">the computed point on lineA</param>
        /// <param name="fractionB">the computed fraction along lineB</param>
        /// <param name="pointB">the computed point on lineB</param>
        /// <returns>false if parallel or colinear</returns>
        [Description("Compute (apparent) intersection of xy parts of two segments.  Return false if parallel or colinear.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool IntersectXY
                (
                [Description("First line")]
                ref DSegment3d lineA,
                [Description("second line")]
                ref DSegment3d lineB,
                [Description("Fractional coordinate of intersection on line A.")]
                    out double fractionA,
                [Description("Point on line A.")]
                    out DPoint3d pointA,
                [Description("Fractional coordinate of intersection on line B.")]
                    out double fractionB,
                [Description("Point on line B.")]
                    out DPoint3d pointB
                )
        {
            bool boolStat;
            DVector3d vector0 = new DVector3d (ref lineA.mStartPoint, ref lineA.mEndPoint);
            DVector3d vector1 = new DVector3d (ref lineB.mStartPoint, ref lineB.mEndPoint);
            DVector3d vector2 = new DVector3d (ref lineA.mStartPoint, ref lineB.mStartPoint);
            // Solves A0 + fA*dA = B0 + fB*dB in xy, written as fA*dA - fB*dB = B0 - A0. z is
            // ignored, so pointA and pointB can differ in z.
            boolStat = Geometry.Solve2x2
                    (
                    out fractionA,
                    out fractionB,
                    vector0.x, - vector1.x,
                    vector0.y, - vector1.y,
                    vector2.x, vector2.y
                    );
            // The points are built from whatever Solve2x2 left in the fractions, even when it
            // returns false; check the return value before using them.
            DPoint3d dpoint = DPoint3d.FromSumOf (ref lineA.mStartPoint, ref vector0, fractionA);
            pointA = dpoint;
            dpoint = DPoint3d.FromSumOf (ref lineB.mStartPoint, ref vector1, fractionB);
            pointB = dpoint;
            return boolStat;
        }


        /// <summary>
        /// Return a segment from the closest point on the first
        /// infinite line to the closest point on the second infinite line
        /// </summary>
        /// <param name="lineA">first line</param>
        /// <param name="lineB">second line</param>
        /// <param name="segment">Computed segment</param>
        /// <param name="fractionA">the computed fraction along lineA</param>
        /// <param name="fractionB">the computed fraction along lineB</param>
        /// <returns>false if parallel or colinear</returns>
        [Description("Compute a line segment joining two unbounded lines at their closest approach.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool ClosestApproachSegment
                (
                [Description("First line")]
                    ref DSegment3d lineA,
                [Description("Second line")]
                    ref DSegment3d lineB,
                [Description("Computed segment")]
                    out DSegment3d segment,
                [Description("Fractional coordinate on first line")]
                    out double fractionA,
                [Description("Fractional coordinate on second line")]
                out double fractionB
                )
        {
            fractionA = 0.0;
            fractionB = 0.0;
            double lambdaA;
            bool boolStat;
            DVector3d vector0, vector1, vector2;
            double scale0, scale1;
            DPoint3d pointA0 = lineA.mStartPoint;
            DPoint3d pointB0 = lineB.mStartPoint;
            DPoint3d pointA1 = lineA.mEndPoint;
            DPoint3d pointB1 = lineB.mEndPoint;
            DPoint3d dpoint;
            DSegment3d segmentResult;
            vector0 = new DVector3d (ref pointA0, ref pointA1);
            vector1 = new DVector3d (ref pointB0, ref pointB1);
            // The directions are normalized so the system uses unit vectors. The saved lengths
            // turn the resulting distances back into fractions below. A zero-length line makes the
            // division there unsafe.
            scale0 = vector0.NormalizeInPlace ();
            scale1 = vector1.NormalizeInPlace ();
            vector2 = new DVector3d (ref pointA0, ref pointB0);
            double dotABA0 = vector0.DotProduct (ref vector1);
            // Setting the connecting vector perpendicular to both directions gives lambdaA -
            // d*lambdaB = w.u0 and d*lambdaA - lambdaB = w.u1, with d = u0.u1. The determinant d^2
            // - 1 is zero for parallel lines.
            boolStat = Geometry.Solve2x2
                (
                out lambdaA, out fractionB,
                  1.0, - dotABA0,
                dotABA0,    -1.0,
                vector2.DotProduct (ref vector0),
                vector2.DotProduct (ref vector1)
                );
            // lambdaA and fractionB are still distances along the unit vectors here; the division
            // below changes them to fractions. For example, a distance of 5 on a line of length 10
            // gives 0.5.
            dpoint = DPoint3d.FromSumOf (ref pointA0, ref vector0, lambdaA);
            pointA0 = dpoint;
            dpoint = DPoint3d.FromSumOf (ref pointB0, ref vector1, fractionB);
            pointB0 = dpoint;
            fractionA = lambdaA / scale0;
            fractionB = fractionB / scale1;
            segmentResult = new DSegment3d (ref pointA0, ref pointB0);
            segment = segmentResult;
            return boolStat;
        }
    }
}
