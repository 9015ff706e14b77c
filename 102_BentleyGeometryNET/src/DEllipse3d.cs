using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Bentley.GeometryNET
{
    ///<summary>
    ///A Ellipse3d is a parameteric ellipse structure defined by its center, parametric inputs at 0 and 90 degrees, and a sweep range.
    ///</summary>
    [Serializable]
    public struct DEllipse3d
    {

        internal DPoint3d mCenter;
        internal DVector3d mVector0;
        internal DVector3d mVector90;
        internal Angle mStartAngle;
        internal Angle mSweepAngle;

        public DPoint3d Center
        {
            get { return mCenter; }
            set { mCenter = value; }
        }
        public DVector3d Vector0
        {
            get { return mVector0; }
            set { mVector0 = value; }
        }
        public DVector3d Vector90
        {
            get { return mVector90; }
            set { mVector90 = value; }
        }
        public Angle StartAngle
        {
            get { return mStartAngle; }
            set { mStartAngle = value; }
        }
        public Angle SweepAngle
        {
            get { return mSweepAngle; }
            set { mSweepAngle = value; }
        }
        [Description("Parameter space end angle of arc.")]
        public Angle EndAngle { get { return Angle.FromRadians(mSweepAngle.Radians + mStartAngle.Radians); } }
        public DVector3d UnitNormal
        {
            get
            {
                DVector3d unitNormal = DVector3d.Zero;
                mVector0.TryNormalizedCrossProduct(mVector90, out unitNormal);
                return unitNormal;
            }
        }
        /// <summary>
        /// Return the cross product of the 0 and 90 degree vectors.
        /// </summary>
        public DVector3d RawNormal
        {
            get
            {
                return mVector0.CrossProduct(mVector90);
            }
        }
        public static DEllipse3d UnitCircle
        {
            get
            {
                // The unit circle in the xy plane with a full 360° sweep. It is also returned by
                // failed constructions below.
                DEllipse3d circle = new DEllipse3d(0, 0, 0, 1, 0, 0, 0, 1, 0, Angle.Zero, Angle.TWOPI);
                return circle;
            }
        }

        /// <summary>
        /// Set the structure's center, vectors, and angle ranges from individual fields.
        /// </summary>
        public void Set([Description("Center x")] double centerX, [Description("Center y")] double centerY, [Description("Center z")] double centerZ,
                        [Description("0 degree vector x")] double vector0X, [Description("0 degree vector y")] double vector0Y, [Description("0 degree vector z")] double vector0Z,
                        [Description("90 degree vector x")] double vector90X, [Description("90 degree vector y")] double vector90Y, [Description("90 degree vector z")] double vector90Z,
                        [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            mCenter = new DPoint3d(centerX, centerY, centerZ);
            mVector0 = new DVector3d(vector0X, vector0Y, vector0Z);
            mVector90 = new DVector3d(vector90X, vector90Y, vector90Z);
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
        }
        /// <summary>
        /// extract fields.   Angles are returned in radians.
        /// </summary>
        public void Get([Description("Center x")] out double centerX, [Description("Center y")] out double centerY, [Description("Center z")] out double centerZ,
                        [Description("0 degree vector x")] out double vector0X, [Description("0 degree vector y")] out double vector0Y, [Description("0 degree vector z")] out double vector0Z,
                        [Description("90 degree vector x")] out double vector90X, [Description("90 degree vector y")] out double vector90Y, [Description("90 degree vector z")] out double vector90Z,
                        [Description("Parametric start angle, in radians")] out double startRadians, [Description("Parametric sweep angle, in radians")] out double sweepRadians)
        {
            centerX = mCenter.x; centerY = mCenter.y; centerZ = mCenter.z;
            vector0X = mVector0.x; vector0Y = mVector0.y; vector0Z = mVector0.z;
            vector90X = mVector90.x; vector90Y = mVector90.y; vector90Z = mVector90.z;
            startRadians = mStartAngle.Radians;
            sweepRadians = mSweepAngle.Radians;
        }

        ///<summary>
        /// Constructor from center, vectors, and angles
        ///</summary>
        [Description("Constructor from center, vectors, and angles")]
        public DEllipse3d([Description("Ellipse center")] DPoint3d centerIn, [Description("Vector from center to 0-degree point")] DVector3d vector0In, [Description("Vector from center to 90-degree point")] DVector3d vector90In,
                            [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            this.mCenter = centerIn;
            this.mVector0 = vector0In;
            this.mVector90 = vector90In;
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }

        ///<summary>
        /// Full ellipse constructor from center and vectors.
        ///</summary>
        [Description("Full ellipse constructor from center and vectors.")]
        public DEllipse3d([Description("Ellipse center")] DPoint3d centerIn, [Description("Vector from center to 0-degree point")] DVector3d vector0In, [Description("Vector from center to 90-degree point")] DVector3d vector90In)
        {
            this.mCenter = centerIn;
            this.mVector0 = vector0In;
            this.mVector90 = vector90In;
            this.mStartAngle = Angle.FromRadians(0);
            this.mSweepAngle = Angle.FromRadians(2 * Math.PI);
        }

        ///<summary>
        /// Full ellipse construtor from xy components of center and vectors.
        ///</summary>
        [Description("Full ellipse construtor from xy components of center and vectors.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy)
        {
            this.mCenter = new DPoint3d(cx, cy);
            this.mVector0 = new DVector3d(ux, uy);
            this.mVector90 = new DVector3d(vx, vy);
            this.mStartAngle = Angle.FromRadians(0);
            this.mSweepAngle = Angle.FromRadians(2 * Math.PI);
        }

        ///<summary>
        /// Full ellipseCONSTRUCTOR from components of center and vectors.
        ///</summary>
        [Description("Full ellipseCONSTRUCTOR from components of center and vectors.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("Center z")] double cz, 
            [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("0 degree vector z")] double uz, 
            [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy, [Description("90 degree vector z")] double vz)
        {
            this.mCenter = new DPoint3d(cx, cy, cz);
            this.mVector0 = new DVector3d(ux, uy, uz);
            this.mVector90 = new DVector3d(vx, vy, vz);
            this.mStartAngle = Angle.FromRadians(0);
            this.mSweepAngle = Angle.FromRadians(2 * Math.PI);
        }

        ///<summary>
        /// Constructor from xy components of center, vectors, and angles.
        ///</summary>
        [Description("Constructor from xy components of center, vectors, and angles.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy,
                            [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy,
                            [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy,
                            [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            this.mCenter = new DPoint3d(cx, cy);
            this.mVector0 = new DVector3d(ux, uy);
            this.mVector90 = new DVector3d(vx, vy);
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }

        ///<summary>
        /// Constructor from components of center, vectors, and angles.
        ///</summary>
        [Description("Constructor from components of center, vectors, and angles.")]
        public DEllipse3d([Description("Center x")] double cx, [Description("Center y")] double cy, [Description("Center z")] double cz,
                            [Description("0 degree vector x")] double ux, [Description("0 degree vector y")] double uy, [Description("0 degree vector z")] double uz,
                            [Description("90 degree vector x")] double vx, [Description("90 degree vector y")] double vy, [Description("90 degree vector z")] double vz,
                            [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            this.mCenter = new DPoint3d(cx, cy, cz);
            this.mVector0 = new DVector3d(ux, uy, uz);
            this.mVector90 = new DVector3d(vx, vy, vz);
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }


        /// <summary>
        /// Return a full circle parallel to xy plane
        /// </summary>
        /// <param name="centerIn">Circle center</param>
        /// <param name="radius">Circle radius</param>
        [Description("Return a full circle parallel to xy plane")]
        public static DEllipse3d FromCenterRadiusXY([Description("Circle center")] DPoint3d centerIn, [Description("Circle radius")] double radius)
        { 
            DEllipse3d circle = new DEllipse3d (centerIn.x, centerIn.y, centerIn.z, radius, 0, 0, 0, radius, 0);
            return circle;
        }

        /// <summary>
        /// Return an xml string
        /// </summary>
        [Description("Return an xml string")]
        public override string ToString()
        {
            // The numbers use the current culture's ToString, so decimal and list separators
            // follow that culture.
            return String.Format("<DEllipse3d center=\"{0}\" Vector0=\"{1}\" Vector90=\"{2}\"/>",
                String.Format("{0},{1},{2}", mCenter.x.ToString(), mCenter.y.ToString(), mCenter.z.ToString()),
                String.Format("{0},{1},{2}", mVector0.x.ToString(), mVector0.y.ToString(), mVector0.z.ToString()),
                String.Format("{0},{1},{2}", mVector90.x.ToString(), mVector90.y.ToString(), mVector90.z.ToString())
                );
        }

       /// <summary>
       /// Project ellipse (in place) to a fixed z.
       /// </summary>
       /// <param name="z">z coordinate</param>
        [Description("Project ellipse (in place) to a fixed z.")]
        public void SetZ([Description("z coordinate")] double z)
        {
            mCenter.z = z;
            // Zeroing the axis z components puts the whole ellipse in the plane at the given z.
            mVector0.z = 0.0;
            mVector90.z = 0.0;
        }

        /// <summary>
        /// Returns an ellipse whose axis vectors are scaled columns from a matrix.
        /// </summary>
        /// <param name="centerIn">Ellipse Center</param>
        /// <param name="matrix">Matrix whose x and y columns ares scaled to become 0 and 90 degree vectors.</param>
        /// <param name="a0">Scaled factor for x column</param>
        /// <param name="a90">Scaled factor for y column</param>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="sweepAngle">Parametric sweep angle</param>
        [Description("Returns an ellipse whose axis vectors are scaled columns from a matrix.")]
        public static DEllipse3d FromScaledMatrix([Description("Ellipse Center")] DPoint3d centerIn, [Description("Matrix whose x and y columns ares scaled to become 0 and 90 degree vectors.")] DMatrix3d matrix,
                                            [Description("Scaled factor for x column")] double a0, [Description("Scaled factor for y column")] double a90,
                                            [Description("Parametric start angle")] Angle startAngle, [Description("Parametric sweep angle")] Angle sweepAngle)
        {
            DEllipse3d ellipse;
            DVector3d vector0 = matrix.GetColumn(0);
            DVector3d vector90 = matrix.GetColumn(1);
            vector0.ScaleInPlace(a0);
            vector90.ScaleInPlace(a90);
            ellipse = new DEllipse3d(centerIn, vector0, vector90, startAngle, sweepAngle);
            return ellipse;
        }


        /// <summary>
        /// Initializes instance as a full ellipse with xy plane focii and major axis.
        /// </summary>
        /// <param name="x0">First focal point x coordinate</param>
        /// <param name="y0">First focal point y coordinate</param>
        /// <param name="x1">Second focal point x coordinate</param>
        /// <param name="y1">Second focal point y coordinate</param>
        /// <param name="a">Major axis length</param>
        [Description("Initializes instance as a full ellipse with xy plane focii and major axis.")]
        public bool FromXYFociiAndMajorAxis([Description("First focal point x coordinate")] double x0, [Description("First focal point y coordinate")] double y0,
                                    [Description("Second focal point x coordinate")] double x1, [Description("Second focal point y coordinate")] double y1, double a)
        {
            double fc = (x0 + x1) * 0.5;
            double fc1 = (y0 + y1) * 0.5;
            DPoint3d focus0 = new DPoint3d(fc, fc1, 0);
            DPoint3d focus1 = new DPoint3d(x0, y0, 0);
            DVector3d vector0 = new DVector3d(focus0, focus1);
            DVector3d vector90 = DVector3d.Zero;
            double focalLength = focus0.Distance(focus1);
            double focalLengthSquared = a * a - focalLength * focalLength;
            if (focalLengthSquared <= 0.0)
            {
                return false;
            }
            {
                a = Math.Abs(a);
                if (focalLength <= Geometry.SmallAngle * a)
                {
                    DVector3d x = new DVector3d(1, 0, 0);
                    vector0 = x;
                }
            }
            double scaleQ = Math.Sqrt(focalLengthSquared);
            vector0.TryScaleToLengthInPlace(a);
            vector90.UnitPerpendicularXY(ref vector0);
            vector90.ScaleInPlace(scaleQ);
            this.mCenter = focus0;
            this.mVector0 = vector0;
            this.mVector90 = vector90;
            this.mStartAngle = Angle.Zero;
            this.mSweepAngle = Angle.TWOPI;
            return true;
        }

        /// <summary>
        /// Returns the two focal points of the instance ellipse.
        /// </summary>
        /// <param name="focus0">First focal point</param>
        /// <param name="focus1">Second focal point</param>
        [Description("Returns the two focal points of the instance ellipse.")]
        public void FocalPoints(
            [Description("First focal point")] out DPoint3d focus0, 
            [Description("Second focal point")] out DPoint3d focus1)
        {
            DEllipse3d ellipse = this;
            // The shift works on a copy. The center is unaffected, so mCenter below is still the
            // ellipse center.
            ellipse.ShiftAxesToTrueMajorMinorInPlace();
            DVector3d unitVector = new DVector3d();
            double length0 = ellipse.mVector0.Magnitude;
            double length90 = ellipse.mVector90.Magnitude;
            // For major a and minor b, the focal distance is c = sqrt(a² − b²). A negative value
            // means the 90-degree vector is the longer axis, so the foci lie along it.
            double focalCoordinate = length0 * length0 - length90 * length90;
            double fc = Math.Sqrt(Math.Abs(focalCoordinate));
            if (focalCoordinate < 0.0)
            {
                unitVector = ellipse.mVector90;
            }
            else
            {
                unitVector = ellipse.mVector0;
            }
            unitVector.NormalizeInPlace();
            DPoint3d point0 = DPoint3d.Add(mCenter, unitVector, fc);
            focus0 = point0;
            DPoint3d point1 = DPoint3d.Add(mCenter, unitVector, -fc);
            focus1 = point1;
        }

        /// <summary>
        /// Return a full circle parallel to yz plane
        /// </summary>
        /// <param name="centerIn">Circle center</param>
        /// <param name="radius">circle radius</param>
        [Description("Return a full circle parallel to yz plane")]
        public static DEllipse3d FromCenterRadiusYZ([Description("Circle center")] DPoint3d centerIn, [Description("circle radius")] double radius)
        { 
            DEllipse3d circle = new DEllipse3d(centerIn.x, centerIn.y, centerIn.z, 0, radius, 0, 0, 0, radius);
            return circle;
        }

        /// <summary>
        /// Return a full circle parallel to zx plane
        /// </summary>
        /// <param name="centerIn">Circle center</param>
        /// <param name="radius">circle radius</param>
        [Description("Return a full circle parallel to zx plane")]
        public static DEllipse3d FromCenterRadiusZX([Description("Circle center")] DPoint3d centerIn, [Description("circle radius")] double radius)
        { 
            DEllipse3d circle = new DEllipse3d(centerIn.x, centerIn.y, centerIn.z, 0, 0, radius, radius, 0, 0);
            return circle;
        }

        /// <summary>
        /// Return a full circle from center, radius, and plane normal.
        /// </summary>
        /// <param name="centerIn">circle center</param>
        /// <param name="radius">circle radius</param>
        /// <param name="normal">plane normal</param>
        [Description("Return a full circle from center, radius, and plane normal.")]
        public static DEllipse3d FromCenterRadiusNormal([Description("circle center")] DPoint3d centerIn, [Description("circle radius")] double radius, [Description("plane normal")] DVector3d normal)
        {
            DEllipse3d circle;
            DVector3d axis0, axis90, wx;
            normal.TryGetNormalizedTriad(out axis0, out axis90, out wx);
            axis0.ScaleInPlace(radius);
            axis90.ScaleInPlace(radius);
            circle = new DEllipse3d(centerIn, axis0, axis90);
            return circle;
        }

        /// <summary>
        /// Replace contents by circular arc through 3 points.  Returns false if points are colinear or identical.
        /// </summary>
        /// <param name="startPoint">arc start point</param>
        /// <param name="midPoint">any intermediate point along arc</param>
        /// <param name="endPoint">arc end point</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by circular arc through 3 points.  Returns false if points are colinear or identical.")]
        public static bool TryCircularArcFromStartMiddleEnd([Description("arc start point")] DPoint3d startPoint, [Description("any intermediate point along arc")] DPoint3d midPoint, [Description("arc end point")] DPoint3d endPoint, [Description("constructed arc")] out DEllipse3d result)
        {
            DEllipse3d ellipse = DEllipse3d.UnitCircle;
            result = ellipse;
            DVector3d vectorA = new DVector3d(startPoint, midPoint);
            DVector3d vectorB = new DVector3d(midPoint, endPoint);
            DVector3d normal = new DVector3d(), wA;
            double unscaledPerp;
            // The normal to the plane of the three points orients the in-plane perpendiculars
            // computed next.
            vectorA.TryNormalizedCrossProduct(vectorB, out normal, out unscaledPerp);
            // wA and wB are in-plane perpendiculars to the two chords. The center is taken from
            // the closest approach of rays along them. Parallel rays (collinear points) return
            // false with the unit circle.
            wA = vectorA.CrossProduct(normal);
            DVector3d wB = vectorB.CrossProduct(normal);
            DRay3d rayA = DRay3d.FromOriginAndDirection(startPoint, wA);
            DRay3d rayB = DRay3d.FromOriginAndDirection(endPoint, wB);
            double paramA, paramB;
            DSegment3d rayApproach;
            if (DRay3d.ClosestApproachSegment(rayA, rayB, out rayApproach, out paramA, out paramB))
            {
                DPoint3d centerPoint = rayApproach.mStartPoint;

                DPoint3d featurePoint = DPoint3d.Interpolate(midPoint, 0.5, centerPoint);
                DVector3d vectorToStart = startPoint - featurePoint;
                Angle halfAngle = vectorA.AngleTo(vectorB);
                Angle fullAngle = Angle.FromRadians(halfAngle.Radians * 2);
                DVector3d vectorTpEnd = normal.CrossProduct(vectorToStart);
                DEllipse3d arc = new DEllipse3d(featurePoint, vectorToStart, vectorTpEnd, Angle.Zero, fullAngle);
                result = arc;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replace contents by circular arc inscribed in triangle.
        ///Returns false, leaves instance unchanged, if points are colinear or identical.
        /// </summary>
        /// <param name="pointA">Triangle point</param>
        /// <param name="pointB">Triangle point</param>
        /// <param name="pointC">Triangle point</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by circular arc inscribed in triangle.Returns false, leaves instance unchanged, if points are colinear or identical.")]
        public static bool TryCircleFromTriangleIncenter([Description("Triangle point")]DPoint3d pointA, [Description("Triangle point")]DPoint3d pointB, [Description("Triangle point")]DPoint3d pointC, [Description("constructed arc")]out DEllipse3d result)
        {
            DEllipse3d ellipse = DEllipse3d.UnitCircle;
            result = ellipse;
            DVector3d normal = new DVector3d();
            double pabc = pointB.Distance(pointC);
            double pbca = pointC.Distance(pointA);
            double pcab = pointA.Distance(pointB);
            double pSum = pabc + pbca + pcab;
            // The cross product magnitude is twice the triangle area, so scaleDist is the area.
            normal = pointA.CrossProductToPoints(pointB, pointC);
            double scaleDist = normal.NormalizeInPlace() * 0.5;
            double cr;
            // The incenter weights each vertex by the length of the opposite side divided by the
            // perimeter. The inradius is 2·area / perimeter. For a 3-4-5 triangle that is 12/12 =
            // 1. A zero perimeter fails the division and returns false.
            if (Geometry.SafeDivideInPlace(ref pabc, ref pbca, ref pcab, pSum) && Geometry.SafeDivide(out cr, scaleDist * 2, pSum, 0.0))
            {
                DPoint3d ptABC = DPoint3d.Add(pointA, pabc, pointB, pbca, pointC, pcab);

                // The circle is built in the triangle's plane, taken from the normalized cross
                // product.
                DEllipse3d arc = FromCenterRadiusNormal(ptABC, cr, normal);
                result = arc;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.
        /// </summary>
        /// <param name="rayA">incoming ray</param>
        /// <param name="rayB">outgoing ray</param>
        /// <param name="radius">fillet radius</param>
        /// <param name="result">constructed arc</param>
        [Description("Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.")]
        public static bool TryCircularFilletBetweenRays([Description("incoming ray")] DRay3d rayA, [Description("outgoing ray")] DRay3d rayB, [Description("fillet radius")] double radius, [Description("constructed arc")] out DEllipse3d result)
        {
            DVector3d vector0 = rayA.NormalizedDirection;
            DVector3d vector1 = rayB.NormalizedDirection;
            DVector3d vector90 = new DVector3d();
            Angle angle;
            DVector3d bisector;
            double dtan;
            DVector3d penVector;
            DEllipse3d circle, ellipse;
            DVector3d unit;
            DVector3d bvector = vector1;
            // vector0 points back along the incoming ray, so the angle to vector1 is the interior
            // angle at the corner. π minus that angle is the turning angle, which becomes the
            // fillet sweep.
            vector0.NegateInPlace();
            Angle halfAngle, sweepAngle;
            DSegment3d approach;
            double paramA, paramB;
            DPoint3d pointA = new DPoint3d(), pointB = new DPoint3d();
            bisector = new DVector3d();
            bisector = DVector3d.Add(vector0, vector1);
            bisector.NormalizeInPlace();
            if (DRay3d.ClosestApproachSegment(rayA, rayB, out approach, out paramA, out paramB))
            {
                angle = vector0.AngleTo(vector1);
                double ap = Math.PI - angle.Radians;
                angle = Angle.FromRadians(ap);
                halfAngle = Angle.FromRadians(angle.Radians * 0.5);
                // This offset along the incoming direction is the radius times the tangent of half
                // the turning angle. It is measured from the closest-approach point of the two
                // rays.
                dtan = halfAngle.Tan * radius;
                DPoint3d centerB = DPoint3d.Add(approach.mStartPoint, vector0, dtan);
                unit = new DVector3d();
                penVector = new DVector3d();
                pointA = new DPoint3d();
                // unit is the normal of the plane of the two rays. penVector is the in-plane
                // perpendicular to the incoming direction, scaled to the fillet radius.
                bvector.TryNormalizedCrossProduct(vector0, out unit);
                penVector = unit.CrossProduct(vector0);
                penVector.ScaleInPlace(radius);
                vector90 = unit.CrossProduct(penVector);
                pointB = centerB - penVector;
                sweepAngle = Angle.FromRadians(ap);
                ellipse = new DEllipse3d(pointB, penVector, vector90, Angle.Zero, sweepAngle);
                result = ellipse;
                return true;
            }
            else
            {
                circle = DEllipse3d.UnitCircle;
                result = circle;
                return false;
            }
        }

        ///<summary>
        /// Ellipse from center, one axis endpoint, and another passthrough point.
        ///</summary>
        [Description("Ellipse from center, one axis endpoint, and another passthrough point.")]
        public bool InitEllipticalArcFromCenterAxisEnd([Description("Circle center")] DPoint3d centerPoint, [Description("Axis endpoint, becomes start of arc")] DPoint3d axisPoint, [Description("Endpoint")] DPoint3d endPoint)
        {
            bool valid = false;
            DVector3d center = new DVector3d(centerPoint, axisPoint);
            DVector3d center1 = new DVector3d(centerPoint, endPoint);
            DMatrix3d matrix = new DMatrix3d();
            double lengthX;
            DVector3d vector;
            // This builds an orthogonal frame with x along the axis point. Multiplying by the
            // matrix gives the end point's local x and y in that frame.
            if (DMatrix3d.TryOrthogonalFrameFromXYVectors(center, center1, out matrix))
            {
                lengthX = center.Magnitude;
                DVector3d uvector = center1 * matrix;
                double valueX;
                // On x = A·cos t, y = B·sin t with A = |axis|, the end point gives cos t = x/A.
                // Then sin t = sqrt(1 − cos²t) and B = y / sin t.
                if (Geometry.SafeDivide(out valueX, uvector.x, lengthX, 0.0))
                {
                    double d = 1 - valueX * valueX;
                    // An end point at or beyond the axis length along x (|cos t| ≥ 1) leaves no
                    // valid sweep. The instance becomes the unit circle and false is returned.
                    if (d > 0.0)
                    {
                        double sint = Math.Sqrt(d);
                        double valueY;
                        if (Geometry.SafeDivide(out valueY, uvector.y, sint, 0.0))
                        {
                            vector = new DVector3d();
                            DVector3d vector90 = DMatrix3d.Multiply(matrix, 0, valueY, 0);
                            vector = vector90;
                            Angle angle = Angle.Atan2(sint, valueX);
                            DEllipse3d ellipse = new DEllipse3d(centerPoint, center, vector90, Angle.Zero, angle);
                            this = ellipse;
                            valid = true;
                            return valid;
                        }
                    }
                }
            }
            DEllipse3d circle = DEllipse3d.UnitCircle;
            this = circle;
            return valid;
        }
        /// <summary>
        /// Initialize as a circular arc with given start, start direction, and endpoint.
        /// </summary>
        /// <param name="startPoint">Start point of arc</param>
        /// <param name="startTangent">Tangent direction at start</param>
        /// <param name="endPoint">End point of arc</param>
        /// <param name="result">constructed arc</param>
        [Description("Initialize as a circular arc with given start, start direction, and endpoint.")]
        public static bool TryCircularArcFromStartTangentEnd([Description("Start point of arc")]DPoint3d startPoint, [Description("Tangent direction at start")]DVector3d startTangent, [Description("End point of arc")]DPoint3d endPoint, [Description("constructed arc")]out DEllipse3d result)
        {
            DVector3d axis0, axis90;
            double cc, ss;
            DMatrix3d matrix = new DMatrix3d();
            DVector3d vectorAB = new DVector3d(startPoint, endPoint);
            if (DMatrix3d.TryOrthogonalFrameFromXYVectors(startTangent, vectorAB, out matrix))
            {
                // In a frame whose x axis is the start tangent, ss is the chord's component along
                // the tangent and cc is its component across it.
                DVector3d wVector = DMatrix3d.Multiply(vectorAB, matrix);
                ss = wVector.x; cc = wVector.y;
                double scaleAxis0;
                // r = (cc² + ss²) / (2·cc) is the radius of the circle tangent at the start that
                // passes through the end. For example, ss = 1 and cc = 1 give r = 1. cc = 0 (end
                // point on the tangent line) makes the division fail and returns false.
                if (Geometry.SafeDivide(out scaleAxis0, cc * cc + ss * ss, cc * 2, 0.0))
                {
                    DPoint3d startPointAPrime = new DPoint3d();
                    axis0 = new DVector3d();
                    axis90 = new DVector3d();
                    // The center lies r along the frame's y axis from the start, so the
                    // center-to-start vector is −r·y. The 90-degree vector r·x matches the tangent
                    // direction.
                    DVector3d matrixV0 = DMatrix3d.Multiply(matrix, 0, -scaleAxis0, 0);
                    axis0 = matrixV0;
                    DVector3d matrixV1 = DMatrix3d.Multiply(matrix, scaleAxis0, 0, 0);
                    axis90 = matrixV1;
                    DPoint3d matrixA = DPoint3d.Add(startPoint, matrixV0, -1); 
                    startPointAPrime = matrixA;
                    // This is the central angle from start to end, seen from the center. For
                    // example, r = 1, ss = 1, cc = 1 gives atan2(1, 0) = 90°. It is normalized
                    // positive so the arc follows the given tangent.
                    Angle sweep = Angle.Atan2(ss, scaleAxis0 - cc);
                    Angle sweepAngle = sweep.NormalizeToPositive();
                    DEllipse3d ellipse = new DEllipse3d(matrixA, matrixV0, matrixV1, Angle.Zero, sweepAngle);
                    result = ellipse;
                    return true;
                }
            }
            DEllipse3d circle = DEllipse3d.UnitCircle;
            result = circle;
            return false;
        }

        ///<summary>
        /// Initialize a circular arc from center, start, and end.
        ///</summary>
        [Description("Initialize a circular arc from center, start, and end.")]
        public static bool TryCircularArcFromCenterStartEnd([Description("Circle center")]DPoint3d centerPoint, [Description("Start point of arc")]DPoint3d startPoint, [Description("Defines end point.")]DPoint3d endPoint, [Description("constructed arc")] out DEllipse3d result)
        {
            double cc, ss;
            DVector3d vectorB;
            Angle sweepAngle;
            DVector3d vector0 = new DVector3d(centerPoint, startPoint);
            DVector3d vector90 = new DVector3d(centerPoint, endPoint);
            DVector3d unitNormal = new DVector3d();
            // ss is the magnitude of vector0 × vector90 and cc is their dot product, so atan2(ss,
            // cc) is the unsigned angle between start and end, in (0, π).
            vector0.TryNormalizedCrossProduct(vector90, out unitNormal, out ss);
            cc = vector0.DotProduct(vector90);
            // This rejects start and end directions that are parallel or antiparallel (sweep near
            // 0 or 180°), where the plane normal is undefined.
            if (ss > (Math.Abs(cc) * Geometry.SmallAngle))
            {
                sweepAngle = Angle.Atan2(ss, cc);
                // The unit normal is perpendicular to vector0, so this cross product has exactly
                // vector0's length. The radius comes from the start point only, and the end point
                // fixes only the sweep direction.
                vectorB = unitNormal.CrossProduct(vector0);
                DEllipse3d ellipse = new DEllipse3d(centerPoint, vector0, vectorB, Angle.Zero, sweepAngle);
                result = ellipse;
                return true;
            }
            DEllipse3d circle = DEllipse3d.UnitCircle; 
            result = circle;
            return false;
        }

        /// <summary>
        /// Returns the point at an angle in parameter space.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        /// <param name="derivative1">Computed tangent vector</param>
        /// <param name="derivative2">Computed tangent derivative vector</param>
        [Description("Returns the point at an angle in parameter space.")]
        public DPoint3d PointAtAngle([Description("Parametric angle")] Angle theta, [Description("Computed tangent vector")]out DVector3d derivative1, [Description("Computed tangent derivative vector")]out DVector3d derivative2)
        {
            DVector3d vector = new DVector3d();
            double cos, sin;
            DVector3d vector1, vector2;
            cos = theta.Cos;
            sin = theta.Sin;
            vector = DVector3d.Add(mVector0, cos, mVector90, sin);
            // This is the first derivative −U·sinθ + V·cosθ. The second derivative is the negated
            // center-to-point vector.
            vector2 = DVector3d.Add(mVector0, -sin, mVector90, cos);
            derivative1 = vector2;
            vector1 = DVector3d.Negate(vector);
            derivative2 = vector1;
            return DPoint3d.Add(mCenter, vector);
        }

        /// <summary>
        /// Returns the point at an angle in parameter space.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        /// <param name="derivative1">Computed tangent vector</param>
        [Description("Returns the point at an angle in parameter space.")]
        public DPoint3d PointAtAngle([Description("Parametric angle")] Angle theta, [Description("Computed tangent vector")] out DVector3d derivative1)
        {
            double cos, sin;
            cos = theta.Cos;
            sin = theta.Sin;
            DVector3d vector = DVector3d.Add(mVector0, -sin, mVector90, cos);
            derivative1 = vector;
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }

        /// <summary>
        /// Returns the point at an angle in parameter space.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        [Description("Returns the point at an angle in parameter space.")]
        public DPoint3d PointAtAngle([Description("Parametric angle")] Angle theta)
        {
            double cos, sin;
            cos = theta.Cos;
            sin = theta.Sin;
            return DPoint3d.Add(mCenter, mVector0, cos, mVector90, sin);
        }

        /// <summary>
        /// Returns the point and tangent at a fractional position.
        /// </summary>
        /// <param name="fraction">fractional parameter</param>
        /// <param name="derivative1">Tangent vector</param>
        /// <param name="derivative2">Second derivative vector</param>
        [Description("Returns the point and tangent at a fractional position.")]
        public DPoint3d PointAtFraction([Description("fractional parameter")] double fraction, [Description("Tangent vector")]out DVector3d derivative1, [Description("Second derivative vector")]out DVector3d derivative2)
        {
            double ds1, ds, dc;
            Angle.SweepFractionToTrigFuncs(mStartAngle, mSweepAngle, fraction, out dc, out ds);
            ds1 = mSweepAngle.Radians;
            double dc2 = ds1 * ds1;
            DVector3d vector0;
            // The derivatives with respect to fraction carry the chain-rule factor of the sweep in
            // radians, and that factor squared for the second derivative.
            DVector3d vector1 = DVector3d.Add(mVector0, -(ds1 * ds), mVector90, ds1 * dc);
            derivative1 = vector1;
            vector0 = DVector3d.Add(mVector0, -(dc2 * dc), mVector90, -(dc2 * ds));
            derivative2 = vector0;
            return DPoint3d.Add(mCenter, mVector0, dc, mVector90, ds);
        }

        /// <summary>
        /// Returns the point and tangent at a fractional position.
        /// </summary>
        /// <param name="fraction">Fractional parameter</param>
        /// <param name="derivative1">Tangent vector.</param>
        [Description("Returns the point and tangent at a fractional position.")]
        public DPoint3d PointAtFraction([Description("Fractional parameter")] double fraction, [Description("Tangent vector.")]out DVector3d derivative1)
        {
            double ds1, ds, dc;
            Angle.SweepFractionToTrigFuncs(mStartAngle, mSweepAngle, fraction, out dc, out ds);
            ds1 = mSweepAngle.Radians;
            DVector3d vector1 = DVector3d.Add(mVector0, -(ds1 * ds), mVector90, ds1 * dc);
            derivative1 = vector1;
            return DPoint3d.Add(mCenter, mVector0, dc, mVector90, ds);
        }
        /// <summary>
        /// Evalute the point at a fractional position.
        /// </summary>
        /// <param name="fraction">Fractional parameter along the arc.</param>
        [Description("Evalute the point at a fractional position.")]
        public DPoint3d PointAtFraction([Description("Fractional parameter along the arc.")]double fraction)
        {
            double ds, dc;
            Angle.SweepFractionToTrigFuncs(mStartAngle, mSweepAngle, fraction, out dc, out ds);
            return DPoint3d.Add(mCenter, mVector0, dc, mVector90, ds);
        }
        /// <summary>
        /// Return true if able to compute the local xy coordinates of a space point in the (possibly scaled and skewed) coordinate system where the ellipse is a circle.
        /// </summary>
        /// <param name="spacePoint">Space point</param>
        /// <param name="localX">coordinates in local system.</param>
        /// <param name="localY">coordinates in local system.</param>
        [Description("Return true if able to compute the local xy coordinates of a space point in the (possibly scaled and skewed) coordinate system where the ellipse is a circle.")]
        public bool PointToPlaneCoordinates([Description("Space point")] DPoint3d spacePoint, [Description("coordinates in local system.")]out double localX, [Description("coordinates in local system.")]out double localY)
        {
            // Normal equations in the skewed frame: the Gram matrix of U and V against the dot
            // products of the offset with U and V. Solving gives local (x, y) with a point equal
            // to center + x·U + y·V, for points in the plane.
            double e1, e, f1, f;
            DVector3d vector = new DVector3d(mCenter, spacePoint);
            DVector3d vector0 = vector;
            e = mVector0.DotProduct(mVector0);
            f = mVector0.DotProduct(mVector90);
            f1 = mVector90.DotProduct(mVector90);
            e1 = vector0.DotProduct(mVector0);
            double zL = vector0.DotProduct(mVector90);
            return Geometry.Solve2x2(out localX, out localY, e, f, f, f1, e1, zL);
        }
        /// <summary>
        /// Returns the ellipse's fractional coordinate of a space point.
        /// </summary>
        /// <param name="spacePoint">Space point to convert to fraction.</param>
        [Description("Returns the ellipse's fractional coordinate of a space point.")]
        public double FractionAtPoint([Description("Space point to convert to fraction.")]DPoint3d spacePoint)
        {
            double localY, localX;
            PointToPlaneCoordinates(spacePoint, out localX, out localY);
            // The local coordinates are converted to an angle and then to a fraction. Angles
            // outside the sweep give fractions outside [0, 1].
            return Angle.AngleToFractionInSweep(Angle.Atan2(localY, localX), mStartAngle, mSweepAngle);
        }
        /// <summary>
        /// Convert a parametric angle to a fractional coordinate on the ellipse.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        [Description("Convert a parametric angle to a fractional coordinate on the ellipse.")]
        public double FractionAtAngle([Description("Parametric angle")]Angle theta)
        {
            return Angle.AngleToFractionInSweep(theta, mStartAngle, mSweepAngle);
        }

        /// <summary>
        /// Convert a fractional coordinate to a parametric angle.
        /// </summary>
        /// <param name="fraction">Fractional coordinate</param>
        [Description("Convert a fractional coordinate to a parametric angle.")]
        public Angle AngleAtFraction([Description("Fractional coordinate")] double fraction)
        {
            // The angle is start + fraction·sweep. For example, start 30°, sweep 60° and fraction
            // 0.5 give 60°.
            return Angle.Add(mStartAngle, mSweepAngle, fraction);
        }

        /// <summary>
        /// Finds the closest ellipse point for a given space point, optionally considering only the bounded part.
        /// </summary>
        /// <param name="spacePoint">Space point to project.</param>
        /// <param name="bounded">true to restrict search to bounded part of ellipse.</param>
        /// <param name="fraction">Fractional coordinate of closest point</param>
        /// <param name="closePoint">Closest point</param>
        [Description("Finds the closest ellipse point for a given space point, optionally considering only the bounded part.")]
        public void ClosestFractionAndPoint(
            [Description("Space point to project.")]DPoint3d spacePoint,
            [Description("true to restrict search to bounded part of ellipse.")] bool bounded,
            [Description("Fractional coordinate of closest point")] out double fraction,
            [Description("Closest point")] out DPoint3d closePoint)
        {
            double distance, candidateFraction, sineCoff, cosineCoff, ccMinusSSCoff, sineCosineCoff;
            DVector3d vector = new DVector3d(mCenter, spacePoint);
            DPoint3d pt1 = new DPoint3d();
            DPoint3d pt;
            // The closest points satisfy (P(θ) − X)·P'(θ) = 0. Expanded, this is a sum of sin,
            // cos, cos²−sin² and sin·cos terms with these coefficients. It becomes a polynomial
            // whose roots are the candidate angles.
            sineCoff = -vector.DotProduct(mVector0);
            cosineCoff = vector.DotProduct(mVector90);
            ccMinusSSCoff = -mVector0.DotProduct(mVector90);
            sineCosineCoff = mVector0.DotProduct(mVector0) - mVector90.DotProduct(mVector90);
            double[] polynomial = new double[5];
            Angle[] angles = new Angle[5];
            Polynomials.Power.Zero(polynomial);
            Polynomials.Power.Accumulate(polynomial, Polynomials.Trig.SW, sineCoff);
            Polynomials.Power.Accumulate(polynomial, Polynomials.Trig.CW, cosineCoff);
            Polynomials.Power.Accumulate(polynomial, Polynomials.Trig.CCminusSS, ccMinusSSCoff);
            Polynomials.Power.Accumulate(polynomial, Polynomials.Trig.SC, sineCosineCoff);
            // The zero tolerance is scaled by the largest coefficient so that root finding is
            // relative to the problem size.
            double tolerance = 0.0;
            Geometry.UpdateMaxAbs(ref tolerance, sineCoff);
            Geometry.UpdateMaxAbs(ref tolerance, cosineCoff);
            Geometry.UpdateMaxAbs(ref tolerance, ccMinusSSCoff);
            Geometry.UpdateMaxAbs(ref tolerance, sineCosineCoff);
            int extrema;
            Polynomials.Trig.SolveAngles(polynomial, 4, tolerance, angles, out extrema);
            // With no stationary angles, fraction 0 and the start point are returned.
            if (extrema == 0)
            {
                fraction = 0;
                pt = PointAtFraction(0);
                closePoint = pt;
            }
            else
            {
                // The start point is always a candidate, even when unbounded. The end point is
                // added only when bounded, because an unbounded search must consider the endpoints
                // of the arc.
                closePoint = PointAtFraction(0);
                double d = closePoint.Distance(spacePoint);
                fraction = 0;
                if (bounded)
                {
                    pt1 = PointAtFraction(1.0);
                    distance = pt1.Distance(spacePoint);
                    if (distance < d)
                    {
                        fraction = 1.0;
                        d = distance;
                        closePoint = pt1;
                    }
                }
                for (int itheta = 0; itheta < extrema; itheta++)
                {
                    Angle theta = angles[itheta];
                    double dCos = theta.Cos;
                    double dSin = theta.Sin;
                    pt1 = DPoint3d.Add(mCenter, mVector0, dCos, mVector90, dSin);
                    distance = pt1.Distance(spacePoint);
                    candidateFraction = Angle.AngleToFractionInSweep(theta, mStartAngle, mSweepAngle);
                    // When bounded, stationary points whose fraction falls outside [0, 1] are
                    // skipped.
                    if (!bounded || (!((candidateFraction < 0.0) || (candidateFraction > 1.0))))
                    {
                        if (distance < d)
                        {
                            d = distance;
                            closePoint = pt1;
                            fraction = candidateFraction;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the closest XY ellipse point for a given space point XY, optionally considering only the bounded part.
        /// </summary>
        /// <param name="spacePoint">Space point to project.</param>
        /// <param name="bounded">true to restrict search to bounded part of ellipse.</param>
        /// <param name="fraction">Fractional coordinate of closest point</param>
        /// <param name="closePoint">Closest point</param>
        [Description("Finds the closest XY ellipse point for a given space point XY, optionally considering only the bounded part.")]
        public void ClosestFractionAndPointXY(
            [Description("Space point to project.")]DPoint3d spacePoint,
            [Description("true to restrict search to bounded part of ellipse.")] bool bounded,
            [Description("Fractional coordinate of closest point")] out double fraction,
            [Description("Closest point")] out DPoint3d closePoint)
        {
            DEllipse3d ellipse = this;
            // The search runs on a copy flattened to z = 0, so the fraction reflects xy distance
            // only.
            ellipse.mVector90.z = 0.0;
            ellipse.mVector0.z = 0.0;
            ellipse.mCenter.z = 0.0;
            DPoint3d point0 = spacePoint;
            point0.z = 0.0;
            DPoint3d point;
            ellipse.ClosestFractionAndPoint(point0, bounded, out fraction, out point);
            // The returned point is evaluated on the unflattened ellipse, so it keeps that
            // ellipse's z rather than the flattened point.
            DPoint3d point1 = PointAtFraction(fraction);
            closePoint = point1;
        }

        /// <summary>
        /// Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.
        /// 
        /// Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.
        /// </summary>
        /// <param name="ellipseA">First ellipse</param>
        /// <param name="ellipseB">Second ellipse</param>
        /// <param name="fractionA">0 to 4 fractional coordinates on first ellipse</param>
        /// <param name="pointA">0 to 4 points on first ellipse</param>
        /// <param name="fractionB">0 to 4 fractional coordinates on first ellipse</param>
        /// <param name="pointB">0 to 4 poitns on second ellipse</param>
        [Description("Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.")]
        public static bool IntersectXY(
            [Description("First ellipse")] DEllipse3d ellipseA, [Description("Second ellipse")] DEllipse3d ellipseB,
            [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionA, [Description("0 to 4 points on first ellipse")] IList<DPoint3d> pointA,
            [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionB, [Description("0 to 4 poitns on second ellipse")] IList<DPoint3d> pointB
            )
        {
            DTransform3d aTransform = new DTransform3d();
            DTransform3d aToUnitCircle = new DTransform3d();
            DTransform3d bTransform = new DTransform3d();
            DTransform3d bToUnitCircle = new DTransform3d();
            DVector3d axisa0 = ellipseA.mVector0;
            DVector3d axisA90 = ellipseA.mVector90;
            double maxCrossA;
            // Each ellipse is tried as the reference that maps to the unit circle. The larger axis
            // cross product means the better-conditioned map.
            bool okA = DTransform3d.TryZProjectionWithInverse(ellipseA.mCenter, axisa0, axisA90, out aTransform, out aToUnitCircle, out maxCrossA);
            DVector3d axisB0 = ellipseB.mVector0;
            DVector3d axisB90 = ellipseB.mVector90;
            double maxCrossB;
            bool validB = DTransform3d.TryZProjectionWithInverse(ellipseB.mCenter, axisB0, axisB90, out bTransform, out bToUnitCircle, out maxCrossB);
            bool valid = true;
            // When both ellipses are well conditioned, the choice is made instead on the
            // xy-projected cross product, which governs the xy intersection.
            if (maxCrossA > 0.1 && maxCrossB > 0.1)
            {
                axisA90 = ellipseA.mVector90;
                axisa0 = ellipseA.mVector0;
                maxCrossA = Math.Abs(axisa0.CrossProductXY(axisA90));
                axisB90 = ellipseB.mVector90;
                axisB0 = ellipseB.mVector0;
                maxCrossB = Math.Abs(axisB0.CrossProductXY(axisB90));
            }
            int baseCase;
            if (okA)
            {
                if (validB)
                {
                    if (maxCrossA > maxCrossB)
                    {
                        baseCase = 1;
                    }
                    else
                    {
                        baseCase = 2;
                    }
                }
                else
                {
                    baseCase = 1;
                }
            }
            else
            {
                if (validB)
                {
                    baseCase = 2;
                }
                else
                {
                    baseCase = 0;
                }
            }

            // Supplied lists are cleared first, so the results never mix with earlier contents.
            // Any list may be null to skip that output.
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
            if (baseCase == 1)
            {
                valid = DEllipse3d.IntersectXY(ellipseA, aToUnitCircle, ellipseB, fractionA, pointA, fractionB, pointB);
            }
            else if (baseCase == 2)
            {
                // When B is the reference, the output lists are passed swapped so that the A
                // outputs still describe ellipseA.
                valid = DEllipse3d.IntersectXY(ellipseB, bToUnitCircle, ellipseA, fractionB, pointB, fractionA, pointA);
            }
            else
            {
                // Neither ellipse maps to a unit circle, so each ellipse is intersected with the
                // other's plane instead.
                DPoint3d centerA = ellipseA.mCenter;
                DPoint3d centerB = ellipseB.mCenter;
                DVector3d vecA = ellipseA.UnitNormal;
                DVector3d vecB = ellipseB.UnitNormal;
                DPlane3d planeA = new DPlane3d(centerA, vecA);
                DPlane3d planeB = new DPlane3d(centerB, vecB);
                double[] intersectionParamA = new double[2];
                double[] intersectionParamB = new double[2];
                DPoint3d[] intersectionPointsA = new DPoint3d[2];
                DPoint3d[] intersectionPointsB = new DPoint3d[2];
                int numA, numB;
                bool implicitA = DEllipse3d.Intersect(ellipseA, planeB, intersectionParamA, intersectionPointsA, out numA);
                bool implicitB = DEllipse3d.Intersect(ellipseB, planeA, intersectionParamB, intersectionPointsB, out numB);
                if (implicitA && numA > 0
                        && implicitB && numB > 0 
                        )
                {
                    // Every plane hit on A is paired with every plane hit on B, so up to four
                    // pairs are emitted.
                    for (int i1A = 0; i1A < numA; i1A++)
                    {
                        for (int i0B = 0; i0B < numB; i0B++)
                        {
                            if (null != fractionA)
                            {
                                fractionA.Add(intersectionParamA[i1A]);
                            }
                            if (null != pointA)
                            {
                                pointA.Add(intersectionPointsA[i1A]);
                            }
                            if (null != fractionB)
                            {
                                fractionB.Add(intersectionParamB[i0B]);
                            }
                            if (null != pointB)
                            {
                                pointB.Add(intersectionPointsB[i0B]);
                            }
                        }
                    }
                }
                else
                {
                    valid = false;
                }
            }
            return valid;

        }
        /// <summary>
        /// Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.
        /// </summary>
        [Description("Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.     Caller must allocate arrays (or pass nullptr)  Returns false if the ellipses are coincident.")]
        private static bool IntersectXY(
            [Description("")] DEllipse3d ellipseA, [Description("")] DTransform3d worldToLocal, [Description("")] DEllipse3d ellipseB,
            [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionA, [Description("0 to 4 points on first ellipse")] IList<DPoint3d> pointA,
            [Description("0 to 4 fractional coordinates on first ellipse")] IList<double> fractionB, [Description("0 to 4 poitns on second ellipse")] IList<DPoint3d> pointB)
        {
            bool valid;
            // ellipseB is expressed in ellipseA's local system, where A is the unit circle. The
            // solver returns matching angles on both.
            DEllipse3d worldEllipseB = worldToLocal * ellipseB;
            Angle[] radians0 = new Angle[5];
            Angle[] radiansB = new Angle[5];
            int count;
            DVector3d vectorU1 = worldEllipseB.mVector90, vectorU = worldEllipseB.mVector90, vectorV1 = worldEllipseB.mVector0, vectorV = worldEllipseB.mVector0;
            DPoint3d center1 = worldEllipseB.mCenter, center = worldEllipseB.mCenter;
            valid = Polynomials.Trig.SolveUnitCircleEllipseIntersection(center.x, center.y, vectorV.x, vectorV1.y, vectorU1.x, vectorU.y, radiansB, radians0, out count);
            for (int i = 0; i < count; i++)
            {
                if (null != fractionA)
                {
                    fractionA.Add(ellipseA.FractionAtAngle(radians0[i]));
                }
                if (null != pointA)
                {
                    DPoint3d pointA1 = ellipseA.PointAtAngle(radians0[i]);
                    pointA.Add(pointA1);
                }
                if (null != fractionB)
                {
                    fractionB.Add(ellipseB.FractionAtAngle(radiansB[i]));
                }
                if (null != pointB)
                {
                    DPoint3d pointB1 = ellipseB.PointAtAngle(radiansB[i]);
                    pointB.Add(pointB1);
                }

            }
            return valid;
        }
        /// <summary>
        /// Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.  Also returns radius and then normal to the plane of the ellipse.
        /// </summary>
        /// <param name="radius">Radius of circle.  If non circular, radius of a circle with same area as the ellipse.</param>
        /// <param name="normal">normal to plane of ellipse.</param>
        [Description("Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.  Also returns radius and then normal to the plane of the ellipse.")]
        public bool IsCircular([Description("Radius of circle.  If non circular, radius of a circle with same area as the ellipse.")] out double radius, [Description("normal to plane of ellipse.")] out DVector3d normal)
        {
            double a0 = mVector0.Magnitude, a90 = mVector90.Magnitude;
            double a = a0 > a90 ? a0 : a90, cross, cross1;
            mVector0.TryNormalizedCrossProduct(mVector90, out normal, out cross);
            // The root of the axis cross product magnitude is the radius of an equal-area circle.
            // It equals the larger axis length only when the axes are perpendicular and equal. For
            // example, axes (2,0,0) and (0,2,0) give a cross of 4 and a root of 2.
            cross1 = Math.Sqrt(cross);
            radius = cross1;
            return (Math.Abs(cross1 - a) <= Geometry.SmallAngle * a);
        }

        /// <summary>
        /// Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.
        /// </summary>
        [Description("Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.")]
        public bool IsCircular()
        {
            double radius = 0;
            DVector3d normal = new DVector3d();
            return IsCircular(out radius, out normal);
        }
        /// <summary>
        /// Test if the ellipse has full circle sweep of its angular parameter.
        /// </summary>
        [Description("Test if the ellipse has full circle sweep of its angular parameter.")]
        public bool IsFull()
        {
            return mSweepAngle.IsFullCircle;
        }

        /// <summary>
        /// Test if the ellipse has near zero sweep of its angular parameter.
        /// </summary>
        [Description("Test if the ellipse has near zero sweep of its angular parameter.")]
        public bool IsNearZeroSweep()
        {
            return mSweepAngle.IsNearZero;
        }

        /// <summary>
        /// Test if the ellipse contains an angular parameter.
        /// </summary>
        /// <param name="theta">Angle to test</param>
        [Description("Test if the ellipse contains an angular parameter.")]
        public bool SweepContains([Description("Angle to test")] Angle theta)
        {
            return theta.InSweep(mStartAngle, mSweepAngle);
        }

        /// <summary>
        /// Extend the ellipse axes by specified signed distance.  Positive distances are outward, negative distances are inward.
        /// </summary>
        /// <param name="distance0">distance to extend 0 degree axis.</param>
        /// <param name="distance90">Distance to extend 90 degree axis.</param>
        [Description("Extend the ellipse axes by specified signed distance.  Positive distances are outward, negative distances are inward.")]
        public void ExtendAxesInPlace([Description("distance to extend 0 degree axis.")] double distance0, [Description("Distance to extend 90 degree axis.")] double distance90)
        {
            // Each axis is rescaled to its old length plus the signed distance, keeping its
            // direction.
            double w = mVector0.NormalizeInPlace();
            double v = mVector90.NormalizeInPlace();
            mVector0.ScaleInPlace(w + distance0);
            mVector90.ScaleInPlace(v + distance90);
        }

        /// <summary>
        /// Convert ellipsse to major/minor axis form.  Returns false if ellipe is degenerate.
        /// </summary>
        /// <param name="centerOut">Center</param>
        /// <param name="matrixOut">Matrix whose x,y columns are the major and minor axis directions. </param>
        /// <param name="majorAxisLengthOut">Major axis length</param>
        /// <param name="minorAxisLengthOut">Minor axis length</param>
        /// <param name="startAngleOut">Parametric angle of start point.</param>
        /// <param name="sweepAngleOut">Parametric angle of end point.</param>
        [Description("Convert ellipsse to major/minor axis form.  Returns false if ellipe is degenerate.")]
        public bool GetMajorMinorData(
            [Description("Center")]out DPoint3d centerOut, [Description("Matrix whose x,y columns are the major and minor axis directions.")]out DMatrix3d matrixOut,
            [Description("Major axis length")]out double majorAxisLengthOut, [Description("Minor axis length")]out double minorAxisLengthOut,
            [Description("Parametric angle of start point.")]out Angle startAngleOut, [Description("Parametric angle of end point.")]out Angle sweepAngleOut)
        {
            DEllipse3d ellipse = this;
            DVector3d unitZ = new DVector3d();
            ellipse.ShiftAxesToTrueMajorMinorInPlace();
            DVector3d vector0 = ellipse.mVector0;
            unitZ = vector0;
            DVector3d vector90 = ellipse.mVector90;
            DPoint3d center = ellipse.mCenter;
            centerOut = center;
            DVector3d wVector0 = ellipse.mVector0;
            majorAxisLengthOut = wVector0.Magnitude;
            DVector3d wVector90 = ellipse.mVector90;
            minorAxisLengthOut = wVector90.Magnitude;
            Angle startAngle = ellipse.mStartAngle;
            startAngleOut = startAngle;
            Angle sweepAngle = ellipse.mSweepAngle;
            sweepAngleOut = sweepAngle;
            // If the major/minor vectors do not give a frame, an arbitrary triad around the major
            // vector is returned with false.
            if (DMatrix3d.TryOrthogonalFrameFromXYVectors(vector0, vector90, out matrixOut))
            {
                return true;
            }
            DVector3d unitZ1;
            DVector3d unitY;
            DVector3d unitX;
            unitZ.TryGetNormalizedTriad(out unitY, out unitX, out unitZ1);
            DMatrix3d matrix = DMatrix3d.FromColumns(unitZ1, unitY, unitX);
            matrixOut = matrix;
            return false;
        }
        /// <summary>
        /// Shift the 0 and 90 degree vectors so that the zero degree vector is towards the major axis point.
        /// </summary>
        [Description("Shift the 0 and 90 degree vectors so that the zero degree vector is towards the major axis point.")]
        public void ShiftAxesToTrueMajorMinorInPlace()
        {
            double bb, cc;
            Angle startAngle;
            double p = mVector0.MagnitudeSquared;
            double p1 = mVector90.MagnitudeSquared;
            double abSum = p1 + p;
            cc = mVector0.DotProduct(mVector90) * 2.0;
            bb = p - p1;
            // Flipping both signs keeps bb non-negative, so atan2 returns an angle within ±90° and
            // the half rotation stays within ±45°.
            if (bb < 0.0)
            {
                bb = -bb; cc = -cc;
            }
            double tol = Geometry.SmallAngle * abSum;
            // Half of atan2(2·U·V, |U|²−|V|²) is the parametric rotation that makes the two axis
            // vectors perpendicular, which is the principal-axis angle of the ellipse. Below the
            // tolerance the axes are already perpendicular and equal in length, so the ellipse is
            // a circle and any pair is a valid major/minor pair.
            if ((bb > tol) || (Math.Abs(cc) > tol))
            {
                Angle rotate180 = Angle.FromRadians(Math.Atan2(cc, bb) * 0.5);
                ShiftAxesInPlace(rotate180);
                // After the principal rotation the 0-degree axis may be the minor one. A further
                // quarter turn swaps the roles so the 0-degree vector is the major axis. The sign
                // follows the start angle.
                if (mVector0.MagnitudeSquared < mVector90.MagnitudeSquared)
                {
                    if (mStartAngle.Radians > 0.0)
                    {
                        startAngle = Angle.FromRadians(Math.PI / 2.0);
                    }
                    else
                    {
                        startAngle = Angle.FromRadians(-Math.PI / 2.0);
                    }
                    ShiftAxesInPlace(startAngle);
                }
            }
        }

        /// <summary>
        /// Returns the arc length of the ellipse.
        /// </summary>
        [Description("Returns the arc length of the ellipse.")]
        public double ArcLength()
        {
            double arcLength;
            int iter = 4, numCoarsePoint;
            double a, b;
            DMatrix3d inv;
            DPoint3d center;
            Angle startAngle, sweepAngle;
            // The parametric angles returned here refer to the major/minor axes after shifting, so
            // the integration limits match a and b.
            GetMajorMinorData(out center, out inv, out a, out b, out startAngle, out sweepAngle);
            numCoarsePoint = iter;
            double startRadians = startAngle.Radians;
            double endRadians = sweepAngle.Radians;
            double dStep = endRadians * 0.25;
            // Simpson's rule over four intervals. The first sum holds the two endpoint speeds, the
            // second the three interior nodes, and the third the four interval midpoints.
            double cos0 = SumTangentMagnitudes(a, b, startRadians, endRadians, 2);
            double sin0 = SumTangentMagnitudes(a, b, dStep + startRadians, dStep, 3);
            double step2 = dStep * 0.5;
            double sin180 = SumTangentMagnitudes(a, b, step2 + startRadians, dStep, 4);
            // Simpson weighting: h/6 · (ends + 2·interior + 4·midpoints), where h is the width of
            // one interval.
            double dLength = Math.Abs(dStep) * (sin180 * 4 + sin0 * 2 + cos0) * 0.16666666666666666;
            do
            {
                numCoarsePoint *= 2;
                // When the intervals are halved, the old midpoints become interior nodes, so only
                // the new midpoints have to be evaluated.
                sin0 = sin180 + sin0;
                dStep = step2;
                step2 = dStep * 0.5;
                sin180 = SumTangentMagnitudes(a, b, step2 + startRadians, dStep, numCoarsePoint);
                arcLength = Math.Abs(dStep) * (sin180 * 4 + sin0 * 2 + cos0) * 0.16666666666666666;
                // The loop stops when successive estimates agree to a relative 1e-8, or after the
                // midpoint count passes 512. Otherwise the last estimate is returned.
                if (Math.Abs(arcLength - dLength) <= Math.Abs(arcLength) * 1E-08)
                {
                    break;
                }
                dLength = arcLength;
            }
            while (numCoarsePoint <= 512);
            return arcLength;
        }

        /// <summary>
        /// Returns the arc length of a circle with radius equal to the length of the 0-degree vector..
        /// </summary>
        [Description("Returns the arc length of a circle with radius equal to the length of the 0-degree vector..")]
        public double PrimaryCircleArcLength()
        {
            // The sweep length of a circle with radius |U|. This matches the true arc length only
            // for circles.
            return Math.Abs(mSweepAngle.Radians) * mVector0.Magnitude;
        }

        /// <summary>
        /// Returns the arc length of the ellipse.
        /// </summary>
        [Description("Returns the arc length of the ellipse.")]
        public double PrimaryCircleArcLengthXY()
        {
            return Math.Abs(mSweepAngle.Radians) * mVector0.MagnitudeXY;
        }

        /// <summary>
        /// Returns the arc length of the ellipse, using specified Gaussian integration
        /// </summary>
        /// <param name="maxStepRadians">Maximum subinterval size, in radians</param>
        /// <param name="numGauss">Number of Gauss points per interval</param>
        [Description("Returns the arc length of the ellipse, using specified Gaussian integration")]
        public double ArcLength2([Description("Maximum subinterval size, in radians")] double maxStepRadians, [Description("Number of Gauss points per interval")] int numGauss)
        {
            // This integrates the tangent magnitude over the parametric range from start to end
            // with Gauss points. Subintervals are no wider than maxStepRadians.
            TangentMagnitudeAtRadiansFunction function = new TangentMagnitudeAtRadiansFunction(ref this);
            double endFB = EndAngle.Radians;
            double startRaid = mStartAngle.Radians;
            return GaussianQuadrature.Integrate(function, startRaid, endFB, maxStepRadians, numGauss);
        }

        /// <summary>
        /// Compute the fraction of (bounded) ellipse at which arc length is reached. Return true if achieved.
        /// </summary>
        /// <param name="arcLength">Arc length to find.  Must be positive and at most the arc length of the ellipse.</param>
        /// <param name="fraction">Computed fraction.   0 if requested arcLength is negative, 1 if requested is larger than possible.</param>
        [Description("Compute the fraction of (bounded) ellipse at which arc length is reached. Return true if achieved.")]
        public bool ArcLengthToFraction([Description("Arc length to find.  Must be positive and at most the arc length of the ellipse.")] double arcLength, [Description("Computed fraction.   0 if requested arcLength is negative, 1 if requested is larger than possible.")] out double fraction)
        {
            fraction = 0.0;
            if (arcLength < 0.0)
            {
                return false;
            }
            double k = ArcLength();
            double purpleFringe = 1.0; // the fraction 1.0, as a double
            if (arcLength > k)
            {
                fraction = 1;
                // A small relative overshoot is accepted as rounding, so a request just above the
                // full length still succeeds with fraction 1.
                return arcLength < k * 1.000000000000001;
            }
            int iter = 0;
            DVector3d normal;
            // The tangent per unit fraction gives the rate at which arc length grows with
            // fraction. This is used as the Newton slope.
            PointAtFraction(1, out normal);
            double number;
            do
            {
                // Newton step on fraction: (target length − current length) / (length per
                // fraction). Steps are clamped to ±0.25 so the early steps cannot leave the arc.
                number = (arcLength - k) / normal.Magnitude;
                if (number > 0.25)
                {
                    number = 0.25;
                }
                if (number < -0.25)
                {
                    number = -0.25;
                }
                purpleFringe += number;
                // Convergence is declared when the fraction step falls below 1e-8. Twenty
                // iterations without convergence return false, with the fraction still at 0.
                if (Math.Abs(number) < 1E-08)
                {
                    fraction = purpleFringe;
                    return true;
                }
                PointAtFraction(purpleFringe, out normal);
                DEllipse3d ellipse = this;
                // The length up to the current fraction is measured on a copy whose sweep is
                // scaled by that fraction. The instance itself is never modified.
                Angle prod = Angle.FromRadians(mSweepAngle.Radians * purpleFringe);
                ellipse.mSweepAngle = prod;
                k = ellipse.ArcLength();
                iter++;
            }
            while (iter < 20);
            return false;
        }


        /// <summary>
        /// Sum tangent magnitudes of a pure major/minor ellipse at regularly spaced points.
        /// </summary>
        /// <param name="a">x axis length</param>
        /// <param name="b">y axis length</param>
        /// <param name="startRadians">parametric start angle.</param>
        /// <param name="stepRadians">parametric angle step.</param>
        /// <param name="numPoint">number of points.</param>
        [Description("Sum tangent magnitudes of a pure major/minor ellipse at regularly spaced points.")]
        private static double SumTangentMagnitudes([Description("x axis length")] double a, [Description("y axis length")] double b, [Description("parametric start angle.")] double startRadians, [Description("parametric angle step.")] double stepRadians, [Description("number of points.")] int numPoint)
        {
            double s = 0;
            double firstSecond, firstFirst, cTwo, secondSecond;
            double a1 = a * a;
            secondSecond = b * b;
            for (int i = 0; i < numPoint; i++)
            {
                firstSecond = i * stepRadians + startRadians;
                cTwo = Math.Cos(firstSecond);
                firstFirst = Math.Sin(firstSecond);
                // This is the speed of x = a·cos t, y = b·sin t: sqrt(a²sin²t + b²cos²t). It does
                // not depend on the ellipse's orientation or skew once the axes are in major/minor
                // form.
                s = Math.Sqrt(cTwo * cTwo * secondSecond + firstFirst * firstFirst * a1) + s;
            }
            return s;
        }

        /// <summary>
        /// Shift axes so that the 0-degree axis points to a specified angle in prior parameter space
        /// </summary>
        /// <param name="theta">Angle parameter in space of the input ellipse.</param>
        [Description("Shift axes so that the 0-degree axis points to a specified angle in prior parameter space")]
        public void ShiftAxesInPlace([Description("Angle parameter in space of the input ellipse.")]Angle theta)
        {
            double cosAngle = theta.Cos, sinAngle = theta.Sin;
            Angle startAngle;
            DVector3d vector0, vector90;
            // The new 0-degree vector is the old point direction at theta, and the new 90-degree
            // vector is the old tangent at theta.
            vector0 = DVector3d.Add(mVector0, cosAngle, mVector90, sinAngle);
            vector90 = DVector3d.Add(mVector0, -sinAngle, mVector90, cosAngle);
            // Subtracting theta keeps every arc point where it was: the old parameter phi becomes
            // phi − theta in the new axes. For example, theta = 90° with start 0° gives a start of
            // −90°, and the sweep is unchanged.
            startAngle = Angle.FromRadians(mStartAngle.Radians - theta.Radians);
            mVector0 = vector0;
            mVector90 = vector90;
            mStartAngle = startAngle;
        }

        /// <summary>
        /// Alter start and end angles to reverse the direction of the arc.
        /// </summary>
        [Description("Alter start and end angles to reverse the direction of the arc.")]
        public void ReverseInPlace()
        {
            // The start moves to the old end and the sweep is negated, so the same points are
            // traced backward. For example, start 0°, sweep 90° becomes start 90°, sweep −90°.
            Angle vector = mStartAngle + mSweepAngle;
            mStartAngle = vector;
            mSweepAngle = -mSweepAngle;
        }

        /// <summary>
        /// Replace the start and end angles.
        /// </summary>
        /// <param name="startAngle">Parametric start angle</param>
        /// <param name="endAngle">Parametric end angle</param>
        [Description("Replace the start and end angles.")]
        public void SetAngleRange([Description("Parametric start angle")] Angle startAngle, [Description("Parametric end angle")] Angle endAngle)
        {
            mStartAngle = startAngle;
            Angle sum0 = endAngle - startAngle;
            mSweepAngle = sum0;
        }

        /// <summary>
        /// Replace the start and end angles to match given start and end fractions.
        /// </summary>
        /// <param name="startFraction">Fraction position for new start.</param>
        /// <param name="endFraction">Fraction position for new end.</param>
        [Description("Replace the start and end angles to match given start and end fractions.")]
        public void SetAngleRangeByFractions([Description("Fraction position for new start.")] double startFraction, [Description("Fraction position for new end.")] double endFraction)
        {
            // Both angles are taken before SetAngleRange changes the start, because
            // AngleAtFraction depends on the current start and sweep.
            Angle aFraction = AngleAtFraction(endFraction);
            Angle startAngle = AngleAtFraction(startFraction);
            SetAngleRange(startAngle, aFraction);
        }

        /// <summary>
        /// Replace the sweep angle.
        /// </summary>
        /// <param name="sweep">Sweep angle</param>
        [Description("Replace the sweep angle.")]
        public void SetSweepAngle([Description("Sweep angle")] Angle sweep)
        {
            mSweepAngle = sweep;
        }

        /// <summary>
        /// Replace both the start and sweep angle so that it covers the complementary arc, starting at the former endpoint and sweeping the same forward direction.
        /// </summary>
        [Description("Replace both the start and sweep angle so that it covers the complementary arc, starting at the former endpoint and sweeping the same forward direction.")]
        public void ForwardComplementInPlace()
        {
            // The new start comes from the old sweep, so it must be computed before the sweep is
            // replaced.
            Angle startAngle = Angle.Add(mStartAngle, mSweepAngle);
            mStartAngle = startAngle;
            Angle sweepAngle = mSweepAngle.ForwardComplement();
            mSweepAngle = sweepAngle;

        }

        /// <summary>
        /// Update the sweep angle so that it covers the complementary arc, beginning at the start point and proceeding to the end in the opposite sweep direction.
        /// </summary>
        [Description("Update the sweep angle so that it covers the complementary arc, beginning at the start point and proceeding to the end in the opposite sweep direction.")]
        public void ReverseComplementInPlace()
        {
            Angle quarter = mSweepAngle.ReverseComplement();
            mSweepAngle = quarter;
        }

        /// <summary>
        /// Intersect a plane with an unbounded ellipse.  Returns false if the ellipse is in the plane.
        /// </summary>
        /// <param name="ellipse">Ellipse</param>
        /// <param name="plane">Plane</param>
        /// <param name="ellipseFraction">Array (allocated by caller) of 0 to 2 fractional coordinates.</param>
        /// <param name="intersectionPoint">Array (allocated by caller) of 0 to 2 intersection points.</param>
        /// <param name="intersectionCount">Number of intersections.</param>
        [Description("Intersect a plane with an unbounded ellipse.  Returns false if the ellipse is in the plane.")]
        public static bool Intersect(
            [Description("Ellipse")] DEllipse3d ellipse,
            [Description("Plane")] DPlane3d plane,
            [Description("Array (allocated by caller) of 0 to 2 fractional coordinates.")] double[] ellipseFraction,
            [Description("Array (allocated by caller) of 0 to 2 intersection points.")]DPoint3d[] intersectionPoint,
            [Description("Number of intersections.")] out int intersectionCount)
        {
            int bundle = 0;
            bool plusEskaboose;
            double y1 = 0, x1 = 0, y2 = 0, x = 0;
            // The plane function is evaluated at the center and on the two axis vectors. These are
            // the coefficients of the implicit line a + b·cos + c·sin that is intersected with the
            // unit circle.
            double a = plane.Evaluate(ellipse.mCenter);
            double b = plane.Evaluate(ellipse.mVector0);
            double numberC = plane.Evaluate(ellipse.mVector90);
            intersectionCount = Roots.IntersectImplicitLineUnitCircle(ref x, ref x1, ref y2, ref y1, ref bundle, a, b, numberC, Geometry.TightRelTol);
            plusEskaboose = true;
            // A bundle value of −2 from the solver makes this method return false. Outputs are
            // written only when bundle is 1 or 2.
            if (bundle == -2)
            {
                plusEskaboose = false;
            }
            else
            {
                if (bundle > 0 && bundle <= 2)
                {
                    Angle angle = Angle.Atan2(x1, x);
                    ellipseFraction[0] = ellipse.FractionAtAngle(angle);
                    DPoint3d point = DPoint3d.Add(ellipse.mCenter, ellipse.mVector0, x, ellipse.mVector90, x1);
                    ref DPoint3d iP = ref intersectionPoint[0];
                    iP = point;
                    // A second slot is written only when more than one intersection was found, so
                    // the arrays need room for two entries.
                    if (intersectionCount > 1)
                    {
                        Angle angle1 = Angle.Atan2(y1, y2);
                        ellipseFraction[1] = ellipse.FractionAtAngle(angle1);
                        DPoint3d point1 = DPoint3d.Add(ellipse.mCenter, ellipse.mVector0, y2, ellipse.mVector90, y1);
                        ref DPoint3d iP1 = ref intersectionPoint[1];
                        iP1 = point1;
                    }

                }
            }
            return plusEskaboose;
        }

        /// <summary>
        /// Find ellipse fractions at which the unbounded ellipse tangent vector is perpendicular to a given vector.
        /// </summary>
        /// <param name="normal">Vector normal to target tangent vector.</param>
        /// <param name="ellipseFraction">Array (allocated by caller) of 2 fractional coordinates.</param>
        [Description("Find ellipse fractions at which the unbounded ellipse tangent vector is perpendicular to a given vector.")]
        public bool PerpendicularTangentFractions([Description("Vector normal to target tangent vector.")] DVector3d normal, [Description("Array (allocated by caller) of 2 fractional coordinates.")] double[] ellipseFraction)
        {
            double abX, abY;
            bool flag;
            double cos = normal.DotProduct(mVector0);
            abY = normal.DotProduct(mVector90);
            flag = true;
            // When the normal is perpendicular to both axes, every tangent qualifies. Angles 0 and
            // π are returned with false.
            if (cos == 0.0 && abY == 0.0)
            {
                abX = 0.0;
                flag = false;
                abY = abX + Math.PI;
            }
            else
            {
                // normal·P(θ) has derivative −sinθ·(n·U) + cosθ·(n·V). This is zero at tanθ =
                // (n·V)/(n·U). The second root is half a turn away, folded to stay within ±π.
                abX = Math.Atan2(abY, cos);
                if (abX <= 0.0)
                {
                    abY = abX + Math.PI;
                }
                else
                {
                    abY = abX - Math.PI;
                }
            }
            Angle vX = Angle.FromRadians(abX);
            ellipseFraction[0] = FractionAtAngle(vX);
            Angle vY = Angle.FromRadians(abY);
            ellipseFraction[1] = FractionAtAngle(vY);
            return flag;
        }

        /// <summary>
        /// Initialize as a circular arc  with given start point, end point, and length.  Return false if the points and vectors are coplanar.
        /// </summary>
        /// <param name="startPoint">Arc start point.</param>
        /// <param name="endPoint">Arc end point.</param>
        /// <param name="arcLength">Length of arc.</param>
        /// <param name="planeVector">Additional in-plane vector.  The arc bulge is in the direction of this vector.</param>
        /// <param name="result">constructed arc</param>
        [Description("Initialize as a circular arc  with given start point, end point, and length.  Return false if the points and vectors are coplanar.")]
        public static bool TryCircularArcFromStartEndArcLength([Description("Arc start point.")] DPoint3d startPoint, [Description("Arc end point.")] DPoint3d endPoint, [Description("Length of arc.")] double arcLength, [Description("Additional in-plane vector.  The arc bulge is in the direction of this vector.")] DVector3d planeVector, [Description("constructed arc")] out DEllipse3d result)
        {
            double a, c;
            DMatrix3d matrix;
            DVector3d vector, vector1, vector2, vectorA, vectorB;
            DEllipse3d circle = DEllipse3d.UnitCircle;
            result = circle;
            bool valid = false;
            double s = startPoint.Distance(endPoint);
            vectorA = new DVector3d();
            vectorB = new DVector3d();
            matrix = new DMatrix3d();
            vector = new DVector3d();
            vector1 = new DVector3d();
            double dTol = Geometry.SmallAngle;

            // An arc must be longer than its chord. Otherwise no circle exists and the unit circle
            // is returned with false.
            if (s < arcLength)
            {
                double cosa = s / arcLength;
                if (cosa < Module1.an)
                {
                    a = (1 - cosa * 0.7853981633974483) * Math.PI;
                }
                else
                {
                    a = Math.Sqrt((1 - cosa) * 6);
                }
                double d1 = 1;
                int iter = 0;
                while (Math.Abs(d1) > dTol)
                {
                    // A half angle above 180° has no meaning for a circular arc, so a is clamped
                    // back to π before each step.
                    if (a > Math.PI)
                    {
                        a = Math.PI;
                    }
                    if (a < Module1.bg)
                    {
                        a = Math.PI / 2;
                    }
                    // Newton iteration on the half angle a. For chord s and arc length L, s =
                    // 2R·sin a and L = 2R·a, so sin a / a = s/L. This line solves f(a) = sin a −
                    // a·(s/L), whose derivative is cos a − s/L.
                    d1 = (Math.Sin(a) - a * cosa) / (Math.Cos(a) - cosa);
                    a = a - d1;
                    iter++;
                    if (iter == 20)
                        break;
                }
                if (Math.Abs(d1) < dTol)
                {
                    vectorB = new DVector3d(startPoint, endPoint);
                    vector2 = vectorB;
                    if (DMatrix3d.TryOrthogonalFrameFromXYVectors(vector2, planeVector, out matrix))
                    {

                        // c = s·cos a / (2·sin a) = R·cos a, the signed distance from the chord
                        // midpoint to the center. For example, a = 90° gives c = 0: a semicircle
                        // centered on the chord.
                        if (Geometry.SafeDivide(out c, Math.Cos(a) * s, Math.Sin(a) * 2, 1))
                        {
                            DVector3d matrixR2 = matrix.GetColumn(2);
                            DVector3d matrixR1 = matrix.GetColumn(1);
                            vectorA = new DVector3d();
                            // The center lies at the chord midpoint, offset by −c along the
                            // in-plane perpendicular. That perpendicular is the frame's y column,
                            // built from planeVector, so the bulge follows planeVector.
                            DPoint3d VectorM2 = DPoint3d.Add(startPoint, vector2, 0.5, matrixR1, -c);
                            vector = new DVector3d(VectorM2, startPoint);
                            DVector3d vector3 = vector;
                            // Crossing with the frame normal turns the radius vector a quarter
                            // turn in the plane, giving a 90-degree vector of equal length.
                            DVector3d vector5 = vector3.CrossProduct(matrixR2);
                            vectorA = vector5;
                            // The sweep is the full central angle, which is twice the half angle.
                            Angle angle = Angle.FromRadians(a * 2);
                            DEllipse3d result2 = new DEllipse3d(VectorM2, vector3, vector5, Angle.Zero, angle);
                            result = result2;
                            valid = true;
                        }
                    }
                }
            }
            return valid;
        }
    }
}
