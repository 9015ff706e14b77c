/*
 * Groups consecutive CurveSegment pairs that lie on one circle, and derives an averaged centre, an
 * averaged radius, a turning direction and a lowest-left vertex from them. Segments come in
 * through AddSegment. Edges flattens each segment's two edges into one list. Centre and Radius are
 * plain means over all segments, and Direction looks only at the first segment. Every segment must
 * have a Centre before Centre is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    public class LinearCurve
    {
        public LinearCurve()
        {
            Segments = new List<CurveSegment>();
        }

        #region PROPERTIES

        public List<CurveSegment> Segments { get; set; }

        public void AddSegment(CurveSegment segment)
        {
            // ConvertPieceWiseLinearCurvesIntoArcs adds both segments of every pair that forms a
            // curve, so each shared middle segment arrives twice; List.Contains drops the repeat.
            if (!Segments.Contains(segment))
            {
                Segments.Add(segment);
            }
        }

        public List<Edge2D> Edges
        {
            get
            {
                List<Edge2D> result = new List<Edge2D>();
                // Adjacent segments share an edge, so segments (e1,e2),(e2,e3) give [e1,e2,e3] in
                // order of first appearance; this list is built anew on every access.
                foreach (CurveSegment segment in Segments)
                {
                    if (!result.Contains(segment.Edge1))
                    {
                        result.Add(segment.Edge1);
                    }
                    if (!result.Contains(segment.Edge2))
                    {
                        result.Add(segment.Edge2);
                    }
                }
                return result;
            }
        }

        public Vector2 Centre
        {
            get
            {
                Vector2 centre = Vector2.Zero;
                if (Segments.Count > 0)
                {
                    foreach (CurveSegment segment in Segments)
                    {
                        // Centre.Value throws InvalidOperationException for a segment with no
                        // centre.
                        centre += segment.Centre.Value;
                    }
                    // With no segments the loop is skipped and Vector2.Zero is returned, which
                    // avoids dividing by zero.
                    centre /= Segments.Count;
                }
                return centre;
            }
        }

        public double Radius
        {
            get
            {
                double radius = 0.0;
                if (Segments.Count > 0)
                {
                    foreach (CurveSegment segment in Segments)
                    {
                        radius += segment.Radius;
                    }
                    radius /= Segments.Count;
                }
                return radius;
            }
        }

        public CurveDirection Direction
        {
            get
            {
                // AntiClockwise is also the answer when there are no segments.
                CurveDirection direction = CurveDirection.AntiClockwise;
                if (Segments.Count > 0)
                {
                    Vertex2D v0 = Segments[0].Edge1.StartVertex;
                    Vertex2D v1 = Segments[0].Edge2.StartVertex;
                    Vertex2D v2 = Segments[0].Edge2.EndVertex;
                    // The vectors run from the first segment's middle vertex back to its first
                    // vertex and on to its third vertex; only a positive product gives Clockwise,
                    // so zero gives AntiClockwise.
                    if ((v0.Position - v1.Position) * (v2.Position - v1.Position) > 0.0)
                    {
                        direction = CurveDirection.Clockwise;
                    }
                }
                return direction;
            }
        }

        /// <summary>
        /// Best guess of the lowest most left vertex of the arcs.
        /// </summary>
        public Vertex2D MinVertex
        {
            get
            {
                // Default, the first vertex.
                Vertex2D minV = new Vertex2D(Vector2.Zero );
                // Search all the vertices in the edges.
                if (Edges.Count > 0)
                {
                    // The seed is the first edge's start vertex; after that only end vertices are
                    // examined, which covers every vertex of a chain whose edges join end to
                    // start.
                    minV = Edges[0].StartVertex;
                    foreach (Edge2D edge in Edges)
                    {
                        // Look for the lowest position.
                        // Special case, allow 0.1mm for rounding error and
                        // pick the lefter one of these.
                        if (Math.Abs(edge.EndVertex.Position.Y - minV.Position.Y) < 0.1)
                        {
                            if (edge.EndVertex.Position.X < minV.Position.X)
                            {
                                // When Y values are within 0.1 of each other they count as level
                                // and the smaller X wins. For example, (5,0.05) replaces (6,0),
                                // but (7,0.05) does not.
                                minV = edge.EndVertex;
                            }
                        }
                        else if (edge.EndVertex.Position.Y < minV.Position.Y)
                        {
                            minV = edge.EndVertex;
                        }
                    }
                }
                // With no edges this is a fresh vertex at the origin and not part of any edge.
                return minV;
            }
        }

        #endregion
    }
}
