/*
 * Models a solid formed by extruding a 2D base shape through a thickness, placed by a 3D
 * coordinate system and tagged with a placement value. Instances come from the constructor or from
 * two factories: one reads a common-geometry group and the other an XML element. CommonGeometry
 * and ToXml write the same four values back in the layouts those factories expect. Nothing in the
 * class reassigns the fields after construction, so Scaled, InLocalCoordinates and
 * InGlobalCoordinates each return a new instance, and the base-class _Volume hooks route to them.
 * The API 3.0, 4.0 and 5.0 sections forward to the public members.
 */
using System;
using System.Text;

using Bentley.Geometry.Common;
using Bentley.GeometryNET;


namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// This is the implementation class of IIsmVolumeExtrusion3D (ISM version 3.0 api).
	/// </summary>
	public class IsmVolumeExtrusion3D : IsmVolume3D,
										 Api_3_0.IIsmVolumeExtrusion3D,
										 Api_4_0.IIsmVolumeExtrusion3D,
										 Api_5_0.IIsmVolumeExtrusion3D
	{
		/// <summary>
		/// Frame that positions the extrusion; Equals compares its Axes and Origin separately, with
		/// different tolerances.
		/// </summary>
		private IsmCoordinateSystem3D m_coordinateSystem;
		/// <summary>
		/// Profile that is extruded; the coordinate-system transforms pass this same reference on
		/// to the new instance unchanged.
		/// </summary>
		private IsmShape2D m_baseShape;
		/// <summary>
		/// Extrusion length; Scaled multiplies it by the factor, and the tree view prints it with
		/// the user unit appended.
		/// </summary>
		private double m_thickness;
		/// <summary>
		/// Held as the API 5.0 enum; CommonGeometry stores it as an int, while ToXml writes its
		/// name.
		/// </summary>
		private Api_5_0.IsmExtrusionPlacement m_placement;

		/// <summary>
		/// Stores the references and values as given, with no validation.
		/// </summary>
		public IsmVolumeExtrusion3D(IsmCoordinateSystem3D coordinateSystem, IsmShape2D baseShape, double thickness, Api_5_0.IsmExtrusionPlacement placement)
		{
			m_coordinateSystem = coordinateSystem;
			m_baseShape = baseShape;
			m_thickness = thickness;
			m_placement = placement;
		}

		/// <summary>
		/// Reverses CommonGeometry: the coordinate system must be the first member and the base
		/// shape the second, with thickness and placement read from the group's extended data.
		/// </summary>
		public static IsmVolumeExtrusion3D New(IGroup group)
		{
			IGeometry[] items = IsmGeometryHelper.ParseGroup(group);
			// Any other member count is rejected here, before items[0] and items[1] are indexed.
			if (items.Length != 2)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("group", "The group must contain 2 items");
			}
			IsmCoordinateSystem3D coordinateSystem = (IsmCoordinateSystem3D)IsmGeometryHelper.ToIsmGeometry(items[0]);
			IsmShape2D baseShape = (IsmShape2D)IsmGeometryHelper.ToIsmGeometry(items[1]);

			Bentley.Collections.IReadAndRemoveNamedValues<object> extendedData = group.ExtendedData;
			// This unbox only succeeds if the entry was stored as a boxed double, as
			// CommonGeometry does.
			double thickness = (double)extendedData["Thickness"];
			// CommonGeometry stores the placement as an int, so this unbox relies on the enum
			// having int as its underlying type.
			Api_5_0.IsmExtrusionPlacement placement = (Api_5_0.IsmExtrusionPlacement)extendedData["Placement"];

			IsmVolumeExtrusion3D extrusion = new IsmVolumeExtrusion3D(coordinateSystem, baseShape, thickness, placement);

			return extrusion;
		}

		/// <summary>
		/// Reads a VolumeExtrusion3D element in the layout ToXml writes: thickness and placement
		/// attributes, then a coordinate-system child followed by a base-shape child.
		/// </summary>
		public static IsmVolumeExtrusion3D New(System.Xml.XmlReader reader)
		{
			IsmGeometric.CheckAtElementType(reader, "VolumeExtrusion3D");

			// The attributes are read before ReadStartElement, because they are only available
			// while the reader sits on the start tag. Invariant culture matches ToXml, so "2.5"
			// parses the same under any locale.
			double thickness = double.Parse(reader["thickness"], System.Globalization.CultureInfo.InvariantCulture);
			// Parsing ignores case, so a placement name written by ToXml is accepted however its
			// letters are cased.
			Api_5_0.IsmExtrusionPlacement placement = (Api_5_0.IsmExtrusionPlacement)Enum.Parse(typeof(Api_5_0.IsmExtrusionPlacement), reader["placement"], true);

			reader.ReadStartElement(); // move in

			// The children must appear in this order; a base shape placed first would be handed to
			// the coordinate-system reader.
			IsmCoordinateSystem3D coordinateSystem = IsmCoordinateSystem3D.New(reader);
			IsmShape2D baseShape = (IsmShape2D)IsmGeometryParser.ParseXml(reader);

			reader.ReadEndElement(); // move out

			return new IsmVolumeExtrusion3D(coordinateSystem, baseShape, thickness, placement);
		}

		#region IIsmGeometric Members

		public override IGeometry CommonGeometry()
		{
			Group returnVal = new Group();
			// Member order matters: New(IGroup) takes the first member as the coordinate system
			// and the second as the base shape.
			returnVal.AddMember(this.CoordinateSystem.CommonGeometry());
			returnVal.AddMember(this.BaseShape.CommonGeometry());

            Bentley.Collections.IAddAndSetNamedValues<Object> extendedData = 
                returnVal.ExtendedDataValueSetter;
			extendedData.Add("Thickness", this.Thickness);
            // Stored as an int rather than the enum.
            extendedData.Add("Placement", (int)this.Placement);

			IsmGeometryHelper.AddIsmGeometryTag(returnVal, "IsmVolumeExtrusion3D");

			return returnVal;
		}

		public override string UserString(int significantFigures)
		{
			return this.ToXml(significantFigures);
		}

		/// <summary>
		/// Returns false for anything that is not an IsmVolumeExtrusion3D. Placement must match
		/// exactly; the origin, base shape and thickness use the caller's tolerances. The axes use
		/// a derived tolerance.
		/// </summary>
		public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			IsmVolumeExtrusion3D otherVolumeExtrusion3D = other as IsmVolumeExtrusion3D;
			if (otherVolumeExtrusion3D == null)
			{
				return false;
			}
			IsmCoordinateSystem3D otherCoordinateSystem = otherVolumeExtrusion3D.CoordinateSystem;
			IsmShape2D otherBaseShape = otherVolumeExtrusion3D.BaseShape;
			double otherThickness = otherVolumeExtrusion3D.Thickness;
			Api_5_0.IsmExtrusionPlacement otherPlacement = otherVolumeExtrusion3D.Placement;

			// Despite its name, this ends up holding the larger of the thickness and the base
			// shape's bounding-box diagonal.
			double minThickness = this.Thickness;
			if (this.BaseShape != null)
			{
				double baseShapeDiagonal = this.BaseShape.BoundingBox.DiagonalLength();
				minThickness = Math.Max(minThickness, baseShapeDiagonal);
			}
			// Turns the length tolerance into a ratio for comparing axes. Example: thickness 2,
			// diagonal 50 and absolute tolerance 0.001 give 0.001 / 50 = 0.00002. A zero size with
			// a positive tolerance gives infinity, which the next line caps to 0.1.
			double absDouble = absoluteTolerance / minThickness;
			absDouble = Math.Min(absDouble, 0.1);

			return			(this.CoordinateSystem.Axes.Equals(otherCoordinateSystem.Axes, absDouble)) &&
							(this.CoordinateSystem.Origin.Equals(otherCoordinateSystem.Origin, proportionalTolerance, absoluteTolerance)) &&
							(this.BaseShape.Equals(otherBaseShape, proportionalTolerance, absoluteTolerance)) &&
							(IsmMath.DoubleEquals(this.Thickness, otherThickness, proportionalTolerance, absoluteTolerance)) &&
							(this.Placement == otherPlacement);
		}

		/// <summary>
		/// Emits attributes first and child elements second, matching what New(XmlReader) expects.
		/// Only the thickness uses the clamped figure count; the children receive
		/// significantFigures unchanged. For example, 20 formats the thickness with "G16".
		/// </summary>
		public override string ToXml(int significantFigures)
		{
			// restrain significant figures to be within 1 and 16
			int sigFigLimited = Math.Max(1, Math.Min(16, significantFigures));

			// this string represents the substring containing the formatting
			string formatting = "G" + sigFigLimited.ToString(System.Globalization.CultureInfo.InvariantCulture);

			StringBuilder returnVal = new StringBuilder();

			returnVal.Append("<VolumeExtrusion3D ");
            returnVal.Append(
                String.Format("thickness=\"{0}\" ", Thickness.ToString(formatting, System.Globalization.CultureInfo.InvariantCulture)));
			// Writes the enum name, which New(XmlReader) parses back.
			returnVal.Append(string.Format("placement=\"{0}\" ", this.Placement.ToString()));
			returnVal.Append(">");
			returnVal.Append(m_coordinateSystem.ToXml(significantFigures));
			returnVal.Append(m_baseShape.ToXml(significantFigures));
			returnVal.Append("</VolumeExtrusion3D>");

			return returnVal.ToString();
		}

		/// <summary>
		/// Fills rootNode itself rather than creating a new node. It adds a display label, then
		/// Thickness and Placement elements, then one element each for the coordinate system and
		/// base shape. Those children populate their own elements.
		/// </summary>
		public override void GetPropertyObjectTreeViewContent(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
		{
			// restrain significant figures to be within 1 and 16
			int sigFigLimited = Math.Max(1, Math.Min(16, significantFigures));
			// this string represents the substring containing the formatting
			string formatting = "G" + sigFigLimited.ToString(System.Globalization.CultureInfo.InvariantCulture);

			System.Xml.XmlElement node = rootNode;

			System.Xml.XmlAttribute displayLabelNodeAttribute = xmlDoc.CreateAttribute("displayLabel");
			displayLabelNodeAttribute.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "VolumeExtrusion3D");
			node.Attributes.Append(displayLabelNodeAttribute);

			string thickness = Thickness.ToString(formatting, System.Globalization.CultureInfo.InvariantCulture);
			if (!string.IsNullOrEmpty(userUnit))
			{
				// For example, "2.5" with unit "m" is shown as "2.5 m"; a null or empty unit
				// leaves the number bare.
				thickness = thickness + " " + userUnit;
			}
			System.Xml.XmlElement thicknessNode = xmlDoc.CreateElement("double");
			System.Xml.XmlAttribute thicknessNodeAttribute = xmlDoc.CreateAttribute("displayLabel");
			thicknessNodeAttribute.Value = "Thickness";
			thicknessNode.Attributes.Append(thicknessNodeAttribute);
			System.Xml.XmlText thicknessValue = xmlDoc.CreateTextNode(thickness);
			thicknessNode.AppendChild(thicknessValue);
			node.AppendChild(thicknessNode);

			System.Xml.XmlElement placementNode = xmlDoc.CreateElement("IsmExtrusionPlacement");
			System.Xml.XmlAttribute placementNodeAttribute = xmlDoc.CreateAttribute("displayLabel");
			placementNodeAttribute.Value = "Placement";
			placementNode.Attributes.Append(placementNodeAttribute);
			System.Xml.XmlText placementValue = xmlDoc.CreateTextNode(Placement.ToString());
			placementNode.AppendChild(placementValue);
			node.AppendChild(placementNode);

			System.Xml.XmlElement coordinateSystemNode = xmlDoc.CreateElement("IsmCoordinateSystem3D");
			System.Xml.XmlElement baseShapeNode = xmlDoc.CreateElement("IsmShape2D");
			m_coordinateSystem.GetPropertyObjectTreeViewContent(xmlDoc, coordinateSystemNode, significantFigures, "Coordinate System", userUnit);
			m_baseShape.GetPropertyObjectTreeViewContent(xmlDoc, baseShapeNode, significantFigures, "Base Shape", userUnit);

			node.AppendChild(coordinateSystemNode);
			node.AppendChild(baseShapeNode);
		}

		public override Api_5_0.IsmSpace3DType SpaceType
		{
			get
			{
				return Api_5_0.IsmSpace3DType.VolumeExtrusion;
			}
		}

		/// <summary>
		/// The three _Volume overrides let base-class code reach the typed transforms below through
		/// the IsmVolume3D return type.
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
		#region IIsmVolumeExtrusion3D Members

		public IsmCoordinateSystem3D CoordinateSystem
		{
			get { return m_coordinateSystem; }
		}

		public IsmShape2D BaseShape
		{
			get { return m_baseShape; }
		}

		public double Thickness
		{
			get { return m_thickness; }
		}

		public Api_5_0.IsmExtrusionPlacement Placement
		{
			get { return m_placement; }
		}

		/// <summary>
		/// Relies on the base Offset returning an IsmVolumeExtrusion3D; otherwise this cast throws.
		/// </summary>
		public new IsmVolumeExtrusion3D Offset(IsmPoint3D distance)
		{
			return (IsmVolumeExtrusion3D)base.Offset(distance);
		}

		/// <summary>
		/// Only the coordinate system is re-expressed. The base shape, thickness and placement are
		/// carried over unchanged, and the base shape instance is shared with the original.
		/// </summary>
		public IsmVolumeExtrusion3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
		{
			IsmCoordinateSystem3D newCoordinateSystem = this.CoordinateSystem.InLocalCoordinates(coordinateSystem);

			return new IsmVolumeExtrusion3D(newCoordinateSystem, this.BaseShape, this.Thickness, this.Placement);
		}

		public IsmVolumeExtrusion3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
		{
			IsmCoordinateSystem3D newCoordinateSystem = this.CoordinateSystem.InGlobalCoordinates(coordinateSystem);

			return new IsmVolumeExtrusion3D(newCoordinateSystem, this.BaseShape, this.Thickness, this.Placement);
		}
		
		/// <summary>
		/// Scales every length: the frame, the profile and the thickness. Example: factor 2 turns
		/// thickness 3 into 6. Placement is left unchanged.
		/// </summary>
		public IsmVolumeExtrusion3D Scaled(double scaleFactor)
		{
			IsmCoordinateSystem3D newCoordinateSystem = this.CoordinateSystem.Scaled(scaleFactor);
			IsmShape2D newBaseShape = this.BaseShape.Scaled(scaleFactor);
			double newThickness = this.Thickness * scaleFactor;

			return new IsmVolumeExtrusion3D(newCoordinateSystem, newBaseShape, newThickness, this.Placement);
		}

		#endregion
		#region API 3.0 Members

		/// <summary>
		/// Each API 3.0 member forwards to the public member of the same name. Only the placement
		/// is converted, through Cast3, to the 3.0 enum type.
		/// </summary>
		Api_3_0.IIsmCoordinateSystem3D Api_3_0.IIsmVolumeExtrusion3D.CoordinateSystem
		{
			get { return this.CoordinateSystem; }
		}

		Api_3_0.IIsmShape2D Api_3_0.IIsmVolumeExtrusion3D.BaseShape
		{
			get { return this.BaseShape; }
		}

		double Api_3_0.IIsmVolumeExtrusion3D.Thickness
		{
			get { return this.Thickness; }
		}

		Api_3_0.IsmExtrusionPlacement Api_3_0.IIsmVolumeExtrusion3D.Placement
		{
			get { return SC.Cast3(this.Placement); }
		}

		Api_3_0.IIsmVolumeExtrusion3D Api_3_0.IIsmVolumeExtrusion3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			// The argument passes through SC.Cast before the typed call, and the result is cast
			// back to the 3.0 interface.
			return (Api_3_0.IIsmVolumeExtrusion3D)this.InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_3_0.IIsmVolumeExtrusion3D Api_3_0.IIsmVolumeExtrusion3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_3_0.IIsmVolumeExtrusion3D)this.InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_3_0.IIsmVolumeExtrusion3D Api_3_0.IIsmVolumeExtrusion3D.Offset(Api_3_0.IIsmPoint3D distance)
		{
			return (Api_3_0.IIsmVolumeExtrusion3D)this.Offset(SC.Cast(distance));
		}

		#endregion
		#region API 4.0 Members

		/// <summary>
		/// The 4.0 section repeats the 3.0 forwarding, using Cast4 for the placement.
		/// </summary>
		Api_4_0.IIsmCoordinateSystem3D Api_4_0.IIsmVolumeExtrusion3D.CoordinateSystem
		{
			get { return this.CoordinateSystem; }
		}

		Api_4_0.IIsmShape2D Api_4_0.IIsmVolumeExtrusion3D.BaseShape
		{
			get { return this.BaseShape; }
		}

		double Api_4_0.IIsmVolumeExtrusion3D.Thickness
		{
			get { return this.Thickness; }
		}

		Api_4_0.IsmExtrusionPlacement Api_4_0.IIsmVolumeExtrusion3D.Placement
		{
			get { return SC.Cast4(this.Placement); }
		}

		Api_4_0.IIsmVolumeExtrusion3D Api_4_0.IIsmVolumeExtrusion3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_4_0.IIsmVolumeExtrusion3D)this.InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_4_0.IIsmVolumeExtrusion3D Api_4_0.IIsmVolumeExtrusion3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_4_0.IIsmVolumeExtrusion3D)this.InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_4_0.IIsmVolumeExtrusion3D Api_4_0.IIsmVolumeExtrusion3D.Offset(Api_4_0.IIsmPoint3D distance)
		{
			return (Api_4_0.IIsmVolumeExtrusion3D)this.Offset(SC.Cast(distance));
		}

		#endregion
		#region API 5.0 Members

		/// <summary>
		/// The 5.0 section repeats the same forwarding; the placement still goes through Cast5 even
		/// though it is already stored as the 5.0 enum.
		/// </summary>
		Api_5_0.IIsmCoordinateSystem3D Api_5_0.IIsmVolumeExtrusion3D.CoordinateSystem
		{
			get { return this.CoordinateSystem; }
		}

		Api_5_0.IIsmShape2D Api_5_0.IIsmVolumeExtrusion3D.BaseShape
		{
			get { return this.BaseShape; }
		}

		double Api_5_0.IIsmVolumeExtrusion3D.Thickness
		{
			get { return this.Thickness; }
		}

		Api_5_0.IsmExtrusionPlacement Api_5_0.IIsmVolumeExtrusion3D.Placement
		{
			get { return SC.Cast5(this.Placement); }
		}

		Api_5_0.IIsmVolumeExtrusion3D Api_5_0.IIsmVolumeExtrusion3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_5_0.IIsmVolumeExtrusion3D)this.InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmVolumeExtrusion3D Api_5_0.IIsmVolumeExtrusion3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return (Api_5_0.IIsmVolumeExtrusion3D)this.InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmVolumeExtrusion3D Api_5_0.IIsmVolumeExtrusion3D.Offset(Api_5_0.IIsmPoint3D distance)
		{
			return (Api_5_0.IIsmVolumeExtrusion3D)this.Offset(SC.Cast(distance));
		}

		#endregion
	}
}
