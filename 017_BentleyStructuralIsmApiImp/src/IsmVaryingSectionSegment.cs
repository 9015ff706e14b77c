/*
 * Models one segment of a varying section: a transition kind plus optional start and end constant
 * sections, placed by a fixed Index under a required parent section. The parent's AddSegment
 * creates it, and InitializeReferences then stores the parent and index, which have no public
 * setters. Its id is computed from the parent and Index and is recomputed by
 * VaryingSectionIdChanged when the parent's id changes. The parent's CopyShadowId calls
 * MatchingForShadowIdPurposes on each segment pair. Explicit members for API versions 3.0, 4.0 and
 * 5.0 forward to the typed public properties.
 */
using System;
using System.ServiceModel;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using EC = Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmVaryingSectionSegment : IsmSubObject, Bentley.Structural.Ism.Api_3_0.IIsmVaryingSectionSegment, Bentley.Structural.Ism.Api_4_0.IIsmVaryingSectionSegment, IIsmVaryingSectionSegment
        {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo (IsmObjectType.VaryingSectionSegment, "IsmVaryingSectionSegment");

        /// <summary>
        /// Runs once per type, before the first use of the class, to fill the shared info.
        /// </summary>
        static IsmVaryingSectionSegment ()
            {
            InitializePropertyHolderInfo (s_propertyHolderInfo);
            }

        /// <summary>
        /// Empty on purpose: calling it is enough to trigger the static constructor.
        /// </summary>
        public static void InitializeClass ()
            {
            }

        protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
            {
            IsmSubObject.InitializePropertyHolderInfo (info);
            // Transition and the two section references are Editable. Index and VaryingSection are
            // only Readable, so they are set once at creation.
            info.AddEcEnumProperty ("Transition", Api.V1, Api.V5, typeof(IsmTransition), PropertyEditability.Editable);
            info.AddEcIntProperty ("Index", Api.V1, Api.V5, PropertyEditability.Readable);
            // Start and end sections are Optional here so that a segment can exist before they are
            // chosen; StandardsCheck reports them if they are still missing.
            info.AddForwardReferenceProperty ("StartSection", Api.V1, Api.V5, typeof(IsmConstantSection), PropertyEditability.Editable, ReferenceRequirement.Optional);
            info.AddForwardReferenceProperty ("EndSection", Api.V1, Api.V5, typeof(IsmConstantSection), PropertyEditability.Editable, ReferenceRequirement.Optional);
            info.AddForwardReferenceProperty ("VaryingSection", Api.V1, Api.V5, typeof (IsmVaryingSection), PropertyEditability.Readable, ReferenceRequirement.Required);
            }

        public IsmVaryingSectionSegment (IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
            {
            }

        protected override IsmPropertyHolderInfo PropertyHolderInfo ()
            {
            return s_propertyHolderInfo;
            }

#pragma warning disable 1591
        /// <summary>
        /// ForceSetProperty is used because VaryingSection and Index are registered as Readable.
        /// The casts throw if references[0] is not an IsmVaryingSection or if references[1] is not
        /// a boxed int.
        /// </summary>
        public override void InitializeReferences (object[] references)
            {
            IsmVaryingSection varyingSection = (IsmVaryingSection)references[0];
            ForceSetProperty ("VaryingSection", varyingSection);

            int index = (int)references[1];
            ForceSetProperty ("Index", index);
            }

        public override void StandardsCheck (IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck (checkResults);

            // Each of Transition, StartSection and EndSection is checked separately, so a bare
            // segment produces three findings.
            checkResults.CheckNonNull ("Transition.Required", this, Transition, "Transition must be set.");
            checkResults.CheckNonNull ("StartSection.Required", this, StartSection, "StartSection must be set.");
            checkResults.CheckNonNull ("EndSection.Required", this, EndSection, "EndSection must be set.");
            }

        /// <summary>
        /// Only the parent link counts as required, which matches the single Required reference
        /// registered above.
        /// </summary>
        public override bool HasRequiredRelationships
            { get { return VaryingSection != null; } }

        public override void AssignToSubStructure (IsmSubStructure ismSubStructure)
            {
            base.AssignToSubStructure (ismSubStructure);

            // The referenced constant sections go to the same substructure as the segment that
            // uses them.
            AssignToSubStructure (ismSubStructure, StartSection);
            AssignToSubStructure (ismSubStructure, EndSection);
            }

        /// <summary>
        /// Compares transition and section ids only. Index and parent are ignored because the
        /// caller pairs segments by sorted position and the parents are expected to differ.
        /// </summary>
        public bool MatchingForShadowIdPurposes (IsmVaryingSectionSegment shadowSegment)
            {
            // Comparing nullable values treats two unset transitions as equal and one unset
            // transition as different.
            if (Transition != shadowSegment.Transition)
                return false;

            // Returns when only one side has a start section, which also ensures that the Id read
            // on the next check is never taken from null.
            if ((null == StartSection) != (null == shadowSegment.StartSection))
                return false;

            // Section ids are compared as strings, by ordinal value.
            if (null != StartSection && StartSection.Id != shadowSegment.StartSection.Id)
                return false;

            // The same both-null-or-both-set rule is applied to the end sections.
            if ((null == EndSection) != (null == shadowSegment.EndSection))
                return false;

            if (null != EndSection && EndSection.Id != shadowSegment.EndSection.Id)
                return false;

            return true;
            }

        public void VaryingSectionIdChanged ()
            {
            // The new id comes from the parent and this segment's Index, so it must run after the
            // parent's id has changed.
            string id = IsmIdGenerator.CalculateVaryingSectionSegmentId (VaryingSection, Index);

            // Renames this object in the model from its current id to the recomputed one.
            Model.ChangeObjectIds (this, Id, id);
            }

        public IsmConstantSection StartSection
            {
            get { return (IsmConstantSection)GetProperty ("StartSection"); }
            set { SetProperty ("StartSection", value); }
            }

        public IsmConstantSection EndSection
            {
            get { return (IsmConstantSection)GetProperty ("EndSection"); }
            set { SetProperty ("EndSection", value); }
            }

        /// <summary>
        /// Null means no transition has been set yet; StandardsCheck reports that state.
        /// </summary>
        public IsmTransition? Transition
            { get { return (IsmTransition?)GetProperty ("Transition"); }
              set { SetProperty ("Transition", value); } }

        public int Index
            { get { return (int?)GetProperty ("Index") ?? default(Int32); } }

        public IsmVaryingSection VaryingSection
            {
            get { return (IsmVaryingSection)GetProperty ("VaryingSection"); }
            }

        #region IIsmVaryingSectionSegment Members

        /// <summary>
        /// Forwards to the public properties; setters convert the incoming API 3.0 value with
        /// SC.Cast before storing it.
        /// </summary>
        Bentley.Structural.Ism.Api_3_0.IIsmConstantSection Bentley.Structural.Ism.Api_3_0.IIsmVaryingSectionSegment.EndSection
            {
            get { return EndSection; }
            set { EndSection = SC.Cast (value); }
            }

        int Bentley.Structural.Ism.Api_3_0.IIsmVaryingSectionSegment.Index
            {
            get { return Index; }
            }

        Bentley.Structural.Ism.Api_3_0.IIsmConstantSection Bentley.Structural.Ism.Api_3_0.IIsmVaryingSectionSegment.StartSection
            {
            get { return StartSection; }
            set { StartSection = SC.Cast (value); }
            }

        Bentley.Structural.Ism.Api_3_0.IsmTransition? Bentley.Structural.Ism.Api_3_0.IIsmVaryingSectionSegment.Transition
            {
            get { return SC.Cast3 (Transition); }
            set { Transition = SC.Cast (value); }
            }

        Bentley.Structural.Ism.Api_3_0.IIsmVaryingSection Bentley.Structural.Ism.Api_3_0.IIsmVaryingSectionSegment.VaryingSection
            {
            get { return VaryingSection; }
            }
        #endregion

        #region IIsmVaryingSectionSegment Members


        /// <summary>
        /// The API 4.0 members follow the same forwarding pattern as the 3.0 ones.
        /// </summary>
        Bentley.Structural.Ism.Api_4_0.IIsmConstantSection Bentley.Structural.Ism.Api_4_0.IIsmVaryingSectionSegment.EndSection
            {
            get { return EndSection; }
            set { EndSection = SC.Cast (value); }
            }

        int Bentley.Structural.Ism.Api_4_0.IIsmVaryingSectionSegment.Index
            {
            get { return Index; }
            }

        Bentley.Structural.Ism.Api_4_0.IIsmConstantSection Bentley.Structural.Ism.Api_4_0.IIsmVaryingSectionSegment.StartSection
            {
            get { return StartSection; }
            set { StartSection = SC.Cast (value); }
            }

        Structural.Ism.Api_4_0.IsmTransition? Bentley.Structural.Ism.Api_4_0.IIsmVaryingSectionSegment.Transition
            {
            get { return SC.Cast4 (Transition); }
            set { Transition = SC.Cast (value); }
            }

        Bentley.Structural.Ism.Api_4_0.IIsmVaryingSection Bentley.Structural.Ism.Api_4_0.IIsmVaryingSectionSegment.VaryingSection
            {
            get { return VaryingSection; }
            }
        #endregion
        #region IIsmVaryingSectionSegment Members


        /// <summary>
        /// The API 5.0 members forward in the same way. The Transition setter uses a plain nullable
        /// cast instead of SC.Cast.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmConstantSection Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment.EndSection
            {
            get { return EndSection; }
            set { EndSection = SC.Cast (value); }
            }

        int Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment.Index
            {
            get { return Index; }
            }

        Bentley.Structural.Ism.Api_5_0.IIsmConstantSection Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment.StartSection
            {
            get { return StartSection; }
            set { StartSection = SC.Cast (value); }
            }

        IsmTransition? Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment.Transition
            {
            get { return SC.Cast5(Transition); }
            set { Transition = (IsmTransition?)value; }
            }

        Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment.VaryingSection
            {
            get { return VaryingSection; }
            }
        #endregion
        }
    }
