/*
 * Models an infinite plane stored as a single DPlane3d holding a unit normal and an origin point.
 * Every constructor normalizes the normal and passes through InitPlane. InitPlane turns normal and
 * point into the D factor (n·p) and stores a canonical origin on a global axis, so any point on
 * the same plane yields the same stored origin. Intersection, distance and closest-point queries
 * delegate to DPlane3d, and the ClosestPoints family builds on IntersectSegment and ClosestPoint.
 * CommonGeometry and ToXml write origin then normal, and the two New factories read them back in
 * that order; the explicit API 4.0 and 5.0 members forward to the public members.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Collections;

using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmPlane3D : IsmSurface3D, Api_4_0.IIsmPlane3D, Api_5_0.IIsmPlane3D, Api_4_0.IIsmSurface3D, Api_5_0.IIsmSurface3D
        {
        /// <summary>
        /// Only state of the class; the constructors leave it with a unit normal and the canonical
        /// origin, and every query and property reads it.
        /// </summary>
        DPlane3d m_dPlane3d;

        /// <summary>
        /// The normal is made unit length first so that the D factor computed in InitPlane is the
        /// plane's signed distance from the global origin. Example: normal (0,0,2), origin (5,5,3)
        /// gives unit normal (0,0,1), D = 3 and stored origin (0,0,3).
        /// </summary>
        public IsmPlane3D(IsmPoint3D normal, IsmPoint3D origin)
            {
            IsmPoint3D normalUnitVector = normal.UnitVector ();

            InitPlane (normalUnitVector, origin);
            }

        /// <summary>
        /// The DPlane3d's origin is only used to compute D; the stored origin is recomputed, so
        /// Origin can differ from dPlane3d.mOrigin.
        /// </summary>
        public IsmPlane3D(ref DPlane3d dPlane3d) : this (new IsmPoint3D (dPlane3d.mNormal), new IsmPoint3D (dPlane3d.mOrigin))
            {
            }

        /// <summary>
        /// Implicit form n·p = D; the normal is normalized but DFactor is used unchanged, so it is
        /// read against the unit normal.
        /// </summary>
        public IsmPlane3D(IsmPoint3D normal, double DFactor)
            {
            IsmPoint3D normalUnitVector = normal.UnitVector ();

            InitPlane (normalUnitVector, DFactor);
            }


        public IsmPlane3D(IsmPoint3D pt0, IsmPoint3D pt1, IsmPoint3D pt2)
            {
            // Normal is (pt1-pt0)×(pt2-pt0), so it points to the side from which pt0, pt1, pt2 run
            // counterclockwise. Example: (0,0,0), (1,0,0), (0,1,0) gives normal (0,0,1) and D = 0.
            IsmPoint3D v1 = pt1.Minus (pt0);
            IsmPoint3D v2 = pt2.Minus (pt0);
            IsmPoint3D normal = v1.CrossProduct (v2);

            // The test is exact, so only exactly colinear or coincident points throw; nearly
            // colinear points give a tiny normal that is then normalized.
            if (normal.Magnitude () == 0)
                {
                IsmExceptionHelper.ThrowInvalidOperation ("Cannot create a plane from 3 colinear points.");
                }

            IsmPoint3D normalUnitVector = normal.UnitVector ();
            InitPlane (normalUnitVector, pt0);
            }

        /// <summary>
        /// Function to create a plane corresponding to a least-squares fit
        /// to a curve.  The control points in the polyline representation
        /// of the curve are used for the actual fit.
        /// </summary>
        /// <param name="curve">The curve to fit a plane to</param>
        /// <returns>Null if the curve does not have at least 3 control points</returns>
        public static IsmPlane3D FitToCurve(IsmCurve3D curve)
            {
            // Only the control points of the default polyline are fitted, so the curve's shape
            // between them does not influence the plane.
            List<IsmPoint3D> controlPoints = curve.ToDefaultPolyline ().ControlPoints ();

            IsmPlane3D fittedPlane = FitToPoints (controlPoints);

            return fittedPlane;
            }


        /// <summary>
        /// Function to create a plane corresponding to a least-squares fit
        /// to a set of 3D points.
        /// </summary>
        /// <param name="points">List of points</param>
        /// <returns>Null if there are fewer than 3 points</returns>
        public static IsmPlane3D FitToPoints(IList<IsmPoint3D> points)
            {
            // Fewer than three points returns null rather than throwing, so callers of both fit
            // methods must check for null.
            if (points.Count < 3)
                {
                return null;
                }

            // We'll use a least-squares fit to find a plane.
            // further parameterized:  Dist = Ax + By + Cz + D

            IsmPoint3D fittedPlaneNormal;
            double     fittedPlaneDfactor;

            // Also returns null whenever IsmMath reports that the fit did not succeed.
            if (!IsmMath.FitPlaneToPointsLeastSquares (points, out fittedPlaneNormal, out fittedPlaneDfactor))
                {
                return null;
                }

            // Goes through the normal-and-D constructor, which normalizes the fitted normal.
            IsmPlane3D fittedPlane = new IsmPlane3D (fittedPlaneNormal, fittedPlaneDfactor);

            return fittedPlane;
            }

        void InitPlane(IsmPoint3D normal, IsmPoint3D origin)
            {
            // Every point p on the plane satisfies n·p = D; with a unit normal D is the signed
            // distance of the plane from the global origin.
            double DFactor = normal.DotProduct (origin);
            InitPlane (normal, DFactor);
            }

        void InitPlane(IsmPoint3D normal, double DFactor)
            {
            // Replaces the caller's point with the canonical axis point, which keeps Origin the
            // same for every construction of the same plane.
            IsmPoint3D origin = PlaneOriginInGlobalCoordinates (normal, DFactor);
            DVector3d mVec = normal.ToDVector3d ();
            DPoint3d mPt = origin.ToDPoint3d ();

            m_dPlane3d = new DPlane3d (ref mPt, ref mVec);
            }


        /// <summary>
        /// Given a plane normal and an arbitrary value place on plane, calculate the origin of the plane
        /// If the dominate component of the surface normal is in a consistent place, then the
        /// origin will be in a calculatable place.  It doesn't work if it is zero
        /// </summary>
        static IsmPoint3D PlaneOriginInGlobalCoordinates(IsmPoint3D normal, double DFactor)
            {
            // Picks the axis where the normal's component is largest in magnitude and returns the
            // plane's crossing with that axis, D divided by that component, so n·p = D holds.
            // Dividing by the largest component keeps the quotient away from small divisors. Ties:
            // X wins only when strictly largest, an X-Y tie goes to Y, and any tie with Z goes to
            // Z; a zero normal reaches the Z branch and divides by zero. Example: normal
            // (0.6,0,0.8), D = 4 selects Z, giving (0,0,5), and 0.8·5 = 4.
            double absX = Math.Abs (normal.X);
            double absY = Math.Abs (normal.Y);
            double absZ = Math.Abs (normal.Z);

            if (absX > absY && absX > absZ)
                {
                double x = DFactor / normal.X;

                return new IsmPoint3D (x, 0, 0);
                }
            else if (absY >= absX && absY > absZ)
                {
                double y = DFactor / normal.Y;

                return new IsmPoint3D (0, y, 0);
                }
            else
                {
                double z = DFactor / normal.Z;

                return new IsmPoint3D (0, 0, z);
                }
            }


        /// <summary>
        /// Returns a new plane created from the values in the IGroup.
        /// </summary>
        /// <param name="group"> The group that contains the values used to create the plane.</param>
        /// <returns>Returns a IsmPlane3D</returns>
        public static IsmPlane3D New(IGroup group)
            {
            // The group must hold exactly two geometries, origin first and normal second, the
            // order CommonGeometry writes.
            IGeometry[] parsedGeomtry = IsmGeometryHelper.ParseGroup (group);

            if (parsedGeomtry.Length != 2)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("group", "The group must contain 2 coordinates");
                }

            ICoordinate coordinate = null;
    
            // The as cast yields null for a member that is not an ICoordinate, and the following
            // GetCoordinate call then throws a NullReferenceException.
            coordinate = parsedGeomtry[0] as ICoordinate;
            DPoint3d dPoint;
            coordinate.GetCoordinate (out dPoint);
            IsmPoint3D origin = new IsmPoint3D (dPoint.x, dPoint.y, dPoint.z);
            
          
            coordinate = parsedGeomtry[1] as ICoordinate;
            coordinate.GetCoordinate (out dPoint);
            // The normal read here need not be unit length; the constructor normalizes it.
            IsmPoint3D normal = new IsmPoint3D (dPoint.x, dPoint.y, dPoint.z);
           
            // The constructor takes the normal first even though the group stores the origin
            // first.
            return new IsmPlane3D (normal, origin);
            }


        /// <summary>
        /// Returns a new IsmPlane3D created from the node of the XmlReader
        /// This method is used by NewGeometric when creating an IIsmGeometric object
        /// from the Xml element.  The XmlReader should know the element tag for this object.
        /// </summary>
        /// <param name="reader">The node of the Xml that contains the values used to create the IsmPlane3D.</param>
        /// <returns></returns>
        public static IsmPlane3D New(XmlReader reader)
            {
            // Confirms the reader sits on an IsmPlane3D element before any content is consumed.
            IsmGeometric.CheckAtElementType (reader, "IsmPlane3D");

            reader.ReadStartElement ();

            // Child points are read origin first, then normal, so the writer must emit them in
            // that order.
            IsmPoint3D origin = IsmPoint3D.New (reader);
            IsmPoint3D normal =  IsmPoint3D.New (reader);

            // Consumes the end tag so the caller's reader is positioned just past this element.
            reader.ReadEndElement ();

            return new IsmPlane3D (normal, origin);
            }


        /// <summary>
        /// Plane Properties
        /// </summary>
        public DPlane3d DPlane3d
            {
            get
                {
                return m_dPlane3d;
                }
            }


        /// <summary>
        /// The origin of the plane.
        /// </summary>
        public IsmPoint3D Origin
            {
            get
                {
                // A new point is built on each access and reflects the canonical origin, not the
                // point passed to the constructor.
                return new IsmPoint3D (m_dPlane3d.mOrigin);
                }
            }

        /// <summary>
        /// The normal vector of the plane.
        /// </summary>
        public IsmPoint3D Normal
            {
            get
                {
                // Unit length for planes built by these constructors, which Offset(double) and
                // SignedDistanceFromPoint rely on.
                return new IsmPoint3D (m_dPlane3d.mNormal);
                }
            }


        /// <summary>
        /// The transform between the global coordinate system
        /// and this plane's coordinate system.
        /// </summary>
        public IsmPlaneTransform Transform
            {
            get
                {
                // A new transform object is built from this plane on every access.
                return new IsmPlaneTransform (this);
                }
            }


        /// <summary>
        /// The conceptual coordinate system of this plane.
        /// </summary>
        public IsmCoordinateSystem3D CoordinateSystem
            {
            get
                {
                // Axes come from ConsistentPlaneRAxis and ConsistentPlaneSAxis, which depend only
                // on the normal and origin, so equal planes always get the same coordinate system.
                return new IsmCoordinateSystem3D (new IsmPoint3D (m_dPlane3d.Origin), ConsistentPlaneRAxis (), ConsistentPlaneSAxis ());
                }
            }


        /// <summary>
        /// Function to translate the plane a positive or negative distance along the plane normal
        /// <param name="signedOffsetDistance">distance to offset along plane normal.  Positive values move plane
        /// in the direction of the plane normal.  Negative values offset the plane in the opposite direction.</param>
        /// <returns>New IsmPlane3D offset along the normal</returns>
        /// </summary>
        public IsmPlane3D Offset(double signedOffsetDistance)
            {
            // Because the normal is unit length the plane moves exactly the given distance.
            // Example: plane z = 3 with normal (0,0,1) and distance -1 gives vector (0,0,-1) and
            // new origin (0,0,2). The cast holds because Offset(IsmPoint3D) constructs an
            // IsmPlane3D.
            IsmPoint3D newOrigin = Normal.Times (signedOffsetDistance);

            return (IsmPlane3D)Offset (newOrigin);
            }

        /// <summary>
        /// Intersects this plane with another plane. Returns a segment lying on
        /// the intersection line, or null if the planes do not intersect.
        /// </summary>
        public IsmLineSegment3D Intersect(IsmPlane3D otherPlane)
            {
            DPlane3d thatPlane = otherPlane.DPlane3d;

            DRay3d  intersectionLine;

            // DPlane3d.Intersect returns false when it finds no intersection line, and the method
            // then returns null.
            if (DPlane3d.Intersect (ref m_dPlane3d, ref thatPlane, out intersectionLine))
                {
                DVector3d tmpDir = intersectionLine.NormalizedDirection;

                // The segment length is the larger of 1 and the line origin's distance from the
                // global origin. Example: a magnitude of 250 gives length 250, and 0.2 gives
                // length 1. The segment only marks the line and bounds nothing.
                double scale = Math.Max (intersectionLine.Origin.Magnitude, 1.0);

                tmpDir.ScaleInPlace (scale);

                IsmPoint3D p1 = new IsmPoint3D (intersectionLine.Origin);
                IsmPoint3D d = new IsmPoint3D (tmpDir);

                return new IsmLineSegment3D (p1, p1.Plus (d));
                }
            
            return null;
            }

        public IsmPoint3D IntersectLine(IsmLineSegment3D line)
            {
            DPoint3d start = line.StartPoint.ToDPoint3d ();
            DPoint3d end = line.EndPoint.ToDPoint3d ();
            // The ray runs from start toward end, so the plane is intersected with the infinite
            // line, not the segment; the fraction is not used to clip.
            DRay3d ray = DRay3d.FromOriginAndTarget (ref start, ref end);


            // A property cannot be passed by ref, so the plane is copied into a local first.
            DPlane3d tmpPlane = DPlane3d;

            double fraction;
            DPoint3d intersection;

            if (DPlane3d.Intersect (ref tmpPlane, ref ray, out fraction, out intersection))
                {
                return new IsmPoint3D (intersection);
                }

            // Null whenever DPlane3d.Intersect reports no intersection.
            return null;
            }

        public IsmPoint3D IntersectSegment(IsmLineSegment3D segment)
            {
            // First the infinite line is intersected, then the hit is kept only if the endpoints
            // lie on opposite sides.
            IsmPoint3D intersection = IntersectLine (segment);

            if (intersection == null)
                {
                return null;
                }

            // The test is strict, so an endpoint exactly on the plane counts as the negative side.
            // Example: distances 0 and 2 give false ^ true and the hit is returned; 0 and -2 give
            // false ^ false and null, even though the start touches the plane.
            bool startIsOnPositiveSide = SignedDistanceFromPoint (segment.StartPoint) > 0.0;

            bool endIsOnPositiveSide = SignedDistanceFromPoint (segment.EndPoint) > 0.0;

            if (startIsOnPositiveSide ^ endIsOnPositiveSide)
                {
                return intersection;
                }

            return null;
            }

        public IsmLineSegment3D ClosestSegment(IsmLineSegment3D segment)
            {
            // Projecting both endpoints gives the segment's projection onto the plane.
            IsmPoint3D closestPointToStart = ClosestPoint (segment.StartPoint);
            IsmPoint3D closestPointToEnd = ClosestPoint (segment.EndPoint);

            return new IsmLineSegment3D (closestPointToStart, closestPointToEnd);
            }

        public double DistanceFromPoint(IsmPoint3D point)
            {
            double signedDistance = SignedDistanceFromPoint (point);

            return Math.Abs (signedDistance);
            }

        public double FurthestDistanceFromSegment(IsmLineSegment3D segment)
            {
            // The distance to a plane varies linearly along a segment, so its absolute value peaks
            // at an endpoint and checking the two endpoints is enough.
            double startDist = DistanceFromPoint (segment.StartPoint);

            double endDist = DistanceFromPoint (segment.EndPoint);

            return Math.Max (startDist, endDist);
            }


        public double ClosestDistance(IsmPolyline3D polyline)
            {
            IsmPoint3D planePoint;
            IsmPoint3D polylinePoint;
            // With a polyline of zero segments both outputs stay null and the Distance call
            // throws.
            ClosestPoints (polyline, out planePoint, out polylinePoint);

            return planePoint.Distance (polylinePoint);
            }

        public double ClosestDistance(IsmLineSegment3D segment)
            {
            IsmPoint3D closestPlanePoint;
            IsmPoint3D closestSegmentPoint;
            ClosestPoints (segment, out closestPlanePoint, out closestSegmentPoint);

            return closestPlanePoint.Distance (closestSegmentPoint);
            }

        /// <summary>
        /// Keeps the closest pair over all segments; the &lt;= test lets later segments win ties,
        /// so with several crossings the last crossing segment is reported. Zero segments leave
        /// both outputs null.
        /// </summary>
        public void ClosestPoints(IsmPolyline3D polyline, out IsmPoint3D closestPlanePoint, out IsmPoint3D closestPolylinePoint)
            {
            closestPlanePoint = null;
            closestPolylinePoint = null;
            double minDistance = double.MaxValue;

            int totalSegments = polyline.SegmentCount;

            for (int i = 0; i < totalSegments; i++)
                {
                IsmLineSegment3D segment = polyline.Segment (i);

                IsmPoint3D localClosestPlanePoint;
                IsmPoint3D localClosestPolylinePoint;
                ClosestPoints (segment, out localClosestPlanePoint, out localClosestPolylinePoint);

                double localDistance = localClosestPlanePoint.Distance (localClosestPolylinePoint);
                if (localDistance <= minDistance)
                    {
                    minDistance = localDistance;
                    closestPlanePoint = localClosestPlanePoint;
                    closestPolylinePoint = localClosestPolylinePoint;
                    }
                }
            }

        /// <summary>
        /// A crossing segment reports its crossing point for both outputs, at distance zero.
        /// Otherwise the distance is linear along the segment, so the closest point is an endpoint.
        /// </summary>
        public void ClosestPoints(IsmLineSegment3D segment, out IsmPoint3D closestPlanePoint, out IsmPoint3D closestSegmentPoint)
            {
            closestPlanePoint = null;
            closestSegmentPoint = null;
            double minDistance = double.MaxValue;

            IsmPoint3D closestPoint = IntersectSegment (segment);

            if (closestPoint != null)
                {
                closestPlanePoint = closestPoint;
                closestSegmentPoint = closestPoint;
                return;
                }

            IsmPoint3D closestPointOnPlane = ClosestPoint (segment.StartPoint);

            double distFromStart = closestPointOnPlane.Distance (segment.StartPoint);
            
            // minDistance starts at MaxValue, so the start endpoint is always taken first.
            if (distFromStart <= minDistance)
                {
                minDistance = distFromStart;
                closestPlanePoint = closestPointOnPlane;
                closestSegmentPoint = segment.StartPoint;
                }

            closestPointOnPlane = ClosestPoint (segment.EndPoint);

            double distanceToEnd = closestPointOnPlane.Distance (segment.EndPoint);

            // The strict test means the end replaces the start only when strictly closer; ties
            // keep the start.
            if (distanceToEnd < minDistance)
                {
                minDistance = distanceToEnd;
                closestPlanePoint = closestPointOnPlane;
                closestSegmentPoint = segment.EndPoint;
                }
            }

        public bool NearlyParallel(IsmPlane3D otherPlane, double vectorTolerance)
            {
            // Planes count as parallel when their normals are parallel within the tolerance.
            return Normal.IsParallel (otherPlane.Normal, vectorTolerance);
            }

        public bool NearlyParallel(IsmLineSegment3D segment, double vectorTolerance)
            {
            // A segment is parallel to the plane when its direction is perpendicular to the
            // normal.
            return segment.Vector ().IsPerpendicular (Normal, vectorTolerance);
            }

        /// <summary>
        /// Same rule as for segments, applied to a free vector.
        /// </summary>
        public bool NearlyParallel(IsmPoint3D vector, double tolerance)
            {
            return vector.IsPerpendicular (Normal, tolerance);
            }

        /// <summary>
        /// Takes the global axis least aligned with the normal (ties prefer X, then Y), projects
        /// origin+axis onto the plane and normalizes the offset from the origin. The least-aligned
        /// axis keeps that projection from collapsing toward zero length. Example: normal (0,0,1)
        /// picks X and gives R = (1,0,0).
        /// </summary>
        IsmPoint3D ConsistentPlaneRAxis()
            {
            double xDist = Math.Abs (Normal.X);
            double yDist = Math.Abs (Normal.Y);
            double zDist = Math.Abs (Normal.Z);

            IsmPoint3D axis = null;

            if (xDist <= yDist && xDist <= zDist)
                {
                axis = new IsmPoint3D (1, 0, 0);
                }
            else if (yDist <= xDist && yDist <= zDist)
                {
                axis = new IsmPoint3D (0, 1, 0);
                }
            else
                {
                axis = new IsmPoint3D (0, 0, 1);
                }

            IsmPoint3D origin = new IsmPoint3D (m_dPlane3d.Origin);

            IsmPoint3D closestPoint = ClosestPoint (origin.Plus (axis));

            IsmPoint3D line = closestPoint.Minus (origin);

            return line.UnitVector ();
            }

        IsmPoint3D ConsistentPlaneSAxis()
            {
            // S = T × R with T the normal, giving a right-handed R, S, T frame. Example: T =
            // (0,0,1), R = (1,0,0) gives S = (0,1,0).
            IsmPoint3D sAxis = ConsistentPlaneTAxis ().CrossProduct (ConsistentPlaneRAxis ());

            return sAxis;
            }

        IsmPoint3D ConsistentPlaneTAxis()
            {
            return Normal;
            }


        // IIsmSurface3D Interface Methods

        public override Api_5_0.IsmSurface3DType SurfaceType
            {
            get
                {
                return Api_5_0.IsmSurface3DType.Plane;
                }
            }

        public override bool IsPlanar
            {
            get
                {
                // A plane is planar by definition, so this is constant.
                return true;
                }
            }

        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
            {
            DPoint3d inputPoint = point.ToDPoint3d ();

            DPoint3d closestPointOnPlane;

            // A false result from DPlane3d is turned into an internal-error exception rather than
            // returning a point.
            bool success = m_dPlane3d.ClosestPoint (ref inputPoint, out closestPointOnPlane);

            if (!success)
                {
                IsmExceptionHelper.ThrowInternalError ("Failed to calculate the closest point on plane.");
                }

            return new IsmPoint3D (closestPointOnPlane);
            }

        public override IsmPoint3D NormalVectorAt(IsmPoint3D point)
            {
            // The normal is the same everywhere on a plane, so the point is not consulted.
            return Normal;
            }

        /// <summary>
        /// This function returns distance of the point to the cutting plane with
        /// a sign.  If the point lies above the plane, the value is positive.
        /// If the point lies below the plane, the value is negative.
        /// " above" is defined by the positive direction of the plane normal.
        /// </summary>
        public override double SignedDistanceFromPoint(IsmPoint3D point)
            {
            DPoint3d dpoint = point.ToDPoint3d ();

            // With the unit normal this is the true signed distance. Example: for plane z = 3,
            // point (1,1,5) gives 2 and (0,0,1) gives -2.
            return DPlane3d.Evaluate (ref dpoint);
            }

        public override bool IsPointOnSurface(IsmPoint3D point, double tolerance)
            {
            DPoint3d pointXYZ = point.ToDPoint3d ();
            // Same evaluation as SignedDistanceFromPoint; a point exactly at the tolerance still
            // counts as on the surface.
            double signedDist = m_dPlane3d.Evaluate (ref pointXYZ);
            
            return Math.Abs (signedDist) <= tolerance;
            }

        public override bool IsCurveOnSurface(IsmCurve3D curve, double tolerance)
            {
            // The curve is stroked to a polyline and each vertex must lie within twice the
            // tolerance. Distance is linear along each polyline segment, so passing vertices bound
            // the whole polyline.
            IsmPolyline3D polyline = curve.ToPolyline (tolerance);

            foreach (IsmPoint3D point in polyline.ControlPoints ())
                {
                if (!IsPointOnSurface (point, 2.0 * tolerance))
                    {
                    return false;
                    }
                }

            return true;
            }

        public override IsmSurface3D Offset(IsmPoint3D distance)
            {
            // The normal is unchanged and the new plane recomputes its canonical origin, so only
            // the part of the vector along the normal moves the plane. Example: plane z = 3 offset
            // by (5,0,1) goes to (5,0,4) and is stored as origin (0,0,4).
            return new IsmPlane3D (Normal, Origin.Offset (distance));
            }

        public override IsmSurface3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
            {
            // The normal is mapped as a vector, without translation, and the origin as a point;
            // the constructor renormalizes the mapped normal.
            IsmPoint3D displacement = coordinateSystem.ToGlobalVector (Normal);

            IsmPoint3D origin = coordinateSystem.ToGlobalCoordinates (Origin);

            return new IsmPlane3D (displacement, origin);
            }

        public override IsmSurface3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
            {
            // Mirror of InGlobalCoordinates using the local mappings.
            IsmPoint3D displacement = coordinateSystem.ToLocalVector (Normal);

            IsmPoint3D origin = coordinateSystem.ToLocalCoordinates (Origin);

            return new IsmPlane3D (displacement, origin);
            }

        public override IsmSurface3D Scaled_Surface(double scaleFactor)
            {
            // Scaling the canonical origin about the global origin scales D while the normal stays
            // fixed. Example: plane z = 3 scaled by 2 becomes z = 6.
            return new IsmPlane3D (Normal, Origin.Scaled (scaleFactor));
            }

        public override bool Equals(IsmSurface3D other, double proportionalTolerance, double absoluteTolerance)
            {
            IsmPlane3D otherPlane = other as IsmPlane3D;

            if (otherPlane == null)
                {
                return false;
                }

            // Normals must match within tolerance, so planes with opposite normals are never
            // equal.
            if (!Normal.Equals (otherPlane.Normal, proportionalTolerance, absoluteTolerance))
                {
                return false;
                }

            // Canonical origins usually coincide for equal planes. When the normal is near a tie
            // between components, nearly equal planes can get origins on different axes, and the
            // on-surface fallback accepts them.
            if (!Origin.Equals (otherPlane.Origin, proportionalTolerance, absoluteTolerance)
                && !IsPointOnSurface (otherPlane.Origin, absoluteTolerance))
                {
                return false;
                }

            return true;
            }

        public override IGeometry CommonGeometry()
            {
            // Origin is added before normal and the group is tagged, which is the layout
            // New(IGroup) expects.
            Group group = new Group ();
            group.AddMember (Origin.CommonGeometry ());
            group.AddMember (Normal.CommonGeometry ());

            IsmGeometryHelper.AddIsmGeometryTag (group, "IsmPlane3D");

            return group;
            }

        public override string ToXml(int significantFigures)
            {
            StringBuilder sb = new StringBuilder ();
            // The element holds the origin point followed by the normal point.
            sb.Append ("<Plane3D>");

            sb.Append (Origin.ToXml (significantFigures));
            sb.Append (Normal.ToXml (significantFigures));

            sb.Append ("</Plane3D>");

            return sb.ToString ();
            }

        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
            {
            XmlElement containerNode = rootNode;

            // Add a display label attribute
            XmlAttribute displayLabelAttr = xmlDoc.CreateAttribute ("displayLabel");
            // Uses the override name when given; otherwise the label is built from "Plane3D".
            displayLabelAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel (nameOverride, "Plane3D");
            containerNode.Attributes.Append (displayLabelAttr);

            XmlElement originNode = xmlDoc.CreateElement ("IsmPoint3D");
            XmlElement normalNode = xmlDoc.CreateElement ("IsmPoint3D");

            Origin.GetPropertyObjectTreeViewContent (xmlDoc, originNode, significantFigures, "Origin", userUnit);
            // Only the origin gets the user unit; the normal is a direction, so no unit is passed.
            Normal.GetPropertyObjectTreeViewContent (xmlDoc, normalNode, significantFigures, "Normal", null);

            containerNode.AppendChild (originNode);
            containerNode.AppendChild (normalNode);
            }

        public override IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary)
            {
            // Returns a trimmed surface on this plane bounded by the projected curve, or null when
            // the projection yields none.
            IsmCurve3D projectedBoundary = IsmMath3D.GetCurveProjectionOnPlane (this, openingBoundary, null);

            if (projectedBoundary != null)
                {
                return new IsmTrimmedSurface3D (this, projectedBoundary);
                }

            return null;
            }

        public override IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary, IsmPoint3D projectionDirection)
            {
            // Same as the overload above, with an explicit projection direction passed through.
            IsmCurve3D projectedBoundary = IsmMath3D.GetCurveProjectionOnPlane (this, openingBoundary, projectionDirection);

            if (projectedBoundary != null)
                {
                return new IsmTrimmedSurface3D (this, projectedBoundary);
                }

            return null;
            }

        public override List<IsmPoint3D> IntersectLine(IsmLineSegment3D line, double tolerance)
            {
            // Wraps the single infinite-line hit in a list, which stays empty when there is no
            // intersection.
            IsmPoint3D intersect = IntersectLine (line);

            List<IsmPoint3D> intList = new List<IsmPoint3D> ();

            if (intersect != null)
                {
                intList.Add (intersect);
                }
            return intList;
            }


        // IIsmSurface3D Interface Methods Exposing Methods Partially Implemented Above

        Api_4_0.IIsmPoint3D Api_4_0.IIsmPlane3D.OriginPoint
            {
            get
                {
                // The explicit 4.0 and 5.0 members below only forward to the public members above.
                return Origin;
                }
            }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmPlane3D.NormalVector
            {
            get
                {
                return Normal;
                }
            }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmSurface3D.ClosestPoint(Api_4_0.IIsmPoint3D point)
            {
            return ClosestPoint (SC.Cast (point));
            }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmSurface3D.NormalVectorAt(Api_4_0.IIsmPoint3D point)
            {
            return NormalVectorAt (SC.Cast (point));
            }

        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            // The cast holds because InGlobalCoordinates always constructs an IsmPlane3D; the same
            // reasoning covers InLocalCoordinates and Offset.
            return (IsmPlane3D)InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return (IsmPlane3D)InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        bool Api_4_0.IIsmSurface3D.IsCurveOnSurface(Api_4_0.IIsmCurve3D curve, double tolerance)
            {
            return IsCurveOnSurface (SC.Cast (curve), tolerance);
            }

        bool Api_4_0.IIsmSurface3D.IsPlanar
            {
            get
                {
                return IsPlanar;
                }
            }

        bool Api_4_0.IIsmSurface3D.IsPointOnSurface(Api_4_0.IIsmPoint3D point, double tolerance)
            {
            return IsPointOnSurface (SC.Cast (point), tolerance);
            }

        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.Offset(Api_4_0.IIsmPoint3D distance)
            {
            return (IsmPlane3D)Offset (SC.Cast (distance));
            }

        Api_4_0.IsmSurface3DType Api_4_0.IIsmSurface3D.SurfaceType
            {
            get
                {
                // The 4.0 surface type passes through SC.Cast4, while the 5.0 member returns
                // SurfaceType directly.
                return SC.Cast4 (SurfaceType);
                }
            }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmPlane3D.OriginPoint
            {
            get
                {
                return Origin;
                }
            }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmPlane3D.NormalVector
            {
            get
                {
                return Normal;
                }
            }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmSurface3D.ClosestPoint(Api_5_0.IIsmPoint3D point)
            {
            return ClosestPoint (SC.Cast (point));
            }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmSurface3D.NormalVectorAt(Api_5_0.IIsmPoint3D point)
            {
            return NormalVectorAt (SC.Cast (point));
            }

        Api_5_0.IIsmSurface3D Api_5_0.IIsmSurface3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return (IsmPlane3D)InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        Api_5_0.IIsmSurface3D Api_5_0.IIsmSurface3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return (IsmPlane3D)InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        bool Api_5_0.IIsmSurface3D.IsCurveOnSurface(Api_5_0.IIsmCurve3D curve, double tolerance)
            {
            return IsCurveOnSurface (SC.Cast (curve), tolerance);
            }

        bool Api_5_0.IIsmSurface3D.IsPlanar
            {
            get
                {
                return IsPlanar;
                }
            }

        bool Api_5_0.IIsmSurface3D.IsPointOnSurface(Api_5_0.IIsmPoint3D point, double tolerance)
            {
            return IsPointOnSurface (SC.Cast (point), tolerance);
            }

        Api_5_0.IIsmSurface3D Api_5_0.IIsmSurface3D.Offset(Api_5_0.IIsmPoint3D distance)
            {
            return (IsmPlane3D)Offset (SC.Cast (distance));
            }

        Api_5_0.IsmSurface3DType Api_5_0.IIsmSurface3D.SurfaceType
            {
            get
                {
                return SurfaceType;
                }
            }
        }
    }
