using System.Xml;
using System.Text;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_3_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// This class represents the Intersection of two 3D spaces.
    /// </summary>
    public class IsmVolumeIntersection3D : IsmVolume3D,
                                           IIsmVolumeIntersection3D,
                                           Api_4_0.IIsmVolumeIntersection3D,
                                           Api_5_0.IIsmVolumeIntersection3D
        {
        /// <summary>
        /// First operand.
        /// </summary>
        private IsmVolume3D m_firstOperand;

        /// <summary>
        /// Second operand.
        /// </summary>
        private IsmSpace3D  m_secondOperand;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="firstOperand">The first operand.</param>
        /// <param name="secondOperand">The second operand.</param>
        public IsmVolumeIntersection3D (IsmVolume3D firstOperand, IsmSpace3D secondOperand )
            {
            // The first operand is always a volume, while the second may be any 3D space. Neither
            // is checked for null, and the instances are shared rather than copied.
            m_firstOperand  = firstOperand;
            m_secondOperand = secondOperand;
            }

        /// <summary>
        /// Static factory function from an operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>The new non-parametric volume.</returns>
        public static IsmVolumeIntersection3D New (IOperation operation)
            {
            // get the geometry members
            IGeometry[] geometries = IsmGeometryHelper.ParseOperation (operation);
            // Exactly two members are required, with the first read as the volume and the second
            // as the space. Any other count throws before any member is converted.
            if (geometries.Length != 2)
                IsmExceptionHelper.ThrowArgumentInvalid("operation", "The operation must contain 2 items");

            // create new object
            IsmVolume3D firstOperand  = (IsmVolume3D)IsmGeometryHelper.ToIsmGeometry (geometries[0]);
            // A non-volume first member makes the cast on the line above throw
            // InvalidCastException. A second member that is not an IsmSpace3D makes this cast
            // throw.
            IsmSpace3D  secondOperand = (IsmSpace3D) IsmGeometryHelper.ToIsmGeometry (geometries[1]);
            return new IsmVolumeIntersection3D (firstOperand, secondOperand);
            }

        /// <summary>
        /// Static factory function from an XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <returns>The new non-parametric volume.</returns>
        public static IsmVolumeIntersection3D New (XmlReader reader)
            {
            // check element type
            IsmGeometric.CheckAtElementType (reader, "VolumeIntersection3D");

            // move to outer element
            reader.ReadStartElement ();

            // create new object
            IsmVolume3D firstOperand  = (IsmVolume3D)IsmGeometryParser.ParseXml (reader);
            // The operands are read in document order, with the volume first and the space second.
            // This matches the order written by ToXml.
            IsmSpace3D  secondOperand = (IsmSpace3D) IsmGeometryParser.ParseXml (reader);
            // This consumes the closing VolumeIntersection3D tag, which leaves the reader
            // positioned after this element for the caller.
            reader.ReadEndElement ();
            return new IsmVolumeIntersection3D (firstOperand, secondOperand);
            }

        /// <summary>
        /// Returns the associated common geometry.
        /// </summary>
        /// <returns>The associated common geometry.</returns>
        public override IGeometry CommonGeometry ()
            {
            // The member order of the operation matters because New(IOperation) reads member 0 as
            // the volume and member 1 as the space.
            Operation operation = new Operation ();
            operation.SetName ("Intersection");
            operation.AddMember (FirstOperand.CommonGeometry ());
            operation.AddMember (SecondOperand.CommonGeometry ());
            // The tag records the ISM type on the common geometry, which lets the operation be
            // recognised as this class when it is converted back.
            IsmGeometryHelper.AddIsmGeometryTag (operation, "IsmVolumeIntersection3D");
            return operation;
            }

        /// <summary>
        /// Returns a description of this object.  It is used by IGeometry.
        /// </summary>
        /// <returns>The user string for this object.</returns>
        public override string UserString (int significantFigures)
            {
            // The user string is the same XML that ToXml produces, so it also carries the nested
            // operand XML.
            return ToXml (significantFigures);
            }

        /// <summary>
        /// Returns true if the object is equal to this object
        /// </summary>
        /// <param name="other">The other (compared) object.</param>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
            {
            // A null other, or any other geometry type, compares unequal. This includes a
            // difference that has the same operands.
            IsmVolumeIntersection3D geometry = other as IsmVolumeIntersection3D;
            if (geometry == null)
                return false;

            // match if either the operands match individually
            IsmSpace3D otherFirstOperand  = geometry.FirstOperand;
            IsmSpace3D otherSecondOperand = geometry.SecondOperand;
            // Intersection is commutative, so a match with the operands in either order counts as
            // equal. For example, A∩B equals B∩A within tolerance. The comparison calls
            // FirstOperand.Equals in both branches, so FirstOperand must not be null.
            return 
            (
            (FirstOperand.Equals (otherFirstOperand, proportionalTolerance, absoluteTolerance) && SecondOperand.Equals (otherSecondOperand, proportionalTolerance, absoluteTolerance))
            || 
            (FirstOperand.Equals (otherSecondOperand, proportionalTolerance, absoluteTolerance) && SecondOperand.Equals (otherFirstOperand, proportionalTolerance, absoluteTolerance))
            )
            ;
            }

        /// <summary>
        /// Returns a Xml representation of this object.
        /// </summary>
        /// <returns>A Xml representation of this object.</returns>
        public override string ToXml (int significantFigures)
            {
            StringBuilder sb = new StringBuilder();
            sb.Append ("<VolumeIntersection3D>");
            // The first operand is written before the second. New(XmlReader) relies on this order
            // to cast the first child to IsmVolume3D.
            sb.Append (this.m_firstOperand.ToXml (significantFigures));
            sb.Append (this.m_secondOperand.ToXml (significantFigures));
            sb.Append ("</VolumeIntersection3D>");
            return sb.ToString ();
            }

        /// <summary>
        /// Gets the PropertyObject tree view content for this geometric object
        /// </summary>
        /// <param name="xmlDoc">The XmlDocument.</param>
        /// <param name="rootNode">The root XML node.</param>
        /// <param name="significantFigures">The number of significant figures.</param>
        /// <param name="nameOverride">The node name override.</param>
        /// <param name="userUnit">The user unit.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
            {
            XmlElement tvcNode       = rootNode;
            XmlAttribute displayAttr = xmlDoc.CreateAttribute("displayLabel");
            // When no nameOverride is given, the label falls back to the element name
            // VolumeIntersection3D, depending on how FormatTreeViewContentNodeDisplayLabel treats
            // it.
            displayAttr.Value        = FormatTreeViewContentNodeDisplayLabel(nameOverride, "VolumeIntersection3D");
            tvcNode.Attributes.Append(displayAttr);

            // the two operands
            XmlElement firstOp  = xmlDoc.CreateElement("IsmVolume3D");
            XmlElement secondOp = xmlDoc.CreateElement("IsmVolume3D");
            // Each operand fills its own child element under a fixed label. The children are
            // attached only after both have been filled.
            m_firstOperand.GetPropertyObjectTreeViewContent (xmlDoc, firstOp, significantFigures, @"First Operand", userUnit);
            m_secondOperand.GetPropertyObjectTreeViewContent(xmlDoc, secondOp, significantFigures, @"Second Operand", userUnit);
            tvcNode.AppendChild(firstOp);
            tvcNode.AppendChild(secondOp);
            }

        /// <summary>
        /// Returns the space type.
        /// </summary>
        public override Api_5_0.IsmSpace3DType SpaceType
            {
            get 
                {
                // The space type lets callers tell the operation kind apart without a type test.
                return Api_5_0.IsmSpace3DType.VolumeIntersection;
                }
            }

        #region "Protected API_3_0 virtual (overriden by base)"

        /// <summary>
        /// Inside this class, Scaled resolves to the IsmVolumeIntersection3D overload declared
        /// below. That overload builds a new intersection, so the call does not loop back into
        /// Scaled_Volume.
        /// </summary>
        protected override IsmVolume3D Scaled_Volume (double scaleFactor)
            {
            return Scaled (scaleFactor);
            }

        /// <summary>
        /// This resolves to this class's InLocalCoordinates, which transforms both operands.
        /// </summary>
        protected override IsmVolume3D InLocalCoordinates_Volume (IsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (coordinateSystem);
            }

        /// <summary>
        /// This resolves to this class's InGlobalCoordinates, which transforms both operands.
        /// </summary>
        protected override IsmVolume3D InGlobalCoordinates_Volume (IsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (coordinateSystem);
            }

        #endregion

        #region "API_4_0 IIsmVolumeIntersection3D"

        /// <summary>
        /// Returns the first operand volume.
        /// </summary>
        public IsmVolume3D FirstOperand
            {
            get
                {
                return m_firstOperand;
                }
            }

        /// <summary>
        /// Returns the second operand space.
        /// </summary>
        public IsmSpace3D SecondOperand
            {
            get
                {
                return m_secondOperand;
                }
            }

        /// <summary>
        /// Returns the image of this geometry offset by the specified amount.
        /// </summary>
        /// <param name="distance">The parallel translated distance.</param>
        /// <returns>The image of this geometry offset by the specified amount.</returns>
        public new IsmVolumeIntersection3D Offset (IsmPoint3D distance)
            {
            // The cast assumes base.Offset produces an IsmVolumeIntersection3D for this class, and
            // it throws if another type comes back.
            return (IsmVolumeIntersection3D)base.Offset (distance);
            }

        /// <summary>
        /// Returns the image of this in local coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <returns>The image of this in local coordinates.</returns>
        public IsmVolumeIntersection3D InLocalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            // Both operands go through the same coordinate system, so their relative placement is
            // kept. The result is a new object, and this instance is not changed.
            return new IsmVolumeIntersection3D (FirstOperand.InLocalCoordinates (coordinateSystem),
                                                SecondOperand.InLocalCoordinates (coordinateSystem));
            }

        /// <summary>
        /// Returns the image of this in global coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <returns>The image of this in global coordinates.</returns>
        public IsmVolumeIntersection3D InGlobalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            // Both operands are mapped with the same coordinate system, which yields a new
            // intersection.
            return new IsmVolumeIntersection3D (FirstOperand.InGlobalCoordinates (coordinateSystem),
                                                SecondOperand.InGlobalCoordinates (coordinateSystem));
            }

        /// <summary>
        /// Returns the scaled image of this 3D volume.
        /// </summary>
        /// <param name="scaleFactor">The magnification factor.</param>
        /// <returns>The scaled image of this 3D volume.</returns>
        public IsmVolumeIntersection3D Scaled (double scaleFactor)
            {
            // Both operands are scaled by the same factor. For example, a factor of 2 doubles
            // every linear dimension of the first and second operands alike, so the intersection
            // keeps its shape.
            return new IsmVolumeIntersection3D (FirstOperand.Scaled (scaleFactor), SecondOperand.Scaled (scaleFactor));
            }

        #endregion

        #region "Explicit interface"

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolumeIntersection3D.FirstOperand
            {
            get
                {
                return FirstOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmSpace3D IIsmVolumeIntersection3D.SecondOperand
            {
            get
                {
                return SecondOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolumeIntersection3D IIsmVolumeIntersection3D.InLocalCoordinates (IIsmCoordinateSystem3D coordinateSystem)
            {
            // The Api_3_0 to Api_5_0 members below only convert the argument with SC.Cast and then
            // call the matching public member of this class.
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolumeIntersection3D IIsmVolumeIntersection3D.InGlobalCoordinates (IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolumeIntersection3D IIsmVolumeIntersection3D.Offset (IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolumeIntersection3D.FirstOperand
            {
            get
                {
                return FirstOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmSpace3D Api_4_0.IIsmVolumeIntersection3D.SecondOperand
            {
            get
                {
                return SecondOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolumeIntersection3D Api_4_0.IIsmVolumeIntersection3D.InLocalCoordinates (Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolumeIntersection3D Api_4_0.IIsmVolumeIntersection3D.InGlobalCoordinates (Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolumeIntersection3D Api_4_0.IIsmVolumeIntersection3D.Offset (Api_4_0.IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolumeIntersection3D.FirstOperand
            {
            get
                {
                return FirstOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmSpace3D Api_5_0.IIsmVolumeIntersection3D.SecondOperand
            {
            get
                {
                return SecondOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolumeIntersection3D Api_5_0.IIsmVolumeIntersection3D.InLocalCoordinates (Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolumeIntersection3D Api_5_0.IIsmVolumeIntersection3D.InGlobalCoordinates (Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolumeIntersection3D Api_5_0.IIsmVolumeIntersection3D.Offset (Api_5_0.IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        #endregion
        }
    }
