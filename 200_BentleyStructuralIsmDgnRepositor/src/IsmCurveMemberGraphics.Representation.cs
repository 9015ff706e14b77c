using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DVector3d = Bentley.GeometryNET.DVector3d;
    using DMatrix3d = Bentley.GeometryNET.DMatrix3d;
    using DSegment3d = Bentley.GeometryNET.DSegment3d;
    using DTransform3d = Bentley.GeometryNET.DTransform3d;
    using ElementAgenda = Bentley.DgnPlatform.ElementAgenda;
    public partial class IsmCurveMemberGraphics
    {
        /// <summary>
        /// A straight member with a constant section is the section's shared cell stretched along it; any other member
        /// (no section, a varying section or a joist, or a bent location) is drawn as its centre line. The element
        /// takes the presentation of the member's material and system kind. False for a member without a location.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool CreateGraphicRepresentation(EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance)
        {
            CurveMemberParameters memberParams = new CurveMemberParameters(dgnModel, instance);
            CurveVector location = memberParams.Location;
            if (null == location || 0 == location.Count)
                return false;

            bool drawn = false;
            DSegment3d segment;
            if (memberParams.IsConstantSection && 1 == location.Count && location.GetAt(0).TryGetLine(out segment) && memberParams.Orientation is DVector3d)
            {
                DVector3d orientation = (DVector3d)memberParams.Orientation;
                drawn = CreateSectionSymbol(eeh, dgnModel, ref segment, memberParams.ConstantSection, ref orientation, memberParams.PlacementPoint, memberParams.MirrorAboutY);
            }
            if (!drawn && !MSElementHelper.ConstructCurve(eeh, dgnModel, location))
                return false;

            string presentationName = null, levelNameArg = null;
            GetSectionPresentation(ref presentationName, ref levelNameArg, instance, ref memberParams);
            MSElementHelper.SetPresentation(eeh, dgnModel, presentationName);
            MSElementHelper.AddElementHandler(eeh);
            return true;
        }

        /// <summary>
        /// The current segment's start section (the constant section, or the varying section's start section), turned
        /// into the member's frame at the segment start and swept along the segment, as one solid in components.
        /// sectionSolids is not filled: no member features are cut from the solids over the host stand-in.
        /// </summary>
        private unsafe void CreateSectionAlongLineSegment(ElementAgenda* components, Bentley.bentley_containers.dq* sectionSolids, DgnModel dgnModel, ref DSegment3d lineSegment, ref CurveMemberParameters memberParams)
        {
            IECInstance section = memberParams.IsConstantSection ? memberParams.ConstantSection : memberParams.GetSegmentStartSection(memberParams.CurrentSegment);
            CurveVector cap = CreateEndCap(dgnModel, section, memberParams.PlacementPoint, memberParams.MirrorAboutY);
            DVector3d orientation = memberParams.CurrentOV;
            DVector3d tangent = lineSegment.UnitTangent;
            DVector3d sectionX;
            if (null == cap || !orientation.TryNormalizedCrossProduct(tangent, out sectionX))
                return;

            DTransform3d toMember = DTransform3d.FromMatrixAndTranslation(DMatrix3d.FromColumns(sectionX, orientation, tangent), lineSegment.StartPoint);
            cap.Transform(ref toMember);
            DPoint3d start = lineSegment.StartPoint, end = lineSegment.EndPoint;
            MSElementHelper.ConstructSolidOfProjection(components, dgnModel, cap, ref start, ref end);
        }
    }
}
