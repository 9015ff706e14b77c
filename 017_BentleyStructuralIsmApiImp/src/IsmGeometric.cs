using System;
using System.Xml;

using Api3 = Bentley.Structural.Ism.Api_3_0;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {
	using System;
	using System.Xml;

	using Geometry.Common;

	//////////////////////////////////////////////////////////////////////////////// IsmGeometric base class

	///<summary>Base class for geometry objects, including:  physical or non-existent points, curves, surfaces and meshes.
	///This class represents the abstract geometric object, and does not store any values by itself.
	/// </summary>
	public abstract partial class IsmGeometric : MarshalByRefObject,Api3.IIsmGeometric, Api4.IIsmGeometric, Api5.IIsmGeometric {

		#region Core abstract methods
		// In this section are methods to be implemented by quite a few direct subclasses
		// and indirect subclasses.  None of the following would be meaningful in only
		// some subclasses; rather, these methods are prerequisites to the very notion of
		// each subclass being "geometric".
        // Methods in this section are abstract, maning that no code is present in this
        // this class - each method must be provided by each subclass.

        /// <summary>
        /// Gets the common bentley geometry form of the object
        /// That can be used to pass into unmanaged/legacy API
        /// </summary>
        /// <returns>Bentley.GeometryNET equivalent form</returns>
        public abstract IGeometry CommonGeometry();

        /// <summary>
        /// Gets the dimensions of the geometry (e.g., 1 for curve, 2 for surface)
        /// </summary>
        public abstract Int32 Dimensions { get; }

        /// <summary>
        /// Creates a scaled version of the geometry.
        /// </summary>
        /// <param name="scaleFactor">amount to scale geometry</param>
        /// <returns>New geometry Object</returns>
        public abstract IsmGeometric Scaled_Geometric(Double scaleFactor);



		///<summary>Tests for "equivalence", within given proportional and absolute tolerances.
		///Meant to be sufficiently optimized that it can be used in "inner loops"
		///during optimization and viewing.</summary>
		public abstract Boolean Equals(IsmGeometric other,Double proportionalTolerance,Double absoluteTolerance);


		///<summary>XML string representation of this object, with C/C++ "%.gf" parameter.
			///significantFigures == -1 means round trip representation (just enough to get back the exact same value)
		///</summary>
		public abstract String ToXml(Int32 significantFigures);

		/// <summary>
		/// String representation of this object, based on ToXml(16).
		/// </summary>
		public override String ToString() {
			// A double carries about 15.95 decimal digits, so 16 keeps ToString close to the
			// stored values. Pass -1 to ToXml when an exact round trip is needed.
			return ToXml(16);		// 16 significant should be enough to get back the same double precision numbers that going *into* Api.
        }



		/// <summary>
		/// GetPropertyObjectTreeViewContent() returns XmlNodes for use in Windows.Forms.TreeView.Nodes.XmlNodeList,
		/// with nodes being annotated with Text and ToolTipText (rather than InnerText and Value).
		///
		///	If nameOverride is not null, it will be used in place of the TypeName of each top-level XML element of the IsmGeometric object.
		/// Otherwise, Type.Name is used instead.
		/// </summary>
		///
		/// <param name="rootNode">rootNode parameter is an XmlElement opened for appending child elements</param>
		/// <param name="significantFigures">
		/// If nonNegative, it specifies the C/C++ style significant digits parameter of "%.gf" which is used on the Double precision numbers printout.
		/// If -1, it means roundTrip printout.
		/// </param>
		/// <param name="nameOverride">
		/// is used in place of the TypeName of each top-level XML element of the IsmGeometric object, if it is not null.  Otherwise, Type.Name is used instead.
		/// </param>
		public abstract void GetPropertyObjectTreeViewContent(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement rootNode, Int32 significantFigures, String nameOverride, String userUnit);
		#endregion

        #region Utilities for subclasses

        ////////////////////////////////////////////////////////////////////////////////
		// SUBCLASS UTILITIES
		// All (both public and protected) functions in this section are not supposed to be primary API functions.  They are for IsmGeometric *subclasses*.

		///<summary>This function is convenient from within AppendXml, where C/C++ "%.gf" parameter will have already been set.
		/// reader.NodeType needs to be XmlNodeType.Element, and then .Name will be compared with elementType, and if it doesn't match then exception thrown.
		///</summary>
		///<param name="reader">the reader must be constructed based on an XML document of an IsmGeometric *subclass* that completely matches the schema.</param>
		///<param name="elementType">Element name needs to be a match (this is required by the IsmGeometric *subclass* schema)</param>
		protected static void CheckAtElementType(System.Xml.XmlReader reader,String elementType) {
			// The node type is checked before the name because Name is also set on end elements.
			// Without this check, a closing tag with the right name would pass.
			if(reader.NodeType!=XmlNodeType.Element) {
				IsmExceptionHelper.Throw("Unexpected XmlNodeType \""+reader.NodeType.ToString()+"\"");
			}
			// Names are compared ordinally and case-sensitively. A prefixed element such as
			// "ns:Point" fails against "Point".
			if(reader.Name!=elementType) {
				IsmExceptionHelper.Throw("XmlReader is not at "+elementType+" element (instead at \""+reader.Name+"\" element)");
			}
		}

		/// <summary>
		/// Both null and empty mean no override. For example, ("Start", "IsmPoint3D") gives "Start
		/// (IsmPoint3D)", while (null, "IsmPoint3D") gives "IsmPoint3D".
		/// </summary>
		protected static String FormatTreeViewContentNodeDisplayLabel(String nameOverride,String typeName) {
			return String.IsNullOrEmpty(nameOverride) ? typeName : String.Format("{0} ({1})",nameOverride,typeName);
		}
		#endregion



		///<summary>Round trip XML-based string representation of this instance, and then construct another instance from that string.</summary>
		public IsmGeometric TestRoundTripXml() {
			// This uses 15 digits rather than the 16 of ToString, so the parsed copy may differ in
			// its last bit. Compare it with Equals and a tolerance, not exact equality.
			String xml = ToXml(15);		// 15 significant digits is almost enough, but can't quite manage to get bit-accurate for all values.
			// The parser picks the concrete subclass from the XML, so each subclass's ToXml output
			// must be something IsmGeometryParser accepts.
			IsmGeometric retVal = IsmGeometryParser.ParseXml(xml);
			return retVal;
		}





		///<summary>Gives this MarshalByRefObject an infinite lifetime.</summary>
		public override Object InitializeLifetimeService() {
			// A null lease means remoting never collects this object. A proxy held in another
			// application domain therefore stays valid, but the object lives until its domain
			// unloads.
			return null;	// Infinite lifetime.
		}


		///<summary>String representation of this object with the given number of significant figures, based on ToXml().</summary>
		public virtual String UserString(Int32 significantFigures) {
			// Subclasses may override this with a friendlier form. By default it is the same XML,
			// and -1 means a round trip.
			return ToXml(significantFigures);
		}


		#region The implementations of memebers from Api_3_0.IIsmGeometric

		/// <summary>
		/// Each versioned interface forwards to the single abstract Equals, so subclasses implement
		/// equivalence once. The argument is first converted back to an IsmGeometric by SC.Cast.
		/// </summary>
		Boolean Api3.IIsmGeometric.Equals(Api3.IIsmGeometric other,Double proportionalTolerance,Double absoluteTolerance) {
			return Equals(SC.Cast(other),proportionalTolerance,absoluteTolerance);
		}

		#endregion

		#region The implementations of memebers from Api_4_0.IIsmGeometric

		/// <summary>
		/// Same forwarding as the Api_3_0 form, so all versions give identical results.
		/// </summary>
		Boolean Api4.IIsmGeometric.Equals(Api4.IIsmGeometric other,Double proportionalTolerance,Double absoluteTolerance) {
			return Equals(SC.Cast(other),proportionalTolerance,absoluteTolerance);
		}

		#endregion

		#region The implementations of memebers from Api_5_0.IIsmGeometric

		/// <summary>
		/// Same forwarding as the Api_3_0 form, so all versions give identical results.
		/// </summary>
		Boolean Api5.IIsmGeometric.Equals(Api5.IIsmGeometric other,Double proportionalTolerance,Double absoluteTolerance) {
			return Equals(SC.Cast(other),proportionalTolerance,absoluteTolerance);
		}

		#endregion

	}
}
