using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;
using Clipper2Lib;

namespace Bentley.Building.Services.Geom
{
    /// <summary>
    /// The XY half: booleans and reformation of polygons already in the XY plane. Loops are read by
    /// the non-zero rule, so a loop running against the one around it is a hole. Results are open
    /// loops, outer ones counter-clockwise and holes clockwise, at the Z of the first input vertex.
    /// </summary>
    public partial class PolygonBoolean
    {
        // Decimal places the clipper keeps: coordinates are rounded to Utils.AbsTol.
        private const int Precision = 6;

        public static List<DPoint3d[]> IntersectXY(IEnumerable<DPoint3d[]> lstPolyA, IEnumerable<DPoint3d[]> lstPolyB)
        {
            return ToPolys(Execute(ClipType.Intersection, lstPolyA, lstPolyB), Elevation(lstPolyA));
        }
        public static List<DPoint3d[]> IntersectXY(DPoint3d[] polyA, DPoint3d[] polyB)
        {
            return IntersectXY(new[] { polyA }, new[] { polyB });
        }
        public static List<DPoint3d[]> UniteXY(IEnumerable<DPoint3d[]> lstPolygons)
        {
            return ToPolys(Execute(ClipType.Union, lstPolygons, null), Elevation(lstPolygons));
        }
        public static List<DPoint3d[]> UniteXY(DPoint3d[] polyA, DPoint3d[] polyB)
        {
            return ToPolys(Execute(ClipType.Union, new[] { polyA }, new[] { polyB }), Elevation(new[] { polyA }));
        }

        /// <summary>
        /// Fills each list that is not null: A and B, A or B, A less B, B less A.
        /// </summary>
        public static void ClassifyXY(IEnumerable<DPoint3d[]> lstPolyA, IEnumerable<DPoint3d[]> lstPolyB,
                                      IList<DPoint3d[]> lstAandB, IList<DPoint3d[]> lstAorB,
                                      IList<DPoint3d[]> lstAdiffB, IList<DPoint3d[]> lstBdiffA)
        {
            AddTo(lstAandB, ClipType.Intersection, lstPolyA, lstPolyB);
            AddTo(lstAorB, ClipType.Union, lstPolyA, lstPolyB);
            AddTo(lstAdiffB, ClipType.Difference, lstPolyA, lstPolyB);
            AddTo(lstBdiffA, ClipType.Difference, lstPolyB, lstPolyA);
        }
        public static void ClassifyXY(DPoint3d[] polyA, DPoint3d[] polyB,
                                      IList<DPoint3d[]> lstAandB, IList<DPoint3d[]> lstAorB,
                                      IList<DPoint3d[]> lstAdiffB, IList<DPoint3d[]> lstBdiffA)
        {
            ClassifyXY(new[] { polyA }, new[] { polyB }, lstAandB, lstAorB, lstAdiffB, lstBdiffA);
        }

        /// <summary>
        /// Cleans the loops into outer loops and holes and returns them in the form faceMode asks:
        /// Bridged joins each outer loop and its holes into one loop by bridge edges; SeparateLoops
        /// returns the outer loops and adds the holes to lstHoles (if given); Convex keeps convex
        /// loops without holes and triangulates the others; Triangulate gives triangles.
        /// </summary>
        public static List<DPoint3d[]> ReformationXY(IEnumerable<DPoint3d[]> lstPolygons, FaceMode faceMode,
                                                     IList<DPoint3d[]> lstHoles)
        {
            double z = Elevation(lstPolygons);
            PathsD region = Execute(ClipType.Union, lstPolygons, null);
            List<PathD> outers = region.Where(p => Clipper.Area(p) > 0).OrderBy(p => Clipper.Area(p)).ToList();
            List<PathD> holes = region.Where(p => Clipper.Area(p) < 0).ToList();
            PathsD result = new PathsD();
            foreach (PathD outer in outers)
            {
                // A hole belongs to the smallest outer loop around it.
                PathsD loops = new PathsD { outer };
                foreach (PathD hole in holes.ToList())
                    if (Clipper.PointInPolygon(hole[0], outer, Precision) != PointInPolygonResult.IsOutside)
                    {
                        loops.Add(hole);
                        holes.Remove(hole);
                    }
                PathsD triangles;
                if (faceMode == FaceMode.Bridged)
                    result.Add(Bridge(loops));
                else if (faceMode == FaceMode.SeparateLoops || (faceMode == FaceMode.Convex && loops.Count == 1 && IsConvex(outer)))
                    result.Add(outer);
                else if (Clipper.Triangulate(loops, Precision, out triangles) == TriangulateResult.success)
                    result.AddRange(triangles);
                if (faceMode == FaceMode.SeparateLoops && lstHoles != null)
                    foreach (PathD hole in loops.Skip(1))
                        lstHoles.Add(ToPoly(hole, z));
            }
            return ToPolys(result, z);
        }

        /// <summary>
        /// Chains the segments end to start into loops and returns the outer boundaries of what
        /// they enclose (non-zero rule), the largest first.
        /// </summary>
        public static List<DPoint3d[]> FindOuterLoopsXY(DSegment3d[] aSeg)
        {
            List<DPoint3d[]> loops = new List<DPoint3d[]>();
            List<DPoint3d> chain = new List<DPoint3d>();
            for (int i = 0; i < aSeg.Length; i++)
            {
                if (i > 0 && aSeg[i - 1].EndPoint.Distance(aSeg[i].StartPoint) > Utils.AbsTol)
                {
                    loops.Add(chain.ToArray());
                    chain.Clear();
                }
                chain.Add(aSeg[i].StartPoint);
            }
            if (chain.Count > 0)
                loops.Add(chain.ToArray());
            PathsD outers = new PathsD(Execute(ClipType.Union, loops, null).Where(p => Clipper.Area(p) > 0)
                                       .OrderByDescending(p => Clipper.Area(p)));
            return ToPolys(outers, Elevation(loops));
        }

        private static PathsD Execute(ClipType op, IEnumerable<DPoint3d[]> subject, IEnumerable<DPoint3d[]> clip)
        {
            ClipperD clipper = new ClipperD(Precision);
            clipper.AddSubject(ToPaths(subject));
            if (clip != null)
                clipper.AddClip(ToPaths(clip));
            PathsD result = new PathsD();
            clipper.Execute(op, FillRule.NonZero, result);
            return result;
        }

        private static void AddTo(IList<DPoint3d[]> lst, ClipType op, IEnumerable<DPoint3d[]> subject, IEnumerable<DPoint3d[]> clip)
        {
            if (lst != null)
                foreach (DPoint3d[] poly in ToPolys(Execute(op, subject, clip), Elevation(subject)))
                    lst.Add(poly);
        }

        private static PathsD ToPaths(IEnumerable<DPoint3d[]> polys)
        {
            PathsD paths = new PathsD();
            foreach (DPoint3d[] poly in polys)
                paths.Add(new PathD(poly.Select(p => new PointD(p.X, p.Y))));
            return paths;
        }

        private static DPoint3d[] ToPoly(PathD path, double z)
        {
            return path.Select(p => new DPoint3d(p.x, p.y, z)).ToArray();
        }

        private static List<DPoint3d[]> ToPolys(PathsD paths, double z)
        {
            return paths.Select(p => ToPoly(p, z)).ToList();
        }

        private static double Elevation(IEnumerable<DPoint3d[]> polys)
        {
            foreach (DPoint3d[] poly in polys)
                if (poly.Length > 0)
                    return poly[0].Z;
            return 0;
        }

        private static bool IsConvex(PathD loop)
        {
            for (int i = 0, n = loop.Count; i < n; i++)
            {
                PointD a = loop[i], b = loop[(i + 1) % n], c = loop[(i + 2) % n];
                if ((b.x - a.x) * (c.y - b.y) - (b.y - a.y) * (c.x - b.x) < 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Joins each hole to the loop by a bridge edge between their nearest vertices, walked
        /// there and back.
        /// </summary>
        private static PathD Bridge(PathsD loops)
        {
            PathD loop = loops[0];
            foreach (PathD hole in loops.Skip(1))
            {
                int bi = 0, bj = 0;
                double best = double.MaxValue;
                for (int i = 0; i < loop.Count; i++)
                    for (int j = 0; j < hole.Count; j++)
                    {
                        double dx = loop[i].x - hole[j].x, dy = loop[i].y - hole[j].y;
                        if (dx * dx + dy * dy < best)
                        {
                            best = dx * dx + dy * dy;
                            bi = i;
                            bj = j;
                        }
                    }
                PathD joined = new PathD(loop.Take(bi + 1));
                for (int k = 0; k <= hole.Count; k++)
                    joined.Add(hole[(bj + k) % hole.Count]);
                joined.AddRange(loop.Skip(bi));
                loop = joined;
            }
            return loop;
        }
    }
}
