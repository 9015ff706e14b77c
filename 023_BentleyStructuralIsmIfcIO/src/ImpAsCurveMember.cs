/*
 * Turns an IFC entity's swept solids into ISM curve members. The inherited import walks the
 * entity's body representations and calls the swept-solid overload here once per solid. That
 * overload reads the section, the sweep path and a local axis, then adds a curve member with them
 * to the session's model. A nonzero use given at construction becomes the member's use; zero lets
 * the member derive its use from its location. The brace variant runs the same import, then remaps
 * concentric and eccentric bracing uses on the created members to their non-restraining
 * counterparts.
 */
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
    {
    /////////////////////////////////////////////////////////////////////
    // class ImpAsCurveMember
    /////////////////////////////////////////////////////////////////////
    internal class ImpAsCurveMember : ImpAsIsmObject
        {
        #region constructor

        public ImpAsCurveMember(ImportSession session, IECInstance ifcEntity, int use)
            : base(session, ifcEntity, use)
            {
            }

        #endregion

        protected override void CreateObjects(ImpRepresentationItem.ISweptSolidModel solid)
            {
            // When one entity yields several solids, GetID suffixes a counter after the first, so
            // each member gets its own id.
            string id = GetID();
            IsmCurveMemberUse use = (IsmCurveMemberUse)UseParam;
            IsmObject member = CreateMember(Session, solid, id, use);
            // Adding to CreatedObjects lets the caller's ImportSolidFeatures find this member from
            // the start index it recorded before this call.
            CreatedObjects.Add(member);
            }

        /// <summary>
        /// The section must be read first because CreateSweptPath takes its data to build the
        /// member's path. The lineSurface output is produced but not used by the member.
        /// </summary>
        public static IsmObject CreateMember(ImportSession session, ImpRepresentationItem.ISweptSolidModel solid, string id, IsmCurveMemberUse use)
            {
            bool mirrored;
            ImportSection.Data secData = solid.GetSection(out mirrored);
            IsmCurve3D line;
            IsmPlacementSurface lineSurface;
            solid.CreateSweptPath(secData, out line, out lineSurface);
            // The solid's local axis at index 1 becomes the member's orientation vector, which
            // fixes how the section is rolled about the path.
            IsmPoint3D up = solid.GetLCSAxis(1);

            IsmCurveMember ismMember = session.IsmModel.AddCurveMember(id);
            ismMember.Section = secData.Section;
            ismMember.MirrorShapeAboutYAxis = mirrored;
            ismMember.Location = line;
            ismMember.PlacementPoint = IsmSectionPlacementPoint.MiddlePolygon;
            ismMember.Orientation = up;
            // Zero means no use was given; for example, a brace importer that passed a bracing use
            // sets it directly, and otherwise the member chooses its use from its geometry.
            if (use != 0)
                ismMember.Use = use;
            else
                ismMember.SetUseBasedOnLocation();

            return ismMember;
            }
        }

    /////////////////////////////////////////////////////////////////////
    // class ImpAsCurveMemberBrace
    /////////////////////////////////////////////////////////////////////
    internal class ImpAsCurveMemberBrace : ImpAsCurveMember
        {
        #region constructor

        public ImpAsCurveMemberBrace(ImportSession session, IECInstance ifcEntity, int use)
            : base(session, ifcEntity, use)
            {
            }

        #endregion

        // convert concentric and eccentric bracings to Non-Resisting bracings
        protected override void CreateObjects()
            {
            // The full base import runs first, so CreatedObjects already holds the members with
            // their uses set before the remapping below.
            base.CreateObjects();

            // convert the imported IsmCurveMembers to NonResisting Bracing
            foreach (IsmObject obj in CreatedObjects)
                {
                // Objects that are not curve members are skipped.
                IsmCurveMember member = obj as IsmCurveMember;
                if (member != null)
                    {
                    // Any use other than the two bracing kinds is left as it is.
                    switch (member.Use)
                        {
                        case IsmCurveMemberUse.ConcentricBracing:
                            member.Use = IsmCurveMemberUse.NonRestrainingBracing;
                            break;

                        case IsmCurveMemberUse.EccentricBracing:
                            member.Use = IsmCurveMemberUse.NonRestrainingEccentricBracing;
                            break;
                        }
                    }
                }
            }
        }
    }
