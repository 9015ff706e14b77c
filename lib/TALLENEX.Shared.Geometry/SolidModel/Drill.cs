using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// Cuts holes into plate solids. The hole outline is added as an inner loop to the plate
    /// faces it opens on, and the hole's own bore (wall, and floor for holes that stop inside)
    /// is built as a solid that LastHoleDrilled gives back.
    /// </summary>
    public static class Drill
    {
        private const int RoundSegments = 24;
        private static BrepSolid mLastHole;

        /// <summary>
        /// A drilling tool: the outline it cuts, centred at Centre in the plane across Direction.
        /// A slot runs the outline along SlotVector; SlotLength and SlotHeight, when set, give the
        /// slot's size along SlotDirectionVector and across it.
        /// </summary>
        public class Hole
        {
            public enum HoleShape
            {
                Round,
                Square
            }

            public Hole(HoleShape shape, Vector3 centre, Vector3 direction, double radius)
            {
                Shape = shape;
                Centre = centre;
                Direction = direction.GetNormalizedCopy();
                Radius = radius;
            }

            public HoleShape Shape { get; private set; }
            public Vector3 Centre { get; private set; }
            public Vector3 Direction { get; private set; }
            public double Radius { get; private set; }
            public Vector3 SlotVector { get; set; }
            public double SlotHeight { get; set; }
            public double SlotLength { get; set; }
            public Vector3 SlotDirectionVector { get; set; }

            /// <summary>
            /// The outline at the given centre and radius, in the plane across Direction.
            /// </summary>
            internal List<Vector3> Outline(Vector3 centre, double radius)
            {
                Vector3 slot = SlotVector - Direction * (SlotVector % Direction);
                Vector3 u = SlotDirectionVector.Length > 1e-9 ? SlotDirectionVector.GetNormalizedCopy()
                    : slot.Length > 1e-9 ? slot.GetNormalizedCopy() : Direction.GetPerpendicular();
                Vector3 v = Vector3.Cross(Direction, u);
                double halfWidth = SlotHeight > 0 ? SlotHeight * 0.5 : radius;
                Vector3 start = centre, end = centre + slot;
                if (SlotLength > 0 && SlotHeight > 0)
                {
                    Vector3 middle = centre + slot * 0.5;
                    double half = Math.Max(0, SlotLength * 0.5 - (Shape == HoleShape.Round ? halfWidth : 0));
                    start = middle - u * half;
                    end = middle + u * half;
                }
                List<Vector3> points = new List<Vector3>();
                if (Shape == HoleShape.Square)
                {
                    points.Add(start - u * halfWidth - v * halfWidth);
                    points.Add(end + u * halfWidth - v * halfWidth);
                    points.Add(end + u * halfWidth + v * halfWidth);
                    points.Add(start - u * halfWidth + v * halfWidth);
                    return points;
                }
                bool isSlot = (end - start).Length > 1e-9;
                int half2 = RoundSegments / 2;
                for (int i = 0; i <= half2; i++)
                {
                    double a = -Math.PI / 2 + Math.PI * i / half2;
                    points.Add(end + (u * Math.Cos(a) + v * Math.Sin(a)) * halfWidth);
                }
                for (int i = isSlot ? 0 : 1; i < (isSlot ? half2 + 1 : half2); i++)
                {
                    double a = Math.PI / 2 + Math.PI * i / half2;
                    points.Add(start + (u * Math.Cos(a) + v * Math.Sin(a)) * halfWidth);
                }
                return points;
            }
        }

        /// <summary>
        /// The bore of the last hole drilled, or null when it cut nothing.
        /// </summary>
        public static BrepSolid LastHoleDrilled()
        {
            return mLastHole;
        }

        /// <summary>
        /// A hole right through, from the top tool's centre to the base tool's centre, opening on
        /// both sides.
        /// </summary>
        public static bool DrillHole(BrepSolid solid, Hole top, Hole bottom, bool verbose)
        {
            return Cut(solid, top, new[] { Tuple.Create(0.0, top.Radius), Tuple.Create(Depth(top, bottom), bottom.Radius) }, true);
        }

        /// <summary>
        /// A hole of the given depth from the top tool, closed by a floor.
        /// </summary>
        public static bool DrillBlindHole(BrepSolid solid, Hole top, double depth, bool verbose)
        {
            return Cut(solid, top, new[] { Tuple.Create(0.0, top.Radius), Tuple.Create(depth, top.Radius) }, false);
        }

        /// <summary>
        /// A shallow cone from the top tool's radius down to the base tool's, closed by a floor.
        /// </summary>
        public static bool DrillPopMark(BrepSolid solid, Hole top, Hole bottom, bool verbose)
        {
            return Cut(solid, top, new[] { Tuple.Create(0.0, top.Radius), Tuple.Create(Depth(top, bottom), Math.Max(bottom.Radius * 0.05, 0.01)) }, false);
        }

        /// <summary>
        /// A hole through with a countersink of the top tool's radius and the given depth; a bored
        /// countersink has straight sides, otherwise it narrows to the base radius.
        /// </summary>
        public static bool DrillCountersunkHole(BrepSolid solid, Hole top, Hole bottom, double depth, bool bored, bool verbose)
        {
            double through = Depth(top, bottom);
            var steps = new List<Tuple<double, double>> { Tuple.Create(0.0, top.Radius) };
            if (bored)
                steps.Add(Tuple.Create(depth, top.Radius));
            steps.Add(Tuple.Create(depth, bottom.Radius));
            steps.Add(Tuple.Create(through, bottom.Radius));
            return Cut(solid, top, steps, true);
        }

        private static double Depth(Hole top, Hole bottom)
        {
            return (bottom.Centre - top.Centre) % top.Direction;
        }

        /// <summary>
        /// Builds the bore through the (depth, radius) steps and opens the plate faces at its
        /// ends: the entry always, the exit when the hole goes through.
        /// </summary>
        private static bool Cut(BrepSolid solid, Hole tool, IList<Tuple<double, double>> steps, bool through)
        {
            mLastHole = null;
            if (solid == null)
                return false;
            List<Loop> rings = steps.Select(s => RingLoop(tool.Outline(tool.Centre + tool.Direction * s.Item1, s.Item2))).ToList();
            List<Face> faces = new List<Face>();
            for (int i = 0; i + 1 < rings.Count; i++)
                faces.AddRange(Wall(rings[i], rings[i + 1]));
            Loop last = rings[rings.Count - 1];
            Vector3 exit = tool.Centre + tool.Direction * steps[steps.Count - 1].Item1;
            if (!through)
                faces.Add(new Face(new Plane(exit, tool.Direction), new[] { Sweep.MoveLoop(last, Vector3.Zero) }));
            mLastHole = new BrepSolid(new Lump(new[] { new Shell(faces.ToArray()) }));

            bool opened = OpenFace(solid, tool.Centre, tool.Direction, rings[0]);
            if (through)
                OpenFace(solid, exit, tool.Direction, last);
            return opened;
        }

        /// <summary>
        /// Adds the outline as a hole loop to the planar face the tool axis meets at the point, or
        /// within a millimetre of it along the axis; the outline is moved onto that face.
        /// </summary>
        private static bool OpenFace(BrepSolid solid, Vector3 point, Vector3 direction, Loop outline)
        {
            foreach (Face face in solid.FaceList)
            {
                Plane plane = face.Surface as Plane;
                if (plane == null)
                    continue;
                double along = plane.Normal % direction;
                if (Math.Abs(along) < 1e-9)
                    continue;
                double t = -(plane.Normal % point + plane.Distance) / along;
                if (Math.Abs(t) > 1.0)
                    continue;
                if (face.PointInPlaneFaceCheckInnerLoops(point + direction * t) == Face.PointOnFaceState.Outside)
                    continue;
                face.LoopList.Add(Sweep.MoveLoop(outline, direction * t));
                return true;
            }
            return false;
        }

        private static Loop RingLoop(List<Vector3> points)
        {
            Vertex[] vertices = points.Select(p => new Vertex(p)).ToArray();
            Coedge[] coedges = new Coedge[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                Edge edge = new Edge(vertices[i], vertices[(i + 1) % vertices.Length]);
                vertices[i].AddEdge(edge);
                coedges[i] = new Coedge(null, edge, Coedge.Direction.Forward);
            }
            return new Loop(coedges);
        }

        private static IEnumerable<Face> Wall(Loop a, Loop b)
        {
            for (int i = 0; i < a.CoedgeList.Count; i++)
            {
                Coedge low = a.CoedgeList[i], high = b.CoedgeList[i];
                Coedge[] coedges =
                {
                    new Coedge(null, low.Edge, Coedge.Direction.Forward),
                    new Coedge(null, new Edge(low.EndVertex, high.EndVertex), Coedge.Direction.Forward),
                    new Coedge(null, high.Edge, Coedge.Direction.Reversed),
                    new Coedge(null, new Edge(high.StartVertex, low.StartVertex), Coedge.Direction.Forward)
                };
                Vector3 p0 = low.StartVertex.Position, p1 = low.EndVertex.Position, p2 = high.EndVertex.Position;
                Vector3 normal = Vector3.Cross(p1 - p0, p2 - p0);
                yield return new Face(normal.Length > 1e-12 ? new Plane(p0, normal) : null, new[] { new Loop(coedges) });
            }
        }
    }
}
