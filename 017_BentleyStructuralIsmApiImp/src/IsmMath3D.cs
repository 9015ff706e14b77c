using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Math related to 3D.
    /// </summary>
    public static class IsmMath3D
    {
        /// <summary>
        /// Gets the collinear intersections of the specified set of segments from intersecting them with another set of segments.
        /// </summary>
        /// <param name="baseLine">The base line. Segments before and after the intersection are ignored.</param>
        /// <param name="segmentsA">The segments from set A.</param>
        /// <param name="segmentsB">The segments from set B.</param>
        /// <param name="minimumIntersectionLength">Minimum length of an intersection. Shorter intersections are ignored.</param>
        /// <returns>A list of segments.</returns>
        static public List<IsmLineSegment3D> ColinearSegmentSetIntersection(IsmLineSegment3D baseLine, IList<IsmLineSegment3D> segmentsA, IList<IsmLineSegment3D> segmentsB, double minimumIntersectionLength)
        {
            // Every overlap is measured as a ratio along baseLine, so segments in both sets are
            // assumed to lie on or near that line. Parts of an overlap that fall outside ratio
            // 0..1 are not trimmed here.
            var newSegmentsB = new List<IsmLineSegment3D>();

            foreach (var segmentA in segmentsA)
            {
                // Each segment is reduced to its ratio interval [min, max] on the base line, so
                // segment direction does not matter. For example, a segment stored end to start
                // with ratios 0.8 and 0.2 becomes [0.2, 0.8].
                var baseLineRatioStartA = baseLine.Ratio(segmentA.StartPoint);
                var baseLineRatioEndA = baseLine.Ratio(segmentA.EndPoint);
                var minRatioA = Math.Min(baseLineRatioStartA, baseLineRatioEndA);
                var maxRatioA = Math.Max(baseLineRatioStartA, baseLineRatioEndA);
                foreach (var segmentB in segmentsB)
                {
                    var baseLineRatioStartB = baseLine.Ratio(segmentB.StartPoint);
                    var baseLineRatioEndB = baseLine.Ratio(segmentB.EndPoint);
                    var minRatioB = Math.Min(baseLineRatioStartB, baseLineRatioEndB);
                    var maxRatioB = Math.Max(baseLineRatioStartB, baseLineRatioEndB);

                    // The overlap of [minA, maxA] and [minB, maxB] is [max of the mins, min of the
                    // maxes]. The names max and min refer to where each bound came from. For
                    // example, [0.2, 0.8] and [0.5, 1.0] overlap in [0.5, 0.8].
                    var max = Math.Max(minRatioA, minRatioB);
                    var min = Math.Min(maxRatioA, maxRatioB);
                    // Overlaps that only touch (max == min) or do not overlap are skipped. Only
                    // overlaps with a positive ratio length go on.
                    if (!(max < min)) continue;

                    var ls = baseLine.Portion(max, min);
                    // minimumIntersectionLength is an absolute length, so it is checked on the
                    // built portion rather than on the ratio difference.
                    if (ls.Length < minimumIntersectionLength) continue;

                    newSegmentsB.Add(baseLine.Portion(max, min));
                }
            }

            // Overlaps from different A/B pairs can overlap each other, so they are merged. The
            // same minimum length is also used as the largest gap to bridge.
            return ColinearSegmentUnion(baseLine, newSegmentsB, minimumIntersectionLength);
        }

        /// <summary>
        /// Gets the collinear union of the specified segments.
        /// </summary>
        /// <param name="baseLine">The base line.</param>
        /// <param name="segments">The segments to union.</param>
        /// <param name="maxGapDistance">The maximum gap distance.</param>
        /// <returns>The end result.</returns>
        static public List<IsmLineSegment3D> ColinearSegmentUnion(IsmLineSegment3D baseLine, List<IsmLineSegment3D> segments, double maxGapDistance)
        {
            // The gap is turned into a ratio of the base line length. The 1.00001 factor lets a
            // gap exactly equal to maxGapDistance survive rounding. For example, a 0.5 gap on a 10
            // long base line gives a ratio of about 0.0500005. A zero-length base line gives a
            // non-finite ratio.
            var maxGapRatioLength = (maxGapDistance / baseLine.Length) * 1.00001;
            var results = new List<IsmLineSegment3D>();
            // This changes the caller's list. Each segment is merged into the first later segment
            // it touches, and that later segment carries the merged result forward. Only segments
            // that merged with nothing later are added to results, so each chain of touching
            // segments ends up as one output.
            for (int n = segments.Count, i = 0; i < n; ++i)
            {
                var segmentA = segments[i];
                var baseLineRatioStartA = baseLine.Ratio(segmentA.StartPoint);
                var baseLineRatioEndA = baseLine.Ratio(segmentA.EndPoint);
                var minRatioA = Math.Min(baseLineRatioStartA, baseLineRatioEndA);
                var maxRatioA = Math.Max(baseLineRatioStartA, baseLineRatioEndA);

                var noUnion = true;
                
                for (var j = i + 1; j < n; ++j)
                {
                    var segmentB = segments[j];
                    var baseLineRatioStartB = baseLine.Ratio(segmentB.StartPoint);
                    var baseLineRatioEndB = baseLine.Ratio(segmentB.EndPoint);
                    var minRatioB = Math.Min(baseLineRatioStartB, baseLineRatioEndB);
                    var maxRatioB = Math.Max(baseLineRatioStartB, baseLineRatioEndB);

                    var max = Math.Max(minRatioA, minRatioB);
                    var min = Math.Min(maxRatioA, maxRatioB);
                    // Two intervals are joined when they overlap, touch, or are separated by no
                    // more than the gap ratio. For example, [0.1, 0.3] and [0.32, 0.6] with a gap
                    // ratio of 0.05 join into [0.1, 0.6].
                    if (max <= (min + maxGapRatioLength))
                    {
                        var max2 = Math.Max(maxRatioA, maxRatioB);
                        var min2 = Math.Min(minRatioA, minRatioB);
                        // The merged span is rebuilt from the base line, so its direction follows
                        // the base line whatever the direction of the inputs.
                        segments[j] = baseLine.Portion(min2, max2);
                        noUnion = false;
                        // One merge per segment is enough, because segments[j] now holds the union
                        // and will be checked against the segments after it.
                        break;
                    }
                }

                // Results come out in list order by last position in each merged chain, not sorted
                // along the base line.
                if (noUnion) results.Add(segmentA);
            }
            return results;
        }
        
        /// <summary>
        /// Removes the segments shorter than the specified length.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="minimumLength">The minimum length.</param>
        static public void RemoveSegmentsShorterThan(List<IsmLineSegment3D> segments, double minimumLength)
        {
            var n = segments.Count;
            // The loop runs backwards so that RemoveAt does not shift segments that have not been
            // checked yet.
            for (int i = n - 1; i >= 0; --i)
            {
                var segment = segments[i];
                if (segment.Length < minimumLength) segments.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes the segments further from the specified plane than the specified distance.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="plane">The plane.</param>
        /// <param name="maximumDistance">The maximum distance.</param>
        static public void RemoveSegmentsFurtherFromPlaneThan(List<IsmLineSegment3D> segments, IsmPlane3D plane, double maximumDistance)
        {
            // The 1e-06 slack keeps segments whose distance equals the limit but differs from it
            // only by rounding.
            var d = maximumDistance + 1e-06;
            var n = segments.Count;
            for (int i = n - 1; i >= 0; --i)
            {
                var segment = segments[i];
                // The furthest point is used, so a segment is kept only if its whole length lies
                // within the distance.
                var dist = plane.FurthestDistanceFromSegment(segment);
                if (dist > d) segments.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes the segments.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="referenceLine">The reference line.</param>
        /// <param name="maximumDistance">The maximum distance.</param>
        static public void RemoveSegmentsFurtherFromLineThan(List<IsmLineSegment3D> segments, IsmLineSegment3D referenceLine, double maximumDistance)
        {
            // The same 1e-06 slack as the plane filter. Only the two end points are measured,
            // which covers the whole segment because distance from a straight line is largest at
            // one of the ends.
            var d = maximumDistance + 1e-06;
            var n = segments.Count;
            for (int i = n - 1; i >= 0; --i)
            {
                var segment = segments[i];
                // DistanceFromLine measures to the infinite line through referenceLine, so
                // segments beyond its ends are still kept.
                var dist1 = referenceLine.DistanceFromLine(segment.StartPoint);
                var dist2 = referenceLine.DistanceFromLine(segment.EndPoint);
                var dist = Math.Max(dist1, dist2);
                if (dist > d) segments.RemoveAt(i);
            }
        }

        /// <summary>
        /// Snaps the segments to segment.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="referenceSegment">The reference segment.</param>
        static public void SnapSegmentsToSegment(List<IsmLineSegment3D> segments, IsmLineSegment3D referenceSegment)
        {
            var n = segments.Count;
            for (int i = n - 1; i >= 0; --i)
            {
                var segment = segments[i];
                var snappedSegment = segment.SnappedToSegment(referenceSegment);
                segments[i] = snappedSegment;
            }
        }

        /// <summary>
        /// Creates a vector based on the specified two axes.
        /// </summary>
        /// <param name="rAxisUV">The r axis unit vector.</param>
        /// <param name="otherAxisUV">The other axis unit vector.</param>
        /// <param name="angle">The angle in radians.</param>
        /// <returns>The end result.</returns>
        static public IsmPoint3D VectorFromOrientationAndRotation(IsmPoint3D rAxisUV, IsmPoint3D otherAxisUV, double angle)
        {
            // s = r × other completes the frame. The result turns from otherAxisUV toward sAxisUV.
            // For example, angle 0 gives otherAxisUV and angle π/2 gives sAxisUV.
            var sAxisUV = rAxisUV.CrossProduct(otherAxisUV);
            var cos = Math.Cos(angle);
            var sine = Math.Sin(angle);
            var vectorUV = otherAxisUV.Times(cos).Plus(sAxisUV.Times(sine));
            return vectorUV;
        }

        /// <summary>
        /// Creates a rotation based on the specified two axes and a vector.
        /// </summary>
        /// <param name="rAxisUV">The r axis unit vector.</param>
        /// <param name="otherAxisUV">The other axis unit vector.</param>
        /// <param name="vectorUV">The vector unit vector.</param>
        /// <returns>The angle in radians.</returns>
        static public double RotationFromOrientationAndVector(IsmPoint3D rAxisUV, IsmPoint3D otherAxisUV, IsmPoint3D vectorUV)
        {
            // This is the inverse of VectorFromOrientationAndRotation. Atan2 returns an angle in
            // (-π, π], and it stays valid when the vector is not exactly unit length.
            var sAxisUV = rAxisUV.CrossProduct(otherAxisUV);
            var cos = otherAxisUV.DotProduct(vectorUV);
            var sine = sAxisUV.DotProduct(vectorUV);
            var angle = Math.Atan2(sine, cos);
            return angle;
        }

        /// <summary>
        /// Forces the unit vector perpendicular to the reference unit vector.
        /// </summary>
        /// <param name="referenceUV">The reference unit vector.</param>
        /// <param name="semiPerpendicularUV">An arbitrary unit vector that is semi-perpendicular to the reference unit vector.</param>
        /// <returns>The end result.</returns>
        static public IsmPoint3D ForcedUnitVectorPerpendicular(IsmPoint3D referenceUV, IsmPoint3D semiPerpendicularUV)
        {
            // The double cross product removes the part along referenceUV. If semiPerpendicularUV
            // is parallel to referenceUV, the cross product is zero and there is no direction to
            // normalize.
            var vectorUV = referenceUV.CrossProduct(semiPerpendicularUV);
            var perpendicularUV = vectorUV.CrossProduct(referenceUV);
            return perpendicularUV.UnitVector();
        }

        /// <summary>
        /// Collinearity is tested against the line through the two points furthest apart, which is
        /// the most stable choice for the base line. The pair search is O(n²).
        /// </summary>
        static internal bool ColinearPoints(List<IsmPoint3D> points, double tolerance)
        {
            // Zero, one or two points are always collinear.
            if (points.Count < 3) return true;

            IsmPoint3D origin = null, end = null;
            var longestDistance = 0.0;
            var count = points.Count;
            for (var i = 0; i < count; ++i)
            {
                var s = points[i];
                for (var j = i + 1; j < count; ++j)
                {
                    var e = points[j];
                    var distance = s.Distance(e);
                    if (distance > longestDistance)
                    {
                        origin = s;
                        end = e;
                        longestDistance = distance;
                    }
                }
            }

            // All points coincide, so there is no line to measure against and the set counts as
            // collinear.
            if (longestDistance == 0.0) return true;

            var baseLine = new IsmLineSegment3D(origin, end);
            for (var i = 0; i < count; ++i)
            {
                var s = points[i];
                // tolerance is an absolute distance from the infinite line through the furthest
                // pair.
                if (baseLine.DistanceFromLine(s) > tolerance) return false;
            }

            return true;
        }

        /// <summary>
        /// Calculates a bend arc from a given radius between a line segment and another line segment and adjusts segments accordingly.
        /// </summary>
        /// <param name="segI">The first segment (I).</param>
        /// <param name="bend">The bend.</param>
        /// <param name="segJ">The second segment (J).</param>
        /// <param name="radius">The radius.</param>
        /// <returns>Indication of failure. The operation fails if all segments are paraller.</returns>
        static public bool RadiusSegSeg(ref IsmLineSegment3D segI, out IsmCircularArc3D bend, ref IsmLineSegment3D segJ, double radius)
        {
            // If I snap empty space, connect them now
            var start = segI.EndPoint; 
            // Equals is an exact comparison. Any gap is closed at the midpoint, so both segments
            // then share the corner point start.
            if (!segI.EndPoint.Equals(segJ.StartPoint))
            {
                // connect both segments
                start = segI.EndPoint.Plus(segJ.StartPoint).Times(0.5);
                // segI and segJ are ref parameters, so the caller receives the reconnected
                // segments even if the method fails later.
                segI = new IsmLineSegment3D(segI.StartPoint, start);
                segJ = new IsmLineSegment3D(start, segJ.EndPoint);
            }
            
            // ('A' after start - vector from A to E = -AE)
            var aDir = segI.UnitVector().Times(-1);
            
            // ('B' after start - vector from E to B = EB)
            var bDir = segJ.UnitVector();
            
            // determines whether the vectors AE and EB are parallel
            var crossProduct = bDir.CrossProduct(aDir);

            IsmPoint3D bendCenter;
            
            // if AE.EB, division by zero happens since sin(theta) = 0
            if (crossProduct.Magnitude() == 0)
            {
                bend = null;
                return false;
            }
            var dotProduct = aDir.DotProduct(bDir);

            var crossProductMag = crossProduct.Magnitude();
            var angleRad = Math.Atan2(crossProductMag, dotProduct);
            // This is the tangent length from the corner to where the arc touches each segment: r
            // / tan(θ/2). For example, θ = 90° and r = 2 give 2.
            var startToBeginLength = radius / Math.Tan(angleRad / 2);
            
            var lengthA = segI.Length;
            var lengthB = segJ.Length;
            var shortestLength = Math.Min(lengthA, lengthB);

            // The elbow portion we cut off our two segments is disproportionately large in comparison to the disance between our endpoints.
            // Shrink our elbow to a size where the distance between our endpoints is larger, and adjust the radius accordingly
            if (startToBeginLength > shortestLength)
            {
                // The radius shrinks by the same factor as the tangent length, so the arc stays
                // tangent to both segments. For example, a tangent length of 4 against a shortest
                // segment of 3 scales the radius by 0.75.
                radius *= shortestLength / startToBeginLength;
                startToBeginLength = shortestLength;
            }

            // The sum of the two unit directions lies along the corner bisector, pointing into the
            // inside of the bend.
            var middleNormal = aDir.Plus(bDir).UnitVector();
            // The center lies on the bisector at r / sin(θ/2) from the corner. For example, θ =
            // 90° and r = 2 give about 2.828.
            var d = radius / Math.Sin(angleRad / 2);
            bendCenter = start.Plus(middleNormal.Times(d));
            
            segI = segI.Portion(0, 1 - (startToBeginLength / lengthA));
            segJ = segJ.Portion(startToBeginLength / lengthB, 1);
            // The arc starts at angle 0 on the radius toward the trimmed end of I. Its normal
            // comes from bDir × aDir, which makes the sweep turn toward J.
            var startRStd = segI.EndPoint.Minus(bendCenter).UnitVector();
            var nStd = crossProduct.UnitVector();
            var startAngleRad = 0.0;
            // The arc turns the direction by the outside angle, π - θ. For example, a 90° corner
            // gives a 90° sweep.
            var sweepAngleRad = Math.PI - angleRad;
            bend = new IsmCircularArc3D(bendCenter, radius, startRStd, nStd, startAngleRad, sweepAngleRad);

            // When clamping used up a whole segment, that segment is returned as null and not as a
            // zero-length segment. Exact equality only holds for the segment that set
            // shortestLength.
            if (lengthA == startToBeginLength) segI = null;
            if (lengthB == startToBeginLength) segJ = null;

            return true;
        }

        /// <summary>
        /// Calculates a bend arc from a given radius between a line segment and a circular arc and adjusts segments accordingly.
        /// </summary>
        /// <param name="segI">A line segment (I).</param>
        /// <param name="bend">The bend.</param>
        /// <param name="arcJ">A circular arc (J).</param>
        /// <param name="radius">The radius.</param>
        /// <returns>Indication of failure. The operation fails if all segments are paraller.</returns>
        static public bool RadiusSegArc(ref IsmLineSegment3D segI, out IsmCircularArc3D bend, ref IsmCircularArc3D arcJ, double radius)
        {
            bend = null;
            return false;
        }

        /// <summary>
        /// Calculates a bend arc from a given radius between a circular arc and a line segment and adjusts segments accordingly.
        /// </summary>
        /// <param name="arcI">A circular arc (I).</param>
        /// <param name="bend">The bend.</param>
        /// <param name="segJ">A line segment (J).</param>
        /// <param name="radius">The radius.</param>
        /// <returns>Indication of failure. The operation fails if all segments are paraller.</returns>
        static public bool RadiusArcSeg(ref IsmCircularArc3D arcI, out IsmCircularArc3D bend, ref IsmLineSegment3D segJ, double radius)
        {
            bend = null;
            return false;
        }

        /// <summary>
        /// Calculates a bend arc from a given radius between a circular arc and another circular  and adjusts segments accordingly.
        /// </summary>
        /// <param name="arcI">A circular (I).</param>
        /// <param name="bend">The bend.</param>
        /// <param name="arcJ">Another circular arc (J).</param>
        /// <param name="radius">The radius.</param>
        /// <returns>Indication of failure. The operation fails if all segments are paraller.</returns>
        static public bool RadiusArcArc(ref IsmCircularArc3D arcI, out IsmCircularArc3D bend, ref IsmCircularArc3D arcJ, double radius)
        {
            bend = null;
            return false;
        }
        
        /// <summary>
        /// Gets the curve projection given projection direction on a cylindrical surface.
        /// </summary>
        /// <param name="surface">The cylindrical surface.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="projectionDirection">The projection direction.</param>
        /// <returns>The curve projection on the cylindrical surface.</returns>
        static internal IsmCurve3D GetCurveProjectionOnCylindricalSurface(IsmSurface3D surface, IsmCurve3D curve, IsmPoint3D projectionDirection)
        {
            var cylSurface = surface as IsmCylinder3D;
            var ellipticalCylSurface = surface as IsmEllipticalCylinder3D;
            // Only circular and elliptical cylinders are handled. Any other surface gives null.
            if ((cylSurface == null && ellipticalCylSurface == null) || curve == null) return null;
            
            // The curve is projected through the control points of its default polyline. Each pair
            // of neighbouring projected points is then joined by a curve on the surface.
            var points = curve.ToDefaultPolyline().ControlPoints();
            if (projectionDirection == null)
            {
                // Without a direction, the normal of the curve's best-fit plane is used. This
                // needs a planar curve and at least three points.
                if (!curve.IsPlanar(IsmTolerances.CurveOnSurfaceTolerance) || points.Count < 3) return null;
                var surfOrigin = cylSurface != null ? cylSurface.CoordinateSystem.Origin : (ellipticalCylSurface.CoordinateSystem as IsmCoordinateSystem3D).Origin;
                
                double distP;
                if (!IsmMath.FitPlaneToPointsLeastSquares(points, out projectionDirection, out distP)) return null;
                var pointPP = points[0].Offset(projectionDirection);
                var pointPN = points[0].Offset(projectionDirection.Times(-1));
                // The normal is flipped when needed so that it points toward the surface origin.
                // This is the side from which the projection meets the surface first.
                if (surfOrigin.Distance(pointPP) > surfOrigin.Distance(pointPN)) projectionDirection = projectionDirection.Times(-1);
            }
            else
                projectionDirection = projectionDirection.UnitVector();

            var axisT = cylSurface != null ? cylSurface.CoordinateSystem.TAxis : (ellipticalCylSurface.CoordinateSystem as IsmCoordinateSystem3D).TAxis;
            // A direction along the cylinder axis never meets the side surface.
            if (projectionDirection.IsParallel(axisT, IsmTolerances.VectorTolerance)) return null;
            var projectionPoints = new List<IsmPoint3D>();
            foreach (var p in points)
            {
                var point = GetPointProjectionOnCylindricalSurface(surface, p, projectionDirection);
                // If any point misses the surface, the whole projection fails rather than
                // returning a partial result.
                if (point == null) return null;
                projectionPoints.Add(point);
            }
            
            var projectionCurves = new List<IsmCurve3D>();
            for (var i = 0; i < projectionPoints.Count - 1; i++)
            {
                var onSurfCurve = GetCurveOnCylindricalSurface(surface, projectionPoints[i], projectionPoints[i + 1], projectionDirection);
                if (onSurfCurve == null) return null;
                projectionCurves.Add(onSurfCurve);
            }

            // A single piece is returned bare, without a chain around it.
            if (projectionCurves.Count == 1) return projectionCurves.First();
            return new IsmCurveChain3D(projectionCurves.ToArray());
        }

        /// <summary>
        /// Gets the intersections of a line segment with a cylindrical surface.
        /// </summary>
        /// <param name="point">The point through which the line goes.</param>
        /// <param name="direction">The line direction.</param>
        /// <param name="rAxisRadius">Radius along the R axis.</param>
        /// <param name="sAxisRadius">Radius along the S axis.</param>
        /// <param name="coordinateSystem">The cylindrical surface's coordinate system.</param>
        /// <param name="filterBySide">Filter the intersections that are further than the line extends.</param>
        /// <returns>A list of the line/line segment intersections with the surface.</returns>
        static internal IList<IsmPoint3D> GetLineIntersectionsWihtCylindricalSurface(IsmPoint3D point, IsmPoint3D direction, double rAxisRadius, double sAxisRadius, IsmCoordinateSystem3D coordinateSystem, bool filterBySide = false)
        {
            // Everything below works in the cylinder's local frame. The cross-section is an
            // ellipse at the origin in the local XY plane, with the R and S radii on X and Y.
            var surfaceRAxis = new IsmPoint3D(1, 0, 0).Scaled(rAxisRadius).ToDVector3d();
            var surfaceSAxis = new IsmPoint3D(0, 1, 0).Scaled(sAxisRadius).ToDVector3d();
            var surfaceShape = new Geometry.DEllipse3d(ref Geometry.DPoint3d.Zero, ref surfaceRAxis, ref surfaceSAxis);
            var localPoint = coordinateSystem.ToLocalCoordinates(point).ToDPoint3d();
            var localDirection = coordinateSystem.ToLocalVector(direction).ToDVector3d();
            
            // Takes the direction and rotates it 90 degrees to get a vector perpendicular to our ray direction, containing our surface location and represents the plane
            // the camera is framing.
            var crossTheAxis = new Geometry.DVector3d();
            // A vector at 90° in XY to the ray direction is the normal of a vertical plane through
            // the ray's start. The cross-section points that lie in that plane are the candidate
            // surface points.
            crossTheAxis.RotateXY(ref localDirection, new Geometry.Angle { Degrees = 90 });
            // Z is dropped because only the XY part of the direction matters for a cylinder along
            // local Z.
            crossTheAxis.Z = 0;
            
            // Produces a planar plane perpendicular to our crossTheRay vector, containing our cylindrical surface, the start of our ray.
            crossTheAxis.NormalizeInPlace();
            // The plane origin is rounded to 12 decimals so that noise in the local transform does
            // not decide a tangent or edge hit.
            var ellipseLoc = new Geometry.DPoint3d(Math.Round(localPoint.X, 12), Math.Round(localPoint.Y, 12), Math.Round(localPoint.Z, 12));
            var ellipsePlanePerpToRayDir = new Geometry.DPlane3d(ref ellipseLoc, ref crossTheAxis);

            // finds all the intersections of our perpendicular plane and the ellipse produced by our cylinder. The result is at most 2 points.
            var param = new double[2];
            var points = new Geometry.DPoint3d[2];
            int count;
            // DEllipse3d.Intersect gives at most two points. The loop below visits both array
            // slots whatever count is.
            Geometry.DEllipse3d.Intersect(ref surfaceShape, ref ellipsePlanePerpToRayDir, param, points, out count);
            
            // no intersections means this ray through those 2 points would also produce no intersections with the cylinder. Return 0.
            if (count == 0) return new List<IsmPoint3D>();

            var result = new List<Geometry.DPoint3d>();
            var rayInLocalCoordinates = new Geometry.DRay3d(ref localPoint, ref localDirection);
            // our vector pointing in the direction, up to our plane perpendicular to the ray in xy and in z.
            var crossAssistRotOnXYPlane = new Geometry.DVector3d(localDirection.X, localDirection.Y, 0);
            crossAssistRotOnXYPlane.NormalizeInPlace();
            for (var i = 0; i < points.Length; i++)
            {
                // For each point, check if the plane plane represented by that point and the plane represented by that point with our 
                // vector rotated on XY are intersecting check to see if the ray is within our surface.
                var intersectionPlane = new Geometry.DPlane3d(ref points[i], ref crossAssistRotOnXYPlane);
                double intersectRayParam;
                Geometry.DPoint3d intersectionPoint;
                if (Geometry.DPlane3d.Intersect(ref intersectionPlane, ref rayInLocalCoordinates, out intersectRayParam, out intersectionPoint))
                {
                    // With filterBySide, only hits ahead of the start point are kept. Hits at
                    // parameter 0 within the length tolerance count as ahead, so a point already
                    // on the surface maps to itself.
                    if (!filterBySide || IsmMath.DoubleEquals(intersectRayParam, 0, 0, IsmTolerances.LengthTolerance) || intersectRayParam > 0) result.Add(intersectionPoint);
                }
            }

            // The points are in local coordinates up to here and are changed back to global only
            // at the end.
            return result.Select(x => coordinateSystem.ToGlobalCoordinates(new IsmPoint3D(x))).ToList();
        }

        /// <summary>
        /// Gets the point projection on a cylindrical surface.
        /// </summary>
        /// <param name="surface">The cylindrical surface.</param>
        /// <param name="point">The point.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The point's projection on the cylindrical surface.</returns>
        static internal IsmPoint3D GetPointProjectionOnCylindricalSurface(IsmSurface3D surface, IsmPoint3D point, IsmPoint3D direction)
        {
            var cylSurface = surface as IsmCylinder3D;
            var ellipticalCylSurface = surface as IsmEllipticalCylinder3D;

            if ((cylSurface == null && ellipticalCylSurface == null) || point == null || direction == null) return null;

            // the radius and coordinate system of our surface we are projecting on.
            double radius, eRadius;
            IsmCoordinateSystem3D coordinateSystem;
            if (cylSurface != null)
            {
                radius = cylSurface.Radius;
                // A circular cylinder is treated as an elliptical one with equal radii, so one
                // intersection routine serves both.
                eRadius = cylSurface.Radius;
                coordinateSystem = cylSurface.CoordinateSystem;
            }
            else
            {
                radius = ellipticalCylSurface.RAxisRadius;
                eRadius = ellipticalCylSurface.SAxisRadius;
                coordinateSystem = ellipticalCylSurface.CoordinateSystem as IsmCoordinateSystem3D;
            }

            // if there wasn't an intersection, return null.
            var intersections = GetLineIntersectionsWihtCylindricalSurface(point, direction, radius, eRadius, coordinateSystem, true);
            if (!intersections.Any()) return null;

            // if there was 2 found, return the one that is closest to the point we sent it, as the closer in direction and among the same line.
            if (intersections.Count == 2)
            {
                var i1 = intersections[0];
                var i2 = intersections[1];
                // The nearer of two forward hits is the first surface the point reaches along the
                // direction. On a tie the second hit is returned.
                return point.Distance(i1) < point.Distance(i2) ? i1 : i2;
            }

            return intersections[0];
        }

        /// <summary>
        /// Gets a collinear curve from a start and end point.
        /// </summary>
        /// <param name="surface">The cylindrical surface.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="direction">The direction of the curve.</param>
        /// <returns>The curve.</returns>
        static internal IsmCurve3D GetCurveOnCylindricalSurface(IsmSurface3D surface, IsmPoint3D startPoint, IsmPoint3D endPoint, IsmPoint3D direction)
        {
            var cylSurface = surface as IsmCylinder3D;
            var ellipticalCylSurface = surface as IsmEllipticalCylinder3D;
            if ((cylSurface == null && ellipticalCylSurface == null) || startPoint == null || endPoint == null || direction == null) return null;
            // Both ends must already lie on the surface, because the arc is built through them.
            if (!surface.IsPointOnSurface(startPoint, IsmTolerances.CurveOnSurfaceTolerance) || !surface.IsPointOnSurface(endPoint, IsmTolerances.CurveOnSurfaceTolerance)) return null;
            double radius, eRadius;
            IsmCoordinateSystem3D cS;
            if (cylSurface != null)
            {
                radius = cylSurface.Radius;
                eRadius = cylSurface.Radius;
                cS = cylSurface.CoordinateSystem;
            }
            else
            {
                radius = ellipticalCylSurface.RAxisRadius;
                eRadius = ellipticalCylSurface.SAxisRadius;
                cS = ellipticalCylSurface.CoordinateSystem as IsmCoordinateSystem3D;
            }

            // references the global coordinate system
            var CS = new Geometry.DTransform3d(cS.RAxis.X, cS.SAxis.X, cS.TAxis.X, cS.Origin.X, cS.RAxis.Y, cS.SAxis.Y, cS.TAxis.Y, cS.Origin.Y, cS.RAxis.Z, cS.SAxis.Z, cS.TAxis.Z, cS.Origin.Z);
            var CSI = new Geometry.DTransform3d();
            CSI.InverseOf(ref CS);
            var dirUV = direction.ToDVector3d();
            var localDirUV = new Geometry.DVector3d();
            CSI.Multiply(ref localDirUV, ref dirUV);
            var start3D = startPoint.ToDPoint3d();
            var localStart = new Geometry.DPoint3d();
            CSI.Multiply(ref localStart, ref start3D);
            var end3D = endPoint.ToDPoint3d();
            var localEnd = new Geometry.DPoint3d();
            CSI.Multiply(ref localEnd, ref end3D);
            var localEndStart = new Geometry.DVector3d(ref localStart, ref localEnd);
            localEndStart.NormalizeInPlace();
            // When the chord runs along the cylinder axis, the section through it is a straight
            // ruling line. It is returned as a segment and no arc is built.
            if (Math.Abs(Geometry.DVector3d.UnitZ.CrossProduct(ref localEndStart).Magnitude) < IsmTolerances.LooseVectorTolerance)
                return new IsmLineSegment3D(startPoint, endPoint);
            // The cutting plane holds the chord and the projection direction. The curve is the
            // section of the cylinder by that plane.
            var localNormal = localDirUV.CrossProduct(ref localEndStart);
            localNormal.NormalizeInPlace();
            var localCuttingPlane = new Geometry.DPlane3d(ref localStart, ref localNormal);
            
            Geometry.DPoint3d localCenter;
            double d;
            var tAxisRay = new Geometry.DRay3d(ref Geometry.DPoint3d.Zero, ref Geometry.DVector3d.UnitZ);
            // The arc center is where the cutting plane meets the cylinder axis. A plane parallel
            // to the axis has no such point and gives null.
            if (!Geometry.DPlane3d.Intersect(ref localCuttingPlane, ref tAxisRay, out d, out localCenter)) return null;

            // On the cutting plane through the axis point, a section point at parameter t is (r
            // cos t, e sin t, B4 cos t + B5 sin t) relative to the center. This follows from the
            // plane equation solved for z.
            var B4 = (-1 * localNormal.X) * radius / (localNormal.Z);
            var B5 = (-1 * localNormal.Y) * eRadius / (localNormal.Z);
            // 2·B4·B5 is the mixed term of the squared distance from the center. When it is zero,
            // the parameter axes are already the ellipse axes and theta is 0.
            var ellipseDiscA = 2 * B4 * B5;

            // if the mixed term is zero, theta is zero
            var theta = (Math.Abs(ellipseDiscA) < IsmTolerances.LengthTolerance) ? 0 : Math.Atan((eRadius * eRadius + B5 * B5 - radius * radius - B4 * B4 + Math.Sqrt((ellipseDiscA) * (ellipseDiscA) + (eRadius * eRadius + B5 * B5 - radius * radius - B4 * B4) * (eRadius * eRadius + B5 * B5 - radius * radius - B4 * B4))) / (ellipseDiscA));
            var R4 = (radius * Math.Cos(theta)); // X
            var S4 = (eRadius * Math.Sin(theta)); // Y
            var T4 = (B4 * Math.Cos(theta) + B5 * Math.Sin(theta)); // Z

            var R3UV = new Geometry.DVector3d(R4, S4, T4);
            R3UV.NormalizeInPlace();
            // R3 is the half-axis length along theta.
            var R3 = Math.Sqrt((R4) * (R4) + (S4) * (S4) + (T4) * (T4));

            // for the center of the ellipse to determine a unit vector.
            R4 = (radius * Math.Cos(theta + Math.PI / 2));
            S4 = (eRadius * Math.Sin(theta + Math.PI / 2));
            T4 = (B4 * Math.Cos(theta + Math.PI / 2) + B5 * Math.Sin(theta + Math.PI / 2));
            var R4R3 = Math.Sqrt((R4) * (R4) + (S4) * (S4) + (T4) * (T4));

            // This is already normalized, no need to do anything to it, Z is this number by default, this makes this the normal but it is not yet transpoed into the global CS, R3UV will have the same number.
            var R8 = localNormal;
            // cross(R3UV,R8), this is in our local coordinate space and not yet in the global coordinate space.
            var S5 = R8.CrossProduct(ref R3UV);

            // the axes and center of the arc in global coordinates, used as the rows of the transformation into the arc's own coordinates.
            var globalRAxis = new Geometry.DVector3d();
            CS.Multiply(ref globalRAxis, ref R3UV);
            var globalNormal = new Geometry.DVector3d();
            CS.Multiply(ref globalNormal, ref R8);
            var globalSAxis = new Geometry.DVector3d();
            CS.Multiply(ref globalSAxis, ref S5);
            var globalCenter = new Geometry.DPoint3d();
            CS.Multiply(ref globalCenter, ref localCenter);
            // The rows are the arc axes, so multiplying a global vector by this matrix gives its
            // components along R, S and the normal. The translation part does not affect DVector3d
            // products.
            var transformTransposeMatrix = new Geometry.DTransform3d(globalRAxis.X, globalRAxis.Y, globalRAxis.Z, globalCenter.X, globalSAxis.X, globalSAxis.Y, globalSAxis.Z, globalCenter.Y, globalNormal.X, globalNormal.Y, globalNormal.Z, globalCenter.Z);

            // vectors from the center of our arc to the start and end point in global coordinates, we use these to calculate the angle.
            var localOrigin = new Geometry.DVector3d(ref globalCenter, ref start3D);
            var localEndEP5 = new Geometry.DVector3d(ref globalCenter, ref end3D);

            
            // variables used to determine the ratio of the L8 and R3 dimension
            var R6 = new Geometry.DVector3d();
            transformTransposeMatrix.Multiply(ref R6, ref localOrigin);
            var R5 = new Geometry.DVector3d();
            transformTransposeMatrix.Multiply(ref R5, ref localEndEP5);
            // The values are rounded to 8 decimals so that a ratio just past ±1 from noise does
            // not make Acos return NaN.
            var O21 = Math.Round((R6.X / R3), 8);
            // If dividing by R3 leaves [-1, 1], the other half-axis length is used instead.
            var O22 = Math.Round((R6.X / R4R3), 8);

            // requires the line to be on the plane, as the determinante used as the cosine parameter is on the plane.
            double alfa1;
            if (O21 >= -1 && O21 <= 1) alfa1 = Math.Acos(O21);
            else alfa1 = Math.Acos(O22);
            // Acos gives only 0..π, so the sign of the S component picks the lower half and gives
            // an angle in 0..2π.
            if (R6.Y < 0) alfa1 = (2 * Math.PI - alfa1);

            var O23 = Math.Round((R5.X / R3), 8);
            var O24 = Math.Round((R5.X / R4R3), 8);
            double alfa2;
            if (O23 >= -1 && O23 <= 1) alfa2 = Math.Acos(O23);
            else alfa2 = Math.Acos(O24);
            if (R5.Y < 0) alfa2 = (2 * Math.PI - alfa2);

            // The sweep is first taken as the shorter way round, at most π.
            var alpha3 = (Math.Max(alfa2, alfa1) - Math.Min(alfa2, alfa1));

            // opposite start and end vectors make a half turn
            if (R6.IsParallelOrOppositeTo(ref R5) && !R6.IsParallelTo(ref R5)) alpha3 = Math.PI;
            else if (alpha3 > Math.PI) alpha3 = 2 * Math.PI - alpha3;

            // The sign of the sweep follows the XY turn from start to end in the arc's own frame.
            if (R6.AngleToXY(ref R5).Radians < 0) alpha3 *= -1;

            // sometimes, the generated transormation matrix will cause non-rounded numbers to hold small enough values that they compile to 0 instead, causing this transformation to have issues with the angle calcualtions and create an ellipse instead of a circular arc.
            if (Math.Abs(R3 - R4R3) < IsmTolerances.LengthTolerance) return new IsmCircularArc3D(new IsmPoint3D(globalCenter), R3, new IsmPoint3D(globalRAxis), new IsmPoint3D(globalNormal), alfa1, alpha3);
            else return new IsmEllipticalArc3D(new IsmPoint3D(globalCenter), R3, R4R3, new IsmPoint3D(globalRAxis), new IsmPoint3D(globalNormal), alfa1, alpha3);
        }

        /// <summary>
        /// Gets the curve projection on a plane.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="projectionDirection">The projection direction.</param>
        /// <returns>The curve's projection on the plane.</returns>
        static internal IsmCurve3D GetCurveProjectionOnPlane(IsmPlane3D plane, IsmCurve3D curve, IsmPoint3D projectionDirection)
        {
            if (plane == null || curve == null) return null;
            if (projectionDirection == null)
            {
                // The derived direction is the normal of the curve's own plane, so the curve must
                // be planar.
                if (!curve.IsPlanar(IsmTolerances.PlanarTolerance)) return null;

                double distP;
                if (!IsmMath.FitPlaneToPointsLeastSquares(curve.ToDefaultPolyline().ControlPoints(), out projectionDirection, out distP)) return null;
                var pointPP = curve.StartPoint.Offset(projectionDirection);
                var pointPN = curve.StartPoint.Offset(projectionDirection.Times(-1));
                // The normal is flipped when needed so that it points toward the plane origin.
                if (plane.Origin.Distance(pointPP) > plane.Origin.Distance(pointPN)) projectionDirection = projectionDirection.Times(-1);
            }
            else
                projectionDirection = projectionDirection.UnitVector();
            
            var collection = curve.ToPrimitiveList();
            var projectionCurves = new List<IsmCurve3D>();
            foreach (var c in collection)
            {
                var protectionCurve = GetPrimitiveCurveProjectionOnPlane(plane, c, projectionDirection);
                if (protectionCurve == null) return null;
                projectionCurves.Add(protectionCurve);
            }

            if (projectionCurves.Count == 1) return projectionCurves.First();
            
            // Segment-only chains become one polyline. The end of each piece is taken as the start
            // of the next.
            if (projectionCurves.All(c => c is IsmLineSegment3D))
            {
                var pts = projectionCurves.Select(c => c.EndPoint).ToList();
                pts.Insert(0, projectionCurves.First().StartPoint);
                return new IsmPolyline3D(pts.ToArray(), IsmPolylineCreationFlags.None);
            }

            return new IsmCurveChain3D(projectionCurves.ToArray());
        }

        /// <summary>
        /// Gets the curve projection on a plane.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <param name="curve">The curve.</param>
        /// <returns>The curve's projection on the plane.</returns>
        static internal IsmCurve3D GetPrimitiveCurveProjectionOnPlane(IsmPlane3D plane, IsmCurve3D curve, IsmPoint3D projectionDirection)
        {
            if (plane == null || curve == null || projectionDirection == null || !curve.IsPrimitive) return null;

            // A direction lying in the plane never meets it.
            if (projectionDirection.IsPerpendicular(plane.Normal, IsmTolerances.VectorTolerance)) return null;
            if (curve is IsmLineSegment3D)
            {
                var startPointProj = GetPointProjectionOnPlane(plane, curve.StartPoint, projectionDirection);
                var endPointProj = GetPointProjectionOnPlane(plane, curve.EndPoint, projectionDirection);
                if (startPointProj == null || endPointProj == null) return null;
                return new IsmLineSegment3D(startPointProj, endPointProj);
            }

            if (!(curve is IsmEllipticalArc3D || curve is IsmCircularArc3D)) return null;

            var sweepAngle = curve is IsmEllipticalArc3D ? ((IsmEllipticalArc3D)curve).SweepAngle : ((IsmCircularArc3D)curve).SweepAngle;
            // The tolerance is squared, so only sweeps within about 1e-12 relative to tolerance
            // squared count as full turns.
            if (Math.Abs(Math.Abs(sweepAngle) - 2 * Math.PI) < IsmTolerances.LengthTolerance * IsmTolerances.LengthTolerance)
            {
                // The protection on the plane of the circulir arc causes 2 points to overlap, making the arc undividable. By creating two multi-radian arcs,
                // we can append them to form a full on-plane circle.
                var c = curve as IsmCircularArc3D;
                var e = curve as IsmEllipticalArc3D;
                
                IsmCurve3D firstHalf, secondHalf;
                if (c != null)
                {
                    // The two half-turn arcs share the original start angle and axes, so together
                    // they cover the full circle.
                    firstHalf = new IsmCircularArc3D(c.Center, c.Radius, c.RAxis, c.TAxis, c.StartAngle, Math.PI);
                    secondHalf = new IsmCircularArc3D(c.Center, c.Radius, c.RAxis, c.TAxis, c.StartAngle + Math.PI, Math.PI);
                }
                else
                {
                    firstHalf = new IsmEllipticalArc3D(e.Center, e.RAxisRadius, e.SAxisRadius, e.RAxis, e.TAxis, e.StartAngle, Math.PI);
                    secondHalf = new IsmEllipticalArc3D(e.Center, e.RAxisRadius, e.SAxisRadius, e.RAxis, e.TAxis, e.StartAngle + Math.PI, Math.PI);
                }

                var projection1 = GetArcProjectionOnPlane(plane, firstHalf, projectionDirection);
                var projection2 = GetArcProjectionOnPlane(plane, secondHalf, projectionDirection);
                if (projection1 == null || projection2 == null) return null;
                
                return new IsmCurveChain3D(new IsmCurve3D[] { projection1, projection2 });

            }

            return GetArcProjectionOnPlane(plane, curve, projectionDirection);
        }

        /// <summary>
        /// Gets the point projection on a plane.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <param name="point">The point.</param>
        /// <param name="projectionDirection">The projection direction.</param>
        /// <param name="validateDirection">whether we should validate that the projection direction based on the
        ///  plane face is referenced in the form of "above" the plane.</param>
        /// <returns>The point's projection on the plane or null, if it is invalid.</returns>
        static internal IsmPoint3D GetPointProjectionOnPlane(IsmPlane3D plane, IsmPoint3D point, IsmPoint3D projectionDirection, bool validateDirection = true)
        {
            if (plane == null || point == null || projectionDirection == null) return null;
            // A point already on the plane is returned as it is, whatever the direction.
            if (plane.IsPointOnSurface(point, IsmTolerances.LengthTolerance)) return point;

            var vectorUV = projectionDirection.ToDVector3d();
            var point3D = point.ToDPoint3d();
            var ray = new Geometry.DRay3d(ref point3D, ref vectorUV);
            double param;
            Geometry.DPoint3d pointContact;

            var planeCopy = plane.DPlane3d;
            if (Geometry.DPlane3d.Intersect(ref planeCopy, ref ray, out param, out pointContact))
            {
                // By default only hits in front of the point count. validateDirection false allows
                // a hit behind the point.
                if (!validateDirection || param > 0) return new IsmPoint3D(pointContact);
            }
            
            return null;
        }

        /// <summary>
        /// Gets the arc projection on a plane.
        /// </summary>
        /// <param name="plane">The plane.</param>
        /// <param name="arc">The circular or elliptical arc.</param>
        /// <param name="projectionDirection">The projection direction.</param>
        /// <returns>The arc's projection on the plane.</returns>
        static internal IsmCurve3D GetArcProjectionOnPlane(IsmPlane3D plane, IsmCurve3D arc, IsmPoint3D projectionDirection)
        {
            if (plane == null || arc == null || projectionDirection == null) return null;

            // Get either circular or elliptical radii.
            var circArc = arc as IsmCircularArc3D;
            var ellArc = arc as IsmEllipticalArc3D;
            if (circArc == null && ellArc == null) return null;

            IsmPoint3D center, rAxis, sAxis, midLocation;
            double rAxisRadius, sAxisRadius;
            if (circArc != null)
            {
                center = circArc.Center;
                rAxis = circArc.RAxis;
                sAxis = circArc.SAxis;
                rAxisRadius = circArc.Radius;
                sAxisRadius = circArc.Radius;
                midLocation = circArc.PointAlongRatio(0.5);
            }
            else
            {
                center = ellArc.Center;
                rAxis = ellArc.RAxis;
                sAxis = ellArc.SAxis;
                rAxisRadius = ellArc.RAxisRadius;
                sAxisRadius = ellArc.SAxisRadius;
                midLocation = ellArc.PointAlongRatio(0.5);
            }

            // Get start and end point protection, if valid, on our plane
            var start = GetPointProjectionOnPlane(plane, arc.StartPoint, projectionDirection);
            var end = GetPointProjectionOnPlane(plane, arc.EndPoint, projectionDirection);
            if ( start == null || end == null) return null;

            // If the start point and end point is the same point after projection then this is not supported because the arc becomes singular and the points don't form one.
            if (Math.Abs(start.Distance(end)) < IsmTolerances.LengthTolerance * IsmTolerances.LengthTolerance) return null;
            // This plane is perpendicular to the projection direction. Projecting the center and
            // the axis ends onto it gives the true half-axes of the section that the projection
            // sweeps out.
            var planeToCalculateRadii = new IsmPlane3D(projectionDirection, plane.Origin);
            var endOfCenterROnPlane = GetPointProjectionOnPlane(planeToCalculateRadii, center, projectionDirection, false);
            var rAxisOnPlane = center.Offset(rAxis.Times(rAxisRadius));
            var endOfrAxisOnPlane = GetPointProjectionOnPlane(planeToCalculateRadii, rAxisOnPlane, projectionDirection, false);
            var sAxisOnPlane = center.Offset(sAxis.Times(sAxisRadius));
            var endOfsAxisOnPlane = GetPointProjectionOnPlane(planeToCalculateRadii, sAxisOnPlane, projectionDirection, false);

            if (endOfCenterROnPlane == null || endOfrAxisOnPlane == null || endOfsAxisOnPlane == null) return null;
            
            var rConjugate = endOfrAxisOnPlane.Minus(endOfCenterROnPlane); // vector from center to point A
            var sConjugate = endOfsAxisOnPlane.Minus(endOfCenterROnPlane); // vector from center to point B
            // The projected axes are conjugate half-diameters. The principal half-axes lie at the
            // parameter where the squared distance from the center is extreme.
            var t0 = 0.5 * Math.Atan2(2 * rConjugate.DotProduct(sConjugate), rConjugate.DotProduct(rConjugate) - sConjugate.DotProduct(sConjugate));
            var rAdjusted = rConjugate.Times(Math.Cos(t0)).Plus(sConjugate.Times(Math.Sin(t0))); // principal half-axis
            var sAdjusted = sConjugate.Times(Math.Cos(t0)).Minus(rConjugate.Times(Math.Sin(t0))); // perpendicular principal half-axis

            var rRadius = rAdjusted.Magnitude(); // distance((center, pointA))
            var sRadius = sAdjusted.Magnitude(); // distance((center, pointB))
            var op = new IsmAxesOrientation3D(rAdjusted.UnitVector(), sAdjusted.UnitVector()); // the rAxis and sAxis vectors of the projection
            
            var cs = new IsmCoordinateSystem3D(center, op);
            // This is an elliptical cylinder along the projection direction with those half-axes,
            // centered on the original center. Its section by the target plane is the projected
            // arc.
            var ellSurface = new IsmEllipticalCylinder3D(cs, rRadius, sRadius);
            var endOfCenterProjectedOnPlane = GetPointProjectionOnPlane(plane, center, projectionDirection); // where the center point ended up after being projected on the plane.

            if (endOfCenterProjectedOnPlane == null) return null;
            // Use the projection on plane along the direction to for a cylinder loead across the plane, get the curve projection on cylinder, since we know
            // this cylinder's root location and radii will cause the root locations of the arc, casted vertically down to the planes plane, to likewise
            // lie flat on the plane.
            var curve = GetCurveOnCylindricalSurface(ellSurface, start, end, plane.Normal.CrossProduct(end.Minus(start)));
            if (curve == null) return null;
            if (curve is IsmLineSegment3D) return curve; // no need to further process a line segment.
            
            var resCircArc = curve as IsmCircularArc3D;
            var resEllArc = curve as IsmEllipticalArc3D;
            if (resCircArc != null)
            {
                var midPoint = GetPointProjectionOnPlane(plane, midLocation, projectionDirection, false);
                var s = resCircArc.SweepAngle;
                // GetCurveOnCylindricalSurface always takes the shorter way round. If the
                // projected midpoint is not on that arc, the complementary sweep is used.
                if (Math.Abs(resCircArc.ClosestPoint(midPoint).Distance(midPoint)) > IsmTolerances.LengthTolerance)
                    if (s > 0) s -= 2 * Math.PI;
                    else s += 2 * Math.PI;

                return new IsmCircularArc3D(resCircArc.Center, resCircArc.Radius, resCircArc.RAxis, resCircArc.TAxis, resCircArc.StartAngle, s);
            }

            if (resEllArc != null)
            {
                var midPoint = GetPointProjectionOnPlane(plane, midLocation, projectionDirection, false);
                var s = resEllArc.SweepAngle;
                if (Math.Abs(resEllArc.ClosestPoint(midPoint).Distance(midPoint)) > IsmTolerances.LengthTolerance)
                    if (s > 0) s -= 2 * Math.PI;
                    else s += 2 * Math.PI;

                return new IsmEllipticalArc3D(resEllArc.Center, resEllArc.RAxisRadius, resEllArc.SAxisRadius, resEllArc.RAxis, resEllArc.TAxis, resEllArc.StartAngle, s);
            }

            return null;
            
        }
        
        /// <summary>
        /// Gets the expanded collinear curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="expandedSurface">The expanded surface.</param>
        /// <param name="expandDirection">The expand direction (0 - no expansion, 1 - from surface internal work line, 2 - from surface center along extension, 3 - from surface external work line)).</param>
        /// <returns>The curve after expansion.</returns>
        static public IsmCurve3D GetExpandedPrimitiveCurve(IsmCurve3D curve, IsmSurface3D expandedSurface, int expandDirection)
        {
            IsmExceptionHelper.CheckForNullArgument(curve, "curve");
            IsmExceptionHelper.CheckForNullArgument(expandedSurface, "expandedSurface");
            // Only non-planar surfaces (cylinders) can be expanded across.
            if (expandedSurface.IsPlanar || !curve.IsPrimitive) return null;
            
            // check for divide by zeroes in our transofrm matrix setup upon a line being used.
            if (IsmMath.DoubleEquals(curve.Length, 0, 0, IsmTolerances.LengthTolerance)) return null;

            if (expandDirection == 0) return curve;

            IsmCurve3D result;
            if (curve is IsmLineSegment3D)
            {
                var pointOnExpSurfOnStart = GetPointOnExpandedSurface(curve.StartPoint, expandedSurface, expandDirection);
                var pointOnExpSurfOnEnd = GetPointOnExpandedSurface(curve.EndPoint, expandedSurface, expandDirection);
                if (pointOnExpSurfOnStart == null || pointOnExpSurfOnEnd == null) return null;
                var dir = expandedSurface.NormalVectorAt(pointOnExpSurfOnStart);
                // The moved end points are joined on the surface along the surface normal at the
                // start.
                result = GetCurveProjectionOnCylindricalSurface(expandedSurface, new IsmLineSegment3D(pointOnExpSurfOnStart, pointOnExpSurfOnEnd), dir);
            }
            else if (curve is IsmEllipticalArc3D || curve is IsmCircularArc3D) result = GetExpandedArc(curve, expandedSurface, expandDirection);
            else return null;
            
            if (result == null) return null;

            return result;
        }

        static private IsmPoint3D GetPointOnExpandedSurface(IsmPoint3D point, IsmSurface3D expandedSurface, int expandDirection)
        {
            IsmExceptionHelper.CheckForNullArgument(point, "point");
            IsmExceptionHelper.CheckForNullArgument(expandedSurface, "expandedSurface");

            if (expandedSurface.IsPlanar) return null;
            
            if (expandDirection == 0) return point;
            
            var cylSurface = expandedSurface as IsmCylinder3D;
            var ellipticalCylSurface = expandedSurface as IsmEllipticalCylinder3D;
            if (cylSurface == null && ellipticalCylSurface == null) return null;
            var coordSystem = (cylSurface != null ? cylSurface.CoordinateSystem : ellipticalCylSurface.CoordinateSystem) as IsmCoordinateSystem3D;

            var axisT = new IsmLineSegment3D(coordSystem.Origin, coordSystem.Origin.Offset(coordSystem.TAxis));
            // The radial direction is taken from the closest point on the axis. A point on the
            // axis has no radial direction.
            var dirUV = point.Minus(axisT.ClosestLinePoint(point)).UnitVector();
            // Only the sign of expandDirection is used. Any positive value moves away from the
            // axis and any negative value moves toward it.
            dirUV = dirUV.Times(Math.Sign(expandDirection));

            return GetPointProjectionOnCylindricalSurface(expandedSurface, point, dirUV);
        }

        static private IsmCurve3D GetExpandedArc(IsmCurve3D arc, IsmSurface3D expandedSurface, int expandDirection)
        {
            IsmExceptionHelper.CheckForNullArgument(arc, "arc");
            IsmExceptionHelper.CheckForNullArgument(expandedSurface, "expandedSurface");

            if (!(arc is IsmEllipticalArc3D || arc is IsmCircularArc3D)) return null;
            
            if (expandDirection == 0) return arc;
            
            var circArc = arc as IsmCircularArc3D;
            var ellArc = arc as IsmEllipticalArc3D;
            var sweepAngle = circArc == null ? ellArc.SweepAngle : circArc.SweepAngle;
            IsmPoint3D start, end, middle;
            // The end points of a full turn coincide, so the points at π/2 and 3π/2 are used as
            // chord ends, with π as the guiding middle.
            var isCompleteArc = IsmMath.DoubleEquals(Math.Abs(sweepAngle), 2*Math.PI, 0, IsmTolerances.LengthTolerance);
            if (isCompleteArc)
            {
                // Because it is a complete circle, the projected point will end up with the same exact start and end points.
                // This isn't allowed as projected arcs must have different start and end vectors so we create a second point 90 degrees rotated around
                // the center and set the start and end at those two points instead. We however maintain the middle point provided to us to make sure
                // this circle becomes one whole again when we connect back our two arcs.
                var startPoint = circArc == null ? ellArc.PointFromAngle(Math.PI/2) : circArc.PointFromAngle(Math.PI/2);
                start = GetPointOnExpandedSurface(startPoint, expandedSurface, expandDirection);
                if (start == null) return null;
                middle = circArc == null ? ellArc.PointFromAngle(Math.PI) : circArc.PointFromAngle(Math.PI);
                var endPoint = circArc == null ? ellArc.PointFromAngle(3 * Math.PI / 2) : circArc.PointFromAngle(3 * Math.PI / 2);
                end = GetPointOnExpandedSurface(endPoint, expandedSurface, expandDirection);
                if (end == null) return null;
            }
            else
            {
                start = GetPointOnExpandedSurface(arc.StartPoint, expandedSurface, expandDirection);
                end = GetPointOnExpandedSurface(arc.EndPoint, expandedSurface, expandDirection);
                middle = arc.PointAlongRatio(0.5);
                if (start == null || end == null) return null;
            }
            
            // for circular arcs at extreme angles starting at 0deg (such as pi + delta) and going in both directions
            // towards the plane of the surface as they extend along it away from 0, their start and end points will be
            // further along our surface, while the arc remains the same in size and shape, it is just expanded.
            // This snippet makes sure that if we expand our arc, we keep the returned arc within the same size and the same
            // reaches towards the non-curved plane of the surface.
            var midPoint = GetPointOnExpandedSurface(middle, expandedSurface, expandDirection);
            if (midPoint == null)
                return null;
            // Projecting along start→mid keeps the new arc on the same side as the original.
            var direction = midPoint.Minus(start);

            var result = GetCurveProjectionOnCylindricalSurface(expandedSurface, new IsmLineSegment3D(start, end), direction);
            if (result == null) return null;
            
            if (result is IsmCircularArc3D || result is IsmEllipticalArc3D)
            {
                var cArc = result as IsmCircularArc3D;
                var eArc = result as IsmEllipticalArc3D;
                var s = cArc == null ? eArc.SweepAngle : cArc.SweepAngle;
                // A full circle is restored to a whole turn. Otherwise the midpoint check picks
                // the short or the long way round, as in GetArcProjectionOnPlane.
                if (isCompleteArc)
                    s = 2 * Math.PI;
                else if (Math.Abs(result.ClosestPoint(midPoint).Distance(midPoint)) > IsmTolerances.LengthTolerance)
                    if (s > 0) s -= 2 * Math.PI;
                    else s += 2 * Math.PI;

                if (eArc == null)
                    result = new IsmCircularArc3D(cArc.Center, cArc.Radius, cArc.RAxis, cArc.TAxis, cArc.StartAngle, s);
                else
                    result = new IsmEllipticalArc3D(eArc.Center, eArc.RAxisRadius, eArc.SAxisRadius, eArc.RAxis,
                        eArc.TAxis, eArc.StartAngle, s);
            }
            else
                return null;

            return result;
        }
    }
}
