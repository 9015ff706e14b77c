using Bentley.GeometryNET;
using System.Collections.Generic;

namespace Bentley.Building.Services.Geom
{
    /// <summary>
    /// Moves polygons into the XY plane of the first of them that spans a plane, where the XY
    /// booleans of PolygonBoolean work. The polygons are changed in place.
    /// </summary>
    public class VUimp
    {
        /// <summary>
        /// tBack gets the transform from that XY plane back to world. With bOrient a loop that
        /// runs clockwise in the plane is reversed, so both run counter-clockwise.
        /// </summary>
        public static bool TransformToFirstPlane(DPoint3d[] polyA, DPoint3d[] polyB, ref DTransform3d tBack, bool bOrient)
        {
            DTransform3d tToPlane = new DTransform3d();
            return TransformToFirstPlane(new DPoint3d[][] { polyA, polyB }, ref tToPlane, ref tBack, bOrient);
        }

        /// <summary>
        /// tToPlane gets the transform from world to the plane, tBack its inverse. When no polygon
        /// spans a plane both are the identity and false is returned.
        /// </summary>
        public static bool TransformToFirstPlane(IEnumerable<DPoint3d[]> polys, ref DTransform3d tToPlane,
                                                 ref DTransform3d tBack, bool bOrient)
        {
            tToPlane = tBack = DTransform3d.Identity;
            DPlane3d plane = new DPlane3d();
            bool bFound = false;
            foreach (DPoint3d[] poly in polys)
                if (Plane_.FromPoly(ref plane, poly))
                {
                    bFound = true;
                    break;
                }
            if (bFound)
                plane.GetTransforms(out tBack, out tToPlane);
            Poly_.PolyTransform(polys, ref tToPlane);
            if (bOrient)
                foreach (DPoint3d[] poly in polys)
                    if (Poly_.AreaXY(poly) < 0)
                        Poly_.Reverse(poly);
            return bFound;
        }
    }
}
