/*
 * Wraps a diamond-tie rebar interface from the structural API so it can be used through this
 * namespace's own interfaces. The constructor stores the wrapped interface and builds one helper
 * object per nullable value property, all around that same interface, and the matching getters
 * return those cached helpers. Properties that yield other API objects are read from the wrapped
 * interface on each access and wrapped afresh, with null passed through as null. Setters and
 * methods unwrap their arguments with GetInterface and forward the call unchanged. Several
 * GetInterface versions and GetOriginalObject all hand back the single wrapped reference.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace ZensaTia {
/// <summary>
/// Wrapper for IIsmDiamondTieRebar
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmDiamondTieRebar : ZensaTia.ITypeCast, ZensaTia.IIsmDiamondTieRebar
{

   /// <summary>
   /// One helper per nullable scalar or enum-like property. Each is created once in the constructor
   /// around the same wrapped interface and returned unchanged by its getter, so repeated reads of,
   /// for example, Depth give back the same object.
   /// </summary>
   private CIIsmDiamondTieRebar_Depth mDepth;
   private CIIsmDiamondTieRebar_Width mWidth;
   private CIIsmDiamondTieRebar_Spacing mSpacing;
   private CIIsmDiamondTieRebar_ActualSpacing mActualSpacing;
   private CIIsmDiamondTieRebar_SpaceCount mSpaceCount;
   private CIIsmDiamondTieRebar_StartHookDirection mStartHookDirection;
   private CIIsmDiamondTieRebar_EndHookDirection mEndHookDirection;
   private CIIsmDiamondTieRebar_AutoBarCount mAutoBarCount;
   private CIIsmDiamondTieRebar_AutoDetailedLength mAutoDetailedLength;
   private CIIsmDiamondTieRebar_AutoLayoutLength mAutoLayoutLength;
   private CIIsmDiamondTieRebar_AutoGroupBarWeight mAutoGroupBarWeight;
   private CIIsmDiamondTieRebar_CustomStartHookRadius mCustomStartHookRadius;
   private CIIsmDiamondTieRebar_CustomEndHookRadius mCustomEndHookRadius;
   private CIIsmDiamondTieRebar_CustomStartHookExtension mCustomStartHookExtension;
   private CIIsmDiamondTieRebar_CustomEndHookExtension mCustomEndHookExtension;
   private CIIsmDiamondTieRebar_Use mUse;
   private CIIsmDiamondTieRebar_StartHook mStartHook;
   private CIIsmDiamondTieRebar_EndHook mEndHook;

   // Constructor
   public CIIsmDiamondTieRebar(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar IIsmDiamondTieRebar)
   {
      // The wrapped reference is stored first, and every member that uses this field reads it live
      // on each call rather than from values copied at construction.
      mIIsmDiamondTieRebar = IIsmDiamondTieRebar;
      // Each helper receives the raw API interface that was passed in, not this wrapper, so the
      // helpers and this class all act on one underlying object.
      mDepth = new CIIsmDiamondTieRebar_Depth(IIsmDiamondTieRebar);
      mWidth = new CIIsmDiamondTieRebar_Width(IIsmDiamondTieRebar);
      mSpacing = new CIIsmDiamondTieRebar_Spacing(IIsmDiamondTieRebar);
      mActualSpacing = new CIIsmDiamondTieRebar_ActualSpacing(IIsmDiamondTieRebar);
      mSpaceCount = new CIIsmDiamondTieRebar_SpaceCount(IIsmDiamondTieRebar);
      mStartHookDirection = new CIIsmDiamondTieRebar_StartHookDirection(IIsmDiamondTieRebar);
      mEndHookDirection = new CIIsmDiamondTieRebar_EndHookDirection(IIsmDiamondTieRebar);
      mAutoBarCount = new CIIsmDiamondTieRebar_AutoBarCount(IIsmDiamondTieRebar);
      mAutoDetailedLength = new CIIsmDiamondTieRebar_AutoDetailedLength(IIsmDiamondTieRebar);
      mAutoLayoutLength = new CIIsmDiamondTieRebar_AutoLayoutLength(IIsmDiamondTieRebar);
      mAutoGroupBarWeight = new CIIsmDiamondTieRebar_AutoGroupBarWeight(IIsmDiamondTieRebar);
      mCustomStartHookRadius = new CIIsmDiamondTieRebar_CustomStartHookRadius(IIsmDiamondTieRebar);
      mCustomEndHookRadius = new CIIsmDiamondTieRebar_CustomEndHookRadius(IIsmDiamondTieRebar);
      mCustomStartHookExtension = new CIIsmDiamondTieRebar_CustomStartHookExtension(IIsmDiamondTieRebar);
      mCustomEndHookExtension = new CIIsmDiamondTieRebar_CustomEndHookExtension(IIsmDiamondTieRebar);
      mUse = new CIIsmDiamondTieRebar_Use(IIsmDiamondTieRebar);
      mStartHook = new CIIsmDiamondTieRebar_StartHook(IIsmDiamondTieRebar);
      mEndHook = new CIIsmDiamondTieRebar_EndHook(IIsmDiamondTieRebar);
   }
   
   /// <summary>
   /// Declared after the constructor, which is allowed in C#; the constructor assigns it before any
   /// other member can run on the instance.
   /// </summary>
   private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mIIsmDiamondTieRebar;

    /// <summary>
    /// Returns the cached helper rather than a number, so callers reach the value through that
    /// helper's members.
    /// </summary>
    public WellaNor.INullableDouble Depth 
    {
        get { return mDepth; }
    }

    public WellaNor.INullableDouble Width 
    {
        get { return mWidth; }
    }

    /// <summary>
    /// Explicit implementation, reachable only through an IIsmPerpendicularRebar reference.
    /// BarShape is read twice, once for the null test and once to wrap. Each non-null read builds a
    /// new CIIsmCurve3D, so two reads never return the same wrapper object.
    /// </summary>
    ZensaTia.IIsmCurve3D ZensaTia.IIsmPerpendicularRebar.BarShape 
    {
        get { return (mIIsmDiamondTieRebar.BarShape == null) ? null : new CIIsmCurve3D(mIIsmDiamondTieRebar.BarShape); }
    }

    ZensaTia.IIsmCurve2D ZensaTia.IIsmPerpendicularRebar.PlanarBarShape 
    {
        get { return (mIIsmDiamondTieRebar.PlanarBarShape == null) ? null : new CIIsmCurve2D(mIIsmDiamondTieRebar.PlanarBarShape); }
    }

    /// <summary>
    /// SAxis and TAxis are read-only here; both are changed together only through SetSAxisTAxis
    /// further down.
    /// </summary>
    ZensaTia.IIsmPoint3D ZensaTia.IIsmPerpendicularRebar.SAxis 
    {
        get { return (mIIsmDiamondTieRebar.SAxis == null) ? null : new CIIsmPoint3D(mIIsmDiamondTieRebar.SAxis); }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmPerpendicularRebar.TAxis 
    {
        get { return (mIIsmDiamondTieRebar.TAxis == null) ? null : new CIIsmPoint3D(mIIsmDiamondTieRebar.TAxis); }
    }

    ZensaTia.IIsmCurve3D ZensaTia.IIsmPerpendicularRebar.LayoutPath 
    {
        get { return (mIIsmDiamondTieRebar.LayoutPath == null) ? null : new CIIsmCurve3D(mIIsmDiamondTieRebar.LayoutPath); }
        // The given curve is unwrapped with GetInterface before assignment, so value must be
        // non-null, or a NullReferenceException is thrown here.
        set { mIIsmDiamondTieRebar.LayoutPath = value.GetInterface(); }
    }

    public WellaNor.INullableDouble Spacing 
    {
        get { return mSpacing; }
    }

    public WellaNor.INullableDouble ActualSpacing 
    {
        get { return mActualSpacing; }
    }

    /// <summary>
    /// SpaceCount is the first count-type property and uses INullableInt, unlike the double-valued
    /// spacing properties around it.
    /// </summary>
    public WellaNor.INullableInt SpaceCount 
    {
        get { return mSpaceCount; }
    }

    public WellaNor.INullableDouble StartHookDirection 
    {
        get { return mStartHookDirection; }
    }

    public WellaNor.INullableDouble EndHookDirection 
    {
        get { return mEndHookDirection; }
    }

    /// <summary>
    /// Each of the four hook-axes properties reads its own API member and wraps any non-null result
    /// in a new CIIsmRebarHookAxes, with null returned as null.
    /// </summary>
    ZensaTia.IIsmRebarHookAxes ZensaTia.IIsmPerpendicularRebar.StartHookLocalAxes 
    {
        get { return (mIIsmDiamondTieRebar.StartHookLocalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmDiamondTieRebar.StartHookLocalAxes); }
    }

    ZensaTia.IIsmRebarHookAxes ZensaTia.IIsmPerpendicularRebar.StartHookGlobalAxes 
    {
        get { return (mIIsmDiamondTieRebar.StartHookGlobalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmDiamondTieRebar.StartHookGlobalAxes); }
    }

    ZensaTia.IIsmRebarHookAxes ZensaTia.IIsmPerpendicularRebar.EndHookLocalAxes 
    {
        get { return (mIIsmDiamondTieRebar.EndHookLocalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmDiamondTieRebar.EndHookLocalAxes); }
    }

    ZensaTia.IIsmRebarHookAxes ZensaTia.IIsmPerpendicularRebar.EndHookGlobalAxes 
    {
        get { return (mIIsmDiamondTieRebar.EndHookGlobalAxes == null) ? null : new CIIsmRebarHookAxes(mIIsmDiamondTieRebar.EndHookGlobalAxes); }
    }

    /// <summary>
    /// Cached helper created in the constructor. The CalculateBarCount method below is a separate
    /// call that builds a new result object every time it is called.
    /// </summary>
    public WellaNor.INullableInt AutoBarCount 
    {
        get { return mAutoBarCount; }
    }

    public WellaNor.INullableDouble AutoDetailedLength 
    {
        get { return mAutoDetailedLength; }
    }

    public WellaNor.INullableDouble AutoLayoutLength 
    {
        get { return mAutoLayoutLength; }
    }

    public WellaNor.INullableDouble AutoGroupBarWeight 
    {
        get { return mAutoGroupBarWeight; }
    }

    /// <summary>
    /// A new list wrapper is made on each read, so changes made through one read's wrapper and a
    /// later read's wrapper both go to the same API list. The setter unwraps the given list and
    /// needs it to be non-null.
    /// </summary>
    WellaNor.IList_double_ ZensaTia.IIsmRebar.CustomBendRadii 
    {
        get { return (mIIsmDiamondTieRebar.CustomBendRadii == null) ? null : new WellaNor.CIList_double_(mIIsmDiamondTieRebar.CustomBendRadii); }
        set { mIIsmDiamondTieRebar.CustomBendRadii = value.GetInterface(); }
    }

    public WellaNor.INullableDouble CustomStartHookRadius 
    {
        get { return mCustomStartHookRadius; }
    }

    public WellaNor.INullableDouble CustomEndHookRadius 
    {
        get { return mCustomEndHookRadius; }
    }

    public WellaNor.INullableDouble CustomStartHookExtension 
    {
        get { return mCustomStartHookExtension; }
    }

    public WellaNor.INullableDouble CustomEndHookExtension 
    {
        get { return mCustomEndHookExtension; }
    }

    ZensaTia.IIsmRebarMaterial ZensaTia.IIsmRebar.Material 
    {
        // Material and Cage follow the same pattern as LayoutPath: a new wrapper is made on each
        // non-null read, and the setter unwraps its argument, which must be non-null.
        get { return (mIIsmDiamondTieRebar.Material == null) ? null : new CIIsmRebarMaterial(mIIsmDiamondTieRebar.Material); }
        set { mIIsmDiamondTieRebar.Material = value.GetInterface(); }
    }

    public ZensaTia.INullableIsmRebarUse Use 
    {
        get { return mUse; }
    }

    ZensaTia.IIsmRebarCage ZensaTia.IIsmRebar.Cage 
    {
        get { return (mIIsmDiamondTieRebar.Cage == null) ? null : new CIIsmRebarCage(mIIsmDiamondTieRebar.Cage); }
        set { mIIsmDiamondTieRebar.Cage = value.GetInterface(); }
    }

    ZensaTia.IList_IIsmSpanningMember_ ZensaTia.IIsmRebar.Members 
    {
        // Members is read-only here; the membership changes only through AddMember and
        // RemoveMember.
        get { return (mIIsmDiamondTieRebar.Members == null) ? null : new ZensaTia.CIList_IIsmSpanningMember_(mIIsmDiamondTieRebar.Members); }
    }

    public ZensaTia.INullableIsmRebarHook StartHook 
    {
        get { return mStartHook; }
    }

    public ZensaTia.INullableIsmRebarHook EndHook 
    {
        get { return mEndHook; }
    }

    public string Id 
    {
        // Id, ShortId and IsValid forward straight to the wrapped object with no caching, so each
        // read reflects its current state.
        get { return mIIsmDiamondTieRebar.Id; }
    }

    public string ShortId 
    {
        get { return mIIsmDiamondTieRebar.ShortId; }
    }

    public bool IsValid 
    {
        get { return mIIsmDiamondTieRebar.IsValid; }
    }

    ZensaTia.IIsmModel ZensaTia.IIsmObject.Model 
    {
        get { return (mIIsmDiamondTieRebar.Model == null) ? null : new CIIsmModel(mIIsmDiamondTieRebar.Model); }
    }

    global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType 
    {
        // Returns the API enum value unchanged; as a value type it needs no wrapper or null test.
        get { return mIIsmDiamondTieRebar.IsmType; }
    }

    public string Name 
    {
        // Name is the only string property here with a setter; the value, including null, is
        // passed through unchanged.
        get { return mIIsmDiamondTieRebar.Name; }
        set { mIIsmDiamondTieRebar.Name = value; }
    }

    public bool IsSubObject 
    {
        get { return mIIsmDiamondTieRebar.IsSubObject; }
    }

    ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject 
    {
        // The shadow object is wrapped as a generic CIIsmObject, not as this class, so callers see
        // only IIsmObject members even when the shadow is itself a diamond tie.
        get { return (mIIsmDiamondTieRebar.ShadowObject == null) ? null : new CIIsmObject(mIIsmDiamondTieRebar.ShadowObject); }
    }

    ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures 
    {
        get { return (mIIsmDiamondTieRebar.AssignedToSubStructures == null) ? null : new ZensaTia.CIList_IIsmSubStructure_(mIIsmDiamondTieRebar.AssignedToSubStructures); }
    }

    ///<summary>
    ///Retrieves the interface wrapped by this .Net class
    ///</summary>
    ///<returns> Interface wrapped by this .Net class</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar GetInterface()
    {
       // Public version returning the most specific API type. The explicit versions further down
       // return this same reference typed as each base interface.
       return mIIsmDiamondTieRebar;
    }

    void ZensaTia.IIsmPerpendicularRebar.SetSAxisTAxis(ZensaTia.IIsmPoint3D sAxis, ZensaTia.IIsmPoint3D tAxis)
    {
        // Both points are unwrapped before the single API call, so both must be non-null.
        mIIsmDiamondTieRebar.SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface());
    }

    bool ZensaTia.IIsmPerpendicularRebar.HasSkewLayout()
    {
        return mIIsmDiamondTieRebar.HasSkewLayout();
    }

    bool ZensaTia.IIsmPerpendicularRebar.HasPerpendicularLayout()
    {
        return mIIsmDiamondTieRebar.HasPerpendicularLayout();
    }

    WellaNor.INullableInt ZensaTia.IIsmPerpendicularRebar.CalculateBarCount()
    {
        // A null from the API becomes a null reference rather than a wrapper holding no value. For
        // example, no count returns null, while a count of 4 returns a new CINullableInt around 4.
        int? __result = mIIsmDiamondTieRebar.CalculateBarCount();
        if (!__result.HasValue) return null;
        return new WellaNor.CINullableInt(__result);
    }

    WellaNor.INullableDouble ZensaTia.IIsmPerpendicularRebar.CalculateDetailedLength()
    {
        // Same pattern for doubles: a null result gives null, and any value gives a new
        // CINullableDouble built on every call.
        double? __result = mIIsmDiamondTieRebar.CalculateDetailedLength();
        if (!__result.HasValue) return null;
        return new WellaNor.CINullableDouble(__result);
    }

    WellaNor.INullableDouble ZensaTia.IIsmPerpendicularRebar.CalculateLayoutLength()
    {
        double? __result = mIIsmDiamondTieRebar.CalculateLayoutLength();
        if (!__result.HasValue) return null;
        return new WellaNor.CINullableDouble(__result);
    }

    WellaNor.INullableDouble ZensaTia.IIsmPerpendicularRebar.CalculateGroupBarWeight()
    {
        double? __result = mIIsmDiamondTieRebar.CalculateGroupBarWeight();
        if (!__result.HasValue) return null;
        return new WellaNor.CINullableDouble(__result);
    }

    void ZensaTia.IIsmPerpendicularRebar.PutInStandardForm()
    {
        mIIsmDiamondTieRebar.PutInStandardForm();
    }

    bool ZensaTia.IIsmPerpendicularRebar.FlipLayoutPath()
    {
        return mIIsmDiamondTieRebar.FlipLayoutPath();
    }

    bool ZensaTia.IIsmPerpendicularRebar.FlipSAxis()
    {
        return mIIsmDiamondTieRebar.FlipSAxis();
    }

    bool ZensaTia.IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
    {
        // The Double casts are identity conversions, since double is an alias for System.Double,
        // so the three tolerances reach the API unchanged.
        return mIIsmDiamondTieRebar.CopyShadowLayoutPath((Double)rTolerance, (Double)sTolerance, (Double)tTolerance);
    }

    bool ZensaTia.IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
    {
        return mIIsmDiamondTieRebar.CopyShadowShapeDimensions((Double)lengthTolerance, (Double)angleTolerance);
    }

    bool ZensaTia.IIsmRebar.AddMember(ZensaTia.IIsmSpanningMember member)
    {
        // The member is unwrapped first, so it must be non-null. The API's bool result is returned
        // as is.
        return mIIsmDiamondTieRebar.AddMember(member.GetInterface());
    }

    bool ZensaTia.IIsmRebar.RemoveMember(ZensaTia.IIsmSpanningMember member)
    {
        return mIIsmDiamondTieRebar.RemoveMember(member.GetInterface());
    }

    void ZensaTia.IIsmObject.RemoveFromModel()
    {
        mIIsmDiamondTieRebar.RemoveFromModel();
    }

    string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
    {
        // The Boolean cast is an identity conversion, as are the String casts in the calls below.
        return mIIsmDiamondTieRebar.ErrorReportingTag((Boolean)longTag);
    }

    bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
    {
        return mIIsmDiamondTieRebar.CopyShadowProperty((String)propertyName);
    }

    bool ZensaTia.IIsmObject.CopyAllShadowProperties()
    {
        return mIIsmDiamondTieRebar.CopyAllShadowProperties();
    }

    bool ZensaTia.IIsmObject.SupportsCommand(string command)
    {
        return mIIsmDiamondTieRebar.SupportsCommand((String)command);
    }

    object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
    {
        // parameters is unwrapped and must be non-null. The returned object is passed back raw,
        // not wrapped in any of this namespace's classes.
        return mIIsmDiamondTieRebar.Command((String)command, parameters.GetInterface());
    }

    bool ZensaTia.IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
    {
        return mIIsmDiamondTieRebar.EquivalentTo(otherObject.GetInterface());
    }

    string ZensaTia.IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
    {
        return mIIsmDiamondTieRebar.DifferencesFrom(otherObject.GetInterface());
    }

    ZensaTia.IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
    {
        // skipChecks is unwrapped and cast to IEnumerable<String>, which throws
        // InvalidCastException if the unwrapped object is not of that type. The result is wrapped
        // with no null test, unlike most object-valued members in this class.
        return new CIList_IIsmStandardsError_(mIIsmDiamondTieRebar.StandardsCheck((System.Collections.Generic.IEnumerable<System.String>)skipChecks.GetInterface()));
    }

    void ZensaTia.IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
    {
        mIIsmDiamondTieRebar.AssignToSubStructure(subStructure.GetInterface());
    }

    void ZensaTia.IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
    {
        mIIsmDiamondTieRebar.RemoveFromSubStructure(subStructure.GetInterface());
    }

    object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
    {
        // The value comes back as a raw object, so any API object it holds is not wrapped in this
        // namespace's classes.
        return mIIsmDiamondTieRebar.GetProperty((String)propertyName);
    }

    object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
        // defaultValue is handed to the API untouched, and whatever the API returns is passed back
        // without conversion.
        return mIIsmDiamondTieRebar.GetPropertyOrDefault((String)propertyName, defaultValue);
    }

    void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
        mIIsmDiamondTieRebar.SetProperty((String)propertyName, value);
    }

    bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
        return mIIsmDiamondTieRebar.IsPropertySupported((String)propertyName);
    }

    bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
        return mIIsmDiamondTieRebar.IsPropertyDefined((String)propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
    {
        mIIsmDiamondTieRebar.ClearProperty((String)propertyName);
    }

    ZensaTia.IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
        // A null result is returned as null; anything else gets a new CIIsmPropertyInfo on each
        // call.
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo __result = mIIsmDiamondTieRebar.GetPropertyInfo((String)propertyName);
        if (__result == null) return null;
        return new CIIsmPropertyInfo(__result);
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
    {
        // The list is wrapped without a null test, making a new CIList_string_ per call;
        // DefinedProperties and DefinedCustomProperties work the same way.
        return new WellaNor.CIList_string_(mIIsmDiamondTieRebar.SupportedProperties());
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
    {
        return new WellaNor.CIList_string_(mIIsmDiamondTieRebar.DefinedProperties());
    }

    string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
        // User value strings and custom properties go to separate API calls, so setting one kind
        // does not go through the other's methods here.
        return mIIsmDiamondTieRebar.GetUserValueString((String)propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
        mIIsmDiamondTieRebar.SetUserValueString((String)propertyName, (String)userValue);
    }

    string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
        return mIIsmDiamondTieRebar.GetCustomProperty((String)propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
        mIIsmDiamondTieRebar.SetCustomProperty((String)propertyName, (String)value);
    }

    void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
        mIIsmDiamondTieRebar.ClearCustomProperty((String)propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
    {
        mIIsmDiamondTieRebar.ClearAllCustomProperties();
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
    {
        return new WellaNor.CIList_string_(mIIsmDiamondTieRebar.DefinedCustomProperties());
    }

    void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
    {
        // propertiesToKeep is unwrapped before the call, so it must be non-null.
        mIIsmDiamondTieRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    ///<summary>
    ///Retrieves the interface wrapped by this .Net class
    ///</summary>
    ///<returns> Interface wrapped by this .Net class</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar ZensaTia.IIsmPerpendicularRebar.GetInterface()
    {
       // This and the following explicit GetInterface versions each return the one stored
       // reference, converted implicitly to the base interface that the caller asked through.
       return mIIsmDiamondTieRebar;
    }

    ///<summary>
    ///Retrieves the interface wrapped by this .Net class
    ///</summary>
    ///<returns> Interface wrapped by this .Net class</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmRebar ZensaTia.IIsmRebar.GetInterface()
    {
       return mIIsmDiamondTieRebar;
    }

    ///<summary>
    ///Retrieves the interface wrapped by this .Net class
    ///</summary>
    ///<returns> Interface wrapped by this .Net class</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
    {
       return mIIsmDiamondTieRebar;
    }

    ///<summary>
    ///Retrieves the interface wrapped by this .Net class
    ///</summary>
    ///<returns> Interface wrapped by this .Net class</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
    {
       return mIIsmDiamondTieRebar;
    }

    ///<summary>
    ///Retrieves the interface wrapped by this .Net class
    ///</summary>
    ///<returns> Interface wrapped by this .Net class</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
    {
       return mIIsmDiamondTieRebar;
    }


    /// <summary> 
    /// Gets the original object that was wrapped
    /// </summary> 
    /// <returns> returns the object that was wrapped when constructed</returns>
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {   
      // Returns the same stored reference typed only as object, for callers that do not know the
      // concrete interface.
      return mIIsmDiamondTieRebar;
    }

      
    
}
}
