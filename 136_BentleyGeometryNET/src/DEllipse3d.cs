using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    [Serializable]
    public struct DEllipse3d
    {
        #region  structs: mCenter, mVector0, mVector90
        internal DPoint3d mCenter;
        internal DVector3d mVector0;
        internal DVector3d mVector90;
        internal Angle mStartAngle;
        internal Angle mSweepAngle;

        #endregion
        #region  managed: Center, Vector0, Vector90, StartAngle, SweepAngle
        /// <summary>Gets center of the ellipse.</summary>
        /// <value>The center.</value>
        public DPoint3d Center
        {
            get
            {
                return mCenter;
            }
            set
            {
                mCenter = value;
            }
        }

        /// <summary>Gets vector from center to the 0-degree point.</summary>
        /// <value>The vector0.</value>
        public DVector3d Vector0
        {
            get
            {
                return mVector0;
            }
            set
            {
                mVector0 = value;
            }
        }

        /// <summary>Gets vector from center to the 90-degree point.</summary>
        /// <value>The vector90.</value>
        public DVector3d Vector90
        {
            get
            {
                return mVector90;
            }
            set
            {
                mVector90 = value;
            }
        }

        /// <summary>Gets the parameteric start angle of the ellipse.</summary>
        /// <value>The start angle.</value>
        public Angle StartAngle
        {
            get
            {
                return mStartAngle;
            }
            set
            {
                mStartAngle = value;
            }
        }

        /// <summary>Gets the sweep angle (the amount of variance of a circular parameter).</summary>
        /// <value>The sweep angle.</value>
        public Angle SweepAngle
        {
            get
            {
                return mSweepAngle;
            }
            set
            {
                mSweepAngle = value;
            }
        }
        /// <summary>Gets end angle, computed as ellipse start + ellipse sweep.</summary>
        /// <value>The end angle.</value>
        public Angle EndAngle
        {
            get
            {
                return Angle.FromRadians(mSweepAngle.Radians + mStartAngle.Radians);
            }
        }
        /// <summary>Accessor function to compute the unit normal from the zero and 90 degree vectors.</summary>
        /// <value>The unit normal.</value>
        public DVector3d UnitNormal
        {
            get
            {
                DVector3d unitNormal = DVector3d.Zero;
                DVector3d vector90 = mVector90;
                unitNormal = mVector0.CrossProduct(vector90);
                unitNormal.TryNormalizeInPlace();
                return unitNormal;
            }
        }

        /// <summary>Gets the raw normal (as cross product of the 0 and 90 degree vectors).</summary>
        /// <value>The raw normal.</value>
        public DVector3d RawNormal
        {
            get
            {
                return mVector0.CrossProduct(mVector90);
            }
        }

        #endregion
        #region extended: UnitCircle
        /// <summary>Gets the (static) ellipse which is a unit circle centered at the origin.</summary>
        /// <value>The unit circle.</value>
        public static DEllipse3d UnitCircle
        {
            get
            {
                DEllipse3d result = new DEllipse3d(0.0, 0.0, 0.0,
                    1.0, 0.0, 0.0,
                    0.0, 1.0, 0.0,
                    Angle.Zero, Angle.TWOPI);
                return result;
            }
        }

        #endregion
        #region method: Set
        /// <summary>Replaces ellipse data.</summary>
        /// <param name="centerX">Center x</param>
        /// <param name="centerY">Center y</param>
        /// <param name="centerZ">Center z</param>
        /// <param name="vector0X">0 degree vector x</param>
        /// <param name="vector0Y">0 degree vector y</param>
        /// <param name="vector0Z">0 degree vector z</param>
        /// <param name="vector90X">90 degree vector x</param>
        /// <param name="vector90Y">90 degree vector y</param>
        /// <param name="vector90Z">90 degree vector z</param>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="sweepAngle">Parametric sweep angle</param>
        public void Set([Description("Center x")] double centerX, [Description("Center y")] double centerY, [Description("Center z")] double centerZ, [Description("0 degree vector x")] double vector0X, [Description("0 degree vector y")] double vector0Y, [Description("0 degree vector z")] double vector0Z, [Description("90 degree vector x")] double vector90X, [Description("90 degree vector y")] double vector90Y, [Description("90 degree vector z")] double vector90Z, [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            DPoint3d center = new DPoint3d(centerX, centerY, centerZ);
            mCenter = center;
            DVector3d vector0 = new DVector3d(vector0X, vector0Y, vector0Z);
            mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vector90X, vector90Y, vector90Z);
            mVector90 = vector90;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
        }
        #endregion

        #region method: Get
        /// <summary>Extracts the ellipse data.</summary>
        /// <param name="centerX">Center x</param>
        /// <param name="centerY">Center y</param>
        /// <param name="centerZ">Center z</param>
        /// <param name="vector0X">0 degree vector x</param>
        /// <param name="vector0Y">0 degree vector y</param>
        /// <param name="vector0Z">0 degree vector z</param>
        /// <param name="vector90X">90 degree vector x</param>
        /// <param name="vector90Y">90 degree vector y</param>
        /// <param name="vector90Z">90 degree vector z</param>
        /// <param name="startRadians">Parametric start angle, in radians</param>
        /// <param name="sweepRadians">Parametric sweep angle, in radians</param>
        public void Get([Description("Center x")] out double centerX, [Description("Center y")] out double centerY, [Description("Center z")] out double centerZ, [Description("0 degree vector x")] out double vector0X, [Description("0 degree vector y")] out double vector0Y, [Description("0 degree vector z")] out double vector0Z, [Description("90 degree vector x")] out double vector90X, [Description("90 degree vector y")] out double vector90Y, [Description("90 degree vector z")] out double vector90Z, [Description("Parametric start angle, in radians")] out double startRadians, [Description("Parametric sweep angle, in radians")] out double sweepRadians)
        {
            centerX = mCenter.x;
            centerY = mCenter.y;
            centerZ = mCenter.z;
            vector0X = mVector0.x;
            vector0Y = mVector0.y;
            vector0Z = mVector0.z;
            vector90X = mVector90.x;
            vector90Y = mVector90.y;
            vector90Z = mVector90.z;
            startRadians = mStartAngle.Radians;
            sweepRadians = mSweepAngle.Radians;
        }
        #endregion

        /// <summary>Cionstructor from center, vectors, and angles</summary>
        /// <param name="centerIn">Ellipse center</param>
        /// <param name="vector0In">Vector from center to 0-degree point</param>
        /// <param name="vector90In">Vector from center to 90-degree point</param>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="sweepAngle">Parametric sweep angle</param>

        #region Constructors
        [Description("Constructor from center, vectors, and angles")]
        public DEllipse3d([Description("Ellipse center")] DPoint3d centerIn, [Description("Vector from center to 0-degree point")] DVector3d vector0In, [Description("Vector from center to 90-degree point")] DVector3d vector90In, [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            mCenter = centerIn;
            mVector0 = vector0In;
            mVector90 = vector90In;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
        }

        /// <summary>Full ellipse constructor from center and vectors.</summary>
        /// <param name="centerIn">Ellipse center</param>
        /// <param name="vector0In">Vector from center to 0-degree point</param>
        /// <param name="vector90In">Vector from center to 90-degree point</param>

        [Description("Full ellipse constructor from center and vectors.")]
        public DEllipse3d([Description("Ellipse center")] DPoint3d centerIn, [Description("Vector from center to 0-degree point")] DVector3d vector0In, [Description("Vector from center to 90-degree point")] DVector3d vector90In)
        {
            mCenter = centerIn;
            mVector0 = vector0In;
            mVector90 = vector90In;
            Angle fullSweep;
            Angle zeroAngle = Angle.FromRadians(0.0);
            mStartAngle = zeroAngle;
            fullSweep = Angle.FromRadians(6.2831853071795862);
            mSweepAngle = fullSweep;
        }

        /// <summary>Full ellipse construtor from xy components of center and vectors.</summary>
        /// <param name="cx">Center x</param>
        /// <param name="cy">Center y</param>
        /// <param name="ux">0 degree vector x</param>
        /// <param name="uy">0 degree vector y</param>
        /// <param name="vx">90 degree vector x</param>
        /// <param name="vy">90 degree vector y</param>
        [Description("Full ellipse construtor from xy components of center and vectors.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy)
        {
            DPoint3d center = new DPoint3d(cx, cy);
            mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy);
            mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy);
            mVector90 = vector90;
            Angle fullSweep;
            Angle zeroAngle = Angle.FromRadians(0.0);
            mStartAngle = zeroAngle;
            fullSweep = Angle.FromRadians(6.2831853071795862);
            mSweepAngle = fullSweep;
        }
        /// <summary>Full ellipseCONSTRUCTOR from components of center and vectors.</summary>
        /// <param name="cx">Center x</param>
        /// <param name="cy">Center y</param>
        /// <param name="cz">Center z</param>
        /// <param name="ux">0 degree vector x</param>
        /// <param name="uy">0 degree vector y</param>
        /// <param name="uz">0 degree vector z</param>
        /// <param name="vx">90 degree vector x</param>
        /// <param name="vy">90 degree vector y</param>
        /// <param name="vz">90 degree vector z</param>
        [Description("Full ellipseCONSTRUCTOR from components of center and vectors.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("Center z")] double cz, [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("0 degree vector z")] double uz, [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy, [Description("90 degree vector z")] double vz)
        {
            DPoint3d center = new DPoint3d(cx, cy, cz);
            mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy, uz);
            mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy, vz);
            mVector90 = vector90;
            Angle fullSweep;
            Angle zeroAngle = Angle.FromRadians(0.0);
            mStartAngle = zeroAngle;
            fullSweep = Angle.FromRadians(6.2831853071795862);
            mSweepAngle = fullSweep;
        }

        /// <summary>Constructor from xy components of center, vectors, and angles.</summary>
        /// <param name="cx">Center x</param>
        /// <param name="cy">Center y</param>
        /// <param name="ux">0 degree vector x</param>
        /// <param name="uy">0 degree vector y</param>
        /// <param name="vx">90 degree vector x</param>
        /// <param name="vy">90 degree vector y</param>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="sweepAngle">Parametric sweep angle</param>
        
        [Description("Constructor from xy components of center, vectors, and angles.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy, [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            DPoint3d center = new DPoint3d(cx, cy);
            mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy);
            mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy);
            mVector90 = vector90;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
        }
        /// <summary>Constructor from components of center, vectors, and angles.</summary>
        /// <param name="cx">Center x</param>
        /// <param name="cy">Center y</param>
        /// <param name="cz">Center z</param>
        /// <param name="ux">0 degree vector x</param>
        /// <param name="uy">0 degree vector y</param>
        /// <param name="uz">0 degree vector z</param>
        /// <param name="vx">90 degree vector x</param>
        /// <param name="vy">90 degree vector y</param>
        /// <param name="vz">90 degree vector z</param>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="sweepAngle">Parametric sweep angle</param>

        [Description("Constructor from components of center, vectors, and angles.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("Center z")] double cz, [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("0 degree vector z")] double uz, [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy, [Description("90 degree vector z")] double vz, [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            DPoint3d center = new DPoint3d(cx, cy, cz);
            mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy, uz);
            mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy, vz);
            mVector90 = vector90;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
        }

        #endregion

        #region Factory
        /// <summary>Return a full circle parallel to xy plane</summary>
        /// <param name="centerIn">Circle center</param>
        /// <param name="radius">Circle radius</param>
        /// <returns>Initialized ellipse for circle</returns>
        [Description("Return a full circle parallel to xy plane")]
        public static DEllipse3d FromCenterRadiusXY([Description("Circle center")] DPoint3d centerIn, [Description("Circle radius")] double radius)
        {
            DEllipse3d ellipse = new DEllipse3d(centerIn.x, centerIn.y, centerIn.z,
                radius, 0.0, 0.0,
                0.0, radius, 0.0);
            return ellipse;
        }
        #endregion
        /// <summary>Return an xml string</summary>
        /// <inheritdoc />

        [Description("Return an xml string")]
        public override string ToString()
        {
            double centerX = mCenter.x;
            double centerY = mCenter.y;
            double centerZ = mCenter.z;
            double vector0X = mVector0.x;
            double vector0Y = mVector0.y;
            double vector0Z = mVector0.z;
            double vector90X = mVector90.x;
            double vector90Y = mVector90.y;
            double vector90Z = mVector90.z;
            string toString = string.Format("<{0} center=\"{1}\" Vector0=\"{2}\" Vector90=\"{3}\"/>", "DEllipse3d", string.Format("{0},{1},{2}", centerX.ToString(), centerY.ToString(), centerZ.ToString()), string.Format("{0},{1},{2}", vector0X.ToString(), vector0Y.ToString(), vector0Z.ToString()), string.Format("{0},{1},{2}", vector90X.ToString(), vector90Y.ToString(), vector90Z.ToString()));
            return toString;
        }
        /// <summary>Project ellipse (in place) to a fixed z.</summary>
        /// <param name="z">z coordinate</param>
        [Description("Project ellipse (in place) to a fixed z.")]
        public void SetZ([Description("z coordinate")] double z)
        {
            // Only the center keeps the given z. The axis z components are zeroed, so the ellipse
            // lies flat at that height.
            mCenter.z = z;
            mVector0.z = 0.0;
            mVector90.z = 0.0;
        }

        /// <summary>Returns an ellipse whose axis vectors are scaled columns from a matrix.</summary>
        /// <param name="centerIn">Ellipse Center</param>
        /// <param name="matrix">Matrix whose x and y columns ares scaled to become 0 and 90 degree vectors.</param>
        /// <param name="a0">Scaled factor for x column</param>
        /// <param name="a90">Scaled factor for y column</param>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="sweepAngle">Parametric sweep angle</param>
        /// <returns>An initialzed ellipse</returns>
        [Description("Returns an ellipse whose axis vectors are scaled columns from a matrix.")]
        public static DEllipse3d FromScaledMatrix([Description("Ellipse Center")] DPoint3d centerIn, [Description("Matrix whose x and y columns ares scaled to become 0 and 90 degree vectors.")] DMatrix3d matrix, [Description("Scaled factor for x column")] double a0, [Description("Scaled factor for y column")] double a90, [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            DEllipse3d result;
            DVector3d column0 = matrix.GetColumn(0);
            DVector3d column1 = matrix.GetColumn(1);
            column0.ScaleInPlace(a0);
            column1.ScaleInPlace(a90);
            result = new DEllipse3d(centerIn, column0, column1, startAngle, sweepAngle);
            return result;
        }
        /// <summary>Initializes instance as a full ellipse with xy plane focii and major axis.</summary>
        /// <param name="x0">First focal point x coordinate</param>
        /// <param name="y0">First fcual point y coordinate</param>
        /// <param name="x1">Second focal point x coordinate</param>
        /// <param name="y1">Second focal point y coordinate</param>
        /// <param name="a">Major axis (semi axis)</param>
        /// <returns>true unless ellipse cannot be constructed.  In that case the instance is unmodified.</returns>
        [Description("Initializes instance as a full ellipse with xy plane focii and major axis.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool FromXYFociiAndMajorAxis([Description("First focal point x coordinate")] double x0, [Description("First focal point y coordinate")] double y0, [Description("Second focal point x coordinate")] double x1, [Description("Second focal point y coordinate")] double y1, double a)
        {
            double minorLength;
            double minorSquared;
            double focusDistance;
            DPoint3d center = new DPoint3d((x0 + x1) * 0.5, (y0 + y1) * 0.5, 0.0);
            DPoint3d focus0 = new DPoint3d(x0, y0, 0.0);
            DVector3d vector0 = new DVector3d(center, focus0);
            DVector3d vector90 = DVector3d.Zero;
            focusDistance = center.Distance(focus0);
            // The minor semi axis follows from b^2 = a^2 - f^2, where f is the center-to-focus
            // distance. Example: foci at (±3, 0) with a = 5 give b = 4.
            minorSquared = a * a - focusDistance * focusDistance;
            if (minorSquared <= 0)
            {
                return false;
            }
            a = System.Math.Abs(a);
            // When the foci nearly coincide, the focus direction is unusable, so the x axis is
            // used and the result is a circle.
            if (focusDistance <= Geometry.SmallAngle * a)
            {
                vector0 = new DVector3d(1, 0, 0);
            }
            minorLength = System.Math.Sqrt(minorSquared);
            vector0.TryScaleToLengthInPlace(a);
            vector0.TryUnitPerpendicularXY(out vector90);
            vector90.ScaleInPlace(minorLength);
            mCenter = center;
            mVector0 = vector0;
            mVector90 = vector90;
            mStartAngle = Angle.Zero;
            mSweepAngle = Angle.TWOPI;
            return true;
        }
        /// <summary>Returns the two focal points of the instance ellipse.</summary>
        /// <param name="focus0">First focal point</param>
        /// <param name="focus1">Second focal point</param>
        [Description("Returns the two focal points of the instance ellipse.")]
        public void FocalPoints([Description("First focal point")] out DPoint3d focus0, [Description("Second focal point")] out DPoint3d focus1)
        {
            DVector3d axis;
            double focalDistance;
            double difference;
            double minorLength;
            double majorLength;
            DEllipse3d majorMinor = this;
            majorMinor.ShiftAxesToTrueMajorMinorInPlace();
            majorLength = majorMinor.mVector0.Magnitude;
            minorLength = majorMinor.mVector90.Magnitude;
            // The focal distance is sqrt(|major^2 - minor^2|). If the larger axis landed in
            // vector90, the foci are placed along that axis.
            difference = majorLength * majorLength - minorLength * minorLength;
            focalDistance = System.Math.Sqrt(System.Math.Abs(difference));
            if (difference < 0.0)
            {
                axis = majorMinor.mVector90;
            }
            else
            {
                axis = majorMinor.mVector0;
            }
            axis.NormalizeInPlace();
            // The foci are placed around this instance's center. ShiftAxes does not move the
            // center, so this is the same as the major/minor copy's center.
            focus0 = DPoint3d.Add(mCenter, axis, focalDistance);
            focus1 = DPoint3d.Add(mCenter, axis, -focalDistance);
        }

        /// <summary>Return a full circle parallel to yz plane</summary>
        /// <param name="centerIn">Circle center</param>
        /// <param name="radius">circle radius</param>
        /// <returns>Initialized ellipse for circle</returns>
        [Description("Return a full circle parallel to yz plane")]
        public static DEllipse3d FromCenterRadiusYZ([Description("Circle center")] DPoint3d centerIn, [Description("circle radius")] double radius)
        {
            DEllipse3d ellipse = new DEllipse3d(centerIn.x, centerIn.y, centerIn.z, 0.0, radius, 0.0, 0.0, 0.0, radius);
            return ellipse;
        }
        /// <summary>Return a full circle parallel to zx plane</summary>
        /// <param name="centerIn">Circle center</param>
        /// <param name="radius">circle radius</param>
        /// <returns>Initialized ellipse for circle.</returns>
        [Description("Return a full circle parallel to zx plane")]
        public static DEllipse3d FromCenterRadiusZX([Description("Circle center")] DPoint3d centerIn, [Description("circle radius")] double radius)
        {
            DEllipse3d ellipse = new DEllipse3d(centerIn.x, centerIn.y, centerIn.z,
                0.0, 0.0, radius, radius, 0.0, 0.0);
            return ellipse;
        }

        /// <summary>Return a full circle from center, radius, and plane normal.</summary>
        /// <param name="centerIn">circle center</param>
        /// <param name="radius">circle radius</param>
        /// <param name="normal">plane normal</param>
        [Description("Return a full circle from center, radius, and plane normal.")]
        public static DEllipse3d FromCenterRadiusNormal([Description("circle center")] DPoint3d centerIn, [Description("circle radius")] double radius, [Description("plane normal")] DVector3d normal)
        {
            DEllipse3d ellipse;
            DVector3d xVector;
            DVector3d yVector;
            DVector3d zVector;
            normal.TryGetNormalizedTriad(out xVector, out yVector, out zVector);
            xVector.ScaleInPlace(radius);
            yVector.ScaleInPlace(radius);
            ellipse = new DEllipse3d(centerIn, xVector, yVector);
            return ellipse;
        }
        /// <summary>Replace contents by circular arc through 3 points.  Returns false if points are colinear or identical.</summary>
        /// <param name="startPoint">arc start point</param>
        /// <param name="midPoint">any intermediate point along arc</param>
        /// <param name="endPoint">arc end point</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by circular arc through 3 points.  Returns false if points are colinear or identical.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryCircularArcFromStartMiddleEnd([Description("arc start point")] DPoint3d startPoint, [Description("any intermediate point along arc")] DPoint3d midPoint, [Description("arc end point")] DPoint3d endPoint,  [Description("constructed arc")] out DEllipse3d result)
        {
            DVector3d normal;
            double normalLength;
            double fractionA;
            double fractionB;
            DSegment3d approach;
            result = UnitCircle;
            DVector3d chordA = new DVector3d(startPoint, midPoint);
            DVector3d chordB = new DVector3d(midPoint, endPoint);
            DVector3d crossProduct = chordA.CrossProduct(chordB);
            crossProduct.TryNormalize(out normal, out normalLength);
            DVector3d perpendicularA = chordA.CrossProduct(normal);
            DVector3d perpendicularB = chordB.CrossProduct(normal);
            DRay3d rayA = DRay3d.FromOriginAndDirection(startPoint, perpendicularA);
            DRay3d rayB = DRay3d.FromOriginAndDirection(endPoint, perpendicularB);
            // The two rays are perpendicular to the chords in the arc plane, at the start and end
            // points. Their closest approach gives the point diametrically opposite the midpoint,
            // and the center lies halfway between.
            if (DRay3d.ClosestApproachSegment(rayA, rayB, out approach, out fractionA, out fractionB))
            {
                DPoint3d oppositePoint = approach.mStartPoint;
                DPoint3d center = DPoint3d.Interpolate(midPoint, 0.5, oppositePoint);
                DVector3d vector0 = startPoint - center;
                Angle turnAngle = Angle.Atan2(chordA.CrossProductMagnitude(chordB), chordA.DotProduct(chordB));
                // The sweep is twice the turn between the chords, by the inscribed angle rule.
                // Example: chords turning by 45 degrees give a 90 degree arc.
                Angle sweep = Angle.FromRadians(turnAngle.Radians * 2);
                DVector3d vector90 = normal.CrossProduct(vector0);
                result = new DEllipse3d(center, vector0, vector90, Angle.Zero, sweep);
                return true;
            }
            
            return false;
        }

        /// <summary>Replace contents by circular arc inscribed in triangle.Returns false, leaves instance unchanged, if points are colinear or identical.</summary>
        /// <param name="pointA">Triangle point</param>
        /// <param name="pointB">Triangle point</param>
        /// <param name="pointC">Triangle point</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by circular arc inscribed in triangle.Returns false, leaves instance unchanged, if points are colinear or identical.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryCircleFromTriangleIncenter([Description("Triangle point")] DPoint3d pointA, [Description("Triangle point")] DPoint3d pointB, [Description("Triangle point")] DPoint3d pointC,  [Description("constructed arc")] out DEllipse3d result)
        {
            double perimeter;
            double lengthC;
            double lengthB;
            double lengthA;
            double radius;
            DVector3d normal;
            lengthA = pointB.Distance(pointC);
            lengthB = pointC.Distance(pointA);
            lengthC = pointA.Distance(pointB);
            perimeter = lengthB + lengthA + lengthC;
            normal = pointA.CrossProductToPoints(pointB, pointC);
            // Half the cross product magnitude is the triangle area. The inradius is 2*area /
            // perimeter.
            double area = normal.NormalizeInPlace() * 0.5;
            result = UnitCircle;
            if (Geometry.SafeDivideInPlace(ref lengthA, ref lengthB, ref lengthC, perimeter))
            {
                if (Geometry.SafeDivide(out radius, area * 2, perimeter, 0.0))
                {
                    // The incenter is the weighted average of the vertices, each weighted by the
                    // opposite side length over the perimeter.
                    result = FromCenterRadiusNormal(DPoint3d.Add(pointA, lengthA, pointB, lengthB, pointC, lengthC), radius, normal);
                    return true;
                }
            }
            return false;
        }


        /// <summary>Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.</summary>
        /// <param name="rayA">incoming ray</param>
        /// <param name="rayB">outgoing ray</param>
        /// <param name="radius">fillet radius</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryCircularFilletBetweenRays([Description("incoming ray")] DRay3d rayA, [Description("outgoing ray")] DRay3d rayB, [Description("fillet radius")] double radius,  [Description("constructed arc")] out DEllipse3d result)
        {
            double fractionA;
            double fractionB;
            DSegment3d approach;
            DVector3d directionA = rayA.mDirection;
            directionA.NormalizeInPlace();
            DVector3d directionB = rayB.mDirection;
            directionB.NormalizeInPlace();
            // directionA is reversed so both directions point away from the corner. Their angle is
            // the interior corner angle, and the arc turns by pi minus it.
            directionA.NegateInPlace();
            if (DRay3d.ClosestApproachSegment(rayA, rayB, out approach, out fractionA, out fractionB))
            {
                Angle cornerAngle = Angle.Atan2(directionA.CrossProductMagnitude(directionB), directionA.DotProduct(directionB));
                Angle turnAngle = Angle.FromRadians(3.1415926535897931 - cornerAngle.Radians);
                Angle halfTurn = Angle.FromRadians(turnAngle.Radians * 0.5);
                // The tangent points lie at radius * tan(turn/2) from the corner. Example: a 90
                // degree turn with radius 2 puts them 2 units from the corner.
                double tangentDistance = halfTurn.Tan * radius;
                // approach.mStartPoint is the corner on rayA. directionA is reversed, so this
                // moves back along the incoming ray.
                DPoint3d tangentPoint = DPoint3d.Add(approach.mStartPoint, directionA, tangentDistance);
                DVector3d normal = directionB.CrossProduct(directionA);
                normal.TryNormalizeInPlace();
                DVector3d vector0 = normal.CrossProduct(directionA);
                vector0.ScaleInPlace(radius);
                DVector3d vector90 = normal.CrossProduct(vector0);
                DPoint3d center = tangentPoint - vector0;
                result = new DEllipse3d(center, vector0, vector90, Angle.Zero, turnAngle);
                return true;
            }
            result = UnitCircle;
            return false;
        }
        /// <summary>Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.</summary>
        /// <param name="startPoint">start point of elliptic arc</param>
        /// <param name="endPoint">end point of elliptic arc</param>
        /// <param name="xRadius">x axis radius in ellipse coordinates</param>
        /// <param name="yRadius">y axis radius in ellipse coordinaets</param>
        /// <param name="xAxisRotation">angle from global x to ellipse coordinates x</param>
        /// <param name="largerArc">true for larger arc</param>
        /// <param name="counterclockwise">true for counterclocwise</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryXYRotatedEllipse([Description("start point of elliptic arc")] DPoint3d startPoint, [Description("end point of elliptic arc")] DPoint3d endPoint, [Description("x axis radius in ellipse coordinates")] double xRadius, [Description("y axis radius in ellipse coordinaets")] double yRadius,[Description("angle from global x to ellipse coordinates x")] Angle xAxisRotation, [MarshalAs(UnmanagedType.U1)] [Description("true for larger arc")] bool largerArc, [MarshalAs(UnmanagedType.U1)] [Description("true for counterclocwise")] bool counterclockwise,  [Description("constructed arc")] out DEllipse3d result)
        {
            DVector3d chord = new DVector3d(startPoint, endPoint);
            Angle inverseRotation = -xAxisRotation;
            DVector3d localChord = chord; localChord.RotateXY(inverseRotation);
            DVector3d unitChord = default(DVector3d);
            result = UnitCircle;
            // The chord is scaled into the unit circle frame of the ellipse. A zero radius fails,
            // because SafeDivide returns false.
            if (Geometry.SafeDivide(out unitChord.x, localChord.x, xRadius, 0) && Geometry.SafeDivide(out unitChord.y, localChord.y, yRadius, 0))
            {
                unitChord.z = 0.0;
                DVector3d chordDirection;
                double chordLength;
                if (!unitChord.TryNormalize(out chordDirection, out chordLength))
                {
                    return false;
                }
                DVector3d perpendicular = chordDirection.Rotate90CCWXY();
                double halfChord = chordLength * 0.5;
                // In unit circle space the chord can be at most 2 long. A longer chord means the
                // radii are too small to reach both points.
                double offsetSquared = 1.0 - halfChord * halfChord;
                if (offsetSquared < 0)
                {
                    return false;
                }
                double offset = System.Math.Sqrt(offsetSquared);
                Angle halfAngle = Angle.Atan2(halfChord, offset);
                Angle smallSweep = 2.0 * halfAngle;
                // The center lies on the left or right of the chord depending on whether the
                // direction and the larger/smaller choice agree.
                if (counterclockwise == largerArc)
                {
                    offset = -offset;
                }
                Angle sweep;
                if (largerArc)
                {
                    sweep = smallSweep.ForwardComplement();
                }
                else
                {
                    sweep = smallSweep;
                }
                if (!counterclockwise)
                {
                    sweep = -sweep;
                }
                DVector3d startToCenter = halfChord * chordDirection + offset * perpendicular;
                double localX = startToCenter.x;
                double localY = startToCenter.y;
                // The start angle is the direction from the center back to the start point, in the
                // unit frame.
                Angle startAngle = Angle.Atan2(-localY, -localX);
                DVector3d scaledStartToCenter = new DVector3d(localX * xRadius, localY * yRadius, 0.0);
                DVector3d centerOffset = scaledStartToCenter; centerOffset.RotateXY(xAxisRotation);
                DVector3d xAxis = new DVector3d(xRadius, 0.0, 0.0);
                DVector3d yAxis = new DVector3d(0.0, yRadius, 0.0);
                DVector3d vector90 = yAxis; vector90.RotateXY(xAxisRotation);
                DVector3d vector0 = xAxis; vector0.RotateXY(xAxisRotation);
                DPoint3d center = startPoint + centerOffset;
                result = new DEllipse3d(center, vector0, vector90, startAngle, sweep);
                return true;
            }
            return false;
        }

        /// <summary>Ellipse from center, one axis endpoint, and another passthrough point.</summary>
        /// <param name="centerPoint">Circle center</param>
        /// <param name="axisPoint">Axis endpoint, becomes start of arc</param>
        /// <param name="endPoint">Endpoint</param>
        [Description("Ellipse from center, one axis endpoint, and another passthrough point.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool InitEllipticalArcFromCenterAxisEnd([Description("Circle center")] DPoint3d centerPoint, [Description("Axis endpoint, becomes start of arc")] DPoint3d axisPoint, [Description("Endpoint")] DPoint3d endPoint)
        {
            DMatrix3d frame;
            DVector3d vector0 = new DVector3d(centerPoint, axisPoint);
            DVector3d endVector = new DVector3d(centerPoint, endPoint);
            if (DMatrix3d.TryOrthogonalFrameFromXYVectors(vector0, endVector, out frame))
            {
                double axisLength = vector0.Magnitude;
                // The end vector in frame coordinates, where x runs along vector0 and y is
                // perpendicular to it in the plane.
                DVector3d localEnd = endVector * frame;
                double cosine;
                if (Geometry.SafeDivide(out cosine, localEnd.x, axisLength, 0))
                {
                    // The end point must satisfy x = |u| cos(t) and y = |v| sin(t). Since cos(t)
                    // is already known, this solves for |v|. The end must lie strictly inside ±|u|
                    // along the axis.
                    double sineSquared = 1 - cosine * cosine;
                    if (sineSquared > 0)
                    {
                        double sine = System.Math.Sqrt(sineSquared);
                        double length90;
                        if (Geometry.SafeDivide(out length90, localEnd.y, sine, 0))
                        {
                            DVector3d vector90 = DMatrix3d.Multiply(frame, 0, length90, 0);
                            Angle sweep = Angle.Atan2(sine, cosine);
                            this = new DEllipse3d(centerPoint, vector0, vector90, Angle.Zero, sweep);
                            return true;
                        }
                    }
                }
            }
            this = UnitCircle;
            return false;
        }

        /// <summary>Initialize as a circular arc with given start, start direction, and endpoint.</summary>
        /// <param name="startPoint">Start point of arc</param>
        /// <param name="startTangent">Tangent direction at start</param>
        /// <param name="endPoint">End point of arc</param>
        /// <param name="result">constructed arc</param>
        [Description("Initialize as a circular arc with given start, start direction, and endpoint.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryCircularArcFromStartTangentEnd([Description("Start point of arc")] DPoint3d startPoint, [Description("Tangent direction at start")] DVector3d startTangent, [Description("End point of arc")] DPoint3d endPoint,  [Description("constructed arc")] out DEllipse3d result)
        {
            double radius;
            DMatrix3d frame;
            DVector3d chord = new DVector3d(startPoint, endPoint);
            if (DMatrix3d.TryOrthogonalFrameFromXYVectors(startTangent, chord, out frame))
            {
                DVector3d localChord = DMatrix3d.Multiply(chord, frame);
                double localX = localChord.x;
                double localY = localChord.y;
                // In the frame where the tangent is x, the circle through the origin with center
                // (0, r) passes through (x, y) when r = (x^2 + y^2) / (2y). A zero y means the end
                // lies on the tangent line, and no arc exists.
                if (Geometry.SafeDivide(out radius, localY * localY + localX * localX, localY * 2, 0))
                {
                    DVector3d vector0 = DMatrix3d.Multiply(frame, 0, -radius, 0);
                    DVector3d vector90 = DMatrix3d.Multiply(frame, radius, 0, 0);
                    DPoint3d center = DPoint3d.Add(startPoint, vector0, -1);
                    Angle rawSweep = Angle.Atan2(localX, radius - localY);
                    // The atan2 sweep is made positive because a circle's x-axis tangent at the
                    // start means counterclockwise travel in this frame.
                    Angle sweep = rawSweep.NormalizeToPositive();
                    result = new DEllipse3d(center, vector0, vector90, Angle.Zero, sweep);
                    
                    return true;
                }
            }
            result = UnitCircle;
            return false;
        }
        /// <summary>Initialize a circular arc from center, start, and end.</summary>
        /// <param name="centerPoint">Circle center</param>
        /// <param name="startPoint">Start point of arc</param>
        /// <param name="endPoint">Defines end point.</param>
        /// <param name="result">constructed arc</param>
        [Description("Initialize a circular arc from center, start, and end.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryCircularArcFromCenterStartEnd([Description("Circle center")] DPoint3d centerPoint, [Description("Start point of arc")] DPoint3d startPoint, [Description("Defines end point.")] DPoint3d endPoint,  [Description("constructed arc")] out DEllipse3d result)
        {
            double crossMagnitude;
            double dot;
            DVector3d normal;
            DVector3d vector0 = new DVector3d(centerPoint, startPoint);
            DVector3d endVector = new DVector3d(centerPoint, endPoint);
            DVector3d cross = vector0.CrossProduct(endVector);
            cross.TryNormalize(out normal, out crossMagnitude);
            dot = vector0.DotProduct(endVector);
            // Near-parallel or near-opposite start and end vectors are rejected, because the plane
            // normal is undefined there.
            if (crossMagnitude > System.Math.Abs(dot) * Geometry.SmallAngle)
            {
                Angle sweep = Angle.Atan2(crossMagnitude, dot);
                DVector3d vector90 = normal.CrossProduct(vector0);
                result = new DEllipse3d(centerPoint, vector0, vector90, Angle.Zero, sweep);
                return true;
            }
            result = UnitCircle;
            return false;
        }

        /// <summary>Returns the point at an angle in parameter space.</summary>
        /// <param name="theta">Parametric angle</param>
        /// <param name="derivative1">Computed tangent vector</param>
        /// <param name="derivative2">Computed tangent derivative vector</param>
        [Description("Returns the point at an angle in parameter space.")]
        public DPoint3d PointAtAngle([Description("Parametric angle")] Angle theta, [Description("Computed tangent vector")] out DVector3d derivative1, [Description("Computed tangent derivative vector")] out DVector3d derivative2)
        {
            DVector3d radial;
            double cos;
            double sin;
            cos = theta.Cos;
            sin = theta.Sin;
            radial = DVector3d.Add(mVector0, cos, mVector90, sin);
            derivative1 = DVector3d.Add(mVector0, -sin, mVector90, cos);
            derivative2 = DVector3d.Negate(radial);
            return DPoint3d.Add(mCenter, radial);
        }
        /// <summary>Returns the point at an angle in parameter space.</summary>
        /// <param name="theta">Parametric angle</param>
        /// <param name="derivative1">Computed tangent vector</param>
        [Description("Returns the point at an angle in parameter space.")]
        public DPoint3d PointAtAngle([Description("Parametric angle")] Angle theta, [Description("Computed tangent vector")] out DVector3d derivative1)
        {
            double cos;
            double sin;
            cos = theta.Cos;
            sin = theta.Sin;
            DVector3d tangent = DVector3d.Add(mVector0, -sin, mVector90, cos);
            derivative1 = tangent;
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }

        /// <summary>Returns the point at an angle in parameter space.</summary>
        /// <param name="theta">Parametric angle</param>

        [Description("Returns the point at an angle in parameter space.")]
        public DPoint3d PointAtAngle([Description("Parametric angle")] Angle theta)
        {
            double cos;
            double sin;
            cos = theta.Cos;
            sin = theta.Sin;
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }

        /// <summary>Returns the point and tangent at a fractional position.</summary>
        /// <param name="fraction">fractional parameter</param>
        /// <param name="derivative1">Tangent vector</param>
        /// <param name="derivative2">Second derivative vector</param>
        [Description("Returns the point and tangent at a fractional position.")]
        public DPoint3d PointAtFraction([Description("fractional parameter")] double fraction, [Description("Tangent vector")] out DVector3d derivative1, [Description("Second derivative vector")] out DVector3d derivative2)
        {
            double sweepRadians;
            double sin;
            double cos;
            Angle.SweepFractionToTrigFuncs(mStartAngle, mSweepAngle, fraction, out cos, out sin);
            sweepRadians = mSweepAngle.Radians;
            double sweepSquared = sweepRadians * sweepRadians;
            // With theta = start + fraction*sweep, the chain rule multiplies each derivative by
            // the sweep. The second derivative carries sweep squared.
            derivative1 = DVector3d.Add(mVector0, -(sweepRadians * sin), mVector90, sweepRadians * cos);
            derivative2 = DVector3d.Add(mVector0, -(sweepSquared * cos), mVector90, -(sweepSquared * sin));
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }
        /// <summary>Returns the point and tangent at a fractional position.</summary>
        /// <param name="fraction">Fractional parameter</param>
        /// <param name="derivative1">Tangent vector.</param>

        [Description("Returns the point and tangent at a fractional position.")]
        public DPoint3d PointAtFraction([Description("Fractional parameter")] double fraction, [Description("Tangent vector.")] out DVector3d derivative1)
        {
            double sweepRadians;
            double sin;
            double cos;
            Angle.SweepFractionToTrigFuncs(mStartAngle, mSweepAngle, fraction, out cos, out sin);
            sweepRadians = mSweepAngle.Radians;
            DVector3d tangent = DVector3d.Add(mVector0, -(sweepRadians * sin), mVector90, sweepRadians * cos);
            derivative1 = tangent;
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }
        /// <summary>Evalute the point at a fractional position.</summary>
        /// <param name="fraction">Fractional parameter along the arc.</param>
        [Description("Evalute the point at a fractional position.")]
        public DPoint3d PointAtFraction([Description("Fractional parameter along the arc.")] double fraction)
        {
            double sin;
            double cos;
            Angle.SweepFractionToTrigFuncs(mStartAngle, mSweepAngle, fraction, out cos, out sin);
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }

        /// <summary>Return true if able to compute the local xy coordinates of a space point in the (possibly scaled and skewed) coordinate system where the ellipse is a circle.</summary>
        /// <param name="spacePoint">Space point</param>
        /// <param name="localX">coordinates in local system.</param>
        /// <param name="localY">coordinates in local system.</param>
        /// <returns>false if the ellipse is degenerate</returns>
        [Description("Return true if able to compute the local xy coordinates of a space point in the (possibly scaled and skewed) coordinate system where the ellipse is a circle.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool PointToPlaneCoordinates([Description("Space point")] DPoint3d spacePoint, [Description("coordinates in local system.")] out double localX, [Description("coordinates in local system.")] out double localY)
        {
            double right90;
            double right0;
            double dot90x90;
            double dot0x90;
            double dot0x0;
            DVector3d vector = new DVector3d(mCenter, spacePoint);
            dot0x0 = mVector0.DotProduct(mVector0);
            dot0x90 = mVector0.DotProduct(mVector90);
            dot90x90 = mVector90.DotProduct(mVector90);
            right0 = vector.DotProduct(mVector0);
            right90 = vector.DotProduct(mVector90);
            // Solves the 2x2 normal equations for x, y such that x*vector0 + y*vector90 is the
            // projection of the point onto the ellipse plane. This works with skewed axes as well.
            return Geometry.Solve2x2(out localX, out localY, dot0x0, dot0x90, dot0x90, dot90x90, right0, right90);
        }
        /// <summary>Returns the ellipse's fractional coordinate of a space point.</summary>
        /// <param name="spacePoint">Space point to convert to fraction.</param>
        [Description("Returns the ellipse's fractional coordinate of a space point.")]
        public double FractionAtPoint([Description("Space point to convert to fraction.")] DPoint3d spacePoint)
        {
            double localY;
            double localX;
            PointToPlaneCoordinates(spacePoint, out localX, out localY);
            return Angle.AngleToFractionInSweep(Angle.Atan2(localY, localX), mStartAngle, mSweepAngle);
        }
        /// <summary>Convert a parametric angle to a fractional coordinate on the ellipse.</summary>
        /// <param name="theta">Parametric angle</param>
        [Description("Convert a parametric angle to a fractional coordinate on the ellipse.")]
        public double FractionAtAngle([Description("Parametric angle")] Angle theta)
        {
            return Angle.AngleToFractionInSweep(theta, mStartAngle, mSweepAngle);
        }
        /// <summary>Convert a fractional coordinate to a parametric angle.</summary>
        /// <param name="fraction">Fractional coordinate</param>
        [Description("Convert a fractional coordinate to a parametric angle.")]
        public Angle AngleAtFraction([Description("Fractional coordinate")] double fraction)
        {
            return Angle.Add(mStartAngle, mSweepAngle, fraction);
        }
        /// <summary>Finds the closest ellipse point for a given space point, optionally considering only the bounded part.</summary>
        /// <param name="spacePoint">Space point to project.</param>
        /// <param name="bounded">true to restrict search to bounded part of ellipse.</param>
        /// <param name="fraction">Fractional coordinate of closest point</param>
        /// <param name="closePoint">Closest point</param>
        [Description("Finds the closest ellipse point for a given space point, optionally considering only the bounded part.")]
        public void ClosestFractionAndPoint([Description("Space point to project.")] DPoint3d spacePoint, [MarshalAs(UnmanagedType.U1)] [Description("true to restrict search to bounded part of ellipse.")] bool bounded, [Description("Fractional coordinate of closest point")] out double fraction, [Description("Closest point")] out DPoint3d closePoint)
        {
            double[] coefficients;
            double candidateFraction;
            double distance;
            double closeDistance;
            int numAngles;
            Angle[] angles;
            double coffSC;
            double coffCCminusSS;
            double coffCW;
            double coffSW;
            double maxCoefficient;
            DPoint3d candidate;
            DVector3d vector = new DVector3d(mCenter, spacePoint);
            coffSW = -vector.DotProduct(mVector0);
            coffCW = vector.DotProduct(mVector90);
            coffCCminusSS = -mVector0.DotProduct(mVector90);
            // The closest-point condition (P(t)-X)·P'(t) = 0 expands into trig terms sin*w, cos*w,
            // cos^2 - sin^2 and sin*cos. These are the coefficients of each term. The solver turns
            // them into a polynomial of degree 4 with up to 4 angles.
            coffSC = mVector0.DotProduct(mVector0) - mVector90.DotProduct(mVector90);
            coefficients = new double[5];
            angles = new Angle[5];
            Polynomials.Power.Zero(coefficients);
            Polynomials.Power.Accumulate(coefficients, Polynomials.Trig.SW, coffSW);
            Polynomials.Power.Accumulate(coefficients, Polynomials.Trig.CW, coffCW);
            Polynomials.Power.Accumulate(coefficients, Polynomials.Trig.CCminusSS, coffCCminusSS);
            Polynomials.Power.Accumulate(coefficients, Polynomials.Trig.SC, coffSC);
            // The largest coefficient magnitude gives the solver a scale for its zero tolerances.
            maxCoefficient = 0.0;
            Geometry.UpdateMaxAbs(ref maxCoefficient, coffSW);
            Geometry.UpdateMaxAbs(ref maxCoefficient, coffCW);
            Geometry.UpdateMaxAbs(ref maxCoefficient, coffCCminusSS);
            Geometry.UpdateMaxAbs(ref maxCoefficient, coffSC);
            Polynomials.Trig.SolveAngles(coefficients, 4, maxCoefficient, angles, out numAngles);
            // If no stationary angle is found, the start point is returned with fraction 0.
            if (numAngles == 0)
            {
                fraction = 0.0;
                closePoint = PointAtFraction(0.0);
                return;
            }
            // The start point, and the end point when bounded, are candidates, because on a
            // bounded arc the minimum may lie at an end and not at a stationary angle.
            closePoint = PointAtFraction(0.0);
            closeDistance = closePoint.Distance(spacePoint);
            fraction = 0.0;
            if (bounded)
            {
                candidate = PointAtFraction(1.0);
                distance = candidate.Distance(spacePoint);
                if (distance < closeDistance)
                {
                    fraction = 1.0;
                    closeDistance = distance;
                    closePoint = candidate;
                }
            }
            for (int i = 0; i < numAngles; i++)
            {
                Angle parametricAngle = angles[i];
                candidate = DPoint3d.Add(mCenter, mVector0, parametricAngle.Cos, mVector90, parametricAngle.Sin);
                distance = candidate.Distance(spacePoint);
                candidateFraction = Angle.AngleToFractionInSweep(parametricAngle, mStartAngle, mSweepAngle);
                // In bounded mode, angles whose fraction falls outside [0, 1] are skipped.
                if (!bounded || !(candidateFraction < 0) && !(candidateFraction > 1))
                {
                    if (distance < closeDistance)
                    {
                        closeDistance = distance;
                        closePoint = candidate;
                        fraction = candidateFraction;
                    }
                }
            }
        }
        /// <summary>Finds the closest XY ellipse point for a given space point XY, optionally considering only the bounded part.</summary>
        /// <param name="spacePoint">Space point to project.</param>
        /// <param name="bounded">true to restrict search to bounded part of ellipse.</param>
        /// <param name="fraction">Fractional coordinate of closest point</param>
        /// <param name="closePoint">Closest point</param>
        [Description("Finds the closest XY ellipse point for a given space point XY, optionally considering only the bounded part.")]
        public void ClosestFractionAndPointXY([Description("Space point to project.")] DPoint3d spacePoint, [MarshalAs(UnmanagedType.U1)] [Description("true to restrict search to bounded part of ellipse.")] bool bounded, [Description("Fractional coordinate of closest point")] out double fraction, [Description("Closest point")] out DPoint3d closePoint)
        {
            DPoint3d pointXY;
            DPoint3d closePointXY;
            DEllipse3d ellipseXY = this;
            // Dropping all z components leaves the parameterization the same. The fraction found
            // on the flattened copy therefore refers to the same parameter as on the original.
            ellipseXY.mVector90.z = 0.0;
            ellipseXY.mVector0.z = 0.0;
            ellipseXY.mCenter.z = 0.0;
            pointXY = spacePoint;
            pointXY.z = 0.0;
            ellipseXY.ClosestFractionAndPoint(pointXY, bounded, out fraction, out closePointXY);
            // The fraction is found on the flattened copy, but the returned point is evaluated on
            // the true 3D ellipse at that fraction.
            closePoint = PointAtFraction(fraction);
        }

        /// <summary>Find points ellipse and segment where they appear to intersect in xy parts only.     Returns false if line or ellipse is degenerate.</summary>
        /// <param name="ellipse">ellipse</param>
        /// <param name="boundedEllipse">true to ignore intersections outside the bounded ellipse</param>
        /// <param name="segment">line segment</param>
        /// <param name="boundedSegment">true to ignore intersections outside the bounded segment.</param>
        /// <param name="fractionA">0 to 2 fractional coordinates on ellipse</param>
        /// <param name="pointA">0 to 2 points on ellipse</param>
        /// <param name="fractionB">0 to 4 fractional coordinates on segment</param>
        /// <param name="pointB">0 to 4 points on segment</param>
        
        [Description("Find points ellipse and segment where they appear to intersect in xy parts only.     Returns false if line or ellipse is degenerate.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IntersectXY([Description("ellipse")] DEllipse3d ellipse, [MarshalAs(UnmanagedType.U1)] [Description("true to ignore intersections outside the bounded ellipse")] bool boundedEllipse, [Description("line segment")] DSegment3d segment, [MarshalAs(UnmanagedType.U1)] [Description("true to ignore intersections outside the bounded segment.")] bool boundedSegment, [Description("0 to 2 fractional coordinates on ellipse")] IList<double> fractionA, [Description("0 to 2 points on ellipse")] IList<DPoint3d> pointA, [Description("0 to 4 fractional coordinates on segment")] IList<double> fractionB, [Description("0 to 4 points on segment")] IList<DPoint3d> pointB)
        {
            double segmentFraction;
            DPoint3d[] ellipsePoints;
            double[] ellipseFractions;
            double ellipseFraction;
            int count;
            DPoint3d segmentPoint;
            DPlane3d plane;
            DVector3d perpendicular;
            DVector3d extent = segment.Extent;
            fractionA.Clear();
            fractionB.Clear();
            pointA.Clear();
            pointB.Clear();
            // The segment becomes a vertical plane through its start, with a horizontal normal.
            // Cutting the ellipse with that plane gives the points where the xy projections cross.
            if (extent.TryUnitPerpendicularXY(out perpendicular))
            {
                ellipseFractions = new double[3];
                ellipsePoints = new DPoint3d[3];
                plane.mOrigin = segment.mStartPoint;
                plane.mNormal = perpendicular;
                count = 0;
                if (Intersect(ellipse, plane, ellipseFractions, ellipsePoints, out count))
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (boundedEllipse)
                        {
                            ellipseFraction = ellipseFractions[i];
                            if (ellipseFraction < 0 || ellipseFraction > 1)
                            {
                                continue;
                            }
                        }
                        // Both bounded flags are false here, so the unbounded line fraction is
                        // measured. The segment bound is then applied by the check below.
                        segment.ClosestFractionAndPointXY(ellipsePoints[i], false, false, out segmentFraction, out segmentPoint);
                        if (!boundedSegment || !(segmentFraction < 0) && !(segmentFraction > 1))
                        {
                            fractionA.Add(ellipseFractions[i]);
                            pointA.Add(ellipsePoints[i]);
                            fractionB.Add(segmentFraction);
                            pointB.Add(segmentPoint);
                        }
                    }
                }
                // Returns true whenever the segment has nonzero xy extent, even if no
                // intersections survive.
                return true;
            }
            return false;
        }

        /// <summary>Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.</summary>
        /// <param name="ellipseA">First ellipse</param>
        /// <param name="ellipseB">Second ellipse</param>
        /// <param name="fractionA">0 to 4 fractional coordinates on first ellipse</param>
        /// <param name="pointA">0 to 4 points on first ellipse</param>
        /// <param name="fractionB">0 to 4 fractional coordinates on first ellipse</param>
        /// <param name="pointB">0 to 4 points on second ellipse</param>
        /// <returns>false if the ellipses are coincident</returns>
        
        [Description("Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IntersectXY([Description("First ellipse")] DEllipse3d ellipseA, [Description("Second ellipse")] DEllipse3d ellipseB, [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionA, [Description("0 to 4 points on first ellipse")] IList<DPoint3d> pointA, [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionB, [Description("0 to 4 poitns on second ellipse")] IList<DPoint3d> pointB)
        {
            int method;
            bool result;
            double conditionA;
            double conditionB;
            DTransform3d localToWorldA;
            DTransform3d worldToLocalA;
            DTransform3d localToWorldB;
            DTransform3d worldToLocalB;
            bool projectedA = DTransform3d.TryZProjectionWithInverse(ellipseA.mCenter, ellipseA.mVector0, ellipseA.mVector90, out localToWorldA, out worldToLocalA, out conditionA);
            bool projectedB = DTransform3d.TryZProjectionWithInverse(ellipseB.mCenter, ellipseB.mVector0, ellipseB.mVector90, out localToWorldB, out worldToLocalB, out conditionB);
            result = true;
            // When both local frames are well conditioned, the choice compares absolute xy cross
            // products, the projected areas, instead. The ellipse whose projection is fatter is
            // used as the unit circle.
            if (conditionA > 0.1 && conditionB > 0.1)
            {
                conditionA = System.Math.Abs(ellipseA.mVector0.CrossProductXY(ellipseA.mVector90));
                conditionB = System.Math.Abs(ellipseB.mVector0.CrossProductXY(ellipseB.mVector90));
            }
            // method 1 maps B into A's circle frame, method 2 maps A into B's, and method 0 means
            // neither ellipse projects to a usable xy frame.
            if (projectedA)
            {
                if (projectedB)
                {
                    if (conditionA > conditionB)
                    {
                        method = 1;
                    }
                    else
                    {
                        method = 2;
                    }
                }
                else
                {
                    method = 1;
                }
            }
            else
            {
                if (!projectedB)
                {
                    method = 0;
                }
                else
                {
                    method = 2;
                }
            }
            if (null != fractionA)
            {
                fractionA.Clear();
            }
            if (null != fractionB)
            {
                fractionB.Clear();
            }
            if (null != pointA)
            {
                pointA.Clear();
            }
            if (null != pointB)
            {
                pointB.Clear();
            }
            if (method == 1)
            {
                result = IntersectXY(ellipseA, worldToLocalA, ellipseB, fractionA, pointA, fractionB, pointB);
            }
            else if (method == 2)
            {
                // The roles are swapped, so the output lists are passed swapped too, to keep A's
                // results in fractionA and pointA.
                result = IntersectXY(ellipseB, worldToLocalB, ellipseA, fractionB, pointB, fractionA, pointA);
            }
            else
            {
                DPlane3d planeA;
                DPlane3d planeB;
                int countA;
                int countB;
                planeA.mOrigin = ellipseA.mCenter;
                planeA.mNormal = ellipseA.UnitNormal;
                planeB.mOrigin = ellipseB.mCenter;
                planeB.mNormal = ellipseB.UnitNormal;
                double[] fractionsOnA = new double[2];
                double[] fractionsOnB = new double[2];
                DPoint3d[] pointsOnA = new DPoint3d[2];
                DPoint3d[] pointsOnB = new DPoint3d[2];
                // Fallback for ellipses seen edge-on in xy. Each ellipse is cut with the other's
                // plane, and every pairing of the two result sets is reported, up to 2 x 2.
                if (Intersect(ellipseA, planeB, fractionsOnA, pointsOnA, out countA) && countA > 0
                    && Intersect(ellipseB, planeA, fractionsOnB, pointsOnB, out countB) && countB > 0)
                {
                    for (int i = 0; i < countA; i++)
                    {
                        for (int j = 0; j < countB; j++)
                        {
                            if (null != fractionA)
                            {
                                fractionA.Add(fractionsOnA[i]);
                            }
                            if (null != pointA)
                            {
                                pointA.Add(pointsOnA[i]);
                            }
                            if (null != fractionB)
                            {
                                fractionB.Add(fractionsOnB[j]);
                            }
                            if (null != pointB)
                            {
                                pointB.Add(pointsOnB[j]);
                            }
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.</summary>
        /// <param name="ellipseB">Second ellipse</param>
        /// <param name="fractionA">0 to 4 fractional coordinates on first ellipse</param>
        /// <param name="pointA">0 to 4 points on first ellipse</param>
        /// <param name="fractionB">0 to 4 fractional coordinates on first ellipse</param>
        /// <param name="pointB">0 to 4 poitns on second ellipse</param>
        /// <returns>false if the ellipses are coincident</returns>
        [Description("Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool IntersectXY([Description("")] DEllipse3d ellipseA, [Description("")] DTransform3d worldToLocal, [Description("")] DEllipse3d ellipseB, [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionA, [Description("0 to 4 points on first ellipse")] IList<DPoint3d> pointA, [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionB, [Description("0 to 4 poitns on second ellipse")] IList<DPoint3d> pointB)
        {
            Angle[] ellipseAAngles;
            Angle[] ellipseBAngles;
            int count;
            bool success;
            // In A's local frame A is the unit circle, so only B's xy components are needed to
            // find where the projections cross.
            DEllipse3d localB = worldToLocal * ellipseB;
            ellipseAAngles = new Angle[5];
            ellipseBAngles = new Angle[5];
            count = 0;
            // The solver returns B's angles and A's angles in parallel arrays. Index i gives one
            // crossing.
            success = Polynomials.Trig.SolveUnitCircleEllipseIntersection(localB.mCenter.x, localB.mCenter.y, localB.mVector0.x, localB.mVector0.y, localB.mVector90.x, localB.mVector90.y, ellipseBAngles, ellipseAAngles, out count);
            for (int i = 0; i < count; i++)
            {
                if (null != fractionA)
                {
                    fractionA.Add(ellipseA.FractionAtAngle(ellipseAAngles[i]));
                }
                if (null != pointA)
                {
                    DPoint3d pointOnA = ellipseA.PointAtAngle(ellipseAAngles[i]);
                    pointA.Add(pointOnA);
                }
                if (null != fractionB)
                {
                    fractionB.Add(ellipseB.FractionAtAngle(ellipseBAngles[i]));
                }
                if (null != pointB)
                {
                    DPoint3d pointOnB = ellipseB.PointAtAngle(ellipseBAngles[i]);
                    pointB.Add(pointOnB);
                }
            }
            return success;
        }

        /// <summary>Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.  Also returns radius and then normal to the plane of the ellipse.</summary>
        /// <param name="radius">Radius of circle.  If non circular, radius of a circle with same area as the ellipse.</param>
        /// <param name="normal">normal to plane of ellipse.</param>

        [Description("Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.  Also returns radius and then normal to the plane of the ellipse.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsCircular([Description("Radius of circle.  If non circular, radius of a circle with same area as the ellipse.")] out double radius, [Description("normal to plane of ellipse.")] out DVector3d normal)
        {
            double maxMagnitude;
            double magnitude90;
            double areaRadius;
            double magnitude0 = mVector0.Magnitude;
            magnitude90 = mVector90.Magnitude;
            if (magnitude0 > magnitude90)
            {
                maxMagnitude = magnitude0;
            }
            else
            {
                maxMagnitude = magnitude90;
            }
            double crossMagnitude;
            DVector3d vector90 = mVector90;
            DVector3d cross = mVector0.CrossProduct(vector90);
            cross.TryNormalize(out normal, out crossMagnitude);
            // The cross product magnitude is |u||v| sin(angle), so this is the radius of the
            // circle of equal area. It equals the larger axis only when the axes are perpendicular
            // and equal in length.
            areaRadius = System.Math.Sqrt(crossMagnitude);
            radius = areaRadius;
            return System.Math.Abs(areaRadius - maxMagnitude) <= Geometry.SmallAngle * maxMagnitude;
        }
        /// <summary>Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.</summary>
        [Description("Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsCircular()
        {
            double radius;
            DVector3d normal;
            return IsCircular(out radius, out normal);
        }

        /// <summary>Test if the ellipse has full circle sweep of its angular parameter.</summary>
        [Description("Test if the ellipse has full circle sweep of its angular parameter.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsFull()
        {
            return mSweepAngle.IsFullCircle;
        }

        /// <summary>Test if the ellipse has near zero sweep of its angular parameter.</summary>
        [Description("Test if the ellipse has near zero sweep of its angular parameter.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsNearZeroSweep()
        {
            return mSweepAngle.IsNearZero;
        }

        /// <summary>Test if the ellipse contains an angular parameter.</summary>
        /// <param name="theta">Angle to test</param>
        [Description("Test if the ellipse contains an angular parameter.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SweepContains([Description("Angle to test")] Angle theta)
        {
            return theta.InSweep(mStartAngle, mSweepAngle);
        }
        /// <summary>Extend the ellipse axes by specified signed distance.  Positive distances are outward, negative distances are inward.</summary>
        /// <param name="distance0">distance to extend 0 degree axis.</param>
        /// <param name="distance90">Distance to extend 90 degree axis.</param>
        [Description("Extend the ellipse axes by specified signed distance.  Positive distances are outward, negative distances are inward.")]
        public void ExtendAxesInPlace([Description("distance to extend 0 degree axis.")] double distance0, [Description("Distance to extend 90 degree axis.")] double distance90)
        {
            double length90;
            // NormalizeInPlace returns the original length, which is then extended by the signed
            // distance. A result below zero flips the axis direction.
            double length0 = mVector0.NormalizeInPlace();
            length90 = mVector90.NormalizeInPlace();
            mVector0.ScaleInPlace(length0 + distance0);
            mVector90.ScaleInPlace(length90 + distance90);
        }
        /// <summary>Convert ellipsse to major/minor axis form.  Returns false if ellipe is degenerate.</summary>
        /// <param name="centerOut">Center</param>
        /// <param name="matrixOut">Matrix whose x,y columns are the major and minor axis directions.</param>
        /// <param name="majorAxisLengthOut">Major axis length</param>
        /// <param name="minorAxisLengthOut">Minor axis length</param>
        /// <param name="startAngleOut">Parametric angle of start point.</param>
        /// <param name="sweepAngleOut">Parametric angle of end point.</param>
        /// <returns>false if ellipe is degenerate.</returns>
        [Description("Convert ellipsse to major/minor axis form.  Returns false if ellipe is degenerate.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetMajorMinorData([Description("Center")] out DPoint3d centerOut, [Description("Matrix whose x,y columns are the major and minor axis directions.")] out DMatrix3d matrixOut, [Description("Major axis length")] out double majorAxisLengthOut, [Description("Minor axis length")] out double minorAxisLengthOut, [Description("Parametric angle of start point.")] out Angle startAngleOut, [Description("Parametric angle of end point.")] out Angle sweepAngleOut)
        {
            DVector3d majorAxis;
            DVector3d minorAxis;
            DVector3d triadX;
            DVector3d triadY;
            DVector3d triadZ;
            DEllipse3d majorMinor = this;
            majorMinor.ShiftAxesToTrueMajorMinorInPlace();
            majorAxis = majorMinor.mVector0;
            minorAxis = majorMinor.mVector90;
            centerOut = majorMinor.mCenter;
            majorAxisLengthOut = majorAxis.Magnitude;
            minorAxisLengthOut = minorAxis.Magnitude;
            startAngleOut = majorMinor.mStartAngle;
            sweepAngleOut = majorMinor.mSweepAngle;
            if (DMatrix3d.TryOrthogonalFrameFromXYVectors(majorAxis, minorAxis, out matrixOut))
            {
                return true;
            }
            // When the major and minor axes cannot make a frame, a triad is built from the major
            // axis alone. Its z column is placed first, so the major direction comes first.
            majorAxis.TryGetNormalizedTriad(out triadX, out triadY, out triadZ);
            matrixOut = DMatrix3d.FromColumns(triadZ, triadX, triadY);
            return false;
        }
 
        /// <summary>Shift the 0 and 90 degree vectors so that the zero degree vector is towards the major axis point.</summary>
        [Description("Shift the 0 and 90 degree vectors so that the zero degree vector is towards the major axis point.")]
        public void ShiftAxesToTrueMajorMinorInPlace()
        {
            double cosTerm;
            double sinTerm;
            Angle quarterTurn;
            double tolerance;
            double magnitude90Squared;
            double magnitude0Squared = mVector0.MagnitudeSquared;
            magnitude90Squared = mVector90.MagnitudeSquared;
            Angle shift;
            double radians;
            double sumSquares = magnitude90Squared + magnitude0Squared;
            sinTerm = 2 * mVector0.DotProduct(mVector90);
            cosTerm = magnitude0Squared - magnitude90Squared;
            if (cosTerm < 0)
            {
                cosTerm = -cosTerm;
                sinTerm = -sinTerm;
            }
            tolerance = Geometry.SmallAngle * sumSquares;
            // If both terms are within tolerance, the axes are already perpendicular and equal in
            // length, as in a circle. No shift is applied, because the angle would be undefined.
            if (!(System.Math.Abs(cosTerm) <= tolerance) || !(System.Math.Abs(sinTerm) <= tolerance))
            {
                // A half-angle shift makes the rotated axes perpendicular. Rotating by phi changes
                // the dot product to (|u|^2 - |v|^2)/2 * sin(2phi) + u·v * cos(2phi), which is
                // zero at 2phi = atan2(2u·v, |u|^2-|v|^2). Flipping the signs beforehand keeps the
                // chosen axis on the larger side.
                radians = System.Math.Atan2(sinTerm, cosTerm) * 0.5;
                shift = Angle.FromRadians(radians);
                ShiftAxesInPlace(shift);
                // The perpendicular solution can still leave the shorter axis in vector0. A
                // further quarter turn swaps them. Its sign follows the start angle so the shifted
                // start stays near the old one.
                if (mVector0.MagnitudeSquared < mVector90.MagnitudeSquared)
                {
                    if (mStartAngle.Radians > 0)
                    {
                        quarterTurn = Angle.FromRadians(1.5707963267948966);
                    }
                    else
                    {
                        quarterTurn = Angle.FromRadians(-1.5707963267948966);
                    }
                    ShiftAxesInPlace(quarterTurn);
                }
            }
        }
        /// <summary>Returns the arc length of the ellipse.</summary>
        [Description("Returns the arc length of the ellipse.")]
        public double ArcLength()
        {
            double current;
            double previous;
            double step;
            double halfStep;
            double endSum;
            double interiorSum;
            double midSum;
            int numIntervals;
            double majorLength;
            double minorLength;
            double startRadians;
            double sweepRadians;
            Angle startAngle;
            Angle sweepAngle;
            DMatrix3d matrix;
            DPoint3d center;
            GetMajorMinorData(out center, out matrix, out majorLength, out minorLength, out startAngle, out sweepAngle);
            numIntervals = 4;
            startRadians = startAngle.Radians;
            sweepRadians = sweepAngle.Radians;
            // Simpson integration of |tangent| over the sweep. It starts with 4 intervals and
            // halves the step each pass. Endpoint, interior and midpoint sums are kept apart so
            // that each refinement only evaluates the new midpoints.
            step = sweepRadians * 0.25;
            endSum = SumTangentMagnitudes(majorLength, minorLength, startRadians, sweepRadians, 2);
            interiorSum = SumTangentMagnitudes(majorLength, minorLength, step + startRadians, step, 3);
            halfStep = step * 0.5;
            midSum = SumTangentMagnitudes(majorLength, minorLength, halfStep + startRadians, step, 4);
            // Simpson weights: h/6 * (ends + 2*interior + 4*midpoints), where h is a full step
            // covering a pair of half steps. Abs(step) keeps the length positive for negative
            // sweeps.
            previous = System.Math.Abs(step) * (interiorSum * 2 + endSum + midSum * 4) * 0.16666666666666666;
            do
            {
                numIntervals = numIntervals * 2;
                // After halving, the old midpoints become interior nodes of the finer grid.
                interiorSum = midSum + interiorSum;
                step = halfStep;
                halfStep = step * 0.5;
                midSum = SumTangentMagnitudes(majorLength, minorLength, halfStep + startRadians, step, numIntervals);
                current = System.Math.Abs(step) * (interiorSum * 2 + endSum + midSum * 4) * 0.16666666666666666;
                // The loop stops when successive estimates agree to a relative 1e-8. Otherwise it
                // stops after the interval count passes 512, returning the last estimate.
                if (System.Math.Abs(current - previous) <= System.Math.Abs(current) * 1E-08)
                {
                    return current;
                }
                previous = current;
            }
            while (numIntervals <= 512);
            return current;
        }
        /// <summary>Returns the arc length of a circle with radius equal to the length of the 0-degree vector..</summary>
        [Description("Returns the arc length of a circle with radius equal to the length of the 0-degree vector..")]
        public double PrimaryCircleArcLength()
        {
            // Exact only for circles. The sweep is taken as an absolute value so that clockwise
            // arcs have positive length.
            return System.Math.Abs(mSweepAngle.Radians) * mVector0.Magnitude;
        }

        /// <summary>Returns the arc length of the ellipse.</summary>
        [Description("Returns the arc length of the ellipse.")]
        public double PrimaryCircleArcLengthXY()
        {
            return System.Math.Abs(mSweepAngle.Radians) * mVector0.MagnitudeXY;
        }
        /// <summary>Returns the arc length of the ellipse, using specified Gaussian integration</summary>
        /// <param name="maxStepRadians">Maximum subinterval size, in radians</param>
        /// <param name="numGauss">Number of Gauss points per interval</param>
        [Description("Returns the arc length of the ellipse, using specified Gaussian integration")]
        public double ArcLength2([Description("Maximum subinterval size, in radians")] double maxStepRadians, [Description("Number of Gauss points per interval")] int numGauss)
        {
            // Gaussian quadrature runs on the raw axes, so the start and end angles are used
            // without any major/minor conversion.
            TangentMagnitudeAtRadiansFunction tangentMagnitudeAtRadiansFunction = new TangentMagnitudeAtRadiansFunction(ref this);
            Angle startAngle;
            Angle endAngle = EndAngle;
            startAngle = mStartAngle;
            return GaussianQuadrature.Integrate(tangentMagnitudeAtRadiansFunction, startAngle.Radians, endAngle.Radians, maxStepRadians, numGauss);
        }

        /// <summary>Compute the fraction of (bounded) ellipse at which arc length is reached. Return true if achieved.</summary>
        /// <param name="arcLength">Arc length to find.  Must be positive and at most the arc length of the ellipse.</param>
        /// <param name="fraction">Computed fraction.   0 if requested arcLength is negative, 1 if requested is larger than possible.</param>
        /// <returns>True if specified arc length is within the range of possible values, false if it exceeds the bounds.</returns>
        [Description("Compute the fraction of (bounded) ellipse at which arc length is reached. Return true if achieved.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ArcLengthToFraction([Description("Arc length to find.  Must be positive and at most the arc length of the ellipse.")] double arcLength, [Description("Computed fraction.   0 if requested arcLength is negative, 1 if requested is larger than possible.")] out double fraction)
        {
            fraction = 0;
            if (arcLength < 0)
            {
                return false;
            }
            double delta;
            double estimate;
            double currentLength = ArcLength();
            estimate = 1;
            if (arcLength > currentLength)
            {
                fraction = 1;
                // A request just past the computed length is accepted within a relative 1e-15 to
                // allow for integration roundoff. The fraction is still clamped to 1.
                return arcLength < currentLength * 1.000000000000001;
            }
            int iterations;
            DEllipse3d partial;
            DVector3d tangent;
            iterations = 0;
            // Seeds the tangent at fraction 1, matching the starting estimate of 1 and the full
            // length.
            PointAtFraction(1, out tangent);
            do
            {
                // Newton update on the fraction: the length error divided by the speed at the
                // current end, |d point / d fraction|. The step is capped at ±0.25 to avoid
                // overshooting on strongly eccentric arcs.
                delta = (arcLength - currentLength) / tangent.Magnitude;
                if (delta > 0.25)
                {
                    delta = 0.25;
                }
                else if (delta < -0.25)
                {
                    delta = -0.25;
                }
                estimate = delta + estimate;
                if (System.Math.Abs(delta) < 1E-08)
                {
                    fraction = estimate;
                    return true;
                }
                PointAtFraction(estimate, out tangent);
                partial = this;
                // The partial arc keeps the same start and scales the sweep, so its length is the
                // arc length up to fraction "estimate".
                partial.mSweepAngle = Angle.FromRadians(mSweepAngle.Radians * estimate);
                currentLength = partial.ArcLength();
                iterations = iterations + 1;
            }
            while (iterations < 20);
            return false;
        }
        /// <summary>Sum tangent magnitudes of a pure major/minor ellipse at regularly spaced points.</summary>
        /// <param name="a">x axis length</param>
        /// <param name="b">y axis length</param>
        /// <param name="startRadians">parametric start angle.</param>
        /// <param name="stepRadians">parametric angle step.</param>
        /// <param name="numPoint">number of points.</param>
        [Description("Sum tangent magnitudes of a pure major/minor ellipse at regularly spaced points.")]
        private static double SumTangentMagnitudes([Description("x axis length")] double a, [Description("y axis length")] double b, [Description("parametric start angle.")] double startRadians, [Description("parametric angle step.")] double stepRadians, [Description("number of points.")] int numPoint)
        {
            double sum = 0;
            double aSquared = a * a;
            double bSquared = b * b;
            for (int i = 0; i < numPoint; i++)
            {
                double radians = i * stepRadians + startRadians;
                double cos = System.Math.Cos(radians);
                double sin = System.Math.Sin(radians);
                // |tangent| of the major/minor form a*cos, b*sin is sqrt(a^2 sin^2 + b^2 cos^2).
                // This is valid only after the axes were made perpendicular by GetMajorMinorData.
                sum = System.Math.Sqrt(sin * aSquared * sin + cos * bSquared * cos) + sum;
            }
            return sum;
        }

        /// <summary>Shift axes so that the 0-degree axis points to a specified angle in prior parameter space</summary>
        /// <param name="theta">Angle parameter in space of the input ellipse.</param>
        [Description("Shift axes so that the 0-degree axis points to a specified angle in prior parameter space")]
        public void ShiftAxesInPlace([Description("Angle parameter in space of the input ellipse.")] Angle theta)
        {
            double cos;
            double sin;
            cos = theta.Cos;
            sin = theta.Sin;
            Angle newStart;
            DVector3d newVector90;
            // New axes are the old point and tangent vectors at theta. Together they form the same
            // ellipse, reparameterized.
            DVector3d newVector0 = DVector3d.Add(mVector0, cos, mVector90, sin);
            newVector90 = DVector3d.Add(mVector0, -sin, mVector90, cos);
            // Subtracting theta from the start angle keeps every point of the arc in place while
            // the axes rotate. The point at old angle a equals the point at new angle a - theta.
            newStart = Angle.FromRadians(mStartAngle.Radians - theta.Radians);
            mVector0 = newVector0;
            mVector90 = newVector90;
            mStartAngle = newStart;
        }
        /// <summary>Alter start and end angles to reverse the direction of the arc.</summary>
        [Description("Alter start and end angles to reverse the direction of the arc.")]
        public void ReverseInPlace()
        {
            Angle newSweep;
            Angle newStart = mStartAngle + mSweepAngle;
            mStartAngle = newStart;
            newSweep = -mSweepAngle;
            mSweepAngle = newSweep;
        }
        /// <summary>Replace the start and end angles.</summary>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="endAngle">Parametric end angle</param>
        [Description("Replace the start and end angles.")]
        public void SetAngleRange([Description("Parametric start angle")] Angle startAngle, [Description("Parametric end angle")] Angle endAngle)
        {
            mStartAngle = startAngle;
            Angle sweep = endAngle - startAngle;
            mSweepAngle = sweep;
        }
        /// <summary>Replace the start and end angles to match given start and end fractions.</summary>
        /// <param name="startFraction">Fraction position for new start.</param>
        /// <param name="endFraction">Fraction position for new end.</param>
        [Description("Replace the start and end angles to match given start and end fractions.")]
        public void SetAngleRangeByFractions([Description("Fraction position for new start.")] double startFraction, [Description("Fraction position for new end.")] double endFraction)
        {
            Angle startAngle;
            Angle endAngle = AngleAtFraction(endFraction);
            startAngle = AngleAtFraction(startFraction);
            SetAngleRange(startAngle, endAngle);
        }
        /// <summary>Replace the sweep angle.</summary>
        /// <param name="sweep">Sweep angle</param>
        [Description("Replace the sweep angle.")]
        public void SetSweepAngle([Description("Sweep angle")] Angle sweep)
        {
            mSweepAngle = sweep;
        }
        /// <summary>Replace both the start and sweep angle so that it covers the complementary arc, starting at the former endpoint and sweeping the same forward direction.</summary>
        [Description("Replace both the start and sweep angle so that it covers the complementary arc, starting at the former endpoint and sweeping the same forward direction.")]
        public void ForwardComplementInPlace()
        {
            Angle newSweep;
            Angle newStart = Angle.Add(mStartAngle, mSweepAngle);
            mStartAngle = newStart;
            newSweep = mSweepAngle.ForwardComplement();
            mSweepAngle = newSweep;
        }


        /// <summary>Update the sweep angle so that it covers the complementary arc, beginning at the start point and proceeding to the end in the opposite sweep direction.</summary>
        [Description("Update the sweep angle so that it covers the complementary arc, beginning at the start point and proceeding to the end in the opposite sweep direction.")]
        public void ReverseComplementInPlace()
        {
            Angle newSweep = mSweepAngle.ReverseComplement();
            mSweepAngle = newSweep;
        }
        /// <summary>Intersect a plane with an unbounded ellipse.  Returns false if the ellipse is in the plane.</summary>
        /// <param name="ellipse">Ellipse</param>
        /// <param name="plane">Plane</param>
        /// <param name="ellipseFraction">Array (allocated by caller) of 0 to 2 fractional coordinates.</param>
        /// <param name="intersectionPoint">Array (allocated by caller) of 0 to 2 intersection points.</param>
        /// <param name="intersectionCount">Number of intersections.</param>
        [Description("Intersect a plane with an unbounded ellipse.  Returns false if the ellipse is in the plane.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Intersect([Description("Ellipse")] DEllipse3d ellipse, [Description("Plane")] DPlane3d plane, [Description("Array (allocated by caller) of 0 to 2 fractional coordinates.")] double[] ellipseFraction, [Description("Array (allocated by caller) of 0 to 2 intersection points.")] DPoint3d[] intersectionPoint, [Description("Number of intersections.")] out int intersectionCount)
        {
            bool success;
            int solutionType;
            double cos0;
            double sin0;
            double cos1;
            double sin1;
            double altitude90;
            double altitude0;
            double centerAltitude;
            centerAltitude = plane.mNormal.DotVectorToTarget(plane.mOrigin, ellipse.mCenter);
            altitude0 = plane.mNormal.DotProduct(ellipse.mVector0);
            altitude90 = plane.mNormal.DotProduct(ellipse.mVector90);
            // The plane's signed altitude along the ellipse is c + a0*cos + a90*sin. Its zeros are
            // the intersections of an implicit line with the unit circle in (cos, sin).
            intersectionCount = Roots.IntersectImplicitLineUnitCircle(out cos0, out sin0, out cos1, out sin1, out solutionType, centerAltitude, altitude0, altitude90, Geometry.TightRelTol);
            success = true;
            // solutionType -2 is the only case reported as failure. Any type other than 1 or 2
            // writes nothing to the arrays.
            if (solutionType != -2)
            {
                if (solutionType == 1 || solutionType == 2)
                {
                    Angle angle0 = Angle.Atan2(sin0, cos0);
                    ellipseFraction[0] = ellipse.FractionAtAngle(angle0);
                    intersectionPoint[0] = DPoint3d.Add(ellipse.mCenter, ellipse.mVector0, cos0, ellipse.mVector90, sin0);
                    if (intersectionCount > 1)
                    {
                        Angle angle1 = Angle.Atan2(sin1, cos1);
                        ellipseFraction[1] = ellipse.FractionAtAngle(angle1);
                        intersectionPoint[1] = DPoint3d.Add(ellipse.mCenter, ellipse.mVector0, cos1, ellipse.mVector90, sin1);
                    }
                }
            }
            else
            {
                success = false;
            }
            return success;
        }

        /// <summary>Find ellipse fractions at which the unbounded ellipse tangent vector is perpendicular to a given vector.</summary>
        /// <param name="normal">Vector normal to target tangent vector.</param>
        /// <param name="ellipseFraction">Array (allocated by caller) of 2 fractional coordinates.</param>
        /// <returns>false if the ellipse is degenerate.</returns>
        [Description("Find ellipse fractions at which the unbounded ellipse tangent vector is perpendicular to a given vector.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool PerpendicularTangentFractions([Description("Vector normal to target tangent vector.")] DVector3d normal, [Description("Array (allocated by caller) of 2 fractional coordinates.")] double[] ellipseFraction)
        {
            double radians0;
            double radians1;
            bool success;
            double dot90;
            double dot0 = normal.DotProduct(mVector0);
            dot90 = normal.DotProduct(mVector90);
            success = true;
            if (dot0 == 0 && dot90 == 0)
            {
                radians0 = 0;
                success = false;
            }
            else
            {
                // The tangent is perpendicular to the normal where -dot0*sin + dot90*cos = 0,
                // which is at atan2(dot90, dot0) and the angle half a turn away.
                radians0 = System.Math.Atan2(dot90, dot0);
            }
            if (radians0 <= 0)
            {
                // The second solution is the first plus or minus pi, chosen so it stays within
                // (-pi, pi].
                radians1 = radians0 + 3.1415926535897931;
            }
            else
            {
                radians1 = radians0 - 3.1415926535897931;
            }
            Angle angle1;
            Angle angle0 = Angle.FromRadians(radians0);
            ellipseFraction[0] = FractionAtAngle(angle0);
            angle1 = Angle.FromRadians(radians1);
            ellipseFraction[1] = FractionAtAngle(angle1);
            return success;
        }

        /// <summary>Initialize as a circular arc  with given start point, end point, and length.  Return false if the points and vectors are coplanar.</summary>
        /// <param name="startPoint">Arc start point.</param>
        /// <param name="endPoint">Arc end point.</param>
        /// <param name="arcLength">Length of arc.</param>
        /// <param name="planeVector">Additional in-plane vector.  The arc bulge is in the direction of this vector.</param>
        /// <param name="result">constructed arc</param>
        /// <returns>false if the linear start/end spacing is greater than the arc length.</returns>
        [Description("Initialize as a circular arc  with given start point, end point, and length.  Return false if the points and vectors are coplanar.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryCircularArcFromStartEndArcLength([Description("Arc start point.")] DPoint3d startPoint, [Description("Arc end point.")] DPoint3d endPoint, [Description("Length of arc.")] double arcLength, [Description("Additional in-plane vector.  The arc bulge is in the direction of this vector.")] DVector3d planeVector,  [Description("constructed arc")] out DEllipse3d result)
        {
            double halfAngle;
            int iterations;
            double chordLength;
            double tolerance;
            bool success;
            double ratio;
            double step;
            double residual;
            double centerOffset;
            DMatrix3d frame;
            result = UnitCircle;
            success = false;
            chordLength = startPoint.Distance(endPoint);
            tolerance = Geometry.SmallAngle;
            if (chordLength < arcLength)
            {
                ratio = chordLength / arcLength;
                // Starting guess for the half angle of the arc, solving sin(h) = h * ratio where
                // ratio = chord / arcLength. Below a ratio of about 0.3928 the arc is more than a
                // half circle and the first formula is used. Above it, the small-angle series
                // sin(h) ≈ h - h^3/6 gives h ≈ sqrt(6 * (1 - ratio)). Example: ratio 0.9 gives a
                // start of sqrt(0.6) ≈ 0.775 radians.
                halfAngle = ratio < 0.3927999985218048 ? (1 - ratio * 3.1415926535897931 * 0.25) * 3.1415926535897931 : System.Math.Sqrt((1 - ratio) * 6);
                step = 1;
                iterations = 0;
                while (System.Math.Abs(step) > tolerance)
                {
                    // The half angle is clamped to [1e-8, pi] on each pass so Newton steps cannot
                    // leave the range where the arc is valid. A collapse toward zero restarts at a
                    // quarter turn, which keeps the sin(h)/h = ratio root from sliding into the
                    // trivial h = 0 solution.
                    if (halfAngle > 3.1415926535897931)
                    {
                        halfAngle = 3.1415926535897931;
                    }
                    if (halfAngle < 1E-08)
                    {
                        halfAngle = 1.5707963267948966;
                    }
                    residual = System.Math.Sin(halfAngle) - halfAngle * ratio;
                    // Newton step for f(h) = sin(h) - h*ratio, with f'(h) = cos(h) - ratio.
                    step = residual / (System.Math.Cos(halfAngle) - ratio);
                    halfAngle = halfAngle - step;
                    iterations = iterations + 1;
                    if (iterations >= 20)
                    {
                        break;
                    }
                }
                // The loop can exit because the iteration cap was hit. This check makes sure no
                // arc is built from an answer that did not converge.
                if (System.Math.Abs(step) < tolerance)
                {
                    DVector3d chord = new DVector3d(startPoint, endPoint);
                    if (DMatrix3d.TryOrthogonalFrameFromXYVectors(chord, planeVector, out frame))
                    {
                        // The distance from the chord midpoint to the center is (chord/2) * cos(h)
                        // / sin(h). It is negative for arcs beyond a half circle, so the center
                        // moves to the bulge side.
                        if (Geometry.SafeDivide(out centerOffset, System.Math.Cos(halfAngle) * chordLength, System.Math.Sin(halfAngle) * 2, 1))
                        {
                            DVector3d normal = frame.GetColumn(2);
                            DVector3d inPlanePerpendicular = frame.GetColumn(1);
                            // The center sits at the chord midpoint minus the offset along the
                            // in-plane perpendicular. The minus sign puts the bulge on the
                            // planeVector side.
                            DPoint3d center = DPoint3d.Add(startPoint, chord, 0.5, inPlanePerpendicular, -centerOffset);
                            DVector3d vector0 = new DVector3d(center, startPoint);
                            // vector0 is crossed with the normal, not the normal with vector0, so
                            // the sweep runs from startPoint toward endPoint for this frame's
                            // orientation.
                            DVector3d vector90 = vector0.CrossProduct(normal);
                            Angle sweep = Angle.FromRadians(halfAngle * 2);
                            result = new DEllipse3d(center, vector0, vector90, Angle.Zero, sweep);
                            success = true;
                        }
                    }
                }
            }
            return success;
        }
    }
}
