using System;
using System.Collections.Generic;
using TALLENEX.Shared.Clash;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;
using Xunit;

namespace TALLENEX.Shared.Clash.Tests
{
    public class ClashEngineTests
    {
        /// <summary>
        /// An axis-aligned box built as BREP_Boolean_Subtract rebuilds a solid: shared vertices,
        /// one Edge per vertex pair reused (Reversed) by the neighbouring face, planar faces
        /// Normal % p + D = 0, one shell in one lump.
        /// </summary>
        private static BrepSolid MakeBox(double x0, double y0, double z0, double x1, double y1, double z1)
        {
            List<Vertex> vertices = new List<Vertex>();
            for (int i = 0; i < 8; i++)
                vertices.Add(new Vertex(new Vector3((i & 1) == 0 ? x0 : x1, (i & 2) == 0 ? y0 : y1, (i & 4) == 0 ? z0 : z1)));
            int[][] quads = { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } };
            Vector3[] normals = { new Vector3(0, 0, -1), new Vector3(0, 0, 1), new Vector3(0, -1, 0), new Vector3(0, 1, 0), new Vector3(-1, 0, 0), new Vector3(1, 0, 0) };
            List<Tuple<int, int, Edge>> edges = new List<Tuple<int, int, Edge>>();
            List<Face> faces = new List<Face>();
            for (int f = 0; f < 6; f++)
            {
                Coedge[] coedges = new Coedge[4];
                for (int k = 0; k < 4; k++)
                {
                    int a = quads[f][k], b = quads[f][(k + 1) % 4];
                    Tuple<int, int, Edge> found = edges.Find(t => (t.Item1 == a && t.Item2 == b) || (t.Item1 == b && t.Item2 == a));
                    if (found == null)
                        edges.Add(found = Tuple.Create(a, b, new Edge(vertices[a], vertices[b])));
                    coedges[k] = new Coedge(null, found.Item3, found.Item1 == a ? Coedge.Direction.Forward : Coedge.Direction.Reversed);
                }
                double d = -(normals[f] % vertices[quads[f][0]].Position);
                faces.Add(new Face(new Plane(normals[f], d), new[] { new Loop(coedges) }));
            }
            BrepSolid solid = new BrepSolid();
            solid.AddLump(new Lump(new[] { new Shell(faces.ToArray()) }));
            return solid;
        }

        [Fact]
        public void OverlappingBoxesClash()
        {
            BrepSolid a = MakeBox(0, 0, 0, 10, 10, 10), b = MakeBox(5, 5, 5, 15, 15, 15);
            Vector3 point;

            Assert.True(ClashEngine.CheckQuickClash(a, b, null, null, 0, 0));
            Assert.True(ClashEngine.CheckClash(a, b, false, out point));
            for (int i = 0; i < 3; i++)
                Assert.InRange(point[i], 5 - 1e-9, 10 + 1e-9);
        }

        [Fact]
        public void SeparateBoxesDoNotClash()
        {
            BrepSolid a = MakeBox(0, 0, 0, 10, 10, 10), b = MakeBox(20, 0, 0, 30, 10, 10);
            Vector3 point;

            Assert.False(ClashEngine.CheckQuickClash(a, b, null, null, 0, 0));
            // Each box grown by 6 closes the gap of 10.
            Assert.True(ClashEngine.CheckQuickClash(a, b, Matrix4.Identity, null, 6, 6));
            Assert.False(ClashEngine.CheckClash(a, b, false, out point));
            Assert.Equal(Vector3.Zero, point);
        }

        [Fact]
        public void TouchingFacesAreNoClashButCoincidentSolidsAre()
        {
            BrepSolid a = MakeBox(0, 0, 0, 10, 10, 10);
            Vector3 point;

            // The boxes meet, so the quick test passes, but no edge crosses into the other solid.
            Assert.True(ClashEngine.CheckQuickClash(a, MakeBox(10, 0, 0, 20, 10, 10), null, null, 0, 0));
            Assert.False(ClashEngine.CheckClash(a, MakeBox(10, 0, 0, 20, 10, 10), false, out point));

            // A solid on top of an equal one has no crossing edges either; the vertex match finds it.
            Assert.True(ClashEngine.CheckClash(a, MakeBox(0, 0, 0, 10, 10, 10), false, out point));
            Assert.Equal(new Vector3(0, 0, 0), point);
        }

        [Fact]
        public void DegenerateSolids()
        {
            Vector3 point;

            // A plate of no thickness: its zero-length edges are skipped, its others still cut the box.
            Assert.True(ClashEngine.CheckClash(MakeBox(0, 0, 7, 10, 10, 7), MakeBox(5, 5, 5, 15, 15, 15), false, out point));
            Assert.Equal(7, point.Z, 9);

            // Solids with no faces, or none at all, never clash.
            Assert.False(ClashEngine.CheckQuickClash(new BrepSolid(), MakeBox(0, 0, 0, 10, 10, 10), null, null, 0, 0));
            Assert.False(ClashEngine.CheckClash(new BrepSolid(), new BrepSolid(), false, out point));
            Assert.False(ClashEngine.CheckClash(null, MakeBox(0, 0, 0, 10, 10, 10), false, out point));
        }
    }
}
