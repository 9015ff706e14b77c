/*
 * Wraps a Bentley ISM API standard steel deck object behind this program's own interface set, so
 * callers work with the local IIsmStandardSteelDeck family instead of the Api_5_0 types. The
 * constructor stores the API object and builds one helper per nullable dimension, each given that
 * same object, and the dimension properties return those helpers. Most other members forward to
 * the stored object after an upcast to the API interface that declares the member, and wrap object
 * or list results in new local wrappers, with a null check on most of them. Wrapper arguments are
 * unwrapped with GetInterface before forwarding, and the GetInterface overloads and
 * GetOriginalObject hand out the stored reference itself.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
  /// <summary>
  /// ComVisible(false) keeps this class out of COM type-library export, so COM clients do not see
  /// it; the same attribute recurs on the members that return raw API types.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmStandardSteelDeck : ITypeCast, IIsmStandardSteelDeck, IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
  {
    /// <summary>
    /// Precondition: the argument should be non-null, because the constructor does not check it and
    /// every forwarding member below dereferences the stored reference.
    /// </summary>
    public CIIsmStandardSteelDeck (Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck IIsmStandardSteelDeck)
    {
      // Stored first, though the helpers below receive the parameter itself rather than this
      // field, so the order of these assignments does not change what each helper gets.
      mIIsmStandardSteelDeck = IIsmStandardSteelDeck;
      // Each helper is given the API object itself, not a number read from it, and is created once
      // here, so repeated reads of a dimension property return the same helper instance.
      mBottomHorizontalWidth = new CIIsmStandardSteelDeck_BottomHorizontalWidth (IIsmStandardSteelDeck);
      mDepth = new CIIsmStandardSteelDeck_Depth (IIsmStandardSteelDeck);
      mDiagonalWidth = new CIIsmStandardSteelDeck_DiagonalWidth (IIsmStandardSteelDeck);
      mThickness = new CIIsmStandardSteelDeck_Thickness (IIsmStandardSteelDeck);
      mTopHorizontalWidth = new CIIsmStandardSteelDeck_TopHorizontalWidth (IIsmStandardSteelDeck);
      mCoverageWidth = new CIIsmStandardSteelDeck_CoverageWidth (IIsmStandardSteelDeck);
      mOverlapWidth = new CIIsmStandardSteelDeck_OverlapWidth (IIsmStandardSteelDeck);
      mSheetWidth = new CIIsmStandardSteelDeck_SheetWidth (IIsmStandardSteelDeck);
      // DeckKind follows the same pattern but is exposed as INullableIsmSteelDeckKind rather than
      // INullableDouble.
      mDeckKind = new CIIsmStandardSteelDeck_DeckKind (IIsmStandardSteelDeck);
    }
    
    /// <summary>
    /// The single underlying API object, assigned only in the constructor; all forwarding uses it
    /// and every GetInterface overload returns this one reference.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mIIsmStandardSteelDeck;
    
    /// <summary>
    /// One cached helper per dimension; each of these private fields is set only in the constructor
    /// and only read afterwards.
    /// </summary>
    private CIIsmStandardSteelDeck_BottomHorizontalWidth mBottomHorizontalWidth;
    
    private CIIsmStandardSteelDeck_Depth mDepth;
    
    private CIIsmStandardSteelDeck_DiagonalWidth mDiagonalWidth;
    
    private CIIsmStandardSteelDeck_Thickness mThickness;
    
    private CIIsmStandardSteelDeck_TopHorizontalWidth mTopHorizontalWidth;
    
    private CIIsmStandardSteelDeck_CoverageWidth mCoverageWidth;
    
    private CIIsmStandardSteelDeck_OverlapWidth mOverlapWidth;
    
    private CIIsmStandardSteelDeck_SheetWidth mSheetWidth;
    
    private CIIsmStandardSteelDeck_DeckKind mDeckKind;
    
    /// <summary>
    /// Returns the cached helper typed as INullableDouble; no call into the API object happens in
    /// this getter.
    /// </summary>
    public WellaNor.INullableDouble BottomHorizontalWidth {
      get {
        return mBottomHorizontalWidth;
      }
    }
    
    public WellaNor.INullableDouble Depth {
      get {
        return mDepth;
      }
    }
    
    public WellaNor.INullableDouble DiagonalWidth {
      get {
        return mDiagonalWidth;
      }
    }
    
    /// <summary>
    /// Same cached-helper pattern as the other dimensions; the getter never builds a new object.
    /// </summary>
    public WellaNor.INullableDouble Thickness {
      get {
        return mThickness;
      }
    }
    
    public WellaNor.INullableDouble TopHorizontalWidth {
      get {
        return mTopHorizontalWidth;
      }
    }
    
    public WellaNor.INullableDouble CoverageWidth {
      get {
        return mCoverageWidth;
      }
    }
    
    /// <summary>
    /// Explicit implementation, reachable only through an IIsmSteelDeck reference. The API Profile
    /// is read once for the null test and again for the wrapper, and each non-null read builds a
    /// new CIIsmCurve2D, so two reads never yield the same reference.
    /// </summary>
    IIsmCurve2D IIsmSteelDeck.Profile {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)(mIIsmStandardSteelDeck)).Profile == null)) {
          return null;
        }
        else {
          return new CIIsmCurve2D(((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)(mIIsmStandardSteelDeck)).Profile);
        }
      }
    }
    
    /// <summary>
    /// Cached helper again, unlike Profile above, which wraps afresh on every read.
    /// </summary>
    public WellaNor.INullableDouble OverlapWidth {
      get {
        return mOverlapWidth;
      }
    }
    
    public WellaNor.INullableDouble SheetWidth {
      get {
        return mSheetWidth;
      }
    }
    
    /// <summary>
    /// Returns the cached kind helper; callers get the same instance on each read.
    /// </summary>
    public INullableIsmSteelDeckKind DeckKind {
      get {
        return mDeckKind;
      }
    }
    
    /// <summary>
    /// A null API list stays null; otherwise a new list wrapper is made on each call, so a held
    /// wrapper is never the same object as one from a later read.
    /// </summary>
    IList_IIsmCompositeDeck_ IIsmSteelDeck.UsedByCompositeDecks {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)(mIIsmStandardSteelDeck)).UsedByCompositeDecks != null)) {
          return new CIList_IIsmCompositeDeck_(((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)(mIIsmStandardSteelDeck)).UsedByCompositeDecks);
        }
        else {
          return null;
        }
      }
    }
    
    /// <summary>
    /// The cast names the API interface that declares this member. It is an upcast, because
    /// IIsmSurfaceMemberMaterial.GetInterface below returns the field as that type with no cast, so
    /// it cannot fail at run time.
    /// </summary>
    IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)(mIIsmStandardSteelDeck)).UsedBySurfaceMembers != null)) {
          return new CIList_IIsmSurfaceMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)(mIIsmStandardSteelDeck)).UsedBySurfaceMembers);
        }
        else {
          return null;
        }
      }
    }
    
    IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)(mIIsmStandardSteelDeck)).UsedBySurfaceMemberModifiers != null)) {
          return new CIList_IIsmSurfaceMemberModifier_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)(mIIsmStandardSteelDeck)).UsedBySurfaceMemberModifiers);
        }
        else {
          return null;
        }
      }
    }
    
    /// <summary>
    /// Read straight through on every access; this wrapper caches no flag values.
    /// </summary>
    public bool IncludesThickness {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)(mIIsmStandardSteelDeck)).IncludesThickness;
      }
    }
    
    public bool IsCurveMemberMaterial {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)(mIIsmStandardSteelDeck)).IsCurveMemberMaterial;
      }
    }
    
    public bool IsSurfaceMemberMaterial {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)(mIIsmStandardSteelDeck)).IsSurfaceMemberMaterial;
      }
    }
    
    public bool IsFeatureMaterial {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)(mIIsmStandardSteelDeck)).IsFeatureMaterial;
      }
    }
    
    /// <summary>
    /// Identity strings come straight from the API object, so they reflect its current state on
    /// each read.
    /// </summary>
    public string Id {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).Id;
      }
    }
    
    public string ShortId {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).ShortId;
      }
    }
    
    public bool IsValid {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).IsValid;
      }
    }
    
    /// <summary>
    /// Null stays null; otherwise a new CIIsmModel wraps the API model on every read.
    /// </summary>
    IIsmModel IIsmObject.Model {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).Model == null)) {
          return null;
        }
        else {
          return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).Model);
        }
      }
    }
    
    IsmObjectType IIsmObject.IsmType {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).IsmType;
      }
    }
    
    /// <summary>
    /// The only property here with a setter; it writes straight to the API object, so a later read
    /// returns whatever that object then holds.
    /// </summary>
    public string Name {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).Name;
      }
      set {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).Name = value;
      }
    }
    
    public bool IsSubObject {
      get {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).IsSubObject;
      }
    }
    
    /// <summary>
    /// The shadow is wrapped in the general CIIsmObject type rather than in this class, and a new
    /// wrapper is built on every non-null read.
    /// </summary>
    IIsmObject IIsmObject.ShadowObject {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).ShadowObject == null)) {
          return null;
        }
        else {
          return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).ShadowObject);
        }
      }
    }
    
    /// <summary>
    /// Same null-or-new-wrapper rule as the other list getters.
    /// </summary>
    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
      get {
        if ((((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).AssignedToSubStructures != null)) {
          return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).AssignedToSubStructures);
        }
        else {
          return null;
        }
      }
    }
    
    /// <summary>
    /// Public accessor for the stored API object; the explicit GetInterface overloads further down
    /// return this same reference typed as each base API interface, which is what calls such as
    /// EquivalentTo use on their arguments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    /// <summary>
    /// Called on the field without a cast because the API standard steel deck interface declares
    /// this member itself; both tolerances pass through unchanged.
    /// </summary>
    bool IIsmStandardSteelDeck.CopyShadowId(double distanceTolerance, double thicknessTolerance) {
      return mIIsmStandardSteelDeck.CopyShadowId(distanceTolerance, thicknessTolerance);
    }
    
    /// <summary>
    /// The out values and the bool result come from the API call as is; this wrapper adds no check
    /// of its own.
    /// </summary>
    bool IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck)(mIIsmStandardSteelDeck)).GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
    }
    
    bool IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck)(mIIsmStandardSteelDeck)).GetSineWaveDeckDimensions(out depth, out waveLength);
    }
    
    /// <summary>
    /// The material-level variant of the shadow-id copy, forwarded through the IIsmMaterial cast.
    /// </summary>
    bool IIsmMaterial.CopyShadowIdByName() {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)(mIIsmStandardSteelDeck)).CopyShadowIdByName();
    }
    
    /// <summary>
    /// The field still refers to the API object after this call; nothing in the wrapper is cleared.
    /// </summary>
    void IIsmObject.RemoveFromModel() {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).RemoveFromModel();
    }
    
    string IIsmObject.ErrorReportingTag(bool longTag) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).ErrorReportingTag(longTag);
    }
    
    bool IIsmObject.CopyShadowProperty(string propertyName) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).CopyShadowProperty(propertyName);
    }
    
    bool IIsmObject.CopyAllShadowProperties() {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).CopyAllShadowProperties();
    }
    
    bool IIsmObject.SupportsCommand(string command) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).SupportsCommand(command);
    }
    
    /// <summary>
    /// parameters is unwrapped with GetInterface before the call, and the API result is returned as
    /// a plain object without any local wrapping, unlike the typed getters.
    /// </summary>
    object IIsmObject.Command(string command, WellaNor.Object_Array parameters) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).Command(command, parameters.GetInterface());
    }
    
    /// <summary>
    /// otherObject is unwrapped through IIsmObject.GetInterface, so the comparison runs between API
    /// objects and otherObject must not be null.
    /// </summary>
    bool IIsmObject.EquivalentTo(IIsmObject otherObject) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).EquivalentTo(otherObject.GetInterface());
    }
    
    string IIsmObject.DifferencesFrom(IIsmObject otherObject) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).DifferencesFrom(otherObject.GetInterface());
    }
    
    /// <summary>
    /// skipChecks is unwrapped first; the API result is wrapped directly with no null test, so each
    /// call returns a new list wrapper.
    /// </summary>
    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) {
      return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).StandardsCheck(skipChecks.GetInterface()));
    }
    
    /// <summary>
    /// The sub-structure is unwrapped to its API object before assignment; RemoveFromSubStructure
    /// below mirrors this.
    /// </summary>
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).AssignToSubStructure(subStructure.GetInterface());
    }
    
    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmStandardSteelDeck)).RemoveFromSubStructure(subStructure.GetInterface());
    }
    
    /// <summary>
    /// Property values pass through as raw objects in both directions; only GetPropertyInfo and the
    /// string lists below are wrapped.
    /// </summary>
    object IIsmPropertyHolder.GetProperty(string propertyName) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).GetProperty(propertyName);
    }
    
    object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).GetPropertyOrDefault(propertyName, defaultValue);
    }
    
    void IIsmPropertyHolder.SetProperty(string propertyName, object value) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).SetProperty(propertyName, value);
    }
    
    bool IIsmPropertyHolder.IsPropertySupported(string propertyName) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).IsPropertySupported(propertyName);
    }
    
    bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).IsPropertyDefined(propertyName);
    }
    
    void IIsmPropertyHolder.ClearProperty(string propertyName) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).ClearProperty(propertyName);
    }
    
    /// <summary>
    /// Held in a local so the API is queried once, unlike the getters above, which call the API
    /// twice for the null test and the wrap.
    /// </summary>
    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) {
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfoTmp = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).GetPropertyInfo(propertyName);
      if ((propertyInfoTmp == null)) {
        return null;
      }
      else {
        return new CIIsmPropertyInfo(propertyInfoTmp);
      }
    }
    
    /// <summary>
    /// Wrapped without a null test, giving a new CIList_string_ on every call; DefinedProperties
    /// and DefinedCustomProperties work the same way.
    /// </summary>
    WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).SupportedProperties());
    }
    
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).DefinedProperties());
    }
    
    /// <summary>
    /// User value strings are forwarded as is; no parsing or conversion happens in this wrapper.
    /// </summary>
    string IIsmPropertyHolder.GetUserValueString(string propertyName) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).GetUserValueString(propertyName);
    }
    
    void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).SetUserValueString(propertyName, userValue);
    }
    
    string IIsmPropertyHolder.GetCustomProperty(string propertyName) {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).GetCustomProperty(propertyName);
    }
    
    void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).SetCustomProperty(propertyName, value);
    }
    
    void IIsmPropertyHolder.ClearCustomProperty(string propertyName) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).ClearCustomProperty(propertyName);
    }
    
    void IIsmPropertyHolder.ClearAllCustomProperties() {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).ClearAllCustomProperties();
    }
    
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).DefinedCustomProperties());
    }
    
    /// <summary>
    /// The keep list is unwrapped to its API form before forwarding.
    /// </summary>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmStandardSteelDeck)).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }
    
    /// <summary>
    /// Each explicit GetInterface returns the same field, implicitly converted to the requested
    /// base API interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck IIsmParametricSteelDeck.GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck IIsmSteelDeck.GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
      return mIIsmStandardSteelDeck;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject() {
      return (mIIsmStandardSteelDeck);
    }
  }
}
