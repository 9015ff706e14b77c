using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Bentley.Collections;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Api = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;
// ReSharper disable UseObjectOrCollectionInitializer

namespace Bentley.Structural.Ism.ApiImp
    {
    ///<summary>Implementation of IsmCylinder3D.</summary>
    ///<seealso cref="IIsmGeometric"/>
    ///<seealso cref="IIsmGeometric3D"/>
    ///<seealso cref="IIsmSurface3D"/>
    ///<seealso cref="IIsmCylinder3D"/>
    public class IsmCylinder3D : IsmSurface3D, Api_4_0.IIsmCylinder3D, Api_4_0.IIsmSurface3D, Api5.IIsmCylinder3D, Api5.IIsmSurface3D
        {
        private IsmCoordinateSystem3D m_coordinateSystem;
        private double m_radius;

        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="coordinateSystem">The cylinder centerline coordinate system</param>
        ///<param name="radius">The radius of the cylinder</param>
        ///<exception cref="T:System.ArgumentNullException">if coordinateSystem is null</exception>
        ///<exception cref="T:System.ArgumentOutOfRangeException">if radius is less than or equal to zero.</exception>
        public IsmCylinder3D(IsmCoordinateSystem3D coordinateSystem, double radius)
            {
            IsmExceptionHelper.CheckForNullArgument(coordinateSystem, "coordinateSystem");
            if (radius <= 0)
                IsmExceptionHelper.ThrowArgumentInvalid("radius", "Cylinder radius must be greater than zero.");

            // Normalizing here makes the stored origin independent of where along the axis the
            // caller placed it. Two cylinders built from origins at different points on the same
            // axis therefore hold equal coordinate systems, which Equals relies on.
            m_coordinateSystem = IsmCylinderSurfaceCalc.CalculateCoordinateSystem(coordinateSystem);
            m_radius = radius;
            }

        ///<summary>
        ///Create an IsmCylinder3D from a common geometry group.
        ///</summary>
        ///<param name="group">The group holding the coordinate system, with the radius as extended data.</param>
        ///<returns>An IsmCylinder3D</returns>
        public static IsmCylinder3D New(IGroup group)
            {
            IGeometry[] coordinateSystems = IsmGeometryHelper.ParseGroup(group);
            // A group produced by CommonGeometry holds only the coordinate system, so any other
            // member count is treated as invalid input.
            if (coordinateSystems.Length != 1)
                IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain one coordinate system");

            IsmCoordinateSystem3D coordinateSystem = IsmCoordinateSystem3D.New(coordinateSystems[0] as IGroup);
            // The radius comes from the "radius" extended data key that CommonGeometry writes. The
            // value must be boxed as a double, or this cast throws.
            double radius = (double)group.ExtendedData["radius"];
            return new IsmCylinder3D(coordinateSystem, radius);
            }

        ///<summary>
        ///Create an IsmCylinder3D from an Xml reader.
        ///</summary>
        ///<param name="reader">XmlReader</param>
        ///<returns>IsmCylinder3D</returns>
        /// <exception cref="InvalidOperationException">Not at expected element type.</exception>
        public static IsmCylinder3D New(XmlReader reader)
            {
            // The attribute must be read before ReadStartElement moves the reader past the start
            // tag, because the reader's attributes are no longer available after that.
            CheckAtElementType(reader, "CylinderSurface3D");

            // The invariant culture matches the format that ToXml writes.
            double radius = double.Parse(reader["radius"], CultureInfo.InvariantCulture);
            reader.ReadStartElement();
            IsmCoordinateSystem3D coordinateSystem = IsmCoordinateSystem3D.New(reader);
            reader.ReadEndElement();
            return new IsmCylinder3D(coordinateSystem, radius);
            }

        ///<summary>
        ///Get the cylinder coordinate system.
        ///The origin is the point on the cylinder axis closest to the global origin and
        ///the T axis is the direction of the cylinder axis.
        /// </summary>
        public IsmCoordinateSystem3D CoordinateSystem
            {
            get { return m_coordinateSystem; }
            }

        ///<summary>
        ///Cylinder radius.
        ///</summary>
        public double Radius
            {
            get { return m_radius; }
            }

        ///<summary>
        ///Get the cylinder Centerline.
        ///The Centerline runs from the origin of the CoordinateSystem along its T-axis.
        /// </summary>
        public IsmLineSegment3D CylinderAxis
            {
            get
                {
                IsmPoint3D start = m_coordinateSystem.Origin;
                // The segment has the length of the TAxis vector. Callers use it for line distance
                // and closest-line-point queries, so points beyond its ends are still measured
                // against the axis line.
                IsmPoint3D end = start.Plus(m_coordinateSystem.TAxis);
                return new IsmLineSegment3D(start, end);
                }
            }

        ///<summary>
        ///Get the surface type.
        ///This is always IsmSurfaceType.Cylinder3D for the IsmCylinderSurface class.
        ///</summary>
        public override Api5.IsmSurface3DType SurfaceType
            {
            get { return Api5.IsmSurface3DType.Cylinder; }
            }

        ///<summary>
        ///Is the surface planar
        ///Always false.
        ///</summary>
        public override bool IsPlanar
            {
            get { return false; }
            }

        ///<summary>
        ///Compute the closest point on the surface, given a point.
        ///Tolerance = the length tolerance.
        ///</summary>
        ///<param name="point">The point</param>
        /// <returns>Point on surface closest to "point" or null if all points within length tolerance.</returns>
        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
            {
            IsmPoint3D centerline_closest_point = CylinderAxis.ClosestLinePoint(point);
            // A point on the axis has no unique nearest surface point, because every direction is
            // equally close. Within length tolerance the method returns null, and callers must
            // handle that before using the result.
            if (centerline_closest_point.Distance(point) < IsmTolerances.LengthTolerance)
                return null; 

            // The unit radial direction from the axis is scaled to the radius. For example, an
            // axis along Z through the origin with radius 2 maps point (3,0,5) to (2,0,5).
            IsmPoint3D u = (point.Minus(centerline_closest_point)).UnitVector();
            IsmPoint3D v = u.Times(m_radius);
            return centerline_closest_point.Offset(v);
            }

        ///<summary>
        ///Compute the unit normal vector, given a point.
        ///Tolerance = the length tolerance.
        ///</summary>
        ///<param name="point">The point</param>
        /// <returns>The unit vector or null if all points within LengthTolerance.</returns>
        public override IsmPoint3D NormalVectorAt(IsmPoint3D point)
            {
            IsmPoint3D centreline_closest_point = CylinderAxis.ClosestLinePoint(point);
            // The same degenerate case as ClosestPoint applies here. On the axis the radial
            // direction is undefined, so null is returned rather than a zero or arbitrary vector.
            if (centreline_closest_point.Distance(point) < IsmTolerances.LengthTolerance)
                return null;

            IsmPoint3D normal = point.Minus(centreline_closest_point);
            normal = normal.UnitVector();
            return normal;
            }

        ///<summary>
        ///Compute the normal distance of a point from the surface.
        ///Returns a positive distance is the point is situated on the "outside" of the surface,
        ///a negative distance is the point is situated on the "inside" of the surface.
        ///ON the surface returns zero.
        ///Tolerance = the Length tolerance
        ///</summary>
        ///<param name="point">The point to measure from.</param>
        /// <returns>The normal distance to surface.</returns>
        public override double SignedDistanceFromPoint(IsmPoint3D point)
            {
            // Distance is measured to the infinite axis line, not the finite CylinderAxis segment,
            // so the cylinder has no ends. For example, with radius 2, a point 3 from the axis
            // gives +1 and a point 0.5 from the axis gives -1.5.
            double distance = CylinderAxis.DistanceFromLine(point);
            return distance - m_radius;
            }

        ///<summary>
        ///Is a the point ON the surface (within the specified tolerance).
        ///</summary>
        ///<param name="point">The point</param>
        ///<param name="tolerance">The tolerance</param>
        ///<returns>
        ///TRUE if the point within "tolerance" of the cylinder surface.
        ///</returns>
        public override bool IsPointOnSurface(IsmPoint3D point, double tolerance)
            {
            double distance = CylinderAxis.DistanceFromLine(point);
            // The test is a strict less-than, so a point exactly "tolerance" away counts as off
            // the surface.
            return Math.Abs(distance - m_radius) < tolerance;
            }

        ///<summary>
        ///Is a Curve ON the surface.
        ///</summary>
        ///<param name="curve">The curve</param>
        ///<param name="tolerance">The tolerance</param>
        ///<returns>
        ///TRUE if every point of the faceted curve is within twice "tolerance" of the surface.
        ///</returns>
        public override bool IsCurveOnSurface(IsmCurve3D curve, double tolerance)
            {
            // Faceting the curve at "tolerance" lets facet vertices deviate from the true curve.
            // The per-point check below therefore allows twice the tolerance so that faceting
            // error alone does not reject a curve.
            IsmPolyline3D pl = curve.ToPolyline(tolerance);
            foreach (IsmPoint3D point in pl.ControlPoints())
                {
                if (!IsPointOnSurface(point, 2 * tolerance))
                    return false;
                }
            return true;
            }

        ///<summary>
        /// Construct a new surface offset from this surface.
        ///</summary>
        ///<param name="distance">The distance to offset from this surface.</param>
        ///<returns>The new offset surface.</returns>
        public override IsmSurface3D Offset(IsmPoint3D distance)
            {
            // Only the origin moves and the axes are kept, so the result is a translation of the
            // cylinder and not a radial (parallel) offset. The constructor then re-normalizes the
            // moved origin onto the axis point nearest the global origin.
            IsmPoint3D offsetOrigin = m_coordinateSystem.Origin.Offset(distance);
            IsmCoordinateSystem3D newCoordinateSystem = new IsmCoordinateSystem3D(offsetOrigin, m_coordinateSystem.Axes);
            return new IsmCylinder3D(newCoordinateSystem, m_radius);
            }

        ///<summary>
        ///Transform to cylinder to global coordinates.
        ///</summary>
        ///<param name="coordinateSystem">The coordinate system to transform from.</param>
        ///<returns>The surface</returns>
        public override IsmSurface3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
            {
            IsmCoordinateSystem3D global = coordinateSystem.InGlobalCoordinates(m_coordinateSystem);
            return new IsmCylinder3D(global, m_radius);
            }

        ///<summary>
        ///Transform to cylinder to local coordinates.
        ///</summary>
        ///<param name="coordinateSystem">The coordinate system to transform to.</param>
        ///<returns>The surface</returns>
        public override IsmSurface3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
            {
            IsmCoordinateSystem3D local = m_coordinateSystem.InLocalCoordinates(coordinateSystem);
            return new IsmCylinder3D(local, m_radius);
            }

        ///<summary>
        ///Compute a surface "scaled" about the global origin.
        ///NOTE: The entire surface is scaled and not just the "definition points".
        ///</summary>
        ///<param name="scaleFactor">The Scaling factor.</param>
        // ReSharper disable once InconsistentNaming
        public override IsmSurface3D Scaled_Surface(double scaleFactor)
            {
            // Zero or negative factors are rejected because they would produce a radius of zero or
            // less, which the constructor also refuses.
            if (scaleFactor <= 0.0)
                IsmExceptionHelper.ThrowArgumentInvalid("scaleFactor", "scaleFactor must be greater than zero");
            // Scaling about the global origin moves the axis origin and multiplies the radius. The
            // axis directions are unchanged. For example, a factor of 2 turns origin (1,0,0) with
            // radius 3 into origin (2,0,0) with radius 6.
            IsmPoint3D origin = m_coordinateSystem.Origin.Scaled(scaleFactor);
            IsmCoordinateSystem3D newCoordinateSystem = new IsmCoordinateSystem3D(origin, m_coordinateSystem.Axes);
            return new IsmCylinder3D(newCoordinateSystem, m_radius * scaleFactor);
            }

        ///<summary>
        ///Return a boolean indicating if this surface "equals" another surface.
        ///</summary>
        ///<param name="other">The other surface </param>
        ///<param name="proportionalTolerance">Proportional Tolerance</param>
        ///<param name="absoluteTolerance">Absolute tolerance</param>
        ///<returns>Returns True if the surface are "coincident" - false otherwise.</returns>
        public override bool Equals(IsmSurface3D other, double proportionalTolerance, double absoluteTolerance)
            {
            IsmCylinder3D otherCylinder = other as IsmCylinder3D;
            if (otherCylinder == null)
                return false;

            // Comparing coordinate systems is meaningful only because every instance stores its
            // origin normalized to the axis point nearest the global origin.
            if (!m_coordinateSystem.Equals(otherCylinder.CoordinateSystem, proportionalTolerance, absoluteTolerance))
                return false;

            if (!IsmMath.DoubleEquals(m_radius, otherCylinder.Radius, proportionalTolerance, absoluteTolerance))
                return false;
            return true;
            }

        ///<summary>
        ///Convert the ISM type to generic "IGeometry" type.
        ///Returns a Bentley.Geometry.Common.Group holding the coordinate system, with the radius
        ///as extended data, tagged "IsmCylinder3D".
        ///</summary>
        public override IGeometry CommonGeometry()
            {
            Group retVal = new Group();
            // New(IGroup) expects exactly one member, which is this coordinate system, and reads
            // the radius back from the "radius" extended data key. Adding members here or renaming
            // the key breaks round-tripping.
            retVal.AddMember(m_coordinateSystem.CommonGeometry());

            retVal.ExtendedDataValueSetter["radius"] = m_radius;

            IsmGeometryHelper.AddIsmGeometryTag(retVal, "IsmCylinder3D");
            return retVal;
            }

        ///<summary>
        ///Create XML representation.
        ///</summary>
        ///<param name="significantFigures">The number of significant figures to utilize for output.</param>
        /// <returns>The XML string.</returns>
        public override string ToXml(int significantFigures)
            {
            StringBuilder b = new StringBuilder();

            // Significant figures are clamped to between 1 and 16 so the "G" format string stays
            // valid. For example, 0 becomes "G1" and 20 becomes "G16".
            int sigFig = (int)Math.Max(Math.Min(significantFigures, 16), 1);
            string fmtDouble = "G" + sigFig.ToString(CultureInfo.InvariantCulture);
            b.Append("<CylinderSurface3D ");
            // The invariant culture keeps the decimal point a '.', which New(XmlReader) relies on
            // when it parses with the same culture.
            b.Append(string.Format("radius=\"{0}\" ", Radius.ToString(fmtDouble, CultureInfo.InvariantCulture)));
            b.Append(">");
            // The coordinate system is written as the only child element. New(XmlReader) reads
            // exactly one child between the start and end tags, so the element layout must stay in
            // step with it.
            b.Append(m_coordinateSystem.ToXml(significantFigures));
            b.Append("</CylinderSurface3D>");
            return b.ToString();
            }

        ///<summary>
        ///Populate a TreeViewContent XML element with details from this object.
        ///</summary>
        ///<param name="xmlDoc">The XmlDocument</param>
        ///<param name="rootNode">The root node</param>
        ///<param name="significantFigures">The number of significant figures to utilize for output.</param>
        ///<param name="nameOverride">Name to use instead of class name</param>
        ///<param name="userUnit">Length unit string, eg "metres" or "feet"</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc,
                                                              XmlElement rootNode,
                                                              int significantFigures,
                                                              string nameOverride,
                                                              string userUnit)
            {
            int sigFig = (int)Math.Max(Math.Min(significantFigures, 16), 1);
            string fmtDouble = "G" + sigFig.ToString(CultureInfo.InvariantCulture);

            // Content is written into the caller's node and not into a new child node, so the
            // label and children are added to rootNode itself.
            XmlElement surfaceNode = rootNode; // use input node for root.

            XmlAttribute surfaceLabel = xmlDoc.CreateAttribute("displayLabel");
            surfaceLabel.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "CylinderSurface3D");
            surfaceNode.Attributes.Append(surfaceLabel);

            // Radius.
            string r = Radius.ToString(fmtDouble, CultureInfo.InvariantCulture);
            // The unit suffix appears only in the display text, for example "2.5 metres". With a
            // null or empty unit, the bare number is shown.
            if (!string.IsNullOrEmpty(userUnit))
                r += " " + userUnit;
            XmlElement radiusNode = xmlDoc.CreateElement("double");
            XmlAttribute radiusLabel = xmlDoc.CreateAttribute("displayLabel");
            radiusLabel.Value = "Radius";
            radiusNode.Attributes.Append(radiusLabel);
            XmlText radiusText = xmlDoc.CreateTextNode(r);
            radiusNode.AppendChild(radiusText);
            surfaceNode.AppendChild(radiusNode);

            // Recursive call.
            XmlElement csNode = xmlDoc.CreateElement("IsmCoordinateSystem3D");
            // The coordinate system writes into its own child element under the fixed label
            // "Coordinate System". It receives the unclamped significant figures and applies its
            // own handling.
            m_coordinateSystem.GetPropertyObjectTreeViewContent(xmlDoc, csNode, significantFigures, "Coordinate System", userUnit);
            surfaceNode.AppendChild(csNode);
            }

        //--------------------------------------------------------------------------------------
        // Openings and line intersections.
        //--------------------------------------------------------------------------------------

        ///<summary>
        ///Create an opening within a surface by projecting the opening onto the surface.
        ///</summary>
        ///<param name="openingBoundary">The opening boundary to be projected normal to this cylinder surface.</param>
        ///<returns>The trimmed surface</returns>
        public override IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary)
            {
            // A null direction requests projection normal to the cylinder. If no projected curve
            // can be formed, null is returned and no trimmed surface is created.
            IsmCurve3D openingCurveOnCylinder = IsmMath3D.GetCurveProjectionOnCylindricalSurface(this, openingBoundary, null);
            if (openingCurveOnCylinder == null)
                return null;

            return new IsmTrimmedSurface3D(this, openingCurveOnCylinder);
            }

        ///<summary>
        ///Create an opening within a surface by projecting the opening in a given direction.
        ///</summary>
        ///<param name="openingBoundary">The opening boundary to be projected onto this cylinder surface.</param>
        ///<param name="projectionDirection">The direction of the projection.</param>
        ///<returns>The trimmed surface</returns>
        public override IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary, IsmPoint3D projectionDirection)
            {
            IsmCurve3D openingCurveOnCylinder = IsmMath3D.GetCurveProjectionOnCylindricalSurface(this, openingBoundary, projectionDirection);
            if (openingCurveOnCylinder == null)
                return null;

            return new IsmTrimmedSurface3D(this, openingCurveOnCylinder);
            }

        ///<summary>
        ///Get a list of points describing the intersection of the specifed line and this surface.
        ///</summary>
        ///<param name="line">The line to intersect</param>
        ///<param name="tolerance">The tolerance to utilize for orthogonal snapping</param>
        ///<returns>A list of points describing the intersection. If no intersection, the list is empty.</returns>
        public override List<IsmPoint3D> IntersectLine(IsmLineSegment3D line, double tolerance)
            {
            // The radius is passed twice, and the final argument is false. The tolerance parameter
            // is not used in this computation.
            return IsmMath3D.GetLineIntersectionsWihtCylindricalSurface(line.StartPoint, line.StartDirection, Radius, Radius, m_coordinateSystem, false).ToList();
            }

        //--------------------------------------------------------------------------------------
        // Explicit Api_4_0.IIsmCylinder3D Interface Methods.
        // NOTE: Parameter/index validation is performed by internal objects.
        //--------------------------------------------------------------------------------------

        Api_4_0.IsmSurface3DType Api_4_0.IIsmSurface3D.SurfaceType
            {
            get { return SC.Cast4(SurfaceType); }
            }

        //--------------------------------------------------------------------------------------
        // Explicit Api_4_0.IIsmCylinder3D methods.
        //--------------------------------------------------------------------------------------

        Api_4_0.IIsmCoordinateSystem3D Api_4_0.IIsmCylinder3D.CoordinateSystem
            {
            get { return CoordinateSystem; }
            }

        double Api_4_0.IIsmCylinder3D.Radius
            {
            get { return Radius; }
            }

        //--------------------------------------------------------------------------------------
        // Explicit Api_4_0.IIsmSurface3D methods, that utilize the "Api_4_0.IIsmPoint3D" interface.
        // NOTE: Parameter/index validation is performed by internal objects.
        //--------------------------------------------------------------------------------------

        Api_4_0.IIsmPoint3D Api_4_0.IIsmSurface3D.ClosestPoint(Api_4_0.IIsmPoint3D point)
            {
            return ClosestPoint(SC.Cast(point));
            }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmSurface3D.NormalVectorAt(Api_4_0.IIsmPoint3D point)
            {
            return NormalVectorAt(SC.Cast(point));
            }

        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return SC.Cast4(InGlobalCoordinates(SC.Cast(coordinateSystem)));
            }

        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return SC.Cast4(InLocalCoordinates(SC.Cast(coordinateSystem)));
            }

        bool Api_4_0.IIsmSurface3D.IsCurveOnSurface(Api_4_0.IIsmCurve3D curve, double tolerance)
            {
            return IsCurveOnSurface(SC.Cast(curve), tolerance);
            }

        bool Api_4_0.IIsmSurface3D.IsPointOnSurface(Api_4_0.IIsmPoint3D point, double tolerance)
            {
            return IsPointOnSurface(SC.Cast(point), tolerance);
            }

        Api_4_0.IIsmSurface3D Api_4_0.IIsmSurface3D.Offset(Api_4_0.IIsmPoint3D distance)
            {
            return SC.Cast4(Offset(SC.Cast(distance)));
            }

        //--------------------------------------------------------------------------------------
        // Explicit Api_5_0.IIsmCylinder3D Interface Methods.
        // NOTE: Parameter/index validation is performed by internal objects.
        //--------------------------------------------------------------------------------------

        Api5.IsmSurface3DType Api5.IIsmSurface3D.SurfaceType
            {
            get { return SurfaceType; }
            }

        //--------------------------------------------------------------------------------------
        // Explicit Api_5_0.IIsmCylinder3D methods.
        //--------------------------------------------------------------------------------------

        Api5.IIsmCoordinateSystem3D Api5.IIsmCylinder3D.CoordinateSystem
            {
            get { return CoordinateSystem; }
            }

        double Api5.IIsmCylinder3D.Radius
            {
            get { return Radius; }
            }

        //--------------------------------------------------------------------------------------
        // Explicit Api_5_0.IIsmSurface3D methods, that utilize the "Api_5_0.IIsmPoint3D" interface.
        // NOTE: Parameter/index validation is performed by internal objects.
        //--------------------------------------------------------------------------------------

        Api5.IIsmPoint3D Api5.IIsmSurface3D.ClosestPoint(Api5.IIsmPoint3D point)
            {
            return ClosestPoint(SC.Cast(point));
            }

        Api5.IIsmPoint3D Api5.IIsmSurface3D.NormalVectorAt(Api5.IIsmPoint3D point)
            {
            return NormalVectorAt(SC.Cast(point));
            }

        Api5.IIsmSurface3D Api5.IIsmSurface3D.InGlobalCoordinates(Api5.IIsmCoordinateSystem3D coordinateSystem)
            {
            return SC.Cast5(InGlobalCoordinates(SC.Cast(coordinateSystem)));
            }

        Api5.IIsmSurface3D Api5.IIsmSurface3D.InLocalCoordinates(Api5.IIsmCoordinateSystem3D coordinateSystem)
            {
            return SC.Cast5(InLocalCoordinates(SC.Cast(coordinateSystem)));
            }

        bool Api5.IIsmSurface3D.IsCurveOnSurface(Api5.IIsmCurve3D curve, double tolerance)
            {
            return IsCurveOnSurface(SC.Cast(curve), tolerance);
            }

        bool Api5.IIsmSurface3D.IsPointOnSurface(Api5.IIsmPoint3D point, double tolerance)
            {
            return IsPointOnSurface(SC.Cast(point), tolerance);
            }

        Api5.IIsmSurface3D Api5.IIsmSurface3D.Offset(Api5.IIsmPoint3D distance)
            {
            return SC.Cast5(Offset(SC.Cast(distance)));
            }
        }
    }

// ReSharper restore UseObjectOrCollectionInitializer
