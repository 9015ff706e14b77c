using System;
using System.Collections.Generic;
using Bentley.Geometry;
using Bentley.Geometry.Functions;
using Bentley.Geometry.Mesh;
using Bentley.Geometry.Solvers;
using Xunit;

public class GeometryTests
{
    class SquareMinusTwo : IRToR
    {
        public bool EvaluateRToR(double u, out double f) { f = u * u - 2.0; return true; }
    }

    [Fact]
    public void RotationAroundLineMovesPoint()
    {
        DPoint3d pivot = new DPoint3d(1, 0, 0), point = new DPoint3d(2, 0, 5), result = new DPoint3d();
        DVector3d axis = new DVector3d(0, 0, 1);
        DTransform3d transform = DTransform3d.Identity;
        transform.InitRotationAroundLine(ref pivot, ref axis, Angle.FromDegrees(90));
        transform.Multiply(ref result, ref point);
        Assert.Equal(1.0, result.x, 12);
        Assert.Equal(1.0, result.y, 12);
        Assert.Equal(5.0, result.z, 12);
    }

    [Fact]
    public void RangeUnionSpansBothRanges()
    {
        DRange1d union = DRange1d.FromUnion(DRange1d.From(0, 2), DRange1d.From(5, 3));
        Assert.Equal(0.0, union.Low);
        Assert.Equal(5.0, union.High);
    }

    [Fact]
    public void EmptyRangesAreSkippedAndReported()
    {
        Assert.True(DRange1d.NullRange.IsEmpty);
        DRange1d union = DRange1d.FromUnion(DRange1d.NullRange, DRange1d.From(1, 4));
        Assert.Equal(1.0, union.Low);
        Assert.Equal(4.0, union.High);
        Assert.True(DRange1d.FromIntersection(DRange1d.From(0, 1), DRange1d.From(2, 3)).IsExactNull);
        DRange3d nullRange = DRange3d.NullRange;
        double size;
        Assert.True(nullRange.IsNull());
        Assert.False(nullRange.GetXSize(out size));
    }

    [Fact]
    public void EllipsePointAndTangentAtAngle()
    {
        DEllipse3d ellipse = new DEllipse3d(1, 2, 3, 0, 0, 2);
        DVector3d tangent;
        DPoint3d point = ellipse.PointAtAngle(Angle.FromDegrees(90), out tangent);
        Assert.Equal(1.0, point.x, 12);
        Assert.Equal(4.0, point.y, 12);
        Assert.Equal(-3.0, tangent.x, 12);
        Assert.Equal(0.0, tangent.y, 12);
    }

    [Fact]
    public void CylinderMeshVerticesLieOnTheSurface()
    {
        IndexedMesh mesh = MeshFactory.CreateCylinder(new DPoint3d(0, 0, 0), new DPoint3d(0, 0, 3), 2.0, 4, 3);
        Assert.Equal(12, mesh.NumFacet());
        Assert.Equal(16, mesh.NumVertex());
        for (int i = 0; i < mesh.NumVertex(); i++)
        {
            DPoint3d xyz;
            Assert.True(mesh.GetVertex(i, out xyz));
            Assert.Equal(2.0, Math.Sqrt(xyz.x * xyz.x + xyz.y * xyz.y), 12);
            Assert.InRange(xyz.z, -1.0e-12, 3.0 + 1.0e-12);
        }
    }

    [Fact]
    public void NewtonFindsSquareRootOfTwo()
    {
        double u = 1.0;
        Assert.True(new NewtonIterationsRToR().RunApproximateNewton(ref u, new SquareMinusTwo(), 0.5));
        Assert.Equal(Math.Sqrt(2.0), u, 9);
    }

    [Fact]
    public void CrossingPolygonsIntersectAlongSharedSegment()
    {
        DPoint3d[] floor = { new DPoint3d(0, 0, 0), new DPoint3d(4, 0, 0), new DPoint3d(4, 4, 0), new DPoint3d(0, 4, 0) };
        DPoint3d[] wall = { new DPoint3d(1, 2, -1), new DPoint3d(3, 2, -1), new DPoint3d(3, 2, 1), new DPoint3d(1, 2, 1) };
        DRay3d ray;
        List<double> parameters = new List<double>();
        Assert.True(DPoint3dPolygon.PolygonPolygonTransverseIntersection(floor, wall, 1.0e-10, out ray, parameters));
        Assert.Equal(2, parameters.Count);
        DPoint3d a = ray.PointAtFraction(parameters[0]), b = ray.PointAtFraction(parameters[1]);
        Assert.Equal(2.0, Math.Abs(a.x - b.x), 9);
        Assert.Equal(2.0, (a.x + b.x) / 2.0, 9);
        Assert.Equal(2.0, a.y, 9);
        Assert.Equal(0.0, a.z, 9);
    }

    [Fact]
    public void ClosingEdgeCrossingBoundsTheIntersection()
    {
        // The line y = 2 crosses the closing edge, from (1,4) back to (0,0), at x = 0.5.
        DPoint3d[] floor = { new DPoint3d(0, 0, 0), new DPoint3d(4, 0, 0), new DPoint3d(4, 4, 0), new DPoint3d(1, 4, 0) };
        DPoint3d[] wall = { new DPoint3d(-1, 2, -1), new DPoint3d(5, 2, -1), new DPoint3d(5, 2, 1), new DPoint3d(-1, 2, 1) };
        DRay3d ray;
        List<double> parameters = new List<double>();
        Assert.True(DPoint3dPolygon.PolygonPolygonTransverseIntersection(floor, wall, 1.0e-10, out ray, parameters));
        Assert.Equal(2, parameters.Count);
        DPoint3d a = ray.PointAtFraction(parameters[0]), b = ray.PointAtFraction(parameters[1]);
        Assert.Equal(0.5, Math.Min(a.x, b.x), 9);
        Assert.Equal(4.0, Math.Max(a.x, b.x), 9);
    }

    [Fact]
    public void ClockwisePolygonCentroidLiesInside()
    {
        DPoint3d[] square = { new DPoint3d(0, 0, 0), new DPoint3d(0, 1, 0), new DPoint3d(1, 1, 0), new DPoint3d(1, 0, 0) };
        DPoint3d centroid;
        DVector3d normal;
        double area;
        Assert.True(DPoint3dPolygon.Centroid(square, out centroid, out normal, out area));
        Assert.Equal(0.5, centroid.x, 12);
        Assert.Equal(0.5, centroid.y, 12);
        Assert.Equal(-1.0, normal.z, 12);
    }

    [Fact]
    public void PointOnAnEdgeIsOnWithZeroTolerance()
    {
        DPoint3d[] square = { new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0), new DPoint3d(1, 1, 0), new DPoint3d(0, 1, 0) };
        Assert.Equal(1, DPoint3dPolygonXY.Classify(square, 1.0, 0.5, 0.0));
        DTransform3d identity = DTransform3d.Identity;
        DPoint3d onEdge = new DPoint3d(1.0, 0.5, 0.0);
        Assert.Equal(1, DPoint3dPolygon.ClassifyXYAfterTransform(ref identity, square, ref onEdge, 0.0));
    }

    [Fact]
    public void DegenerateVectorsAreReported()
    {
        DVector3d zero = DVector3d.Zero;
        Assert.Equal(0.0, zero.NormalizeInPlace());
        Assert.Equal(0.0, zero.Magnitude);
        // Parallel polygons: the cross product of their normals is zero, so no intersection line.
        DPoint3d[] lower = { new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0), new DPoint3d(0, 1, 0) };
        DPoint3d[] upper = { new DPoint3d(0, 0, 1), new DPoint3d(1, 0, 1), new DPoint3d(0, 1, 1) };
        DRay3d ray;
        Assert.False(DPoint3dPolygon.PolygonPolygonTransverseIntersection(lower, upper, 1.0e-10, out ray, new List<double>()));
    }

    [Fact]
    public void LongPerpendicularVectorsMakeAFrame()
    {
        DVector3d x = new DVector3d(0, 1.0e7, 0), y = new DVector3d(-1.0e7, 0, 0);
        DMatrix3d frame = DMatrix3d.Identity;
        Assert.True(frame.InitOrthogonalFrameFromXYVectors(ref x, ref y));
        Assert.Equal(1.0, frame.ColumnX.y, 12);
        Assert.Equal(-1.0, frame.ColumnY.x, 12);
    }

    [Fact]
    public void BoundedArcClosestPointAtTheEnd()
    {
        // Quarter circle from (1,0) to (0,1); the point lies just past the end.
        DEllipse3d arc = new DEllipse3d(0, 0, 1, 0, 0, 1, Angle.FromRadians(0), Angle.FromRadians(Math.PI / 2));
        DPoint3d space = new DPoint3d(-0.1, 2, 0), close;
        double fraction;
        arc.ClosestFractionAndPoint(ref space, true, out fraction, out close);
        Assert.Equal(1.0, fraction);
        Assert.Equal(0.0, close.x, 12);
        Assert.Equal(1.0, close.y, 12);
    }

    [Fact]
    public void SingularMatrixHasNoInverse()
    {
        DMatrix3d inverse = DMatrix3d.Identity;
        DMatrix3d singular = new DMatrix3d(1, 2, 3, 2, 4, 6, 0, 0, 1);
        Assert.False(inverse.InverseOf(ref singular));
        Assert.True(inverse.IsIdentity());
        DMatrix3d zero = DMatrix3d.Zero;
        Assert.False(inverse.InverseOf(ref zero));
    }
}
