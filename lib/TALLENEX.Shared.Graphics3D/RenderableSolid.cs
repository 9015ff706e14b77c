using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Shared.Graphics3D
{
    /// <summary>
    /// A solid ready to draw: its faces as point loops (arcs faceted), a vertex list with a
    /// triangle index list (each face's outside loop cut into triangles), and its edges as
    /// segments, each a pair of edge vertices.
    /// </summary>
    public class RenderableSolid
    {
        private readonly List<List<List<Vector3>>> mFaces = new List<List<List<Vector3>>>();
        private readonly List<Vector3> mVertices = new List<Vector3>();
        private readonly List<uint> mIndices = new List<uint>();
        private readonly List<Vector3> mEdgeVertices = new List<Vector3>();

        public RenderableSolid(BrepSolid solid)
        {
            foreach (Face face in solid.FaceList)
            {
                List<List<Vector3>> loops = face.LoopList.Select(l => l.GetLoopFacets()).Where(l => l.Count >= 3).ToList();
                if (loops.Count == 0)
                    continue;
                mFaces.Add(loops);
                uint first = (uint)mVertices.Count;
                mVertices.AddRange(loops[0]);
                foreach (int[] triangle in Triangulate(loops[0]))
                    mIndices.AddRange(triangle.Select(i => first + (uint)i));
            }
            foreach (Edge edge in solid.EdgeList)
            {
                List<Vector3> points = new List<Vector3> { edge.StartVertex.Position };
                Arc arc = edge.Curve as Arc;
                if (arc != null)
                {
                    double start = arc.NearParameter(edge.StartVertex.Position);
                    double end = edge.StartVertex.Compare(edge.EndVertex) ? start + 2 * Math.PI : arc.NearParameter(edge.EndVertex.Position);
                    if (end <= start) end += 2 * Math.PI;
                    int steps = Math.Max(1, (int)Math.Ceiling((end - start) / (Math.PI / 18)));
                    for (int k = 1; k < steps; k++)
                        points.Add(arc.EvaluatePosition(start + (end - start) * k / steps));
                }
                points.Add(edge.EndVertex.Position);
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    mEdgeVertices.Add(points[i]);
                    mEdgeVertices.Add(points[i + 1]);
                }
            }
        }

        public int NumVertices
        {
            get { return mVertices.Count; }
        }

        public int NumEdgeVertices
        {
            get { return mEdgeVertices.Count; }
        }

        public Vector3 GetVertexPos(uint index)
        {
            return mVertices[(int)index];
        }

        public Vector3 GetEdgeVertex(int index)
        {
            return mEdgeVertices[index];
        }

        /// <summary>
        /// The triangles as vertex indices, three to a triangle; a copy the caller may keep.
        /// </summary>
        public List<uint> GetSafeIndicesList()
        {
            return new List<uint>(mIndices);
        }

        public Box GetBoundingBox(Matrix4 transform)
        {
            Box box = new Box();
            foreach (Vector3 v in mVertices.Concat(mEdgeVertices))
                box.Add(transform * v);
            return box;
        }

        /// <summary>
        /// Draws the faces in the fill colour and the edges in the outline colour, under the
        /// transform; Color.Empty leaves that part out. Wireframe mode draws no fills.
        /// </summary>
        public void Draw(Matrix4 transform, Color fill, Color outline)
        {
            RenderImpl impl = Render.Impl;
            impl.PushMatrix();
            impl.MultMatrix(transform);
            if (fill != Color.Empty && Render.CurrentDrawMode != DrawMode.Wireframe)
            {
                foreach (List<List<Vector3>> face in mFaces)
                    impl.DrawPolygon(face, fill);
            }
            if (outline != Color.Empty)
            {
                impl.SetColor(outline);
                for (int i = 0; i + 1 < mEdgeVertices.Count; i += 2)
                    impl.DrawLine3d(mEdgeVertices[i], mEdgeVertices[i + 1]);
            }
            impl.PopMatrix();
        }

        /// <summary>
        /// Ear clipping of a simple polygon given in 3D (on its best-fit plane).
        /// </summary>
        private static IEnumerable<int[]> Triangulate(List<Vector3> loop)
        {
            Vector3 normal = Vector3.Zero;
            for (int i = 0; i < loop.Count; i++)
                normal = normal + Vector3.Cross(loop[i], loop[(i + 1) % loop.Count]);
            if (normal.Length < 1e-12)
                yield break;
            normal = normal.GetNormalizedCopy();
            List<int> left = Enumerable.Range(0, loop.Count).ToList();
            int guard = loop.Count * loop.Count;
            while (left.Count > 3 && guard-- > 0)
            {
                bool clipped = false;
                for (int i = 0; i < left.Count; i++)
                {
                    int a = left[(i + left.Count - 1) % left.Count], b = left[i], c = left[(i + 1) % left.Count];
                    if (Vector3.Cross(loop[b] - loop[a], loop[c] - loop[b]) % normal <= 0)
                        continue;
                    bool empty = true;
                    foreach (int p in left)
                    {
                        if (p == a || p == b || p == c) continue;
                        if (InTriangle(loop[p], loop[a], loop[b], loop[c], normal)) { empty = false; break; }
                    }
                    if (!empty) continue;
                    yield return new[] { a, b, c };
                    left.RemoveAt(i);
                    clipped = true;
                    break;
                }
                if (!clipped)
                    break;
            }
            if (left.Count == 3)
                yield return left.ToArray();
        }

        private static bool InTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 n)
        {
            return Vector3.Cross(b - a, p - a) % n >= 0 && Vector3.Cross(c - b, p - b) % n >= 0 && Vector3.Cross(a - c, p - c) % n >= 0;
        }
    }
}
