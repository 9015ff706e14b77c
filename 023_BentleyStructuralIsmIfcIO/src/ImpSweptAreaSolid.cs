/*
 * Imports an IFC swept-area solid, either extruded or revolved, and turns it into ISM geometry.
 * Import moves the shared Placement to the solid's Position and then loads the swept profile into
 * Profile against that placement; the later calls read both as Import left them. CreateSweptPath
 * builds either a straight segment or a circular arc from the solid's attributes, and it shifts
 * the section origin first when an offset is given. It also reports which face of the sweep the
 * profile sits on. CreateSpace3D combines the profile surface with the length of that path into a
 * solid extrusion, and the other public methods hand back profile data.
 */
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.Geometry;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO {
    class ImpSweptAreaSolid : ImpRepresentationItem, ImpRepresentationItem.ISweptSolidModel {

        /// <summary>
        /// Created empty in the constructor and filled by Import; every section, surface and axis
        /// query below is delegated to it.
        /// </summary>
        private ImpProfile Profile;

        public ImpSweptAreaSolid(ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision) 
                    : base(session, representation, item, placement, precision) {
            Profile = new ImpProfile(Session);
        }

        public override void Import() {

            // Position
            IECInstance pos = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcSweptAreaSolid_Position", true);
            if (pos != null) {
                // The placement is moved before the profile is imported, so Profile.Import below
                // receives the already positioned placement.
                Placement.MoveToAxis2Placement(pos, true);
            }
            else {
                // A missing Position is only logged, and import goes on with the placement
                // unchanged.
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcSweptAreaSolid.Position");
            }

            // Profile
            IECInstance prof = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcSweptAreaSolid_SweptArea", true);
            if (prof == null) {
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcSweptAreaSolid.SweptArea");
                // Without a swept area the profile stays unimported, and any geometry built later
                // comes from an empty Profile.
                return;
            }
            Profile.Import(prof, Placement, Precision);
        }

        public override IsmSpace3D CreateSpace3D(IsmObject boxedObj) {

            IsmSurface2D surf = Profile.CreateSurface2D();

            IsmCurve3D path;
            IsmPlacementSurface baseSurfacePlacement;
            // A null section means no offset, so the path is built from the profile's own
            // coordinate system.
            CreateSweptPath(null, out path, out baseSurfacePlacement);
            if (path == null) return null;

            IsmExtrusionPlacement extrPlacement;
            // The profile face reported by the path decides the extrusion anchor. A profile on the
            // top face extrudes from the Bottom, a profile on the bottom face extrudes from the
            // Top, and None or any other value falls back to Center.
            switch (baseSurfacePlacement) {
                case IsmPlacementSurface.TopSurface3D:
                    extrPlacement = IsmExtrusionPlacement.Bottom;
                    break;
                case IsmPlacementSurface.BottomSurface3D:
                    extrPlacement = IsmExtrusionPlacement.Top;
                    break;
                default:
                    extrPlacement = IsmExtrusionPlacement.Center;
                    break;
            }

            // Only the path length is used as thickness, so for a revolved solid the arc length
            // becomes the depth of a straight extrusion.
            IsmSolidExtrusion3D retval = new IsmSolidExtrusion3D(
                coordinateSystem: Profile.LCS,
                baseSurface: surf,
                thickness: path.Length,
                placement: extrPlacement);

            return retval;
        }

        private void CreateExtrudedSweptPath(IsmCoordinateSystem3D lcsSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement) {
            DVector3d direction = IfcSchema.GetVector(ReprItem["ExtrudedDirection"], DVector3d.UnitZ).Value;
            double depth = Session.Units.Length(ReprItem["Depth"]);

            // Normalizing and then scaling makes the vector length equal to Depth whatever the
            // magnitude of ExtrudedDirection.
            direction.NormalizeInPlace();
            direction.ScaleInPlace(depth);

            IsmLineSegment3D pathLCS = new IsmLineSegment3D(0, 0, 0, direction.x, direction.y, direction.z);
            pathLCS = pathLCS.InGlobalCoordinates(Placement.LCS);
            // The segment is defined in the item's placement, taken to global coordinates and then
            // into the section system, so its Z component measures travel along the section
            // normal.
            pathLCS = pathLCS.InLocalCoordinates(lcsSection);  // sweeping direction in path's local c.s.

            IsmPoint3D v = pathLCS.Vector();
            // Rebuilding the segment from the origin drops any translation, so the path starts at
            // the section origin.
            pathLCS = new IsmLineSegment3D(ImpPlacement.Zero, v);

            // For example, with identity placement and section, Depth 3 and direction (0,0,-1), v
            // is (0,0,-3). The profile is then reported on the bottom face, and the reversed
            // segment runs from (0,0,-3) up to the origin.
            if (v.Z < 0) {
                baseSurfacePlacement = IsmPlacementSurface.BottomSurface3D;
                pathLCS = pathLCS.Reversed();
            }
            else {
                baseSurfacePlacement = IsmPlacementSurface.TopSurface3D;
            }

            path = pathLCS.InGlobalCoordinates(lcsSection);
        }

        private void CreateRevolvedSweptPath(IsmCoordinateSystem3D lcsSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement) {

            // Swept area's axis
            IECInstance IfcAxis = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcRevolvedAreaSolid_Axis", true);
            // A revolved solid needs an axis; without one there is no path, and CreateSpace3D
            // returns null.
            if (IfcAxis == null) {
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcRevolvedAreaSolid.Axis");
                path = null;
                baseSurfacePlacement = IsmPlacementSurface.None;
                return;
            }
            IsmPoint3D axis1 = Session.Units.IsmPoint(IfcAxis["Location"]);
            DVector3d? ifcAxis = IfcSchema.GetVector(IfcAxis["Axis"]);
            // An axis with no direction defaults to the X direction.
            if (!ifcAxis.HasValue) ifcAxis = new DVector3d(1, 0, 0);
            IsmPoint3D axis2 = new IsmPoint3D(ifcAxis.Value);

            // distance of the swept path from the revolution axis
            DPoint3d pp;
            DSegment3d line = new DSegment3d(axis1.X, axis1.Y, axis1.Z, axis1.X + axis2.X, axis1.Y + axis2.Y, axis1.Z + axis2.Z);
            IsmPoint3D sectionOrigin = lcsSection.Origin;
            // The section origin is taken into the item's placement coordinates, where the axis
            // location and direction are expressed.
            sectionOrigin = sectionOrigin.InLocalCoordinates(Placement.LCS);
            DPoint3d p0 = sectionOrigin.ToDPoint3d();
            double fr;
            // pp is the foot of the perpendicular from the section origin onto the axis line. For
            // example, an origin at (5,0,0) with an axis through zero along (0,1,0) gives pp at
            // zero, radius 5 and normTo (1,0,0).
            line.ClosestFractionAndPoint(ref p0, false, out fr, out pp);
            IsmPoint3D normTo = new IsmPoint3D(p0.X - pp.X, p0.Y - pp.Y, p0.Z - pp.Z);
            double radius = normTo.Magnitude();
            // A section origin lying on the axis would give a zero-radius arc, so it is logged and
            // no path is returned.
            if (radius < Precision) {
                Session.AddLogMessage(ReprItem, Resources.Log_RevolvedRadius0, sectionOrigin.ToString());
                path = null;
                baseSurfacePlacement = IsmPlacementSurface.None;
                return;
            }
            normTo = normTo.Scaled(1.0 / radius);

            // arc
            double angle = Session.Units.Angle(ReprItem["Angle"]);
            // The arc lies in the plane spanned by the radial direction and the axis, centred at
            // the foot point, and sweeps Angle from zero.
            var circle = new IsmCircularArc3D(center: new IsmPoint3D(pp), radius: radius, rAxis: normTo, tAxis: axis2, startAngle: 0, sweepAngle: angle);

            axis2.CrossProduct(normTo);

            circle = circle.InGlobalCoordinates(Placement.LCS);
            // If the arc starts against the section's T axis, the profile is reported on the
            // bottom face and the arc is reversed so it runs along that axis.
            if (circle.StartDirection.DotProduct(lcsSection.TAxis) < 0.0) {
                baseSurfacePlacement = IsmPlacementSurface.BottomSurface3D;
                circle = circle.Reversed();
            }
            else {
                baseSurfacePlacement = IsmPlacementSurface.TopSurface3D;
            }

            path = circle;
        }

        public ImportSection.Data GetSection(out bool mirrored) {
            return Profile.GetSection(out mirrored);
        }

        public IsmPoint3D GetLCSAxis(int dim) {
            switch (dim) {
                // Index 0 maps to the R axis and 1 to the S axis; any other value, negative ones
                // included, returns the T axis.
                case 0: return Profile.LCS.RAxis;
                case 1: return Profile.LCS.SAxis;
                default: return Profile.LCS.TAxis;
            }
        }

        public IsmTrimmedSurface3D CreateBaseSurface() {
            return Profile.CreateSurface();
        }

        // Create swept path in the LCS coordinate system. 
        public void CreateSweptPath(ImportSection.Data forSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement) {

            IsmCoordinateSystem3D lcsSection = Profile.LCS;
            if (forSection != null) { 
                // Offsets no longer than Precision are ignored. A longer offset is read in the
                // section's own axes and moves the origin while keeping those axes.
                if(forSection.Offset != null && forSection.Offset.Magnitude() > Precision) {
                    IsmPoint3D orig = forSection.Offset.InGlobalCoordinates(lcsSection);
                    lcsSection = new IsmCoordinateSystem3D(orig, lcsSection.Axes);
                 }
            }

            if (IfcSchema.isa(ReprItem, "IfcExtrudedAreaSolid")) {
                CreateExtrudedSweptPath(lcsSection, out path, out baseSurfacePlacement);
                return;
            }
            if (IfcSchema.isa(ReprItem, "IfcRevolvedAreaSolid")) {
                CreateRevolvedSweptPath(lcsSection, out path, out baseSurfacePlacement);
                return;
            }

            // Swept solids other than extruded and revolved ones are logged as not implemented and
            // yield no path and placement None.
            Session.AddLogMessage(ReprItem, Resources.Log_NotImpl, ReprItem.ClassDefinition.Name);
            path = null;
            baseSurfacePlacement = IsmPlacementSurface.None;
            return;
        }

        public void ImportFeatures(IsmSpanningMember ismMember, ImpCartesianTransform transform = null) { }
   }
}
