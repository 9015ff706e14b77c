using System;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A bounded piece of a curve from StartVertex to EndVertex. A new edge is straight; setting
    /// an Arc as its curve makes it run counter-clockwise about the arc's axis, all the way round
    /// when both vertices stand at the same place.
    /// </summary>
    public class Edge
    {
        public Edge(Vertex startVertex, Vertex endVertex)
        {
            StartVertex = startVertex;
            EndVertex = endVertex;
            Curve = new Line(startVertex.Position, endVertex.Position - startVertex.Position);
        }

        public Vertex StartVertex { get; private set; }

        public Vertex EndVertex { get; private set; }

        public Curve Curve { get; set; }

        public Box GetBoundingBox()
        {
            Box box = new Box();
            box.Add(StartVertex.Position);
            box.Add(EndVertex.Position);
            Arc arc = Curve as Arc;
            if (arc != null)
            {
                // The circle's extreme point along each world axis counts if it lies on the edge.
                for (int i = 0; i < 3; i++)
                {
                    Vector3 worldAxis = Vector3.Zero;
                    worldAxis[i] = 1;
                    Vector3 dir = worldAxis - arc.Axis * arc.Axis[i];
                    if (dir.Length < 1e-12)
                        continue;
                    dir = dir.GetNormalizedCopy() * arc.Radius;
                    foreach (Vector3 extreme in new[] { arc.Centre + dir, arc.Centre - dir })
                    {
                        if (ArcParameterOnEdge(arc, arc.NearParameter(extreme)))
                            box.Add(extreme);
                    }
                }
            }
            return box;
        }

        /// <summary>
        /// True when the point lies on the curve within Intersect.LinearTolerance and between the
        /// edge's vertices.
        /// </summary>
        public bool IsOnEdge(Vector3 point)
        {
            double parameter = Curve.NearParameter(point);
            if (point.DistanceToPoint(Curve.EvaluatePosition(parameter)) > Intersect.LinearTolerance)
                return false;
            Arc arc = Curve as Arc;
            if (arc != null)
                return ArcParameterOnEdge(arc, parameter);
            double start = Curve.NearParameter(StartVertex.Position);
            double end = Curve.NearParameter(EndVertex.Position);
            return parameter >= Math.Min(start, end) - Intersect.LinearTolerance &&
                   parameter <= Math.Max(start, end) + Intersect.LinearTolerance;
        }

        /// <summary>
        /// Angle the arc edge turns through from start to end, in (0, 2π].
        /// </summary>
        internal double ArcSweep(Arc arc)
        {
            if (StartVertex.Compare(EndVertex))
                return 2 * Math.PI;
            return AngleFrom(arc.NearParameter(StartVertex.Position), arc.NearParameter(EndVertex.Position));
        }

        private bool ArcParameterOnEdge(Arc arc, double parameter)
        {
            double angle = AngleFrom(arc.NearParameter(StartVertex.Position), parameter);
            double slack = Intersect.LinearTolerance / arc.Radius;
            return angle <= ArcSweep(arc) + slack || angle >= 2 * Math.PI - slack;
        }

        private static double AngleFrom(double from, double to)
        {
            double angle = (to - from) % (2 * Math.PI);
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
    }
}
