/*
 * Represents a reinforcing bar material whose values live in an EC instance: area, diameter, yield
 * stress, coating, surface and detailing code are read and written by property name through the
 * base object. A static constructor builds one shared property description, which gives each
 * property's API version range, editability and unit kind, and the base reaches it through
 * PropertyHolderInfo. StandardsCheck tests the stored values against limits converted into API
 * units. CopyShadowId matches this material against a shadow model using per-property tolerances.
 * Explicit 3.0, 4.0 and 5.0 interface members all forward to the same properties, converting enums
 * and lists with SC casts.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
public class IsmRebarMaterial : IsmObject,

//----------- _3_0
Api_3_0.IIsmRebarMaterial,

//----------- _4_0
Api_4_0.IIsmRebarMaterial,

//----------- _5_0
Api_5_0.IIsmRebarMaterial
{
    #region Standard

    //----------------------------------------------------------
    static public void InitializeClass()
    {}

    /// <summary>
    /// Adds no state of its own; the EC instance and owning model are handed straight to the base
    /// object.
    /// </summary>
    public IsmRebarMaterial (IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
    {}

    /// <summary>
    /// Returns the single static description built in the static constructor, so every rebar
    /// material shares it.
    /// </summary>
    protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {return s_propertyHolderInfo;}

    //----------------------------------------------------------
    public override bool IsUsed()
        {return UsedByBars.Count > 0;}

    //----------------------------------------------------------
    public override void StandardsCheck (IsmStandardsCheckResults checkResults)
    {
        // Base-class checks run first, and the rebar-specific results are added to the same
        // collection.
        base.StandardsCheck (checkResults);

        // One millimetre in API length units; area limits need its square. For example, if the API
        // unit were metres, mToApi is 0.001 and mm2ToApi is 1e-6, so the 20 mm² lower bound
        // becomes 2e-5.
        double mToApi  = IsmUnitConverter.MillimetersToApi (1);
        double mm2ToApi  = mToApi*mToApi;
        // One MPa in API stress units, used to scale the 200 to 700 MPa yield stress band.
        double mpaToApi  = IsmUnitConverter.MPaToApi (1);

        // Area and Diameter each get a required check and a range check, while YieldStress gets
        // only a range check.
        checkResults.CheckNonNull ("Area.Required",        this, Area,  "Area must be set.");
        // Each check is keyed by a string such as "Area.Range"; the range messages mark these as
        // warnings.
        checkResults.CheckRange   ("Area.Range",      this, Area, 20 * mm2ToApi, 2000 * mm2ToApi,   "Area is outside of expected range (warning only)");
        checkResults.CheckNonNull ("Diameter.Required",    this, Diameter,  "Diameter must be set.");
        checkResults.CheckRange   ("Diameter.Range",  this, Diameter, 5 * mToApi, 50 * mToApi, "Diameter is outside of expected range (warning only)");
        checkResults.CheckRange   ("YieldStress.Range",    this, YieldStress, 200 * mpaToApi, 700 * mpaToApi, "YieldStress is outside of expected range (warning only)");
        checkResults.CheckUsed    ("Used",             this, "Unused rebar materials should be removed from model.");
    }

    /// <summary>
    /// Assigned once by the static constructor and shared by all instances; it is protected so
    /// subclasses can read it.
    /// </summary>
    static protected IsmPropertyHolderInfo s_propertyHolderInfo;
    #endregion

    public static readonly double DefaultUnitMass = 7850;

    /// <summary>
    /// Runs before the class is first used, so the description exists before any instance calls
    /// PropertyHolderInfo.
    /// </summary>
    static IsmRebarMaterial()
    {
        s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.RebarMaterial, "IsmRebarMaterial");
        InitializePropertyHolderInfo (s_propertyHolderInfo);
    }

    /// <summary>
    /// The IsmObject properties are registered first and the rebar ones follow; each is declared
    /// for API V2 through V5. The method is protected static so a derived class can reuse it when
    /// building its own description.
    /// </summary>
    protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
    {
        IsmObject.InitializePropertyHolderInfo (info);
        info.AddEcEnumProperty             ("Coating",             Api.V2, Api.V5, typeof (Api_5_0.IsmRebarCoating), PropertyEditability.Editable);
        info.AddEcEnumProperty             ("DetailingCode",       Api.V2, Api.V5, typeof (Api_5_0.IsmRebarDetailingCode), PropertyEditability.Editable);
        info.AddEcEnumProperty             ("Surface",             Api.V2, Api.V5, typeof (Api_5_0.IsmRebarSurface), PropertyEditability.Editable);
        // UsedByBars is a read-only reverse reference resolved through the "IsmRebar_Material"
        // relationship, listing IsmRebar objects; the reference is optional.
        info.AddReverseReferenceListPropertyWithEcClass
                                           ("UsedByBars",          Api.V2, Api.V5, "IsmRebar_Material", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof (IsmRebar));

        // The unit kind strings set how values convert: "L2" for area, "F_PER_L2" for stress and
        // "L" for length.
        info.AddEcDoubleProperty           ("Area",                Api.V2, Api.V5, PropertyEditability.Editable, "L2");
        info.AddEcDoubleProperty           ("YieldStress",         Api.V2, Api.V5, PropertyEditability.Editable, "F_PER_L2");
        info.AddEcDoubleProperty           ("Diameter",            Api.V2, Api.V5, PropertyEditability.Editable, "L");
    }

    //----------------------------------------------------------
    public bool CopyShadowId (double areaTolerance, double diameterTolerance, double stressTolerance)
    {
        // These lists run in parallel: the name at each index pairs with the tolerance at the same
        // index, so additions must keep them aligned.
        List<string> propertyNames = new List<string>();
        List<ShadowPropertyTolerance> tolerances = new List<ShadowPropertyTolerance>();

        // Area and YieldStress use the null-matches-null tolerance and Diameter uses the plain
        // one. Coating and Surface use null-matches-all with zero tolerance. DetailingCode is not
        // listed, so it plays no part in matching.
        propertyNames.Add ("Area");          tolerances.Add (ShadowPropertyTolerance.NewNullMatchesNull (areaTolerance));
        propertyNames.Add ("Diameter");      tolerances.Add (ShadowPropertyTolerance.New (diameterTolerance));
        propertyNames.Add ("YieldStress");   tolerances.Add (ShadowPropertyTolerance.NewNullMatchesNull (stressTolerance));
        propertyNames.Add ("Coating");       tolerances.Add (ShadowPropertyTolerance.NewNullMatchesAll (0));
        propertyNames.Add ("Surface");       tolerances.Add (ShadowPropertyTolerance.NewNullMatchesAll (0));

        // The utility's bool result is returned unchanged.
        return IsmShadowModelUtilities.CopyShadowId (this, propertyNames, tolerances);
    }

    #region Properties
    /// <summary>
    /// Each accessor fetches by the name registered in InitializePropertyHolderInfo and casts to a
    /// nullable type, so a name changed here must also change there.
    /// </summary>
    public System.Nullable<double> Area                                     { get {return (System.Nullable<double>)GetProperty ("Area");} set {SetProperty ("Area", value);}}
    public System.Nullable<Api_5_0.IsmRebarCoating> Coating                 { get {return (System.Nullable<Api_5_0.IsmRebarCoating>)GetProperty ("Coating");} set {SetProperty ("Coating", value);}}
    public System.Nullable<Api_5_0.IsmRebarDetailingCode> DetailingCode     { get {return (System.Nullable<Api_5_0.IsmRebarDetailingCode>)GetProperty ("DetailingCode");} set {SetProperty ("DetailingCode", value);}}
    public System.Nullable<double> Diameter                                 { get {return (System.Nullable<double>)GetProperty ("Diameter");} set {SetProperty ("Diameter", value);}}
    /// <summary>
    /// Has no setter, which matches the Readable registration of UsedByBars.
    /// </summary>
    public List<IsmRebar> UsedByBars                                        { get {return this.GetNeverNullListProperty<IsmRebar> ("UsedByBars");}}
    public System.Nullable<Api_5_0.IsmRebarSurface> Surface                 { get {return (System.Nullable<Api_5_0.IsmRebarSurface>)GetProperty ("Surface");} set {SetProperty ("Surface", value);}}
    public System.Nullable<double> YieldStress                              { get {return (System.Nullable<double>)GetProperty ("YieldStress");} set {SetProperty ("YieldStress", value);}}
    #endregion

    #region _3_0 Api
    /// <summary>
    /// In the 3.0 view, double values pass through unchanged, while enums and the bar list are
    /// converted with SC.Cast3 on read and SC.Cast on write.
    /// </summary>
    System.Nullable<double> Api_3_0.IIsmRebarMaterial.Area                { get {return Area;} set {Area = value;}} 
    System.Nullable<Api_3_0.IsmRebarCoating> Api_3_0.IIsmRebarMaterial.Coating { get {return SC.Cast3(Coating);} set {Coating = SC.Cast  (value);}} 
    System.Nullable<Api_3_0.IsmRebarDetailingCode> Api_3_0.IIsmRebarMaterial.DetailingCode { get {return SC.Cast3(DetailingCode);} set {DetailingCode = SC.Cast  (value);}} 
    System.Nullable<double> Api_3_0.IIsmRebarMaterial.Diameter          { get {return Diameter;} set {Diameter = value;}} 
    /// <summary>
    /// Forwards to the single CopyShadowId, so every API version uses the same tolerance set.
    /// </summary>
    bool Api_3_0.IIsmRebarMaterial.CopyShadowId (double areaTolerance, double diameterTolerance, double stressTolerance)
        {return CopyShadowId(areaTolerance, diameterTolerance, stressTolerance);}              
    System.Collections.Generic.IList<Api_3_0.IIsmRebar> Api_3_0.IIsmRebarMaterial.UsedByBars     { get {return SC.Cast3(UsedByBars);}} 
    System.Nullable<Api_3_0.IsmRebarSurface> Api_3_0.IIsmRebarMaterial.Surface  { get {return SC.Cast3(Surface);} set {Surface = SC.Cast  (value);}} 
    System.Nullable<double> Api_3_0.IIsmRebarMaterial.YieldStress       { get {return YieldStress;} set {YieldStress = value;}} 
    #endregion
    #region _4_0 Api
    /// <summary>
    /// The 4.0 view follows the same pattern as 3.0, using SC.Cast4 on read.
    /// </summary>
    System.Nullable<double> Api_4_0.IIsmRebarMaterial.Area                { get {return Area;} set {Area = value;}} 
    System.Nullable<Api_4_0.IsmRebarCoating> Api_4_0.IIsmRebarMaterial.Coating { get {return SC.Cast4(Coating);} set {Coating = SC.Cast  (value);}} 
    System.Nullable<Api_4_0.IsmRebarDetailingCode> Api_4_0.IIsmRebarMaterial.DetailingCode { get {return SC.Cast4(DetailingCode);} set {DetailingCode = SC.Cast  (value);}} 
    System.Nullable<double> Api_4_0.IIsmRebarMaterial.Diameter          { get {return Diameter;} set {Diameter = value;}} 
    bool Api_4_0.IIsmRebarMaterial.CopyShadowId (double areaTolerance, double diameterTolerance, double stressTolerance)
        {return CopyShadowId(areaTolerance, diameterTolerance, stressTolerance);}              
    System.Collections.Generic.IList<Api_4_0.IIsmRebar> Api_4_0.IIsmRebarMaterial.UsedByBars     { get {return SC.Cast4(UsedByBars);}} 
    System.Nullable<Api_4_0.IsmRebarSurface> Api_4_0.IIsmRebarMaterial.Surface  { get {return SC.Cast4(Surface);} set {Surface = SC.Cast  (value);}} 
    System.Nullable<double> Api_4_0.IIsmRebarMaterial.YieldStress       { get {return YieldStress;} set {YieldStress = value;}} 
    #endregion
    #region _5_0 Api
    /// <summary>
    /// The 5.0 view still routes enums through SC.Cast5 and SC.Cast, although the stored properties
    /// already use 5.0 enum types.
    /// </summary>
    System.Nullable<double> Api_5_0.IIsmRebarMaterial.Area                { get {return Area;} set {Area = value;}} 
    System.Nullable<Api_5_0.IsmRebarCoating> Api_5_0.IIsmRebarMaterial.Coating { get {return SC.Cast5(Coating);} set {Coating = SC.Cast  (value);}} 
    System.Nullable<Api_5_0.IsmRebarDetailingCode> Api_5_0.IIsmRebarMaterial.DetailingCode { get {return SC.Cast5(DetailingCode);} set {DetailingCode = SC.Cast  (value);}} 
    System.Nullable<double> Api_5_0.IIsmRebarMaterial.Diameter          { get {return Diameter;} set {Diameter = value;}} 
    bool Api_5_0.IIsmRebarMaterial.CopyShadowId (double areaTolerance, double diameterTolerance, double stressTolerance)
        {return CopyShadowId(areaTolerance, diameterTolerance, stressTolerance);}              
    System.Collections.Generic.IList<Api_5_0.IIsmRebar> Api_5_0.IIsmRebarMaterial.UsedByBars     { get {return SC.Cast5(UsedByBars);}} 
    System.Nullable<Api_5_0.IsmRebarSurface> Api_5_0.IIsmRebarMaterial.Surface  { get {return SC.Cast5(Surface);} set {Surface = SC.Cast  (value);}} 
    System.Nullable<double> Api_5_0.IIsmRebarMaterial.YieldStress       { get {return YieldStress;} set {YieldStress = value;}} 
    #endregion
}
}
