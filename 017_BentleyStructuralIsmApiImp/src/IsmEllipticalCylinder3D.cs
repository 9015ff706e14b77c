/*
 * Models an elliptical cylinder surface as a local coordinate system plus two radii, with the
 * cross-section ellipse lying in the local XY plane and centered on the local origin.
 * Closest-point and normal queries convert the input into local coordinates, solve against a 2D
 * ellipse there, then convert the result back to global coordinates. Signed distance and the point
 * and curve on-surface tests are all built on ClosestPoint. Offset, scaling and coordinate changes
 * leave the instance untouched and return a new cylinder through the validating constructor.
 * CommonGeometry pairs with New(IGroup) and ToXml pairs with New(XmlReader), each pair relying on
 * the same "RAxisRadius" and "SAxisRadius" keys.
 */
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// IsmEllipticalCylinder3D.
    /// <para>IsmEllipticalCylinder3D is a three dimensional elliptical cylinder. The elliptical cylinder axis is the z axis.</para>
    /// </summary>
    public class IsmEllipticalCylinder3D : IsmSurface3D, Api_4_0.IIsmEllipticalCylinder3D, IIsmEllipticalCylinder3D, Api_4_0.IIsmSurface3D, IIsmSurface3D
    {
        /// <summary>
        /// Every ellipse built in the geometry queries is centered here, so all ellipse math
        /// happens at the local origin.
        /// </summary>
        static DPoint3d s_origin = DPoint3d.Zero; // passed by reference to the geometry calls, never changed
        //-------------------------------------------------------------------------------------------
        // Class Members
        //-------------------------------------------------------------------------------------------
        private IsmCoordinateSystem3D m_coordinateSystem;
        /// <summary>
        /// Semi-axis length along the local x direction of the ellipse; the constructor guarantees
        /// it is strictly positive.
        /// </summary>
        private double m_rAxisRadius;
        /// <summary>
        /// Semi-axis length along the local y direction; also strictly positive by construction.
        /// </summary>
        private double m_sAxisRadius;

        //-------------------------------------------------------------------------------------------
        // Constructors
        //-------------------------------------------------------------------------------------------

        /// <summary>
        /// Construct an elliptical cylinder from a coordinate system and two radiuses.
        /// </summary>
        public IsmEllipticalCylinder3D(IsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius)
        {
            // A null system throws before any radius is checked; a radius of exactly zero is
            // rejected just like a negative one.
            IsmExceptionHelper.CheckForNullArgument(coordinateSystem, "coordinateSystem");
            if (rAxisRadius <= 0.0)
                IsmExceptionHelper.ThrowArgumentInvalid("rAxisRadius", "Elliptical cylinder radiuses must be greater than zero.");
            if (sAxisRadius <= 0.0)
                IsmExceptionHelper.ThrowArgumentInvalid("sAxisRadius", "Elliptical cylinder radiuses must be greater than zero.");
            // The stored system is whatever CalculateCoordinateSystem returns, not the argument
            // itself, so CoordinateSystem may not be the same object the caller passed.
            m_coordinateSystem = IsmCylinderSurfaceCalc.CalculateCoordinateSystem(coordinateSystem);
            m_rAxisRadius = rAxisRadius;
            m_sAxisRadius = sAxisRadius;
        }

        /// <summary>
        /// Construct from a IsmEllipticalCylinder Group returned from the CommonGeometry method.
        /// </summary>
        public static new IsmEllipticalCylinder3D New(IGroup group)
        {
            // The group must hold exactly one geometry, the coordinate system, while the radii
            // travel as extended data under the keys CommonGeometry writes; the constructor then
            // re-validates them.
            IGeometry[] geometry = IsmGeometryHelper.ParseGroup(group);
            if (geometry.Length != 1)
                IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain one coordinate system");
            IsmCoordinateSystem3D coordinateSystem = IsmCoordinateSystem3D.New(geometry[0] as IGroup);
            double rAxisRadius = (double)group.ExtendedData["RAxisRadius"];
            double sAxisRadius = (double)group.ExtendedData["SAxisRadius"];
            return new IsmEllipticalCylinder3D(coordinateSystem, rAxisRadius, sAxisRadius);
        }

        /// <summary>
        /// Construct from an XmlReader that is reading from an element returned from the ToXml method
        /// </summary>
        public static new IsmEllipticalCylinder3D New(XmlReader reader)
        {
            // Both radius attributes are read while the reader still sits on the start element,
            // before ReadStartElement moves past it. The invariant culture matches the format
            // ToXml writes, and a missing attribute makes double.Parse throw.
            CheckAtElementType(reader, "EllipticalCylinderSurface3D");
            double rAxisRadius = double.Parse(reader["RAxisRadius"], CultureInfo.InvariantCulture);
            double sAxisRadius = double.Parse(reader["SAxisRadius"], CultureInfo.InvariantCulture);
            // Consumes the start tag so the reader is positioned on the nested coordinate system
            // element, then the end tag is consumed after that element has been read.
            reader.ReadStartElement();
            IsmCoordinateSystem3D coordinateSystem = IsmCoordinateSystem3D.New(reader);
            reader.ReadEndElement();
            return new IsmEllipticalCylinder3D(coordinateSystem, rAxisRadius, sAxisRadius);
        }

        // IIsmEllipticalCylinder3D methods.
        public IIsmCoordinateSystem3D CoordinateSystem
        {
            // Returns the system normalized by CalculateCoordinateSystem in the constructor.
            get { return m_coordinateSystem; }
        }

        public double RAxisRadius
        {
            get { return m_rAxisRadius; }
        }

        public double SAxisRadius
        {
            get { return m_sAxisRadius; }
        }

        /// <summary>
        /// The center line of the elliptical cylinder as an IsmLineSegment3D.
        /// </summary>
        public IsmLineSegment3D CylinderAxis
        {
            get
            {
                // The segment runs from the origin to origin plus TAxis, so its length equals the
                // length of TAxis; SignedDistanceFromPoint uses it only to measure distances from
                // the axis.
                IsmPoint3D p1 = m_coordinateSystem.Origin;
                IsmPoint3D p2 = p1.Plus(m_coordinateSystem.TAxis);
                return new IsmLineSegment3D(p1, p2);
            }
        }

        public override IsmSurface3DType SurfaceType
        {
            get { return IsmSurface3DType.EllipticalCylinder; }
        }

        /// <summary>
        /// Whether the surface is planar.
        /// </summary>
        public override bool IsPlanar
        {
            // Always false, because the cross section is an ellipse with two positive radii.
            get { return false; }
        }

        /// <summary>
        /// The closest point on the surface to the input <paramref name="point"/>.
        /// </summary>
        /// <remarks>The point may or may not actually be on the surface.</remarks>
        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
        {
            // Rebuilds the cross-section ellipse on each call, with semi-axis vectors along local
            // x and y scaled by the radii.
            DVector3d vectorR = new DVector3d(m_rAxisRadius, 0, 0);
            DVector3d vectorS = new DVector3d(0, m_sAxisRadius, 0);
            DEllipse3d ellipse = new DEllipse3d(ref s_origin, ref vectorR, ref vectorS);

            DPoint3d locPoint = m_coordinateSystem.ToLocalCoordinates(point).ToDPoint3d();

            double ep;
            DPoint3d closestPt;
            // Finds the nearest ellipse point in local XY only. For example, with radii 2 and 1,
            // the local point (5,0,3) projects to (2,0) in XY.
            ellipse.ClosestFractionAndPointXY(ref locPoint, false, out ep, out closestPt);
            // Restores the input's height along the axis, so the result stays in the same cross
            // section: (2,0,3) in the example above.
            closestPt.Z = locPoint.Z;

            IsmPoint3D projectPt = m_coordinateSystem.ToGlobalCoordinates(new IsmPoint3D(closestPt));
            return projectPt;
        }

        /// <summary>
        /// The normal vector to the surface at the input <paramref name="point"/>.
        /// </summary>
        /// <remarks>
        /// Null is returned if the normal vector cannot be determined at the point.
        /// The point may or may not actually be on the surface.
        /// </remarks>
        public override IsmPoint3D NormalVectorAt(IsmPoint3D point)
        {
            // Uses the same local ellipse as ClosestPoint and the same local-coordinate
            // conversion.
            DVector3d vectorR = new DVector3d(m_rAxisRadius, 0, 0);
            DVector3d vectorS = new DVector3d(0, m_sAxisRadius, 0);
            DEllipse3d ellipse = new DEllipse3d(ref s_origin, ref vectorR, ref vectorS);

            DPoint3d locPoint = m_coordinateSystem.ToLocalCoordinates(point).ToDPoint3d();

            // If the radial distance is less than the tolerance, the normal is unknown to return null.
            if (locPoint.DistanceXY(ref s_origin) < IsmTolerances.LengthTolerance)
                return null;

            double ep;
            DPoint3d closestPt;
            // Only the fraction parameter ep is used afterwards; closestPt is discarded here.
            ellipse.ClosestFractionAndPointXY(ref locPoint, false, out ep, out closestPt);

            DVector3d pointOnEllipse;
            ellipse.PointAtFraction(ep, out pointOnEllipse);
            DVector3d normalVector = new DVector3d(pointOnEllipse.y, -pointOnEllipse.x);

            // Converts the local vector as if it were a point, then subtracts the global origin to
            // turn it back into a direction. For example, with origin (10,0,0) and identity axes,
            // local (0,1,0) becomes (10,1,0), then (0,1,0).
            IsmPoint3D globalNormalPoint = m_coordinateSystem.ToGlobalCoordinates((new IsmPoint3D(normalVector.x, normalVector.y, 0.0)));
            // Convert to normal vector.
            globalNormalPoint = globalNormalPoint.Minus(m_coordinateSystem.Origin);
            // Normalizes the direction so the caller always receives unit length.
            globalNormalPoint = globalNormalPoint.UnitVector();

            return globalNormalPoint;
        }

        /// <summary>
        /// Positive outside the surface and negative inside, measured as the difference between two
        /// distances from the axis. On a circular section of radius 2, a point 5 from the axis
        /// projects to 2 from the axis, giving 3; a point 1 from the axis gives 1 − 2 = −1.
        /// </summary>
        public override double SignedDistanceFromPoint(IsmPoint3D point)
        {
            IsmLineSegment3D axis = CylinderAxis;
            IsmPoint3D projection = ClosestPoint(point);

            double closestPointDistance = axis.DistanceFromLine(projection);
            double pointDistance = axis.DistanceFromLine(point);
            double signedDistance = pointDistance - closestPointDistance;

            return signedDistance;
        }

        public override bool IsPointOnSurface(IsmPoint3D point, double tolerance)
        {
            // Uses a strict comparison, so a point exactly tolerance away counts as off the
            // surface.
            IsmPoint3D projection = ClosestPoint(point);
            return (projection.Distance(point) < tolerance);
        }

        public override bool IsCurveOnSurface(IsmCurve3D curve, double tolerance)
        {
            // Approximates the curve by a polyline at the given tolerance and tests only its
            // control points, each against twice the tolerance. A polyline with no control points
            // yields true.
            IsmPolyline3D polyline = curve.ToPolyline(tolerance);
            foreach (IsmPoint3D point in polyline.ControlPoints())
            {
                if (!IsPointOnSurface(point, 2 * tolerance))
                    return false;
            }
            return true;
        }

        public override IsmSurface3D Offset(IsmPoint3D distance)
        {
            // Translation moves only the origin; axes and radii are kept, and the constructor
            // re-normalizes the new system.
            IsmPoint3D origin = m_coordinateSystem.Origin.Offset(distance);
            IsmCoordinateSystem3D coordSys = new IsmCoordinateSystem3D(origin, m_coordinateSystem.Axes);
            return new IsmEllipticalCylinder3D(coordSys, m_rAxisRadius, m_sAxisRadius);
        }

        public override IsmSurface3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Only the coordinate system is transformed; the radii are unchanged because the
            // transformation does not scale them.
            IsmCoordinateSystem3D globalCoordSys = coordinateSystem.InGlobalCoordinates(m_coordinateSystem);
            return new IsmEllipticalCylinder3D(globalCoordSys, m_rAxisRadius, m_sAxisRadius);
        }

        public override IsmSurface3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Mirror of InGlobalCoordinates, re-expressing the stored system relative to the given
            // one and keeping both radii.
            IsmCoordinateSystem3D localCoordSys = m_coordinateSystem.InLocalCoordinates(coordinateSystem);
            return new IsmEllipticalCylinder3D(localCoordSys, m_rAxisRadius, m_sAxisRadius);
        }

        public override IsmSurface3D Scaled_Surface(double scaleFactor)
        {
            // Scales about the global origin: the origin point and both radii are multiplied, and
            // the axes are kept. Origin (1,2,0) with radii 3 and 4 at factor 2 gives origin
            // (2,4,0) and radii 6 and 8.
            if (scaleFactor <= 0.0)
                IsmExceptionHelper.ThrowArgumentInvalid("scaleFactor", "scaleFactor must be greater than zero");
            IsmPoint3D origin = m_coordinateSystem.Origin.Scaled(scaleFactor);
            IsmCoordinateSystem3D coordSys = new IsmCoordinateSystem3D(origin, m_coordinateSystem.Axes);
            return new IsmEllipticalCylinder3D(coordSys, m_rAxisRadius * scaleFactor, m_sAxisRadius * scaleFactor);
        }

        public override bool Equals(IsmSurface3D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Any surface that is not an elliptical cylinder is unequal. Otherwise the coordinate
            // system and each radius are compared with the same proportional and absolute
            // tolerances, and the first mismatch returns false.
            IsmEllipticalCylinder3D o = other as IsmEllipticalCylinder3D;
            if (o == null)
                return false;
            if (!m_coordinateSystem.Equals(o.CoordinateSystem.Cast(), proportionalTolerance, absoluteTolerance))
                return false;
            if (!IsmMath.DoubleEquals(m_rAxisRadius, o.RAxisRadius, proportionalTolerance, absoluteTolerance))
                return false;
            if (!IsmMath.DoubleEquals(m_sAxisRadius, o.SAxisRadius, proportionalTolerance, absoluteTolerance))
                return false;
            return true;
        }

        public override IGeometry CommonGeometry()
        {
            // Writes the layout New(IGroup) expects: a single member for the coordinate system,
            // plus the radii as extended data under matching keys.
            Group group = new Group();
            group.AddMember(m_coordinateSystem.CommonGeometry());
            group.ExtendedDataValueSetter["RAxisRadius"] = m_rAxisRadius;
            group.ExtendedDataValueSetter["SAxisRadius"] = m_sAxisRadius;

            IsmGeometryHelper.AddIsmGeometryTag(group, "IsmEllipticalCylinder3D");
            return group;
        }

        public override IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary)
        {
            // A null direction is passed when no projection direction is given; if the projection
            // comes back null, no trimmed surface is created and null is returned.
            IsmCurve3D projection = IsmMath3D.GetCurveProjectionOnCylindricalSurface(this, openingBoundary, null);
            if (projection != null)
            {
                return new IsmTrimmedSurface3D(this, projection);
            }
            else
                return null;
        }

        public override IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary, IsmPoint3D projectionDirection)
        {
            IsmCurve3D projection = IsmMath3D.GetCurveProjectionOnCylindricalSurface(this, openingBoundary, projectionDirection);
            if (projection != null)
            {
                return new IsmTrimmedSurface3D(this, projection);
            }
            else
                return null;
        }

        public override string ToXml(int significantFigures)
        {
            StringBuilder builder = new StringBuilder();
            // Clamps precision to between 1 and 16 digits, so 20 becomes "G16" and 0 becomes "G1";
            // the invariant culture keeps the output readable by New(XmlReader).
            int digits = System.Math.Max(1, System.Math.Min(16, significantFigures));
            string nFormat = "G" + digits.ToString(CultureInfo.InvariantCulture);

            builder.Append("<EllipticalCylinderSurface3D ");
            builder.Append(string.Format("RAxisRadius=\"{0}\" ", RAxisRadius.ToString(nFormat, CultureInfo.InvariantCulture)));
            builder.Append(string.Format("SAxisRadius=\"{0}\" ", SAxisRadius.ToString(nFormat, CultureInfo.InvariantCulture)));
            builder.Append(">");
            // The coordinate system is nested as the element's only child, matching the read order
            // in New(XmlReader).
            builder.Append(m_coordinateSystem.ToXml(significantFigures));
            builder.Append("</EllipticalCylinderSurface3D>");
            return builder.ToString();
        }

        /// <summary>
        /// Get the elliptical cylinder surface as an XmlElement with the all the geometric properties.
        /// </summary>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            // Writes into rootNode itself rather than a new child: it adds the displayLabel
            // attribute to it, then one "double" element per radius, then a nested coordinate
            // system node.
            int digits = System.Math.Max(1, System.Math.Min(16, significantFigures));
            string nFormat = "G" + digits.ToString(CultureInfo.InvariantCulture);
            XmlElement ellipticalCylinderNode = rootNode;
            XmlAttribute ellipticalCylinderNodeAttr = xmlDoc.CreateAttribute("displayLabel");
            ellipticalCylinderNodeAttr.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "EllipticalCylinderSurface3D");
            ellipticalCylinderNode.Attributes.Append(ellipticalCylinderNodeAttr);

            string[] attributes = { "R Axis Radius", "S Axis Radius" };
            double[] values = { RAxisRadius, SAxisRadius };
            for (int i = 0; i < attributes.Length; i++)
            {
                string strValue = values[i].ToString(nFormat, CultureInfo.InvariantCulture);
                // The unit is appended only when one is given, with a separating space, for
                // example "2.5 m".
                if (!string.IsNullOrEmpty(userUnit))
                    strValue += " " + userUnit;
                XmlElement valueElement = xmlDoc.CreateElement("double");
                XmlAttribute valueElementAttr = xmlDoc.CreateAttribute("displayLabel");
                valueElementAttr.Value = attributes[i];
                valueElement.Attributes.Append(valueElementAttr);
                XmlText valueText = xmlDoc.CreateTextNode(strValue);
                valueElement.AppendChild(valueText);
                ellipticalCylinderNode.AppendChild(valueElement);
            }

            XmlElement coordinateSystemNode = xmlDoc.CreateElement("IsmCoordinateSystem3D");
            m_coordinateSystem.GetPropertyObjectTreeViewContent(xmlDoc, coordinateSystemNode, significantFigures, "Coordinate System", userUnit);
            ellipticalCylinderNode.AppendChild(coordinateSystemNode);
        }

        /// <summary>
        /// Only the segment's start point and start direction are passed, along with both radii and
        /// the stored coordinate system; the end point and the tolerance are not used.
        /// </summary>
        public override List<IsmPoint3D> IntersectLine(IsmLineSegment3D line, double tolerance)
        {
            // tolerance does not matter
            return IsmMath3D.GetLineIntersectionsWihtCylindricalSurface(line.StartPoint, line.StartDirection, m_rAxisRadius,
                                                                        m_sAxisRadius, m_coordinateSystem, false).ToList();
        }

        #region Explicit interface members

        // IIsmEllipticalCylinder3D methods.
        Api_4_0.IIsmCoordinateSystem3D Api_4_0.IIsmEllipticalCylinder3D.CoordinateSystem { get { return CoordinateSystem.Cast(); } }
        /// <summary>
        /// The Api_4_0 members forward to the public members, converting arguments with Cast and
        /// converting results back with Cast4.
        /// </summary>
        double Api_4_0.IIsmEllipticalCylinder3D.RAxisRadius { get { return RAxisRadius; } }
        double Api_4_0.IIsmEllipticalCylinder3D.SAxisRadius { get { return SAxisRadius; } }

        // IIsmSurface3D methods.
        Api_4_0.IIsmPoint3D Api_4_0.IIsmSurface3D.ClosestPoint(Api_4_0.IIsmPoint3D point) { return ClosestPoint(point.Cast()); }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmSurface3D.NormalVectorAt(Api_4_0.IIsmPoint3D point) { return NormalVectorAt(point.Cast()); }
        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) { return InGlobalCoordinates(coordinateSystem.Cast()).Cast4(); }
        Api_4_0.IsmSurface3DType Api_4_0.IIsmSurface3D.SurfaceType { get { return SurfaceType.Cast4(); } }
        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) { return InLocalCoordinates(coordinateSystem.Cast()).Cast4(); }
        bool Api_4_0.IIsmSurface3D.IsCurveOnSurface(Api_4_0.IIsmCurve3D curve, double tolerance) { return IsCurveOnSurface(curve.Cast(), tolerance); }
        bool Api_4_0.IIsmSurface3D.IsPointOnSurface(Api_4_0.IIsmPoint3D point, double tolerance) { return IsPointOnSurface(point.Cast(), tolerance); }
        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.Offset(Api_4_0.IIsmPoint3D distance) { return Offset(distance.Cast()).Cast4(); }

        // IIsmEllipticalCylinder3D methods.
        IIsmCoordinateSystem3D IIsmEllipticalCylinder3D.CoordinateSystem { get { return CoordinateSystem.Cast(); } }
        /// <summary>
        /// The current-API members forward the same way, using Cast5 for results; SurfaceType is
        /// returned as is because its type already matches.
        /// </summary>
        double IIsmEllipticalCylinder3D.RAxisRadius { get { return RAxisRadius; } }
        double IIsmEllipticalCylinder3D.SAxisRadius { get { return SAxisRadius; } }

        // IIsmSurface3D methods.
        IIsmPoint3D IIsmSurface3D.ClosestPoint(IIsmPoint3D point) { return ClosestPoint(point.Cast()); }
        IIsmPoint3D IIsmSurface3D.NormalVectorAt(IIsmPoint3D point) { return NormalVectorAt(point.Cast()); }
        IIsmSurface3D IIsmSurface3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem) { return InGlobalCoordinates(coordinateSystem.Cast()).Cast5(); }
        IsmSurface3DType IIsmSurface3D.SurfaceType { get { return SurfaceType; } }
        IIsmSurface3D IIsmSurface3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem) { return InLocalCoordinates(coordinateSystem.Cast()).Cast5(); }
        bool IIsmSurface3D.IsCurveOnSurface(IIsmCurve3D curve, double tolerance) { return IsCurveOnSurface(curve.Cast(), tolerance); }
        bool IIsmSurface3D.IsPointOnSurface(IIsmPoint3D point, double tolerance) { return IsPointOnSurface(point.Cast(), tolerance); }
        IIsmSurface3D IIsmSurface3D.Offset(IIsmPoint3D distance) { return Offset(distance.Cast()).Cast5(); }
        #endregion Explicit interface members
    }
}
