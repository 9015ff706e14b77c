/*
 * Adapts objects from the Api_5_0 interface library to the ZensaTia interfaces of the same names,
 * so callers only ever handle ZensaTia types. Each adapter holds one library object in a private
 * field, set once by its constructor. Reads that return a library object null-check it and wrap
 * the non-null result in a new adapter. Arguments that are ZensaTia objects are unwrapped through
 * their GetInterface before the call is forwarded. Scalars, strings and enums pass through
 * unchanged in both directions, and GetInterface or GetOriginalObject hand back the wrapped object
 * itself.
 */
using System;
namespace ZensaTia
{
    /// <summary>
    /// Adapter presenting a library constant section as the ZensaTia section, object and
    /// property-holder interfaces; ComVisible(false) keeps the class out of any COM type library
    /// export, and the class itself keeps no state beyond the wrapped reference.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmConstantSection : ITypeCast, IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The only state: every member reads or writes through this reference, and it is the same
        /// object returned by each GetInterface and by GetOriginalObject.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmConstantSection mIIsmConstantSection;
        /// <summary>
        /// Stores the reference without checking it; a null argument is accepted here, but the
        /// first member that dereferences the field then throws NullReferenceException.
        /// </summary>
        public CIIsmConstantSection(Bentley.Structural.Ism.Api_5_0.IIsmConstantSection IIsmConstantSection)
        {
            mIIsmConstantSection = IIsmConstantSection;
        }
        IIsmSectionProperties IIsmConstantSection.SectionProperties
        {
            get
            {
                // The library property is read twice, once for the null test and once for the
                // wrap, so the underlying getter runs twice per access; a null result gives null
                // rather than an adapter around null.
                if (mIIsmConstantSection.SectionProperties == null)
                    return null;
                // A new adapter is built on every read, so two reads of SectionProperties return
                // different wrapper instances even when the library hands back the same object.
                return new CIIsmSectionProperties(mIIsmConstantSection.SectionProperties);
            }
        }
        IIsmSectionProperties IIsmConstantSection.MirroredSectionProperties
        {
            get
            {
                // Same null-then-wrap pattern as SectionProperties, applied to the mirrored set of
                // section properties.
                if (mIIsmConstantSection.MirroredSectionProperties == null)
                    return null;
                return new CIIsmSectionProperties(mIIsmConstantSection.MirroredSectionProperties);
            }
        }
        IIsmShape2D IIsmConstantSection.Shape
        {
            get
            {
                // The library shape is wrapped as a two-dimensional shape adapter; null passes
                // through as null.
                if (mIIsmConstantSection.Shape == null)
                    return null;
                return new CIIsmShape2D(mIIsmConstantSection.Shape);
            }
        }
        IIsmShape2D IIsmConstantSection.MirroredShape
        {
            get
            {
                // Same pattern as Shape, applied to the mirrored shape.
                if (mIIsmConstantSection.MirroredShape == null)
                    return null;
                return new CIIsmShape2D(mIIsmConstantSection.MirroredShape);
            }
        }
        IList_IIsmBuiltUpSectionComponent_ IIsmConstantSection.UsedByBuiltUpSectionComponents
        {
            get
            {
                // The test is written as "not null" with the null return last, but the outcome
                // matches the other getters: wrap when present, otherwise null.
                if (mIIsmConstantSection.UsedByBuiltUpSectionComponents != null)
                    return new CIList_IIsmBuiltUpSectionComponent_(mIIsmConstantSection.UsedByBuiltUpSectionComponents);
                return null;
            }
        }
        IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
        {
            get
            {
                // The start and end lookups are separate library properties, each wrapped in its
                // own list adapter; neither is derived from the other here.
                if (mIIsmConstantSection.UsedByVaryingSectionSegmentsAtStart != null)
                    return new CIList_IIsmVaryingSectionSegment_(mIIsmConstantSection.UsedByVaryingSectionSegmentsAtStart);
                return null;
            }
        }
        IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
        {
            get
            {
                if (mIIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd != null)
                    return new CIList_IIsmVaryingSectionSegment_(mIIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd);
                return null;
            }
        }
        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        {
            get
            {
                // The field is typed as the constant-section interface, so the cast picks the
                // UsedByCurveMembers member of the base section interface explicitly. It is
                // written twice, for the test and for the wrap, and so reads the library property
                // twice.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSection) mIIsmConstantSection).UsedByCurveMembers != null)
                    return new CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSection) mIIsmConstantSection).UsedByCurveMembers);
                return null;
            }
        }
        public bool IncludesMaterial
        {
            // Public rather than explicit, so this member is reachable on the class type itself as
            // well as through the interface.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSection) mIIsmConstantSection).IncludesMaterial; }

        }
        public string Id
        {
            // Id, ShortId, IsValid, Name and IsSubObject are read straight from the object
            // interface of the wrapped section and cached nowhere, so every read reflects the
            // library's current value.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).Id; }

        }
        public string ShortId
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).ShortId; }

        }
        public bool IsValid
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).IsValid; }

        }
        IIsmModel IIsmObject.Model
        {
            get
            {
                // The owning model is wrapped in a model adapter on each read; a section outside
                // any model gives null here if the library reports null.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).Model == null)
                    return null;
                return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).Model);
            }
        }
        IsmObjectType IIsmObject.IsmType
        {
            // The enum value from the library is returned as is, so IsmObjectType here and in the
            // library signature are the same type.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).IsmType; }

        }
        public string Name
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).Name; }
            // The write goes straight to the library object; the adapter keeps no copy, so a
            // rename is visible through every other adapter around the same object.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).Name = value; }

        }
        public bool IsSubObject
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).IsSubObject; }

        }
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                // The shadow object is wrapped in the general object adapter, not a section
                // adapter, so callers get only the IIsmObject view whatever kind of object the
                // library returns.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).ShadowObject == null)
                    return null;
                return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).ShadowObject);
            }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // The sub-structure list is wrapped only when the library returns one; otherwise
                // the caller gets null.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).AssignedToSubStructures != null)
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).AssignedToSubStructures);
                return null;
            }
        }
        /// <summary>
        /// Typed accessor for the wrapped object; the explicit GetInterface members further down
        /// return this same reference under their base-interface types.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmConstantSection GetInterface()
        {
            return mIIsmConstantSection;
        }
        IIsmPoint2D IIsmConstantSection.PlacementPointLocation(IsmSectionPlacementPoint placementPoint)
        {
            // The placement-point enum passes through unchanged; a null location from the library
            // is returned as null instead of being wrapped.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D RetVal = mIIsmConstantSection.PlacementPointLocation(placementPoint);
            if (RetVal == null)
                return null;
            return new CIIsmPoint2D(RetVal);
        }
        IIsmPoint2D IIsmConstantSection.MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint)
        {
            // Same as PlacementPointLocation, but forwarded to the library's mirrored lookup.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D RetVal = mIIsmConstantSection.MirroredPlacementPointLocation(placementPoint);
            if (RetVal == null)
                return null;
            return new CIIsmPoint2D(RetVal);
        }
        /// <summary>
        /// Only forwards the removal; the adapter keeps its reference and holds no state of its own
        /// to reset, so later calls still reach the same library object.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            // The flag choosing a long or short tag is forwarded unchanged and the library's
            // string is returned as is.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            // Both shadow-copy calls return the library's boolean result unchanged; this adapter
            // adds no checks of its own.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).SupportsCommand(command);
        }
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            // The ZensaTia object array is unwrapped to its inner array before forwarding, so a
            // null parameters argument throws NullReferenceException here. The result comes back
            // as a plain object without any wrapping.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).Command(command, parameters.GetInterface());
        }
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped so the library compares two library objects; a null
            // otherObject throws before the library is reached.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            // Unwraps like EquivalentTo and returns the library's text unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).DifferencesFrom(otherObject.GetInterface());
        }
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            // The skip list's inner object is cast to IEnumerable<string> at run time, which
            // throws InvalidCastException if it does not implement that interface. The result is
            // passed to the list adapter without the null test used elsewhere.
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).StandardsCheck((System.Collections.Generic.IEnumerable<string>) skipChecks.GetInterface()));
        }
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmConstantSection).RemoveFromSubStructure(subStructure.GetInterface());
        }
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values come back as raw objects and are not wrapped, so a library object
            // stored as a property value reaches the caller in library form.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // The default value is handed to the library unchanged; whatever the library returns
            // is passed back, with no wrapping.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).ClearProperty(propertyName);
        }
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // Property metadata is wrapped in an info adapter when the library returns it; an
            // unknown name gives null if the library reports null.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo RetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).GetPropertyInfo(propertyName);
            if (RetVal == null)
                return null;
            return new CIIsmPropertyInfo(RetVal);
        }
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The supported, defined and custom name lists are each wrapped in the WellaNor
            // string-list adapter, with no null test before wrapping.
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).DefinedProperties());
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // User value strings and custom properties are plain strings forwarded in both
            // directions without conversion.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName , string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName , string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).ClearAllCustomProperties();
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).DefinedCustomProperties());
        }
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmConstantSection).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
        {
            // The explicit GetInterface members for the section, object and property-holder
            // interfaces all return the one wrapped reference; this compiles only because the
            // library constant-section interface converts implicitly to each base interface.
            return mIIsmConstantSection;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmConstantSection;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmConstantSection;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmConstantSection;
        }
    } // end class declaration
}
namespace ZensaTia
{
    /// <summary>
    /// Adapter for a library 3D coordinate system: it wraps the axes, origin and axis points, and
    /// forwards each conversion of points, vectors, curves and other coordinate systems, unwrapping
    /// the argument and wrapping the result.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCoordinateSystem3D : ITypeCast, IIsmCoordinateSystem3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Single wrapped reference; every conversion and accessor goes through it, and the adapter
        /// holds nothing else.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D mIIsmCoordinateSystem3D;
        /// <summary>
        /// No null test; a null here causes NullReferenceException on the first property or
        /// conversion call.
        /// </summary>
        public CIIsmCoordinateSystem3D(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D IIsmCoordinateSystem3D)
        {
            mIIsmCoordinateSystem3D = IIsmCoordinateSystem3D;
        }
        IIsmAxesOrientation3D IIsmCoordinateSystem3D.Axes
        {
            get
            {
                if (mIIsmCoordinateSystem3D.Axes == null)
                    return null;
                // The axes orientation gets its own adapter type; a null from the library stays
                // null.
                return new CIIsmAxesOrientation3D(mIIsmCoordinateSystem3D.Axes);
            }
        }
        IIsmPoint3D IIsmCoordinateSystem3D.Origin
        {
            get
            {
                if (mIIsmCoordinateSystem3D.Origin == null)
                    return null;
                return new CIIsmPoint3D(mIIsmCoordinateSystem3D.Origin);
            }
        }
        IIsmPoint3D IIsmCoordinateSystem3D.RAxis
        {
            get
            {
                if (mIIsmCoordinateSystem3D.RAxis == null)
                    return null;
                // The R, S and T axes are read as 3D points and wrapped like Origin, each through
                // its own library property.
                return new CIIsmPoint3D(mIIsmCoordinateSystem3D.RAxis);
            }
        }
        IIsmPoint3D IIsmCoordinateSystem3D.SAxis
        {
            get
            {
                if (mIIsmCoordinateSystem3D.SAxis == null)
                    return null;
                return new CIIsmPoint3D(mIIsmCoordinateSystem3D.SAxis);
            }
        }
        IIsmPoint3D IIsmCoordinateSystem3D.TAxis
        {
            get
            {
                if (mIIsmCoordinateSystem3D.TAxis == null)
                    return null;
                return new CIIsmPoint3D(mIIsmCoordinateSystem3D.TAxis);
            }
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D GetInterface()
        {
            return mIIsmCoordinateSystem3D;
        }
        /// <summary>
        /// Point conversions unwrap the argument, so a null point throws NullReferenceException; a
        /// null result is returned as null rather than wrapped.
        /// </summary>
        IIsmPoint3D IIsmCoordinateSystem3D.ToLocalCoordinates(IIsmPoint3D globalValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D RetVal = mIIsmCoordinateSystem3D.ToLocalCoordinates(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmPoint3D(RetVal);
        }
        IIsmPoint3D IIsmCoordinateSystem3D.ToGlobalCoordinates(IIsmPoint3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D RetVal = mIIsmCoordinateSystem3D.ToGlobalCoordinates(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmPoint3D(RetVal);
        }
        IIsmPoint3D IIsmCoordinateSystem3D.ToLocalVector(IIsmPoint3D globalValue)
        {
            // A separate member from ToLocalCoordinates with the same point types, so the caller
            // chooses between them by name; the argument and result handling are identical.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D RetVal = mIIsmCoordinateSystem3D.ToLocalVector(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmPoint3D(RetVal);
        }
        IIsmPoint3D IIsmCoordinateSystem3D.ToGlobalVector(IIsmPoint3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D RetVal = mIIsmCoordinateSystem3D.ToGlobalVector(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmPoint3D(RetVal);
        }
        IIsmCurve3D IIsmCoordinateSystem3D.ToLocalCoordinates(IIsmCurve3D globalValue)
        {
            // ToLocalCoordinates and ToGlobalCoordinates are overloaded per geometry type. The
            // compiler picks the overload from the static type of the argument, and unwrapping
            // yields the matching library type, so the library overload chosen is for the same
            // geometry.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D RetVal = mIIsmCoordinateSystem3D.ToLocalCoordinates(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCurve3D(RetVal);
        }
        IIsmCurve3D IIsmCoordinateSystem3D.ToGlobalCoordinates(IIsmCurve3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D RetVal = mIIsmCoordinateSystem3D.ToGlobalCoordinates(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCurve3D(RetVal);
        }
        IIsmLineSegment3D IIsmCoordinateSystem3D.ToLocalCoordinates(IIsmLineSegment3D globalValue)
        {
            // The line-segment overloads keep the same shape: unwrap, convert, then wrap the
            // result in a line-segment adapter.
            Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D RetVal = mIIsmCoordinateSystem3D.ToLocalCoordinates(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmLineSegment3D(RetVal);
        }
        IIsmLineSegment3D IIsmCoordinateSystem3D.ToGlobalCoordinates(IIsmLineSegment3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D RetVal = mIIsmCoordinateSystem3D.ToGlobalCoordinates(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmLineSegment3D(RetVal);
        }
        IIsmCircularArc3D IIsmCoordinateSystem3D.ToLocalCoordinates(IIsmCircularArc3D globalValue)
        {
            // The circular-arc result is wrapped as an arc adapter, so callers keep the specific
            // type rather than the general curve type.
            Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D RetVal = mIIsmCoordinateSystem3D.ToLocalCoordinates(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCircularArc3D(RetVal);
        }
        IIsmCircularArc3D IIsmCoordinateSystem3D.ToGlobalCoordinates(IIsmCircularArc3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D RetVal = mIIsmCoordinateSystem3D.ToGlobalCoordinates(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCircularArc3D(RetVal);
        }
        IIsmPolyline3D IIsmCoordinateSystem3D.ToLocalCoordinates(IIsmPolyline3D globalValue)
        {
            // The polyline overloads follow the same unwrap, convert and wrap steps.
            Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D RetVal = mIIsmCoordinateSystem3D.ToLocalCoordinates(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmPolyline3D(RetVal);
        }
        IIsmPolyline3D IIsmCoordinateSystem3D.ToGlobalCoordinates(IIsmPolyline3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D RetVal = mIIsmCoordinateSystem3D.ToGlobalCoordinates(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmPolyline3D(RetVal);
        }
        IIsmCurveChain3D IIsmCoordinateSystem3D.ToLocalCoordinates(IIsmCurveChain3D globalValue)
        {
            // The curve-chain overloads are the last geometry pair and follow the same steps.
            Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D RetVal = mIIsmCoordinateSystem3D.ToLocalCoordinates(globalValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCurveChain3D(RetVal);
        }
        IIsmCurveChain3D IIsmCoordinateSystem3D.ToGlobalCoordinates(IIsmCurveChain3D localValue)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D RetVal = mIIsmCoordinateSystem3D.ToGlobalCoordinates(localValue.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCurveChain3D(RetVal);
        }
        IIsmCoordinateSystem3D IIsmCoordinateSystem3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // Expresses another coordinate system relative to this one; the result is a new
            // adapter around whatever system the library returns.
            Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D RetVal = mIIsmCoordinateSystem3D.InLocalCoordinates(coordinateSystem.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCoordinateSystem3D(RetVal);
        }
        IIsmCoordinateSystem3D IIsmCoordinateSystem3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D RetVal = mIIsmCoordinateSystem3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCoordinateSystem3D(RetVal);
        }
        IIsmCoordinateSystem3D IIsmCoordinateSystem3D.Inverted()
        {
            // Each call builds a new adapter around the library's inverted system; the wrapped
            // system in this adapter is not replaced.
            Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D RetVal = mIIsmCoordinateSystem3D.Inverted();
            if (RetVal == null)
                return null;
            return new CIIsmCoordinateSystem3D(RetVal);
        }
        bool IIsmCoordinateSystem3D.Equals(IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Tolerance comparison against another coordinate system. It takes three arguments, so
            // it adds to object.Equals rather than overriding it, and a null other throws when
            // unwrapped.
            return mIIsmCoordinateSystem3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // The general-geometry form casts to the library's geometric interface and unwraps the
            // argument as geometric, so any geometric adapter can be compared; both tolerances
            // pass through unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmCoordinateSystem3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            // Both geometric GetInterface members return the same wrapped coordinate system under
            // their base-interface types.
            return mIIsmCoordinateSystem3D;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmCoordinateSystem3D;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmCoordinateSystem3D;
        }
    } // end class declaration
}
namespace ZensaTia
{
    /// <summary>
    /// Adapter for a library 2D curve: endpoints, directions and length are read through it, and
    /// offset, rotate, mirror and polyline calls each return a new curve adapter over the library's
    /// result.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCurve2D : ITypeCast, IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
    {
        /// <summary>
        /// The only state; CIIsmCurve2D_Array also builds adapters of this type around the elements
        /// of its array.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCurve2D mIIsmCurve2D;
        public CIIsmCurve2D(Bentley.Structural.Ism.Api_5_0.IIsmCurve2D IIsmCurve2D)
        {
            mIIsmCurve2D = IIsmCurve2D;
        }
        IsmCurve2DType IIsmCurve2D.CurveType
        {
            // The curve-type enum is returned unchanged from the library.
            get { return mIIsmCurve2D.CurveType; }

        }
        IIsmPoint2D IIsmCurve2D.StartPoint
        {
            get
            {
                if (mIIsmCurve2D.StartPoint == null)
                    return null;
                // Endpoints are wrapped as 2D point adapters on each read; a null from the library
                // stays null.
                return new CIIsmPoint2D(mIIsmCurve2D.StartPoint);
            }
        }
        IIsmPoint2D IIsmCurve2D.EndPoint
        {
            get
            {
                if (mIIsmCurve2D.EndPoint == null)
                    return null;
                return new CIIsmPoint2D(mIIsmCurve2D.EndPoint);
            }
        }
        IIsmPoint2D IIsmCurve2D.StartDirection
        {
            get
            {
                // Directions are also returned as 2D points, read from separate library properties
                // and wrapped the same way as the endpoints.
                if (mIIsmCurve2D.StartDirection == null)
                    return null;
                return new CIIsmPoint2D(mIIsmCurve2D.StartDirection);
            }
        }
        IIsmPoint2D IIsmCurve2D.EndDirection
        {
            get
            {
                if (mIIsmCurve2D.EndDirection == null)
                    return null;
                return new CIIsmPoint2D(mIIsmCurve2D.EndDirection);
            }
        }
        public double Length
        {
            // Read directly from the library each time; nothing is cached, so it follows any
            // change in the wrapped curve.
            get { return mIIsmCurve2D.Length; }

        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmCurve2D GetInterface()
        {
            return mIIsmCurve2D;
        }
        IIsmPoint2D IIsmCurve2D.PointAlongLength(double distance)
        {
            // The distance is forwarded without a range check here, so any limit on it comes from
            // the library; a null point is returned as null.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D RetVal = mIIsmCurve2D.PointAlongLength(distance);
            if (RetVal == null)
                return null;
            return new CIIsmPoint2D(RetVal);
        }
        IIsmPoint2D IIsmCurve2D.PointAlongRatio(double ratio)
        {
            // The ratio is forwarded unchanged, with no clamping in this adapter.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D RetVal = mIIsmCurve2D.PointAlongRatio(ratio);
            if (RetVal == null)
                return null;
            return new CIIsmPoint2D(RetVal);
        }
        IIsmPoint2D IIsmCurve2D.DirectionAlongLength(double distance)
        {
            // Direction lookups take the same distance or ratio argument as the point lookups and
            // return a wrapped 2D point.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D RetVal = mIIsmCurve2D.DirectionAlongLength(distance);
            if (RetVal == null)
                return null;
            return new CIIsmPoint2D(RetVal);
        }
        IIsmPoint2D IIsmCurve2D.DirectionAlongRatio(double ratio)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D RetVal = mIIsmCurve2D.DirectionAlongRatio(ratio);
            if (RetVal == null)
                return null;
            return new CIIsmPoint2D(RetVal);
        }
        IIsmCurve2D IIsmCurve2D.Offset(IIsmPoint2D distance)
        {
            // The offset is given as a 2D point and unwrapped, so a null distance throws
            // NullReferenceException before the library call.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D RetVal = mIIsmCurve2D.Offset(distance.GetInterface());
            if (RetVal == null)
                return null;
            return new CIIsmCurve2D(RetVal);
        }
        IIsmCurve2D IIsmCurve2D.RotatedAbout(IIsmPoint2D center, double angle)
        {
            // The center is unwrapped and the angle forwarded unchanged; the result is a new curve
            // adapter, and the wrapped curve in this adapter is not replaced.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D RetVal = mIIsmCurve2D.RotatedAbout(center.GetInterface(), angle);
            if (RetVal == null)
                return null;
            return new CIIsmCurve2D(RetVal);
        }
        IIsmCurve2D IIsmCurve2D.Rotated(double angle)
        {
            // Rotation without a center argument; the angle is forwarded as is and the result
            // wrapped like RotatedAbout.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D RetVal = mIIsmCurve2D.Rotated(angle);
            if (RetVal == null)
                return null;
            return new CIIsmCurve2D(RetVal);
        }
        IIsmCurve2D IIsmCurve2D.MirroredAboutYAxis()
        {
            // Returns a new adapter around the mirrored curve; a null result stays null.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D RetVal = mIIsmCurve2D.MirroredAboutYAxis();
            if (RetVal == null)
                return null;
            return new CIIsmCurve2D(RetVal);
        }
        IIsmPolyline2D IIsmCurve2D.ToPolyline(double maxError)
        {
            // maxError is forwarded unchanged and the library polyline is wrapped in a polyline
            // adapter.
            Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D RetVal = mIIsmCurve2D.ToPolyline(maxError);
            if (RetVal == null)
                return null;
            return new CIIsmPolyline2D(RetVal);
        }
        bool IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            // Both tolerances pass straight to the library, which alone decides whether the curve
            // counts as closed.
            return mIIsmCurve2D.IsClosed(proportionalTolerance, absoluteTolerance);
        }
        bool IIsmCurve2D.Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // A three-argument overload, so object.Equals is left untouched; the other curve is
            // unwrapped before the library compares.
            return mIIsmCurve2D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Accepts any geometric adapter by unwrapping it as the library geometric interface.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmCurve2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
        {
            // Both GetInterface forms return the same wrapped curve under their base-interface
            // types.
            return mIIsmCurve2D;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmCurve2D;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmCurve2D;
        }
    } // end class declaration
    /// <summary>
    /// Array adapter that stores library curves and wraps an element only when it is read, so every
    /// index read builds a new CIIsmCurve2D.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCurve2D_Array : IIsmCurve2D_Array
    {
        /// <summary>
        /// Backing array of library curves; GetInterface exposes this very array, so writes through
        /// it show up in the indexer.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCurve2D[] mArray;
        public CIIsmCurve2D_Array(int Length)
        {
            // Allocates Length slots, all null. For example, new CIIsmCurve2D_Array(3) has Length
            // 3 and this[0] returns null until it is set; a negative Length throws
            // OverflowException.
            mArray = new Bentley.Structural.Ism.Api_5_0.IIsmCurve2D[Length];
        }
        public CIIsmCurve2D_Array(Bentley.Structural.Ism.Api_5_0.IIsmCurve2D[] Array)
        {
            // Keeps the caller's array without copying it, so later changes on either side are
            // seen by both; a null array makes Length and the indexer throw.
            mArray = Array;
        }
        public IIsmCurve2D this[int Index]
        {
            // A null slot reads as null rather than as an adapter around null; an index outside 0
            // to Length - 1 throws IndexOutOfRangeException.
            get { return mArray[Index] == null ? null : new CIIsmCurve2D(mArray[Index]); }
            // GetInterface is called on the value, so null cannot be stored through the setter: it
            // throws NullReferenceException, although slots start out null.
            set { mArray[Index] = value.GetInterface(); }
        }
        public int Length
        {
            // Reports the backing array's size, fixed when the array was created.
            get { return mArray.Length; }
        }
        public Bentley.Structural.Ism.Api_5_0.IIsmCurve2D[] GetInterface()
        {
            // Returns the backing array itself, not a copy.
            return mArray;
        }
    }
}
