/*
 * Adapts objects from the Api_5_0 structural modelling interfaces to this namespace's own
 * interfaces, one class for curve supports and one for custom data. Each class holds one wrapped
 * Api_5_0 object from its constructor, and almost every member forwards to it. Where a member
 * comes from a base API interface, the wrapped object is first cast to that interface.
 * Object-typed results come back wrapped in a new C-prefixed adapter, with null returned as null,
 * and object arguments are unwrapped through their GetInterface method before being passed on.
 * GetInterface and GetOriginalObject hand back the same wrapped reference, so other adapters can
 * unwrap these objects in turn.
 */
namespace ZensaTia {
    /// <summary>
    /// Presents one Api_5_0 curve support through six interfaces. Most members are explicit
    /// interface implementations, so they can only be reached through a reference of the matching
    /// interface type, not through a CIIsmCurveSupport variable. The public members are the ones
    /// shared by more than one interface or used directly by other adapters.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCurveSupport : ITypeCast, IIsmCurveSupport, IIsmSupportMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
      /// <summary>
      /// The wrapped API object behind every member of this class. It is assigned only in the
      /// constructor, so the wrapper and all fifteen property adapters always refer to the same
      /// underlying support.
      /// </summary>
      private Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mIIsmCurveSupport;
    
      /// <summary>
      /// Each of these fifteen adapter fields is built once in the constructor around the same
      /// wrapped object and returned unchanged by its getter. Repeated reads of one of these
      /// properties therefore give the same adapter instance, unlike the wrapped geometry and list
      /// properties, which build a new object on every read.
      /// </summary>
      private CIIsmCurveSupport_RAxisTranslationDirection mRAxisTranslationDirection;
      private CIIsmCurveSupport_SAxisTranslationDirection mSAxisTranslationDirection;
      private CIIsmCurveSupport_TAxisTranslationDirection mTAxisTranslationDirection;
      private CIIsmCurveSupport_RAxisTranslationStiffness mRAxisTranslationStiffness;
      private CIIsmCurveSupport_SAxisTranslationStiffness mSAxisTranslationStiffness;
      private CIIsmCurveSupport_TAxisTranslationStiffness mTAxisTranslationStiffness;
      private CIIsmCurveSupport_RAxisRotationStiffness mRAxisRotationStiffness;
      private CIIsmCurveSupport_RAxisTranslationFixed mRAxisTranslationFixed;
      private CIIsmCurveSupport_SAxisTranslationFixed mSAxisTranslationFixed;
      private CIIsmCurveSupport_TAxisTranslationFixed mTAxisTranslationFixed;
      private CIIsmCurveSupport_RAxisRotationFixed mRAxisRotationFixed;
      private CIIsmCurveSupport_RAxisTranslationFullyFixed mRAxisTranslationFullyFixed;
      private CIIsmCurveSupport_SAxisTranslationFullyFixed mSAxisTranslationFullyFixed;
      private CIIsmCurveSupport_TAxisTranslationFullyFixed mTAxisTranslationFullyFixed;
      private CIIsmCurveSupport_RAxisRotationFullyFixed mRAxisRotationFullyFixed;

      /// <summary>
      /// Stores the wrapped object first and then builds every nullable property adapter up front,
      /// so the property getters below need no lazy creation or null checks of their own. The
      /// argument is stored exactly as given.
      /// </summary>
      public CIIsmCurveSupport(Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport IIsmCurveSupport)
      {
        this.mIIsmCurveSupport = IIsmCurveSupport;
        this.mRAxisTranslationDirection = new CIIsmCurveSupport_RAxisTranslationDirection(IIsmCurveSupport);
        this.mSAxisTranslationDirection = new CIIsmCurveSupport_SAxisTranslationDirection(IIsmCurveSupport);
        this.mTAxisTranslationDirection = new CIIsmCurveSupport_TAxisTranslationDirection(IIsmCurveSupport);
        this.mRAxisTranslationStiffness = new CIIsmCurveSupport_RAxisTranslationStiffness(IIsmCurveSupport);
        this.mSAxisTranslationStiffness = new CIIsmCurveSupport_SAxisTranslationStiffness(IIsmCurveSupport);
        this.mTAxisTranslationStiffness = new CIIsmCurveSupport_TAxisTranslationStiffness(IIsmCurveSupport);
        this.mRAxisRotationStiffness = new CIIsmCurveSupport_RAxisRotationStiffness(IIsmCurveSupport);
        this.mRAxisTranslationFixed = new CIIsmCurveSupport_RAxisTranslationFixed(IIsmCurveSupport);
        this.mSAxisTranslationFixed = new CIIsmCurveSupport_SAxisTranslationFixed(IIsmCurveSupport);
        this.mTAxisTranslationFixed = new CIIsmCurveSupport_TAxisTranslationFixed(IIsmCurveSupport);
        this.mRAxisRotationFixed = new CIIsmCurveSupport_RAxisRotationFixed(IIsmCurveSupport);
        this.mRAxisTranslationFullyFixed = new CIIsmCurveSupport_RAxisTranslationFullyFixed(IIsmCurveSupport);
        this.mSAxisTranslationFullyFixed = new CIIsmCurveSupport_SAxisTranslationFullyFixed(IIsmCurveSupport);
        this.mTAxisTranslationFullyFixed = new CIIsmCurveSupport_TAxisTranslationFullyFixed(IIsmCurveSupport);
        this.mRAxisRotationFullyFixed = new CIIsmCurveSupport_RAxisRotationFullyFixed(IIsmCurveSupport);
      }

      #region Properties
      /// <summary>
      /// Explicit implementation of the T axis, reachable only through an IIsmCurveSupport
      /// reference.
      /// </summary>
      IIsmPoint3D IIsmCurveSupport.TAxis
      {
        get
        {
          // Reads the underlying TAxis twice, once for the null test and once to wrap it. A
          // non-null point is wrapped in a new CIIsmPoint3D on every read, so two reads never give
          // reference-equal results.
          return mIIsmCurveSupport.TAxis == null ? null : new CIIsmPoint3D(mIIsmCurveSupport.TAxis);
        }
        set
        {
          // Unwraps the incoming point so that the underlying object receives its own Api_5_0
          // point type rather than this namespace's adapter.
          mIIsmCurveSupport.TAxis = value.GetInterface();
        }
      }

      /// <summary>
      /// The curve location, handled the same way as TAxis: each read wraps a non-null curve in a
      /// new CIIsmCurve3D, and each write unwraps the value.
      /// </summary>
      IIsmCurve3D IIsmCurveSupport.Location
      {
        get
        {
          return mIIsmCurveSupport.Location == null ? null : new CIIsmCurve3D(mIIsmCurveSupport.Location);
        }
        set
        {
          mIIsmCurveSupport.Location = value.GetInterface();
        }
      }

      /// <summary>
      /// Returns the adapter built in the constructor rather than a value. Reading, setting or
      /// clearing the nullable direction is done through that adapter, which forwards to the same
      /// wrapped support.
      /// </summary>
      public INullableIsmFixityDirection RAxisTranslationDirection
      {
        get
        {
          return mRAxisTranslationDirection;
        }
      }

      public INullableIsmFixityDirection SAxisTranslationDirection
      {
        get
        {
          return mSAxisTranslationDirection;
        }
      }

      public INullableIsmFixityDirection TAxisTranslationDirection
      {
        get
        {
          return mTAxisTranslationDirection;
        }
      }

      /// <summary>
      /// The effective directions are read-only and returned from the wrapped object without any
      /// wrapper. They sit alongside the nullable RAxis, SAxis and TAxis direction adapters above.
      /// </summary>
      IsmFixityDirection IIsmCurveSupport.EffectiveRAxisTranslationDirection
      {
        get
        {
          return mIIsmCurveSupport.EffectiveRAxisTranslationDirection;
        }
      }

      IsmFixityDirection IIsmCurveSupport.EffectiveSAxisTranslationDirection
      {
        get
        {
          return mIIsmCurveSupport.EffectiveSAxisTranslationDirection;
        }
      }

      IsmFixityDirection IIsmCurveSupport.EffectiveTAxisTranslationDirection
      {
        get
        {
          return mIIsmCurveSupport.EffectiveTAxisTranslationDirection;
        }
      }

      /// <summary>
      /// The four stiffness properties expose WellaNor.INullableDouble adapters. Like the direction
      /// properties, each getter returns the one adapter instance created in the constructor.
      /// </summary>
      public WellaNor.INullableDouble RAxisTranslationStiffness
      {
        get
        {
          return mRAxisTranslationStiffness;
        }
      }

      public WellaNor.INullableDouble SAxisTranslationStiffness
      {
        get
        {
          return mSAxisTranslationStiffness;
        }
      }

      public WellaNor.INullableDouble TAxisTranslationStiffness
      {
        get
        {
          return mTAxisTranslationStiffness;
        }
      }

      public WellaNor.INullableDouble RAxisRotationStiffness
      {
        get
        {
          return mRAxisRotationStiffness;
        }
      }

      /// <summary>
      /// The four Fixed properties return WellaNor.INullableBool adapters created once in the
      /// constructor, so callers read and write the flag through the adapter rather than through
      /// this class.
      /// </summary>
      public WellaNor.INullableBool RAxisTranslationFixed
      {
        get
        {
          return mRAxisTranslationFixed;
        }
      }

      public WellaNor.INullableBool SAxisTranslationFixed
      {
        get
        {
          return mSAxisTranslationFixed;
        }
      }

      public WellaNor.INullableBool TAxisTranslationFixed
      {
        get
        {
          return mTAxisTranslationFixed;
        }
      }

      public WellaNor.INullableBool RAxisRotationFixed
      {
        get
        {
          return mRAxisRotationFixed;
        }
      }

      /// <summary>
      /// The FullyFixed properties follow the same pattern as the Fixed ones, with a separate
      /// adapter per axis and for rotation, all built around the same wrapped support.
      /// </summary>
      public WellaNor.INullableBool RAxisTranslationFullyFixed
      {
        get
        {
          return mRAxisTranslationFullyFixed;
        }
      }

      public WellaNor.INullableBool SAxisTranslationFullyFixed
      {
        get
        {
          return mSAxisTranslationFullyFixed;
        }
      }

      public WellaNor.INullableBool TAxisTranslationFullyFixed
      {
        get
        {
          return mTAxisTranslationFullyFixed;
        }
      }

      public WellaNor.INullableBool RAxisRotationFullyFixed
      {
        get
        {
          return mRAxisRotationFullyFixed;
        }
      }

      /// <summary>
      /// RepresentedMembers is declared on the support member interface, so the wrapped object is
      /// cast to the Api_5_0 IIsmSupportMember before each access. A non-null list is wrapped in a
      /// new CIList_IIsmSpanningMember_ on every read, and the setter unwraps the given list.
      /// </summary>
      IList_IIsmSpanningMember_ IIsmSupportMember.RepresentedMembers
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmSupportMember) mIIsmCurveSupport).RepresentedMembers == null ? null : new CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSupportMember) mIIsmCurveSupport).RepresentedMembers);
        }
        set
        {
          ((Bentley.Structural.Ism.Api_5_0.IIsmSupportMember) mIIsmCurveSupport).RepresentedMembers = value.GetInterface();
        }
      }

      /// <summary>
      /// Nodes and the read-only lists after it come from the Api_5_0 IIsmMember interface. Each
      /// read casts the wrapped object, tests the list for null, and then reads it a second time to
      /// wrap it.
      /// </summary>
      IList_IIsmNode_ IIsmMember.Nodes
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Nodes == null ? null : new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Nodes);
        }
      }

      IList_IIsmMember_ IIsmMember.NodeConnectedMembers
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).NodeConnectedMembers == null ? null : new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).NodeConnectedMembers);
        }
      }

      IList_IIsmReaction_ IIsmMember.Reactions
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Reactions == null ? null : new CIList_IIsmReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Reactions);
        }
      }

      IList_IIsmPointReaction_ IIsmMember.PointReactions
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).PointReactions == null ? null : new CIList_IIsmPointReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).PointReactions);
        }
      }

      /// <summary>
      /// Story is the only writable IIsmMember property here. Reads wrap a non-null story in a new
      /// CIIsmStory, and writes unwrap the given story before assignment.
      /// </summary>
      IIsmStory IIsmMember.Story
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Story == null ? null : new CIIsmStory(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Story);
        }
        set
        {
          ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).Story = value.GetInterface();
        }
      }

      /// <summary>
      /// Id, ShortId, IsValid, Name and IsSubObject are public and return the wrapped object's
      /// string or bool directly through the Api_5_0 IIsmObject interface, with no conversion.
      /// </summary>
      public string Id
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).Id;
        }
      }

      public string ShortId
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).ShortId;
        }
      }

      public bool IsValid
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).IsValid;
        }
      }

      /// <summary>
      /// Wraps a non-null model in a new CIIsmModel on each read, so the caller never receives the
      /// Api_5_0 model itself.
      /// </summary>
      IIsmModel IIsmObject.Model
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).Model == null ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).Model);
        }
      }

      IsmObjectType IIsmObject.IsmType
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).IsmType;
        }
      }

      /// <summary>
      /// The name is passed through in both directions without conversion; any checks on the value
      /// are left to the wrapped object.
      /// </summary>
      public string Name
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).Name;
        }
        set
        {
          ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).Name = value;
        }
      }

      public bool IsSubObject
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).IsSubObject;
        }
      }

      /// <summary>
      /// The shadow object is wrapped as a general CIIsmObject, not as a curve support adapter, so
      /// only the IIsmObject members are available on the result.
      /// </summary>
      IIsmObject IIsmObject.ShadowObject
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).ShadowObject == null ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).ShadowObject);
        }
      }

      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
      {
        get
        {
          return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).AssignedToSubStructures);
        }
      }
      #endregion
      #region Methods
      /// <summary>
      /// Returns the exact reference given to the constructor. The setters and methods in this file
      /// call GetInterface on their arguments in the same way, which is how adapters are turned
      /// back into API objects before being passed down.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport GetInterface() {
        return mIIsmCurveSupport;
      }

      /// <summary>
      /// Passes the tolerance unchanged and returns the wrapped object's bool result without
      /// interpreting it.
      /// </summary>
      bool IIsmCurveSupport.CopyShadowId(double tolerance)
      {
        return mIIsmCurveSupport.CopyShadowId(tolerance);
      }

      /// <summary>
      /// The spanning member is unwrapped before being added, so the wrapped support only ever
      /// receives Api_5_0 objects. The bool result comes straight from the wrapped object.
      /// </summary>
      bool IIsmSupportMember.AddRepresentedMember(IIsmSpanningMember member)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmSupportMember) mIIsmCurveSupport).AddRepresentedMember(member.GetInterface());
      }

      /// <summary>
      /// Mirrors AddRepresentedMember: unwraps the member and returns the wrapped object's result.
      /// </summary>
      bool IIsmSupportMember.RemoveRepresentedMember(IIsmSpanningMember member)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmSupportMember) mIIsmCurveSupport).RemoveRepresentedMember(member.GetInterface());
      }

      /// <summary>
      /// Unwraps the other member and returns the wrapped object's answer to the connection test.
      /// </summary>
      bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).IsNodeConnectedTo(member.GetInterface());
      }

      /// <summary>
      /// TouchesStory and TouchesOrOnStory both unwrap the story and return the wrapped object's
      /// bool result.
      /// </summary>
      bool IIsmMember.TouchesStory(IIsmStory story)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).TouchesStory(story.GetInterface());
      }

      bool IIsmMember.TouchesOrOnStory(IIsmStory story)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).TouchesOrOnStory(story.GetInterface());
      }

      /// <summary>
      /// The returned story list is wrapped in a new CIList_IIsmStory_ on every call. The same
      /// applies to StoriesTouchedOrOn below.
      /// </summary>
      IList_IIsmStory_ IIsmMember.StoriesTouched()
      {
        return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmCurveSupport).StoriesTouched());
      }

      IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
      {
        return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmCurveSupport).StoriesTouchedOrOn());
      }

      /// <summary>
      /// IsSpanningMember and IsSupportMember return the wrapped object's own classification.
      /// </summary>
      bool IIsmMember.IsSpanningMember()
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).IsSpanningMember();
      }

      bool IIsmMember.IsSupportMember()
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmCurveSupport).IsSupportMember();
      }

      /// <summary>
      /// Forwards removal to the wrapped object. This wrapper keeps its reference afterwards, so
      /// later calls still reach the same underlying object.
      /// </summary>
      void IIsmObject.RemoveFromModel()
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).RemoveFromModel();
      }

      /// <summary>
      /// The longTag flag is passed through, and the tag text is produced entirely by the wrapped
      /// object.
      /// </summary>
      string IIsmObject.ErrorReportingTag(bool longTag)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).ErrorReportingTag(longTag);
      }

      /// <summary>
      /// The shadow copy methods forward the property name or call and return the wrapped object's
      /// success flag.
      /// </summary>
      bool IIsmObject.CopyShadowProperty(string propertyName)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).CopyShadowProperty(propertyName);
      }

      bool IIsmObject.CopyAllShadowProperties()
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).CopyAllShadowProperties();
      }

      /// <summary>
      /// Reports whether the wrapped object accepts the named command string, which is passed
      /// unchanged.
      /// </summary>
      bool IIsmObject.SupportsCommand(string command)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).SupportsCommand(command);
      }

      /// <summary>
      /// The parameter array is unwrapped before the call, but the result is returned as the
      /// wrapped object produced it. A caller may therefore receive an Api_5_0 object rather than
      /// an adapter from this namespace.
      /// </summary>
      object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).Command(command, parameters.GetInterface());
      }

      /// <summary>
      /// Unwraps the other object, so the comparison is made between the two Api_5_0 objects and
      /// not between the adapters.
      /// </summary>
      bool IIsmObject.EquivalentTo(IIsmObject otherObject)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).EquivalentTo(otherObject.GetInterface());
      }

      /// <summary>
      /// Unwraps the other object and returns the wrapped object's description of the differences.
      /// </summary>
      string IIsmObject.DifferencesFrom(IIsmObject otherObject)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveSupport).DifferencesFrom(otherObject.GetInterface());
      }

      /// <summary>
      /// The skip list is unwrapped, and the resulting list of errors is wrapped in a new
      /// CIList_IIsmStandardsError_ on each call.
      /// </summary>
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
      {
        return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCurveSupport).StandardsCheck(skipChecks.GetInterface()));
      }

      /// <summary>
      /// Assigning to and removing from a substructure both unwrap the substructure before
      /// forwarding the call.
      /// </summary>
      void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).AssignToSubStructure(subStructure.GetInterface());
      }

      void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmCurveSupport).RemoveFromSubStructure(subStructure.GetInterface());
      }

      /// <summary>
      /// Property values are returned as plain objects straight from the wrapped object, without
      /// any adapter wrapping.
      /// </summary>
      object IIsmPropertyHolder.GetProperty(string propertyName)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).GetProperty(propertyName);
      }

      /// <summary>
      /// The default value is passed to the wrapped object, so any choice between the stored value
      /// and the default is made there.
      /// </summary>
      object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).GetPropertyOrDefault(propertyName, defaultValue);
      }

      /// <summary>
      /// The value is forwarded as given, with no unwrapping, unlike the typed setters above.
      /// </summary>
      void IIsmPropertyHolder.SetProperty(string propertyName, object value)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).SetProperty(propertyName, value);
      }

      /// <summary>
      /// IsPropertySupported and IsPropertyDefined both return the wrapped object's answer for the
      /// given name.
      /// </summary>
      bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).IsPropertySupported(propertyName);
      }

      bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).IsPropertyDefined(propertyName);
      }

      /// <summary>
      /// Forwards the clear call with the property name unchanged.
      /// </summary>
      void IIsmPropertyHolder.ClearProperty(string propertyName)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).ClearProperty(propertyName);
      }

      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
      {
        // Stores the result in a local so the underlying call runs only once for both the null
        // test and the wrapping, unlike the properties above.
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveSupport).GetPropertyInfo(propertyName);
        return propertyInfo == null ? null : new CIIsmPropertyInfo(propertyInfo);
      }

      /// <summary>
      /// SupportedProperties and DefinedProperties wrap the returned string list in a new
      /// WellaNor.CIList_string_ on each call.
      /// </summary>
      WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
      {
        return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveSupport).SupportedProperties());
      }

      WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
      {
        return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveSupport).DefinedProperties());
      }

      /// <summary>
      /// User value strings are read and written as plain strings, passed through without
      /// conversion.
      /// </summary>
      string IIsmPropertyHolder.GetUserValueString(string propertyName)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).GetUserValueString(propertyName);
      }

      void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).SetUserValueString(propertyName, userValue);
      }

      /// <summary>
      /// The custom property get, set and clear calls pass the name and value strings straight to
      /// the wrapped object.
      /// </summary>
      string IIsmPropertyHolder.GetCustomProperty(string propertyName)
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).GetCustomProperty(propertyName);
      }

      void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).SetCustomProperty(propertyName, value);
      }

      void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).ClearCustomProperty(propertyName);
      }

      /// <summary>
      /// Clears every custom property on the wrapped object in one call.
      /// </summary>
      void IIsmPropertyHolder.ClearAllCustomProperties()
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).ClearAllCustomProperties();
      }

      /// <summary>
      /// Wraps the returned list of defined custom property names in a new WellaNor.CIList_string_.
      /// </summary>
      WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
      {
        return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCurveSupport).DefinedCustomProperties());
      }

      /// <summary>
      /// Unwraps the list of names to keep before forwarding the call.
      /// </summary>
      void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
      {
        ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmCurveSupport).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
      }
      #endregion

      #region Get Interface Implementations
      /// <summary>
      /// All four explicit GetInterface implementations return the same wrapped reference, relying
      /// on the implicit upcast to each base Api_5_0 interface. This lets code that holds only a
      /// base interface unwrap the object.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmSupportMember IIsmSupportMember.GetInterface() {
        return mIIsmCurveSupport;
      }

      /// <summary>
      /// Returns the wrapped support typed as the Api_5_0 IIsmMember.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmMember IIsmMember.GetInterface() {
        return mIIsmCurveSupport;
      }

      /// <summary>
      /// Returns the wrapped support typed as the Api_5_0 IIsmObject.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
        return mIIsmCurveSupport;
      }

      /// <summary>
      /// Returns the wrapped support typed as the Api_5_0 IIsmPropertyHolder.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
        return mIIsmCurveSupport;
      }
      #endregion
      #region Other Support Methods
      /// <summary>
      /// Returns the same wrapped reference typed as object, so a caller can get it without knowing
      /// which specific API interface this wrapper holds.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      public object GetOriginalObject() {
        return mIIsmCurveSupport;
      }
      #endregion
    }

    /// <summary>
    /// Wraps one Api_5_0 custom data object. It has no property adapters; every member reads or
    /// writes the wrapped object directly, and only Data needs conversion.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCustomData : ITypeCast, IIsmCustomData
    {
      /// <summary>
      /// The wrapped object, assigned once in the constructor and used by every member.
      /// </summary>
      private Bentley.Structural.Ism.Api_5_0.IIsmCustomData mIIsmCustomData;
    
      public CIIsmCustomData(Bentley.Structural.Ism.Api_5_0.IIsmCustomData IIsmCustomData)
      {
        this.mIIsmCustomData = IIsmCustomData;
      }

      #region Properties
      /// <summary>
      /// ApplicationId and DataId are read-only and returned from the wrapped object unchanged.
      /// </summary>
      public System.Guid ApplicationId
      {
        get
        {
          return mIIsmCustomData.ApplicationId;
        }
      }

      public string DataId
      {
        get
        {
          return mIIsmCustomData.DataId;
        }
      }

      /// <summary>
      /// ApplicationName and DataName pass strings through in both directions with no conversion.
      /// </summary>
      public string ApplicationName
      {
        get
        {
          return mIIsmCustomData.ApplicationName;
        }
        set
        {
          mIIsmCustomData.ApplicationName = value;
        }
      }

      public string DataName
      {
        get
        {
          return mIIsmCustomData.DataName;
        }
        set
        {
          mIIsmCustomData.DataName = value;
        }
      }

      /// <summary>
      /// Only reachable through IIsmCustomData. Each read wraps a non-null dictionary in a new
      /// WellaNor.CIDictionary_string__string_, so changes go through that adapter to the
      /// underlying dictionary, and the setter unwraps the given dictionary.
      /// </summary>
      WellaNor.IDictionary_string__string_ IIsmCustomData.Data
      {
        get
        {
          return mIIsmCustomData.Data == null ? null : new WellaNor.CIDictionary_string__string_(mIIsmCustomData.Data);
        }
        set
        {
          mIIsmCustomData.Data = value.GetInterface();
        }
      }
      #endregion
      #region Methods
      /// <summary>
      /// Returns the reference given to the constructor, for adapters that need to pass the custom
      /// data back down to the API.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmCustomData GetInterface() {
        return mIIsmCustomData;
      }
      #endregion
      #region Other Support Methods
      /// <summary>
      /// Returns the same wrapped reference typed as object.
      /// </summary>
      [System.Runtime.InteropServices.ComVisible(false)]
      public object GetOriginalObject() {
        return mIIsmCustomData;
      }
      #endregion
    }
}
