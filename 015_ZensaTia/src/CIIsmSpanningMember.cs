/*
 * Wraps one model spanning-member object and exposes it through the ZensaTia spanning-member,
 * member, object and property-holder interfaces. Members cast the stored reference to the matching
 * model interface and forward the call; model objects and lists coming back are wrapped in new
 * ZensaTia wrappers on each call, and ZensaTia arguments are unwrapped with GetInterface on the
 * way in. The only state besides the model reference is a load-resistance wrapper built once in
 * the constructor from the same model object and handed out unchanged by LoadResistance.
 */
namespace ZensaTia
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmSpanningMember : ZensaTia.ITypeCast,ZensaTia.IIsmSpanningMember
  {
    /// <summary>
    /// Read by every member; set once in the constructor and never reassigned.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember mIIsmSpanningMember;
    /// <summary>
    /// Created once in the constructor and never replaced, so LoadResistance returns this same
    /// instance on every read, unlike the other properties, which build a new wrapper per read.
    /// </summary>
    private CIIsmSpanningMember_LoadResistance mLoadResistance;

    /// <summary>
    /// No null check on the argument; the load-resistance wrapper receives the same model object,
    /// so both fields refer to one model member.
    /// </summary>
    public CIIsmSpanningMember(Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember IIsmSpanningMember)
    {
      mIIsmSpanningMember = IIsmSpanningMember;
      mLoadResistance = new CIIsmSpanningMember_LoadResistance(IIsmSpanningMember);
    }

    /// <summary>
    /// Public, so it is reachable directly on a CIIsmSpanningMember reference as well as through an
    /// interface.
    /// </summary>
    public ZensaTia.INullableIsmLoadResistance LoadResistance
    {
     get
      {
        return mLoadResistance;
      }
    }

    /// <summary>
    /// The list properties share one pattern: the model list is read once for the null test and
    /// again for wrapping, null stays null, and each read returns a new CIList wrapper built from
    /// the model list.
    /// </summary>
    ZensaTia.IList_IIsmSupportMember_ ZensaTia.IIsmSpanningMember.RepresentedBySupports
    {
     get
      {
        if (mIIsmSpanningMember.RepresentedBySupports != null)
        {
          return new CIList_IIsmSupportMember_(mIIsmSpanningMember.RepresentedBySupports);
        }
        return null;
      }
    }

    ZensaTia.IList_IIsmMemberLoad_ ZensaTia.IIsmSpanningMember.Loads
    {
     get
      {
        if (mIIsmSpanningMember.Loads != null)
        {
          return new CIList_IIsmMemberLoad_(mIIsmSpanningMember.Loads);
        }
        return null;
      }
    }

    ZensaTia.IList_IIsmRebar_ ZensaTia.IIsmSpanningMember.Rebars
    {
     get
      {
        if (mIIsmSpanningMember.Rebars != null)
        {
          return new CIList_IIsmRebar_(mIIsmSpanningMember.Rebars);
        }
        return null;
      }
    }

    ZensaTia.IList_IIsmFeature_ ZensaTia.IIsmSpanningMember.Features
    {
     get
      {
        if (mIIsmSpanningMember.Features != null)
        {
          return new CIList_IIsmFeature_(mIIsmSpanningMember.Features);
        }
        return null;
      }
    }

    /// <summary>
    /// The cast to the model IIsmMember always succeeds: IIsmMember.GetInterface near the end
    /// returns the field without a cast, which compiles only if the model spanning member converts
    /// implicitly to that interface; the same reasoning covers the IIsmObject and
    /// IIsmPropertyHolder casts.
    /// </summary>
    ZensaTia.IList_IIsmNode_ ZensaTia.IIsmMember.Nodes
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Nodes != null)
        {
          return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Nodes);
        }
        return null;
      }
    }

    ZensaTia.IList_IIsmMember_ ZensaTia.IIsmMember.NodeConnectedMembers
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).NodeConnectedMembers != null)
        {
          return new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).NodeConnectedMembers);
        }
        return null;
      }
    }

    ZensaTia.IList_IIsmReaction_ ZensaTia.IIsmMember.Reactions
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Reactions != null)
        {
          return new CIList_IIsmReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Reactions);
        }
        return null;
      }
    }

    ZensaTia.IList_IIsmPointReaction_ ZensaTia.IIsmMember.PointReactions
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).PointReactions != null)
        {
          return new CIList_IIsmPointReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).PointReactions);
        }
        return null;
      }
    }

    /// <summary>
    /// Each read returns a new CIIsmStory, so two reads give different wrapper instances for the
    /// same story.
    /// </summary>
    ZensaTia.IIsmStory ZensaTia.IIsmMember.Story
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Story == null)
        {
          return null;
        }
        return new CIIsmStory(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Story);
      }
    // value is unwrapped with GetInterface, so it must be non-null; a null value throws
    // NullReferenceException before the model is touched.
    set
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).Story = value.GetInterface();
      }
    }

    /// <summary>
    /// Id, ShortId, IsValid and Name go straight to the model on every access, so they show its
    /// current state rather than a value captured when the wrapper was made.
    /// </summary>
    public string Id
    {
     get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).Id;
      }
    }

    public string ShortId
    {
     get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).ShortId;
      }
    }

    public bool IsValid
    {
     get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).IsValid;
      }
    }

    /// <summary>
    /// A new CIIsmModel is built per read, so two reads are different instances even for one model.
    /// </summary>
    ZensaTia.IIsmModel ZensaTia.IIsmObject.Model
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).Model == null)
        {
          return null;
        }
        return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).Model);
      }
    }

    global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
    {
     get
      {
        // Cast by numeric value, so the ZensaTia and model object-type enums have to stay aligned.
        return (global::Bentley.Structural.Ism.Api_5_0.IsmObjectType)(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).IsmType);
      }
    }

    public string Name
    {
     get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).Name;
      }
    // The new name is passed to the model unchanged; no check is made here.
    set
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).Name = value;
      }
    }

    public bool IsSubObject
    {
     get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).IsSubObject;
      }
    }

    /// <summary>
    /// Whatever kind of object the model returns as the shadow, the wrapper class is fixed to
    /// CIIsmObject.
    /// </summary>
    ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).ShadowObject == null)
        {
          return null;
        }
        return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).ShadowObject);
      }
    }

    ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
    {
     get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).AssignedToSubStructures != null)
        {
          return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).AssignedToSubStructures);
        }
        return null;
      }
    }

    /// <summary>
    /// Returns the stored reference typed as the model spanning member; the explicit GetInterface
    /// members at the end return the same reference under the member, object and property-holder
    /// types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember GetInterface()
    {
      return mIIsmSpanningMember;
    }

    /// <summary>
    /// Each Add method forwards id unchanged to the model method of the same name, returns null
    /// when the model returns null, and otherwise wraps the new model object in the ZensaTia
    /// wrapper of the matching kind; id is not checked here, so any rule about empty or repeated
    /// ids is left to the model call.
    /// </summary>
    ZensaTia.IIsmAreaSurfaceRebar ZensaTia.IIsmSpanningMember.AddAreaSurfaceRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar iISmAreaSurfaceRebar = mIIsmSpanningMember.AddAreaSurfaceRebar(id);
      if (iISmAreaSurfaceRebar == null)
      {
        return null;
      }
      return new CIIsmAreaSurfaceRebar(iISmAreaSurfaceRebar);
    }

    ZensaTia.IIsmConcentratedSurfaceRebar ZensaTia.IIsmSpanningMember.AddConcentratedSurfaceRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar iISmConcentratedSurfaceRebar = mIIsmSpanningMember.AddConcentratedSurfaceRebar(id);
      if (iISmConcentratedSurfaceRebar == null)
      {
        return null;
      }
      return new CIIsmConcentratedSurfaceRebar(iISmConcentratedSurfaceRebar);
    }

    ZensaTia.IIsmSpiralTieRebar ZensaTia.IIsmSpanningMember.AddSpiralTieRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar iISmSpiralTieRebar = mIIsmSpanningMember.AddSpiralTieRebar(id);
      if (iISmSpiralTieRebar == null)
      {
        return null;
      }
      return new CIIsmSpiralTieRebar(iISmSpiralTieRebar);
    }

    ZensaTia.IIsmCircleTieRebar ZensaTia.IIsmSpanningMember.AddCircleTieRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar iISmCircleTieRebar = mIIsmSpanningMember.AddCircleTieRebar(id);
      if (iISmCircleTieRebar == null)
      {
        return null;
      }
      return new CIIsmCircleTieRebar(iISmCircleTieRebar);
    }

    ZensaTia.IIsmRectangleTieRebar ZensaTia.IIsmSpanningMember.AddRectangleTieRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar iISmRectangleTieRebar = mIIsmSpanningMember.AddRectangleTieRebar(id);
      if (iISmRectangleTieRebar == null)
      {
        return null;
      }
      return new CIIsmRectangleTieRebar(iISmRectangleTieRebar);
    }

    ZensaTia.IIsmLappedTopRectangleTieRebar ZensaTia.IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar iISmLappedTopRectangleTieRebar = mIIsmSpanningMember.AddLappedTopRectangleTieRebar(id);
      if (iISmLappedTopRectangleTieRebar == null)
      {
        return null;
      }
      return new CIIsmLappedTopRectangleTieRebar(iISmLappedTopRectangleTieRebar);
    }

    ZensaTia.IIsmDiamondTieRebar ZensaTia.IIsmSpanningMember.AddDiamondTieRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar iISmDiamondTieRebar = mIIsmSpanningMember.AddDiamondTieRebar(id);
      if (iISmDiamondTieRebar == null)
      {
        return null;
      }
      return new CIIsmDiamondTieRebar(iISmDiamondTieRebar);
    }

    ZensaTia.IIsmOpenUTieRebar ZensaTia.IIsmSpanningMember.AddOpenUTieRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar iISmOpenUTieRebar = mIIsmSpanningMember.AddOpenUTieRebar(id);
      if (iISmOpenUTieRebar == null)
      {
        return null;
      }
      return new CIIsmOpenUTieRebar(iISmOpenUTieRebar);
    }

    ZensaTia.IIsmStraightPerpendicularRebar ZensaTia.IIsmSpanningMember.AddStraightPerpendicularRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar iISmStraightPerpendicularRebar = mIIsmSpanningMember.AddStraightPerpendicularRebar(id);
      if (iISmStraightPerpendicularRebar == null)
      {
        return null;
      }
      return new CIIsmStraightPerpendicularRebar(iISmStraightPerpendicularRebar);
    }

    ZensaTia.IIsmCustomPerpendicularRebar ZensaTia.IIsmSpanningMember.AddCustomPerpendicularRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar iISmCustomPerpendicularRebar = mIIsmSpanningMember.AddCustomPerpendicularRebar(id);
      if (iISmCustomPerpendicularRebar == null)
      {
        return null;
      }
      return new CIIsmCustomPerpendicularRebar(iISmCustomPerpendicularRebar);
    }

    ZensaTia.IIsmCircleParallelRebar ZensaTia.IIsmSpanningMember.AddCircleParallelRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar iISmCircleParallelRebar = mIIsmSpanningMember.AddCircleParallelRebar(id);
      if (iISmCircleParallelRebar == null)
      {
        return null;
      }
      return new CIIsmCircleParallelRebar(iISmCircleParallelRebar);
    }

    ZensaTia.IIsmGridParallelRebar ZensaTia.IIsmSpanningMember.AddGridParallelRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar iISmGridParallelRebar = mIIsmSpanningMember.AddGridParallelRebar(id);
      if (iISmGridParallelRebar == null)
      {
        return null;
      }
      return new CIIsmGridParallelRebar(iISmGridParallelRebar);
    }

    ZensaTia.IIsmLayerParallelRebar ZensaTia.IIsmSpanningMember.AddLayerParallelRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar iISmLayerParallelRebar = mIIsmSpanningMember.AddLayerParallelRebar(id);
      if (iISmLayerParallelRebar == null)
      {
        return null;
      }
      return new CIIsmLayerParallelRebar(iISmLayerParallelRebar);
    }

    ZensaTia.IIsmRectangleParallelRebar ZensaTia.IIsmSpanningMember.AddRectangleParallelRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar iISmRectangleParallelRebar = mIIsmSpanningMember.AddRectangleParallelRebar(id);
      if (iISmRectangleParallelRebar == null)
      {
        return null;
      }
      return new CIIsmRectangleParallelRebar(iISmRectangleParallelRebar);
    }

    ZensaTia.IIsmCustomParallelRebar ZensaTia.IIsmSpanningMember.AddCustomParallelRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar iISmCustomParallelRebar = mIIsmSpanningMember.AddCustomParallelRebar(id);
      if (iISmCustomParallelRebar == null)
      {
        return null;
      }
      return new CIIsmCustomParallelRebar(iISmCustomParallelRebar);
    }

    ZensaTia.IIsmSingleRebar ZensaTia.IIsmSpanningMember.AddSingleRebar(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar iISmSingleRebar = mIIsmSpanningMember.AddSingleRebar(id);
      if (iISmSingleRebar == null)
      {
        return null;
      }
      return new CIIsmSingleRebar(iISmSingleRebar);
    }

    /// <summary>
    /// Feature additions and subtractions follow the same forward, null-test and wrap steps as the
    /// rebar methods above.
    /// </summary>
    ZensaTia.IIsmFeatureAddition ZensaTia.IIsmSpanningMember.AddFeatureAddition(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition iISmFeatureAddition = mIIsmSpanningMember.AddFeatureAddition(id);
      if (iISmFeatureAddition == null)
      {
        return null;
      }
      return new CIIsmFeatureAddition(iISmFeatureAddition);
    }

    ZensaTia.IIsmFeatureSubtraction ZensaTia.IIsmSpanningMember.AddFeatureSubtraction(string id)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction iISmFeatureSubtraction = mIIsmSpanningMember.AddFeatureSubtraction(id);
      if (iISmFeatureSubtraction == null)
      {
        return null;
      }
      return new CIIsmFeatureSubtraction(iISmFeatureSubtraction);
    }

    /// <summary>
    /// member is unwrapped through its IIsmMember.GetInterface, so any ZensaTia member wrapper can
    /// be passed, and it must be non-null; passing this wrapper itself hands the model its own
    /// object.
    /// </summary>
    bool ZensaTia.IIsmMember.IsNodeConnectedTo(ZensaTia.IIsmMember member)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).IsNodeConnectedTo(member.GetInterface());
    }

    /// <summary>
    /// story is unwrapped the same way and must be non-null; the answer comes entirely from the
    /// model.
    /// </summary>
    bool ZensaTia.IIsmMember.TouchesStory(ZensaTia.IIsmStory story)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).TouchesStory(story.GetInterface());
    }

    bool ZensaTia.IIsmMember.TouchesOrOnStory(ZensaTia.IIsmStory story)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).TouchesOrOnStory(story.GetInterface());
    }

    /// <summary>
    /// Unlike the list properties, the model result is wrapped without a null test, so this always
    /// returns a wrapper object; the same holds for StoriesTouchedOrOn.
    /// </summary>
    ZensaTia.IList_IIsmStory_ ZensaTia.IIsmMember.StoriesTouched()
    {
      return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).StoriesTouched());
    }

    ZensaTia.IList_IIsmStory_ ZensaTia.IIsmMember.StoriesTouchedOrOn()
    {
      return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).StoriesTouchedOrOn());
    }

    /// <summary>
    /// Answered by the model rather than by this wrapper's class, so it reports the model object's
    /// own classification.
    /// </summary>
    bool ZensaTia.IIsmMember.IsSpanningMember()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).IsSpanningMember();
    }

    bool ZensaTia.IIsmMember.IsSupportMember()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmMember)(mIIsmSpanningMember)).IsSupportMember();
    }

    /// <summary>
    /// The wrapper keeps its reference after removal, so later calls still reach the removed model
    /// object; how that object then behaves is decided by the model.
    /// </summary>
    void ZensaTia.IIsmObject.RemoveFromModel()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).RemoveFromModel();
    }

    string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).ErrorReportingTag(longTag);
    }

    bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).CopyShadowProperty(propertyName);
    }

    bool ZensaTia.IIsmObject.CopyAllShadowProperties()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).CopyAllShadowProperties();
    }

    bool ZensaTia.IIsmObject.SupportsCommand(string command)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).SupportsCommand(command);
    }

    /// <summary>
    /// parameters is unwrapped and must be non-null; the return value is handed back exactly as the
    /// model gives it, not wrapped, so a model object returned here reaches the caller as a model
    /// object.
    /// </summary>
    object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).Command(command, parameters.GetInterface());
    }

    /// <summary>
    /// otherObject is unwrapped through IIsmObject.GetInterface and must be non-null;
    /// DifferencesFrom below takes it the same way.
    /// </summary>
    bool ZensaTia.IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).EquivalentTo(otherObject.GetInterface());
    }

    string ZensaTia.IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).DifferencesFrom(otherObject.GetInterface());
    }

    /// <summary>
    /// skipChecks is unwrapped and must be non-null; the error list from the model is wrapped
    /// without a null test.
    /// </summary>
    ZensaTia.IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
    {
      return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).StandardsCheck(skipChecks.GetInterface()));
    }

    /// <summary>
    /// subStructure is unwrapped and must be non-null; AssignedToSubStructures is not cached, so
    /// its next read shows whatever the model reports after this call.
    /// </summary>
    void ZensaTia.IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).AssignToSubStructure(subStructure.GetInterface());
    }

    void ZensaTia.IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmObject)(mIIsmSpanningMember)).RemoveFromSubStructure(subStructure.GetInterface());
    }

    /// <summary>
    /// Property values travel as raw objects in both directions: GetProperty and
    /// GetPropertyOrDefault return the model's values unwrapped, and SetProperty passes value
    /// through unchanged.
    /// </summary>
    object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).GetProperty(propertyName);
    }

    object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).GetPropertyOrDefault(propertyName, defaultValue);
    }

    void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).SetProperty(propertyName, value);
    }

    bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).IsPropertySupported(propertyName);
    }

    bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).IsPropertyDefined(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).ClearProperty(propertyName);
    }

    /// <summary>
    /// Returns null when the model returns null; otherwise a new CIIsmPropertyInfo is built on each
    /// call.
    /// </summary>
    ZensaTia.IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo iISmPropertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).GetPropertyInfo(propertyName);
      if (iISmPropertyInfo == null)
      {
        return null;
      }
      return new CIIsmPropertyInfo(iISmPropertyInfo);
    }

    /// <summary>
    /// SupportedProperties, DefinedProperties and DefinedCustomProperties wrap the model's list in
    /// a new string-list wrapper on each call, without a null test.
    /// </summary>
    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).SupportedProperties());
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).DefinedProperties());
    }

    string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).GetUserValueString(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).SetUserValueString(propertyName, userValue);
    }

    string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).GetCustomProperty(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).SetCustomProperty(propertyName, value);
    }

    void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).ClearCustomProperty(propertyName);
    }

    void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).ClearAllCustomProperties();
    }

    WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
    {
      return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).DefinedCustomProperties());
    }

    /// <summary>
    /// propertiesToKeep is unwrapped with GetInterface, so it must be non-null.
    /// </summary>
    void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
    {
      ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)(mIIsmSpanningMember)).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
    }

    /// <summary>
    /// Each explicit GetInterface returns the same stored reference, so unwrapping this object
    /// through any of its ZensaTia interfaces yields one and the same model member.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmMember ZensaTia.IIsmMember.GetInterface()
    {
      return mIIsmSpanningMember;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
    {
      return mIIsmSpanningMember;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
    {
      return mIIsmSpanningMember;
    }

    /// <summary>
    /// Returns the same stored reference typed as object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {
      return mIIsmSpanningMember;
    }
  }
}
