using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Bentley.Geometry
{
[Serializable]
[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
public partial struct DRange3d
    {
    /// <summary>
    /// First corner of range. 
    /// </summary>
    public DPoint3d low;
    /// <summary>
    /// Second corner of range. 
    /// </summary>
    public DPoint3d high;
    ///<summary>
    /// A range defined to be NULL by setting its low corner to Double.MaxValue and high corner to Double.MinValue
    ///</summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    public static DRange3d NullRange = new DRange3d (System.Double.MaxValue, System.Double.MinValue);
    /// <summary>
    /// A range corresponding to all possible double coordinates. ie: [Double.min, Double.max]
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    public static DRange3d InfiniteRange = new DRange3d (System.Double.MinValue, System.Double.MaxValue);
    /// <summary>
    /// Constructor setting all low coordinates to one value and all high coordinates to another.
    /// </summary>
    private DRange3d (double aLow, double aHigh)
        {
        // One value is used for all three axes, which is how the null and infinite sentinels are
        // built.
        this.low.x = aLow;
        this.low.y = aLow;
        this.low.z = aLow;
        this.high.x = aHigh;
        this.high.y = aHigh;
        this.high.z = aHigh;
        }
    private DRange3d (double xLow, double yLow, double zLow, double xHigh, double yHigh, double zHigh) 
        {
        this.low.x = xLow;
        this.low.y = yLow;
        this.low.z = zLow;
        this.high.x = xHigh;
        this.high.y = yHigh;
        this.high.z = zHigh;
        }

    ///<summary>
    /// Property read/write of range low point.
    ///</summary>
    [Description ("Range low point.")]
    public DPoint3d Low
        {
        get { return low; }
        set { low = value; }
        }
    ///<summary>
    /// Property read/write of range high point.
    ///</summary>
    [Description ("Range high point.")]
    public DPoint3d High
        {
        get { return high; }
        set { high = value; }
        }

    ///<summary>
    /// Test for positive x extent.
    ///</summary>
    [Description ("Return true iff the range is non-NULL and has strictly positive x extent.")]
    public bool IsXRangePositive ()
        {
        // The null test stops a null range from being reported with a positive extent. On a null
        // range high is below low anyway, so the strict comparison would also fail.
        return (!IsNull () && this.high.x > this.low.x);
        }
    ///<summary>
    /// Test for positive y extent.
    ///</summary>
    [Description ("Return true iff the range is non-NULL and has strictly positive y extent.")]
    public bool IsYRangePositive ()
        {
        return (!IsNull () && this.high.y > this.low.y);
        }
    ///<summary>
    /// Test for positive z extent.
    ///</summary>
    [Description ("Return true iff the range is non-NULL and has strictly positive z extent.")]
    public bool IsZRangePositive ()
        {
        return (!IsNull () && this.high.z > this.low.z);
        }
    ///<summary>
    /// Test for non-negative x extent.
    ///</summary>
    [Description ("Return true iff the range is non-NULL and has non-negative x extent.")]
    public bool IsXRangeZeroOrPositive ()
        {
        return (!IsNull () && this.high.x >= this.low.x);
        }
    ///<summary>
    /// Test for non-negative y extent.
    ///</summary>
    [Description ("Return true iff the range is non-NULL and has non-negative y extent.")]
    public bool IsYRangeZeroOrPositive ()
        {
        return (!IsNull () && this.high.y >= this.low.y);
        }
    ///<summary>
    /// Test for non-negative z extent.
    ///</summary>
    [Description ("Return true iff the range is non-NULL and has non-negative z extent.")]
    public bool IsZRangeZeroOrPositive ()
        {
        return (!IsNull () && this.high.z >= this.low.z);
        }

    /// <summary>
    /// Convert to string.
    /// </summary>
    [Description ("Convert to String")]
    [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
    public override string ToString ()
        {
        // The coordinates are formatted with the current culture before they are placed in the
        // string, so the decimal separator can vary even though the outer format uses the
        // invariant culture.
        string[] strArray = { String.Format (CultureInfo.InvariantCulture, "{0},{1},{2}", this.low.x.ToString (), this.low.y.ToString (), this.low.z.ToString ()),
                              String.Format (CultureInfo.InvariantCulture, "{0},{1},{2}", this.high.x.ToString (), this.high.y.ToString (), this.high.z.ToString ()) };
        return String.Format (CultureInfo.InvariantCulture, "<DRange3d low=\"{0}\" high=\"{1}\"/>", strArray);
        }
    ///<summary>
    /// Returns a range containing a single point.
    ///</summary>
    [Description ("Returns a range around a single point.")]
    public static DRange3d FromPoint ([Description ("point")]
                                                                ref DPoint2d point)
        {
        return new DRange3d(ref point);
        }
    ///<summary>
    /// Returns a range containing a single point, supplied as components.
    ///</summary>
    [Description ("Returns a range around a single point given as componets.")]
    public static DRange3d FromPoint ([Description ("x component")]  double ax,
                                                [Description ("y component")]  double ay,
                                                [Description ("z component")]  double az)
        {
        return new DRange3d (ax, ay, az, ax, ay, az);
        }
    ///<summary>
    /// Returns a range containing a single point.
    ///</summary>
    [Description ("Return a range around a single point.")]
    public static DRange3d FromPoint ([Description ("point")]
                                                                ref DPoint3d point)
        {
        return new DRange3d(ref point);
        }
    ///<summary>
    /// Returns a range containing 4 points.
    ///</summary>
    [Description ("Returns a range around 4 points.")]
    public static DRange3d FromPoints ([Description ("First point")]     ref DPoint3d pointA,
                                                   [Description ("Second point")]    ref DPoint3d pointB,
                                                   [Description ("Third point")]     ref DPoint3d pointC,
                                                   [Description ("Fourth point")]    ref DPoint3d pointD)
        {
        DRange3d rangeR = new DRange3d(ref pointA);
        rangeR.Extend (ref pointB);
        rangeR.Extend (ref pointC);
        rangeR.Extend (ref pointD);
        return rangeR;
        }
    ///<summary>
    /// Returns a range containing 3 points.
    ///</summary>
    [Description ("Returns a range around 3 points.")]
    public static DRange3d FromPoints ([Description ("First point")]     ref DPoint3d pointA,
                                                   [Description ("Second point")]    ref DPoint3d pointB,
                                                   [Description ("Third point")]     ref DPoint3d pointC)
        {
        DRange3d rangeR = new DRange3d(ref pointA);
        rangeR.Extend (ref pointB);
        rangeR.Extend (ref pointC);
        return rangeR;
        }
    ///<summary>
    /// Returns a range containing 2 points.
    ///</summary>
    [Description ("Returns a range around two points.")]
    public static DRange3d FromPoints ([Description ("First point")]     ref DPoint3d pointA,
                                                  [Description ("Second point")]     ref DPoint3d pointB)
        {
        DRange3d rangeR = new DRange3d(ref pointA);
        rangeR.Extend (ref pointB);
        return rangeR;
        }

    ///<summary>
    /// Extend a (previously initialized) range by an array of points.
    ///</summary>
    [Description ("Extend a (previously initialized) range by an array of points.")]
    public unsafe void Extend ([Description ("Contiguous buffer of points")]  DPoint3d* pointArray,
                                               [Description ("Number of points")]            int pointCount)
        {
        // Each axis is compared on its own, so low and high can come from different points. The
        // range must already be initialized, for example to NullRange or to a point; the default
        // all-zero struct would always keep the origin.
        for (int i = 0; i < pointCount; i++)
            {
            // The caller must supply at least pointCount contiguous points; no bounds are checked
            // here.
            DPoint3d point = *(pointArray + i);

            if (point.x < this.low.x)
                this.low.x = point.x;

            if (point.x > this.high.x)
                this.high.x = point.x;

            if (point.y < this.low.y)
                this.low.y = point.y;

            if (point.y > this.high.y)
                this.high.y = point.y;

            if (point.z < this.low.z)
                this.low.z = point.z;

            if (point.z > this.high.z)
                this.high.z = point.z;
            }
        }

    ///<summary>Extend by an array of homogeneous points.  Ignore points with weight 0</summary>
    [Description ("Extend by an array of homogeneous points.  Ignore points with weight 0")]
    public unsafe void Extend ([Description ("Contiguous buffer of homogeneous points")] DPoint4d* pointArray,
                                               [Description ("Number of points")]            int pointCount)
        {
        DPoint4d point = new DPoint4d ();

        for (int i = 0; i < pointCount; i++)
            {
            point = *(pointArray + i);
            Extend (ref point);
            }
        }
    ///<summary>Extend a homogeneous point.  Ignore the point if the weight is 0.</summary>
    [Description ("Extend a homogeneous point.  Ignore point if weight is 0.")]
    public void Extend ([Description ("point")] ref DPoint4d point)
        {
        double w;
        // The weight is inverted only when SafeDivide reports success; otherwise the point is
        // skipped so a zero weight does not put infinities into the range.
        if (Bentley.Geometry.Geometry.SafeDivide (out w, 1.0, point.w, 0.0))
            {
            // Normalizing by the weight maps the homogeneous point to Cartesian coordinates, e.g.
            // (2,4,6,w=2) extends by (1,2,3).
            double value = point.x * w;
            if (value < this.low.x)
                this.low.x = value;
             if (value > this.high.x)
                 this.high.x = value;
            value = point.y * w;
            if (value < this.low.y)
                this.low.y = value;
            if (value > this.high.y)
                this.high.y = value;
            value = point.z * w;
            if (value < this.low.z)
                this.low.z = value;
            if (value > this.high.z)
                this.high.z = value;
            }
        }

    ///<summary>
    /// Extend a (previously initialized) range by a point given as components.
    ///</summary>
    [Description ("Extend a (previously initialized) range by a point given as components.")]
    public void Extend ([Description ("x component")]  double ax,
                        [Description ("y component")]  double ay,
                        [Description ("z component")]  double az)
        {
        if (ax < this.low.x)
            this.low.x = ax;
        if (ax > this.high.x)
            this.high.x = ax;

        if (ay < this.low.y)
            this.low.y = ay;
        if (ay > this.high.y)
            this.high.y = ay;

        if (az < this.low.z)
            this.low.z = az;
        if (az > this.high.z)
            this.high.z = az;
        }
    ///<summary>
    /// Extend a (previously initialized) range by an point.
    ///</summary>
     [Description ("Extend a (previously initialized) range by a single point.")]
     public void Extend ([Description ("point")] ref DPoint3d point)
        {
        if (point.x < this.low.x)
            this.low.x = point.x;

        if (point.x > this.high.x)
            this.high.x = point.x;

        if (point.y < this.low.y)
            this.low.y = point.y;

        if (point.y > this.high.y)
            this.high.y = point.y;

        if (point.z < this.low.z)
            this.low.z = point.z;

        if (point.z > this.high.z)
            this.high.z = point.z;
        }

    ///<summary>
    /// Extend a (previously initialized) range by a point.
    ///</summary>
     [Description ("Extend a (previously initialized) range by a single point.")]
     public void Extend ([Description ("point")] ref DPoint2d point)
        {
        // Only x and y are updated; z keeps whatever it held, so on a null range z stays null
        // while x and y become finite.
        if (point.x < this.low.x)
            this.low.x = point.x;

        if (point.x > this.high.x)
            this.high.x = point.x;

        if (point.y < this.low.y)
            this.low.y = point.y;

        if (point.y > this.high.y)
            this.high.y = point.y;
        }

    ///<summary>
    /// Extend a (previously initialized) range by an angular section of an ellipse.  Does not perform sweep test.
    ///</summary>
    [Description ("Extend range by ellipse point at angle, without sweep test")]
    public void Extend ([Description ("Ellipse")] ref DEllipse3d ellipse,
                        [Description ("Angle to test and evaluate")] Angle theta)
        {
        DPoint3d point = ellipse.PointAtAngle (theta);
        Extend (ref point);
        }

    ///<summary>
    /// Extend a (previously initialized) range by an angular section of an ellipse, with sweep test.
    ///</summary>
    [Description ("Extend range by ellipse point at angle.")]
    public void ExtendIfInSweep ([Description ("Ellipse")] ref DEllipse3d ellipse,
                        [Description ("Angle to test and evaluate")] Angle theta)
        {
        // The point is added only when theta lies inside the ellipse sweep, so extrema of the full
        // ellipse that lie off the arc are dropped.
        if (ellipse.SweepContains (theta))
            {
            DPoint3d point = ellipse.PointAtAngle (theta);
            Extend (ref point);
            }
        }

    /// <summary>
    /// Return a range initialized from an array of points.
    /// </summary>
    [Description ("Return a range initialized from an array of points.")]
    public static unsafe DRange3d FromArray ([Description ("Contiguous buffer of points")] DPoint3d* pointArray,
                                                         [Description ("number of points")] int pointCount)
        {
        // Starting from NullRange lets the first point set both low and high on every axis, since
        // any finite coordinate is below MaxValue and above MinValue. With pointCount zero or less
        // the loop does not run and the result stays null.
        DRange3d rangeR = DRange3d.NullRange;
        rangeR.Extend (pointArray, pointCount);
        return rangeR;
        }

    ///<summary>
    /// Return the range of the points in an array.
    ///</summary>
    [Description ("Returns range of points in an array")]
    public static DRange3d FromArray ([Description ("Source array")] DPoint3d[] pointArray)
        {
        int n = pointArray.Length;
        // An empty array leaves the result null; a null array reference throws on Length.
        DRange3d rangeR = DRange3d.NullRange;
        for (int i = 0; i < n; i++)
            rangeR.Extend (ref pointArray[i]);
        return rangeR;
        }
    ///<summary>Returns a range containing an arc.</summary>
    [Description ("Returns a range around an elliptical arc.")]
    public static DRange3d FromEllipse ([Description ("ellipse")] ref DEllipse3d ellipse)
        {
        DRange3d rangeOut;
        DVector3d vector90 = ellipse.mVector90, vector0 = ellipse.mVector0;
        Angle sweep = ellipse.mSweepAngle;
        // The arc end points seed the range because on a partial sweep an axis extreme can fall at
        // an end rather than at a zero-derivative angle.
        DPoint3d pointA = ellipse.PointAtFraction(0.0);
        DPoint3d pointB = ellipse.PointAtFraction (1.0);

        rangeOut = new DRange3d (ref pointA);
        rangeOut.Extend (ref pointB);

        // test points where derivative is zero 
        Angle thetaX0 = Angle.Atan2 (vector90.x, vector0.x);
        // On each axis, c(θ) = center + vector0·cosθ + vector90·sinθ has zero derivative where
        // tanθ = vector90/vector0, so Atan2 gives one extremum and adding PI gives the opposite
        // one. Only these six angles and the two arc ends can hold an axis minimum or maximum.
        Angle thetaX180 = Angle.FromSumOf(thetaX0, Angle.PI);

        Angle thetaY0 = Angle.Atan2 (vector90.y, vector0.y);
        Angle thetaY180 = Angle.FromSumOf(thetaY0, Angle.PI);

        Angle thetaZ0 = Angle.Atan2 (vector90.z, vector0.z);
        Angle thetaZ180 = Angle.FromSumOf(thetaZ0, Angle.PI);

        // A full circle contains every angle, so the sweep test is skipped; otherwise an extremum
        // angle outside the sweep must not extend the range.
        if (sweep.IsFullCircle)
            {
            rangeOut.Extend (ref ellipse, thetaX0);
            rangeOut.Extend (ref ellipse, thetaX180);

            rangeOut.Extend (ref ellipse, thetaY0);
            rangeOut.Extend (ref ellipse, thetaY180);

            rangeOut.Extend (ref ellipse, thetaZ0);
            rangeOut.Extend (ref ellipse, thetaZ180);
            }
        else
            {
            // Each angle is tested separately because the sweep may hold one of a pair of opposite
            // extrema and not the other.
            rangeOut.ExtendIfInSweep (ref ellipse, thetaX0);
            rangeOut.ExtendIfInSweep (ref ellipse, thetaX180);

            rangeOut.ExtendIfInSweep (ref ellipse, thetaY0);
            rangeOut.ExtendIfInSweep (ref ellipse, thetaY180);

            rangeOut.ExtendIfInSweep (ref ellipse, thetaZ0);
            rangeOut.ExtendIfInSweep (ref ellipse, thetaZ180);
            }
        return rangeOut;
        }

    ///<summary>Apply a transform to all 8 points of a range cube.
    /// Return the range around the transformed points.</summary>
    [Description ("Apply a transform to all 8 points of a range cube. Return the range around the transformed points.")]
    public static DRange3d FromTransformedRange
    (
    [Description ("transform")]      ref DTransform3d transform,
    [Description ("range to transform")] ref DRange3d range
    )
        {
        DRange3d result = new DRange3d();
        DPoint3d point = DPoint3d.Zero;
        // A null range is passed through as null; transforming its MaxValue/MinValue corners would
        // produce large finite values that no longer test as null.
        if (range.IsNull())
            result = DRange3d.NullRange;
        else
            {
            // The first corner starts the result with a real point; the other seven then extend
            // it, so all eight corners of the box are covered.
            point.ProductOf (ref transform, range.low.x, range.low.y, range.low.z);
            result = new DRange3d (ref point);
            point.ProductOf (ref transform, range.low.x, range.low.y, range.high.z);
            result.Extend (ref point);
            point.ProductOf (ref transform, range.low.x, range.high.y, range.low.z);
            result.Extend (ref point);
            point.ProductOf (ref transform, range.low.x, range.high.y, range.high.z);
            result.Extend (ref point);

            point.ProductOf (ref transform, range.high.x, range.low.y, range.low.z);
            result.Extend (ref point);
            point.ProductOf (ref transform, range.high.x, range.low.y, range.high.z);
            result.Extend (ref point);
            point.ProductOf (ref transform, range.high.x, range.high.y, range.low.z);
            result.Extend (ref point);
            point.ProductOf (ref transform, range.high.x, range.high.y, range.high.z);
            result.Extend (ref point);
            }
        return result;
        }


    static unsafe void ConditionalIntervalUnion (double* aLow,
                                                            double* aHigh,
                                                            [Description ("")] double bLow,
                                                            [Description ("")] double bHigh)
        {
        // An inverted b interval, such as a null axis, is skipped so it cannot pull a's bounds
        // outward.
        if (bHigh >= bLow)
            {
            if (bLow < *aLow)
                *aLow = bLow;
            if (bHigh > *aHigh)
                *aHigh = bHigh;
            }
        }
    static unsafe void ConditionalIntervalIntersect (double* aLow,
                                                            double* aHigh,
                                                            [Description ("")] double bLow,
                                                            [Description ("")] double bHigh)
        {
        // A null or inverted interval on either side makes the intersection null; a
        // non-overlapping pair also lands in the null state. Example: [0,5] and [3,9] give [3,5],
        // while [0,2] and [3,9] give MaxValue/MinValue.
        if (bHigh >= bLow && (*aHigh) >= (*aLow))
            {
            *aLow  = Math.Max (*aLow, bLow);
            *aHigh = Math.Min (*aHigh, bHigh);
            if (*aHigh >= *aLow)
                return;
            }
        *aLow  = System.Double.MaxValue;
        *aHigh = System.Double.MinValue;
        }

    ///<summary>
    /// Extend the x component of a (previously initialized) range.
    ///</summary>
    [Description ("Extend the x component of a (previously initialized) range.")]
    public void ExtendX ([Description ("x component")] double ax)
        {
        if (ax < this.low.x)  this.low.x = ax;
        if (ax > this.high.x) this.high.x = ax;
        }
    ///<summary>
    /// Extend the y component of a (previously initialized) range.
    ///</summary>
    [Description ("Extend the y component of a (previously initialized) range.")]
    public void ExtendY ([Description ("y component")] double ay)
        {
        if (ay < this.low.y)  this.low.y = ay;
        if (ay > this.high.y) this.high.y = ay;
        }
    ///<summary>
    /// Extend the z component of a (previously initialized) range.
    ///</summary>
    [Description ("Extend the z component of a (previously initialized) range.")]
    public void ExtendZ ([Description ("z component")] double az)
        {
        if (az < this.low.z)  this.low.z = az;
        if (az > this.high.z) this.high.z = az;
        }

    ///<summary>
    /// Inquire the (absolute, positive) size of the range in the x direction.  Returns false if the range is in the null state.
    ///</summary>
    [Description ("Inquire the (absolute, positive) size of the range in the x direction.  Returns false if the range is in the null state.")]
    public bool GetXSize ([Description ("returned size, or zero if null range.")] out double size)
        {
        // The null check comes first because MinValue minus MaxValue overflows to infinity; other
        // inverted ranges still give a positive size through Math.Abs.
        if (this.IsNull())
            {
            size = 0.0;
            return false;
            }
        else
            {
            size = Math.Abs (this.high.x - this.low.x);
            return true;
            }
        }
    ///<summary>
    /// Inquire the (absolute, positive) size of the range in the y direction.  Returns false if the range is in the null state.
    ///</summary>
    [Description ("Inquire the (absolute, positive) size of the range in the y direction.  Returns false if the range is in the null state.")]
    public bool GetYSize ([Description ("returned size, or zero if null range.")] out double size)
        {
        if (this.IsNull())
            {
            size = 0.0;
            return false;
            }
        else
            {
            size = Math.Abs (this.high.y - this.low.y);
            return true;
            }
        }
    ///<summary>
    /// Inquire the (absolute, positive) size of the range in the z direction.  Returns false if the range is in the null state.
    ///</summary>
    [Description ("Inquire the (absolute, positive) size of the range in the z direction.  Returns false if the range is in the null state.")]
    public bool GetZSize ([Description ("returned size, or zero if null range.")] out double size)
        {
        if (this.IsNull())
            {
            size = 0.0;
            return false;
            }
        else
            {
            size = Math.Abs (this.high.z - this.low.z);
            return true;
            }
        }
    ///<summary>
    /// Test if this instance completely contains a point.
    ///</summary>
    [Description ("Test if this instance completely contains a point given by components.")]
    public bool Contains ([Description ("x component")] double ax,
                          [Description ("y component")] double ay,
                          [Description ("z component")] double az)
        {
        // Bounds are inclusive, so points on a face count as inside. A null or empty range
        // contains no point because on some axis low is greater than high.
        if (ax < this.low.x)  return false;
        if (ax > this.high.x) return false;

        if (ay < this.low.y)  return false;
        if (ay > this.high.y) return false;

        if (az < this.low.z)  return false;
        if (az > this.high.z) return false;

        return true;
        }
    ///<summary>
    /// Test if this instance contains a point.
    ///</summary>
    [Description ("Test if this instance contains a point.")]
    public bool Contains ([Description ("Candidate contained point")] ref DPoint3d point)
        {
        if (point.x < this.low.x)  return false;
        if (point.x > this.high.x) return false;

        if (point.y < this.low.y)  return false;
        if (point.y > this.high.y) return false;

        if (point.z < this.low.z)  return false;
        if (point.z > this.high.z) return false;

        return true;
        }

    ///<summary>
    /// Test if this instance completely contains a range.
    ///</summary>
    [Description ("Test if this instance completely contains a range.")]
    public bool Contains ([Description ("Candidate contained range")] ref DRange3d rangeB)
        {
        // Only bounds are compared, so a null rangeB counts as contained by any range whose bounds
        // are finite, because its low is MaxValue and its high is MinValue.
        if (rangeB.low.x  < this.low.x)  return false;
        if (rangeB.high.x > this.high.x) return false;

        if (rangeB.low.y  < this.low.y)  return false;
        if (rangeB.high.y > this.high.y) return false;

        if (rangeB.low.z  < this.low.z)  return false;
        if (rangeB.high.z > this.high.z) return false;

        return true;
        }

    /// <summary>
    /// Test if this instance contains a point given by x,y components, ignoring z.
    /// </summary>
    [Description ("")]
    public bool ContainsXY
        (
        [Description ("x component")] double ax,
        [Description ("y component")] double ay
        )
        {
        // Only x and y are tested, so the z bounds, including a null z, have no effect.
        if (ax < this.low.x)  return false;
        if (ax > this.high.x) return false;
        if (ay < this.low.y)  return false;
        if (ay > this.high.y) return false;
        return true;
        }

    /// <summary>
    /// Test if this instance contains a point, ignoring z.
    /// </summary>
    [Description ("")] 
    public bool ContainsXY
        (
        [Description ("Candidate contained point")]     ref DPoint3d point
        )
        {
        if (point.x < this.low.x)  return false;
        if (point.x > this.high.x) return false;
        if (point.y < this.low.y)  return false;
        if (point.y > this.high.y) return false;
        return true;
        }

    /// <summary>
    /// Test if this instance contains a range, ignoring z.
    /// </summary>
    [Description ("")] 
    public bool ContainsXY
        (
        [Description ("Candidate contained point")]     ref DRange3d rangeB
        )
        {
        if (rangeB.low.x  < this.low.x)  return false;
        if (rangeB.high.x > this.high.x) return false;
        if (rangeB.low.y  < this.low.y)  return false;
        if (rangeB.high.y > this.high.y) return false;
        return true;
        }

    /// <summary>
    /// Scale the range about its center
    /// </summary>
    /// <param name="scaleFactor"> Scale Factor </param>
    [Description ("")]
    public void ScaleAboutCenter
        (
               [Description ("Scale Factor")] double scaleFactor
        )
        {
        double delta;
        // Each side moves by half the growth in size. Example: x from 0 to 10 with scaleFactor 3
        // gives delta 10, so x becomes -10 to 20. A factor below 1 shrinks the range, and a
        // negative factor turns it inside out.
        double oneHalf = (scaleFactor-1.0)*0.5;

        delta = (this.high.x - this.low.x) * oneHalf;
        this.high.x += delta;
        this.low.x  -= delta;

        delta = (high.y - low.y) * oneHalf;
        this.high.y += delta;
        this.low.y  -= delta;

        delta = (this.high.z - this.low.z) * oneHalf;
        this.high.z += delta;
        this.low.z  -= delta;
        }

    /// <summary>
    /// Returns a DVector3d from Low to High points of the DRange3d.
    /// </summary>
    public DVector3d DiagonalVector
        {
        [Description ("Property read for vector from low to high.")]
        get
            {
            // For a null range each component is MinValue minus MaxValue, which overflows to
            // negative infinity.
            return new DVector3d (this.high.x - this.low.x, this.high.y - this.low.y, this.high.z - this.low.z);
            }
        }

    /// <summary>
    /// Test if the range is in the null state.
    /// </summary>
    /// <returns>True if low is at Double.MaxValue and high at Double.MinValue in all directions, else false.</returns>
    [Description ("")] 
    public bool IsNull ()
        {
    // Null is this exact sentinel on all six coordinates, so a range that is inverted on only some
    // axes, or a null range extended on x and y only, is not null but is still reported by
    // IsEmpty.
    return
        (
           this.low.x == System.Double.MaxValue
        && this.low.y == System.Double.MaxValue
        && this.low.z == System.Double.MaxValue
        && this.high.x == System.Double.MinValue 
        && this.high.y == System.Double.MinValue 
        && this.high.z == System.Double.MinValue
        );
        }

    ///<summary>
    /// Test if high component in any direction is strictly less than low.
    ///</summary>
    [Description ("Test if high component in any direction is strictly less than low.")]
    public bool IsEmpty ()
        {
        // On a null range high is below low on every axis, so null ranges are also empty; a single
        // point, where high equals low, is not empty.
        return this.high.x < this.low.x || this.high.y < this.low.y || this.high.z < this.low.z;
        }

    ///<summary>
    /// Return largest absolute coordinate; return 0 if IsEmpty
    ///</summary>
    [Description ("Return largest absolute coordinate; return 0 if IsEmpty")]
    public double MaxAbs ()
        {
        // Empty ranges return 0 so the sentinel magnitudes of a null range never come back as a
        // coordinate.
        if (IsEmpty()) return 0.0;
        double maxA = low.MaxAbs();
        double maxB = high.MaxAbs();
        return Math.Max (maxA, maxB);
        }
    ///<summary>
    /// Return max absolute edge length; return 0 if IsEmpty
    ///</summary>
    [Description ("")] 
    public double MaxAbsEdgeLength ()
        {
        // The check prevents the null-range diagonal, MinValue minus MaxValue, from overflowing to
        // infinity.
        if (IsEmpty())
            return 0.0;
        DVector3d edge = this.DiagonalVector;
        return edge.MaxAbs ();
        }

    }
}
