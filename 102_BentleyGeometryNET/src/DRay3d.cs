using System;
using System.Linq;
using System.ComponentModel;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Ray in 3D space represented by origin point and direction vector.
    /// </summary>
    [Serializable]
    public struct DRay3d
        {
        internal DPoint3d mOrigin;
        internal DVector3d mDirection;

        /// <summary>
        /// Ray origin.
        /// </summary>
        public DPoint3d Origin
            {
            get { return this.mOrigin;}
            set { this.mOrigin = value;}
            }

        /// <summary>
        /// Ray direction.
        /// </summary>
        public DVector3d Direction
            {
            get { return this.mDirection; }
            set { this.mDirection = value; }
            }

        /// <summary>
        /// Retrieve the ray's direction vector with normalized to unit length.
        /// </summary>
        public DVector3d NormalizedDirection
            {
            get
                {
                // This works on a copy, so the stored direction keeps its original length.
                // Fractions elsewhere depend on that length.
                DVector3d unitDirection = mDirection;
                unitDirection.NormalizeInPlace();
                return unitDirection;
                }
            }


        /// <summary>
        /// Retrieve the length of the direction.
        /// </summary>
        public double Length
            {
            // This is the length of the direction vector, which is the distance from fraction 0 to
            // fraction 1. The ray itself is unbounded.
            get { return this.mDirection.Magnitude; }
            }

        /// <summary>
        /// Retrieve the xy-length of the direction vector.
        /// </summary>
        public double LengthXY
            {
            get { return this.mDirection.MagnitudeXY; }
            }

        /// <summary>
        /// Point at fraction 1, origin plus direction.
        /// </summary>
        public DPoint3d Target
            {
            get { return this.mOrigin + this.mDirection; }
            }

        /// <summary>
        /// Reset the ray to run from origin to target (target at fraction 1).
        /// </summary>
        public void Init (DPoint3d origin, DPoint3d target)
            {
            this = new DRay3d (origin, target);
            }

        /// <summary>
        /// Construtor from origin and target points.
        /// </summary>
        /// <param name="origin">Ray origin</param>
        /// <param name="target">Target point</param>
        [Description ("Construtor from origin and target points.")]
        public DRay3d ([Description("Ray origin")] DPoint3d origin,[Description ("Target point")] DPoint3d target)
            {
            mOrigin = origin;
            // The direction is the full vector from origin to target, not a unit vector, so the
            // target sits at fraction 1.
            DVector3d direction = new DVector3d (origin, target);
            mDirection = direction;
            }

        /// <summary>
        /// Construtor from origin point and direction vector.
        /// </summary>
        /// <param name="origin">Ray origin</param>
        /// <param name="direction">Ray direction</param>
        [Description ("Construtor from origin point and direction vector.")]
        public DRay3d ([Description("Ray origin")] DPoint3d origin, [Description ("Ray direction")] DVector3d direction)
            {
            mOrigin = origin;
            mDirection = direction;
            }

        /// <summary>
        /// Constructor from origin and direction as xyz components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="az">Origin z</param>
        /// <param name="dx">Direction x</param>
        /// <param name="dy">Direction y</param>
        /// <param name="dz">Direction z</param>
        [Description ("Constructor from origin and direction as xyz components.")]
        DRay3d 
            (
            [Description ("Origin x")] double ax,
            [Description ("Origin y")] double ay,
            [Description ("Origin z")] double az,
            [Description ("Direction x")] double dx,
            [Description ("Direction y")] double dy,
            [Description ("Direction z")] double dz
            )
            {
            // This constructor is private. Callers use the FromOriginAndDirection and
            // FromOriginAndTarget factories instead.
            mOrigin = new DPoint3d (ax, ay, az);
            mDirection = new DVector3d (dx, dy, dz);
            }

        /// <summary>
        /// Returns a DRay3d from origin and direction given as xy components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="dx">Direction x</param>
        /// <param name="dy">Direction y</param>
        [Description ("Returns a DRay3d from origin and direction given as xy components.")]
        public static DRay3d FromOriginAndDirection
            (
            [Description ("Origin x")] double ax,
            [Description ("Origin y")] double ay,
            [Description ("Direction x")] double dx,
            [Description ("Direction y")] double dy
            )
            {
            // The xy factories place the ray in the z = 0 plane with no z component in the
            // direction.
            DRay3d ray = new DRay3d (ax, ay, 0.0, dx, dy, 0.0);
            return ray;
            }

        /// <summary>
        /// Returns a __THSITYPE__ from origin point and direction vector given by xyz components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="az">Origin z</param>
        /// <param name="dx">Direction x</param>
        /// <param name="dy">Direction y</param>
        /// <param name="dz">Direction z</param>
        [Description ("Returns a __THSITYPE__ from origin point and direction vector given by xyz components.")]
        public static DRay3d FromOriginAndDirection
            (
            [Description ("Origin x")] double ax,
            [Description ("Origin y")] double ay,
            [Description ("Origin z")] double az,
            [Description ("Direction x")] double dx,
            [Description ("Direction y")] double dy,
            [Description ("Direction z")] double dz
            )
            {
            DRay3d ray = new DRay3d (ax, ay, az, dx, dy, dz);
            return ray;
            }

        /// <summary>
        /// Return a DRay3d with given origin and direction
        /// </summary>
        /// <param name="origin">Origin</param>
        /// <param name="direction">Direction</param>
        [Description ("Return a DRay3d with given origin and direction")]
        public static DRay3d FromOriginAndDirection
            (
            [Description ("Origin")] DPoint3d origin,
            [Description ("Direction")] DVector3d direction
            )
            {
            DRay3d ray = new DRay3d (origin, direction);
            return ray;
            }

        /// <summary>
        /// Returns a DRay3d with origin and target point given as xy components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="bx">Target x</param>
        /// <param name="by">Target y</param>
        [Description ("Returns a DRay3d with origin and target point given as xy components.")]
        public static DRay3d FromOriginAndTarget
            (
            [Description ("Origin x")] double ax,
            [Description ("Origin y")] double ay,
            [Description ("Target x")] double bx,
            [Description ("Target y")] double by
            )
            {
            // The direction is stored as target minus origin so the target lands at fraction 1.
            DRay3d ray = new DRay3d (ax, ay, 0.0, bx - ax, by - ay, 0.0);
            return ray;
            }

        /// <summary>
        /// Returns a __THSITYPE__ from origin and target points given by xyz components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="az">Origin z</param>
        /// <param name="bx">Target x</param>
        /// <param name="by">Target y</param>
        /// <param name="bz">Target z</param>
        [Description ("Returns a __THSITYPE__ from origin and target points given by xyz components.")]
        public static DRay3d FromOriginAndTarget
            (
            [Description ("Origin x")] double ax,
            [Description ("Origin y")] double ay,
            [Description ("Origin z")] double az,
            [Description ("Target x")] double bx,
            [Description ("Target y")] double by,
            [Description ("Target z")] double bz
            )
            {
            DRay3d ray = new DRay3d (ax, ay, az, bx - ax, by - ay, bz - az);
            return ray;
            }

        /// <summary>
        /// Returns a DRay3d with given origin and target.
        /// </summary>
        /// <param name="origin">Origin origin</param>
        /// <param name="target">Target point</param>
        [Description ("Returns a DRay3d with given origin and target.")]
        public static DRay3d FromOriginAndTarget
            (
            [Description ("Origin")] DPoint3d origin,
            [Description ("Target")] DPoint3d target
            )
            {
            DRay3d ray = new DRay3d (origin, target);
            return ray;
            }

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns> A string in the form <DRay3d Origin="0.0,0.0,0.0" Direction="0.0,0.0,0.0"/></returns>
        [Description ("Convert to string.")]
        public override string ToString ()
            {
            return string.Format ("<DRay3d Origin=\"{0}\" Direction=\"{1}\"/>", string.Format ("{0},{1},{2}", mOrigin.x.ToString (), mOrigin.y.ToString (), mOrigin.z.ToString ()), string.Format ("{0},{1},{2}", mDirection.x.ToString (), mDirection.y.ToString (), mDirection.z.ToString ()));

            }

        /// <summary>
        /// Returns point and 2 derivatives at fractional position.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        /// <param name="derivative1">Computed first derivative</param>
        /// <param name="derivative2">Compuated second derivative</param>
        [Description ("Returns point and 2 derivatives at fractional position.")]
        public DPoint3d PointAtFraction
            (
            [Description ("fractional position")] double fraction,
            [Description ("Computed first derivative")] out DVector3d derivative1,
            [Description ("Compuated second derivative")] out DVector3d derivative2
            )
            {
            derivative1 = this.mDirection;
            derivative2 = DVector3d.Zero;
            // The ray is linear in the fraction, so the first derivative is the direction itself
            // and the second is always zero.
            return DPoint3d.Add (this.mOrigin, derivative1, fraction);
            }

        /// <summary>
        /// Returns a point and derivative at fractional position.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        /// <param name="derivative1">Computed first derivative</param>
        [Description ("Returns a point and derivative at fractional position.")]
        public DPoint3d PointAtFraction
            (
            [Description ("fractional position")] double fraction,
            [Description ("Computed first derivative")] out DVector3d derivative1
            )
            {
            derivative1 = this.mDirection;
            return DPoint3d.Add (this.mOrigin, derivative1, fraction);
            }

        /// <summary>
        /// Returns a point at fractional position.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        [Description ("Returns a point at fractional position.")]
        public DPoint3d PointAtFraction
            ([Description ("fractional position")] double fraction)
            {
            // A fraction of 0 gives the origin and 1 gives origin + direction. A ray built from a
            // target therefore returns that target at fraction 1. Negative or larger fractions
            // extend beyond those points.
            return DPoint3d.Add (this.mOrigin, this.mDirection, fraction);
            }

        /// <summary>
        /// Returns the fractional coordinate of the closest unbounded ray point to a spacePoint
        /// </summary>
        /// <param name="spacePoint">Space point to project to the unbounded ray</param>
        [Description ("Returns the fractional coordinate of the closest unbounded ray point to a spacePoint")]
        public double FractionAtPoint
            ([Description ("Space point to project to the unbounded ray")] DPoint3d spacePoint)
            {
            double fraction;
            DVector3d AP = new DVector3d (mOrigin, spacePoint);
            // This is the projection of spacePoint onto the line, measured in units of the
            // direction vector rather than distance. Example: origin (0,0,0), direction (2,0,0)
            // and point (1,5,0) give 2/4 = 0.5. For a zero-length direction, 0.0 is the fallback
            // passed to SafeDivide, so the origin is the result.
            Geometry.SafeDivide (out fraction, mDirection.DotProduct (AP), mDirection.DotProduct (mDirection), 0.0);
            return fraction;
            }


        /// <summary>
        /// Compute closest point and fractional position to a spacePoint, optionally restricting to bounded ray.
        /// </summary>
        /// <param name="spacePoint">spacePoint</param>
        /// <param name="bounded">true to restrict to bounded ray.</param>
        /// <param name="fraction">computed fractional position</param>
        /// <param name="closePoint">Computed closest point</param>
        [Description ("Compute closest point and fractional position to a spacePoint, optionally restricting to bounded ray.")]
        public void ClosestFractionAndPoint
            (
            [Description ("spacePoint")] DPoint3d spacePoint,
            [Description ("true to restrict to bounded ray.")] bool bounded,
            [Description ("computed fractional position")] out double fraction,
            [Description ("Computed closest point")] out DPoint3d closePoint
            )
            {
            DVector3d AP = new DVector3d (mOrigin, spacePoint);
            // This uses the same projection as FractionAtPoint. Clamping happens only after it, so
            // the unbounded fraction is computed first and then limited to the 0..1 segment from
            // origin to origin + direction.
            Geometry.SafeDivide (out fraction, mDirection.DotProduct (AP), mDirection.DotProduct (mDirection), 0.0);
            // A bounded result clamps to the nearer end, 0 at the origin or 1 at origin +
            // direction. Any fraction already inside the range is left unchanged.
            if (bounded)
                {
                if (fraction > 1.0)
                    fraction = 1.0;
                else if (fraction < 0.0)
                    fraction = 0.0;
                }

            closePoint = DPoint3d.Add (mOrigin, mDirection, fraction);
            }

        /// <summary>
        /// Compute closest point and fractional position to a spacePoint, using only xy parts and optionally restricting to bounded ray.
        /// </summary>
        /// <param name="bounded">true to restrict to bounded ray.</param>
        /// <param name="fraction">computed fractional coordinate</param>
        /// <param name="closePoint">computed point on ray.</param>
        [Description ("Compute closest point and fractional position to a spacePoint, using only xy parts and optionally restricting to bounded ray.")]
        public void ClosestFractionAndPointXY
            (
            [Description ("spacePoint")] DPoint3d spacePoint,
            [Description ("true to restrict to bounded ray.")] bool bounded,
            [Description ("computed fractional coordinate")] out double fraction,
            [Description ("computed point on ray.")] out DPoint3d closePoint
            )
            {
            DVector3d AP = new DVector3d (mOrigin, spacePoint);
            // The fraction comes only from the xy parts of the direction and offset. A vertical
            // direction has a zero xy length, which gives the 0.0 fallback.
            Geometry.SafeDivide (out fraction, mDirection.DotProductXY (AP), mDirection.DotProductXY (mDirection), 0.0);
            if (bounded)
                {
                if (fraction > 1.0)
                    fraction = 1.0;
                else if (fraction < 0.0)
                    fraction = 0.0;
                }

            // The close point uses the full 3D direction, so its z follows the ray. It is not the
            // z of spacePoint.
            closePoint = DPoint3d.Add (mOrigin, mDirection, fraction);
            }


        /// <summary>
        /// Compute the (apparent) intersection of the xy parts of two (unbounded) rays.
        /// </summary>
        /// <param name="rayA">First ray</param>
        /// <param name="rayB">Second ray</param>
        /// <param name="fractionA">fractional position on first ray</param>
        /// <param name="pointA">coordinates on first ray</param>
        /// <param name="fractionB">fractional position on second ray</param>
        /// <param name="pointB">coordinates on second ray</param>
        [Description ("Compute the (apparent) intersection of the xy parts of two (unbounded) rays.")]
        public static bool IntersectXY
            (
            [Description ("First ray")] DRay3d rayA,
            [Description ("Second ray")] DRay3d rayB,
            [Description ("fractional position on first ray")] out double fractionA,
            [Description ("coordinates on first ray")] out DPoint3d pointA,
            [Description ("fractional position on second ray")] out double fractionB,
            [Description ("coordinates on second ray")] out DPoint3d pointB
            )
            {
            DVector3d uA = rayA.mDirection;
            DVector3d uB = rayB.mDirection;
            DVector3d oB_minus_oA = new DVector3d (rayA.mOrigin, rayB.mOrigin);
            // This solves oA + fA*uA = oB + fB*uB using only the x and y rows, so z plays no part
            // in the solve. Example: rayA from (0,0) with direction (2,0) and rayB from (1,-1)
            // with direction (0,1) give fA = 0.5 and fB = 1, meeting at (1,0).
            bool bResult = Geometry.Solve2x2 (out fractionA, out fractionB,
                        uA.x,  -uB.x,
                        uA.y,  -uB.y,
                        oB_minus_oA.x, oB_minus_oA.y
                        );
            // The points are built with full 3D directions, so pointA and pointB agree in x and y
            // but can differ in z. This is the "apparent" intersection seen in plan view.
            pointA = DPoint3d.Add (rayA.mOrigin, uA, fractionA);
            pointB = DPoint3d.Add (rayB.mOrigin, uB, fractionB);
            // The points are computed even when the solve fails. Callers should check the returned
            // flag before using them.
            return bResult;
            }


        /// <summary>
        /// Compute the segment joining to (unbounded) rays at their closest approach.  Return false if parallel or colinear. 
        /// </summary>
        /// <param name="rayA">first ray</param>
        /// <param name="rayB">second ray</param>
        /// <param name="segment">segment joining the closest approach points</param>
        /// <param name="fractionA">fractional position on first ray</param>
        /// <param name="fractionB">fractional position on second ray</param>
        [Description ("Compute the segment joining to (unbounded) rays at their closest approach.  Return false if parallel or colinear.")]
        public static bool ClosestApproachSegment
        (
        [Description ("first ray")] DRay3d rayA,
        [Description ("second ray")] DRay3d rayB,
        [Description ("segment joining the closest approach points")] out DSegment3d segment,
        [Description("fractional position on first ray")] out double fractionA,
        [Description("fractional position on second ray")] out double fractionB
        )
            {
            // The out parameters are set up front because C# requires every out value to be
            // assigned. They are overwritten below on every path.
            fractionA = fractionB = 0.0;
            DPoint3d oA = rayA.mOrigin;
            DPoint3d oB = rayB.mOrigin;
            DVector3d uA = rayA.mDirection;
            DVector3d uB = rayB.mDirection;
            // Both directions are normalized so the solved fA and fB are true distances along each
            // ray. Lines 436-437 divide by the original lengths to turn them back into fractions
            // of the caller's direction vectors.
            double lengthA = uA.NormalizeInPlace ();
            double lengthB = uB.NormalizeInPlace ();
            DVector3d oB_minus_oA = new DVector3d (oA, oB);
            double uA_dot_uB,fA, fB;
            // These are the closest-approach conditions: the vector from pointB to pointA must be
            // perpendicular to both uA and uB. Dotting oA + fA*uA - oB - fB*uB with uA and then
            // with uB gives these two rows. Parallel or colinear rays make the determinant zero,
            // and Solve2x2 then reports false.
            bool bResult = Geometry.Solve2x2 (
                out fA, out fB,
                uA.DotProduct (uA),  -(uA_dot_uB = uA.DotProduct (uB)),
                uA_dot_uB, -uB.DotProduct (uB),
                oB_minus_oA.DotProduct (uA), oB_minus_oA.DotProduct (uB)
                );
            DPoint3d pointA = DPoint3d.Add (oA, uA, fA);
            DPoint3d pointB = DPoint3d.Add (oB, uB, fB);
            // Example: with uA = (3,0,0), lengthA is 3. A closest point 6 units from oA gives fA =
            // 6 and fractionA = 2, so PointAtFraction(2) gives the same point.
            fractionA = fA / lengthA;
            fractionB = fB / lengthB;

            // The segment runs from the point on rayA to the point on rayB. It has zero length
            // when the rays truly intersect.
            segment = new DSegment3d (pointA, pointB);
            return bResult;
            }
        }
    }
