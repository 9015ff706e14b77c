/*
 * Adapts one Api_5_0 parametric section object to the ZensaTia section, object and property-holder
 * interfaces by forwarding every member to that object. Plain values such as bools, strings,
 * doubles and enum values pass straight through. Results that are API objects (section properties,
 * shapes, points, the model and lists) are wrapped in new ZensaTia or WellaNor adapters, and a
 * null result is returned as null. Wrapper arguments such as sub-structures, other objects and
 * string lists are unwrapped with GetInterface before the call is forwarded. The wrapped reference
 * is the class's only state; the constructor sets it, and every member, including the six
 * GetInterface methods and GetOriginalObject, reads that same object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this class out of the COM type library, so COM clients cannot create
    /// or see it directly.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmParametricSection
        : ITypeCast
        , IIsmParametricSection
        , IIsmFixedParametricSection
        , IIsmConstantSection
        , IIsmSection
        , IIsmObject
        , IIsmPropertyHolder
    {
        /// <summary>
        /// Only the constructor assigns this field, so each adapter stays tied to the one API
        /// object it was built with.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSection mIIsmParametricSection ;
        /// <summary>
        /// The argument is stored without a null check. A null argument is accepted here and fails
        /// later, with a NullReferenceException, on the first member that reads the field.
        /// </summary>
        public CIIsmParametricSection(Bentley.Structural.Ism.Api_5_0.IIsmParametricSection IIsmParametricSection)
        {
            // The adapter does not copy the object. Reads and writes through this adapter and
            // through the raw API object act on the same instance.
            mIIsmParametricSection = IIsmParametricSection;
        }
        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// IIsmConstantSection reference, not through the class type. The cast on the field is an
        /// upcast, because the GetInterface methods below return the field as this interface with
        /// no cast.
        /// </summary>
        IIsmSectionProperties IIsmConstantSection.SectionProperties
        {
            get
            {
// The API property is read twice, once for the null test and once for the wrapper. Each call
// therefore builds a new CIIsmSectionProperties, and two reads give two distinct wrapper objects,
// so reference equality between them tells nothing.
if(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).SectionProperties == null)
 {
 return null; }
            return new ZensaTia.CIIsmSectionProperties(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).SectionProperties);
            }
        }
        IIsmSectionProperties IIsmConstantSection.MirroredSectionProperties
        {
            get
            {
// This uses the same null test and wrapping as SectionProperties, but reads the mirrored values
// from the API.
if(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).MirroredSectionProperties == null)
 {
 return null; }
            return new ZensaTia.CIIsmSectionProperties(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).MirroredSectionProperties);
            }
        }
        IIsmShape2D IIsmConstantSection.Shape
        {
            get
            {
// A null shape from the API stays null. Otherwise a new CIIsmShape2D wraps it on every access.
if(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).Shape == null)
 {
 return null; }
            return new ZensaTia.CIIsmShape2D(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).Shape);
            }
        }
        IIsmShape2D IIsmConstantSection.MirroredShape
        {
            get
            {
// This is the mirrored counterpart of Shape and follows the same null-then-wrap rule.
if(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).MirroredShape == null)
 {
 return null; }
            return new ZensaTia.CIIsmShape2D(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).MirroredShape);
            }
        }
        IList_IIsmBuiltUpSectionComponent_ IIsmConstantSection.UsedByBuiltUpSectionComponents
        {
            get
            {
// This conditional expression has the same effect as the if-null-return-null form used above. A
// non-null API list is wrapped in a new CIList_IIsmBuiltUpSectionComponent_ on each access.
return ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).UsedByBuiltUpSectionComponents != null ? new ZensaTia.CIList_IIsmBuiltUpSectionComponent_(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).UsedByBuiltUpSectionComponents) : null;
            }
        }
        IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
        {
            get
            {
// The list of segments that use this section at their start is wrapped the same way. A null list
// stays null.
return ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).UsedByVaryingSectionSegmentsAtStart != null ? new ZensaTia.CIList_IIsmVaryingSectionSegment_(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).UsedByVaryingSectionSegmentsAtStart) : null;
            }
        }
        IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
        {
            get
            {
// This is the end-of-segment counterpart of UsedByVaryingSectionSegmentsAtStart, with the same
// null handling.
return ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).UsedByVaryingSectionSegmentsAtEnd != null ? new ZensaTia.CIList_IIsmVaryingSectionSegment_(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).UsedByVaryingSectionSegmentsAtEnd) : null;
            }
        }
        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        {
            get
            {
// This member comes from IIsmSection, not IIsmConstantSection, so the field is cast to that
// interface before the list is read and wrapped.
return ((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmParametricSection).UsedByCurveMembers != null ? new ZensaTia.CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmParametricSection).UsedByCurveMembers) : null;
            }
        }
        /// <summary>
        /// This property is public rather than explicit, so callers can read it straight from a
        /// CIIsmParametricSection variable.
        /// </summary>
        public bool IncludesMaterial
        {
            get
            {
// The bool is forwarded unchanged; no conversion is needed.
return ((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmParametricSection).IncludesMaterial;
            }
        }
        public string Id
        {
            get
            {
// The identifier string is passed through as the API returns it.
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).Id;
            }
        }
        public string ShortId
        {
            get
            {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).ShortId;
            }
        }
        public bool IsValid
        {
            get
            {
// Validity is read fresh from the API on every call and is not cached in the adapter.
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).IsValid;
            }
        }
        /// <summary>
        /// A new CIIsmModel is built on every read, so the adapter never holds a model of its own.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).Model == null)
 {
 return null; }
            return new ZensaTia.CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).Model);
            }
        }
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
// The API value is returned as IsmObjectType with no wrapping or mapping.
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).IsmType;
            }
        }
        public string Name
        {
            get
            {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).Name;
            }
            // The setter forwards the new name directly; any rule on which names are allowed is
            // enforced by the wrapped object.
            set
            {
((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).Name = value;
            }
        }
        public bool IsSubObject
        {
            get
            {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).IsSubObject;
            }
        }
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
// The shadow object is wrapped in the general CIIsmObject adapter and typed as IIsmObject, not as
// a parametric section adapter.
if(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).ShadowObject == null)
 {
 return null; }
            return new ZensaTia.CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).ShadowObject);
            }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
// The sub-structure list is wrapped in a new CIList_IIsmSubStructure_, or returned as null when
// the API returns null.
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).AssignedToSubStructures != null ? new ZensaTia.CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).AssignedToSubStructures) : null;
            }
        }
        /// <summary>
        /// ComVisible(false) hides this accessor from COM, because its return type is the raw API
        /// interface.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmParametricSection GetInterface()
        {
            // This public accessor and the five explicit GetInterface methods at the end all
            // return this same field, so unwrapping through any of the interfaces gives the same
            // API object.
            return mIIsmParametricSection; 
            
        }
        /// <summary>
        /// The three tolerances are forwarded in the order distance, thickness, angle. Swapping two
        /// doubles still compiles, so the order must match the interface.
        /// </summary>
        bool IIsmParametricSection.CopyShadowId(double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            return mIIsmParametricSection.CopyShadowId(distanceTolerance, thicknessTolerance, angleTolerance) ;
        }
        /// <summary>
        /// Every Set...Dimensions method forwards its doubles by position and does no checking of
        /// its own, so range and sign rules belong to the wrapped object.
        /// </summary>
        void IIsmParametricSection.SetBentPlateDimensions(double width, double thickness, double angle, double radius)
        {
mIIsmParametricSection.SetBentPlateDimensions(width, thickness, angle, radius) ;
        }
        void IIsmParametricSection.SetRoundedCDimensions(double depth, double width, double thickness, double cornerRadius)
        {
mIIsmParametricSection.SetRoundedCDimensions(depth, width, thickness, cornerRadius) ;
        }
        void IIsmParametricSection.SetRoundedLippedCDimensions(double depth, double width, 
                double lipLength, double thickness, double cornerRadius)
        {
mIIsmParametricSection.SetRoundedLippedCDimensions(depth, width, 
                lipLength, thickness, cornerRadius) ;
        }
        void IIsmParametricSection.SetRoundedLippedZDimensions(double depth, double flangeWidth, 
                double lipLength, double thickness, double cornerRadius)
        {
mIIsmParametricSection.SetRoundedLippedZDimensions(depth, flangeWidth, 
                lipLength, thickness, cornerRadius) ;
        }
        void IIsmParametricSection.SetRoundedHollowRectangleDimensions(double depth, double width, 
                double thickness, double cornerRadius)
        {
mIIsmParametricSection.SetRoundedHollowRectangleDimensions(depth, width, 
                thickness, cornerRadius) ;
        }
        void IIsmParametricSection.SetRoundedZDimensions(double depth, double flangeWidth, double thickness, 
                double cornerRadius)
        {
mIIsmParametricSection.SetRoundedZDimensions(depth, flangeWidth, thickness, 
                cornerRadius) ;
        }
        /// <summary>
        /// The argument order is depth, flangeThickness, flangeWidth, webThickness. The T and C
        /// setters use the same order, but the double-T setters insert span before the web
        /// thickness, so copying a call from one shape to another can silently misplace values.
        /// </summary>
        void IIsmParametricSection.SetIShapeDimensions(double depth, double flangeThickness, 
                double flangeWidth, double webThickness)
        {
mIIsmParametricSection.SetIShapeDimensions(depth, flangeThickness, 
                flangeWidth, webThickness) ;
        }
        void IIsmParametricSection.SetTShapeDimensions(double depth, double flangeThickness, 
                double flangeWidth, double webThickness)
        {
mIIsmParametricSection.SetTShapeDimensions(depth, flangeThickness, 
                flangeWidth, webThickness) ;
        }
        /// <summary>
        /// The tapered T form takes two web thicknesses, top and then bottom, in place of the
        /// single webThickness of SetTShapeDimensions.
        /// </summary>
        void IIsmParametricSection.SetTShapeDimensionsTapered(double depth, double flangeThickness, 
                double flangeWidth, double webThicknessTop, double webThicknessBottom)
        {
mIIsmParametricSection.SetTShapeDimensionsTapered(depth, flangeThickness, 
                flangeWidth, webThicknessTop, webThicknessBottom) ;
        }
        void IIsmParametricSection.SetDoubleTShapeDimensions(double depth, double flangeThickness, 
                double flangeWidth, double span, double webThickness)
        {
mIIsmParametricSection.SetDoubleTShapeDimensions(depth, flangeThickness, 
                flangeWidth, span, webThickness) ;
        }
        /// <summary>
        /// This setter takes six values, in the order depth, flange thickness, flange width, span,
        /// web top, web bottom.
        /// </summary>
        void IIsmParametricSection.SetDoubleTShapeDimensionsTapered(double depth, 
                double flangeThickness, double flangeWidth, double span, 
                double webThicknessTop, double webThicknessBottom)
        {
mIIsmParametricSection.SetDoubleTShapeDimensionsTapered(depth, 
                flangeThickness, flangeWidth, span, 
                webThicknessTop, webThicknessBottom) ;
        }
        /// <summary>
        /// The L shape takes depth, width and thickness. The double-L setter adds spacing as a
        /// fourth value.
        /// </summary>
        void IIsmParametricSection.SetLShapeDimensions(double depth, double width, double thickness)
        {
mIIsmParametricSection.SetLShapeDimensions(depth, width, thickness) ;
        }
        /// <summary>
        /// This shape takes only two values, one leg length and one thickness.
        /// </summary>
        void IIsmParametricSection.SetSchifflerizedLDimensions(double legLength, double thickness)
        {
mIIsmParametricSection.SetSchifflerizedLDimensions(legLength, thickness) ;
        }
        void IIsmParametricSection.SetDoubleLShapeDimensions(double depth, double width, 
                double thickness, double spacing)
        {
mIIsmParametricSection.SetDoubleLShapeDimensions(depth, width, 
                thickness, spacing) ;
        }
        void IIsmParametricSection.SetCShapeDimensions(double depth, double flangeThickness, 
                double flangeWidth, double webThickness)
        {
mIIsmParametricSection.SetCShapeDimensions(depth, flangeThickness, 
                flangeWidth, webThickness) ;
        }
        /// <summary>
        /// A hollow circle is given by outer diameter and wall thickness, while the solid circle
        /// below takes only a diameter.
        /// </summary>
        void IIsmParametricSection.SetHollowCircleDimensions(double outerDiameter, double thickness)
        {
mIIsmParametricSection.SetHollowCircleDimensions(outerDiameter, thickness) ;
        }
        void IIsmParametricSection.SetSolidCircleDimensions(double diameter)
        {
mIIsmParametricSection.SetSolidCircleDimensions(diameter) ;
        }
        /// <summary>
        /// The rectangle setters name their first value height, not depth as the other shapes do,
        /// but it is still forwarded by position.
        /// </summary>
        void IIsmParametricSection.SetHollowRectangleDimensions(double height, double width, 
                double thickness)
        {
mIIsmParametricSection.SetHollowRectangleDimensions(height, width, 
                thickness) ;
        }
        void IIsmParametricSection.SetSolidRectangleDimensions(double height, double width)
        {
mIIsmParametricSection.SetSolidRectangleDimensions(height, width) ;
        }
        /// <summary>
        /// The API result is a nullable enum. It is wrapped in a ZensaTia object only when it has a
        /// value.
        /// </summary>
        INullableIsmParametricShapeKind IIsmFixedParametricSection.ParametricShapeKind()
        {
System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> tempResult13604Res;
tempResult13604Res =
  ((Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection)mIIsmParametricSection).ParametricShapeKind();
// When the API returns a Nullable with no value, HasValue is false and the caller gets null rather
// than a wrapper around an empty Nullable.
if (!tempResult13604Res.HasValue)
 {
return null; }
            // The whole Nullable is passed to CINullableIsmParametricShapeKind, not only its
            // Value.
            return new ZensaTia.CINullableIsmParametricShapeKind(tempResult13604Res);
        }
        /// <summary>
        /// Each Get...Dimensions method passes its out parameters straight through. The wrapped
        /// call assigns them, which meets the C# rule that every out parameter is assigned before
        /// return.
        /// </summary>
        void IIsmFixedParametricSection.GetBentPlateDimensions(out double width, out double thickness, 
                out double angle, out double radius)
        {
mIIsmParametricSection.GetBentPlateDimensions(out width, out thickness, 
                out angle, out radius) ;
        }
        void IIsmFixedParametricSection.GetRoundedCDimensions(out double depth, out double width, 
                out double thickness, out double cornerRadius)
        {
mIIsmParametricSection.GetRoundedCDimensions(out depth, out width, 
                out thickness, out cornerRadius) ;
        }
        void IIsmFixedParametricSection.GetRoundedLippedCDimensions(out double depth, out double width, 
                out double lipLength, out double thickness, out double cornerRadius)
        {
mIIsmParametricSection.GetRoundedLippedCDimensions(out depth, out width, 
                out lipLength, out thickness, out cornerRadius) ;
        }
        void IIsmFixedParametricSection.GetRoundedLippedZDimensions(out double depth, out double flangeWidth, 
                out double lipLength, out double thickness, out double cornerRadius)
        {
mIIsmParametricSection.GetRoundedLippedZDimensions(out depth, out flangeWidth, 
                out lipLength, out thickness, out cornerRadius) ;
        }
        void IIsmFixedParametricSection.GetRoundedHollowRectangleDimensions(out double depth, 
                out double width, out double thickness, out double cornerRadius)
        {
mIIsmParametricSection.GetRoundedHollowRectangleDimensions(out depth, 
                out width, out thickness, out cornerRadius) ;
        }
        void IIsmFixedParametricSection.GetRoundedZDimensions(out double depth, out double flangeWidth, 
                out double thickness, out double cornerRadius)
        {
mIIsmParametricSection.GetRoundedZDimensions(out depth, out flangeWidth, 
                out thickness, out cornerRadius) ;
        }
        /// <summary>
        /// The out values come back in the same positional order that SetIShapeDimensions takes
        /// them.
        /// </summary>
        void IIsmFixedParametricSection.GetIShapeDimensions(out double depth, out double flangeThickness, 
                out double flangeWidth, out double webThickness)
        {
mIIsmParametricSection.GetIShapeDimensions(out depth, out flangeThickness, 
                out flangeWidth, out webThickness) ;
        }
        void IIsmFixedParametricSection.GetTShapeDimensions(out double depth, out double flangeThickness, 
                out double flangeWidth, out double webThickness)
        {
mIIsmParametricSection.GetTShapeDimensions(out depth, out flangeThickness, 
                out flangeWidth, out webThickness) ;
        }
        void IIsmFixedParametricSection.GetTShapeDimensionsTapered(out double depth, out double flangeThickness, 
                out double flangeWidth, out double webThicknessTop, out double webThicknessBottom)
        {
mIIsmParametricSection.GetTShapeDimensionsTapered(out depth, out flangeThickness, 
                out flangeWidth, out webThicknessTop, out webThicknessBottom) ;
        }
        void IIsmFixedParametricSection.GetDoubleTShapeDimensions(out double depth, out double flangeThickness, 
                out double flangeWidth, out double span, out double webThickness)
        {
mIIsmParametricSection.GetDoubleTShapeDimensions(out depth, out flangeThickness, 
                out flangeWidth, out span, out webThickness) ;
        }
        /// <summary>
        /// This getter returns six values, in the same order as SetDoubleTShapeDimensionsTapered.
        /// </summary>
        void IIsmFixedParametricSection.GetDoubleTShapeDimensionsTapered(out double depth, 
                out double flangeThickness, out double flangeWidth, out double span, 
                out double webThicknessTop, out double webThicknessBottom)
        {
mIIsmParametricSection.GetDoubleTShapeDimensionsTapered(out depth, 
                out flangeThickness, out flangeWidth, out span, 
                out webThicknessTop, out webThicknessBottom) ;
        }
        void IIsmFixedParametricSection.GetLShapeDimensions(out double depth, out double width, 
                out double thickness)
        {
mIIsmParametricSection.GetLShapeDimensions(out depth, out width, 
                out thickness) ;
        }
        void IIsmFixedParametricSection.GetSchifflerizedLDimensions(out double legLength, 
                out double thickness)
        {
mIIsmParametricSection.GetSchifflerizedLDimensions(out legLength, 
                out thickness) ;
        }
        void IIsmFixedParametricSection.GetDoubleLShapeDimensions(out double depth, out double width, 
                out double thickness, out double spacing)
        {
mIIsmParametricSection.GetDoubleLShapeDimensions(out depth, out width, 
                out thickness, out spacing) ;
        }
        void IIsmFixedParametricSection.GetCShapeDimensions(out double depth, out double flangeThickness, 
                out double flangeWidth, out double webThickness)
        {
mIIsmParametricSection.GetCShapeDimensions(out depth, out flangeThickness, 
                out flangeWidth, out webThickness) ;
        }
        void IIsmFixedParametricSection.GetHollowCircleDimensions(out double outerDiameter, 
                out double thickness)
        {
mIIsmParametricSection.GetHollowCircleDimensions(out outerDiameter, 
                out thickness) ;
        }
        /// <summary>
        /// This returns the single diameter value that SetSolidCircleDimensions sets.
        /// </summary>
        void IIsmFixedParametricSection.GetSolidCircleDimensions(out double diameter)
        {
mIIsmParametricSection.GetSolidCircleDimensions(out diameter) ;
        }
        void IIsmFixedParametricSection.GetHollowRectangleDimensions(out double height, 
                out double width, out double thickness)
        {
mIIsmParametricSection.GetHollowRectangleDimensions(out height, 
                out width, out thickness) ;
        }
        /// <summary>
        /// This reads back the two values written by SetSolidRectangleDimensions, height first.
        /// </summary>
        void IIsmFixedParametricSection.GetSolidRectangleDimensions(out double height, out double width)
        {
mIIsmParametricSection.GetSolidRectangleDimensions(out height, out width) ;
        }
        /// <summary>
        /// The placement point enum is passed as is with no conversion. A non-null API point is
        /// wrapped in a new CIIsmPoint2D.
        /// </summary>
        IIsmPoint2D IIsmConstantSection.PlacementPointLocation(IsmSectionPlacementPoint
                    placementPoint)
        {
Bentley.Structural.Ism.Api_5_0.IIsmPoint2D tempResult21861Res;
tempResult21861Res =
  ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).PlacementPointLocation(placementPoint);
// A null point from the API becomes a null return rather than a wrapper around null.
if ((tempResult21861Res == null))
 {
return null; }
            return new ZensaTia.CIIsmPoint2D(tempResult21861Res);
        }
        /// <summary>
        /// This works like PlacementPointLocation, but asks the API for the point on the mirrored
        /// section.
        /// </summary>
        IIsmPoint2D IIsmConstantSection.MirroredPlacementPointLocation(IsmSectionPlacementPoint
                    placementPoint)
        {
Bentley.Structural.Ism.Api_5_0.IIsmPoint2D tempResult21864Res;
tempResult21864Res =
  ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmParametricSection).MirroredPlacementPointLocation(placementPoint);
if ((tempResult21864Res == null))
 {
return null; }
            return new ZensaTia.CIIsmPoint2D(tempResult21864Res);
        }
        /// <summary>
        /// After removal, this adapter still holds its reference, and later calls are still
        /// forwarded to the same API object.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).RemoveFromModel() ;
        }
        /// <summary>
        /// The longTag flag is forwarded unchanged, and the returned string comes straight from the
        /// API.
        /// </summary>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).ErrorReportingTag(longTag) ;
        }
        /// <summary>
        /// The property name is passed as a plain string. The bool result is the API's own answer.
        /// </summary>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).CopyShadowProperty(propertyName) ;
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).CopyAllShadowProperties() ;
        }
        bool IIsmObject.SupportsCommand(string command)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).SupportsCommand(command) ;
        }
        /// <summary>
        /// The WellaNor array is unwrapped with GetInterface before forwarding, so a null
        /// parameters argument throws NullReferenceException here before the API is reached. The
        /// result object is returned without wrapping.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array
                    parameters)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).Command(command, parameters.GetInterface()) ;
        }
        /// <summary>
        /// The other object is unwrapped through its IIsmObject GetInterface, so the comparison
        /// happens between two API objects. A null otherObject throws before the call.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).EquivalentTo(otherObject.GetInterface()) ;
        }
        /// <summary>
        /// This unwraps the other object the same way as EquivalentTo, and returns the API's
        /// description string unchanged.
        /// </summary>
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).DifferencesFrom(otherObject.GetInterface()) ;
        }
        /// <summary>
        /// The unwrapped skip list is cast to IEnumerable&lt;string&gt;, and the cast throws
        /// InvalidCastException if the unwrapped object does not implement it. The API's result is
        /// wrapped in a new CIList_IIsmStandardsError_.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_
                    skipChecks)
        {
return new ZensaTia.CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface())) ;
        }
        /// <summary>
        /// The sub-structure wrapper is unwrapped before the call, so the API receives its own
        /// sub-structure object.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).AssignToSubStructure(subStructure.GetInterface()) ;
        }
        /// <summary>
        /// This unwraps the argument in the same way as AssignToSubStructure before removing.
        /// </summary>
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmParametricSection).RemoveFromSubStructure(subStructure.GetInterface()) ;
        }
        /// <summary>
        /// The value is returned as the raw object the API gives, with no ZensaTia wrapping. A
        /// property that holds an API object therefore comes back in API form.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).GetProperty(propertyName) ;
        }
        /// <summary>
        /// The default value is forwarded as given, and whatever the API returns is passed back
        /// unchanged.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).GetPropertyOrDefault(propertyName, defaultValue) ;
        }
        /// <summary>
        /// The value is forwarded untouched. A ZensaTia wrapper passed here is not unwrapped,
        /// unlike the typed arguments elsewhere in this class.
        /// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).SetProperty(propertyName, value) ;
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).IsPropertySupported(propertyName) ;
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).IsPropertyDefined(propertyName) ;
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).ClearProperty(propertyName) ;
        }
        /// <summary>
        /// A null property info from the API is returned as null. Otherwise it is wrapped in a new
        /// CIIsmPropertyInfo.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo tempResult21902Res;
tempResult21902Res =
  ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).GetPropertyInfo(propertyName);
if ((tempResult21902Res == null))
 {
return null; }
            return new ZensaTia.CIIsmPropertyInfo(tempResult21902Res);
        }
        /// <summary>
        /// The API's string list is wrapped in a new WellaNor.CIList_string_ on each call.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).DefinedProperties());
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).GetUserValueString(propertyName) ;
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).SetUserValueString(propertyName, userValue) ;
        }
        /// <summary>
        /// Custom properties are handled as strings here, in contrast to the object-typed
        /// GetProperty.
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).GetCustomProperty(propertyName) ;
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).SetCustomProperty(propertyName, value) ;
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).ClearCustomProperty(propertyName) ;
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).ClearAllCustomProperties() ;
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).DefinedCustomProperties());
        }
        /// <summary>
        /// The WellaNor list is unwrapped before forwarding, so a null propertiesToKeep throws
        /// NullReferenceException before the API is reached.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_
                    propertiesToKeep)
        {
((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmParametricSection).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()) ;
        }
        /// <summary>
        /// These five explicit GetInterface methods each return the field typed as one base
        /// interface. Because none needs a cast, the API parametric section interface converts
        /// implicitly to each of them.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFixedParametricSection IIsmFixedParametricSection.GetInterface()
        {
return mIIsmParametricSection; 
            
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmConstantSection IIsmConstantSection.GetInterface()
        {
return mIIsmParametricSection; 
            
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
        {
return mIIsmParametricSection; 
            
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
return mIIsmParametricSection; 
            
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
return mIIsmParametricSection; 
            
        }
        /// <summary>
        /// This returns the same wrapped instance as GetInterface, typed as object, for callers
        /// that do not know the API interface type.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
return mIIsmParametricSection; 
            
        }
    }
}
