using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
#region DSegment3d
/// <summary>
/// Structure representing a single 3D bounded line segment.  
/// The segment is defined by 2 **DPoint3d** end point structures.
/// </summary>
/// <see cref="DSegment1d" />
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct DSegment3d
{
    /// <summary>
    /// The layout is sequential, so the start point followed by the end point fixes the memory
    /// layout seen by interop and serialization. Reordering these fields changes it.
    /// </summary>
    internal DPoint3d mStartPoint;
    internal DPoint3d mEndPoint;
    /// <summary>
    /// Get or set the start point of the segment
    /// </summary>
    public DPoint3d StartPoint
        {
        set { mStartPoint = value; }
        get { return mStartPoint; }
        }
    /// <summary>
    /// Get or set the end point of the segment
    /// </summary>
    public DPoint3d EndPoint
        {
        set { mEndPoint = value; }
        get { return mEndPoint; }
        }
    /// <summary>
    /// Get the 3D length of the segment
    /// </summary>
    public double Length
        {
        get
            {
            return mStartPoint.Distance(mEndPoint);
            }
        }
    /// <summary>
    /// Get the XY-length of the segment
    /// </summary>
    public double LengthXY
        {
        get
            {
            return mStartPoint.DistanceXY(mEndPoint);
            }
        }
    /// <summary>
    /// Get the region as difference of end coordinates in xyz
    /// </summary>
    public DVector3d Extent
        {
        get
            {
            // The direction is end minus start, the same vector used as the first derivative in
            // PointAtFraction.
            DVector3d result = new DVector3d(mStartPoint, mEndPoint);
            return result;
            }
        }

    #region Public Methods
    /// <summary>
    /// Get the coordinates of the start and end point.
    /// </summary>
    /// <param name="x0">x coordinate of start point</param>
    /// <param name="y0">y coordinate of start point</param>
    /// <param name="z0">z coordinate of start point</param>
    /// <param name="x1">x coordinate of end point</param>
    /// <param name="y1">y coordinate of end point</param>
    /// <param name="z1">z coordinate of end point</param>
    public void Get
    (
    [Description("start point x coordinate")] out double x0,
    [Description("start point y coordinate")] out double y0,
    [Description("start point z coordinate")] out double z0,
    [Description("end point x coordinate")] out double x1,
    [Description("end point y coordinate")] out double y1,
    [Description("end point z coordinate")] out double z1
    )
        {
            x0 = mStartPoint.x;
            y0 = mStartPoint.y;
            z0 = mStartPoint.z;
            x1 = mEndPoint.x;
            y1 = mEndPoint.y;
            z1 = mEndPoint.z;
        }

    /// <summary>
    /// Set the coordinates of the start and end point.
    /// </summary>
    /// <param name="x0">x coordinate of start point</param>
    /// <param name="y0">y coordinate of start point</param>
    /// <param name="z0">z coordinate of start point</param>
    /// <param name="x1">x coordinate of end point</param>
    /// <param name="y1">y coordinate of end point</param>
    /// <param name="z1">z coordinate of end point</param>
    public void Set
        (
        [Description("start point x coordinate")] double x0,
        [Description("start point y coordinate")] double y0,
        [Description("start point z coordinate")] double z0,
        [Description("end point x coordinate")] double x1,
        [Description("end point y coordinate")] double y1,
        [Description("end point z coordinate")] double z1
        )
            {
            mStartPoint.x = x0;
            mStartPoint.y = y0;
            mStartPoint.z = z0;
            mEndPoint.x = x1;
            mEndPoint.y = y1;
            mEndPoint.z = z1;
            }

    /// <summary>  
    /// Returns a unit vector in the direction from start point to end point
    /// </summary>
    public DVector3d UnitTangent
        {
        get
            {
            DVector3d result = mEndPoint - mStartPoint;
            // The normalize result is not checked, so a zero-length segment yields whatever
            // TryNormalizeInPlace leaves in the vector.
            result.TryNormalizeInPlace ();
            return result;
            }
        }
    #endregion Public Methods

    #region Constructors
    /// <summary>
    /// Constructor from start and end points.
    /// </summary>
    /// <param name="pointA">first point</param>
    /// <param name="pointB">second point</param>
    [Description("Constructor from start and end points")]
    public DSegment3d
                (
                [Description("Start point")] DPoint3d pointA,
                [Description("End point")] DPoint3d pointB
                )
        {
        mStartPoint = pointA;
        mEndPoint = pointB;
        }

    /// <summary>
    /// Constructor from numeric coordinates of two point.   The z coordinates are set to 0.
    /// </summary>
    /// <param name="ax">x coordinate of start point</param>
    /// <param name="ay">y coordinate of start point</param>
    /// <param name="bx">x coordinate of end point</param>
    /// <param name="by">y coordinate of end point</param>
    [Description("Constructor from xy coordinates of start and end points, both to have z=0")]
    public DSegment3d
        (
        [Description("Start point x")] double ax,
        [Description("Start point y")] double ay,
        [Description("End point x")] double bx,
        [Description("End point y")] double by
        )
        {
        // The two-argument DPoint3d constructor is used here, and per the documentation both
        // points get z = 0.
        DPoint3d start = new DPoint3d(ax,ay);
        mStartPoint = start;
        DPoint3d end = new DPoint3d(bx,by);
        mEndPoint = end;
        }

    /// <summary>
    /// Consructor from numeric coordinates of two points.
    /// </summary>
    /// <param name="ax">x coordinate of start</param>
    /// <param name="ay">y coordinate of start</param>
    /// <param name="az">z coordinate of start</param>
    /// <param name="bx">x coordinate of end</param>
    /// <param name="by">y coordinate of end</param>
    /// <param name="bz">z coordinate of end</param>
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
        DPoint3d start = new DPoint3d(ax, ay, az);
        mStartPoint = start;
        DPoint3d end = new DPoint3d(bx, by, bz);
        mEndPoint = end;
        }

    /// <summary>
    /// Write the structure to a string
    /// </summary>
    [Description("Return an xml string")]
    public override string ToString()
        {
        double ax, ay, az;
        mStartPoint.Get(out ax, out ay, out az);
        double bx, by, bz;
        mEndPoint.Get(out bx, out by, out bz);
        // The coordinates use the default double.ToString, so separators follow the current
        // culture.
        return string.Format("<DSegment3d xyzStart=\"{0}\" xyzEnd=\"{1}\"/>",
            string.Format("{0},{1},{2}", ax.ToString (), ay.ToString (),az.ToString ()),
            string.Format("{0},{1},{2}", bx.ToString(), by.ToString(), bz.ToString())
            );
        }



    #endregion Constructors

    #region Line Segment methods
    /// <summary>
    /// Return the point, the tangent vector, and a zero second derivative vector at a fraction.
    /// </summary>
    /// <param name="fraction">Fractional position where evaluation is to occur.</param>
    /// <param name="derivative1">Computed first derivative vector.</param>
    /// <param name="derivative2">Computed second derivative vector, a zero vector.</param>
    /// <returns>Point on line at fraction u.</returns>
    [Description("Return point and two derivative at fractional position")]
    public DPoint3d PointAtFraction
    (
    [Description("Fractional coordinate.")] double fraction,
    [Description("Computed first derivative.")] out DVector3d derivative1,
    [Description("Computed second derivative.")] out DVector3d derivative2
    )
        {
        // The first derivative is the full chord, end minus start, not a unit vector; its length
        // equals Length. The second derivative is zero because the segment is a straight line.
        derivative1 = new DVector3d(mStartPoint, mEndPoint);
        derivative2 = DVector3d.Zero;
        // fraction 0 gives the start point and 1 gives the end point. Values outside [0, 1]
        // extrapolate along the line.
        return DPoint3d.Add(mStartPoint, derivative1, fraction);
        }


    /// <summary>
    /// Return the point and the tangent vector at a fraction.
    /// </summary>
    /// <param name="fraction">Fractional position where evaluation is to occur.</param>
    /// <param name="derivative1">Computed first derivative vector.</param>
    /// <returns>Point on line at fraction u.</returns>
    [Description("Return point and derivative at fractional position")]
    public DPoint3d PointAtFraction
    (
    [Description("Fractional coordinate.")] double fraction,
    [Description("First derivative vector.")] out DVector3d derivative1
    )
        {
        derivative1 = new DVector3d(mStartPoint, mEndPoint);
        return DPoint3d.Add(mStartPoint, derivative1, fraction);
        }


    /// <summary>
    /// Return the point at a fraction.
    /// </summary>
    /// <param name="fraction">Fractional position where evaluation is to occur.</param>
    /// <returns>Point on line at fraction u.</returns>
    [Description("Return a point at fractional coordinate.")]
    public DPoint3d PointAtFraction
    (
    [Description("Fractional coordinate.")] double fraction
    )
        {
        // Same point as the derivative overloads, computed by interpolating directly between the
        // two endpoints.
        return DPoint3d.Interpolate (mStartPoint, fraction, mEndPoint);
        }


    /// <summary>
    /// Returns linear interpolation fraction where the space point projects onto the segment.
    /// </summary>
    /// <param name="spacePoint">space point.</param>
    /// <returns>fraction where the perpendicular projection crosses the line.</returns>
    [Description("Return fractional coordinate where a point projects to the segment.")]
    public double FractionAtPoint
    (
    [Description("Point to project")] DPoint3d spacePoint
    )
        {
        DVector3d vectorAB;
        vectorAB = new DVector3d (mStartPoint, mEndPoint);
        DVector3d vectorAP;
        vectorAP = new DVector3d (mStartPoint, spacePoint);
        double dot, a, fraction;
        dot = vectorAB.DotProduct (vectorAP);
        a = vectorAB.DotProduct (vectorAB);        
        // This projection is unbounded, so the result can be below 0 or above 1 when the point
        // lies off the ends. For a zero-length segment SafeDivide is given 0.0 as the result.
        Geometry.SafeDivide (out fraction, dot, a, 0.0);
        return fraction;
        }

    /// <summary>
    /// Finds the fraction of the closest point of the segment or infinite line to the space point.
    /// </summary>
    /// <param name="spacePoint">The space point.</param>
    /// <param name="bounded">if true consider only the bounded segment.</param>
    /// <param name="fraction">Fractional coordinate.</param>
    /// <param name="closePoint">closest point on the segment</param>
    [Description("Compute the closest point to a space point, optionally considering only the bounded segment")]
    public void ClosestFractionAndPoint
    (
    [Description("Point to project")] DPoint3d spacePoint,
    [Description("true to consider only the bounded segment."), MarshalAs (UnmanagedType.U1)] bool bounded,
    [Description("Computed fraction.")] out double fraction,
    [Description("Computed point.")] out DPoint3d closePoint
    )
    {
    // A single flag applies the same bound at both ends.
    ClosestFractionAndPoint (spacePoint, bounded, bounded, out fraction, out closePoint);
    }

    /// <summary>
    /// Finds the fraction of the closest point of the segment or infinite line to the space point.
    /// </summary>
    /// <param name="spacePoint">The space point.</param>
    /// <param name="bounded0">if true, force coordinate to be 0 if the segment was crossed outside bounded side.</param>
    /// <param name="bounded1">if true, force coordinate to be 1 if the segment was crossed outside bounded side.</param>
    /// <param name="fraction">Fractional coordinate.</param>
    /// <param name="closePoint">closest point on the segment</param>
    [Description("Compute the closest point to a space point, optionally applying bounds at each end.")]
    public void ClosestFractionAndPoint
    (
    [Description ("Point to project")] DPoint3d spacePoint,
    [Description("true if bounded at 0."), MarshalAs (UnmanagedType.U1)] bool bounded0,
    [Description("true if bounded at 1."), MarshalAs(UnmanagedType.U1)] bool bounded1,
    [Description("Computed fraction.")] out double fraction,
    [Description("Computed point.")] out DPoint3d closePoint
    )
    {
    DVector3d vectorAB = new DVector3d (mStartPoint, mEndPoint);
    DVector3d vectorAP = new DVector3d (mStartPoint, spacePoint);
    double dot, a;
    dot = vectorAB.DotProduct (vectorAP);
    a = vectorAB.DotProduct (vectorAB);
    // fraction = (AB.AP) / (AB.AB). For example, A = (0,0,0), B = (10,0,0), P = (5,3,0) gives 50 /
    // 100 = 0.5. SafeDivide is given 0.0 for the case where AB has zero length.
    Geometry.SafeDivide (out fraction,  dot, a, 0.0);
    // The two ends are clamped independently, so a ray or a half-bounded line is possible. The
    // clamp runs before closePoint is computed so the point always matches the returned fraction.
    if (bounded0 && fraction < 0.0) fraction = 0.0;
    if (bounded1 && fraction > 1.0) fraction = 1.0;
    closePoint = DPoint3d.Add (mStartPoint, vectorAB, fraction);
    }
    
    /// <summary>
    /// Finds the fraction of the closest point of the segment or infinite line to the space point,
    /// using only xy parts.
    /// </summary>
    /// <param name="spacePoint">The space point.</param>
    /// <param name="bounded">if true consider only the bounded segment.</param>
    /// <param name="fraction">Fractional coordinate.</param>
    /// <param name="closePoint">closest point on the segment</param>
    [Description("Compute the closest point to a space point, using only xy parts, and optionally considering only the bounded segment")]
    public void ClosestFractionAndPointXY
    (
    [Description ("Point to project")] DPoint3d spacePoint,
    [Description("true to consider only the bounded segment."), MarshalAs (UnmanagedType.U1)] bool bounded,
    [Description("Computed fraction.")] out double fraction,
    [Description("Computed point.")] out DPoint3d closePoint
    )
        {
        // A single flag applies the same bound at both ends.
        ClosestFractionAndPointXY (spacePoint, bounded, bounded, out fraction, out closePoint);
        }

    /// <summary>
    /// Finds the fraction of the closest point of the segment or infinite line to the space point, using only xy parts.
    /// </summary>
    /// <param name="spacePoint">The space point.</param>
    /// <param name="bounded0">if true, force coordinate to be 0 if the segment was crossed outside bounded side.</param>
    /// <param name="bounded1">if true, force coordinate to be 1 if the segment was crossed outside bounded side.</param>
    /// <param name="fraction">Fractional coordinate.</param>
    /// <param name="closePoint">closest point on the segment</param>
    [Description("Compute the closest point to a space point, using only xy parts, and optionally applying bounds at each end.")]
    public void ClosestFractionAndPointXY
    (
    [Description("Point to project")] DPoint3d spacePoint,
    [Description("true if bounded at 0."), MarshalAs (UnmanagedType.U1)] bool bounded0,
    [Description("true if bounded at 1."), MarshalAs (UnmanagedType.U1)] bool bounded1,
    [Description("Computed fraction.")] out double fraction,
    [Description("Computed point.")] out DPoint3d closePoint
    )
    {
    DVector3d vectorAB = new DVector3d (mStartPoint, mEndPoint);
    DVector3d vectorAP = new DVector3d (mStartPoint, spacePoint);

    double dot, lengthSquared;
    // Only x and y enter the projection, so the fraction minimizes the plan distance.
    dot = vectorAB.DotProductXY (vectorAP);
    lengthSquared = vectorAB.DotProductXY (vectorAB);
    Geometry.SafeDivide (out fraction, dot, lengthSquared, 0.0);
    if (bounded0 && fraction < 0.0) fraction = 0.0;
    if (bounded1 && fraction > 1.0) fraction = 1.0;
    // The point is still interpolated in 3D, so its z follows the segment rather than the space
    // point.
    closePoint = DPoint3d.Add (mStartPoint, vectorAB, fraction);
    }
    #endregion Line Segment methods.

    #region Line Segment intersection methods
    /// <summary>
    /// Calculates the (apparent) intersection point of the xy-projections of two segments.  
    /// <para>A return of false is returned if the two lines are parallel or colinear.</para>
    /// </summary>
    /// <param name="lineA">The first line</param>
    /// <param name="lineB">The second line</param>
    /// <param name="fractionA">Fractional coordinate of intersection on line A.</param>
    /// <param name="fractionB">Fractional coordinate of intersection on line B.</param>
    /// <param name="pointA">Point on line A.</param>
    /// <param name="pointB">Point on line B.</param>
    [Description("Compute (apparent) intersection of xy parts of two segments.  Return false if parallel or colinear.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IntersectXY
    (
    [Description ("First line")] DSegment3d lineA,
    [Description ("second line")] DSegment3d lineB,
    [Description("Fractional coordinate of intersection on line A.")] out double fractionA,
    [Description("Point on line A.")] out DPoint3d pointA,
    [Description("Fractional coordinate of intersection on line B.")] out double fractionB,
    [Description("Point on line B.")] out DPoint3d pointB
    )
        {
        DVector3d vectorAB, vectorCD, vectorAC;
        vectorAB = new DVector3d (lineA.mStartPoint, lineA.mEndPoint);
        vectorCD = new DVector3d (lineB.mStartPoint, lineB.mEndPoint);
        vectorAC = new DVector3d (lineA.mStartPoint, lineB.mStartPoint);
        bool stat;
        // Solves fractionA*AB - fractionB*CD = AC using x and y only, so the crossing is in plan
        // view and z takes no part in it.
        stat = Geometry.Solve2x2 (out fractionA, out fractionB, vectorAB.x, -vectorCD.x, vectorAB.y, -vectorCD.y, vectorAC.x, vectorAC.y);
        // Each point is evaluated on its own line in 3D, so pointA and pointB share x and y at a
        // true crossing but can differ in z. They are still computed when stat is false.
        pointA = DPoint3d.Add (lineA.mStartPoint, vectorAB, fractionA);
        pointB = DPoint3d.Add (lineB.mStartPoint, vectorCD, fractionB);
        return stat;
        }

    /// <summary>
    /// Calculates bounded intersections of two segments in xy plane  That is, they are finite segments but reciprocal 
    /// does an apparent intersection.
    /// </summary>
    /// <param name="tolerance">absolute tolerance for declaring coincident lines, i.e. numerically singular</param>
    /// <param name="segmentA">The first line</param>
    /// <param name="segmentB">The second line</param>
    /// <param name="intervalA">Intersection interval on segment A.</param>
    /// <param name="intervalB">Intersection interval on segment B.</param>
    /// <returns>0, 1 or 2 for disjoint, intersecting, or overlapping; -1 or -2 when the intersection or overlap lies outside the segments</returns>
    public static int IntersectOrOverlapXYBounded
    (
    [Description ("First line")] DSegment3d segmentA,
    [Description ("second line")] DSegment3d segmentB,
    [Description ("absolute tolerance for declaring coincident lines")] double tolerance,
    [Description("fractional interval on line A.")] out DSegment1d intervalA,
    [Description("fractional interval on line B.")] out DSegment1d intervalB
    )
        {
        DSegment1d result;
        DVector3d vectorAB, vectorCD, vectorAC;
        vectorAB = new DVector3d(segmentA.mStartPoint, segmentA.mEndPoint);
        vectorCD = new DVector3d(segmentB.mStartPoint, segmentB.mEndPoint);
        vectorAC = new DVector3d(segmentA.mStartPoint, segmentB.mStartPoint);
        double fA, fB;
        // Same xy system as IntersectXY. A solvable system means the lines are not parallel in
        // plan.
        if (Geometry.Solve2x2(out fA, out fB, vectorAB.x, -vectorCD.x, vectorAB.y, -vectorCD.y, vectorAC.x, vectorAC.y))
            {
            // A single crossing is returned as a zero-length interval [f, f] on each segment.
            result = new DSegment1d (fA, fA);
            intervalA = result;
            result = new DSegment1d(fB, fB);
            intervalB = result;
            // Both ends are inclusive, so a crossing exactly at an endpoint (fraction 0 or 1)
            // counts as a hit. Otherwise the crossing lies on the extended lines and -1 is
            // returned, with the intervals still filled in.
            if (   !(fA < 0.0) && !(fA > 1.0)
                && !(fB < 0.0) && !(fB > 1.0))
                {
                return 1;
                }
            return (-1);
            }
        else
            {
            DPoint3d pointAonB, pointEonB, pointBonA, pointFonA;
            double fractionOfA;
            double fractionOfB;
            double fractionOfE;
            double fractionOfF;
            // Parallel case. The ends of B are projected onto the unbounded line of A, so their
            // fractions may lie outside [0, 1]; the ends of A are projected onto B with both ends
            // clamped.
            segmentA.ClosestFractionAndPointXY(segmentB.mStartPoint, false, false, out fractionOfA, out pointAonB);
            segmentA.ClosestFractionAndPointXY(segmentB.mEndPoint, false, false, out fractionOfB, out pointEonB);
            segmentB.ClosestFractionAndPointXY(segmentA.mStartPoint, true, true, out fractionOfE, out pointBonA);
            segmentB.ClosestFractionAndPointXY(segmentA.mEndPoint, true, true, out fractionOfF, out pointFonA);
            result = new DSegment1d (fractionOfA, fractionOfB);
            intervalA = result;
            DSegment1d fractionOfBonA = new DSegment1d(fractionOfE, fractionOfF);
            intervalB = fractionOfBonA;
            DSegment1d fractionOnA = intervalA;
            // The tolerance is squared once so it can be compared directly with squared distances.
            double tol2 = tolerance * tolerance;
            // This test passes only when each end of segment B lies within tolerance, in plan, of
            // the line of segment A. Parallel segments offset sideways fail it and fall through to
            // the disjoint result.
            if (pointAonB.DistanceSquaredXY (segmentB.mStartPoint) <= tol2
                && pointEonB.DistanceSquaredXY (segmentB.mEndPoint) <= tol2)
                {
                DSegment1d directedOverlapPart, directedAnotherPart;
                // fractionOnA runs from B's start to B's end measured on A, so its direction
                // records whether the two segments point the same way.
                if (fractionOnA.FractionalDirectedOverlapWith01 (out directedOverlapPart, out directedAnotherPart))
                    {
                    intervalA = directedOverlapPart;
                    intervalB = directedAnotherPart;
                    return 2;
                    }
                // -2 means the segments lie along one line but the overlap test on the fraction
                // interval failed.
                return -2;
                }
            // Disjoint parallel segments report zero intervals on both sides.
            result = new DSegment1d (0.0, 0.0);
            intervalA = result;
            result = new DSegment1d (0.0, 0.0);
            intervalB = result;
            return 0;
            }
        }

    /// <summary>
    /// Finds a line segment joining two unbounded lines at their closest approach.  A return of false indicates parallel or colinear lines.
    /// </summary>
    /// <param name="lineA">First space line/segment.</param>
    /// <param name="lineB">Second space line/segment.</param>
    /// <param name="segment">segment joining the lines at closest apparoach.</param>  
    /// <param name="fractionA">fractional coordinate of segment.StartPoint on the first line</param>  
    /// <param name="fractionB">fractional coordinate of segment.EndPoint on the second line</param>  
    [Description("Compute a line segment joining two unbounded lines at their closest approach.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool ClosestApproachSegment
    (
    [Description ("First line")] DSegment3d lineA,
    [Description ("Second line")] DSegment3d lineB,
    [Description ("Computed segment")] out DSegment3d segment,
    [Description ("Fractional coordinate on first line")] out double fractionA,
    [Description ("Fractional coordinate on second line")] out double fractionB
    )
        {
        DPoint3d pointA0, pointA1, pointB0, pointB1;
        // The fractions are zeroed first so they have a value before the solve runs.
        fractionA = fractionB = 0.0;
        DPoint3d resultA;
        DPoint3d resultEnd;
        bool stat = false;
        pointA0 = lineA.mStartPoint;
        pointA1 = lineA.mEndPoint;
        pointB0 = lineB.mStartPoint;
        pointB1 = lineB.mEndPoint;

        DVector3d ray0 = new DVector3d(pointA0, pointA1);
        DVector3d ray1 = new DVector3d(pointB0, pointB1);
        double length0;
        double length1;
        // The rays are normalized so the 2x2 system has 1.0 on its diagonal and arg is the cosine
        // between the lines. The returned lengths are kept so the results can be converted back to
        // fractions.
        length0 = ray0.NormalizeInPlace ();
        length1 = ray1.NormalizeInPlace ();
        double arg;
        double a, b;
        DVector3d C = new DVector3d(pointA0, pointB0);
        // arg near +1 or -1 means the lines are parallel, which is the singular case Solve2x2
        // reports through stat.
        arg = ray0.DotProduct(ray1);
        {
        stat = Geometry.Solve2x2(out a, out b, 1.0,-arg,
                                           arg,-1.0,
                                        C.DotProduct (ray0), C.DotProduct (ray1));
        }

        resultA = DPoint3d.Add(pointA0, ray0, a);
        resultEnd = DPoint3d.Add(pointB0, ray1, b);
        // Dividing by the original lengths turns distances into fractions, e.g. a = 5 along a
        // segment of length 10 gives fractionA = 0.5. This happens even when stat is false, so
        // callers should check the return before trusting the fractions or the segment.
        fractionA = a / length0;
        fractionB = b / length1;
        // and return the computed values !!!
        DSegment3d result;
        result.mStartPoint = resultA;
        result.mEndPoint = resultEnd;
        segment = result;
        return stat;
        }
    #endregion Intersection methods
    } // end of DSegment3d struct
#endregion
} // end of Bentley.GeometryNET namespace
