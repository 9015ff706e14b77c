using System.IO;
using System.Linq;
using System.Xml;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Xunit;

namespace Bentley.GeometryNET.Common.Tests
    {
    public class CommonGeometryTests
        {
        static readonly AbstractFactory sFactory = Factory.DefaultFactory;

        static string ToXml (IGeometry g)
            {
            var text = new StringWriter ();
            using (XmlWriter writer = XmlWriter.Create (text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new CGToXml (writer, "__cgdefault").Serialize (g, writer);
            return text.ToString ();
            }

        static IGeometry FromXml (string xml)
            {
            using (XmlReader reader = XmlReader.Create (new StringReader (xml)))
                return new XmlToCG (sFactory).Deserialize (reader);
            }

        static void AssertNear (DPoint3d expected, DPoint3d actual)
            {
            Assert.True (expected.Distance (actual) < 1.0e-9, string.Format ("expected {0}, got {1}", expected, actual));
            }

        static ICircularArc QuarterArc ()
            {
            // Radius 2 about (1,0,0), from the x axis a quarter turn counterclockwise.
            return sFactory.NewCircularArc (new PlacementZX (new DPoint3d (1, 0, 0)), 2.0, Angle.FromDegrees (0), Angle.FromDegrees (90));
            }

        [Fact]
        public void XmlRoundTripKeepsPrimitives ()
            {
            var segment = sFactory.NewLineSegment (new DPoint3d (1, 2, 3), new DPoint3d (-4, 5.5, 0.125));
            var lineString = sFactory.NewLineString ();
            lineString.AddPoint (new DPoint3d (0, 0, 0));
            lineString.AddPoint (new DPoint3d (1.0 / 3.0, 1, 0));
            lineString.AddPoint (new DPoint3d (2, 0, 7));

            string xml = ToXml (segment);
            Assert.Contains ("LineSegment", xml);
            Assert.Contains (CGToXml.DefaultNameSpace, xml);
            DPoint3d a, b;
            ((ILineSegment)FromXml (xml)).GetLineSegment (out a, out b);
            AssertNear (new DPoint3d (1, 2, 3), a);
            AssertNear (new DPoint3d (-4, 5.5, 0.125), b);

            var readString = (ILineString)FromXml (ToXml (lineString));
            Assert.Equal (lineString.Points ().ToArray (), readString.Points ().ToArray ());

            var readArc = (ICircularArc)FromXml (ToXml (QuarterArc ()));
            IPlacement placement; double radius; Angle start, sweep;
            readArc.GetCircularArc (out placement, out radius, out start, out sweep);
            Assert.Equal (2.0, radius, 12);
            Assert.Equal (90.0, sweep.Degrees, 9);
            AssertNear (new DPoint3d (1, 2, 0), Curve.PointAtFraction (readArc, 1.0));
            }

        [Fact]
        public void MalformedOrUnknownXmlGivesNoGeometry ()
            {
            // Broken markup: the reader's exception is caught and no geometry comes back.
            Assert.Null (FromXml ("<LineSegment xmlns=\"" + CGToXml.DefaultNameSpace + "\"><startPoint>1,2"));
            // A well-formed element that names no geometry type.
            Assert.Null (FromXml ("<Teapot><spout>1,2,3</spout></Teapot>"));
            }

        [Fact]
        public void FactoryBuildsArcThroughThreePoints ()
            {
            ICircularArc arc = Construct.CircularArc.FromThreePoints (new DPoint3d (1, 0, 0), new DPoint3d (0, 1, 0), new DPoint3d (-1, 0, 0), null);
            IPlacement placement; double radius; Angle start, sweep;
            arc.GetCircularArc (out placement, out radius, out start, out sweep);
            Assert.Equal (1.0, radius, 12);
            Assert.Equal (180.0, sweep.Degrees, 9);
            AssertNear (new DPoint3d (0, 1, 0), Curve.PointAtFraction (arc, 0.5));
            Assert.Equal (System.Math.PI, Curve.Length (arc), 9);
            // Collinear points give no circle.
            Assert.Null (Construct.CircularArc.FromThreePoints (new DPoint3d (0, 0, 0), new DPoint3d (1, 1, 1), new DPoint3d (2, 2, 2), null));
            }

        [Fact]
        public void CopyWithTransformMovesAndScalesArc ()
            {
            DTransform3d transform = DTransform3d.FromMatrixAndTranslation (DMatrix3d.Scale (3.0), new DPoint3d (10, 0, 0));
            var copy = (ICircularArc)new CopyWithTransform (transform).Copy (QuarterArc ());
            IPlacement placement; double radius; Angle start, sweep;
            copy.GetCircularArc (out placement, out radius, out start, out sweep);
            Assert.Equal (6.0, radius, 9);
            AssertNear (new DPoint3d (19, 0, 0), Curve.PointAtFraction (copy, 0.0));
            AssertNear (new DPoint3d (13, 6, 0), Curve.PointAtFraction (copy, 1.0));
            }

        [Fact]
        public void StrokingArcGivesPointsOnCircle ()
            {
            ICircularArc arc = QuarterArc ();
            var stroker = new StrokeToGeometry (sFactory);
            var options = new StrokeOptions { MaxAngle = Angle.FromDegrees (10) };
            GeometryProxy.BoundedParametricCurveProxy (arc).Stroke (options, stroker);
            DPoint3d[] points = ((ILineString)stroker.PeekGeometry ()).Points ().ToArray ();
            Assert.Equal (10, points.Length);
            AssertNear (new DPoint3d (3, 0, 0), points[0]);
            AssertNear (new DPoint3d (1, 2, 0), points[points.Length - 1]);
            foreach (DPoint3d xyz in points)
                Assert.Equal (2.0, xyz.Distance (new DPoint3d (1, 0, 0)), 9);
            // Geometry that is no curve has no curve proxy.
            Assert.Null (GeometryProxy.BoundedParametricCurveProxy (sFactory.NewSphere (new PlacementZX (DPoint3d.Zero), 1.0)));
            }

        [Fact]
        public void StrokeListKeepsParentsAndOutboundTangentsInStep ()
            {
            ILineSegment segment = sFactory.NewLineSegment (new DPoint3d (0, 0, 0), new DPoint3d (3, 4, 0));
            var collector = new StrokeListCollector (false, true, false, true);
            Curve.Stroke (segment, null, collector);
            Assert.Equal (Enumerable.Repeat<IGeometry> (segment, collector.Points.Count), collector.Parents);
            Assert.Equal (collector.Points.Count, collector.OutboundTangents.Count);
            }

        [Fact]
        public void PointInArcPatchIsInsideWhenTheScanLineMeetsAVertex ()
            {
            // Three quarters of the unit circle closed by a chord; the horizontal scan line through
            // (-0.2, 0) meets the vertex (1, 0), so the test retries on a sloped line.
            ICurveChainConstruction loop = sFactory.NewCurveChain ();
            loop.AddCurve (sFactory.NewCircularArc (new PlacementZX (DPoint3d.Zero), 1.0, Angle.FromDegrees (0), Angle.FromDegrees (270)));
            loop.AddCurve (sFactory.NewLineSegment (new DPoint3d (0, -1, 0), new DPoint3d (1, 0, 0)));
            ISurfacePatchConstruction patch = sFactory.NewSurfacePatch ();
            patch.SetExteriorLoop (loop);
            InOnOut where;
            Assert.True (Surface.TryInOutXY (patch, new DPoint3d (-0.2, 0, 0), out where));
            Assert.Equal (InOnOut.In, where);
            }
        }
    }
