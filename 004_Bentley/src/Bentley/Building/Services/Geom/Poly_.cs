using Bentley.GeometryNET;
using System;
using System.Collections.Generic;

namespace Bentley.Building.Services.Geom
{
    /// <summary>
    /// Base of Poly: helpers on polygons held as DPoint3d arrays. A polygon is stored open: its last
    /// vertex joins back to the first without being repeated. Changes are made in place.
    /// </summary>
    public class Poly_
    {
        /// <summary>
        /// Edge i runs from vertex i to vertex i + 1. The index wraps both ways, so -1 is the
        /// closing edge.
        /// </summary>
        public static DSegment3d GetEdge(DPoint3d[] poly, int i)
        {
            int n = poly.Length;
            i = ((i % n) + n) % n;
            return new DSegment3d(poly[i], poly[(i + 1) % n]);
        }

        /// <summary>
        /// Signed area of the XY projection, positive for a counter-clockwise loop.
        /// </summary>
        public static double AreaXY(DPoint3d[] poly)
        {
            double a = 0;
            for (int i = 0, n = poly.Length; i < n; i++)
            {
                DPoint3d p = poly[i], q = poly[(i + 1) % n];
                a += p.X * q.Y - q.X * p.Y;
            }
            return 0.5 * a;
        }

        public static void Reverse(DPoint3d[] poly)
        {
            Array.Reverse(poly);
        }

        public static void Transform(DPoint3d[] poly, ref DTransform3d t)
        {
            for (int i = 0; i < poly.Length; i++)
                t.MultiplyInPlace(ref poly[i]);
        }

        /// <summary>
        /// A null collection is let pass, as callers hand over optional result lists.
        /// </summary>
        public static void PolyTransform(IEnumerable<DPoint3d[]> polys, ref DTransform3d t)
        {
            if (polys == null)
                return;
            foreach (DPoint3d[] poly in polys)
                Transform(poly, ref t);
        }

        /// <summary>
        /// Even-odd crossing test of the XY projection.
        /// </summary>
        public static bool IsPointInside(DPoint3d[] poly, DPoint3d pt)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].Y > pt.Y) != (poly[j].Y > pt.Y) &&
                    pt.X < poly[j].X + (pt.Y - poly[j].Y) * (poly[i].X - poly[j].X) / (poly[i].Y - poly[j].Y))
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>
        /// A bridge edge is walked twice, once each way: it joins a hole to its outer loop within
        /// one polygon.
        /// </summary>
        public static bool HasBridgeEdges(DPoint3d[] poly)
        {
            int n = poly.Length;
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                    if (poly[i].Distance(poly[(j + 1) % n]) < Utils.AbsTol &&
                        poly[(i + 1) % n].Distance(poly[j]) < Utils.AbsTol &&
                        poly[i].Distance(poly[(i + 1) % n]) >= Utils.AbsTol)
                        return true;
            return false;
        }
    }
}
