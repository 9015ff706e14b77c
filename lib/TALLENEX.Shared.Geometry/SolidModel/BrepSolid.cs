using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A boundary-represented solid: lumps of shells of faces, each face bounded by loops of
    /// coedges over edges shared between neighbouring faces.
    /// </summary>
    public partial class BrepSolid
    {
        public BrepSolid()
        {
            LumpList = new List<Lump>();
        }

        public List<Lump> LumpList { get; private set; }

        public void AddLump(Lump lump)
        {
            LumpList.Add(lump);
        }

        public IEnumerable<Face> FaceList
        {
            get { return LumpList.SelectMany(l => l.ShellList).SelectMany(s => s.FaceList); }
        }

        /// <summary>
        /// Every edge once, in the order the faces' loops first use them.
        /// </summary>
        public IEnumerable<Edge> EdgeList
        {
            get { return FaceList.SelectMany(f => f.LoopList).SelectMany(l => l.CoedgeList).Select(c => c.Edge).Distinct(); }
        }

        /// <summary>
        /// Every vertex once, in the order the edges first use them.
        /// </summary>
        public IEnumerable<Vertex> VertexList
        {
            get { return EdgeList.SelectMany(e => new[] { e.StartVertex, e.EndVertex }).Distinct(); }
        }

        public Box GetBoundingBox()
        {
            return GetBoundingBox(Matrix4.Identity);
        }

        /// <summary>
        /// The world box of the solid after the transform. A solid with no edges gives an empty
        /// box.
        /// </summary>
        public Box GetBoundingBox(Matrix4 transform)
        {
            Box box = new Box();
            foreach (Edge edge in EdgeList)
            {
                IEnumerable<Vector3> points = edge.Curve is Line
                    ? new[] { edge.StartVertex.Position, edge.EndVertex.Position }
                    : edge.GetBoundingBox().GetBoundaryVertices();
                foreach (Vector3 point in points)
                    box.Add(transform * point);
            }
            return box;
        }
    }
}
