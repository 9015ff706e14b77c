/*
 * Turns a polygon with openings into a list of points and a list of triangles. Callers first add
 * boundary points and openings, then call GenerateMesh. GenerateMesh rebuilds Points from scratch,
 * splices every usable opening into one index ring, ear-clips that ring and optionally refines the
 * triangles. Points is shared by all steps: Bridge and SplitLongestEdge append to it, and every
 * triangle holds indices into it until FirstNumber is added at the end.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Calc.TriMesh
{
    /// <summary>
    /// Triangulates a polygon with openings: the openings are bridged into the outer boundary, the polygon is
    /// cut into triangles by ear clipping, and with FixedArea every triangle larger than MaxArea is split at the
    /// midpoint of its longest edge (with its neighbour across that edge, so the mesh stays conforming) until
    /// none is. Node numbers start at FirstNumber.
    /// </summary>
    public class TriMeshGenerator
    {
        /// <summary>
        /// Outer points in the order given, with either winding and an optional repeated closing
        /// point; Oriented normalises both when the mesh is generated.
        /// </summary>
        private List<MeshPoint> _boundary = new List<MeshPoint>();
        /// <summary>
        /// One point list per opening; an opening with fewer than three points is dropped when the
        /// mesh is generated.
        /// </summary>
        private List<List<MeshPoint>> _openings = new List<List<MeshPoint>>();

        /// <summary>
        /// Added to each Points index when elements are built, so element node n is Points[n -
        /// FirstNumber].
        /// </summary>
        public int FirstNumber;
        public bool Poly;
        public bool Quality;
        public double MinAngle;
        /// <summary>
        /// Refinement runs only when this is set and MaxArea is above zero.
        /// </summary>
        public bool FixedArea;
        public double MaxArea;

        /// <summary>
        /// Filled by GenerateMesh in this order: boundary points, then each bridged opening's
        /// points, then the midpoints that refinement adds.
        /// </summary>
        public List<MeshPoint> Points = new List<MeshPoint>();
        public List<MeshElement> Tringles = new List<MeshElement>();

        public int PointsCount { get { return Points.Count; } }
        public int TringlesCount { get { return Tringles.Count; } }

        public void AddBoundaryPoint(double x, double y, int marker)
        {
            _boundary.Add(new MeshPoint(x, y));
        }

        /// <summary>
        /// The returned index is the one AddOpeningPoint expects for this opening.
        /// </summary>
        public int AddOpening()
        {
            _openings.Add(new List<MeshPoint>());
            return _openings.Count - 1;
        }

        /// <summary>
        /// An index not returned by AddOpening throws from the list indexer.
        /// </summary>
        public void AddOpeningPoint(int opening, double x, double y, int marker)
        {
            _openings[opening].Add(new MeshPoint(x, y));
        }

        /// <summary>
        /// Points and Tringles are cleared first, so after a false return they are empty or hold
        /// partial results. It returns false for fewer than three boundary points, when ear
        /// clipping finds no ear, or when no triangle results, for example when three points
        /// collapse to two because the last one repeats the first.
        /// </summary>
        public bool GenerateMesh()
        {
            Points.Clear();
            Tringles.Clear();
            if (_boundary.Count < 3)
                return false;

            // Indices into Points in counterclockwise order; Bridge splices openings into this
            // same list.
            List<int> ring = new List<int>();
            foreach (MeshPoint p in Oriented(_boundary, true))
            {
                ring.Add(Points.Count);
                Points.Add(p);
            }
            // Openings, rightmost first, are joined to the ring by a bridge to the nearest visible ring vertex.
            List<List<MeshPoint>> holes = new List<List<MeshPoint>>();
            foreach (List<MeshPoint> o in _openings)
                if (o.Count >= 3)
                    holes.Add(Oriented(o, false));
            // The comparison is reversed (b before a), so the sort is by descending largest X.
            holes.Sort((a, b) => MaxX(b).CompareTo(MaxX(a)));
            foreach (List<MeshPoint> hole in holes)
                Bridge(ring, hole);

            List<int[]> tris = EarClip(ring);
            if (tris == null)
                return false;
            // Refinement works on zero-based indices, so it must run before FirstNumber is added.
            if (FixedArea && MaxArea > 0)
                Refine(tris);
            // With FirstNumber 1, the triangle {0, 3, 4} becomes the element 1, 4, 5.
            foreach (int[] t in tris)
                Tringles.Add(new MeshElement(t[0] + FirstNumber, t[1] + FirstNumber, t[2] + FirstNumber, -1));
            return Tringles.Count > 0;
        }

        /// <summary>
        /// Returns double.MinValue for an empty list; callers only pass openings of three or more
        /// points.
        /// </summary>
        private static double MaxX(List<MeshPoint> poly)
        {
            double m = double.MinValue;
            foreach (MeshPoint p in poly)
                m = Math.Max(m, p.X);
            return m;
        }

        /// <summary>
        /// Shoelace formula, positive for counterclockwise order with Y up: for the square
        /// (0,0),(1,0),(1,1),(0,1) the terms sum to 2, giving 1.
        /// </summary>
        private static double SignedArea(List<MeshPoint> poly)
        {
            double a = 0;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                a += poly[j].X * poly[i].Y - poly[i].X * poly[j].Y;
            return a / 2;
        }

        /// <summary>
        /// Works on a copy so the caller's list keeps its order. A zero-area polygon counts as
        /// clockwise, so it is reversed only when counterclockwise is asked for.
        /// </summary>
        private static List<MeshPoint> Oriented(List<MeshPoint> poly, bool counterClockwise)
        {
            List<MeshPoint> copy = new List<MeshPoint>(poly);
            if (copy.Count > 1 && copy[0].X == copy[copy.Count - 1].X && copy[0].Y == copy[copy.Count - 1].Y)
                copy.RemoveAt(copy.Count - 1);
            if ((SignedArea(copy) > 0) != counterClockwise)
                copy.Reverse();
            return copy;
        }

        /// <summary>
        /// Positive when b lies to the left of the direction from o to a, zero when the three
        /// points are collinear.
        /// </summary>
        private static double Cross(MeshPoint o, MeshPoint a, MeshPoint b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        /// <summary>
        /// Only proper crossings count: touching at an endpoint or collinear overlap gives false,
        /// so a bridge is not blocked by the edges that meet at its own ends.
        /// </summary>
        private static bool SegmentsCross(MeshPoint a, MeshPoint b, MeshPoint c, MeshPoint d)
        {
            double d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        /// <summary>
        /// Links the opening's rightmost vertex to the nearest ring vertex whose segment crosses no
        /// ring or opening edge. The ring then runs R, H0..Hn-1, H0, R, so both bridge ends appear
        /// twice. If no vertex is visible, the opening is left out of the mesh. Example: ring
        /// [0,1,2,3], best 1, opening stored at 4,5,6 gives [0,1,4,5,6,4,1,2,3].
        /// </summary>
        private void Bridge(List<int> ring, List<MeshPoint> hole)
        {
            int h0 = 0;
            for (int i = 1; i < hole.Count; i++)
                if (hole[i].X > hole[h0].X)
                    h0 = i;
            MeshPoint hp = hole[h0];
            int best = -1;
            double bestDist = double.MaxValue;
            for (int k = 0; k < ring.Count; k++)
            {
                MeshPoint rp = Points[ring[k]];
                double dist = (rp.X - hp.X) * (rp.X - hp.X) + (rp.Y - hp.Y) * (rp.Y - hp.Y);
                // A farther candidate cannot win, so the visibility test is skipped for it.
                if (dist >= bestDist)
                    continue;
                bool blocked = false;
                for (int m = 0; m < ring.Count && !blocked; m++)
                    blocked = SegmentsCross(hp, rp, Points[ring[m]], Points[ring[(m + 1) % ring.Count]]);
                for (int m = 0; m < hole.Count && !blocked; m++)
                    blocked = SegmentsCross(hp, rp, hole[m], hole[(m + 1) % hole.Count]);
                if (!blocked)
                {
                    best = k;
                    bestDist = dist;
                }
            }
            if (best < 0)
                return;
            List<int> insert = new List<int>();
            int first = Points.Count;
            for (int i = 0; i < hole.Count; i++)
            {
                insert.Add(Points.Count);
                Points.Add(hole[(h0 + i) % hole.Count]);
            }
            insert.Add(first);
            insert.Add(ring[best]);
            ring.InsertRange(best + 1, insert);
        }

        /// <summary>
        /// Works on a copy of the ring. Each sweep clips the first convex vertex whose triangle
        /// holds no other ring point, which removes one vertex per round. It returns null if a
        /// whole sweep finds no ear.
        /// </summary>
        private List<int[]> EarClip(List<int> ring)
        {
            List<int> poly = new List<int>(ring);
            List<int[]> tris = new List<int[]>();
            int guard = 0;
            while (poly.Count > 3 && guard < poly.Count * poly.Count + 10)
            {
                bool clipped = false;
                for (int i = 0; i < poly.Count; i++)
                {
                    int a = poly[(i + poly.Count - 1) % poly.Count], b = poly[i], c = poly[(i + 1) % poly.Count];
                    // In a counterclockwise ring, reflex and collinear corners give zero or less
                    // and cannot be ears.
                    if (Cross(Points[a], Points[b], Points[c]) <= 0)
                        continue;
                    bool contains = false;
                    foreach (int v in poly)
                    {
                        // Duplicated bridge vertices share coordinates with the corners; without
                        // the coordinate test they would sit on the triangle and block every ear
                        // along a bridge.
                        if (v == a || v == b || v == c || SamePoint(v, a) || SamePoint(v, b) || SamePoint(v, c))
                            continue;
                        MeshPoint p = Points[v];
                        // The >= tests also treat points on an edge as inside, so such a triangle
                        // is not clipped.
                        if (Cross(Points[a], Points[b], p) >= 0 && Cross(Points[b], Points[c], p) >= 0 && Cross(Points[c], Points[a], p) >= 0)
                        {
                            contains = true;
                            break;
                        }
                    }
                    if (contains)
                        continue;
                    tris.Add(new int[] { a, b, c });
                    poly.RemoveAt(i);
                    clipped = true;
                    break;
                }
                if (!clipped)
                    return null;
                guard++;
            }
            if (poly.Count == 3)
                tris.Add(new int[] { poly[0], poly[1], poly[2] });
            return tris;
        }

        private bool SamePoint(int i, int j)
        {
            return Points[i].X == Points[j].X && Points[i].Y == Points[j].Y;
        }

        /// <summary>
        /// Area is half the absolute cross product, e.g. (0,0),(4,0),(0,4) gives 16/2 = 8. The
        /// first triangle over MaxArea is split again and again until none is left, unless the
        /// count passes 200000; refinement then stops with some triangles possibly still too large.
        /// </summary>
        private void Refine(List<int[]> tris)
        {
            for (int pass = 0; pass < 64; pass++)
            {
                int big = tris.FindIndex(t => Math.Abs(Cross(Points[t[0]], Points[t[1]], Points[t[2]])) / 2 > MaxArea);
                if (big < 0)
                    return;
                while (big >= 0)
                {
                    SplitLongestEdge(tris, big);
                    big = tris.FindIndex(t => Math.Abs(Cross(Points[t[0]], Points[t[1]], Points[t[2]])) / 2 > MaxArea);
                    if (tris.Count > 200000)
                        return;
                }
            }
        }

        /// <summary>
        /// Picks the longest edge by squared length, and the first one on ties. It adds that edge's
        /// midpoint as a new point and cuts each triangle on the edge in two. Example:
        /// (0,0),(4,0),(0,4) has the longest edge (4,0)-(0,4), squared length 32, so the midpoint
        /// (2,2) splits it into two triangles of area 4.
        /// </summary>
        private void SplitLongestEdge(List<int[]> tris, int index)
        {
            int[] t = tris[index];
            int e = 0;
            double longest = -1;
            for (int k = 0; k < 3; k++)
            {
                MeshPoint p = Points[t[k]], q = Points[t[(k + 1) % 3]];
                double l = (p.X - q.X) * (p.X - q.X) + (p.Y - q.Y) * (p.Y - q.Y);
                if (l > longest)
                {
                    longest = l;
                    e = k;
                }
            }
            int u = t[e], v = t[(e + 1) % 3];
            int m = Points.Count;
            Points.Add(new MeshPoint((Points[u].X + Points[v].X) / 2, (Points[u].Y + Points[v].Y) / 2));
            // Every triangle on edge u-v (this one and its neighbour) is cut in two at the midpoint.
            for (int k = tris.Count - 1; k >= 0; k--)
            {
                int[] s = tris[k];
                for (int j = 0; j < 3; j++)
                {
                    if ((s[j] == u && s[(j + 1) % 3] == v) || (s[j] == v && s[(j + 1) % 3] == u))
                    {
                        int a = s[j], b = s[(j + 1) % 3], c = s[(j + 2) % 3];
                        // {a, m, c} and {m, b, c} keep the winding of {a, b, c}; the appended
                        // triangle lies past the starting k, so the backward loop never visits it
                        // again.
                        tris[k] = new int[] { a, m, c };
                        tris.Add(new int[] { m, b, c });
                        break;
                    }
                }
            }
        }
    }
}
