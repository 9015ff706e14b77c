// An IfcSweptDiskSolid as a swept solid model: a circle (hollow when it has an inner radius) swept along
// its directrix. Written from ImpRepresentation's call, in the form of ImpSweptAreaSolid.
using System;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
{
    class ImpSweptDiskSolid : ImpRepresentationItem, ImpRepresentationItem.ISweptSolidModel
    {
        private ImpProfile Profile;
        private IsmCurve3D Path;

        public ImpSweptDiskSolid(ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision)
            : base(session, representation, item, placement, precision)
        {
            Profile = new ImpProfile(Session);
        }

        public override void Import()
        {
            IECInstance directrix = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcSweptDiskSolid_Directrix", true);
            if (directrix == null)
            {
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcSweptDiskSolid.Directrix");
                return;
            }
            Path = new ImpCurve(Session, Representation, directrix, Placement, Precision).CreateCurve();
            if (Path == null)
                return;

            // The circle lies in the plane normal to the directrix at its start.
            IsmPoint3D t = Path.StartDirection.UnitVector();
            IsmPoint3D r = t.CrossProduct(Math.Abs(t.Z) < 0.9 ? new IsmPoint3D(0, 0, 1) : new IsmPoint3D(1, 0, 0)).UnitVector();
            var circlePlacement = new ImpPlacement(Session);
            circlePlacement.Set(Path.StartPoint, r, t.CrossProduct(r));
            Profile.SetCircle(Session, circlePlacement, Session.Units.Length(ReprItem["Radius"]), Session.Units.Length(ReprItem["InnerRadius"], 0.0), Precision);
        }

        public ImportSection.Data GetSection(out bool mirrored)
        {
            return Profile.GetSection(out mirrored);
        }

        public IsmPoint3D GetLCSAxis(int dim)
        {
            switch (dim)
            {
                case 0: return Profile.LCS.RAxis;
                case 1: return Profile.LCS.SAxis;
                default: return Profile.LCS.TAxis;
            }
        }

        public IsmTrimmedSurface3D CreateBaseSurface()
        {
            return Profile.CreateSurface();
        }

        public void CreateSweptPath(ImportSection.Data forSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement)
        {
            path = Path;
            baseSurfacePlacement = Path != null ? IsmPlacementSurface.TopSurface3D : IsmPlacementSurface.None;
        }

        public void ImportFeatures(IsmSpanningMember ismMember, ImpCartesianTransform transform = null) { }
    }
}
