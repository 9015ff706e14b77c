using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    public partial class BrepSolid
    {
        /// <summary>
        /// A solid of the one lump; its faces get this solid as their parent.
        /// </summary>
        public BrepSolid(Lump lump)
            : this()
        {
            AddLump(lump);
            foreach (Face face in FaceList)
                face.ParentSolid = this;
        }

        /// <summary>
        /// Turns every face inside out: each loop runs the other way round.
        /// </summary>
        public void ReverseFaces()
        {
            foreach (Face face in FaceList)
            {
                for (int i = 0; i < face.LoopList.Count; i++)
                {
                    Loop loop = face.LoopList[i];
                    Coedge[] reversed = loop.CoedgeList.AsEnumerable().Reverse()
                        .Select(c => new Coedge(null, c.Edge, c.Orientation == Coedge.Direction.Forward ? Coedge.Direction.Reversed : Coedge.Direction.Forward))
                        .ToArray();
                    face.LoopList[i] = new Loop(reversed);
                }
            }
        }
    }

    public partial class Face
    {
        /// <summary>
        /// The solid the face belongs to, once the solid is built.
        /// </summary>
        public BrepSolid ParentSolid { get; internal set; }
    }

    public partial class Vertex
    {
        private readonly List<Edge> mEdges = new List<Edge>();

        /// <summary>
        /// The edges meeting at the vertex, as added.
        /// </summary>
        public IList<Edge> Edges
        {
            get { return mEdges; }
        }

        public void AddEdge(Edge edge)
        {
            if (!mEdges.Contains(edge))
                mEdges.Add(edge);
        }
    }
}
