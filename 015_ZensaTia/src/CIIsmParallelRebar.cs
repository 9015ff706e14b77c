/*
 * Adapts one parallel rebar object from the underlying structural library to the ZensaTia and
 * WellaNor interfaces by forwarding every member to the single object held in mIIsmParallelRebar.
 * Object results such as curves, points, hook axes, materials and lists come back wrapped in new
 * ZensaTia or WellaNor adapters, and most of these getters hand back null when the library returns
 * null. Wrapper arguments take the reverse path: they are unwrapped with GetInterface before the
 * library call. Nullable scalar values are exposed through adapter objects built once in the
 * constructor, while the Calculate methods turn an empty System.Nullable into a null reference.
 */
namespace ZensaTia
{
  
  /// <summary>
  /// Marked ComVisible(false), so it is hidden from COM. It holds no state beyond the wrapped
  /// library object and the adapters built from it, so every read and write reaches the library
  /// object at the time of the call.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmParallelRebar:
    ITypeCast,
    IIsmParallelRebar,
    IIsmRebar,
    IIsmSubObject,
    IIsmObject,
    IIsmPropertyHolder
  {
    /// <summary>
    /// Set once in the constructor and never reassigned. Its library type converts implicitly to
    /// the library's IIsmRebar, IIsmSubObject, IIsmObject and IIsmPropertyHolder, which is why the
    /// GetInterface overloads below can return it without a cast.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar mIIsmParallelRebar;

    /// <summary>
    /// Stores the library object first, then builds the twelve nullable-value adapters, each handed
    /// the same library object. The argument is not checked for null here; whatever is passed is
    /// stored and given to every adapter.
    /// </summary>
    public CIIsmParallelRebar(Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar IIsmParallelRebar)
    {
      mIIsmParallelRebar= IIsmParallelRebar;
      // Because the adapters are created only here, BarCount and the other adapter-backed
      // properties return the same instance on every read for the life of this wrapper.
      mBarCount= new CIIsmParallelRebar_BarCount(IIsmParallelRebar);
      mAutoBarCount= new CIIsmParallelRebar_AutoBarCount(IIsmParallelRebar);
      mAutoDetailedLength= new CIIsmParallelRebar_AutoDetailedLength(IIsmParallelRebar);
      mAutoLayoutLength= new CIIsmParallelRebar_AutoLayoutLength(IIsmParallelRebar);
      mAutoGroupBarWeight= new CIIsmParallelRebar_AutoGroupBarWeight(IIsmParallelRebar);
      mCustomStartHookRadius= new CIIsmParallelRebar_CustomStartHookRadius(IIsmParallelRebar);
      mCustomEndHookRadius= new CIIsmParallelRebar_CustomEndHookRadius(IIsmParallelRebar);
      mCustomStartHookExtension= new CIIsmParallelRebar_CustomStartHookExtension(IIsmParallelRebar);
      mCustomEndHookExtension= new CIIsmParallelRebar_CustomEndHookExtension(IIsmParallelRebar);
      mUse= new CIIsmParallelRebar_Use(IIsmParallelRebar);
      mStartHook= new CIIsmParallelRebar_StartHook(IIsmParallelRebar);
      mEndHook= new CIIsmParallelRebar_EndHook(IIsmParallelRebar);
    }
  
    /// <summary>
    /// Each read builds a new CIList_IIsmPoint2D_ around the library list, so two reads give two
    /// distinct wrapper objects even when the list behind them is the same; reference comparison of
    /// results is not meaningful. There is no setter.
    /// </summary>
    IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions
    {
      get
      {
        // A null list from the library maps to a null reference rather than to an empty wrapper,
        // so callers must test for null before use.
        if (mIIsmParallelRebar.BarPositions!= null)
           return new ZensaTia.CIList_IIsmPoint2D_(mIIsmParallelRebar.BarPositions);
        else
          return null;
      }
    }
    
    /// <summary>
    /// The getter creates a new CIIsmCurve3D on every read, and a null path stays null.
    /// </summary>
    IIsmCurve3D IIsmParallelRebar.LayoutPath
    {
      get
      {
        if (mIIsmParallelRebar.LayoutPath== null)
           return null;
        else
          return new ZensaTia.CIIsmCurve3D(mIIsmParallelRebar.LayoutPath);
      }
      set
      {
         // GetInterface is called on value directly, so value must be non-null; passing null
         // throws NullReferenceException before the library is reached.
         mIIsmParallelRebar.LayoutPath= value.GetInterface() ;
      }
    }
    
    /// <summary>
    /// Same pattern as LayoutPath: a new CIIsmPoint3D for each read, and null passes through as
    /// null.
    /// </summary>
    IIsmPoint3D IIsmParallelRebar.TAxis
    {
      get
      {
        if (mIIsmParallelRebar.TAxis== null)
           return null;
        else
          return new ZensaTia.CIIsmPoint3D(mIIsmParallelRebar.TAxis);
      }
      set
      {
         // As with LayoutPath, the assigned value must be non-null, because it is unwrapped with
         // GetInterface.
         mIIsmParallelRebar.TAxis= value.GetInterface() ;
      }
    }
    
    
    /// <summary>
    /// Built in the constructor from the library object and exposed as WellaNor.INullableInt by
    /// BarCount.
    /// </summary>
    private CIIsmParallelRebar_BarCount mBarCount;
    
    /// <summary>
    /// There is no setter, so the reference callers receive cannot be replaced; it is always the
    /// adapter created in the constructor.
    /// </summary>
    public WellaNor.INullableInt BarCount
    {
      get
      {
        return mBarCount;
      }
    }
    
    
    /// <summary>
    /// Each read wraps the library list of start hook directions in a new WellaNor.CIList_double_;
    /// null maps to null. The setter unwraps value and so needs it to be non-null.
    /// </summary>
    WellaNor.IList_double_ IIsmParallelRebar.StartHookDirections
    {
      get
      {
        if (mIIsmParallelRebar.StartHookDirections!= null)
           return new WellaNor.CIList_double_(mIIsmParallelRebar.StartHookDirections);
        else
          return null;
      }
      set
      {
         mIIsmParallelRebar.StartHookDirections= value.GetInterface() ;
      }
    }
    
    /// <summary>
    /// Mirrors StartHookDirections for the end hook: a new wrapper on each read, null for null, and
    /// a non-null value required on assignment.
    /// </summary>
    WellaNor.IList_double_ IIsmParallelRebar.EndHookDirections
    {
      get
      {
        if (mIIsmParallelRebar.EndHookDirections!= null)
           return new WellaNor.CIList_double_(mIIsmParallelRebar.EndHookDirections);
        else
          return null;
      }
      set
      {
         mIIsmParallelRebar.EndHookDirections= value.GetInterface() ;
      }
    }
    
    /// <summary>
    /// The four hook-axes properties differ only in which library property they read. Each is
    /// read-only and wraps a non-null result in a new CIIsmRebarHookAxes.
    /// </summary>
    IIsmRebarHookAxes IIsmParallelRebar.StartHookLocalAxes
    {
      get
      {
        if (mIIsmParallelRebar.StartHookLocalAxes== null)
           return null;
        else
          return new ZensaTia.CIIsmRebarHookAxes(mIIsmParallelRebar.StartHookLocalAxes);
      }
    }
    
    IIsmRebarHookAxes IIsmParallelRebar.EndHookLocalAxes
    {
      get
      {
        if (mIIsmParallelRebar.EndHookLocalAxes== null)
           return null;
        else
          return new ZensaTia.CIIsmRebarHookAxes(mIIsmParallelRebar.EndHookLocalAxes);
      }
    }
    
    IIsmRebarHookAxes IIsmParallelRebar.StartHookGlobalAxes
    {
      get
      {
        if (mIIsmParallelRebar.StartHookGlobalAxes== null)
           return null;
        else
          return new ZensaTia.CIIsmRebarHookAxes(mIIsmParallelRebar.StartHookGlobalAxes);
      }
    }
    
    IIsmRebarHookAxes IIsmParallelRebar.EndHookGlobalAxes
    {
      get
      {
        if (mIIsmParallelRebar.EndHookGlobalAxes== null)
           return null;
        else
          return new ZensaTia.CIIsmRebarHookAxes(mIIsmParallelRebar.EndHookGlobalAxes);
      }
    }
    
    /// <summary>
    /// Like mBarCount, this and the three adapters that follow are fixed at construction and share
    /// the one library object.
    /// </summary>
    private CIIsmParallelRebar_AutoBarCount mAutoBarCount;
    
    public WellaNor.INullableInt AutoBarCount
    {
      get
      {
        return mAutoBarCount;
      }
    }
    
    private CIIsmParallelRebar_AutoDetailedLength mAutoDetailedLength;
    
    public WellaNor.INullableDouble AutoDetailedLength
    {
      get
      {
        return mAutoDetailedLength;
      }
    }
    
    private CIIsmParallelRebar_AutoLayoutLength mAutoLayoutLength;
    
    public WellaNor.INullableDouble AutoLayoutLength
    {
      get
      {
        return mAutoLayoutLength;
      }
    }
    
    private CIIsmParallelRebar_AutoGroupBarWeight mAutoGroupBarWeight;
    
    public WellaNor.INullableDouble AutoGroupBarWeight
    {
      get
      {
        return mAutoGroupBarWeight;
      }
    }
    
    /// <summary>
    /// The cast to the library IIsmRebar is an upcast that always succeeds; it only selects the
    /// member declared on the base interface. Reads wrap a non-null list in a new CIList_double_,
    /// and assignment unwraps value, which must be non-null.
    /// </summary>
    WellaNor.IList_double_ IIsmRebar.CustomBendRadii
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).CustomBendRadii!= null)
           return new WellaNor.CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).CustomBendRadii);
        else
          return null;
      }
      set
      {
         ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).CustomBendRadii= value.GetInterface() ;
      }
    }
    
    /// <summary>
    /// The four custom hook radius and extension adapters follow the same construct-once,
    /// return-same-instance pattern as mBarCount.
    /// </summary>
    private CIIsmParallelRebar_CustomStartHookRadius mCustomStartHookRadius;
    
    public WellaNor.INullableDouble CustomStartHookRadius
    {
      get
      {
        return mCustomStartHookRadius;
      }
    }
    
    private CIIsmParallelRebar_CustomEndHookRadius mCustomEndHookRadius;
    
    public WellaNor.INullableDouble CustomEndHookRadius
    {
      get
      {
        return mCustomEndHookRadius;
      }
    }
    
    private CIIsmParallelRebar_CustomStartHookExtension mCustomStartHookExtension;
    
    public WellaNor.INullableDouble CustomStartHookExtension
    {
      get
      {
        return mCustomStartHookExtension;
      }
    }
    
    private CIIsmParallelRebar_CustomEndHookExtension mCustomEndHookExtension;
    
    public WellaNor.INullableDouble CustomEndHookExtension
    {
      get
      {
        return mCustomEndHookExtension;
      }
    }
    
    /// <summary>
    /// Material is reached through the base IIsmRebar cast. Reads wrap a non-null result in a new
    /// CIIsmRebarMaterial, and assignment requires a non-null value because it is unwrapped.
    /// </summary>
    IIsmRebarMaterial IIsmRebar.Material
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Material== null)
           return null;
        else
          return new ZensaTia.CIIsmRebarMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Material);
      }
      set
      {
         ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Material= value.GetInterface() ;
      }
    }
    
    /// <summary>
    /// Typed as INullableIsmRebarUse rather than a WellaNor nullable, but like the other adapters
    /// it is built once from the library object.
    /// </summary>
    private CIIsmParallelRebar_Use mUse;
    
    public INullableIsmRebarUse Use
    {
      get
      {
        return mUse;
      }
    }
    
    /// <summary>
    /// Same read and write rules as Material, with the result wrapped in a new CIIsmRebarCage.
    /// </summary>
    IIsmRebarCage IIsmRebar.Cage
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Cage== null)
           return null;
        else
          return new ZensaTia.CIIsmRebarCage(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Cage);
      }
      set
      {
         ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Cage= value.GetInterface() ;
      }
    }
    
    /// <summary>
    /// Read-only here; the list can be changed through AddMember and RemoveMember, which pass
    /// unwrapped members to the library.
    /// </summary>
    IList_IIsmSpanningMember_ IIsmRebar.Members
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Members!= null)
           return new ZensaTia.CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).Members);
        else
          return null;
      }
    }
    
    /// <summary>
    /// The start and end hook adapters are typed INullableIsmRebarHook and fixed at construction.
    /// </summary>
    private CIIsmParallelRebar_StartHook mStartHook;
    
    public INullableIsmRebarHook StartHook
    {
      get
      {
        return mStartHook;
      }
    }
    
    private CIIsmParallelRebar_EndHook mEndHook;
    
    public INullableIsmRebarHook EndHook
    {
      get
      {
        return mEndHook;
      }
    }
    
    
    /// <summary>
    /// Id, ShortId, IsValid and IsSubObject are read from the library on every access with no
    /// caching, so they show the library object's state at the moment of the call.
    /// </summary>
    public string Id
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).Id;
      }
    }
    
    public string ShortId
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).ShortId;
      }
    }
    
    public bool IsValid
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).IsValid;
      }
    }
    
    /// <summary>
    /// A non-null model is wrapped in a new CIIsmModel on each read.
    /// </summary>
    IIsmModel IIsmObject.Model
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).Model== null)
           return null;
        else
          return new ZensaTia.CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).Model);
      }
    }
    
    IsmObjectType IIsmObject.IsmType
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).IsmType;
      }
    }
    
    /// <summary>
    /// Strings need no unwrapping, so the setter passes value to the library unchanged, null
    /// included.
    /// </summary>
    public string Name
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).Name;
      }
      set
      {
         ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).Name= value ;
      }
    }
    
    public bool IsSubObject
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).IsSubObject;
      }
    }
    
    /// <summary>
    /// The shadow is wrapped in the general CIIsmObject rather than in CIIsmParallelRebar, whatever
    /// its library type.
    /// </summary>
    IIsmObject IIsmObject.ShadowObject
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).ShadowObject== null)
           return null;
        else
          return new ZensaTia.CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).ShadowObject);
      }
    }
    
    /// <summary>
    /// A non-null list is wrapped in a new CIList_IIsmSubStructure_. Membership is changed through
    /// AssignToSubStructure and RemoveFromSubStructure.
    /// </summary>
    IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).AssignedToSubStructures!= null)
           return new ZensaTia.CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).AssignedToSubStructures);
        else
          return null;
      }
    }
    
    
    /// <summary>
    /// Returns the wrapped library object itself rather than a copy. The explicit overloads near
    /// the end of the class return this same reference under other interface types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar GetInterface() 
    {
      return mIIsmParallelRebar;
    }
    
    
    /// <summary>
    /// Each of the following operations forwards directly to the library object, with no checks or
    /// conversions of its own.
    /// </summary>
    void IIsmParallelRebar.PutInStandardForm()
    {
      mIIsmParallelRebar.PutInStandardForm();
    }
    
    /// <summary>
    /// The bool result comes straight from the library, and this wrapper adds no meaning of its own
    /// to it.
    /// </summary>
    bool IIsmParallelRebar.FlipLayoutPath()
    {
      return mIIsmParallelRebar.FlipLayoutPath();
    }
    
    bool IIsmParallelRebar.FlipTAxis()
    {
      return mIIsmParallelRebar.FlipTAxis();
    }
    
    void IIsmParallelRebar.SetStartHookDirectionsInward()
    {
      mIIsmParallelRebar.SetStartHookDirectionsInward();
    }
    
    void IIsmParallelRebar.SetStartHookDirectionsOutward()
    {
      mIIsmParallelRebar.SetStartHookDirectionsOutward();
    }
    
    void IIsmParallelRebar.SetEndHookDirectionsInward()
    {
      mIIsmParallelRebar.SetEndHookDirectionsInward();
    }
    
    void IIsmParallelRebar.SetEndHookDirectionsOutward()
    {
      mIIsmParallelRebar.SetEndHookDirectionsOutward();
    }
    
    /// <summary>
    /// The direction is passed to the library unchanged.
    /// </summary>
    void IIsmParallelRebar.SetUniformStartHookDirection(double direction)
    {
      mIIsmParallelRebar.SetUniformStartHookDirection(direction);
    }
    
    void IIsmParallelRebar.SetUniformEndHookDirection(double direction)
    {
      mIIsmParallelRebar.SetUniformEndHookDirection(direction);
    }
    
    /// <summary>
    /// Turns the library's System.Nullable&lt;int&gt; into a WellaNor wrapper or into null. For
    /// example, a library result of 12 gives a new CINullableInt holding 12, while a result with no
    /// value gives a null reference, so callers must null-check the result.
    /// </summary>
    WellaNor.INullableInt IIsmParallelRebar.CalculateBarCount()
    {
      System.Nullable<int> TempOutS_;
      TempOutS_= mIIsmParallelRebar.CalculateBarCount();
      if (!TempOutS_.HasValue)
        return null;
      else
        return new WellaNor.CINullableInt(TempOutS_);
    }
    
    /// <summary>
    /// Same conversion as CalculateBarCount, but for a double: a value gives a new
    /// CINullableDouble, and no value gives null.
    /// </summary>
    WellaNor.INullableDouble IIsmParallelRebar.CalculateDetailedLength()
    {
      System.Nullable<double> TempOutS_;
      TempOutS_= mIIsmParallelRebar.CalculateDetailedLength();
      if (!TempOutS_.HasValue)
        return null;
      else
        return new WellaNor.CINullableDouble(TempOutS_);
    }
    
    WellaNor.INullableDouble IIsmParallelRebar.CalculateLayoutLength()
    {
      System.Nullable<double> TempOutS_;
      TempOutS_= mIIsmParallelRebar.CalculateLayoutLength();
      if (!TempOutS_.HasValue)
        return null;
      else
        return new WellaNor.CINullableDouble(TempOutS_);
    }
    
    WellaNor.INullableDouble IIsmParallelRebar.CalculateGroupBarWeight()
    {
      System.Nullable<double> TempOutS_;
      TempOutS_= mIIsmParallelRebar.CalculateGroupBarWeight();
      if (!TempOutS_.HasValue)
        return null;
      else
        return new WellaNor.CINullableDouble(TempOutS_);
    }
    
    /// <summary>
    /// The three tolerances are passed to the library in the same order they are received.
    /// </summary>
    bool IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
    {
      return mIIsmParallelRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
    }
    
    bool IIsmParallelRebar.CopyShadowDimensions(double tolerance)
    {
      return mIIsmParallelRebar.CopyShadowDimensions(tolerance);
    }
    
    /// <summary>
    /// The member is unwrapped before the call, so a null member throws NullReferenceException; the
    /// bool result is the library's.
    /// </summary>
    bool IIsmRebar.AddMember(IIsmSpanningMember member)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).AddMember(member.GetInterface());
    }
    
    bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(mIIsmParallelRebar)).RemoveMember(member.GetInterface());
    }
    
    /// <summary>
    /// This wrapper keeps its reference to the library object afterwards, and later calls still
    /// forward to that object.
    /// </summary>
    void IIsmObject.RemoveFromModel()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).RemoveFromModel();
    }
    
    string IIsmObject.ErrorReportingTag(bool longTag)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).ErrorReportingTag(longTag);
    }
    
    bool IIsmObject.CopyShadowProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).CopyShadowProperty(propertyName);
    }
    
    bool IIsmObject.CopyAllShadowProperties()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).CopyAllShadowProperties();
    }
    
    bool IIsmObject.SupportsCommand(string command)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).SupportsCommand(command);
    }
    
    /// <summary>
    /// The parameters array is unwrapped before the call, but the result comes back as the
    /// library's raw object, not converted to a ZensaTia wrapper.
    /// </summary>
    object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).Command(command, parameters.GetInterface());
    }
    
    /// <summary>
    /// The comparison runs on the library objects: otherObject is unwrapped through
    /// IIsmObject.GetInterface, so two wrappers around equivalent library objects compare as the
    /// library decides. A null argument throws NullReferenceException.
    /// </summary>
    bool IIsmObject.EquivalentTo(IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).EquivalentTo(otherObject.GetInterface());
    }
    
    string IIsmObject.DifferencesFrom(IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).DifferencesFrom(otherObject.GetInterface());
    }
    
    /// <summary>
    /// skipChecks is unwrapped and its result cast to IEnumerable&lt;string&gt;, so it must be
    /// non-null. The returned list is always wrapped in a new CIList_IIsmStandardsError_, without a
    /// null test.
    /// </summary>
    IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
    {
      return new ZensaTia.CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
    }
    
    void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).AssignToSubStructure(subStructure.GetInterface());
    }
    
    void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmParallelRebar)).RemoveFromSubStructure(subStructure.GetInterface());
    }
    
    /// <summary>
    /// Property values come back as raw library objects; nothing here converts them to ZensaTia
    /// wrappers.
    /// </summary>
    object IIsmPropertyHolder.GetProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).GetProperty(propertyName);
    }
    
    /// <summary>
    /// defaultValue is passed through as given, not unwrapped, so whatever object the caller
    /// supplies reaches the library unchanged.
    /// </summary>
    object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).GetPropertyOrDefault(propertyName, defaultValue);
    }
    
    /// <summary>
    /// value is not unwrapped either, so a ZensaTia wrapper passed here reaches the library as the
    /// wrapper object itself.
    /// </summary>
    void IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).SetProperty(propertyName, value);
    }
    
    bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).IsPropertySupported(propertyName);
    }
    
    bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).IsPropertyDefined(propertyName);
    }
    
    void IIsmPropertyHolder.ClearProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).ClearProperty(propertyName);
    }
    
    /// <summary>
    /// A null result maps to null; anything else is wrapped in a new CIIsmPropertyInfo.
    /// </summary>
    IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo TempOutS_;
      TempOutS_= ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).GetPropertyInfo(propertyName);
      if (TempOutS_== null)
        return null;
      else
        return new ZensaTia.CIIsmPropertyInfo(TempOutS_);
    }
    
    /// <summary>
    /// SupportedProperties, DefinedProperties and DefinedCustomProperties always wrap the library
    /// result in a new CIList_string_ and do not test it for null first.
    /// </summary>
    WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).SupportedProperties());
    }
    
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).DefinedProperties());
    }
    
    string IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).GetUserValueString(propertyName);
    }
    
    void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).SetUserValueString(propertyName, userValue);
    }
    
    string IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).GetCustomProperty(propertyName);
    }
    
    void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).SetCustomProperty(propertyName, value);
    }
    
    void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).ClearCustomProperty(propertyName);
    }
    
    void IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).ClearAllCustomProperties();
    }
    
    WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).DefinedCustomProperties());
    }
    
    /// <summary>
    /// The list is unwrapped before the call, so propertiesToKeep must be non-null.
    /// </summary>
    void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmParallelRebar)).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }
    
    
    /// <summary>
    /// Which GetInterface overload runs depends on the static interface type the caller uses, but
    /// every overload returns the same library object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface() 
    {
      return mIIsmParallelRebar;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() 
    {
      return mIIsmParallelRebar;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() 
    {
      return mIIsmParallelRebar;
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() 
    {
      return mIIsmParallelRebar;
    }
    
    
    /// <summary>
    /// Returns the same reference as every GetInterface overload, typed as System.Object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public System.Object GetOriginalObject() 
    {
      return mIIsmParallelRebar;
    }
  }
}
