#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ComponentModel = System.ComponentModel;

namespace Bentley.GeometryNET {
    [Serializable]
    [SuppressMessage ("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public partial struct DRange2d {
        private DPoint2d low; //!< Low (x,y) values of range box.
        private DPoint2d high; //!< High (x,y) values of range box.
        //! A unique DRange NullRange. */
        public static readonly DRange2d NullRange = new DRange2d (double.MaxValue, double.MinValue);
        //! A unique DRange InfiniteRange. */
        public static readonly DRange2d InfiniteRange = new DRange2d (double.MinValue, double.MaxValue);
        //! Constructor with one value for both low components and one value for both high components.
        private DRange2d (double aLow, double aHigh) {
            // Both components of low get aLow and both of high get aHigh, so NullRange has low
            // above high on every axis and InfiniteRange spans the whole double range.
            low.x = aLow;
            low.y = aLow;
            high.x = aHigh;
            high.y = aHigh;
        }
        //! Constructor for specified individual low and high.
        private DRange2d (double xLow, double yLow, double xHigh, double yHigh) {
            low.x = xLow;
            low.y = yLow;
            high.x = xHigh;
            high.y = yHigh;
        }
        //! Return the low point of the range.
        public DPoint2d Low {
            get { return low; }
            set { low = value; }
        }
        //! Return the high point of the range.
        public DPoint2d High {
            get { return high; }
            set { high = value; }
        }

        //! Check if not null and x low and high values are positive.
        public bool IsXRangePositive () {
            // The null test comes first, so NullRange is reported as neither positive nor
            // zero-width on any axis.
            return !IsNull () && high.x > low.x;
        }
        //! Check if not null and y low and high values are positive.
        public bool IsYRangePositive () {
            return !IsNull () && high.y > low.y;
        }
        //! Check if not null and x low and high values are both zero or positive.
        public bool IsXRangeZeroOrPositive () {
            return !IsNull () && high.x >= low.x;
        }
        //! Check if not null and y low and high values are both zero or positive.
        public bool IsYRangeZeroOrPositive () {
            return !IsNull () && high.y >= low.y;
        }

        [ComponentModel.Description ("Convert to String")]
        [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public override string ToString () {
            string[] stringArray = new String[2];
            double high_x, high_y, low_x, low_y;
            string[] stringLow = new String[2];
            low_x = low.x;
            stringLow[0] = low_x.ToString();
            low_y = low.y;
            stringLow[1] = low_y.ToString();
            // The components are formatted with the current culture before the invariant Format
            // call, so the decimal separator can differ by locale.
            stringArray[0] = String.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", stringLow);

            string[] stringHigh = new String[2];
            high_x = high.x;
            stringHigh[0] = high_x.ToString();
            high_y = high.y;
            stringHigh[1] = high_y.ToString();
            stringArray[1] = String.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", stringHigh);
            return String.Format (System.Globalization.CultureInfo.InvariantCulture, "<DRange2d low=\"{0}\" high=\"{1}\"/>", stringArray);
        }

        //! Return a range around a single point.
        //! @param [in] point point
        [ComponentModel.Description ("Returns a range around a single point.")]
        public static DRange2d FromPoint ([ComponentModel.Description ("point")] DPoint2d point) {
            return new DRange2d (ref point);
        }
        //! Return a range around a single point.
        //! @param [in] ax x component
        //! @param [in] ay y component
        [ComponentModel.Description ("Returns a range around a single point given as componets.")]
        public static DRange2d FromPoint ([ComponentModel.Description ("x component")] double ax, [ComponentModel.Description ("y component")] double ay) {
            return new DRange2d (ax, ay, ax, ay);
        }
        //! Return a range around a single point.
        //! @param [in] point 3d point
        [ComponentModel.Description ("Return a range around a single point.")]
        public static DRange2d FromPoint ([ComponentModel.Description ("point")] DPoint3d point) {
            return new DRange2d (ref point);
        }
        //! Construct a range around 4 points.
        //! @param [in] pointA first point
        //! @param [in] pointB second point
        //! @param [in] pointC thrid point
        //! @param [in] pointD fourth point
        [ComponentModel.Description ("Returns a range around 4 points.")]
        public static DRange2d FromPoints ([ComponentModel.Description ("First point")] DPoint2d pointA, [ComponentModel.Description ("Second point")] DPoint2d pointB, [ComponentModel.Description ("Third point")] DPoint2d pointC, [ComponentModel.Description ("Fourth point")] DPoint2d pointD) {
            DRange2d range = new DRange2d (ref pointA);
            range.Extend (pointB);
            range.Extend (pointC);
            range.Extend (pointD);
            return range;
        }
        //! Construct a range around 3 points.
        //! @param [in] pointA first point
        //! @param [in] pointB second point
        //! @param [in] pointC thrid point
        [ComponentModel.Description ("Returns a range around 3 points.")]
        public static DRange2d FromPoints ([ComponentModel.Description ("First point")] DPoint2d pointA, [ComponentModel.Description ("Second point")] DPoint2d pointB, [ComponentModel.Description ("Third point")] DPoint2d pointC) {
            DRange2d range = new DRange2d (ref pointA);
            range.Extend (pointB);
            range.Extend (pointC);
            return range;
        }
        //! Construct a range around 2 points.
        //! @param [in] pointA first point
        //! @param [in] pointB second point
        [ComponentModel.Description ("Returns a range around two points.")]
        public static DRange2d FromPoints ([ComponentModel.Description ("First point")] DPoint2d pointA, [ComponentModel.Description ("Second point")] DPoint2d pointB) {
            DRange2d range = new DRange2d (ref pointA);
            range.Extend (pointB);
            return range;
        }
        //! Extend a (previously initialized) range by the ellipse point at an angle, if the angle is within the sweep.
        //! @param [in,out] ellipse ellipse data
        //! @param [in] theta angle to test and evaluate
        [ComponentModel.Description ("Extend range by ellipse point at angle.")]
        public void ExtendIfInSweep ([ComponentModel.Description ("Ellipse")] ref DEllipse3d ellipse, [ComponentModel.Description ("Angle to test and evaluate")] Angle theta) {
            if (ellipse.SweepContains (theta)) {
                DPoint3d xyz = ellipse.PointAtAngle (theta);
                Extend (xyz);
            }
        }
        //! Extend a (previously initialized) range by multiple points.
        //! @param [in] points
        [ComponentModel.Description ("Extend a (previously initialized) range by multiple points.")]
        public void Extend ([ComponentModel.Description ("Points")]IEnumerable<DPoint2d> points) {
            // Each comparison is independent, so starting from NullRange the first point sets both
            // low and high; an empty sequence leaves the range unchanged.
            foreach (DPoint2d p in points) {
                if (p.x < low.x)
                    low.x = p.x;
                if (p.x > high.x)
                    high.x = p.x;
                if (p.y < low.y)
                    low.y = p.y;

                if (p.y > high.y)
                    high.y = p.y;
            }
        }
        //! Extend a (previously initialized) range by a sequence of points.  Ignore points with zero weight.
        //! @param [in] points
        [ComponentModel.Description ("Extend by multiple homogeneous points.  Ignore points with weight 0")]
        public void Extend ([ComponentModel.Description ("homogeneous points.")]IEnumerable<DPoint4d> points) {
            foreach (DPoint4d p in points) {
                Extend (p);
            }
        }
        //! Extend a (previously initialized) range by a single point, only if weight is not 0.
        //! @param [in] point homogeneous points
        [ComponentModel.Description ("Extend a homogeneous point.  Ignore point if weight is 0.")]
        public void Extend ([ComponentModel.Description ("point")] DPoint4d point) {
            double inverseWeight;
            // A weight of 0 makes SafeDivide fail, so the point is skipped instead of adding an
            // infinite or NaN coordinate; otherwise x and y are normalised, e.g. (4,6,*,2) extends
            // by (2,3).
            if (Geometry.SafeDivide (out inverseWeight, 1.0, point.w, 0.0)) {
                double a = point.x * inverseWeight;
                if (a < low.x)
                    low.x = a;
                if (a > high.x)
                    high.x = a;
                a = point.y * inverseWeight;
                if (a < low.y)
                    low.y = a;
                if (a > high.y)
                    high.y = a;
            }
        }
        //! Extend a (previously initialized) range by a point given as components.
        //! @param [in] ax x component
        //! @param [in] ay y component
        [ComponentModel.Description ("Extend a (previously initialized) range by a point given as components.")]
        public void Extend ([ComponentModel.Description ("x component")] double ax, [ComponentModel.Description ("y component")] double ay) {
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
        }
        //! Extend a (previously initialized) range by a single point.
        //! @param [in] point
        [ComponentModel.Description ("Extend a (previously initialized) range by a single point.")]
        public void Extend ([ComponentModel.Description ("point")] DPoint3d point) {
            if (point.x < low.x)
                low.x = point.x;
            if (point.x > high.x)
                high.x = point.x;
            if (point.y < low.y)
                low.y = point.y;
            if (point.y > high.y)
                high.y = point.y;
        }
        //! Extend a (previously initialized) range by a single point.
        //! @param [in] point
        [ComponentModel.Description ("Extend a (previously initialized) range by a single point.")]
        public void Extend ([ComponentModel.Description ("point")] DPoint2d point) {
            if (point.x < low.x)
                low.x = point.x;
            if (point.x > high.x)
                high.x = point.x;
            if (point.y < low.y)
                low.y = point.y;
            if (point.y > high.y)
                high.y = point.y;
        }
        //! Extend a (previously initialized) range by the ellipse point at an angle, no sweep test.
        //! @param [in,out] ellipse ellipse data
        //! @param [in] theta angle to evaluate
        [ComponentModel.Description ("Extend range by ellipse point at angle, without sweep test")]
        public void Extend ([ComponentModel.Description ("Ellipse")] ref DEllipse3d ellipse, [ComponentModel.Description ("Angle to test and evaluate")] Angle theta) {
            DPoint3d xyz = ellipse.PointAtAngle (theta);
            Extend (xyz);
        }
        //! Return the range of the specified points.
        //! @param [in] points source array of points
        [ComponentModel.Description ("Returns range of multiple points")]
        public static DRange2d FromArray ([ComponentModel.Description ("source points")]IEnumerable<DPoint2d> points) {
            // Starting from NullRange lets the first point's comparisons overwrite every bound; an
            // empty sequence returns NullRange, not a zero-size range at the origin.
            DRange2d range = NullRange;
            foreach (DPoint2d point in points)
                range.Extend (point);
            return range;
        }
        //! Return the range of the specified ellipse.
        //! @param [in] ellipse ellipse to evaluate
        [ComponentModel.Description ("Returns a range around an elliptical arc.")]
        public static DRange2d FromEllipse ([ComponentModel.Description ("ellipse")] DEllipse3d ellipse) {
            Angle rangeAngleX_Max;    // Angles at the X limits of the range.
            Angle rangeAngleX_Min;
            Angle rangeAngleY_Max;    // Angles at the Y limits of the range.
            Angle rangeAngleY_Min;
            Angle rangeAngleZ_Max;    // Angles at the Z limits of the range.
            Angle rangeAngleZ_Min;
            // Extend by endpoints of ellipse.
            DPoint3d xyz0 = ellipse.PointAtFraction (0.0);
            DPoint3d xyz1 = ellipse.PointAtFraction (1.0);
            DRange2d range = new DRange2d (ref xyz0);
            range.Extend (xyz1);
            // Extend each limit ....
            DVector3d vectorX = ellipse.mVector0;
            DVector3d vectorY = ellipse.mVector90;
            // On x = cx + ux cos t + vx sin t, the extreme lies at atan2(vx, ux) and the opposite
            // extreme is half a turn later, e.g. u=(1,0), v=(0,2) gives 0 and PI for x.
            rangeAngleX_Max = Angle.Atan2 (vectorY.x, vectorX.x);
            rangeAngleX_Min = Angle.Add (rangeAngleX_Max, Angle.PI);
            rangeAngleY_Max = Angle.Atan2 (vectorY.y, vectorX.y);
            rangeAngleY_Min = Angle.Add (rangeAngleY_Max, Angle.PI);
            // The z angles only add more points on the ellipse; the 2D range keeps just their x
            // and y, so these can widen x and y no further than the x and y extremes already do.
            rangeAngleZ_Max = Angle.Atan2 (vectorY.z, vectorX.z);
            rangeAngleZ_Min = Angle.Add (rangeAngleZ_Max, Angle.PI);


            //  If the sweep is the full circle, extend unconditionally
            if (ellipse.mSweepAngle.IsFullCircle) {
                range.Extend (ref ellipse, rangeAngleX_Max);
                range.Extend (ref ellipse, rangeAngleX_Min);
                range.Extend (ref ellipse, rangeAngleY_Max);
                range.Extend (ref ellipse, rangeAngleY_Min);
                range.Extend (ref ellipse, rangeAngleZ_Max);
                range.Extend (ref ellipse, rangeAngleZ_Min);
            } else {
                // If the sweep is not fullCircle, extend conditionally on angle,
                range.ExtendIfInSweep (ref ellipse, rangeAngleX_Max);
                range.ExtendIfInSweep (ref ellipse, rangeAngleX_Min);
                range.ExtendIfInSweep (ref ellipse, rangeAngleY_Max);
                range.ExtendIfInSweep (ref ellipse, rangeAngleY_Min);
                range.ExtendIfInSweep (ref ellipse, rangeAngleZ_Max);
                range.ExtendIfInSweep (ref ellipse, rangeAngleZ_Min);
            }
            return range;
        }
        //! Return a range around the range transformed by a transform.
        //! @param [in] transform transform
        //! @param [in] range range to transform
        [ComponentModel.Description ("Apply a transform to all 8 points of a range cube. Return the range around the transformed points.")]
        public static DRange2d FromTransformedRange ([ComponentModel.Description ("transform")] DTransform3d transform, [ComponentModel.Description ("range to transform")] DRange2d range) {
            DRange2d result;
            DPoint3d dummy = (DPoint3d)DPoint2d.Zero;
            // A null input is kept null rather than transforming the MaxValue/MinValue sentinels,
            // which would give meaningless corners.
            if (range.IsNull ())
                result = DRange2d.NullRange;
            else {
                // Only the four corners at z = 0 are transformed; each one is evaluated twice, and
                // the duplicates cannot change the result.
                dummy = transform.MultiplyPoint (range.low.x, range.low.y, 0);
                result = new DRange2d (ref dummy);
                dummy = transform.MultiplyPoint (range.low.x, range.low.y, 0);
                result.Extend (dummy);
                dummy = transform.MultiplyPoint (range.low.x, range.high.y, 0);
                result.Extend (dummy);
                dummy = transform.MultiplyPoint (range.low.x, range.high.y, 0);
                result.Extend (dummy);
                dummy = transform.MultiplyPoint (range.high.x, range.low.y, 0);
                result.Extend (dummy);
                dummy = transform.MultiplyPoint (range.high.x, range.low.y, 0);
                result.Extend (dummy);
                dummy = transform.MultiplyPoint (range.high.x, range.high.y, 0);
                result.Extend (dummy);
                dummy = transform.MultiplyPoint (range.high.x, range.high.y, 0);
                result.Extend (dummy);
            }
            return result;
        }
        //! Conditionally extend aLow, aHigh to include bLow, bHigh.
        //! @param [in,out] aLow   interval low
        //! @param [in,out] aHigh   interval high
        //! @param [in] bLow
        //! @param [in] bHigh
        unsafe static void ConditionalIntervalUnion (double* aLow, double* aHigh, [ComponentModel.Description ("")] double bLow, [ComponentModel.Description ("")] double bHigh) {
            // An inverted b interval (bLow > bHigh) is taken as empty and ignored, so a union with
            // a null interval leaves a unchanged.
            if (bHigh >= bLow) {
                if (bLow < *aLow) {
                    *aLow = bLow;
                }
                if (bHigh > *aHigh) {
                    *aHigh = bHigh;
                }
            }
        }
        //! Conditionally Intersect the first interval bounds against the second interval bounds.  If either interval is INVALID in the sense that low > high, mark the first interval to have low > high.
        //! @param [in,out] aLow interval low
        //! @param [in,out] aHigh interval high
        //! @param [in] bLow interval low
        //! @param [in] bHigh interval high
        unsafe static void ConditionalIntervalIntersect (double* aLow, double* aHigh, [ComponentModel.Description ("")] double bLow, [ComponentModel.Description ("")] double bHigh) {

            // If either interval is inverted, or the overlap is empty, the result is marked with
            // the MaxValue/MinValue sentinel; e.g. [0,5] with [3,8] gives [3,5], and [0,2] with
            // [3,8] gives the sentinel.
            if ((bHigh >= bLow) && (*aHigh >= *aLow)) {
                *aLow = Math.Max (*aLow, bLow);
                *aHigh = Math.Min (*aHigh, bHigh);
                if (*aHigh >= *aLow)
                    return;
            }
            // Mark the first interval invalid (so low > high)
            *aLow = double.MaxValue;
            *aHigh = double.MinValue;
        }

        //! Extend the x component of a (previously initialized) range.
        //! @param[in] ax x component value
        [ComponentModel.Description ("Extend the x component of a (previously initialized) range.")]
        public void ExtendX ([ComponentModel.Description ("x component")] double ax) {
            if (ax < low.x)
                low.x = ax;
            if (ax > high.x)
                high.x = ax;
        }
        //! Extend the y component of a (previously initialized) range.
        //! @param[in] ay y component value
        [ComponentModel.Description ("Extend the y component of a (previously initialized) range.")]
        public void ExtendY ([ComponentModel.Description ("y component")] double ay) {
            if (ay < low.y)
                low.y = ay;
            if (ay > high.y)
                high.y = ay;
        }

        //! x-size of range.
        public double XSize {
            // A null range reports size 0 instead of a huge MinValue-minus-MaxValue difference.
            get {
                if (IsNull ()) {
                    return 0;
                } else {
                    // The absolute value makes a non-null inverted range report a positive size
                    // too.
                    return Math.Abs (high.x - low.x);
                }
            }
        }
        //! y-size of range.
        public double YSize {
            get {
                if (IsNull ()) {
                    return 0;
                } else {
                    return Math.Abs (high.y - low.y);
                }
            }
        }

        //! Test is a point is contained in the instance range, given as NUMBERS (not a point)
        //! <remarks>Endpoints coordinates are considered in "contains".</remarks>
        //! @param [in] ax x component
        //! @param [in] ay y component
        [ComponentModel.Description ("Test if this instance completely contains a point given by components.")]
        public bool Contains ([ComponentModel.Description ("x component")] double ax, [ComponentModel.Description ("y component")] double ay) {
            // The bounds are inclusive, so points on the boundary count as inside. A null range
            // never contains anything, because low is above high.
            if (ax < low.x || ax > high.x
                    || ay < low.y || ay > high.y
                ) {
                return false;
            }
            return true;
        }
        //! Test is a point is contained in the instance range (INCLUDING ITS EDGES/BOUNDARY/CLOSURE)
        //! @param [in] point
        [ComponentModel.Description ("Test if this instance contains a point.")]
        public bool Contains ([ComponentModel.Description ("Candidate contained point")] DPoint2d point) {
            if (point.x < low.x || point.x > high.x
                    || point.y < low.y || point.y > high.y
                ) {
                return false;
            }
            return true;
        }
        //! if B is completely inside this instance (INCLUDING EQUALITY OR ITS EDGES/BOUNDARY/CLOSURE)
        //! @param [in] rangeB second range
        [ComponentModel.Description ("Test if this instance completely contains a range.")]
        public bool Contains ([ComponentModel.Description ("Candidate contained range")] DRange2d rangeB) {
            // Each bound of rangeB is checked against this range on its own, so a null rangeB (low
            // at MaxValue, high at MinValue) fails against any range that does not reach MaxValue.
            if (rangeB.low.x < low.x ||
                rangeB.high.x > high.x ||
                rangeB.low.y < low.y
                || rangeB.high.y > high.y
                ) {
                return false;
            }
            return true;
        }
        //! Scale the instance from the center.
        //! <remarks>moves low and high in x and y by the scale factor about the center.</remarks>
        //! @param [in] scaleFactor scale factor
        [ComponentModel.Description ("Scale the instance from the center.")]
        public void ScaleAboutCenter ([ComponentModel.Description ("Scale Factor")] double scaleFactor) {
            double deltaX;
            // Each side moves by half of the growth, so the centre stays fixed; e.g. x in [0,10]
            // with factor 3 moves each side by 10 and gives [-10,20]. A factor below 1 shrinks the
            // range, and a negative factor inverts it.
            double fraction = (scaleFactor - 1) * 0.5;
            deltaX = (high.x - low.x) * fraction;
            high.x += deltaX;
            low.x -= deltaX;
            deltaX = (high.y - low.y) * fraction;
            high.y += deltaX;
            low.y -= deltaX;
        }

        //! Returns the diagonal vector of the range (even if low and high are swapped in some directions).
        public DVector2d DiagonalVector {
            // No absolute value is taken, so inverted axes give negative components.
            get { return new DVector2d (high.x - low.x, high.y - low.y); }
        }


        //! Test if the instance is the NullRange.
        [ComponentModel.Description ("Test if the instance is the NullRange.")]
        public bool IsNull () {
            // Only the exact sentinel values match, so a range that merely has low > high (for
            // example after ConditionalIntervalIntersect marks one interval invalid, or after a
            // setter) is empty but not null.
            return low.x == double.MaxValue && low.y == double.MaxValue
                        && high.x == double.MinValue && high.y == double.MinValue;
        }
        //! Test if high component in any direction is strictly less than low.
        [ComponentModel.Description ("Test if high component in any direction is strictly less than low.")]
        public bool IsEmpty () {
            // Unlike IsNull, this catches any inverted axis, including NullRange itself and a
            // range with only one axis inverted.
            return high.x < low.x || high.y < low.y;
        }

        //! Return largest absolute coordinate; return 0 if IsEmpty
        [ComponentModel.Description ("Return largest absolute coordinate; return 0 if IsEmpty")]
        public double MaxAbs () {
            // Empty ranges return 0, so the MaxValue sentinels never leak out as a coordinate.
            if (IsEmpty ())
                return 0.0;
            double result = low.MaxAbs ();
            double maxAbs = high.MaxAbs ();
            return Math.Max (result, maxAbs);
        }

        //! Return the largest absolute edge length; return 0 if IsEmpty.
        [ComponentModel.Description ("Return the largest absolute edge length; return 0 if IsEmpty.")]
        public double MaxAbsEdgeLength () {
            if (IsEmpty ())
                return 0;
            // For a non-empty range, the largest absolute diagonal component equals the longest
            // edge.
            DVector2d v = DiagonalVector;
            return v.MaxAbs ();
        }
    }
}
