/*
 * Adapts a table-section object from the Bentley ISM 5.0 API to the interface set this class
 * declares, forwarding every member to the one wrapped instance. Scalar and string values pass
 * straight through. Object results are wrapped in new C-prefixed adapters, and a null result stays
 * null. Wrapper arguments are unwrapped with GetInterface before they are forwarded. Adapters are
 * built fresh on every read, so two reads of the same property return different wrapper instances
 * around the same underlying object.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this class out of the COM type library when the assembly is
    /// exported, even if the assembly as a whole is COM-visible.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmTableSection : ITypeCast, IIsmTableSection
    {
        /// <summary>
        /// The single wrapped API object that every member reads from or forwards to. It is
        /// assigned only in the constructor and never replaced, so an adapter stays tied to one
        /// underlying section for its whole life.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSection mIIsmTableSection;

        /// <summary>
        /// Stores the reference without checking it. A null argument is accepted here and only
        /// surfaces as a NullReferenceException when a member is first used.
        /// </summary>
        public CIIsmTableSection( Bentley.Structural.Ism.Api_5_0.IIsmTableSection IIsmTableSection )
        {
            mIIsmTableSection = IIsmTableSection;
        }


        /// <summary>
        /// Plain pass-through getters like this one hold no cached copy, so each read reflects the
        /// wrapped object's current value.
        /// </summary>
        public bool IsProxySection
        { 
            get{ return mIIsmTableSection.IsProxySection; }
            
        }

        public string StandardsOrganization
        { 
            get{ return mIIsmTableSection.StandardsOrganization; }
            
        }

        public string Revision
        { 
            get{ return mIIsmTableSection.Revision; }
            
        }

        public string Manufacturer
        { 
            get{ return mIIsmTableSection.Manufacturer; }
            
        }

        public string SectionName
        { 
            get{ return mIIsmTableSection.SectionName; }
            
        }

        /// <summary>
        /// Explicit interface implementation, so it can only be reached through an
        /// IIsmConstantSection reference. The underlying property is read twice, once for the null
        /// test and once for the wrap, and a new CIIsmSectionProperties is built on every non-null
        /// read.
        /// </summary>
        IIsmSectionProperties IIsmConstantSection.SectionProperties
        { 
            get{ return mIIsmTableSection.SectionProperties == null ? null : new CIIsmSectionProperties( mIIsmTableSection.SectionProperties ); }
            
        }

        /// <summary>
        /// Same null-to-null rule as SectionProperties, but reads the mirrored variant from the
        /// wrapped object.
        /// </summary>
        IIsmSectionProperties IIsmConstantSection.MirroredSectionProperties
        { 
            get{ return mIIsmTableSection.MirroredSectionProperties == null ? null : new CIIsmSectionProperties( mIIsmTableSection.MirroredSectionProperties ); }
            
        }

        /// <summary>
        /// Builds a new CIIsmShape2D per call, so callers comparing two reads by reference will see
        /// them as different objects.
        /// </summary>
        IIsmShape2D IIsmConstantSection.Shape
        { 
            get{ return mIIsmTableSection.Shape == null ? null : new CIIsmShape2D( mIIsmTableSection.Shape ); }
            
        }

        IIsmShape2D IIsmConstantSection.MirroredShape
        { 
            get{ return mIIsmTableSection.MirroredShape == null ? null : new CIIsmShape2D( mIIsmTableSection.MirroredShape ); }
            
        }

        /// <summary>
        /// Collection results get a list adapter around the API list rather than a copied list.
        /// Null passes through as null instead of becoming an empty list.
        /// </summary>
        IList_IIsmBuiltUpSectionComponent_ IIsmConstantSection.UsedByBuiltUpSectionComponents
        { 
            get{ return mIIsmTableSection.UsedByBuiltUpSectionComponents == null ? null : new CIList_IIsmBuiltUpSectionComponent_( mIIsmTableSection.UsedByBuiltUpSectionComponents ); }
            
        }

        /// <summary>
        /// The start and end segment lists are read from separate underlying properties and wrapped
        /// independently.
        /// </summary>
        IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
        { 
            get{ return mIIsmTableSection.UsedByVaryingSectionSegmentsAtStart == null ? null : new CIList_IIsmVaryingSectionSegment_( mIIsmTableSection.UsedByVaryingSectionSegmentsAtStart ); }
            
        }

        IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
        { 
            get{ return mIIsmTableSection.UsedByVaryingSectionSegmentsAtEnd == null ? null : new CIList_IIsmVaryingSectionSegment_( mIIsmTableSection.UsedByVaryingSectionSegmentsAtEnd ); }
            
        }

        /// <summary>
        /// Implements IIsmSection rather than IIsmConstantSection. It is wrapped with the same null
        /// check as the other list properties.
        /// </summary>
        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        { 
            get{ return mIIsmTableSection.UsedByCurveMembers == null ? null : new CIList_IIsmCurveMember_( mIIsmTableSection.UsedByCurveMembers ); }
            
        }

        public bool IncludesMaterial
        { 
            get{ return mIIsmTableSection.IncludesMaterial; }
            
        }

        public string Id
        { 
            get{ return mIIsmTableSection.Id; }
            
        }

        public string ShortId
        { 
            get{ return mIIsmTableSection.ShortId; }
            
        }

        public bool IsValid
        { 
            get{ return mIIsmTableSection.IsValid; }
            
        }

        /// <summary>
        /// Wraps the owning model in a new CIIsmModel on each read, and returns null when the
        /// wrapped object reports no model.
        /// </summary>
        IIsmModel IIsmObject.Model
        { 
            get{ return mIIsmTableSection.Model == null ? null : new CIIsmModel( mIIsmTableSection.Model ); }
            
        }

        /// <summary>
        /// Returned as-is, with no adapter, because it is an enum value rather than an API object.
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        { 
            get{ return mIIsmTableSection.IsmType; }
            
        }

        /// <summary>
        /// Name is the only property with a setter here. Writes go directly to the wrapped object,
        /// with no validation in between.
        /// </summary>
        public string Name
        { 
            get{ return mIIsmTableSection.Name; }
            set{ mIIsmTableSection.Name = value;}
            
        }

        public bool IsSubObject
        { 
            get{ return mIIsmTableSection.IsSubObject; }
            
        }

        /// <summary>
        /// The shadow is wrapped as a general CIIsmObject whatever its concrete kind. The result
        /// therefore exposes only the IIsmObject surface of this adapter layer.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        { 
            get{ return mIIsmTableSection.ShadowObject == null ? null : new CIIsmObject( mIIsmTableSection.ShadowObject ); }
            
        }

        /// <summary>
        /// Wraps the substructure list, or returns null when the underlying list is null.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        { 
            get{ return mIIsmTableSection.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_( mIIsmTableSection.AssignedToSubStructures ); }
            
        }

        /// <summary>
        /// Public accessor that exposes the raw API object to callers holding this concrete class.
        /// It is marked ComVisible(false) so the API type is not exported to COM.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmTableSection GetInterface()
        {
            return mIIsmTableSection;
        }

        /// <summary>
        /// The API returns a nullable enum. A value with no content maps to null, and any present
        /// value is boxed into a CINullableIsmParametricShapeKind adapter.
        /// </summary>
        INullableIsmParametricShapeKind IIsmFixedParametricSection.ParametricShapeKind()
        {
            System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> vResult = mIIsmTableSection.ParametricShapeKind();
            return vResult == null ? null : new CINullableIsmParametricShapeKind(vResult);
        }

        /// <summary>
        /// All dimension getters forward their out parameters straight to the wrapped object. The
        /// values written back are exactly those the API assigns, with no conversion or units
        /// handling in this layer.
        /// </summary>
        void IIsmFixedParametricSection.GetBentPlateDimensions( out double width, out double thickness, out double angle, out double radius)
        {
             mIIsmTableSection.GetBentPlateDimensions(out width, out thickness, out angle, out radius);
        }

        void IIsmFixedParametricSection.GetRoundedCDimensions( out double depth, out double width, out double thickness, out double cornerRadius)
        {
             mIIsmTableSection.GetRoundedCDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedLippedCDimensions( out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius)
        {
             mIIsmTableSection.GetRoundedLippedCDimensions(out depth, out width, out lipLength, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedLippedZDimensions( out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius)
        {
             mIIsmTableSection.GetRoundedLippedZDimensions(out depth, out flangeWidth, out lipLength, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedHollowRectangleDimensions( out double depth, out double width, out double thickness, out double cornerRadius)
        {
             mIIsmTableSection.GetRoundedHollowRectangleDimensions(out depth, out width, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetRoundedZDimensions( out double depth, out double flangeWidth, out double thickness, out double cornerRadius)
        {
             mIIsmTableSection.GetRoundedZDimensions(out depth, out flangeWidth, out thickness, out cornerRadius);
        }

        void IIsmFixedParametricSection.GetIShapeDimensions( out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
             mIIsmTableSection.GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void IIsmFixedParametricSection.GetTShapeDimensions( out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
             mIIsmTableSection.GetTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        /// <summary>
        /// The tapered variant differs from GetTShapeDimensions only in reporting separate top and
        /// bottom web thicknesses.
        /// </summary>
        void IIsmFixedParametricSection.GetTShapeDimensionsTapered( out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom)
        {
             mIIsmTableSection.GetTShapeDimensionsTapered(out depth, out flangeThickness, out flangeWidth, out webThicknessTop, out webThicknessBottom);
        }

        void IIsmFixedParametricSection.GetDoubleTShapeDimensions( out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness)
        {
             mIIsmTableSection.GetDoubleTShapeDimensions(out depth, out flangeThickness, out flangeWidth, out span, out webThickness);
        }

        void IIsmFixedParametricSection.GetDoubleTShapeDimensionsTapered( out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom)
        {
             mIIsmTableSection.GetDoubleTShapeDimensionsTapered(out depth, out flangeThickness, out flangeWidth, out span, out webThicknessTop, out webThicknessBottom);
        }

        void IIsmFixedParametricSection.GetLShapeDimensions( out double depth, out double width, out double thickness)
        {
             mIIsmTableSection.GetLShapeDimensions(out depth, out width, out thickness);
        }

        void IIsmFixedParametricSection.GetSchifflerizedLDimensions( out double legLength, out double thickness)
        {
             mIIsmTableSection.GetSchifflerizedLDimensions(out legLength, out thickness);
        }

        void IIsmFixedParametricSection.GetDoubleLShapeDimensions( out double depth, out double width, out double thickness, out double spacing)
        {
             mIIsmTableSection.GetDoubleLShapeDimensions(out depth, out width, out thickness, out spacing);
        }

        void IIsmFixedParametricSection.GetCShapeDimensions( out double depth, out double flangeThickness, out double flangeWidth, out double webThickness)
        {
             mIIsmTableSection.GetCShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
        }

        void IIsmFixedParametricSection.GetHollowCircleDimensions( out double outerDiameter, out double thickness)
        {
             mIIsmTableSection.GetHollowCircleDimensions(out outerDiameter, out thickness);
        }

        /// <summary>
        /// The solid circle variant returns a single diameter value.
        /// </summary>
        void IIsmFixedParametricSection.GetSolidCircleDimensions( out double diameter)
        {
             mIIsmTableSection.GetSolidCircleDimensions(out diameter);
        }

        void IIsmFixedParametricSection.GetHollowRectangleDimensions( out double height, out double width, out double thickness)
        {
             mIIsmTableSection.GetHollowRectangleDimensions(out height, out width, out thickness);
        }

        void IIsmFixedParametricSection.GetSolidRectangleDimensions( out double height, out double width)
        {
             mIIsmTableSection.GetSolidRectangleDimensions(out height, out width);
        }

        /// <summary>
        /// The placement point enum is forwarded unchanged. A null location stays null, and
        /// otherwise a new CIIsmPoint2D wraps it.
        /// </summary>
        IIsmPoint2D IIsmConstantSection.PlacementPointLocation( IsmSectionPlacementPoint placementPoint)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D vResult = mIIsmTableSection.PlacementPointLocation(placementPoint);
            return vResult == null ? null : new CIIsmPoint2D(vResult);
        }

        /// <summary>
        /// Same wrapping as PlacementPointLocation, but queries the mirrored location.
        /// </summary>
        IIsmPoint2D IIsmConstantSection.MirroredPlacementPointLocation( IsmSectionPlacementPoint placementPoint)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D vResult = mIIsmTableSection.MirroredPlacementPointLocation(placementPoint);
            return vResult == null ? null : new CIIsmPoint2D(vResult);
        }

        /// <summary>
        /// Forwards the removal only. This adapter keeps its reference to the wrapped object
        /// afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
             mIIsmTableSection.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag( bool longTag)
        {
            return mIIsmTableSection.ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty( string propertyName)
        {
            return mIIsmTableSection.CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmTableSection.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand( string command)
        {
            return mIIsmTableSection.SupportsCommand(command);
        }

        /// <summary>
        /// The parameters wrapper is unwrapped with GetInterface before forwarding, so a null
        /// parameters argument throws here before the API is reached. The returned object is passed
        /// back untranslated.
        /// </summary>
        object IIsmObject.Command( string command,  Object_Array parameters)
        {
            return mIIsmTableSection.Command(command,parameters.GetInterface());
        }

        /// <summary>
        /// The other object is unwrapped to its raw API form through its own
        /// IIsmObject.GetInterface, so the comparison runs between the two underlying objects. A
        /// null otherObject throws here.
        /// </summary>
        bool IIsmObject.EquivalentTo( IIsmObject otherObject)
        {
            return mIIsmTableSection.EquivalentTo(otherObject.GetInterface());
        }

        /// <summary>
        /// Unwraps otherObject the same way as EquivalentTo and returns the API's difference text
        /// unchanged.
        /// </summary>
        string IIsmObject.DifferencesFrom( IIsmObject otherObject)
        {
            return mIIsmTableSection.DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// Unlike the properties, the result is wrapped without a null check, so a null API list
        /// still yields a non-null adapter. A null skipChecks argument throws on the GetInterface
        /// call.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck( IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_( mIIsmTableSection.StandardsCheck(skipChecks.GetInterface()) );
        }

        /// <summary>
        /// Unwraps the substructure adapter to its API object before forwarding. A null argument
        /// throws here.
        /// </summary>
        void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure)
        {
             mIIsmTableSection.AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure)
        {
             mIIsmTableSection.RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Property values come back as raw objects with no adapter wrapping, so any API object
        /// stored as a property value reaches the caller in its API form.
        /// </summary>
        object IIsmPropertyHolder.GetProperty( string propertyName)
        {
            return mIIsmTableSection.GetProperty(propertyName);
        }

        /// <summary>
        /// The defaultValue is forwarded untouched, and the API decides when it is returned.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName,  object defaultValue)
        {
            return mIIsmTableSection.GetPropertyOrDefault(propertyName,defaultValue);
        }

        void IIsmPropertyHolder.SetProperty( string propertyName,  object value)
        {
             // The value is passed through unconverted, so a caller handing in an adapter stores
             // the adapter itself, not its wrapped object.
             mIIsmTableSection.SetProperty(propertyName,value);
        }

        bool IIsmPropertyHolder.IsPropertySupported( string propertyName)
        {
            return mIIsmTableSection.IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined( string propertyName)
        {
            return mIIsmTableSection.IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty( string propertyName)
        {
             mIIsmTableSection.ClearProperty(propertyName);
        }

        /// <summary>
        /// Wraps the returned info in a new CIIsmPropertyInfo, or returns null when the API returns
        /// null.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo vResult = mIIsmTableSection.GetPropertyInfo(propertyName);
            return vResult == null ? null : new CIIsmPropertyInfo(vResult);
        }

        /// <summary>
        /// Wrapped without a null check, the same as StandardsCheck. DefinedProperties and
        /// DefinedCustomProperties follow this pattern too.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_( mIIsmTableSection.SupportedProperties() );
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_( mIIsmTableSection.DefinedProperties() );
        }

        string IIsmPropertyHolder.GetUserValueString( string propertyName)
        {
            return mIIsmTableSection.GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString( string propertyName,  string userValue)
        {
             mIIsmTableSection.SetUserValueString(propertyName,userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty( string propertyName)
        {
            return mIIsmTableSection.GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty( string propertyName,  string value)
        {
             mIIsmTableSection.SetCustomProperty(propertyName,value);
        }

        void IIsmPropertyHolder.ClearCustomProperty( string propertyName)
        {
             mIIsmTableSection.ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
             mIIsmTableSection.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_( mIIsmTableSection.DefinedCustomProperties() );
        }

        /// <summary>
        /// The keep-list adapter is unwrapped before forwarding. A null argument throws here rather
        /// than being passed to the API as null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept( IList_string_ propertiesToKeep)
        {
             mIIsmTableSection.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// Each base interface declares its own GetInterface typed to its API counterpart, and
        /// every one returns the same field. Another adapter can therefore unwrap this one through
        /// whichever interface reference it holds, as EquivalentTo does with IIsmObject.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection IIsmFixedParametricSection.GetInterface()
        {
            return mIIsmTableSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmConstantSection IIsmConstantSection.GetInterface()
        {
            return mIIsmTableSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
        {
            return mIIsmTableSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmTableSection;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmTableSection;
        }

        /// <summary>
        /// Returns the same wrapped reference typed as object, so code can reach the underlying API
        /// instance without referring to its API type.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmTableSection;
        }
    }
}
