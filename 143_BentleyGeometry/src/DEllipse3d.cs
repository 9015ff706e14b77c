using System;
using System.ComponentModel;


namespace Bentley.Geometry
{
    /// <summary>
    /// EllipseInstances represent fragments of (possibly rotated, scaled, skewed) ellipses and circles.
    /// <para>The ellipse includes:</para>
    /// <list type="Bullets">
    /// <item>center, a base vector defining "0 degree angle", a perpendicular vector defining "90 degree angle".</item>
    /// <item>start and sweep angles  defining the ellipse fragment.</item>
    /// </list>
    /// </summary>
    [Serializable]
    public partial struct DEllipse3d
    {
        /// <summary>
        /// Ellipse Center
        /// </summary>
        public DPoint3d mCenter;
        /// <summary>
        /// Ellipse Center
        /// </summary>
        [DescriptionAttribute("Center of ellipse")]
        public DPoint3d Center
        {
            get { return this.mCenter; }
            set { this.mCenter = value; }
        }
        /// <summary>
        /// Vector from center to "0 degree point" of ellipse
        /// </summary>
        public DVector3d mVector0;
        /// <summary>
        /// Vector from center to "0 degree point" of ellipse
        /// </summary>
        /// <value>
        /// Base vector that defines the "0 degree direction"  of the ellipse. <see cref="mVector0"/>
        /// </value>
        /// <remarks>
        ///  This vector is the X axis of a coordinate space in which the ellipse is a unit circle.
        /// </remarks>
        [DescriptionAttribute("Vector from center to  0-degree point on ellipse.")]
        public DVector3d Vector0
        {
            get
            {
                return this.mVector0; 
            }
            set 
            { 
                this.mVector0 = value; 
            }
        }

        /// <summary>
        /// Vector from center to "90 degree point" of ellipse
        /// </summary>
        public DVector3d mVector90;
        /// <summary>
        ///      Vector from center to "90 degree point" of ellipse
        /// </summary>
        /// <value>
        /// Base vector that defines the "90 degree direction" of the ellipse <see cref="mVector90"/>
        /// </value>
        /// <remarks>
        ///     This vector is the Y axis of a coordinate space in which the ellipse is a unit circle.
        /// </remarks>
        [DescriptionAttribute("Vector from center to 90-degree point on ellipse.")]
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

        /// <summary>
        /// Angle where arc starts. <see cref="mStartAngle"/>
        /// </summary>
        [DescriptionAttribute("Parameter space start angle of arc")]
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

        /// <summary>
        /// Parametric start angle of arc.  
        /// </summary>
        public Angle mStartAngle;
        /// <summary>
        /// Parametric sweep angle of arc.<see cref="mSweepAngle"/>
        /// </summary>
        [DescriptionAttribute("Parameter space swept angle of arc")]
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

        /// <summary>
        /// Parametric sweep angle of arc.
        /// </summary>
        public Angle mSweepAngle;

        /// <summary>
        /// Parametric end angle of the arc, i.e. start angle plus sweep angle.
        /// </summary>
        [DescriptionAttribute("Parameter space end angle of arc.")]
        public Angle EndAngle { get { return Angle.FromRadians(this.mSweepAngle.Radians + this.mStartAngle.Radians); } }

        /// <summary>
        /// Returns a normalized vector that is normal to the plane of the ellipse
        /// </summary>
        /// 
        /// <value>
        /// A normalized vector perpendicular to the plane of the ellipse.
        /// </value>
        /// 
        [DescriptionAttribute("Unit normal to plane of ellipse.")]
        public DVector3d UnitNormal
        {
            get
            {
                DVector3d normal = DVector3d.Zero;
                // The normal follows the right-hand rule from the 0-degree to the 90-degree
                // vector, so a negative sweep does not flip it.
                normal.NormalizedCrossProduct(ref this.mVector0, ref this.mVector90);
                return normal;
            }
        }

        /// <summary>
        /// Returns a vector perpendicular to the plane of the ellipse.
        /// </summary>
        /// 
        /// <value>
        /// A vector perpendicular to the plane of the ellipse.
        /// </value>
        /// 
        /// <remarks>
        /// Note that the result is not a normalized vector. The magnitude
        /// of the vector is equal to the product of the magnitudes of
        /// the two vectors that make up the ellipse.
        /// </remarks>
        /// 
        [DescriptionAttribute("Unormalized perpendicular to plane of ellipse.")]
        public DVector3d RawNormal
        {
            get
            {
                DVector3d normal;
                normal = default(DVector3d);
                // The magnitude is |v0||v90|sin of the angle between them, which is the area
                // factor of the parameterisation.
                normal.CrossProduct(ref this.mVector0, ref this.mVector90);
                return normal;
            }
        }
        /// <summary>
        /// Returns a unit circle at the origin.
        /// </summary>
        /// <value>
        /// A unit circle at the origin, with "0 degree axis" towards x, and "90 degree axis" towards y
        /// </value>
        ///
        [DescriptionAttribute("Unit circle at origin")]
        public static DEllipse3d UnitCircle
        {
            get
            {
                // Start 0, full sweep, in the xy plane.
                DEllipse3d circle = new DEllipse3d(0,0,0,1,0,0,0,1,0, Angle.Zero, Angle.TWOPI);
                return circle;
            }
        }
        /// <summary>
        /// Ellipse construtor from xy components of center and vectors.
        /// </summary>
        [DescriptionAttribute("Full ellipse construtor from xy components of center and vectors.")]
        public DEllipse3d([DescriptionAttribute("Center x")] double cx, [DescriptionAttribute("Center y")] double cy, [DescriptionAttribute("0 degree vector x")] double ux, [DescriptionAttribute("0 degree vector y")] double uy,[DescriptionAttribute("90 degree vector x")] double vx, [DescriptionAttribute("90 degree vector y")] double vy)
        {
            // The 2D constructors set z to 0 for the center and both vectors and describe a full
            // ellipse.
            DPoint3d center = new DPoint3d(cx, cy); this.mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy); this.mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy); this.mVector90 = vector90;
            Angle startAngle = Angle.FromRadians(0.0); this.mStartAngle = startAngle;
            Angle sweepAngle = Angle.FromRadians(Math.PI * 2.0); this.mSweepAngle = sweepAngle;
        }
        /// <summary>
        /// Ellipse construtor from components of center and vectors.
        /// </summary>
        [DescriptionAttribute("Full ellipseCONSTRUCTOR from components of center and vectors.")]
        public DEllipse3d([DescriptionAttribute("Center x")] double cx, [DescriptionAttribute("Center y")] double cy, [DescriptionAttribute("Center z")] double cz, [DescriptionAttribute("0 degree vector x")] double ux, [DescriptionAttribute("0 degree vector y")] double uy, [DescriptionAttribute("0 degree vector z")] double uz, [DescriptionAttribute("90 degree vector x")] double vx, [DescriptionAttribute("90 degree vector y")] double vy, [DescriptionAttribute("90 degree vector z")] double vz)
        {
            DPoint3d center = new DPoint3d(cx, cy, cz); this.mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy, uz); this.mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy, vz); this.mVector90 = vector90;
            Angle startAngle = Angle.FromRadians(0.0); this.mStartAngle = startAngle;
            Angle sweepAngle = Angle.FromRadians(Math.PI * 2.0); this.mSweepAngle = sweepAngle;
        }
        /// <summary>
        /// Constructor from xy components of center, vectors, and angles.
        /// </summary>
        [DescriptionAttribute("Constructor from xy components of center, vectors, and angles.")]
        public DEllipse3d([DescriptionAttribute("Center x")] double cx, [DescriptionAttribute("Center y")] double cy, [DescriptionAttribute("0 degree vector x")] double ux, [DescriptionAttribute("0 degree vector y")] double uy, [DescriptionAttribute("90 degree vector x")] double vx, [DescriptionAttribute("90 degree vector y")] double vy, [DescriptionAttribute("Parametric start angle")] Angle startAngle, [DescriptionAttribute("Parametric sweep angle")] Angle sweepAngle )
        {
            DPoint3d center = new DPoint3d(cx, cy); 
            this.mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy); 
            this.mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy); 
            this.mVector90= vector90;
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }
        /// <summary>
        /// Constructor from components of center, vectors, and angles.
        /// </summary>
        [DescriptionAttribute("Constructor from components of center, vectors, and angles.")]
        public DEllipse3d([DescriptionAttribute("Center x")] double cx, [DescriptionAttribute("Center y")] double cy, [DescriptionAttribute("Center z")] double cz, [DescriptionAttribute("0 degree vector x")] double ux, [DescriptionAttribute("0 degree vector y")] double uy, [DescriptionAttribute("0 degree vector z")] double uz, [DescriptionAttribute("90 degree vector x")] double vx, [DescriptionAttribute("90 degree vector y")] double vy, [DescriptionAttribute("90 degree vector z")] double vz,[DescriptionAttribute("Parametric start angle")] Angle startAngle, [DescriptionAttribute("Parametric sweep angle")] Angle sweepAngle)
        {
            DPoint3d center = new DPoint3d(cx, cy, cz);
            this.mCenter = center;
            DVector3d vector0 = new DVector3d(ux, uy, uz);
            this.mVector0 = vector0;
            DVector3d vector90 = new DVector3d(vx, vy, vz);
            this.mVector90 = vector90;
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }


        /// <summary>
        /// Return a full circle parallel to xy plane
        /// </summary>
        /// <param name="Center">Circle center</param>
        /// <param name="radius">Circle radius</param>
        [DescriptionAttribute("Return a full circle parallel to xy plane")]
        public static DEllipse3d FromCenterRadiusXY ([DescriptionAttribute("Circle center")]ref DPoint3d Center, [DescriptionAttribute("Circle radius")]double radius)
                                              
        {
            // The vectors are along x and y, so the normal is +z.
            DEllipse3d cir = new DEllipse3d(Center.x, Center.y, Center.z, radius, 0, 0, 0, radius, 0);
            return cir;
        }
        /// <summary>
        /// Return a string of xml as 'CircularArc' format
        /// </summary>
        /// <returns>a string</returns>
        [DescriptionAttribute("Return an xml string")]
        public override string ToString()
        {
            // Only the center and axis vectors are written. The angles are not part of this text,
            // and numbers use the current culture's default formatting.
            return (string.Format
                ("<DEllipse3d center=\"{0}\" Vector0=\"{1}\" Vector90=\"{2}\"/>", string.Format("{0},{1},{2}", this.mCenter.x.ToString(), this.mCenter.y.ToString(), this.mCenter.z.ToString()),
                string.Format("{0},{1},{2}", this.mVector0.x.ToString(), this.mVector0.y.ToString(), this.mVector0.z.ToString()), 
                string.Format("{0},{1},{2}", this.mVector90.x.ToString(), this.mVector90.y.ToString(), this.mVector90.z.ToString())));
        }
        /// <summary>
        /// Set the center to the given z and the z parts of both vectors to 0.   Allows ellipse to be used as XY object.
        /// </summary>
        /// <param name="z">z coordinate</param>
        [DescriptionAttribute("Project ellipse (in place) to a fixed z.")]
        public void SetZ([DescriptionAttribute("z coordinate")]double z)
        {
            // Zeroing the vector z parts keeps the ellipse parallel to xy at the given height.
            this.mCenter.z = z;
            this.mVector0.z = 0;
            this.mVector90.z = 0;
        }
        /// <summary>
        /// Given the center and a matrix whose first 2 columns are scaled, return an ellipse.
        /// </summary>
        /// <param name="Center">Ellipse Center</param>
        /// <param name="Matrix">Matrix whose x and y columns ares scaled to become 0 and 90 degree vectors.</param>
        /// <param name="a0">scaled factor for x column</param>
        /// <param name="a90">scale factor for y column</param>
        /// <param name="StartAngle">Parametric start angle</param>
        /// <param name="SweepAngle">Parametric sweep angle</param>
        /// <returns cref="DEllipse3d">A Ellipse scaled by the matrix columns.</returns>
        /// <remarks>
        /// This method uses the first two columns of the input matrix
        /// <code>
        /// | x0 x1   |   | x0 x1 |
        /// | y0 y1   |   | y0 y1 |
        /// | z0 z1   |   | z0 z1 |
        /// | t0 t1   |
        /// </code>
        /// and multiplies the first column by <see paramref="a0"/>, the second by <see paramref="a90"/>.
        /// </remarks>
        [DescriptionAttribute("Returns an ellipse whose axis vectors are scaled columns from a matrix.")]
        public static DEllipse3d FromScaledMatrix([DescriptionAttribute("Ellipse Center")]ref DPoint3d Center, [DescriptionAttribute("Matrix whose x and y columns ares scaled to become 0 and 90 degree vectors.")]ref DMatrix3d Matrix, [DescriptionAttribute("scaled factor for x column")]double a0, [DescriptionAttribute("scale factor for y column")]double a90, [DescriptionAttribute("Parametric start angle")]Angle StartAngle, [DescriptionAttribute("Parametric sweep angle")]Angle SweepAngle)
        {
            DEllipse3d ellipse;

            DVector3d vector0 = Matrix.GetColumn(0);
            DVector3d vector90 = Matrix.GetColumn(1);
            // The columns are copied from the matrix before scaling, so the matrix itself is
            // unchanged.
            vector0.ScaleInPlace(a0);
            vector90.ScaleInPlace(a90);
            ellipse = new DEllipse3d(ref Center, ref vector0, ref vector90, StartAngle, SweepAngle);
            return ellipse;
        }
        /// <summary>
        /// Set the local xy vectors to a xy ellipse with given focii and major axis length.
        /// Return false if no solution.
        /// </summary>
        /// <param name="x0">First focal point x coordinate</param>
        /// <param name="y0">First focal point y coordinate</param>
        /// <param name="x1">Second focal point x coordinate</param>
        /// <param name="y1">Second focal point y coordinate</param>
        /// <param name="a">Major axis length.  This_must_ be at least half the focus distance.</param>
        [DescriptionAttribute("Initializes instance as a full ellipse with xy plane focii and major axis.")]
        public bool FromXYFociiAndMajorAxis([DescriptionAttribute("First focal point x coordinate")]double x0, [DescriptionAttribute("First focal point y coordinate")]double y0, [DescriptionAttribute("Second focal point x coordinate")]double x1, [DescriptionAttribute("Second focal point y coordinate")]double y1, double a)
        {
            // The center is the midpoint of the foci. The code treats a as the distance from
            // center to vertex, so b² = a² - c², with c the center-to-focus distance. Example:
            // foci at (±3,0) and a=5 give b=4.
            DPoint3d center = new DPoint3d((x0 + x1) * 0.5, (y0 + y1) * 0.5, 0);
            DPoint3d focus0 = new DPoint3d(x0, y0, 0);
            DVector3d vector0 = new DVector3d(ref center, ref focus0);

            DVector3d vector90 = DVector3d.Zero;
            double dMajor = center.Distance (ref focus0);
            double bb = a * a - dMajor * dMajor;
            // A value of a that does not exceed c has no real minor axis, and the instance is left
            // unchanged.
            if (bb <= 0.0)
                return false;
            a = Math.Abs(a);
            // Coincident foci leave no direction, so the x axis is used and the result is a circle
            // of radius a.
            if (dMajor <= Geometry.SmallAngle * a)
                vector0 = new DVector3d(1, 0, 0);
            double b = Math.Sqrt(bb);
            vector0.ScaleToLength(a);
            // The minor axis is the xy perpendicular of the major axis, so the ellipse always lies
            // in z=0.
            vector90.UnitPerpendicularXY(ref vector0);
            vector90.ScaleInPlace(b);
            this.mCenter = center;
            this.mVector0 = vector0;
            this.mVector90 = vector90;
            this.mStartAngle = Angle.Zero;
            this.mSweepAngle = Angle.TWOPI;
            return true;
        }
        /// <summary>
        /// Returns the two focal points of the instance ellipse.  
        /// There are always two focal points, but if the ellipse is circular, they are coincidnet at the center.
        /// </summary>
        /// <param name="focus0">First focal point </param>
        /// <param name="focus1">Second focal point</param>
        [DescriptionAttribute("Returns the two focal points of the instance ellipse.")]
        public void FocalPoints([DescriptionAttribute("First focal point")]out DPoint3d focus0, [DescriptionAttribute("Second focal point")]out DPoint3d focus1)
        {
            // The axes are aligned on a copy so the instance keeps its parameterisation. The foci
            // lie along the longer axis at distance sqrt(|a²-b²|) from the center.
            DEllipse3d aligned = this;
            aligned.ShiftAxesToTrueMajorMinorInPlace();
            DVector3d vector0;
            vector0 = new DVector3d();
            double dist0 = aligned.mVector0.Magnitude, dist90 = aligned.mVector90.Magnitude;
            // If the 90-degree axis is the longer one, the foci lie along that axis instead.
            double bb = dist0 * dist0 - dist90 * dist90;     // negative if ellipse is 'inverted"
            double a = Math.Sqrt(Math.Abs(bb));
            if (bb < 0.0)
                vector0 = aligned.mVector90;
            else
                vector0 = aligned.mVector0;
            vector0.NormalizeInPlace();
            focus0 = default(DPoint3d);
            focus1 = default(DPoint3d);
            focus0.SumOf(ref this.mCenter, ref vector0, a);
            focus1.SumOf(ref this.mCenter, ref vector0, -a);
        }
        /// <summary>
        /// Returns an ellipse (arc) that is a complete circle parallel to the yz plane
        /// </summary>
        /// <param name="Center">The center point of the circle</param>
        /// <param name="radius">Radius of the circle</param>
        [DescriptionAttribute("Return a full circle parallel to yz plane")]
        public static DEllipse3d FromCenterRadiusYZ([DescriptionAttribute("Circle center")]ref DPoint3d Center, [DescriptionAttribute("circle radius")]double radius)
        {
            // The vectors are along y and z, so the normal y×z points along +x.
            DEllipse3d cir = new DEllipse3d(Center.x, Center.y, Center.z, 0, radius, 0, 0, 0, radius);
            return cir;
        }
        /// <summary>
        /// Returns an ellipse (arc) that is a complete circle parallel to the zx plane
        /// </summary>
        /// <param name="Center">The center point of the circle</param>
        /// <param name="radius">Radius of the circle</param>
        [DescriptionAttribute("Return a full circle parallel to zx plane")]
        public static DEllipse3d FromCenterRadiusZX([DescriptionAttribute("Circle center")]ref DPoint3d Center, [DescriptionAttribute("circle radius")]double radius) 
                            
        {
            // The 0-degree vector is along z and the 90-degree vector along x, so the normal z×x
            // points along +y.
            DEllipse3d cir = new DEllipse3d(Center.x, Center.y, Center.z, 0, 0, radius, radius, 0, 0);
            return cir;
        }
        /// <summary>
        /// Returns an ellipse of the given radius around a specified center, which is located in the 
        /// plane defined by the specified normal vector
        /// </summary>
        /// <param name="Center">The point that is the origin of the circle</param>
        /// <param name="radius">The radius of the circle</param>
        /// <param name="Normal">A vector that is normal to the plane that defines the plane coinatining the circle.</param>
        [DescriptionAttribute("Return a full circle from center, radius, and plane normal.")]
        public static DEllipse3d FromCenterRadiusNormal([DescriptionAttribute("circle center")]ref DPoint3d Center,[DescriptionAttribute("circle radius")]double radius,[DescriptionAttribute("plane normal")]ref DVector3d Normal)
        {
            DEllipse3d ell;
            DVector3d x, y, z;
            x = default(DVector3d);
            y = default(DVector3d);
            z = default(DVector3d);
            // The triad gives two unit vectors perpendicular to Normal. Scaling both by the radius
            // gives a circle, and the start direction within the plane is whatever the triad
            // chose.
            Normal.GetNormalizedTriad(out x, out y, out z);
            x.ScaleInPlace(radius);
            y.ScaleInPlace(radius);
            ell = new DEllipse3d(ref Center, ref x, ref y);
            return ell;
        }
        /// <summary>
        /// Replace contents by circular arc through 3 distinct points.  
        /// <para>arbirary intermediate positions are allowed.</para>
        /// <para>Returns false if points are colinear or identical.</para>
        /// </summary>
        /// <param name="StartPoint">arc start point</param>
        /// <param name="MidPoint">any intermediate point along arc</param>
        /// <param name="EndPoint">arc end point</param>
        [DescriptionAttribute("Replace contents by circular arc through 3 points.  Returns false if points are colinear or identical.")]
        public bool InitCircularArcFromStartMiddleEnd
               (
               [DescriptionAttribute("arc start point")]ref DPoint3d StartPoint,
               [DescriptionAttribute("any intermediate point along arc")]ref DPoint3d MidPoint,
               [DescriptionAttribute("arc end point")]ref DPoint3d EndPoint
               )
        {
            bool result;
            
            result = false;
            // The chords run start-to-mid and mid-to-end. Their cross product fixes the plane of
            // the circle and the turning sense.
            DVector3d chordVector1 = new DVector3d(ref StartPoint, ref MidPoint);
            DVector3d chordVector2 = new DVector3d(ref MidPoint, ref EndPoint);

            DVector3d defaultNormal = default(DVector3d);
            defaultNormal.NormalizedCrossProduct(ref chordVector1, ref chordVector2);

            DVector3d perp1 = default(DVector3d);
            DVector3d perp2 = default(DVector3d); 
            
            // Each perpendicular lies in the plane and is perpendicular to its chord. A ray from
            // the start perpendicular to the first chord meets the circle at the point
            // diametrically opposite the midpoint (right angle in a semicircle). The ray from the
            // end does the same for the second chord, so the two rays meet at that opposite point.
            perp1.CrossProduct(ref chordVector1, ref defaultNormal);
            perp2.CrossProduct(ref chordVector2, ref defaultNormal);

            DRay3d ptBeg =  DRay3d.FromOriginAndDirection(ref StartPoint, ref perp1);
            DRay3d ptEnd = DRay3d.FromOriginAndDirection(ref EndPoint, ref perp2);
            DSegment3d segment;
            double fraction0, fraction1;
            // If the points are colinear or coincide, the normal degenerates and the
            // closest-approach call reports failure. The instance is then left unchanged and false
            // is returned.
            if (DRay3d.ClosestApproachSegment(ref ptBeg, ref ptEnd, out segment, out fraction0, out fraction1))
            {
                DPoint3d center = segment.mStartPoint;
                // The center is halfway between the given mid point and the diametrically opposite
                // point found from the rays.
                center = DPoint3d.FromInterpolate(ref MidPoint, 0.5, ref center);
                this.mCenter = center;
                this.mVector0.DifferenceOf(ref StartPoint, ref center);
                // The normal is a unit vector, so the 90-degree vector has the same length as the
                // radius vector and is perpendicular to it, which makes the result circular.
                this.mVector90.CrossProduct(ref defaultNormal, ref this.mVector0);
                this.mStartAngle = Angle.FromRadians(0);
                // By the inscribed angle theorem, the turn between the two chord directions is
                // half the arc from start to end, so it is doubled. Example: start, mid and end at
                // 0, 90 and 180 degrees on a circle turn 90 degrees, giving a 180 degree sweep.
                Angle sweepAngle = chordVector1.AngleTo(ref chordVector2);
                this.mSweepAngle = Angle.FromRadians(sweepAngle.Radians * 2.0);

                result = true;
            }
            return result;
        }
        /// <summary>
        /// Replace contents by circular arc inscribed in triangle.
        /// Returns false, leaves instance unchanged, if points are colinear or identical.
        /// </summary>
        [DescriptionAttribute("Replace contents by circular arc inscribed in triangle.Returns false, leaves instance unchanged, if points are colinear or identical.")]
        public bool InitCircleFromTriangleIncenter
            (
            [DescriptionAttribute("Triangle point")]ref DPoint3d pointA, 
            [DescriptionAttribute("Triangle point")]ref DPoint3d pointB,
            [DescriptionAttribute("Triangle point")]ref DPoint3d pointC
            )
        {
            bool result;

            result = false;
            DSegment3d segmentAB = new DSegment3d(ref pointA, ref pointB);
            DVector3d normal = default(DVector3d);
            // Each weight is the length of the side opposite its vertex. Weights proportional to
            // the opposite sides give the incenter in barycentric form.
            double fractionA = pointB.Distance(ref pointC);
            double fractionB = pointC.Distance(ref pointA);
            double fractionC = pointA.Distance(ref pointB);
            double perimiter = fractionA + fractionB + fractionC;

            normal.CrossProductToPoints(ref pointA, ref pointB, ref pointC);
            // The cross product of the two edges has magnitude twice the triangle area.
            // NormalizeInPlace returns that magnitude and leaves the unit normal for the circle
            // plane.
            double triangleArea = normal.NormalizeInPlace() * 0.5;

            double radius;
            // Dividing by the perimeter turns the weights into barycentric coordinates that sum to
            // 1. The inradius is 2*area/perimeter. Example: a 3-4-5 triangle has area 6 and
            // perimeter 12, so the radius is 1. A zero perimeter makes the divisions fail, and the
            // instance is left untouched.
            if (Geometry.SafeDivideInPlace(ref fractionA, ref fractionB, ref fractionC, perimiter)
                && Geometry.SafeDivide(out radius, triangleArea * 2.0, perimiter, 0.0))
            {
                DPoint3d center = DPoint3d.FromSumOf(ref pointA, fractionA, ref pointB, fractionB, ref pointC, fractionC);
                DEllipse3d ellipse = FromCenterRadiusNormal(ref center, radius, ref normal);
                // The whole struct is replaced, so the start is 0 and the sweep is whatever
                // FromCenterRadiusNormal gives. That constructor takes no angles here.
                this = ellipse;
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Replace contents by fillet between rays.
        /// Returns false if rays are colinear or parallel.
        /// </summary>
        /// <param name="RayA">incoming ray</param>
        /// <param name="RayB">outgoing ray</param>
        /// <param name="Radius">fillet radius</param>
        [DescriptionAttribute("Replace contents by fillet between rays..  Returns false if rays are colinear or parallel.")]
        public bool InitCircularFilletBetweenRays
            (
            [DescriptionAttribute("incoming ray")]ref DRay3d RayA, 
            [DescriptionAttribute("outgoing ray")]ref DRay3d RayB,
            [DescriptionAttribute("fillet radius")]double Radius
            )
        {
             bool result;
             result = false;

            // The incoming direction is negated so that both unit vectors point away from the
            // corner. Their angle is then the interior angle of the corner.
            DVector3d unitAHead = RayA.NormalizedDirection;
            DVector3d unitBHead = RayB.NormalizedDirection;
            unitAHead.NegateInPlace();

            double fractionA, fractionB;

            DSegment3d segment;
            // Parallel or colinear rays have no single closest approach, and the instance is left
            // unchanged.
            if (DRay3d.ClosestApproachSegment(ref RayA, ref RayB, out segment, out fractionA, out fractionB))
            {
                // Phi is the interior corner angle, and theta1 = pi - Phi is the turn from the
                // incoming to the outgoing direction, which is also the fillet sweep.
                Angle Phi = unitAHead.AngleTo(ref unitBHead);
                Angle theta1 = Angle.FromRadians(Math.PI - Phi.Radians);
                Angle theta2 = Angle.FromRadians(theta1.Radians * 0.5);
                // The distance from the corner to each tangent point is R*tan(turn/2). Example: a
                // 90 degree corner turns 90 degrees, so each tangent point is one radius from the
                // corner.
                double applicationDistance = theta2.Tan * Radius;

                DPoint3d filletStart = DPoint3d.FromSumOf(ref segment.mStartPoint, ref unitAHead, applicationDistance);
                DVector3d normal = default(DVector3d);
                DVector3d x = default(DVector3d);
                DVector3d y = default(DVector3d);
                normal.NormalizedCrossProduct(ref unitBHead, ref unitAHead);
                // The in-plane perpendicular to the incoming line is scaled to the radius. The
                // center lies one radius from the tangent point along its negative.
                y.CrossProduct(ref normal, ref unitAHead);
                y.ScaleInPlace(Radius);
                // normal × y has the same length as y and is perpendicular to it, which keeps the
                // fillet circular.
                x.CrossProduct(ref normal, ref y);
                this.mVector0 = y;
                this.mVector90 = x;
                DPoint3d center = DPoint3d.FromSumOf(ref filletStart, ref y, -1.0);
                this.mCenter = center;
                this.mStartAngle = Angle.Zero;
                this.mSweepAngle = theta1;
                result = true;
               }
            return result;
        }
        /// <summary>
        /// Ellipse from center, one axis endpoint, and another passthrough point.
        /// <para>Designed as a mapping function for ReadStrokes</para>
        /// </summary>
        /// <param name="CenterPoint">Circle center</param>
        /// <param name="AxisPoint">Axis endpoint, becomes start of arc</param>
        /// <param name="EndPoint">Endpoint</param>
        [DescriptionAttribute("Ellipse from center, one axis endpoint, and another passthrough point.")]        
        public bool InitEllipticalArcFromCenterAxisEnd
                    (
                    [DescriptionAttribute("Circle center")]ref DPoint3d CenterPoint,
                    [DescriptionAttribute("Axis endpoint, becomes start of arc")]ref DPoint3d AxisPoint, 
                    [DescriptionAttribute("Endpoint")]ref DPoint3d EndPoint
                    )
        {
            double b, sinEnd;
            bool result = false;
            DVector3d vectorAxis, vectorEnd;
            // The arc's 0-degree vector is the center-to-axis vector. The end point only decides
            // the second axis and the sweep.
            vectorAxis = new DVector3d(ref CenterPoint, ref AxisPoint);
            vectorEnd = new DVector3d(ref CenterPoint, ref EndPoint);
            DMatrix3d matrixAxes;
            matrixAxes = default(DMatrix3d);
            // The frame fails when the end vector is parallel to the axis vector or either vector
            // is zero. In that case the instance becomes the unit circle and false is returned.
            if (matrixAxes.InitOrthogonalFrameFromXYVectors(ref vectorAxis, ref vectorEnd))
            {
                double radiusX = vectorAxis.Magnitude;
                
                DVector3d uvEnd;
                uvEnd = default(DVector3d);
                // uvEnd holds the end vector in the frame: x runs along the axis and y
                // perpendicular to it, in the plane of the three points.
                uvEnd.ProductOfTranspose(ref matrixAxes, ref vectorEnd);
                double cosEnd;
                // cosEnd is the parametric cosine at the end point, x/|axis|. It must lie strictly
                // inside (-1,1) for a sweep that is not 0 or pi.
                if (Geometry.SafeDivide(out cosEnd, uvEnd.x, radiusX, 0.0))
                {
                    double oneMinusCsq = 1 - cosEnd * cosEnd;
                    if (oneMinusCsq > 0.0)
                    {
                        b = Math.Sqrt(oneMinusCsq);
                        // Here b is the parametric sine at the end. The 90-degree axis length is
                        // y/sin, so that sin times that length reproduces y. Example: axis length
                        // 2 and local end (1,3) give cos 0.5, sin 0.866 and a 90-degree length of
                        // about 3.464, with a 60 degree sweep.
                        if (Geometry.SafeDivide(out sinEnd, uvEnd.y, b, 0.0))
                        {
                            DVector3d vector90;
                            vector90 = default(DVector3d);
                            vector90.ProductOf(ref matrixAxes, 0.0, sinEnd, 0.0);
                            // atan2 of a positive sine gives a sweep strictly between 0 and pi.
                            Angle sweepAngle = Angle.Atan2(b, cosEnd);
                            DEllipse3d ellipse;
                            ellipse = new DEllipse3d(ref CenterPoint, ref vectorAxis, ref vector90, Angle.Zero, sweepAngle);
                            this = ellipse;
                            result = true;
                        }
                    }
                }
            }
            if (!result)
            {
                DEllipse3d ellipse;
                ellipse = UnitCircle;
                this = ellipse;
            }
            return result;
        }
        /// <summary>
        /// Initialize as a circular arc with given start, start direction, and endpoint.
        /// <para>Designed as a mapping function for ReadStrokes</para>
        /// </summary>
        /// <param name="StartPoint">Start point of arc</param>
        /// <param name="StartTangent">Tangent direction at start</param>
        /// <param name="EndPoint">End point of arc</param>
        [DescriptionAttribute("Initialize as a circular arc with given start, start direction, and endpoint.")]        
        public bool InitCircularArcFromStartTangentEnd
            (
            [DescriptionAttribute("Start point of arc")]ref DPoint3d StartPoint,
            [DescriptionAttribute("Tangent direction at start")]ref DVector3d StartTangent,
            [DescriptionAttribute("End point of arc")]ref DPoint3d EndPoint
            )
        {
            bool result;

            result = false;
            DVector3d vectorToEnd;
            vectorToEnd = new DVector3d(ref StartPoint, ref EndPoint);
            DMatrix3d frame;
            frame = default(DMatrix3d);
            // The frame's x column follows the start tangent and its y column points toward the
            // end side. A zero tangent or an end on the tangent line fails.
            if (frame.InitOrthogonalFrameFromXYVectors(ref StartTangent, ref vectorToEnd))
            {               
                DVector3d arcPoint;
                arcPoint = default(DVector3d);
                arcPoint.ProductOfTranspose(ref frame, ref vectorToEnd);
                double    rtE, ttE;
                // In frame terms, rtE is the end offset along the tangent and ttE is the offset
                // across it.
                rtE = arcPoint.x;
                ttE = arcPoint.y;
                double radius;
                // A circle tangent at the start, with its center at distance r on the y side,
                // passes through (x,y) when r = (x²+y²)/(2y). Example: the end at (1,1) gives r=1.
                // ttE equal to zero would need an infinite radius, and the division is refused.
                if (Geometry.SafeDivide(out radius, (ttE * ttE + rtE * rtE), ttE * 2.0, 0.0))
                {
                    DPoint3d center;
                    center = default(DPoint3d);
                    DVector3d vector0;
                    vector0 = default(DVector3d);
                    DVector3d vector90 = default(DVector3d);
                    // The 0-degree vector points from the center back to the start, and the
                    // 90-degree vector follows the tangent. The arc therefore starts at angle 0
                    // heading along StartTangent.
                    vector0.ProductOf(ref frame, 0.0, -radius, 0.0);
                    vector90.ProductOf(ref frame, radius, 0.0, 0.0);
                    center.SumOf(ref StartPoint, ref vector0, -1.0);
                    // The sweep is the angle of the end as seen from the center, made positive so
                    // the arc runs forward along the tangent. Example: the end at (1,1) with r=1
                    // gives atan2(1,0)=90 degrees.
                    Angle sweepAngle = Angle.Atan2(rtE, radius - ttE);
                    Angle transformedSweepAngle = sweepAngle.NormalizeToPositive();
                    DEllipse3d ellipse;
                    ellipse = new DEllipse3d(ref center, ref vector0, ref vector90, Angle.Zero, transformedSweepAngle);
                    this = ellipse;
                    result = true;
                }
            }
            if (!result)
            {
                DEllipse3d ellipse;
                ellipse = UnitCircle;
                this = ellipse;
            }           
            return result;
        }
        /// <summary>
        /// Initialize a circular arc from center, start, and end.
        /// <para>Returns false if the start and end vectors are parallel or degenerate.</para>
        /// </summary>
        /// <param name="CenterPoint">Arc center</param>
        /// <param name="StartPoint">Start point of arc</param>
        /// <param name="EndPoint">Defines end point.</param>            
        [DescriptionAttribute("Initialize a circular arc from center, start, and end.")]  
        public bool InitCircularArcFromCenterStartEnd
            (
            [DescriptionAttribute("Circle center")]ref DPoint3d CenterPoint,
            [DescriptionAttribute("Start point of arc")]ref DPoint3d StartPoint,
            [DescriptionAttribute("Defines end point.")]ref DPoint3d EndPoint
            )
        {
            bool result;

            result = false;
            DVector3d arm0 = new DVector3d(ref CenterPoint, ref StartPoint);
            DVector3d arm1 = new DVector3d(ref CenterPoint, ref EndPoint);
            DVector3d normal = default(DVector3d);
            double   cross, dot;
            // cross is the sine-weighted magnitude |a0||a1|sin and is never negative, so the sweep
            // from atan2 lies in (0,pi). The arc runs the shorter way, anticlockwise about the
            // computed normal.
            cross = normal.NormalizedCrossProduct(ref arm0, ref arm1);
            dot = arm0.DotProduct(ref arm1);
            // This rejects arms that are parallel, antiparallel or zero. For an exact half circle
            // (dot<0, cross near 0) the plane is undefined.
            if (cross > Math.Abs(dot) * Geometry.SmallAngle)
            {
                // The radius comes from the start arm only. The end point fixes the direction of
                // the end but not its distance.
                this.mVector0 = arm0;
                this.mVector90.CrossProduct(ref normal, ref arm0);
                this.mCenter = CenterPoint;
                this.mStartAngle = Angle.FromRadians(0.0);
                Angle sweepAngle;
                sweepAngle = Angle.Atan2(cross, dot);
                this.mSweepAngle = sweepAngle;
                result = true;
            }           
            return result;
        }

        /// <summary>
        /// Returns the point and tangent at an angle in parameter space.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        /// <param name="Derivative1">Computed tangent vector</param>
        /// <param name="Derivative2">Computed tangent derivative vector</param>
        [DescriptionAttribute("Returns the point at an angle in parameter space.")]  
        public DPoint3d PointAtAngle
                    (
                    [DescriptionAttribute("Parametric angle")]Angle theta,
                    [DescriptionAttribute("Computed tangent vector")]out DVector3d Derivative1,
                    [DescriptionAttribute("Computed tangent derivative vector")]out DVector3d Derivative2
                    )
        {
            DVector3d point;
            point = default(DVector3d);
            Derivative1 = default(DVector3d);
            Derivative2 = default(DVector3d);
            double c, s;
            c = theta.Cos;
            s = theta.Sin;
            // The second derivative with respect to the angle is the negated radius vector from
            // the center.
            point.SumOf(ref this.mVector0, c, ref this.mVector90, s);
            Derivative1.SumOf(ref this.mVector0, -s, ref this.mVector90, c);
            Derivative2.Negate(ref point);
            DPoint3d result = DPoint3d.FromSumOf(ref this.mCenter, ref point, 1.0);
            return result;
        }

        /// <summary>
        /// Returns the point and tangent at an angle in parameter space.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        /// <param name="Derivative1">Computed tangent vector</param>
        [DescriptionAttribute("Returns the point at an angle in parameter space.")]  
        public DPoint3d PointAtAngle
                    (
                    [DescriptionAttribute("Parametric angle")]Angle theta,
                    [DescriptionAttribute("Computed tangent vector")]out DVector3d Derivative1
                    )
        {
            Derivative1 = default(DVector3d);
            double c, s;
            c = theta.Cos;
            s = theta.Sin;
            Derivative1.SumOf(ref this.mVector0, -s, ref this.mVector90, c);
            DPoint3d result = DPoint3d.FromSumOf(ref this.mCenter, ref this.mVector0, c, ref this.mVector90, s);
            return result;
        }
        /// <summary>
        /// Returns the point at an angle in parameter space.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        /// <returns>Point on the ellipse at the input angle.</returns>
        [DescriptionAttribute("Returns the point at an angle in parameter space.")]  
        public DPoint3d PointAtAngle
                    (
                    [DescriptionAttribute("Parametric angle")]Angle theta
                    )
        {
            double c, s;
            c = theta.Cos;
            s = theta.Sin;
            DPoint3d result = DPoint3d.FromSumOf(ref this.mCenter, ref this.mVector0, c, ref this.mVector90, s);
            return result;
        }
        /// <summary>
        /// Returns the point and tangent at a fractional position.
        /// </summary>
        /// <param name="fraction">Fractional parameter</param>
        /// <param name="Derivative1">Tangent vector</param>
        /// <param name="Derivative2">Second derivative vector</param>
        [DescriptionAttribute("Returns the point and tangent at a fractional position.")]  
        public DPoint3d PointAtFraction
                    (
                    [DescriptionAttribute("fractional parameter")]double fraction,
                    [DescriptionAttribute("Tangent vector")]out DVector3d Derivative1,
                    [DescriptionAttribute("Second derivative vector")]out DVector3d Derivative2
                    )
            {
            double c, s;
            // By the chain rule, each derivative with respect to the fraction carries one factor
            // of the sweep in radians per order. Example: a sweep of pi/2 scales the angle tangent
            // by about 1.571 and the second derivative by about 2.467.
            Angle.SweepFractionToTrigFuncs(this.mStartAngle, this.mSweepAngle, fraction, out c, out s);
            double sweepRadians;
            sweepRadians = this.mSweepAngle.Radians;
            double sweepRadiansSquared;
            sweepRadiansSquared = sweepRadians * sweepRadians;
            Derivative1 = default(DVector3d);
            Derivative2 = default(DVector3d);
            Derivative1.SumOf(ref this.mVector0, -sweepRadians * s, ref this.mVector90, sweepRadians * c);
            Derivative2.SumOf(ref this.mVector0, -sweepRadiansSquared * c, ref this.mVector90, -sweepRadiansSquared * s);
            DPoint3d result = DPoint3d.FromSumOf(ref this.mCenter, ref this.mVector0, c, ref this.mVector90, s);
            return result;
        }
        /// <summary>
        /// Returns the point and tangent at a fractional position.
        /// </summary>
        /// <param name="fraction">Fractional parameter</param>
        /// <param name="Derivative1">Tangent vector.</param>
        [DescriptionAttribute("Returns the point and tangent at a fractional position.")]  
        public DPoint3d PointAtFraction
                        (
                        [DescriptionAttribute("Fractional parameter")]double fraction,
                        [DescriptionAttribute("Tangent vector.")]out DVector3d Derivative1
                        )
        {
            double c, s;
            Angle.SweepFractionToTrigFuncs(this.mStartAngle, this.mSweepAngle, fraction, out c, out s);
            double sweepRadians;
            sweepRadians = this.mSweepAngle.Radians;
            Derivative1 = default(DVector3d);
            Derivative1.SumOf(ref this.mVector0, -sweepRadians * s, ref this.mVector90, sweepRadians * c);
            DPoint3d result = DPoint3d.FromSumOf(ref this.mCenter, ref this.mVector0, c, ref this.mVector90, s);
            return result;
        }
        /// <summary>
        /// Evalute the point at a fractional position.
        /// </summary>
        /// <param name="fraction">Fractional point along the arc.  This can refer to full arcs as well as fragments of arcs.</param>
        /// <returns>Ellipse point at the fractional position</returns>
        [DescriptionAttribute("Evalute the point at a fractional position.")]  
        public DPoint3d PointAtFraction
                    (
                    [DescriptionAttribute("Fractional parameter along the arc.")]double fraction
                    )
        {
            double c, s;
            Angle.SweepFractionToTrigFuncs(this.mStartAngle, this.mSweepAngle, fraction, out c, out s);
            DPoint3d result = DPoint3d.FromSumOf(ref this.mCenter, ref this.mVector0, c, ref this.mVector90, s);

            return result;
        }
 
        /// <summary>
        /// Return true if able to compute the local xy coordinates of a space point
        /// in the (possibly scaled and skewed) coordinate system where the ellipse
        /// is a circle.
        /// </summary>
        /// <param name="SpacePoint">Space point</param>
        /// <param name="xx">coordinates in local system</param>
        /// <param name="yy">coordinates in local system</param>
        [DescriptionAttribute("Return true if able to compute the local xy coordinates of a space point in the (possibly scaled and skewed) coordinate system where the ellipse is a circle.")]
        public bool PointToPlaneCoordinates
                    (
                    [DescriptionAttribute("Space point")]ref DPoint3d SpacePoint,
                    [DescriptionAttribute("coordinates in local system.")]out double xx,
                    [DescriptionAttribute("coordinates in local system.")]out double yy
                    )
        {
            // This solves the least-squares normal equations for x and y with x*v0 + y*v90 ≈ point
            // - center. The 2x2 matrix is the Gram matrix of the axis vectors. It is singular when
            // the vectors are parallel or zero, and then Solve2x2 returns false.
            DVector3d spacePoint = new DVector3d (ref this.mCenter, ref SpacePoint);

            double a00 = this.mVector0.DotProduct(ref this.mVector0);
            double a01 = this.mVector0.DotProduct(ref this.mVector90);
            double a11 = this.mVector90.DotProduct(ref this.mVector90);
            double b0 = spacePoint.DotProduct(ref this.mVector0);
            double b1 = spacePoint.DotProduct(ref this.mVector90);

            bool result = Geometry.Solve2x2(out xx, out yy, a00, a01, a01, a11, b0, b1);
            return result;
        }
        /// <summary>
        /// Returns the fractional coordinate of a space point.
        /// The fractional coordinates takes into account direction and sweep angle.
        /// <para>
        /// This method uses PointToPlaneCoordinates for the coordinate in the
        /// local (possibly skewed/scaled) coordinate system, then returns
        /// the ellipse fraction at the (scaled,skewed coordinates) in
        /// 0 degree axis towards 90degree axis.
        /// </para>
        /// </summary>
        /// <param name="SpacePoint">Space point to convert to fraction.</param>
        /// <returns>Input space point's fractional coordinate.</returns>
        [DescriptionAttribute("Returns the ellipse's fractional coordinate of a space point.")]
        public double FractionAtPoint
                        (
                        [DescriptionAttribute("Space point to convert to fraction.")]ref DPoint3d SpacePoint
                        )
        {
            double yy, xx;
            this.PointToPlaneCoordinates(ref SpacePoint, out xx, out yy);
            return Angle.AngleToFractionInSweep(Angle.Atan2(yy, xx), this.mStartAngle, this.mSweepAngle);
        }
        /// <summary>
        /// Convert a parametric angle to a fractional coordinate on the ellipse.
        /// </summary>
        /// <param name="theta">Parametric angle</param>
        /// <returns>fractional coordinate on the ellipse.</returns>
        [DescriptionAttribute("Convert a parametric angle to a fractional coordinate on the ellipse.")]
        public double FractionAtAngle([DescriptionAttribute("Parametric angle")]Angle theta) { return Angle.AngleToFractionInSweep(theta, this.mStartAngle, this.mSweepAngle); }

        /// <summary>
        /// Convert a fractional coordinate to a parametric angle.
        /// <para>The angle is not normalized to the start angle.</para>
        /// </summary>
        /// <param name="fraction">Fractional parameter</param>
        /// <returns>angle at fraction along the arc.</returns>
        [DescriptionAttribute("Convert a fractional coordinate to a parametric angle.")]
        public Angle AngleAtFraction([DescriptionAttribute("Fractional coordinate")]double fraction) { return Angle.FromSumOf(this.mStartAngle, this.mSweepAngle, fraction); }

        /// <summary>
        /// Finds the closest ellipse point for a given space point, optionally considering only the bounded part.
        /// </summary>
        /// <param name="SpacePoint">Space point to project.</param>
        /// <param name="bounded">true to restrict search to bounded part of ellipse.</param>
        /// <param name="fraction">Fractional coordinate of closest point</param>
        /// <param name="ClosePoint">Closest point</param>
        [DescriptionAttribute("Finds the closest ellipse point for a given space point, optionally considering only the bounded part.")]
        public void ClosestFractionAndPoint
                    (
                    [DescriptionAttribute("Space point to project.")]ref DPoint3d SpacePoint,
                    [DescriptionAttribute("true to restrict search to bounded part of ellipse.")]bool bounded,
                    [DescriptionAttribute("Fractional coordinate of closest point")]out double fraction,
                    [DescriptionAttribute("Closest point")]out DPoint3d ClosePoint
                    )
        {
            // Setting the derivative of the squared distance with respect to the angle to zero
            // gives a trig polynomial in cos and sin. Its terms are sin-weighted, cos-weighted,
            // cos²-sin² and sin*cos, and it has at most 4 real roots, so 5 slots are enough.
            DVector3d spaceVector = new DVector3d(ref this.mCenter, ref SpacePoint);
            double c00 = - spaceVector.DotProduct(ref this.mVector0);
            double c01 = spaceVector.DotProduct(ref this.mVector90);
            double c11 = - this.mVector0.DotProduct(ref this.mVector90);
            double c22 = this.mVector0.DotProduct(ref this.mVector0) - this.mVector90.DotProduct(ref this.mVector90);
            double[] coffs = new double[5];
            Angle[] radians = new Angle[5];
            Polynomials.Power.Zero(coffs);
            Polynomials.Power.Accumulate(coffs, Polynomials.Trig.SW, c00);
            Polynomials.Power.Accumulate(coffs, Polynomials.Trig.CW, c01);
            Polynomials.Power.Accumulate(coffs, Polynomials.Trig.CCminusSS, c11);
            Polynomials.Power.Accumulate(coffs, Polynomials.Trig.SC, c22);
            // The largest coefficient magnitude is passed to the solver as a scale for its zero
            // tests.
            double         maxAbs = 0.0;
            Geometry.UpdateMaxAbs(ref maxAbs, c00);
            Geometry.UpdateMaxAbs(ref maxAbs, c01);
            Geometry.UpdateMaxAbs(ref maxAbs, c11);
            Geometry.UpdateMaxAbs(ref maxAbs, c22);
            int numRoot;
            Polynomials.Trig.SolveAngles(coffs, 4, maxAbs, radians, out numRoot);
            if (numRoot == 0)
            {
                fraction = 0.0;
                DPoint3d outBound = new DPoint3d();
                outBound = PointAtFraction(0.0);
                ClosePoint = outBound;

            }
            else
            {
                // The arc start is always a candidate. This covers an ellipse with no stationary
                // angles and ends of a bounded arc that are closer than every interior root.
                DPoint3d testPoint = new DPoint3d();
                DPoint3d outBound = new DPoint3d();
                outBound = PointAtFraction(0.0);
                ClosePoint = outBound;
                double distMin = ClosePoint.Distance(ref SpacePoint);
                fraction = 0.0;

                // The end point is a candidate only for bounded searches. An unbounded ellipse has
                // no end point of its own.
                if (bounded)
                {
                    testPoint = PointAtFraction(1.0);
                    double currentDistance = testPoint.Distance(ref SpacePoint);
                    if (currentDistance < distMin)
                    {
                        fraction = 1.0;
                        distMin = currentDistance;
                        ClosePoint = testPoint;
                    }
                }

                for (int i = 0; i < numRoot; i++)
                {
                    Angle theta = radians[i];
                    double c = theta.Cos;
                    double s = theta.Sin;
                    testPoint.SumOf(ref this.mCenter, ref this.mVector0, c, ref this.mVector90, s);
                    double currentDistance = testPoint.Distance(ref SpacePoint);
                    double currentFraction = Angle.AngleToFractionInSweep(theta, this.mStartAngle, this.mSweepAngle);
                    // For bounded searches, roots are accepted only when their fraction lies in
                    // [0,1], inclusive. Unbounded searches accept every root, so the fraction may
                    // fall outside that range.
                    if (!bounded || (!(currentFraction < 0.0) && !(currentFraction > 1.0)))
                    {
                        if (currentDistance < distMin)
                        {
                            distMin = currentDistance;
                            ClosePoint = testPoint;
                            fraction = currentFraction;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds the closest XY ellipse point for a given space point XY, optionally considering only the bounded part.
        /// </summary>
        /// <param name="SpacePoint">Space point to project.</param>
        /// <param name="bounded">true to restrict search to bounded part of ellipse.</param>
        /// <param name="fraction">Fractional coordinate of closest point</param>
        /// <param name="ClosePoint">Closest point</param>
        [DescriptionAttribute("Finds the closest XY ellipse point for a given space point XY, optionally considering only the bounded part.")]
        public void ClosestFractionAndPointXY
                    (
                    [DescriptionAttribute("Space point to project.")]ref DPoint3d SpacePoint,
                    [DescriptionAttribute("true to restrict search to bounded part of ellipse.")]bool bounded,
                    [DescriptionAttribute("Fractional coordinate of closest point")]out double fraction,
                    [DescriptionAttribute("Closest point")]out DPoint3d ClosePoint
                    )
        {

            DPoint3d outBound = new DPoint3d();
            DEllipse3d xy = this;
            // The search runs on the ellipse and point flattened to z=0. The result is then
            // re-evaluated on the original ellipse, so ClosePoint keeps the ellipse's own z.
            xy.mVector90.z = 0.0;
            xy.mVector0.z = 0.0;
            xy.mCenter.z = 0.0;
            DPoint3d spaceXY = SpacePoint;
            spaceXY.z = 0.0;
            DPoint3d closePointXY = new DPoint3d();
            xy.ClosestFractionAndPoint(ref spaceXY, bounded, out fraction, out closePointXY);
            outBound = PointAtFraction(fraction);
            ClosePoint = outBound;
        }

        /// <summary>
        /// Replace the instance ellipse by a transform applied to an ellipse.
        /// </summary>
        /// <param name="transform">Transform to apply.</param>
        /// <param name="ellipse">Ellipse to transform.</param>
        [DescriptionAttribute("Replace the instance ellipse by a transform applied to an ellipse.")]
        public void ProductOf(
                    [DescriptionAttribute("Transform to apply.")]ref DTransform3d transform,
                    [DescriptionAttribute("Ellipse to transform.")]ref DEllipse3d ellipse
                    )
        {
            // Only the center and axis vectors are written. The start and sweep angles of this
            // instance are kept.
            this.mCenter.ProductOf(ref transform, ref ellipse.mCenter);
            this.mVector0.ProductOf(ref transform, ref ellipse.mVector0);
            this.mVector90.ProductOf(ref transform, ref ellipse.mVector90);
        }

        #region implicit solver for ellipse intersections

        [DescriptionAttribute("Find points on ellipseA, ellipseB where the ellipses appear to intersect in XY parts only.  Caller must allocate all arrays to size 4 or more.  Returns false if the ellipses are coincident.")]
        public static bool IntersectXY
                (
                [DescriptionAttribute("First ellipse")]ref DEllipse3d ellipseA,
                [DescriptionAttribute("Second ellipse")]ref DEllipse3d ellipseB,
                [DescriptionAttribute("Array of 0 to 4 fractional coordinates on first ellipse.")]double[] fractionA,
                [DescriptionAttribute("Array of 0 to 4 points on first ellipse.")]DPoint3d[] pointA,
                [DescriptionAttribute("Array of 0 to 4 fractional coordinates on first ellipse.")]double[] fractionB,
                [DescriptionAttribute("Array of 0 to 4 poitns on second ellipse.")]DPoint3d[] pointB,
                [DescriptionAttribute("Number of intersections computed.")]out int NumIntersection
                )
        {
            NumIntersection = 0;

            int i;
            bool result;
            DVector3d uzA, uxA, uxB, uzB;
            DTransform3d frameA, worldToLocalA, frameB, worldToLocalB;
            double areaA, areaB;
            int localMethod;
            bool validA, validB;
            DPlane3d planeA, planeB;
            DPoint3d centerA = ellipseA.mCenter;
            DVector3d vector0A = ellipseA.mVector0;
            DVector3d vector90A = ellipseA.mVector90;
            DPoint3d centerB = ellipseB.Center;
            DVector3d vector0B = ellipseB.Vector0;
            DVector3d vector90B = ellipseB.Vector90;
            DVector3d normalB, normalA;

            validA = DTransform3d.InitZProjectionWithInverse
                        (out frameA, out worldToLocalA, out areaA,
                         ref centerA, ref vector0A, ref vector90A);
            validB = DTransform3d.InitZProjectionWithInverse
                        (out frameB, out worldToLocalB, out areaB,
                         ref centerB, ref vector0B, ref vector90B);
            
            result = true;
            NumIntersection = 0;
            // When both ellipses have large enough projected area, the areas are measured again as
            // xy cross products. Those values decide which ellipse provides the local frame.
            if ((areaA > 0.1) && (areaB > 0.1))
            {
                uxA = ellipseA.Vector0;
                uzA = ellipseA.Vector90;
                areaA = Math.Abs(uxA.CrossProductXY(ref uzA));
                uxB = ellipseB.Vector0;
                uzB = ellipseB.Vector90;
                areaB = Math.Abs(uxB.CrossProductXY(ref uzB));
            }
            // Method 1 solves in A's local frame and method 2 in B's. B is preferred when both
            // frames are valid and A's area is not the larger one, so the frame comes from the
            // better-conditioned ellipse.
            if (validA)
            {
                localMethod = 1;
                if (validB && !(areaA > areaB))
                    localMethod = 2;
            }
            else
            {
                localMethod = 0;
                if (validB)
                    localMethod = 2;
            }
            if (localMethod == 1)
                result = IntersectXY (ref  ellipseA, ref  worldToLocalA, ref ellipseB, fractionA, pointA, fractionB, pointB, out NumIntersection);
            else if (localMethod == 2)
                result = IntersectXY (ref  ellipseB, ref  worldToLocalB, ref ellipseA, fractionB, pointB, fractionA, pointA, out NumIntersection);
            else
            {
                // When neither ellipse has a usable xy projection frame, each ellipse is cut with
                // the other's plane instead. Each call yields at most 2 points.
                normalA = ellipseA.UnitNormal;
                normalB = ellipseB.UnitNormal;
                planeA = new DPlane3d(ref centerA, ref normalA);
                planeB = new DPlane3d(ref centerB, ref normalB);
                
                double[] fractionAtAngle = new double[2];
                double[] fractionBtAngle = new double[2];
                DPoint3d[] pointAatAngle = new DPoint3d[2];
                DPoint3d[] pointBatAngle = new DPoint3d[2];
                int aIntersects, bIntersects;
                if (Intersect(ref ellipseA, ref planeB, fractionAtAngle, pointAatAngle, out aIntersects)
                    && aIntersects > 0
                    && Intersect(ref ellipseB, ref planeA, fractionBtAngle, pointBatAngle, out bIntersects)
                    && bIntersects > 0)
                {
                    for (int sca = 0; sca < aIntersects; sca += 1)
                    {
                        for (i = bIntersects; i > 0; --i)
                        {
                            fractionA[NumIntersection] = fractionAtAngle[sca];
                            pointA[NumIntersection] = pointAatAngle[sca];
                            fractionB[NumIntersection] = fractionBtAngle[bIntersects - i];
                            pointB[NumIntersection] = pointBatAngle[bIntersects - i];
                            NumIntersection++;
                        }
                    }
                }
                else
                    result = false;
            }
            return result;
        }
        private static bool IntersectXY
                        (
                        [DescriptionAttribute("")]ref DEllipse3d ellipseA,
                        [DescriptionAttribute("")]ref DTransform3d AWorldToLocal,
                        [DescriptionAttribute("")]ref DEllipse3d ellipseB,
                        [DescriptionAttribute("")]double[] fractionA,
                        [DescriptionAttribute("")]DPoint3d[] pointA,
                        [DescriptionAttribute("")]double[] fractionB,
                        [DescriptionAttribute("")]DPoint3d[] pointB,
                        [DescriptionAttribute("")]out int NumIntersection
                        )
        {
            int i;
            Angle[] localA, localB;
            bool result;
            DPoint3d pointBAngle;
            DPoint3d pointAAngle;
            DVector3d uzB, uyB, uxB, vxB;
            DPoint3d centerB;
            DEllipse3d ellipseBPrime;

            ellipseBPrime = ellipseB;
            // B is mapped into A's local space, where A is the unit circle. Intersections are then
            // roots of unit circle against a general ellipse. The callers supply arrays of at
            // least 4, and 5 angle slots are allocated here.
            ellipseBPrime.ProductOf(ref AWorldToLocal, ref ellipseB);

            localA = new Angle[5];
            localB = new Angle[5];
            
            uzB = ellipseBPrime.Vector90; 
            uxB = ellipseBPrime.Vector90; 
            vxB = ellipseBPrime.Vector0; 
            uyB = ellipseBPrime.Vector0; 
            centerB = ellipseBPrime.Center;

            result = Polynomials.Trig.SolveUnitCircleEllipseIntersection
                        (
                        centerB.x, centerB.y,
                        uyB.x, vxB.y,
                        uxB.x, uzB.y,
                        localB, localA, out NumIntersection
                        );
            for (i = 0; i < NumIntersection; i += 1)
            {
                // Local angles are angles on the original ellipses, so they are evaluated directly
                // on ellipseA and ellipseB.
                fractionA[i] = ellipseA.FractionAtAngle(localA[i]);
                fractionB[i] = ellipseB.FractionAtAngle(localB[i]);
                pointAAngle = ellipseA.PointAtAngle(localA[i]);
                pointA[i] = pointAAngle;
                pointBAngle = ellipseB.PointAtAngle(localB[i]);
                pointB[i] = pointBAngle;
            }
            return result;
        }
        /// <summary>
        /// Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.
        /// Also returns radius and then normal to the plane of the ellipse.
        /// If non-circular, the radius is defined so that the circle has the
        /// same area as the ellipse.
        /// </summary>
        [DescriptionAttribute("Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.  Also returns radius and then normal to the plane of the ellipse.")]
        public bool IsCircular
                        (
                        [DescriptionAttribute("Radius of circle.  If non circular, radius of a circle with same area as the ellipse.")]out double radius,
                        [DescriptionAttribute("normal to plane of ellipse.")]out DVector3d normal
                        )
        {
            double radius0 = this.mVector0.Magnitude;
            double radius90 = this.mVector90.Magnitude;
            double radiusMax;

            if (radius0 > radius90)
                radiusMax = radius0;
            else
                radiusMax = radius90;

            double dot2;

            normal = default(DVector3d);
            // The normal is also filled even when the test fails.
            double vol = normal.NormalizedCrossProduct(ref this.mVector0, ref this.mVector90);
          
            dot2 = Math.Sqrt(vol);
            radius = dot2;
            int circular;

            if (Math.Abs(dot2 - radiusMax) <= Geometry.SmallAngle * radiusMax)
                circular = 1;
            else
                circular = 0;
            return circular != 0;
        }
        /// <summary>
        /// Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.
        /// </summary>
        [DescriptionAttribute("Test if ellipse is circular, i.e. axes are perpendicular and have the same magnitude.")]
        public bool IsCircular()
        {
            double radius;
            DVector3d normal = default(DVector3d);
            return this.IsCircular(out radius, out normal);
        }
        /// <summary>
        /// Test if the ellipse has full circle sweep of its angular parameter.
        /// <para> (i.e. whether this is a complete ellipse or just a elliptical arc, sector, or chord.) </para>
        /// </summary>
        /// <returns>true if the ellipse has full circle sweep of its angular parameter.  False otherwise.</returns>
        [DescriptionAttribute("Test if the ellipse has full circle sweep of its angular parameter.")]
        public bool IsFull() { return this.mSweepAngle.IsFullCircle; }
        /// <summary>
        /// Test if the ellipse has near zero sweep of its angular parameter.
        /// <para> (i.e. whether this is a degenerate ellipse which has no true area.) </para>
        /// </summary>
        /// <returns>True if sweep angle of of an ellipse is near zero. False if not.</returns>
        [DescriptionAttribute("Test if the ellipse has near zero sweep of its angular parameter.")]
        public bool IsNearZeroSweep() { return this.mSweepAngle.IsNearZero; }
        /// <summary>
        /// Test if the ellipse contains an angular parameter.
        /// </summary>
        /// <param name="theta">Angle to test</param>
        /// <returns>True if angle is inside the parameter sweep. False if not.</returns>
        [DescriptionAttribute("Test if the ellipse contains an angular parameter.")]
        public bool SweepContains([DescriptionAttribute("Angle to test")]Angle theta)
        {
            // This applies the start and sweep of this arc, so a negative sweep covers the angles
            // below the start.
            return theta.InSweep(this.mStartAngle, this.mSweepAngle);
        }
        /// <summary>
        /// Extend the ellipse axes by the specified signed lengths.
        /// Positive lengths are outward, negative lengths are inward.
        /// </summary>
        /// <param name="distance0">distance to extend 0 degree axis</param>
        /// <param name="distance90">distance to extend 90 degree axis</param>
        [DescriptionAttribute("Extend the ellipse axes by specified signed distance.  Positive distances are outward, negative distances are inward.")]
        public void ExtendAxesInPlace
                (
                [DescriptionAttribute("distance to extend 0 degree axis.")]double distance0,
                [DescriptionAttribute("Distance to extend 90 degree axis.")]double distance90
                )
        {
            // The old lengths are captured before scaling. Example: a 0-degree axis of length 3
            // with distance0 = 1 becomes length 4.
            double a0 = this.mVector0.NormalizeInPlace();
            double a90 = this.mVector90.NormalizeInPlace();
            this.mVector0.ScaleInPlace(a0 + distance0);
            this.mVector90.ScaleInPlace(a90 + distance90);
        }
        /// <summary>
        /// Converts an ellipse to major/minor axis form
        /// </summary>
        /// <param name="CenterOut">Ellipse Center</param>
        /// <param name="MatrixOut">Major and minor axis</param>
        /// <param name="MajorAxisLengthOut">Major axis length</param>
        /// <param name="MinorAxisLengthOut">Minor axis length</param>
        /// <param name="StartAngleOut">Parametric start angle</param>
        /// <param name="SweepAngleOut">Parametric sweep angle</param>
        /// <remarks>
        /// In general, the axes of an ellipse are not oriented
        /// towards the same direction as the parametric 0 and 90 degree axes. This method
        /// returns the ellipse's major and minor axes and their lengths, as well as
        /// the sweep angles. What is retuned is defined as follows:
        /// -CenterOut is the ellipse center
        /// -MatrixOut is a rotation matrix whose first column is the major axis vector and whose
        /// second column is the minor axis vector.
        /// -MajorAxisLengthOut and MinorAxisLengthOut are the axis vector lengths.
        /// -StartAngleOut and SweepAngleOut become an equivalent parametric base and sweep angle in terms of the output parameters.
        /// </remarks>
        [DescriptionAttribute("Convert ellipsse to major/minor axis form.  Returns false if ellipe is degenerate.")]
        public bool GetMajorMinorData
                    (
                    [DescriptionAttribute("Center")]out DPoint3d CenterOut,
                    [DescriptionAttribute("Matrix whose x,y columns are the major and minor axis directions.")]out DMatrix3d MatrixOut,
                    [DescriptionAttribute("Major axis length")]out double MajorAxisLengthOut,
                    [DescriptionAttribute("Minor axis length")]out double MinorAxisLengthOut,
                    [DescriptionAttribute("Parametric angle of start point.")]out Angle StartAngleOut,
                    [DescriptionAttribute("Parametric angle of end point.")]out Angle SweepAngleOut
                    )
        {
            // The major/minor shift works on a copy, so the returned angles describe the same arc
            // in the new axes while the instance stays unchanged.
            DEllipse3d ellipse = this;
            DVector3d vMajor = default(DVector3d);
            DVector3d vMinor = default(DVector3d);
            ellipse.ShiftAxesToTrueMajorMinorInPlace();

            vMajor = ellipse.mVector0;
            vMinor = ellipse.mVector90;

            CenterOut = ellipse.mCenter;
            MajorAxisLengthOut = ellipse.mVector0.Magnitude;
            MinorAxisLengthOut = ellipse.mVector90.Magnitude;
            StartAngleOut = ellipse.mStartAngle;
            SweepAngleOut = ellipse.mSweepAngle;

            MatrixOut = default(DMatrix3d);
            // A degenerate ellipse with zero or parallel axes cannot give an orthogonal frame. A
            // frame built from the major direction alone is returned with false.
            if (MatrixOut.InitOrthogonalFrameFromXYVectors(ref vMajor, ref vMinor))
                return true;
            else
            {
                //the ellipse is degenerate
                DVector3d z = default(DVector3d);
                DVector3d y = default(DVector3d);
                DVector3d x = default(DVector3d);
                vMajor.GetNormalizedTriad(out x, out y, out z);

                //define the matrix
                MatrixOut.InitColumns(ref z, ref x, ref y);

                return false ; 
            }            
        }

        /// <summary>
        /// Shift the 0 and 90 degree vectors so that the zero degree
        /// vector is towards the major axis point.
        /// </summary>
        [DescriptionAttribute("Shift the 0 and 90 degree vectors so that the zero degree vector is towards the major axis point.")]
        public void ShiftAxesToTrueMajorMinorInPlace()
        {
            // Brings the 0-degree vector onto the longer true axis of the ellipse, with the
            // 90-degree vector on the shorter one, without changing any point of the arc. Rotating
            // the parameter by half of atan2(2 u·v, |u|²-|v|²) makes the two vectors
            // perpendicular. Example: u=(2,0,0), v=(1,1,0) gives |u|²=4, |v|²=2 and 2u·v=4, so the
            // shift is 0.5*atan2(4,2), about 0.554 rad.
            double squaredMagnitude0 = this.mVector0.MagnitudeSquared;      //without taking sqRoot


            double squaredMagnitude90 = this.mVector90.MagnitudeSquared;    //without taking sqRoot
            double sum2 = squaredMagnitude90 + squaredMagnitude0;

            double dxy = this.mVector0.DotProduct(ref this.mVector90) * 2.0;
            double da = squaredMagnitude0 - squaredMagnitude90;

            // When the 90-degree vector is the longer one, both atan2 arguments are negated. That
            // moves atan2 by pi, so the half-angle moves by pi/2 and the shift lands on the other
            // true axis.
            if (da < 0.0)
            {
                da = -da;
                dxy = -dxy;
            }

            double angleSmallRatio;

            // If both the skew term and the length difference are tiny compared with |u|²+|v|²,
            // the ellipse is treated as a circle. Any pair of perpendicular radii is then already
            // a major/minor pair, so nothing is rotated.
            angleSmallRatio = Geometry.SmallAngle * sum2;

            if (!(Math.Abs(dxy) <= angleSmallRatio && da <= angleSmallRatio))
            {
                Angle rotationAngle;
                rotationAngle = Angle.FromRadians(Math.Atan2(dxy, da) * 0.5);
                this.ShiftAxesInPlace(rotationAngle);

                // If the rotation still leaves the 0-degree vector as the shorter axis, a further
                // quarter turn swaps the roles of the axes. The sign of that quarter turn follows
                // the sign of the start angle.
                if (!(this.mVector0.MagnitudeSquared >= this.mVector90.MagnitudeSquared))
                {
                    Angle angularShiftAlternate;

                    if (this.mStartAngle.Radians > 0.0)
                        angularShiftAlternate = Angle.FromRadians(Math.PI * 0.5);
                    else
                        angularShiftAlternate = Angle.FromRadians(-Math.PI * 0.5);
                    this.ShiftAxesInPlace(angularShiftAlternate);
                }
            }
        }
        /// <summary>
        /// Returns the arc length of the ellipse.
        /// <para>The result is computed by repeated Simpson refinement until successive values agree.</para>
        /// </summary>
        /// <returns>arc length of the ellipse.</returns>
        [DescriptionAttribute("Returns the arc length of the ellipse.")]
        public double ArcLength()
        {
            double arcLength;
            double s3, s4;
            
            int  parts;
            double beta; 
            double dp2;
            double startAngle, sweepAngle;
            double arcLength1, prevLength;
            DPoint3d WorldCenterPoint;
            DMatrix3d WorldMinorAxis;
            double MinorAxisLength;
            Angle WorldStartAngleOut;
            Angle WorldSweepAngleOut;
            WorldCenterPoint = default(DPoint3d);
            WorldMinorAxis = default(DMatrix3d);
            WorldStartAngleOut = default(Angle);
            WorldSweepAngleOut = default(Angle);

            double WorldMajorAxisLength;
            this.GetMajorMinorData(out WorldCenterPoint, out WorldMinorAxis, out WorldMajorAxisLength, out MinorAxisLength, out WorldStartAngleOut, out WorldSweepAngleOut);


            parts = 4;
            startAngle = WorldStartAngleOut.Radians;
            sweepAngle = WorldSweepAngleOut.Radians;
            beta = sweepAngle * 0.25;
            // Composite Simpson rule on the tangent magnitude over the major/minor
            // parameterisation, which has the same length as the original arc. prevLength holds
            // the two end values, s4 the even interior samples and s3 the odd ones, and the
            // weights are 1, 2, 4 over 6.
            prevLength = SumTangentMagnitudes(WorldMajorAxisLength, MinorAxisLength, startAngle, sweepAngle, 2);
            s4 = SumTangentMagnitudes(WorldMajorAxisLength, MinorAxisLength, beta + startAngle, beta, 3);
            dp2 = beta * 0.5;
            s3 = SumTangentMagnitudes(WorldMajorAxisLength, MinorAxisLength, dp2 + startAngle, beta, 4);
            arcLength1 = Math.Abs(beta) * ((4.0 * s3 + 2.0 * s4) + prevLength) * 0.16666666666666666;
            do
            {
                // Each pass halves the step. The old odd samples become even samples, and only the
                // new midpoints are evaluated.
                parts = parts << 1;
                s4 = s3 + s4;
                beta = dp2;
                dp2 = beta * 0.5;
                s3 = SumTangentMagnitudes(WorldMajorAxisLength, MinorAxisLength, dp2 + startAngle, beta, parts);
                arcLength = Math.Abs(beta) * ((s4 * 2.0 + (s3 * 4.0)) + prevLength) * 0.16666666666666666;
                // The loop stops when two successive estimates agree to a relative 1e-8, or after
                // the number of parts passes 512.
                if (Math.Abs(arcLength - arcLength1) <= Math.Abs(arcLength) * 1E-08)
                    break;
                arcLength1 = arcLength;
            } while (parts <= 512);
            
            return arcLength;
        }
        /// <summary>
        /// Returns the arc length of a circle with radius equal to the length of the 0-degree vector..
        /// </summary>
        /// <returns>Arc length</returns>
        [DescriptionAttribute("Returns the arc length of a circle with radius equal to the length of the 0-degree vector..")]
        public double PrimaryCircleArcLength()
        {
            // This equals the true length only for a circle whose radius is the 0-degree vector
            // length. Example: radius 2 and a sweep of pi give 2pi.
            return Math.Abs(this.mSweepAngle.Radians) * this.mVector0.Magnitude;
        }
        /// <summary>
        /// Returns the arc length of a circle with radius equal to the xy length of the 0-degree vector.
        /// </summary>
        /// <returns>Arc length</returns>
        [DescriptionAttribute("Returns the arc length of the ellipse.")]
        public double PrimaryCircleArcLengthXY()
        {
            // Only the x and y components of the 0-degree vector contribute.
            return Math.Abs(this.mSweepAngle.Radians) * this.mVector0.MagnitudeXY;
        }
        /// <summary>
        /// Returns the arc length of the ellipse, using specified Gaussian integration.
        /// </summary>
        /// <param name="maxStepRadians">Max step radians</param>
        /// <param name="numGauss">Number of gauss steps</param>
        /// <returns>Arc length</returns>
        [DescriptionAttribute("Returns the arc length of the ellipse, using specified Gaussian integration")]
        public double ArcLength2 
                        (
                        [DescriptionAttribute("Maximum subinterval size, in radians")]double maxStepRadians,
                        [DescriptionAttribute("Number of Gauss points per interval")]int numGauss
                        )
        {
            TangentMagnitudeAtRadiansFunction FunObject = new TangentMagnitudeAtRadiansFunction(ref this);
            {
                Angle a;
                Angle d = this.EndAngle;
                a = this.mStartAngle;
                // Gaussian integration of the tangent magnitude from the start angle to the end
                // angle. Subintervals are at most maxStepRadians wide, with numGauss points each.
                return GaussianQuadrature.Integrate(FunObject, a.Radians, d.Radians, maxStepRadians, numGauss);
            }
        }
        /// <summary>
        /// Compute the angle ("fraction coordinate") where a defined arc length is realized.
        /// </summary>
        /// <param name="arcLength">Arc length to find.  Must be positive and at most the arc length of the ellipse.</param>
        /// <param name="fraction">Computed fraction.  Will be 0 if requested arc length is negative, 1 if requested arc length is larger than possible value.</param>
        /// <returns>Return true if arc length is achieved. Return false if arc length is not achieved.</returns>
        [DescriptionAttribute("Compute the fraction of (bounded) ellipse at which arc length is reached. Return true if achieved.")]
        public bool ArcLengthToFraction
                    (
                    [DescriptionAttribute("Arc length to find.  Must be positive and at most the arc length of the ellipse.")]double arcLength,
                    [DescriptionAttribute("Computed fraction.   0 if requested arcLength is negative, 1 if requested is larger than possible.")]out double fraction
                    )
        {
            fraction = 0.0;
            // A negative request gives fraction 0 and false. A request longer than the whole arc
            // gives fraction 1 and false.
            if (arcLength < 0.0)
                return false;
            double ss0;

            int iter;
            double dp;
            double div;
            DEllipse3d remainingArc;
            DVector3d deriv;
            deriv = default(DVector3d);

            Angle remSweep;
            remainingArc = this;

           ss0 = ArcLength();
            div = 1.0;

            if (arcLength > ss0)
            {
                fraction = 1.0;
                return false;
            }
            iter = 0;
            
            this.PointAtFraction(1.0, out deriv);
            do
            {
                // Derivative magnitude is arc length per unit fraction, so the length error
                // divided by it is a fraction step. The step is clamped to ±0.25 so a poor
                // derivative cannot jump far.
                dp = (arcLength - ss0) / deriv.Magnitude;        //magnitude of derivative
                if (dp > 0.25)
                    dp = 0.25;
                if (dp < -0.25)
                    dp = -0.25;
                div = dp + div;
                // A step below 1e-8 counts as converged. After 20 iterations without that, false
                // is returned.
                if (Math.Abs(dp) < 1E-08)
                    {
                    fraction = div;
                    return true;
                }
                this.PointAtFraction(div, out deriv);
                remainingArc = this;
                // The remaining length is measured on a copy of the arc whose sweep is cut to the
                // current fraction.
                remSweep = Angle.FromRadians((this.mSweepAngle.Radians * div));
                remainingArc.mSweepAngle = remSweep;
                ss0 = remainingArc.ArcLength();
                iter = iter + 1;
            } while (iter < 20);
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
        [DescriptionAttribute("Sum tangent magnitudes of a pure major/minor ellipse at regularly spaced points.")]
        static private double SumTangentMagnitudes
                    (
                    [DescriptionAttribute("x axis length")]double a,
                    [DescriptionAttribute("y axis length")]double b,
                    [DescriptionAttribute("parametric start angle.")]double startRadians,
                    [DescriptionAttribute("parametric angle step.")]double stepRadians,
                    [DescriptionAttribute("number of points.")]int numPoint)
        {
            double sum = 0.0;
            double theta;
            double sa;
            double cb;
            double aa;
            double bb;
            aa = a * a;
            bb = b * b;
            for (int i = 0; i < numPoint; i += 1)
            {
                // The tangent of (a cos t, b sin t) is (-a sin t, b cos t), and its length is
                // sqrt(a² sin² + b² cos²).
                theta = (double)i * stepRadians + startRadians;
                cb = Math.Cos(theta);
                sa = Math.Sin(theta);
                sum = Math.Sqrt(cb * cb * bb + sa * sa * aa) + sum;
            }
            return sum;
        }
        /// <summary>
        /// Shift so the 0degree axis points to the given angle of the prior parameter space.
        /// </summary>
        /// <param name="theta">Angle parameter in space of the input ellipse.</param>
        [DescriptionAttribute("Shift axes so that the 0-degree axis points to a specified angle in prior parameter space")]
        public void ShiftAxesInPlace([DescriptionAttribute("Angle parameter in space of the input ellipse.")]Angle theta)
        {
            // Replaces the axes by the point and tangent vectors at theta and subtracts theta from
            // the start angle, so every point of the arc stays where it was. Example: theta=90
            // degrees makes the new 0-degree vector the old 90-degree vector and the new 90-degree
            // vector the negated old 0-degree vector, and a start of 100 degrees becomes 10
            // degrees.
            double c = theta.Cos;
            double s = theta.Sin;
            Angle preStart;
            DVector3d vector90;
            DVector3d vector0;
            vector0 = DVector3d.FromSumOf(ref this.mVector0, c, ref this.mVector90, s);
            vector90 = DVector3d.FromSumOf(ref this.mVector0, -s, ref this.mVector90, c);
            // The sweep is left unchanged because only the origin of the parameter moves.
            preStart = Angle.FromRadians(this.mStartAngle.Radians - theta.Radians);
            this.mVector0 = vector0;
            this.mVector90 = vector90;
            this.mStartAngle = preStart;
        }
        /// <summary>
        /// Alter start and end angles to reverse the direction of the arc.
        /// </summary>
        [DescriptionAttribute("Alter start and end angles to reverse the direction of the arc.")]
        public void ReverseInPlace()
        {
            // The new start is the old end, and the sweep keeps its size but changes sign.
            // Example: start 30 and sweep 60 become start 90 and sweep -60, covering the same
            // points in the other order.
            Angle startAngle = Angle.FromSumOf(this.mStartAngle, this.mSweepAngle);
            this.mStartAngle = startAngle;
            this.mSweepAngle.NegateInPlace();
        }

        /// <summary>
        /// Replace the start and end angles.
        /// </summary>
        /// <param name="StartAngle">Parametric start angle</param>
        /// <param name="EndAngle">Parametric end angle</param>
        [DescriptionAttribute("Replace the start and end angles.")]
        public void SetAngleRange([DescriptionAttribute("Parametric start angle")]Angle StartAngle, [DescriptionAttribute("Parametric end angle")]Angle EndAngle)
        {
            this.mStartAngle = StartAngle;
            // The sweep is the signed difference, so an end before the start gives a negative
            // sweep.
            Angle sweepAngle = EndAngle - StartAngle;
            this.mSweepAngle= sweepAngle;
        }

        /// <summary>
        /// Replace the start and end angles to match given start and end fractions.
        /// </summary>
        /// <param name="StartFraction">Fraction position for new start.</param>
        /// <param name="EndFraction">Fraction position for new end.</param>
        [DescriptionAttribute("Replace the start and end angles to match given start and end fractions.")]
        public void SetAngleRangeByFractions([DescriptionAttribute("Fraction position for new start.")]double StartFraction, [DescriptionAttribute("Fraction position for new end.")]double EndFraction)
        {
            // Both angles are read from the current range before SetAngleRange overwrites it.
            // Computing the end after changing the start would measure the end fraction on the new
            // arc.
            Angle angleEnd = this.AngleAtFraction(EndFraction);
            Angle angleStart = this.AngleAtFraction(StartFraction);
            this.SetAngleRange(angleStart, angleEnd);
        }

        /// <summary>
        /// Replace the sweep angle.
        /// </summary>
        /// <param name="Sweep">Sweep angle</param>
        [DescriptionAttribute("Replace the sweep angle.")]
        public void SetSweepAngle([DescriptionAttribute("Sweep angle")]Angle Sweep)
        {
            // The start is kept, so the end point moves.
            this.mSweepAngle = Sweep;
        }    

        /// <summary>
        /// Replace both the start and sweep angle so that it covers the complementary arc, starting at the former endpoint and sweeping the
        /// same forward direction.
        /// </summary>
        [DescriptionAttribute("Replace both the start and sweep angle so that it covers the complementary arc, starting at the former endpoint and sweeping the same forward direction.")]
        public void ForwardComplementInPlace()
        {
            // The start moves to the old end before the sweep is replaced, because the complement
            // begins where the original arc ended.
            Angle startAngle = Angle.FromSumOf(this.mStartAngle, this.mSweepAngle);
            this.mStartAngle = startAngle;
            Angle sweepAngle = mSweepAngle.ForwardComplement();
            this.mSweepAngle = sweepAngle;
        }

        /// <summary>
        /// Update the sweep angle so that it covers the complementary arc, beginning at the start point and proceeding to the end in the opposite sweep direction.
        /// </summary>
        [DescriptionAttribute("Update the sweep angle so that it covers the complementary arc, beginning at the start point and proceeding to the end in the opposite sweep direction.")]
        public void ReverseComplementInPlace()
        {
            // The start is kept, and the sweep becomes the rest of the circle traversed in the
            // opposite direction.
            Angle sweepAngle = this.mSweepAngle.ReverseComplement();
            this.mSweepAngle = sweepAngle;
        }

        /// <summary>
        /// Intersect a single plane with an unbounded ellipse.
        /// <para>Returns false if the ellipse is in the plane.</para> 
        /// </summary>
        /// <param name="Ellipse">Ellipse</param>
        /// <param name="Plane">Plane</param>
        /// <param name="EllipseFraction">Array (allocated by caller) of 0 to 2 fractional coordinates.</param>
        /// <param name="IntersectionPoint">Array (allocated by caller) of 0 to 2 intersection points.</param>
        /// <param name="NumIntersection">Number of intersections.</param>
        [DescriptionAttribute("Intersect a plane with an unbounded ellipse.  Returns false if the ellipse is in the plane.")]
        public static bool Intersect
                        (
                        [DescriptionAttribute("Ellipse")]ref DEllipse3d Ellipse,
                        [DescriptionAttribute("Plane")]ref DPlane3d Plane,
                        [DescriptionAttribute("Array (allocated by caller) of 0 to 2 fractional coordinates.")]double[] EllipseFraction,
                        [DescriptionAttribute("Array (allocated by caller) of 0 to 2 intersection points.")]DPoint3d[] IntersectionPoint,
                        [DescriptionAttribute("Number of intersections.")]out int NumIntersection
                        )
        {
            int localStatus = 0;
            double x1 = 0.0, y1 = 0.0;
            double x2 = 0.0, y2 = 0.0;
            bool result;
            double u0, u90;
            double h;
            // With the plane function linear, the ellipse point at (c,s) gives h + u0*c + u90*s.
            // The crossings are where the line h + u0*x + u90*y = 0 meets the unit circle in the
            // ellipse's local space.
            h = Plane.Evaluate(ref Ellipse.mCenter);
            u0 = Plane.Evaluate(ref Ellipse.mVector0);
            u90 = Plane.Evaluate(ref Ellipse.mVector90);
            NumIntersection = Roots.IntersectImplicitLineUnitCircle(ref x2, ref y2, ref x1, ref y1, ref localStatus, h, u0, u90, Geometry.TightRelTol);
            result = true;
            // A status of -2 is the only result that makes the method return false. The doc ties
            // that case to an ellipse lying in the plane. Output arrays need room for 2 entries.
            if (localStatus == -2)
                result = false;
            else if (localStatus > 0
                            && localStatus <= 2)
            {
                Angle theta0 = Angle.Atan2(y2, x2);
                EllipseFraction[0] = Ellipse.FractionAtAngle(theta0);
                // The local unit-circle coordinates weight the axis vectors directly, so the point
                // is found without going through an angle.
                DPoint3d result0 = DPoint3d.FromSumOf(ref Ellipse.mCenter, ref Ellipse.mVector0, x2, ref Ellipse.mVector90, y2);
                IntersectionPoint[0] = result0;
                if (NumIntersection > 1)
                {
                    Angle theta1 = Angle.Atan2(y1, x1);
                    EllipseFraction[1] = Ellipse.FractionAtAngle(theta1);
                    DPoint3d result1 = DPoint3d.FromSumOf(ref Ellipse.mCenter, ref Ellipse.mVector0, x1, ref Ellipse.mVector90, y1);
                    IntersectionPoint[1] = result1;
                }
            }
            return result;
        }
        /// <summary>
        /// Find ellipse fractions at which the unbounded ellipse tangent vector is perpenndicular to a given vector.
        /// </summary>
        /// <param name="Normal">Vector normal to target tangent vector.</param>
        /// <param name="EllipseFraction">Array (allocated by caller) of 2 fractional coordinates.</param>
        [DescriptionAttribute("Find ellipse fractions at which the unbounded ellipse tangent vector is perpendicular to a given vector.")]
        public bool PerpendicularTangentFractions
                    (
                    [DescriptionAttribute("Vector normal to target tangent vector.")]ref DVector3d Normal,
                    [DescriptionAttribute("Array (allocated by caller) of 2 fractional coordinates.")]double[] EllipseFraction
                    )
        {
            double theta0;
            double theta1;
            bool result = true;
            double dp, dq;
            // The tangent at angle t is -v0 sin t + v90 cos t. Its dot with Normal, -dp sin t + dq
            // cos t, is zero where t = atan2(dq,dp) and at that angle plus pi.
            dp = Normal.DotProduct(ref this.mVector0);
            dq = Normal.DotProduct(ref this.mVector90);
            // When Normal is perpendicular to both axes, every tangent qualifies. Angles 0 and pi
            // are returned with false.
            if (dp == 0.0 && dq == 0.0)
            {
                theta0 = 0.0;
                theta1 = theta0 + Math.PI;
                result = false;

            }
            else
            {
                theta0 = Math.Atan2(dq, dp);
                // The second root is taken pi away, on whichever side keeps it within (-pi,pi].
                if (theta0 <= 0.0)
                    theta1 = theta0 + Math.PI;
                else
                    theta1 = theta0 - Math.PI;
            }
            Angle angle0 = Angle.FromRadians(theta0);
            EllipseFraction[0] = this.FractionAtAngle(angle0);
            Angle angle1 = Angle.FromRadians(theta1);
            EllipseFraction[1] = this.FractionAtAngle(angle1);
            return result;
        }
        /// <summary>
        /// Initialize as a circular arc  with given start point, end point, and length.
        /// <para>Return false if the points and vectors are coplanar.</para>
        /// </summary>
        /// <param name="StartPoint">Arc start point.</param>
        /// <param name="EndPoint">Arc end point.</param>
        /// <param name="ArcLength">Length of arc.</param>
        /// <param name="PlaneVector">Additional in-plane vector.  The arc bulge is in the direction of this vector.</param>
        [DescriptionAttribute("Initialize as a circular arc  with given start point, end point, and length.  Return false if the points and vectors are coplanar.")]

        public bool InitCircularArcFromStartEndArcLength
                        (
                        [DescriptionAttribute("Arc start point.")]ref DPoint3d StartPoint,
                        [DescriptionAttribute("Arc end point.")]ref DPoint3d EndPoint,
                        [DescriptionAttribute("Length of arc.")]double ArcLength,
                        [DescriptionAttribute("Additional in-plane vector.  The arc bulge is in the direction of this vector.")]ref DVector3d PlaneVector
                        )
            {
            DVector3d xVector;
            Angle sweepAngle;
            double u1;
            double dist = StartPoint.Distance (ref EndPoint);
            double epsilon = Geometry.SmallAngle;
            bool result = false;

            // A chord can only be shorter than the arc it spans, so an arc length that is too
            // short, or equal to the chord, returns false.
            if (dist < ArcLength)
            {
                // With x the half sweep, chord/arc = sin(x)/x. The loop solves for x with Newton
                // steps. Example: a semicircle has chord 2 and arc pi, so r is about 0.6366 and x
                // = pi/2.
                double r = dist / ArcLength;
                double angle;
                if (r < Module1.aj)
                    angle = (1.0 - r * 0.7853981633974483) * Math.PI;
                else
                    angle = Math.Sqrt((1.0 - r) *6.0);
                // Newton steps on angle:
                // root of f (x) = sin (x) - x*ratio
                //        f' (x) = cos (x) - ratio
                //        dx = (sin (x) - x*ratio) / (cos(x) - ratio)
                double delta = 1.0;
                int numIter = 0;
                while (Math.Abs(delta) > epsilon)
                {
                    // The half sweep is limited to pi, which is the full circle.
                    if (angle > Math.PI)
                        angle = Math.PI;
                    if (angle < Module1.al)
                        angle = Math.PI * 0.5;
                    delta = (Math.Sin (angle) - angle * r)
                            / (Math.Cos (angle) - r);
                    angle -= delta;
                    numIter++;
                    if (numIter >= 20)
                        break;
                    }
                // Only a converged solution builds an arc. A loop that stops after 20 steps with a
                // larger step leaves the instance unchanged.
                if (Math.Abs(delta) < epsilon)
                {
                    DPoint3d Center;
                    DVector3d cDP;
                    DVector3d vDP, vDP2;

                    DMatrix3d frame;
                    DVector3d majorVector = new DVector3d(ref StartPoint, ref EndPoint);

                    frame = default(DMatrix3d);

                    if (frame.InitOrthogonalFrameFromXYVectors(ref majorVector, ref PlaneVector)
                        && Geometry.SafeDivide(out u1, Math.Cos(angle) * dist, Math.Sin (angle) * 2.0, 1.0))
                    {
                        
                        vDP2 = frame.GetColumn (2);
                        vDP = frame.GetColumn(1);
                        Center = DPoint3d.FromSumOf(ref StartPoint, ref majorVector, 0.5, ref vDP, -u1);
                        cDP = new DVector3d(ref Center, ref StartPoint);
                        xVector = default(DVector3d);
                        // The radius vector crossed with the frame's unit normal has the same
                        // length and is perpendicular to it, which keeps the arc circular. The
                        // full sweep is twice the half sweep.
                        xVector.CrossProduct(ref cDP, ref vDP2);
                        sweepAngle = Angle.FromRadians(angle * 2.0);
                        DEllipse3d ellipse = new DEllipse3d(ref Center, ref cDP, ref xVector, Angle.Zero, sweepAngle);
                        this = ellipse;                        
                        result = true;
                    }
                }
            }

            return result;
        }
    #endregion
    }
}
