using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// A value type, so assignment and passing copy all six coordinates. Methods that mutate
    /// (Extend, ScaleAboutCenter) change only the variable they are called on, not a copy held
    /// elsewhere.
    /// </summary>
    [Serializable]
 [SuppressMessage ("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
  public struct DRange3d
        {
        /// <summary>
        /// Low and high are independent corners. The range is only well formed when low &lt;= high
        /// on every axis. The null state deliberately inverts them: low = MaxValue and high =
        /// MinValue on all axes.
        /// </summary>
        internal DPoint3d low;
        internal DPoint3d high;

        /// <summary>
        ///     Returns a null range (low is MaxFloat, high is MinFloat) may be used and extended
        /// </summary>
        public static readonly DRange3d NullRange = new DRange3d (double.MaxValue, double.MinValue);
        /// <summary>
        ///     Returns the InfiniteRange where low is MinFloat and high is MaxFloat
        /// </summary>
        public static readonly DRange3d InfiniteRange = new DRange3d (double.MinValue, double.MaxValue);

        /// <summary>
        /// Initialize one DRange3d from a point.
        /// </summary>
        /// <param name="point">Single point of range.</param>
        DRange3d ([Description("Single point of range")] DPoint3d point)
            {
            // A single point gives a degenerate range with zero size on every axis. It is not
            // empty and not null.
            low = point;
            high = point;
            }


        /// <summary>
        /// Fills all three axes with the same low and high. Only the NullRange and InfiniteRange
        /// sentinels use it.
        /// </summary>
        DRange3d (double aLow, double aHigh)
            {
            low.x = aLow; low.y = aLow; low.z = aLow;
            high.x = aHigh; high.y = aHigh; high.z = aHigh;
            }
        /// <summary>
        /// Takes values as given without ordering them. Passing xLow &gt; xHigh produces an
        /// inverted, empty axis.
        /// </summary>
        DRange3d (double xLow, double yLow, double zLow, double xHigh, double yHigh, double zHigh)
            {
            low.x = xLow;
            low.y = yLow;
            low.z = zLow;
            high.x = xHigh;
            high.y = yHigh;
            high.z = zHigh;
            }

        /// <summary>Lower left corner of range passed by value</summary>
        public DPoint3d Low
            {
            get { return low; }
            set { low = value; }
            }
        /// <summary>Upper right corner of range passed by value</summary>
        public DPoint3d High
            {
            get { return high; }
            set { high = value; }
            }


        /// <summary>
        /// Test if IsNull is false a XRange is positive
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsXRangePositive ()
            { return (!IsNull () && high.x > low.x); }


        /// <summary>
        /// Test if IsNull is false a YRange is positive
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsYRangePositive ()
            { return (!IsNull () && high.y > low.y); }


        /// <summary>
        /// Test if IsNull is false a ZRange is positive
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsZRangePositive ()
            { return (!IsNull () && high.z > low.z); }


        /// <summary>
        /// Test if IsNull is false a XRange is 0.0 or positive
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsXRangeZeroOrPositive ()
            { return (!IsNull () && high.x >= low.x); }


        /// <summary>
        /// Test if IsNull is false a YRange is 0.0 or positive
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsYRangeZeroOrPositive ()
            { return (!IsNull () && high.y >= low.y); }


        /// <summary>
        /// Test if IsNull is false a ZRange is 0.0 or positive
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsZRangeZeroOrPositive ()
            { return (!IsNull () && high.z >= low.z); }


        /// <summary>
        /// Convert to string
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        [Description("Convert to String")]
        public override string ToString ()
            {
            // Formatting uses the current culture because CA1305 is suppressed, so the decimal
            // separator can differ between machines. Three comma-joined values form each corner.
            double x = low.x, y = low.y, z = low.z, x1 = high.x, y1 = high.y, z1 = high.z;
            return string.Format ("<DRange3d low=\"{0}\" high=\"{1}\"/>",
                                  string.Format ("{0},{1},{2}", x.ToString (), y.ToString (), z.ToString ()),
                                  string.Format ("{0},{1},{2}", x1.ToString (), y1.ToString (), z1.ToString ()));
            }

        /// <summary>Returns a range around a single point.</summary>
        [Description("Returns a range around a single point.")]
        public static DRange3d FromPoint([Description ("point")]DPoint2d point)
            {
            DRange3d range = new DRange3d (point);
            return range;
            }
        /// <summary>Returns a range around a single point given as componets.</summary>
        [Description("Returns a range around a single point given as componets.")]
        public static DRange3d FromPoint([Description ("x component")]double ax, [Description ("y component")]double ay, [Description ("z component")]double az)
            {
            DRange3d range = new DRange3d (ax,ay,az,ax,ay,az);
            return range;
            }

        /// <summary>Return a range around a single point.</summary>
        [Description("Return a range around a single point.")]
        public static DRange3d FromPoint ([Description ("point")]DPoint3d point)
            {
            DRange3d range = new DRange3d (point);
            return range;
            }

        /// <summary>Returns a range around 4 points.</summary>
        [Description("Returns a range around 4 points.")]
        public static DRange3d FromPoints([Description ("First point")]DPoint3d pointA, [Description ("Second point")]DPoint3d pointB, [Description ("Third point")]DPoint3d pointC, [Description ("Fourth point")]DPoint3d pointD)
            {
            // Seeding from the first point instead of NullRange gives the same result, because the
            // first point defines a zero-size box that the others then grow.
            DRange3d range = new DRange3d (pointA);
            range.Extend (pointB);
            range.Extend (pointC);
            range.Extend (pointD);
            return range;
            }

        /// <summary>Returns a range around 3 points.</summary>
        [Description("Returns a range around 3 points.")]
        public static DRange3d FromPoints([Description ("First point")]DPoint3d pointA, [Description ("Second point")]DPoint3d pointB, [Description ("Third point")]DPoint3d pointC)
            {
            DRange3d range = new DRange3d(pointA);
            range.Extend(pointB);
            range.Extend(pointC);
            return range;
            }

        /// <summary>Returns a range around two points.</summary>
        [Description("Returns a range around two points.")]
        public static DRange3d FromPoints([Description ("First point")]DPoint3d pointA, [Description ("Second point")]DPoint3d pointB)
            {
            DRange3d range = new DRange3d(pointA);
            range.Extend(pointB);
            return range;
            }

        /// <summary>Extend range by ellipse point at angle.</summary>
        [Description("Extend range by ellipse point at angle.")]
  public void ExtendIfInSweep ([Description ("Ellipse")]DEllipse3d ellipse, [Description ("Angle to test and evaluate")]Angle theta)
            {
            // Points outside the arc's sweep are skipped, so only the swept part of the ellipse
            // affects the range.
            if (ellipse.SweepContains(theta))
                {
                DPoint3d pointOnEllipse = ellipse.PointAtAngle(theta);
                Extend(pointOnEllipse);
                }
            }

        /// <summary>
        /// Extend a (previously initialized) range by multiple points.
        /// </summary>
        /// <param name="points">Points</param>
        [Description("Extend a (previously initialized) range by multiple points.")]
  public void Extend ([Description ("Points")]IEnumerable<DPoint3d> points)
            {
            // Each axis is compared to low and high independently. A point can move low on one
            // axis and high on another. Starting from NullRange, the first point sets both corners
            // because it is below MaxValue and above MinValue.
            foreach (DPoint3d p in points)
                {
                double px = p.x;
                if (px < low.x)
                    low.x = px;
                if (px > high.x)
                    high.x = px;

                double py = p.y;
                if (py < low.y)
                    low.y = py;
                if (py > high.y)
                    high.y = py;

                double pz = p.z;
                if (pz < low.z)
                    low.z = pz;
                if (pz > high.z)
                    high.z = pz;
                }
            }

        /// <summary>Extend by multiple homogeneous points.  Ignore points with weight 0</summary>
        [Description("Extend by multiple homogeneous points.  Ignore points with weight 0")]
  public void Extend ([Description ("homogeneous points.")]IEnumerable<DPoint4d> points)
            {
            foreach (DPoint4d p in points)
                {
                // Copied to a local because the foreach variable cannot be passed where the
                // single-point overload may need it.
                DPoint4d p1 = p;
                Extend(p1);
                }
            }


        /// <summary>Extend a homogeneous point.  Ignore point if weight is 0.</summary>
        [Description("Extend a homogeneous point.  Ignore point if weight is 0.")]
  public void Extend ([Description ("point")]DPoint4d point)
            {
            double a;
            // Converts the homogeneous point to Cartesian by multiplying with 1/w. When SafeDivide
            // reports failure (weight 0), the point is skipped entirely and the range is
            // unchanged. For example, (2, 4, 6, w = 2) extends the range by (1, 2, 3).
            if (Geometry.SafeDivide(out a, 1.0, point.w, 0.0))
                {
                double value = point.x * a;
                if (value < low.x)
                    low.x = value;
                if (value > high.x)
                    high.x = value;

                value = point.y * a;
                if (value < low.y)
                    low.y = value;
                if (value > high.y)
                    high.y = value;

                value = point.z * a;
                if (value < low.z)
                    low.z = value;
                if (value > high.z)
                    high.z = value;
                }
            }

        /// <summary>
        /// Extend a (previously initialized) range by a point given as components.
        /// </summary>
        [Description("Extend a (previously initialized) range by a point given as components.")]
        public void Extend([Description ("x component")]double ax, [Description ("y component")]double ay, [Description ("z component")]double az)
            {
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
            if (az < low.z)
                low.z = az;
            if (az > high.z)
                high.z = az;
            }

        /// <summary>
        /// Extend a (previously initialized) range by a single point.
        /// </summary>
        [Description("Extend a (previously initialized) range by a single point.")]
        public void Extend([Description ("point")]DPoint3d point)
            {
            double px = point.x;
            if (px < low.x)
                low.x = px;
            if (px > high.x)
                high.x = px;

            double py = point.y;
            if (py < low.y)
                low.y = py;
            if (py > high.y)
                high.y = py;

            double pz = point.z;
            if (pz < low.z)
                low.z = pz;
            if (pz > high.z)
                high.z = pz;
            }

        /// <summary>
        /// Extend a (previously initialized) range by a single point.
        /// </summary>
        [Description("Extend a (previously initialized) range by a single point.")]
        public void Extend([Description ("point")]DPoint2d point)
            {
            // Only x and y are touched, so z limits stay as they were. On a NullRange z remains
            // MaxValue/MinValue, and IsNull stays false while IsEmpty becomes true.
            double px = point.x;
            if (px < low.x)
                low.x = px;
            if (px > high.x)
                high.x = px;

            double py = point.y;
            if (py < low.y)
                low.y = py;
            if (py > high.y)
                high.y = py;
            }

        /// <summary>Extend range by ellipse point at angle, without sweep test</summary>
        [Description("Extend range by ellipse point at angle, without sweep test")]
  public void Extend ([Description ("Ellipse")]DEllipse3d ellipse, [Description ("Angle to test and evaluate")]Angle theta)
            {
            // No sweep test is made, so a theta outside the arc still extends the range.
            DPoint3d pointOnEllipse = ellipse.PointAtAngle(theta);
            Extend(pointOnEllipse);
            }

        /// <summary>Returns range of multiple points</summary>
        [Description ("Returns range of multiple points")]
        static public DRange3d FromArray([Description("source points")] IEnumerable<DPoint3d> points)
            {
            // An empty sequence returns NullRange unchanged.
            DRange3d range = DRange3d.NullRange;
            foreach (DPoint3d p in points)
                range.Extend(p);
            return range;
            }

        /// <summary>Returns a range around an elliptical arc.</summary>
        [Description ("Returns a range around an elliptical arc.")]
        public static DRange3d FromEllipse ([Description ("ellipse")]DEllipse3d ellipse)
            {
            // add start and end.
            DPoint3d pointA = ellipse.PointAtFraction (0.0);
            // Start and end points are always included. A partial arc's extremes may lie at its
            // ends rather than at an axis-aligned tangent.
            DPoint3d pointB = ellipse.PointAtFraction (1.0);
            DRange3d range = new DRange3d (pointA);
            range.Extend (pointB);

            // Find angles to X,Y,Z maxima ...
            DVector3d vector0 = ellipse.mVector0;
            DVector3d vector90 = ellipse.mVector90;
            Angle sweepAngle = ellipse.mSweepAngle;
            // For a point of the form centre + vector0*cos(t) + vector90*sin(t), each coordinate
            // is extreme where tan(t) = vector90/vector0 for that axis. Atan2 gives one extreme,
            // and adding PI gives the opposite one. For example, x components vector0.x = 1 and
            // vector90.x = 0 give thetaX = 0, with the maxima at 0 and PI.
            Angle thetaX = Angle.Atan2 (vector90.x, vector0.x);
            Angle thetaXB = Angle.Add (thetaX, Angle.PI);
            Angle thetaY = Angle.Atan2 (vector90.y, vector0.y);
            Angle thetaYB = Angle.Add (thetaY, Angle.PI);
            Angle thetaZ = Angle.Atan2 (vector90.z, vector0.z);
            Angle thetaZB = Angle.Add (thetaZ, Angle.PI);

            // A full circle contains every angle, so all six extremes are added without sweep
            // tests.
            if (sweepAngle.IsFullCircle)
                {
                range.Extend (ellipse.PointAtAngle (thetaX));
                range.Extend (ellipse.PointAtAngle (thetaXB));
                range.Extend (ellipse.PointAtAngle (thetaY));
                range.Extend (ellipse.PointAtAngle (thetaYB));
                range.Extend (ellipse.PointAtAngle (thetaZ));
                range.Extend (ellipse.PointAtAngle (thetaZB));
                }
            else
                {
                // For a partial arc, an extreme counts only if its angle lies within the sweep.
                // Otherwise the endpoints already bound that axis.
                if (ellipse.SweepContains (thetaX))
                    range.Extend (ellipse.PointAtAngle (thetaX));
                if (ellipse.SweepContains (thetaXB))
                    range.Extend (ellipse.PointAtAngle (thetaXB));
                if (ellipse.SweepContains (thetaY))
                    range.Extend (ellipse.PointAtAngle (thetaY));
                if (ellipse.SweepContains (thetaYB))
                    range.Extend (ellipse.PointAtAngle (thetaYB));
                if (ellipse.SweepContains (thetaZ))
                    range.Extend (ellipse.PointAtAngle (thetaZ));
                if (ellipse.SweepContains (thetaZB))
                    range.Extend (ellipse.PointAtAngle (thetaZB));
                }
            return range;
            }

        /// <summary>Apply a transform to all 8 points of a range cube. Return the range around the transformed points.</summary>
        [Description ("Apply a transform to all 8 points of a range cube. Return the range around the transformed points.")]
        public static DRange3d FromTransformedRange([Description("transform")] DTransform3d transform, [Description("range to transform")] DRange3d range)
            {
            // The default value is an all-zero range. It is replaced on every path below.
            DRange3d q = new DRange3d();
            // A null range returns null at once. Transforming its MaxValue/MinValue corners would
            // not give a meaningful box.
            if (range.IsNull())
                return q = DRange3d.NullRange;
            // All eight corners are needed. Under rotation or shear any corner can become the new
            // extreme on any axis, so transforming only low and high is not enough.
            q = new DRange3d(transform.MultiplyPoint(range.low.x, range.low.y, range.low.z));
            q.Extend(transform.MultiplyPoint(range.low.x, range.low.y, range.high.z));
            q.Extend(transform.MultiplyPoint(range.low.x, range.high.y, range.low.z));
            q.Extend(transform.MultiplyPoint(range.low.x, range.high.y, range.high.z));
            q.Extend(transform.MultiplyPoint(range.high.x, range.low.y, range.low.z));
            q.Extend(transform.MultiplyPoint(range.high.x, range.low.y, range.high.z));
            q.Extend(transform.MultiplyPoint(range.high.x, range.high.y, range.low.z));
            q.Extend(transform.MultiplyPoint(range.high.x, range.high.y, range.high.z));
            return q;
            }

        /// <summary>
        /// Merges interval b into a only when b is not inverted (bHigh &gt;= bLow). Null or empty
        /// axes of b contribute nothing, so a null operand leaves the other range unchanged.
        /// </summary>
        static void ConditionalIntervalUnion
            (
            [Description("low value to update")] ref double aLow,
            [Description("high value to update")] ref double aHigh,
            [Description("")] double bLow,
            [Description("")] double bHigh
            )
            {
            if (bHigh >= bLow)
                {
                if (bLow < aLow)
                    aLow = bLow;
                if (bHigh > aHigh)
                    aHigh = bHigh;
                }
            }

        /// <summary>
        /// Intersects interval b into a. If either interval is inverted, or they do not overlap,
        /// the axis is set to the null values MaxValue/MinValue. Touching intervals, such as [0,2]
        /// with [2,5], give the single value [2,2], which counts as overlapping.
        /// </summary>
        static void ConditionalIntervalIntersect
            (
            [Description("low value to update")] ref double aLow,
            [Description("high value to update")] ref double aHigh,
            [Description("")] double bLow,
            [Description("")] double bHigh
            )
            {
            if (bHigh >= bLow)
                {
                double aLow1 = aLow;
                if (aHigh >= aLow1)
                    {
                    aLow = System.Math.Max(aLow1, bLow);
                    double clippedHigh;
                    aHigh = clippedHigh = System.Math.Min(aHigh, bHigh);
                    // A non-negative overlap keeps the clipped values. Otherwise execution falls
                    // through to the null reset below.
                    if (clippedHigh >= aLow)
                        return;
                    }
                }
            aLow = double.MaxValue;
            aHigh = double.MinValue;
            }

        /// <summary>
        /// Extend the x component of a (previously initialized) range.
        /// </summary>
        [Description("Extend the x component of a (previously initialized) range.")]
        public void ExtendX([Description ("x component")]double ax)
            {
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;
            }

        /// <summary>
        /// Extend the y component of a (previously initialized) range.
        /// </summary>
        [Description("Extend the y component of a (previously initialized) range.")]
        public void ExtendY([Description ("y component")]double ay)
            {
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
            }

        /// <summary>
        /// Extend the z component of a (previously initialized) range.
        /// </summary>
        [Description("Extend the z component of a (previously initialized) range.")]
        public void ExtendZ([Description ("z component")]double az)
            {
            if (az < low.z)
                low.z = az;
            if (az > high.z)
                high.z = az;
            }

        /// <summary>
        /// Length in x direction.   Return 0 if IsNull.
        /// </summary>
        public double XSize
        {
            get
            {
            // Abs makes an inverted but non-null axis report a positive length. Use IsEmpty to
            // detect inversion.
            return IsNull() ? 0.0 : System.Math.Abs (high.x - low.x);
            }
        }


        /// <summary>
        /// Length in y direction.   Return 0 if IsNull.
        /// </summary>
        public double YSize
        {
            get
                {
                return IsNull () ? 0.0 : System.Math.Abs (high.y - low.y);
                }
        }

        /// <summary>
        /// Length in z direction.  Return 0 if IsNull.
        /// </summary>
        public double ZSize
        {
            get
            {
            return IsNull() ? 0.0 : System.Math.Abs(high.z - low.z);
            }
        }

        /// <summary>
        /// Return a range which is the intersection of two ranges.
        /// </summary>
        [Description ("Return a range which is the intersection of two ranges.")]
        public static DRange3d FromIntersection
                    (
                    [Description ("First range")]DRange3d rangeA,
                    [Description ("Second range")]DRange3d rangeB
                    )
            {
            // Each axis is intersected independently. When only some axes fail to overlap, the
            // result has those axes at MaxValue/MinValue. IsEmpty is then true but IsNull is
            // false. IsNull is true only when all three axes come out disjoint.
            DRange3d q = rangeA;
            DRange3d.ConditionalIntervalIntersect(ref q.low.x, ref q.high.x, rangeB.low.x, rangeB.high.x);
            DRange3d.ConditionalIntervalIntersect(ref q.low.y, ref q.high.y, rangeB.low.y, rangeB.high.y);
            DRange3d.ConditionalIntervalIntersect(ref q.low.z, ref q.high.z, rangeB.low.z, rangeB.high.z);
            return q;
            }

        /// <summary>
        /// Return a range which is the union of two ranges.
        /// </summary>
        [Description ("Return a range which is the union of two ranges.")]
        public static DRange3d FromUnion
                    (
                    [Description ("First range")]DRange3d rangeA,
                    [Description ("Second range")] DRange3d rangeB
                    )
            {
            // Starting from NullRange and skipping inverted axes means the union of two null
            // ranges is null. The union of a null range with r is r.
            DRange3d q = DRange3d.NullRange;
            DRange3d.ConditionalIntervalUnion(ref q.low.x, ref q.high.x, rangeA.low.x, rangeA.high.x);
            DRange3d.ConditionalIntervalUnion(ref q.low.y, ref q.high.y, rangeA.low.y, rangeA.high.y);
            DRange3d.ConditionalIntervalUnion(ref q.low.z, ref q.high.z, rangeA.low.z, rangeA.high.z);
            DRange3d.ConditionalIntervalUnion(ref q.low.x, ref q.high.x, rangeB.low.x, rangeB.high.x);
            DRange3d.ConditionalIntervalUnion(ref q.low.y, ref q.high.y, rangeB.low.y, rangeB.high.y);
            DRange3d.ConditionalIntervalUnion(ref q.low.z, ref q.high.z, rangeB.low.z, rangeB.high.z);
            return q;
            }


        /// <summary>Test if this instance completely contains a point given by components.</summary>
        [Description("Test if this instance completely contains a point given by components.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains([Description("x component")] double ax, [Description("y component")] double ay, [Description("z component")] double az)
            {
            // Bounds are inclusive, so points on a face or corner are contained. A null or empty
            // range contains no point, since some axis has low > high.
            return ax >= low.x && ax <= high.x && ay >= low.y && ay <= high.y && az >= low.z && az <= high.z;
            }

        /// <summary>Test if this instance contains a point.</summary>
        [Description ("Test if this instance contains a point.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool Contains([Description("Candidate contained point")] DPoint3d point)
            {
            return point.x >= low.x && point.x <= high.x && point.y >= low.y && point.y <= high.y && point.z >= low.z && point.z <= high.z;
            }

        /// <summary>Test if this instance completely contains a range.</summary>
        [Description("Test if this instance completely contains a range.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains([Description("Candidate contained range")] DRange3d rangeB)
            {
            // Compares corners only and does not test rangeB for emptiness.
            return rangeB.low.x >= low.x && rangeB.high.x <= high.x && rangeB.low.y >= low.y && rangeB.high.y <= high.y && rangeB.low.z >= low.z && rangeB.high.z <= high.z;
            }


        /// <summary>Test if this instance contains the x, y components of a point given by its x, y components.</summary>
        [Description("Test if this instance contains the x, y components of a point given by its x, y components.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ContainsXY([Description("x component")] double ax, [Description("y component")] double ay)
            {
            // Ignores z entirely, so z may lie outside the range.
            return ax >= low.x && ax <= high.x && ay >= low.y && ay <= high.y;
            }

        /// <summary>Test if this instance contains the x, y components of a point.</summary>
        [Description ("Test if this instance contains the x, y components of a point.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool ContainsXY([Description("Candidate contained point")] DPoint3d point)
            {
            return point.x >= low.x && point.x <= high.x && point.y >= low.y && point.y <= high.y;
            }

        /// <summary>Test if this instance contains the x, y components of a point.</summary>
        [Description("Test if this instance contains the x, y components of a point.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ContainsXY([Description("Candidate contained point")] DRange3d rangeB)
            {
            // Only x and y bounds are compared; z limits of either range play no part.
            return rangeB.low.x >= low.x && rangeB.high.x <= high.x && rangeB.low.y >= low.y && rangeB.high.y <= high.y;
            }

        /// <summary>Scale the instance from the center.</summary>
        [Description("Scale the instance from the center.")]
        public void ScaleAboutCenter([Description("Scale Factor")] double scaleFactor)
            {
            // f is half the growth per unit width, applied to each side. With width 4 and
            // scaleFactor 3, f = 1 and each side moves by 4, so the width becomes 12 with the
            // centre unchanged. A scaleFactor of 1 leaves the range as is. Values below 1 shrink
            // it. A negative factor swaps the sides and inverts the axis.
            double f = 0.5 * (scaleFactor - 1.0);
            double x2 = high.x;
            double x1 = low.x;
            double deltaX = (x2 - x1) * f;
            high.x = x2 + deltaX;
            low.x = x1 - deltaX;
            double y2 = high.y;
            double y1 = low.y;
            double deltaY = (y2 - y1) * f;
            high.y = y2 + deltaY;
            low.y = y1 - deltaY;
            double z2 = high.z;
            double z1 = low.z;
            double deltaZ = (z2 - z1) * f;
            high.z = z2 + deltaZ;
            low.z = z1 - deltaZ;
            }

        /// <summary>
        /// Vector from low to high corner
        /// </summary>
        public DVector3d DiagonalVector
            {
            get
                {
                // Components are signed. An inverted axis gives a negative component, and for a
                // null range they are far outside the normal coordinate scale.
                DVector3d result = new DVector3d(high.x - low.x, high.y - low.y, high.z - low.z);
                return result;
                }
            }

        /// <summary>
        /// Test if the instance is the NullRange.
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [Description("Test if the instance is the NullRange.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsNull ()
            { return low.x == double.MaxValue && low.y == double.MaxValue && low.z == double.MaxValue &&
                     high.x == double.MinValue && high.y == double.MinValue && high.z == double.MinValue; }


        /// <summary>
        /// Test if high component in any direction is strictly less than low.
        /// </summary>
        /// <remarks>This method is callable from Managed C++</remarks>
        [Description("Test if high component in any direction is strictly less than low.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsEmpty ()
            { return (high.x < low.x) || (high.y < low.y) || (high.z < low.z); }

        /// <summary>
        /// Return largest absolute coordinate; return 0 if IsEmpty
        /// </summary>
        [Description("Return largest absolute coordinate; return 0 if IsEmpty")]
        public double MaxAbs ()
            {
            // The empty check prevents the MaxValue sentinels of a null range from being reported
            // as a coordinate.
            if (IsEmpty ())
                return 0.0;
            double max1 = low.MaxAbs ();
            double max2 = high.MaxAbs ();
            return System.Math.Max (max1, max2);
            }

        /// <summary>
        /// Return the largest absolute edge length; return 0 if IsEmpty.
        /// </summary>
        [Description("Return the largest absolute edge length; return 0 if IsEmpty.")]
        public double MaxAbsEdgeLength ()
            {
            if (IsEmpty ())
                return 0.0;
            // Taking the maximum absolute component of the diagonal gives the longest box edge.
            // For example, low (0,0,0) and high (1,5,2) give 5.
            DVector3d diagonal = DiagonalVector;
            return diagonal.MaxAbs ();
            }
        }
    }
