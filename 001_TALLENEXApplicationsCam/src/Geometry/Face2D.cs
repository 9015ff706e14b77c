using System.Collections.Generic;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.StruCam;
using static TALLENEX.StruCam.Profile;

namespace TALLENEX.Applications.Cam.Geometry
{
    /// <summary>
    /// A face of a 2D solid: an outer loop and the loops of the holes and internal plates in it.
    /// </summary>
    public class Face2D
    {
        public List<Loop2D> Loops { get; } = new List<Loop2D>();

        public Loop2D AddLoop(ProfileType profileType, ScribeType scribeType)
        {
            Loop2D loop = new Loop2D(profileType, scribeType);
            Loops.Add(loop);
            return loop;
        }

        public void AddLoop(Loop2D loop)
        {
            Loops.Add(loop);
        }

        public Face2D Clone()
        {
            Face2D clone = new Face2D();
            foreach (Loop2D loop in Loops)
            {
                clone.Loops.Add(loop.Clone());
            }

            return clone;
        }

        /// <summary>
        /// True when the point is inside an external loop of the face and inside none of its
        /// internal loops (arcs are followed through their tessellation).
        /// </summary>
        public bool PointInsideFace(Vector2 point)
        {
            bool insideOuter = false;
            foreach (Loop2D loop in Loops)
            {
                bool inside = Functions.PointInPoly2D(Outline(loop), point);
                if (loop.ProfileType == ProfileType.External)
                {
                    insideOuter |= inside;
                }
                else if (inside)
                {
                    return false;
                }
            }

            return insideOuter;
        }

        private static List<Vector2> Outline(Loop2D loop)
        {
            List<Vector2> points = new List<Vector2>();
            foreach (Edge2D edge in loop.Edges)
            {
                ArcEdge2D arc = edge as ArcEdge2D;
                if (arc != null)
                {
                    points.AddRange(arc.GetTessellatedPositions().Take(arc.GetTessellatedPositions().Count - 1));
                }
                else
                {
                    points.Add(edge.StartVertex.Position);
                }
            }

            return points;
        }
    }
}
