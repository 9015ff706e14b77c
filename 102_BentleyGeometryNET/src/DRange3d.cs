using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ComponentModel = System.ComponentModel;
using Globalization = System.Globalization;
namespace Bentley.GeometryNET
  {
  /// <summary>
  /// Axis aligned range in 3 space defined by low and high
  /// </summary>
  [Serializable()]
  [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
  public partial struct DRange3d
    {
    internal DPoint3d low;
    internal DPoint3d high;
    ///<summary> A range which has been initialized as invalid.  Adding new points will restrict the range.</summary>
    public static readonly DRange3d NullRange;
     ///<summary> A range which has been initialized as infinite in all directions. 
     /// Restricting any dimension with AddPoint and similar will reduce that side but leave the others infinite.</summary>
    public static readonly DRange3d InfiniteRange;

    //! Init with all low components set to "aLow" and all high components set to "aHigh".
    private DRange3d (double aLow, double aHigh)
        {
        low.x = aLow;
        low.y = aLow;
        low.z = aLow;
        high.x = aHigh;
        high.y = aHigh;
        high.z = aHigh;
        }

    private DRange3d (double xLow, double yLow, double zLow, double xHigh, double yHigh, double zHigh)
        {
        low.x = xLow;
        low.y = yLow;
        low.z = zLow;
        high.x = xHigh;
        high.y = yHigh;
        high.z = zHigh;
        }

    /// <summary>Low end of range.</summary>
    public DPoint3d Low
        {
        get { return low;}
        set { low = value;}
        }
    /// <summary>High end of range.</summary>
    public DPoint3d High
        {
        get { return high; }
        set { high = value; }
        }

    /// <summary>Return true if the range is valid and high.x is strictly greater than low.x</summary>
    public bool IsXRangePositive ()
        {
        // IsNull only rules out the exact sentinel. Another inverted range fails here through the
        // comparison of high and low instead.
        return (!IsNull () && high.x > low.x) ? true : false;
        }

    /// <summary>Return true if the range is valid and high.y is strictly greater than low.y</summary>
    public bool IsYRangePositive ()
        {
        return (!IsNull () && high.y > low.y) ? true : false;
        }

    /// <summary>Return true if the range is valid and high.z is strictly greater than low.z</summary>
    public bool IsZRangePositive ()
        {
        return (!IsNull () && high.z > low.z) ? true : false;
        }

    /// <summary>Return true if the range is valid high.x is not lower than low.x</summary>
    public bool IsXRangeZeroOrPositive ()
        {
        return (!IsNull () && high.x >= low.x) ? true : false;
        }

    /// <summary>Return true if the range is valid high.y is not lower than low.y</summary>
    public bool IsYRangeZeroOrPositive ()
        {
        return (!IsNull () && high.y >= low.y) ? true : false;
        }

    /// <summary>Return true if the range is valid high.z is not lower than low.z</summary>
    public bool IsZRangeZeroOrPositive ()
        {
        return (!IsNull () && high.z >= low.z) ? true : false;
        }
    /// <summary>
    /// Return the xml representation of the DRange3d
    /// </summary>
    [ComponentModel.Description ("Convert to String")]
    [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
    public override string ToString ()
        {
        // Each coordinate uses ToString without a culture, so the decimal separator inside the
        // values follows the current culture even though the outer format is invariant.
        return string.Format (Globalization.CultureInfo.InvariantCulture,
            "<DRange3d low=\"{0}\" high=\"{1}\"/>",
            new object[]
                   {
                        string.Format (Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", new object[] {low.x.ToString(), low.y.ToString(), low.z.ToString()}),
                        string.Format (Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", new object[] {high.x.ToString(),high.y.ToString(),high.z.ToString()})
                    }
            );
        }
    /// <summary>
    /// Initialize to the range bounding a single point.
    /// </summary>
    [ComponentModel.Description ("Returns a range around a single point.")]
    public static DRange3d FromPoint ([ComponentModel.Description ("point")]DPoint2d point)
        {
        // The range is a single point with zero size. The z value comes from the DPoint2d
        // constructor.
        DRange3d range = new DRange3d (ref point);
        return range;
        }
    /// <summary>
    /// Initialize to the range bounding a single point.
    /// </summary>
    [ComponentModel.Description ("Returns a range around a single point given as componets.")]
    public static DRange3d FromPoint 
            (
            [ComponentModel.Description ("x component")]double ax,
            [ComponentModel.Description ("y component")]double ay,
            [ComponentModel.Description ("z component")]double az
            )
        {
        // Low and high are the same point, so Contains is true only for that exact point.
        DRange3d range = new DRange3d (ax, ay, az, ax, ay, az);
        return range;
        }
    /// <summary>
    /// Initialize to the range bounding a single point.
    /// </summary>
    [ComponentModel.Description ("Return a range around a single point.")]
    public static DRange3d FromPoint ([ComponentModel.Description ("point")]DPoint3d point)
        {
        DRange3d range = new DRange3d (ref point);
        return range;
        }
    /// <summary>
    /// Initialize to the range bounding 4 points.
    /// </summary>
    [ComponentModel.Description ("Returns a range around 4 points.")]
    public static DRange3d FromPoints ([ComponentModel.Description ("First point")]DPoint3d pointA,
                            [ComponentModel.Description ("Second point")]DPoint3d pointB,
                            [ComponentModel.Description ("Third point")]DPoint3d pointC,
                            [ComponentModel.Description ("Fourth point")]DPoint3d pointD)
        {
        // The range is seeded from the first point rather than from NullRange, so it is never
        // null.
        DRange3d range = new DRange3d (ref pointA);
        range.Extend (pointB);
        range.Extend (pointC);
        range.Extend (pointD);
        return range;
        }

    /// <summary>
    /// Initialize to the range bounding 3 points.
    /// </summary>
    [ComponentModel.Description ("Returns a range around 3 points.")]
    public static DRange3d FromPoints ([ComponentModel.Description ("First point")]DPoint3d pointA,
                            [ComponentModel.Description ("Second point")]DPoint3d pointB,
                            [ComponentModel.Description ("Third point")]DPoint3d pointC)
        {
        DRange3d range = new DRange3d (ref pointA);
        range.Extend (pointB);
        range.Extend (pointC);
        return range;
        }

    /// <summary>
    /// Initialize to the range bounding 2 points.
    /// </summary>
    [ComponentModel.Description ("Returns a range around two points.")]
    public static DRange3d FromPoints ([ComponentModel.Description ("First point")]DPoint3d pointA,
                            [ComponentModel.Description ("Second point")]DPoint3d pointB)
        {
        DRange3d range = new DRange3d (ref pointA);
        range.Extend (pointB);
        return range;
        }

    /// <summary>
    /// Extend a range (previously initialized) to include a point on an elliptic arc.
    /// </summary>
    /// <param name="ellipse">Ellipse.</param>
    /// <param name="theta">Angle for point.</param>
    [ComponentModel.Description ("Extend range by ellipse point at angle.")]
    public void ExtendIfInSweep ([ComponentModel.Description ("Ellipse")]ref DEllipse3d ellipse,
                    [ComponentModel.Description ("Angle to test and evaluate")]Angle theta)
        {
        // Points at angles outside the arc's sweep are ignored, and the range is not changed.
        if (ellipse.SweepContains (theta))
            {
            DPoint3d xyz = ellipse.PointAtAngle (theta);
            Extend (xyz);
            }
        }

    /// <summary>
    /// Extend a (previously initialized) range to include multiple points.
    /// </summary>
    [ComponentModel.Description ("Extend a (previously initialized) range by multiple points.")]
    public void Extend ([ComponentModel.Description ("Points")]IEnumerable<DPoint3d> points)
        {
        foreach (DPoint3d pt in points)
            {
            // This expects a range that has already been initialized, such as NullRange or a
            // seeded range. The default struct is all zeros, so it would wrongly include the
            // origin.
            if (pt.x < low.x) low.x = pt.x;
            if (pt.x > high.x) high.x = pt.x;
            if (pt.y < low.y) low.y = pt.y;
            if (pt.y > high.y) high.y = pt.y;
            if (pt.z < low.z) low.z = pt.z;
            if (pt.z > high.z) high.z = pt.z;
            }
        }
    /// <summary>
    /// Extend a (previously initialized) range to include multiple points.
    /// </summary>
    [ComponentModel.Description ("Extend by multiple homogeneous points.  Ignore points with weight 0")]
    public void Extend ([ComponentModel.Description ("homogeneous points.")]IEnumerable<DPoint4d> points)
        {
        foreach (DPoint4d pt in points)
            {
            Extend (pt);
            }
        }

    /// <summary>
    /// Extend this range to include a homogeneous point.  Points with weight 0 are ignored.
    /// </summary>
    [ComponentModel.Description ("Extend a homogeneous point.  Ignore point if weight is 0.")]
    public void Extend ([ComponentModel.Description ("point")] DPoint4d point)
        {
        double w;
        // SafeDivide yields 1/w only when w is nonzero. A weight-0 point has no Cartesian image,
        // so it is skipped and the range is left as it was.
        if (Geometry.SafeDivide (out w, 1.0, point.w, 0.0))
            {
            // The point is normalized by its weight before comparing. Example: (2,4,6,2) becomes
            // (1,2,3).
            double x = point.x * w;
            if (x < low.x)
                low.x = x;
            if (x > high.x)
                high.x = x;
            x = point.y * w;
            if (x < low.y)
                low.y = x;
            if (x > high.y)
                high.y = x;
            x = point.z * w;
            if (x < low.z)
                low.z = x;
            if (x > high.z)
                high.z = x;
            }
        }

    /// <summary>
    /// Extend a (previously initialized) range to include coordinates of a point given by x,y,z components
    /// </summary>
    [ComponentModel.Description ("Extend a (previously initialized) range by a point given as components.")]
    public void Extend 
            (
            [ComponentModel.Description ("x component")]double ax,
            [ComponentModel.Description ("y component")]double ay,
            [ComponentModel.Description ("z component")]double az
            )
        {
        // The low and high tests are separate, not else-if, because the first point added to
        // NullRange must set both ends.
        if (ax < low.x) low.x = ax;
        if (ax > high.x) high.x = ax;
        if (ay < low.y) low.y = ay;
        if (ay > high.y) high.y = ay;
        if (az < low.z) low.z = az;
        if (az > high.z) high.z = az;
        }

    /// <summary>
    /// Extend a (previously initialized) range to include a 3 space point.
    /// </summary>
    [ComponentModel.Description ("Extend a (previously initialized) range by a single point.")]
    public void Extend ([ComponentModel.Description ("point")]DPoint3d point)
        {
        if (point.x < low.x) low.x = point.x;
        if (point.x > high.x) high.x = point.x;
        if (point.y < low.y) low.y = point.y;
        if (point.y > high.y) high.y = point.y;
        if (point.z < low.z) low.z = point.z;
        if (point.z > high.z) high.z = point.z;
        }
    /// <summary>
    /// Extend a (previously initialized) range to include a 2 space point.
    /// </summary>
    [ComponentModel.Description ("Extend a (previously initialized) range by a single point.")]
    public void Extend ([ComponentModel.Description ("point")]DPoint2d point)
        {
        // z is left untouched, so a fresh NullRange stays null in z after 2D points are added.
        if (point.x < low.x) low.x = point.x;
        if (point.x > high.x) high.x = point.x;
        if (point.y < low.y) low.y = point.y;
        if (point.y > high.y) high.y = point.y;
        }
    /// <summary>
    /// Extend a range (previously initialized) to include a point on an elliptic arc.
    /// </summary>
    /// <param name="ellipse">Ellipse.</param>
    /// <param name="theta">Angle for point.</param>
    [ComponentModel.Description ("Extend range by ellipse point at angle, without sweep test")]
    public void Extend ([ComponentModel.Description ("Ellipse")]ref DEllipse3d ellipse,
                    [ComponentModel.Description ("Angle to test and evaluate")]Angle theta)
        {
        // This does not test the sweep, so it can add points beyond the arc's ends.
        DPoint3d xyz = ellipse.PointAtAngle (theta);
        Extend (xyz);
        }
    /// <summary>
    /// Initialize to the range bounding multiple points.
    /// </summary>
    [ComponentModel.Description ("Returns range of multiple points")]
    public static DRange3d FromArray ([ComponentModel.Description ("source points")]IEnumerable<DPoint3d> points)
        {
        // If the sequence is empty, the result is NullRange.
        DRange3d range = NullRange;
        foreach (DPoint3d pt in points)
            range.Extend (pt);
        return range;
        }

    /// <summary>
    /// Initialize to the range bounding an elliptic arc.
    /// </summary>
    [ComponentModel.Description ("Returns a range around an elliptical arc.")]
    public static DRange3d FromEllipse ([ComponentModel.Description ("ellipse")]DEllipse3d ellipse)
        {
        // Seeding the range with the start point means the result is never null, even if no
        // candidate angle is in the sweep.
        DPoint3d xyz0 = ellipse.PointAtFraction (0.0);
        DPoint3d xyz1 = ellipse.PointAtFraction (1.0);
        DRange3d range = new DRange3d (ref xyz0);
        range.Extend (xyz1);

        DVector3d vector0 = ellipse.mVector0;
        DVector3d vector90 = ellipse.mVector90;
        Angle sweepAngle = ellipse.mSweepAngle;

        // Component k of the ellipse is c + v0*cos t + v90*sin t. Its extremes lie where the
        // derivative is zero, at atan2(v90, v0) and that angle plus PI. The two arc endpoints,
        // added earlier, cover the case where a partial sweep stops before reaching an extreme.
        Angle xTheta0 = Angle.Atan2 (vector90.x, vector0.x);
        Angle xTheta1 = Angle.Add (xTheta0, Angle.PI);
        Angle yTheta0 = Angle.Atan2 (vector90.y, vector0.y);
        Angle yTheta1 = Angle.Add (yTheta0, Angle.PI);
        Angle zTheta0 = Angle.Atan2 (vector90.z, vector0.z);
        Angle zTheta1 = Angle.Add (zTheta0, Angle.PI);

        // A full circle reaches every candidate angle, so the sweep test is skipped there.
        if (sweepAngle.IsFullCircle)
            {
            range.Extend (ref ellipse, xTheta0);
            range.Extend (ref ellipse, xTheta1);
            range.Extend (ref ellipse, yTheta0);
            range.Extend (ref ellipse, yTheta1);
            range.Extend (ref ellipse, zTheta0);
            range.Extend (ref ellipse, zTheta1);
            }
        else
            {
            // For a partial arc, an extreme outside the sweep would wrongly enlarge the range.
            range.ExtendIfInSweep (ref ellipse, xTheta0);
            range.ExtendIfInSweep (ref ellipse, xTheta1);
            range.ExtendIfInSweep (ref ellipse, yTheta0);
            range.ExtendIfInSweep (ref ellipse, yTheta1);
            range.ExtendIfInSweep (ref ellipse, zTheta0);
            range.ExtendIfInSweep (ref ellipse, zTheta1);

            }
        return range;
        }
    /// <summary>
    /// Initialize a range to the range of a cube in a transformed box.  Range is null if input is null.
    /// </summary>
    [ComponentModel.Description ("Apply a transform to all 8 points of a range cube. Return the range around the transformed points.")]
    public static DRange3d FromTransformedRange
            (
            [ComponentModel.Description ("transform")]DTransform3d transform,
            [ComponentModel.Description ("range to transform")]DRange3d range
            )
        {
        DRange3d transformedRange;
        // Transforming the sentinel corners would produce huge but finite coordinates that no
        // longer test as null, so a null input maps straight to NullRange.
        if (range.IsNull ())
            transformedRange = NullRange;
        else
            {
            // All 8 corners are used because a rotation can move any corner to an extreme. Under
            // rotation the result is a box around the rotated box, so it is usually larger than
            // the original.
            DPoint3d xyz = transform.MultiplyPoint (range.low.x, range.low.y, range.low.z);
            transformedRange = new DRange3d (ref xyz);
            xyz = transform.MultiplyPoint (range.low.x, range.low.y, range.high.z);
            transformedRange.Extend (xyz);
            xyz = transform.MultiplyPoint (range.low.x, range.high.y, range.low.z);
            transformedRange.Extend (xyz);
            xyz = transform.MultiplyPoint (range.low.x, range.high.y, range.high.z);
            transformedRange.Extend (xyz);
            xyz = transform.MultiplyPoint (range.high.x, range.low.y, range.low.z);
            transformedRange.Extend (xyz);
            xyz = transform.MultiplyPoint (range.high.x, range.low.y, range.high.z);
            transformedRange.Extend (xyz);
            xyz = transform.MultiplyPoint (range.high.x, range.high.y, range.low.z);
            transformedRange.Extend (xyz);
            xyz = transform.MultiplyPoint (range.high.x, range.high.y, range.high.z);
            transformedRange.Extend (xyz);
            }
        return transformedRange;
        }

    private static unsafe void ConditionalIntervalUnion (double* aLow, double* aHigh,
                                                         [ComponentModel.Description ("")]double bLow,
                                                         [ComponentModel.Description ("")]double bHigh)
        {
        // An inverted or null b interval is skipped, so a null range leaves a unchanged.
        if (bHigh >= bLow)
            {
            if (bLow < *aLow)
                *aLow = bLow;
            if (bHigh > *aHigh)
                *aHigh = bHigh;
            }
        }
    private static unsafe void ConditionalIntervalIntersect (double* aLow, double* aHigh,
                                                             [ComponentModel.Description ("")]double bLow,
                                                             [ComponentModel.Description ("")]double bHigh)
        {
        // The intersection is formed only when both intervals are ordered. Otherwise, or when the
        // clipped interval ends up inverted, the result is reset to the null sentinel so callers
        // can detect it with IsNull. Example: [0,5] with [3,9] gives [3,5], and [0,2] with [3,9]
        // gives null.
        if (bHigh >= bLow && *aHigh >= *aLow)
            {
            *aLow = Math.Max (*aLow, bLow);
            // The assignment to aHigh happens inside the test, so aHigh is already clipped before
            // the comparison with the new aLow.
            if ((*aHigh = Math.Min (*aHigh, bHigh)) >= *aLow)
                return;
            }
        *aLow = double.MaxValue;
        *aHigh = double.MinValue;
        }

    /// <summary>
    /// Extend the x component of a (previously initialized) range
    /// </summary>
    [ComponentModel.Description ("Extend the x component of a (previously initialized) range.")]
    public void ExtendX ([ComponentModel.Description ("x component")]double ax)
        {
        // Only x is changed, so a NullRange remains null in y and z.
        if (ax < low.x) low.x = ax;
        if (ax > high.x) high.x = ax;
        }
    /// <summary>
    /// Extend the y component of a (previously initialized) range
    /// </summary>
    [ComponentModel.Description ("Extend the y component of a (previously initialized) range.")]
    public void ExtendY ([ComponentModel.Description ("y component")]double ay)
        {
        if (ay < low.y) low.y = ay;
        if (ay > high.y) high.y = ay;
        }
    /// <summary>
    /// Extend the z component of a (previously initialized) range
    /// </summary>
    [ComponentModel.Description ("Extend the z component of a (previously initialized) range.")]
    public void ExtendZ ([ComponentModel.Description ("z component")]double az)
        {
        if (az < low.z) low.z = az;
        if (az > high.z) high.z = az;
        }

    //! Return the x extends.  zero if the range is null.
    public double XSize
        {
        get
            {
            // Abs makes an inverted but non-null axis report a positive size.
            return IsNull () ? 0.0 : Math.Abs (high.x - low.x);
            }
        }
    //! Return the y extends.  zero if the range is null.
    public double YSize
        {
        get
            {
            return IsNull () ? 0.0 : Math.Abs (high.y - low.y);
            }
        }
    //! Return the z extends.  zero if the range is null.
    public double ZSize
        {
        get
            {
            return IsNull () ? 0.0 : Math.Abs (high.z - low.z);
            }
        }
    /// <summary>
    /// Test if this instance completely contains a 3D point specified as components.
    /// </summary>
    [ComponentModel.Description ("Test if this instance completely contains a point given by components.")]
    public bool Contains ([ComponentModel.Description ("x component")]double ax,
                        [ComponentModel.Description ("y component")]double ay,
                        [ComponentModel.Description ("z component")]double az)
        {
        // The bounds are inclusive, so points on a face count as inside. Any point fails against
        // NullRange.
        if (ax < low.x) return false;
        if (ax > high.x) return false;
        if (ay < low.y) return false;
        if (ay > high.y) return false;
        if (az < low.z) return false;
        if (az > high.z) return false;
        return true;
        }
    /// <summary>
    /// Test if this instance completely contains a 3D point.
    /// </summary>
    [ComponentModel.Description ("Test if this instance contains a point.")]
    public bool Contains ([ComponentModel.Description ("Candidate contained point")]DPoint3d point)
        {
        if (point.x < low.x) return false;
        if (point.x > high.x) return false;
        if (point.y < low.y) return false;
        if (point.y > high.y) return false;
        if (point.z < low.z) return false;
        if (point.z > high.z) return false;
        return true;
        }

    /// <summary>
    /// Test if this instance completely contains a 3D range.
    /// </summary>
    [ComponentModel.Description ("Test if this instance completely contains a range.")]
    public bool Contains ([ComponentModel.Description ("Candidate contained range")]DRange3d rangeB)
        {
        // Each side is checked independently, and a range contains itself. A NullRange argument
        // has low above high on every axis, so it passes every test and counts as contained in any
        // ordered range.
        if (rangeB.low.x < low.x) return false;
        if (rangeB.high.x > high.x) return false;
        if (rangeB.low.y < low.y) return false;
        if (rangeB.high.y > high.y) return false;
        if (rangeB.low.z < low.z) return false;
        if (rangeB.high.z > high.z) return false;
        return true;
        }
    /// <summary>
    /// Test if this instance contains the x,y parts of a 3D point specified as components.
    /// </summary>
    [ComponentModel.Description ("Test if this instance contains the x, y components of a point given by its x, y components.")]
    public bool ContainsXY ([ComponentModel.Description ("x component")]double ax, [ComponentModel.Description ("y component")]double ay)
        {
        // Only x and y are tested, and the bounds are inclusive.
        if (ax < low.x) return false;
        if (ax > high.x) return false;
        if (ay < low.y) return false;
        if (ay > high.y) return false;
        return true;
        }
    /// <summary>
    /// Test if this instance contains the x,y parts of a 3D point.
    /// </summary>
    [ComponentModel.Description ("Test if this instance contains the x, y components of a point.")]
    public bool ContainsXY ([ComponentModel.Description ("Candidate contained point")]DPoint3d point)
        {
        if (point.x < low.x) return false;
        if (point.x > high.x) return false;
        if (point.y < low.y) return false;
        if (point.y > high.y) return false;
        return true;
        }

    /// <summary>
    /// Test if the x,y parts of a 3D range are contained within this instance.
    /// </summary>
    [ComponentModel.Description ("Test if this instance contains the x, y components of a point.")]
    public bool ContainsXY ([ComponentModel.Description ("Candidate contained point")]DRange3d rangeB)
        {
        // Only x and y are compared, so z extents are ignored in both ranges.
        if (rangeB.low.x < low.x) return false;
        if (rangeB.high.x > high.x) return false;
        if (rangeB.low.y < low.y) return false;
        if (rangeB.high.y > high.y) return false;
        return true;
        }

    /// <summary>
    /// Scale the dimensions of the instance about its center.
    /// </summary>
    [ComponentModel.Description ("Scale the instance from the center.")]
    public void ScaleAboutCenter ([ComponentModel.Description ("Scale Factor")]double scaleFactor)
        {
        double dx;
        // Each side moves by (s-1)/2 times the width. Example: x in [0,10] with scale 3 gives a
        // shift of 10, so x becomes [-10,20]. Scale 1 changes nothing and scale 0 collapses the
        // range to its center. A null range is not checked here: its width is infinite, so the
        // result will hold non-finite values.
        double scaleMinus1Over2 = 0.5 * (scaleFactor - 1.0);
        dx = scaleMinus1Over2 * (high.x - low.x);
        high.x += dx;
        low.x -= dx;

        dx = scaleMinus1Over2 * (high.y - low.y);
        high.y += dx;
        low.y -= dx;

        dx = scaleMinus1Over2 * (high.z - low.z);
        high.z += dx;
        low.z -= dx;

        }
    /// <summary>
    /// Return a vector from low to high.  Always return a valid number, even if the range is null or otherwise invalid.
    /// </summary>
    public DVector3d DiagonalVector
        {
        get
            {
            // This is not guarded by IsNull. For NullRange each component is MinValue minus
            // MaxValue, which is a large negative number.
            DVector3d vector = new DVector3d (high.x - low.x, high.y - low.y, high.z - low.z);
            return vector;
            }
        }

    /// <summary>
    /// Test if the instance is the NullRange
    /// </summary>
    [ComponentModel.Description ("Test if the instance is the NullRange.")]
    public bool IsNull ()
        {
        // Null means exactly the NullRange sentinel on all six components. A range that is
        // inverted on only some axes, or inverted by other values, is not null here but is still
        // reported by IsEmpty.
        return low.x == double.MaxValue && low.y == double.MaxValue && low.z == double.MaxValue
            && high.x == double.MinValue && high.y == double.MinValue && high.z == double.MinValue ? true : false;
        }
    /// <summary>
    /// See if the structure is empty (i.e. high.x is strictly less than low.x, or similar for y or z
    /// </summary>
    [ComponentModel.Description ("Test if high component in any direction is strictly less than low.")]
    public bool IsEmpty ()
        {
        // Only a strict inversion counts as empty. A single-point range with low equal to high is
        // not empty, and NullRange is always empty.
        return low.x > high.x || low.y > high.y || low.z > high.z ? true : false;
        }
    /// <summary>
    /// Search coordinates of low and high point; return largest absolute.
    /// Return zero if structure is null or empty.
    /// </summary>
    [ComponentModel.Description ("Return largest absolute coordinate; return 0 if IsEmpty")]
    public double MaxAbs ()
        {
        // The empty check keeps the sentinel values from being returned as coordinates.
        if (IsEmpty ())
            return 0.0;
        double a = low.MaxAbs ();
        double b = high.MaxAbs ();
        return Math.Max (a, b);
        }
    //! Search low-to-high XYZ vector.  Return largest edge length.
    //! Return zero if structure is null or empty.
    [ComponentModel.Description ("Return the largest absolute edge length; return 0 if IsEmpty.")]
    public double MaxAbsEdgeLength ()
        {
        if (IsEmpty ())
            return 0.0;
        // The diagonal holds the edge lengths, and the empty check ensures none of them is
        // negative.
        DVector3d v = DiagonalVector;
        return v.MaxAbs ();
        }
    /// <summary>
    /// NullRange puts every low at double.MaxValue and every high at double.MinValue, so the first
    /// Extend call sets both ends of each axis to that point's coordinate. InfiniteRange is the
    /// reverse and only shrinks a side when a caller writes to it directly.
    /// </summary>
    static DRange3d ()
        {
        NullRange = new DRange3d (double.MaxValue, double.MinValue);
        InfiniteRange = new DRange3d (double.MinValue, double.MaxValue);
        }
    }
}
