using System;

namespace Bentley.Geometry
{
/// <summary>
/// 2 dimensional range.
/// </summary>
[Serializable()] [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
public partial struct DRange2d
{
/// <summary>
/// Invariant for a usable range: low &lt;= high on each axis; the null state inverts both so that
/// any first Extend sets low and high to that point.
/// </summary>
private DPoint2d low;
private DPoint2d high;
///<summary>Range which is NULL (some range methods initialize to this)</summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")] public static DRange2d NullRange = new DRange2d (double.MaxValue, double.MinValue);
/// <summary>
/// Range whose almost-all-encompassing coordinates could conceivably be useful as a start in range arithmetic.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")] public static DRange2d InfiniteRange = new DRange2d (double.MinValue, double.MaxValue);
/// <summary>
/// Shared by NullRange and InfiniteRange: the same value goes to both axes of low and both axes of
/// high.
/// </summary>
private DRange2d (double aLow, double aHigh)
    {
    low.x = aLow;
    low.y = aLow;
    high.x = aHigh;
    high.y = aHigh;
    }
#region constructors
/// <summary>
/// Fields are stored as given; nothing sorts the limits, so passing xLow &gt; xHigh gives a range
/// that IsEmpty reports as empty.
/// </summary>
private DRange2d (double xLow, double yLow, double xHigh, double yHigh)
    {
    low.x = xLow;
    low.y = yLow;
    high.x = xHigh;
    high.y = yHigh;
    }
#endregion


///<summary>Range low point</summary>
[System.ComponentModel.Description ("Range low point.")]
public DPoint2d Low
    {
    get
        {
        return low;
        }
    set
        {
        low = value;
        }
    }
///<summary>Range high point</summary>
[System.ComponentModel.Description ("Range high point.")]
public DPoint2d High
    {
    get
        {
        return high;
        }
    set
        {
        high = value;
        }
    }
/// <summary>
/// Test if xrange is strictly positive.
/// </summary>
/// <returns>true if not NULL and has strictly positive x extent.</returns>
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
[System.ComponentModel.Description ("Return true iff the range is non-NULL and has strictly positive x extent.")]
public bool IsXRangePositive ()
    {
    // Checking IsNull first matters only for clarity here, since the null state already has high.x
    // < low.x and would fail the comparison on its own.
    return !IsNull() && high.x > low.x;
    }
/// <summary>
/// Test if yrange is strictly positive.
/// </summary>
/// <returns>true if not NULL and has strictly positive y extent.</returns>
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
[System.ComponentModel.Description ("Return true iff the range is non-NULL and has strictly positive y extent.")]
public bool IsYRangePositive ()
    {
    return !IsNull() && high.y > low.y;
    }
/// <summary>
/// Test if xrange is non-negative.
/// </summary>
/// <returns>true if not NULL and has non-negative x extent.</returns>
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
[System.ComponentModel.Description ("Return true iff the range is non-NULL and has non-negative x extent.")]
public bool IsXRangeZeroOrPositive ()
    {
    // The IsNull check is what makes a null range return false; a degenerate single-point range
    // returns true because its extent is exactly zero.
    return !IsNull() && high.x >= low.x;
    }
/// <summary>
/// Test if yrange is non-negative.
/// </summary>
/// <returns>true if not NULL and has non-negative y extent.</returns>
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
[System.ComponentModel.Description ("Return true iff the range is non-NULL and has non-negative y extent.")]
public bool IsYRangeZeroOrPositive ()
    {
    return !IsNull() && high.y >= low.y;
    }
/// <summary>
/// Convert to String
/// </summary>
/// <returns>xml encoded description</returns>
[System.ComponentModel.Description ("Convert to String")]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
public override string ToString ()
    {
    // Each coordinate is converted with the parameterless ToString, which uses the current
    // culture, so only the outer markup is culture invariant.
    return String.Format (System.Globalization.CultureInfo.InvariantCulture,
                "<DRange2d low=\"{0}\" high=\"{1}\"/>",
                new Object[] {
	                        String.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1}",
	                        new Object[] { low.x.ToString(), low.y.ToString() }),
	                        String.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", new object [] {high.x.ToString (), high.y.ToString ()})});
    }
/// <summary>
/// Construct a range around a single point.
/// </summary>
/// <param name="point">The only point in the range.</param>
[System.ComponentModel.Description ("Returns a range around a single point.")]
public static DRange2d FromPoint ([System.ComponentModel.Description ("point")] ref DPoint2d point)
    {
    return new DRange2d (ref point);
    }
/// <summary>
/// Construct a range around a single point.
/// </summary>
/// <param name="ax">x component</param>
/// <param name="ay">y component</param>
[System.ComponentModel.Description ("Returns a range around a single point given as componets.")]
public static DRange2d FromPoint ([System.ComponentModel.Description ("x component")] double ax,
                      [System.ComponentModel.Description ("y component")] double ay)
    {
    return new DRange2d (ax, ay, ax, ay);
    }
/// <summary>
/// Construct a range around a point.
/// </summary>
/// <param name="point">The only point in the range.</param>
[System.ComponentModel.Description ("Return a range around a single point.")]
public static DRange2d FromPoint ([System.ComponentModel.Description ("point")] ref DPoint3d point)
    {
    return new DRange2d (ref point);
    }
/// <summary>
/// Return a range containing all 4 planar points.
/// </summary>
/// <param name="pointA">First point</param>
/// <param name="pointB">Second point</param>
/// <param name="pointC">Third point</param>
/// <param name="pointD">Fourth point</param>
[System.ComponentModel.Description ("Returns a range around 4 points.")]
public static DRange2d FromPoints (
                                    [System.ComponentModel.Description ("First point")] ref DPoint2d pointA,
                                    [System.ComponentModel.Description ("Second point")] ref DPoint2d pointB,
                                    [System.ComponentModel.Description ("Third point")] ref DPoint2d pointC,
                                    [System.ComponentModel.Description ("Fourth point")] ref DPoint2d pointD)
    {
    // Seed from the first point rather than from NullRange, so the result never passes through the
    // null state.
    DRange2d range = new DRange2d (ref pointA);
    range.Extend (ref pointB);
    range.Extend (ref pointC);
    range.Extend (ref pointD);
    return range;
    }
/// <summary>
/// Return a range containing all 3 planar points.
/// </summary>
/// <param name="pointA">First point</param>
/// <param name="pointB">Second point</param>
/// <param name="pointC">Third point</param>
[System.ComponentModel.Description ("Returns a range around 3 points.")]
public static DRange2d FromPoints (
                                    [System.ComponentModel.Description ("First point")] ref DPoint2d pointA,
                                    [System.ComponentModel.Description ("Second point")] ref DPoint2d pointB,
                                    [System.ComponentModel.Description ("Third point")] ref DPoint2d pointC)
    {
    DRange2d range = new DRange2d (ref pointA);
    range.Extend (ref pointB);
    range.Extend (ref pointC);
    return range;
    }

/// <summary>
/// Return a range containing all 2 planar points.
/// </summary>
/// <param name="pointA">First point</param>
/// <param name="pointB">Second point</param>
[System.ComponentModel.Description ("Returns a range around two points.")]
public static DRange2d FromPoints (
                                    [System.ComponentModel.Description ("First point")] ref DPoint2d pointA,
                                    [System.ComponentModel.Description ("Second point")] ref DPoint2d pointB)
    {
    DRange2d range = new DRange2d (ref pointA);
    range.Extend (ref pointB);
    return range;
    }
/// <summary>
/// Evaluate an elliptical arc at a sweep angle.  If the angle is within the arc sweep, use it to extend this range.
/// </summary>
/// <param name="ellipse">The ellipse.</param>
/// <param name="theta">Sweep angle to evaluate</param>
[System.ComponentModel.Description ("Extend range by ellipse point at angle.")]
public void ExtendIfInSweep ([System.ComponentModel.Description ("Ellipse")] ref DEllipse3d ellipse, [System.ComponentModel.Description ("Angle to test and evaluate")] Angle theta)
    {
    // Points outside the arc sweep are skipped entirely; the range is unchanged when SweepContains
    // is false.
    if (ellipse.SweepContains (theta))
        {
        DPoint3d point = ellipse.PointAtAngle (theta);
        Extend (ref point);
        }
    }
/// <summary>
/// Extend a  (previously initialized) range by an array of points.
/// </summary>
/// <param name="pointArray">Array buffer with points.</param>
/// <param name="pointCount">Number of points in the array</param>
[System.ComponentModel.Description ("Extend a (previously initialized) range by an array of points.")]
public unsafe void Extend ([System.ComponentModel.Description ("Contiguous buffer of points")] DPoint2d* pointArray, [System.ComponentModel.Description ("Number of points")] int pointCount)
    {
    int i;
    // No null or bounds check: pointCount must not exceed the buffer length, and a count of zero
    // or less leaves the range unchanged.
    for (i = 0; i < pointCount; i++)
        {
        DPoint2d point = pointArray[i];
        // The four tests are independent, not else-if, so a single point can move both low and
        // high on one axis when the range starts in the null state.
        if (point.x < low.x)
            low.x = point.x;
        if (point.x > high.x)
            high.x = point.x;
        if (point.y < low.y)
            low.y = point.y;
        if (point.y > high.y)
            high.y = point.y;
        }
    }
/// <summary>
/// Extend a  (previously initialized) range by an array of homogeneous points.
/// Ignore points with weight 0
/// </summary>
/// <param name="pointArray">Array buffer with points.</param>
/// <param name="pointCount">Number of points in the array</param>
[System.ComponentModel.Description ("Extend by an array of homogeneous points.  Ignore points with weight 0")]
public unsafe void Extend ([System.ComponentModel.Description ("Contiguous buffer of homogeneous points")] DPoint4d* pointArray, [System.ComponentModel.Description ("Number of points")] int pointCount)
    {
    // Each element is copied into a local so the ref overload can be called without pinning
    // individual elements.
    DPoint4d point = new DPoint4d ();
    int i;
    for (i = 0; i < pointCount; i++)
        {
        point = pointArray[i];
        Extend (ref point);
        }
    }
/// <summary>
/// Extend a  (previously initialized) range by a 4 component point.
/// Ignore point if its weight is 0.
/// </summary>
/// <param name="point">The point</param>
[System.ComponentModel.Description ("Extend a homogeneous point.  Ignore point if weight is 0.")]
public void Extend ([System.ComponentModel.Description ("point")] ref DPoint4d point)
    {
    double divisor;
    // A zero weight makes SafeDivide fail and the point is skipped; otherwise the point is
    // projected to cartesian by multiplying by 1/w, e.g. (4, 6, 0, 2) gives (2, 3).
    if (Geometry.SafeDivide (out divisor, 1.0, point.w, 0.0))
        {
        double ax = point.x * divisor;
        if (ax < low.x)
            low.x = ax;
        if (ax > high.x)
            high.x = ax;
        double ay = point.y * divisor;
        if (ay < low.y)
            low.y = ay;
        if (ay > high.y)
            high.y = ay;
        }
    }
/// <summary>
/// Extend a  (previously initialized) range by a point  given as components.
/// </summary>
/// <param name="ax">x component of the point</param>
/// <param name="ay">y component of the point</param>
[System.ComponentModel.Description ("Extend a (previously initialized) range by a point given as components.")]
public void Extend ([System.ComponentModel.Description ("x component")] double ax, [System.ComponentModel.Description ("y component")] double ay)
    {
    if (ax < low.x)
        low.x = ax;
    if (ax > high.x)
        high.x = ax;
    if (ay < low.y)
        low.y = ay;
    if (ay > high.y)
        high.y = ay;
    }
/// <summary>
/// Extend a  (previously initialized) range by a single point.
/// </summary>
/// <param name="point">The only point in the input array</param>
[System.ComponentModel.Description ("Extend a (previously initialized) range by a single point.")]
public void Extend ([System.ComponentModel.Description ("point")] ref DPoint3d point)
    {
    // Only x and y are used; z is dropped.
    if (point.x < low.x)
        low.x = point.x;
    if (point.x > high.x)
        high.x = point.x;
    if (point.y < low.y)
        low.y = point.y;
    if (point.y > high.y)
        high.y = point.y;
    }
/// <summary>
/// Extend a  (previously initialized) range by a single point.
/// </summary>
/// <param name="point">The only point in the input array</param>
[System.ComponentModel.Description ("Extend a (previously initialized) range by a single point.")]
public void Extend ([System.ComponentModel.Description ("point")] ref DPoint2d point)
    {
    if (point.x < low.x)
        low.x = point.x;
    if (point.x > high.x)
        high.x = point.x;
    if (point.y < low.y)
        low.y = point.y;
    if (point.y > high.y)
        high.y = point.y;
    }
/// <summary>
/// Extend a  (previously initialized) range by ellipticl arc point. BUT NOTE
/// that there is no sweep test. (If you want sweep test, use ExtendIfInSweep])
/// </summary>
/// <param name="ellipse">The ellipse.</param>
/// <param name="theta">Angle to test</param>
[System.ComponentModel.Description ("Extend range by ellipse point at angle, without sweep test")]
public void Extend ([System.ComponentModel.Description ("Ellipse")] ref DEllipse3d ellipse, [System.ComponentModel.Description ("Angle to test and evaluate")] Angle theta)
    {
    // No sweep test: extends by the point even when theta lies outside the arc.
    DPoint3d point = ellipse.PointAtAngle (theta);
    Extend (ref point);
    }
/// <summary>
/// Return a range around an array of points.
/// </summary>
/// <param name="pointArray">Array of points.</param>
/// <param name="pointCount">Number of points in the array.</param>
[System.ComponentModel.Description ("Return a range initialized from an array of points.")]
public static unsafe DRange2d FromArray ([System.ComponentModel.Description ("Contiguous buffer of points")] DPoint2d* pointArray, [System.ComponentModel.Description ("number of points")] int pointCount)
    {
    // Starting from NullRange means an empty input (pointCount 0) returns the null range rather
    // than a point at the origin.
    DRange2d range = DRange2d.NullRange;
    range.Extend (pointArray, pointCount);
    return range;
    }
/// <summary>
/// Return a range containing the points of the array.
/// </summary>
/// <param name="pointArray">Source array</param>
[System.ComponentModel.Description ("Returns range of points in an array")]
public static DRange2d FromArray ([System.ComponentModel.Description ("Source array")] DPoint2d[] pointArray)
    {
    int i;
    // A null array throws here; an empty array returns NullRange.
    int pointCount = pointArray.Length;
    DRange2d range = DRange2d.NullRange;
    for (i = 0; i < pointCount; i++)
        {
        range.Extend (ref pointArray[i]);
        }
    return range;
    }

/// <summary>
/// Construct a range around a section of an elliptical arc.
/// </summary>
/// <param name="ellipse">The ellipse.</param>
[System.ComponentModel.Description ("Returns a range around an elliptical arc.")]
public static DRange2d FromEllipse ([System.ComponentModel.Description ("ellipse")] ref DEllipse3d ellipse)
    {
    // The arc endpoints are always included; the interior extrema come from the axis-aligned
    // tangent angles added below.
    DPoint3d pointA = ellipse.PointAtFraction (0.0);
    DPoint3d pointB = ellipse.PointAtFraction (1.0);
    DRange2d range = new DRange2d (ref pointA);

    range.Extend (ref pointB);

    DVector3d major = ellipse.mVector0;
    DVector3d minor = ellipse.mVector90;
    Angle sweep = ellipse.mSweepAngle;

    // Along x the ellipse coordinate is major.x*cos(t) + minor.x*sin(t), which is extreme at t =
    // atan2(minor.x, major.x) and at that angle plus PI; same for y and z.
    Angle thetax = Angle.Atan2 (minor.x, major.x);
    Angle thetaxx = Angle.FromSumOf (thetax, Angle.PI);
    Angle thetay = Angle.Atan2 (minor.y, major.y);
    Angle thetayy = Angle.FromSumOf (thetay, Angle.PI);
    // The z extremes are also added, but Extend(DPoint3d) keeps only x and y, so these two angles
    // can only widen the range by their xy coordinates.
    Angle thetaz = Angle.Atan2 (minor.z, major.z);
    Angle thetazz = Angle.FromSumOf (thetaz, Angle.PI);
    // For a full circle every angle is on the arc, so the sweep test is skipped.
    if (sweep.IsFullCircle)
        {
        range.Extend (ref ellipse, thetax);
        range.Extend (ref ellipse, thetaxx);

        range.Extend (ref ellipse, thetay);
        range.Extend (ref ellipse, thetayy);

        range.Extend (ref ellipse, thetaz);
        range.Extend (ref ellipse, thetazz);
        }
    else
        {
        range.ExtendIfInSweep (ref ellipse, thetax);
        range.ExtendIfInSweep (ref ellipse, thetaxx);

        range.ExtendIfInSweep (ref ellipse, thetay);
        range.ExtendIfInSweep (ref ellipse, thetayy);

        range.ExtendIfInSweep (ref ellipse, thetaz);
        range.ExtendIfInSweep (ref ellipse, thetazz);
        }
    return range;
    }

/// <summary>
/// Apply a transform to the 8 points of a range box.
/// Return a range around the transformed points.
/// </summary>
/// <param name="transform">The transform to apply to each box corner.</param>
/// <param name="range">The range to transform.</param>
[System.ComponentModel.Description ("Apply a transform to all 8 points of a range cube. Return the range around the transformed points.")]
public static DRange2d FromTransformedRange ([System.ComponentModel.Description ("transform")] ref DTransform3d transform,
                                 [System.ComponentModel.Description ("range to transform")] ref DRange2d range)
    {
    // Only the four corners of the 2D box at z = 0 are transformed; each corner is evaluated
    // twice, which does not change the result.
    DRange2d transformedRange = new DRange2d ();
    DPoint3d pointA = (DPoint3d)DPoint2d.Zero;
    // A null input stays null; transforming its extreme coordinates would give meaningless values.
    if (range.IsNull ())
        {
        transformedRange = NullRange;
        }
    else
        {
        pointA.ProductOf (ref transform, range.low.x, range.low.y, 0.0);
        transformedRange = new DRange2d (ref pointA);
        pointA.ProductOf (ref transform, range.low.x, range.low.y, 0.0);
        transformedRange.Extend (ref pointA);

        pointA.ProductOf (ref transform, range.low.x, range.high.y, 0.0);
        transformedRange.Extend (ref pointA);

        pointA.ProductOf (ref transform, range.low.x, range.high.y, 0.0);
        transformedRange.Extend (ref pointA);

        pointA.ProductOf (ref transform, range.high.x, range.low.y, 0.0);
        transformedRange.Extend (ref pointA);

        pointA.ProductOf (ref transform, range.high.x, range.low.y, 0.0);
        transformedRange.Extend (ref pointA);

        pointA.ProductOf (ref transform, range.high.x, range.high.y, 0.0);
        transformedRange.Extend (ref pointA);

        pointA.ProductOf (ref transform, range.high.x, range.high.y, 0.0);
        transformedRange.Extend (ref pointA);
        }
    return transformedRange;
    }
// Update *aLow and *aHigh to encompass (bLow,bHigh)
// ONLY if the second interval is (positively) sorted.
// i.e. do nothing if the second interval is "empty" or "decreasing".
static unsafe void ConditionalIntervalUnion
    (double* aLow, double* aHigh, [System.ComponentModel.Description ("")] double bLow, [System.ComponentModel.Description ("")] double bHigh)
    {
    // An interval with bHigh < bLow counts as empty and leaves a unchanged; bHigh == bLow is a
    // single point and is included.
    if (bHigh >= bLow)
        {
        if (bLow < *aLow)
            *aLow = bLow;
        if (bHigh > *aHigh)
            *aHigh = bHigh;
        }
    }
/// <summary>
/// Intersect a with b in place; if either input is reversed or the overlap is empty, a is reset to
/// the null pair (MaxValue, MinValue).
/// </summary>
static unsafe void ConditionalIntervalIntersect
    (double* aLow, double* aHigh, [System.ComponentModel.Description ("")] double bLow, [System.ComponentModel.Description ("")] double bHigh)
    {
    if (bHigh >= bLow && *aHigh >= *aLow)
        {
        *aLow = Math.Max (*aLow, bLow);
        *aHigh = Math.Min (*aHigh, bHigh);
        // A reversed result means the intervals did not overlap, so fall through to the null pair.
        if (*aHigh >= *aLow)
            return;
        }
    *aLow = double.MaxValue;
    *aHigh = double.MinValue;
    }
/// <summary>
/// Extend the x components of a previously initialized range.
/// </summary>
/// <param name="ax">x component</param>
[System.ComponentModel.Description ("Extend the x component of a (previously initialized) range.")]
public void ExtendX ([System.ComponentModel.Description ("x component")] double ax)
    {
    if (ax < low.x)
        low.x = ax;
    if (ax > high.x)
        high.x = ax;
    }
/// <summary>
/// Extend the y components of a previously initialized range.
/// </summary>
/// <param name="ay">y component.</param>
[System.ComponentModel.Description ("Extend the y component of a (previously initialized) range.")]
public void ExtendY ([System.ComponentModel.Description ("y component")] double ay)
    {
    if (ay < low.y)
        low.y = ay;
    if (ay > high.y)
        high.y = ay;
    }

/// <summary>
/// Return absolute (positive) size in the x direction.  Return 0 if range is NULL
/// </summary>
/// <param name="size">returns 0 for null range .. otherwise abs (xhigh - xlow)</param>
[System.ComponentModel.Description ("Inquire the (absolute, positive) size of the range in the x direction.  Returns false if the range is in the null state.")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool GetXSize ([System.ComponentModel.Description ("returned size, or zero if null range.")] out double size)
    {
    // The null state would otherwise give a huge size from MaxValue - MinValue, so it reports 0
    // and false instead.
    if (this.IsNull ())
        {
        size = 0;
        return false;
        }
    // Abs makes a reversed range report a positive size, e.g. low.x 5, high.x 2 gives 3.
    size = Math.Abs (this.high.x - this.low.x);
    return true;
    }
/// <summary>
/// Return absolute (positive) size in the y direction.  Return 0 if range is NULL
/// </summary>
/// <param name="size">returns 0 for NULL range ... otherwise abs (y high - ylow)</param>
[System.ComponentModel.Description ("Inquire the (absolute, positive) size of the range in the y direction.  Returns false if the range is in the null state.")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool GetYSize ([System.ComponentModel.Description ("returned size, or zero if null range.")] out double size)
    {
    if (this.IsNull ())
        {
        size = 0;
        return false;
        }
    size = Math.Abs (this.high.y - this.low.y);
    return true;
    }
/// <summary>
/// Test if the specfied point is completely contained (to the limits of double precision).
/// </summary>
/// <param name="ax">Double precision x component</param>
/// <param name="ay">Double precision y component</param>
[System.ComponentModel.Description ("Test if this instance completely contains a point given by components.")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool Contains ([System.ComponentModel.Description ("x component")] double ax, [System.ComponentModel.Description ("y component")] double ay)
    {
    // Comparisons are inclusive, so points on the boundary count as contained; a null range
    // contains no point.
    if (ax < low.x)
        return false;
    if (ax > high.x)
        return false;
    if (ay < low.y)
        return false;
    if (ay > high.y)
        return false;
    return true;
    }
/// <summary>
/// Test if the specfied coordinate is completely contained (to the limits of double precision).
/// </summary>
/// <param name="point">Candidate contained point</param>
[System.ComponentModel.Description ("Test if this instance contains a point.")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool Contains ([System.ComponentModel.Description ("Candidate contained point")] ref DPoint2d point)
    {
    if (point.x < low.x)
        return false;
    if (point.x > high.x)
        return false;
    if (point.y < low.y)
        return false;
    if (point.y > high.y)
        return false;
    return true;
    }
/// <summary>
/// Test if the specfied range is completely contained (to the limits of double precision).
/// </summary>
/// <param name="rangeB">Candidate contained range</param>
[System.ComponentModel.Description ("Test if this instance completely contains a range.")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool Contains ([System.ComponentModel.Description ("Candidate contained range")] ref DRange2d rangeB)
    {
    // Only compares limits; a null rangeB has low at MaxValue and high at MinValue and passes
    // every test, so it counts as contained in any range.
    if (rangeB.low.x < low.x)
        return false;
    if (rangeB.high.x > high.x)
        return false;
    if (rangeB.low.y < low.y)
        return false;
    if (rangeB.high.y > high.y)
        return false;
    return true;
    }
/// <summary>
/// Same inclusive test as Contains(double, double).
/// </summary>
[System.ComponentModel.Description ("")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool ContainsXY ([System.ComponentModel.Description ("x component")] double ax, [System.ComponentModel.Description ("y component")] double ay)
    {
    if (ax < low.x)
        return false;
    if (ax > high.x)
        return false;
    if (ay < low.y)
        return false;
    if (ay > high.y)
        return false;
    return true;
    }
/// <summary>
/// Same inclusive test as Contains(ref DPoint2d).
/// </summary>
[System.ComponentModel.Description ("")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool ContainsXY ([System.ComponentModel.Description ("Candidate contained point")] ref DPoint2d point)
    {
    if (point.x < low.x)
        return false;
    if (point.x > high.x)
        return false;
    if (point.y < low.y)
        return false;
    if (point.y > high.y)
        return false;
    return true;
    }
/// <summary>
/// Same test as Contains(ref DRange2d), including the behavior for a null rangeB.
/// </summary>
[System.ComponentModel.Description ("")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool ContainsXY ([System.ComponentModel.Description ("Candidate contained point")] ref DRange2d rangeB)
    {
    if (rangeB.low.x < low.x)
        return false;
    if (rangeB.high.x > high.x)
        return false;
    if (rangeB.low.y < low.y)
        return false;
    if (rangeB.high.y > high.y)
        return false;
    return true;
    }
/// <summary>
/// Scale the range about its center.
/// </summary>
/// <param name="scaleFactor">Scale factor applied to the extent in each direction.</param>
[System.ComponentModel.Description ("")]
public void ScaleAboutCenter ([System.ComponentModel.Description ("Scale Factor")] double scaleFactor)
    {
    // Each side moves by half of (scaleFactor - 1) times the extent, e.g. x from 0 to 10 with
    // factor 2 becomes -5 to 15; a factor below 1 shrinks and a negative factor reverses the
    // limits.
    double delta;
    double fractionalDelta = (scaleFactor - 1.0) * 0.5;
    // There is no null check; applying this to NullRange gives values that are no longer
    // recognized as null.
    delta = (this.high.x - this.low.x) * fractionalDelta;

    this.high.x += delta;
    this.low.x -= delta;

    delta = (this.high.y - this.low.y) * fractionalDelta;

    this.high.y += delta;
    this.low.y -= delta;
    }

    /// <summary>
    /// Create a vector from the low to the high of range.
    /// </summary>
    public DVector2d DiagonalVector
        {
        [System.ComponentModel.Description ("Property read for vector from low to high.")]
        get
            {
            // Components are negative for a reversed range and overflow to infinity for the null
            // range.
            DVector2d vector = new DVector2d (
                        high.x - low.x,
                        high.y - low.y);
            return vector;
            }
        }
/// <summary>
/// Test if this range is the NULL range (max value on low, min value on high)
/// </summary>
[System.ComponentModel.Description ("")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool IsNull ()
    {
    // Exact comparison: only the exact NullRange values count, and any other reversed range is
    // merely empty.
    return low.x == double.MaxValue
                && low.y == double.MaxValue
                && high.x == double.MinValue
                && high.y == double.MinValue;
    }

/// <summary>
/// Test if any high value is less than the low value
/// </summary>
[System.ComponentModel.Description ("Test if high component in any direction is strictly less than low.")]
[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
public bool IsEmpty ()
    {
    // True for the null range too, since its high values are below its low values.
    return (
    high.x < low.x || high.y < low.y
    );
    }
[System.ComponentModel.Description ("Return largest absolute coordinate; return 0 if IsEmpty")]
public double MaxAbs ()
    {
    // Empty ranges, including null, return 0 instead of the extreme sentinel coordinates.
    if (IsEmpty ())
        return 0.0;
    return Math.Max (low.MaxAbs (), high.MaxAbs ());
    }
[System.ComponentModel.Description ("")]
public double MaxAbsEdgeLength ()
    {
    if (IsEmpty ())
        return 0.0;
    // Safe to take the diagonal only after the empty check, because the null range would overflow.
    DVector2d diagonal = DiagonalVector;
    return (diagonal.MaxAbs ());
    }
    }
}
