/*
 * Holds one structural load case in a model: its load cause, analysis kind and self-weight flag,
 * plus the loads and reactions that reference it. The static constructor registers these
 * properties once in a shared property-holder description, and every property accessor reads or
 * writes through GetProperty/SetProperty by name. The Add* methods create loads or reactions bound
 * to this case through Model.AddSubObject. CopyCompatibleShadowLoadCause takes the cause from the
 * model's shadow object with the same Id. The explicit Api_3_0, Api_4_0 and Api_5_0 members
 * convert version-specific types with SC and delegate to the public members, so every interface
 * version shares the same underlying state.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmLoadCase : IsmObject,
        Api_3_0.IIsmLoadCase, Api_3_0.IIsmObject, Api_3_0.IIsmPropertyHolder,
        Api_4_0.IIsmLoadCase, Api_4_0.IIsmObject, Api_4_0.IIsmPropertyHolder,
        Api_5_0.IIsmLoadCase, Api_5_0.IIsmObject, Api_5_0.IIsmPropertyHolder
    {
        /// <summary>
        /// Runs once per type, before the first instance is built or any static member is used, so
        /// the shared metadata exists before any property access.
        /// </summary>
        static IsmLoadCase()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.LoadCase, nameof(IsmLoadCase));
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }
        /// <summary>
        /// Has an empty body, so calling it only has the effect of forcing the static constructor
        /// to run.
        /// </summary>
        public static void InitializeClass() { }

        /// <summary>
        /// Registers the base IsmObject properties first and then adds the load case properties to
        /// the same info object, each with an API version range.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmObject.InitializePropertyHolderInfo(info);
            info.AddEcEnumProperty(nameof(LoadCause), Api.V1, Api.V5, typeof(IsmLoadCause), PropertyEditability.Editable);
            info.AddEcEnumProperty(nameof(AnalysisKind), Api.V1, Api.V5, typeof(IsmAnalysisKind), PropertyEditability.Editable);
            info.AddEcBoolProperty(nameof(IncludesSelfWeightLoads), Api.V1, Api.V5, PropertyEditability.Editable);
            // Loads and Reactions are reverse-reference lists and only readable. They are filled
            // from objects whose load case relation points at this case, not by assigning them
            // here. Reactions are registered from V3 onward, while the other properties start at
            // V1.
            info.AddReverseReferenceListPropertyWithEcClass(nameof(Loads), Api.V1, Api.V5, "IsmLoad_LoadCase", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmLoad));
            info.AddReverseReferenceListPropertyWithEcClass(nameof(Reactions), Api.V3, Api.V5, "IsmReaction_LoadCase", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmReaction));
        }

        public IsmLoadCase(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }

        #region Instance methods
        /// <summary>
        /// Built once by the static constructor and shared by every instance. The
        /// PropertyHolderInfo override hands it to the base class.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;
        protected override IsmPropertyHolderInfo PropertyHolderInfo() { return s_propertyHolderInfo; }
        /// <summary>
        /// Runs the base checks first and then adds one rule: a load case with
        /// IncludesSelfWeightLoads still null is reported under the key
        /// "IncludesSelfWeightLoads.Required".
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            checkResults.CheckNonNull("IncludesSelfWeightLoads.Required", this, IncludesSelfWeightLoads, "IncludesSelfWeightLoads must be set.");
        }
        /// <summary>
        /// A case counts as used if at least one load references it or if self weight is explicitly
        /// true. A null flag counts as false, so a case with no loads and an unset flag gives
        /// false. Reactions are not considered.
        /// </summary>
        public override bool IsUsed() { return Loads.Count > 0 || (IncludesSelfWeightLoads ?? false); }
        #endregion
        
        
        /// <summary>
        /// The property is nullable. Null means the value has not been set, and the getter casts
        /// whatever the property store holds back to the enum.
        /// </summary>
        public IsmAnalysisKind? AnalysisKind
        {
            get { return (IsmAnalysisKind?)GetProperty(nameof(AnalysisKind)); }
            set { SetProperty(nameof(AnalysisKind), value); }
        }

        public IsmLoadCause? LoadCause
        {
            get { return (IsmLoadCause?)GetProperty(nameof(LoadCause)); }
            set { SetProperty(nameof(LoadCause), value); }
        }

        public bool? IncludesSelfWeightLoads
        {
            get { return (bool?)GetProperty(nameof(IncludesSelfWeightLoads)); }
            set { SetProperty(nameof(IncludesSelfWeightLoads), value); }
        }

        /// <summary>
        /// The name indicates the list is never null. With no referencing loads, callers should
        /// expect an empty list rather than null.
        /// </summary>
        public List<IsmLoad> Loads { get { return GetNeverNullListProperty<IsmLoad>(nameof(Loads)); } }
        public List<IsmReaction> Reactions { get { return GetNeverNullListProperty<IsmReaction>(nameof(Reactions)); } }
        public List<IsmPointReaction> PointReactions { get { return IsmUtilities.CastList<IsmReaction, IsmPointReaction>(Reactions); } }

        /// <summary>
        /// A null id is replaced by a freshly generated one. The constructor arguments are passed
        /// in the order id, owning load case, member, and AddSubObject builds an object of the
        /// requested type from them. The result is cast to the concrete type, so it is tied to this
        /// case from the moment it is created.
        /// </summary>
        public IsmPointReaction AddPointReaction(IsmMember member, string id)
        {
            id = id ?? IsmIdGenerator.GenerateRegularId();
            
            var objectConstructorParameters = new object[] { id, this, member };
            var ismPointReaction = (IsmPointReaction)(Model.AddSubObject(IsmObjectType.PointReaction, objectConstructorParameters));
            
            return ismPointReaction;
        }

        /// <summary>
        /// Follows the same pattern as AddPointReaction, but for a spanning member: a null id is
        /// generated, and AddSubObject receives id, this case and the member.
        /// </summary>
        public IsmPointForceMemberLoad AddPointForce(IsmSpanningMember member, string id)
        {
            id = id ?? IsmIdGenerator.GenerateRegularId();
            
            var objectConstructorParameters = new object[] { id, this, member };
            var ismPointForceMemberLoad = (IsmPointForceMemberLoad)(Model.AddSubObject(IsmObjectType.PointForceMemberLoad, objectConstructorParameters));
            
            return ismPointForceMemberLoad;
        }

        /// <summary>
        /// Same creation pattern, producing a curve force load on a spanning member.
        /// </summary>
        public IsmCurveForceMemberLoad AddCurveForce(IsmSpanningMember member, string id)
        {
            id = id ?? IsmIdGenerator.GenerateRegularId();
            
            var objectConstructorParameters = new object[] { id, this, member };
            var ismCurveForceMemberLoad = (IsmCurveForceMemberLoad)(Model.AddSubObject(IsmObjectType.CurveForceMemberLoad, objectConstructorParameters));
            
            return ismCurveForceMemberLoad;
        }

        /// <summary>
        /// Same creation pattern, but it takes a surface member and produces a surface force load.
        /// </summary>
        public IsmSurfaceForceMemberLoad AddSurfaceForce(IsmSurfaceMember member, string id)
        {
            id = id ?? IsmIdGenerator.GenerateRegularId();
            
            var objectConstructorParameters = new object[] { id, this, member };
            var ismSurfaceForceMemberLoad = (IsmSurfaceForceMemberLoad)(Model.AddSubObject(IsmObjectType.SurfaceForceMemberLoad, objectConstructorParameters));
            
            return ismSurfaceForceMemberLoad;
        }

        /// <summary>
        /// Always assigns the case itself first. The flags only decide whether its current loads
        /// and reactions follow it, so passing false for both moves the case alone.
        /// </summary>
        public void AssignToSubStructure(IsmSubStructure ismSubStructure, bool includeLoads, bool includeReactions)
        {
            AssignToSubStructure(ismSubStructure);
            if (includeLoads)
                AssignToSubStructure<IsmLoad>(ismSubStructure, Loads);
            if (includeReactions)
                AssignToSubStructure<IsmReaction>(ismSubStructure, Reactions);
        }

        /// <summary>
        /// Returns false without changing anything if the model has no shadow object with this Id,
        /// if that object is not a load case, or if its LoadCause is unset.
        /// </summary>
        public bool CopyCompatibleShadowLoadCause()
        {
            var shadowLoadCase = Model.FindShadowObject(Id) as IsmLoadCase;
            if (null == shadowLoadCase)
                return false;

            var shadowLoadCause = shadowLoadCase.LoadCause;
            if (null == shadowLoadCause)
                return false;

            // An unset cause simply adopts the shadow's cause, whatever that cause is.
            var loadCause = LoadCause;
            if (null == loadCause)
            {
                LoadCause = shadowLoadCause;
                return true;
            }
            // Compatibility is decided by enum member names. A trailing "Unspecified" is removed
            // from this case's name, and the shadow's name must start with what remains. For
            // example, "XUnspecified" becomes "X", so a shadow cause named "XFoo" is accepted,
            // while "YFoo" is rejected and the method returns false. Identical names also match,
            // so the value is rewritten unchanged and true is returned.
            var loadCauseEnumType = typeof(IsmLoadCause);
            string loadCauseNameProperty = System.Enum.GetName(loadCauseEnumType, loadCause);
            string shadowLoadCauseName = System.Enum.GetName(loadCauseEnumType, shadowLoadCause);
            if (loadCauseNameProperty.EndsWith("Unspecified"))
                loadCauseNameProperty = loadCauseNameProperty.Substring(0, loadCauseNameProperty.Length - ("Unspecified").Length);
            if (shadowLoadCauseName.StartsWith(loadCauseNameProperty))
            {
                LoadCause = shadowLoadCause;
                return true;
            }

            return false;
        }

        #region Api_3_0
        /// <summary>
        /// Each API 3.0 member converts incoming interface types to the concrete ones with SC.Cast
        /// and converts results back with SC.Cast3. This version of the interface has no
        /// AssignToSubStructure.
        /// </summary>
        Api_3_0.IIsmCurveForceMemberLoad Api_3_0.IIsmLoadCase.AddCurveForce(Api_3_0.IIsmSpanningMember member, string id) { return AddCurveForce(SC.Cast(member), id); }
        Api_3_0.IIsmPointForceMemberLoad Api_3_0.IIsmLoadCase.AddPointForce(Api_3_0.IIsmSpanningMember member, string id) { return AddPointForce(SC.Cast(member), id); }
        Api_3_0.IIsmPointReaction Api_3_0.IIsmLoadCase.AddPointReaction(Api_3_0.IIsmMember member, string id) { return AddPointReaction(SC.Cast(member), id); }
        Api_3_0.IIsmSurfaceForceMemberLoad Api_3_0.IIsmLoadCase.AddSurfaceForce(Api_3_0.IIsmSurfaceMember member, string id) { return AddSurfaceForce(SC.Cast(member), id); }
        /// <summary>
        /// The enum values are mapped between the version-specific enum and the current one in both
        /// directions, so a caller of any interface version sees the same stored value.
        /// </summary>
        Api_3_0.IsmAnalysisKind? Api_3_0.IIsmLoadCase.AnalysisKind
        {
            get { return SC.Cast3(AnalysisKind); }
            set { AnalysisKind = SC.Cast(value); }
        }
        bool Api_3_0.IIsmLoadCase.CopyCompatibleShadowLoadCause() { return CopyCompatibleShadowLoadCause(); }
        bool? Api_3_0.IIsmLoadCase.IncludesSelfWeightLoads
        {
            get { return IncludesSelfWeightLoads; }
            set { IncludesSelfWeightLoads = value; }
        }
        Api_3_0.IsmLoadCause? Api_3_0.IIsmLoadCase.LoadCause
        {
            get { return SC.Cast3(LoadCause); }
            set { LoadCause = SC.Cast(value); }
        }
        IList<Api_3_0.IIsmLoad> Api_3_0.IIsmLoadCase.Loads { get { return SC.Cast3(Loads); } }
        IList<Api_3_0.IIsmPointReaction> Api_3_0.IIsmLoadCase.PointReactions { get { return SC.Cast3(PointReactions); } }
        IList<Api_3_0.IIsmReaction> Api_3_0.IIsmLoadCase.Reactions { get { return SC.Cast3(Reactions); } }
        #endregion

        #region Api_4_0
        /// <summary>
        /// Mirrors the 3.0 region using SC.Cast4, and additionally exposes AssignToSubStructure.
        /// </summary>
        Api_4_0.IIsmCurveForceMemberLoad Api_4_0.IIsmLoadCase.AddCurveForce(Api_4_0.IIsmSpanningMember member, string id) { return AddCurveForce(SC.Cast(member), id); }
        Api_4_0.IIsmPointForceMemberLoad Api_4_0.IIsmLoadCase.AddPointForce(Api_4_0.IIsmSpanningMember member, string id) { return AddPointForce(SC.Cast(member), id); }
        Api_4_0.IIsmPointReaction Api_4_0.IIsmLoadCase.AddPointReaction(Api_4_0.IIsmMember member, string id) { return AddPointReaction(SC.Cast(member), id); }
        Api_4_0.IIsmSurfaceForceMemberLoad Api_4_0.IIsmLoadCase.AddSurfaceForce(Api_4_0.IIsmSurfaceMember member, string id) { return AddSurfaceForce(SC.Cast(member), id); }
        Api_4_0.IsmAnalysisKind? Api_4_0.IIsmLoadCase.AnalysisKind
        {
            get { return SC.Cast4(AnalysisKind); }
            set { AnalysisKind = SC.Cast(value); }
        }
        bool Api_4_0.IIsmLoadCase.CopyCompatibleShadowLoadCause() { return CopyCompatibleShadowLoadCause(); }
        bool? Api_4_0.IIsmLoadCase.IncludesSelfWeightLoads
        {
            get { return IncludesSelfWeightLoads; }
            set { IncludesSelfWeightLoads = value; }
        }
        Api_4_0.IsmLoadCause? Api_4_0.IIsmLoadCase.LoadCause
        {
            get { return SC.Cast4(LoadCause); }
            set { LoadCause = SC.Cast(value); }
        }
        IList<Api_4_0.IIsmLoad> Api_4_0.IIsmLoadCase.Loads { get { return SC.Cast4(Loads); } }
        IList<Api_4_0.IIsmPointReaction> Api_4_0.IIsmLoadCase.PointReactions { get { return SC.Cast4(PointReactions); } }
        IList<Api_4_0.IIsmReaction> Api_4_0.IIsmLoadCase.Reactions { get { return SC.Cast4(Reactions); } }
        /// <summary>
        /// Converts the version 4.0 substructure argument, then runs the same sequence as the
        /// public overload.
        /// </summary>
        void Api_4_0.IIsmLoadCase.AssignToSubStructure(Api_4_0.IIsmSubStructure ismSubStructure, bool includeLoads, bool includeReactions)
        {
            AssignToSubStructure(SC.Cast(ismSubStructure), includeLoads, includeReactions);
        }
        #endregion

        #region Api_5_0
        /// <summary>
        /// Mirrors the 4.0 region with SC.Cast5 for values returned to version 5.0 callers.
        /// </summary>
        Api_5_0.IIsmCurveForceMemberLoad Api_5_0.IIsmLoadCase.AddCurveForce(Api_5_0.IIsmSpanningMember member, string id) { return AddCurveForce(SC.Cast(member), id); }
        Api_5_0.IIsmPointForceMemberLoad Api_5_0.IIsmLoadCase.AddPointForce(Api_5_0.IIsmSpanningMember member, string id) { return AddPointForce(SC.Cast(member), id); }
        Api_5_0.IIsmPointReaction Api_5_0.IIsmLoadCase.AddPointReaction(Api_5_0.IIsmMember member, string id) { return AddPointReaction(SC.Cast(member), id); }
        Api_5_0.IIsmSurfaceForceMemberLoad Api_5_0.IIsmLoadCase.AddSurfaceForce(Api_5_0.IIsmSurfaceMember member, string id) { return AddSurfaceForce(SC.Cast(member), id); }
        Api_5_0.IsmAnalysisKind? Api_5_0.IIsmLoadCase.AnalysisKind
        {
            get { return SC.Cast5(AnalysisKind); }
            set { AnalysisKind = SC.Cast(value); }
        }
        bool Api_5_0.IIsmLoadCase.CopyCompatibleShadowLoadCause() { return CopyCompatibleShadowLoadCause(); }
        bool? Api_5_0.IIsmLoadCase.IncludesSelfWeightLoads
        {
            get { return IncludesSelfWeightLoads; }
            set { IncludesSelfWeightLoads = value; }
        }
        Api_5_0.IsmLoadCause? Api_5_0.IIsmLoadCase.LoadCause
        {
            get { return SC.Cast5(LoadCause); }
            set { LoadCause = SC.Cast(value); }
        }
        IList<Api_5_0.IIsmLoad> Api_5_0.IIsmLoadCase.Loads { get { return SC.Cast5(Loads); } }
        IList<Api_5_0.IIsmPointReaction> Api_5_0.IIsmLoadCase.PointReactions { get { return SC.Cast5(PointReactions); } }
        IList<Api_5_0.IIsmReaction> Api_5_0.IIsmLoadCase.Reactions { get { return SC.Cast5(Reactions); } }
        /// <summary>
        /// Converts the version 5.0 substructure argument and delegates to the public
        /// three-argument overload.
        /// </summary>
        void Api_5_0.IIsmLoadCase.AssignToSubStructure(Api_5_0.IIsmSubStructure ismSubStructure, bool includeLoads, bool includeReactions)
        {
            AssignToSubStructure(SC.Cast(ismSubStructure), includeLoads, includeReactions);
        }
        #endregion
    }
}
