using System.Xml;
using System.Text;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_3_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// This class represents the difference (subtraction) of a 3D volume with another space.
    /// </summary>
    public class IsmVolumeDifference3D : IsmVolume3D,
                                         IIsmVolumeDifference3D,
                                         Api_4_0.IIsmVolumeDifference3D,
                                         Api_5_0.IIsmVolumeDifference3D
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
        public IsmVolumeDifference3D (IsmVolume3D firstOperand, IsmSpace3D secondOperand )
            {
            // The first operand is the volume being cut, and the second is the space removed from
            // it. Neither is checked for null, and both references are stored as given.
            m_firstOperand  = firstOperand;
            m_secondOperand = secondOperand;
            }

        /// <summary>
        /// Static factory function from an operation.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>The new non-parametric volume.</returns>
        public static IsmVolumeDifference3D New (IOperation operation)
            {
            // get the geometry members
            IGeometry[] geometries = IsmGeometryHelper.ParseOperation (operation);
            // Exactly two members are required, and anything else throws. Member 0 becomes the
            // volume that remains and member 1 the space that is subtracted.
            if (geometries.Length != 2)
                IsmExceptionHelper.ThrowArgumentInvalid("operation", "The operation must contain 2 items");

            // create new object
            IsmVolume3D firstOperand  = (IsmVolume3D)IsmGeometryHelper.ToIsmGeometry (geometries[0]);
            // A second member that is not an IsmSpace3D makes this cast throw
            // InvalidCastException.
            IsmSpace3D  secondOperand = (IsmSpace3D) IsmGeometryHelper.ToIsmGeometry (geometries[1]);
            return new IsmVolumeDifference3D (firstOperand, secondOperand);
            }

        /// <summary>
        /// Static factory function from an XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <returns>The new non-parametric volume.</returns>
        public static IsmVolumeDifference3D New (XmlReader reader)
            {
            // check element type
            IsmGeometric.CheckAtElementType (reader, "VolumeDifference3D");

            // move to outer element
            reader.ReadStartElement ();

            // create new object
            IsmVolume3D firstOperand  = (IsmVolume3D)IsmGeometryParser.ParseXml (reader);
            // The operands are read in document order, and that order is significant for a
            // difference, as ToXml writes the minuend first.
            IsmSpace3D  secondOperand = (IsmSpace3D) IsmGeometryParser.ParseXml (reader);
            // This consumes the closing VolumeDifference3D tag, which leaves the reader past this
            // element.
            reader.ReadEndElement ();
            return new IsmVolumeDifference3D (firstOperand, secondOperand);
            }

        /// <summary>
        /// Returns the associated common geometry.
        /// </summary>
        /// <returns>The associated common geometry.</returns>
        public override IGeometry CommonGeometry ()
            {
            Operation operation = new Operation ();
            // The operation name Difference, together with the member order, defines which operand
            // is subtracted.
            operation.SetName ("Difference");
            operation.AddMember (FirstOperand.CommonGeometry ());
            operation.AddMember (SecondOperand.CommonGeometry ());
            // The tag marks the operation as this ISM type, so it can be mapped back to an
            // IsmVolumeDifference3D.
            IsmGeometryHelper.AddIsmGeometryTag (operation, "IsmVolumeDifference3D");
            return operation;
            }

        /// <summary>
        /// Returns a description of this object.  It is used by IGeometry.
        /// </summary>
        /// <returns>The user string for this object.</returns>
        public override string UserString (int significantFigures)
            {
            // The user string is identical to the XML form.
            return ToXml(significantFigures);
            }

        /// <summary>
        /// Returns true if the object is equal to this object
        /// </summary>
        /// <param name="other">The other (compared) object.</param>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
            {
            // Other geometry types never match, even an intersection built from the same operands.
            IsmVolumeDifference3D geometry = other as IsmVolumeDifference3D;
            if (geometry == null)
                return false;

            // Unlike intersection, the order is significant: A−B matches only A−B and never B−A.
            // FirstOperand must not be null for this comparison.
            return
            (
            FirstOperand.Equals  (geometry.FirstOperand, proportionalTolerance, absoluteTolerance) &&
            SecondOperand.Equals (geometry.SecondOperand, proportionalTolerance, absoluteTolerance)
            );
            }

        /// <summary>
        /// Returns a Xml representation of this object.
        /// </summary>
        /// <returns>A Xml representation of this object.</returns>
        public override string ToXml (int significantFigures)
            {
            StringBuilder sb = new StringBuilder();
            sb.Append ("<VolumeDifference3D>");
            // The first operand must be written first, because New(XmlReader) casts the first
            // child to IsmVolume3D.
            sb.Append (this.m_firstOperand.ToXml (significantFigures));
            sb.Append (this.m_secondOperand.ToXml (significantFigures));
            sb.Append ("</VolumeDifference3D>");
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
            // VolumeDifference3D, depending on how FormatTreeViewContentNodeDisplayLabel treats
            // it.
            displayAttr.Value        = FormatTreeViewContentNodeDisplayLabel(nameOverride, "VolumeDifference3D");
            tvcNode.Attributes.Append(displayAttr);

            // the two operands
            XmlElement firstOp  = xmlDoc.CreateElement("IsmVolume3D");
            XmlElement secondOp = xmlDoc.CreateElement("IsmVolume3D");
            // The operand labels record the role of each operand, which matters for a difference.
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
                // The space type lets callers tell a difference apart from an intersection without
                // a type test.
                return Api_5_0.IsmSpace3DType.VolumeDifference;
                }
            }

        #region "Protected API_3_0 virtual (overriden by base)"

        /// <summary>
        /// Scaled here resolves to this class's overload, which builds a new difference, so the
        /// call does not recurse.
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

        #region "API_4_0 IIsmVolumeDifference3D"
        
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
        public new IsmVolumeDifference3D Offset (IsmPoint3D distance)
            {
            // The cast assumes base.Offset produces an IsmVolumeDifference3D for this class, and
            // it throws otherwise.
            return (IsmVolumeDifference3D)base.Offset (distance);
            }

        /// <summary>
        /// Returns the image of this in local coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <returns>The image of this in local coordinates.</returns>
        public IsmVolumeDifference3D InLocalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            // The same coordinate system is applied to both operands, so the subtracted space
            // stays in the same relative position. The result is a new object.
            return new IsmVolumeDifference3D (FirstOperand.InLocalCoordinates (coordinateSystem),
                                              SecondOperand.InLocalCoordinates (coordinateSystem));
            }

        /// <summary>
        /// Returns the image of this in global coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        /// <returns>The image of this in global coordinates.</returns>
        public IsmVolumeDifference3D InGlobalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            // Both operands are mapped with the same coordinate system, and the operand order is
            // kept.
            return new IsmVolumeDifference3D (FirstOperand.InGlobalCoordinates (coordinateSystem),
                                              SecondOperand.InGlobalCoordinates (coordinateSystem));
            }

        /// <summary>
        /// Returns the scaled image of this 3D volume.
        /// </summary>
        /// <param name="scaleFactor">The magnification factor.</param>
        /// <returns>The scaled image of this 3D volume.</returns>
        public IsmVolumeDifference3D Scaled (double scaleFactor)
            {
            // Both operands are scaled by the same factor. For example, with a factor of 0.5, a
            // cut of a given depth in the first operand becomes half as deep, in proportion to the
            // smaller volume.
            return new IsmVolumeDifference3D (FirstOperand.Scaled (scaleFactor), SecondOperand.Scaled (scaleFactor));
            }

        #endregion

        #region "Explicit interface"

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolume3D IIsmVolumeDifference3D.FirstOperand
            {
            get
                {
                return FirstOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmSpace3D IIsmVolumeDifference3D.SecondOperand
            {
            get
                {
                return SecondOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolumeDifference3D IIsmVolumeDifference3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
            {
            // The Api_3_0 to Api_5_0 members below only convert the argument with SC.Cast and then
            // call the matching public member of this class.
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolumeDifference3D IIsmVolumeDifference3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        IIsmVolumeDifference3D IIsmVolumeDifference3D.Offset(IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolume3D Api_4_0.IIsmVolumeDifference3D.FirstOperand
            {
            get
                {
                return FirstOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmSpace3D Api_4_0.IIsmVolumeDifference3D.SecondOperand
            {
            get
                {
                return SecondOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolumeDifference3D Api_4_0.IIsmVolumeDifference3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolumeDifference3D Api_4_0.IIsmVolumeDifference3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_4_0.IIsmVolumeDifference3D Api_4_0.IIsmVolumeDifference3D.Offset(Api_4_0.IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolume3D Api_5_0.IIsmVolumeDifference3D.FirstOperand
            {
            get
                {
                return FirstOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmSpace3D Api_5_0.IIsmVolumeDifference3D.SecondOperand
            {
            get
                {
                return SecondOperand;
                }
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolumeDifference3D Api_5_0.IIsmVolumeDifference3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolumeDifference3D Api_5_0.IIsmVolumeDifference3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (SC.Cast (coordinateSystem));
            }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        Api_5_0.IIsmVolumeDifference3D Api_5_0.IIsmVolumeDifference3D.Offset(Api_5_0.IIsmPoint3D distance)
            {
            return Offset (SC.Cast (distance));
            }

        #endregion
        }
    }
