using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// a DRange2d is a return structure for methods querying the low and high coordinates of an
    /// axis aligned 2D region.
    /// </summary>
    [Serializable]
    [SuppressMessage ("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public partial struct DRange2d
        {
        private DPoint2d low;
        private DPoint2d high;

        /// <summary>
        /// Gets or sets the lower bound of the volume contained in the range.
        /// </summary>
        public DPoint2d Low
            {
            get { return low; }
            set { low = value; }
            }

        /// <summary>
        /// Gets or sets the higher bound of the volume contained in the range.
        /// </summary>
        public DPoint2d High
            {
            get { return high; }
            set { high = value; }
            }

        /// <summary>
        /// A DRange2d that is set to represent an empty range.
        /// </summary>
        public static readonly DRange2d NullRange;

        /// <summary>
        /// A DRange2d that spans all representable coordinates.
        /// </summary>
        public static readonly DRange2d InfiniteRange;

        /// <summary>
        /// static initializer.
        /// </summary>
        static DRange2d ()
            {
            // The null range is inverted, low at double.MaxValue and high at double.MinValue, so
            // the first Extend by any point replaces both bounds. IsNull tests for exactly these
            // four values.
            NullRange = new DRange2d ();
            InfiniteRange = new DRange2d ();
            NullRange.low.x = NullRange.low.y = double.MaxValue;
            NullRange.high.x = NullRange.high.y = double.MinValue;
            // The infinite range covers every finite coordinate, so Contains is true for any
            // finite point and any range that is not null.
            InfiniteRange.low.x = InfiniteRange.low.y = double.MinValue;
            InfiniteRange.high.x = InfiniteRange.high.y = double.MaxValue;
            }

        /// <summary>
        /// Initializes a new instance of a DRange2d structure around the specifed point.
        /// Initialized by DRange2d.FromPoint, not constructors.
        /// </summary>
        /// <param name="point">The location for the exact center of the 0-radius DRange2d.</param>
        private DRange2d ([Description ("Single point for range")]DPoint2d point)
            {
            // This produces a zero-size range, so further Extend calls can grow it without a null
            // check.
            this.low = point;
            this.high = point;
            }

        /// <summary>
        /// Zero-size range at the xy part of a point; z is ignored.
        /// </summary>
        private DRange2d (DPoint3d point) : this (new DPoint2d (point))
            {
            }


        /// <summary>
        /// Initializes a new DRange2d structure with the specified lower and higher bounds.
        /// The structure is qually extent in both x and y.
        /// </summary>
        /// <param name="aLow">The lower bound of the volume contained in the range.</param>
        /// <param name="aHigh">The higher bound of the volume contained in the range.</param>
        private DRange2d (double aLow, double aHigh)
            {
            low.x = aLow;
            low.y = aLow;

            high.x = aHigh;
            high.y = aHigh;
            }

        /// <summary>
        /// Initializes a new DRange2d structure with the specified lower and higher bounds
        /// in each of x and y.
        /// </summary>
        /// <param name="xLow">The lower x bound of the range.</param>
        /// <param name="yLow">The lower y bound of the range.</param>
        /// <param name="xHigh">The higher x bound of the range.</param>
        /// <param name="yHigh">The higher y bound of the range.</param>
        private DRange2d (double xLow, double yLow, double xHigh, double yHigh)
            {
            low.x = xLow;
            low.y = yLow;

            high.x = xHigh;
            high.y = yHigh;
            }

        /// <summary>
        /// Return true if range is not null and high x coordinate &gt; low x coordinate.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if this instance has a positive x extent; otherwise <see langword="false"/>.
        /// </returns>
        public bool IsXRangePositive ()
            {
            // IsNull is checked first so that a null range is reported as having no extent and not
            // just a negative one.
            return !IsNull () && high.x > low.x;
            }

        /// <summary>
        /// Return true if range is not null and high y coordinate &gt; low y coordinate.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if this instance has a positive y extent; otherwise <see langword="false"/>.
        /// </returns>
        public bool IsYRangePositive ()
            {
            return !IsNull () && high.y > low.y;
            }
        /// <summary>
        /// Return true if range is not null and high x coordinate &gt;= low x coordinate.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if this instance has a zero or positive x extent; otherwise <see langword="false"/>.
        /// </returns>
        public bool IsXRangeZeroOrPositive ()
            {
            // Zero extent counts here, so a range built from a single point passes while the null
            // range fails.
            return !IsNull () && high.x >= low.x;
            }

        /// <summary>
        /// Return true if range is not null and high y coordinate &gt;= low y coordinate.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if this instance has a zero or positive y extent; otherwise <see langword="false"/>.
        /// </returns>
        public bool IsYRangeZeroOrPositive ()
            {
            return !IsNull () && high.y >= low.y;
            }

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>A formatted string of the values in this instance.</returns>
        [Description ("Convert to String")]
        [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public override string ToString ()
            {
            var lowX = low.x;
            var lowY = low.y;
            var highX = high.x;
            var highY = high.y;
            return string.Format ("<DRange2d low=\"{0}\" high=\"{1}\"/>",
                string.Format ("{0},{1}", lowX.ToString (), lowY.ToString ()),
                string.Format ("{0},{1}", highX.ToString (), highY.ToString ())
                );
            }

        /// <summary>
        /// Create a range with the dimensions of a single point.
        /// </summary>
        /// <param name="point">The point the range is created from.</param>
        [Description ("Returns a range around a single point.")] static public DRange2d FromPoint
            (
            [Description ("point")]DPoint2d point
            )
            {
            var range = new DRange2d (point);
            return range;
            }

        /// <summary>
        /// Create a range with the dimensions of a single point.
        /// </summary>
        /// <param name="ax">x component of the point.</param>
        /// <param name="ay">y component of the point.</param>
        [Description ("Returns a range around a single point given as componets.")]
        static public DRange2d FromPoint
            (
            [Description ("x component")]double ax,
            [Description ("y component")]double ay
            )
            {
            var range = new DRange2d (ax, ay, ax, ay);
            return range;
            }

        /// <summary>
        /// Create a range with the dimensions of a single point.
        /// </summary>
        /// <param name="point">The point the range is created from. z cordinate is ignored.</param>
        [Description ("Return a range around a single point.")]
        static public DRange2d FromPoint
        (
            [Description ("point")] DPoint3d point
        )
            {
            // This uses the DPoint3d overload of the constructor, which is not shown here. The z
            // value does not go into the range.
            var range = new DRange2d (point);
            return range;
            }

        /// <summary>
        /// Create a range around 4 points.
        /// </summary>
        /// <param name="pointA">First point.</param>
        /// <param name="pointB">Second point.</param>
        /// <param name="pointC">Third point.</param>
        /// <param name="pointD">Fourth point.</param>
        [Description ("Returns a range around 4 points.")]
        static public DRange2d FromPoints (
                    [Description ("First point")] DPoint2d pointA,
                    [Description ("Second point")] DPoint2d pointB,
                    [Description ("Third point")] DPoint2d pointC,
                    [Description ("Fourth point")] DPoint2d pointD
                    )
            {
            // Seeding with the first point instead of NullRange means the result is never null.
            // Each bound is exactly a min or max of the inputs.
            DRange2d range = new DRange2d (pointA);
            range.Extend (pointB);
            range.Extend (pointC);
            range.Extend (pointD);
            return range;

            }

        /// <summary>
        /// Create a range around 3 points.
        /// </summary>
        /// <param name="pointA">First point.</param>
        /// <param name="pointB">Second point.</param>
        /// <param name="pointC">Third point.</param>
        [Description ("Returns a range around 3 points.")]
        static public DRange2d FromPoints (
            [Description ("First point")] DPoint2d pointA,
            [Description ("Second point")] DPoint2d pointB,
            [Description ("Third point")] DPoint2d pointC)
            {
            DRange2d range = new DRange2d (pointA);
            range.Extend (pointB);
            range.Extend (pointC);
            return range;
            }

        /// <summary>
        /// Create a range around two points.
        /// </summary>
        /// <param name="pointA">First point.</param>
        /// <param name="pointB">Second point.</param>
        [Description ("Returns a range around two points.")]
        static public DRange2d FromPoints (
            [Description ("First point")] DPoint2d pointA,
            [Description ("Second point")] DPoint2d pointB)
            {
            DRange2d range = new DRange2d (pointA);
            range.Extend (pointB);
            return range;
            }

        /// <summary>
        /// Extend a (previously initialized) DRange2d by a point if theta is in ellipse sweep
        /// </summary>
        /// <param name="ellipse">The ellipse to evaluate.</param>
        /// <param name="theta">The angle to test and evaluate.</param>
        [Description ("Extend range by ellipse point at angle.")]
        public void ExtendIfInSweep
            (
            [Description ("Ellipse")] DEllipse3d ellipse,
            [Description ("Angle to test and evaluate")] Angle theta
            )
            {
            // If the angle is outside the sweep, the range is left unchanged and nothing is
            // evaluated.
            if (ellipse.SweepContains (theta))
                {
                DPoint3d xyz = ellipse.PointAtAngle (theta);
                Extend (xyz);
                }
            }

        /// <summary>
        /// Extend an (intialized) DRange2d by multiple points.
        /// </summary>
        /// <param name="points">The points the range is extended with.</param>
        [Description ("Extend a (previously initialized) range by multiple points.")]
        public void Extend (
            [Description ("Points")] IEnumerable<DPoint2d> points
            )
            {
            // The range has to be initialized first. Starting from NullRange works because of its
            // inverted bounds, but a default-constructed range has all four bounds at zero, so the
            // origin would always end up inside it.
            foreach (var point in points)
                {
                double ax = point.x;
                if (ax < low.x)
                    low.x = ax;
                if (ax > high.x)
                    high.x = ax;

                var ay = point.y;
                if (ay < low.y)
                    low.y = ay;
                if (ay > high.y)
                    high.y = ay;
                }
            }

        /// <summary>
        /// Extend an (intialized) DRange2d by multiple homogeneous points.
        /// </summary>
        /// <param name="points">The points the range is extended with.</param>
        [Description ("Extend by multiple homogeneous points.  Ignore points with weight 0")]
        public void Extend (
            [Description ("homogeneous points.")] IEnumerable<DPoint4d> points
            )
            {
            foreach (var point in points)
                Extend (point);
            }

        /// <summary>
        /// Extend an (intialized) DRange2d by a single homogeneous point.
        /// </summary>
        /// <param name="point">The point the range is extended with.</param>
        [Description ("Extend a homogeneous point.  Ignore point if weight is 0.")]
        public void Extend (
            [Description ("point")]DPoint4d point
            )
            {
            // The weight is inverted into a, with a fallback of 0.0 when the division is not done.
            // When SafeDivide reports failure, for example with w equal to 0, the point is
            // skipped. With w = 2 and x = 6, the value used is 3.
            if (Geometry.SafeDivide (out double a, 1.0, point.w, 0.0))
                {
                double ax = point.x * a;
                if (ax < low.x)
                    low.x = ax;
                if (ax > high.x)
                    high.x = ax;
                var ay = point.y * a;
                if (ay < low.y)
                    low.y = ay;
                if (ay > high.y)
                    high.y = ay;
                }
            }

        /// <summary>
        /// Extend an (intialized) DRange2d by a single point.
        /// </summary>
        /// <param name="ax">x component of the point.</param>
        /// <param name="ay">y component of the point.</param>
        [Description ("Extend a (previously initialized) range by a point given as components.")]
        public void Extend
            (
            [Description ("x component")]double ax,
            [Description ("y component")]double ay
            )
            {
            // Each axis is updated independently. The low and high tests are not exclusive in
            // code, so a single point that starts from NullRange sets both bounds.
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
        /// Extend an (intialized) DRange2d by a single point.
        /// </summary>
        /// <param name="point">The point the range is extended with.</param>
        [Description ("Extend a (previously initialized) range by a single point.")]
        public void Extend
            (
            [Description ("point")]DPoint3d point
            )
            {
            var ax = point.x;
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;

            var ay = point.y;
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
            }

        /// <summary>
        /// Extend a (previously initialized) DRange2d by a single point.
        /// </summary>
        /// <param name="point">The point the range is extended with.</param>
        [Description ("Extend a (previously initialized) range by a single point.")]
        public void Extend
        (
            [Description ("point")] DPoint2d point
        )
            {
            var ax = point.x;
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;

            var ay = point.y;
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
            }
        /// <summary>
        /// Extend a (previously initialized) DRange2d by a point without sweep test.
        /// </summary>
        /// <param name="ellipse">The ellipse to evaluate.</param>
        /// <param name="theta">The angle to evaluate.</param>
        [Description ("Extend range by ellipse point at angle, without sweep test")]
        public void Extend
            (
            [Description ("Ellipse")] DEllipse3d ellipse,
            [Description ("Angle to test and evaluate")] Angle theta
            )
            {
            // No sweep test is done here, so a point that is off the arc still widens the range.
            DPoint3d xyz = ellipse.PointAtAngle (theta);
            Extend (xyz);
            }

        /// <summary>
        /// Return a range structure containing limits of the range of an array of points.
        /// An array with no points returns a null DRange2d.
        /// </summary>
        /// <param name="points">The source points.</param>
        [Description ("Returns range of multiple points")] static public DRange2d FromArray
            (
            [Description ("source points")] IEnumerable<DPoint2d> points)
            {
            // Starting from NullRange means an empty sequence returns NullRange, so callers should
            // check IsNull before using the bounds.
            DRange2d range = NullRange;
            foreach (DPoint2d point in points)
                {
                range.Extend (point);
                }
            return range;
            }

        /// <summary>
        /// Return a range around an elliptical arc.
        /// </summary>
        /// <param name="ellipse">The elliptical arc.</param>
        /// <returns>The range around the arc.</returns>
        [Description ("Returns a range around an elliptical arc.")] static public DRange2d FromEllipse
            (
            [Description ("ellipse")]DEllipse3d ellipse
            )
            {
            // The arc's endpoints at fractions 0 and 1 are always included, because the sweep may
            // not reach any extreme angle.
            DPoint3d xyz = ellipse.PointAtFraction (0.0);
            DPoint3d xyz1 = ellipse.PointAtFraction (1.0);
            DRange2d range = new DRange2d (xyz);
            range.Extend (xyz1);

            DVector3d xyzVectorU = ellipse.mVector0;
            DVector3d xyzVectorV = ellipse.mVector90;
            Angle sweep = ellipse.mSweepAngle;
            // Along each axis, the coordinate c0 + u cos t + v sin t reaches its extremes at
            // atan2(v, u) and at that angle plus pi. For example, with u.x = 1 and v.x = 0 this
            // gives 0 and pi. The z-extreme angles are tested too and add points that lie within
            // the arc's xy extent.
            Angle thetaX = Angle.Atan2 (xyzVectorV.x, xyzVectorU.x);
            Angle thetaX1 = Angle.Add (thetaX, Angle.PI);
            Angle thetaY = Angle.Atan2 (xyzVectorV.y, xyzVectorU.y);
            Angle thetaY1 = Angle.Add (thetaY, Angle.PI);
            Angle theta2 = Angle.Atan2 (xyzVectorV.z, xyzVectorU.z);
            Angle theta21 = Angle.Add (theta2, Angle.PI);

            // A full circle contains every candidate angle, so the six points are added without a
            // sweep test.
            if (sweep.IsFullCircle)
                {
                range.Extend (ellipse.PointAtAngle (thetaX));
                range.Extend (ellipse.PointAtAngle (thetaX1));
                range.Extend (ellipse.PointAtAngle (thetaY));
                range.Extend (ellipse.PointAtAngle (thetaY1));
                range.Extend (ellipse.PointAtAngle (theta2));
                range.Extend (ellipse.PointAtAngle (theta21));
                }
            else
                {
                // For a partial arc, only the extreme angles that lie inside the sweep can add
                // points beyond the endpoint range.
                if (ellipse.SweepContains (thetaX))
                    {
                    DPoint3d xyzA = ellipse.PointAtAngle (thetaX);
                    range.Extend (xyzA);
                    }
                if (ellipse.SweepContains (thetaX1))
                    {
                    DPoint3d xyzB = ellipse.PointAtAngle (thetaX1);
                    range.Extend (xyzB);
                    }
                if (ellipse.SweepContains (thetaY))
                    {
                    DPoint3d xyzC = ellipse.PointAtAngle (thetaY);
                    range.Extend (xyzC);
                    }
                if (ellipse.SweepContains (thetaY1))
                    {
                    DPoint3d xyzD = ellipse.PointAtAngle (thetaY1);
                    range.Extend (xyzD);
                    }
                if (ellipse.SweepContains (theta2))
                    {
                    DPoint3d xyzE = ellipse.PointAtAngle (theta2);
                    range.Extend (xyzE);
                    }
                if (ellipse.SweepContains (theta21))
                    {
                    DPoint3d xyzF = ellipse.PointAtAngle (theta21);
                    range.Extend (xyzF);
                    }
                }
            return range;
            }

        /// <summary>
        /// Initializes a range from the transformed corner points of a range.
        /// A null range returns a null range.
        /// </summary>
        /// <param name="transform">The transform to apply.</param>
        /// <param name="range">The range to initialize from.</param>
        [Description ("Apply a transform to all 8 points of a range cube. Return the range around the transformed points.")]
        static public DRange2d FromTransformedRange
            (
            [Description ("transform")]DTransform3d transform,
            [Description ("range to transform")]DRange2d range
            )
            {
            DRange2d boundedDRange2d = new DRange2d ();
            // A null range maps straight to NullRange because its corners at MaxValue and MinValue
            // would give meaningless transformed points.
            if (range.IsNull ())
                boundedDRange2d = DRange2d.NullRange;
            else
                {
                // Corners are taken at z = 0, and the z value of each transformed point is dropped
                // by Extend. Each corner is evaluated twice, so the result is the range of the
                // four transformed corners.
                DPoint3d xyz = transform.MultiplyPoint (range.low.x, range.low.y, 0);
                boundedDRange2d = new DRange2d (xyz);
                DPoint3d xyz1 = transform.MultiplyPoint (range.low.x, range.low.y, 0);
                boundedDRange2d.Extend (xyz1);
                DPoint3d xyz2 = transform.MultiplyPoint (range.low.x, range.high.y, 0);
                boundedDRange2d.Extend (xyz2);
                DPoint3d xyz3 = transform.MultiplyPoint (range.low.x, range.high.y, 0);
                boundedDRange2d.Extend (xyz3);
                DPoint3d xyz4 = transform.MultiplyPoint (range.high.x, range.low.y, 0);
                boundedDRange2d.Extend (xyz4);
                DPoint3d xyz5 = transform.MultiplyPoint (range.high.x, range.low.y, 0);
                boundedDRange2d.Extend (xyz5);
                DPoint3d xyz6 = transform.MultiplyPoint (range.high.x, range.high.y, 0);
                boundedDRange2d.Extend (xyz6);
                DPoint3d xyz7 = transform.MultiplyPoint (range.high.x, range.high.y, 0);
                boundedDRange2d.Extend (xyz7);
                }
            return boundedDRange2d;
            }

        /// <summary>
        /// Extend the interval [aLow, aHigh] to include [bLow,bHigh] .
        /// Don't modify if the bInterval in invalid.
        /// </summary>
        /// <param name="aLow">low value to update</param>
        /// <param name="aHigh">high value to update</param>
        /// <param name="bLow">low value of the second interval</param>
        /// <param name="bHigh">high value of the second interval</param>
        private static void ConditionalIntervalUnion (
            [Description ("low value to update")]ref double aLow,
            [Description ("high value to update")]ref double aHigh,
            [Description ("")] double bLow,
            [Description ("")] double bHigh)
            {
            // An inverted b interval, such as a null range's axis, is ignored, so a union with
            // NullRange leaves a unchanged.
            if (bHigh >= bLow)
                {
                if (bLow < aLow)
                    aLow = bLow;
                if (bHigh > aHigh)
                    aHigh = bHigh;
                }
            }

        /// <summary>
        /// Return intersection the interval [aLow, aHigh] with [bLow,bHigh] .
        /// If either is invalid, return an invalid (aLow > aHigh)
        /// </summary>
        /// <param name="aLow">low value to update</param>
        /// <param name="aHigh">high value to update</param>
        /// <param name="bLow">low value of the second interval</param>
        /// <param name="bHigh">high value of the second interval</param>
        private static void ConditionalIntervalIntersect (
                    [Description ("low value to update")]ref double aLow,
                    [Description ("high value to update")]ref double aHigh,
                    [Description ("")] double bLow,
                    [Description ("")] double bHigh
                    )
            {
            // If either interval is inverted, or the two are disjoint, both bounds are set to the
            // null values. For example, [0,2] with [1,5] gives [1,2], while [0,1] with [2,3] gives
            // null bounds.
            if (bHigh >= bLow && aHigh >= aLow)
                {
                aLow = Math.Max (aLow, bLow);
                double b = Math.Min (aHigh, bHigh);
                aHigh = b;
                if (b >= aLow)
                    return;
                }
            aLow = double.MaxValue;
            aHigh = double.MinValue;
            return;
            }

        /// <summary>
        /// Extend an (intialized) DRange2d by an x component.
        /// </summary>
        /// <param name="ax">x component of new point.</param>
        [Description ("Extend the x component of a (previously initialized) range.")]
        public void ExtendX (
            [Description ("x component")]double ax
            )
            {
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;
            }

        /// <summary>
        /// Extend an (intialized) DRange2d by a y component.
        /// </summary>
        /// <param name="ay">y component of new point.</param>
        [Description ("Extend the y component of a (previously initialized) range.")]
        public void ExtendY (
            [Description ("y component")]double ay
            )
            {
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
            }

        /// <summary>
        /// Compute and return the absolute distance between (X low and high)
        /// </summary>
        public double XSize
            {
            get
                {
                // A null range has a size of 0 rather than the absolute difference of MinValue and
                // MaxValue.
                if (this.IsNull ())
                    return 0;
                else
                    return (Math.Abs (this.high.x - this.low.x));
                }
            }

        /// <summary>
        /// Compute and return the absolute distance between (Y low and high)
        /// </summary>
        public double YSize
            {
            get
                {
                if (this.IsNull ())
                    return 0;
                else
                    return (Math.Abs (this.high.y - this.low.y));
                }
            }

        /// <summary>
        /// Return a range that is the intersection of two ranges.
        /// </summary>
        /// <param name="rangeA">The first range to intersect.</param>
        /// <param name="rangeB">The second range to intersect.</param>
        [Description ("Return a range which is the intersection of two ranges.")]
        static public DRange2d FromIntersection (
            [Description ("First range")] DRange2d rangeA,
            [Description ("Second range")] DRange2d rangeB)
            {
            DRange2d range = rangeA;
            // Each axis is intersected independently. If only one axis is disjoint, that axis
            // takes null bounds while the other keeps its overlap, so IsNull can still be false.
            // Use IsEmpty to detect this case.
            ConditionalIntervalIntersect (ref range.low.x, ref range.high.x, rangeB.low.x, rangeB.high.x);
            ConditionalIntervalIntersect (ref range.low.y, ref range.high.y, rangeB.low.y, rangeB.high.y);
            return range;
            }

        /// <summary>
        /// Return a range that is the union of two ranges.
        /// </summary>
        /// <param name="rangeA">The first range to union.</param>
        /// <param name="rangeB">The second range to union.</param>
        [Description ("Return a range which is the union of two ranges.")]
        static public DRange2d FromUnion (
            [Description ("First range")] DRange2d rangeA,
            [Description ("Second range")] DRange2d rangeB)
            {
            // Starting from NullRange and skipping inverted inputs means the union of two null
            // ranges stays null.
            DRange2d range = DRange2d.NullRange;
            ConditionalIntervalUnion (ref range.low.x, ref range.high.x, rangeA.low.x, rangeA.high.x);
            ConditionalIntervalUnion (ref range.low.y, ref range.high.y, rangeA.low.y, rangeA.high.y);
            ConditionalIntervalUnion (ref range.low.x, ref range.high.x, rangeB.low.x, rangeB.high.x);
            ConditionalIntervalUnion (ref range.low.y, ref range.high.y, rangeB.low.y, rangeB.high.y);
            return range;
            }

        /// <summary>
        /// Check whether this Range contains a point.
        /// </summary>
        /// <param name="ax">x component of the tested point.</param>
        /// <param name="ay">y component of the tested point.</param>
        /// <returns><see langword="true"/> if this instance contains the point specified; otherwise, <see langword="false"/>.</returns>
        [Description ("Test if this instance completely contains a point given by components.")]
        public bool Contains
            (
            [Description ("x component")]double ax,
            [Description ("y component")]double ay
            )
            {
            // The test includes the boundary, so points on an edge count as contained. Every point
            // fails against NullRange.
            if (ax < low.x) return false;
            if (ax > high.x) return false;
            if (ay < low.y) return false;
            if (ay > high.y) return false;
            return true;
            }

        /// <summary>
        /// Check whether this range contains a point.
        /// </summary>
        /// <param name="point">The tested point.</param>
        /// <returns><see langword="true"/> if this instance contains the point specified; otherwise, <see langword="false"/>.</returns>
        [Description ("Test if this instance contains a point.")]
        public bool Contains
            (
            [Description ("Candidate contained point")]DPoint2d point
            )
            {
            double x = point.x;
            if (x < low.x) return false;
            if (x > high.x) return false;
            double y = point.y;
            if (y < low.y) return false;
            if (y > high.y) return false;
            return true;
            }

        /// <summary>
        /// Check whether this range completely contains another range.
        /// </summary>
        /// <param name="rangeB">The tested range.</param>
        /// <returns><see langword="true"/> if this range contains the second range; otherwise, <see langword="false"/>.</returns>
        [Description ("Test if this instance completely contains a range.")]
        public bool Contains
            (
            [Description ("Candidate contained range")]DRange2d rangeB
            )
            {
            // Only the bounds are compared. A null rangeB, with its MaxValue low and MinValue
            // high, fails against any range whose high is below MaxValue.
            if (rangeB.low.x < low.x) return false;
            if (rangeB.high.x > high.x) return false;
            if (rangeB.low.y < low.y) return false;
            if (rangeB.high.y > high.y) return false;
            return true;
            }

        /// <summary>
        /// Scales the range about its center.
        /// </summary>
        /// <param name="scaleFactor">The scale factor.</param>
        [Description ("Scale the instance from the center.")]
        public void ScaleAboutCenter
            (
            [Description ("Scale Factor")]double scaleFactor
            )
            {
            // Each side moves out by half of the size times (factor - 1). For example, [0,10] with
            // factor 2 becomes [-5,15]. A factor below 1 shrinks the range, and a negative factor
            // inverts it. Applying this to NullRange overflows.
            double f = (scaleFactor - 1.0f) * 0.5f;
            double highX = high.x, lowX = low.x;
            double dist = (highX - lowX) * f;
            high.x = highX + dist;
            low.x = lowX - dist;

            double highY = high.y, lowY = low.y;
            dist = (highY - lowY) * f;
            high.y = highY + dist;
            low.y = lowY - dist;
            }

        /// <summary>
        /// Returns a vector that corresponds to the range's diagonal.
        /// </summary>
        /// <value>
        /// The diagonal.
        /// </value>
        public DVector2d DiagonalVector
            {
            get
                {
                // For a null range this is negative at around -2*MaxValue. It is not guarded,
                // unlike XSize.
                return new DVector2d (high.x - low.x, high.y - low.y);
                }
            }

        /// <summary>
        /// Test if this instance is the NullRange.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if this instance is a null range; otherwise <see langword="false"/>.
        /// </returns>
        [Description ("Test if the instance is the NullRange.")]
        public bool IsNull ()
            {
            return (low.x == double.MaxValue) && (low.y == double.MaxValue)
                && (high.x == double.MinValue) && (high.y == double.MinValue);
            }

        /// <summary>
        /// Test if high coordinates are strictly less than low coordinates in either of 2 axes.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if this instance is empty; otherwise <see langword="false"/>.
        /// </returns>
        [Description ("Test if high component in any direction is strictly less than low.")]
        public bool IsEmpty ()
            {
            // This catches any inverted axis, which is wider than IsNull. It includes ranges that
            // are null on only one axis after FromIntersection.
            return (high.x < low.x || high.y < low.y);
            }

        /// <summary>
        /// Returns the largest absolute coordinate value in any of the low and high coordinates.
        /// </summary>
        /// <returns>
        /// The largest absolute value in all low and high coordinates.
        /// </returns>
        [Description ("Return largest absolute coordinate; return 0 if IsEmpty")]
        public double MaxAbs ()
            {
            // Empty ranges return 0 so that the MaxValue and MinValue sentinels are not reported.
            if (IsEmpty ())
                return 0.0;
            double lowMax = low.MaxAbs ();
            double highMax = high.MaxAbs ();
            return Math.Max (lowMax, highMax);
            }

        /// <summary>
        /// Returns the largest edge in the range.
        /// </summary>
        /// <returns>
        /// The length of the longest edge.
        /// </returns>
        [Description ("Return the largest absolute edge length; return 0 if IsEmpty.")]
        public double MaxAbsEdgeLength ()
            {
            if (IsEmpty ())
                return 0.0;
            DVector2d diag = DiagonalVector;
            // The diagonal components are the x and y sizes, so the larger one is the longest
            // edge.
            return diag.MaxAbs ();
            }
        }
    }
