/*
 * Finds the point on a polyline nearest a given point, either in the x-y plane or in full 3d. Each
 * method starts from the first vertex and walks the segments in order, testing each later vertex
 * and the foot of the perpendicular on each segment, and keeps the nearest candidate seen so far.
 * Results come back through out parameters as the point, the index of the segment start and a
 * fraction along that segment, with a bool that is false only for an empty list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    public struct DPoint3dLineString
    {
        /// <summary>Find the closest point on a linestring, measuring in the x-y plane (ignore z)
        /// </summary>
        /// <param name="points">Linestring points</param>
        /// <param name="spacePoint">Space point</param>
        /// <param name="closestPoint">Closest space point</param>
        /// <param name="index">Index to base point</param>
        /// <param name="fraction">Fractional position between base and next</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ClosestPointXY(List <DPoint3d> points, ref DPoint3d spacePoint, out DPoint3d closestPoint, out Int32 index, out double fraction)
            {
            Int32 n = points.Count;
            index = 0;
            fraction = 0.0;
            // An empty list has no candidate, so the outputs are zeroed and false is returned; a
            // single point skips the loop and returns that point with index 0 and fraction 0.
            if (n <= 0)
                {
                closestPoint = DPoint3d.Zero;
                return false;
                }

            DPoint3d test = points[0];
            double distance = spacePoint.DistanceXY(test);
            index = 0;
            closestPoint = points[0];
            DVector3d lineDelta = new DVector3d();
            DVector3d pointDelta = new DVector3d();
            for (Int32 i = 1; i < n; i++)
                {
                DPoint3d pointB = points[i];
                // delta runs backward, from points[i] to points[i-1], so the projection below is
                // measured from the later vertex.
                DVector3d delta = points[i - 1] - pointB;
                lineDelta = delta;
                DPoint3d pointA = points[i];
                pointDelta = spacePoint - pointA;
                double thisDistance = pointDelta.MagnitudeXY;
                // Strict less-than keeps the earlier candidate on ties.
                if (thisDistance < distance)
                    {
                    distance = thisDistance;
                    index = i;
                    fraction = 0.0;
                    closestPoint = points[i];
                    }
                double MagnitudeSquared = lineDelta.MagnitudeSquaredXY;
                double quotient = lineDelta.DotProductXY(pointDelta);
                // Requiring quotient strictly between 0 and the squared length keeps the foot
                // inside the segment and leaves endpoints to the vertex tests. It also skips
                // zero-length segments, where both values are 0 and the next line would divide by
                // zero. For (0,0),(10,0) and space point (3,5): delta=(-10,0), pointDelta=(-7,5),
                // quotient 70 of 100, so quotient1 0.7 gives (3,0) at distance 5.
                if (quotient > 0.0 && quotient < MagnitudeSquared)
                    {
                    double quotient1 = quotient / MagnitudeSquared;
                    DPoint3d interpolated = DPoint3d.Add(points[i], delta, quotient1);
                    thisDistance = interpolated.DistanceXY(spacePoint);
                    if (thisDistance < distance)
                        {
                        distance = thisDistance;
                        // Converts to the forward convention, where the base is the earlier vertex
                        // and the fraction runs from it, so 0.7 back from points[1] becomes index
                        // 0, fraction 0.3.
                        index = i - 1;
                        fraction = 1.0 - quotient1;
                        closestPoint = interpolated;
                        }
                    }
                }
            // Reaching here means at least one point existed, so closestPoint, index and fraction
            // describe either a vertex or an interior segment point.
            return true;
            }
 
        /// <summary>Find the closest point on a linestring in 3d space
        /// </summary>
        /// <param name="points">Points</param>
        /// <param name="spacePoint">Space point</param>
        /// <param name="closestPoint">Closest space point</param>
        /// <param name="index">Index to base point</param>
        /// <param name="fraction">Fractional position between base and next</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ClosestPoint(List <DPoint3d> points, ref DPoint3d spacePoint, out DPoint3d closestPoint, out Int32 index, out double fraction)
            {
            Int32 n = points.Count;
            index = 0;
            fraction = 0.0;
            if (n <= 0)
                {
                closestPoint = DPoint3d.Zero;
                return false;
                }

            DPoint3d test = points[0];
            // Same walk as ClosestPointXY, but distances, lengths and dot products use all three
            // coordinates.
            double distance = spacePoint.Distance(test);
            index = 0;
            closestPoint = points[0];
            DVector3d lineDelta = new DVector3d();
            DVector3d pointDelta = new DVector3d();
            for (Int32 i = 1; i < n; i++)
                {
                DPoint3d pointB = points[i];
                DVector3d delta = points[i - 1] - pointB;
                lineDelta = delta;
                DPoint3d pointA = points[i];
                pointDelta = spacePoint - pointA;
                double thisDistance = pointDelta.Magnitude;
                if (thisDistance < distance)
                    {
                    distance = thisDistance;
                    index = i;
                    fraction = 0.0;
                    closestPoint = points[i];
                    }
                double MagnitudeSquared = lineDelta.MagnitudeSquared;
                double quotient = lineDelta.DotProduct(pointDelta);

                if (quotient > 0.0 && quotient < MagnitudeSquared)
                    {
                    double quotient1 = quotient / MagnitudeSquared;
                    DPoint3d interpolated = DPoint3d.Add(points[i], delta, quotient1);
                    thisDistance = interpolated.Distance(spacePoint);
                    if (thisDistance < distance)
                        {
                        distance = thisDistance;
                        index = i - 1;
                        fraction = 1.0 - quotient1;
                        closestPoint = interpolated;
                        }
                    }
                }
            return true;
            }
    }
}
