/*
 * Abstract base for model sections, built from an EC instance and its owning model.
 * InitializePropertyHolderInfo registers a reverse reference list of the curve members that point
 * at a section. UsedByCurveMembers reads that list back by the same name, and IsUsed treats a
 * section as used when the list has entries. Explicit implementations of the 3.0, 4.0 and 5.0
 * interfaces expose the same list under each version's curve member type and forward
 * IncludesMaterial to one virtual property. A static helper maps a placement point to its
 * mirror-image counterpart.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;

#pragma warning disable 1591
namespace Bentley.Structural.Ism.ApiImp
    {

    public abstract class IsmSection :
        IsmObject,

        Api_3_0.IIsmSection,

        Api_4_0.IIsmSection,

        Api_5_0.IIsmSection
        {
        /// <inheritdoc/>
        protected new static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
            {
            // Static methods are not virtual and this one hides the base with new, so the
            // inherited property registrations must be run explicitly or they would be missing.
            IsmObject.InitializePropertyHolderInfo (info);

            // The list is readable only, optional, available from API version 1 through 5, and
            // holds IsmCurveMember items; its name must match the key read by the
            // UsedByCurveMembers getter.
            info.AddReverseReferenceListPropertyWithEcClass
                    (
                    "UsedByCurveMembers",
                    Api.V1, Api.V5,
                    "IsmCurveMember_Section",
                    PropertyEditability.Readable,
                    ReferenceRequirement.Optional,
                    typeof (IsmCurveMember)
                    );
            }

        public IsmSection
                    (
                    IECInstance ecInstance,
                    IsmModel ismModel
                    )
            : base (ecInstance, ismModel)
            {
            }

        /// <summary>
        /// This utility method mirrors the placement points to other side of end1-rotated-by-rA 
        /// to end1-rotated-by-rA-length axis.
        /// </summary>
        public static Api_5_0.IsmSectionPlacementPoint MirroredPlacementPoint
                    (
                    Api_5_0.IsmSectionPlacementPoint placementPoint
                    )
            {
            // Left and right swap, inside and outside swap on the top and bottom faces, and
            // Corner3 and Corner4 swap, so applying the mapping twice gives back the input; for
            // example LeftInside becomes RightInside and then LeftInside again.
            switch (placementPoint)
                {
                    // The ones that stay the same.
                    case Api_5_0.IsmSectionPlacementPoint.CentroidAllZero:
                    case Api_5_0.IsmSectionPlacementPoint.MiddleMiddle:
                    case Api_5_0.IsmSectionPlacementPoint.CentroidAll:
                    case Api_5_0.IsmSectionPlacementPoint.ShearCentre:
                    case Api_5_0.IsmSectionPlacementPoint.OutsideAreaCentroid:
                    case Api_5_0.IsmSectionPlacementPoint.AssemblyBottom:
                    case Api_5_0.IsmSectionPlacementPoint.AssemblyTop:
                    case Api_5_0.IsmSectionPlacementPoint.Corner5:
                    case Api_5_0.IsmSectionPlacementPoint.Corner9:
                        return placementPoint;

                    // The ones that just swap.
                    case Api_5_0.IsmSectionPlacementPoint.BottomOutside:
                        return Api_5_0.IsmSectionPlacementPoint.BottomInside;

                    case Api_5_0.IsmSectionPlacementPoint.BottomInside:
                        return Api_5_0.IsmSectionPlacementPoint.BottomOutside;

                    case Api_5_0.IsmSectionPlacementPoint.TopOutside:
                        return Api_5_0.IsmSectionPlacementPoint.TopInside;

                    case Api_5_0.IsmSectionPlacementPoint.TopInside:
                        return Api_5_0.IsmSectionPlacementPoint.TopOutside;

                    case Api_5_0.IsmSectionPlacementPoint.LeftOutside:
                        return Api_5_0.IsmSectionPlacementPoint.RightOutside;

                    case Api_5_0.IsmSectionPlacementPoint.RightOutside:
                        return Api_5_0.IsmSectionPlacementPoint.LeftOutside;

                    case Api_5_0.IsmSectionPlacementPoint.LeftInside:
                        return Api_5_0.IsmSectionPlacementPoint.RightInside;

                    case Api_5_0.IsmSectionPlacementPoint.RightInside:
                        return Api_5_0.IsmSectionPlacementPoint.LeftInside;

                    case Api_5_0.IsmSectionPlacementPoint.Corner3:
                        return Api_5_0.IsmSectionPlacementPoint.Corner4;

                    case Api_5_0.IsmSectionPlacementPoint.Corner4:
                        return Api_5_0.IsmSectionPlacementPoint.Corner3;

                    // Values not listed fall through unchanged, the same as the explicitly
                    // symmetric group, so an unknown point is never rejected.
                    default:
                        return placementPoint;
                    }
            }

        #region Checks

        /// <inheritdoc/>        
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
            {
            // Inherited checks run first; a section then fails if Name is null and is flagged by
            // the CheckUsed call with the message that unused sections should be removed.
            base.StandardsCheck (checkResults);

            checkResults.CheckNonNull ("Name.Required", this, Name, "IsmSections must have Name set.");
            checkResults.CheckUsed ("Used", this, "Unused sections should be removed from model.");
            }

        #endregion

        #region navigation properties

        public override bool IsUsed()
            {
            // An empty list means no curve member references this section, so it counts as unused.
            return UsedByCurveMembers.Count > 0;
            }

        /// <summary>
        /// Returns curve members that reference this section.
        /// </summary>
        [ApiVersion (Api.V1, Api.V5)]
        [DerivedPropertyEditability (PropertyEditability.DisplayOnly)]
        [IsIncludedInSeparatePartialMethod]
        public List<IsmCurveMember> UsedByCurveMembers
            {
            get
                {
                // The key must stay identical to the name registered in
                // InitializePropertyHolderInfo.
                return GetNeverNullListProperty<IsmCurveMember> ("UsedByCurveMembers");
                }
            }
        #endregion

        #region API 3.0

        /// <summary>
        /// Explicit implementation lets each API version's interface return its own curve member
        /// type while the public property keeps List&lt;IsmCurveMember&gt;.
        /// </summary>
        IList<Api_3_0.IIsmCurveMember> Api_3_0.IIsmSection.UsedByCurveMembers
            {
            get
                {
                return SC.Cast3 (UsedByCurveMembers);
                }
            }

        /// <summary>
        /// Forwarding to the virtual property means a subclass override is what callers see through
        /// every version's interface, not only 5.0.
        /// </summary>
        bool Api_3_0.IIsmSection.IncludesMaterial => IncludesMaterial;
        #endregion

        #region API 4.0

        IList<Api_4_0.IIsmCurveMember> Api_4_0.IIsmSection.UsedByCurveMembers
            {
            get
                {
                return SC.Cast4 (UsedByCurveMembers);
                }
            }

        bool Api_4_0.IIsmSection.IncludesMaterial => IncludesMaterial;
        #endregion

        #region API 5.0
        /// <summary>
        /// Same list as the public property, exposed under the 5.0 curve member interface type.
        /// </summary>
        IList<Api_5_0.IIsmCurveMember> Api_5_0.IIsmSection.UsedByCurveMembers
            {
            get
                {
                return SC.Cast5 (UsedByCurveMembers);
                }
            }

        /// <summary>
        /// In this and subclasses:
        /// Does material include section with placement 
        /// points and ends (such as rotation angle)?
        /// </summary>
        public virtual bool IncludesMaterial => false;
        #endregion
        }
    }
#pragma warning restore 1591
