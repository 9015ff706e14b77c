using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmSteel : Api_7_0.IIsmCurveMemberMaterial, Api_7_0.IIsmSurfaceMemberMaterial, Api_7_0.IIsmFeatureMaterial, Api_7_0.IIsmPipingMemberMaterial, Api_7_0.IIsmSteel
    {
        IList<Api_7_0.IIsmCurveMember> Api_7_0.IIsmCurveMemberMaterial.UsedByCurveMembers
        {
            get { return ((Api_5_0.IIsmCurveMemberMaterial)this).UsedByCurveMembers == null ? null : (IList<Api_7_0.IIsmCurveMember>)((Api_5_0.IIsmCurveMemberMaterial)this).UsedByCurveMembers.Cast<Api_7_0.IIsmCurveMember>().ToList(); }
        }
        IList<Api_7_0.IIsmSurfaceMember> Api_7_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get { return ((Api_5_0.IIsmSurfaceMemberMaterial)this).UsedBySurfaceMembers == null ? null : (IList<Api_7_0.IIsmSurfaceMember>)((Api_5_0.IIsmSurfaceMemberMaterial)this).UsedBySurfaceMembers.Cast<Api_7_0.IIsmSurfaceMember>().ToList(); }
        }
        IList<Api_7_0.IIsmSurfaceMemberModifier> Api_7_0.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get { return ((Api_5_0.IIsmSurfaceMemberMaterial)this).UsedBySurfaceMemberModifiers == null ? null : (IList<Api_7_0.IIsmSurfaceMemberModifier>)((Api_5_0.IIsmSurfaceMemberMaterial)this).UsedBySurfaceMemberModifiers.Cast<Api_7_0.IIsmSurfaceMemberModifier>().ToList(); }
        }
        bool Api_7_0.IIsmSurfaceMemberMaterial.IncludesThickness
        {
            get { return ((Api_5_0.IIsmSurfaceMemberMaterial)this).IncludesThickness; }
        }
        IList<Api_7_0.IIsmFeatureAddition> Api_7_0.IIsmFeatureMaterial.UsedByFeatures
        {
            get { return ((Api_5_0.IIsmFeatureMaterial)this).UsedByFeatures == null ? null : (IList<Api_7_0.IIsmFeatureAddition>)((Api_5_0.IIsmFeatureMaterial)this).UsedByFeatures.Cast<Api_7_0.IIsmFeatureAddition>().ToList(); }
        }
        IList<Api_7_0.IIsmPipingMember> Api_7_0.IIsmPipingMemberMaterial.UsedByPipingMembers
        {
            get { throw new NotSupportedException("ISM 7.0: IIsmPipingMemberMaterial.UsedByPipingMembers is not implemented"); }
        }
        double? Api_7_0.IIsmSteel.YieldStress
        {
            get { return ((Api_5_0.IIsmSteel)this).YieldStress; }
        }
        double? Api_7_0.IIsmSteel.TensileStrength
        {
            get { return ((Api_5_0.IIsmSteel)this).TensileStrength; }
        }
        double? Api_7_0.IIsmSteel.ElasticModulus
        {
            get { return ((Api_5_0.IIsmSteel)this).ElasticModulus; }
        }
        double? Api_7_0.IIsmSteel.PoissonsRatio
        {
            get { return ((Api_5_0.IIsmSteel)this).PoissonsRatio; }
        }
        double? Api_7_0.IIsmSteel.ThermalExpansionCoefficient
        {
            get { return ((Api_5_0.IIsmSteel)this).ThermalExpansionCoefficient; }
        }
    }
}
