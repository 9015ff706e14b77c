using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// Builds solids by moving loops along vectors.
    /// </summary>
    public static class Sweep
    {
        /// <summary>
        /// The solid swept by a planar face along the vector: the face, its moved copy and a side
        /// face for every coedge.
        /// </summary>
        public static bool SweepFace(Face face, Vector3 vector, out BrepSolid solid)
        {
            Face[] faces;
            bool done = SweepLoops(face.LoopList, new List<Vector3> { Vector3.Zero, vector }, face.Surface, out faces);
            solid = done ? new BrepSolid(new Lump(new[] { new Shell(faces) })) : null;
            return done;
        }

        /// <summary>
        /// The faces of a plate whose outline changes with depth: loopsAtDepths[l] lie on the
        /// surface and are moved by depthAxes[l]. Each level must hold the same loops, with the
        /// same coedge counts, as the first; otherwise nothing is built and false returned.
        /// </summary>
        public static bool SweepSurfaceUsingMultipleProfilesAtDepths(Plane surface, List<List<Loop>> loopsAtDepths, List<Vector3> depthAxes, out Face[] faces)
        {
            faces = null;
            if (loopsAtDepths.Count < 2 || loopsAtDepths.Count != depthAxes.Count)
                return false;
            for (int l = 1; l < loopsAtDepths.Count; l++)
            {
                if (loopsAtDepths[l].Count != loopsAtDepths[0].Count)
                    return false;
                for (int k = 0; k < loopsAtDepths[0].Count; k++)
                    if (loopsAtDepths[l][k].CoedgeList.Count != loopsAtDepths[0][k].CoedgeList.Count)
                        return false;
            }

            List<List<List<Vector3>>> levels = new List<List<List<Vector3>>>();
            for (int l = 0; l < loopsAtDepths.Count; l++)
                levels.Add(loopsAtDepths[l].Select(loop => loop.CoedgeList.Select(c => c.StartVertex.Position + depthAxes[l]).ToList()).ToList());

            List<Face> result = new List<Face>();
            result.Add(MakeFace(loopsAtDepths[0], depthAxes[0], surface));
            int last = loopsAtDepths.Count - 1;
            result.Add(MakeFace(loopsAtDepths[last], depthAxes[last], surface));
            for (int l = 0; l < last; l++)
                for (int k = 0; k < loopsAtDepths[l].Count; k++)
                    result.AddRange(SideFaces(loopsAtDepths[l][k], depthAxes[l], loopsAtDepths[l + 1][k], depthAxes[l + 1]));
            faces = result.ToArray();
            return true;
        }

        private static bool SweepLoops(List<Loop> loops, List<Vector3> offsets, Surface surface, out Face[] faces)
        {
            List<Face> result = new List<Face>();
            result.Add(MakeFace(loops, offsets[0], surface));
            result.Add(MakeFace(loops, offsets[1], surface));
            foreach (Loop loop in loops)
                result.AddRange(SideFaces(loop, offsets[0], loop, offsets[1]));
            faces = result.ToArray();
            return true;
        }

        /// <summary>
        /// A copy of the loops moved by the offset, as one face.
        /// </summary>
        private static Face MakeFace(List<Loop> loops, Vector3 offset, Surface surface)
        {
            Plane plane = surface as Plane;
            Surface moved = plane != null ? new Plane(plane.Normal, plane.Distance - (plane.Normal % offset)) : surface;
            return new Face(moved, loops.Select(l => MoveLoop(l, offset)).ToArray());
        }

        internal static Loop MoveLoop(Loop loop, Vector3 offset)
        {
            int n = loop.CoedgeList.Count;
            Vertex[] vertices = loop.CoedgeList.Select(c => new Vertex(c.StartVertex.Position + offset)).ToArray();
            Coedge[] coedges = new Coedge[n];
            for (int i = 0; i < n; i++)
            {
                Edge edge = new Edge(vertices[i], vertices[(i + 1) % n]);
                Arc arc = loop.CoedgeList[i].Edge.Curve as Arc;
                if (arc != null)
                {
                    bool reversed = loop.CoedgeList[i].Orientation == Coedge.Direction.Reversed;
                    edge.Curve = new Arc(arc.Centre + offset, reversed ? -arc.Axis : arc.Axis, arc.Radius);
                }
                vertices[i].AddEdge(edge);
                coedges[i] = new Coedge(null, edge, Coedge.Direction.Forward);
            }
            return new Loop(coedges);
        }

        /// <summary>
        /// One face for each coedge, between the loop at the first offset and the matching coedge
        /// of the other loop at the second.
        /// </summary>
        private static IEnumerable<Face> SideFaces(Loop low, Vector3 lowOffset, Loop high, Vector3 highOffset)
        {
            Loop a = MoveLoop(low, lowOffset), b = MoveLoop(high, highOffset);
            for (int i = 0; i < a.CoedgeList.Count; i++)
            {
                Coedge bottom = a.CoedgeList[i], top = b.CoedgeList[i];
                Edge up = new Edge(bottom.EndVertex, top.EndVertex);
                Edge down = new Edge(top.StartVertex, bottom.StartVertex);
                Coedge[] coedges =
                {
                    new Coedge(null, bottom.Edge, Coedge.Direction.Forward),
                    new Coedge(null, up, Coedge.Direction.Forward),
                    new Coedge(null, top.Edge, Coedge.Direction.Reversed),
                    new Coedge(null, down, Coedge.Direction.Forward)
                };
                Vector3 p0 = bottom.StartVertex.Position, p1 = bottom.EndVertex.Position, p2 = top.EndVertex.Position;
                Vector3 normal = Vector3.Cross(p1 - p0, p2 - p0);
                Surface surface = normal.Length > 1e-12 ? new Plane(p0, normal) : null;
                yield return new Face(surface, new[] { new Loop(coedges) });
            }
        }
    }

    /// <summary>
    /// Makes simple planar faces.
    /// </summary>
    public static class Construct
    {
        /// <summary>
        /// A disc of the radius about the origin in the XY plane.
        /// </summary>
        public static void MakeCircleFace(double radius, ref Face face)
        {
            face = new Face(new Plane(Vector3.Zero, new Vector3(0, 0, 1)), new[] { CircleLoop(radius, false) });
        }

        /// <summary>
        /// A ring of the outer radius and wall thickness about the origin in the XY plane.
        /// </summary>
        public static void MakeCircleHollowFace(double radius, double thickness, out Face face)
        {
            face = new Face(new Plane(Vector3.Zero, new Vector3(0, 0, 1)), new[] { CircleLoop(radius, false), CircleLoop(radius - thickness, true) });
        }

        private static Loop CircleLoop(double radius, bool reversed)
        {
            Vertex vertex = new Vertex(new Vector3(radius, 0, 0));
            Edge edge = new Edge(vertex, vertex);
            edge.Curve = new Arc(Vector3.Zero, new Vector3(0, 0, 1), radius);
            vertex.AddEdge(edge);
            return new Loop(new[] { new Coedge(null, edge, reversed ? Coedge.Direction.Reversed : Coedge.Direction.Forward) });
        }
    }
}
