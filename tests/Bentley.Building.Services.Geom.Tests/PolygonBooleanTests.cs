using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Building.Services.Geom;
using Bentley.GeometryNET;
using Xunit;

namespace Bentley.Building.Services.Geom.Tests
{
    public class PolygonBooleanTests
    {
        static DPoint3d[] SquareXY(double x0, double y0, double size)
        {
            return new[] { new DPoint3d(x0, y0, 0), new DPoint3d(x0 + size, y0, 0),
                           new DPoint3d(x0 + size, y0 + size, 0), new DPoint3d(x0, y0 + size, 0) };
        }

        static double Area(DPoint3d[] p)
        {
            double a = 0;
            for (int i = 0; i < p.Length; i++)
                a += p[i].X * p[(i + 1) % p.Length].Y - p[(i + 1) % p.Length].X * p[i].Y;
            return a / 2;
        }

        static string Corners(DPoint3d[] p)
        {
            return string.Join(" ", p.Select(q => $"{Math.Round(q.X, 6)},{Math.Round(q.Y, 6)},{Math.Round(q.Z, 6)}").OrderBy(s => s));
        }

        [Fact]
        public void OverlappingSquaresInAWallIntersectAndUnite()
        {
            // Two 2x2 squares in the vertical plane y = 5, overlapping in a 1x1 square.
            Func<double, DPoint3d[]> square = o => new[] { new DPoint3d(o, 5, o), new DPoint3d(o + 2, 5, o),
                                                           new DPoint3d(o + 2, 5, o + 2), new DPoint3d(o, 5, o + 2) };

            List<DPoint3d[]> common = PolygonBoolean.Intersect(square(0), square(1));
            Assert.Equal("1,5,1 1,5,2 2,5,1 2,5,2", Corners(Assert.Single(common)));

            DPoint3d[] union = Assert.Single(PolygonBoolean.Unite(square(0), square(1)));
            Assert.Equal(8, union.Length);
            Assert.All(union, p => Assert.Equal(5, p.Y, 6));
            Assert.Contains(union, p => Math.Abs(p.X - 3) < 1e-6 && Math.Abs(p.Z - 3) < 1e-6);
        }

        [Fact]
        public void DisjointOrDegeneratePolygonsHaveNoIntersection()
        {
            Assert.Empty(PolygonBoolean.Intersect(SquareXY(0, 0, 1), SquareXY(5, 5, 1)));
            Assert.Equal(2, PolygonBoolean.Unite(SquareXY(0, 0, 1), SquareXY(5, 5, 1)).Count);

            // A sliver whose vertices lie on one line encloses nothing.
            DPoint3d[] sliver = { new DPoint3d(-1, 0.5, 0), new DPoint3d(1, 0.5, 0), new DPoint3d(3, 0.5, 0) };
            Assert.Empty(PolygonBoolean.Intersect(sliver, SquareXY(0, 0, 2)));
        }

        [Fact]
        public void BridgedShapeSplitsIntoOuterLoopAndHole()
        {
            // A 4x4 square with a 2x2 hole, joined to it by the edge (0,0)-(1,1) walked both ways.
            DPoint3d[] shape = { new DPoint3d(0, 0, 0), new DPoint3d(1, 1, 0), new DPoint3d(1, 3, 0), new DPoint3d(3, 3, 0),
                                 new DPoint3d(3, 1, 0), new DPoint3d(1, 1, 0), new DPoint3d(0, 0, 0), new DPoint3d(4, 0, 0),
                                 new DPoint3d(4, 4, 0), new DPoint3d(0, 4, 0) };
            var holes = new List<DPoint3d[]>();
            DPoint3d[] outer = PolygonBoolean.RemoveBridgesGetHoles(shape, holes);
            Assert.Equal(16, Area(outer), 6);
            Assert.Equal(-4, Area(Assert.Single(holes)), 6);

            // Without bridge edges the shape comes back as it was.
            DPoint3d[] plain = SquareXY(0, 0, 1);
            Assert.Same(plain, PolygonBoolean.RemoveBridgesGetHoles(plain, holes));
        }

        [Fact]
        public void ExtentOfASquareWithARepeatedCornerIsTheGrownSquare()
        {
            // The corner (12,10) is given twice, a zero-length edge.
            DPoint3d[] square = { new DPoint3d(10, 10, 0), new DPoint3d(12, 10, 0), new DPoint3d(12, 10, 0),
                                  new DPoint3d(12, 12, 0), new DPoint3d(10, 12, 0) };
            DPoint3d[] extent = Poly.ExtentXY(square, 1);
            Assert.Equal(16, Area(extent), 6);
            Assert.Equal("13,13,0 13,9,0 9,13,0 9,9,0", Corners(extent));
        }
    }
}
