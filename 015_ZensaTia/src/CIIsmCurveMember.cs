/*
 * Wraps one Bentley ISM API curve member so that callers work only with ZensaTia and WellaNor
 * types, and unwrap back to the API object when they cross into the library. The constructor
 * builds one adapter per nullable-valued property and caches it, and those properties return the
 * cached adapter on every read. Properties and methods that return API objects or lists wrap the
 * result in a new ZensaTia object on each call, and return null when the API returns null. Setters
 * and methods that take ZensaTia objects unwrap them with GetInterface before delegating. The
 * class keeps no state of its own beyond the wrapped reference and the adapters, so every value is
 * read live from the API member.
 */
namespace ZensaTia
{
    
    #pragma warning disable 1591
    #pragma warning disable 1573
    #pragma warning disable 1570
    
    
    /// <summary>
    /// Keeps the class out of COM type export. .NET callers use it directly, and the explicitly
    /// implemented members can only be reached through a cast to the matching ZensaTia interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCurveMember : ITypeCast, IIsmCurveMember, IIsmSpanningMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        
        
        /// <summary>
        /// The single wrapped API object that every property and method below delegates to. It is
        /// assigned only in the constructor and never replaced, so one wrapper stays bound to one
        /// API member for its whole lifetime.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mIIsmCurveMember;
        
        /// <summary>
        /// This field and the 27 after it hold the adapters for nullable-valued properties. Each
        /// one is created once from the same API member and then handed out unchanged, so a caller
        /// that keeps the adapter returned by Use sees the same object on later reads.
        /// </summary>
        private CIIsmCurveMember_Use mUse;
        
        private CIIsmCurveMember_AxialBehavior mAxialBehavior;
        
        private CIIsmCurveMember_Camber mCamber;
        
        private CIIsmCurveMember_SystemKind mSystemKind;
        
        private CIIsmCurveMember_PlacementPoint mPlacementPoint;
        
        private CIIsmCurveMember_MirrorShapeAboutYAxis mMirrorShapeAboutYAxis;
        
        private CIIsmCurveMember_ReactionForceAtStart mReactionForceAtStart;
        
        private CIIsmCurveMember_ReactionForceAtEnd mReactionForceAtEnd;
        
        private CIIsmCurveMember_ReactionMomentAtStart mReactionMomentAtStart;
        
        private CIIsmCurveMember_ReactionMomentAtEnd mReactionMomentAtEnd;
        
        private CIIsmCurveMember_ReactionLimitState mReactionLimitState;
        
        /// <summary>
        /// The twelve fixity adapters come in two sets of six, suffix 1 and suffix 2. Each set
        /// covers translation and rotation about the R, S and T axes, and every one is exposed as a
        /// WellaNor.INullableBool.
        /// </summary>
        private CIIsmCurveMember_RAxisTranslationFixity1 mRAxisTranslationFixity1;
        
        private CIIsmCurveMember_SAxisTranslationFixity1 mSAxisTranslationFixity1;
        
        private CIIsmCurveMember_TAxisTranslationFixity1 mTAxisTranslationFixity1;
        
        private CIIsmCurveMember_RAxisRotationFixity1 mRAxisRotationFixity1;
        
        private CIIsmCurveMember_SAxisRotationFixity1 mSAxisRotationFixity1;
        
        private CIIsmCurveMember_TAxisRotationFixity1 mTAxisRotationFixity1;
        
        private CIIsmCurveMember_RAxisTranslationFixity2 mRAxisTranslationFixity2;
        
        private CIIsmCurveMember_SAxisTranslationFixity2 mSAxisTranslationFixity2;
        
        private CIIsmCurveMember_TAxisTranslationFixity2 mTAxisTranslationFixity2;
        
        private CIIsmCurveMember_RAxisRotationFixity2 mRAxisRotationFixity2;
        
        private CIIsmCurveMember_SAxisRotationFixity2 mSAxisRotationFixity2;
        
        private CIIsmCurveMember_TAxisRotationFixity2 mTAxisRotationFixity2;
        
        /// <summary>
        /// TotalShearStudCount is the only adapter here that is typed as a nullable int. The others
        /// are nullable doubles, nullable bools, or ZensaTia nullable enums.
        /// </summary>
        private CIIsmCurveMember_TotalShearStudCount mTotalShearStudCount;
        
        private CIIsmCurveMember_AutoLength mAutoLength;
        
        private CIIsmCurveMember_AutoVolume mAutoVolume;
        
        private CIIsmCurveMember_AutoWeight mAutoWeight;
        
        private CIIsmCurveMember_LoadResistance mLoadResistance;
        
        /// <summary>
        /// The argument is not checked. Whatever reference is passed, including null, is stored in
        /// the field and given to each of the 28 adapters.
        /// </summary>
        public CIIsmCurveMember(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember IIsmCurveMember)
        {
            // Each adapter is built from the constructor parameter rather than from the field. The
            // order of these assignments therefore has no effect on what each adapter receives.
            this.mIIsmCurveMember = IIsmCurveMember;
            this.mUse = new CIIsmCurveMember_Use(IIsmCurveMember);
            this.mAxialBehavior = new CIIsmCurveMember_AxialBehavior(IIsmCurveMember);
            this.mCamber = new CIIsmCurveMember_Camber(IIsmCurveMember);
            this.mSystemKind = new CIIsmCurveMember_SystemKind(IIsmCurveMember);
            this.mPlacementPoint = new CIIsmCurveMember_PlacementPoint(IIsmCurveMember);
            this.mMirrorShapeAboutYAxis = new CIIsmCurveMember_MirrorShapeAboutYAxis(IIsmCurveMember);
            this.mReactionForceAtStart = new CIIsmCurveMember_ReactionForceAtStart(IIsmCurveMember);
            this.mReactionForceAtEnd = new CIIsmCurveMember_ReactionForceAtEnd(IIsmCurveMember);
            this.mReactionMomentAtStart = new CIIsmCurveMember_ReactionMomentAtStart(IIsmCurveMember);
            this.mReactionMomentAtEnd = new CIIsmCurveMember_ReactionMomentAtEnd(IIsmCurveMember);
            this.mReactionLimitState = new CIIsmCurveMember_ReactionLimitState(IIsmCurveMember);
            this.mRAxisTranslationFixity1 = new CIIsmCurveMember_RAxisTranslationFixity1(IIsmCurveMember);
            this.mSAxisTranslationFixity1 = new CIIsmCurveMember_SAxisTranslationFixity1(IIsmCurveMember);
            this.mTAxisTranslationFixity1 = new CIIsmCurveMember_TAxisTranslationFixity1(IIsmCurveMember);
            this.mRAxisRotationFixity1 = new CIIsmCurveMember_RAxisRotationFixity1(IIsmCurveMember);
            this.mSAxisRotationFixity1 = new CIIsmCurveMember_SAxisRotationFixity1(IIsmCurveMember);
            this.mTAxisRotationFixity1 = new CIIsmCurveMember_TAxisRotationFixity1(IIsmCurveMember);
            this.mRAxisTranslationFixity2 = new CIIsmCurveMember_RAxisTranslationFixity2(IIsmCurveMember);
            this.mSAxisTranslationFixity2 = new CIIsmCurveMember_SAxisTranslationFixity2(IIsmCurveMember);
            this.mTAxisTranslationFixity2 = new CIIsmCurveMember_TAxisTranslationFixity2(IIsmCurveMember);
            this.mRAxisRotationFixity2 = new CIIsmCurveMember_RAxisRotationFixity2(IIsmCurveMember);
            this.mSAxisRotationFixity2 = new CIIsmCurveMember_SAxisRotationFixity2(IIsmCurveMember);
            this.mTAxisRotationFixity2 = new CIIsmCurveMember_TAxisRotationFixity2(IIsmCurveMember);
            this.mTotalShearStudCount = new CIIsmCurveMember_TotalShearStudCount(IIsmCurveMember);
            this.mAutoLength = new CIIsmCurveMember_AutoLength(IIsmCurveMember);
            this.mAutoVolume = new CIIsmCurveMember_AutoVolume(IIsmCurveMember);
            this.mAutoWeight = new CIIsmCurveMember_AutoWeight(IIsmCurveMember);
            this.mLoadResistance = new CIIsmCurveMember_LoadResistance(IIsmCurveMember);
        }
        
        /// <summary>
        /// Returns the adapter cached in the constructor. No new object is created, so reference
        /// comparisons between two reads of Use succeed.
        /// </summary>
        public ZensaTia.INullableIsmCurveMemberUse Use
        {
            get
            {
                return this.mUse;
            }
        }
        
        public ZensaTia.INullableIsmCurveMemberAxialBehavior AxialBehavior
        {
            get
            {
                return this.mAxialBehavior;
            }
        }
        
        /// <summary>
        /// Camber and the other WellaNor nullable-double properties also return their cached
        /// adapter. No wrapping or conversion happens at this layer.
        /// </summary>
        public WellaNor.INullableDouble Camber
        {
            get
            {
                return this.mCamber;
            }
        }
        
        /// <summary>
        /// Implemented explicitly, so it is visible only through ZensaTia.IIsmCurveMember. Each
        /// read builds a new CIIsmPoint3D, so two reads give distinct wrapper objects even when
        /// they wrap the same API point.
        /// </summary>
        ZensaTia.IIsmPoint3D ZensaTia.IIsmCurveMember.Orientation
        {
            get
            {
                // The API getter is called twice on the non-null path, once for the null test and
                // once to wrap the result. A null API orientation comes back as null instead of as
                // an empty wrapper.
                if ((this.mIIsmCurveMember.Orientation == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmPoint3D(this.mIIsmCurveMember.Orientation);
                }
            }
            // Expects a non-null value, because the value is unwrapped with GetInterface before
            // the assignment. Calling a member on a null reference throws NullReferenceException,
            // so the API property is left untouched in that case.
            set
            {
                this.mIIsmCurveMember.Orientation = value.GetInterface();
            }
        }
        
        /// <summary>
        /// Follows the same pattern as Orientation. A null API location maps to null, and otherwise
        /// a fresh CIIsmCurve3D wraps the API curve on every read.
        /// </summary>
        ZensaTia.IIsmCurve3D ZensaTia.IIsmCurveMember.Location
        {
            get
            {
                if ((this.mIIsmCurveMember.Location == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmCurve3D(this.mIIsmCurveMember.Location);
                }
            }
            set
            {
                // Unwraps the ZensaTia curve to its API object before storing it, so the API
                // member holds the library type, not the wrapper.
                this.mIIsmCurveMember.Location = value.GetInterface();
            }
        }
        
        public ZensaTia.INullableIsmCurveMemberSystemKind SystemKind
        {
            get
            {
                return this.mSystemKind;
            }
        }
        
        /// <summary>
        /// Wraps the API material in a CIIsmCurveMemberMaterial built anew on each read. The setter
        /// unwraps it back, so a round trip of get and then set passes the same API material object
        /// through.
        /// </summary>
        ZensaTia.IIsmCurveMemberMaterial ZensaTia.IIsmCurveMember.Material
        {
            get
            {
                if ((this.mIIsmCurveMember.Material == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmCurveMemberMaterial(this.mIIsmCurveMember.Material);
                }
            }
            set
            {
                this.mIIsmCurveMember.Material = value.GetInterface();
            }
        }
        
        /// <summary>
        /// Section works like Material. It returns null for a null API section, and otherwise
        /// returns a new CIIsmSection around it.
        /// </summary>
        ZensaTia.IIsmSection ZensaTia.IIsmCurveMember.Section
        {
            get
            {
                if ((this.mIIsmCurveMember.Section == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmSection(this.mIIsmCurveMember.Section);
                }
            }
            set
            {
                this.mIIsmCurveMember.Section = value.GetInterface();
            }
        }
        
        /// <summary>
        /// Returns only the cached adapter. SetPlacementPointAndAdjustLocation and
        /// CopyShadowPlacementPointAndAdjustLocation below are separate entry points that also take
        /// the location into account.
        /// </summary>
        public ZensaTia.INullableIsmSectionPlacementPoint PlacementPoint
        {
            get
            {
                return this.mPlacementPoint;
            }
        }
        
        public WellaNor.INullableBool MirrorShapeAboutYAxis
        {
            get
            {
                return this.mMirrorShapeAboutYAxis;
            }
        }
        
        /// <summary>
        /// The four reaction values at start and end are exposed as cached nullable-double
        /// adapters, like Camber.
        /// </summary>
        public WellaNor.INullableDouble ReactionForceAtStart
        {
            get
            {
                return this.mReactionForceAtStart;
            }
        }
        
        public WellaNor.INullableDouble ReactionForceAtEnd
        {
            get
            {
                return this.mReactionForceAtEnd;
            }
        }
        
        public WellaNor.INullableDouble ReactionMomentAtStart
        {
            get
            {
                return this.mReactionMomentAtStart;
            }
        }
        
        public WellaNor.INullableDouble ReactionMomentAtEnd
        {
            get
            {
                return this.mReactionMomentAtEnd;
            }
        }
        
        /// <summary>
        /// The limit state that goes with the reaction values has its own ZensaTia nullable adapter
        /// type. It is cached like the other adapters.
        /// </summary>
        public ZensaTia.INullableIsmLimitState ReactionLimitState
        {
            get
            {
                return this.mReactionLimitState;
            }
        }
        
        /// <summary>
        /// The null test is written as not-null here, but the mapping is the same as elsewhere: a
        /// non-null API list is wrapped in a new CIList_string_, and a null list returns null.
        /// </summary>
        WellaNor.IList_string_ ZensaTia.IIsmCurveMember.SteelConnectionTagAtStart
        {
            get
            {
                if ((this.mIIsmCurveMember.SteelConnectionTagAtStart != null))
                {
                    return new WellaNor.CIList_string_(this.mIIsmCurveMember.SteelConnectionTagAtStart);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Expects a non-null list, which is unwrapped to the API list before assignment,
                // like the other setters in this class.
                this.mIIsmCurveMember.SteelConnectionTagAtStart = value.GetInterface();
            }
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmCurveMember.SteelConnectionTagAtEnd
        {
            get
            {
                if ((this.mIIsmCurveMember.SteelConnectionTagAtEnd != null))
                {
                    return new WellaNor.CIList_string_(this.mIIsmCurveMember.SteelConnectionTagAtEnd);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                this.mIIsmCurveMember.SteelConnectionTagAtEnd = value.GetInterface();
            }
        }
        
        /// <summary>
        /// Read-only at this layer, with no setter. A non-null API list is wrapped in a new
        /// CIList_IIsmNode_ on each read.
        /// </summary>
        ZensaTia.IList_IIsmNode_ ZensaTia.IIsmCurveMember.NodesInOrder
        {
            get
            {
                if ((this.mIIsmCurveMember.NodesInOrder != null))
                {
                    return new ZensaTia.CIList_IIsmNode_(this.mIIsmCurveMember.NodesInOrder);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// FirstNode and LastNode each wrap the API node in a new CIIsmNode per read, or return
        /// null when the API has none.
        /// </summary>
        ZensaTia.IIsmNode ZensaTia.IIsmCurveMember.FirstNode
        {
            get
            {
                if ((this.mIIsmCurveMember.FirstNode == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmNode(this.mIIsmCurveMember.FirstNode);
                }
            }
        }
        
        ZensaTia.IIsmNode ZensaTia.IIsmCurveMember.LastNode
        {
            get
            {
                if ((this.mIIsmCurveMember.LastNode == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmNode(this.mIIsmCurveMember.LastNode);
                }
            }
        }
        
        /// <summary>
        /// Fixity flags for set 1, returned from the cached adapters.
        /// </summary>
        public WellaNor.INullableBool RAxisTranslationFixity1
        {
            get
            {
                return this.mRAxisTranslationFixity1;
            }
        }
        
        public WellaNor.INullableBool SAxisTranslationFixity1
        {
            get
            {
                return this.mSAxisTranslationFixity1;
            }
        }
        
        public WellaNor.INullableBool TAxisTranslationFixity1
        {
            get
            {
                return this.mTAxisTranslationFixity1;
            }
        }
        
        public WellaNor.INullableBool RAxisRotationFixity1
        {
            get
            {
                return this.mRAxisRotationFixity1;
            }
        }
        
        public WellaNor.INullableBool SAxisRotationFixity1
        {
            get
            {
                return this.mSAxisRotationFixity1;
            }
        }
        
        public WellaNor.INullableBool TAxisRotationFixity1
        {
            get
            {
                return this.mTAxisRotationFixity1;
            }
        }
        
        /// <summary>
        /// Fixity flags for set 2, which mirror set 1 over the same three axes.
        /// </summary>
        public WellaNor.INullableBool RAxisTranslationFixity2
        {
            get
            {
                return this.mRAxisTranslationFixity2;
            }
        }
        
        public WellaNor.INullableBool SAxisTranslationFixity2
        {
            get
            {
                return this.mSAxisTranslationFixity2;
            }
        }
        
        public WellaNor.INullableBool TAxisTranslationFixity2
        {
            get
            {
                return this.mTAxisTranslationFixity2;
            }
        }
        
        public WellaNor.INullableBool RAxisRotationFixity2
        {
            get
            {
                return this.mRAxisRotationFixity2;
            }
        }
        
        public WellaNor.INullableBool SAxisRotationFixity2
        {
            get
            {
                return this.mSAxisRotationFixity2;
            }
        }
        
        public WellaNor.INullableBool TAxisRotationFixity2
        {
            get
            {
                return this.mTAxisRotationFixity2;
            }
        }
        
        /// <summary>
        /// ShearStudZones and ShearStudZonesInOrder read two separate API properties and wrap each
        /// one separately. Neither property has a setter, and AddShearStudZone is the method on
        /// this class that creates a zone.
        /// </summary>
        ZensaTia.IList_IIsmShearStudZone_ ZensaTia.IIsmCurveMember.ShearStudZones
        {
            get
            {
                if ((this.mIIsmCurveMember.ShearStudZones != null))
                {
                    return new ZensaTia.CIList_IIsmShearStudZone_(this.mIIsmCurveMember.ShearStudZones);
                }
                else
                {
                    return null;
                }
            }
        }
        
        ZensaTia.IList_IIsmShearStudZone_ ZensaTia.IIsmCurveMember.ShearStudZonesInOrder
        {
            get
            {
                if ((this.mIIsmCurveMember.ShearStudZonesInOrder != null))
                {
                    return new ZensaTia.CIList_IIsmShearStudZone_(this.mIIsmCurveMember.ShearStudZonesInOrder);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Cached adapter for the stud total. CopyShadowShearStudZones takes its own studCount
        /// argument and does not read this adapter.
        /// </summary>
        public WellaNor.INullableInt TotalShearStudCount
        {
            get
            {
                return this.mTotalShearStudCount;
            }
        }
        
        /// <summary>
        /// AutoLength, AutoVolume and AutoWeight are cached adapters. CalculateLength,
        /// CalculateVolume and CalculateWeight further down are separate calls that each return a
        /// new wrapper per call.
        /// </summary>
        public WellaNor.INullableDouble AutoLength
        {
            get
            {
                return this.mAutoLength;
            }
        }
        
        public WellaNor.INullableDouble AutoVolume
        {
            get
            {
                return this.mAutoVolume;
            }
        }
        
        public WellaNor.INullableDouble AutoWeight
        {
            get
            {
                return this.mAutoWeight;
            }
        }
        
        /// <summary>
        /// Cached adapter typed as ZensaTia.INullableIsmLoadResistance.
        /// </summary>
        public ZensaTia.INullableIsmLoadResistance LoadResistance
        {
            get
            {
                return this.mLoadResistance;
            }
        }
        
        /// <summary>
        /// Implements IIsmSpanningMember, so it is reachable only through that interface. It wraps
        /// the API list of support members, or returns null.
        /// </summary>
        ZensaTia.IList_IIsmSupportMember_ ZensaTia.IIsmSpanningMember.RepresentedBySupports
        {
            get
            {
                if ((this.mIIsmCurveMember.RepresentedBySupports != null))
                {
                    return new ZensaTia.CIList_IIsmSupportMember_(this.mIIsmCurveMember.RepresentedBySupports);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Loads, Rebars and Features follow the same rule: a fresh list wrapper when the API list
        /// is non-null, and null otherwise.
        /// </summary>
        ZensaTia.IList_IIsmMemberLoad_ ZensaTia.IIsmSpanningMember.Loads
        {
            get
            {
                if ((this.mIIsmCurveMember.Loads != null))
                {
                    return new ZensaTia.CIList_IIsmMemberLoad_(this.mIIsmCurveMember.Loads);
                }
                else
                {
                    return null;
                }
            }
        }
        
        ZensaTia.IList_IIsmRebar_ ZensaTia.IIsmSpanningMember.Rebars
        {
            get
            {
                if ((this.mIIsmCurveMember.Rebars != null))
                {
                    return new ZensaTia.CIList_IIsmRebar_(this.mIIsmCurveMember.Rebars);
                }
                else
                {
                    return null;
                }
            }
        }
        
        ZensaTia.IList_IIsmFeature_ ZensaTia.IIsmSpanningMember.Features
        {
            get
            {
                if ((this.mIIsmCurveMember.Features != null))
                {
                    return new ZensaTia.CIList_IIsmFeature_(this.mIIsmCurveMember.Features);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Comes from IIsmMember and reads the API Nodes property. It is a different API property
        /// from NodesInOrder above, so the two lists are wrapped independently.
        /// </summary>
        ZensaTia.IList_IIsmNode_ ZensaTia.IIsmMember.Nodes
        {
            get
            {
                if ((this.mIIsmCurveMember.Nodes != null))
                {
                    return new ZensaTia.CIList_IIsmNode_(this.mIIsmCurveMember.Nodes);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Wraps the API list of members connected through nodes. Compare IsNodeConnectedTo, which
        /// tests a single member.
        /// </summary>
        ZensaTia.IList_IIsmMember_ ZensaTia.IIsmMember.NodeConnectedMembers
        {
            get
            {
                if ((this.mIIsmCurveMember.NodeConnectedMembers != null))
                {
                    return new ZensaTia.CIList_IIsmMember_(this.mIIsmCurveMember.NodeConnectedMembers);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Reactions and PointReactions wrap two distinct API lists, each in its own list wrapper
        /// type.
        /// </summary>
        ZensaTia.IList_IIsmReaction_ ZensaTia.IIsmMember.Reactions
        {
            get
            {
                if ((this.mIIsmCurveMember.Reactions != null))
                {
                    return new ZensaTia.CIList_IIsmReaction_(this.mIIsmCurveMember.Reactions);
                }
                else
                {
                    return null;
                }
            }
        }
        
        ZensaTia.IList_IIsmPointReaction_ ZensaTia.IIsmMember.PointReactions
        {
            get
            {
                if ((this.mIIsmCurveMember.PointReactions != null))
                {
                    return new ZensaTia.CIList_IIsmPointReaction_(this.mIIsmCurveMember.PointReactions);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// The story getter wraps in a new CIIsmStory, and the setter requires a non-null story to
        /// unwrap. This is the only settable IIsmMember property here.
        /// </summary>
        ZensaTia.IIsmStory ZensaTia.IIsmMember.Story
        {
            get
            {
                if ((this.mIIsmCurveMember.Story == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmStory(this.mIIsmCurveMember.Story);
                }
            }
            set
            {
                this.mIIsmCurveMember.Story = value.GetInterface();
            }
        }
        
        /// <summary>
        /// Id, ShortId, IsValid, Name and IsSubObject return the API values directly. They are
        /// neither cached nor wrapped, so each read reflects the API member's current state.
        /// </summary>
        public string Id
        {
            get
            {
                return this.mIIsmCurveMember.Id;
            }
        }
        
        public string ShortId
        {
            get
            {
                return this.mIIsmCurveMember.ShortId;
            }
        }
        
        public bool IsValid
        {
            get
            {
                return this.mIIsmCurveMember.IsValid;
            }
        }
        
        /// <summary>
        /// Builds a new CIIsmModel around the API model on each read, or returns null when the
        /// member has no model.
        /// </summary>
        ZensaTia.IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                if ((this.mIIsmCurveMember.Model == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmModel(this.mIIsmCurveMember.Model);
                }
            }
        }
        
        /// <summary>
        /// Returns the API enum value itself, not a ZensaTia type. This is the one property on
        /// IIsmObject that exposes a Bentley type directly.
        /// </summary>
        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                return this.mIIsmCurveMember.IsmType;
            }
        }
        
        public string Name
        {
            get
            {
                return this.mIIsmCurveMember.Name;
            }
            set
            {
                // Unlike the object-typed setters, this passes the string straight through without
                // any unwrapping, so null reaches the API unchanged.
                this.mIIsmCurveMember.Name = value;
            }
        }
        
        public bool IsSubObject
        {
            get
            {
                return this.mIIsmCurveMember.IsSubObject;
            }
        }
        
        /// <summary>
        /// Always wraps in the general CIIsmObject, whatever concrete kind the API shadow object
        /// is. Callers get only the IIsmObject view of it.
        /// </summary>
        ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                if ((this.mIIsmCurveMember.ShadowObject == null))
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIIsmObject(this.mIIsmCurveMember.ShadowObject);
                }
            }
        }
        
        /// <summary>
        /// A non-null API list is wrapped in a new sub-structure list wrapper. AssignToSubStructure
        /// and RemoveFromSubStructure below change its membership through the API.
        /// </summary>
        ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
        {
            get
            {
                if ((this.mIIsmCurveMember.AssignedToSubStructures != null))
                {
                    return new ZensaTia.CIList_IIsmSubStructure_(this.mIIsmCurveMember.AssignedToSubStructures);
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Public typed unwrap to the API curve member. Other ZensaTia wrappers that receive this
        /// object call GetInterface on it, in the same way this class's setters call it on their
        /// own arguments.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmCurveMember GetInterface()
        {
            return this.mIIsmCurveMember;
        }
        
        /// <summary>
        /// Unwraps the node, which must be non-null, and passes the tolerance through unchanged.
        /// The API's nullable bool comes back as a WellaNor wrapper.
        /// </summary>
        WellaNor.INullableBool ZensaTia.IIsmCurveMember.IsStartNode(ZensaTia.IIsmNode node, double tolerance)
        {
            // Example: an API result of true yields a new CINullableBool holding true. A result of
            // null yields a null reference, not a wrapper that holds null.
            System.Nullable<bool> ret_cs = this.mIIsmCurveMember.IsStartNode(node.GetInterface(), tolerance);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new WellaNor.CINullableBool(ret_cs);
            }
        }
        
        /// <summary>
        /// Same conversion as IsStartNode, applied to the API end-node test.
        /// </summary>
        WellaNor.INullableBool ZensaTia.IIsmCurveMember.IsEndNode(ZensaTia.IIsmNode node, double tolerance)
        {
            System.Nullable<bool> ret_cs = this.mIIsmCurveMember.IsEndNode(node.GetInterface(), tolerance);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new WellaNor.CINullableBool(ret_cs);
            }
        }
        
        /// <summary>
        /// Same conversion again, applied to the interior-node test. Callers must therefore check
        /// for a null return before reading the result.
        /// </summary>
        WellaNor.INullableBool ZensaTia.IIsmCurveMember.IsInteriorNode(ZensaTia.IIsmNode node, double tolerance)
        {
            System.Nullable<bool> ret_cs = this.mIIsmCurveMember.IsInteriorNode(node.GetInterface(), tolerance);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new WellaNor.CINullableBool(ret_cs);
            }
        }
        
        /// <summary>
        /// Returns the API's bool unchanged. This class adds no meaning to true or false beyond
        /// what the API reports.
        /// </summary>
        bool ZensaTia.IIsmCurveMember.AlignNodes()
        {
            return this.mIIsmCurveMember.AlignNodes();
        }
        
        /// <summary>
        /// Direct pass-through of the API call and its bool result.
        /// </summary>
        bool ZensaTia.IIsmCurveMember.SetUseBasedOnLocation()
        {
            return this.mIIsmCurveMember.SetUseBasedOnLocation();
        }
        
        /// <summary>
        /// A new zone created by the API is wrapped in a CIIsmShearStudZone. If the API returns
        /// null, null is returned and nothing is wrapped.
        /// </summary>
        ZensaTia.IIsmShearStudZone ZensaTia.IIsmCurveMember.AddShearStudZone()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone ret_cs = this.mIIsmCurveMember.AddShearStudZone();
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmShearStudZone(ret_cs);
            }
        }
        
        bool ZensaTia.IIsmCurveMember.CopyShadowShearStudZones(int studCount)
        {
            // studCount is passed through unchanged. No range checking happens at this layer.
            return this.mIIsmCurveMember.CopyShadowShearStudZones(studCount);
        }
        
        /// <summary>
        /// Each call runs the API calculation again and wraps its nullable double in a new
        /// CINullableDouble. Example: an API result of 6.5 becomes a wrapper holding 6.5, and an
        /// API null becomes null.
        /// </summary>
        WellaNor.INullableDouble ZensaTia.IIsmCurveMember.CalculateLength()
        {
            System.Nullable<double> ret_cs = this.mIIsmCurveMember.CalculateLength();
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new WellaNor.CINullableDouble(ret_cs);
            }
        }
        
        /// <summary>
        /// Volume follows the same nullable-double conversion as CalculateLength.
        /// </summary>
        WellaNor.INullableDouble ZensaTia.IIsmCurveMember.CalculateVolume()
        {
            System.Nullable<double> ret_cs = this.mIIsmCurveMember.CalculateVolume();
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new WellaNor.CINullableDouble(ret_cs);
            }
        }
        
        /// <summary>
        /// Weight follows the same nullable-double conversion as CalculateLength.
        /// </summary>
        WellaNor.INullableDouble ZensaTia.IIsmCurveMember.CalculateWeight()
        {
            System.Nullable<double> ret_cs = this.mIIsmCurveMember.CalculateWeight();
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new WellaNor.CINullableDouble(ret_cs);
            }
        }
        
        /// <summary>
        /// Wraps the API coordinate system in a new CIIsmCoordinateSystem3D, or returns null when
        /// the API gives none.
        /// </summary>
        ZensaTia.IIsmCoordinateSystem3D ZensaTia.IIsmCurveMember.CoordinateSystemAtStart()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D ret_cs = this.mIIsmCurveMember.CoordinateSystemAtStart();
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmCoordinateSystem3D(ret_cs);
            }
        }
        
        /// <summary>
        /// This and the other AdjustAll and Copy methods up to CopyShadowId return the API's bool
        /// result directly, with no state kept here.
        /// </summary>
        bool ZensaTia.IIsmCurveMember.ReverseLocationAndAdjustAll()
        {
            return this.mIIsmCurveMember.ReverseLocationAndAdjustAll();
        }
        
        bool ZensaTia.IIsmCurveMember.SetPlacementPointAndAdjustLocation(global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint placementPoint)
        {
            // The cast is to the same API enum type the parameter already has, so the value
            // reaches the API unchanged.
            return this.mIIsmCurveMember.SetPlacementPointAndAdjustLocation(((Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint)(placementPoint)));
        }
        
        bool ZensaTia.IIsmCurveMember.ForceOrientationPerpendicularToLocation()
        {
            return this.mIIsmCurveMember.ForceOrientationPerpendicularToLocation();
        }
        
        bool ZensaTia.IIsmCurveMember.CopyShadowMirrorAndAdjustAll()
        {
            return this.mIIsmCurveMember.CopyShadowMirrorAndAdjustAll();
        }
        
        bool ZensaTia.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation()
        {
            return this.mIIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation();
        }
        
        bool ZensaTia.IIsmCurveMember.CopyCompatibleShadowSystemKind()
        {
            return this.mIIsmCurveMember.CopyCompatibleShadowSystemKind();
        }
        
        bool ZensaTia.IIsmCurveMember.CopyShadowId(double tolerance)
        {
            // The tolerance goes straight to the API. The class keeps no default value for it.
            return this.mIIsmCurveMember.CopyShadowId(tolerance);
        }
        
        /// <summary>
        /// Each Add…Rebar and AddFeature… method passes id as-is to the API factory method of the
        /// same name. The API result is wrapped in the matching ZensaTia class, and a null API
        /// result maps to null.
        /// </summary>
        ZensaTia.IIsmAreaSurfaceRebar ZensaTia.IIsmSpanningMember.AddAreaSurfaceRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar ret_cs = this.mIIsmCurveMember.AddAreaSurfaceRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmAreaSurfaceRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// Returns a new CIIsmConcentratedSurfaceRebar, or null, using the same factory pattern.
        /// </summary>
        ZensaTia.IIsmConcentratedSurfaceRebar ZensaTia.IIsmSpanningMember.AddConcentratedSurfaceRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar ret_cs = this.mIIsmCurveMember.AddConcentratedSurfaceRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmConcentratedSurfaceRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// Spiral tie factory, which wraps into CIIsmSpiralTieRebar.
        /// </summary>
        ZensaTia.IIsmSpiralTieRebar ZensaTia.IIsmSpanningMember.AddSpiralTieRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar ret_cs = this.mIIsmCurveMember.AddSpiralTieRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmSpiralTieRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmCircleTieRebar ZensaTia.IIsmSpanningMember.AddCircleTieRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar ret_cs = this.mIIsmCurveMember.AddCircleTieRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmCircleTieRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// Rectangle tie factory. The lapped-top variant below has its own API method and its own
        /// wrapper type.
        /// </summary>
        ZensaTia.IIsmRectangleTieRebar ZensaTia.IIsmSpanningMember.AddRectangleTieRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar ret_cs = this.mIIsmCurveMember.AddRectangleTieRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmRectangleTieRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmLappedTopRectangleTieRebar ZensaTia.IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar ret_cs = this.mIIsmCurveMember.AddLappedTopRectangleTieRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmLappedTopRectangleTieRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmDiamondTieRebar ZensaTia.IIsmSpanningMember.AddDiamondTieRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar ret_cs = this.mIIsmCurveMember.AddDiamondTieRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmDiamondTieRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmOpenUTieRebar ZensaTia.IIsmSpanningMember.AddOpenUTieRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar ret_cs = this.mIIsmCurveMember.AddOpenUTieRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmOpenUTieRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// Perpendicular rebar factories, both straight and custom, with one wrapper type each.
        /// </summary>
        ZensaTia.IIsmStraightPerpendicularRebar ZensaTia.IIsmSpanningMember.AddStraightPerpendicularRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar ret_cs = this.mIIsmCurveMember.AddStraightPerpendicularRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmStraightPerpendicularRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmCustomPerpendicularRebar ZensaTia.IIsmSpanningMember.AddCustomPerpendicularRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar ret_cs = this.mIIsmCurveMember.AddCustomPerpendicularRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmCustomPerpendicularRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// The parallel rebar factories for circle, grid, layer, rectangle and custom shapes each
        /// call their own API method and wrap the result in a matching class.
        /// </summary>
        ZensaTia.IIsmCircleParallelRebar ZensaTia.IIsmSpanningMember.AddCircleParallelRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar ret_cs = this.mIIsmCurveMember.AddCircleParallelRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmCircleParallelRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmGridParallelRebar ZensaTia.IIsmSpanningMember.AddGridParallelRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar ret_cs = this.mIIsmCurveMember.AddGridParallelRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmGridParallelRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmLayerParallelRebar ZensaTia.IIsmSpanningMember.AddLayerParallelRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar ret_cs = this.mIIsmCurveMember.AddLayerParallelRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmLayerParallelRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmRectangleParallelRebar ZensaTia.IIsmSpanningMember.AddRectangleParallelRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar ret_cs = this.mIIsmCurveMember.AddRectangleParallelRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmRectangleParallelRebar(ret_cs);
            }
        }
        
        ZensaTia.IIsmCustomParallelRebar ZensaTia.IIsmSpanningMember.AddCustomParallelRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar ret_cs = this.mIIsmCurveMember.AddCustomParallelRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmCustomParallelRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// Single rebar factory. It follows the same id pass-through and null mapping as the
        /// others.
        /// </summary>
        ZensaTia.IIsmSingleRebar ZensaTia.IIsmSpanningMember.AddSingleRebar(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar ret_cs = this.mIIsmCurveMember.AddSingleRebar(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmSingleRebar(ret_cs);
            }
        }
        
        /// <summary>
        /// Feature factories for addition and subtraction use the same pattern as the rebar
        /// factories.
        /// </summary>
        ZensaTia.IIsmFeatureAddition ZensaTia.IIsmSpanningMember.AddFeatureAddition(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition ret_cs = this.mIIsmCurveMember.AddFeatureAddition(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmFeatureAddition(ret_cs);
            }
        }
        
        ZensaTia.IIsmFeatureSubtraction ZensaTia.IIsmSpanningMember.AddFeatureSubtraction(string id)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction ret_cs = this.mIIsmCurveMember.AddFeatureSubtraction(id);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmFeatureSubtraction(ret_cs);
            }
        }
        
        bool ZensaTia.IIsmMember.IsNodeConnectedTo(ZensaTia.IIsmMember member)
        {
            // For an argument that is itself a CIIsmCurveMember, member.GetInterface() resolves to
            // the explicit IIsmMember.GetInterface below. That call returns the argument's wrapped
            // API object, so two API members are compared.
            return this.mIIsmCurveMember.IsNodeConnectedTo(member.GetInterface());
        }
        
        bool ZensaTia.IIsmMember.TouchesStory(ZensaTia.IIsmStory story)
        {
            // Requires a non-null story to unwrap. TouchesOrOnStory below takes the same argument.
            return this.mIIsmCurveMember.TouchesStory(story.GetInterface());
        }
        
        bool ZensaTia.IIsmMember.TouchesOrOnStory(ZensaTia.IIsmStory story)
        {
            return this.mIIsmCurveMember.TouchesOrOnStory(story.GetInterface());
        }
        
        ZensaTia.IList_IIsmStory_ ZensaTia.IIsmMember.StoriesTouched()
        {
            // The API list is wrapped without a null test, so this method always returns a wrapper
            // object, never null. StoriesTouchedOrOn does the same.
            return new ZensaTia.CIList_IIsmStory_(this.mIIsmCurveMember.StoriesTouched());
        }
        
        ZensaTia.IList_IIsmStory_ ZensaTia.IIsmMember.StoriesTouchedOrOn()
        {
            return new ZensaTia.CIList_IIsmStory_(this.mIIsmCurveMember.StoriesTouchedOrOn());
        }
        
        bool ZensaTia.IIsmMember.IsSpanningMember()
        {
            // The API answers this type query. The wrapper does not infer anything from the
            // interfaces it implements.
            return this.mIIsmCurveMember.IsSpanningMember();
        }
        
        bool ZensaTia.IIsmMember.IsSupportMember()
        {
            return this.mIIsmCurveMember.IsSupportMember();
        }
        
        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            // Delegates removal to the API. This wrapper keeps its reference to the API member
            // afterward, and its members still delegate to it.
            this.mIIsmCurveMember.RemoveFromModel();
        }
        
        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            // longTag is passed through, and the API's string is returned unchanged.
            return this.mIIsmCurveMember.ErrorReportingTag(longTag);
        }
        
        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            // The property name is passed as a plain string. CopyAllShadowProperties applies the
            // same API action to every property in one call.
            return this.mIIsmCurveMember.CopyShadowProperty(propertyName);
        }
        
        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            return this.mIIsmCurveMember.CopyAllShadowProperties();
        }
        
        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            return this.mIIsmCurveMember.SupportsCommand(command);
        }
        
        object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            // The parameters array is unwrapped and must be non-null. The API's result comes back
            // as a raw object, with no ZensaTia wrapping applied.
            return this.mIIsmCurveMember.Command(command, parameters.GetInterface());
        }
        
        bool ZensaTia.IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            // The other object is unwrapped through its IIsmObject.GetInterface, so the comparison
            // runs on API objects.
            return this.mIIsmCurveMember.EquivalentTo(otherObject.GetInterface());
        }
        
        string ZensaTia.IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return this.mIIsmCurveMember.DifferencesFrom(otherObject.GetInterface());
        }
        
        ZensaTia.IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            // skipChecks must be non-null to unwrap. The API result is always wrapped, so this
            // method never returns null itself.
            return new ZensaTia.CIList_IIsmStandardsError_(this.mIIsmCurveMember.StandardsCheck(skipChecks.GetInterface()));
        }
        
        void ZensaTia.IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            // Unwraps the sub-structure and lets the API record the assignment. The change shows
            // up on later reads of AssignedToSubStructures.
            this.mIIsmCurveMember.AssignToSubStructure(subStructure.GetInterface());
        }
        
        void ZensaTia.IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            this.mIIsmCurveMember.RemoveFromSubStructure(subStructure.GetInterface());
        }
        
        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values come back as raw objects. Unlike the typed properties above, nothing
            // here is converted to a ZensaTia type.
            return this.mIIsmCurveMember.GetProperty(propertyName);
        }
        
        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // The default is passed to the API unchanged and may be any object, including null.
            return this.mIIsmCurveMember.GetPropertyOrDefault(propertyName, defaultValue);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            // The value is passed through untouched. Any conversion or validation happens in the
            // API.
            this.mIIsmCurveMember.SetProperty(propertyName, value);
        }
        
        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return this.mIIsmCurveMember.IsPropertySupported(propertyName);
        }
        
        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return this.mIIsmCurveMember.IsPropertyDefined(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            this.mIIsmCurveMember.ClearProperty(propertyName);
        }
        
        /// <summary>
        /// Property info is wrapped in a new CIIsmPropertyInfo, or null is returned when the API
        /// finds no info for that name.
        /// </summary>
        ZensaTia.IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo ret_cs = this.mIIsmCurveMember.GetPropertyInfo(propertyName);
            if ((ret_cs == null))
            {
                return null;
            }
            else
            {
                return new ZensaTia.CIIsmPropertyInfo(ret_cs);
            }
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            // SupportedProperties, DefinedProperties and DefinedCustomProperties wrap the API list
            // without a null test, so each call returns a new list wrapper.
            return new WellaNor.CIList_string_(this.mIIsmCurveMember.SupportedProperties());
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(this.mIIsmCurveMember.DefinedProperties());
        }
        
        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // The user-value string calls pass names and values straight to the API.
            return this.mIIsmCurveMember.GetUserValueString(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            this.mIIsmCurveMember.SetUserValueString(propertyName, userValue);
        }
        
        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            // The custom property getter, setter and clear methods are string-only pass-throughs.
            return this.mIIsmCurveMember.GetCustomProperty(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            this.mIIsmCurveMember.SetCustomProperty(propertyName, value);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            this.mIIsmCurveMember.ClearCustomProperty(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            this.mIIsmCurveMember.ClearAllCustomProperties();
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(this.mIIsmCurveMember.DefinedCustomProperties());
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            // The list of names to keep must be non-null, because it is unwrapped before the API
            // call.
            this.mIIsmCurveMember.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        
        /// <summary>
        /// This and the next three explicit overloads return the same field, each typed as a
        /// different API base interface. Each cast is implicit, which follows from the API curve
        /// member type implementing all four.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember ZensaTia.IIsmSpanningMember.GetInterface()
        {
            return this.mIIsmCurveMember;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMember ZensaTia.IIsmMember.GetInterface()
        {
            return this.mIIsmCurveMember;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return this.mIIsmCurveMember;
        }
        
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmCurveMember;
        }
        
        /// <summary>
        /// Returns the wrapped API member typed as object. Its result is the same reference that
        /// every GetInterface overload returns.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmCurveMember;
        }
    }
    #pragma warning restore 1591
}
