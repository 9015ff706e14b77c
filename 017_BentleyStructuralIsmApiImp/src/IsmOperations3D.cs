using System;
using System.Text;
using BGC = Bentley.Geometry.Common;
using System.Xml;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// IsmSpaceDifference3D defined implementation.
    /// </summary>
    public class IsmSpaceDifference3D : IsmSpace3D, Api_3_0.IIsmSpaceDifference3D, Api_4_0.IIsmSpaceDifference3D, IIsmSpaceDifference3D
    {
        private IsmSpace3D m_firstOperand;
        /// <summary>
        /// Second operand of the difference.
        /// </summary>
        public IsmSpace3D m_secondOperand;
        /// <summary>
        /// Not for customer use.
        /// </summary>
        public IsmSpaceDifference3D(IsmSpace3D firstOperand, IsmSpace3D secondOperand)
        {
            // Operands are stored as given, with no null check. Later calls such as ToXml and
            // CommonGeometry dereference both operands.
            m_firstOperand = firstOperand;
            m_secondOperand = secondOperand;
        }

        /// <summary>
        /// Not for customer use.
        /// </summary>
        public static IsmSpaceDifference3D New(BGC.IOperation operation)
        {
            BGC.IGeometry[] operands = IsmGeometryHelper.ParseOperation(operation);
            if (operands.Length != 2)
                IsmExceptionHelper.ThrowArgumentInvalid("operation", "The operation must contain 2 items");
            // Each member must convert to an IsmSpace3D. Any other geometry kind makes this cast
            // throw InvalidCastException.
            IsmSpace3D firstOperand = (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(operands[0]);
            IsmSpace3D secondOperand = (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(operands[1]);
            return new IsmSpaceDifference3D(firstOperand, secondOperand);
        }

        /// <summary>
        /// Not for customer use.
        /// </summary>
        public static IsmSpaceDifference3D New(XmlReader reader)
        {
            // Fails unless the reader is positioned on a SpaceDifference3D element, so callers
            // must not advance past it first.
            CheckAtElementType(reader, "SpaceDifference3D");
            reader.ReadStartElement();
            // The order of these two reads fixes which operand is subtracted. It must match the
            // order ToXml writes them, or a round trip would swap the operands.
            IsmSpace3D firstOperand = (IsmSpace3D)IsmGeometryParser.ParseXml(reader);
            IsmSpace3D secondOperand = (IsmSpace3D)IsmGeometryParser.ParseXml(reader);
            // Consumes the closing tag, leaving the reader after this element so the caller's
            // parse can continue with the next sibling.
            reader.ReadEndElement();
            return new IsmSpaceDifference3D(firstOperand, secondOperand);
        }

        ///<summary>
        ///Construct an instance of <see cref="BGC.IGeometry"/> from this instance.
        ///</summary>
        ///<returns><see cref="BGC.IGeometry"/> equivalent of this instance.</returns>
        public override BGC.IGeometry CommonGeometry()
        {
            BGC.Operation op= new BGC.Operation();
            // The operation name "Difference" and the tag below together identify this geometry
            // when it is converted back.
            op.SetName("Difference");
            op.AddMember(FirstOperand.CommonGeometry());
            op.AddMember(SecondOperand.CommonGeometry());
            IsmGeometryHelper.AddIsmGeometryTag(op, "IsmSpaceDifference3D");
            return op;
        }

        /// <summary>
        /// Construct a string describing this IsmSpaceDifference3D, for use with <see cref="Geometries.ToUser"/> and 
        ///<see cref="Geometries.GetUserString"/>. Current implementation returns the result of calling ToXml(significantFigures).
        ///</summary>
        ///<param name="significantFigures">Specify the accuracy of the description.</param>
        ///<returns>A string describing this <see cref="IsmSpaceDifference3D"/>, in the format specified by significantFigures.</returns>
        public override string UserString(int significantFigures)
        {
            // Any change to the XML format also changes the user-facing string, since the two are
            // the same text.
            return ToXml(significantFigures);
        }

        /// <summary>
        /// Test whether the IsmSpaceDifference3D in this instance fundamentally describes the same shape as another IsmSpaceDifference3D. 
        /// returns true for load/save round trips and false for transformations.
        /// </summary>
        /// <param name="other">The other instance to be compared to this instance.</param>
        /// <param name="proportionalTolerance">A positive number allowing a proportional tolerance in the geometric comparison.</param>
        /// <param name="absoluteTolerance">A positive number allowing an absolute tolerance in the geometric comparison.</param>
        /// <returns>True if the two instances represent fundamentally the same 3D barrier.</returns>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmSpaceDifference3D otherValue = other as IsmSpaceDifference3D;
            // Any other type returns false here, including an IsmSpaceUnion3D with the same
            // operands.
            if (otherValue == null)
                return false;
            IsmSpace3D otherFirstOperand = otherValue.FirstOperand;
            IsmSpace3D otherSecondOperand = otherValue.SecondOperand;
            // Both operands must match within the given tolerances; the first mismatch
            // short-circuits the second comparison.
            return FirstOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance) &&
                   SecondOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Construct a string defining this object per .NET 3.0 XML Schema.
        /// </summary>
        /// <param name="significantFigures">The desired number of significant figures to be put in the XML string.</param>
        /// <returns>A string understandable by .NET XML Schema.</returns>
        public override String ToXml(int significantFigures)
        {
            // Output is the outer element wrapping the two operand strings with no separator.
            // New(XmlReader) expects exactly this nesting and order.
            StringBuilder sb = new StringBuilder();
            sb.Append("<SpaceDifference3D>");
            sb.Append(m_firstOperand.ToXml(significantFigures));
            sb.Append(m_secondOperand.ToXml(significantFigures));
            sb.Append("</SpaceDifference3D>");
            return sb.ToString();
        }

        /// <summary>
        /// Constructs string comprising all the property returned by this object. 
        /// The string is to be used to display object properties in a property editor tree view. 
        /// Not intended for customer use.
        /// </summary>
        /// <param name="xmlDoc">Document that is to contain the XmlElement(s) that comprise the PropertyObjectTreeViewContent.</param>
        /// <param name="rootNode">Document Element in xmlDoc to which this IsmGeometric instance's PropertyObjectTreeViewContent is to be appended.</param>
        /// <param name="significantFigures">Specify the accuracy of the description.</param>
        /// <param name="nameOverride">Optional name of the name parameter.</param>
        /// <param name="userUnit">Unit to be used in the PropertyObjectTreeViewContent; passed on to the operands.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            // Labels the caller's node, then hangs one child node per operand below it. Each
            // operand fills its own node under the label "First Operand" or "Second Operand".
            XmlElement topNode = rootNode;
            XmlAttribute anAttr = xmlDoc.CreateAttribute("displayLabel");
            anAttr.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "SpaceDifference3D");
            topNode.Attributes.Append(anAttr);
            XmlElement firstOperandXmlNode = xmlDoc.CreateElement("IsmSpace3D");
            XmlElement secondOperandXmlNode = xmlDoc.CreateElement("IsmSpace3D");
            // The operand nodes are filled before being appended, so rootNode only ever gains
            // complete children.
            m_firstOperand.GetPropertyObjectTreeViewContent(xmlDoc, firstOperandXmlNode, significantFigures, "First Operand", userUnit);
            m_secondOperand.GetPropertyObjectTreeViewContent(xmlDoc, secondOperandXmlNode, significantFigures, "Second Operand", userUnit);
            topNode.AppendChild(firstOperandXmlNode);
            topNode.AppendChild(secondOperandXmlNode);
        }

        /// <summary>
        /// The SpaceType that identifies this object
        /// </summary>
        public override Api_5_0.IsmSpace3DType SpaceType
        {
            get
            {
                return IsmSpace3DType.SpaceDifference;
            }
        }

        /// <summary>
        /// Returns a scaled copy of this instance.
        /// </summary>
        /// <param name="scaleFactor">Scale factor to apply.</param>
        /// <returns>A new scaled instance equivalent to this instance.</returns>
        protected override IsmSpace3D Scaled_Space(double scaleFactor)
        {
            // Routes the base-class hook to the typed method, so scaling logic lives in one place.
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// Returns a copy of this instance expressed in local coordinates
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system defining the local coordinates</param>
        /// <returns>A new instance equivalent to this instance</returns>
        protected override IsmSpace3D InLocalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem)
        {
            // Routes the base-class hook to the typed local-coordinate method.
            return InLocalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Returns a copy of this instance expressed in global coordinates
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system defining the local coordinates of this instance</param>
        /// <returns>A new instance equivalent to this instance</returns>
        protected override IsmSpace3D InGlobalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem)
        {
            // Routes the base-class hook to the typed global-coordinate method.
            return InGlobalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Argument used in performing the OperationType operation
        /// </summary>
        public IsmSpace3D FirstOperand
        {
            get { return this.m_firstOperand; }
        }

        /// <summary>
        /// Argument used in performing the OperationType operation
        /// </summary>
        public IsmSpace3D SecondOperand
        {
            get { return this.m_secondOperand; }
        }

        /// <summary>
        /// Returns a new IsmSpaceDifference3D that is a uniformly scaled version of existing IsmSpaceDifference3D instance.
        /// </summary>
        /// <param name="scaleFactor">The scalefactor to apply.</param>
        /// <returns>Ism equivalent of existing IsmSpaceDifference3D instance, as a IsmSpaceDifference3D.</returns>
        public IsmSpaceDifference3D Scaled(double scaleFactor)
        {
            // Returns a new instance built from the scaled operands. This instance's fields are
            // not reassigned.
            return new IsmSpaceDifference3D(FirstOperand.Scaled(scaleFactor), 
                                            SecondOperand.Scaled(scaleFactor));
        }

        /// <summary>
        /// Returns this Ism instance offset from its current position.
        /// </summary>
        /// <param name="distance">Amount to offset this instance.</param>
        /// <returns>Offset copy of this instance.</returns>
        public new IsmSpaceDifference3D Offset(IsmPoint3D distance)
        {
            // The cast assumes base.Offset returns an IsmSpaceDifference3D for this instance. Any
            // other runtime type would throw InvalidCastException here.
            return (IsmSpaceDifference3D)base.Offset(distance);
        }

        /// <summary>
        /// Expression for same SpaceDifference3D in the given local coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">Where this spacedifference is scaled to.</param>
        /// <returns>Copy of shape in new coordinates.</returns>
        public IsmSpaceDifference3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Both operands must use the same coordinate system, so the result keeps their
            // relative placement.
            return new IsmSpaceDifference3D(  FirstOperand.InLocalCoordinates(coordinateSystem), 
                                              SecondOperand.InLocalCoordinates(coordinateSystem));
        }

        /// <summary>
        /// Expression for same point in a local coordinate system in the global coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">Coordinate system in which this spacedifference is currently expressed.</param>
        /// <returns>Copy of shape in new coordinates.</returns>
        public IsmSpaceDifference3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Both operands must use the same coordinate system, so the result keeps their
            // relative placement.
            return new IsmSpaceDifference3D(   FirstOperand.InGlobalCoordinates(coordinateSystem), 
                                               SecondOperand.InGlobalCoordinates(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpaceDifference3D Api_3_0.IIsmSpaceDifference3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            // Every interface version forwards to the same typed methods, so behaviour is
            // identical whichever interface a caller holds.
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpaceDifference3D Api_3_0.IIsmSpaceDifference3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpaceDifference3D.FirstOperand
        {
            get { return this.FirstOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpaceDifference3D.SecondOperand
        {
            get { return this.SecondOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpaceDifference3D Api_3_0.IIsmSpaceDifference3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpaceDifference3D Api_4_0.IIsmSpaceDifference3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpaceDifference3D Api_4_0.IIsmSpaceDifference3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpaceDifference3D.FirstOperand
        {
            get { return this.FirstOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpaceDifference3D.SecondOperand
        {
            get { return this.SecondOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpaceDifference3D Api_4_0.IIsmSpaceDifference3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpaceDifference3D IIsmSpaceDifference3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpaceDifference3D IIsmSpaceDifference3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpace3D IIsmSpaceDifference3D.FirstOperand
        {
            get { return this.FirstOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpace3D IIsmSpaceDifference3D.SecondOperand
        {
            get { return this.SecondOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpaceDifference3D IIsmSpaceDifference3D.Offset(IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

    }
    

    /// <summary>
    /// IsmSpaceUnion3D defined implementation.
    /// </summary>
    public class IsmSpaceUnion3D : IsmSpace3D, Api_3_0.IIsmSpaceUnion3D, Api_4_0.IIsmSpaceUnion3D, IIsmSpaceUnion3D
    {
        private IsmSpace3D m_firstOperand;
        /// <summary>
        /// Second operand of the union.
        /// </summary>
        public IsmSpace3D m_secondOperand;
        /// <summary>
        /// Not for customer use.
        /// </summary>
        public IsmSpaceUnion3D(IsmSpace3D firstOperand, IsmSpace3D secondOperand)
        {
            // Operands are stored as given, with no null check. Later calls such as ToXml and
            // CommonGeometry dereference both operands.
            m_firstOperand = firstOperand;
            m_secondOperand = secondOperand;
        }

        /// <summary>
        /// Not for customer use.
        /// </summary>
        public static IsmSpaceUnion3D New(BGC.IOperation operation)
        {
            BGC.IGeometry[] operands = IsmGeometryHelper.ParseOperation(operation);
            if (operands.Length != 2)
                IsmExceptionHelper.ThrowArgumentInvalid("operation", "The operation must contain 2 items");
            // Each member must convert to an IsmSpace3D, or this cast throws InvalidCastException.
            IsmSpace3D firstOperand = (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(operands[0]);
            IsmSpace3D secondOperand = (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(operands[1]);
            return new IsmSpaceUnion3D(firstOperand, secondOperand);
        }
        
        /// <summary>
        /// Not for customer use.
        /// </summary>
        public static IsmSpaceUnion3D New(XmlReader reader)
        {
            CheckAtElementType(reader, "SpaceUnion3D");
            reader.ReadStartElement();
            // Order does not change the shape of a union, but keeping it lets ToXml reproduce the
            // same text after a load and save.
            IsmSpace3D firstOperand = (IsmSpace3D)IsmGeometryParser.ParseXml(reader);
            IsmSpace3D secondOperand = (IsmSpace3D)IsmGeometryParser.ParseXml(reader);
            // Consumes the closing tag so the caller's reader continues after this element.
            reader.ReadEndElement();
            return new IsmSpaceUnion3D(firstOperand, secondOperand);
        }

        ///<summary>
        ///Construct an instance of <see cref="BGC.IGeometry"/> from this instance.
        ///</summary>
        ///<returns><see cref="BGC.IGeometry"/> equivalent of this instance.</returns>
        public override BGC.IGeometry CommonGeometry()
        {
            BGC.Operation op= new BGC.Operation();
            // The operation name "Union" and the tag below together identify this geometry when it
            // is converted back.
            op.SetName("Union");
            op.AddMember(FirstOperand.CommonGeometry());
            op.AddMember(SecondOperand.CommonGeometry());
            IsmGeometryHelper.AddIsmGeometryTag(op, "IsmSpaceUnion3D");
            return op;
        }

        /// <summary>
        /// Construct a string describing this IsmSpaceUnion3D, for use with <see cref="Geometries.ToUser"/> and 
        ///<see cref="Geometries.GetUserString"/>. Current implementation returns the result of calling ToXml(significantFigures).
        ///</summary>
        ///<param name="significantFigures">Specify the accuracy of the description.</param>
        ///<returns>A string describing this <see cref="IsmSpaceUnion3D"/>, in the format specified by significantFigures.</returns>
        public override string UserString(int significantFigures)
        {
            // Any change to the XML format also changes the user-facing string.
            return ToXml(significantFigures);
        }

        /// <summary>
        /// Test whether the IsmSpaceUnion3D in this instance fundamentally describes the same shape as another IsmSpaceUnion3D. 
        /// returns true for load/save round trips and false for transformations.
        /// </summary>
        /// <param name="other">The other instance to be compared to this instance.</param>
        /// <param name="proportionalTolerance">A positive number allowing a proportional tolerance in the geometric comparison.</param>
        /// <param name="absoluteTolerance">A positive number allowing an absolute tolerance in the geometric comparison.</param>
        /// <returns>True if the two instances represent fundamentally the same 3D barrier.</returns>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmSpaceUnion3D otherValue = other as IsmSpaceUnion3D;
            if (otherValue == null)
                return false;
            IsmSpace3D otherFirstOperand = otherValue.FirstOperand;
            IsmSpace3D otherSecondOperand = otherValue.SecondOperand;
            // Same pairing: this first operand against the other's first, and this second against
            // the other's second.
            bool orderSame = FirstOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance) &&
                             SecondOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance);
            // Swapped pairing: this first operand against the other's second, and this second
            // against the other's first.
            bool orderChanged = FirstOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance) &&
                                SecondOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance);
            // Either pairing is enough. Each operand comparison uses the same tolerances, so a
            // near match in either order counts as equal.
            return orderSame || orderChanged;
        }
        /// <summary>
        /// Construct a string defining this object per .NET 3.0 XML Schema.
        /// </summary>
        /// <param name="significantFigures">The desired number of significant figures to be put in the XML string.</param>
        /// <returns>A string understandable by .NET XML Schema.</returns>
        public override String ToXml(int significantFigures)
        {
            // Output is the outer element wrapping the two operand strings, in the order
            // New(XmlReader) reads them.
            StringBuilder sb = new StringBuilder();
            sb.Append("<SpaceUnion3D>");
            sb.Append(m_firstOperand.ToXml(significantFigures));
            sb.Append(m_secondOperand.ToXml(significantFigures));
            sb.Append("</SpaceUnion3D>");
            return sb.ToString();
        }

        /// <summary>
        /// Constructs string comprising all the property returned by this object. 
        /// The string is to be used to display object properties in a property editor tree view. 
        /// Not intended for customer use.
        /// </summary>
        /// <param name="xmlDoc">Document that is to contain the XmlElement(s) that comprise the PropertyObjectTreeViewContent.</param>
        /// <param name="rootNode">Document Element in xmlDoc to which this IsmGeometric instance's PropertyObjectTreeViewContent is to be appended.</param>
        /// <param name="significantFigures">Specify the accuracy of the description.</param>
        /// <param name="nameOverride">Optional name of the name parameter.</param>
        /// <param name="userUnit">Unit to be used in the PropertyObjectTreeViewContent; passed on to the operands.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            // Labels the caller's node, then hangs one child node per operand below it, labelled
            // "First Operand" and "Second Operand".
            XmlElement topNode = rootNode;
            XmlAttribute anAttr = xmlDoc.CreateAttribute("displayLabel");
            anAttr.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "SpaceUnion3D");
            topNode.Attributes.Append(anAttr);
            XmlElement firstOperandXmlNode = xmlDoc.CreateElement("IsmSpace3D");
            XmlElement secondOperandXmlNode = xmlDoc.CreateElement("IsmSpace3D");
            m_firstOperand.GetPropertyObjectTreeViewContent(xmlDoc, firstOperandXmlNode, significantFigures, "First Operand", userUnit);
            m_secondOperand.GetPropertyObjectTreeViewContent(xmlDoc, secondOperandXmlNode, significantFigures, "Second Operand", userUnit);
            topNode.AppendChild(firstOperandXmlNode);
            topNode.AppendChild(secondOperandXmlNode);
        }

        /// <summary>
        /// The SpaceType that identifies this object
        /// </summary>
        public override Api_5_0.IsmSpace3DType SpaceType
        {
            get
            {
                return IsmSpace3DType.SpaceUnion;
            }
        }

        /// <summary>
        /// Returns a scaled copy of this instance.
        /// </summary>
        /// <param name="scaleFactor">Scale factor to apply.</param>
        /// <returns>A new scaled instance equivalent to this instance.</returns>
        protected override IsmSpace3D Scaled_Space(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// Returns a copy of this instance expressed in local coordinates
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system defining the local coordinates</param>
        /// <returns>A new instance equivalent to this instance</returns>
        protected override IsmSpace3D InLocalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Returns a copy of this instance expressed in global coordinates
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system defining the local coordinates of this instance</param>
        /// <returns>A new instance equivalent to this instance</returns>
        protected override IsmSpace3D InGlobalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Argument used in performing the OperationType operation
        /// </summary>
        public IsmSpace3D FirstOperand
        {
            get { return this.m_firstOperand; }
        }

        /// <summary>
        /// Argument used in performing the OperationType operation
        /// </summary>
        public IsmSpace3D SecondOperand
        {
            get { return this.m_secondOperand; }
        }

        /// <summary>
        /// Returns a new IsmSpaceUnion3D that is a uniformly scaled version of existing IsmSpaceUnion3D instance.
        /// </summary>
        /// <param name="scaleFactor">The scalefactor to apply.</param>
        /// <returns>Ism equivalent of existing IsmSpaceUnion3D instance, as a IsmSpaceUnion3D.</returns>
        public IsmSpaceUnion3D Scaled(double scaleFactor)
        {
            // Returns a new instance built from the scaled operands. This instance's fields are
            // not reassigned.
            return new IsmSpaceUnion3D(FirstOperand.Scaled(scaleFactor), 
                                       SecondOperand.Scaled(scaleFactor));
        }

        /// <summary>
        /// Returns this Ism instance offset from its current position.
        /// </summary>
        /// <param name="distance">Amount to offset this instance.</param>
        /// <returns>Offset copy of this instance.</returns>
        public new IsmSpaceUnion3D Offset(IsmPoint3D distance)
        {
            // The cast assumes base.Offset returns an IsmSpaceUnion3D for this instance. Any other
            // runtime type would throw InvalidCastException here.
            return (IsmSpaceUnion3D)base.Offset(distance);
        }

        /// <summary>
        /// Expression for same SpaceUnion3D in the given local coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">Where this spaceunion is scaled to.</param>
        /// <returns>Copy of shape in new coordinates.</returns>
        public IsmSpaceUnion3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Both operands must use the same coordinate system, so the result keeps their
            // relative placement.
            return new IsmSpaceUnion3D(FirstOperand.InLocalCoordinates(coordinateSystem), 
                                       SecondOperand.InLocalCoordinates(coordinateSystem));
        }

        /// <summary>
        /// Expression for same point in a local coordinate system in the global coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">Coordinate system in which this spaceunion is currently expressed.</param>
        /// <returns>Copy of shape in new coordinates.</returns>
        public IsmSpaceUnion3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Both operands must use the same coordinate system, so the result keeps their
            // relative placement.
            return new IsmSpaceUnion3D(FirstOperand.InGlobalCoordinates(coordinateSystem), 
                                       SecondOperand.InGlobalCoordinates(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpaceUnion3D Api_3_0.IIsmSpaceUnion3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            // Every interface version forwards to the same typed methods, so behaviour is
            // identical whichever interface a caller holds.
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpaceUnion3D Api_3_0.IIsmSpaceUnion3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpaceUnion3D.FirstOperand
        {
            get { return this.FirstOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpaceUnion3D Api_3_0.IIsmSpaceUnion3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        ///<!-- explicit ifcimplementation -->
        Api_3_0.IIsmSpace3D Api_3_0.IIsmSpaceUnion3D.SecondOperand
        {
            get { return this.SecondOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpaceUnion3D Api_4_0.IIsmSpaceUnion3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpaceUnion3D Api_4_0.IIsmSpaceUnion3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpaceUnion3D.FirstOperand
        {
            get { return this.FirstOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpaceUnion3D Api_4_0.IIsmSpaceUnion3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        ///<!-- explicit ifcimplementation -->
        Api_4_0.IIsmSpace3D Api_4_0.IIsmSpaceUnion3D.SecondOperand
        {
            get { return this.SecondOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpaceUnion3D IIsmSpaceUnion3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpaceUnion3D IIsmSpaceUnion3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpace3D IIsmSpaceUnion3D.FirstOperand
        {
            get { return this.FirstOperand; }
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpaceUnion3D IIsmSpaceUnion3D.Offset(IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        ///<!-- explicit ifcimplementation -->
        IIsmSpace3D IIsmSpaceUnion3D.SecondOperand
        {
            get { return this.SecondOperand; }
        }
    }
}
