/*
 * Adapts an Api_7_0 piping V-stop support object to the ValleDor interfaces by holding one wrapped
 * instance and sending every member to it, either directly or through adapters built on it. The
 * constructor builds one nullable-value adapter for each numeric, boolean or enum-like property,
 * all bound to the same wrapped object, and the matching properties hand out those stored
 * adapters. Members that return other model objects wrap the result in a new ValleDor adapter on
 * each read, and a null result stays null. Arguments going in are unwrapped with GetInterface. The
 * GetInterface variants and GetOriginalObject all return the one wrapped object, typed for each
 * interface level.
 */
namespace ValleDor {
  using CalteRio;
  using System.Runtime.InteropServices;

  [System.Runtime.InteropServices.ComVisible(false)]
  public  class CIIsmPipingVStopSupport : ITypeCast, ValleDor.IIsmPipingVStopSupport, ValleDor.IIsmPipingSupport, ValleDor.IIsmPipingMember, ValleDor.IIsmMember, ValleDor.IIsmObject, ValleDor.IIsmPropertyHolder {
    /// <summary>
    /// The single wrapped object. It is set in the constructor and never reassigned here, so the
    /// adapters below and every forwarded call act on the same instance.
    /// </summary>
    private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mIIsmPipingVStopSupport;
    /// <summary>
    /// Adapters for the nullable properties, created once per wrapper. The getters return these
    /// same instances, so repeated reads are reference-equal, unlike the object-valued members,
    /// which build a new wrapper on each read.
    /// </summary>
    private CIIsmPipingVStopSupport_VStopType mVStopType;
    private CIIsmPipingVStopSupport_GapUp mGapUp;
    private CIIsmPipingVStopSupport_GapDown mGapDown;
    private CIIsmPipingVStopSupport_GapType mGapType;
    private CIIsmPipingVStopSupport_FrictionCoefficient mFrictionCoefficient;
    private CIIsmPipingVStopSupport_ComponentWeight mComponentWeight;
    private CIIsmPipingVStopSupport_IsConnectedToGround mIsConnectedToGround;
    private CIIsmPipingVStopSupport_PipeDiameter mPipeDiameter;
    private CIIsmPipingVStopSupport_LoadResistance mLoadResistance;

    /// <summary>
    /// The argument is stored as given and handed to every adapter constructor, so the adapters and
    /// this class's own forwarding calls work on one shared object.
    /// </summary>
    public CIIsmPipingVStopSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport IIsmPipingVStopSupport) {
      mIIsmPipingVStopSupport = IIsmPipingVStopSupport;
      mVStopType = new CIIsmPipingVStopSupport_VStopType(IIsmPipingVStopSupport);
      mGapUp = new CIIsmPipingVStopSupport_GapUp(IIsmPipingVStopSupport);
      mGapDown = new CIIsmPipingVStopSupport_GapDown(IIsmPipingVStopSupport);
      mGapType = new CIIsmPipingVStopSupport_GapType(IIsmPipingVStopSupport);
      mFrictionCoefficient = new CIIsmPipingVStopSupport_FrictionCoefficient(IIsmPipingVStopSupport);
      mComponentWeight = new CIIsmPipingVStopSupport_ComponentWeight(IIsmPipingVStopSupport);
      mIsConnectedToGround = new CIIsmPipingVStopSupport_IsConnectedToGround(IIsmPipingVStopSupport);
      mPipeDiameter = new CIIsmPipingVStopSupport_PipeDiameter(IIsmPipingVStopSupport);
      mLoadResistance = new CIIsmPipingVStopSupport_LoadResistance(IIsmPipingVStopSupport);
    }
    /// <summary>
    /// Returns the stored adapter rather than a snapshot value, so the same instance comes back on
    /// every read.
    /// </summary>
    public INullableIsmPipingVStopSupportType VStopType {
      get { return mVStopType; }
    }
    public CalteRio.INullableDouble GapUp {
      get { return mGapUp; }
    }
    public CalteRio.INullableDouble GapDown {
      get { return mGapDown; }
    }
    public INullableIsmPipingSupportGapType GapType {
      get { return mGapType; }
    }
    public CalteRio.INullableDouble FrictionCoefficient {
      get { return mFrictionCoefficient; }
    }
    /// <summary>
    /// Tag, AttachmentId and Name pass strings through in both directions, with no conversion or
    /// checks at this level.
    /// </summary>
    public string Tag {
      get { return mIIsmPipingVStopSupport.Tag; }
      set { mIIsmPipingVStopSupport.Tag = value; }
    }
    public string AttachmentId {
      get { return mIIsmPipingVStopSupport.AttachmentId; }
      set { mIIsmPipingVStopSupport.AttachmentId = value; }
    }
    public CalteRio.INullableDouble ComponentWeight {
      get { return mComponentWeight; }
    }
    public CalteRio.INullableBool IsConnectedToGround {
      get { return mIsConnectedToGround; }
    }
    /// <summary>
    /// This is an explicit interface implementation, so it can only be reached through an
    /// IIsmPipingSupport reference and not through a CIIsmPipingVStopSupport variable. Each read
    /// builds a new CIIsmPoint3D, so two reads give distinct objects, and a null underlying point
    /// reads as null. The setter stores the API point obtained from value's GetInterface.
    /// </summary>
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.StartPoint {
      get { return mIIsmPipingVStopSupport.StartPoint == null ? null : new CIIsmPoint3D(mIIsmPipingVStopSupport.StartPoint); }
      set { mIIsmPipingVStopSupport.StartPoint = value.GetInterface(); }
    }
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.EndPoint {
      get { return mIIsmPipingVStopSupport.EndPoint == null ? null : new CIIsmPoint3D(mIIsmPipingVStopSupport.EndPoint); }
      set { mIIsmPipingVStopSupport.EndPoint = value.GetInterface(); }
    }
    /// <summary>
    /// Read-only. A new list adapter is created on each read around the list the API returns.
    /// </summary>
    ValleDor.IList_IIsmNode_ ValleDor.IIsmPipingSupport.NodesInOrder {
      get { return mIIsmPipingVStopSupport.NodesInOrder == null ? null : new CIList_IIsmNode_(mIIsmPipingVStopSupport.NodesInOrder); }
    }
    public CalteRio.INullableDouble PipeDiameter {
      get { return mPipeDiameter; }
    }
    /// <summary>
    /// RAxis, SAxis and TAxis have no setter on this interface. SetRAxisSAxis is the member shown
    /// that takes axis values, and it takes R and S together.
    /// </summary>
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.RAxis {
      get { return mIIsmPipingVStopSupport.RAxis == null ? null : new CIIsmPoint3D(mIIsmPipingVStopSupport.RAxis); }
    }
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.SAxis {
      get { return mIIsmPipingVStopSupport.SAxis == null ? null : new CIIsmPoint3D(mIIsmPipingVStopSupport.SAxis); }
    }
    ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.TAxis {
      get { return mIIsmPipingVStopSupport.TAxis == null ? null : new CIIsmPoint3D(mIIsmPipingVStopSupport.TAxis); }
    }
    /// <summary>
    /// PipingLine and Material follow the same pattern: each read wraps the result and keeps null
    /// as null, and each write unwraps value before assigning it.
    /// </summary>
    ValleDor.IIsmPipingLine ValleDor.IIsmPipingMember.PipingLine {
      get { return mIIsmPipingVStopSupport.PipingLine == null ? null : new CIIsmPipingLine(mIIsmPipingVStopSupport.PipingLine); }
      set { mIIsmPipingVStopSupport.PipingLine = value.GetInterface(); }
    }
    ValleDor.IIsmPipingMemberMaterial ValleDor.IIsmPipingMember.Material {
      get { return mIIsmPipingVStopSupport.Material == null ? null : new CIIsmPipingMemberMaterial(mIIsmPipingVStopSupport.Material); }
      set { mIIsmPipingVStopSupport.Material = value.GetInterface(); }
    }
    /// <summary>
    /// Nodes, NodeConnectedMembers and Loads are read-only, and each read builds a fresh list
    /// adapter.
    /// </summary>
    ValleDor.IList_IIsmNode_ ValleDor.IIsmMember.Nodes {
      get { return mIIsmPipingVStopSupport.Nodes == null ? null : new CIList_IIsmNode_(mIIsmPipingVStopSupport.Nodes); }
    }
    ValleDor.IList_IIsmMember_ ValleDor.IIsmMember.NodeConnectedMembers {
      get { return mIIsmPipingVStopSupport.NodeConnectedMembers == null ? null : new CIList_IIsmMember_(mIIsmPipingVStopSupport.NodeConnectedMembers); }
    }
    ValleDor.IList_IIsmMemberLoad_ ValleDor.IIsmMember.Loads {
      get { return mIIsmPipingVStopSupport.Loads == null ? null : new CIList_IIsmMemberLoad_(mIIsmPipingVStopSupport.Loads); }
    }
    /// <summary>
    /// Same stored-adapter pattern as the other nullable properties.
    /// </summary>
    public INullableIsmLoadResistance LoadResistance {
      get { return mLoadResistance; }
    }
    /// <summary>
    /// Story is the only settable member on IIsmMember. The setter unwraps the ValleDor story to
    /// its API object.
    /// </summary>
    ValleDor.IIsmStory ValleDor.IIsmMember.Story {
      get { return mIIsmPipingVStopSupport.Story == null ? null : new CIIsmStory(mIIsmPipingVStopSupport.Story); }
      set { mIIsmPipingVStopSupport.Story = value.GetInterface(); }
    }
    /// <summary>
    /// Id, ShortId and IsValid have no setters, so these values can be read but not assigned
    /// through this class.
    /// </summary>
    public string Id {
      get { return mIIsmPipingVStopSupport.Id; }
    }
    public string ShortId {
      get { return mIIsmPipingVStopSupport.ShortId; }
    }
    public bool IsValid {
      get { return mIIsmPipingVStopSupport.IsValid; }
    }
    ValleDor.IIsmModel ValleDor.IIsmObject.Model {
      get { return mIIsmPipingVStopSupport.Model == null ? null : new CIIsmModel(mIIsmPipingVStopSupport.Model); }
    }
    /// <summary>
    /// The API value is cast explicitly to IsmObjectType and passed through without any mapping.
    /// </summary>
    Bentley.Structural.Ism.Api_7_0.IsmObjectType ValleDor.IIsmObject.IsmType {
      get { return (Bentley.Structural.Ism.Api_7_0.IsmObjectType)mIIsmPipingVStopSupport.IsmType; }
    }
    public string Name {
      get { return mIIsmPipingVStopSupport.Name; }
      set { mIIsmPipingVStopSupport.Name = value; }
    }
    public bool IsSubObject {
      get { return mIIsmPipingVStopSupport.IsSubObject; }
    }
    ValleDor.IIsmObject ValleDor.IIsmObject.ShadowObject {
      get { return mIIsmPipingVStopSupport.ShadowObject == null ? null : new CIIsmObject(mIIsmPipingVStopSupport.ShadowObject); }
    }
    ValleDor.IList_IIsmSubStructure_ ValleDor.IIsmObject.AssignedToSubStructures {
      get { return mIIsmPipingVStopSupport.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(mIIsmPipingVStopSupport.AssignedToSubStructures); }
    }
    /// <summary>
    /// Public typed accessor that returns the wrapped object. The forwarding calls in this class
    /// use the same GetInterface pattern on their ValleDor arguments to reach the API objects.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport GetInterface() {
      return mIIsmPipingVStopSupport;
    }
    /// <summary>
    /// Both axes are unwrapped and passed in a single call, with R first and S second.
    /// </summary>
    void ValleDor.IIsmPipingSupport.SetRAxisSAxis(ValleDor.IIsmPoint3D rAxis, ValleDor.IIsmPoint3D sAxis) {
      mIIsmPipingVStopSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
    }
    /// <summary>
    /// The tolerance is passed unchanged, and the API's boolean result is returned as is.
    /// </summary>
    bool ValleDor.IIsmPipingSupport.CopyShadowId(double tolerance) {
      return mIIsmPipingVStopSupport.CopyShadowId(tolerance);
    }
    bool ValleDor.IIsmMember.IsNodeConnectedTo(ValleDor.IIsmMember member) {
      return mIIsmPipingVStopSupport.IsNodeConnectedTo(member.GetInterface());
    }
    bool ValleDor.IIsmMember.TouchesStory(ValleDor.IIsmStory story) {
      return mIIsmPipingVStopSupport.TouchesStory(story.GetInterface());
    }
    bool ValleDor.IIsmMember.TouchesOrOnStory(ValleDor.IIsmStory story) {
      return mIIsmPipingVStopSupport.TouchesOrOnStory(story.GetInterface());
    }
    /// <summary>
    /// Wraps the API's story list in a new CIList_IIsmStory_ on each call.
    /// </summary>
    ValleDor.IList_IIsmStory_ ValleDor.IIsmMember.StoriesTouched() {
      return new CIList_IIsmStory_(mIIsmPipingVStopSupport.StoriesTouched());
    }
    ValleDor.IList_IIsmStory_ ValleDor.IIsmMember.StoriesTouchedOrOn() {
      return new CIList_IIsmStory_(mIIsmPipingVStopSupport.StoriesTouchedOrOn());
    }
    void ValleDor.IIsmObject.RemoveFromModel() {
      mIIsmPipingVStopSupport.RemoveFromModel();
    }
    string ValleDor.IIsmObject.ErrorReportingTag(bool longTag) {
      return mIIsmPipingVStopSupport.ErrorReportingTag(longTag);
    }
    bool ValleDor.IIsmObject.CopyShadowProperty(string propertyName) {
      return mIIsmPipingVStopSupport.CopyShadowProperty(propertyName);
    }
    bool ValleDor.IIsmObject.CopyAllShadowProperties() {
      return mIIsmPipingVStopSupport.CopyAllShadowProperties();
    }
    bool ValleDor.IIsmObject.SupportsCommand(string command) {
      return mIIsmPipingVStopSupport.SupportsCommand(command);
    }
    /// <summary>
    /// parameters is unwrapped to its API array. The API's return value is handed back as a plain
    /// object, without being wrapped in a ValleDor adapter.
    /// </summary>
    object ValleDor.IIsmObject.Command(string command, CalteRio.Object_Array parameters) {
      return mIIsmPipingVStopSupport.Command(command, parameters.GetInterface());
    }
    bool ValleDor.IIsmObject.EquivalentTo(ValleDor.IIsmObject otherObject) {
      return mIIsmPipingVStopSupport.EquivalentTo(otherObject.GetInterface());
    }
    string ValleDor.IIsmObject.DifferencesFrom(ValleDor.IIsmObject otherObject) {
      return mIIsmPipingVStopSupport.DifferencesFrom(otherObject.GetInterface());
    }
    ValleDor.IList_IIsmStandardsError_ ValleDor.IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks) {
      // skipChecks is unwrapped and then cast to IEnumerable<string>. An unwrapped object of any
      // other type would raise InvalidCastException at this cast. The returned error list is
      // wrapped in a new adapter.
      return new CIList_IIsmStandardsError_(mIIsmPipingVStopSupport.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
    }
    void ValleDor.IIsmObject.AssignToSubStructure(ValleDor.IIsmSubStructure subStructure) {
      mIIsmPipingVStopSupport.AssignToSubStructure(subStructure.GetInterface());
    }
    void ValleDor.IIsmObject.RemoveFromSubStructure(ValleDor.IIsmSubStructure subStructure) {
      mIIsmPipingVStopSupport.RemoveFromSubStructure(subStructure.GetInterface());
    }
    /// <summary>
    /// Property values cross this layer unwrapped in both directions: GetProperty returns the API's
    /// object as is, and SetProperty passes value through unchanged.
    /// </summary>
    object ValleDor.IIsmPropertyHolder.GetProperty(string propertyName) {
      return mIIsmPipingVStopSupport.GetProperty(propertyName);
    }
    object ValleDor.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) {
      return mIIsmPipingVStopSupport.GetPropertyOrDefault(propertyName, defaultValue);
    }
    void ValleDor.IIsmPropertyHolder.SetProperty(string propertyName, object value) {
      mIIsmPipingVStopSupport.SetProperty(propertyName, value);
    }
    bool ValleDor.IIsmPropertyHolder.IsPropertySupported(string propertyName) {
      return mIIsmPipingVStopSupport.IsPropertySupported(propertyName);
    }
    bool ValleDor.IIsmPropertyHolder.IsPropertyDefined(string propertyName) {
      return mIIsmPipingVStopSupport.IsPropertyDefined(propertyName);
    }
    void ValleDor.IIsmPropertyHolder.ClearProperty(string propertyName) {
      mIIsmPipingVStopSupport.ClearProperty(propertyName);
    }
    /// <summary>
    /// This method tests the result for null before wrapping it, so a property with no info gives
    /// null rather than an adapter around null.
    /// </summary>
    ValleDor.IIsmPropertyInfo ValleDor.IIsmPropertyHolder.GetPropertyInfo(string propertyName) {
      var result = mIIsmPipingVStopSupport.GetPropertyInfo(propertyName);
      return result == null ? null : new CIIsmPropertyInfo(result);
    }
    /// <summary>
    /// Each call wraps the returned string list in a new CalteRio CIList_string_.
    /// </summary>
    CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.SupportedProperties() {
      return new CalteRio.CIList_string_(mIIsmPipingVStopSupport.SupportedProperties());
    }
    CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedProperties() {
      return new CalteRio.CIList_string_(mIIsmPipingVStopSupport.DefinedProperties());
    }
    string ValleDor.IIsmPropertyHolder.GetUserValueString(string propertyName) {
      return mIIsmPipingVStopSupport.GetUserValueString(propertyName);
    }
    void ValleDor.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {
      mIIsmPipingVStopSupport.SetUserValueString(propertyName, userValue);
    }
    string ValleDor.IIsmPropertyHolder.GetCustomProperty(string propertyName) {
      return mIIsmPipingVStopSupport.GetCustomProperty(propertyName);
    }
    void ValleDor.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {
      mIIsmPipingVStopSupport.SetCustomProperty(propertyName, value);
    }
    void ValleDor.IIsmPropertyHolder.ClearCustomProperty(string propertyName) {
      mIIsmPipingVStopSupport.ClearCustomProperty(propertyName);
    }
    void ValleDor.IIsmPropertyHolder.ClearAllCustomProperties() {
      mIIsmPipingVStopSupport.ClearAllCustomProperties();
    }
    CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedCustomProperties() {
      return new CalteRio.CIList_string_(mIIsmPipingVStopSupport.DefinedCustomProperties());
    }
    /// <summary>
    /// propertiesToKeep is unwrapped with GetInterface before the call.
    /// </summary>
    void ValleDor.IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep) {
      mIIsmPipingVStopSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }
    /// <summary>
    /// Each base-interface GetInterface returns the same wrapped object, upcast. The upcasts
    /// compile because the API V-stop support type converts implicitly to each of these API
    /// interfaces. As a result, callers get one instance whichever interface they unwrap through.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport ValleDor.IIsmPipingSupport.GetInterface() {
      return mIIsmPipingVStopSupport;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmPipingMember ValleDor.IIsmPipingMember.GetInterface() {
      return mIIsmPipingVStopSupport;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmMember ValleDor.IIsmMember.GetInterface() {
      return mIIsmPipingVStopSupport;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmObject ValleDor.IIsmObject.GetInterface() {
      return mIIsmPipingVStopSupport;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder ValleDor.IIsmPropertyHolder.GetInterface() {
      return mIIsmPipingVStopSupport;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject() {
      return mIIsmPipingVStopSupport;
    }
  }
}
