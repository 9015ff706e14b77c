/*
 * Adapts an inner Api_5_0 IIsmCartesianGridLine object to the ZensaTia interfaces so callers never
 * touch the inner type directly. The constructor builds one adapter per nullable property, and
 * those adapters are handed out on every read. Object-valued members are wrapped in a new ZensaTia
 * wrapper on each call, and null passes through as null. Enum values are converted by numeric
 * cast. Calls that take ZensaTia arguments unwrap them with GetInterface() before delegating. No
 * value is cached except the adapters, so every read reflects the inner object's current state.
 */
using WellaNor;
using System.Runtime.InteropServices;

namespace ZensaTia {
    /// <summary>
    /// ComVisible(false) keeps this class out of COM type library export even if the assembly is
    /// COM-visible.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmCartesianGridLine : ITypeCast, IIsmCartesianGridLine, IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        /// <summary>
        /// Holds the only state this class delegates to; every property and method reads or writes
        /// through it, cast to whichever inner interface declares the member.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mIIsmCartesianGridLine;
        /// <summary>
        /// Each adapter field below is created once in the constructor and returned by its
        /// property, so repeated reads give the same adapter instance.
        /// </summary>
        private CIIsmCartesianGridLine_Coordinate mCoordinate;
        private CIIsmCartesianGridLine_EffectiveMaximumExtent mEffectiveMaximumExtent;
        private CIIsmCartesianGridLine_EffectiveMinimumExtent mEffectiveMinimumExtent;
        private CIIsmCartesianGridLine_MaximumExtent mMaximumExtent;
        private CIIsmCartesianGridLine_MinimumExtent mMinimumExtent;
        private CIIsmCartesianGridLine_EndBubble mEndBubble;
        private CIIsmCartesianGridLine_StartBubble mStartBubble;
        private CIIsmCartesianGridLine_IsMajor mIsMajor;
        private CIIsmCartesianGridLine_StartBubbleOffset mStartBubbleOffset;
        private CIIsmCartesianGridLine_EndBubbleOffset mEndBubbleOffset;

        /// <summary>
        /// The argument is not checked for null; a null inner object is stored as is, and it is
        /// also what each adapter receives.
        /// </summary>
        public CIIsmCartesianGridLine(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine IIsmCartesianGridLine) {
            mIIsmCartesianGridLine = IIsmCartesianGridLine;
            // Every adapter gets the same inner object, so an adapter and this class always see
            // the same underlying grid line.
            mCoordinate = new CIIsmCartesianGridLine_Coordinate(IIsmCartesianGridLine);
            mEffectiveMaximumExtent = new CIIsmCartesianGridLine_EffectiveMaximumExtent(IIsmCartesianGridLine);
            mEffectiveMinimumExtent = new CIIsmCartesianGridLine_EffectiveMinimumExtent(IIsmCartesianGridLine);
            mMaximumExtent = new CIIsmCartesianGridLine_MaximumExtent(IIsmCartesianGridLine);
            mMinimumExtent = new CIIsmCartesianGridLine_MinimumExtent(IIsmCartesianGridLine);
            mEndBubble = new CIIsmCartesianGridLine_EndBubble(IIsmCartesianGridLine);
            mStartBubble = new CIIsmCartesianGridLine_StartBubble(IIsmCartesianGridLine);
            mIsMajor = new CIIsmCartesianGridLine_IsMajor(IIsmCartesianGridLine);
            mStartBubbleOffset = new CIIsmCartesianGridLine_StartBubbleOffset(IIsmCartesianGridLine);
            mEndBubbleOffset = new CIIsmCartesianGridLine_EndBubbleOffset(IIsmCartesianGridLine);
        }

        /// <summary>
        /// Returns the stored adapter rather than a value, so callers read or test nullness through
        /// INullableDouble each time instead of getting a snapshot.
        /// </summary>
        public INullableDouble Coordinate { get { return mCoordinate; } }

        /// <summary>
        /// Reads the inner Grid twice, once for the null test and once to wrap it. A new
        /// CIIsmCartesianGrid is made per call, so two reads are not reference-equal.
        /// </summary>
        IIsmCartesianGrid IIsmCartesianGridLine.Grid { get { return mIIsmCartesianGridLine.Grid == null ? null : new CIIsmCartesianGrid(mIIsmCartesianGridLine.Grid); } }

        public bool IsRGridLine { get { return mIIsmCartesianGridLine.IsRGridLine; } }

        public bool IsSGridLine { get { return mIIsmCartesianGridLine.IsSGridLine; } }

        /// <summary>
        /// Explicit interface member, reachable only through an IIsmCartesianGridLine reference;
        /// the null test keeps a missing line as null instead of a wrapper around null.
        /// </summary>
        IIsmLineSegment3D IIsmCartesianGridLine.Line { get { return mIIsmCartesianGridLine.Line == null ? null : new CIIsmLineSegment3D(mIIsmCartesianGridLine.Line); } }

        public INullableDouble EffectiveMaximumExtent { get { return mEffectiveMaximumExtent; } }

        public INullableDouble EffectiveMinimumExtent { get { return mEffectiveMinimumExtent; } }

        public INullableDouble MaximumExtent { get { return mMaximumExtent; } }

        public INullableDouble MinimumExtent { get { return mMinimumExtent; } }

        /// <summary>
        /// Casts to the inner IIsmGridLine to read Curve, and yields a fresh CIIsmCurve3D per call,
        /// or null when the inner curve is null.
        /// </summary>
        IIsmCurve3D IIsmGridLine.Curve { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCartesianGridLine).Curve == null ? null : new CIIsmCurve3D(((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCartesianGridLine).Curve); } }

        public INullableBool EndBubble { get { return mEndBubble; } }

        /// <summary>
        /// Tests the inner Grid read through the cartesian interface, then wraps the Grid read
        /// through the inner IIsmGridLine in a plain CIIsmGrid.
        /// </summary>
        IIsmGrid IIsmGridLine.Grid { get { return mIIsmCartesianGridLine.Grid == null ? null : new CIIsmGrid(((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCartesianGridLine).Grid); } }

        /// <summary>
        /// A plain numeric enum cast, so it relies on both enums sharing underlying values; an
        /// unmatched value passes through as an undefined IsmGridLineKind rather than throwing.
        /// </summary>
        IsmGridLineKind IIsmGridLine.GridLineKind { get { return (IsmGridLineKind)((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCartesianGridLine).GridLineKind; } }

        public INullableBool StartBubble { get { return mStartBubble; } }

        public INullableBool IsMajor { get { return mIsMajor; } }

        public INullableDouble StartBubbleOffset { get { return mStartBubbleOffset; } }

        public INullableDouble EndBubbleOffset { get { return mEndBubbleOffset; } }

        public string Id { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).Id; } }

        public string ShortId { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).ShortId; } }

        public bool IsValid { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).IsValid; } }

        IIsmModel IIsmObject.Model { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).Model == null ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).Model); } }

        IsmObjectType IIsmObject.IsmType { get { return (IsmObjectType)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).IsmType; } }

        /// <summary>
        /// The setter writes straight to the inner object with no local copy, so a later get
        /// returns whatever the inner object stores.
        /// </summary>
        public string Name { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).Name; } set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).Name = value; } }

        public bool IsSubObject { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).IsSubObject; } }

        IIsmObject IIsmObject.ShadowObject { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).ShadowObject == null ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).ShadowObject); } }

        /// <summary>
        /// Returns null when the inner list is null; otherwise each read builds a new
        /// CIList_IIsmSubStructure_ over the inner list.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures { get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).AssignedToSubStructures); }
        }

        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine GetInterface() { return mIIsmCartesianGridLine; }

        /// <summary>
        /// The tolerance is forwarded untouched, and the result is the inner call's return value.
        /// </summary>
        bool IIsmCartesianGridLine.CopyShadowId(double tolerance) { return mIIsmCartesianGridLine.CopyShadowId(tolerance); }

        void IIsmObject.RemoveFromModel() { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).RemoveFromModel(); }

        string IIsmObject.ErrorReportingTag(bool longTag) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).ErrorReportingTag(longTag); }

        bool IIsmObject.CopyShadowProperty(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).CopyShadowProperty(propertyName); }

        bool IIsmObject.CopyAllShadowProperties() { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).CopyAllShadowProperties(); }

        bool IIsmObject.SupportsCommand(string command) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).SupportsCommand(command); }

        /// <summary>
        /// parameters is unwrapped with GetInterface() before the call, so a null parameters
        /// argument throws NullReferenceException here, before the inner Command runs.
        /// </summary>
        object IIsmObject.Command(string command, Object_Array parameters) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).Command(command, parameters.GetInterface()); }

        /// <summary>
        /// otherObject is unwrapped through its own IIsmObject.GetInterface(), so comparison
        /// happens between inner objects; a null argument throws before delegation.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).EquivalentTo(otherObject.GetInterface()); }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).DifferencesFrom(otherObject.GetInterface()); }

        /// <summary>
        /// Unlike the null-tested getters, the result is wrapped without a null test, so a null
        /// from the inner StandardsCheck reaches the CIList_IIsmStandardsError_ constructor.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) { return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).StandardsCheck(skipChecks.GetInterface())); }

        /// <summary>
        /// The substructure must be non-null, since its inner interface is fetched before the call;
        /// the same holds for RemoveFromSubStructure below.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).AssignToSubStructure(subStructure.GetInterface()); }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCartesianGridLine).RemoveFromSubStructure(subStructure.GetInterface()); }

        object IIsmPropertyHolder.GetProperty(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).GetProperty(propertyName); }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).GetPropertyOrDefault(propertyName, defaultValue); }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value) { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).SetProperty(propertyName, value); }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).IsPropertySupported(propertyName); }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).IsPropertyDefined(propertyName); }

        void IIsmPropertyHolder.ClearProperty(string propertyName) { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).ClearProperty(propertyName); }

        /// <summary>
        /// Stores the inner result in a local so GetPropertyInfo runs once, then wraps it or
        /// returns null.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) { Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).GetPropertyInfo(propertyName); return propertyInfo == null ? null : new CIIsmPropertyInfo(propertyInfo); }

        /// <summary>
        /// Like DefinedProperties and DefinedCustomProperties below, this wraps the inner list in a
        /// new CIList_string_ per call with no null test.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties() { return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).SupportedProperties()); }

        IList_string_ IIsmPropertyHolder.DefinedProperties() { return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).DefinedProperties()); }

        string IIsmPropertyHolder.GetUserValueString(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).GetUserValueString(propertyName); }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).SetUserValueString(propertyName, userValue); }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).GetCustomProperty(propertyName); }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).SetCustomProperty(propertyName, value); }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).ClearCustomProperty(propertyName); }

        void IIsmPropertyHolder.ClearAllCustomProperties() { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).ClearAllCustomProperties(); }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).DefinedCustomProperties()); }

        /// <summary>
        /// propertiesToKeep is unwrapped before the call, so passing null throws rather than
        /// clearing every custom property.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) { ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCartesianGridLine).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }


        /// <summary>
        /// Each of these explicit GetInterface overloads returns the same inner object, typed for
        /// the interface being unwrapped.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGridLine IIsmGridLine.GetInterface() { return mIIsmCartesianGridLine; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() { return mIIsmCartesianGridLine; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmCartesianGridLine; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmCartesianGridLine; }

        /// <summary>
        /// Returns the inner object typed as object, for callers that hold no Api_5_0 interface
        /// type.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject() { return mIIsmCartesianGridLine; }
    }
}
