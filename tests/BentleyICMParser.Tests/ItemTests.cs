using Bentley.Geometry;
using Bentley.Geometry.Common;
using Xunit;

namespace BentleyICMParserTests
{
    /// <summary>
    /// Design-model geometry read into the tool's items, as the import reads each element's geometry.
    /// </summary>
    public class ItemTests
    {
        [Fact]
        public void LabelKeepsTheTextsPosition()
        {
            geometry.Label label = geometry.Label.toLabel(new SingleLineText(new PlacementZX(new DPoint3d(5, 6, 0)), "Gate", "Arial", 1, 1, 0));
            Assert.Equal(5.0, label.Origin.X);
            Assert.Equal(6.0, label.Origin.Y);
        }

        [Fact]
        public void MajorArcKeepsItsSweep()
        {
            geometry.CurveArc arc = geometry.CurveArc.toHorArc(new CircularArc(new PlacementZX(DPoint3d.Zero), 10.0, Angle.FromDegrees(0), Angle.FromDegrees(270)));
            Assert.Equal(270.0, arc.Delta, 9);
        }

        [Fact]
        public void MeshFacesStaySeparated()
        {
            IndexedMesh mesh = new IndexedMesh();
            foreach (DPoint3d p in new[] { new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0), new DPoint3d(1, 1, 0), new DPoint3d(0, 1, 0) })
                mesh.AddCoord(p);
            foreach (int i in new[] { 1, 2, 3, 4, 0 })
                mesh.AddCoordIndex(i);
            // The quadrilateral is fanned into two triangles, each ended by 0.
            Assert.Equal(new[] { 1, 2, 3, 0, 1, 3, 4, 0 }, ((geometry.MeshSurface)geometry.MeshSurface.toItem(mesh)).Indexes);
        }
    }
}
