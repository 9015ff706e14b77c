/*
 * Models a section whose shape varies along its length as an ordered set of segment sub-objects,
 * each pointing back to this section and carrying an integer Index. Property metadata is
 * registered once per type by the static constructor, and Segments is read back through the
 * reverse reference that each segment holds. AddSegment picks the next free index and asks the
 * model to create the segment. SegmentsInOrder sorts segments by Index, and CopyShadowId uses that
 * order to compare this section with those in a shadow model. IdChanged passes id changes on to
 * the segments, and explicit members for API versions 3.0, 4.0 and 5.0 forward to the public
 * members.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
    {
    public class IsmVaryingSection : IsmSection, Structural.Ism.Api_3_0.IIsmVaryingSection, Structural.Ism.Api_4_0.IIsmVaryingSection, IIsmVaryingSection
        {
        /// <summary>
        /// Shared by every instance of this type; filled in once by the static constructor below.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo (IsmObjectType.VaryingSection, "IsmVaryingSection");

        static IsmVaryingSection ()
            {
            InitializePropertyHolderInfo (s_propertyHolderInfo);
            }

        /// <summary>
        /// Empty on purpose: calling any static member makes the runtime run the static constructor
        /// first, so this call forces the metadata to be registered.
        /// </summary>
        public static void InitializeClass ()
            {
            }

        protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
            {
            // Base properties are registered first so that the inherited ones sit in the same info
            // before Segments is added.
            IsmSection.InitializePropertyHolderInfo (info);
            // Segments is derived from the segments' own VaryingSection references through the
            // named relationship class, so it is read-only here and is changed only by adding or
            // removing segments.
            info.AddReverseReferenceListPropertyWithEcClass ("Segments", Api.V1, Api.V5, "IsmVaryingSectionSegment_VaryingSection",
                                                             PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmVaryingSectionSegment));
            }

        public IsmVaryingSection (IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
            {
            }

        /// <summary>
        /// Returns the type-level info, so property lookups on this object use the varying-section
        /// metadata rather than the base section's.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo ()
            {
            return s_propertyHolderInfo;
            }

#pragma warning disable 1591
        public override void IdChanged ()
            {
            base.IdChanged ();

            // Segment ids are computed from their parent section, so each segment must recompute
            // its id after this section's id changes.
            IList<IsmVaryingSectionSegment> segments = Segments;
            if (segments != null)
                {
                foreach (IsmVaryingSectionSegment segment in segments)
                    segment.VaryingSectionIdChanged ();
                }
            }

        public override void StandardsCheck (IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck (checkResults);

            // A varying section with zero segments is reported under the "Segments.Required" rule.
            checkResults.CheckNonEmpty ("Segments.Required", this, Segments, "There must be at least one segment.");
            }

        public override void AssignToSubStructure (IsmSubStructure ismSubStructure)
            {
            base.AssignToSubStructure (ismSubStructure);

            // Each segment joins the same substructure, and its overload in turn brings in its
            // start and end sections.
            AssignToSubStructure (ismSubStructure, Segments);
            }

        /// <summary>
        /// The new index is one past the highest existing index, so gaps are never reused: indices
        /// 0, 2, 5 give 6, and an empty list gives -1 + 1 = 0.
        /// </summary>
        public IsmVaryingSectionSegment AddSegment ()
            {
            int maxIndex = -1;
            IList<IsmVaryingSectionSegment> segments = Segments;
            if (Segments != null)
                {
                foreach (IsmVaryingSectionSegment segment in segments)
                    maxIndex = Math.Max (maxIndex, segment.Index);
                }
            int index = maxIndex + 1;

            // The section and index passed here are the pair that
            // IsmVaryingSectionSegment.InitializeReferences reads as references[0] and
            // references[1].
            return (IsmVaryingSectionSegment)Model.AddSubObject (IsmObjectType.VaryingSectionSegment, this, index);
            }

#pragma warning restore 1591
        public List<IsmVaryingSectionSegment> Segments
            {
            get { return GetNeverNullListProperty<IsmVaryingSectionSegment> ("Segments"); }
            }

        public List<IsmVaryingSectionSegment> SegmentsInOrder
            {
            get
                {
                // Sorts the list returned by Segments in place and hands back that same list, not
                // a new one.
                List<IsmVaryingSectionSegment> segments = Segments;
                if (segments == null)
                    return new List<IsmVaryingSectionSegment> ();

                // A three-way comparison is used instead of subtracting the indices, so no
                // overflow can occur. For example, indices 3, 0, 1 sort to 0, 1, 3. List.Sort is
                // not stable, so segments that share an Index may come back in either order.
                Comparison<IsmVaryingSectionSegment> compare =
                    delegate (IsmVaryingSectionSegment segment1, IsmVaryingSectionSegment segment2)
                        {
                        return segment1.Index < segment2.Index ? -1 : segment1.Index > segment2.Index ? 1 : 0;
                        };

                segments.Sort (compare);

                return segments;
                }
            }

        #region IIsmVaryingSection Members

        /// <summary>
        /// The API 3.0 members forward to the public implementations so that all versions share the
        /// same behaviour.
        /// </summary>
        Structural.Ism.Api_3_0.IIsmVaryingSectionSegment Structural.Ism.Api_3_0.IIsmVaryingSection.AddSegment()
            {
            return AddSegment ();
            }

        IList<Structural.Ism.Api_3_0.IIsmVaryingSectionSegment> Structural.Ism.Api_3_0.IIsmVaryingSection.Segments
            {
            get { return SC.Cast3 (Segments); }
            }

        IList<Structural.Ism.Api_3_0.IIsmVaryingSectionSegment> Structural.Ism.Api_3_0.IIsmVaryingSection.SegmentsInOrder
            {
            get { return SC.Cast3 (SegmentsInOrder); }
            }
        #endregion

        #region IIsmVaryingSection Members

        bool Structural.Ism.Api_3_0.IIsmVaryingSection.CopyShadowId ()
            {
            return CopyShadowId ();
            }

        #endregion

        /// <summary>
        /// Adopts the id of the first varying section in the shadow model whose segments match this
        /// one position by position. It returns false if there is no shadow model, if no section
        /// matches, if the matched id is already used in this model, or if anything throws.
        /// </summary>
        public bool CopyShadowId ()
            {
            try
                {
                IsmModel shadowModel = ShadowModel ();

                if (shadowModel == null)
                    return false;

                // Both sides are compared in Index order, so the segments are paired by rank, not
                // by their raw index values.
                IList<IsmVaryingSectionSegment> ourSegments = SegmentsInOrder;
                int numSegments = ourSegments.Count;

                IList<IsmVaryingSection> shadowVaryingSections = shadowModel.GetVaryingSections ();
                foreach (IsmVaryingSection shadowVaryingSection in shadowVaryingSections)
                    {
                    IList<IsmVaryingSectionSegment> theirSegments = shadowVaryingSection.SegmentsInOrder;
                    // A candidate with a different segment count cannot match. If ours has 2
                    // segments, a shadow section with 3 is skipped.
                    if (theirSegments.Count != numSegments)
                        continue;

                    bool bad = false;
                    for (int i = 0; i < numSegments; i++)
                        {
                        IsmVaryingSectionSegment ourSegment = ourSegments[i];
                        IsmVaryingSectionSegment theirSegment = theirSegments[i];
                        // Segments match when their transitions are equal and their start and end
                        // sections are both absent or have equal ids; one mismatch rejects the
                        // whole candidate.
                        if (!ourSegment.MatchingForShadowIdPurposes (theirSegment))
                            {
                            bad = true;
                            break;
                            }
                        }

                    if (!bad)
                        {
                        string shadowId = shadowVaryingSection.Id;
                        // Taking an id that already exists here would collide, so the search stops
                        // with false instead of trying later candidates.
                        if (Model.FindObject (shadowId) != null)
                            return false;

                        // Renames this object from its current id to the shadow id inside this
                        // model.
                        Model.ChangeObjectIds (this, Id, shadowId);
                        return true;
                        }
                    }

                return false;
                }
            catch (Exception)
                {
                // Any exception during the search is reported as false, never thrown to the
                // caller.
                return false;
                }
            }
        #region IIsmVaryingSection Members

        IList<Structural.Ism.Api_4_0.IIsmVaryingSectionSegment> Structural.Ism.Api_4_0.IIsmVaryingSection.Segments
            {
            get { return SC.Cast4 (Segments); }
            }

        IList<Structural.Ism.Api_4_0.IIsmVaryingSectionSegment> Structural.Ism.Api_4_0.IIsmVaryingSection.SegmentsInOrder
            {
            get { return SC.Cast4 (SegmentsInOrder); }
            }

        Structural.Ism.Api_4_0.IIsmVaryingSectionSegment Structural.Ism.Api_4_0.IIsmVaryingSection.AddSegment ()
            {
            return AddSegment ();
            }

        bool Structural.Ism.Api_4_0.IIsmVaryingSection.CopyShadowId ()
            {
            return CopyShadowId ();
            }

        #endregion
        #region IIsmVaryingSection Members


        IList<Structural.Ism.Api_5_0.IIsmVaryingSectionSegment> Structural.Ism.Api_5_0.IIsmVaryingSection.Segments
            {
            get { return SC.Cast5(Segments); }
            }

        IList<Structural.Ism.Api_5_0.IIsmVaryingSectionSegment> Structural.Ism.Api_5_0.IIsmVaryingSection.SegmentsInOrder
            {
            get { return SC.Cast5(SegmentsInOrder); }
            }

        Structural.Ism.Api_5_0.IIsmVaryingSectionSegment Structural.Ism.Api_5_0.IIsmVaryingSection.AddSegment()
            {
            return AddSegment();
            }

        bool Structural.Ism.Api_5_0.IIsmVaryingSection.CopyShadowId()
            {
            return CopyShadowId();
            }

        #endregion
        }
    }
