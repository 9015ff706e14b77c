using System;
using System.Collections.Generic;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A closed chain of coedges bounding a face: the first loop of a face is its outside, any
    /// others are holes.
    /// </summary>
    public class Loop
    {
        public Loop(Coedge[] coedges)
        {
            CoedgeList = new List<Coedge>(coedges);
            foreach (Coedge coedge in CoedgeList)
                coedge.Loop = this;
        }

        public List<Coedge> CoedgeList { get; private set; }

        /// <summary>
        /// The loop as a polygon in loop order: each coedge's start point, and for arcs a point
        /// every 10° or less along the way.
        /// </summary>
        public List<Vector3> GetLoopFacets()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Coedge coedge in CoedgeList)
            {
                points.Add(coedge.StartVertex.Position);
                Arc arc = coedge.Edge.Curve as Arc;
                if (arc == null)
                    continue;
                double start = arc.NearParameter(coedge.Edge.StartVertex.Position);
                double sweep = coedge.Edge.ArcSweep(arc);
                int steps = (int)Math.Ceiling(sweep / (Math.PI / 18));
                for (int k = 1; k < steps; k++)
                {
                    int step = coedge.Orientation == Coedge.Direction.Reversed ? steps - k : k;
                    points.Add(arc.EvaluatePosition(start + sweep * step / steps));
                }
            }
            return points;
        }
    }
}
