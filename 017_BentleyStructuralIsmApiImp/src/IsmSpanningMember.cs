/*
 * Defines the abstract spanning member of the structural model on top of IsmMember, adding one
 * editable enum property, LoadResistance, and four reverse reference lists: Loads, Rebars,
 * RepresentedBySupports and Features. InitializePropertyHolderInfo registers those properties by
 * name, and the public getters and setters read and write them through the same names. The Add
 * methods create rebar and feature sub-objects through Model.AddSubObject, passing this member as
 * the owner and generating an id when the caller gives null. StandardsCheck and
 * AssignToSubStructure run the IsmMember behaviour first and then extend it. The same members are
 * also exposed through the Api_3_0, Api_4_0 and Api_5_0 interfaces, whose explicit implementations
 * forward to the public members and convert types through SC.
 */
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/*' />
    public abstract partial class IsmSpanningMember : IsmMember
        , Api_3_0.IIsmSpanningMember
#pragma warning disable CS0618 // Type or member is obsolete
        , Api_4_0.IIsmSpanningMember
        , Api_5_0.IIsmSpanningMember
#pragma warning restore CS0618 // Type or member is obsolete
        {
        #region Public static methods

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="InitializePropertyHolderInfo"]/*' />
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
            {
            // A static method hidden with new is not chained automatically, so this call is what
            // puts the inherited IsmMember properties into info before the spanning-member ones
            // are added.
            IsmMember.InitializePropertyHolderInfo(info);

            // LoadResistance is registered for API versions V1 through V5 as an editable enum of
            // the Api_5_0 type. The getter below casts the stored value to that same type, so the
            // registered type and that cast must stay in step.
            info.AddEcEnumProperty("LoadResistance", Api.V1, Api.V5, typeof(Api_5_0.IsmLoadResistance), PropertyEditability.Editable);
            // Reverse Reference List Properties
            info.AddReverseReferenceListPropertyWithEcClass("Loads", Api.V1, Api.V5, "IsmMemberLoad_Member", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmMemberLoad));
            // Like Loads just above, each reverse reference list is read-only from this side and
            // optional, and it is tied to a named EC relationship class and item type. Rebars is
            // available from API version V2 onward, while Loads is available from V1.
            info.AddReverseReferenceListPropertyWithEcClass("Rebars", Api.V2, Api.V5, "IsmRebar_Members", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmRebar));
            // RepresentedBySupports and Features both start at API version V3. Their property
            // names must match the strings used by the getters further down.
            info.AddReverseReferenceListPropertyWithEcClass("RepresentedBySupports", Api.V3, Api.V5, "IsmSupportMember_RepresentedMembers", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmSupportMember));
            // The relationship class name links each feature to this member from the feature's
            // side, which is why the list is readable here but not editable.
            info.AddReverseReferenceListPropertyWithEcClass("Features", Api.V3, Api.V5, "IsmFeature_Member", PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmFeature));
            }
        #endregion

        #region Public constructor

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/ctor/*' />
        public IsmSpanningMember(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel) { }
        #endregion

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="StandardsCheck"]/*' />
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
            {
            // The checks from IsmMember run first, and this member's own rule is added to the same
            // results object after them.
            base.StandardsCheck(checkResults);
            // The current LoadResistance value, which is null when it was never set, is passed to
            // CheckNonNull under the key "LoadResistance.Required" together with the message to
            // report.
            checkResults.CheckNonNull("LoadResistance.Required", this, LoadResistance, "LoadResistance must be set.");
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="IsSpanningMember"]/*' />
        public override bool IsSpanningMember()
            {
            // Together with IsSupportMember, this override lets callers tell member kinds apart
            // without type tests. A spanning member answers true here.
            return true;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="IsSupportMember"]/*' />
        public override bool IsSupportMember()
            {
            // A spanning member is never treated as a support member, whatever subclass it is.
            return false;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AssignToSubStructure"]/*' />
        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
            {
            // The IsmMember part is assigned first, and then the objects reached through this
            // member's reverse lists are handed to the same substructure.
            base.AssignToSubStructure(ismSubStructure); // IsmMember
            // Reverse Reference List Properties
            AssignToSubStructure(ismSubStructure, Features);
            AssignToSubStructure(ismSubStructure, Loads);
            AssignToSubStructure(ismSubStructure, Rebars);
            }

        #region Public properties

        #region EC enum properties

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/property[@name="LoadResistance"]/*' />
        public Api_5_0.IsmLoadResistance? LoadResistance
            {
            // The stored value is cast to the nullable Api_5_0 enum, so an unset property comes
            // back as null rather than as a default enum value.
            get { return (Api_5_0.IsmLoadResistance?)GetProperty("LoadResistance"); }
            // Null is forwarded unchanged, which clears or unsets the value. StandardsCheck then
            // reports it under "LoadResistance.Required".
            set { SetProperty("LoadResistance", value); }
            }
        #endregion

        #region Reverse Reference List Properties

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/property[@name="Loads"]/*' />
        public List<IsmMemberLoad> Loads
            {
            // This list has no setter. Entries come from the "Loads" reverse relationship, in
            // which each member load refers to this member.
            get { return GetNeverNullListProperty<IsmMemberLoad>("Loads"); }
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddAreaSurfaceRebar"]/*' />
        public IsmAreaSurfaceRebar AddAreaSurfaceRebar(string id)
            {
            // Only null triggers a generated id. An empty string is not null, so it passes through
            // unchanged as the id.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            // The argument order is the id first and then the owning member. Every Add method in
            // this class builds its argument array this way, and only the object type passed to
            // AddSubObject changes.
            object[] arguments = new object[] { id1, this };
            // The object type value selects what AddSubObject builds. The cast throws
            // InvalidCastException if a different type comes back, and it yields null if null
            // comes back.
            IsmAreaSurfaceRebar result = (IsmAreaSurfaceRebar)Model.AddSubObject(Api_5_0.IsmObjectType.AreaSurfaceRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddConcentratedSurfaceRebar"]/*' />
        public IsmConcentratedSurfaceRebar AddConcentratedSurfaceRebar(string id)
            {
            // This follows the same steps as AddAreaSurfaceRebar: a null id is replaced, the owner
            // is passed second, and the result is cast to the concrete type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            // The ConcentratedSurfaceRebar object type must match the cast target on this line. If
            // the two differ, the cast fails at run time.
            IsmConcentratedSurfaceRebar result = (IsmConcentratedSurfaceRebar)Model.AddSubObject(Api_5_0.IsmObjectType.ConcentratedSurfaceRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddCustomPerpendicularRebar"]/*' />
        public IsmCustomPerpendicularRebar AddCustomPerpendicularRebar(string id)
            {
            // A caller that needs a known id must pass it here. Otherwise IsmIdGenerator supplies
            // a regular id.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmCustomPerpendicularRebar result = (IsmCustomPerpendicularRebar)Model.AddSubObject(Api_5_0.IsmObjectType.CustomPerpendicularRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddCircleTieRebar"]/*' />
        public IsmCircleTieRebar AddCircleTieRebar(string id)
            {
            // Each tie-rebar factory from here through AddOpenUTieRebar differs only in the object
            // type it requests and the type it casts to.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmCircleTieRebar result = (IsmCircleTieRebar)Model.AddSubObject(Api_5_0.IsmObjectType.CircleTieRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddSpiralTieRebar"]/*' />
        public IsmSpiralTieRebar AddSpiralTieRebar(string id)
            {
            // Null is the only id value that is replaced. Any other string, including a duplicate,
            // is passed to AddSubObject as it is.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmSpiralTieRebar result = (IsmSpiralTieRebar)Model.AddSubObject(Api_5_0.IsmObjectType.SpiralTieRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddRectangleTieRebar"]/*' />
        public IsmRectangleTieRebar AddRectangleTieRebar(string id)
            {
            // The arguments array is created fresh on each call, so two calls never share or alter
            // each other's arguments.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmRectangleTieRebar result = (IsmRectangleTieRebar)Model.AddSubObject(Api_5_0.IsmObjectType.RectangleTieRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddLappedTopRectangleTieRebar"]/*' />
        public IsmLappedTopRectangleTieRebar AddLappedTopRectangleTieRebar(string id)
            {
            // Same pattern as above, requesting the LappedTopRectangleTieRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmLappedTopRectangleTieRebar result = (IsmLappedTopRectangleTieRebar)Model.AddSubObject(Api_5_0.IsmObjectType.LappedTopRectangleTieRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddDiamondTieRebar"]/*' />
        public IsmDiamondTieRebar AddDiamondTieRebar(string id)
            {
            // Same pattern as above, requesting the DiamondTieRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmDiamondTieRebar result = (IsmDiamondTieRebar)Model.AddSubObject(Api_5_0.IsmObjectType.DiamondTieRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddOpenUTieRebar"]/*' />
        public IsmOpenUTieRebar AddOpenUTieRebar(string id)
            {
            // Same pattern as above, requesting the OpenUTieRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmOpenUTieRebar result = (IsmOpenUTieRebar)Model.AddSubObject(Api_5_0.IsmObjectType.OpenUTieRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddStraightPerpendicularRebar"]/*' />
        public IsmStraightPerpendicularRebar AddStraightPerpendicularRebar(string id)
            {
            // Same pattern as above, requesting the StraightPerpendicularRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmStraightPerpendicularRebar result = (IsmStraightPerpendicularRebar)Model.AddSubObject(Api_5_0.IsmObjectType.StraightPerpendicularRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddCustomParallelRebar"]/*' />
        public IsmCustomParallelRebar AddCustomParallelRebar(string id)
            {
            // The parallel-rebar factories from here through AddRectangleParallelRebar also repeat
            // this pattern, each with its own object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmCustomParallelRebar result = (IsmCustomParallelRebar)Model.AddSubObject(Api_5_0.IsmObjectType.CustomParallelRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddCircleParallelRebar"]/*' />
        public IsmCircleParallelRebar AddCircleParallelRebar(string id)
            {
            // Same pattern as above, requesting the CircleParallelRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmCircleParallelRebar result = (IsmCircleParallelRebar)Model.AddSubObject(Api_5_0.IsmObjectType.CircleParallelRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddGridParallelRebar"]/*' />
        public IsmGridParallelRebar AddGridParallelRebar(string id)
            {
            // Same pattern as above, requesting the GridParallelRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmGridParallelRebar result = (IsmGridParallelRebar)Model.AddSubObject(Api_5_0.IsmObjectType.GridParallelRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddLayerParallelRebar"]/*' />
        public IsmLayerParallelRebar AddLayerParallelRebar(string id)
            {
            // Same pattern as above, requesting the LayerParallelRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmLayerParallelRebar result = (IsmLayerParallelRebar)Model.AddSubObject(Api_5_0.IsmObjectType.LayerParallelRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddRectangleParallelRebar"]/*' />
        public IsmRectangleParallelRebar AddRectangleParallelRebar(string id)
            {
            // Same pattern as above, requesting the RectangleParallelRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmRectangleParallelRebar result = (IsmRectangleParallelRebar)Model.AddSubObject(Api_5_0.IsmObjectType.RectangleParallelRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddSingleRebar"]/*' />
        public IsmSingleRebar AddSingleRebar(string id)
            {
            // Same pattern as above, requesting the SingleRebar object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmSingleRebar result = (IsmSingleRebar)Model.AddSubObject(Api_5_0.IsmObjectType.SingleRebar, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/property[@name="Rebars"]/*' />
        public List<IsmRebar> Rebars
            {
            // This reads the "Rebars" reverse relationship registered for API version V2 onward.
            // Rebars created by the Add methods above refer to this member as their owner
            // argument.
            get { return GetNeverNullListProperty<IsmRebar>("Rebars"); }
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/property[@name="RepresentedBySupports"]/*' />
        public List<IsmSupportMember> RepresentedBySupports
            {
            // This is read through the "RepresentedBySupports" relationship, which is registered
            // as readable only.
            get { return GetNeverNullListProperty<IsmSupportMember>("RepresentedBySupports"); }
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/property[@name="Features"]/*' />
        public List<IsmFeature> Features
            {
            // The Features list holds the objects linked through "IsmFeature_Member".
            // AddFeatureAddition and AddFeatureSubtraction below pass this member as the owner
            // argument to AddSubObject.
            get { return GetNeverNullListProperty<IsmFeature>("Features"); }
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddFeatureAddition"]/*' />
        public IsmFeatureAddition AddFeatureAddition(string id)
            {
            // This uses the same id and owner steps as the rebar factories, requesting the
            // FeatureAddition object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmFeatureAddition result = (IsmFeatureAddition)Model.AddSubObject(Api_5_0.IsmObjectType.FeatureAddition, arguments);
            return result;
            }

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="AddFeatureSubtraction"]/*' />
        public IsmFeatureSubtraction AddFeatureSubtraction(string id)
            {
            // This uses the same steps again, requesting the FeatureSubtraction object type.
            string id1 = id ?? IsmIdGenerator.GenerateRegularId();

            object[] arguments = new object[] { id1, this };
            IsmFeatureSubtraction result = (IsmFeatureSubtraction)Model.AddSubObject(Api_5_0.IsmObjectType.FeatureSubtraction, arguments);
            return result;
            }

        #endregion

        /// <include file='../Api/Doc/Members.xml' path='doc/type[@name="IsmSpanningMember"]/method[@name="GetBoundingBox"]/*' />
        public virtual IsmBoundingBox GetBoundingBox()
            {
            // At this level there is no geometry to measure, so the result is null unless a
            // derived class overrides this method. Callers have to handle a null box.
            return null;
            }

        #endregion

        #region Explicit Interface methods
        #region IIsmSpanningMember
        /// <summary>
        /// Each Api_3_0 factory forwards to the public method of the same name. The concrete return
        /// value converts implicitly to the interface type, so a null id is still replaced exactly
        /// as described above.
        /// </summary>
        Api_3_0.IIsmAreaSurfaceRebar Api_3_0.IIsmSpanningMember.AddAreaSurfaceRebar(string id) { return this.AddAreaSurfaceRebar(id); }
        Api_3_0.IIsmCircleParallelRebar Api_3_0.IIsmSpanningMember.AddCircleParallelRebar(string id) { return this.AddCircleParallelRebar(id); }
        Api_3_0.IIsmCircleTieRebar Api_3_0.IIsmSpanningMember.AddCircleTieRebar(string id) { return this.AddCircleTieRebar(id); }
        Api_3_0.IIsmConcentratedSurfaceRebar Api_3_0.IIsmSpanningMember.AddConcentratedSurfaceRebar(string id) { return this.AddConcentratedSurfaceRebar(id); }
        Api_3_0.IIsmCustomParallelRebar Api_3_0.IIsmSpanningMember.AddCustomParallelRebar(string id) { return this.AddCustomParallelRebar(id); }
        Api_3_0.IIsmCustomPerpendicularRebar Api_3_0.IIsmSpanningMember.AddCustomPerpendicularRebar(string id) { return this.AddCustomPerpendicularRebar(id); }
        Api_3_0.IIsmDiamondTieRebar Api_3_0.IIsmSpanningMember.AddDiamondTieRebar(string id) { return this.AddDiamondTieRebar(id); }
        Api_3_0.IIsmFeatureAddition Api_3_0.IIsmSpanningMember.AddFeatureAddition(string id) { return this.AddFeatureAddition(id); }
        Api_3_0.IIsmFeatureSubtraction Api_3_0.IIsmSpanningMember.AddFeatureSubtraction(string id) { return this.AddFeatureSubtraction(id); }
        Api_3_0.IIsmGridParallelRebar Api_3_0.IIsmSpanningMember.AddGridParallelRebar(string id) { return this.AddGridParallelRebar(id); }
        Api_3_0.IIsmLappedTopRectangleTieRebar Api_3_0.IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id) { return this.AddLappedTopRectangleTieRebar(id); }
        Api_3_0.IIsmLayerParallelRebar Api_3_0.IIsmSpanningMember.AddLayerParallelRebar(string id) { return this.AddLayerParallelRebar(id); }
        Api_3_0.IIsmOpenUTieRebar Api_3_0.IIsmSpanningMember.AddOpenUTieRebar(string id) { return this.AddOpenUTieRebar(id); }
        Api_3_0.IIsmRectangleParallelRebar Api_3_0.IIsmSpanningMember.AddRectangleParallelRebar(string id) { return this.AddRectangleParallelRebar(id); }
        Api_3_0.IIsmRectangleTieRebar Api_3_0.IIsmSpanningMember.AddRectangleTieRebar(string id) { return this.AddRectangleTieRebar(id); }
        Api_3_0.IIsmSingleRebar Api_3_0.IIsmSpanningMember.AddSingleRebar(string id) { return this.AddSingleRebar(id); }
        Api_3_0.IIsmSpiralTieRebar Api_3_0.IIsmSpanningMember.AddSpiralTieRebar(string id) { return this.AddSpiralTieRebar(id); }
        Api_3_0.IIsmStraightPerpendicularRebar Api_3_0.IIsmSpanningMember.AddStraightPerpendicularRebar(string id) { return this.AddStraightPerpendicularRebar(id); }

        /// <summary>
        /// Each read of this property calls the Features getter again and hands its result to
        /// SC.Cast3 to produce the Api_3_0 interface list.
        /// </summary>
        System.Collections.Generic.IList<Api_3_0.IIsmFeature> Api_3_0.IIsmSpanningMember.Features => SC.Cast3(Features);
        Api_3_0.IsmLoadResistance? Api_3_0.IIsmSpanningMember.LoadResistance
            {
            // The stored Api_5_0 value is converted to the Api_3_0 enum through SC.Cast3 on every
            // read.
            get => SC.Cast3(LoadResistance);
            // The incoming value goes through SC.Cast and is assigned to the public LoadResistance
            // property. As a result, all three interface versions read and write the one stored
            // value.
            set => LoadResistance = SC.Cast(value);
            }

        /// <summary>
        /// Loads, Rebars and RepresentedBySupports are exposed to Api_3_0 in the same way as
        /// Features, each through SC.Cast3.
        /// </summary>
        System.Collections.Generic.IList<Api_3_0.IIsmMemberLoad> Api_3_0.IIsmSpanningMember.Loads => SC.Cast3(Loads);
        System.Collections.Generic.IList<Api_3_0.IIsmRebar> Api_3_0.IIsmSpanningMember.Rebars => SC.Cast3(Rebars);
        System.Collections.Generic.IList<Api_3_0.IIsmSupportMember> Api_3_0.IIsmSpanningMember.RepresentedBySupports => SC.Cast3(RepresentedBySupports);
        #endregion

        #region IIsmSpanningMember
        /// <summary>
        /// The Api_4_0 factories forward to the same public methods as the Api_3_0 ones, so the two
        /// interfaces produce the same kind of object.
        /// </summary>
        Api_4_0.IIsmAreaSurfaceRebar Api_4_0.IIsmSpanningMember.AddAreaSurfaceRebar(string id) { return this.AddAreaSurfaceRebar(id); }
        Api_4_0.IIsmCircleParallelRebar Api_4_0.IIsmSpanningMember.AddCircleParallelRebar(string id) { return this.AddCircleParallelRebar(id); }
        Api_4_0.IIsmCircleTieRebar Api_4_0.IIsmSpanningMember.AddCircleTieRebar(string id) { return this.AddCircleTieRebar(id); }
        Api_4_0.IIsmConcentratedSurfaceRebar Api_4_0.IIsmSpanningMember.AddConcentratedSurfaceRebar(string id) { return this.AddConcentratedSurfaceRebar(id); }
        Api_4_0.IIsmCustomParallelRebar Api_4_0.IIsmSpanningMember.AddCustomParallelRebar(string id) { return this.AddCustomParallelRebar(id); }
        Api_4_0.IIsmCustomPerpendicularRebar Api_4_0.IIsmSpanningMember.AddCustomPerpendicularRebar(string id) { return this.AddCustomPerpendicularRebar(id); }
        Api_4_0.IIsmDiamondTieRebar Api_4_0.IIsmSpanningMember.AddDiamondTieRebar(string id) { return this.AddDiamondTieRebar(id); }
        Api_4_0.IIsmFeatureAddition Api_4_0.IIsmSpanningMember.AddFeatureAddition(string id) { return this.AddFeatureAddition(id); }
        Api_4_0.IIsmFeatureSubtraction Api_4_0.IIsmSpanningMember.AddFeatureSubtraction(string id) { return this.AddFeatureSubtraction(id); }
        Api_4_0.IIsmGridParallelRebar Api_4_0.IIsmSpanningMember.AddGridParallelRebar(string id) { return this.AddGridParallelRebar(id); }
        Api_4_0.IIsmLappedTopRectangleTieRebar Api_4_0.IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id) { return this.AddLappedTopRectangleTieRebar(id); }
        Api_4_0.IIsmLayerParallelRebar Api_4_0.IIsmSpanningMember.AddLayerParallelRebar(string id) { return this.AddLayerParallelRebar(id); }
        Api_4_0.IIsmOpenUTieRebar Api_4_0.IIsmSpanningMember.AddOpenUTieRebar(string id) { return this.AddOpenUTieRebar(id); }
        Api_4_0.IIsmRectangleParallelRebar Api_4_0.IIsmSpanningMember.AddRectangleParallelRebar(string id) { return this.AddRectangleParallelRebar(id); }
        Api_4_0.IIsmRectangleTieRebar Api_4_0.IIsmSpanningMember.AddRectangleTieRebar(string id) { return this.AddRectangleTieRebar(id); }
        Api_4_0.IIsmSingleRebar Api_4_0.IIsmSpanningMember.AddSingleRebar(string id) { return this.AddSingleRebar(id); }
        Api_4_0.IIsmSpiralTieRebar Api_4_0.IIsmSpanningMember.AddSpiralTieRebar(string id) { return this.AddSpiralTieRebar(id); }
        Api_4_0.IIsmStraightPerpendicularRebar Api_4_0.IIsmSpanningMember.AddStraightPerpendicularRebar(string id) { return this.AddStraightPerpendicularRebar(id); }

        /// <summary>
        /// Api_4_0 callers get Features through SC.Cast4 rather than SC.Cast3.
        /// </summary>
        System.Collections.Generic.IList<Api_4_0.IIsmFeature> Api_4_0.IIsmSpanningMember.Features => SC.Cast4(Features);
        Api_4_0.IsmLoadResistance? Api_4_0.IIsmSpanningMember.LoadResistance
            {
            // Reads are converted from the stored Api_5_0 enum through SC.Cast4.
            get => SC.Cast4(LoadResistance);
            // Writes use the same SC.Cast path as Api_3_0 before assignment, so a value set
            // through Api_4_0 can be read back through any version.
            set => LoadResistance = SC.Cast(value);
            }

        /// <summary>
        /// The remaining Api_4_0 lists use SC.Cast4, each on a fresh read of the matching public
        /// list property.
        /// </summary>
        System.Collections.Generic.IList<Api_4_0.IIsmMemberLoad> Api_4_0.IIsmSpanningMember.Loads => SC.Cast4(Loads);
        System.Collections.Generic.IList<Api_4_0.IIsmRebar> Api_4_0.IIsmSpanningMember.Rebars => SC.Cast4(Rebars);
        System.Collections.Generic.IList<Api_4_0.IIsmSupportMember> Api_4_0.IIsmSpanningMember.RepresentedBySupports => SC.Cast4(RepresentedBySupports);
        #endregion

        #region IIsmSpanningMember
        /// <summary>
        /// The Api_5_0 factories forward to the public methods as well, so all three interface
        /// versions share one implementation per object kind.
        /// </summary>
        Api_5_0.IIsmAreaSurfaceRebar Api_5_0.IIsmSpanningMember.AddAreaSurfaceRebar(string id) { return this.AddAreaSurfaceRebar(id); }
        Api_5_0.IIsmCircleParallelRebar Api_5_0.IIsmSpanningMember.AddCircleParallelRebar(string id) { return this.AddCircleParallelRebar(id); }
        Api_5_0.IIsmCircleTieRebar Api_5_0.IIsmSpanningMember.AddCircleTieRebar(string id) { return this.AddCircleTieRebar(id); }
        Api_5_0.IIsmConcentratedSurfaceRebar Api_5_0.IIsmSpanningMember.AddConcentratedSurfaceRebar(string id) { return this.AddConcentratedSurfaceRebar(id); }
        Api_5_0.IIsmCustomParallelRebar Api_5_0.IIsmSpanningMember.AddCustomParallelRebar(string id) { return this.AddCustomParallelRebar(id); }
        Api_5_0.IIsmCustomPerpendicularRebar Api_5_0.IIsmSpanningMember.AddCustomPerpendicularRebar(string id) { return this.AddCustomPerpendicularRebar(id); }
        Api_5_0.IIsmDiamondTieRebar Api_5_0.IIsmSpanningMember.AddDiamondTieRebar(string id) { return this.AddDiamondTieRebar(id); }
        Api_5_0.IIsmFeatureAddition Api_5_0.IIsmSpanningMember.AddFeatureAddition(string id) { return this.AddFeatureAddition(id); }
        Api_5_0.IIsmFeatureSubtraction Api_5_0.IIsmSpanningMember.AddFeatureSubtraction(string id) { return this.AddFeatureSubtraction(id); }
        Api_5_0.IIsmGridParallelRebar Api_5_0.IIsmSpanningMember.AddGridParallelRebar(string id) { return this.AddGridParallelRebar(id); }
        Api_5_0.IIsmLappedTopRectangleTieRebar Api_5_0.IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id) { return this.AddLappedTopRectangleTieRebar(id); }
        Api_5_0.IIsmLayerParallelRebar Api_5_0.IIsmSpanningMember.AddLayerParallelRebar(string id) { return this.AddLayerParallelRebar(id); }
        Api_5_0.IIsmOpenUTieRebar Api_5_0.IIsmSpanningMember.AddOpenUTieRebar(string id) { return this.AddOpenUTieRebar(id); }
        Api_5_0.IIsmRectangleParallelRebar Api_5_0.IIsmSpanningMember.AddRectangleParallelRebar(string id) { return this.AddRectangleParallelRebar(id); }
        Api_5_0.IIsmRectangleTieRebar Api_5_0.IIsmSpanningMember.AddRectangleTieRebar(string id) { return this.AddRectangleTieRebar(id); }
        Api_5_0.IIsmSingleRebar Api_5_0.IIsmSpanningMember.AddSingleRebar(string id) { return this.AddSingleRebar(id); }
        Api_5_0.IIsmSpiralTieRebar Api_5_0.IIsmSpanningMember.AddSpiralTieRebar(string id) { return this.AddSpiralTieRebar(id); }
        Api_5_0.IIsmStraightPerpendicularRebar Api_5_0.IIsmSpanningMember.AddStraightPerpendicularRebar(string id) { return this.AddStraightPerpendicularRebar(id); }

        /// <summary>
        /// Features is converted for Api_5_0 through SC.Cast5.
        /// </summary>
        System.Collections.Generic.IList<Api_5_0.IIsmFeature> Api_5_0.IIsmSpanningMember.Features => SC.Cast5(Features);
        Api_5_0.IsmLoadResistance? Api_5_0.IIsmSpanningMember.LoadResistance
            {
            // The property is already typed as the Api_5_0 enum, but reads still pass through
            // SC.Cast5 like the other versions.
            get => SC.Cast5(LoadResistance);
            // Writes from Api_5_0 also go through SC.Cast before reaching the public setter and
            // SetProperty.
            set => LoadResistance = SC.Cast(value);
            }

        /// <summary>
        /// Loads, Rebars and RepresentedBySupports reach Api_5_0 callers through SC.Cast5, each on
        /// a fresh read of the public list property.
        /// </summary>
        System.Collections.Generic.IList<Api_5_0.IIsmMemberLoad> Api_5_0.IIsmSpanningMember.Loads => SC.Cast5(Loads);
        System.Collections.Generic.IList<Api_5_0.IIsmRebar> Api_5_0.IIsmSpanningMember.Rebars => SC.Cast5(Rebars);
        System.Collections.Generic.IList<Api_5_0.IIsmSupportMember> Api_5_0.IIsmSpanningMember.RepresentedBySupports => SC.Cast5(RepresentedBySupports);
        #endregion

        #endregion
        }
    }
