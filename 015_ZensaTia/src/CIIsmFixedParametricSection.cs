using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{	
	/// <summary>
	/// IIsmFixedParametricSection
	/// </summary>
	[ComVisible(false)]
	public class CIIsmFixedParametricSection : ITypeCast, IIsmFixedParametricSection
	{
		/// <summary>
		/// This is the only state the class holds. Every member forwards to it, so changes made
		/// through any other reference to the same model object show up here at once.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection mIIsmFixedParametricSection;
		
		/// <summary>
		/// The argument is stored as given, with no null check. Passing null only fails later, on
		/// the first member access.
		/// </summary>
		public
		CIIsmFixedParametricSection( Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection IIsmFixedParametricSection )
		{
			
			mIIsmFixedParametricSection = IIsmFixedParametricSection;

		}

		/// <summary>
		/// IIsmSectionProperties Section Properties of the shape.
		/// </summary>

		
		IIsmSectionProperties IIsmConstantSection.SectionProperties
		{
			get
			
			{
				// Each getter reads the underlying property twice, once for the null test and once
				// to wrap it, so the underlying getter runs twice per call. A null result is
				// returned as null rather than wrapped, so COM clients can test for absence.
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).SectionProperties == null)
					return null;
				else
					return new CIIsmSectionProperties( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).SectionProperties );
			}
		}

		/// <summary>
		/// Section Properties of the mirror.
		/// </summary>

		
		IIsmSectionProperties IIsmConstantSection.MirroredSectionProperties
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).MirroredSectionProperties == null)
					return null;
				else
					return new CIIsmSectionProperties( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).MirroredSectionProperties );
			}
		}

		/// <summary>
		/// Shape for the section
		/// </summary>

		
		IIsmShape2D IIsmConstantSection.Shape
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).Shape == null)
					return null;
				else
					return new CIIsmShape2D( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).Shape );
			}
		}

		/// <summary>
		/// Shape for the mirrored section
		/// </summary>

		
		IIsmShape2D IIsmConstantSection.MirroredShape
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).MirroredShape == null)
					return null;
				else
					return new CIIsmShape2D( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).MirroredShape );
			}
		}

		/// <summary>
		/// List of BuiltUpSectionComponents that refer to this Section as the Base Section
		/// </summary>

		
		IList_IIsmBuiltUpSectionComponent_ IIsmConstantSection.UsedByBuiltUpSectionComponents
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).UsedByBuiltUpSectionComponents == null)
					return null;
				else
					return new CIList_IIsmBuiltUpSectionComponent_( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).UsedByBuiltUpSectionComponents );
			}
		}

		/// <summary>
		/// List of VaryingSectionSegments that refer to this Section as the start Section
		/// </summary>

		
		IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).UsedByVaryingSectionSegmentsAtStart == null)
					return null;
				else
					return new CIList_IIsmVaryingSectionSegment_( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).UsedByVaryingSectionSegmentsAtStart );
			}
		}

		/// <summary>
		/// List of VaryingSectionSegments that refer to this Section as the end Section
		/// </summary>

		
		IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).UsedByVaryingSectionSegmentsAtEnd == null)
					return null;
				else
					return new CIList_IIsmVaryingSectionSegment_( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection).UsedByVaryingSectionSegmentsAtEnd );
			}
		}

		/// <summary>
		/// List of curve members using this element section
		/// </summary>

		
		IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmSection).UsedByCurveMembers == null)
					return null;
				else
					return new CIList_IIsmCurveMember_( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmSection).UsedByCurveMembers );
			}
		}

		/// <summary>
		/// Flag indicating whether a Section includes Material information, and so is fully specified.
		/// </summary>

		
		public bool IncludesMaterial
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmSection).IncludesMaterial;
			}
		}

		/// <summary>
		/// The unique Id of the object, used for communication to/from the EI. The same ID must be used to marry up objects between the validate, analyze and design operations.
		/// </summary>

		
		public string Id
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).Id;
			}
		}

		/// <summary>
		/// A short, unique identifier representing this object, maybe be used in UIs when the full Id is too long or complicated.
		/// </summary>

		
		public string ShortId
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShortId;
			}
		}

		/// <summary>
		/// A flag, to indicate whether the object is invalid.
		/// </summary>

		
		public bool IsValid
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsValid;
			}
		}

		/// <summary>
		/// Reference to the Model object this object was created against.
		/// </summary>

		
		IIsmModel IIsmObject.Model
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model == null)
					return null;
				else
					return new CIIsmModel( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model );
			}
		}

		/// <summary>
		/// Returns the type of the IsmObject in the form of an enum value
		/// </summary>

		
		IsmObjectType IIsmObject.IsmType
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsmType;
			}
		}

		/// <summary>
		/// The user friendly name of the objects.
		/// </summary>

		
		public string Name
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name;
			}
			set
			
			{
				(mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name = value;
			}
		}

		/// <summary>
		/// Applicable ONLY for IsmConstantSection. Flag to confirm if the section is sub section or not.
		/// </summary>

		
		public bool IsSubObject
		{
			get
			
			{
				return (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsSubObject;
			}
		}

		/// <summary>
		/// Gets the shadow object of this IsmObject, if it is supported by that type.
		/// </summary>

		
		IIsmObject IIsmObject.ShadowObject
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject == null)
					return null;
				else
					return new CIIsmObject( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject );
			}
		}

		/// <summary>
		/// Gets the list of all subStructures to which the object is assigned.
		/// </summary>

		
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			
			{
				if ((mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures == null)
					return null;
				else
					return new CIList_IIsmSubStructure_( (mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures );
			}
		}

		/// <summary>
		///  Get the original interface for this object.
		/// </summary>
		
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection GetInterface()
		{
			// Returns the same reference the constructor stored, not a copy.
			return(mIIsmFixedParametricSection);
		}

		/// <summary>
		/// Return the type of this element section as an enumeration
		/// </summary>

		
		INullableIsmParametricShapeKind IIsmFixedParametricSection.ParametricShapeKind()

		{
		
			System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> value;
			
			// The underlying call returns a Nullable enum. It is kept nullable so that "no kind"
			// can be told apart from any real kind value.
			value = mIIsmFixedParametricSection.ParametricShapeKind();
			
			
			// An empty Nullable becomes a null reference for COM callers; only a value that is
			// present is wrapped.
			if (value == null) 
				return null;
			else
				return new CINullableIsmParametricShapeKind( value );

		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a BentPlate. This method will return an error if this element section is not a BentPlate.
		/// </summary>

		
		void IIsmFixedParametricSection.GetBentPlateDimensions(
			out double width,
			out double thickness,
			out double angle,
			out double radius)

		{
		
			// The out values come straight from the underlying section and no exception is caught
			// here. Calling this on a section of another shape reports its error to the caller,
			// and the outs must not be read in that case.
			mIIsmFixedParametricSection.GetBentPlateDimensions( 
				out width,
				out thickness,
				out angle,
				out radius);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Rounded C. This method will return an error if this element section is not a Rounded C.
		/// </summary>

		
		void IIsmFixedParametricSection.GetRoundedCDimensions(
			out double depth,
			out double width,
			out double thickness,
			out double cornerRadius)

		{
		
			// Like the other Get...Dimensions methods, this passes the call straight through, and
			// any shape mismatch error reaches the caller unchanged.
			mIIsmFixedParametricSection.GetRoundedCDimensions( 
				out depth,
				out width,
				out thickness,
				out cornerRadius);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Rounded Lipped C. This method will return an error if this element section is not a Rounded Lipped C.
		/// </summary>

		
		void IIsmFixedParametricSection.GetRoundedLippedCDimensions(
			out double depth,
			out double width,
			out double lipLength,
			out double thickness,
			out double cornerRadius)

		{
		
			mIIsmFixedParametricSection.GetRoundedLippedCDimensions( 
				out depth,
				out width,
				out lipLength,
				out thickness,
				out cornerRadius);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Rounded Lipped Z. This method will return an error if this element section is not a Rounded Lipped Z.
		/// </summary>

		
		void IIsmFixedParametricSection.GetRoundedLippedZDimensions(
			out double depth,
			out double flangeWidth,
			out double lipLength,
			out double thickness,
			out double cornerRadius)

		{
		
			mIIsmFixedParametricSection.GetRoundedLippedZDimensions( 
				out depth,
				out flangeWidth,
				out lipLength,
				out thickness,
				out cornerRadius);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Rounded Hollow Rectangle. This method will return an error if this element section is not a Rounded Hollow Rectangle.
		/// </summary>

		
		void IIsmFixedParametricSection.GetRoundedHollowRectangleDimensions(
			out double depth,
			out double width,
			out double thickness,
			out double cornerRadius)

		{
		
			mIIsmFixedParametricSection.GetRoundedHollowRectangleDimensions( 
				out depth,
				out width,
				out thickness,
				out cornerRadius);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Rounded Z. This method will return an error if this element section is not a Rounded Z.
		/// </summary>

		
		void IIsmFixedParametricSection.GetRoundedZDimensions(
			out double depth,
			out double flangeWidth,
			out double thickness,
			out double cornerRadius)

		{
		
			mIIsmFixedParametricSection.GetRoundedZDimensions( 
				out depth,
				out flangeWidth,
				out thickness,
				out cornerRadius);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a I Shape. This method will return an error if this element section is not an I Shape.
		/// </summary>

		
		void IIsmFixedParametricSection.GetIShapeDimensions(
			out double depth,
			out double flangeThickness,
			out double flangeWidth,
			out double webThickness)

		{
		
			mIIsmFixedParametricSection.GetIShapeDimensions( 
				out depth,
				out flangeThickness,
				out flangeWidth,
				out webThickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a T Shape. This method will return an error if this element section is not a T Shape.
		/// </summary>

		
		void IIsmFixedParametricSection.GetTShapeDimensions(
			out double depth,
			out double flangeThickness,
			out double flangeWidth,
			out double webThickness)

		{
		
			mIIsmFixedParametricSection.GetTShapeDimensions( 
				out depth,
				out flangeThickness,
				out flangeWidth,
				out webThickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a T Shape Tapered. This method will return an error if this element section is not a T Shape Tapered.
		/// </summary>

		
		void IIsmFixedParametricSection.GetTShapeDimensionsTapered(
			out double depth,
			out double flangeThickness,
			out double flangeWidth,
			out double webThicknessTop,
			out double webThicknessBottom)

		{
		
			// The tapered variant gives two web thicknesses, top and bottom, instead of a single
			// webThickness. Use it only for the tapered shape kind.
			mIIsmFixedParametricSection.GetTShapeDimensionsTapered( 
				out depth,
				out flangeThickness,
				out flangeWidth,
				out webThicknessTop,
				out webThicknessBottom);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Double T Shape. This method will return an error if this element section is not a Double T Shape.
		/// </summary>

		
		void IIsmFixedParametricSection.GetDoubleTShapeDimensions(
			out double depth,
			out double flangeThickness,
			out double flangeWidth,
			out double span,
			out double webThickness)

		{
		
			mIIsmFixedParametricSection.GetDoubleTShapeDimensions( 
				out depth,
				out flangeThickness,
				out flangeWidth,
				out span,
				out webThickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Double T Shape Tapered. This method will return an error if this element section is not a Double T Shape Tapered.
		/// </summary>

		
		void IIsmFixedParametricSection.GetDoubleTShapeDimensionsTapered(
			out double depth,
			out double flangeThickness,
			out double flangeWidth,
			out double span,
			out double webThicknessTop,
			out double webThicknessBottom)

		{
		
			// Same as the untapered Double T, but webThickness is split into top and bottom
			// values, giving six outputs instead of five.
			mIIsmFixedParametricSection.GetDoubleTShapeDimensionsTapered( 
				out depth,
				out flangeThickness,
				out flangeWidth,
				out span,
				out webThicknessTop,
				out webThicknessBottom);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a L Shape. This method will return an error if this element section is not a L Shape.
		/// </summary>

		
		void IIsmFixedParametricSection.GetLShapeDimensions(
			out double depth,
			out double width,
			out double thickness)

		{
		
			mIIsmFixedParametricSection.GetLShapeDimensions( 
				out depth,
				out width,
				out thickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Schifflerized L. This method will return an error if this element section is not a Schifflerized L.
		/// </summary>

		
		void IIsmFixedParametricSection.GetSchifflerizedLDimensions(
			out double legLength,
			out double thickness)

		{
		
			// Only two values are returned, a single leg length and a thickness. Unlike the L
			// shape, there is no separate depth or width.
			mIIsmFixedParametricSection.GetSchifflerizedLDimensions( 
				out legLength,
				out thickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Double L Shape. This method will return an error if this element section is not a Double L Shape.
		/// </summary>

		
		void IIsmFixedParametricSection.GetDoubleLShapeDimensions(
			out double depth,
			out double width,
			out double thickness,
			out double spacing)

		{
		
			mIIsmFixedParametricSection.GetDoubleLShapeDimensions( 
				out depth,
				out width,
				out thickness,
				out spacing);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a C Shape. This method will return an error if this element section is not a C Shape.
		/// </summary>

		
		void IIsmFixedParametricSection.GetCShapeDimensions(
			out double depth,
			out double flangeThickness,
			out double flangeWidth,
			out double webThickness)

		{
		
			mIIsmFixedParametricSection.GetCShapeDimensions( 
				out depth,
				out flangeThickness,
				out flangeWidth,
				out webThickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Hollow Circle. This method will return an error if this element section is not a Hollow Circle.
		/// </summary>

		
		void IIsmFixedParametricSection.GetHollowCircleDimensions(
			out double outerDiameter,
			out double thickness)

		{
		
			mIIsmFixedParametricSection.GetHollowCircleDimensions( 
				out outerDiameter,
				out thickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Solid Circle. This method will return an error if this element section is not a Solid Circle.
		/// </summary>

		
		void IIsmFixedParametricSection.GetSolidCircleDimensions(
			out double diameter)

		{
		
			// Solid circle has a single dimension, so this is the only getter with one out
			// parameter.
			mIIsmFixedParametricSection.GetSolidCircleDimensions( 
				out diameter);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Hollow Rectangle. This method will return an error if this element section is not a Hollow Rectangle.
		/// </summary>

		
		void IIsmFixedParametricSection.GetHollowRectangleDimensions(
			out double height,
			out double width,
			out double thickness)

		{
		
			mIIsmFixedParametricSection.GetHollowRectangleDimensions( 
				out height,
				out width,
				out thickness);
				
		}

		/// <summary>
		/// Get the dimensions of this element section as if it were a Solid Rectangle. This method will return an error if this element section is not a Solid Rectangle.
		/// </summary>

		
		void IIsmFixedParametricSection.GetSolidRectangleDimensions(
			out double height,
			out double width)

		{
		
			mIIsmFixedParametricSection.GetSolidRectangleDimensions( 
				out height,
				out width);
				
		}

		/// <summary>
		/// Get the location of a named placement point on the section face (in full CCS coordinates).
		/// </summary>

		
		IIsmPoint2D IIsmConstantSection.PlacementPointLocation(
			IsmSectionPlacementPoint placementPoint)

		{
		
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D value;
			
			// The placement point enum is passed through unchanged. The result is in section (CCS)
			// coordinates, and null is kept as null.
			value = mIIsmFixedParametricSection.PlacementPointLocation( 
				placementPoint);
			
			
			if (value == null) 
				return null;
			else
				return new CIIsmPoint2D( value );

		}

		/// <summary>
		/// Get the location of a placement point on the mirrored section face (in full MCS coordinates).
		/// </summary>

		
		IIsmPoint2D IIsmConstantSection.MirroredPlacementPointLocation(
			IsmSectionPlacementPoint placementPoint)

		{
		
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D value;
			
			// Same as PlacementPointLocation, but the point is measured on the mirrored face. The
			// mirrored and normal results are not interchangeable.
			value = mIIsmFixedParametricSection.MirroredPlacementPointLocation( 
				placementPoint);
			
			
			if (value == null) 
				return null;
			else
				return new CIIsmPoint2D( value );

		}

		/// <summary>
		/// Removes the object from the model.
		/// </summary>

		
		void IIsmObject.RemoveFromModel()

		{
		
			// After this call the wrapper still holds the removed object. Later calls then depend
			// on how the underlying object behaves once removed.
			mIIsmFixedParametricSection.RemoveFromModel();
				
		}

		/// <summary>
		/// Returns a unique tag for this object that can be used in error reporting. For example: "Material - Prestressed, Concrete, 01" is a valid tag.
		/// </summary>

		
		string IIsmObject.ErrorReportingTag(
			bool longTag)

		{
		
			string value;
			
			// longTag only picks the long or short form of the tag, and the string is returned
			// unchanged.
			value = mIIsmFixedParametricSection.ErrorReportingTag( 
				longTag);
			
			
			return value;

		}

		/// <summary>
		/// Copies a property from the shadow object.
		/// </summary>

		
		bool IIsmObject.CopyShadowProperty(
			string propertyName)

		{
		
			bool value;
			
			// The returned flag comes from the underlying object and is passed back without
			// change.
			value = mIIsmFixedParametricSection.CopyShadowProperty( 
				propertyName);
			
			
			return value;

		}

		/// <summary>
		/// Copies all properties from the shadow object that this object supports.
		/// </summary>

		
		bool IIsmObject.CopyAllShadowProperties()

		{
		
			bool value;
			
			value = mIIsmFixedParametricSection.CopyAllShadowProperties();
			
			
			return value;

		}

		/// <summary>
		/// Test to see if a command is supported
		/// </summary>

		
		bool IIsmObject.SupportsCommand(
			string command)

		{
		
			bool value;
			
			value = mIIsmFixedParametricSection.SupportsCommand( 
				command);
			
			
			return value;

		}

		/// <summary>
		/// Run a Structural Engineering Command on this object
		/// </summary>

		
		object IIsmObject.Command(
			string command,
			Object_Array parameters)

		{
		
			object value;
			
			// parameters must not be null, because GetInterface is called on it before forwarding.
			// The return value is handed back unwrapped, so COM clients receive whatever raw
			// object the command produces.
			value = mIIsmFixedParametricSection.Command( 
				command,
				parameters.GetInterface());
			
			
			return value;

		}

		/// <summary>
		/// A method which can be used to determine if an IsmObject is equivalent to this IsmObject regardless of the order of any child objects or references.
		/// </summary>

		
		bool IIsmObject.EquivalentTo(
			IIsmObject otherObject)

		{
		
			bool value;
			
			// otherObject must not be null, because its GetInterface is called first. Comparison
			// happens between the underlying objects, not between wrappers.
			value = mIIsmFixedParametricSection.EquivalentTo( 
				otherObject.GetInterface());
			
			
			return value;

		}

		/// <summary>
		/// A method which can be used to determine the differences between an IsmObject and this IsmObject.
		/// </summary>

		
		string IIsmObject.DifferencesFrom(
			IIsmObject otherObject)

		{
		
			string value;
			
			// Same rule as EquivalentTo: otherObject must not be null, and the comparison uses the
			// unwrapped object.
			value = mIIsmFixedParametricSection.DifferencesFrom( 
				otherObject.GetInterface());
			
			
			return value;

		}

		/// <summary>
		/// Returns a list of issues relating to real-world standards such as placing objects too close to one another.  Most of these are relevant only for exporting to an external real-world standards checking package/reports.
		/// </summary>

		
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(
			IEnumerable_string_ skipChecks)

		{
		
			// skipChecks must not be null, and its interface is cast to IEnumerable<string>. The
			// result is always wrapped, with no null test, unlike the property getters above.
			return new CIList_IIsmStandardsError_( mIIsmFixedParametricSection.StandardsCheck( 
				(IEnumerable<string>)skipChecks.GetInterface()) );

		}

		/// <summary>
		/// Assigns this object to a SubStructure
		/// </summary>

		
		void IIsmObject.AssignToSubStructure(
			IIsmSubStructure subStructure)

		{
		
			// subStructure must not be null, because it is unwrapped before forwarding.
			mIIsmFixedParametricSection.AssignToSubStructure( 
				subStructure.GetInterface());
				
		}

		/// <summary>
		/// Removes this object from a SubStructure
		/// </summary>

		
		void IIsmObject.RemoveFromSubStructure(
			IIsmSubStructure subStructure)

		{
		
			// subStructure must not be null, because it is unwrapped before forwarding.
			mIIsmFixedParametricSection.RemoveFromSubStructure( 
				subStructure.GetInterface());
				
		}

		/// <summary>
		/// Gets a property value.
		/// </summary>

		
		object IIsmPropertyHolder.GetProperty(
			string propertyName)

		{
		
			object value;
			
			// The raw property value is returned as is, without any wrapping.
			value = mIIsmFixedParametricSection.GetProperty( 
				propertyName);
			
			
			return value;

		}

		/// <summary>
		/// Gets a property value or a default.
		/// </summary>

		
		object IIsmPropertyHolder.GetPropertyOrDefault(
			string propertyName,
			object defaultValue)

		{
		
			object value;
			
			// defaultValue is passed down unchanged, and the underlying object decides when to use
			// it.
			value = mIIsmFixedParametricSection.GetPropertyOrDefault( 
				propertyName,
				defaultValue);
			
			
			return value;

		}

		/// <summary>
		/// Sets a property value.
		/// </summary>

		
		void IIsmPropertyHolder.SetProperty(
			string propertyName,
			object value)

		{
		
			// The value is stored unchanged by the underlying object. No conversion happens in
			// this wrapper.
			mIIsmFixedParametricSection.SetProperty( 
				propertyName,
				value);
				
		}

		/// <summary>
		/// Checks if this object supports a property.
		/// </summary>

		
		bool IIsmPropertyHolder.IsPropertySupported(
			string propertyName)

		{
		
			bool value;
			
			value = mIIsmFixedParametricSection.IsPropertySupported( 
				propertyName);
			
			
			return value;

		}

		/// <summary>
		/// Checks if this property is defined on this model.
		/// </summary>

		
		bool IIsmPropertyHolder.IsPropertyDefined(
			string propertyName)

		{
		
			bool value;
			
			value = mIIsmFixedParametricSection.IsPropertyDefined( 
				propertyName);
			
			
			return value;

		}

		/// <summary>
		/// Clears a property value.
		/// </summary>

		
		void IIsmPropertyHolder.ClearProperty(
			string propertyName)

		{
		
			mIIsmFixedParametricSection.ClearProperty( 
				propertyName);
				
		}

		/// <summary>
		/// Gets information about a property.
		/// </summary>

		
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(
			string propertyName)

		{
		
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo value;
			
			// A null result means no information is available and is returned as null. Any other
			// result is wrapped for COM.
			value = mIIsmFixedParametricSection.GetPropertyInfo( 
				propertyName);
			
			
			if (value == null) 
				return null;
			else
				return new CIIsmPropertyInfo( value );

		}

		/// <summary>
		/// Gets a list of all supported properties for this object.
		/// </summary>

		
		IList_string_ IIsmPropertyHolder.SupportedProperties()

		{
		
			// The list is wrapped without a null test, so a null result from the underlying call
			// is wrapped as it is.
			return new CIList_string_( mIIsmFixedParametricSection.SupportedProperties() );

		}

		/// <summary>
		/// Gets a list of all defined properties for this object.
		/// </summary>

		
		IList_string_ IIsmPropertyHolder.DefinedProperties()

		{
		
			// Same wrapping rule as SupportedProperties: there is no null test before the list is
			// wrapped.
			return new CIList_string_( mIIsmFixedParametricSection.DefinedProperties() );

		}

		/// <summary>
		/// Returns the user value of the property as a string.
		/// </summary>

		
		string IIsmPropertyHolder.GetUserValueString(
			string propertyName)

		{
		
			string value;
			
			value = mIIsmFixedParametricSection.GetUserValueString( 
				propertyName);
			
			
			return value;

		}

		/// <summary>
		/// Sets the user value of the property from a string.
		/// </summary>

		
		void IIsmPropertyHolder.SetUserValueString(
			string propertyName,
			string userValue)

		{
		
			// The string is parsed by the underlying object, so any format errors come from that
			// call.
			mIIsmFixedParametricSection.SetUserValueString( 
				propertyName,
				userValue);
				
		}

		/// <summary>
		/// Gets a custom property value.
		/// </summary>

		
		string IIsmPropertyHolder.GetCustomProperty(
			string propertyName)

		{
		
			string value;
			
			value = mIIsmFixedParametricSection.GetCustomProperty( 
				propertyName);
			
			
			return value;

		}

		/// <summary>
		/// Sets a custom property value.
		/// </summary>

		
		void IIsmPropertyHolder.SetCustomProperty(
			string propertyName,
			string value)

		{
		
			mIIsmFixedParametricSection.SetCustomProperty( 
				propertyName,
				value);
				
		}

		/// <summary>
		/// Clears a custom property value.
		/// </summary>

		
		void IIsmPropertyHolder.ClearCustomProperty(
			string propertyName)

		{
		
			mIIsmFixedParametricSection.ClearCustomProperty( 
				propertyName);
				
		}

		/// <summary>
		/// Clears the values of all custom properties.
		/// </summary>

		
		void IIsmPropertyHolder.ClearAllCustomProperties()

		{
		
			mIIsmFixedParametricSection.ClearAllCustomProperties();
				
		}

		/// <summary>
		/// Gets a list of all defined custom properties for this object.
		/// </summary>

		
		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()

		{
		
			// Wrapped without a null test, like the other property name lists.
			return new CIList_string_( mIIsmFixedParametricSection.DefinedCustomProperties() );

		}

		/// <summary>
		/// Clears all custom properties except the ones listed.
		/// </summary>

		
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(
			IList_string_ propertiesToKeep)

		{
		
			// propertiesToKeep must not be null, because its underlying list is unwrapped before
			// forwarding.
			mIIsmFixedParametricSection.ClearCustomPropertiesExcept( 
				propertiesToKeep.GetInterface());
				
		}

		/// <summary>
		/// Each explicit GetInterface returns the same wrapped object cast to the interface asked
		/// for. A failed cast gives null, not an exception.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmConstantSection IIsmConstantSection.GetInterface()
		{
			return(mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmConstantSection);
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
		{
			return(mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmSection);
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return(mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmObject);
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return(mIIsmFixedParametricSection as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder);
		}
	
		/// <summary>
		/// Get the original object
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			// Returns the unwrapped model object, bypassing every wrapper conversion in this
			// class.
			return (mIIsmFixedParametricSection);
		}

	}
}
