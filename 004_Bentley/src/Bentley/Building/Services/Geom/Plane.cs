using Bentley.GeometryNET;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Building.Services.Geom
{
    // Summary:
    //     Class to hold a geometry plane.
    public partial class Plane : Plane_
    {
        public class ClipPoly
        {
            public readonly List<DSegment3d> Edges = new List<DSegment3d>();
            public enum Placement
            {
                InPlane,
                InHalfSpace,
                OutHalfSpace,
                CrossPlane
            };
            public Placement Type;
            public readonly List<DPoint3d[]> In = new List<DPoint3d[]>();
            public readonly List<DPoint3d[]> Out = new List<DPoint3d[]>();
        };
        /// <summary>
        /// Sorts the polygon by the signed distances of its vertices from the plane, treating any
        /// distance within Utils.AbsTol as on the plane. An empty polygon leaves dMin above dMax
        /// and falls through to CrossPlane.
        /// </summary>
        public static ClipPoly.Placement ClassifyPolygon(DPlane3d This, DPoint3d[] Poly)
        {
            var dMin = double.MaxValue;
            var dMax = double.MinValue;

            for (int i = 0, N = Poly.Length; i < N; ++i)
            {
                double d = This.Evaluate(Poly[i]);
                dMin = Math.Min(d, dMin);
                dMax = Math.Max(d, dMax);
                // Returns as soon as one vertex lies clearly on each side, so the remaining
                // vertices are not evaluated.
                if (dMin < -Utils.AbsTol && dMax > Utils.AbsTol)
                    return ClipPoly.Placement.CrossPlane;
            }
            if (dMin >= -Utils.AbsTol && dMax <= Utils.AbsTol)
                return ClipPoly.Placement.InPlane;
            // Reached only when not every vertex is on the plane. Here all distances are below
            // tolerance, so the polygon touches the plane or lies on its negative side.
            if (dMax < Utils.AbsTol)
                return ClipPoly.Placement.InHalfSpace;
            if (dMin > -Utils.AbsTol)
                return ClipPoly.Placement.OutHalfSpace;
            return ClipPoly.Placement.CrossPlane;
        }
        public static IEnumerable<DPoint3d[]> ClipIn(DPlane3d This, DPoint3d[] Poly)
        {
            var lstPolys = new List<DPoint3d[]>();
            ClipIn(This, Poly, lstPolys);
            return lstPolys;
        }

        /// <summary>
        /// Returns the segments where a polygon meets the Z = 0 plane of tWC2Plane, in that plane's
        /// coordinates. A polygon lying entirely in that plane returns its own closed edge loop.
        /// </summary>
        public static IEnumerable<DSegment3d> GetLocalSection(DTransform3d tWC2Plane, DPoint3d[] Poly)
        {
            double s_minDist = Utils.AbsTol;

            List<DPoint3d> m_Pnts = new List<DPoint3d>();
            List<DSegment3d> lstSections = new List<DSegment3d>();

            //-         planar polys in the Z plane.

            Poly = (DPoint3d[])Poly.Clone();
            // Works on a cloned array, so the caller's points are not moved.
            Poly_.Transform(Poly, ref tWC2Plane);
            bool bAllZ = true;
            for (int i = 0; i < Poly.Length; i++)
            {
                if (Math.Abs(Poly[i].Z) > s_minDist)
                {
                    bAllZ = false;
                }
            }

            if (bAllZ)
            {
                for (int i = 0, n = Poly.Length; i < n; i++)
                {
                    int ii = i + 1;
                    // The modulo wraps the last vertex back to the first, which closes the loop.
                    DSegment3d DSeg = new DSegment3d(Poly[i], Poly[ii % n]);
                    lstSections.Add(DSeg);
                }
                return lstSections;
            }

            //-------------------------------------------------------------
            // Assumptions for intersection Utils:
            //   Each polygon is planar
            //   Perimiter of each polygon is enclosing, the first polygon is the outer perimiter

            //-------------------------------------------------------------
            // Find line crossings for each edge until we get an enclosing perimiter
            for ( int i = 0, n = Poly.Length; i < n; i++)
            {
                DPoint3d tPt = Poly[i];
                int ii = i + 1;
                DPoint3d uPt = Poly[ii % n];

                // intersect the line BetPt against uPt and tPt that is paralell to the z plane.
                // if no crossing then continue on.
                if (Math.Abs(tPt.Z) < s_minDist)
                {
                    // tPt is on the plane
                    m_Pnts.Add(tPt);
                }
                else if ((Math.Abs(uPt.Z) < s_minDist))
                {
                    // Only uPt is on the plane - it is taken with the next edge
                }
                else if (uPt.Z * tPt.Z < 0)
                {
                    // This is the parameter along tPt to uPt where Z becomes zero. For example,
                    // tPt.Z = 2 and uPt.Z = -6 give s = 0.25.
                    double s = -(tPt.Z / (uPt.Z - tPt.Z));

                    DPoint3d fPt = default(DPoint3d);
                    fPt = DPoint3d.Interpolate(tPt, s, uPt);
                    m_Pnts.Add(fPt);
                }
            }

            // I am not sure if this helps :
            if (m_Pnts.Count < 2)
                return lstSections;


            // If we have some results then sort them out.
            // Assert: In a closed curve - every point in m_Pnts has a partner exactly one point away.
            // Sort our resultant points
            if (m_Pnts.Count > 2)
            {
                // Sorting along the axis of greatest extent puts collinear crossing points in
                // order, so neighbouring points can pair up into segments.
                PointSorter Sorter = new PointSorter(DRange3d.FromArray(m_Pnts.ToArray()));
                m_Pnts.Sort(Sorter);
            }

            //--------------------------------------------------------------
            // Compress the list by removing duplicates points and un-used segments.
            // Transform into the right coordinate system
            DPlane3d tPlane = new DPlane3d();
            // Poly has already been moved into plane space here, so tPlane and tRotInv are derived
            // from those coordinates.
            if (!Plane_.FromPoly(ref tPlane, Poly))
                return lstSections;


            DTransform3d tRot, tRotInv;
            if (!tPlane.GetTransforms(out tRot, out tRotInv))
                return lstSections;

            Poly_.Transform(Poly, ref tRotInv);
            for ( int i = 1; i < m_Pnts.Count; i++)
            {
                DPoint3d s = m_Pnts[i - 1];
                DPoint3d t = m_Pnts[i];

                // Skip any zero length segments
                if (t.DistanceSquaredXY(s) <= 1e-11)
                    continue;

                //  Determine the middle of the segment and transform it into the right coordinate system
                DPoint3d mPt = DPoint3d.Add(s, .5, t, .5);
                // The midpoint goes through the same inverse rotation as Poly, so both are tested
                // in one frame.
                tRotInv.MultiplyInPlace(ref mPt);

                // Check that the mid point of each segment is within some outer perimiter 
                if ( !Poly_.IsPointInside(Poly, mPt))
                    continue;

                DSegment3d uSeg = new DSegment3d(s, t);
                lstSections.Add(uSeg);
            }
            return lstSections;
        }
    }
}
