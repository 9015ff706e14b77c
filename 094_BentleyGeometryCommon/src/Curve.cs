using Bentley.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Static helpers for each curve kind (line segment, elliptic arc, circular arc, linestring,
    /// transition spiral, B-spline via indexed Beziers). They expose points, derivatives, lengths,
    /// distance stepping, closest points, stroking and plane and xy intersections. Every method
    /// builds a temporary geometry value from the client's data on each call, so nothing is cached
    /// between calls.
    /// </summary>
    public static class Curve
    {
        #region ICurvePrimitive methods

        /// <summary>
        /// Amplify an IGeometry (expected to be either ICurvePrimitive or ICurveVector) into a stroke representation.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="options"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public static IGeometry StrokeToGeometry(IGeometry client, IStrokeOptions options, AbstractFactory factory)
        {
            IGeometry result = null;
            // Only geometry that proxies to IBoundedParametricCurve can be stroked; anything else
            // yields null rather than an exception.
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(client);
            if (curve != null)
                {
                // The stroker acts as the stroke collector; whatever it accumulated during Stroke
                // becomes the returned geometry.
                StrokeToGeometry stroker = new StrokeToGeometry(factory);
                curve.Stroke(options, stroker);
                return stroker.PeekGeometry();
                }
            return result;
            }
        #endregion

        #region ILineSegment access methods and implementations
        // private method to build an underlying DSegment3d for methods to act on.
        static private DSegment3d GetDSegment3d(ILineSegment client)
            {
            DPoint3d pointA, pointB;
            // The segment is read fresh from the client on each call, so later changes to the
            // client are always seen.
            client.GetLineSegment(out pointA, out pointB);
            return new DSegment3d(ref pointA, ref pointB);
            }
        /// <summary>
        /// Return the 3D point at a fraction along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(ILineSegment client, double fraction)
            {
            return GetDSegment3d(client).PointAtFraction(fraction);
            }

        /// <summary>
        /// Return the 3D point and derivative with respect to fraction at a fractional position along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative">derivative of curve with respect to fraction</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(ILineSegment client, double fraction, out DVector3d derivative)
            {
            return GetDSegment3d(client).PointAtFraction(fraction, out derivative);
            }

        /// <summary>
        /// Return point and first two derivatives of curve with respect to its fractional parmaeter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative1">first derivative</param>
        /// <param name="derivative2">second derivative</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(ILineSegment client, double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            return GetDSegment3d(client).PointAtFraction(fraction, out derivative1, out derivative2);
            }

        /// <summary>
        /// Return the length of the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>The length.</returns>
        static public double Length(ILineSegment client)
            {
            return GetDSegment3d(client).Length;
            }

        /// <summary>
        /// Return the length of the curve, between the caller's bound fractions.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start parameter</param>
        /// <param name="fraction1">end parameter</param>
        /// <returns>length</returns>
        static public double Length(ILineSegment client, double fraction0, double fraction1)
            {
            // A segment's length is linear in the fraction, so a partial length is the full length
            // times the fraction span. Example: length 10, fractions 0.2 and 0.7 give 5. The span
            // is absolute, so reversed fractions give the same positive length.
            return GetDSegment3d(client).Length * Math.Abs(fraction1 - fraction0);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>length</returns>
        [Description("Return the length of the curve, as viewed in the xy plane.")]
        static public double LengthXY(ILineSegment client)
            {
            return GetDSegment3d(client).LengthXY;
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane,
        /// between the caller's fractional bound parameters.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start fraction</param>
        /// <param name="fraction1">end fraction</param>
        /// <returns>length</returns>
        static public double LengthXY(ILineSegment client, double fraction0, double fraction1)
            {
            // Same proportional rule as the 3D form, applied to the length projected on xy; the z
            // change plays no part.
            return GetDSegment3d(client).LengthXY * Math.Abs(fraction1 - fraction0);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistance(ILineSegment client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            DSegment3d segment = GetDSegment3d(client);
            // Distance stepping on a segment is a pure ratio: the fraction moves by signedDistance
            // / length. Example: length 20, start 0.25, distance 5 gives 0.5. Clamping and the
            // true/false result are left to the extension code.
            double length = segment.Length;
            bool result = Geometry.AdvanceFractionByRatioAndClampTo01(out resultFraction, startFraction, signedDistance, length, extend);
            return result;
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve,\r\n     with distance measured as viewed in the xy plane.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistanceXY(ILineSegment client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            DSegment3d segment = GetDSegment3d(client);
            // The xy length is the divisor here. A vertical segment has xy length zero, so the
            // result then depends entirely on how the helper treats a zero length.
            double length = segment.LengthXY;
            bool result = Geometry.AdvanceFractionByRatioAndClampTo01(out resultFraction, startFraction, signedDistance, length, extend);
            return result;
            }
        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code indicating whether or not to extend the line segment before do closest point calculation.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ILineSegment client, DPoint3d spacePoint,
            ParameterExtensionCode extend,
                            out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;
            DSegment3d segment = GetDSegment3d(client);
            // The search runs on the unbounded line so that the extension code alone decides
            // clamping. The point is re-evaluated only when clamping moved the fraction, so an
            // unclamped result keeps the projected point unchanged.
            segment.ClosestFractionAndPoint(ref spacePoint, false, out rawFraction, out rawXYZ);
            fraction = Geometry.ClampFraction(rawFraction, extend);
            if (fraction != rawFraction)
                xyz = segment.PointAtFraction(fraction);
            else
                xyz = rawXYZ;
            }


        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        /// <param name="extend">type of extension to closest point calc</param>
        static public void ClosestPointXY(ILineSegment client, DPoint3d spacePoint,
                            ParameterExtensionCode extend,
                            out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;
            DSegment3d segment = GetDSegment3d(client);
            // XY variant: distance is measured in plan, but the returned point is on the 3D
            // segment, so it keeps the segment's z at that fraction.
            segment.ClosestFractionAndPointXY(ref spacePoint, false, out rawFraction, out rawXYZ);
            fraction = Geometry.ClampFraction(rawFraction, extend);
            if (fraction != rawFraction)
                xyz = segment.PointAtFraction(fraction);
            else
                xyz = rawXYZ;
            }
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistance(ILineSegment client, double startFraction, double signedDistance, out double resultFraction)
            {
            // No-extension overload: the result is clamped to the segment's 0..1 range.
            return FractionAtSignedDistance(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve,\r\n     with distance measured as viewed in the xy plane.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistanceXY(ILineSegment client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistanceXY(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ILineSegment client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPoint(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ILineSegment client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPointXY(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }

        /// <summary>
        /// Return true if an extended form of the curve is periodic.
        /// </summary>
        /// <param name="period">period of the extended function.  Usually reported as 1.0</param>
        /// <returns>true if the extended function is periodic.  ALWAYS FALSE for line segments. </returns>
        [Description("Return true if an extended form of the curve is periodic.")]
        static public bool IsExtensionPeriodic(ILineSegment client, out double period)
            {
            // A segment has no periodic extension; the period is zeroed so the out value is always
            // assigned.
            period = 0.0;
            return false;
            }

        /// <summary>
        /// Periodic value query.  Always false for line segment.
        /// </summary>
        /// <param name="client"></param>
        /// <returns>false.</returns>
        static public bool IsPeriodic(ILineSegment client)
            {
            return false;
            }
        /// <summary>
        /// Closure query.  Always false for line segment.
        /// </summary>
        /// <param name="client"></param>
        /// <returns>false</returns>
        [Description("Closure query.  Always false for line segment.")]
        static public bool IsClosed(ILineSegment client)
            {
            return false;
            }

        /// <summary>
        /// Send the caller a sequence of points (and possibly distance along the curve).
        /// </summary>
        /// <param name="client"></param>
        /// <param name="options">Stroke parameters.</param>
        /// <param name="collector">push object to which points are sent.</param>
        public static void Stroke(ILineSegment client, IStrokeOptions options, IStrokeCollector collector)
            {
            // Read once so every point below either gets a distance or none does, keeping the
            // collector's point and distance streams paired.
            bool needDistances = collector.NeedDistances;

            collector.AnnounceStartPrimitive(client);
            DSegment3d segment = GetDSegment3d(client);
            DPoint3d pointA = segment.StartPoint;
            DPoint3d pointB = segment.EndPoint;
            // The full 3D distance is wanted so that stroke distances agree with Length; an xy
            // distance would undercount sloped segments.
            double delta = pointA.Distance(ref pointB);	// we do NOT use xyz methods, which would return just the xy distance.

            // linesegments are never chord broken for tolerance reasons.
            // but by request, they will be subdivided if too long.
            int numEdge = StrokeOptions.StrokeCountFromEdgeLength(options, segment.Length);

            // This branch, taken when tangents are not needed, adds points without tangents,
            // while the else branch adds the constant extent vector as the tangent.
            if (!collector.NeedTangents)
                {
                // (The tangent is always parallel to the line -- no chord error)
                collector.AddPoint(segment.StartPoint, 0.0);
                if (needDistances)
                    collector.AddDistance(0.0);
                if (numEdge > 1)
                    {
                    // Interior points are spaced evenly in fraction. On a line, fraction times
                    // length is exactly the distance travelled, so the distance needs no
                    // integration.
                    double df = 1.0 / numEdge;
                    DPoint3d xyz = DPoint3d.Zero;
                    for (int i = 1; i < numEdge; i++)
                        {
                        double fraction = i * df;
                        xyz.Interpolate(ref pointA, fraction, ref pointB);
                        collector.AddPoint(xyz, fraction);
                        if (needDistances)
                            collector.AddDistance(fraction * delta);
                        }
                    }
                // The end point is taken directly from the segment rather than interpolated, so
                // the last stroke matches the endpoint exactly.
                collector.AddPoint(segment.EndPoint, 1.0);
                if (needDistances)
                    collector.AddDistance(delta);
                }
            else
                {
                // A line's derivative with respect to fraction is the full extent vector (end
                // minus start) at every point. It is not normalized.
                DVector3d tangentA = segment.Extent;
                collector.AddPoint(segment.StartPoint, 0.0, tangentA);
                if (needDistances)
                    collector.AddDistance(0.0);
                if (numEdge > 1)
                    {
                    double df = 1.0 / numEdge;
                    DPoint3d xyz = DPoint3d.Zero;
                    for (int i = 1; i < numEdge; i++)
                        {
                        double fraction = i * df;
                        xyz.Interpolate(ref pointA, fraction, ref pointB);
                        collector.AddPoint(xyz, fraction, tangentA);
                        if (needDistances)
                            collector.AddDistance(fraction * delta);
                        }
                    }
                collector.AddPoint(segment.EndPoint, 1.0, tangentA);
                if (needDistances)
                    collector.AddDistance(delta);
                }
            collector.AnnounceEndPrimitive(client);
            }


        /// <summary>
        /// Return the degree of derivative continuity at a fractional position of the curve
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>N means f(i) and all derivatives up to 'N' have identical left and right limits at the fraction.
        /// Higher numbers are better continuity.
        /// Returns -1 for a line, since its curvature is discontinuous at the endpoints.</returns>
        static public int DegreeOfContinuity(ILineSegment client)
            {
            return -1;
            }

        /// <summary>
        /// Append intervals to (a growing list of) intervals that are the parts of the curve inside (or on) a plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="plane">The plane to be intersected with the curve</param>
        /// <param name="intervals">An IList where (paired) fraction coordinates will be appended.</param>
        static public void AppendPlaneIntersectionIntervals(ILineSegment client, DPlane3d plane, IList<DInterval1d> intervals)
            {
            DSegment3d segment = GetDSegment3d(client);
            DPoint3d pointA = segment.StartPoint;
            DPoint3d pointB = segment.EndPoint;
            double a = plane.Evaluate(ref pointA);
            double b = plane.Evaluate(ref pointB);
            // Both ends lying on the plane means the whole segment lies in it, so the full
            // interval 0..1 is reported.
            if (a == 0.0 && b == 0.0)
                intervals.Add(new DInterval1d(0, 1.0));
            else if (a * b <= 0.0)
                {
                // b - a cannot be zero here: equal values would need both to be zero, which is
                // handled above, or a product greater than zero, which skips this branch.
                double fraction = -a / (b - a);
                intervals.Add(new DInterval1d(fraction, fraction));
                }
            }
        #endregion
        #region IEllipticArc methods
        /// <summary>
        /// Builds the ellipse from the placement frame scaled by the two radii, keeping the
        /// client's start and sweep angles. The placement must be non-null here, unlike the
        /// circular-arc form, which falls back to the world xy frame.
        /// </summary>
        static public DEllipse3d AsDEllipse3d(IEllipticArc client)
            {
            IPlacement placement;
            double radiusX, radiusY;
            Angle start, sweep;
            client.GetEllipticArc(out placement, out radiusX, out radiusY, out start, out sweep);
            DVector3d vectorX, vectorY;
            DPoint3d center;
            placement.GetScaledXYVectors(radiusX, radiusY, out center, out vectorX, out vectorY);
            return new DEllipse3d(ref center, ref vectorX, ref vectorY, start, sweep);
            }
        #region IEllipticArc PointAtFraction
        /// <summary>
        /// Return the 3D point at a fraction along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(IEllipticArc client, double fraction)
            {
            return AsDEllipse3d(client).PointAtFraction(fraction);
            }

        /// <summary>
        /// Return the 3D point and derivative with respect to fraction at a fractional position along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative">derivative of curve with respect to fraction</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(IEllipticArc client, double fraction, out DVector3d derivative)
            {
            return AsDEllipse3d(client).PointAtFraction(fraction, out derivative);
            }

        /// <summary>
        /// Return point and first two derivatives of curve with respect to its fractional parmaeter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative1">first derivative</param>
        /// <param name="derivative2">second derivative</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(IEllipticArc client, double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            return AsDEllipse3d(client).PointAtFraction(fraction, out derivative1, out derivative2);
            }
        #endregion

        #region IEllipticArc  Length methods
        static private double LengthBetweenFractions(DEllipse3d ellipse, double fraction0, double fraction1)
            {
            // This changes only the local copy, since DEllipse3d is passed by value, so the
            // caller's ellipse keeps its original angles.
            ellipse.SetAngleRangeByFractions(fraction0, fraction1);
            return ellipse.ArcLength();
            }

        /// <summary>
        /// Return the length of the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns></returns>
        static public double Length(IEllipticArc client)
            {
            // For an ellipse this is a true arc length, not radius times sweep, because elliptic
            // arc length has no simple closed form.
            return AsDEllipse3d(client).ArcLength();
            }

        /// <summary>
        /// Return the length of the curve, between the caller's bound fractions.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start parameter</param>
        /// <param name="fraction1">end parameter</param>
        /// <returns>length</returns>
        static public double Length(IEllipticArc client, double fraction0, double fraction1)
            {
            return LengthBetweenFractions(AsDEllipse3d(client), fraction0, fraction1);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns></returns>
        static public double LengthXY(IEllipticArc client)
            {
            DEllipse3d ellipse = AsDEllipse3d(client);
            // Flattening z before measuring gives the plan-view length of an ellipse that is
            // tilted out of the xy plane.
            ellipse.SetZ(0.0);
            return ellipse.ArcLength();
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane,
        /// between the caller's fractional bound parameters.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start fraction</param>
        /// <param name="fraction1">end fraction</param>
        /// <returns></returns>
        static public double LengthXY(IEllipticArc client, double fraction0, double fraction1)
            {
            DEllipse3d ellipse = AsDEllipse3d(client);
            ellipse.SetZ(0.0);
            // Z must be flattened before the angle range is narrowed; both orders give the same
            // result only because each step acts on its own part of the ellipse.
            ellipse.SetAngleRangeByFractions(fraction0, fraction1);
            return ellipse.ArcLength();
            }



        #endregion IEllipticArc  Length methods
        #region IEllipticArc FractionAtSignedDistance
        /// <summary>
        /// Walks a signed distance along an elliptic arc. It builds a full-turn ellipse that starts
        /// at the start fraction and runs in the travel direction, converts the arc-length fraction
        /// found on it back to the original sweep's fraction space, then normalizes and clamps.
        /// </summary>
        static private bool FractionAtSignedDistance(IEllipticArc client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction, bool xyOnly)
            {
            bool result = false;
            DEllipse3d ellipse = AsDEllipse3d(client);
            DEllipse3d workEllipse = ellipse;
            double t;
            double deltaFraction;
            Angle totalSweep = ellipse.SweepAngle;
            // The work ellipse starts at the absolute angle of startFraction. Example: start 0°,
            // sweep 90°, startFraction 0.5 gives a start of 45°.
            workEllipse.StartAngle = Angle.FromSumOf(ellipse.StartAngle, ellipse.SweepAngle, startFraction);
            // The sweep is a full turn whose sign matches the direction of travel relative to the
            // original sweep. This lets the distance run past the arc's end into its periodic
            // extension before clamping.
            workEllipse.SweepAngle = (signedDistance * totalSweep.Radians > 0) ? Angle.TWOPI : Angle.NEGATIVE_TWOPI;
            if (xyOnly)
                workEllipse.SetZ(0);
            // The absolute distance is used because the direction is already encoded in the sign
            // of the work sweep.
            if (workEllipse.ArcLengthToFraction(System.Math.Abs(signedDistance), out t))
                {
                double x;
                // Converts the fraction of a full turn to the original sweep's fraction space.
                // Example: t = 0.125 of +2π over a 90° sweep gives a delta of 0.5. A zero sweep
                // makes this fail, and the method then falls through to the endpoint result.
                if (Geometry.SafeDivide(out deltaFraction, t * workEllipse.SweepAngle.Radians, ellipse.SweepAngle.Radians, 0.0))
                    {
                    x = startFraction + deltaFraction;
                    resultFraction = Geometry.NormalizeAndClampFractionToSweep(x, extend, ellipse.SweepAngle);
                    result = true;
                    return result;
                    }
                }
            // Failure reports the endpoint in the direction of travel: 1 for a positive distance,
            // otherwise 0, with false returned.
            resultFraction = signedDistance > 0.0 ? 1.0 : 0.0;
            return result;
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistance(IEllipticArc client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return FractionAtSignedDistance(client, startFraction, signedDistance, extend, out resultFraction, false);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(IEllipticArc client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return FractionAtSignedDistance(client, startFraction, signedDistance, extend, out resultFraction, true);
            }
        #endregion IEllipticArc FractionAtSignedDistance

        #region IEllipticArc ClosestPoint methods
        /// <summary>
        /// Returns the point on the line closest to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(IEllipticArc client, DPoint3d spacePoint,
            ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;
            DEllipse3d ellipse = AsDEllipse3d(client);
            // The search is unbounded (false) so that points beyond the sweep can be mapped by the
            // extension code. Normalizing folds an angle from the full ellipse back into the arc's
            // fraction space.
            ellipse.ClosestFractionAndPoint(ref spacePoint, false, out rawFraction, out rawXYZ);
            fraction = Geometry.NormalizeAndClampFractionToSweep(rawFraction, extend, ellipse.SweepAngle);
            if (fraction != rawFraction)
                xyz = ellipse.PointAtFraction(fraction);
            else
                xyz = rawXYZ;
            }


        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(IEllipticArc client, DPoint3d spacePoint,
                            ParameterExtensionCode extend,
                            out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;
            DEllipse3d ellipse = AsDEllipse3d(client);
            // Closest point is found in plan view; the returned point still lies on the 3D
            // ellipse.
            ellipse.ClosestFractionAndPointXY(ref spacePoint, false, out rawFraction, out rawXYZ);
            fraction = Geometry.NormalizeAndClampFractionToSweep(rawFraction, extend, ellipse.SweepAngle);
            if (fraction != rawFraction)
                xyz = ellipse.PointAtFraction(fraction);
            else
                xyz = rawXYZ;
            }
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistance(IEllipticArc client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistance(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(IEllipticArc client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistanceXY(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(IEllipticArc client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPoint(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(IEllipticArc client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPointXY(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        #endregion #region IEllipticArc ClosestPoint methods
        #region IEllipticArc ExtensionProperties methods

        /// <summary>
        /// Return true and gives the period as a mutliple of the partial arc's fractional space.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="period"></param>
        /// <returns>true since the full arc is a valid extended primitive function.</returns>
        [Description("Return true and gives the period as a mutliple of the partial arc's fractional space.")]
        static public bool IsExtensionPeriodic(IEllipticArc client, out double period)
            {
            // The period is measured in the arc's own fraction units. Example: a 90° sweep gives a
            // period of 4, meaning four arc lengths make a full turn. A zero sweep divides by
            // zero.
            period = Angle.TWOPI.Radians / AsDEllipse3d(client).SweepAngle.Radians;
            return true;
            }

        /// <summary>
        /// Return true if the curve is true periodic, with period 1 for the fractional parameter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>true if the full ellipse is present.</returns>
        [Description("Return true if the curve is true periodic, with period 1 for the fractional parameter.")]
        static public bool IsPeriodic(IEllipticArc client)
            {
            // Periodic and closed are the same test for an arc: both hold only for a full sweep.
            return AsDEllipse3d(client).IsFull();
            }

        /// <summary>
        /// Return true if the curve has matching start and end, whether or not smoothly matching.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>true if the full ellipse is present.</returns>
        [Description("Return true if the curve has matching start and end, whether or not smoothly matching.")]
        static public bool IsClosed(IEllipticArc client)
            {
            return AsDEllipse3d(client).IsFull();
            }
        #endregion IEllipticArc ExtensionProperties methods
        #region IEllipticArc Stroke 
        /// <summary>
        /// Send the caller a sequence of points (and possibly distance along the curve).
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="options">Angle tolerance and max spacing distance</param>
        /// <param name="collector">Object to recieve stroke points and frames.</param>
        public static void Stroke(IEllipticArc client, IStrokeOptions options, IStrokeCollector collector)
            {
            bool needDistances = collector.NeedDistances;

            collector.AnnounceStartPrimitive(client);
            DEllipse3d ellipse = AsDEllipse3d(client);
            // The larger semi-axis stands in for a radius, which over-estimates the
            // curvature-based count where the ellipse is flatter. This is approximate, not exact.
            double radius = System.Math.Max(ellipse.Vector0.Magnitude, ellipse.Vector90.Magnitude); // Not exact !!!)
            int numStrokes = StrokeOptions.StrokeCountFromRadiusAndAngle(options, radius, ellipse.SweepAngle);
            DPoint3d xyz;
            DVector3d derivative;
            double fraction;
            if (collector.NeedTangents)
                {
                // StepsInRange yields numStrokes+1 fractions from 0 to 1 inclusive, so both
                // endpoints are always emitted.
                foreach (double i in StepsInRange(0, 1, numStrokes))
                    {
                    fraction = i;
                    xyz = ellipse.PointAtFraction(fraction, out derivative);
                    collector.AddPoint(xyz, fraction, derivative);
                    if (needDistances)
                        {
                        // Each distance is integrated from 0, so this costs one arc-length
                        // integral per point and grows with the stroke count. It also ignores the
                        // flattening used by LengthXY, so distances are 3D.
                        collector.AddDistance(LengthBetweenFractions(ellipse, 0, fraction));
                        }
                    }
                }
            else
                {
                foreach (double i in StepsInRange(0, 1, numStrokes))
                    {
                    fraction = i;
                    collector.AddPoint(ellipse.PointAtFraction(fraction), fraction);
                    if (needDistances)
                        {
                        collector.AddDistance(LengthBetweenFractions(ellipse, 0, fraction));
                        }
                    }
                }
            collector.AnnounceEndPrimitive(client);
            }

        #endregion IEllipticArc Stroke
        #region IEllipticArc Properties methods
        /// <summary>
        /// Return the degree of derivative continuity at a fractional position of the curve
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>N means f(i) and all derivatives up to 'N' have identical left and right limits at the fraction.
        /// Higher numbers are better continuity.
        /// Constants and arcs return -1 since their curvature is discontinuous at the start.</returns>
        static public int DegreeOfContinuity(IEllipticArc client)
            {
            return -1;
            }

        /// <summary>
        /// Append intervals to (a growing list of) intervals that are the parts of the curve inside (or on) a plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="plane">The plane to be intersected with the curve</param>
        /// <param name="intervals">An IList where (paired) fraction coordinates will be appended.</param>
        static public void AppendPlaneIntersectionIntervals(IEllipticArc client, DPlane3d plane, IList<DInterval1d> intervals)
            {
            DEllipse3d ellipse = AsDEllipse3d(client);
            DPoint3d[] intersectionPoints = new DPoint3d[2];
            double[] param = new double[2];
            int numIntersections = 0;
            // Intersect returning false is read as "the ellipse lies in the plane", so the whole
            // arc is reported. On success one entry is appended per reported intersection
            // (numIntersections).
            if (!DEllipse3d.Intersect(ref ellipse, ref plane, param, intersectionPoints, out numIntersections))
                intervals.Add(new Bentley.Geometry.DInterval1d(0, 1.0));
            else
                {
                for (int i = 0; i < numIntersections; i++)
                    intervals.Add(new Bentley.Geometry.DInterval1d(param[i], param[i]));
                }
            }


        #endregion IEllipticArc Properties methods
        #endregion #region IEllipticArc methods
        #region ICircularArc Methods
        static public DEllipse3d AsDEllipse3d(ICircularArc client)
            {
            IPlacement placement;
            double r;
            Angle start, sweep;
            client.GetCircularArc(out placement, out r, out start, out sweep);
            DVector3d vectorX, vectorY;
            DPoint3d center;
            // A null placement falls back to a circle centred at the origin in the world xy plane.
            if (placement != null)
                placement.GetScaledXYVectors(r, r, out center, out vectorX, out vectorY);
            else
                {
                center = DPoint3d.Zero;
                vectorX = new DVector3d(r, 0, 0);
                vectorY = new DVector3d(0, r, 0);
                }
            return new DEllipse3d(ref center, ref vectorX, ref vectorY, start, sweep);
            }
        #region ICircularArc PointAtFraction members 
        /// <summary>
        /// Return the 3D point at a fraction along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(ICircularArc client, double fraction)
            {
            return AsDEllipse3d(client).PointAtFraction(fraction);
            }

        /// <summary>
        /// Return the 3D point and derivative with respect to fraction at a fractional position along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative">derivative of curve with respect to fraction</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(ICircularArc client, double fraction, out DVector3d derivative)
            {
            return AsDEllipse3d(client).PointAtFraction(fraction, out derivative);
            }

        /// <summary>
        /// Return point and first two derivatives of curve with respect to its fractional parmaeter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative1">first derivative</param>
        /// <param name="derivative2">second derivative</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(ICircularArc client, double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            return AsDEllipse3d(client).PointAtFraction(fraction, out derivative1, out derivative2);
            }
        #endregion ICircularArc PointAtFraction members 

        #region ICircularArc Length methods

        /// <summary>
        /// Return the length of the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns></returns>
        static public double Length(ICircularArc client)
            {
            // The primary circle length is radius times the absolute sweep, so partial lengths
            // below scale linearly. Example: r = 2 and sweep π give 2π, and fractions 0 to 0.5
            // give π.
            return AsDEllipse3d(client).PrimaryCircleArcLength();
            }

        /// <summary>
        /// Return the length of the curve, between the caller's bound fractions.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start parameter</param>
        /// <param name="fraction1">end parameter</param>
        /// <returns>length</returns>
        static public double Length(ICircularArc client, double fraction0, double fraction1)
            {
            return AsDEllipse3d(client).PrimaryCircleArcLength() * Math.Abs(fraction1 - fraction0);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns></returns>
        static public double LengthXY(ICircularArc client)
            {
            return AsDEllipse3d(client).PrimaryCircleArcLengthXY();
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane,
        /// between the caller's fractional bound parameters.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start fraction</param>
        /// <param name="fraction1">end fraction</param>
        /// <returns></returns>
        static public double LengthXY(ICircularArc client, double fraction0, double fraction1)
            {
            return AsDEllipse3d(client).PrimaryCircleArcLengthXY() * Math.Abs(fraction1 - fraction0);
            }



        #endregion ICircularArc  Length methods
        #region ICircularArc FractionAtSignedDistance
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistance(ICircularArc client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            DEllipse3d ellipse = AsDEllipse3d(client);
            // A circle's length is linear in the fraction, so stepping reduces to the same ratio
            // rule used for segments.
            double a = ellipse.PrimaryCircleArcLength();
            bool result = Geometry.AdvanceFractionByRatioAndClampTo01(out resultFraction, startFraction, signedDistance, a, extend);
            return result;
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(ICircularArc client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            DEllipse3d ellipse = AsDEllipse3d(client);
            // Uses the arc's plan-view length as the divisor; for an arc tilted out of the xy
            // plane this differs from the 3D length.
            double a = ellipse.PrimaryCircleArcLengthXY();
            bool result = Geometry.AdvanceFractionByRatioAndClampTo01(out resultFraction, startFraction, signedDistance, a, extend);
            return result;
            }
        #endregion ICircularArc FractionAtSignedDistance
        #region ICircularArc ClosestPoint methods
        /// <summary>
        /// Returns the point on the line closest to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ICircularArc client, DPoint3d spacePoint,
            ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;
            DEllipse3d ellipse = AsDEllipse3d(client);
            ellipse.ClosestFractionAndPoint(ref spacePoint, false, out rawFraction, out rawXYZ);
            fraction = Geometry.NormalizeAndClampFractionToSweep(rawFraction, extend, ellipse.SweepAngle);
            if (fraction != rawFraction)
                xyz = ellipse.PointAtFraction(fraction);
            else
                xyz = rawXYZ;
            }


        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ICircularArc client, DPoint3d spacePoint,
                            ParameterExtensionCode extend,
                            out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;
            DEllipse3d ellipse = AsDEllipse3d(client);
            ellipse.ClosestFractionAndPointXY(ref spacePoint, false, out rawFraction, out rawXYZ);
            fraction = Geometry.NormalizeAndClampFractionToSweep(rawFraction, extend, ellipse.SweepAngle);
            if (fraction != rawFraction)
                xyz = ellipse.PointAtFraction(fraction);
            else
                xyz = rawXYZ;
            }
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistance(ICircularArc client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistance(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(ICircularArc client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistanceXY(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ICircularArc client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPoint(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ICircularArc client, DPoint3d spacePoint, 
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPointXY(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        #endregion #region ICircularArc ClosestPoint methods
        #region ICircularArc ExtensionProperties methods
        /// <summary>
        /// Return true and gives the period as a mutliple of the partial arc's fractional space.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="period"></param>
        [Description("Return true and gives the period as a mutliple of the partial arc's fractional space.")]
        static public bool IsExtensionPeriodic(ICircularArc client, out double period)
            {
            period = Angle.TWOPI.Radians / AsDEllipse3d(client).SweepAngle.Radians;
            return true;
            }

        /// <summary>
        /// Return true if the curve is true periodic, with period 1 for the fractional parameter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>true if the full ellipse is present.</returns>
        [Description("Return true if the curve is true periodic, with period 1 for the fractional parameter.")]
        static public bool IsPeriodic(ICircularArc client)
            {
            return AsDEllipse3d(client).IsFull();
            }

        /// <summary>
        /// Return true if the curve has matching start and end, whether or not smoothly matching.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>true if the full ellipse is present.</returns>
        [Description("Return true if the curve has matching start and end, whether or not smoothly matching.")]
        static public bool IsClosed(ICircularArc client)
            {
            return AsDEllipse3d(client).IsFull();
            }
        #endregion ICircularArc ExtensionProperties methods
        #region ICircularArc Stroke methods
        /// <summary>
        /// Return a sequence of double values implied by stepping from valueA to valueB
        /// with the given stepCount.
        /// * If stepCount is less than one, 1 is used (i.e. the range is returned)
        /// * The values vA and vB are both returned, with stepCount-1 intermediate
        ///       values at equal spacing across the range.
        ///
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        /// <param name="stepCount"></param>
        /// <returns></returns>
        public static IEnumerable<double> StepsInRange(double valueA, double valueB, int stepCount)
            {
            // A step count below one is raised to one, so the range endpoints are still returned:
            // stepCount 0 yields valueA and valueB.
            if (stepCount < 1)
                stepCount = 1;
            double step = (valueB - valueA) / stepCount;
            for (int i = 0; i < stepCount; i++)
                {
                // Intermediate values are computed as valueA + i*step, not by accumulating, so
                // rounding error does not build up. The last value is yielded exactly as valueB
                // rather than valueA + n*step.
                yield return (valueA + i * step);
                }
            yield return (valueB);
            }

        /// <summary>
        /// Send the caller a sequence of points (and possibly distance along the curve).
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="options">Angle tolerance and max spacing distance</param>
        /// <param name="collector">Object to recieve stroke points and frames.</param>        
        static public void Stroke(ICircularArc client, IStrokeOptions options, IStrokeCollector collector)
            {
            bool needDistances = collector.NeedDistances;

            collector.AnnounceStartPrimitive(client);
            DEllipse3d ellipse = AsDEllipse3d(client);
            double arcLength = ellipse.PrimaryCircleArcLength();
            // Vector0's length is the radius only because both axes were scaled by the same r in
            // AsDEllipse3d.
            double radius = ellipse.Vector0.Magnitude;
            int numStrokes = StrokeOptions.StrokeCountFromRadiusAndAngle(options, radius, ellipse.SweepAngle);
            DPoint3d xyz;
            DVector3d derivative;
            double fraction;
            if (collector.NeedTangents)
                {
                foreach (double i in StepsInRange(0, 1, numStrokes))
                    {
                    fraction = i;
                    xyz = ellipse.PointAtFraction(fraction, out derivative);
                    collector.AddPoint(xyz, fraction, derivative);
                    if (needDistances)
                        collector.AddDistance(fraction * arcLength);
                    }
                }
            else
                {
                foreach (double i in StepsInRange(0, 1, numStrokes))
                    {
                    fraction = i;
                    collector.AddPoint(ellipse.PointAtFraction(fraction), fraction);
                    if (needDistances)
                        {
                        collector.AddDistance(fraction * arcLength);
                        }
                    }
                }
            collector.AnnounceEndPrimitive(client);
            }

        #endregion ICircularArc Stroke methods
        #region ICircularArc Properties methods
        /// <summary>
        /// Return the degree of derivative continuity at a fractional position of the curve
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>N means f(i) and all derivatives up to 'N' have identical left and right limits at the fraction.
        /// Higher numbers are better continuity.
        /// Constants and arcs return -1 since their curvature is discontinuous at the start.</returns>
        static public int DegreeOfContinuity(ICircularArc client)
            {
            return -1;
            }

        /// <summary>
        /// Append intervals to (a growing list of) intervals that are the parts of the curve inside (or on) a plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="plane">The plane to be intersected with the curve</param>
        /// <param name="intervals">An IList where (paired) fraction coordinates will be appended.</param>
        static public void AppendPlaneIntersectionIntervals(ICircularArc client, DPlane3d plane, IList<DInterval1d> intervals)
            {
            DEllipse3d ellipse = AsDEllipse3d(client);
            DPoint3d[] intersectionPoints = new DPoint3d[2];
            double[] param = new double[2];
            int numIntersections = 0;
            // Same rule as the elliptic arc: a false result from Intersect means the arc lies in
            // the plane, and otherwise one entry is appended per reported intersection.
            if (!DEllipse3d.Intersect(ref ellipse, ref plane, param, intersectionPoints, out numIntersections))
                intervals.Add(new Bentley.Geometry.DInterval1d(0, 1.0));
            else
                {
                for (int i = 0; i < numIntersections; i++)
                    intervals.Add(new Bentley.Geometry.DInterval1d(param[i], param[i]));
                }
            }


        #endregion ICircularArc Properties methods
        #endregion #region ICircularArc methods
        #region ILineString methods.  
        // There are two sets of methods in this region. 
        //   One set require that client be IPointsCursor
        //   The other set requires client be ILineString and ILineStringGetIndexedData for their different access to points
        // For all of the methods in IPointsCursor, the target casts to ILineString and ILineStringGetIndexedData, and
        //    then the same-named ILineString method is called.


        #region support methods to localize methods to a particular linestring segment
        // find the local fraction on the ith linestring segment.
        static public bool LocalizeFraction(ILineStringGetIndexedData lineString, double fraction,
                            out int index0, out double localFraction, out double fractionScale)
            {
            // A null cast target or fewer than two points has no segment to localize to. The out
            // values are defaulted and false is returned; callers that ignore the result then
            // evaluate a default segment.
            if (lineString == null)
                {
                index0 = 0;
                localFraction = 0;
                fractionScale = 1.0;
                return false;
                }
            int n = lineString.GetPointCount();
            if (n <= 1)
                {
                index0 = 0;
                localFraction = 0.0;
                fractionScale = 1.0;
                return false;
                }
            // index0 is in [0..n], (allowing access to point at i+1), and so that the segments are
            // partitioned at the points (except index0=n-1 for the last segment).
            fractionScale = (double)(n - 1);
            // Fractions outside 0..1 are kept on the first or last segment, so evaluation there
            // extrapolates along that end segment. Example: 4 points and fraction 1.2 give index 2
            // and a local fraction of 1.6.
            if (fraction < 0.0)
                index0 = 0;
            else if (fraction >= 1.0)
                index0 = n - 2;
            else
                {
                // Truncation picks the segment whose start is at or before the fraction; the cap
                // keeps fraction values just under 1 from indexing past the last segment.
                index0 = (int)(fractionScale * fraction);
                if (index0 > n - 2)
                    index0 = n - 2;
                }
            // Maps the global fraction to a local one on the chosen segment. Example: 5 points
            // (scale 4) and fraction 0.6 give index 2 and a local fraction of 0.4.
            localFraction = fraction * fractionScale - index0;
            return true;
            }

        static public bool TryDSegment3dFromSegmentIndex(ILineStringGetIndexedData lineString, int index0, out DSegment3d segment)
            {
            DPoint3d point0, point1;
            // Needs both indexed points. On failure the segment is a default value, and callers
            // here ignore the result.
            if (lineString.TryGetPoint(index0, out point0) && lineString.TryGetPoint(index0 + 1, out point1))
                {
                segment = new DSegment3d(ref point0, ref point1);
                return true;
                }
            else
                {
                segment = new DSegment3d();
                return false;
                }
            }
        #endregion support methods to localize methods to a particular linestring segment
        #region ILineString evaluation methods
        /// <summary>
        /// Return point at fraction of iText.
        /// </summary>
        /// <param name="client">the linestring to be evaluated.</param>
        /// <param name="fraction">indicated fraction.</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(ILineStringGetIndexedData client, double fraction)
            {
            DSegment3d segment;
            double f, fractionScale;
            int i0;
            LocalizeFraction(client, fraction, out i0, out f, out fractionScale);
            // The result of the lookup is not checked, so a linestring with fewer than two points
            // evaluates the default segment.
            TryDSegment3dFromSegmentIndex(client, i0, out segment);
            return segment.PointAtFraction(f);
            }

        /// <summary>
        /// Return point and derivative at fraction of iText.
        /// </summary>
        /// <param name="client">the linestring to be evaluated.</param>
        /// <param name="fraction">indicated fraction.</param>
        /// <param name="derivative">derivative at indicated fraction.</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(ILineStringGetIndexedData client, double fraction, out DVector3d derivative)
            {
            DSegment3d segment;
            double f, fractionScale;
            int i0;
            LocalizeFraction(client, fraction, out i0, out f, out fractionScale);
            TryDSegment3dFromSegmentIndex(client, i0, out segment);
            DPoint3d result = segment.PointAtFraction(f, out derivative);
            // Derivatives are taken with respect to the local fraction, so they are scaled by the
            // segment count to become derivatives with respect to the global fraction. Example: 5
            // points make each local unit equal to 1/4 of the global fraction, so the scale is ×4.
            derivative.ScaleInPlace(fractionScale);
            return result;
            }

        /// <summary>
        /// Return point and derivative at fraction of iText.
        /// </summary>
        /// <param name="client">the linestring to be evaluated.</param>
        /// <param name="fraction">indicated fraction.</param>
        /// <param name="derivative1">first derivative at indicated fraction.</param>
        /// <param name="derivative2">second derivative at indicated fraction.</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(ILineStringGetIndexedData client, double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            DSegment3d segment;
            double f, fractionScale;
            int i0;
            LocalizeFraction(client, fraction, out i0, out f, out fractionScale);
            TryDSegment3dFromSegmentIndex(client, i0, out segment);
            DPoint3d result = segment.PointAtFraction(f, out derivative1, out derivative2);
            derivative1.ScaleInPlace(fractionScale);
            // A second derivative takes the square of the parameter scale, by the chain rule.
            derivative2.ScaleInPlace(fractionScale * fractionScale);
            return result;
            }
        #endregion ILineString evaluation methods
        #region ILineString Length methods

        /// <summary>
        /// Return the length of iText.
        /// </summary>
        /// <param name="client">The linestring to be evaluated.</param>
        /// <returns></returns>
        static public double Length(ILineStringGetIndexedData client)
            {
            double result = 0.0;
            DPoint3d xyz0 = new DPoint3d();
            int n = 0;
            // The first point only seeds xyz0; lengths accumulate from the second point on, so
            // zero or one point gives 0.
            foreach (DPoint3d xyz in client.Points())
                {
                DPoint3d xyz1 = xyz;
                if (n++ > 0)
                    result += xyz0.Distance(ref xyz1);
                xyz0 = xyz;
                }
            return result;
            }

        /// <summary>
        /// Return the length of iText from fraction 0 to fraction1.
        /// </summary>
        /// <param name="client">The linestring to be evaluated.</param>
        /// <param name="fraction0">The initial fraction.</param>
        /// <param name="fraction1">The terminal fraction.</param>
        /// <returns></returns>
        static public double Length(ILineStringGetIndexedData client, double fraction0, double fraction1)
            {
            return Length(client, LengthXYZ, fraction0, fraction1);
            }
        /// <summary>
        /// Return the length of iText.
        /// </summary>
        /// <param name="client">The linestring to be evaluated.</param>
        /// <returns></returns>
        static public double LengthXY(ILineStringGetIndexedData client)
            {
            double result = 0.0;
            DPoint3d xyz0 = new DPoint3d();
            int n = 0;
            foreach (DPoint3d xyz in client.Points())
                {
                DPoint3d xyz1 = xyz;
                if (n++ > 0)
                    result += xyz0.DistanceXY(ref xyz1);
                xyz0 = xyz;
                }
            return result;
            }


        /// <summary>
        /// Return the length of iText from fraction 0 to fraction1.
        /// </summary>
        /// <param name="client">The linestring to be evaluated.</param>
        /// <param name="fraction0">The initial fraction.</param>
        /// <param name="fraction1">The terminal fraction.</param>
        /// <returns></returns>
        static public double LengthXY(ILineStringGetIndexedData client, double fraction0, double fraction1)
            {
            return Length(client, LengthXY, fraction0, fraction1);
            }
        private delegate double LengthDelegate(ref DSegment3d segment);
        /// <summary>
        /// Partial length: a partial first segment, then whole middle segments, then a partial last
        /// segment. The fractions are clamped to 0..1 and sorted first, so reversed input gives the
        /// same length.
        /// </summary>
        static private double Length(ILineStringGetIndexedData client, LengthDelegate LengthFunction, double fraction0, double fraction1)
            {
            Geometry.ClampAndSortFractionsInPlace(ref fraction0, ref fraction1, ParameterExtensionCode.None);
            double result = 0.0;
            int i0, i1;
            double localFraction0, localFraction1, fractionScale, fractionShift;
            if (LocalizeFraction(client, fraction0, out i0, out localFraction0, out fractionScale)
                &&
                LocalizeFraction(client, fraction1, out i1, out localFraction1, out fractionShift))
                {
                DSegment3d segment;
                TryDSegment3dFromSegmentIndex(client, i0, out segment);
                // When both ends fall in one segment, the length is that segment's length times
                // the local span.
                if (i0 == i1)
                    result = (localFraction1 - localFraction0) * LengthFunction(ref segment);
                else
                    {
                    int i;
                    result = (1.0 - localFraction0) * LengthFunction(ref segment);
                    for (i = i0 + 1; i < i1; i++)
                        {
                        TryDSegment3dFromSegmentIndex(client, i, out segment);
                        result += LengthFunction(ref segment);
                        }
                    // Local fraction 0 on the last segment means the end falls exactly on a
                    // vertex, so that segment adds nothing. After the loop, i equals i1, which
                    // selects the last segment.
                    if (localFraction1 > 0.0)
                        {
                        TryDSegment3dFromSegmentIndex(client, i, out segment);
                        result += localFraction1 * LengthFunction(ref segment);
                        }
                    }
                }
            return result;
            }
        static private double LengthXY(ref DSegment3d segment)
            {
            return segment.LengthXY;
            }
        static private double LengthXYZ(ref DSegment3d segment)
            {
            return segment.Length;
            }
        #endregion ILineString Length methods
        #region ILineString FractionAtSignedDistance
        /// <summary>
        /// Walks a signed distance across linestring segments using the given length measure (3D or
        /// xy). It reports the global fraction and returns false only when the extension code
        /// clamps a run-off past either end.
        /// </summary>
        static private bool FractionAtSignedDistance(ILineStringGetIndexedData client, LengthDelegate LengthFunction, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            resultFraction = 0.0;
            int index0;
            double f0, fractionScale;
            if (!LocalizeFraction(client, startFraction, out index0, out f0, out fractionScale))
                {
                resultFraction = startFraction;
                return false;
                }
            int numPoint = client.GetPointCount();
            double segmentLength;
            DSegment3d segment;
            int index = index0;
            int step;
            int numStep;
            double localDistance;
            double distance0;
            double fractionStep;
            double f;
            TryDSegment3dFromSegmentIndex(client, index, out segment);
            segmentLength = LengthFunction(ref segment);
            localDistance = System.Math.Abs(signedDistance);
            if (signedDistance > 0)
                {
                step = 1;
                // Counts the remaining segments in the travel direction after the start segment,
                // so the loop never reads past the last or first segment.
                numStep = numPoint - 2 - index;
                fractionStep = 1.0;
                // Distance left in the start segment: ahead of the point when moving forward,
                // behind it when moving back.
                distance0 = (1.0 - f0) * segmentLength;
                }
            else
                {
                distance0 = f0 * segmentLength;
                step = -1;
                numStep = index;
                fractionStep = -1.0;
                }
            // distance0 is the distance available within the start segment in the "step" direction FROM the given start point

            if (distance0 >= localDistance)
                {
                // The target lies in the start segment. Note that a zero-length start segment with
                // zero distance divides 0 by 0 here.
                f = f0 + fractionStep * localDistance / segmentLength;
                resultFraction = (index0 + f) / fractionScale;
                return true;
                }
            localDistance -= distance0;
            index += step;
            int stepCount = 0;
            while (stepCount < numStep && localDistance > 0.0)
                {
                TryDSegment3dFromSegmentIndex(client, index, out segment);
                segmentLength = LengthFunction(ref segment);
                if (segmentLength >= localDistance)
                    {
                    double fractionA = localDistance / segmentLength;
                    // Backward travel enters each segment at its end, so the local fraction is
                    // measured back from 1.
                    f = step > 0 ? fractionA : 1.0 - fractionA;
                    resultFraction = (index + f) / fractionScale;
                    return true;
                    }
                localDistance -= segmentLength;
                stepCount++;
                index += step;
                }
            int lastIndex;
            if (step > 0)
                {
                // The distance ran past an end. The leftover is expressed as an extrapolation
                // along the last segment measured, giving a local fraction above 1 or below 0, and
                // ClampFraction then decides whether that extension is allowed.
                f = 1.0 + localDistance / segmentLength;
                lastIndex = numPoint - 2;
                }
            else
                {
                f = -localDistance / segmentLength;
                lastIndex = 0;
                }
            double f1 = (lastIndex + f) / fractionScale;
            resultFraction = Geometry.ClampFraction(f1, extend);
            // True only when clamping left the value unchanged, meaning the full distance was
            // honoured.
            return resultFraction == f1;
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistance(ILineStringGetIndexedData client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return FractionAtSignedDistance(client, LengthXYZ, startFraction, signedDistance, extend, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(ILineStringGetIndexedData client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return FractionAtSignedDistance(client, LengthXY, startFraction, signedDistance, extend, out resultFraction);
            }
        #endregion ILineString FractionAtSignedDistance
        #region ILineString ClosestPoint methods
        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ILineStringGetIndexedData client, DPoint3d spacePoint,
            ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            {
            fraction = 0;
            xyz = DPoint3d.Zero;
            int count = client.GetPointCount();
            DPoint3d point0;
            if (client.TryGetPoint(0, out point0))
                {
                DPoint3d pointA, pointB;
                // Extension applies only to the end segments. Point index 1 closes the first
                // segment and index count-1 closes the last; the sentinels -1 and count+1 never
                // match any index, so those segments stay bounded.
                bool extendStart = (extend == ParameterExtensionCode.Extend0 || extend == ParameterExtensionCode.Full);
                bool extendEnd = (extend == ParameterExtensionCode.Extend1 || extend == ParameterExtensionCode.Full);
                int startIndex = extendStart ? 1 : -1;
                int endIndex = extendEnd ? count - 1 : count + 1;

                // The first vertex seeds the best candidate. A segment replaces it only when
                // strictly closer, so on ties the earlier candidate wins.
                double distance2A = spacePoint.DistanceSquared(ref point0);
                xyz = point0;
                double doubleFractionA = 0.0;
                int i = 1;

                while (client.TryGetPoint(i, out pointA))
                    {
                    double lineFraction;
                    DSegment3d segment = new DSegment3d(ref point0, ref pointA);
                    segment.ClosestFractionAndPoint(ref spacePoint,
                                        i != startIndex,
                                        i != endIndex,
                                        out lineFraction, out pointB);
                    double distance2B = pointB.DistanceSquared(ref spacePoint);
                    if (distance2B < distance2A)
                        {
                        distance2A = distance2B;
                        // Holds the best hit as (segment index + local fraction) and divides by
                        // the segment count only at the end. Example: 3 points, best on segment 1
                        // at 0.5, gives 1.5 / 2 = 0.75.
                        doubleFractionA = (double)(i - 1) + lineFraction;
                        xyz = pointB;
                        }
                    i++;
                    point0 = pointA;
                    }
                // A single point gives fraction 0 and returns that point.
                if (count > 1)
                    fraction = doubleFractionA / (count - 1);
                }
            }


        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ILineStringGetIndexedData client, DPoint3d spacePoint,
                            ParameterExtensionCode extend,
                            out double fraction, out DPoint3d xyz)
            {
            fraction = 0;
            xyz = DPoint3d.Zero;
            int count = client.GetPointCount();
            DPoint3d point0;
            if (client.TryGetPoint(0, out point0))
                {
                DPoint3d pointA, pointB;
                bool extendStart = (extend == ParameterExtensionCode.Extend0 || extend == ParameterExtensionCode.Full);
                bool extendEnd = (extend == ParameterExtensionCode.Extend1 || extend == ParameterExtensionCode.Full);
                int startIndex = extendStart ? 1 : -1;
                int endIndex = extendEnd ? count - 1 : count + 1;

                // Plan-view counterpart: both the candidate choice and the comparisons use xy
                // distances, while the returned points keep their z.
                double distance2A = spacePoint.DistanceSquaredXY(ref point0);
                xyz = point0;
                double doubleFractionA = 0.0;
                int i = 1;

                while (client.TryGetPoint(i, out pointA))
                    {
                    double lineFraction;
                    DSegment3d segment = new DSegment3d(ref point0, ref pointA);
                    segment.ClosestFractionAndPointXY(ref spacePoint,
                                        i != startIndex,
                                        i != endIndex,
                                        out lineFraction, out pointB);
                    double distance2B = pointB.DistanceSquaredXY(ref spacePoint);
                    if (distance2B < distance2A)
                        {
                        distance2A = distance2B;
                        doubleFractionA = (double)(i - 1) + lineFraction;
                        xyz = pointB;
                        }
                    i++;
                    point0 = pointA;
                    }
                if (count > 1)
                    fraction = doubleFractionA / (count - 1);
                }
            }
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistance(ILineStringGetIndexedData client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistance(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(ILineStringGetIndexedData client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistanceXY(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ILineStringGetIndexedData client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPoint(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ILineStringGetIndexedData client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPointXY(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        #endregion #region ILineString ClosestPoint methods
        #region ILineString ExtensionProperties methods

        /// <summary>
        /// Return true if an extended form of the curve is periodic.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="period">period of the extended function.  Usually reported as 1.0</param>
        /// <returns>true if the extended function is periodic.  ALWAYS FALSE for line string. </returns>
        static public bool IsExtensionPeriodic(ILineStringGetIndexedData client, out double period)
            {
            period = 0;
            return false;
            }

        /// <summary>
        /// Periodic value query.  Always false for line string.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>false.</returns>
        static public bool IsPeriodic(ILineStringGetIndexedData client)
            {
            return false;
            }
        /// <summary>
        /// Closure query.  Always false for line string.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>false</returns>
        static public bool IsClosed(ILineStringGetIndexedData client)
            {
            return false;
            }
        #endregion ILineString ExtensionProperties methods

        #region ILineString Stroke
        /// <summary>
        /// Send the caller a sequence of points (and possibly distance along the curve).
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="options">Stroke parameters.</param>
        /// <param name="collector">Object to recieve strokes.</param>        
        public static void Stroke(ILineStringGetIndexedData client, IStrokeOptions options, IStrokeCollector collector)
            {
            bool needDistances = collector.NeedDistances;
            int n = client.GetPointCount();

            // Fewer than two points produce no strokes and no start or end announcement at all.
            if (n < 2)
                return;

            // Each vertex i sits at global fraction i/(n-1), so stroke fractions are consistent
            // with PointAtFraction.
            double stepTotal = 1.0 / (n - 1);

            collector.AnnounceStartPrimitive(client);
            if (collector.NeedTangents)
                {
                DPoint3d pointA, pointB;
                DPoint3d xyz = DPoint3d.Zero;
                int numStroke;
                DVector3d derivativeA = DVector3d.Zero;
                DVector3d derivativeB = DVector3d.Zero;
                client.TryGetPoint(0, out pointA);
                pointB = pointA;
                double distanceA = 0;
                int i = 1;
                while (client.TryGetPoint(i, out pointB))
                    {
                    // Tangents are unit vectors, not derivatives with respect to fraction, unlike
                    // the segment and arc strokers. A vertex carries the incoming direction (A)
                    // and outgoing direction (B) so a collector can represent the corner.
                    derivativeB.NormalizedDifferenceOf(ref pointB, ref pointA);
                    double distance = pointA.Distance(ref pointB);
                    numStroke = options == null ? 1 : StrokeOptions.StrokeCountFromEdgeLength(options, distance);
                    // The first vertex has no incoming edge, so it passes the zero vector for both
                    // directions.
                    if (i == 1)
                        collector.AddPoint(pointA, 0, derivativeA, derivativeA);
                    else
                        collector.AddPoint(pointA, (i - 1) * stepTotal, derivativeA, derivativeB);
                    if (needDistances)
                        {
                        collector.AddDistance(distanceA);
                        }
                    for (int j = 1; j < numStroke; j++)
                        {
                        double df = (double)j / (double)numStroke;
                        xyz.Interpolate(ref pointA, df, ref pointB);
                        collector.AddPoint(xyz, ((i - 1) + df) * stepTotal, derivativeB, derivativeB);
                        if (needDistances)
                            collector.AddDistance(distanceA + df * distance);
                        }
                    distanceA += distance;
                    // The final vertex is emitted only after the last edge, because each loop pass
                    // emits only the start vertex of its edge.
                    if (i == n - 1)
                        {
                        collector.AddPoint(pointB, 1.0, derivativeB, derivativeB);
                        if (needDistances)
                            collector.AddDistance(distanceA);
                        }
                    i++;
                    pointA = pointB;
                    derivativeA = derivativeB;
                    }
                }
            else
                {
                DPoint3d pointA, pointB;
                DPoint3d xyz = DPoint3d.Zero;
                client.TryGetPoint(0, out pointA);
                // The first point is emitted before the loop; each edge then emits its interior
                // points and its end vertex, so every vertex appears once.
                collector.AddPoint(pointA, 0.0);
                double distanceA = 0;
                if (needDistances)
                    collector.AddDistance(distanceA);
                int i = 1;
                while (client.TryGetPoint(i, out pointB))
                    {
                    double distance = pointA.Distance(ref pointB);
                    // Null options means no subdivision: only the vertices are emitted.
                    if (options != null)
                        {
                        int numStroke = StrokeOptions.StrokeCountFromEdgeLength(options, distance);
                        if (numStroke > 1)
                            {
                            for (int j = 1; j < numStroke; j++)
                                {
                                double df = (double)j / (double)numStroke;
                                xyz.Interpolate(ref pointA, df, ref pointB);
                                collector.AddPoint(xyz, ((i - 1) + df) * stepTotal);
                                if (needDistances)
                                    collector.AddDistance(distanceA + df * distance);
                                }
                            }
                        }
                    collector.AddPoint(pointB, i * stepTotal);
                    distanceA += distance;
                    if (needDistances)
                        collector.AddDistance(distanceA);
                    i++;
                    pointA = pointB;
                    }

                }
            collector.AnnounceEndPrimitive(client);
            }
        #endregion ILineString Stroke

        #region ILineString Properties methods
        /// <summary>
        /// Return the degree of derivative continuity at a fractional position of the curve
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>N means f(i) and all derivatives up to 'N' have identical left and right limits at the fraction.
        /// Higher numbers are better continuity.</returns>
        static public int DegreeOfContinuity(ILineStringGetIndexedData client)
            {
            // A linestring is only positionally continuous at its vertices, so its continuity
            // degree is 0.
            return 0;
            }

        /// <summary>
        /// Append intervals to (a growing list of) intervals that are the parts of the curve inside (or on) a plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="plane">The plane to be intersected with the curve</param>
        /// <param name="intervals">An IList where (paired) fraction coordinates will be appended.</param>
        static public void AppendPlaneIntersectionIntervals(ILineString client, DPlane3d plane, IList<DInterval1d> intervals)
            {
            double f0 = 0.0;
            int index = 0;
            int n = client.GetPointCount();
            // Vertex fractions are index*df. A single point uses df = 1 only to avoid dividing by
            // zero.
            double df = n < 2 ? 1.0 : 1.0 / (n - 1);

            double t0 = 0.0;
            double t1 = 0.0;
            double f1 = 0.0;
            double f = 0.0;
            bool lastZero = false;
            foreach (DPoint3d xyz in client.Points())
                {
                DPoint3d point = xyz;
                double fp = plane.Evaluate(ref point);
                f = (double)(index) * df;
                if (index > 0)
                    {
                    // Tracks runs of consecutive on-plane vertices. The run stays open while
                    // vertices stay on the plane, and it is closed with the last on-plane fraction
                    // at the first vertex that leaves.
                    if (lastZero)
                        {
                        if (fp == 0.0)
                            t1 = f;
                        else
                            {
                            lastZero = false;
                            intervals.Add(new DInterval1d(t0, t1));
                            }
                        }
                    else if (fp == 0.0)
                        {
                        lastZero = true;
                        t0 = t1 = f;
                        }
                    else if (f0 * fp < 0.0)
                        {
                        // f0 here is the previous plane value, not a fraction; f1 holds the
                        // previous fraction.
                        double df1 = -f0 / (fp - f0);
                        t0 = t1 = f1 + df1 * (f - f1);
                        intervals.Add(new DInterval1d(t0, t1));
                        lastZero = false;
                        }
                    }
                else
                    {
                    if (fp == 0.0)
                        {
                        t0 = t1 = f;
                        lastZero = true;
                        }
                    }

                f0 = fp;
                f1 = f;
                index++;
                }
            // A run still open at the end is closed at fraction 1, since the last vertex was on
            // the plane.
            if (lastZero)
                {
                t1 = 1.0;
                intervals.Add(new DInterval1d(t0, t1));
                }
            }

        #endregion ILineString Properties methods

        #endregion ILineString methods
        #region ITransitionSpiral methods
        private static void AssignExtensionFractionLimits(ParameterExtensionCode extend, out double fraction0, out double fraction1)
            {
            // Turns the extension code into search limits: extending an end widens that side to -1
            // or 2 (per ClampFraction), and a bounded end stays at 0 or 1.
            fraction0 = Geometry.ClampFraction(-1.0, extend);
            fraction1 = Geometry.ClampFraction(2.0, extend);
            }

        // Create DSpiral3D for spiral.
        static private DSpiral3d GetDSpiral3d(ITransitionSpiral client, bool flattenZ)
            {
            // Every transition spiral is modeled as a clothoid, whatever kind of spiral the client
            // describes.
            DSpiral2d spiral = new DClothoid2d();
            double radiusA = client.GetStartRadius();
            double radiusB = client.GetEndRadius();
            double curvature0, curvatureB;
            // avoid division by 0 in case of straight line spiral . ..
            Geometry.SafeDivide(out curvature0, 1.0, radiusA, 0.0);
            Geometry.SafeDivide(out curvatureB, 1.0, radiusB, 0.0);
            spiral.SetBearingCurvatureBearingCurvature(
                        client.GetStartBearing(), curvature0,
                        client.GetEndBearing(), curvatureB);
            IPlacement placement = client.GetPlacement();
            DTransform3d frame;
            if (placement != null)
                placement.GetNormalizedFrame(out frame);
            else
                frame = DTransform3d.Identity;    // origin at zero, Z to Z, X to X
            DVector3d vector = DVector3d.Zero;
            // Zeroing the frame's z row projects the spiral onto the xy plane; this is the basis
            // of the XY closest-point search.
            if (flattenZ)
                frame.SetRow(2, ref vector);

            // The active fractions restrict evaluation to the client's chosen sub-range, so all
            // fractions in this section are relative to that range.
            return new DSpiral3d(spiral, ref frame,
                    client.GetActiveStartFraction(),
                    client.GetActiveEndFraction());
            }

        private static DSpiral3d GetDSpiral3d(ITransitionSpiral client)
            {
            return GetDSpiral3d(client, false);
            }
        private static DSpiral3d GetDSpiralXY(ITransitionSpiral client)
            {
            return GetDSpiral3d(client, true);
            }


        /// <summary>
        /// Return the 3D point at a fraction along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(ITransitionSpiral client, double fraction)
            {
            return GetDSpiral3d(client).PointAtActiveFraction(fraction);
            }

        /// <summary>
        /// Return the 3D point and first derivative with respect to fraction at a fractional position along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative">derivative of curve with respect to fraction</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(ITransitionSpiral client, double fraction, out DVector3d derivative)
            {
            return GetDSpiral3d(client).PointAtActiveFraction(fraction, out derivative);
            }

        /// <summary>
        /// Return point and first two derivatives of curve with respect to its fractional parmaeter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative1">first derivative</param>
        /// <param name="derivative2">second derivative</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(ITransitionSpiral client, double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            return GetDSpiral3d(client).PointAtActiveFraction(fraction, out derivative1, out derivative2);
            }

        /// <summary>
        /// Return the length of the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>The length.</returns>
        static public double Length(ITransitionSpiral client)
            {
            return GetDSpiral3d(client).LengthBetweenActiveFractions(0.0, 1.0);
            }
        /// <summary>
        /// Return the length of the curve, between the caller's bound fractions.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start parameter</param>
        /// <param name="fraction1">end parameter</param>
        /// <returns>length</returns>
        static public double Length(ITransitionSpiral client, double fraction0, double fraction1)
            {
            return GetDSpiral3d(client).LengthBetweenActiveFractions(fraction0, fraction1);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>length</returns>
        [Description("Return the length of the curve, as viewed in the xy plane.")]
        static public double LengthXY(ITransitionSpiral client)
            {
            // A (1,1,0) weighting drops the z contribution, so only plan-view length is
            // integrated.
            DTransform3d weightTransform = new DTransform3d(1, 1, 0);
            return GetDSpiral3d(client).LengthBetweenActiveFractions(0.0, 1.0, ref weightTransform);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane,
        /// between the caller's fractional bound parameters.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start fraction</param>
        /// <param name="fraction1">end fraction</param>
        /// <returns>length</returns>
        static public double LengthXY(ITransitionSpiral client, double fraction0, double fraction1)
            {
            DTransform3d weightTransform = new DTransform3d(1, 1, 0);
            return GetDSpiral3d(client).LengthBetweenActiveFractions(fraction0, fraction1, ref weightTransform);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistance(ITransitionSpiral client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return GetDSpiral3d(client).ActiveFractionAtSignedDistance(startFraction, signedDistance, extend, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve,\r\n     with distance measured as viewed in the xy plane.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistanceXY(ITransitionSpiral client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            DTransform3d transformXY = new DTransform3d(1, 1, 0);
            return GetDSpiral3d(client).ActiveFractionAtSignedDistanceXY(startFraction, signedDistance, extend, ref transformXY, out resultFraction);
            }
        /// <summary>
        /// Returns the point on the spiral closest to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">code for extended line search</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ITransitionSpiral client, DPoint3d spacePoint,
            ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            {
            DSpiral3d spiral = GetDSpiral3d(client);
            double fraction0, fraction1;
            AssignExtensionFractionLimits(extend, out fraction0, out fraction1);
            spiral.ClosestActiveFractionAndPoint(ref spacePoint, fraction0, fraction1, out fraction, out xyz);
            }


        /// <summary>
        /// Returns the point on the ispiral closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="extend">Code for closest point search range extension</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ITransitionSpiral client, DPoint3d spacePoint,
                                ParameterExtensionCode extend,
                                out double fraction, out DPoint3d xyz)
            {
            double rawFraction;
            DPoint3d rawXYZ;

            DSpiral3d spiralXY = GetDSpiralXY(client);
            DSpiral3d spiralXYZ = GetDSpiral3d(client);
            double fraction0, fraction1;
            AssignExtensionFractionLimits(extend, out fraction0, out fraction1);
            // The search runs on the flattened spiral. The reported point is always evaluated on
            // the 3D spiral at the final fraction, so it keeps its z.
            spiralXY.ClosestActiveFractionAndPoint(ref spacePoint, fraction0, fraction1, out rawFraction, out rawXYZ);
            fraction = Geometry.ClampFraction(rawFraction, extend);
            if (fraction != rawFraction)
                xyz = spiralXYZ.PointAtActiveFraction(fraction);
            else
                xyz = spiralXYZ.PointAtActiveFraction(rawFraction);
            }
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistance(ITransitionSpiral client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistance(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        [Description("Return the fraction and point reached by moving a signed distance along the curve,\r\n     with distance measured as viewed in the xy plane.\r\n     If distance is too large, return false with the closest endpoint.")]
        static public bool FractionAtSignedDistanceXY(ITransitionSpiral client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistanceXY(client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction);
            }

        /// <summary>
        /// Returns the closest point on the spiral to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(ITransitionSpiral client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPoint(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }
        /// <summary>
        /// Returns the point on the spiral closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(ITransitionSpiral client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            ClosestPointXY(client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz);
            }

        /// <summary>
        /// Return true if an extended form of the curve is periodic.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="period">period of the extended function.  Usually reported as 1.0</param>
        /// <returns>true if the extended function is periodic.  ALWAYS FALSE for line spiral. </returns>
        [Description("Return true if an extended form of the curve is periodic.")]
        static public bool IsExtensionPeriodic(ITransitionSpiral client, out double period)
            {
            period = 0;
            return false;
            }

        /// <summary>
        /// Periodic value query.  Always false for line spiral.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>false.</returns>
        static public bool IsPeriodic(ITransitionSpiral client)
            {
            return false;
            }
        /// <summary>
        /// Closure query.  Always false for line spiral.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>false</returns>
        [Description("Closure query.  Always false for line spiral.")]
        static public bool IsClosed(ITransitionSpiral client)
            {
            return false;
            }

        /// <summary>
        /// Send the caller a sequence of points (and possibly distance along the curve).
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="options">stroke options</param>
        /// <param name="collector">Object to receive strokes.</param>
        public static void Stroke(ITransitionSpiral client, IStrokeOptions options, IStrokeCollector collector)
            {
            bool needDistances = collector.NeedDistances;

            collector.AnnounceStartPrimitive(client);
            DSpiral3d spiral = GetDSpiral3d(client);
            List<DPoint3d> points = new List<DPoint3d>();
            List<double> fractions = new List<double>();
            // The spiral produces its own stroke points and fractions; the options are not used
            // for spirals.
            DSpiral3d.StrokeBetweenActiveFractions(spiral, 0.0, 1.0, points, fractions);
            bool needDerivative = collector.NeedTangents;

            DVector3d derivative = DVector3d.Zero;
            double distanceA = 0.0;
            for (int i = 0; i < points.Count; i++)
                {
                if (!needDerivative)
                    collector.AddPoint(points[i], fractions[i]);
                else
                    {
                    // The tangent is recomputed per point, so cost grows with the number of
                    // strokes.
                    derivative = spiral.TangentAtActiveFraction(fractions[i]);
                    collector.AddPoint(points[i], fractions[i], derivative);
                    }
                if (needDistances)
                    {
                    if (i > 0)
                        {
                        // Distance accumulates by integrating each gap between stroke fractions,
                        // not the chord, so it matches the spiral's arc length.
                        distanceA += spiral.LengthBetweenActiveFractions(fractions[i - 1], fractions[i]);
                        collector.AddDistance(distanceA);
                        }
                    else
                        collector.AddDistance(0.0);
                    }
                }
            collector.AnnounceEndPrimitive(client);
            }

        /// <summary>
        /// Return the degree of derivative continuity at a fractional position of the curve
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns></returns>
        static public int DegreeOfContinuity(ITransitionSpiral client)
            {
            return -1;
            }

        /// <summary>
        /// Append intervals to (a growing list of) intervals that are the parts of the curve inside (or on) a plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="plane">The plane to be intersected with the curve</param>
        /// <param name="intervals">An IList where (paired) fraction coordinates will be appended.</param>
        static public void AppendPlaneIntersectionIntervals(ITransitionSpiral client, DPlane3d plane, IList<DInterval1d> intervals)
            {
            DSpiral3d spiral = GetDSpiral3d(client);
            spiral.AppendPlaneIntersectionIntervals(0.0, 1.0, ref plane, intervals);
            }
        #endregion ITransitionSpiral methods
        #region CurveCurveIntersection
        #region Segment - Segment intersection
        // Intersect two segments as viewed in the xy plane, subject to the extension code of each.
        static private void IntersectSegmentSegmentXY(ICurve curveA, ref DPoint3dDouble pointA0, ref DPoint3dDouble pointA1, ParameterExtensionCode extendA,
                ICurve curveB, ref DPoint3dDouble pointB0, ref DPoint3dDouble pointB1, ParameterExtensionCode extendB,
                IIntervalPointPairCollector collector)
            {
            // Solves A0 + a*vA = B0 + b*vB in x and y only. The z values of the collected points
            // come from each curve's own interpolation, so the two may differ.
            DVector3d vectorA = new DVector3d(ref pointA0.point, ref pointA1.point);
            DVector3d vectorB = new DVector3d(ref pointB0.point, ref pointB1.point);
            DVector3d vectorAB = new DVector3d(ref pointA0.point, ref pointB0.point);
            ToleranceManager tolerances = collector.Tolerances;
            double a, b;

            // Solve2x2 fails for parallel segments, so collinear overlaps are never reported by
            // this routine.
            if (Geometry.Solve2x2(out a, out b, vectorA.x, -vectorB.x, vectorA.y, -vectorB.y, vectorAB.x, vectorAB.y)
                && tolerances.ValidFraction(a, extendA)
                && tolerances.ValidFraction(b, extendB))
                {
                // DPoint3dDouble also carries the curve fraction, so interpolating it maps the
                // local segment parameter onto the parent curve's fraction range.
                DPoint3dDouble pointA = DPoint3dDouble.FromInterpolate(ref pointA0, a, ref pointA1);
                DPoint3dDouble pointB = DPoint3dDouble.FromInterpolate(ref pointB0, b, ref pointB1);
                collector.Collect(curveA, pointA.a, ref pointA.point, curveB, pointB.a, ref pointB.point);
                }
            }

        #endregion Segment - Segment intersection
        #region Segment - Arc intersection
        static private void IntersectSegmentArcXY(ICurve curveA, ref DPoint3dDouble pointA0, ref DPoint3dDouble pointA1, ParameterExtensionCode extendA,
                ICurve curveB, ref DEllipse3d ellipseB, ParameterExtensionCode extendB,
                IIntervalPointPairCollector collector)
            {
            DPoint3d origin = pointA0.point;
            DVector3d segmentVector0 = new DVector3d(ref pointA0.point, ref pointA1.point);
            DVector3d perpendicular = DVector3d.Zero;
            double[] ellipseFractions = new double[2];
            DPoint3d[] ellipsePoints = new DPoint3d[2];
            int numIntesection;
            ToleranceManager tolerances = collector.Tolerances;

            // The intersections are most robustly found as a zero of the ellipse distance 
            // to a plane through the segment, with normal extending from the segment.
            if (perpendicular.UnitPerpendicularXY(ref segmentVector0))
                {
                DPlane3d plane = new DPlane3d(ref origin, ref perpendicular);
                if (DEllipse3d.Intersect(ref ellipseB, ref plane, ellipseFractions, ellipsePoints, out numIntesection))
                    {
                    DSegment3d segment = new DSegment3d(ref pointA0.point, ref pointA1.point);

                    for (int i = 0; i < numIntesection; i++)
                        {
                        if (tolerances.ValidFraction(ellipseFractions[i], extendB))
                            {
                            double segmentParameter;
                            DPoint3d segmentPoint;
                            // The ellipse hits lie on the segment's vertical plane, so projecting
                            // them onto the segment line in xy recovers the segment parameter. The
                            // projection is unbounded so the extension code can reject it
                            // afterward.
                            segment.ClosestFractionAndPointXY(ref ellipsePoints[i], false, false,
                                                out segmentParameter, out segmentPoint);
                            double a = DPoint3dDouble.InterpolateDouble(ref pointA0, segmentParameter, ref pointA1);

                            if (tolerances.ValidFraction(a, extendA))
                                {
                                collector.Collect(curveA, a, ref segmentPoint, curveB, ellipseFractions[i], ref ellipsePoints[i]);
                                }

                            }
                        }
                    }
                }
            }
        static private bool TryAppendIntersectionsXY(ILineSegment curveA, ParameterExtensionCode extendA, ILineSegment curveB, ParameterExtensionCode extendB, IIntervalPointPairCollector collector)
            {
            if (curveA == null || curveB == null)
                return false;
            DPoint3dDouble pointAA = new DPoint3dDouble(0, 0, 0, 0);
            DPoint3dDouble pointAB = new DPoint3dDouble(0, 0, 0, 1);
            DPoint3dDouble pointBA = new DPoint3dDouble(0, 0, 0, 0);
            DPoint3dDouble pointBB = new DPoint3dDouble(0, 0, 0, 1);
            curveA.GetLineSegment(out pointAA.point, out pointAB.point);
            curveB.GetLineSegment(out pointBA.point, out pointBB.point);
            // The fractions are forced to 0 and 1 after the read, since the segment spans the
            // whole curve.
            pointAA.a = pointBA.a = 0.0;
            pointAB.a = pointBB.a = 1.0;
            IntersectSegmentSegmentXY(curveA, ref pointAA, ref pointAB, extendA,
                                    curveB, ref pointBA, ref pointBB, extendB,
                                    collector);
            return true;
            }

        static private bool TryAppendIntersectionsXY(ILineSegment curveA, ParameterExtensionCode extendA,
                            ICurve curveB, DEllipse3d ellipseB, ParameterExtensionCode extendB,
                            IIntervalPointPairCollector collector)
            {
            if (curveA == null || curveB == null)
                return false;
            DPoint3dDouble pointAA = new DPoint3dDouble(0, 0, 0, 0);
            DPoint3dDouble pointAB = new DPoint3dDouble(0, 0, 0, 1);

            curveA.GetLineSegment(out pointAA.point, out pointAB.point);
            pointAA.a = 0.0;
            pointAB.a = 1.0;
            IntersectSegmentArcXY(curveA, ref pointAA, ref pointAB, extendA, curveB, ref ellipseB, extendB,
                                   collector);

            return true;
            }


        #endregion Segment - Arc intersection
        #region LineString - LineString intersection

        static private bool TryAppendIntersectionsXY(ILineString curveA, ParameterExtensionCode extendA, ILineString curveB, ParameterExtensionCode extendB, IIntervalPointPairCollector collector)
            {
            if (curveA == null || curveB == null)
                return false;
            DPoint3dDouble pointA0 = new DPoint3dDouble(0.0, 0.0, 0.0, 0.0);
            DPoint3dDouble pointB0 = new DPoint3dDouble(0.0, 0.0, 0.0, 0.0);
            DPoint3dDouble pointA1;
            DPoint3dDouble pointB1;
            int i = 0, j;
            int numPointA = curveA.GetPointCount();
            int numPointB = curveB.GetPointCount();
            // An empty or single-point linestring has no segments. That is still a claimed
            // success, with nothing collected.
            if (numPointA < 2 || numPointB < 2)
                return true;

            double df1 = 1.0 / (numPointA - 1);
            double df2 = 1.0 / (numPointB - 1);
            // Every segment of A is tested against every segment of B, which is O(nA·nB). As in
            // the arc case, the code for A and B is adjusted per segment, so only end segments
            // extend.
            foreach (DPoint3d xyz1 in curveA.Points())
                {
                pointA1 = new DPoint3dDouble(xyz1, i * df1);
                if (i > 0)
                    {
                    j = 0;
                    foreach (DPoint3d xyz2 in curveB.Points())
                        {
                        pointB1 = new DPoint3dDouble(xyz2, j * df2);
                        if (j > 0)
                            IntersectSegmentSegmentXY(curveA, ref pointA0, ref pointA1, Geometry.LineStringExtensionCode(extendA, i - 1, numPointA), curveB, ref pointB0, ref pointB1, Geometry.LineStringExtensionCode(extendB, j - 1, numPointB), collector);
                        pointB0 = pointB1;
                        j++;
                        }
                    }
                pointA0 = pointA1;
                i++;
                }
            return true;
            }

        #endregion LineString - LineString intersection
        #region Segment-Linestring intersection
        static private bool TryAppendIntersectionsXY(ILineSegment curveA, ParameterExtensionCode extendA, ILineString curveB, ParameterExtensionCode extendB, IIntervalPointPairCollector collector)
            {
            if (curveA == null || curveB == null)
                return false;

            DPoint3d rawPointA0, rawPointA1;
            curveA.GetLineSegment(out rawPointA0, out rawPointA1);
            // Builds a local frame with x along segment A and y perpendicular in xy. The x axis is
            // not normalized, so a local x coordinate equals the fraction along A, and the sign of
            // y gives the side of A.
            DVector3d x = new DVector3d(ref rawPointA0, ref rawPointA1);
            DVector3d y = x;
            y.UnitPerpendicularXY(ref y);
            DVector3d z = DVector3d.UnitZ;
            DTransform3d localToWorld = DTransform3d.Identity;
            DTransform3d worldToLocal = DTransform3d.Identity;
            localToWorld.InitOriginAndColumnVectors(ref rawPointA0, ref x, ref y, ref z);
            ToleranceManager tolerances = collector.Tolerances;
            // Local x values are tested against this interval, which equals A's allowed fraction
            // range under its extension code.
            DInterval1d limits = tolerances.ExtendedFractionInterval(extendA);

            if (worldToLocal.InverseOf(ref localToWorld))
                {
                DPoint3d localPointA0 = DPoint3d.Zero;
                DPoint3d localPointB = DPoint3d.Zero;
                DPoint3d localPointFraction = DPoint3d.Zero;
                DPoint3d worldPointB0 = DPoint3d.Zero;
                DPoint3d worldPointB = DPoint3d.Zero;
                DPoint3d worldPointFractionA = DPoint3d.Zero;
                DPoint3d worldPointFractionB = DPoint3d.Zero;
                double fractionB0 = 0.0;
                double fractionB1 = 0.0;
                double fractionB;
                int numPointB = curveB.GetPointCount();
                double df = 1.0 / (numPointB - 1);
                int i = 0;
                int sign0 = 0;
                int sign1 = 0;
                bool processAfterCross = true;
                bool afterFlag;
                foreach (DPoint3d xyz1 in curveB.Points())
                    {
                    worldPointB = xyz1;
                    localPointB.ProductOf(ref worldToLocal, ref worldPointB);
                    fractionB1 = i * df;
                    // The toleranced sign treats points very near A's line as on it (0), which
                    // makes the touching cases below possible.
                    sign1 = tolerances.SignOfTolerancedDistance(localPointB.y);
                    afterFlag = false;
                    // A B edge is skipped unless its x span overlaps A's allowed range.
                    if (i++ > 0 && limits.Overlaps(localPointA0.x, localPointB.x))
                        {
                        if (sign0 * sign1 < 0)
                            {
                            // proper crossing
                            double fraction0 = -localPointA0.y / (localPointB.y - localPointA0.y);
                            localPointFraction.Interpolate(ref localPointA0, fraction0, ref localPointB);
                            double fractionA = localPointFraction.x;
                            if (limits.Contains(fractionA))
                                {
                                worldPointFractionA.Interpolate(ref rawPointA0, fractionA, ref rawPointA1);
                                worldPointFractionB.Interpolate(ref worldPointB0, fraction0, ref worldPointB);
                                fractionB = Geometry.Interpolate(fractionB0, fraction0, fractionB1);
                                collector.Collect(curveA, fractionA, ref worldPointFractionA, curveB, fractionB, ref worldPointFractionB);
                                }
                            }
                        else if (sign0 == 0)
                            {
                            // Both ends of the B edge lie on A's line, so the overlap is reported
                            // as a pair of fraction intervals. The world points passed are left
                            // over from earlier hits and are not recomputed here.
                            if (sign1 == 0)
                                {
                                //segment in plane
                                double fractionA0 = localPointA0.x;
                                double fractionA1 = localPointB.x;
                                collector.Collect(curveA, new DInterval1d(fractionA0, fractionA1), ref worldPointFractionA,
                                                  curveB, new DInterval1d(fractionB0, fractionB1), ref worldPointFractionB);
                                }
                            else
                                {
                                // 0-1 crossing.
                                double fractionA = localPointA0.x;
                                // A B edge leaving A's line reports its on-line start vertex only
                                // if the previous edge arrived onto the line from off it
                                // (afterFlag). A vertex reached from an in-line run is not
                                // reported again.
                                if (processAfterCross && tolerances.ValidFraction(fractionA, extendA))
                                    {
                                    worldPointFractionA.Interpolate(ref rawPointA0, fractionA, ref rawPointA1);
                                    collector.Collect(curveA, fractionA, ref worldPointFractionA, curveB, fractionB0, ref worldPointB0);
                                    }
                                }
                            }
                        else if (sign1 == 0)
                            {
                            // Marks that this edge ended exactly on A's line. The next edge
                            // decides whether that vertex is reported, so it is not collected
                            // twice.
                            afterFlag = true;
                            }
                        }
                    localPointA0 = localPointB;
                    worldPointB0 = worldPointB;
                    sign0 = sign1;
                    fractionB0 = fractionB1;
                    processAfterCross = afterFlag;
                    }
                }
            return true;
            }
        #endregion Segment-Linestring intersection
        #region Linestring-Arc intersection
        static private bool TryAppendIntersectionsXY(ILineString curveA, ParameterExtensionCode extendA, ICurve curveB, DEllipse3d ellipseB, ParameterExtensionCode extendB, IIntervalPointPairCollector collector)
            {
            if (curveA == null || curveB == null)
                return false;

            DPoint3dDouble pointAA = new DPoint3dDouble();
            DPoint3dDouble pointAB = new DPoint3dDouble();
            int n = curveA.GetPointCount();
            if (n < 2)
                return true;
            int i = 0;
            double df = 1.0 / (n - 1);
            foreach (DPoint3d xyz in curveA.Points())
                {
                pointAB.point = xyz;
                pointAB.a = ((double)i) * df;
                if (i > 0)
                    IntersectSegmentArcXY(curveA, ref pointAA, ref pointAB, Geometry.LineStringExtensionCode(extendA, i - 1, n), curveB, ref ellipseB, extendB, collector);
                pointAA = pointAB;
                i++;
                }
            return true;
            }
        #endregion Linestring-Arc intersection
        #region Arc-Arc intersection
        static private bool TryAppendIntersectionsXY(ICurve curveA, DEllipse3d ellipseA, ParameterExtensionCode extendA, ICurve curveB, DEllipse3d ellipseB, ParameterExtensionCode extendB, IIntervalPointPairCollector collector)
            {
            if (curveA == null || curveB == null)
                return false;
            double[] fractionA = new double[2];
            DPoint3d[] pointA = new DPoint3d[2];
            double[] fractionB = new double[2];
            DPoint3d[] pointB = new DPoint3d[2];
            int numIntesection;
            if (DEllipse3d.IntersectXY(ref ellipseA, ref ellipseB,
                            fractionA, pointA, fractionB, pointB,
                            out numIntesection))
                {
                for (int i = 0; i < numIntesection; i++)
                    {
                    double fA = Geometry.NormalizeAndClampFractionToSweep(fractionA[i], extendA, ellipseA.SweepAngle);
                    double fB = Geometry.NormalizeAndClampFractionToSweep(fractionB[i], extendB, ellipseB.SweepAngle);
                    // A hit is kept only when normalizing and clamping left both fractions
                    // unchanged, meaning it lies within both arcs' allowed ranges.
                    if (fractionA[i] == fA && fractionB[i] == fB)
                        {
                        collector.Collect(curveA, fractionA[i], ref pointA[i], curveB, fractionB[i], ref pointB[i]);
                        }
                    }
                }
            return true;
            }

        #endregion Arc-Arc intersection
        #region Dispatch
        /// <summary>
        /// Return (as one or more pairs of (fraction,fraction,xyz,xyz ) intersections of pairs of curves.
        /// </summary>
        /// <param name="curveA">First curve for intersection</param>
        /// <param name="extendA">enum describing extension mapping of first curve</param>
        /// <param name="curveB">second curve for intersection</param>
        /// <param name="extendB">enum describing extensiona mapping of second curve</param>
        /// <param name="collector">collector of intersections.</param>
        public static bool TryAppendIntersectionsXY(ICurve curveA, ParameterExtensionCode extendA,
                        ICurve curveB, ParameterExtensionCode extendB,
                        IIntervalPointPairCollector collector)
            {
            ILineSegment lineSegmentA = curveA as ILineSegment;
            ILineSegment lineSegmentB = curveB as ILineSegment;
            bool claim = false;
            // The collector is told the caller's A/B order before any routine runs, because the
            // mixed-type cases below may pass the curves in swapped order.
            collector.SetPreferredOrder(curveA, curveB);
            if (lineSegmentA != null)
                {
                if (lineSegmentB != null)
                    claim = TryAppendIntersectionsXY(lineSegmentA, extendA, lineSegmentB, extendB, collector);
                else
                    {
                    ICircularArc circularArcB;
                    IEllipticArc ellipticArcB;
                    ILineString linestringB;
                    if (null != (circularArcB = curveB as ICircularArc))
                        claim = TryAppendIntersectionsXY(lineSegmentA, extendA, curveB, AsDEllipse3d(circularArcB), extendB, collector);
                    else if (null != (ellipticArcB = curveB as IEllipticArc))
                        claim = TryAppendIntersectionsXY(lineSegmentA, extendA, curveB, AsDEllipse3d(ellipticArcB), extendB, collector);
                    else if (null != (linestringB = curveB as ILineString))
                        claim = TryAppendIntersectionsXY(lineSegmentA, extendA, linestringB, extendB, collector);
                    }
                }
            else
                {
                ICircularArc circularArcA, circularArcB;
                IEllipticArc ellipticArcA, ellipticArcB;
                ILineString linestringA, linestringB;
                if (null != (circularArcA = curveA as ICircularArc))
                    {
                    if (lineSegmentB != null)
                        claim = TryAppendIntersectionsXY(lineSegmentB, extendB, curveA, AsDEllipse3d(circularArcA), extendA, collector);
                    else if (null != (circularArcB = curveB as ICircularArc))
                        claim = TryAppendIntersectionsXY(curveA, AsDEllipse3d(circularArcA), extendA, curveB, AsDEllipse3d(circularArcB), extendB, collector);
                    else if (null != (ellipticArcB = curveB as IEllipticArc))
                        claim = TryAppendIntersectionsXY(curveA, AsDEllipse3d(circularArcA), extendA, curveB, AsDEllipse3d(ellipticArcB), extendB, collector);
                    else if (null != (linestringB = curveB as ILineString))
                        claim = TryAppendIntersectionsXY(linestringB, extendB, curveA, AsDEllipse3d(circularArcA), extendA, collector);
                    }
                else if (null != (ellipticArcA = curveA as IEllipticArc))
                    {
                    if (lineSegmentB != null)
                        claim = TryAppendIntersectionsXY(lineSegmentB, extendB, curveA, AsDEllipse3d(ellipticArcA), extendA, collector);
                    else if (null != (circularArcB = curveB as ICircularArc))
                        claim = TryAppendIntersectionsXY(curveA, AsDEllipse3d(ellipticArcA), extendA, curveB, AsDEllipse3d(circularArcB), extendB, collector);
                    else if (null != (ellipticArcB = curveB as IEllipticArc))
                        claim = TryAppendIntersectionsXY(curveA, AsDEllipse3d(ellipticArcA), extendA, curveB, AsDEllipse3d(ellipticArcB), extendB, collector);
                    else if (null != (linestringB = curveB as ILineString))
                        claim = TryAppendIntersectionsXY(linestringB, extendB, curveA, AsDEllipse3d(ellipticArcA), extendA, collector);
                    }
                else if (null != (linestringA = curveA as ILineString))
                    {
                    if (lineSegmentB != null)
                        claim = TryAppendIntersectionsXY(lineSegmentB, extendB, linestringA, extendA, collector);
                    else if (null != (linestringB = curveB as ILineString))
                        claim = TryAppendIntersectionsXY(linestringA, extendA, linestringB, extendB, collector);
                    else if (null != (ellipticArcB = curveB as IEllipticArc))
                        claim = TryAppendIntersectionsXY(linestringA, extendA, curveB, AsDEllipse3d(ellipticArcB), extendB, collector);
                    else if (null != (circularArcB = curveB as ICircularArc))
                        claim = TryAppendIntersectionsXY(linestringA, extendA, curveB, AsDEllipse3d(circularArcB), extendB, collector);
                    }
                }
            // False means the pair of types had no handler (for example spirals or B-splines); no
            // intersections were attempted.
            return claim;
            }

        /// <summary>
        /// Return (as one or more pairs of (fraction,fraction,xyz,xyz ) intersections of pairs of curves.
        /// </summary>
        /// <param name="curveA">First curve for intersection</param>
        /// <param name="curveB">second curve for intersection</param>
        /// <param name="collector">collector of intersections.</param>
        public static bool TryAppendIntersectionsXY(ICurve curveA, ICurve curveB, IIntervalPointPairCollector collector)
            {
            return TryAppendIntersectionsXY(curveA, ParameterExtensionCode.None, curveB, ParameterExtensionCode.None, collector);
            }

        #endregion
        #endregion
        #region IBsplineGetIndexedBezier methods

        #region support methods for IBspline implemnetations
        /// <summary>
        /// report the bezier segment (with local control points)  in which a global fraction occurs.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="fraction">The parameter to search.</param>
        /// <param name="fraction1">
        ///     fraction of 1 within the bezier segment, considering 1 to be the start of the next segment.</param>
        /// <param name="bezierIndex">index of the segment</param>
        /// <param name="order">order of the segment</param>
        /// <param name="knot0">first knot of segment</param>
        /// <param name="knot1">last knot of segment</param>
        /// <param name="isRational"> true if control points are weighted</param>
        /// <returns></returns>
        private static DPoint4d[] GetBezier(IBsplineGetIndexedBezier client, double fraction,
                        out double fraction1, out int bezierIndex, out int order,
                        out double knot0, out double knot1, out bool isRational)
            {
            // This clamped copy is overwritten below, and the unclamped fraction is what goes to
            // KnotAtFraction.
            fraction1 = fraction;
            if (fraction1 < 0.0)
                fraction1 = 0.0;
            if (fraction1 > 1.0)
                fraction1 = 1.0;
            double knotValue = client.KnotAtFraction(fraction);
            order = client.GetOrder();
            client.TryGetIntervalForKnotValue(knotValue, out bezierIndex, out knot0, out knot1);
            DPoint4d[] controlPoints = new DPoint4d[order];
            client.TryGetIndexedBezier(bezierIndex, controlPoints, out knot0, out knot1, out isRational, out order);
            // Re-expresses the knot as a local parameter within the Bezier span. Example: knots 2
            // to 4 and knot value 3 give 0.5. A zero-width span gives 0.
            Geometry.SafeDivide(out fraction1, knotValue - knot0, knot1 - knot0, 0.0);
            return controlPoints;
            }
        #endregion

        /// <summary>
        /// Return the 3D point at a fraction along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(IBsplineGetIndexedBezier client, double fraction)
            {
            double knot0, knot1, fraction1;
            int bezierIndex, order;
            bool isRational;
            DPoint4d[] controlPoints = GetBezier(client, fraction, out fraction1, out bezierIndex, out order, out knot0, out knot1, out isRational);
            // Subdividing to the right moves the evaluation point into pole 0. The normalization
            // divides out the weight, so rational curves evaluate correctly.
            Bezier.SubdivideToRightInPlace(controlPoints, order, fraction1);
            DPoint3d xyz;
            DPoint4d.TryNormalize(ref controlPoints[0], out xyz);
            return xyz;
            }


        /// <summary>
        /// Return the 3D point and derivative with respect to fraction at a fractional position along the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative">derivative of curve with respect to fraction</param>
        /// <returns></returns>
        static public DPoint3d PointAtFraction(IBsplineGetIndexedBezier client, double fraction, out DVector3d derivative)
            {
            double knot0, knot1, fraction1;
            int bezierIndex, order;
            bool isRational;
            DPoint4d[] controlPoints = GetBezier(client, fraction, out fraction1, out bezierIndex, out order, out knot0, out knot1, out isRational);
            Bezier.EvaluateAndDifferentiateInPlace(controlPoints, order, fraction1, 1);
            DPoint3d xyz;
            DPoint4d.TryNormalize(ref controlPoints[0], ref controlPoints[1], out xyz, out derivative);
            // Converts the derivative from the local parameter to the global fraction, scaling by
            // the full knot range over the span width.
            double fractionScale = (client.KnotAtFraction(1.0) - client.KnotAtFraction(0.0)) / (knot1 - knot0);
            derivative.ScaleInPlace(fractionScale);
            return xyz;
            }


        /// <summary>
        /// Return point and first two derivatives of curve with respect to its fractional parmaeter.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction">parameter</param>
        /// <param name="derivative1">first derivative</param>
        /// <param name="derivative2">second derivative</param>
        /// <returns>point</returns>
        static public DPoint3d PointAtFraction(IBsplineGetIndexedBezier client, double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            double knot0, knot1, fraction1;
            int bezierIndex, order;
            bool isRational;
            DPoint4d[] controlPoints = GetBezier(client, fraction, out fraction1, out bezierIndex, out order, out knot0, out knot1, out isRational);
            Bezier.EvaluateAndDifferentiateInPlace(controlPoints, order, fraction1, 2);
            DPoint3d xyz;
            // A linear Bezier has no third pole, so a zero point stands in for the
            // second-derivative input.
            DPoint4d w = order > 2 ? controlPoints[2] : DPoint4d.Zero;      // Ugh -- in case we are really linear!!!
            DPoint4d.TryNormalize(ref controlPoints[0], ref controlPoints[1], ref w, out xyz, out derivative1, out derivative2);
            double fractionScale = (client.KnotAtFraction(1.0) - client.KnotAtFraction(0.0)) / (knot1 - knot0);
            derivative1.ScaleInPlace(fractionScale);
            derivative2.ScaleInPlace(fractionScale * fractionScale);
            return xyz;

            }

        /// <summary>
        /// Return the length of the curve.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>The length.</returns>
        static public double Length(IBsplineGetIndexedBezier client)
            {
            double knot0, knot1;
            int bezierIndex, order;
            bool isRational;
            double result = 0.0;
            // A fixed buffer of 10 poles assumes the order never exceeds 10.
            DPoint4d[] controlPoints = new DPoint4d[10];
            // Iterates spans until TryGetIndexedBezier fails; this relies on it returning false
            // past the last span.
            for (bezierIndex = 0; client.TryGetIndexedBezier(bezierIndex, controlPoints, out knot0, out knot1, out isRational, out order); bezierIndex++)
                {
                result += Bezier.Length(controlPoints, order, false);
                }
            return result;
            }
        /// <summary>
        /// Return the length of the curve, between the caller's bound fractions.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start parameter</param>
        /// <param name="fraction1">end parameter</param>
        /// <returns>length</returns>
        static public double Length(IBsplineGetIndexedBezier client, double fraction0, double fraction1)
            {

            return Length(client, false, fraction0, fraction1);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns>length</returns>
        static public double LengthXY(IBsplineGetIndexedBezier client)
            {
            return Length(client, true, 0.0, 1.0);
            }

        /// <summary>
        /// Return the length of the curve, as viewed in the xy plane,
        /// between the caller's fractional bound parameters.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="fraction0">start fraction</param>
        /// <param name="fraction1">end fraction</param>
        /// <returns>length</returns>
        static public double LengthXY(IBsplineGetIndexedBezier client, double fraction0, double fraction1)
            {
            return Length(client, true, fraction0, fraction1);
            }
        private delegate double BezierLengthDelegate(DPoint4d[] poles, int order);
        static private double IndexedBezierPartialLength(IBsplineGetIndexedBezier client, bool xyOnly,
                            int index, double fraction0, double fraction1)
            {
            double knot0, knot1;
            int order;
            bool isRational;
            DPoint4d[] poles = new DPoint4d[10];
            double result = 0.0;
            if (client.TryGetIndexedBezier(index, poles, out knot0, out knot1, out isRational, out order))
                {
                Bezier.SubdivideToIntervalInPlace(poles, order, fraction0, fraction1);
                result += Bezier.Length(poles, order, xyOnly);
                }
            return result;
            }
        static private double Length(IBsplineGetIndexedBezier client, bool xyOnly, double fraction0, double fraction1)
            {
            // Fractions are clamped to 0..1 and sorted, so reversed input gives the same positive
            // length.
            Geometry.ClampAndSortFractionsInPlace(ref fraction0, ref fraction1, ParameterExtensionCode.None);
            // overall, full bezier segments are integrated.  Localize only in the start and end segments.
            double knot0 = client.KnotAtFraction(fraction0);
            double knot1 = client.KnotAtFraction(fraction1);
            double result = 0.0;
            int i0, i1;
            double interval0_0, interval0_1, interval1_0, interval1_1;
            double localFraction0, localFraction1;
            if (client.TryGetIntervalForKnotValue(knot0, out i0, out interval0_0, out interval0_1)
                        &&
                client.TryGetIntervalForKnotValue(knot1, out i1, out interval1_0, out interval1_1)
                )
                {
                // Both ends lie in the same span, so only that one span is subdivided to the local
                // range.
                if (i0 == i1)
                    {
                    Geometry.SafeDivide(out localFraction0, knot0 - interval0_0, interval0_1 - interval0_0, 0.0);
                    Geometry.SafeDivide(out localFraction1, knot1 - interval0_0, interval0_1 - interval0_0, 0.0);
                    result = IndexedBezierPartialLength(client, xyOnly, i0, localFraction0, localFraction1);
                    }
                else
                    {
                    // A zero-width start span gives 1.0, so it contributes nothing.
                    Geometry.SafeDivide(out localFraction0, knot0 - interval0_0, interval0_1 - interval0_0, 1.0);
                    result += IndexedBezierPartialLength(client, xyOnly, i0, localFraction0, 1.0);
                    for (int i = i0 + 1; i < i1; i++)
                        {
                        result += IndexedBezierPartialLength(client, xyOnly, i, 0.0, 1.0);
                        }
                    Geometry.SafeDivide(out localFraction0, knot1 - interval1_0, interval1_1 - interval1_0, 0.0);
                    result += IndexedBezierPartialLength(client, xyOnly, i1, 0.0, localFraction0);
                    }
                }

            return result;
            }
        #region IBsplineGetIndexedBezier FractionAtSignedDistance
        /// <summary>
        /// Walks a signed distance through consecutive Bezier spans. Each attempt asks the current
        /// span to absorb the remaining distance; otherwise its length is subtracted and the walk
        /// moves to the next span, starting at its near end.
        /// </summary>
        static private bool FractionAtSignedDistance(IBsplineGetIndexedBezier client, bool xyOnly,
                                    double globalStartFraction, double signedDistance, out double resultFraction)
            {
            resultFraction = globalStartFraction;
            int bezierIndex;
            double interval0_0, interval1_0;
            bool isRational;
            int order = client.GetOrder();
            double knotStart = client.KnotAtFraction(globalStartFraction);
            if (client.TryGetIntervalForKnotValue(knotStart, out bezierIndex, out interval0_0, out interval1_0))
                {
                DPoint4d[] controlPoints = new DPoint4d[order];

                client.TryGetIndexedBezier(bezierIndex, controlPoints, out interval0_0, out interval1_0, out isRational, out order);

                double knotFraction;
                Geometry.SafeDivide(out knotFraction, knotStart - interval0_0, interval1_0 - interval0_0, 0.0);
                int numSegment = client.GetBezierCount();
                int step;
                int numStep;
                double fraction0;
                double fraction1;
                double length;
                double localDistance;
                if (signedDistance >= 0.0)
                    {
                    step = 1;
                    // Forward travel may visit this span and every later one; backward travel may
                    // visit this span and every earlier one.
                    numStep = numSegment - bezierIndex;
                    fraction0 = 0.0;
                    }
                else
                    {
                    step = -1;
                    numStep = bezierIndex + 1;
                    fraction0 = 1.0;
                    }
                localDistance = System.Math.Abs(signedDistance);
                double doubleDistance = localDistance;
                int i = 0;
                while (doubleDistance > 0.0)
                    {
                    if (Bezier.TryFractionAtSignedDistance(controlPoints, order, xyOnly, knotFraction,
                                    signedDistance >= 0.0 ? doubleDistance : -doubleDistance,
                                    out fraction1, out length))
                        {
                        // The span-local result is mapped back through knots to the curve's global
                        // fraction.
                        double knot = interval0_0 + fraction1 * (interval1_0 - interval0_0);
                        resultFraction = client.FractionAtKnot(knot);
                        return true;
                        }
                    // The span's length from the start point is taken as consumed. Its sign is
                    // ignored, since only the magnitude of travel matters.
                    doubleDistance -= System.Math.Abs(length);

                    bezierIndex += step;
                    if (++i >= numStep)
                        break;
                    client.TryGetIndexedBezier(bezierIndex, controlPoints, out interval0_0, out interval1_0, out isRational, out order);
                    knotFraction = fraction0;
                    }
                }
            // Running out of spans (or a knot lookup failing) returns the endpoint in the travel
            // direction, with false.
            resultFraction = signedDistance >= 0.0 ? 1.0 : 0.0;
            return false;
            }

        #endregion

        #region IBsplineGetIndexedBezier ClosestPoint methods
        /// <summary>
        /// Returns the closest point on the line to the given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPoint(IBsplineGetIndexedBezier client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            fraction = 0.0;
            ClosestStrokeSearcher searcher = new ClosestStrokeSearcher(spacePoint, false);
            // Null options fall back to the fixed per-span stroke count in Stroke. The stroke
            // gives a coarse closest point, which a Newton step then refines.
            Stroke(client, null, searcher);
            IGeometry geometry;
            DSegment3d segment;
            searcher.GetClosestPoint(out geometry, out xyz, out fraction, out segment);
            ClosestPointNewtonCorrector.ImproveClosestPoint(client, spacePoint, false, ref fraction, ref xyz);
            }
        /// <summary>
        /// Returns the point on the line closest to the xy projection of given target point.
        /// </summary>
        /// <param name="client">The curve to target.</param>
        /// <param name="spacePoint">The target point.</param>
        /// <param name="fraction">On return, accumulates the fractional coordinate on the line at the returned closest point.</param>
        /// <param name="xyz">On return, accumulates the closest point on the line.</param>
        static public void ClosestPointXY(IBsplineGetIndexedBezier client, DPoint3d spacePoint,
                            out double fraction, out DPoint3d xyz)
            {
            fraction = 0.0;
            // The point is seeded at fraction 0 before the search, although the searcher
            // overwrites both values.
            xyz = PointAtFraction(client, fraction);
            ClosestStrokeSearcher searcher = new ClosestStrokeSearcher(spacePoint, true);
            Stroke(client, null, searcher);
            IGeometry geometry;
            DSegment3d segment;
            searcher.GetClosestPoint(out geometry, out xyz, out fraction, out segment);
            ClosestPointNewtonCorrector.ImproveClosestPoint(client, spacePoint, true, ref fraction, ref xyz);
            }
        #endregion IBsplineGetIndexedBezier ClosestPoint methods

        /// <summary>
        /// Refines a closest-point estimate on one Bezier span. It drives the dot product of
        /// (spacePoint - curvePoint) with the tangent to zero, which holds at a perpendicular foot.
        /// </summary>
        private class ClosestPointNewtonCorrector : Bentley.Geometry.Functions.IRToR
            {
            DPoint4d[] mControlPoints;
            int mOrder;
            bool mXYOnly;
            DPoint3d mSpacePoint;
            public ClosestPointNewtonCorrector(
                DPoint4d[] controlPoints,
                int order,
                DPoint3d spacePoint,
                bool xyOnly
                )
                {
                mControlPoints = controlPoints;
                mOrder = order;
                mSpacePoint = spacePoint;
                mXYOnly = xyOnly;
                }
            /// <summary>
            /// Evaluate at parameter u.  Return the (signed) distance from the space point
            /// to the tangent plane through the evaluated point.
            /// </summary>
            /// <param name="u">parameter for evaluation</param>
            /// <param name="f">(signed) distance from target to curve point</param>
            /// <returns></returns>
            public bool EvaluateRToR(double u, out double f)
                {
                DVector3d dXdu, dXduu;
                DPoint3d xyz;
                if (Bezier.TryEvaluate(mControlPoints, mOrder, u, out xyz, out dXdu, out dXduu))
                    {
                    DVector3d delta = new DVector3d(ref xyz, ref mSpacePoint);
                    // The XY form ignores z in both vectors, so the perpendicular condition holds
                    // in plan view.
                    f = mXYOnly ? delta.DotProductXY(ref dXdu) : delta.DotProduct(ref dXdu);
                    return true;
                    }
                else
                    f = 0.0;
                return false;
                }

            public static void ImproveClosestPoint(IBsplineGetIndexedBezier client, DPoint3d spacePoint, bool xyOnly, ref double fraction, ref DPoint3d xyz)
                {
                double knot0;
                double knot1;
                int numPole;
                int chosenIndex;
                DPoint4d[] controlPoints = new DPoint4d[10];
                bool isRational;
                double knotValue = client.KnotAtFraction(fraction);
                if (client.TryGetIntervalForKnotValue(knotValue, out chosenIndex, out knot0, out knot1)
                    && client.TryGetIndexedBezier(chosenIndex, controlPoints, out knot0, out knot1, out isRational, out numPole)
                    )
                    {
                    ClosestPointNewtonCorrector f = new ClosestPointNewtonCorrector(controlPoints, numPole, spacePoint, xyOnly);
                    Bentley.Geometry.Solvers.NewtonIterationsRToR newton = new Bentley.Geometry.Solvers.NewtonIterationsRToR();
                    // get fractional parameter within the bezier .....
                    double fraction1 = 0.0;
                    Geometry.SafeDivide(out fraction1, knotValue - knot0, knot1 - knot0, 0.0);   // inverse of bezier from global fraction to knot value.
                    DPoint3d xyzA;
                    // The Newton result is accepted only if it converges, stays inside the span,
                    // and is strictly closer in 3D than the stroke estimate. The comparison uses
                    // 3D distance even in XY mode, so a better plan-view fix can be rejected.
                    if (newton.RunApproximateNewton(ref fraction1, f, 0.1)
                                    && fraction1 >= 0.0 && fraction1 <= 1.0
                                    && Bezier.TryEvaluate(controlPoints, numPole, fraction1, out xyzA)
                                    && xyzA.Distance(ref spacePoint) < xyz.Distance(ref spacePoint)
                                    )
                        {
                        // convert back to the global ....
                        knotValue = knot0 + fraction1 * (knot1 - knot0);
                        fraction = client.FractionAtKnot(knotValue);
                        xyz = xyzA;
                        }
                    }
                }
            }


        #region IBsplineGetIndexedBezier methods
        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve. 
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistance(IBsplineGetIndexedBezier client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistance(client, false, startFraction, signedDistance, out resultFraction);
            }

        /// <summary>
        /// Return the fraction and point reached by moving a signed distance along the curve,
        ///     with distance measured as viewed in the xy plane.
        ///     If distance is too large, return false with the closest endpoint.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool FractionAtSignedDistanceXY(IBsplineGetIndexedBezier client, double startFraction, double signedDistance, out double resultFraction)
            {
            return FractionAtSignedDistance(client, true, startFraction, signedDistance, out resultFraction);
            }

        /// <summary>
        /// Periodic property query.  Always false for b-curves.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static bool IsPeriodic(IBsplineGetIndexedBezier client)
            {
            return false;
            }

        /// <summary>
        /// Closure query.  Always false for b-curves for now.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static bool IsClosed(IBsplineGetIndexedBezier client)
            {
            return false;
            }

        #region IBsplineGetIndexedBezier Stroke methods
        /// <summary>
        /// Send the caller a sequence of points (and possibly distance along the curve).
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="options">Stroke parameters.</param>
        /// <param name="collector">Destination object for strokes.</param>
        public static void Stroke(IBsplineGetIndexedBezier client, IStrokeOptions options, IStrokeCollector collector)
            {
            bool needDistances = collector.NeedDistances;
            collector.AnnounceStartPrimitive(client.ParentGeometry);
            double knot0, knot1;
            bool isRational;
            bool needTangent = collector.NeedTangents;
            int order = client.GetOrder();
            // The default applies only when options are null. Linear spans need one stroke, higher
            // orders get 3 × order per span.
            int numStroke = 6;    // pick some number ... there is no close bound, after all . . .
            if (order <= 2)
                numStroke = 1;
            else
                numStroke = 3 * order;
            DPoint4d[] controlPoints = new DPoint4d[order];
            double distance = 0.0;
            int i;
            for (i = 0; client.TryGetIndexedBezier(i, controlPoints, out knot0, out knot1, out isRational, out order); i++)
                {
                if (options != null)
                    {
                    double length;
                    Angle turningAngle;
                    // With options present, the count comes from the control polygon's length and
                    // turning, a bound on the curve's own turning.
                    Bezier.PolygonProperties(controlPoints, order, out length, out turningAngle);
                    numStroke = StrokeOptions.StrokeCountFromArcLengthAndTurningAngle(options, length, turningAngle);
                    }
                double localFraction0 = 0.0;
                // Each span emits both of its endpoints, so the shared knot between adjacent spans
                // appears twice in the stroke.
                foreach (double localFraction1 in StepsInRange(0, 1, numStroke))
                    {
                    double knotValue = knot0 + (knot1 - knot0) * localFraction1;
                    double globalFraction = client.FractionAtKnot(knotValue);
                    DPoint3d xyz;
                    if (needTangent)
                        {
                        DVector3d derivative1, derivative2;
                        Bezier.TryEvaluate(controlPoints, order, localFraction1, out xyz, out derivative1, out derivative2);
                        collector.AddPoint(xyz, globalFraction, derivative1);
                        }
                    else
                        {
                        Bezier.TryEvaluate(controlPoints, order, localFraction1, out xyz);
                        collector.AddPoint(xyz, globalFraction);
                        }
                    if (needDistances)
                        {
                        double lengthBetween = 0.0;
                        if (localFraction1 > 0.0)
                            lengthBetween = IndexedBezierPartialLength(client, false, i, localFraction0, localFraction1);

                        distance += lengthBetween;
                        collector.AddDistance(distance);
                        }
                    localFraction0 = localFraction1;
                    }
                }
            collector.AnnounceEndPrimitive(client.ParentGeometry);
            }

        #endregion IBsplineGetIndexedBezier Stroke methods



        /// <summary>
        /// Return the degree of derivative continuity at a fractional position of the curve
        /// </summary>
        /// <param name="client">target curve</param>
        /// <returns></returns>
        static public int DegreeOfContinuity(IBsplineGetIndexedBezier client)
            {
            // Order minus 2 is the continuity degree for simple interior knots, for example 2 for
            // a cubic (order 4). Repeated knots would lower it, and this method does not check for
            // them.
            return client.GetOrder() - 2;
            }

        /// <summary>
        /// Append intervals to (a growing list of) intervals that are the parts of the curve inside (or on) a plane.
        /// </summary>
        /// <param name="client">target curve</param>
        /// <param name="plane">The plane to be intersected with the curve</param>
        /// <param name="intervals">An IList where (paired) fraction coordinates will be appended.</param>
        static public void AppendPlaneIntersectionIntervals(IBsplineGetIndexedBezier client, DPlane3d plane, IList<DInterval1d> intervals)
            {
            double knot0, knot1;
            bool isRational;
            int order;
            // Buffers of 30 assume span orders never exceed 30.
            DPoint4d[] controlPoints = new DPoint4d[30];
            double[] zeros = new double[30];
            double[] fracZeros = new double[30];
            // The plane as a homogeneous vector: dotting it with weighted poles gives Bezier
            // coefficients of the signed plane function. Their roots are the crossings, with
            // weights handled.
            DPoint4d w = DPoint4d.FromPlane(ref plane);
            int i;
            for (i = 0; client.TryGetIndexedBezier(i, controlPoints, out knot0, out knot1, out isRational, out order); i++)
                {
                for (int j = 0; j < order; j++)
                    zeros[j] = w.DotProduct(ref controlPoints[j]);
                // Only isolated roots are reported, as zero-width intervals; a span lying in the
                // plane is not reported as an interval.
                int numRoots = Roots.SolveBezier(zeros, order, 0.0, fracZeros);
                for (int k = 0; k < numRoots; k++)
                    {
                    double fraction = client.FractionAtKnot(knot0 + (knot1 - knot0) * fracZeros[k]);
                    intervals.Add(new DInterval1d(fraction, fraction));
                    }
                }
            }


        #endregion IBsplineGetIndexedBezier methods
        #endregion IBsplineGetIndexedBezier methods

        #region main-section foreach methods
        // These are a bit cluttered...
        /*****************************************************************************************
        * These methods dispatch calls.  They either cast target up to IBoundedParametricCurve
        * and then call the same-named method there, or they fail with a return="false"
        * or appropriately-typed returnValue=0, at the caller's choice.   Most return a boolean.
        * (The extensible ones have an additional ParameterExtensionCode.)
        *********************************************************************************************/
        #region Classification by Geometry
        /// <summary>
        /// Evaluate g.Length(), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="length"> return value</param>
        /// <returns></returns>
        static public bool TryLength(IGeometry g, out double length)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                length = curve.Length();
                return true;
                }
            length = 0;
            return false;
            }
        /// <summary>
        /// Evaluate g.LengthXY(), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="length"> return value</param>
        static public bool TryLengthXY(IGeometry g, out double length)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                length = curve.LengthXY();
                return true;
                }
            length = 0;
            return false;
            }
        /// <summary>
        /// Evaluate g.Length(fraction0,fraction1), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="fraction0">start fraction.</param>
        /// <param name="fraction1">end fraction</param>
        /// <param name="length"> return value</param>
        static public bool TryLength(IGeometry g, double fraction0, double fraction1, out double length)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                length = curve.Length(fraction0, fraction1);
                return true;
                }
            length = 0;
            return false;
            }
        /// <summary>
        /// Evaluate g.LengthXY(fraction0,fraction1), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="fraction0">start fraction.</param>
        /// <param name="fraction1">end fraction</param>
        /// <param name="length"> return value</param>
        static public bool TryLengthXY(IGeometry g, double fraction0, double fraction1, out double length)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                length = curve.LengthXY(fraction0, fraction1);
                return true;
                }
            length = 0;
            return false;
            }
        /// <summary>
        /// Evaluate g.AppendPlaneIntersectionIntervals (plane, intervals), after casting g to either IBoundedParametricCurve
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="plane">Target plane</param>
        /// <param name="intervals">intersection intervals</param>
        /// <returns>true if the method dispatched.  false if g was not the right type.</returns>
        static public bool TryAppendPlaneIntersectionIntervals(IGeometry g, DPlane3d plane, IList<DInterval1d> intervals)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                curve.AppendPlaneIntersectionIntervals(plane, intervals);
                return true;
                }
            return false;
            }
        /// <summary>
        /// Evaluate g.IsPeriodic(), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="result"> return value</param>
        static public bool TryIsPeriodic(IGeometry g, out bool result)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                result = curve.IsPeriodic();
                return true;
                }
            result = false;
            return false;
            }
        /// <summary>
        /// Evaluate g.IsClosed(), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="result"> return value</param>
        static public bool TryIsClosed(IGeometry g, out bool result)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                result = curve.IsClosed();
                return true;
                }
            result = false;
            return false;
            }
        /// <summary>
        /// Evaluate g.PointAtFraction(fraction), after casting g to either IBoundedParametricCurve
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="fraction"></param>
        /// <param name="point">return value</param>
        /// <returns>false if cast fails</returns>
        static public bool TryPointAtFraction(IGeometry g, double fraction, out DPoint3d point)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                point = curve.PointAtFraction(fraction);
                return true;
                }
            point = DPoint3d.Zero;
            return false;
            }
        /// <summary>
        /// Evaluate g.PointAtFraction(fraction,out derivaitve), after casting g to either IBoundedParametricCurve
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="fraction"></param>
        /// <param name="point">return value</param>
        /// <param name="derivative1">return first derivative</param>
        /// <returns>false if cast fails</returns>
        static public bool TryPointAtFraction(IGeometry g, double fraction, out DPoint3d point, out DVector3d derivative1)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                point = curve.PointAtFraction(fraction, out derivative1);
                return true;
                }
            point = DPoint3d.Zero;
            derivative1 = DVector3d.Zero;
            return false;
            }
        /// <summary>
        /// Evaluate g.PointAtFraction(fraction,out derivaitve,out derivative2), after casting g to either IBoundedParametricCurve
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="fraction"></param>
        /// <param name="point">return value</param>
        /// <param name="derivative1">return first derivative</param>
        /// <param name="derivative2">return second derivative</param>
        /// <returns>false if cast fails</returns>
        static public bool TryPointAtFraction(IGeometry g, double fraction, out DPoint3d point, out DVector3d derivative1, out DVector3d derivative2)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                point = curve.PointAtFraction(fraction, out derivative1, out derivative2);
                return true;
                }
            point = DPoint3d.Zero;
            derivative1 = DVector3d.Zero;
            derivative2 = DVector3d.Zero;
            return false;
            }

        /// <summary>
        /// Evaluate g.IsExtensionPeriodic(out period),  after casting g to either ExtensibleParametricCurve.
        /// </summary>
        /// <param name="g">The instance to test.</param>
        /// <param name="period">period of the extended function</param>
        /// <param name="result"> return indicator of whether curve is periodic</param>
        /// <returns>false if g did not cast</returns>
        static public bool TryIsExtensionPeriodic(IGeometry g, out double period, out bool result)
            {
            IExtensibleParametricCurve curve = GeometryProxy.ExtensibleParametricCurveProxy(g);
            if (curve != null)
                {
                result = curve.IsExtensionPeriodic(out period);
                return true;
                }
            period = 0.0;
            result = false;
            return false;
            }
        /// <summary>
        /// Evaluate g.FractionAtSignedDistance(d), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <param name="distanceOK">Boolean indicator that the distance was successfully simulated.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool TryFractionAtSignedDistance(IGeometry g, double startFraction, double signedDistance, out double resultFraction, out bool distanceOK)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                distanceOK = curve.FractionAtSignedDistance(startFraction, signedDistance, out resultFraction);
                return true;
                }
            resultFraction = 0;
            distanceOK = false;
            return false;
            }

        /// <summary>
        /// Evaluate g.FractionAtSignedDistance(d,extend), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <param name="distanceOK">Boolean indicator that the distance was successfully simulated.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool TryFractionAtSignedDistance(IGeometry g, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction, out bool distanceOK)
            {
            IExtensibleParametricCurve curve = GeometryProxy.ExtensibleParametricCurveProxy(g);
            if (curve != null)
                {
                distanceOK = curve.FractionAtSignedDistance(startFraction, signedDistance, extend, out resultFraction);
                return true;
                }
            resultFraction = 0;
            distanceOK = false;
            return false;
            }

        /// <summary>
        /// Evaluate g.FractionAtSignedDistanceXY(d), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <param name="distanceOK">Boolean indicator that the distance was successfully simulated.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool TryFractionAtSignedDistanceXY(IGeometry g, double startFraction, double signedDistance, out double resultFraction, out bool distanceOK)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                distanceOK = curve.FractionAtSignedDistanceXY(startFraction, signedDistance, out resultFraction);
                return true;
                }
            resultFraction = 0;
            distanceOK = false;
            return false;
            }
        /// <summary>
        /// Evaluate g.FractionAtSignedDistanceXY(d,extend), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="startFraction">start parameter</param>
        /// <param name="signedDistance">signed target distance</param>
        /// <param name="extend">method to apply beyond natural parameter range of curve</param>
        /// <param name="resultFraction">Resulting fraction.</param>
        /// <param name="distanceOK">Boolean indicator that the distance was successfully simulated.</param>
        /// <returns>true if the full distance is reached.  false if the extend code 
        /// prevents reaching the full raw distance.  In either case the fraction and point
        /// are filled as high (or low) as possible.
        /// </returns>
        static public bool TryFractionAtSignedDistanceXY(IGeometry g, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction, out bool distanceOK)
            {
            IExtensibleParametricCurve curve = GeometryProxy.ExtensibleParametricCurveProxy(g);
            if (curve != null)
                {
                distanceOK = curve.FractionAtSignedDistanceXY(startFraction, signedDistance, extend, out resultFraction);
                return true;
                }
            resultFraction = 0;
            distanceOK = false;
            return false;
            }
        /// <summary>
        /// Evaluate g.ClosestPointXY (point,out number,out pointOnG), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">the geometry to test.</param>
        /// <param name="spacePoint"></param>
        /// <param name="fraction">return located parameter in simulation</param>
        /// <param name="curvePoint">return located point on curve</param>
        /// <returns></returns>
        static public bool TryClosestPointXY(IGeometry g, DPoint3d spacePoint, out double fraction, out DPoint3d curvePoint)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                curve.ClosestPointXY(spacePoint, out fraction, out curvePoint);
                return true;
                }
            fraction = 0;
            curvePoint = DPoint3d.Zero;
            return false;
            }
        /// <summary>
        /// Evaluate g.ClosestPoint (point,out number,out pointOnG), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">Evaluated object.</param>
        /// <param name="spacePoint">Target point.</param>
        /// <param name="fraction">The resulting fraction of closest approach.</param>
        /// <param name="curvePoint">On return, the resulting point of closest approach.</param>
        /// <returns>false if g does not cast to a ParametricCurve.</returns>
        static public bool TryClosestPoint(IGeometry g, DPoint3d spacePoint, out double fraction, out DPoint3d curvePoint)
            {
            IBoundedParametricCurve curve = GeometryProxy.BoundedParametricCurveProxy(g);
            if (curve != null)
                {
                curve.ClosestPoint(spacePoint, out fraction, out curvePoint);
                return true;
                }
            fraction = 0;
            curvePoint = DPoint3d.Zero;
            return false;
            }
        /// <summary>
        /// Evaluate g.ClosestPointXY (point,out number,out pointOnG), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">Evaluated object.</param>
        /// <param name="spacePoint">Target point.</param>
        /// <param name="extensionCode">Flag denoting how the curve should be extended.</param>
        /// <param name="fraction">The resulting fraction of closest approach.</param>
        /// <param name="curvePoint">On return, the resulting point of closest approach.</param>
        /// <returns>false if g does not cast to a ParametricCurve.</returns>
        static public bool TryClosestPointXY(IGeometry g, DPoint3d spacePoint, ParameterExtensionCode extensionCode, out double fraction, out DPoint3d curvePoint)
            {
            IExtensibleParametricCurve curve = GeometryProxy.ExtensibleParametricCurveProxy(g);
            if (curve != null)
                {
                curve.ClosestPointXY(spacePoint, extensionCode, out fraction, out curvePoint);
                return true;
                }
            fraction = 0;
            curvePoint = DPoint3d.Zero;
            return false;
            }
        /// <summary>
        /// Evaluate g.ClosestPoint (point,out number,out pointOnG), after casting g to either IBoundedParametricCurve.
        /// If casts fails, return false.
        /// </summary>
        /// <param name="g">Evaluated object.</param>
        /// <param name="spacePoint">Target point.</param>
        /// <param name="extensionCode">Flag denoting how the curve should be extended.</param>
        /// <param name="fraction">The resulting fraction of closest approach.</param>
        /// <param name="curvePoint">On return, the resulting point of closest approach.</param>
        /// <returns>false if g does not cast to a ParametricCurve.</returns>
        static public bool TryClosestPoint(IGeometry g, DPoint3d spacePoint, ParameterExtensionCode extensionCode, out double fraction, out DPoint3d curvePoint)
            {
            IExtensibleParametricCurve curve = GeometryProxy.ExtensibleParametricCurveProxy(g);
            if (curve != null)
                {
                curve.ClosestPoint(spacePoint, extensionCode, out fraction, out curvePoint);
                return true;
                }
            fraction = 0;
            curvePoint = DPoint3d.Zero;
            return false;
            }
        #endregion
        #endregion main-section foreach methods
        }
    }
