/*
 * Models a solid made by extruding a 2D base surface through a thickness inside a 3D coordinate
 * system, with a placement value. Instances come from the constructor, from a Group in the layout
 * CommonGeometry writes, or from XML in the layout ToXml writes. Both formats store the coordinate
 * system before the base surface, and the readers depend on that order. Scaling and coordinate
 * changes build new instances rather than changing fields. Explicit implementations for API
 * versions 3.0, 4.0 and 5.0 forward to the public members.
 */
using System;
using System.Linq;
using System.Text;
using Bentley.Structural.Ism.Api_5_0;
using System.Xml;
using Bentley.Collections;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using System.Globalization;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmSolidExtrusion3D : IsmSolid3D, 
        Api_3_0.IIsmSolidExtrusion3D,
        Api_4_0.IIsmSolidExtrusion3D,
        Api_5_0.IIsmSolidExtrusion3D
    {
        /// <summary>
        /// Assigned only in the constructor and exposed through read-only properties, so an
        /// instance's state never changes after construction.
        /// </summary>
        private IsmCoordinateSystem3D m_coordinateSystem;
        private IsmSurface2D m_baseSurface;
        private double m_thickness;
        private IsmExtrusionPlacement m_placement;

        public IsmSolidExtrusion3D(
            IsmCoordinateSystem3D coordinateSystem,
            IsmSurface2D baseSurface,
            double thickness,
            IsmExtrusionPlacement placement)
        {
            this.m_coordinateSystem = coordinateSystem;
            this.m_baseSurface = baseSurface;
            this.m_thickness = thickness;
            this.m_placement = placement;
        }

        /// <summary>
        /// Rebuilds a solid from a Group laid out by CommonGeometry: member 0 must be the
        /// coordinate system and member 1 the base surface. A member of another geometry type makes
        /// the explicit casts below throw InvalidCastException.
        /// </summary>
        public static IsmSolidExtrusion3D New(IGroup group)
        {
            IGeometry[] geoms = IsmGeometryHelper.ParseGroup(group);

            // The count is checked before the fixed indexing at 0 and 1 below, so a group with 1
            // or 3 members is rejected rather than misread.
            if (geoms.Length != 2)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain 2 items");
            }

            IsmCoordinateSystem3D coordinateSystem = (IsmCoordinateSystem3D)geoms[0].ToIsmGeometry();
            IsmSurface2D baseSurface = (IsmSurface2D)geoms[1].ToIsmGeometry();

            // The keys "Thickness" and "Placement" must match those added in CommonGeometry;
            // Thickness is unboxed as a double, so the stored value must be a boxed double.
            IReadAndRemoveNamedValues<object> namedData = group.ExtendedData;
            double thickness = (double)namedData["Thickness"];
            IsmExtrusionPlacement placement = (IsmExtrusionPlacement)namedData["Placement"];

            return new IsmSolidExtrusion3D(coordinateSystem, baseSurface, thickness, placement);
        }

        /// <summary>
        /// Parses a SolidExtrusion3D element whose thickness and placement are attributes and whose
        /// two child elements are the coordinate system followed by the base surface.
        /// </summary>
        public static IsmSolidExtrusion3D New(XmlReader reader)
        {
            IsmGeometric.CheckAtElementType(reader, "SolidExtrusion3D");
            // The attributes are read before ReadStartElement because that call moves the reader
            // off the start tag onto the child content. Invariant culture keeps "1.5" readable on
            // machines whose locale uses a comma decimal separator. A missing attribute passes
            // null, which double.Parse rejects with ArgumentNullException.
            double thickness = double.Parse(reader["thickness"], CultureInfo.InvariantCulture);
            // Parsing ignores case and also accepts a numeric string, matching the enum name that
            // ToXml writes.
            IsmExtrusionPlacement placment = (IsmExtrusionPlacement)Enum.Parse(typeof(IsmExtrusionPlacement), reader["placement"], true);
            reader.ReadStartElement();
            IsmCoordinateSystem3D coordinateSystem = IsmCoordinateSystem3D.New(reader);
            IsmSurface2D baseSurface = (IsmSurface2D)IsmGeometryParser.ParseXml(reader);
            // Consumes the closing tag so the caller's reader is left just past this element.
            reader.ReadEndElement();
            
            return new IsmSolidExtrusion3D(coordinateSystem, baseSurface, thickness, placment);
        }

        /// <summary>
        /// The member order, coordinate system then base surface, is the order New(IGroup) reads
        /// back. Placement is stored as an int, and the tag marks the group as this geometry type.
        /// </summary>
        public override IGeometry CommonGeometry()
        {
            Group result = new Group();
            result.AddMember(CoordinateSystem.CommonGeometry());
            result.AddMember(BaseSurface.CommonGeometry());
            IAddAndSetNamedValues<object> namedData = result.ExtendedDataValueSetter;
            namedData.Add("Thickness", this.Thickness);
            namedData.Add("Placement", (int)this.Placement);
            IsmGeometryHelper.AddIsmGeometryTag(result, "IsmSolidExtrusion3D");
            return result;
        }

        /// <summary>
        /// Returns the XML form, so significantFigures has the same effect as in ToXml.
        /// </summary>
        public override string UserString(int significantFigures)
        {
            return ToXml(significantFigures);
        }

        /// <summary>
        /// A null argument or another geometry type yields false through the as-cast. The
        /// coordinate system, surface and thickness are compared within the tolerances, while
        /// placement must match exactly. The &amp;&amp; chain stops at the first mismatch.
        /// </summary>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmSolidExtrusion3D otherObject = other as IsmSolidExtrusion3D;
            if (otherObject == null)
            {
                return false;
            }

            IsmCoordinateSystem3D cs = otherObject.CoordinateSystem;
            IsmSurface2D baseSurface = otherObject.BaseSurface;
            double thickness = otherObject.Thickness;
            IsmExtrusionPlacement placement = otherObject.Placement;

            return ((this.CoordinateSystem.Equals(cs, proportionalTolerance, absoluteTolerance)) &&
                    (this.BaseSurface.Equals(baseSurface, proportionalTolerance, absoluteTolerance)) &&
                    (IsmMath.DoubleEquals(this.Thickness, thickness, proportionalTolerance, absoluteTolerance)) &&
                    (this.Placement == placement));
        }

        public override string ToXml(int significantFigures)
        {
            // Clamps the precision to 1..16 for the thickness only: 0 becomes "G1", 20 becomes
            // "G16" and 6 gives "G6", which formats 0.123456789 as "0.123457". The unclamped value
            // is passed to the child ToXml calls.
            int requestedPrecision = Math.Max(1, Math.Min(16, significantFigures));
            string format = "G" + requestedPrecision.ToString(CultureInfo.InvariantCulture);

            StringBuilder result = new StringBuilder();
            result.Append("<SolidExtrusion3D ");
            result.Append(String.Format("thickness=\"{0}\" ", this.Thickness.ToString(format, CultureInfo.InvariantCulture)));
            // The enum name written here is what New(XmlReader) parses back.
            result.Append(String.Format("placement=\"{0}\" ", this.Placement.ToString()));
            result.Append(">");
            // Child elements are written in the order New(XmlReader) reads them: coordinate system
            // first, then base surface.
            result.Append(m_coordinateSystem.ToXml(significantFigures));
            result.Append(m_baseSurface.ToXml(significantFigures));
            result.Append("</SolidExtrusion3D>");

            return result.ToString();
        }

        /// <summary>
        /// Fills rootNode for a property tree view. It sets rootNode's display label, then appends
        /// a Thickness node, a Placement node, and one child node each for the coordinate system
        /// and the base surface.
        /// </summary>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            int requestedPrecision = Math.Max(1, Math.Min(16, significantFigures));
            string format = "G" + requestedPrecision.ToString(CultureInfo.InvariantCulture);

            XmlElement topNode = rootNode;
            XmlAttribute topNodeDisplayLabelAttr = xmlDoc.CreateAttribute("displayLabel");
            topNodeDisplayLabelAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "SolidExtrusion3D");
            topNode.Attributes.Append(topNodeDisplayLabelAttr);

            //Thickness
            string txt = Thickness.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
            // The unit is added only when supplied, so thickness 0.25 with unit "m" shows as "0.25
            // m", and with no unit as "0.25".
            if (!String.IsNullOrEmpty(userUnit))
                txt += " " + userUnit;
            XmlElement displayNode = xmlDoc.CreateElement("double");
            XmlAttribute displayNodeElemLabelAttrib = xmlDoc.CreateAttribute("displayLabel");
            displayNodeElemLabelAttrib.Value = "Thickness";
            displayNode.Attributes.Append(displayNodeElemLabelAttrib);
            XmlText displayNodeText = xmlDoc.CreateTextNode(txt);
            displayNode.AppendChild(displayNodeText);
            topNode.AppendChild(displayNode);

            //Placement
            XmlElement placementNode = xmlDoc.CreateElement("IsmExtrusionPlacement");
            XmlAttribute placementElemLabelAttrib = xmlDoc.CreateAttribute("displayLabel");
            placementElemLabelAttrib.Value = "Placement";
            placementNode.Attributes.Append(placementElemLabelAttrib);
            XmlText placementText = xmlDoc.CreateTextNode(Placement.ToString());
            placementNode.AppendChild(placementText);
            topNode.AppendChild(placementNode);

            // Each child element is filled by its own geometry, labelled "Coordinate System" and
            // "Base Surface", before being attached to the top node.
            XmlElement coordeNode = xmlDoc.CreateElement("IsmCoordinateSystem3D");
            XmlElement baseSurfaceNode = xmlDoc.CreateElement("IsmSurface2D");
            m_coordinateSystem.GetPropertyObjectTreeViewContent(xmlDoc, coordeNode, significantFigures, "Coordinate System", userUnit);
            m_baseSurface.GetPropertyObjectTreeViewContent(xmlDoc, baseSurfaceNode, significantFigures, "Base Surface", userUnit);
            topNode.AppendChild(coordeNode);
            topNode.AppendChild(baseSurfaceNode);
        }

        public override IsmSpace3DType SpaceType
        {
            get { return IsmSpace3DType.SolidExtrusion; }
        }

        /// <summary>
        /// These protected overrides let operations on the IsmSolid3D base reach the typed methods
        /// below, so both call paths give the same result.
        /// </summary>
        protected override IsmSolid3D Scaled_Solid(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        protected override IsmSolid3D InLocalCoordinates_Solid(IsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(coordinateSystem);
        }

        protected override IsmSolid3D InGlobalCoordinates_Solid(IsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(coordinateSystem);
        }

        public IsmCoordinateSystem3D CoordinateSystem
        {
            get { return m_coordinateSystem; }
        }

        public IsmSurface2D BaseSurface
        {
            get { return m_baseSurface; }
        }

        public double Thickness
        {
            get { return m_thickness; }
        }

        public IsmExtrusionPlacement Placement
        {
            get { return m_placement; }
        }

        /// <summary>
        /// Hides the base Offset to return the concrete type. The explicit cast throws
        /// InvalidCastException if base.Offset returns anything other than an IsmSolidExtrusion3D.
        /// </summary>
        public new IsmSolidExtrusion3D Offset(IsmPoint3D distance)
        {
            return (IsmSolidExtrusion3D)base.Offset(distance);
        }

        /// <summary>
        /// Only the coordinate system is re-expressed; the same base surface, thickness and
        /// placement are passed to the new instance.
        /// </summary>
        public IsmSolidExtrusion3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmCoordinateSystem3D cs = CoordinateSystem.InLocalCoordinates(coordinateSystem);
            return new IsmSolidExtrusion3D(cs, BaseSurface, Thickness, Placement);
        }

        public IsmSolidExtrusion3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmCoordinateSystem3D cs = CoordinateSystem.InGlobalCoordinates(coordinateSystem);
            return new IsmSolidExtrusion3D(cs, BaseSurface, Thickness, Placement);
        }

        /// <summary>
        /// The coordinate system, base surface and thickness are all scaled by the same factor, so
        /// thickness 0.2 with factor 10 becomes 2.0. Placement stays as it is, and the factor is
        /// not checked for zero or negative values here.
        /// </summary>
        public IsmSolidExtrusion3D Scaled(double scaleFactor)
        {
            IsmCoordinateSystem3D cs = CoordinateSystem.Scaled(scaleFactor);
            IsmSurface2D baseSurface = BaseSurface.Scaled(scaleFactor);
            double thickness = Thickness * scaleFactor;
            return new IsmSolidExtrusion3D(cs, baseSurface, thickness, Placement);
        }

        #region Api_3_0.IIsmSolidExtrusion3D Implementation
        /// <summary>
        /// Each explicit 3.0 member returns or calls the matching public member. The
        /// IsmSolidExtrusion3D results fit the version's interface return type because the class
        /// implements it.
        /// </summary>
        Api_3_0.IIsmCoordinateSystem3D Api_3_0.IIsmSolidExtrusion3D.CoordinateSystem
        {
            get { return this.CoordinateSystem; }
        }
        Api_3_0.IIsmSurface2D Api_3_0.IIsmSolidExtrusion3D.BaseSurface
        {
            get { return this.BaseSurface; }
        }
        double Api_3_0.IIsmSolidExtrusion3D.Thickness
        {
            get { return this.Thickness; }
        }
        Api_3_0.IsmExtrusionPlacement Api_3_0.IIsmSolidExtrusion3D.Placement
        {
            get { return SC.Cast3(this.Placement); }
        }
        Api_3_0.IIsmSolidExtrusion3D Api_3_0.IIsmSolidExtrusion3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }
        Api_3_0.IIsmSolidExtrusion3D Api_3_0.IIsmSolidExtrusion3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }
        Api_3_0.IIsmSolidExtrusion3D Api_3_0.IIsmSolidExtrusion3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        #endregion

        #region Api_4_0.IIsmSolidExtrusion3D Implementation
        /// <summary>
        /// The 4.0 members forward to the public members in the same way as the 3.0 block.
        /// </summary>
        Api_4_0.IIsmCoordinateSystem3D Api_4_0.IIsmSolidExtrusion3D.CoordinateSystem
        {
            get { return this.CoordinateSystem; }
        }
        Api_4_0.IIsmSurface2D Api_4_0.IIsmSolidExtrusion3D.BaseSurface
        {
            get { return this.BaseSurface; }
        }
        double Api_4_0.IIsmSolidExtrusion3D.Thickness
        {
            get { return this.Thickness; }
        }
        Api_4_0.IsmExtrusionPlacement Api_4_0.IIsmSolidExtrusion3D.Placement
        {
            get { return SC.Cast4(this.Placement); }
        }
        Api_4_0.IIsmSolidExtrusion3D Api_4_0.IIsmSolidExtrusion3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }
        Api_4_0.IIsmSolidExtrusion3D Api_4_0.IIsmSolidExtrusion3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }
        Api_4_0.IIsmSolidExtrusion3D Api_4_0.IIsmSolidExtrusion3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        #endregion

        #region Api_5_0.IIsmSolidExtrusion3D Implementation
        /// <summary>
        /// The 5.0 members forward to the public members in the same way as the 3.0 and 4.0 blocks.
        /// </summary>
        Api_5_0.IIsmCoordinateSystem3D Api_5_0.IIsmSolidExtrusion3D.CoordinateSystem
        {
            get { return this.CoordinateSystem; }
        }
        Api_5_0.IIsmSurface2D Api_5_0.IIsmSolidExtrusion3D.BaseSurface
        {
            get { return this.BaseSurface; }
        }
        double Api_5_0.IIsmSolidExtrusion3D.Thickness
        {
            get { return this.Thickness; }
        }
        Api_5_0.IsmExtrusionPlacement Api_5_0.IIsmSolidExtrusion3D.Placement
        {
            get { return SC.Cast5(this.Placement); }
        }
        Api_5_0.IIsmSolidExtrusion3D Api_5_0.IIsmSolidExtrusion3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }
        Api_5_0.IIsmSolidExtrusion3D Api_5_0.IIsmSolidExtrusion3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }
        Api_5_0.IIsmSolidExtrusion3D Api_5_0.IIsmSolidExtrusion3D.Offset(Api_5_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        #endregion
    }
}
