using System.IO;
using System.Linq;
using System.Xml;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Xunit;

public class CommonGeometryTests
{
    static AbstractFactory F { get { return Factory.DefaultFactory; } }

    static string ToXml(IGeometry g)
    {
        StringWriter text = new StringWriter();
        using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            new CGToXml(writer, "__cgdefault").Serialize(g, writer);
        return text.ToString();
    }

    static IGeometry FromXml(string xml)
    {
        return new XmlToCG(F).Deserialize(XmlReader.Create(new StringReader(xml)));
    }

    static void AssertPoint(double x, double y, double z, DPoint3d p)
    {
        Assert.Equal(x, p.x, 12);
        Assert.Equal(y, p.y, 12);
        Assert.Equal(z, p.z, 12);
    }

    [Fact]
    public void XmlRoundTripRebuildsPrimitives()
    {
        IGroupConstruction group = F.NewGroup();
        group.AddMember(F.NewLineSegment(new DPoint3d(1, 2, 3), new DPoint3d(4, 5, 6)));
        group.AddMember(F.NewCircularArc(new PlacementZX(new DPoint3d(1, 1, 0)), 2.5, Angle.FromDegrees(30), Angle.FromDegrees(90)));
        IPolygonConstruction polygon = F.NewPolygon();
        polygon.AddPoint(new DPoint3d(0, 0, 0));
        polygon.AddPoint(new DPoint3d(0.1, 0, 0));
        polygon.AddPoint(new DPoint3d(0, 0.3, 0));
        group.AddMember(polygon);

        IGroup copy = FromXml(ToXml(group)) as IGroup;

        Assert.NotNull(copy);
        IGeometry[] members = copy.Members().ToArray();
        Assert.Equal(3, members.Length);
        DPoint3d start, end;
        ((ILineSegment)members[0]).GetLineSegment(out start, out end);
        AssertPoint(1, 2, 3, start);
        AssertPoint(4, 5, 6, end);
        IPlacement placement; double radius; Angle startAngle, sweep;
        ICircularArc arc = (ICircularArc)members[1];
        arc.GetCircularArc(out placement, out radius, out startAngle, out sweep);
        Assert.Equal(2.5, radius, 12);
        Assert.Equal(30.0, startAngle.Degrees, 9);
        Assert.Equal(90.0, sweep.Degrees, 9);
        AssertPoint(1 + 2.5 * System.Math.Cos(System.Math.PI / 2), 1 + 2.5, 0, arc.PointAtFraction(2.0 / 3.0));
        Assert.Equal(new[] { 0.0, 0.1, 0.0 }, ((IPolygon)members[2]).Points().Select(p => p.x).ToArray());
    }

    [Fact]
    public void BinaryRoundTripRebuildsGeometry()
    {
        ILineStringConstruction lineString = F.NewLineString();
        lineString.AddPoint(new DPoint3d(0, 0, 0));
        lineString.AddPoint(new DPoint3d(3, 4, 0));
        lineString.AddPoint(new DPoint3d(3, 4, 12));
        CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();

        ILineString copy = serializer.DeserializeGeometry(serializer.SerializeGeometry(lineString)) as ILineString;

        Assert.NotNull(copy);
        Assert.Equal(3, copy.GetPointCount());
        AssertPoint(3, 4, 12, copy.Points().Last());
        Assert.Equal(17.0, Curve.Length((ILineStringGetIndexedData)copy), 12);
    }

    [Fact]
    public void BinaryRoundTripKeepsTextTagsOfNestedGeometry()
    {
        // 017 tags each geometry with what it stands for; a surface's loop read back without its tag can't be turned back.
        ILineStringConstruction loop = F.NewLineString();
        loop.AddPoint(new DPoint3d(0, 0, 0));
        loop.AddPoint(new DPoint3d(1, 0, 0));
        ((Bentley.Collections.IExtendable)loop).ExtendedDataValueSetter.Add("IsmGeometryType", "IsmPolyline2D");
        IGroupConstruction group = F.NewGroup();
        group.AddMember(loop);
        ((Bentley.Collections.IExtendable)group).ExtendedDataValueSetter.Add("IsmGeometryType", "IsmMultiSurface2D");
        CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();

        IGroup copy = (IGroup)serializer.DeserializeGeometry(serializer.SerializeGeometry(group));

        Assert.Equal("IsmMultiSurface2D", ((Bentley.Collections.IExtendable)copy).ExtendedData["IsmGeometryType"]);
        Assert.Equal("IsmPolyline2D", ((Bentley.Collections.IExtendable)copy.Members().Single()).ExtendedData["IsmGeometryType"]);
    }

    [Fact]
    public void CopyWithTransformMovesAndScalesGeometry()
    {
        DTransform3d transform = new DTransform3d(2, 0, 0, 10, 0, 2, 0, 20, 0, 0, 2, 30);
        ICircularArc arc = F.NewCircularArc(new PlacementZX(new DPoint3d(1, 0, 0)), 3.0, Angle.FromDegrees(0), Angle.FromDegrees(180));

        ICircularArc copy = new CopyWithTransform(transform).Copy(arc) as ICircularArc;

        IPlacement placement; double radius; Angle startAngle, sweep;
        copy.GetCircularArc(out placement, out radius, out startAngle, out sweep);
        Assert.Equal(6.0, radius, 12);
        AssertPoint(18, 20, 30, copy.PointAtFraction(0.0));
        AssertPoint(6, 20, 30, copy.PointAtFraction(1.0));
    }

    [Fact]
    public void CopyWithTransformKeepsNestedTransformsAndScalesSpiralRadii()
    {
        DTransform3d transform = new DTransform3d(2, 0, 0, 10, 0, 2, 0, 20, 0, 0, 2, 30);
        ITransformedGeometryConstruction shifted = F.NewTransformedGeometry();
        shifted.SetTransform(new DTransform3d(1, 0, 0, 1, 0, 1, 0, 0, 0, 0, 1, 0));
        shifted.SetGeometry(F.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(1, 0, 0)));
        ITransitionSpiralConstruction spiral = F.NewTransitionSpiral();
        spiral.SetPlacement(new PlacementZX(DPoint3d.Zero));
        spiral.SetStartRadius(100.0);
        spiral.SetEndRadius(250.0);

        ITransformedGeometry copy = (ITransformedGeometry)new CopyWithTransform(transform).Copy(shifted);
        ITransitionSpiral spiralCopy = (ITransitionSpiral)new CopyWithTransform(transform).Copy(spiral);

        DPoint3d start, end;
        ((ILineSegment)copy.GetGeometry()).GetLineSegment(out start, out end);
        DTransform3d placed = copy.GetTransform();
        start.ProductOf(ref placed, ref start);
        end.ProductOf(ref placed, ref end);
        AssertPoint(12, 20, 30, start);
        AssertPoint(14, 20, 30, end);
        Assert.Equal(200.0, spiralCopy.GetStartRadius(), 12);
        Assert.Equal(500.0, spiralCopy.GetEndRadius(), 12);
    }

    [Fact]
    public void LineSegmentStrokesKeepCollectorListsInStep()
    {
        ILineSegment segment = F.NewLineSegment(new DPoint3d(0, 0, 0), new DPoint3d(3, 4, 0));
        StrokeListCollector withTangents = new StrokeListCollector(false, false, true, false);
        withTangents.Enable("distance");
        StrokeListCollector withParents = new StrokeListCollector(true, true, false, false);

        Curve.Stroke(segment, null, withTangents);
        Curve.Stroke(segment, null, withParents);

        int count = withTangents.Points.Count;
        Assert.Equal(Enumerable.Repeat(3.0, count), withTangents.Tangents.Select(t => t.x));
        Assert.Equal(Enumerable.Range(0, count).Select(i => 5.0 * i / (count - 1)), withTangents.Distances);
        Assert.Equal(Enumerable.Repeat(segment, count), withParents.Parents);
    }

    [Fact]
    public void BsplineDerivativeIsWithRespectToCurveFraction()
    {
        // Order 2 over knots 0, 0.5, 1: the first span runs 1 unit in half the fraction, the second 2 units.
        IBsplineCurveConstruction bspline = F.NewBsplineCurve();
        foreach (double knot in new[] { 0.0, 0.0, 0.5, 1.0, 1.0 })
            bspline.AddKnot(knot);
        foreach (double x in new[] { 0.0, 1.0, 3.0 })
            bspline.AddControlPoint(new DPoint3d(x, 0, 0));
        bspline.SetOrder(2);
        bspline.SetClosed(false);
        IBsplineGetIndexedBezier server = Bspline.GetBezierServer((IBsplineCurveGetIndexedData)bspline);
        DVector3d first, second;

        AssertPoint(0.5, 0, 0, Curve.PointAtFraction(server, 0.25, out first));
        Assert.Equal(2.0, first.x, 12);
        AssertPoint(2.0, 0, 0, Curve.PointAtFraction(server, 0.75, out first, out second));
        Assert.Equal(4.0, first.x, 12);
    }

    [Fact]
    public void SquarePolygonAreaAndPerimeter()
    {
        IPolygonConstruction square = F.NewPolygon();
        foreach (DPoint3d p in new[] { new DPoint3d(1, 1, 0), new DPoint3d(3, 1, 0), new DPoint3d(3, 3, 0), new DPoint3d(1, 3, 0) })
            square.AddPoint(p);
        double area, perimeter;

        Assert.True(Surface.TrySignedAreaXY(square, out area, out perimeter));
        Assert.Equal(4.0, area, 12);
        Assert.Equal(8.0, perimeter, 12);
        Assert.False(Surface.TrySignedAreaXY(F.NewCircularDisk(new PlacementZX(DPoint3d.Zero), 1.0), out area, out perimeter));
    }

    [Theory]
    [InlineData("<LineSegment><startPoint>1,2,3</startPoint><endPoint>4,5")]
    [InlineData("<CircularArc><radius>2.x</radius></CircularArc>")]
    [InlineData("<Teapot><startPoint>1,2,3</startPoint></Teapot>")]
    public void MalformedOrUnknownXmlGivesNull(string xml)
    {
        Assert.Null(FromXml(xml));
    }
}
