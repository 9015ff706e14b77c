/*
 * Adapts a spiral tie rebar object from the ISM 5.0 API to the ZensaTia interface set by holding
 * one underlying object and forwarding every member to it. Nullable numeric, use and hook values
 * go through helper wrappers that the constructor builds once around that same object.
 * Object-valued members are wrapped afresh on each read and unwrapped with GetInterface on each
 * write. Perpendicular-rebar and rebar members reach the underlying object through an as-cast to
 * the matching API interface. Every GetInterface variant and GetOriginalObject hands back the same
 * held object, which is the pattern this class itself relies on when it unwraps its arguments.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism;

namespace ZensaTia
{
#pragma warning disable 1591
  /// <summary>
  /// Hidden from COM; the class stores no property values of its own, only the wrapped reference
  /// and the helpers derived from it.
  /// </summary>
  [ComVisible(false)]
  public class CIIsmSpiralTieRebar : ITypeCast, IIsmSpiralTieRebar
  {
    #region "private data member"

    /// <summary>
    /// The wrapped API object that every forwarding member and each helper below depends on; only
    /// the constructor assigns it.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mIIsmSpiralTieRebar;
    /// <summary>
    /// One helper per nullable property, each built around the same API object; keeping them in
    /// fields means a property returns the same helper instance on every read rather than a new
    /// one.
    /// </summary>
    private CIIsmSpiralTieRebar_Diameter mDiameter;
    private CIIsmSpiralTieRebar_Spacing mSpacing;
    private CIIsmSpiralTieRebar_ActualSpacing mActualSpacing;
    private CIIsmSpiralTieRebar_SpaceCount mSpaceCount;
    private CIIsmSpiralTieRebar_StartHookDirection mStartHookDirection;
    private CIIsmSpiralTieRebar_EndHookDirection mEndHookDirection;
    private CIIsmSpiralTieRebar_AutoBarCount mAutoBarCount;
    private CIIsmSpiralTieRebar_AutoDetailedLength mAutoDetailedLength;
    private CIIsmSpiralTieRebar_AutoLayoutLength mAutoLayoutLength;
    private CIIsmSpiralTieRebar_AutoGroupBarWeight mAutoGroupBarWeight;
    private CIIsmSpiralTieRebar_CustomStartHookRadius mCustomStartHookRadius;
    private CIIsmSpiralTieRebar_CustomEndHookRadius mCustomEndHookRadius;
    private CIIsmSpiralTieRebar_CustomStartHookExtension mCustomStartHookExtension;
    private CIIsmSpiralTieRebar_CustomEndHookExtension mCustomEndHookExtension;
    private CIIsmSpiralTieRebar_Use mUse;
    private CIIsmSpiralTieRebar_StartHook mStartHook;
    private CIIsmSpiralTieRebar_EndHook mEndHook;
    #endregion

    #region "constructors"

    /// <summary>
    /// No null check is made here, so whatever reference is passed is stored and handed to every
    /// helper as is.
    /// </summary>
    public CIIsmSpiralTieRebar(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar IIsmSpiralTieRebar)
    {
      this.mIIsmSpiralTieRebar = IIsmSpiralTieRebar;
      // Each helper receives the constructor argument itself, so the helpers and the forwarding
      // members all work on one and the same underlying object.
      this.mDiameter = new CIIsmSpiralTieRebar_Diameter(IIsmSpiralTieRebar);
      this.mSpacing = new CIIsmSpiralTieRebar_Spacing(IIsmSpiralTieRebar);
      this.mActualSpacing = new CIIsmSpiralTieRebar_ActualSpacing(IIsmSpiralTieRebar);
      this.mSpaceCount = new CIIsmSpiralTieRebar_SpaceCount(IIsmSpiralTieRebar);
      this.mStartHookDirection = new CIIsmSpiralTieRebar_StartHookDirection(IIsmSpiralTieRebar);
      this.mEndHookDirection = new CIIsmSpiralTieRebar_EndHookDirection(IIsmSpiralTieRebar);
      this.mAutoBarCount = new CIIsmSpiralTieRebar_AutoBarCount(IIsmSpiralTieRebar);
      this.mAutoDetailedLength = new CIIsmSpiralTieRebar_AutoDetailedLength(IIsmSpiralTieRebar);
      this.mAutoLayoutLength = new CIIsmSpiralTieRebar_AutoLayoutLength(IIsmSpiralTieRebar);
      this.mAutoGroupBarWeight = new CIIsmSpiralTieRebar_AutoGroupBarWeight(IIsmSpiralTieRebar);
      this.mCustomStartHookRadius = new CIIsmSpiralTieRebar_CustomStartHookRadius(IIsmSpiralTieRebar);
      this.mCustomEndHookRadius = new CIIsmSpiralTieRebar_CustomEndHookRadius(IIsmSpiralTieRebar);
      this.mCustomStartHookExtension = new CIIsmSpiralTieRebar_CustomStartHookExtension(IIsmSpiralTieRebar);
      this.mCustomEndHookExtension = new CIIsmSpiralTieRebar_CustomEndHookExtension(IIsmSpiralTieRebar);
      this.mUse = new CIIsmSpiralTieRebar_Use(IIsmSpiralTieRebar);
      this.mStartHook = new CIIsmSpiralTieRebar_StartHook(IIsmSpiralTieRebar);
      this.mEndHook = new CIIsmSpiralTieRebar_EndHook(IIsmSpiralTieRebar);
    }

    #endregion

    #region "public methods"

    /// <summary>
    /// Returns the helper built in the constructor; the diameter value itself is reached through
    /// that helper, not through this class.
    /// </summary>
    public WellaNor.INullableDouble Diameter { get { return this.mDiameter; } }

    #endregion

    #region "IIsmPerpendicularRebar"

    /// <summary>
    /// Object-valued getters read the API property twice, once for the null test and once to wrap
    /// it, so a null API value yields null and a non-null one yields a new CIIsmCurve3D on each
    /// call, never a cached instance.
    /// </summary>
    IIsmCurve3D IIsmPerpendicularRebar.BarShape { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).BarShape == null ? null : new CIIsmCurve3D((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).BarShape); } }
    IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).PlanarBarShape == null ? null : new CIIsmCurve2D((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).PlanarBarShape); } }
    IIsmPoint3D IIsmPerpendicularRebar.SAxis { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).SAxis == null ? null : new CIIsmPoint3D((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).SAxis); } }
    IIsmPoint3D IIsmPerpendicularRebar.TAxis { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).TAxis == null ? null : new CIIsmPoint3D((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).TAxis); } }
    /// <summary>
    /// The setter calls GetInterface on the value before assigning, so the value passed must be
    /// non-null.
    /// </summary>
    IIsmCurve3D IIsmPerpendicularRebar.LayoutPath { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).LayoutPath == null ? null : new CIIsmCurve3D((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).LayoutPath); } set { (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).LayoutPath = value.GetInterface(); } }
    /// <summary>
    /// Spacing, space count and hook direction come from constructor-built helpers, unlike the
    /// explicit interface members around them, which forward on each call.
    /// </summary>
    public WellaNor.INullableDouble Spacing { get { return this.mSpacing; } }
    public WellaNor.INullableDouble ActualSpacing { get { return this.mActualSpacing; } }
    public WellaNor.INullableInt SpaceCount { get { return this.mSpaceCount; } }
    public WellaNor.INullableDouble StartHookDirection { get { return this.mStartHookDirection; } }
    public WellaNor.INullableDouble EndHookDirection { get { return this.mEndHookDirection; } }
    /// <summary>
    /// Local and global hook axes follow the same read-test-wrap pattern, giving a new
    /// CIIsmRebarHookAxes per call or null.
    /// </summary>
    IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).StartHookLocalAxes == null ? null : new CIIsmRebarHookAxes((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).StartHookLocalAxes); } }
    IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).StartHookGlobalAxes == null ? null : new CIIsmRebarHookAxes((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).StartHookGlobalAxes); } }
    IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).EndHookLocalAxes == null ? null : new CIIsmRebarHookAxes((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).EndHookLocalAxes); } }
    IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).EndHookGlobalAxes == null ? null : new CIIsmRebarHookAxes((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).EndHookGlobalAxes); } }
    /// <summary>
    /// The Auto values come from helpers and are separate from the Calculate methods below, which
    /// call the API every time they run.
    /// </summary>
    public WellaNor.INullableInt AutoBarCount { get { return this.mAutoBarCount; } }
    public WellaNor.INullableDouble AutoDetailedLength { get { return this.mAutoDetailedLength; } }
    public WellaNor.INullableDouble AutoLayoutLength { get { return this.mAutoLayoutLength; } }
    public WellaNor.INullableDouble AutoGroupBarWeight { get { return this.mAutoGroupBarWeight; } }
    /// <summary>
    /// Both axes are unwrapped with GetInterface, so both must be non-null; they are then passed to
    /// a single API call that sets them together.
    /// </summary>
    void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis) { (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface()); }
    bool IIsmPerpendicularRebar.HasSkewLayout() { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).HasSkewLayout(); }
    bool IIsmPerpendicularRebar.HasPerpendicularLayout() { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).HasPerpendicularLayout(); }
    /// <summary>
    /// A null int? from the API becomes a null reference; otherwise the result is wrapped, so a
    /// computed count of 12 returns a new CINullableInt holding 12.
    /// </summary>
    WellaNor.INullableInt IIsmPerpendicularRebar.CalculateBarCount() { int? ret = (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).CalculateBarCount(); return ret == null ? null : new WellaNor.CINullableInt(ret); }
    /// <summary>
    /// Length and weight calculations use the same mapping with CINullableDouble: a result of 3.5
    /// returns a wrapper holding 3.5, and null stays null.
    /// </summary>
    WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength() { double? ret = (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).CalculateDetailedLength(); return ret == null ? null : new WellaNor.CINullableDouble(ret); }
    WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength() { double? ret = (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).CalculateLayoutLength(); return ret == null ? null : new WellaNor.CINullableDouble(ret); }
    WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight() { double? ret = (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).CalculateGroupBarWeight(); return ret == null ? null : new WellaNor.CINullableDouble(ret); }
    /// <summary>
    /// Forwarded unchanged; any effect on the layout is made by the API object, so helper values
    /// read afterwards reflect whatever it changed there.
    /// </summary>
    void IIsmPerpendicularRebar.PutInStandardForm() { (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).PutInStandardForm(); }
    bool IIsmPerpendicularRebar.FlipLayoutPath() { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).FlipLayoutPath(); }
    bool IIsmPerpendicularRebar.FlipSAxis() { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).FlipSAxis(); }
    /// <summary>
    /// The three tolerances pass through untouched, and the boolean returned is the API's own
    /// result.
    /// </summary>
    bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance) { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance); }
    bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance) { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar).CopyShadowShapeDimensions(lengthTolerance, angleTolerance); }
    /// <summary>
    /// The as-cast means this returns null if the held object does not implement the
    /// perpendicular-rebar API interface.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar IIsmPerpendicularRebar.GetInterface() { return this.mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar; }
    #endregion

    #region "IIsmRebar"

    /// <summary>
    /// Each read wraps the API list in a new CIList_double_, and a null list reads as null; a write
    /// unwraps the value with GetInterface, so the value must be non-null.
    /// </summary>
    WellaNor.IList_double_ IIsmRebar.CustomBendRadii { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomBendRadii == null ? null : new WellaNor.CIList_double_((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomBendRadii); } set { (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomBendRadii = value.GetInterface(); } }
    /// <summary>
    /// Custom hook radii and extensions are served by constructor-built helpers, like the other
    /// nullable values.
    /// </summary>
    public WellaNor.INullableDouble CustomStartHookRadius { get { return this.mCustomStartHookRadius; } }
    public WellaNor.INullableDouble CustomEndHookRadius { get { return this.mCustomEndHookRadius; } }
    public WellaNor.INullableDouble CustomStartHookExtension { get { return this.mCustomStartHookExtension; } }
    public WellaNor.INullableDouble CustomEndHookExtension { get { return this.mCustomEndHookExtension; } }
    /// <summary>
    /// Material and Cage follow the same pattern: a fresh wrapper or null on read, and a non-null
    /// value required on write because it is unwrapped.
    /// </summary>
    IIsmRebarMaterial IIsmRebar.Material { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Material == null ? null : new CIIsmRebarMaterial((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Material); } set { (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Material = value.GetInterface(); } }
    public INullableIsmRebarUse Use { get { return this.mUse; } }
    IIsmRebarCage IIsmRebar.Cage { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Cage == null ? null : new CIIsmRebarCage((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Cage); } set { (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Cage = value.GetInterface(); } }
    /// <summary>
    /// Members is read-only here, so the member list changes only through AddMember and
    /// RemoveMember.
    /// </summary>
    IList_IIsmSpanningMember_ IIsmRebar.Members { get { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Members == null ? null : new CIList_IIsmSpanningMember_((mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).Members); } }
    public INullableIsmRebarHook StartHook { get { return this.mStartHook; } }
    public INullableIsmRebarHook EndHook { get { return this.mEndHook; } }
    /// <summary>
    /// The member is unwrapped before forwarding, so it must be non-null; the flag returned comes
    /// straight from the API.
    /// </summary>
    bool IIsmRebar.AddMember(IIsmSpanningMember member) { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).AddMember(member.GetInterface()); }
    bool IIsmRebar.RemoveMember(IIsmSpanningMember member) { return (mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar).RemoveMember(member.GetInterface()); }
    /// <summary>
    /// Returns the held object as-cast to the rebar API interface, so the result is null if the
    /// object does not implement it.
    /// </summary>
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface() { return this.mIIsmSpiralTieRebar as Bentley.Structural.Ism.Api_5_0.IIsmRebar; }
    #endregion

    #region "IIsmSubObject"

    #endregion

    #region "IIsmObject"

    /// <summary>
    /// IIsmObject members are called on the held object directly, with no cast, because its API
    /// type exposes them itself.
    /// </summary>
    public string Id { get { return mIIsmSpiralTieRebar.Id; } }
    public string ShortId { get { return mIIsmSpiralTieRebar.ShortId; } }
    public bool IsValid { get { return mIIsmSpiralTieRebar.IsValid; } }
    /// <summary>
    /// Model, ShadowObject and AssignedToSubStructures each return a new wrapper per read, or null
    /// when the API returns null.
    /// </summary>
    IIsmModel IIsmObject.Model { get { return mIIsmSpiralTieRebar.Model == null ? null : new CIIsmModel(mIIsmSpiralTieRebar.Model); } }
    IsmObjectType IIsmObject.IsmType { get { return this.mIIsmSpiralTieRebar.IsmType; } }
    /// <summary>
    /// Name is the only read-write member in this group, and it passes values straight through with
    /// no unwrapping, so null reaches the API unchanged.
    /// </summary>
    public string Name { get { return mIIsmSpiralTieRebar.Name; } set { mIIsmSpiralTieRebar.Name = value; } }
    public bool IsSubObject { get { return mIIsmSpiralTieRebar.IsSubObject; } }
    IIsmObject IIsmObject.ShadowObject { get { return mIIsmSpiralTieRebar.ShadowObject == null ? null : new CIIsmObject(mIIsmSpiralTieRebar.ShadowObject); } }
    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures { get { return mIIsmSpiralTieRebar.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(mIIsmSpiralTieRebar.AssignedToSubStructures); } }
    void IIsmObject.RemoveFromModel() { mIIsmSpiralTieRebar.RemoveFromModel(); }
    string IIsmObject.ErrorReportingTag(bool longTag) { return mIIsmSpiralTieRebar.ErrorReportingTag(longTag); }
    bool IIsmObject.CopyShadowProperty(string propertyName) { return mIIsmSpiralTieRebar.CopyShadowProperty(propertyName); }
    bool IIsmObject.CopyAllShadowProperties() { return mIIsmSpiralTieRebar.CopyAllShadowProperties(); }
    bool IIsmObject.SupportsCommand(string command) { return mIIsmSpiralTieRebar.SupportsCommand(command); }
    /// <summary>
    /// The parameters wrapper is unwrapped, so it must be non-null; the object returned by the API
    /// is passed back without wrapping.
    /// </summary>
    object IIsmObject.Command(string command, WellaNor.Object_Array parameters) { return mIIsmSpiralTieRebar.Command(command, parameters.GetInterface()); }
    /// <summary>
    /// The other object is unwrapped to its API form before comparison, so it must be non-null.
    /// </summary>
    bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return mIIsmSpiralTieRebar.EquivalentTo(otherObject.GetInterface()); }
    string IIsmObject.DifferencesFrom(IIsmObject otherObject) { return mIIsmSpiralTieRebar.DifferencesFrom(otherObject.GetInterface()); }
    /// <summary>
    /// The result is wrapped in a new CIList_IIsmStandardsError_ without a null test. skipChecks is
    /// unwrapped and cast to IEnumerable&lt;string&gt;, so it must be non-null and its underlying
    /// object must be of that type.
    /// </summary>
    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) { return new CIList_IIsmStandardsError_(mIIsmSpiralTieRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface())); }
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { mIIsmSpiralTieRebar.AssignToSubStructure(subStructure.GetInterface()); }
    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { mIIsmSpiralTieRebar.RemoveFromSubStructure(subStructure.GetInterface()); }
    /// <summary>
    /// Returns the held object under its own API type; the explicit variants below return the same
    /// reference through implicit conversion to the base API interfaces, with no cast.
    /// </summary>
    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar GetInterface() { return this.mIIsmSpiralTieRebar; }
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() { return this.mIIsmSpiralTieRebar; }
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return this.mIIsmSpiralTieRebar; }
    #endregion

    #region "IIsmPropertyHolder"

    /// <summary>
    /// Property-holder members forward names and values to the held object as given; returned
    /// objects are not wrapped.
    /// </summary>
    object IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmSpiralTieRebar.GetProperty(propertyName); }
    object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmSpiralTieRebar.GetPropertyOrDefault(propertyName, defaultValue); }
    void IIsmPropertyHolder.SetProperty(string propertyName, object value) { mIIsmSpiralTieRebar.SetProperty(propertyName, value); }
    bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmSpiralTieRebar.IsPropertySupported(propertyName); }
    bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmSpiralTieRebar.IsPropertyDefined(propertyName); }
    void IIsmPropertyHolder.ClearProperty(string propertyName) { mIIsmSpiralTieRebar.ClearProperty(propertyName); }
    /// <summary>
    /// The property info is read once into a local, then wrapped in a new CIIsmPropertyInfo, or
    /// null when the API returns null.
    /// </summary>
    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) { Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo ret = mIIsmSpiralTieRebar.GetPropertyInfo(propertyName); return ret == null ? null : new CIIsmPropertyInfo(ret); }
    /// <summary>
    /// Each call wraps the returned name list in a new CIList_string_, with no null test.
    /// </summary>
    WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() { return new WellaNor.CIList_string_(mIIsmSpiralTieRebar.SupportedProperties()); }
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() { return new WellaNor.CIList_string_(mIIsmSpiralTieRebar.DefinedProperties()); }
    string IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmSpiralTieRebar.GetUserValueString(propertyName); }
    void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { mIIsmSpiralTieRebar.SetUserValueString(propertyName, userValue); }
    string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmSpiralTieRebar.GetCustomProperty(propertyName); }
    void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { mIIsmSpiralTieRebar.SetCustomProperty(propertyName, value); }
    void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { mIIsmSpiralTieRebar.ClearCustomProperty(propertyName); }
    void IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmSpiralTieRebar.ClearAllCustomProperties(); }
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new WellaNor.CIList_string_(mIIsmSpiralTieRebar.DefinedCustomProperties()); }
    /// <summary>
    /// The list of properties to keep is unwrapped with GetInterface, so it must be non-null.
    /// </summary>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) { mIIsmSpiralTieRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }
    [ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return this.mIIsmSpiralTieRebar; }
    #endregion

    #region "ITypeCast"

    /// <summary>
    /// Gives ITypeCast callers the raw API object, the same reference that each GetInterface
    /// returns.
    /// </summary>
    [ComVisible(false)]
    public object GetOriginalObject() { return this.mIIsmSpiralTieRebar; }
    #endregion

  }
}

#pragma warning restore 1591
