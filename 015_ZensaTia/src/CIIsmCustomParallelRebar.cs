/*
 * Adapts one Bentley ISM API custom parallel rebar object to the WellaNor rebar interfaces by
 * forwarding every property and method to that object. The constructor stores the API object and
 * builds one nullable-value wrapper for each nullable property, and those wrappers share the same
 * underlying object. Reference-typed results are wrapped in matching C-prefixed adapters as they
 * are read, and a null result stays null. Arguments arriving as WellaNor interfaces are turned
 * back into API objects through their GetInterface method before they are forwarded. The class
 * keeps no state of its own apart from the wrapped object and the wrappers made in the
 * constructor.
 */
using System;
using System.Runtime.InteropServices;

using WellaNor;

namespace ZensaTia {
  /// <summary>
  /// ComVisible(false) keeps this class out of what COM clients can see, even if the rest of the
  /// assembly is exposed. Most members of the inherited interfaces are implemented explicitly, so
  /// callers reach them only through a reference typed as that interface.
  /// </summary>
  [ComVisible(false)]
  public class CIIsmCustomParallelRebar: ITypeCast, IIsmCustomParallelRebar, IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
    /// <summary>
    /// The single wrapped API object. It is set once in the constructor and never reassigned, and
    /// every member below reads or writes through it, sometimes after casting it to one of its base
    /// API interfaces.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar mIIsmCustomParallelRebar;
    /// <summary>
    /// Wrappers for the nullable scalar properties. Each one is built once from the same API object
    /// and returned as the same instance on every read, so callers can hold on to it.
    /// </summary>
    private CIIsmCustomParallelRebar_BarCount mBarCount;
    private CIIsmCustomParallelRebar_AutoBarCount mAutoBarCount;
    private CIIsmCustomParallelRebar_AutoDetailedLength mAutoDetailedLength;
    private CIIsmCustomParallelRebar_AutoLayoutLength mAutoLayoutLength;
    private CIIsmCustomParallelRebar_AutoGroupBarWeight mAutoGroupBarWeight;
    private CIIsmCustomParallelRebar_CustomStartHookRadius mCustomStartHookRadius;
    private CIIsmCustomParallelRebar_CustomEndHookRadius mCustomEndHookRadius;
    private CIIsmCustomParallelRebar_CustomStartHookExtension mCustomStartHookExtension;
    private CIIsmCustomParallelRebar_CustomEndHookExtension mCustomEndHookExtension;
    private CIIsmCustomParallelRebar_Use mUse;
    private CIIsmCustomParallelRebar_StartHook mStartHook;
    private CIIsmCustomParallelRebar_EndHook mEndHook;
    /// <summary>
    /// Expects a non-null API object. It is stored without a check and handed to all twelve
    /// nullable wrappers, so a null here shows up only later, when some member dereferences it.
    /// </summary>
    public CIIsmCustomParallelRebar(Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar IIsmCustomParallelRebar) { mIIsmCustomParallelRebar = IIsmCustomParallelRebar;
        mBarCount = new CIIsmCustomParallelRebar_BarCount(IIsmCustomParallelRebar);
        mAutoBarCount = new CIIsmCustomParallelRebar_AutoBarCount(IIsmCustomParallelRebar);
        mAutoDetailedLength = new CIIsmCustomParallelRebar_AutoDetailedLength(IIsmCustomParallelRebar);
        mAutoLayoutLength = new CIIsmCustomParallelRebar_AutoLayoutLength(IIsmCustomParallelRebar);
        mAutoGroupBarWeight = new CIIsmCustomParallelRebar_AutoGroupBarWeight(IIsmCustomParallelRebar);
        mCustomStartHookRadius = new CIIsmCustomParallelRebar_CustomStartHookRadius(IIsmCustomParallelRebar);
        mCustomEndHookRadius = new CIIsmCustomParallelRebar_CustomEndHookRadius(IIsmCustomParallelRebar);
        mCustomStartHookExtension = new CIIsmCustomParallelRebar_CustomStartHookExtension(IIsmCustomParallelRebar);
        mCustomEndHookExtension = new CIIsmCustomParallelRebar_CustomEndHookExtension(IIsmCustomParallelRebar);
        mUse = new CIIsmCustomParallelRebar_Use(IIsmCustomParallelRebar);
        mStartHook = new CIIsmCustomParallelRebar_StartHook(IIsmCustomParallelRebar);
        mEndHook = new CIIsmCustomParallelRebar_EndHook(IIsmCustomParallelRebar); }
    
    /// <summary>
    /// The getter reads the API property twice, once for the null test and once to wrap it. Each
    /// read that is not null returns a new CIList_IIsmPoint2D_, so two reads give two different
    /// wrapper instances over the API's list. The setter unwraps with value.GetInterface(), so it
    /// needs a non-null value.
    /// </summary>
    IList_IIsmPoint2D_ IIsmCustomParallelRebar.BarPositions {
      get { if (mIIsmCustomParallelRebar.BarPositions != null) return new CIList_IIsmPoint2D_(mIIsmCustomParallelRebar.BarPositions); return null; }
      set { mIIsmCustomParallelRebar.BarPositions = value.GetInterface(); } }
    /// <summary>
    /// The IIsmParallelRebar view of BarPositions has no setter, so assignment is possible only
    /// through the IIsmCustomParallelRebar view above. Both views read the same API property.
    /// </summary>
    IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions {
      get { if (mIIsmCustomParallelRebar.BarPositions != null) return new CIList_IIsmPoint2D_(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).BarPositions); return null; } }
    /// <summary>
    /// LayoutPath follows the same null-to-null pattern, but it tests the value and wraps it
    /// through the IIsmParallelRebar cast. A new CIIsmCurve3D is made on every read.
    /// </summary>
    IIsmCurve3D IIsmParallelRebar.LayoutPath {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).LayoutPath == null) return null; return new CIIsmCurve3D(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).LayoutPath); }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).LayoutPath = value.GetInterface(); } }
    IIsmPoint3D IIsmParallelRebar.TAxis {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).TAxis == null) return null; return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).TAxis); }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).TAxis = value.GetInterface(); } }
    /// <summary>
    /// Returns the cached wrapper made in the constructor, not a fresh value. Any changes go
    /// through that wrapper object.
    /// </summary>
    public INullableInt BarCount { get { return mBarCount; } }
    /// <summary>
    /// Hook direction lists are wrapped anew on each read as CIList_double_. The setters pass
    /// value.GetInterface() straight through, so the value must be non-null.
    /// </summary>
    IList_double_ IIsmParallelRebar.StartHookDirections {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookDirections != null) return new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookDirections); return null; }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookDirections = value.GetInterface(); } }
    IList_double_ IIsmParallelRebar.EndHookDirections {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookDirections != null) return new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookDirections); return null; }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookDirections = value.GetInterface(); } }
    /// <summary>
    /// The four hook-axes properties (local and global, start and end) are read-only here. Each one
    /// maps null to null and otherwise wraps the API axes in a new CIIsmRebarHookAxes.
    /// </summary>
    IIsmRebarHookAxes IIsmParallelRebar.StartHookLocalAxes {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookLocalAxes == null) return null; return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookLocalAxes); } }
    IIsmRebarHookAxes IIsmParallelRebar.EndHookLocalAxes {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookLocalAxes == null) return null; return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookLocalAxes); } }
    IIsmRebarHookAxes IIsmParallelRebar.StartHookGlobalAxes {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookGlobalAxes == null) return null; return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).StartHookGlobalAxes); } }
    IIsmRebarHookAxes IIsmParallelRebar.EndHookGlobalAxes {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookGlobalAxes == null) return null; return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar)mIIsmCustomParallelRebar).EndHookGlobalAxes); } }
    /// <summary>
    /// Like BarCount, these four properties return wrappers made once in the constructor. The
    /// Calculate* methods further down return freshly computed values instead.
    /// </summary>
    public INullableInt AutoBarCount { get { return mAutoBarCount; } }
    public INullableDouble AutoDetailedLength { get { return mAutoDetailedLength; } }
    public INullableDouble AutoLayoutLength { get { return mAutoLayoutLength; } }
    public INullableDouble AutoGroupBarWeight { get { return mAutoGroupBarWeight; } }
    /// <summary>
    /// CustomBendRadii belongs to IIsmRebar, so it is read and written through that base API cast.
    /// Null and wrapping are handled the same way as the other list properties.
    /// </summary>
    IList_double_ IIsmRebar.CustomBendRadii {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).CustomBendRadii != null) return new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).CustomBendRadii); return null; }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).CustomBendRadii = value.GetInterface(); } }
    public INullableDouble CustomStartHookRadius { get { return mCustomStartHookRadius; } }
    public INullableDouble CustomEndHookRadius { get { return mCustomEndHookRadius; } }
    public INullableDouble CustomStartHookExtension { get { return mCustomStartHookExtension; } }
    public INullableDouble CustomEndHookExtension { get { return mCustomEndHookExtension; } }
    /// <summary>
    /// Material setter unwraps the given WellaNor material with GetInterface, and the getter
    /// re-wraps it in a new CIIsmRebarMaterial each time.
    /// </summary>
    IIsmRebarMaterial IIsmRebar.Material {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Material == null) return null; return new CIIsmRebarMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Material); }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Material = value.GetInterface(); } }
    public INullableIsmRebarUse Use { get { return mUse; } }
    /// <summary>
    /// Cage works the same as Material: null stays null, reads produce a new CIIsmRebarCage, and
    /// writes unwrap the value.
    /// </summary>
    IIsmRebarCage IIsmRebar.Cage {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Cage == null) return null; return new CIIsmRebarCage(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Cage); }
      set { ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Cage = value.GetInterface(); } }
    /// <summary>
    /// Members has no setter, so the member list is changed only through AddMember and RemoveMember
    /// further down.
    /// </summary>
    IList_IIsmSpanningMember_ IIsmRebar.Members {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Members != null) return new CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomParallelRebar).Members); return null; } }
    public INullableIsmRebarHook StartHook { get { return mStartHook; } }
    public INullableIsmRebarHook EndHook { get { return mEndHook; } }
    /// <summary>
    /// Plain values such as Id, ShortId and IsValid are returned as the API gives them, with no
    /// wrapping.
    /// </summary>
    public string Id {
      get { return mIIsmCustomParallelRebar.Id; } }
    public string ShortId {
      get { return mIIsmCustomParallelRebar.ShortId; } }
    public bool IsValid {
      get { return mIIsmCustomParallelRebar.IsValid; } }
    /// <summary>
    /// Model is wrapped in a new CIIsmModel on each non-null read.
    /// </summary>
    IIsmModel IIsmObject.Model {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).Model == null) return null; return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).Model); } }
    /// <summary>
    /// The object type enum value is passed through unchanged.
    /// </summary>
    IsmObjectType IIsmObject.IsmType {
      get { return mIIsmCustomParallelRebar.IsmType; } }
    public string Name {
      get { return mIIsmCustomParallelRebar.Name; }
      set { mIIsmCustomParallelRebar.Name = value; } }
    public bool IsSubObject {
      get { return mIIsmCustomParallelRebar.IsSubObject; } }
    /// <summary>
    /// ShadowObject is wrapped in the general CIIsmObject adapter, not in a type-specific one.
    /// Callers therefore get only the IIsmObject surface for the shadow.
    /// </summary>
    IIsmObject IIsmObject.ShadowObject {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).ShadowObject == null) return null; return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).ShadowObject); } }
    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
      get { if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).AssignedToSubStructures != null) return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).AssignedToSubStructures); return null; } }
    /// <summary>
    /// Gives other adapters the raw API object. This is the same unwrapping that the setters here
    /// perform on their own arguments with value.GetInterface().
    /// </summary>
    [ComVisible(false)] public Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar GetInterface() { return mIIsmCustomParallelRebar; }
    /// <summary>
    /// Layout and hook-direction operations forward straight to the API object. Any change they
    /// make is seen by later reads of the properties above, because those properties read the API
    /// object live.
    /// </summary>
    void IIsmParallelRebar.PutInStandardForm() { mIIsmCustomParallelRebar.PutInStandardForm(); }
    bool IIsmParallelRebar.FlipLayoutPath() { return mIIsmCustomParallelRebar.FlipLayoutPath(); }
    bool IIsmParallelRebar.FlipTAxis() { return mIIsmCustomParallelRebar.FlipTAxis(); }
    void IIsmParallelRebar.SetStartHookDirectionsInward() { mIIsmCustomParallelRebar.SetStartHookDirectionsInward(); }
    void IIsmParallelRebar.SetStartHookDirectionsOutward() { mIIsmCustomParallelRebar.SetStartHookDirectionsOutward(); }
    void IIsmParallelRebar.SetEndHookDirectionsInward() { mIIsmCustomParallelRebar.SetEndHookDirectionsInward(); }
    void IIsmParallelRebar.SetEndHookDirectionsOutward() { mIIsmCustomParallelRebar.SetEndHookDirectionsOutward(); }
    void IIsmParallelRebar.SetUniformStartHookDirection(double direction) { mIIsmCustomParallelRebar.SetUniformStartHookDirection(direction); }
    void IIsmParallelRebar.SetUniformEndHookDirection(double direction) { mIIsmCustomParallelRebar.SetUniformEndHookDirection(direction); }
    /// <summary>
    /// A null result from the API comes back as null. A non-null result is wrapped in a new
    /// CINullableInt, so each call gives a separate wrapper, unlike the cached AutoBarCount.
    /// </summary>
    INullableInt IIsmParallelRebar.CalculateBarCount() { var temp = mIIsmCustomParallelRebar.CalculateBarCount();
       if (temp == null) return null; return new CINullableInt(temp); }
    /// <summary>
    /// The length and weight calculations follow the same pattern with CINullableDouble.
    /// </summary>
    INullableDouble IIsmParallelRebar.CalculateDetailedLength() { var temp = mIIsmCustomParallelRebar.CalculateDetailedLength();
       if (temp == null) return null; return new CINullableDouble(temp); }
    INullableDouble IIsmParallelRebar.CalculateLayoutLength() { var temp = mIIsmCustomParallelRebar.CalculateLayoutLength();
       if (temp == null) return null; return new CINullableDouble(temp); }
    INullableDouble IIsmParallelRebar.CalculateGroupBarWeight() { var temp = mIIsmCustomParallelRebar.CalculateGroupBarWeight();
       if (temp == null) return null; return new CINullableDouble(temp); }
    /// <summary>
    /// The three tolerances are passed unchanged. The bool result is the API's own.
    /// </summary>
    bool IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance) { return mIIsmCustomParallelRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance); }
    bool IIsmParallelRebar.CopyShadowDimensions(double tolerance) { return mIIsmCustomParallelRebar.CopyShadowDimensions(tolerance); }
    /// <summary>
    /// The member is unwrapped to its API object before it is forwarded. AddMember and RemoveMember
    /// return the API's bool result as is.
    /// </summary>
    bool IIsmRebar.AddMember(IIsmSpanningMember member) { return mIIsmCustomParallelRebar.AddMember(member.GetInterface()); }
    bool IIsmRebar.RemoveMember(IIsmSpanningMember member) { return mIIsmCustomParallelRebar.RemoveMember(member.GetInterface()); }
    /// <summary>
    /// IIsmObject operations cast the wrapped object to the API IIsmObject before calling it. Their
    /// results are returned as the API gives them.
    /// </summary>
    void IIsmObject.RemoveFromModel() { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).RemoveFromModel(); }
    string IIsmObject.ErrorReportingTag(bool longTag) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).ErrorReportingTag(longTag); }
    bool IIsmObject.CopyShadowProperty(string propertyName) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).CopyShadowProperty(propertyName); }
    bool IIsmObject.CopyAllShadowProperties() { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).CopyAllShadowProperties(); }
    bool IIsmObject.SupportsCommand(string command) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).SupportsCommand(command); }
    /// <summary>
    /// The parameters array is unwrapped with GetInterface, and the returned object is passed back
    /// without any wrapping.
    /// </summary>
    object IIsmObject.Command(string command, Object_Array parameters) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).Command(command, parameters.GetInterface()); }
    /// <summary>
    /// Comparisons unwrap the other WellaNor object, so the API compares two API objects, not two
    /// wrappers.
    /// </summary>
    bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).EquivalentTo(otherObject.GetInterface()); }
    string IIsmObject.DifferencesFrom(IIsmObject otherObject) { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).DifferencesFrom(otherObject.GetInterface()); }
    /// <summary>
    /// The StandardsCheck result is wrapped without a null test, unlike the null-checked getters.
    /// skipChecks is unwrapped with GetInterface.
    /// </summary>
    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) { return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).StandardsCheck(skipChecks.GetInterface())); }
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).AssignToSubStructure(subStructure.GetInterface()); }
    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCustomParallelRebar).RemoveFromSubStructure(subStructure.GetInterface()); }
    /// <summary>
    /// Property-holder calls are forwarded by name to the wrapped object, and values are passed as
    /// plain objects and strings without conversion.
    /// </summary>
    object IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmCustomParallelRebar.GetProperty(propertyName); }
    object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmCustomParallelRebar.GetPropertyOrDefault(propertyName, defaultValue); }
    void IIsmPropertyHolder.SetProperty(string propertyName, object value) { mIIsmCustomParallelRebar.SetProperty(propertyName, value); }
    bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmCustomParallelRebar.IsPropertySupported(propertyName); }
    bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmCustomParallelRebar.IsPropertyDefined(propertyName); }
    void IIsmPropertyHolder.ClearProperty(string propertyName) { mIIsmCustomParallelRebar.ClearProperty(propertyName); }
    /// <summary>
    /// GetPropertyInfo is the only property-holder call whose result is null-checked before it is
    /// wrapped in a new CIIsmPropertyInfo.
    /// </summary>
    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) { var temp = mIIsmCustomParallelRebar.GetPropertyInfo(propertyName);
       if (temp == null) return null; return new CIIsmPropertyInfo(temp); }
    /// <summary>
    /// Name lists are wrapped in a new CIList_string_ on each call, with no null test.
    /// </summary>
    IList_string_ IIsmPropertyHolder.SupportedProperties() { return new CIList_string_(mIIsmCustomParallelRebar.SupportedProperties()); }
    IList_string_ IIsmPropertyHolder.DefinedProperties() { return new CIList_string_(mIIsmCustomParallelRebar.DefinedProperties()); }
    string IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmCustomParallelRebar.GetUserValueString(propertyName); }
    void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { mIIsmCustomParallelRebar.SetUserValueString(propertyName, userValue); }
    string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmCustomParallelRebar.GetCustomProperty(propertyName); }
    void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { mIIsmCustomParallelRebar.SetCustomProperty(propertyName, value); }
    void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { mIIsmCustomParallelRebar.ClearCustomProperty(propertyName); }
    void IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmCustomParallelRebar.ClearAllCustomProperties(); }
    IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new CIList_string_(mIIsmCustomParallelRebar.DefinedCustomProperties()); }
    /// <summary>
    /// The keep-list is unwrapped to its API form before it is forwarded.
    /// </summary>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) { mIIsmCustomParallelRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }
    /// <summary>
    /// Each base-interface GetInterface returns the same stored object, widened implicitly to that
    /// API interface. This compiles only because the API custom rebar interface inherits each of
    /// them.
    /// </summary>
    [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar IIsmParallelRebar.GetInterface() { return mIIsmCustomParallelRebar; }
    [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface() { return mIIsmCustomParallelRebar; }
    [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() { return mIIsmCustomParallelRebar; }
    [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmCustomParallelRebar; }
    [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmCustomParallelRebar; }
    /// <summary>
    /// Returns the same wrapped API object, typed as object.
    /// </summary>
    [ComVisible(false)] public Object GetOriginalObject() { return mIIsmCustomParallelRebar; }
  }
}
