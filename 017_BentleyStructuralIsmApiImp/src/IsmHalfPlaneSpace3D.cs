using System;
using System.Text;
using System.Xml;
using Bentley.Structural.Ism.Api_3_0;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// Half-space bounded by the plane through ReferencePoint with normal UnitNormalVector. Every
	/// constructor path normalizes the normal, so a stored normal always has unit length, whatever
	/// length was passed in.
	/// </summary>
	public class IsmHalfPlaneSpace3D : IsmSpace3D, IIsmHalfPlaneSpace3D, Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D, Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D
	{
		// Data Members
		//----------------------------------------------------------------------
		/// <summary>
		/// Reference point.
		/// </summary>
		private IsmPoint3D m_referencePoint;

		/// <summary>
		/// Unit normal vector.
		/// </summary>
		private IsmPoint3D m_unitNormalVector;

		// Constructors
		//----------------------------------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="referencePoint">
		/// Reference point.
		/// </param>
		/// <param name="normalVector">
		/// Normal vector.
		/// </param>
		public IsmHalfPlaneSpace3D(IsmPoint3D referencePoint, IsmPoint3D normalVector)
		{
			// Set point
			m_referencePoint = referencePoint;

			// Set normal vector - normalize it
			m_unitNormalVector = normalVector.UnitVector();
		}

		/// <summary>
		/// Construct object from a native common geometry.
		/// A Vector is used to represent a half-plane.
		/// </summary>
		/// <param name="vector">
		/// Common geometry IVector
		/// </param>
		/// <returns>
		/// IsmHalfPlaneSpace3D object
		/// </returns>
		public static IsmHalfPlaneSpace3D New(Bentley.Geometry.Common.IVector vector)
		{
			// The common geometry has no half-plane type, so a Vector stands in for one: its start
			// point is the reference point and its direction is the normal.
			Bentley.Geometry.DPoint3d referencePoint;
			Bentley.Geometry.DVector3d normalVector;
			vector.GetVector(out referencePoint, out normalVector);

			// The vector's direction is passed through the main constructor, so its length does
			// not matter; a direction of length 10 becomes a unit normal.
			return new IsmHalfPlaneSpace3D(new IsmPoint3D(referencePoint),
										   new IsmPoint3D(normalVector));
		}

		/// <summary>
		/// Construct object from a XmlReader.
		/// </summary>
		/// <param name="reader">
		/// XmlReader
		/// </param>
		/// <returns>
		/// IsmHalfPlaneSpace3D object
		/// </returns>
		public static IsmHalfPlaneSpace3D New(XmlReader reader)
		{
			// Check the current element type.
			IsmGeometric.CheckAtElementType(reader, "HalfPlaneSpace3D");

			// Read beginning tag of half-plane
			reader.ReadStartElement();

			// Read reference point
			IsmPoint3D referencePoint = IsmPoint3D.New(reader);
			// Read normal vector
			IsmPoint3D normalVector = IsmPoint3D.New(reader);

			// Read end tag of half-plane
			reader.ReadEndElement();

			// Create IsmHalfPlaneSpace3D object and return it
			return new IsmHalfPlaneSpace3D(referencePoint, normalVector);
		}

		// Member Functions
		//----------------------------------------------------------------------

		/// <inheritdoc/>
		public override Geometry.Common.IGeometry CommonGeometry()
		{
			// NOTE: A Vector is used to represent a half-plane.
			Bentley.Geometry.DPoint3d refPt = ReferencePoint.ToDPoint3d();
			// This is the inverse of New(IVector); the pair must stay in step, so changing one
			// means changing the other.
			Bentley.Geometry.DVector3d normalVector = UnitNormalVector.ToDVector3d();
			Bentley.Geometry.Common.Vector halfPlane = new Bentley.Geometry.Common.Vector(refPt, normalVector);
			// The tag marks this Vector as a half-plane and not a plain vector.
			IsmGeometryHelper.AddIsmGeometryTag(halfPlane, "IsmHalfPlaneSpace3D");

			return halfPlane;
		}

		/// <inheritdoc/>
		public override string UserString(int significantFigures)
		{
			// The user string is the XML form, so any change to ToXml also changes what users see.
			return ToXml(significantFigures);
		}

		/// <summary>
		/// Only another IsmHalfPlaneSpace3D can compare equal; any other geometric type, or null,
		/// gives false.
		/// </summary>
		public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			IsmHalfPlaneSpace3D hps = other as IsmHalfPlaneSpace3D;
			if (hps == null) return false;
			
			IsmPoint3D otherRef = hps.ReferencePoint;
			IsmPoint3D otherNormal = hps.UnitNormalVector;

			// Normals are compared with a zero absolute tolerance because both are unit length, so
			// a proportional tolerance alone scales correctly. Opposite normals never match, since
			// they bound opposite half-spaces.
			return ReferencePoint.Equals(otherRef, proportionalTolerance, absoluteTolerance) &&
				UnitNormalVector.Equals(otherNormal, proportionalTolerance, 0.0);
		}

		/// <summary>
		/// Writes the reference point and then the normal. New(XmlReader) reads them back
		/// positionally in the same order, so the two must not be swapped.
		/// </summary>
		public override string ToXml(int significantFigures)
		{
			// Pseudo schema
			//
			// type    : element
			// name    : HalfPlaneSpace3D
			// content : complexType
			//           sequence
			//             element (IsmPoint3D)
			//             element (IsmPoint3D)

			// Use a StringBuilder object
			StringBuilder strBuilder = new StringBuilder();

			// Beginning tag of half-plane
			strBuilder.Append("<HalfPlaneSpace3D>");

			// Add the reference point
			strBuilder.Append(m_referencePoint.ToXml(significantFigures));

			// Add the unit normal vector
			strBuilder.Append(m_unitNormalVector.ToXml(significantFigures));

			// Ending tag of half-plane
			strBuilder.Append("</HalfPlaneSpace3D>");

			// The normal is written already normalized, so a round trip through XML leaves its
			// length unchanged.
			return strBuilder.ToString();
		}

		/// <inheritdoc/>
		public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
		{
			// Define rootNode name
			XmlElement mp = rootNode;

			// The display label falls back to "HalfPlaneSpace3D" when no name override is given.
			XmlAttribute nameAttribute = xmlDoc.CreateAttribute("displayLabel");
			nameAttribute.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "HalfPlaneSpace3D");
			mp.Attributes.Append(nameAttribute);

			// Points
			XmlElement refP = xmlDoc.CreateElement("IsmPoint3D");
			XmlElement normP = xmlDoc.CreateElement("IsmPoint3D");

			m_referencePoint.GetPropertyObjectTreeViewContent(xmlDoc, refP, significantFigures, "Reference Point", userUnit);
			// No user unit is passed for the normal because it is a dimensionless direction,
			// unlike the reference point.
			m_unitNormalVector.GetPropertyObjectTreeViewContent(xmlDoc, normP, significantFigures, "Normal", null);

			// Append
			mp.AppendChild(refP);
			// Children are appended in reference-then-normal order, matching the XML layout.
			mp.AppendChild(normP);
		}

		#region IsmSpace3D
			/// <summary>
			/// These overrides route the base-class space operations to the typed methods below, so
			/// both paths give the same result.
			/// </summary>
			public override Bentley.Structural.Ism.Api_5_0.IsmSpace3DType SpaceType { get { return Bentley.Structural.Ism.Api_5_0.IsmSpace3DType.HalfPlaneSpace; } }
			protected override IsmSpace3D Scaled_Space(double scaleFactor) { return Scaled(scaleFactor); }
			protected override IsmSpace3D InLocalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem) { return InLocalCoordinates(coordinateSystem); }
			protected override IsmSpace3D InGlobalCoordinates_Space(IsmCoordinateSystem3D coordinateSystem) { return InGlobalCoordinates(coordinateSystem); }
		#endregion

		// Public Properties
		//----------------------------------------------------------------------

		/// <inheritdoc/>
		public IsmPoint3D ReferencePoint { get { return m_referencePoint; } }

		/// <inheritdoc/>
		public IsmPoint3D UnitNormalVector { get { return m_unitNormalVector; } }

		// Public Member Functions
		//----------------------------------------------------------------------

		/// <inheritdoc/>
		public IsmHalfPlaneSpace3D Scaled(double scaleFactor)
		{
			// Create scaled IsmHalfPlaneSpace3D
			return new IsmHalfPlaneSpace3D(ReferencePoint.Scaled(scaleFactor), UnitNormalVector);
		}

		/// <inheritdoc/>
		public new IsmHalfPlaneSpace3D Offset(IsmPoint3D distance)
		{
			// Return offset half space
			return (IsmHalfPlaneSpace3D)base.Offset(distance);
		}

		/// <inheritdoc/>
		public IsmHalfPlaneSpace3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
		{
			// The normal goes through the vector transform and not the point transform, so
			// translation does not move it. The constructor then normalizes it again.
			return new IsmHalfPlaneSpace3D(coordinateSystem.ToLocalCoordinates(ReferencePoint),
										   coordinateSystem.ToLocalVector(UnitNormalVector));
		}

		/// <inheritdoc/>
		public IsmHalfPlaneSpace3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
		{
			return new IsmHalfPlaneSpace3D(coordinateSystem.ToGlobalCoordinates(ReferencePoint),
										   coordinateSystem.ToGlobalVector(UnitNormalVector));
		}

		/// <summary>
		/// IIsmHalfPlaneSpace3D interface - Member
		/// </summary>

		#region IIsmHalfPlaneSpace3D and below

			IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
			{
				// Convert interface to actual implementation and call the function
				return InLocalCoordinates(SC.Cast(coordinateSystem));
			}

			/// <summary>
			/// SC.Cast turns the interface argument into the implementation type before the typed
			/// overload is called.
			/// </summary>
			IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
			{
				// Convert interface to actual implementation and call the function
				return InGlobalCoordinates(SC.Cast(coordinateSystem));
			}

			/// <summary>
			/// Offset relies on the base class returning an IsmHalfPlaneSpace3D; the cast in Offset
			/// throws if it does not.
			/// </summary>
			IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D.Offset(IIsmPoint3D distance)
			{
				// Convert interface to actual implementation and call the function
				return Offset(SC.Cast(distance));
			}

			/// <inheritdoc/>
			IIsmPoint3D IIsmHalfPlaneSpace3D.ReferencePoint { get { return ReferencePoint; } }

			/// <inheritdoc/>
			IIsmPoint3D IIsmHalfPlaneSpace3D.UnitNormalVector { get { return UnitNormalVector; } }

			/// <summary>
			/// The same delegation is repeated for each API version, so a change to one version
			/// must be made to all three.
			/// </summary>
			Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D.InLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
			{
				// Convert interface to actual implementation and call the function
				return InLocalCoordinates(SC.Cast(coordinateSystem));
			}

			Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
			{
				// Convert interface to actual implementation and call the function
				return InGlobalCoordinates(SC.Cast(coordinateSystem));
			}

			/// <summary>
			/// The Api_4_0 and Api_5_0 forms both reach the same Offset implementation.
			/// </summary>
			Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D.Offset(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D distance)
			{
				// Convert interface to actual implementation and call the function
				return Offset(SC.Cast(distance));
			}

			/// <inheritdoc/>
			Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D.ReferencePoint { get { return ReferencePoint; } }

			/// <inheritdoc/>
			Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmHalfPlaneSpace3D.UnitNormalVector { get { return UnitNormalVector; } }

			/// <summary>
			/// The Api_5_0 forms follow the same pattern as the versions above.
			/// </summary>
			Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D.InLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
			{
				// Convert interface to actual implementation and call the function
				return InLocalCoordinates(SC.Cast(coordinateSystem));
			}

			/// <summary>
			/// The Api_5_0 global transform also delegates to the shared implementation.
			/// </summary>
			Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
			{
				// Convert interface to actual implementation and call the function
				return InGlobalCoordinates(SC.Cast(coordinateSystem));
			}

			/// <summary>
			/// The Api_5_0 offset delegates to the shared Offset as well.
			/// </summary>
			Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D.Offset(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D distance)
			{
				// Convert interface to actual implementation and call the function
				return Offset(SC.Cast(distance));
			}

			/// <inheritdoc/>
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D.ReferencePoint { get { return ReferencePoint; } }

			/// <inheritdoc/>
			Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D.UnitNormalVector { get { return UnitNormalVector; } }
		#endregion
	}
}
