using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
    /// <summary>
    /// <para>A 3D ray with origin and direction.</para>
    /// <para>The direction is NOT normalized internally.</para>
    /// </summary>
    [Serializable]
    public partial struct DRay3d
    {
        /// <summary>
        /// Ray origin
        /// </summary>
        [Description("Ray origin")]
        public DPoint3d Origin { get { return mOrigin; } set { mOrigin = value; } }
        public  DPoint3d mOrigin;       // Ray  Origin
        /// <summary>
        /// Ray direction
        /// </summary>
        [Description("Ray direction")]
        public DVector3d Direction { get { return this.mDirection; } set { this.mDirection = value; } }
        public DVector3d mDirection;    // Ray Direction

        /// <summary>
        /// This works on a copy, so mDirection itself stays unnormalized.
        /// </summary>
        [Description("Property read for normalized direction vector.")]
        public DVector3d NormalizedDirection { get { DVector3d myDirection = mDirection; myDirection.NormalizeInPlace(); return myDirection; } }

        /// <summary>
        /// This is the distance covered per unit of fraction, because the direction is stored
        /// unscaled.
        /// </summary>
        [Description("length from origin to parameter 1. (Length of non-normalized direction vector).")]
        public double Length { get { return mDirection.Magnitude; } }

        [Description("length from xy projection origin to parameter 1. (Length of non-normalized xy direction vector).")]
        public double LengthXY { get { return mDirection.MagnitudeXY; } }

        [Description ("Constructor from origin and direction as xyz components.")]
        private DRay3d ([Description("Origin x")] double ax, [Description("Origin y")] double ay, [Description("Origin z")] double az,
                   [Description("Direction x")] double dx, [Description("Direction y")] double dy, [Description("Direction z")] double dz)
            {
            this.mOrigin = new DPoint3d (ax, ay, az);
            this.mDirection = new DVector3d(dx, dy, dz);
            }

        /// <summary>
        /// Returns a DRay3d from origin and direction given as xy components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="dx">Direction x</param>
        /// <param name="dy">Direction y</param>
        [Description("Returns a DRay3d from origin and direction given as xy components.")]
        public static DRay3d FromOriginAndDirection([Description("Origin x")] double ax, [Description("Origin y")] double ay,
                                [Description("Direction x")] double dx, [Description("Direction y")] double dy)
            {
            // A ray built this way has z = 0 and no z direction, so every point on it stays at z =
            // 0.
            return new DRay3d(ax, ay, 0.0, dx, dy, 0.0);
            }
        /// <summary>
        /// Returns a DRay3d from origin and direction given as xyz components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="az">Origin z</param>
        /// <param name="dx">Direction x</param>
        /// <param name="dy">Direction y</param>
        /// <param name="dz">Direction z</param>
        [Description("Returns a __THSITYPE__ from origin point and direction vector given by xyz components.")]
        public static DRay3d FromOriginAndDirection([Description("Origin x")] double ax, [Description("Origin y")] double ay, [Description("Origin z")] double az,
                                [Description("Direction x")] double dx, [Description("Direction y")] double dy, [Description("Direction z")] double dz)
            {
            return new DRay3d(ax, ay, az, dx, dy, dz);
            }

        /// <summary>
        /// Return a DRay3d with given origin and direction
        /// </summary>
        /// <param name="origin">Origin point</param>
        /// <param name="direction">Direction</param>
        [Description("Return a DRay3d with given origin and direction")]
        public static DRay3d FromOriginAndDirection([Description("Origin")] ref DPoint3d origin, [Description("Direction")] ref DVector3d direction)
            {
            return new DRay3d (ref origin, ref direction);
            }

        /// <summary>
        /// Returns a DRay3d with origin and target point given as xy components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="bx">Target x</param>
        /// <param name="by">Target y</param>
        [Description("Returns a DRay3d with origin and target point given as xy components.")]
        public static DRay3d FromOriginAndTarget([Description("Origin x")] double ax, [Description("Origin y")] double ay,
                                [Description("Target x")] double bx, [Description("Target y")] double by)
            {
            // The xy forms always set z to 0 for both the origin and the direction, so the ray
            // lies in the plane z = 0.
            return new DRay3d(ax, ay, 0.0, bx - ax, by - ay, 0.0);
            }
        /// <summary>
        /// Returns a DRay3d from origin and target points given by xyz components.
        /// </summary>
        /// <param name="ax">Origin x</param>
        /// <param name="ay">Origin y</param>
        /// <param name="az">Origin z</param>
        /// <param name="bx">Target x</param>
        /// <param name="by">Target y</param>
        /// <param name="bz">Target z</param>
        [Description("Returns a __THSITYPE__ from origin and target points given by xyz components.")]
        public static DRay3d FromOriginAndTarget([Description("Origin x")] double ax, [Description("Origin y")] double ay, [Description("Origin z")] double az,
                                [Description("Target x")] double bx, [Description("Target y")] double by, [Description("Target z")] double bz)
            {
            // The direction is target - origin, so fraction 1 lands exactly on the target.
            return new DRay3d(ax, ay, az, bx - ax, by - ay, bz - az);
            }

        /// <summary>
        /// Returns a DRay3d with given origin and target.
        /// </summary>
        /// <param name="origin">Origin</param>
        /// <param name="target">Target</param>
        [Description("Returns a DRay3d with given origin and target.")]
        public static DRay3d FromOriginAndTarget([Description("Origin")] ref DPoint3d origin, [Description("Target")] ref DPoint3d target)
            {
            return new DRay3d (ref origin, ref target);
            }

        ///<summary>
        /// Returns an XML representation of this ray
        /// </summary>
        /// <returns>XML representation of this ray</returns>
        [Description ("")]
        public override string ToString ()
            {
            return string.Format ("<DRay3d Origin=\"{0}\" Direction=\"{1}\"/>",
            string.Format ("{0},{1},{2}", this.mOrigin.x.ToString (), this.mOrigin.y.ToString (), this.mOrigin.z.ToString ()),
            string.Format ("{0},{1},{2}", this.mDirection.x.ToString (), this.mDirection.y.ToString (), this.mDirection.z.ToString ()));
            }

        /// <summary>
        /// Returns point and 2 derivatives at fractional position.
        /// </summary>
        /// <param name="fraction">fractional position </param>
        /// <param name="Derivative1">Computed first derivative</param>
        /// <param name="Derivative2">Compuated second derivative</param>
        [Description("Returns point and 2 derivatives at fractional position.")]
        
        public DPoint3d PointAtFraction([Description("fractional position")] double fraction,
                            [Description("Computed first derivative")] out DVector3d Derivative1, [Description("Compuated second derivative")] out DVector3d Derivative2)
            {
            // The ray is linear in the fraction, so the first derivative is the whole unnormalized
            // direction at every fraction and the second derivative is always zero.
            Derivative1 = this.mDirection;
            Derivative2 = DVector3d.Zero;
            return DPoint3d.FromSumOf(ref this.mOrigin, ref Derivative1, fraction);
            }
        /// <summary>
        /// Returns a point and derivative at fractional position.
        /// </summary>
        /// <param name="fraction">fractional position </param>
        /// <param name="Derivative1">Computed first derivative</param>
        [Description("Returns a point and derivative at fractional position.")]        
        public DPoint3d PointAtFraction([Description("fractional position")] double fraction, [Description("Computed first derivative")] out DVector3d Derivative1)
            {
            Derivative1 = this.mDirection;
            return DPoint3d.FromSumOf(ref this.mOrigin, ref Derivative1, fraction);
            }
        /// <summary>
        /// Returns a point at fractional position.
        /// </summary>
        /// <param name="fraction">fractional position </param>
        [Description("Returns a point at fractional position.")]
        public DPoint3d PointAtFraction([Description("fractional position")] double fraction)
            {
            // Fraction 0 is the origin and fraction 1 is origin + direction. Values outside [0,1]
            // extend the ray in either direction.
            return DPoint3d.FromSumOf(ref this.mOrigin, ref this.mDirection, fraction);
            }

        /// <summary>
        /// Returns the fractional coordinate of the closest unbounded ray point to a SpacePoint
        /// </summary>
        /// <param name="SpacePoint">Space point to project to the unbounded ray</param>
        [Description("Returns the fractional coordinate of the closest unbounded ray point to a SpacePoint")]
        public double FractionAtPoint([Description("Space point to project to the unbounded ray")] ref DPoint3d SpacePoint)
            {
            double fraction;
            DVector3d VectorOriginToPoint = new DVector3d (ref this.mOrigin, ref SpacePoint);
            // fraction = (direction . (point - origin)) / |direction|^2, measured in units of the
            // unscaled direction. For example, origin 0, direction (2,0,0) and point (3,5,0) give
            // 6/4 = 1.5. A zero direction yields the default 0.
            Geometry.SafeDivide (out fraction, this.mDirection.DotProduct (ref VectorOriginToPoint), this.mDirection.DotProduct (ref this.mDirection), 0.0);
            return fraction;
            }


        /// <summary>
        /// Compute closest point and fractional position to a SpacePoint, optionally restricting to bounded ray.
        /// </summary>
        /// <param name="SpacePoint">SpacePoint</param>
        /// <param name="bounded">true to restrict to bounded ray.</param>
        /// <param name="fraction">computed fractional position</param>
        /// <param name="ClosePoint">Computed closest point</param>
        [Description("Compute closest point and fractional position to a SpacePoint, optionally restricting to bounded ray.")]
        public void ClosestFractionAndPoint([Description("SpacePoint")] ref DPoint3d SpacePoint,
                                [MarshalAs(UnmanagedType.U1), Description("true to restrict to bounded ray.")] bool bounded,
                                [Description("computed fractional position")] out double fraction,
                                [Description("Computed closest point")] out DPoint3d ClosePoint)
            {
            DVector3d VectorOriginToPoint = new DVector3d (ref this.mOrigin, ref SpacePoint);
            DPoint3d closePoint;
            // The same projection as FractionAtPoint is used, with a zero direction giving
            // fraction 0, so ClosePoint is the origin.
            Geometry.SafeDivide (out fraction, this.mDirection.DotProduct (ref VectorOriginToPoint), this.mDirection.DotProduct (ref this.mDirection), 0.0);
            // Clamping to [0,1] keeps the result on the segment from the origin to origin +
            // direction. The point is recomputed from the clamped fraction, so it lands on an
            // endpoint when out of range.
            if (bounded)
                {
                if (fraction > 1.0)
                    fraction = 1.0;
                else if (fraction < 0.0)
                    fraction = 0.0;
                }
            closePoint = DPoint3d.FromSumOf(ref this.mOrigin, ref this.mDirection, fraction);
            ClosePoint = closePoint;
            }

        /// <summary>
        /// Compute closest point and fractional position to a SpacePoint, using only xy parts and optionally restricting to bounded ray.
        /// </summary>
        /// <param name="SpacePoint">SpacePoint</param>
        /// <param name="bounded">true to restrict to bounded ray.</param>
        /// <param name="fraction">computed fractional coordinate</param>
        /// <param name="ClosePoint">computed point on ray.</param>
        [Description("Compute closest point and fractional position to a SpacePoint, using only xy parts and optionally restricting to bounded ray.")]
        public void ClosestFractionAndPointXY([Description("SpacePoint")] ref DPoint3d SpacePoint,
                                [MarshalAs(UnmanagedType.U1), Description("true to restrict to bounded ray.")] bool bounded,
                                [Description("computed fractional coordinate")] out double fraction, [Description("computed point on ray.")] out DPoint3d ClosePoint)
            {
            DVector3d VectorOriginToPoint = new DVector3d (ref this.mOrigin, ref SpacePoint);
            DPoint3d closePoint;
            // The fraction comes from xy parts only, but the point below uses the full direction.
            // z therefore follows the ray at that fraction rather than matching SpacePoint. A
            // vertical ray has zero xy length, so it gets the SafeDivide default of 0, which is
            // the origin.
            Geometry.SafeDivide (out fraction, this.mDirection.DotProductXY (ref VectorOriginToPoint), this.mDirection.DotProductXY (ref this.mDirection), 0.0);
            if (bounded)
                {
                if (fraction > 1.0)
                    fraction = 1.0;
                else if (fraction < 0.0)
                    fraction = 0.0;
                }
            closePoint = DPoint3d.FromSumOf(ref this.mOrigin, ref this.mDirection, fraction);
            ClosePoint = closePoint;
            }

        /// <summary>
        /// Apply a transform to the DRay3d
        /// </summary>
        /// <param name="transform">Transform to apply.</param>
        /// <param name="ray">Ray to transform</param>
        [Description("Apply a transform to the DRay3d")]
        public void ProductOf ([Description("Transform to apply.")] ref DTransform3d transform, [Description("Ray to transform")] ref DRay3d ray)
            {
            // Origin and direction are transformed separately through their own point and vector
            // ProductOf, so fraction f on the source ray maps to fraction f on the result.
            this.mOrigin.ProductOf (ref transform, ref ray.mOrigin);
            this.mDirection.ProductOf (ref transform, ref ray.mDirection);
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
        [Description("Compute the (apparent) intersection of the xy parts of two (unbounded) rays.")]
        [return:MarshalAs(UnmanagedType.U1)]
        public static bool IntersectXY([Description("First ray")] ref DRay3d rayA, [Description("Second ray")] ref DRay3d rayB,
                        [Description("fractional position on first ray")] out double fractionA, [Description("coordinates on first ray")] out DPoint3d pointA,
                        [Description("fractional position on second ray")] out double fractionB, [Description("coordinates on second ray")] out DPoint3d pointB)
            {
            DVector3d vectorAB;
            bool solved;
            DPoint3d fromSumOf;
            DPoint3d point;
            DVector3d mDirection = rayA.mDirection, dirB = rayB.mDirection;
            vectorAB = new DVector3d(ref rayA.mOrigin, ref rayB.mOrigin);
            // This solves originA + fractionA*dirA = originB + fractionB*dirB using x and y only.
            // For example, A at (0,0) with direction (2,0) and B at (1,-1) with direction (0,1)
            // give fractionA = 0.5 and fractionB = 1, meeting at (1,0).
            solved = Geometry.Solve2x2 (out fractionA, out fractionB, mDirection.x, 0.0 - dirB.x, mDirection.y, 0.0 - dirB.y, vectorAB.x, vectorAB.y);
            // Each point is built with its full 3D direction, so pointA and pointB share x and y
            // but can differ in z. They are computed even when solved is false.
            fromSumOf = DPoint3d.FromSumOf (ref rayA.mOrigin, ref mDirection, fractionA);
            pointA = fromSumOf;
            point = DPoint3d.FromSumOf (ref rayB.mOrigin, ref dirB, fractionB);
            pointB = point;
            return solved;
            }
        /// <summary>
        /// Compute the segment joining to (unbounded) rays at their closest approach.  Return false if parallel or colinear.
        /// </summary>
        /// <param name="rayA">first ray</param>
        /// <param name="rayB">second ray</param>
        /// <param name="segment">segment joining the closest approach points</param>
        /// <param name="fractionA">fractional position on first ray</param>
        /// <param name="fractionB">fractional position on second ray</param>
        [Description("Compute the segment joining to (unbounded) rays at their closest approach.  Return false if parallel or colinear.")]
        [return:MarshalAs(UnmanagedType.U1)]
        public static bool ClosestApproachSegment([Description("first ray")] ref DRay3d rayA, [Description("second ray")] ref DRay3d rayB,
                                    [Description("segment joining the closest approach points")] out DSegment3d segment,
                                    [Description("fractional position on first ray")] out double fractionA,
                                    [Description("fractional position on second ray")] out double fractionB)
            {
            fractionA = 0.0;
            fractionB = 0.0;
            double numer;
            double denom;
            double dotAB;
            bool hasSolution;
            DVector3d vectorAB;
            double lengthA;
            double lengthB;
            DSegment3d segment2;
            DPoint3d pointA;
            DPoint3d pointB;
            DVector3d mDirection = rayA.mDirection;
            DVector3d dirB = rayB.mDirection;
            DPoint3d mOrigin = rayA.mOrigin;
            DPoint3d origin = rayB.mOrigin;
            // Normalizing the copies puts the 2x2 system in distance units, with a unit diagonal,
            // and leaves the callers' rays unchanged. The returned lengths are kept to turn
            // distances back into fractions.
            lengthA = mDirection.NormalizeInPlace ();
            lengthB = dirB.NormalizeInPlace ();
            vectorAB = new DVector3d(ref mOrigin, ref origin);
            dotAB = mDirection.DotProduct (ref dirB);
            // The equations make the vector between the two points perpendicular to both
            // directions: sA - dotAB*sB = AB.uA and dotAB*sA - sB = AB.uB, where uA, uB are the
            // unit directions. denom gets sA and numer gets sB, both as distances along the rays
            // rather than fractions.
            hasSolution = Geometry.Solve2x2 (out denom, out numer, 1.0, 0.0 - dotAB, dotAB, -1.0, vectorAB.DotProduct (ref mDirection), vectorAB.DotProduct (ref dirB));
            pointA = DPoint3d.FromSumOf (ref mOrigin, ref mDirection, denom);
            pointB = DPoint3d.FromSumOf (ref origin, ref dirB, numer);
            // Distance divided by direction length gives the fraction. For example, a direction of
            // length 4 with the closest point 2 units from the origin gives fraction 0.5.
            fractionA = denom / lengthA;
            fractionB = numer / lengthB;
            segment2 = new DSegment3d(ref pointA, ref pointB);
            segment = segment2;
            // When the rays are parallel, hasSolution is false. The points, segment and fractions
            // are then built from whatever Solve2x2 left in denom and numer.
            return hasSolution;
            }
        }
    }
