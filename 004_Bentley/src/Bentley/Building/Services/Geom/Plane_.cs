using Bentley.GeometryNET;
using System.Collections.Generic;

namespace Bentley.Building.Services.Geom
{
    /// <summary>
    /// Base of Plane: the plane of a polygon and the clipping of polygons by a plane.
    /// </summary>
    public class Plane_
    {
        /// <summary>
        /// Plane through the first vertex with the unit Newell normal, which sees the loop run
        /// counter-clockwise. False for fewer than three vertices or a loop thinner than
        /// Utils.AbsTol.
        /// </summary>
        public static bool FromPoly(ref DPlane3d plane, DPoint3d[] poly)
        {
            if (poly == null || poly.Length < 3)
                return false;
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0, n = poly.Length; i < n; i++)
            {
                // Relative to the first vertex, to keep far-off coordinates from swamping the sums.
                DVector3d p = poly[i] - poly[0], q = poly[(i + 1) % n] - poly[0];
                nx += (p.Y - q.Y) * (p.Z + q.Z);
                ny += (p.Z - q.Z) * (p.X + q.X);
                nz += (p.X - q.X) * (p.Y + q.Y);
            }
            DVector3d normal = new DVector3d(nx, ny, nz);
            // The Newell normal is twice the area: compare the loop's width with the tolerance.
            if (normal.Magnitude <= Utils.AbsTol * DRange3d.FromArray(poly).DiagonalVector.Magnitude)
                return false;
            normal.NormalizeInPlace();
            plane = new DPlane3d(poly[0], normal);
            return true;
        }

        /// <summary>
        /// Adds to lstPolys the parts of Poly on the inner side of the plane (Evaluate not
        /// positive, the side ClassifyPolygon calls InHalfSpace); a concave polygon can give
        /// several parts. A polygon in the plane is kept whole. Returns the number of parts added.
        /// </summary>
        public static int ClipIn(DPlane3d This, DPoint3d[] Poly, List<DPoint3d[]> lstPolys)
        {
            switch (Plane.ClassifyPolygon(This, Poly))
            {
                case Plane.ClipPoly.Placement.OutHalfSpace:
                    return 0;
                case Plane.ClipPoly.Placement.InPlane:
                case Plane.ClipPoly.Placement.InHalfSpace:
                    lstPolys.Add((DPoint3d[])Poly.Clone());
                    return 1;
            }
            // In the polygon's own plane the clip plane cuts the polygon's (convex) range box
            // exactly; the box part inside is then intersected with the polygon.
            DPlane3d own = new DPlane3d();
            DTransform3d toWorld, toLocal;
            if (!FromPoly(ref own, Poly))
                return 0;
            own.GetTransforms(out toWorld, out toLocal);
            DPoint3d[] local = (DPoint3d[])Poly.Clone();
            Poly_.Transform(local, ref toLocal);
            DRange3d range = DRange3d.FromArray(local);
            double m = 1.0 + range.DiagonalVector.Magnitude;
            DPoint3d[] box = {
                new DPoint3d(range.Low.X - m, range.Low.Y - m, 0), new DPoint3d(range.High.X + m, range.Low.Y - m, 0),
                new DPoint3d(range.High.X + m, range.High.Y + m, 0), new DPoint3d(range.Low.X - m, range.High.Y + m, 0) };
            double[] d = new double[4];
            for (int i = 0; i < 4; i++)
            {
                DPoint3d w = box[i];
                toWorld.MultiplyInPlace(ref w);
                d[i] = This.Evaluate(w);
            }
            List<DPoint3d> inside = new List<DPoint3d>();
            for (int i = 0; i < 4; i++)
            {
                int j = (i + 1) % 4;
                if (d[i] <= 0)
                    inside.Add(box[i]);
                if ((d[i] < 0 && d[j] > 0) || (d[i] > 0 && d[j] < 0))
                    inside.Add(DPoint3d.Interpolate(box[i], d[i] / (d[i] - d[j]), box[j]));
            }
            if (inside.Count < 3)
                return 0;
            List<DPoint3d[]> parts = PolygonBoolean.IntersectXY(local, inside.ToArray());
            Poly_.PolyTransform(parts, ref toWorld);
            lstPolys.AddRange(parts);
            return parts.Count;
        }
    }
}
