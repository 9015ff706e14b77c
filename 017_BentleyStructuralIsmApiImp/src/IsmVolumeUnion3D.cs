/*
 * Models the union of two volumes as a pair of operands, either of which may itself be a union, so
 * unions nest. Instances come from a common-geometry operation with exactly two members or from an
 * XML element with two child volumes. CommonGeometry and ToXml write the operands in that same
 * order. Nothing reassigns the operands after construction. The transforms build a new union from
 * the transformed operands, and the API 3.0, 4.0 and 5.0 sections forward to the public members.
 */
using System;
using System.Text;

using Bentley.Geometry.Common;
using Bentley.GeometryNET;


namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// This is the implementation class of IIsmVolumeUnion3D (ISM version 3.0 api).
	/// </summary>
	public class IsmVolumeUnion3D : IsmVolume3D,
										Api_3_0.IIsmVolumeUnion3D,
										Api_4_0.IIsmVolumeUnion3D,
										Api_5_0.IIsmVolumeUnion3D
	{
		/// <summary>
		/// Any IsmVolume3D, including another IsmVolumeUnion3D, so nested unions are handled by
		/// recursion through the operands' own methods.
		/// </summary>
		private IsmVolume3D m_firstOperand;
		private IsmVolume3D m_secondOperand;

		/// <summary>
		/// Stores both references as given, with no validation.
		/// </summary>
		public IsmVolumeUnion3D(IsmVolume3D firstOperand, IsmVolume3D secondOperand)
		{
			m_firstOperand = firstOperand;
			m_secondOperand = secondOperand;
		}

		/// <summary>
		/// Reverses CommonGeometry: the first member becomes the first operand and the second
		/// becomes the second. The operation's name is not checked here.
		/// </summary>
		public static IsmVolumeUnion3D New(IOperation operation)
		{
			IGeometry[] items = IsmGeometryHelper.ParseOperation(operation);
			// Any other member count is rejected here, before the items are indexed.
			if (items.Length != 2)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("operation", "The operation must contain 2 items");
			}
			// Each member is converted recursively; a member that converts to something other than
			// an IsmVolume3D makes the cast throw InvalidCastException.
			IsmVolume3D firstOperand = (IsmVolume3D)IsmGeometryHelper.ToIsmGeometry(items[0]);
			IsmVolume3D secondOperand = (IsmVolume3D)IsmGeometryHelper.ToIsmGeometry(items[1]);
			IsmVolumeUnion3D union = new IsmVolumeUnion3D(firstOperand, secondOperand);
			return union;
		}

		public static IsmVolumeUnion3D New(System.Xml.XmlReader reader)
		{
			// The element has no attributes, unlike VolumeExtrusion3D, so the reader moves
			// straight in to the two child volumes.
			IsmGeometric.CheckAtElementType(reader, "VolumeUnion3D");
			reader.ReadStartElement(); // move in

			// Two consecutive child elements are parsed in document order, giving the first and
			// second operands.
			IsmVolume3D firstOperand = (IsmVolume3D)IsmGeometryParser.ParseXml(reader);
			IsmVolume3D secondOperand = (IsmVolume3D)IsmGeometryParser.ParseXml(reader);

			reader.ReadEndElement(); // move out

			return new IsmVolumeUnion3D(firstOperand, secondOperand);
		}

		#region IIsmGeometric Members

		public override IGeometry CommonGeometry()
		{
			Operation operation = new Operation();

			// Named "Union", and the operands are added in the order New(IOperation) reads them
			// back.
			operation.SetName("Union");

			operation.AddMember(FirstOperand.CommonGeometry());
			operation.AddMember(SecondOperand.CommonGeometry());

			IsmGeometryHelper.AddIsmGeometryTag(operation, "IsmVolumeUnion3D");

			return operation;
		}

		public override string UserString(int significantFigures)
		{
			return this.ToXml(significantFigures);
		}

		/// <summary>
		/// Returns false for anything that is not an IsmVolumeUnion3D. The same tolerances are
		/// passed down to each operand comparison, so nested unions are compared recursively.
		/// </summary>
		public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			IsmVolumeUnion3D otherVolumeUnion3D = other as IsmVolumeUnion3D;
			if (otherVolumeUnion3D == null)
			{
				return false;
			}
			IsmSpace3D otherFirstOperand = otherVolumeUnion3D.FirstOperand;
			IsmSpace3D otherSecondOperand = otherVolumeUnion3D.SecondOperand;
			// The union operation is commutative i.e. A union B = B union A, so the 2 operands can be equal if they are
			// switched.
			return (this.FirstOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance) && this.SecondOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance))
																							||
				   (this.FirstOperand.Equals(otherSecondOperand, proportionalTolerance, absoluteTolerance) && this.SecondOperand.Equals(otherFirstOperand, proportionalTolerance, absoluteTolerance));
		}

		/// <summary>
		/// Writes only the two operand elements inside the wrapper, with significantFigures passed
		/// to each operand unchanged.
		/// </summary>
		public override string ToXml(int significantFigures)
		{
			StringBuilder returnVal = new StringBuilder();

			returnVal.Append("<VolumeUnion3D>");
			returnVal.Append(m_firstOperand.ToXml(significantFigures));
			returnVal.Append(m_secondOperand.ToXml(significantFigures));
			returnVal.Append("</VolumeUnion3D>");

			return returnVal.ToString();
		}

		/// <summary>
		/// Labels rootNode, then gives each operand its own new IsmVolume3D element and lets the
		/// operand fill it before appending it.
		/// </summary>
		public override void GetPropertyObjectTreeViewContent(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
		{
			System.Xml.XmlElement node = rootNode;

			System.Xml.XmlAttribute displayLabelNodeAttribute = xmlDoc.CreateAttribute("displayLabel");
			displayLabelNodeAttribute.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "VolumeUnion3D");
			node.Attributes.Append(displayLabelNodeAttribute);

			System.Xml.XmlElement firstOperandNode = xmlDoc.CreateElement("IsmVolume3D");
			System.Xml.XmlElement secondOperandNode = xmlDoc.CreateElement("IsmVolume3D");
			m_firstOperand.GetPropertyObjectTreeViewContent(xmlDoc, firstOperandNode, significantFigures, "First Operand", userUnit);
			m_secondOperand.GetPropertyObjectTreeViewContent(xmlDoc, secondOperandNode, significantFigures, "Second Operand", userUnit);

			node.AppendChild(firstOperandNode);
			node.AppendChild(secondOperandNode);
		}

		public override Api_5_0.IsmSpace3DType SpaceType
		{
			get
			{
				return Api_5_0.IsmSpace3DType.VolumeUnion;
			}
		}

		/// <summary>
		/// The _Volume hooks route base-class transform calls to the typed methods below.
		/// </summary>
		protected override IsmVolume3D Scaled_Volume(double scaleFactor)
		{
			return Scaled(scaleFactor);
		}

		protected override IsmVolume3D InLocalCoordinates_Volume(IsmCoordinateSystem3D coordinateSystem)
		{
			return InLocalCoordinates(coordinateSystem);
		}

		protected override IsmVolume3D InGlobalCoordinates_Volume(IsmCoordinateSystem3D coordinateSystem)
		{
			return InGlobalCoordinates(coordinateSystem);
		}
		
		#endregion
		#region IIsmVolumeUnion3D Members

		public IsmVolume3D FirstOperand
		{
			get { return m_firstOperand; }
		}

		public IsmVolume3D SecondOperand
		{
			get { return m_secondOperand; }
		}

		/// <summary>
		/// Relies on the base Offset returning an IsmVolumeUnion3D; otherwise this cast throws.
		/// </summary>
		public new IsmVolumeUnion3D Offset(IsmPoint3D distance)
		{
			return (IsmVolumeUnion3D)base.Offset(distance);
		}

		/// <summary>
		/// Applies the same frame to both operands and wraps the results in a new union, leaving
		/// this instance unchanged.
		/// </summary>
		public IsmVolumeUnion3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
		{
			return new IsmVolumeUnion3D(this.FirstOperand.InLocalCoordinates(coordinateSystem), this.SecondOperand.InLocalCoordinates(coordinateSystem));
		}

		public IsmVolumeUnion3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
		{
			return new IsmVolumeUnion3D(this.FirstOperand.InGlobalCoordinates(coordinateSystem), this.SecondOperand.InGlobalCoordinates(coordinateSystem));
		}

		/// <summary>
		/// Both operands are scaled by the same factor; for a nested union this recurses down
		/// through every level.
		/// </summary>
		public IsmVolumeUnion3D Scaled(double scaleFactor)
		{
			return new IsmVolumeUnion3D(this.FirstOperand.Scaled(scaleFactor), this.SecondOperand.Scaled(scaleFactor));
		}

		#endregion
		#region API 3.0 Members

		/// <summary>
		/// The cast to the 3.0 interface throws InvalidCastException if the operand's class does
		/// not implement it; the 4.0 and 5.0 sections do the same.
		/// </summary>
		Api_3_0.IIsmVolume3D Api_3_0.IIsmVolumeUnion3D.FirstOperand
		{
			get { return (Api_3_0.IIsmVolume3D)FirstOperand; }
		}

		Api_3_0.IIsmVolume3D Api_3_0.IIsmVolumeUnion3D.SecondOperand
		{
			get { return (Api_3_0.IIsmVolume3D)SecondOperand; }
		}

		Api_3_0.IIsmVolumeUnion3D Api_3_0.IIsmVolumeUnion3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			// The argument passes through SC.Cast before the typed call, and the new union is cast
			// back to the 3.0 interface.
			return (Api_3_0.IIsmVolumeUnion3D)this.InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_3_0.IIsmVolumeUnion3D Api_3_0.IIsmVolumeUnion3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_3_0.IIsmVolumeUnion3D)this.InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_3_0.IIsmVolumeUnion3D Api_3_0.IIsmVolumeUnion3D.Offset(Api_3_0.IIsmPoint3D distance)
		{
			return (Api_3_0.IIsmVolumeUnion3D)this.Offset(SC.Cast(distance));
		}

		#endregion
		#region API 4.0 Members

		Api_4_0.IIsmVolume3D Api_4_0.IIsmVolumeUnion3D.FirstOperand
		{
			get { return (Api_4_0.IIsmVolume3D)FirstOperand; }
		}

		Api_4_0.IIsmVolume3D Api_4_0.IIsmVolumeUnion3D.SecondOperand
		{
			get { return (Api_4_0.IIsmVolume3D)SecondOperand; }
		}

		Api_4_0.IIsmVolumeUnion3D Api_4_0.IIsmVolumeUnion3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_4_0.IIsmVolumeUnion3D)this.InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_4_0.IIsmVolumeUnion3D Api_4_0.IIsmVolumeUnion3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_4_0.IIsmVolumeUnion3D)this.InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_4_0.IIsmVolumeUnion3D Api_4_0.IIsmVolumeUnion3D.Offset(Api_4_0.IIsmPoint3D distance)
		{
			return (Api_4_0.IIsmVolumeUnion3D)this.Offset(SC.Cast(distance));
		}

		#endregion
		#region API 5.0 Members

		Api_5_0.IIsmVolume3D Api_5_0.IIsmVolumeUnion3D.FirstOperand
		{
			get { return (Api_5_0.IIsmVolume3D)FirstOperand; }
		}

		Api_5_0.IIsmVolume3D Api_5_0.IIsmVolumeUnion3D.SecondOperand
		{
			get { return (Api_5_0.IIsmVolume3D)SecondOperand; }
		}

		Api_5_0.IIsmVolumeUnion3D Api_5_0.IIsmVolumeUnion3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_5_0.IIsmVolumeUnion3D)this.InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmVolumeUnion3D Api_5_0.IIsmVolumeUnion3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_5_0.IIsmVolumeUnion3D)this.InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmVolumeUnion3D Api_5_0.IIsmVolumeUnion3D.Offset(Api_5_0.IIsmPoint3D distance)
		{
			return (Api_5_0.IIsmVolumeUnion3D)this.Offset(SC.Cast(distance));
		}

		#endregion
	}
}
