using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmCurveMember : Api_7_0.IIsmCurveMember
    {
        bool? Api_7_0.IIsmCurveMember.IsEndNode(Api_7_0.IIsmNode node, double tolerance) { var r = ((Api_5_0.IIsmCurveMember)this).IsEndNode((Api_5_0.IIsmNode)node, tolerance); return r; }
        bool? Api_7_0.IIsmCurveMember.IsInteriorNode(Api_7_0.IIsmNode node, double tolerance) { var r = ((Api_5_0.IIsmCurveMember)this).IsInteriorNode((Api_5_0.IIsmNode)node, tolerance); return r; }
        bool? Api_7_0.IIsmCurveMember.IsStartNode(Api_7_0.IIsmNode node, double tolerance) { var r = ((Api_5_0.IIsmCurveMember)this).IsStartNode((Api_5_0.IIsmNode)node, tolerance); return r; }
        bool Api_7_0.IIsmCurveMember.AlignNodes() { var r = ((Api_5_0.IIsmCurveMember)this).AlignNodes(); return r; }
        bool Api_7_0.IIsmCurveMember.CopyCompatibleShadowSystemKind() { var r = ((Api_5_0.IIsmCurveMember)this).CopyCompatibleShadowSystemKind(); return r; }
        bool Api_7_0.IIsmCurveMember.CopyShadowId(double tolerance) { var r = ((Api_5_0.IIsmCurveMember)this).CopyShadowId(tolerance); return r; }
        bool Api_7_0.IIsmCurveMember.CopyShadowMirrorAndAdjustAll() { var r = ((Api_5_0.IIsmCurveMember)this).CopyShadowMirrorAndAdjustAll(); return r; }
        bool Api_7_0.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation() { var r = ((Api_5_0.IIsmCurveMember)this).CopyShadowPlacementPointAndAdjustLocation(); return r; }
        bool Api_7_0.IIsmCurveMember.CopyShadowShearStudZones(int studCount) { var r = ((Api_5_0.IIsmCurveMember)this).CopyShadowShearStudZones(studCount); return r; }
        bool Api_7_0.IIsmCurveMember.ForceOrientationPerpendicularToLocation() { var r = ((Api_5_0.IIsmCurveMember)this).ForceOrientationPerpendicularToLocation(); return r; }
        bool Api_7_0.IIsmCurveMember.ReverseLocationAndAdjustAll() { var r = ((Api_5_0.IIsmCurveMember)this).ReverseLocationAndAdjustAll(); return r; }
        bool Api_7_0.IIsmCurveMember.SetPlacementPointAndAdjustLocation(Api_7_0.IsmSectionPlacementPoint placementPoint) { var r = ((Api_5_0.IIsmCurveMember)this).SetPlacementPointAndAdjustLocation((Api_5_0.IsmSectionPlacementPoint)placementPoint); return r; }
        bool Api_7_0.IIsmCurveMember.SetUseBasedOnLocation() { var r = ((Api_5_0.IIsmCurveMember)this).SetUseBasedOnLocation(); return r; }
        Api_7_0.IIsmCoordinateSystem3D Api_7_0.IIsmCurveMember.CoordinateSystemAtStart() { var r = ((Api_5_0.IIsmCurveMember)this).CoordinateSystemAtStart(); return (Api_7_0.IIsmCoordinateSystem3D)r; }
        Api_7_0.IIsmShearStudZone Api_7_0.IIsmCurveMember.AddShearStudZone() { var r = ((Api_5_0.IIsmCurveMember)this).AddShearStudZone(); return (Api_7_0.IIsmShearStudZone)r; }
        double? Api_7_0.IIsmCurveMember.CalculateLength() { var r = ((Api_5_0.IIsmCurveMember)this).CalculateLength(); return r; }
        double? Api_7_0.IIsmCurveMember.CalculateVolume() { var r = ((Api_5_0.IIsmCurveMember)this).CalculateVolume(); return r; }
        double? Api_7_0.IIsmCurveMember.CalculateWeight() { var r = ((Api_5_0.IIsmCurveMember)this).CalculateWeight(); return r; }
        bool? Api_7_0.IIsmCurveMember.MirrorShapeAboutYAxis
        {
            get { return ((Api_5_0.IIsmCurveMember)this).MirrorShapeAboutYAxis; }
        }
        double? Api_7_0.IIsmCurveMember.Camber
        {
            get { return ((Api_5_0.IIsmCurveMember)this).Camber; }
        }
        double? Api_7_0.IIsmCurveMember.ReactionForceAtEnd
        {
            get { return ((Api_5_0.IIsmCurveMember)this).ReactionForceAtEnd; }
        }
        double? Api_7_0.IIsmCurveMember.ReactionForceAtStart
        {
            get { return ((Api_5_0.IIsmCurveMember)this).ReactionForceAtStart; }
        }
        double? Api_7_0.IIsmCurveMember.ReactionMomentAtEnd
        {
            get { return ((Api_5_0.IIsmCurveMember)this).ReactionMomentAtEnd; }
        }
        double? Api_7_0.IIsmCurveMember.ReactionMomentAtStart
        {
            get { return ((Api_5_0.IIsmCurveMember)this).ReactionMomentAtStart; }
        }
        int? Api_7_0.IIsmCurveMember.TotalShearStudCount
        {
            get { return ((Api_5_0.IIsmCurveMember)this).TotalShearStudCount; }
        }
        double? Api_7_0.IIsmCurveMember.AutoLength
        {
            get { return ((Api_5_0.IIsmCurveMember)this).AutoLength; }
        }
        double? Api_7_0.IIsmCurveMember.AutoVolume
        {
            get { return ((Api_5_0.IIsmCurveMember)this).AutoVolume; }
        }
        double? Api_7_0.IIsmCurveMember.AutoWeight
        {
            get { return ((Api_5_0.IIsmCurveMember)this).AutoWeight; }
        }
        Api_7_0.IIsmCurveMemberMaterial Api_7_0.IIsmCurveMember.Material
        {
            get { return (Api_7_0.IIsmCurveMemberMaterial)((Api_5_0.IIsmCurveMember)this).Material; }
            set { ((Api_5_0.IIsmCurveMember)this).Material = (Api_5_0.IIsmCurveMemberMaterial)value; }
        }
        Api_7_0.IIsmCurve3D Api_7_0.IIsmCurveMember.Location
        {
            get { return (Api_7_0.IIsmCurve3D)((Api_5_0.IIsmCurveMember)this).Location; }
            set { ((Api_5_0.IIsmCurveMember)this).Location = (Api_5_0.IIsmCurve3D)value; }
        }
        Api_7_0.IIsmNode Api_7_0.IIsmCurveMember.FirstNode
        {
            get { return (Api_7_0.IIsmNode)((Api_5_0.IIsmCurveMember)this).FirstNode; }
        }
        Api_7_0.IIsmNode Api_7_0.IIsmCurveMember.LastNode
        {
            get { return (Api_7_0.IIsmNode)((Api_5_0.IIsmCurveMember)this).LastNode; }
        }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurveMember.Orientation
        {
            get { return (Api_7_0.IIsmPoint3D)((Api_5_0.IIsmCurveMember)this).Orientation; }
            set { ((Api_5_0.IIsmCurveMember)this).Orientation = (Api_5_0.IIsmPoint3D)value; }
        }
        Api_7_0.IIsmSection Api_7_0.IIsmCurveMember.Section
        {
            get { return (Api_7_0.IIsmSection)((Api_5_0.IIsmCurveMember)this).Section; }
            set { ((Api_5_0.IIsmCurveMember)this).Section = (Api_5_0.IIsmSection)value; }
        }
        IList<Api_7_0.IIsmShearStudZone> Api_7_0.IIsmCurveMember.ShearStudZones
        {
            get { return ((Api_5_0.IIsmCurveMember)this).ShearStudZones == null ? null : (IList<Api_7_0.IIsmShearStudZone>)((Api_5_0.IIsmCurveMember)this).ShearStudZones.Cast<Api_7_0.IIsmShearStudZone>().ToList(); }
        }
        IList<Api_7_0.IIsmShearStudZone> Api_7_0.IIsmCurveMember.ShearStudZonesInOrder
        {
            get { return ((Api_5_0.IIsmCurveMember)this).ShearStudZonesInOrder == null ? null : (IList<Api_7_0.IIsmShearStudZone>)((Api_5_0.IIsmCurveMember)this).ShearStudZonesInOrder.Cast<Api_7_0.IIsmShearStudZone>().ToList(); }
        }
        IList<Api_7_0.IIsmNode> Api_7_0.IIsmCurveMember.NodesInOrder
        {
            get { return ((Api_5_0.IIsmCurveMember)this).NodesInOrder == null ? null : (IList<Api_7_0.IIsmNode>)((Api_5_0.IIsmCurveMember)this).NodesInOrder.Cast<Api_7_0.IIsmNode>().ToList(); }
        }
        bool? Api_7_0.IIsmCurveMember.RAxisRotationFixity1
        {
            get { return ((Api_5_0.IIsmCurveMember)this).RAxisRotationFixity1; }
        }
        bool? Api_7_0.IIsmCurveMember.RAxisTranslationFixity1
        {
            get { return ((Api_5_0.IIsmCurveMember)this).RAxisTranslationFixity1; }
        }
        bool? Api_7_0.IIsmCurveMember.RAxisRotationFixity2
        {
            get { return ((Api_5_0.IIsmCurveMember)this).RAxisRotationFixity2; }
        }
        bool? Api_7_0.IIsmCurveMember.RAxisTranslationFixity2
        {
            get { return ((Api_5_0.IIsmCurveMember)this).RAxisTranslationFixity2; }
        }
        bool? Api_7_0.IIsmCurveMember.SAxisRotationFixity1
        {
            get { return ((Api_5_0.IIsmCurveMember)this).SAxisRotationFixity1; }
        }
        bool? Api_7_0.IIsmCurveMember.SAxisTranslationFixity1
        {
            get { return ((Api_5_0.IIsmCurveMember)this).SAxisTranslationFixity1; }
        }
        bool? Api_7_0.IIsmCurveMember.SAxisRotationFixity2
        {
            get { return ((Api_5_0.IIsmCurveMember)this).SAxisRotationFixity2; }
        }
        bool? Api_7_0.IIsmCurveMember.SAxisTranslationFixity2
        {
            get { return ((Api_5_0.IIsmCurveMember)this).SAxisTranslationFixity2; }
        }
        bool? Api_7_0.IIsmCurveMember.TAxisRotationFixity1
        {
            get { return ((Api_5_0.IIsmCurveMember)this).TAxisRotationFixity1; }
        }
        bool? Api_7_0.IIsmCurveMember.TAxisTranslationFixity1
        {
            get { return ((Api_5_0.IIsmCurveMember)this).TAxisTranslationFixity1; }
        }
        bool? Api_7_0.IIsmCurveMember.TAxisRotationFixity2
        {
            get { return ((Api_5_0.IIsmCurveMember)this).TAxisRotationFixity2; }
        }
        bool? Api_7_0.IIsmCurveMember.TAxisTranslationFixity2
        {
            get { return ((Api_5_0.IIsmCurveMember)this).TAxisTranslationFixity2; }
        }
        IList<string> Api_7_0.IIsmCurveMember.SteelConnectionTagAtEnd
        {
            get { return ((Api_5_0.IIsmCurveMember)this).SteelConnectionTagAtEnd; }
            set { ((Api_5_0.IIsmCurveMember)this).SteelConnectionTagAtEnd = value; }
        }
        IList<string> Api_7_0.IIsmCurveMember.SteelConnectionTagAtStart
        {
            get { return ((Api_5_0.IIsmCurveMember)this).SteelConnectionTagAtStart; }
            set { ((Api_5_0.IIsmCurveMember)this).SteelConnectionTagAtStart = value; }
        }
        Api_7_0.IsmCurveMemberAxialBehavior? Api_7_0.IIsmCurveMember.AxialBehavior
        {
            get { return (Api_7_0.IsmCurveMemberAxialBehavior?)((Api_5_0.IIsmCurveMember)this).AxialBehavior; }
        }
        Api_7_0.IsmLimitState? Api_7_0.IIsmCurveMember.ReactionLimitState
        {
            get { return (Api_7_0.IsmLimitState?)((Api_5_0.IIsmCurveMember)this).ReactionLimitState; }
        }
        Api_7_0.IsmCurveMemberSystemKind? Api_7_0.IIsmCurveMember.SystemKind
        {
            get { return (Api_7_0.IsmCurveMemberSystemKind?)((Api_5_0.IIsmCurveMember)this).SystemKind; }
        }
        Api_7_0.IsmCurveMemberUse? Api_7_0.IIsmCurveMember.Use
        {
            get { return (Api_7_0.IsmCurveMemberUse?)((Api_5_0.IIsmCurveMember)this).Use; }
        }
        Api_7_0.IsmSectionPlacementPoint? Api_7_0.IIsmCurveMember.PlacementPoint
        {
            get { return (Api_7_0.IsmSectionPlacementPoint?)((Api_5_0.IIsmCurveMember)this).PlacementPoint; }
        }
    }
}
