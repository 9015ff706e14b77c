using System.Linq;
using Bentley.Building.Services.Geom;
using Bentley.GeometryNET;
using Xunit;

namespace Bentley.Building.Services.Geom.Tests
{
    public class PlaneTests
    {
        [Fact]
        public void ClipInSplitsAConcavePolygonIntoItsParts()
        {
            // A U open to +Y; keeping y >= 2 leaves its two arms.
            DPoint3d[] u = { new DPoint3d(0, 0, 0), new DPoint3d(3, 0, 0), new DPoint3d(3, 3, 0), new DPoint3d(2, 3, 0),
                             new DPoint3d(2, 1, 0), new DPoint3d(1, 1, 0), new DPoint3d(1, 3, 0), new DPoint3d(0, 3, 0) };
            var plane = new DPlane3d(new DPoint3d(0, 2, 0), new DVector3d(0, -1, 0));

            var arms = Plane.ClipIn(plane, u).Select(p => DRange3d.FromArray(p))
                            .Select(r => $"{r.Low.X:0.###}..{r.High.X:0.###} x {r.Low.Y:0.###}..{r.High.Y:0.###} z {r.High.Z:0.###}");
            Assert.Equal(new[] { "0..1 x 2..3 z 0", "2..3 x 2..3 z 0" }, arms.OrderBy(a => a));
        }

        [Fact]
        public void SectionPairsTheSortedCrossingsOfAConcavePolygon()
        {
            // A U standing in the plane y = 0, open to +Z; the plane z = 0 crosses it at x = 2, 1, 0, 3
            // in edge order. Sorted along X the crossings pair into the two arms; 1-2 lies in the notch.
            DPoint3d[] u = { new DPoint3d(2, 0, 1), new DPoint3d(2, 0, -1), new DPoint3d(1, 0, -1), new DPoint3d(1, 0, 1),
                             new DPoint3d(0, 0, 1), new DPoint3d(0, 0, -2), new DPoint3d(3, 0, -2), new DPoint3d(3, 0, 1) };

            var cuts = Plane.GetLocalSection(DTransform3d.Identity, u).Select(s => s.StartPoint.X + "-" + s.EndPoint.X);
            Assert.Equal(new[] { "0-1", "2-3" }, cuts);
        }

        [Fact]
        public void DegeneratePolygonHasNoSection()
        {
            // Collinear vertices cross z = 0 but span no plane to test the crossings against.
            DPoint3d[] line = { new DPoint3d(0, 0, -1), new DPoint3d(1, 0, 1), new DPoint3d(2, 0, 3) };
            Assert.Empty(Plane.GetLocalSection(DTransform3d.Identity, line));
        }
    }
}
