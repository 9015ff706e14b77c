/*
 * Models a 3D space that is the intersection of two other spaces, holding the two operands as
 * given. Instances come from a common-geometry operation with exactly two members, from a
 * SpaceIntersection3D XML element with two child spaces, or straight from two operands. Scaling
 * and coordinate changes transform each operand and wrap the results in a new intersection. XML,
 * common geometry and tree-view output all delegate to the operands in first-then-second order.
 * The versioned API interfaces are implemented explicitly by passing arguments through SC.Cast and
 * forwarding to the public members.
 */
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.Api_3_0;
using System.Text;
using System.Xml;

namespace Bentley.Structural.Ism.ApiImp {
	public class IsmSpaceIntersection3D: IsmSpace3D, IIsmSpaceIntersection3D, Api_4_0.IIsmSpaceIntersection3D, Api_5_0.IIsmSpaceIntersection3D {
		/// <summary>
		/// Set only by the constructor, which stores the references without checks. Every output
		/// and transform reads these two fields in first-then-second order.
		/// </summary>
		private IsmSpace3D m_firstOperand;
		private IsmSpace3D m_secondOperand;

		public IsmSpaceIntersection3D(IsmSpace3D firstOperand, IsmSpace3D secondOperand) {
			m_firstOperand = firstOperand;
			m_secondOperand = secondOperand;
		}

		/// <summary>
		/// Parses the operation into its member geometries, and a count other than two is reported
		/// through IsmExceptionHelper. Each member is converted to an ISM geometry and cast to
		/// IsmSpace3D, so the cast throws if a member converts to a geometry that is not a space.
		/// </summary>
		public static IsmSpaceIntersection3D New(IOperation operation) {
			IGeometry[] items = IsmGeometryHelper.ParseOperation(operation);

			if (items.Length != 2) {
				IsmExceptionHelper.ThrowArgumentInvalid("operation", "The operation must contain 2 items");
			}

			IsmSpace3D firstOperand = (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(items[0]);
			IsmSpace3D secondOperand = (IsmSpace3D)IsmGeometryHelper.ToIsmGeometry(items[1]);

			return new IsmSpaceIntersection3D(firstOperand, secondOperand);
		}

		/// <summary>
		/// The reader must sit on a SpaceIntersection3D element. The start tag is consumed, exactly
		/// two child geometries are parsed in order, and then the end tag is consumed, so a third
		/// child leaves the reader off the end element and ReadEndElement throws. The read order
		/// matches ToXml, so a round trip keeps operand order.
		/// </summary>
		public static IsmSpaceIntersection3D New(XmlReader reader) {
			IsmGeometric.CheckAtElementType(reader, "SpaceIntersection3D");
			reader.ReadStartElement();
			IsmSpace3D firstOperand = (IsmSpace3D)IsmGeometryParser.ParseXml(reader);
			IsmSpace3D secondOperand = (IsmSpace3D)IsmGeometryParser.ParseXml(reader);
			reader.ReadEndElement();

			return new IsmSpaceIntersection3D(firstOperand, secondOperand);
		}

		/// <summary>
		/// Produces the same shape that New(IOperation) accepts: an operation with the two operand
		/// geometries as members. It is also tagged with the ISM type name.
		/// </summary>
		public override IGeometry CommonGeometry() {
			Operation geometry = new Operation();
			geometry.SetName("Intersection");
			geometry.AddMember(FirstOperand.CommonGeometry());
			geometry.AddMember(SecondOperand.CommonGeometry());
			IsmGeometryHelper.AddIsmGeometryTag(geometry, "IsmSpaceIntersection3D");

			return geometry;
		}

		/// <summary>
		/// The user string is the XML form, so it carries the same significant-figure rounding as
		/// ToXml.
		/// </summary>
		public override string UserString(int significantFigures) {
			return ToXml(significantFigures);
		}

		/// <summary>
		/// Intersection is commutative, so operands are compared both in the same order and
		/// swapped. A∩B therefore equals B∩A under the given tolerances. Any other type, or null,
		/// gives false.
		/// </summary>
		public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance) {
			IsmSpaceIntersection3D otherSpaceIntersection = other as IsmSpaceIntersection3D;
			if (otherSpaceIntersection == null) {
				return false;
			}

			IsmSpace3D otherFirstOperand = otherSpaceIntersection.FirstOperand;
			IsmSpace3D otherSecondOperand = otherSpaceIntersection.SecondOperand;

			return	(FirstOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance)
					&& SecondOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance))
				||	(FirstOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance)
					&& SecondOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance));
		}

		/// <summary>
		/// Wraps the operands' XML in a SpaceIntersection3D element, first then second, which is
		/// the order New(XmlReader) reads them back.
		/// </summary>
		public override string ToXml(int significantFigures) {
			StringBuilder xml = new StringBuilder();
			xml.Append("<SpaceIntersection3D>");
			xml.Append(m_firstOperand.ToXml(significantFigures));
			xml.Append(m_secondOperand.ToXml(significantFigures));
			xml.Append("</SpaceIntersection3D>");

			return xml.ToString();
		}

		/// <summary>
		/// Labels the supplied node, then gives each operand its own IsmSpace3D child element to
		/// fill under the labels "First Operand" and "Second Operand". The children are appended
		/// afterwards, keeping operand order.
		/// </summary>
		public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit) {
			XmlElement parentNode = rootNode;
			XmlAttribute attribute = xmlDoc.CreateAttribute("displayLabel");
			attribute.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "SpaceIntersection3D");
			parentNode.Attributes.Append(attribute);
			XmlElement xmlElem1 = xmlDoc.CreateElement("IsmSpace3D");
			XmlElement xmlElem2 = xmlDoc.CreateElement("IsmSpace3D");
			m_firstOperand.GetPropertyObjectTreeViewContent(xmlDoc, xmlElem1, significantFigures, "First Operand", userUnit);
			m_secondOperand.GetPropertyObjectTreeViewContent(xmlDoc, xmlElem2, significantFigures, "Second Operand", userUnit);
			parentNode.AppendChild(xmlElem1);
			parentNode.AppendChild(xmlElem2);
		}

		public override Api_5_0.IsmSpace3DType SpaceType {
			get { return Api_5_0.IsmSpace3DType.SpaceIntersection; }
		}

		/// <summary>
		/// This hook and the two below let base-class callers reach the typed transforms, so they
		/// get back an intersection whose operands were transformed.
		/// </summary>
		protected override IsmSpace3D Scaled_Space(double scaleFactor) {
			return Scaled(scaleFactor);
		}

		protected override IsmSpace3D InLocalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem) {
			return InLocalCoordinates(coordinateSystem);
		}

		protected override IsmSpace3D InGlobalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem) {
			return InGlobalCoordinates(coordinateSystem);
		}

		#region IIsmSpaceIntersection3D Members

		public IsmSpace3D FirstOperand {
			get { return m_firstOperand; }
		}

		public IsmSpace3D SecondOperand {
			get { return m_secondOperand; }
		}

		/// <summary>
		/// Scales each operand separately and returns a new intersection.
		/// </summary>
		public IsmSpaceIntersection3D Scaled(double scaleFactor) {
			return new IsmSpaceIntersection3D(FirstOperand.Scaled(scaleFactor),
											  SecondOperand.Scaled(scaleFactor));
		}

		/// <summary>
		/// The cast needs base.Offset to return an IsmSpaceIntersection3D; any other result makes
		/// it throw InvalidCastException.
		/// </summary>
		public new IsmSpaceIntersection3D Offset(IsmPoint3D distance) {
			return (IsmSpaceIntersection3D)base.Offset(distance);
		}

		/// <summary>
		/// Re-expresses each operand in the given system and builds a new intersection from the
		/// results.
		/// </summary>
		public new IsmSpaceIntersection3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem) {
			return new IsmSpaceIntersection3D(FirstOperand.InLocalCoordinates(coordinateSystem),
											  SecondOperand.InLocalCoordinates(coordinateSystem));
		}

		public new IsmSpaceIntersection3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem) {
			return new IsmSpaceIntersection3D(FirstOperand.InGlobalCoordinates(coordinateSystem),
											  SecondOperand.InGlobalCoordinates(coordinateSystem));
		}

		#endregion IIsmSpaceIntersection3D Members

		#region Api_3_0.IIsmSpaceIntersection3D Members

		/// <summary>
		/// The interface argument goes through SC.Cast to reach the concrete overload, and the
		/// concrete result is returned as the 3.0 interface. The other explicit members below
		/// follow the same pattern.
		/// </summary>
		Api_3_0.IIsmSpaceIntersection3D Api_3_0.IIsmSpaceIntersection3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem) {
			return InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_3_0.IIsmSpaceIntersection3D Api_3_0.IIsmSpaceIntersection3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem) {
			return InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

#pragma warning disable 1591
		Api_3_0.IIsmSpace3D Api_3_0.IIsmSpaceIntersection3D.FirstOperand
		{
			get { return FirstOperand; }
		}
#pragma warning restore 1591

#pragma warning disable 1591
		Api_3_0.IIsmSpace3D Api_3_0.IIsmSpaceIntersection3D.SecondOperand
		{
			get { return SecondOperand; }
		}
#pragma warning restore 1591

		Api_3_0.IIsmSpaceIntersection3D Api_3_0.IIsmSpaceIntersection3D.Offset(Api_3_0.IIsmPoint3D distance) {
			return Offset(SC.Cast(distance));
		}

		#endregion Api_3_0.IIsmSpaceIntersection3D Members

		#region Api_4_0.IIsmSpaceIntersection3D Members

		Api_4_0.IIsmSpaceIntersection3D Api_4_0.IIsmSpaceIntersection3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) {
			return InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_4_0.IIsmSpaceIntersection3D Api_4_0.IIsmSpaceIntersection3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem) {
			return InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_4_0.IIsmSpace3D Api_4_0.IIsmSpaceIntersection3D.FirstOperand {
			get { return FirstOperand; }
		}

		Api_4_0.IIsmSpace3D Api_4_0.IIsmSpaceIntersection3D.SecondOperand {
			get { return SecondOperand; }
		}

		Api_4_0.IIsmSpaceIntersection3D Api_4_0.IIsmSpaceIntersection3D.Offset(Api_4_0.IIsmPoint3D distance) {
			return Offset(SC.Cast(distance));
		}

		#endregion Api_4_0.IIsmSpaceIntersection3D Members


		#region Api_5_0.IIsmSpaceIntersection3D Members

		/// <summary>
		/// The explicit cast to the 5.0 interface always succeeds on a non-null result, because
		/// this class implements that interface.
		/// </summary>
		Api_5_0.IIsmSpaceIntersection3D Api_5_0.IIsmSpaceIntersection3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem) {
			return (Api_5_0.IIsmSpaceIntersection3D)InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmSpaceIntersection3D Api_5_0.IIsmSpaceIntersection3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem) {
			return (Api_5_0.IIsmSpaceIntersection3D)InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmSpace3D Api_5_0.IIsmSpaceIntersection3D.FirstOperand {
			get { return FirstOperand; }
		}

		Api_5_0.IIsmSpace3D Api_5_0.IIsmSpaceIntersection3D.SecondOperand {
			get { return SecondOperand; }
		}

		Api_5_0.IIsmSpaceIntersection3D Api_5_0.IIsmSpaceIntersection3D.Offset(Api_5_0.IIsmPoint3D distance) {
			return (Api_5_0.IIsmSpaceIntersection3D)Offset(SC.Cast(distance));
		}

		#endregion
	}
}
