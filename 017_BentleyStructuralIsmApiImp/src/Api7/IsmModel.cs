using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmModel : Api_7_0.IIsmModel
    {
        Api_7_0.IIsmModel Api_7_0.IIsmModel.ShadowModel
        {
            get { return (Api_7_0.IIsmModel)((Api_5_0.IIsmModel)this).ShadowModel; }
            set { ((Api_5_0.IIsmModel)this).ShadowModel = (Api_5_0.IIsmModel)value; }
        }
        Api_7_0.IIsmSubStructure Api_7_0.IIsmModel.ActiveSubStructure
        {
            get { return (Api_7_0.IIsmSubStructure)((Api_5_0.IIsmModel)this).ActiveSubStructure; }
            set { ((Api_5_0.IIsmModel)this).ActiveSubStructure = (Api_5_0.IIsmSubStructure)value; }
        }
        IList<Api_7_0.IIsmParallelChordSteelJoist> Api_7_0.IIsmModel.GetParallelChordSteelJoists() { var r = ((Api_5_0.IIsmModel)this).GetParallelChordSteelJoists(); return r == null ? null : (IList<Api_7_0.IIsmParallelChordSteelJoist>)r.Cast<Api_7_0.IIsmParallelChordSteelJoist>().ToList(); }
        Api_7_0.IIsmSjiParallelChordJoistGirder Api_7_0.IIsmModel.AddSjiParallelChordJoistGirder(string id) { var r = ((Api_5_0.IIsmModel)this).AddSjiParallelChordJoistGirder(id); return (Api_7_0.IIsmSjiParallelChordJoistGirder)r; }
        Api_7_0.IIsmSjiParallelChordJoistGirder Api_7_0.IIsmModel.FindSjiParallelChordJoistGirder(string id) { var r = ((Api_5_0.IIsmModel)this).FindSjiParallelChordJoistGirder(id); return (Api_7_0.IIsmSjiParallelChordJoistGirder)r; }
        IList<Api_7_0.IIsmSjiParallelChordJoistGirder> Api_7_0.IIsmModel.GetSjiParallelChordJoistGirders() { var r = ((Api_5_0.IIsmModel)this).GetSjiParallelChordJoistGirders(); return r == null ? null : (IList<Api_7_0.IIsmSjiParallelChordJoistGirder>)r.Cast<Api_7_0.IIsmSjiParallelChordJoistGirder>().ToList(); }
        IList<string> Api_7_0.IIsmModel.AvailableTableSteelJoistOrganizations() { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelJoistOrganizations(); return r; }
        IList<string> Api_7_0.IIsmModel.AvailableTableSteelJoistRevisions(string organization) { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelJoistRevisions(organization); return r; }
        IList<string> Api_7_0.IIsmModel.AvailableTableSteelJoists(string organization, string revision) { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelJoists(organization, revision); return r; }
        bool Api_7_0.IIsmModel.IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName) { var r = ((Api_5_0.IIsmModel)this).IsTableSteelJoistSupported(ref organization, ref revision, ref joistName); return r; }
        bool Api_7_0.IIsmModel.IsTableSteelJoistSupported(ref string organization, ref string joistName) { var r = ((Api_5_0.IIsmModel)this).IsTableSteelJoistSupported(ref organization, ref joistName); return r; }
        Api_7_0.IIsmTableSteelJoist Api_7_0.IIsmModel.AddTableSteelJoist(string organization, string revision, string joistName, Api_7_0.IsmSteelJoistBearing bearing) { var r = ((Api_5_0.IIsmModel)this).AddTableSteelJoist(organization, revision, joistName, (Api_5_0.IsmSteelJoistBearing)bearing); return (Api_7_0.IIsmTableSteelJoist)r; }
        Api_7_0.IIsmTableSteelJoist Api_7_0.IIsmModel.AddTableSteelJoist(string organization, string joistName, Api_7_0.IsmSteelJoistBearing bearing) { var r = ((Api_5_0.IIsmModel)this).AddTableSteelJoist(organization, joistName, (Api_5_0.IsmSteelJoistBearing)bearing); return (Api_7_0.IIsmTableSteelJoist)r; }
        bool Api_7_0.IIsmModel.IsShadowTableSteelJoistSupported(string joistName, Api_7_0.IsmSteelJoistBearing bearing) { var r = ((Api_5_0.IIsmModel)this).IsShadowTableSteelJoistSupported(joistName, (Api_5_0.IsmSteelJoistBearing)bearing); return r; }
        Api_7_0.IIsmTableSteelJoist Api_7_0.IIsmModel.AddShadowTableSteelJoist(string joistName, Api_7_0.IsmSteelJoistBearing bearing) { var r = ((Api_5_0.IIsmModel)this).AddShadowTableSteelJoist(joistName, (Api_5_0.IsmSteelJoistBearing)bearing); return (Api_7_0.IIsmTableSteelJoist)r; }
        Api_7_0.IIsmTableSteelJoist Api_7_0.IIsmModel.FindTableSteelJoist(string id) { var r = ((Api_5_0.IIsmModel)this).FindTableSteelJoist(id); return (Api_7_0.IIsmTableSteelJoist)r; }
        IList<Api_7_0.IIsmTableSteelJoist> Api_7_0.IIsmModel.GetTableSteelJoists() { var r = ((Api_5_0.IIsmModel)this).GetTableSteelJoists(); return r == null ? null : (IList<Api_7_0.IIsmTableSteelJoist>)r.Cast<Api_7_0.IIsmTableSteelJoist>().ToList(); }
        Api_7_0.IIsmAreaSurfaceRebar Api_7_0.IIsmModel.FindAreaSurfaceRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindAreaSurfaceRebar(id); return (Api_7_0.IIsmAreaSurfaceRebar)r; }
        IList<Api_7_0.IIsmAreaSurfaceRebar> Api_7_0.IIsmModel.GetAreaSurfaceRebars() { var r = ((Api_5_0.IIsmModel)this).GetAreaSurfaceRebars(); return r == null ? null : (IList<Api_7_0.IIsmAreaSurfaceRebar>)r.Cast<Api_7_0.IIsmAreaSurfaceRebar>().ToList(); }
        Api_7_0.IIsmConcentratedSurfaceRebar Api_7_0.IIsmModel.FindConcentratedSurfaceRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindConcentratedSurfaceRebar(id); return (Api_7_0.IIsmConcentratedSurfaceRebar)r; }
        IList<Api_7_0.IIsmConcentratedSurfaceRebar> Api_7_0.IIsmModel.GetConcentratedSurfaceRebars() { var r = ((Api_5_0.IIsmModel)this).GetConcentratedSurfaceRebars(); return r == null ? null : (IList<Api_7_0.IIsmConcentratedSurfaceRebar>)r.Cast<Api_7_0.IIsmConcentratedSurfaceRebar>().ToList(); }
        Api_7_0.IIsmCircleParallelRebar Api_7_0.IIsmModel.FindCircleParallelRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindCircleParallelRebar(id); return (Api_7_0.IIsmCircleParallelRebar)r; }
        IList<Api_7_0.IIsmCircleParallelRebar> Api_7_0.IIsmModel.GetCircleParallelRebars() { var r = ((Api_5_0.IIsmModel)this).GetCircleParallelRebars(); return r == null ? null : (IList<Api_7_0.IIsmCircleParallelRebar>)r.Cast<Api_7_0.IIsmCircleParallelRebar>().ToList(); }
        Api_7_0.IIsmGridParallelRebar Api_7_0.IIsmModel.FindGridParallelRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindGridParallelRebar(id); return (Api_7_0.IIsmGridParallelRebar)r; }
        IList<Api_7_0.IIsmGridParallelRebar> Api_7_0.IIsmModel.GetGridParallelRebars() { var r = ((Api_5_0.IIsmModel)this).GetGridParallelRebars(); return r == null ? null : (IList<Api_7_0.IIsmGridParallelRebar>)r.Cast<Api_7_0.IIsmGridParallelRebar>().ToList(); }
        Api_7_0.IIsmLayerParallelRebar Api_7_0.IIsmModel.FindLayerParallelRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindLayerParallelRebar(id); return (Api_7_0.IIsmLayerParallelRebar)r; }
        IList<Api_7_0.IIsmLayerParallelRebar> Api_7_0.IIsmModel.GetLayerParallelRebars() { var r = ((Api_5_0.IIsmModel)this).GetLayerParallelRebars(); return r == null ? null : (IList<Api_7_0.IIsmLayerParallelRebar>)r.Cast<Api_7_0.IIsmLayerParallelRebar>().ToList(); }
        Api_7_0.IIsmRectangleParallelRebar Api_7_0.IIsmModel.FindRectangleParallelRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindRectangleParallelRebar(id); return (Api_7_0.IIsmRectangleParallelRebar)r; }
        IList<Api_7_0.IIsmRectangleParallelRebar> Api_7_0.IIsmModel.GetRectangleParallelRebars() { var r = ((Api_5_0.IIsmModel)this).GetRectangleParallelRebars(); return r == null ? null : (IList<Api_7_0.IIsmRectangleParallelRebar>)r.Cast<Api_7_0.IIsmRectangleParallelRebar>().ToList(); }
        Api_7_0.IIsmCustomParallelRebar Api_7_0.IIsmModel.FindCustomParallelRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindCustomParallelRebar(id); return (Api_7_0.IIsmCustomParallelRebar)r; }
        IList<Api_7_0.IIsmCustomParallelRebar> Api_7_0.IIsmModel.GetCustomParallelRebars() { var r = ((Api_5_0.IIsmModel)this).GetCustomParallelRebars(); return r == null ? null : (IList<Api_7_0.IIsmCustomParallelRebar>)r.Cast<Api_7_0.IIsmCustomParallelRebar>().ToList(); }
        Api_7_0.IIsmSingleRebar Api_7_0.IIsmModel.FindSingleRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindSingleRebar(id); return (Api_7_0.IIsmSingleRebar)r; }
        IList<Api_7_0.IIsmSingleRebar> Api_7_0.IIsmModel.GetSingleRebars() { var r = ((Api_5_0.IIsmModel)this).GetSingleRebars(); return r == null ? null : (IList<Api_7_0.IIsmSingleRebar>)r.Cast<Api_7_0.IIsmSingleRebar>().ToList(); }
        Api_7_0.IIsmSpiralTieRebar Api_7_0.IIsmModel.FindSpiralTieRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindSpiralTieRebar(id); return (Api_7_0.IIsmSpiralTieRebar)r; }
        IList<Api_7_0.IIsmSpiralTieRebar> Api_7_0.IIsmModel.GetSpiralTieRebars() { var r = ((Api_5_0.IIsmModel)this).GetSpiralTieRebars(); return r == null ? null : (IList<Api_7_0.IIsmSpiralTieRebar>)r.Cast<Api_7_0.IIsmSpiralTieRebar>().ToList(); }
        Api_7_0.IIsmCircleTieRebar Api_7_0.IIsmModel.FindCircleTieRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindCircleTieRebar(id); return (Api_7_0.IIsmCircleTieRebar)r; }
        IList<Api_7_0.IIsmCircleTieRebar> Api_7_0.IIsmModel.GetCircleTieRebars() { var r = ((Api_5_0.IIsmModel)this).GetCircleTieRebars(); return r == null ? null : (IList<Api_7_0.IIsmCircleTieRebar>)r.Cast<Api_7_0.IIsmCircleTieRebar>().ToList(); }
        Api_7_0.IIsmRectangleTieRebar Api_7_0.IIsmModel.FindRectangleTieRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindRectangleTieRebar(id); return (Api_7_0.IIsmRectangleTieRebar)r; }
        IList<Api_7_0.IIsmRectangleTieRebar> Api_7_0.IIsmModel.GetRectangleTieRebars() { var r = ((Api_5_0.IIsmModel)this).GetRectangleTieRebars(); return r == null ? null : (IList<Api_7_0.IIsmRectangleTieRebar>)r.Cast<Api_7_0.IIsmRectangleTieRebar>().ToList(); }
        Api_7_0.IIsmLappedTopRectangleTieRebar Api_7_0.IIsmModel.FindLappedTopRectangleTieRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindLappedTopRectangleTieRebar(id); return (Api_7_0.IIsmLappedTopRectangleTieRebar)r; }
        IList<Api_7_0.IIsmLappedTopRectangleTieRebar> Api_7_0.IIsmModel.GetLappedTopRectangleTieRebars() { var r = ((Api_5_0.IIsmModel)this).GetLappedTopRectangleTieRebars(); return r == null ? null : (IList<Api_7_0.IIsmLappedTopRectangleTieRebar>)r.Cast<Api_7_0.IIsmLappedTopRectangleTieRebar>().ToList(); }
        Api_7_0.IIsmDiamondTieRebar Api_7_0.IIsmModel.FindDiamondTieRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindDiamondTieRebar(id); return (Api_7_0.IIsmDiamondTieRebar)r; }
        IList<Api_7_0.IIsmDiamondTieRebar> Api_7_0.IIsmModel.GetDiamondTieRebars() { var r = ((Api_5_0.IIsmModel)this).GetDiamondTieRebars(); return r == null ? null : (IList<Api_7_0.IIsmDiamondTieRebar>)r.Cast<Api_7_0.IIsmDiamondTieRebar>().ToList(); }
        Api_7_0.IIsmStraightPerpendicularRebar Api_7_0.IIsmModel.FindStraightPerpendicularRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindStraightPerpendicularRebar(id); return (Api_7_0.IIsmStraightPerpendicularRebar)r; }
        IList<Api_7_0.IIsmStraightPerpendicularRebar> Api_7_0.IIsmModel.GetStraightPerpendicularRebars() { var r = ((Api_5_0.IIsmModel)this).GetStraightPerpendicularRebars(); return r == null ? null : (IList<Api_7_0.IIsmStraightPerpendicularRebar>)r.Cast<Api_7_0.IIsmStraightPerpendicularRebar>().ToList(); }
        Api_7_0.IIsmOpenUTieRebar Api_7_0.IIsmModel.FindOpenUTieRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindOpenUTieRebar(id); return (Api_7_0.IIsmOpenUTieRebar)r; }
        IList<Api_7_0.IIsmOpenUTieRebar> Api_7_0.IIsmModel.GetOpenUTieRebars() { var r = ((Api_5_0.IIsmModel)this).GetOpenUTieRebars(); return r == null ? null : (IList<Api_7_0.IIsmOpenUTieRebar>)r.Cast<Api_7_0.IIsmOpenUTieRebar>().ToList(); }
        Api_7_0.IIsmCustomPerpendicularRebar Api_7_0.IIsmModel.FindCustomPerpendicularRebar(string id) { var r = ((Api_5_0.IIsmModel)this).FindCustomPerpendicularRebar(id); return (Api_7_0.IIsmCustomPerpendicularRebar)r; }
        IList<Api_7_0.IIsmCustomPerpendicularRebar> Api_7_0.IIsmModel.GetCustomPerpendicularRebars() { var r = ((Api_5_0.IIsmModel)this).GetCustomPerpendicularRebars(); return r == null ? null : (IList<Api_7_0.IIsmCustomPerpendicularRebar>)r.Cast<Api_7_0.IIsmCustomPerpendicularRebar>().ToList(); }
        Api_7_0.IIsmNode Api_7_0.IIsmModel.AddNode(string id) { var r = ((Api_5_0.IIsmModel)this).AddNode(id); return (Api_7_0.IIsmNode)r; }
        Api_7_0.IIsmNode Api_7_0.IIsmModel.FindNode(string id) { var r = ((Api_5_0.IIsmModel)this).FindNode(id); return (Api_7_0.IIsmNode)r; }
        IList<Api_7_0.IIsmNode> Api_7_0.IIsmModel.GetNodes() { var r = ((Api_5_0.IIsmModel)this).GetNodes(); return r == null ? null : (IList<Api_7_0.IIsmNode>)r.Cast<Api_7_0.IIsmNode>().ToList(); }
        Api_7_0.IIsmPipingNode Api_7_0.IIsmModel.AddPipingNode(string id) { throw new NotSupportedException("ISM 7.0: IIsmModel.AddPipingNode is not implemented"); }
        Api_7_0.IIsmPipingNode Api_7_0.IIsmModel.FindPipingNode(string id) { throw new NotSupportedException("ISM 7.0: IIsmModel.FindPipingNode is not implemented"); }
        IList<Api_7_0.IIsmPipingNode> Api_7_0.IIsmModel.GetPipingNodes() { throw new NotSupportedException("ISM 7.0: IIsmModel.GetPipingNodes is not implemented"); }
        Api_7_0.IIsmPointSupport Api_7_0.IIsmModel.AddPointSupport(string id) { var r = ((Api_5_0.IIsmModel)this).AddPointSupport(id); return (Api_7_0.IIsmPointSupport)r; }
        Api_7_0.IIsmPointSupport Api_7_0.IIsmModel.FindPointSupport(string id) { var r = ((Api_5_0.IIsmModel)this).FindPointSupport(id); return (Api_7_0.IIsmPointSupport)r; }
        IList<Api_7_0.IIsmPointSupport> Api_7_0.IIsmModel.GetPointSupports() { var r = ((Api_5_0.IIsmModel)this).GetPointSupports(); return r == null ? null : (IList<Api_7_0.IIsmPointSupport>)r.Cast<Api_7_0.IIsmPointSupport>().ToList(); }
        Api_7_0.IIsmCurveSupport Api_7_0.IIsmModel.AddCurveSupport(string id) { var r = ((Api_5_0.IIsmModel)this).AddCurveSupport(id); return (Api_7_0.IIsmCurveSupport)r; }
        Api_7_0.IIsmCurveSupport Api_7_0.IIsmModel.FindCurveSupport(string id) { var r = ((Api_5_0.IIsmModel)this).FindCurveSupport(id); return (Api_7_0.IIsmCurveSupport)r; }
        IList<Api_7_0.IIsmCurveSupport> Api_7_0.IIsmModel.GetCurveSupports() { var r = ((Api_5_0.IIsmModel)this).GetCurveSupports(); return r == null ? null : (IList<Api_7_0.IIsmCurveSupport>)r.Cast<Api_7_0.IIsmCurveSupport>().ToList(); }
        Api_7_0.IIsmFeatureAddition Api_7_0.IIsmModel.FindFeatureAddition(string id) { var r = ((Api_5_0.IIsmModel)this).FindFeatureAddition(id); return (Api_7_0.IIsmFeatureAddition)r; }
        IList<Api_7_0.IIsmFeatureAddition> Api_7_0.IIsmModel.GetFeatureAdditions() { var r = ((Api_5_0.IIsmModel)this).GetFeatureAdditions(); return r == null ? null : (IList<Api_7_0.IIsmFeatureAddition>)r.Cast<Api_7_0.IIsmFeatureAddition>().ToList(); }
        Api_7_0.IIsmFeatureSubtraction Api_7_0.IIsmModel.FindFeatureSubtraction(string id) { var r = ((Api_5_0.IIsmModel)this).FindFeatureSubtraction(id); return (Api_7_0.IIsmFeatureSubtraction)r; }
        IList<Api_7_0.IIsmFeatureSubtraction> Api_7_0.IIsmModel.GetFeatureSubtractions() { var r = ((Api_5_0.IIsmModel)this).GetFeatureSubtractions(); return r == null ? null : (IList<Api_7_0.IIsmFeatureSubtraction>)r.Cast<Api_7_0.IIsmFeatureSubtraction>().ToList(); }
        Api_7_0.IIsmSubStructure Api_7_0.IIsmModel.AddSubStructure(string id) { var r = ((Api_5_0.IIsmModel)this).AddSubStructure(id); return (Api_7_0.IIsmSubStructure)r; }
        Api_7_0.IIsmSubStructure Api_7_0.IIsmModel.FindSubStructure(string id) { var r = ((Api_5_0.IIsmModel)this).FindSubStructure(id); return (Api_7_0.IIsmSubStructure)r; }
        IList<Api_7_0.IIsmSubStructure> Api_7_0.IIsmModel.GetSubStructures() { var r = ((Api_5_0.IIsmModel)this).GetSubStructures(); return r == null ? null : (IList<Api_7_0.IIsmSubStructure>)r.Cast<Api_7_0.IIsmSubStructure>().ToList(); }
        IList<Api_7_0.IIsmSubStructure> Api_7_0.IIsmModel.GetTopLevelSubStructures() { var r = ((Api_5_0.IIsmModel)this).GetTopLevelSubStructures(); return r == null ? null : (IList<Api_7_0.IIsmSubStructure>)r.Cast<Api_7_0.IIsmSubStructure>().ToList(); }
        Api_7_0.IIsmPipingLine Api_7_0.IIsmModel.AddPipingLine(string id) { throw new NotSupportedException("ISM 7.0: IIsmModel.AddPipingLine is not implemented"); }
        Api_7_0.IIsmPipingLine Api_7_0.IIsmModel.FindPipingLine(string id) { throw new NotSupportedException("ISM 7.0: IIsmModel.FindPipingLine is not implemented"); }
        IList<Api_7_0.IIsmPipingLine> Api_7_0.IIsmModel.GetPipingLines() { throw new NotSupportedException("ISM 7.0: IIsmModel.GetPipingLines is not implemented"); }
        Api_7_0.IIsmPipingMember Api_7_0.IIsmModel.FindPipingMember(string id) { throw new NotSupportedException("ISM 7.0: IIsmModel.FindPipingMember is not implemented"); }
        IList<Api_7_0.IIsmPipingMember> Api_7_0.IIsmModel.GetPipingMembers() { throw new NotSupportedException("ISM 7.0: IIsmModel.GetPipingMembers is not implemented"); }
        IList<Api_7_0.IIsmBuiltUpSection> Api_7_0.IIsmModel.GetBuiltUpSections() { var r = ((Api_5_0.IIsmModel)this).GetBuiltUpSections(); return r == null ? null : (IList<Api_7_0.IIsmBuiltUpSection>)r.Cast<Api_7_0.IIsmBuiltUpSection>().ToList(); }
        Api_7_0.IIsmBuiltUpSectionComponent Api_7_0.IIsmModel.FindBuiltUpSectionComponent(string id) { var r = ((Api_5_0.IIsmModel)this).FindBuiltUpSectionComponent(id); return (Api_7_0.IIsmBuiltUpSectionComponent)r; }
        IList<Api_7_0.IIsmBuiltUpSectionComponent> Api_7_0.IIsmModel.GetBuiltUpSectionComponents() { var r = ((Api_5_0.IIsmModel)this).GetBuiltUpSectionComponents(); return r == null ? null : (IList<Api_7_0.IIsmBuiltUpSectionComponent>)r.Cast<Api_7_0.IIsmBuiltUpSectionComponent>().ToList(); }
        Api_7_0.IIsmVaryingSection Api_7_0.IIsmModel.AddVaryingSection(string id) { var r = ((Api_5_0.IIsmModel)this).AddVaryingSection(id); return (Api_7_0.IIsmVaryingSection)r; }
        Api_7_0.IIsmVaryingSection Api_7_0.IIsmModel.FindVaryingSection(string id) { var r = ((Api_5_0.IIsmModel)this).FindVaryingSection(id); return (Api_7_0.IIsmVaryingSection)r; }
        IList<Api_7_0.IIsmVaryingSection> Api_7_0.IIsmModel.GetVaryingSections() { var r = ((Api_5_0.IIsmModel)this).GetVaryingSections(); return r == null ? null : (IList<Api_7_0.IIsmVaryingSection>)r.Cast<Api_7_0.IIsmVaryingSection>().ToList(); }
        Api_7_0.IIsmVaryingSectionSegment Api_7_0.IIsmModel.FindVaryingSectionSegment(string id) { var r = ((Api_5_0.IIsmModel)this).FindVaryingSectionSegment(id); return (Api_7_0.IIsmVaryingSectionSegment)r; }
        IList<Api_7_0.IIsmVaryingSectionSegment> Api_7_0.IIsmModel.GetVaryingSectionSegments() { var r = ((Api_5_0.IIsmModel)this).GetVaryingSectionSegments(); return r == null ? null : (IList<Api_7_0.IIsmVaryingSectionSegment>)r.Cast<Api_7_0.IIsmVaryingSectionSegment>().ToList(); }
        void Api_7_0.IIsmModel.MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance) { ((Api_5_0.IIsmModel)this).MakeSectionsShadowModelCompatible(distanceTolerance, thicknessTolerance, angleTolerance); }
        Api_7_0.IIsmStory Api_7_0.IIsmModel.AddStory(string id) { var r = ((Api_5_0.IIsmModel)this).AddStory(id); return (Api_7_0.IIsmStory)r; }
        Api_7_0.IIsmStory Api_7_0.IIsmModel.FindStory(string id) { var r = ((Api_5_0.IIsmModel)this).FindStory(id); return (Api_7_0.IIsmStory)r; }
        IList<Api_7_0.IIsmStory> Api_7_0.IIsmModel.GetStories() { var r = ((Api_5_0.IIsmModel)this).GetStories(); return r == null ? null : (IList<Api_7_0.IIsmStory>)r.Cast<Api_7_0.IIsmStory>().ToList(); }
        Api_7_0.IIsmCurveMember Api_7_0.IIsmModel.AddCurveMember(string id) { var r = ((Api_5_0.IIsmModel)this).AddCurveMember(id); return (Api_7_0.IIsmCurveMember)r; }
        Api_7_0.IIsmCurveMember Api_7_0.IIsmModel.FindCurveMember(string id) { var r = ((Api_5_0.IIsmModel)this).FindCurveMember(id); return (Api_7_0.IIsmCurveMember)r; }
        IList<Api_7_0.IIsmCurveMember> Api_7_0.IIsmModel.GetCurveMembers() { var r = ((Api_5_0.IIsmModel)this).GetCurveMembers(); return r == null ? null : (IList<Api_7_0.IIsmCurveMember>)r.Cast<Api_7_0.IIsmCurveMember>().ToList(); }
        Api_7_0.IIsmSurfaceMember Api_7_0.IIsmModel.AddSurfaceMember(string id) { var r = ((Api_5_0.IIsmModel)this).AddSurfaceMember(id); return (Api_7_0.IIsmSurfaceMember)r; }
        Api_7_0.IIsmSurfaceMember Api_7_0.IIsmModel.FindSurfaceMember(string id) { var r = ((Api_5_0.IIsmModel)this).FindSurfaceMember(id); return (Api_7_0.IIsmSurfaceMember)r; }
        IList<Api_7_0.IIsmSurfaceMember> Api_7_0.IIsmModel.GetSurfaceMembers() { var r = ((Api_5_0.IIsmModel)this).GetSurfaceMembers(); return r == null ? null : (IList<Api_7_0.IIsmSurfaceMember>)r.Cast<Api_7_0.IIsmSurfaceMember>().ToList(); }
        Api_7_0.IIsmSurfaceMemberOpening Api_7_0.IIsmModel.FindSurfaceMemberOpening(string id) { var r = ((Api_5_0.IIsmModel)this).FindSurfaceMemberOpening(id); return (Api_7_0.IIsmSurfaceMemberOpening)r; }
        IList<Api_7_0.IIsmSurfaceMemberOpening> Api_7_0.IIsmModel.GetSurfaceMemberOpenings() { var r = ((Api_5_0.IIsmModel)this).GetSurfaceMemberOpenings(); return r == null ? null : (IList<Api_7_0.IIsmSurfaceMemberOpening>)r.Cast<Api_7_0.IIsmSurfaceMemberOpening>().ToList(); }
        Api_7_0.IIsmSurfaceMemberModifier Api_7_0.IIsmModel.FindSurfaceMemberModifier(string id) { var r = ((Api_5_0.IIsmModel)this).FindSurfaceMemberModifier(id); return (Api_7_0.IIsmSurfaceMemberModifier)r; }
        IList<Api_7_0.IIsmSurfaceMemberModifier> Api_7_0.IIsmModel.GetSurfaceMemberModifiers() { var r = ((Api_5_0.IIsmModel)this).GetSurfaceMemberModifiers(); return r == null ? null : (IList<Api_7_0.IIsmSurfaceMemberModifier>)r.Cast<Api_7_0.IIsmSurfaceMemberModifier>().ToList(); }
        Api_7_0.IIsmLoadCase Api_7_0.IIsmModel.AddLoadCase(string id) { var r = ((Api_5_0.IIsmModel)this).AddLoadCase(id); return (Api_7_0.IIsmLoadCase)r; }
        Api_7_0.IIsmLoadCase Api_7_0.IIsmModel.FindLoadCase(string id) { var r = ((Api_5_0.IIsmModel)this).FindLoadCase(id); return (Api_7_0.IIsmLoadCase)r; }
        IList<Api_7_0.IIsmLoadCase> Api_7_0.IIsmModel.GetLoadCases() { var r = ((Api_5_0.IIsmModel)this).GetLoadCases(); return r == null ? null : (IList<Api_7_0.IIsmLoadCase>)r.Cast<Api_7_0.IIsmLoadCase>().ToList(); }
        Api_7_0.IIsmPointForceMemberLoad Api_7_0.IIsmModel.FindPointForceMemberLoad(string id) { var r = ((Api_5_0.IIsmModel)this).FindPointForceMemberLoad(id); return (Api_7_0.IIsmPointForceMemberLoad)r; }
        IList<Api_7_0.IIsmPointForceMemberLoad> Api_7_0.IIsmModel.GetPointForceMemberLoads() { var r = ((Api_5_0.IIsmModel)this).GetPointForceMemberLoads(); return r == null ? null : (IList<Api_7_0.IIsmPointForceMemberLoad>)r.Cast<Api_7_0.IIsmPointForceMemberLoad>().ToList(); }
        Api_7_0.IIsmCurveForceMemberLoad Api_7_0.IIsmModel.FindCurveForceMemberLoad(string id) { var r = ((Api_5_0.IIsmModel)this).FindCurveForceMemberLoad(id); return (Api_7_0.IIsmCurveForceMemberLoad)r; }
        IList<Api_7_0.IIsmCurveForceMemberLoad> Api_7_0.IIsmModel.GetCurveForceMemberLoads() { var r = ((Api_5_0.IIsmModel)this).GetCurveForceMemberLoads(); return r == null ? null : (IList<Api_7_0.IIsmCurveForceMemberLoad>)r.Cast<Api_7_0.IIsmCurveForceMemberLoad>().ToList(); }
        Api_7_0.IIsmSurfaceForceMemberLoad Api_7_0.IIsmModel.FindSurfaceForceMemberLoad(string id) { var r = ((Api_5_0.IIsmModel)this).FindSurfaceForceMemberLoad(id); return (Api_7_0.IIsmSurfaceForceMemberLoad)r; }
        IList<Api_7_0.IIsmSurfaceForceMemberLoad> Api_7_0.IIsmModel.GetSurfaceForceMemberLoads() { var r = ((Api_5_0.IIsmModel)this).GetSurfaceForceMemberLoads(); return r == null ? null : (IList<Api_7_0.IIsmSurfaceForceMemberLoad>)r.Cast<Api_7_0.IIsmSurfaceForceMemberLoad>().ToList(); }
        Api_7_0.IIsmProxy Api_7_0.IIsmModel.AddProxy(string id) { var r = ((Api_5_0.IIsmModel)this).AddProxy(id); return (Api_7_0.IIsmProxy)r; }
        Api_7_0.IIsmProxy Api_7_0.IIsmModel.FindProxy(string id) { var r = ((Api_5_0.IIsmModel)this).FindProxy(id); return (Api_7_0.IIsmProxy)r; }
        IList<Api_7_0.IIsmProxy> Api_7_0.IIsmModel.GetProxies() { var r = ((Api_5_0.IIsmModel)this).GetProxies(); return r == null ? null : (IList<Api_7_0.IIsmProxy>)r.Cast<Api_7_0.IIsmProxy>().ToList(); }
        Api_7_0.IIsmRebarMaterial Api_7_0.IIsmModel.AddRebarMaterial(string id) { var r = ((Api_5_0.IIsmModel)this).AddRebarMaterial(id); return (Api_7_0.IIsmRebarMaterial)r; }
        Api_7_0.IIsmRebarMaterial Api_7_0.IIsmModel.FindRebarMaterial(string id) { var r = ((Api_5_0.IIsmModel)this).FindRebarMaterial(id); return (Api_7_0.IIsmRebarMaterial)r; }
        IList<Api_7_0.IIsmRebarMaterial> Api_7_0.IIsmModel.GetRebarMaterials() { var r = ((Api_5_0.IIsmModel)this).GetRebarMaterials(); return r == null ? null : (IList<Api_7_0.IIsmRebarMaterial>)r.Cast<Api_7_0.IIsmRebarMaterial>().ToList(); }
        Api_7_0.IIsmRebarCage Api_7_0.IIsmModel.AddRebarCage(string id) { var r = ((Api_5_0.IIsmModel)this).AddRebarCage(id); return (Api_7_0.IIsmRebarCage)r; }
        Api_7_0.IIsmRebarCage Api_7_0.IIsmModel.FindRebarCage(string id) { var r = ((Api_5_0.IIsmModel)this).FindRebarCage(id); return (Api_7_0.IIsmRebarCage)r; }
        IList<Api_7_0.IIsmRebarCage> Api_7_0.IIsmModel.GetRebarCages() { var r = ((Api_5_0.IIsmModel)this).GetRebarCages(); return r == null ? null : (IList<Api_7_0.IIsmRebarCage>)r.Cast<Api_7_0.IIsmRebarCage>().ToList(); }
        Api_7_0.IIsmCartesianGrid Api_7_0.IIsmModel.AddCartesianGrid(string id) { var r = ((Api_5_0.IIsmModel)this).AddCartesianGrid(id); return (Api_7_0.IIsmCartesianGrid)r; }
        Api_7_0.IIsmCartesianGrid Api_7_0.IIsmModel.FindCartesianGrid(string id) { var r = ((Api_5_0.IIsmModel)this).FindCartesianGrid(id); return (Api_7_0.IIsmCartesianGrid)r; }
        IList<Api_7_0.IIsmCartesianGrid> Api_7_0.IIsmModel.GetCartesianGrids() { var r = ((Api_5_0.IIsmModel)this).GetCartesianGrids(); return r == null ? null : (IList<Api_7_0.IIsmCartesianGrid>)r.Cast<Api_7_0.IIsmCartesianGrid>().ToList(); }
        Api_7_0.IIsmCartesianGridLine Api_7_0.IIsmModel.FindCartesianGridLine(string id) { var r = ((Api_5_0.IIsmModel)this).FindCartesianGridLine(id); return (Api_7_0.IIsmCartesianGridLine)r; }
        IList<Api_7_0.IIsmCartesianGridLine> Api_7_0.IIsmModel.GetCartesianGridLines() { var r = ((Api_5_0.IIsmModel)this).GetCartesianGridLines(); return r == null ? null : (IList<Api_7_0.IIsmCartesianGridLine>)r.Cast<Api_7_0.IIsmCartesianGridLine>().ToList(); }
        Api_7_0.IIsmRadialGrid Api_7_0.IIsmModel.AddRadialGrid(string id) { var r = ((Api_5_0.IIsmModel)this).AddRadialGrid(id); return (Api_7_0.IIsmRadialGrid)r; }
        Api_7_0.IIsmRadialGrid Api_7_0.IIsmModel.FindRadialGrid(string id) { var r = ((Api_5_0.IIsmModel)this).FindRadialGrid(id); return (Api_7_0.IIsmRadialGrid)r; }
        IList<Api_7_0.IIsmRadialGrid> Api_7_0.IIsmModel.GetRadialGrids() { var r = ((Api_5_0.IIsmModel)this).GetRadialGrids(); return r == null ? null : (IList<Api_7_0.IIsmRadialGrid>)r.Cast<Api_7_0.IIsmRadialGrid>().ToList(); }
        Api_7_0.IIsmRadialGridLine Api_7_0.IIsmModel.FindRadialGridLine(string id) { var r = ((Api_5_0.IIsmModel)this).FindRadialGridLine(id); return (Api_7_0.IIsmRadialGridLine)r; }
        IList<Api_7_0.IIsmRadialGridLine> Api_7_0.IIsmModel.GetRadialGridLines() { var r = ((Api_5_0.IIsmModel)this).GetRadialGridLines(); return r == null ? null : (IList<Api_7_0.IIsmRadialGridLine>)r.Cast<Api_7_0.IIsmRadialGridLine>().ToList(); }
        Api_7_0.IIsmCircularGridLine Api_7_0.IIsmModel.FindCircularGridLine(string id) { var r = ((Api_5_0.IIsmModel)this).FindCircularGridLine(id); return (Api_7_0.IIsmCircularGridLine)r; }
        IList<Api_7_0.IIsmCircularGridLine> Api_7_0.IIsmModel.GetCircularGridLines() { var r = ((Api_5_0.IIsmModel)this).GetCircularGridLines(); return r == null ? null : (IList<Api_7_0.IIsmCircularGridLine>)r.Cast<Api_7_0.IIsmCircularGridLine>().ToList(); }
        Api_7_0.IIsmCustomGrid Api_7_0.IIsmModel.AddCustomGrid(string id) { var r = ((Api_5_0.IIsmModel)this).AddCustomGrid(id); return (Api_7_0.IIsmCustomGrid)r; }
        Api_7_0.IIsmCustomGrid Api_7_0.IIsmModel.FindCustomGrid(string id) { var r = ((Api_5_0.IIsmModel)this).FindCustomGrid(id); return (Api_7_0.IIsmCustomGrid)r; }
        IList<Api_7_0.IIsmCustomGrid> Api_7_0.IIsmModel.GetCustomGrids() { var r = ((Api_5_0.IIsmModel)this).GetCustomGrids(); return r == null ? null : (IList<Api_7_0.IIsmCustomGrid>)r.Cast<Api_7_0.IIsmCustomGrid>().ToList(); }
        Api_7_0.IIsmCustomGridLine Api_7_0.IIsmModel.FindCustomGridLine(string id) { var r = ((Api_5_0.IIsmModel)this).FindCustomGridLine(id); return (Api_7_0.IIsmCustomGridLine)r; }
        IList<Api_7_0.IIsmCustomGridLine> Api_7_0.IIsmModel.GetCustomGridLines() { var r = ((Api_5_0.IIsmModel)this).GetCustomGridLines(); return r == null ? null : (IList<Api_7_0.IIsmCustomGridLine>)r.Cast<Api_7_0.IIsmCustomGridLine>().ToList(); }
        Api_7_0.IIsmShearStudZone Api_7_0.IIsmModel.FindShearStudZone(string id) { var r = ((Api_5_0.IIsmModel)this).FindShearStudZone(id); return (Api_7_0.IIsmShearStudZone)r; }
        IList<Api_7_0.IIsmShearStudZone> Api_7_0.IIsmModel.GetShearStudZones() { var r = ((Api_5_0.IIsmModel)this).GetShearStudZones(); return r == null ? null : (IList<Api_7_0.IIsmShearStudZone>)r.Cast<Api_7_0.IIsmShearStudZone>().ToList(); }
        Api_7_0.IIsmCompositeDeck Api_7_0.IIsmModel.AddCompositeDeck(string id) { var r = ((Api_5_0.IIsmModel)this).AddCompositeDeck(id); return (Api_7_0.IIsmCompositeDeck)r; }
        Api_7_0.IIsmCompositeDeck Api_7_0.IIsmModel.FindCompositeDeck(string id) { var r = ((Api_5_0.IIsmModel)this).FindCompositeDeck(id); return (Api_7_0.IIsmCompositeDeck)r; }
        IList<Api_7_0.IIsmCompositeDeck> Api_7_0.IIsmModel.GetCompositeDecks() { var r = ((Api_5_0.IIsmModel)this).GetCompositeDecks(); return r == null ? null : (IList<Api_7_0.IIsmCompositeDeck>)r.Cast<Api_7_0.IIsmCompositeDeck>().ToList(); }
        Api_7_0.IIsmSineWaveSteelDeck Api_7_0.IIsmModel.AddSineWaveSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).AddSineWaveSteelDeck(id); return (Api_7_0.IIsmSineWaveSteelDeck)r; }
        Api_7_0.IIsmSineWaveSteelDeck Api_7_0.IIsmModel.FindSineWaveSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).FindSineWaveSteelDeck(id); return (Api_7_0.IIsmSineWaveSteelDeck)r; }
        IList<Api_7_0.IIsmSineWaveSteelDeck> Api_7_0.IIsmModel.GetSineWaveSteelDecks() { var r = ((Api_5_0.IIsmModel)this).GetSineWaveSteelDecks(); return r == null ? null : (IList<Api_7_0.IIsmSineWaveSteelDeck>)r.Cast<Api_7_0.IIsmSineWaveSteelDeck>().ToList(); }
        Api_7_0.IIsmStandardSteelDeck Api_7_0.IIsmModel.AddStandardSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).AddStandardSteelDeck(id); return (Api_7_0.IIsmStandardSteelDeck)r; }
        Api_7_0.IIsmStandardSteelDeck Api_7_0.IIsmModel.FindStandardSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).FindStandardSteelDeck(id); return (Api_7_0.IIsmStandardSteelDeck)r; }
        IList<Api_7_0.IIsmStandardSteelDeck> Api_7_0.IIsmModel.GetStandardSteelDecks() { var r = ((Api_5_0.IIsmModel)this).GetStandardSteelDecks(); return r == null ? null : (IList<Api_7_0.IIsmStandardSteelDeck>)r.Cast<Api_7_0.IIsmStandardSteelDeck>().ToList(); }
        Api_7_0.IIsmCustomSteelDeck Api_7_0.IIsmModel.AddCustomSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).AddCustomSteelDeck(id); return (Api_7_0.IIsmCustomSteelDeck)r; }
        Api_7_0.IIsmCustomSteelDeck Api_7_0.IIsmModel.FindCustomSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).FindCustomSteelDeck(id); return (Api_7_0.IIsmCustomSteelDeck)r; }
        IList<Api_7_0.IIsmCustomSteelDeck> Api_7_0.IIsmModel.GetCustomSteelDecks() { var r = ((Api_5_0.IIsmModel)this).GetCustomSteelDecks(); return r == null ? null : (IList<Api_7_0.IIsmCustomSteelDeck>)r.Cast<Api_7_0.IIsmCustomSteelDeck>().ToList(); }
        IList<string> Api_7_0.IIsmModel.AvailableTableSteelDeckOrganizations() { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelDeckOrganizations(); return r; }
        IList<string> Api_7_0.IIsmModel.AvailableTableSteelDeckRevisions(string organization) { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelDeckRevisions(organization); return r; }
        IList<string> Api_7_0.IIsmModel.AvailableTableSteelDeckProfiles(string organization, string revision) { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelDeckProfiles(organization, revision); return r; }
        IList<double> Api_7_0.IIsmModel.AvailableTableSteelDeckThicknesses(string organization, string revision, string profile) { var r = ((Api_5_0.IIsmModel)this).AvailableTableSteelDeckThicknesses(organization, revision, profile); return r; }
        bool Api_7_0.IIsmModel.IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref double thickness) { var r = ((Api_5_0.IIsmModel)this).IsTableSteelDeckSupported(ref organization, ref revision, ref profile, ref thickness); return r; }
        bool Api_7_0.IIsmModel.IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness) { var r = ((Api_5_0.IIsmModel)this).IsTableSteelDeckSupported(ref organization, ref profile, ref thickness); return r; }
        Api_7_0.IIsmTableSteelDeck Api_7_0.IIsmModel.AddTableSteelDeck(string organization, string revision, string profile, double thickness) { var r = ((Api_5_0.IIsmModel)this).AddTableSteelDeck(organization, revision, profile, thickness); return (Api_7_0.IIsmTableSteelDeck)r; }
        Api_7_0.IIsmTableSteelDeck Api_7_0.IIsmModel.AddTableSteelDeck(string organization, string profile, double thickness) { var r = ((Api_5_0.IIsmModel)this).AddTableSteelDeck(organization, profile, thickness); return (Api_7_0.IIsmTableSteelDeck)r; }
        bool Api_7_0.IIsmModel.IsShadowTableSteelDeckSupported(string profile, double thickness) { var r = ((Api_5_0.IIsmModel)this).IsShadowTableSteelDeckSupported(profile, thickness); return r; }
        Api_7_0.IIsmTableSteelDeck Api_7_0.IIsmModel.AddShadowTableSteelDeck(string profile, double thickness) { var r = ((Api_5_0.IIsmModel)this).AddShadowTableSteelDeck(profile, thickness); return (Api_7_0.IIsmTableSteelDeck)r; }
        Api_7_0.IIsmTableSteelDeck Api_7_0.IIsmModel.FindTableSteelDeck(string id) { var r = ((Api_5_0.IIsmModel)this).FindTableSteelDeck(id); return (Api_7_0.IIsmTableSteelDeck)r; }
        IList<Api_7_0.IIsmTableSteelDeck> Api_7_0.IIsmModel.GetTableSteelDecks() { var r = ((Api_5_0.IIsmModel)this).GetTableSteelDecks(); return r == null ? null : (IList<Api_7_0.IIsmTableSteelDeck>)r.Cast<Api_7_0.IIsmTableSteelDeck>().ToList(); }
        Api_7_0.IIsmParallelChordSteelJoist Api_7_0.IIsmModel.AddParallelChordSteelJoist(string id) { var r = ((Api_5_0.IIsmModel)this).AddParallelChordSteelJoist(id); return (Api_7_0.IIsmParallelChordSteelJoist)r; }
        Api_7_0.IIsmParallelChordSteelJoist Api_7_0.IIsmModel.FindParallelChordSteelJoist(string id) { var r = ((Api_5_0.IIsmModel)this).FindParallelChordSteelJoist(id); return (Api_7_0.IIsmParallelChordSteelJoist)r; }
        bool Api_7_0.IIsmModel.EquivalentTo(Api_7_0.IIsmModel otherModel) { var r = ((Api_5_0.IIsmModel)this).EquivalentTo((Api_5_0.IIsmModel)otherModel); return r; }
        string Api_7_0.IIsmModel.DifferencesFrom(Api_7_0.IIsmModel otherModel) { var r = ((Api_5_0.IIsmModel)this).DifferencesFrom((Api_5_0.IIsmModel)otherModel); return r; }
        IList<Api_7_0.IIsmStandardsError> Api_7_0.IIsmModel.StandardsCheck(IEnumerable<string> skipChecks) { var r = ((Api_5_0.IIsmModel)this).StandardsCheck(skipChecks); return r == null ? null : (IList<Api_7_0.IIsmStandardsError>)r.Cast<Api_7_0.IIsmStandardsError>().ToList(); }
        void Api_7_0.IIsmModel.LoadShadowModel(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer) { ((Api_5_0.IIsmModel)this).LoadShadowModel(repositoryPath, filterDllPath, filterClassName, filterInitializer); }
        void Api_7_0.IIsmModel.ClearShadowModel() { ((Api_5_0.IIsmModel)this).ClearShadowModel(); }
        void Api_7_0.IIsmModel.ClearAllCustomProperties() { ((Api_5_0.IIsmModel)this).ClearAllCustomProperties(); }
        IList<Api_7_0.IIsmObject> Api_7_0.IIsmModel.GetObjects(Api_7_0.IsmObjectType? ismType) { var r = ((Api_5_0.IIsmModel)this).GetObjects((Api_5_0.IsmObjectType?)ismType); return r == null ? null : (IList<Api_7_0.IIsmObject>)r.Cast<Api_7_0.IIsmObject>().ToList(); }
        Api_7_0.IIsmObject Api_7_0.IIsmModel.AddObject(Api_7_0.IsmObjectType ismType, string id) { var r = ((Api_5_0.IIsmModel)this).AddObject((Api_5_0.IsmObjectType)ismType, id); return (Api_7_0.IIsmObject)r; }
        void Api_7_0.IIsmModel.RemoveObject(Api_7_0.IIsmObject ismObject) { ((Api_5_0.IIsmModel)this).RemoveObject((Api_5_0.IIsmObject)ismObject); }
        void Api_7_0.IIsmModel.RemoveAllObjectsOfType(Api_7_0.IsmObjectType ismType) { ((Api_5_0.IIsmModel)this).RemoveAllObjectsOfType((Api_5_0.IsmObjectType)ismType); }
        Api_7_0.IIsmObject Api_7_0.IIsmModel.FindObject(string id) { var r = ((Api_5_0.IIsmModel)this).FindObject(id); return (Api_7_0.IIsmObject)r; }
        IList<Api_7_0.IIsmObject> Api_7_0.IIsmModel.GetObjects() { var r = ((Api_5_0.IIsmModel)this).GetObjects(); return r == null ? null : (IList<Api_7_0.IIsmObject>)r.Cast<Api_7_0.IIsmObject>().ToList(); }
        void Api_7_0.IIsmModel.RemoveNodes() { ((Api_5_0.IIsmModel)this).RemoveNodes(); }
        IList<Api_7_0.IIsmNode> Api_7_0.IIsmModel.FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor) { var r = ((Api_5_0.IIsmModel)this).FixNodes(connectivityTolerance, nodeMergingTolerance, nodeMemberSeparationFactor); return r == null ? null : (IList<Api_7_0.IIsmNode>)r.Cast<Api_7_0.IIsmNode>().ToList(); }
        IList<Api_7_0.IIsmNode> Api_7_0.IIsmModel.AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance) { var r = ((Api_5_0.IIsmModel)this).AddMissingNodes(connectivityTolerance, nodeMergingTolerance); return r == null ? null : (IList<Api_7_0.IIsmNode>)r.Cast<Api_7_0.IIsmNode>().ToList(); }
        void Api_7_0.IIsmModel.RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor) { ((Api_5_0.IIsmModel)this).RemoveBadNodes(connectivityTolerance, nodeMemberSeparationFactor); }
        void Api_7_0.IIsmModel.MoveNodesIntoSimplifiedPlanes(IList<Api_7_0.IIsmNode> moveableNodes, double planeTolerance, double nodeMergingTolerance) { ((Api_5_0.IIsmModel)this).MoveNodesIntoSimplifiedPlanes(moveableNodes == null ? null : (IList<Api_5_0.IIsmNode>)moveableNodes.Cast<Api_5_0.IIsmNode>().ToList(), planeTolerance, nodeMergingTolerance); }
        void Api_7_0.IIsmModel.AlignNodes(IList<Api_7_0.IIsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers) { ((Api_5_0.IIsmModel)this).AlignNodes(moveableNodes == null ? null : (IList<Api_5_0.IIsmNode>)moveableNodes.Cast<Api_5_0.IIsmNode>().ToList(), considerCurveMembers, considerSurfaceMembers); }
        void Api_7_0.IIsmModel.MergeNearbyNodes(IList<Api_7_0.IIsmNode> mergeableNodes, double tolerance) { ((Api_5_0.IIsmModel)this).MergeNearbyNodes(mergeableNodes == null ? null : (IList<Api_5_0.IIsmNode>)mergeableNodes.Cast<Api_5_0.IIsmNode>().ToList(), tolerance); }
        void Api_7_0.IIsmModel.ToGlobalCoordinates(Api_7_0.IIsmCoordinateSystem3D localCoordinateSystem) { ((Api_5_0.IIsmModel)this).ToGlobalCoordinates((Api_5_0.IIsmCoordinateSystem3D)localCoordinateSystem); }
        void Api_7_0.IIsmModel.ToLocalCoordinates(Api_7_0.IIsmCoordinateSystem3D localCoordinateSystem) { ((Api_5_0.IIsmModel)this).ToLocalCoordinates((Api_5_0.IIsmCoordinateSystem3D)localCoordinateSystem); }
        bool Api_7_0.IIsmModel.UpdateModel() { var r = ((Api_5_0.IIsmModel)this).UpdateModel(); return r; }
        void Api_7_0.IIsmModel.RemoveUnusedAluminums() { ((Api_5_0.IIsmModel)this).RemoveUnusedAluminums(); }
        void Api_7_0.IIsmModel.RemoveUnusedConcretes() { ((Api_5_0.IIsmModel)this).RemoveUnusedConcretes(); }
        void Api_7_0.IIsmModel.RemoveUnusedMasonries() { ((Api_5_0.IIsmModel)this).RemoveUnusedMasonries(); }
        void Api_7_0.IIsmModel.RemoveUnusedOtherMaterials() { ((Api_5_0.IIsmModel)this).RemoveUnusedOtherMaterials(); }
        void Api_7_0.IIsmModel.RemoveUnusedSteels() { ((Api_5_0.IIsmModel)this).RemoveUnusedSteels(); }
        void Api_7_0.IIsmModel.RemoveUnusedTimbers() { ((Api_5_0.IIsmModel)this).RemoveUnusedTimbers(); }
        void Api_7_0.IIsmModel.RemoveUnusedMaterials() { ((Api_5_0.IIsmModel)this).RemoveUnusedMaterials(); }
        void Api_7_0.IIsmModel.RemoveUnusedNodes() { ((Api_5_0.IIsmModel)this).RemoveUnusedNodes(); }
        void Api_7_0.IIsmModel.RemoveUnusedStories() { ((Api_5_0.IIsmModel)this).RemoveUnusedStories(); }
        void Api_7_0.IIsmModel.RemoveUnusedLoadCases() { ((Api_5_0.IIsmModel)this).RemoveUnusedLoadCases(); }
        void Api_7_0.IIsmModel.RemoveUnusedTableSections() { ((Api_5_0.IIsmModel)this).RemoveUnusedTableSections(); }
        void Api_7_0.IIsmModel.RemoveUnusedParametricSections() { ((Api_5_0.IIsmModel)this).RemoveUnusedParametricSections(); }
        void Api_7_0.IIsmModel.RemoveUnusedCustomSections() { ((Api_5_0.IIsmModel)this).RemoveUnusedCustomSections(); }
        void Api_7_0.IIsmModel.RemoveUnusedVaryingSections() { ((Api_5_0.IIsmModel)this).RemoveUnusedVaryingSections(); }
        void Api_7_0.IIsmModel.RemoveUnusedBuiltUpSections() { ((Api_5_0.IIsmModel)this).RemoveUnusedBuiltUpSections(); }
        void Api_7_0.IIsmModel.RemoveUnusedSections() { ((Api_5_0.IIsmModel)this).RemoveUnusedSections(); }
        void Api_7_0.IIsmModel.RemoveUnusedRebarMaterials() { ((Api_5_0.IIsmModel)this).RemoveUnusedRebarMaterials(); }
        void Api_7_0.IIsmModel.RemoveUnusedTableSteelDecks() { ((Api_5_0.IIsmModel)this).RemoveUnusedTableSteelDecks(); }
        void Api_7_0.IIsmModel.RemoveUnusedCustomSteelDecks() { ((Api_5_0.IIsmModel)this).RemoveUnusedCustomSteelDecks(); }
        void Api_7_0.IIsmModel.RemoveUnusedSteelDecks() { ((Api_5_0.IIsmModel)this).RemoveUnusedSteelDecks(); }
        void Api_7_0.IIsmModel.RemoveUnusedCompositeDecks() { ((Api_5_0.IIsmModel)this).RemoveUnusedCompositeDecks(); }
        void Api_7_0.IIsmModel.RemoveUnusedTableSteelJoists() { ((Api_5_0.IIsmModel)this).RemoveUnusedTableSteelJoists(); }
        void Api_7_0.IIsmModel.RemoveUnusedSteelJoists() { ((Api_5_0.IIsmModel)this).RemoveUnusedSteelJoists(); }
        Api_7_0.IIsmAluminum Api_7_0.IIsmModel.AddAluminum(string id) { var r = ((Api_5_0.IIsmModel)this).AddAluminum(id); return (Api_7_0.IIsmAluminum)r; }
        Api_7_0.IIsmAluminum Api_7_0.IIsmModel.FindAluminum(string id) { var r = ((Api_5_0.IIsmModel)this).FindAluminum(id); return (Api_7_0.IIsmAluminum)r; }
        IList<Api_7_0.IIsmAluminum> Api_7_0.IIsmModel.GetAluminums() { var r = ((Api_5_0.IIsmModel)this).GetAluminums(); return r == null ? null : (IList<Api_7_0.IIsmAluminum>)r.Cast<Api_7_0.IIsmAluminum>().ToList(); }
        Api_7_0.IIsmConcrete Api_7_0.IIsmModel.AddConcrete(string id) { var r = ((Api_5_0.IIsmModel)this).AddConcrete(id); return (Api_7_0.IIsmConcrete)r; }
        Api_7_0.IIsmConcrete Api_7_0.IIsmModel.FindConcrete(string id) { var r = ((Api_5_0.IIsmModel)this).FindConcrete(id); return (Api_7_0.IIsmConcrete)r; }
        IList<Api_7_0.IIsmConcrete> Api_7_0.IIsmModel.GetConcretes() { var r = ((Api_5_0.IIsmModel)this).GetConcretes(); return r == null ? null : (IList<Api_7_0.IIsmConcrete>)r.Cast<Api_7_0.IIsmConcrete>().ToList(); }
        Api_7_0.IIsmMasonry Api_7_0.IIsmModel.AddMasonry(string id) { var r = ((Api_5_0.IIsmModel)this).AddMasonry(id); return (Api_7_0.IIsmMasonry)r; }
        Api_7_0.IIsmMasonry Api_7_0.IIsmModel.FindMasonry(string id) { var r = ((Api_5_0.IIsmModel)this).FindMasonry(id); return (Api_7_0.IIsmMasonry)r; }
        IList<Api_7_0.IIsmMasonry> Api_7_0.IIsmModel.GetMasonries() { var r = ((Api_5_0.IIsmModel)this).GetMasonries(); return r == null ? null : (IList<Api_7_0.IIsmMasonry>)r.Cast<Api_7_0.IIsmMasonry>().ToList(); }
        Api_7_0.IIsmSteel Api_7_0.IIsmModel.AddSteel(string id) { var r = ((Api_5_0.IIsmModel)this).AddSteel(id); return (Api_7_0.IIsmSteel)r; }
        Api_7_0.IIsmSteel Api_7_0.IIsmModel.FindSteel(string id) { var r = ((Api_5_0.IIsmModel)this).FindSteel(id); return (Api_7_0.IIsmSteel)r; }
        IList<Api_7_0.IIsmSteel> Api_7_0.IIsmModel.GetSteels() { var r = ((Api_5_0.IIsmModel)this).GetSteels(); return r == null ? null : (IList<Api_7_0.IIsmSteel>)r.Cast<Api_7_0.IIsmSteel>().ToList(); }
        Api_7_0.IIsmTimber Api_7_0.IIsmModel.AddTimber(string id) { var r = ((Api_5_0.IIsmModel)this).AddTimber(id); return (Api_7_0.IIsmTimber)r; }
        Api_7_0.IIsmTimber Api_7_0.IIsmModel.FindTimber(string id) { var r = ((Api_5_0.IIsmModel)this).FindTimber(id); return (Api_7_0.IIsmTimber)r; }
        IList<Api_7_0.IIsmTimber> Api_7_0.IIsmModel.GetTimbers() { var r = ((Api_5_0.IIsmModel)this).GetTimbers(); return r == null ? null : (IList<Api_7_0.IIsmTimber>)r.Cast<Api_7_0.IIsmTimber>().ToList(); }
        Api_7_0.IIsmOtherMaterial Api_7_0.IIsmModel.AddOtherMaterial(string id) { var r = ((Api_5_0.IIsmModel)this).AddOtherMaterial(id); return (Api_7_0.IIsmOtherMaterial)r; }
        Api_7_0.IIsmOtherMaterial Api_7_0.IIsmModel.FindOtherMaterial(string id) { var r = ((Api_5_0.IIsmModel)this).FindOtherMaterial(id); return (Api_7_0.IIsmOtherMaterial)r; }
        IList<Api_7_0.IIsmOtherMaterial> Api_7_0.IIsmModel.GetOtherMaterials() { var r = ((Api_5_0.IIsmModel)this).GetOtherMaterials(); return r == null ? null : (IList<Api_7_0.IIsmOtherMaterial>)r.Cast<Api_7_0.IIsmOtherMaterial>().ToList(); }
        Api_7_0.IIsmParametricSection Api_7_0.IIsmModel.AddParametricSection(string id, Api_7_0.IsmParametricShapeKind shapeKind) { var r = ((Api_5_0.IIsmModel)this).AddParametricSection(id, (Api_5_0.IsmParametricShapeKind)shapeKind); return (Api_7_0.IIsmParametricSection)r; }
        Api_7_0.IIsmParametricSection Api_7_0.IIsmModel.FindParametricSection(string id) { var r = ((Api_5_0.IIsmModel)this).FindParametricSection(id); return (Api_7_0.IIsmParametricSection)r; }
        IList<Api_7_0.IIsmParametricSection> Api_7_0.IIsmModel.GetParametricSections() { var r = ((Api_5_0.IIsmModel)this).GetParametricSections(); return r == null ? null : (IList<Api_7_0.IIsmParametricSection>)r.Cast<Api_7_0.IIsmParametricSection>().ToList(); }
        IList<string> Api_7_0.IIsmModel.AvailableTableSectionStandardsOrganizations() { var r = ((Api_5_0.IIsmModel)this).AvailableTableSectionStandardsOrganizations(); return r; }
        IList<string> Api_7_0.IIsmModel.AvailableTableSections(string standardsOrganization, string revision, string manufacturer) { var r = ((Api_5_0.IIsmModel)this).AvailableTableSections(standardsOrganization, revision, manufacturer); return r; }
        string Api_7_0.IIsmModel.GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName) { var r = ((Api_5_0.IIsmModel)this).GetStandardTableSectionName(standardsOrganization, revision, manufacturer, sectionName); return r; }
        bool Api_7_0.IIsmModel.IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName) { var r = ((Api_5_0.IIsmModel)this).IsTableSectionSupported(standardsOrganization, revision, manufacturer, sectionName); return r; }
        bool Api_7_0.IIsmModel.IsTableSectionSupported(string standardsOrganization, string sectionName) { var r = ((Api_5_0.IIsmModel)this).IsTableSectionSupported(standardsOrganization, sectionName); return r; }
        Api_7_0.IIsmTableSection Api_7_0.IIsmModel.AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName) { var r = ((Api_5_0.IIsmModel)this).AddTableSection(standardsOrganization, revision, manufacturer, sectionName); return (Api_7_0.IIsmTableSection)r; }
        Api_7_0.IIsmTableSection Api_7_0.IIsmModel.AddTableSection(string standardsOrganization, string sectionName) { var r = ((Api_5_0.IIsmModel)this).AddTableSection(standardsOrganization, sectionName); return (Api_7_0.IIsmTableSection)r; }
        bool Api_7_0.IIsmModel.IsShadowTableSectionSupported(string sectionName) { var r = ((Api_5_0.IIsmModel)this).IsShadowTableSectionSupported(sectionName); return r; }
        Api_7_0.IIsmTableSection Api_7_0.IIsmModel.AddShadowTableSection(string sectionName) { var r = ((Api_5_0.IIsmModel)this).AddShadowTableSection(sectionName); return (Api_7_0.IIsmTableSection)r; }
        Api_7_0.IIsmTableSection Api_7_0.IIsmModel.FindTableSection(string id) { var r = ((Api_5_0.IIsmModel)this).FindTableSection(id); return (Api_7_0.IIsmTableSection)r; }
        Api_7_0.IIsmTableSection Api_7_0.IIsmModel.FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName) { var r = ((Api_5_0.IIsmModel)this).FindTableSection(standardsOrganization, revision, manufacturer, sectionName); return (Api_7_0.IIsmTableSection)r; }
        IList<Api_7_0.IIsmTableSection> Api_7_0.IIsmModel.GetTableSections() { var r = ((Api_5_0.IIsmModel)this).GetTableSections(); return r == null ? null : (IList<Api_7_0.IIsmTableSection>)r.Cast<Api_7_0.IIsmTableSection>().ToList(); }
        Api_7_0.IIsmCustomSection Api_7_0.IIsmModel.AddCustomSection(string id) { var r = ((Api_5_0.IIsmModel)this).AddCustomSection(id); return (Api_7_0.IIsmCustomSection)r; }
        Api_7_0.IIsmCustomSection Api_7_0.IIsmModel.FindCustomSection(string id) { var r = ((Api_5_0.IIsmModel)this).FindCustomSection(id); return (Api_7_0.IIsmCustomSection)r; }
        IList<Api_7_0.IIsmCustomSection> Api_7_0.IIsmModel.GetCustomSections() { var r = ((Api_5_0.IIsmModel)this).GetCustomSections(); return r == null ? null : (IList<Api_7_0.IIsmCustomSection>)r.Cast<Api_7_0.IIsmCustomSection>().ToList(); }
        Api_7_0.IIsmBuiltUpSection Api_7_0.IIsmModel.AddBuiltUpSection(string id) { var r = ((Api_5_0.IIsmModel)this).AddBuiltUpSection(id); return (Api_7_0.IIsmBuiltUpSection)r; }
        Api_7_0.IIsmBuiltUpSection Api_7_0.IIsmModel.FindBuiltUpSection(string id) { var r = ((Api_5_0.IIsmModel)this).FindBuiltUpSection(id); return (Api_7_0.IIsmBuiltUpSection)r; }
    }
}
