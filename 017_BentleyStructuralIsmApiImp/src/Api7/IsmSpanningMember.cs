using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmSpanningMember : Api_7_0.IIsmSpanningMember
    {
        IList<Api_7_0.IIsmSupportMember> Api_7_0.IIsmSpanningMember.RepresentedBySupports
        {
            get { return ((Api_5_0.IIsmSpanningMember)this).RepresentedBySupports == null ? null : (IList<Api_7_0.IIsmSupportMember>)((Api_5_0.IIsmSpanningMember)this).RepresentedBySupports.Cast<Api_7_0.IIsmSupportMember>().ToList(); }
        }
        IList<Api_7_0.IIsmRebar> Api_7_0.IIsmSpanningMember.Rebars
        {
            get { return ((Api_5_0.IIsmSpanningMember)this).Rebars == null ? null : (IList<Api_7_0.IIsmRebar>)((Api_5_0.IIsmSpanningMember)this).Rebars.Cast<Api_7_0.IIsmRebar>().ToList(); }
        }
        IList<Api_7_0.IIsmFeature> Api_7_0.IIsmSpanningMember.Features
        {
            get { return ((Api_5_0.IIsmSpanningMember)this).Features == null ? null : (IList<Api_7_0.IIsmFeature>)((Api_5_0.IIsmSpanningMember)this).Features.Cast<Api_7_0.IIsmFeature>().ToList(); }
        }
        Api_7_0.IIsmAreaSurfaceRebar Api_7_0.IIsmSpanningMember.AddAreaSurfaceRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddAreaSurfaceRebar(id); return (Api_7_0.IIsmAreaSurfaceRebar)r; }
        Api_7_0.IIsmConcentratedSurfaceRebar Api_7_0.IIsmSpanningMember.AddConcentratedSurfaceRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddConcentratedSurfaceRebar(id); return (Api_7_0.IIsmConcentratedSurfaceRebar)r; }
        Api_7_0.IIsmSpiralTieRebar Api_7_0.IIsmSpanningMember.AddSpiralTieRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddSpiralTieRebar(id); return (Api_7_0.IIsmSpiralTieRebar)r; }
        Api_7_0.IIsmCircleTieRebar Api_7_0.IIsmSpanningMember.AddCircleTieRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddCircleTieRebar(id); return (Api_7_0.IIsmCircleTieRebar)r; }
        Api_7_0.IIsmRectangleTieRebar Api_7_0.IIsmSpanningMember.AddRectangleTieRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddRectangleTieRebar(id); return (Api_7_0.IIsmRectangleTieRebar)r; }
        Api_7_0.IIsmLappedTopRectangleTieRebar Api_7_0.IIsmSpanningMember.AddLappedTopRectangleTieRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddLappedTopRectangleTieRebar(id); return (Api_7_0.IIsmLappedTopRectangleTieRebar)r; }
        Api_7_0.IIsmDiamondTieRebar Api_7_0.IIsmSpanningMember.AddDiamondTieRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddDiamondTieRebar(id); return (Api_7_0.IIsmDiamondTieRebar)r; }
        Api_7_0.IIsmOpenUTieRebar Api_7_0.IIsmSpanningMember.AddOpenUTieRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddOpenUTieRebar(id); return (Api_7_0.IIsmOpenUTieRebar)r; }
        Api_7_0.IIsmStraightPerpendicularRebar Api_7_0.IIsmSpanningMember.AddStraightPerpendicularRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddStraightPerpendicularRebar(id); return (Api_7_0.IIsmStraightPerpendicularRebar)r; }
        Api_7_0.IIsmCustomPerpendicularRebar Api_7_0.IIsmSpanningMember.AddCustomPerpendicularRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddCustomPerpendicularRebar(id); return (Api_7_0.IIsmCustomPerpendicularRebar)r; }
        Api_7_0.IIsmCircleParallelRebar Api_7_0.IIsmSpanningMember.AddCircleParallelRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddCircleParallelRebar(id); return (Api_7_0.IIsmCircleParallelRebar)r; }
        Api_7_0.IIsmGridParallelRebar Api_7_0.IIsmSpanningMember.AddGridParallelRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddGridParallelRebar(id); return (Api_7_0.IIsmGridParallelRebar)r; }
        Api_7_0.IIsmLayerParallelRebar Api_7_0.IIsmSpanningMember.AddLayerParallelRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddLayerParallelRebar(id); return (Api_7_0.IIsmLayerParallelRebar)r; }
        Api_7_0.IIsmRectangleParallelRebar Api_7_0.IIsmSpanningMember.AddRectangleParallelRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddRectangleParallelRebar(id); return (Api_7_0.IIsmRectangleParallelRebar)r; }
        Api_7_0.IIsmCustomParallelRebar Api_7_0.IIsmSpanningMember.AddCustomParallelRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddCustomParallelRebar(id); return (Api_7_0.IIsmCustomParallelRebar)r; }
        Api_7_0.IIsmSingleRebar Api_7_0.IIsmSpanningMember.AddSingleRebar(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddSingleRebar(id); return (Api_7_0.IIsmSingleRebar)r; }
        Api_7_0.IIsmFeatureAddition Api_7_0.IIsmSpanningMember.AddFeatureAddition(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddFeatureAddition(id); return (Api_7_0.IIsmFeatureAddition)r; }
        Api_7_0.IIsmFeatureSubtraction Api_7_0.IIsmSpanningMember.AddFeatureSubtraction(string id) { var r = ((Api_5_0.IIsmSpanningMember)this).AddFeatureSubtraction(id); return (Api_7_0.IIsmFeatureSubtraction)r; }
    }
}
