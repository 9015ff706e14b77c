using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.GeometryNET.VU;
using Xunit;

namespace Bentley.GeometryNET.Tests
    {
    public class PolyfaceTests
        {
        // A unit square as two triangles sharing the diagonal 0-2.
        static PolyfaceHeader BuildSquareMesh (out PolyfaceConstruction builder)
            {
            builder = new PolyfaceConstruction (new FacetOptions ());
            var corners = new[] { new DPoint3d (0, 0, 0), new DPoint3d (1, 0, 0), new DPoint3d (1, 1, 0), new DPoint3d (0, 1, 0), new DPoint3d (1, 1, 0) };
            var index = new List<uint> ();
            foreach (DPoint3d corner in corners)
                {
                DPoint3d xyz = corner;
                index.Add (builder.FindOrAddPoint (ref xyz));
                }
            builder.AddPointIndexTriangle (index[0], true, index[1], true, index[2], true);
            builder.AddPointIndexTriangle (index[0], true, index[4], true, index[3], true);
            return builder.GetClientMesh ();
            }

        [Fact]
        public void ConstructionBuildsMeshWithSharedPointsAndTerminatedFacets ()
            {
            PolyfaceConstruction builder;
            PolyfaceHeader mesh = BuildSquareMesh (out builder);

            Assert.Equal (4, mesh.Point.Count ());
            Assert.Equal (2u, mesh.FacetCount);
            Assert.Equal (new[] { 1, 2, 3, 0, 1, 3, 4, 0 }, mesh.PointIndex.ToArray ());
            Assert.True (mesh.IsTriangulated);
            Assert.False (mesh.IsClosedByEdgePairing);
            Assert.Equal (1.0, mesh.LargestCoordinate);
            Assert.False (builder.PopState ());

            // The mesh wrapper views the construction's mesh: later facets show up in it.
            builder.AddPointIndex (0, true);
            builder.AddPointIndex (1, false);
            builder.AddPointIndex (3, true);
            builder.AddPointIndexTerminator ();
            Assert.Equal (3u, mesh.FacetCount);
            Assert.Equal (-2, mesh.PointIndex.ElementAt (9));
            }

        [Fact]
        public void SignedOneBasedNormalAndParamIndicesGoToTheirOwnArrays ()
            {
            var builder = new PolyfaceConstruction (new FacetOptions ());
            var xyz = new DPoint3d (1, 2, 3);
            builder.FindOrAddPoint (ref xyz);
            builder.AddSignedOneBasedPointIndex (-1);
            builder.AddSignedOneBasedNormalIndex (2);
            builder.AddSignedOneBasedParamIndex (3);
            builder.AddSignedOneBasedNormalIndex (0);
            PolyfaceHeader mesh = builder.GetClientMesh ();
            Assert.Equal (new[] { -1 }, mesh.PointIndex.ToArray ());
            Assert.Equal (new[] { 2, 0 }, mesh.NormalIndex.ToArray ());
            Assert.Equal (new[] { 3 }, mesh.ParameterIndex.ToArray ());
            }
        }

    public class NativeArrayCollectionTests
        {
        [Fact]
        public void IndexCollectionCountsReadsAndEnumeratesTheNativeArray ()
            {
            var builder = new PolyfaceConstruction (new FacetOptions ());
            var mesh = builder.GetClientMesh ();
            var indices = (Int32Collection)mesh.PointIndex;
            var points = (DPoint3dCollection)mesh.Point;
            Assert.Equal (0, indices.Count);
            Assert.False (indices.GetEnumerator ().MoveNext ());

            var xyz = new DPoint3d (1, 2, 3);
            builder.FindOrAddPoint (ref xyz);
            builder.AddPointIndexQuad (0, true, 0, true, 0, true, 0, false);

            Assert.Equal (5, indices.Count);
            Assert.Equal (-1, indices[3]);
            Assert.Equal (new[] { 1, 1, 1, -1, 0 }, indices.ToArray ());
            Assert.Equal (3.0, points[0].Z);
            Assert.True (indices.IsReadOnly);
            }

        [Fact]
        public void InvalidIndexAndReadOnlyWriteAreRejected ()
            {
            var builder = new PolyfaceConstruction (new FacetOptions ());
            builder.AddPointIndexTriangle (0, true, 1, true, 2, true);
            var indices = (Int32Collection)builder.GetClientMesh ().PointIndex;

            Assert.Equal ("Invalid index", Assert.Throws<ArgumentException> (() => indices[-1]).Message);
            Assert.Equal ("Invalid index", Assert.Throws<ArgumentException> (() => indices[4]).Message);
            Assert.Equal ("Invalid index", Assert.Throws<ArgumentException> (() => { indices[4] = 1; }).Message);
            Assert.Equal ("Changing readonly data", Assert.Throws<ArgumentException> (() => { indices[0] = 7; }).Message);
            Assert.Equal (1, indices[0]);
            }
        }

    public class CurveTests
        {
        [Fact]
        public void LineStringAndArcInACurveVectorReportPointsCountAndLength ()
            {
            var points = new List<DPoint3d> { new DPoint3d (0, 0, 0), new DPoint3d (3, 0, 0), new DPoint3d (3, 4, 0) };
            CurvePrimitive lineString = CurvePrimitive.CreateLineString (points);
            CurvePrimitive circle = CurvePrimitive.CreateArc (new DEllipse3d (new DPoint3d (0, 0, 0), new DVector3d (2, 0, 0), new DVector3d (0, 2, 0), Angle.Zero, Angle.TWOPI));

            Assert.IsType<LineString> (lineString);
            Assert.IsType<CircularArc> (circle);
            var readBack = new List<DPoint3d> ();
            Assert.True (lineString.TryGetLineString (readBack));
            Assert.Equal (points, readBack);
            Assert.False (circle.TryGetLineString (readBack));
            Assert.Empty (readBack);

            var vector = CurveVector.Create (CurveVector.BoundaryType.Open);
            vector.Add (lineString);
            vector.Add (circle);
            Assert.Equal (2, vector.Count);
            Assert.True (vector.IsOpenPath);
            Assert.Equal (1, vector.CountPrimitivesOfType (CurvePrimitive.CurvePrimitiveType.Arc));
            Assert.Equal (7.0 + 4.0 * Math.PI, vector.SumOfLengths (), 9);
            Assert.Equal (4.0, vector.FastMaxAbs ());
            Assert.Equal (1, vector.IndexOf (vector.GetAt (1)));
            Assert.Null (vector.GetAt (2));
            Assert.Null (vector.GetPrimitive (-1));

            vector.RemoveAt (0);
            Assert.Equal (CurvePrimitive.CurvePrimitiveType.Arc, vector.GetAt (0).GetCurvePrimitiveType ());
            }

        [Fact]
        public void ClosedLinearLoopIsAPolygon ()
            {
            var square = new List<DPoint3d> { new DPoint3d (0, 0, 0), new DPoint3d (2, 0, 0), new DPoint3d (2, 2, 0), new DPoint3d (0, 2, 0) };
            CurveVector loop = CurveVector.CreateLinear (square, CurveVector.BoundaryType.Outer, false);
            Assert.True (loop.IsClosedPath);
            Assert.Equal (8.0, loop.SumOfLengths ());

            var polygon = CurveVector.CreateStrongTypeFromNativeCurveVector (CurveVector.DereferenceToNative (loop, false), CreateAction.Clone) as IPolygon;
            Assert.NotNull (polygon);
            Assert.Equal (4, polygon.PointCountNoClosure ());
            Assert.Null (CurveVector.CreateFromNative (IntPtr.Zero));
            }
        }

    public class BsplineTests
        {
        [Fact]
        public void CurveAndSurfaceFromPolesEvaluateAndRejectCountsThatDoNotFit ()
            {
            var poles = new List<DPoint3d> { new DPoint3d (0, 0, 0), new DPoint3d (1, 2, 0), new DPoint3d (3, 2, 0), new DPoint3d (4, 0, 0) };
            MSBsplineCurve cubic = MSBsplineCurve.CreateFromPoles (poles, null, null, 4, false, true);
            Assert.Equal (4, cubic.Order);
            Assert.Equal (4, cubic.PoleCount);
            Assert.Equal (8, cubic.KnotCount);
            Assert.Equal (poles[0], cubic.StartPoint);
            Assert.Equal (poles[3], cubic.EndPoint);
            DPoint3d middle;
            cubic.FractionToPoint (out middle, 0.5);
            Assert.Equal (2.0, middle.X, 12);
            Assert.Equal (1.5, middle.Y, 12);

            Assert.Null (MSBsplineCurve.CreateFromPoles (poles.Take (3).ToList (), null, null, 4, false, true));
            Assert.Throws<Exception> (() => cubic.get_KnotAt (8));

            var grid = new List<DPoint3d> ();
            for (int j = 0; j < 3; j++)
                for (int i = 0; i < 2; i++)
                    grid.Add (new DPoint3d (i, j, 0));
            MSBsplineSurface surface = MSBsplineSurface.CreateFromPoles (grid, null, null, 2, 2, false, null, 3, 3, false, true);
            Assert.Equal (2, surface.UPoleCount);
            Assert.Equal (6, surface.PoleCount);
            Assert.Null (MSBsplineSurface.CreateFromPoles (grid, null, null, 2, 3, false, null, 3, 3, false, true));
            }

        [Fact]
        public void CommonSurfaceKeepsItsVKnots ()
            {
            var common = new Bentley.GeometryNET.Basic.BsplineSurface ();
            common.SetOrderU (2);
            common.SetNumUControlPoint (2);
            common.SetOrderV (3);
            common.SetNumVControlPoint (3);
            for (int j = 0; j < 3; j++)
                for (int i = 0; i < 2; i++)
                    common.AddControlPoint (new DPoint3d (i, j, 0));
            foreach (double u in new[] { 0.0, 0.0, 1.0, 1.0 })
                common.AddKnotU (u);
            foreach (double v in new[] { 0.0, 0.0, 0.0, 2.0, 2.0, 2.0 })
                common.AddKnotV (v);
            MSBsplineSurface surface = CommonGeometryToBGNet.IBsplineSurfaceToMSBsplineSurface (common);
            Assert.Equal (6, surface.VKnotCount);
            Assert.Equal (2.0, surface.get_VKnotAt (5));
            }
        }

    public class SolidPrimitiveTests
        {
        [Fact]
        public void ConeDetailRoundTripsThroughTheNativeSolid ()
            {
            var detail = new DgnConeDetail (new DPoint3d (0, 0, 0), new DPoint3d (0, 0, 5), DVector3d.UnitX, DVector3d.UnitY, 2, 1, true);
            SolidPrimitive solid = SolidPrimitive.CreateDgnCone (detail);

            Assert.Equal (SolidPrimitiveType.DgnCone, solid.PrimitiveType);
            DPoint3d centerA, centerB;
            DVector3d vectorX, vectorY;
            double radiusA, radiusB;
            bool capped;
            ((DgnCone)solid).GetDgnCone (out centerA, out centerB, out vectorX, out vectorY, out radiusA, out radiusB, out capped);
            Assert.Equal (new DPoint3d (0, 0, 5), centerB);
            Assert.Equal (1.0, radiusB);
            Assert.True (capped);
            Assert.True (solid.IsSameStructureAndGeometry (SolidPrimitive.CreateDgnCone (detail), 1e-12));
            Assert.Null (solid.TryGetDgnBoxDetail ());
            }

        [Fact]
        public void RuledSweepReportsItsCappedFlag ()
            {
            var sweep = new DgnRuledSweep ();
            sweep.SetCapped (true);
            Assert.True (sweep.GetCapped ());
            }
        }

    public class BridgeTests
        {
        [Fact]
        public void CommonLineSegmentConvertsToANativeLine ()
            {
            ILineSegment common = new Bentley.GeometryNET.Common.LineSegment (new DPoint3d (1, 2, 3), new DPoint3d (4, 6, 3));
            CurvePrimitive line = CommonGeometryToBGNet.IGeometryToCurvePrimitive (common);

            Assert.Equal (CurvePrimitive.CurvePrimitiveType.Line, line.GetCurvePrimitiveType ());
            DSegment3d segment;
            Assert.True (line.TryGetLine (out segment));
            Assert.Equal (new DPoint3d (4, 6, 3), segment.EndPoint);

            ILineSegment copy = (ILineSegment)BGNetFactory.Clone (BGNetFactory.DefaultFactory.NewLineSegment (segment.StartPoint, segment.EndPoint));
            DPoint3d start, end;
            copy.GetLineSegment (out start, out end);
            Assert.Equal (new DPoint3d (1, 2, 3), start);
            Assert.Null (CommonGeometryToBGNet.IGeometryToCurvePrimitive (null));
            }

        [Fact]
        public void CommonCylinderBecomesAConeWithEqualRadii ()
            {
            var placement = new PlacementZX (new DPoint3d (1, 1, 0), DVector3d.UnitZ, DVector3d.UnitX);
            ICircularCylinder cylinder = (ICircularCylinder)BGNetFactory.DefaultFactory.NewCircularCylinder (placement, 3, 0.5, true);
            SolidPrimitive solid = CommonGeometryToBGNet.IGeometryToSolidPrimitive (cylinder);

            DgnConeDetail detail = solid.TryGetDgnConeDetail ();
            Assert.Equal (new DPoint3d (1, 1, 3), detail.CenterB);
            Assert.Equal (detail.RadiusA, detail.RadiusB);
            IPlacement back;
            double height, radius;
            bool solidFlag;
            cylinder.GetCircularCylinder (out back, out height, out radius, out solidFlag);
            Assert.Equal (3.0, height, 12);
            Assert.Equal (0.5, radius);
            }
        }

    public class VuGraphTests
        {
        [Fact]
        public void LoopFromPointsFormsOneFaceWithItsArea ()
            {
            Graph graph = Graph.CreateGraph ();
            var square = new List<DPoint3d> { new DPoint3d (0, 0, 0), new DPoint3d (2, 0, 0), new DPoint3d (2, 1, 0), new DPoint3d (0, 1, 0) };
            Node start = Builder.CreateLoop (graph, square, Mask.BOUNDARY_EDGE, Mask.EXTERIOR_EDGE);

            Assert.Equal (4, graph.CountAroundFace (start));
            Assert.Equal (2.0, graph.FaceArea (start), 12);
            Assert.Equal (2, graph.Faces ().Count ());
            Assert.Equal (4, graph.CountAroundFace (start, Mask.BOUNDARY_EDGE));
            Assert.True (graph.GetMaskAsBool (graph.EdgeMate (start), Mask.EXTERIOR_EDGE));
            Assert.True (Builder.CreateLoop (graph, square.Take (2).ToList (), Mask.NONE, Mask.NONE).IsNullNode);
            Graph.Free (graph);
            }

        [Fact]
        public void RegularizingNullFacesGivesItsMaskBack ()
            {
            Graph graph = Graph.CreateGraph ();
            var square = new List<DPoint3d> { new DPoint3d (0, 0, 0), new DPoint3d (2, 0, 0), new DPoint3d (2, 1, 0), new DPoint3d (0, 1, 0) };
            Builder.CreateLoop (graph, square, Mask.BOUNDARY_EDGE, Mask.EXTERIOR_EDGE);
            // More calls than the graph has mask slots.
            for (int i = 0; i < 20; i++)
                SimpleBoolOps.RegularizeNullNodeFaces (graph, Mask.BOUNDARY_EDGE, Mask.EXTERIOR_EDGE);
            Assert.True (graph.GrabMask ().AsBool);
            Graph.Free (graph);
            }
        }
    }
