/*
 * Adapts one Api_7_0 IIsmPipingSpringSupport object to the ValleDor interface set, so callers work
 * with ValleDor and CalteRio types instead of the API types. The constructor stores the API object
 * once and builds one helper object per nullable-valued property, each bound to that same object;
 * those properties then return their helper cast to a nullable interface. String, bool and enum
 * properties pass straight through to the API object. Object-valued getters wrap the API result in
 * a new ValleDor wrapper on every call and return null when the API returns null, while setters
 * and method arguments are unwrapped with GetInterface before being handed down. All state lives
 * in the API object, so reads always reflect its current values.
 */
namespace ValleDor
{
  /// <summary>
  /// ComVisible(false) keeps this class out of COM type export, so COM clients cannot see it even
  /// though it is public; the same attribute on the GetInterface methods below repeats that
  /// exclusion at member level.
  /// </summary>
  [global::System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmPipingSpringSupport : global::ValleDor.ITypeCast, global::ValleDor.IIsmPipingSpringSupport, global::ValleDor.IIsmPipingSupport, global::ValleDor.IIsmPipingMember, global::ValleDor.IIsmMember, global::ValleDor.IIsmObject, global::ValleDor.IIsmPropertyHolder
  {
    /// <summary>
    /// The single wrapped API object that every member reads from and writes to; it is assigned
    /// only in the constructor and never replaced, so one wrapper always speaks for exactly one API
    /// object.
    /// </summary>
    private global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport mIIsmPipingSpringSupport;
    /// <summary>
    /// Each helper field is created once in the constructor and never reassigned, so the matching
    /// property returns the same helper instance on every read, unlike the object-valued getters
    /// further down that allocate a new wrapper per call.
    /// </summary>
    private global::ValleDor.CIIsmPipingSpringSupport_DesignMethod mDesignMethod;
    private global::ValleDor.CIIsmPipingSpringSupport_MaximumVerticalTravelRange mMaximumVerticalTravelRange;
    private global::ValleDor.CIIsmPipingSpringSupport_MovementDistance mMovementDistance;
    private global::ValleDor.CIIsmPipingSpringSupport_Load mLoad;
    private global::ValleDor.CIIsmPipingSpringSupport_LoadVariationRatio mLoadVariationRatio;
    private global::ValleDor.CIIsmPipingSpringSupport_Stiffness mStiffness;
    private global::ValleDor.CIIsmPipingSpringSupport_SpringType mSpringType;
    private global::ValleDor.CIIsmPipingSpringSupport_IsDesigned mIsDesigned;
    private global::ValleDor.CIIsmPipingSpringSupport_HangerCount mHangerCount;
    private global::ValleDor.CIIsmPipingSpringSupport_ComponentWeight mComponentWeight;
    private global::ValleDor.CIIsmPipingSpringSupport_IsConnectedToGround mIsConnectedToGround;
    private global::ValleDor.CIIsmPipingSpringSupport_PipeDiameter mPipeDiameter;
    private global::ValleDor.CIIsmPipingSpringSupport_LoadResistance mLoadResistance;

    /// <summary>
    /// The constructor does not check its argument; it stores it and hands the same reference to
    /// every helper, so all thirteen helpers and this wrapper share one underlying object.
    /// </summary>
    public CIIsmPipingSpringSupport(global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport IIsmPipingSpringSupport)
    {
      this.mIIsmPipingSpringSupport = IIsmPipingSpringSupport;
      // Helpers receive the constructor parameter rather than the field, but both hold the same
      // reference, so the order of these assignments has no effect on behaviour.
      this.mDesignMethod = new global::ValleDor.CIIsmPipingSpringSupport_DesignMethod(IIsmPipingSpringSupport);
      this.mMaximumVerticalTravelRange = new global::ValleDor.CIIsmPipingSpringSupport_MaximumVerticalTravelRange(IIsmPipingSpringSupport);
      this.mMovementDistance = new global::ValleDor.CIIsmPipingSpringSupport_MovementDistance(IIsmPipingSpringSupport);
      this.mLoad = new global::ValleDor.CIIsmPipingSpringSupport_Load(IIsmPipingSpringSupport);
      this.mLoadVariationRatio = new global::ValleDor.CIIsmPipingSpringSupport_LoadVariationRatio(IIsmPipingSpringSupport);
      this.mStiffness = new global::ValleDor.CIIsmPipingSpringSupport_Stiffness(IIsmPipingSpringSupport);
      this.mSpringType = new global::ValleDor.CIIsmPipingSpringSupport_SpringType(IIsmPipingSpringSupport);
      this.mIsDesigned = new global::ValleDor.CIIsmPipingSpringSupport_IsDesigned(IIsmPipingSpringSupport);
      this.mHangerCount = new global::ValleDor.CIIsmPipingSpringSupport_HangerCount(IIsmPipingSpringSupport);
      this.mComponentWeight = new global::ValleDor.CIIsmPipingSpringSupport_ComponentWeight(IIsmPipingSpringSupport);
      this.mIsConnectedToGround = new global::ValleDor.CIIsmPipingSpringSupport_IsConnectedToGround(IIsmPipingSpringSupport);
      this.mPipeDiameter = new global::ValleDor.CIIsmPipingSpringSupport_PipeDiameter(IIsmPipingSpringSupport);
      this.mLoadResistance = new global::ValleDor.CIIsmPipingSpringSupport_LoadResistance(IIsmPipingSpringSupport);
    }

    public global::ValleDor.INullableIsmPipingSpringSupportDesignMethod DesignMethod
    {
      get
      {
        // The explicit cast from the helper class to its interface is checked at run time; if the
        // helper type ever stopped implementing the interface, the read would throw
        // InvalidCastException instead of failing to compile.
        return (global::ValleDor.INullableIsmPipingSpringSupportDesignMethod) this.mDesignMethod;
      }
    }

    public global::CalteRio.INullableDouble MaximumVerticalTravelRange
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mMaximumVerticalTravelRange;
      }
    }

    public global::CalteRio.INullableDouble MovementDistance
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mMovementDistance;
      }
    }

    public global::CalteRio.INullableDouble Load
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mLoad;
      }
    }

    public global::CalteRio.INullableDouble LoadVariationRatio
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mLoadVariationRatio;
      }
    }

    public global::CalteRio.INullableDouble Stiffness
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mStiffness;
      }
    }

    /// <summary>
    /// No caching: each read and write goes directly to the API object, so a value changed
    /// elsewhere on that object is seen immediately.
    /// </summary>
    public string CatalogName
    {
      get
      {
        return this.mIIsmPipingSpringSupport.CatalogName;
      }
      set
      {
        this.mIIsmPipingSpringSupport.CatalogName = value;
      }
    }

    /// <summary>
    /// Although the field and property are named SpringType, the value is exposed through the
    /// piping-support hanger-type nullable interface, so callers must use that interface's members
    /// to read or clear it.
    /// </summary>
    public global::ValleDor.INullableIsmPipingSupportHangerType SpringType
    {
      get
      {
        return (global::ValleDor.INullableIsmPipingSupportHangerType) this.mSpringType;
      }
    }

    public global::CalteRio.INullableBool IsDesigned
    {
      get
      {
        return (global::CalteRio.INullableBool) this.mIsDesigned;
      }
    }

    public global::CalteRio.INullableInt HangerCount
    {
      get
      {
        return (global::CalteRio.INullableInt) this.mHangerCount;
      }
    }

    /// <summary>
    /// SpringSize and SpringFigure below are plain string pass-throughs like CatalogName; whatever
    /// the API stores, including null, is returned unchanged.
    /// </summary>
    public string SpringSize
    {
      get
      {
        return this.mIIsmPipingSpringSupport.SpringSize;
      }
      set
      {
        this.mIIsmPipingSpringSupport.SpringSize = value;
      }
    }

    public string SpringFigure
    {
      get
      {
        return this.mIIsmPipingSpringSupport.SpringFigure;
      }
      set
      {
        this.mIIsmPipingSpringSupport.SpringFigure = value;
      }
    }

    /// <summary>
    /// The cast selects the IIsmPipingSupport member on the API object, because Tag and
    /// AttachmentId are defined on that base interface rather than on the spring-support interface
    /// itself.
    /// </summary>
    public string Tag
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).Tag;
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).Tag = value;
      }
    }

    public string AttachmentId
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).AttachmentId;
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).AttachmentId = value;
      }
    }

    public global::CalteRio.INullableDouble ComponentWeight
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mComponentWeight;
      }
    }

    public global::CalteRio.INullableBool IsConnectedToGround
    {
      get
      {
        return (global::CalteRio.INullableBool) this.mIsConnectedToGround;
      }
    }

    /// <summary>
    /// Implemented explicitly, so StartPoint is reachable only through an IIsmPipingSupport
    /// reference, not through a variable typed as this class.
    /// </summary>
    global::ValleDor.IIsmPoint3D global::ValleDor.IIsmPipingSupport.StartPoint
    {
      get
      {
        // The API property is read twice, once for the null test and once to wrap it; each read
        // goes through the API, so the two reads are not cached together.
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).StartPoint == null)
          return (global::ValleDor.IIsmPoint3D) null;
        // A new CIIsmPoint3D is made per read, so two reads of StartPoint return different wrapper
        // instances and reference comparison between them is false.
        return (global::ValleDor.IIsmPoint3D) new global::ValleDor.CIIsmPoint3D(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).StartPoint);
      }
      // The setter unwraps the incoming point with GetInterface and stores the API-level point on
      // the wrapped object.
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).StartPoint = value.GetInterface();
      }
    }

    global::ValleDor.IIsmPoint3D global::ValleDor.IIsmPipingSupport.EndPoint
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).EndPoint == null)
          return (global::ValleDor.IIsmPoint3D) null;
        return (global::ValleDor.IIsmPoint3D) new global::ValleDor.CIIsmPoint3D(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).EndPoint);
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).EndPoint = value.GetInterface();
      }
    }

    /// <summary>
    /// Null handling is written the other way round from the point getters, but the result is the
    /// same: a fresh list wrapper when the API returns a list, null otherwise.
    /// </summary>
    global::ValleDor.IList_IIsmNode_ global::ValleDor.IIsmPipingSupport.NodesInOrder
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).NodesInOrder != null)
          return (global::ValleDor.IList_IIsmNode_) new global::ValleDor.CIList_IIsmNode_(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).NodesInOrder);
        return (global::ValleDor.IList_IIsmNode_) null;
      }
    }

    public global::CalteRio.INullableDouble PipeDiameter
    {
      get
      {
        return (global::CalteRio.INullableDouble) this.mPipeDiameter;
      }
    }

    /// <summary>
    /// The three axis getters have no setter; the only write path shown for the axes is
    /// SetRAxisSAxis, which takes the R and S axes together.
    /// </summary>
    global::ValleDor.IIsmPoint3D global::ValleDor.IIsmPipingSupport.RAxis
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).RAxis == null)
          return (global::ValleDor.IIsmPoint3D) null;
        return (global::ValleDor.IIsmPoint3D) new global::ValleDor.CIIsmPoint3D(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).RAxis);
      }
    }

    global::ValleDor.IIsmPoint3D global::ValleDor.IIsmPipingSupport.SAxis
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).SAxis == null)
          return (global::ValleDor.IIsmPoint3D) null;
        return (global::ValleDor.IIsmPoint3D) new global::ValleDor.CIIsmPoint3D(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).SAxis);
      }
    }

    global::ValleDor.IIsmPoint3D global::ValleDor.IIsmPipingSupport.TAxis
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).TAxis == null)
          return (global::ValleDor.IIsmPoint3D) null;
        return (global::ValleDor.IIsmPoint3D) new global::ValleDor.CIIsmPoint3D(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).TAxis);
      }
    }

    /// <summary>
    /// PipingLine and Material come from the IIsmPipingMember view of the API object and follow the
    /// same pattern: new wrapper per read, null passed through, and unwrap on set.
    /// </summary>
    global::ValleDor.IIsmPipingLine global::ValleDor.IIsmPipingMember.PipingLine
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) this.mIIsmPipingSpringSupport).PipingLine == null)
          return (global::ValleDor.IIsmPipingLine) null;
        return (global::ValleDor.IIsmPipingLine) new global::ValleDor.CIIsmPipingLine(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) this.mIIsmPipingSpringSupport).PipingLine);
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) this.mIIsmPipingSpringSupport).PipingLine = value.GetInterface();
      }
    }

    global::ValleDor.IIsmPipingMemberMaterial global::ValleDor.IIsmPipingMember.Material
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) this.mIIsmPipingSpringSupport).Material == null)
          return (global::ValleDor.IIsmPipingMemberMaterial) null;
        return (global::ValleDor.IIsmPipingMemberMaterial) new global::ValleDor.CIIsmPipingMemberMaterial(((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) this.mIIsmPipingSpringSupport).Material);
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember) this.mIIsmPipingSpringSupport).Material = value.GetInterface();
      }
    }

    /// <summary>
    /// Nodes is read from the IIsmMember view, separate from NodesInOrder on the piping-support
    /// view; each getter wraps its own API list.
    /// </summary>
    global::ValleDor.IList_IIsmNode_ global::ValleDor.IIsmMember.Nodes
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Nodes != null)
          return (global::ValleDor.IList_IIsmNode_) new global::ValleDor.CIList_IIsmNode_(((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Nodes);
        return (global::ValleDor.IList_IIsmNode_) null;
      }
    }

    global::ValleDor.IList_IIsmMember_ global::ValleDor.IIsmMember.NodeConnectedMembers
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).NodeConnectedMembers != null)
          return (global::ValleDor.IList_IIsmMember_) new global::ValleDor.CIList_IIsmMember_(((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).NodeConnectedMembers);
        return (global::ValleDor.IList_IIsmMember_) null;
      }
    }

    global::ValleDor.IList_IIsmMemberLoad_ global::ValleDor.IIsmMember.Loads
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Loads != null)
          return (global::ValleDor.IList_IIsmMemberLoad_) new global::ValleDor.CIList_IIsmMemberLoad_(((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Loads);
        return (global::ValleDor.IList_IIsmMemberLoad_) null;
      }
    }

    /// <summary>
    /// Returns the same LoadResistance helper instance on every read, bound to the wrapped object
    /// since construction.
    /// </summary>
    public global::ValleDor.INullableIsmLoadResistance LoadResistance
    {
      get
      {
        return (global::ValleDor.INullableIsmLoadResistance) this.mLoadResistance;
      }
    }

    /// <summary>
    /// Story follows the wrap-on-read, unwrap-on-write pattern, with a new CIIsmStory per read.
    /// </summary>
    global::ValleDor.IIsmStory global::ValleDor.IIsmMember.Story
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Story == null)
          return (global::ValleDor.IIsmStory) null;
        return (global::ValleDor.IIsmStory) new global::ValleDor.CIIsmStory(((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Story);
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).Story = value.GetInterface();
      }
    }

    /// <summary>
    /// Id and ShortId are read-only here; there is no setter on this wrapper for either.
    /// </summary>
    public string Id
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).Id;
      }
    }

    public string ShortId
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).ShortId;
      }
    }

    /// <summary>
    /// Read live from the API object on every access, so it can change between calls without this
    /// wrapper doing anything.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).IsValid;
      }
    }

    global::ValleDor.IIsmModel global::ValleDor.IIsmObject.Model
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).Model == null)
          return (global::ValleDor.IIsmModel) null;
        return (global::ValleDor.IIsmModel) new global::ValleDor.CIIsmModel(((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).Model);
      }
    }

    /// <summary>
    /// The API enum value is returned directly with no ValleDor wrapper or conversion.
    /// </summary>
    Bentley.Structural.Ism.Api_7_0.IsmObjectType global::ValleDor.IIsmObject.IsmType
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).IsmType;
      }
    }

    public string Name
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).Name;
      }
      set
      {
        ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).Name = value;
      }
    }

    public bool IsSubObject
    {
      get
      {
        return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).IsSubObject;
      }
    }

    /// <summary>
    /// The shadow is wrapped as a CIIsmObject regardless of the shadow's own type, and the caller
    /// receives only an IIsmObject reference.
    /// </summary>
    global::ValleDor.IIsmObject global::ValleDor.IIsmObject.ShadowObject
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).ShadowObject == null)
          return (global::ValleDor.IIsmObject) null;
        return (global::ValleDor.IIsmObject) new global::ValleDor.CIIsmObject(((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).ShadowObject);
      }
    }

    global::ValleDor.IList_IIsmSubStructure_ global::ValleDor.IIsmObject.AssignedToSubStructures
    {
      get
      {
        if (((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).AssignedToSubStructures != null)
          return (global::ValleDor.IList_IIsmSubStructure_) new global::ValleDor.CIList_IIsmSubStructure_(((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).AssignedToSubStructures);
        return (global::ValleDor.IList_IIsmSubStructure_) null;
      }
    }

    /// <summary>
    /// Returns the wrapped object typed as the spring-support API interface; the explicit
    /// GetInterface versions further down return this same reference typed as its base interfaces.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport GetInterface()
    {
      return this.mIIsmPipingSpringSupport;
    }

    /// <summary>
    /// Both points are unwrapped before the call, so the API receives its own point types in the
    /// order R then S.
    /// </summary>
    void global::ValleDor.IIsmPipingSupport.SetRAxisSAxis(global::ValleDor.IIsmPoint3D rAxis, global::ValleDor.IIsmPoint3D sAxis)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
    }

    /// <summary>
    /// The tolerance is passed through unchanged, and the API's result is returned as is.
    /// </summary>
    bool global::ValleDor.IIsmPipingSupport.CopyShadowId(double tolerance)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport) this.mIIsmPipingSpringSupport).CopyShadowId(tolerance);
    }

    /// <summary>
    /// The other member is unwrapped with GetInterface, so the comparison happens between API
    /// objects, not between ValleDor wrappers.
    /// </summary>
    bool global::ValleDor.IIsmMember.IsNodeConnectedTo(global::ValleDor.IIsmMember member)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).IsNodeConnectedTo(member.GetInterface());
    }

    bool global::ValleDor.IIsmMember.TouchesStory(global::ValleDor.IIsmStory story)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).TouchesStory(story.GetInterface());
    }

    bool global::ValleDor.IIsmMember.TouchesOrOnStory(global::ValleDor.IIsmStory story)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).TouchesOrOnStory(story.GetInterface());
    }

    /// <summary>
    /// The API's story list is wrapped in a new CIList_IIsmStory_ on each call; StoriesTouchedOrOn
    /// below does the same with its own API call.
    /// </summary>
    global::ValleDor.IList_IIsmStory_ global::ValleDor.IIsmMember.StoriesTouched()
    {
      return (global::ValleDor.IList_IIsmStory_) new global::ValleDor.CIList_IIsmStory_(((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).StoriesTouched());
    }

    global::ValleDor.IList_IIsmStory_ global::ValleDor.IIsmMember.StoriesTouchedOrOn()
    {
      return (global::ValleDor.IList_IIsmStory_) new global::ValleDor.CIList_IIsmStory_(((global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport).StoriesTouchedOrOn());
    }

    /// <summary>
    /// Only the API object is told to remove itself; this wrapper keeps its reference afterward,
    /// because nothing here clears the field.
    /// </summary>
    void global::ValleDor.IIsmObject.RemoveFromModel()
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).RemoveFromModel();
    }

    string global::ValleDor.IIsmObject.ErrorReportingTag(bool longTag)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).ErrorReportingTag(longTag);
    }

    bool global::ValleDor.IIsmObject.CopyShadowProperty(string propertyName)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).CopyShadowProperty(propertyName);
    }

    bool global::ValleDor.IIsmObject.CopyAllShadowProperties()
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).CopyAllShadowProperties();
    }

    bool global::ValleDor.IIsmObject.SupportsCommand(string command)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).SupportsCommand(command);
    }

    /// <summary>
    /// Parameters are unwrapped into the API's array type, while the return value is handed back as
    /// the raw object the API produced, not wrapped in a ValleDor type.
    /// </summary>
    object global::ValleDor.IIsmObject.Command(string command, global::CalteRio.Object_Array parameters)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).Command(command, parameters.GetInterface());
    }

    /// <summary>
    /// EquivalentTo and DifferencesFrom unwrap the other object through its IIsmObject
    /// GetInterface, so they compare the underlying API objects.
    /// </summary>
    bool global::ValleDor.IIsmObject.EquivalentTo(global::ValleDor.IIsmObject otherObject)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).EquivalentTo(otherObject.GetInterface());
    }

    string global::ValleDor.IIsmObject.DifferencesFrom(global::ValleDor.IIsmObject otherObject)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).DifferencesFrom(otherObject.GetInterface());
    }

    global::ValleDor.IList_IIsmStandardsError_ global::ValleDor.IIsmObject.StandardsCheck(global::CalteRio.IEnumerable_string_ skipChecks)
    {
      // The unwrapped skip list is explicitly cast to IEnumerable<string>; that cast is checked at
      // run time, and the resulting error list is wrapped in a new CIList_IIsmStandardsError_.
      return (global::ValleDor.IList_IIsmStandardsError_) new global::ValleDor.CIList_IIsmStandardsError_(((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).StandardsCheck((global::System.Collections.Generic.IEnumerable<string>) skipChecks.GetInterface()));
    }

    void global::ValleDor.IIsmObject.AssignToSubStructure(global::ValleDor.IIsmSubStructure subStructure)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).AssignToSubStructure(subStructure.GetInterface());
    }

    void global::ValleDor.IIsmObject.RemoveFromSubStructure(global::ValleDor.IIsmSubStructure subStructure)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmObject) this.mIIsmPipingSpringSupport).RemoveFromSubStructure(subStructure.GetInterface());
    }

    /// <summary>
    /// The property value is returned as the API's raw object, with no ValleDor wrapping, so
    /// reference-typed values come back as API types.
    /// </summary>
    object global::ValleDor.IIsmPropertyHolder.GetProperty(string propertyName)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).GetProperty(propertyName);
    }

    /// <summary>
    /// The default value passes through untouched; choosing between the stored value and the
    /// default happens in the API.
    /// </summary>
    object global::ValleDor.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).GetPropertyOrDefault(propertyName, defaultValue);
    }

    void global::ValleDor.IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).SetProperty(propertyName, value);
    }

    bool global::ValleDor.IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).IsPropertySupported(propertyName);
    }

    bool global::ValleDor.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).IsPropertyDefined(propertyName);
    }

    void global::ValleDor.IIsmPropertyHolder.ClearProperty(string propertyName)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).ClearProperty(propertyName);
    }

    global::ValleDor.IIsmPropertyInfo global::ValleDor.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
      // Held in a local variable so the API is queried once, unlike the point getters above, which
      // read their API property twice.
      global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo propertyInfo = ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).GetPropertyInfo(propertyName);
      if (propertyInfo == null)
        return (global::ValleDor.IIsmPropertyInfo) null;
      return (global::ValleDor.IIsmPropertyInfo) new global::ValleDor.CIIsmPropertyInfo(propertyInfo);
    }

    global::CalteRio.IList_string_ global::ValleDor.IIsmPropertyHolder.SupportedProperties()
    {
      // Each call builds a new CIList_string_ around the API's result; DefinedProperties and
      // DefinedCustomProperties below work the same way.
      return (global::CalteRio.IList_string_) new global::CalteRio.CIList_string_(((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).SupportedProperties());
    }

    global::CalteRio.IList_string_ global::ValleDor.IIsmPropertyHolder.DefinedProperties()
    {
      return (global::CalteRio.IList_string_) new global::CalteRio.CIList_string_(((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).DefinedProperties());
    }

    string global::ValleDor.IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).GetUserValueString(propertyName);
    }

    /// <summary>
    /// User value strings and custom properties are plain string pass-throughs keyed by property
    /// name; no validation of the name happens here.
    /// </summary>
    void global::ValleDor.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).SetUserValueString(propertyName, userValue);
    }

    string global::ValleDor.IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
      return ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).GetCustomProperty(propertyName);
    }

    void global::ValleDor.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).SetCustomProperty(propertyName, value);
    }

    void global::ValleDor.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).ClearCustomProperty(propertyName);
    }

    void global::ValleDor.IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).ClearAllCustomProperties();
    }

    global::CalteRio.IList_string_ global::ValleDor.IIsmPropertyHolder.DefinedCustomProperties()
    {
      return (global::CalteRio.IList_string_) new global::CalteRio.CIList_string_(((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).DefinedCustomProperties());
    }

    /// <summary>
    /// The list of names to keep is unwrapped with GetInterface so the API receives its own list
    /// type.
    /// </summary>
    void global::ValleDor.IIsmPropertyHolder.ClearCustomPropertiesExcept(global::CalteRio.IList_string_ propertiesToKeep)
    {
      ((global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder) this.mIIsmPipingSpringSupport).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    /// <summary>
    /// These explicit GetInterface versions all return the same stored reference upcast to each
    /// base API interface, so a caller holding any ValleDor interface view reaches the same
    /// underlying object.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    global::Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport global::ValleDor.IIsmPipingSupport.GetInterface()
    {
      return this.mIIsmPipingSpringSupport;
    }

    [global::System.Runtime.InteropServices.ComVisible(false)]
    global::Bentley.Structural.Ism.Api_7_0.IIsmPipingMember global::ValleDor.IIsmPipingMember.GetInterface()
    {
      return this.mIIsmPipingSpringSupport;
    }

    [global::System.Runtime.InteropServices.ComVisible(false)]
    global::Bentley.Structural.Ism.Api_7_0.IIsmMember global::ValleDor.IIsmMember.GetInterface()
    {
      // The explicit cast here changes nothing at run time; the reference is the same one the
      // other GetInterface versions return.
      return (global::Bentley.Structural.Ism.Api_7_0.IIsmMember) this.mIIsmPipingSpringSupport;
    }

    [global::System.Runtime.InteropServices.ComVisible(false)]
    global::Bentley.Structural.Ism.Api_7_0.IIsmObject global::ValleDor.IIsmObject.GetInterface()
    {
      return this.mIIsmPipingSpringSupport;
    }

    [global::System.Runtime.InteropServices.ComVisible(false)]
    global::Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder global::ValleDor.IIsmPropertyHolder.GetInterface()
    {
      return this.mIIsmPipingSpringSupport;
    }

    /// <summary>
    /// Returns the wrapped API object typed only as object, for callers that need the underlying
    /// instance without depending on the API interface types.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {
      return (object) this.mIIsmPipingSpringSupport;
    }
  }
}
