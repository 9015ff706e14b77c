/*
 * Finds the point on a polyline, given as a list of DPoint3d vertices, that is nearest a space
 * point. ClosestPoint measures true 3D distance and ClosestPointXY measures only x and y. Both
 * walk each segment once, testing first its later vertex and then the projection of the space
 * point when that projection falls strictly inside the segment, keeping the best so far. The
 * result is reported as a point plus a segment index and fraction.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
    ///<summary>
    /// Closest point searches on a linestring of DPoint3d.
    ///</summary>
    public struct DPoint3dLineString
        {
        ///<summary>
        /// Evaluate closest point between a linestring (defined as DPoint3d.. one per vertex) and a control point
        /// using straight line segments.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static
        bool ClosestPoint
            (
            List<DPoint3d> points,
            ref DPoint3d spacePoint,
            out DPoint3d closestPoint,      //!< [out] fractional point on linestring nearest spacePoint
            out int index,                //!< [out] point index preceding the fractional point.
            out double fraction           //!< [out] fraction of the segment from points[index] to points[index+1] containing the point.
            )
            {
            int n = points.Count;
            index = 0;
            fraction = 0.0;
            // An empty list returns false with closestPoint set to DPoint3d.Zero and index and
            // fraction both 0. With one point the loop below never runs, so that point is returned
            // with fraction 0.
            if (n <= 0)
                {
                closestPoint = DPoint3d.Zero;
                return false;
                }

            // The first vertex seeds the minimum, so each segment only needs to test its later
            // vertex and its interior.
            DPoint3d point0 = points[0];
            double minDist = spacePoint.Distance (ref point0);
            index = 0;
            closestPoint = points[0];

            DVector3d vector01 = default (DVector3d);
            DVector3d vector0P = default (DVector3d);
            DPoint3d intersectionPoint = default (DPoint3d);
            for (int i = 1; i < n; i++)
                {
                DPoint3d pointA = points[i - 1];
                DPoint3d pointB = points[i];
                // Both vectors are based at pointB, the later vertex, so dot divided by the
                // squared length is the projection's fraction measured from pointB back toward
                // pointA.
                vector01.DifferenceOf (ref pointA, ref pointB);
                vector0P.DifferenceOf (ref spacePoint, ref pointB);
                double d0 = vector0P.Magnitude;
                double length01Squared;
                double dot = vector01.DotProduct (ref vector0P);
                // Strict comparison keeps the earliest of equally near candidates. A vertex hit
                // reports index i with fraction 0, so when the last vertex is nearest, index is n
                // - 1.
                if (d0 < minDist)
                    {
                    minDist = d0;
                    index = i;
                    fraction = 0.0;
                    closestPoint = points[i];
                    }
                length01Squared = vector01.MagnitudeSquared;
                
                // Strict bounds leave segment ends to the vertex tests and skip zero-length
                // segments, where length01Squared is 0 and no dot can lie between, so the division
                // never sees zero.
                if (dot > 0.0 && dot < length01Squared)
                    {
                    double fractionOf01 = dot / length01Squared;
                    intersectionPoint.SumOf (ref pointB, ref vector01, fractionOf01);
                    d0 = intersectionPoint.Distance (ref spacePoint);
                    if (d0 < minDist)
                        {
                        minDist = d0;
                        index = i - 1;
                        // The fraction is flipped to run from points[i-1]: a projection at
                        // fractionOf01 = 0.25 from pointB lies at fraction 0.75 from pointA and is
                        // reported as index i-1.
                        fraction = 1.0 - fractionOf01;
                        closestPoint = intersectionPoint;
                        }
                    }
                }
            return true;
            }

        ///<summary>Finds the 'closest'  (in xy-plane) point on a polygon to a point in space.  </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static
        bool ClosestPointXY
            (
            List<DPoint3d> points,
            ref DPoint3d spacePoint,
            out DPoint3d closestPoint,      //!< [out] fractional point on linestring nearest spacePoint
            out int index,                //!< [out] point index preceding the fractional point.
            out double fraction           //!< [out] fraction of the segment from points[index] to points[index+1] containing the point.
            )
            {
            int n = points.Count;
            index = 0;
            fraction = 0.0;
            if (n <= 0)
                {
                closestPoint = DPoint3d.Zero;
                return false;
                }

            DPoint3d point0 = points[0];
            // Same walk as ClosestPoint, but every distance and dot product ignores z, so the
            // nearest point is chosen by its plan projection.
            double minDist = spacePoint.DistanceXY (ref point0);
            index = 0;
            closestPoint = points[0];

            DVector3d vector01 = default (DVector3d);
            DVector3d vector0P = default (DVector3d);
            DPoint3d intersectionPoint = default (DPoint3d);
            for (int i = 1; i < n; i++)
                {
                DPoint3d pointA = points[i - 1];
                DPoint3d pointB = points[i];
                vector01.DifferenceOf (ref pointA, ref pointB);
                vector0P.DifferenceOf (ref spacePoint, ref pointB);
                double d0 = vector0P.MagnitudeXY;
                double length01Squared;
                double dot = vector01.DotProductXY (ref vector0P);
                if (d0 < minDist)
                    {
                    minDist = d0;
                    index = i;
                    fraction = 0.0;
                    closestPoint = points[i];
                    }
                length01Squared = vector01.MagnitudeSquaredXY;
                    
                if (dot > 0.0 && dot < length01Squared)
                    {
                    double fractionOf01 = dot/ length01Squared;
                    // The candidate is built with the full 3D vector01, so closestPoint carries
                    // the z interpolated along the segment even though only xy distance was
                    // compared.
                    intersectionPoint.SumOf (ref pointB, ref vector01, fractionOf01);
                    d0 = intersectionPoint.DistanceXY (ref spacePoint);
                    if (d0 < minDist)
                        {
                        minDist = d0;
                        index = i - 1;
                        fraction = 1.0 - fractionOf01;
                        closestPoint = intersectionPoint;
                        }
                    }
                }
            return true;
            }
        }

}
