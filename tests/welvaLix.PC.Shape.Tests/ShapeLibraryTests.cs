using System;
using System.IO;
using welvaLix.PC.Shape.ShapeCompare;
using welvaLix.PC.Shape.ShapeData;
using Xunit;

namespace welvaLix.PC.Shape.Tests
{
    public class ShapeLibraryTests : IDisposable
    {
        // A shape library with one standard shape: "L1", two straight legs at a right angle,
        // A along X and B along Y, B as long as A, in the plain ShapeDS form the loader reads.
        private const string ShapeLibrary = @"<?xml version=""1.0"" standalone=""yes""?>
<ShapeDS xmlns=""http://tempuri.org/ShapeDS.xsd"">
  <tasShapeName>
    <ShpNameKey>1</ShpNameKey><ShpNameID>L1</ShpNameID><BldgCodeKey>1</BldgCodeKey><CompanyID /><JobKey>-1</JobKey>
    <ShpTypeID>S</ShpTypeID><FieldMsg /><ShopMsg /><ShpDesc>L bar</ShpDesc><Generic>1</Generic><Vary>0</Vary><HvyOrLgt>H</HvyOrLgt>
    <GridScale>36</GridScale><Created>2020-01-01T00:00:00</Created><CreatedBy>t</CreatedBy><Modified>2020-01-01T00:00:00</Modified>
    <ModifiedBy>t</ModifiedBy><PrtAddlTags>0</PrtAddlTags>
  </tasShapeName>
  <tasShapeHome><ShpNameKey>1</ShpNameKey><X>150</X><Y>150</Y><Z>150</Z></tasShapeHome>
  <tasShapeComp><ShpNameKey>1</ShpNameKey><ElemType>B</ElemType><Base>Z</Base><LegName>A</LegName><DwgArcAngle>0</DwgArcAngle><DwgArcRadius>0</DwgArcRadius><ArcDirection>2</ArcDirection></tasShapeComp>
  <tasShapeComp><ShpNameKey>1</ShpNameKey><ElemType>B</ElemType><Base>Ae</Base><LegName>B</LegName><DwgArcAngle>0</DwgArcAngle><DwgArcRadius>0</DwgArcRadius><ArcDirection>3</ArcDirection></tasShapeComp>
  <tasShapeEq><ShpNameKey>1</ShpNameKey><LegName>B</LegName><RuleNum>1</RuleNum><ErrorLevel>Error</ErrorLevel><Equation>Dim[A]</Equation></tasShapeEq>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>A</LegName><CoordType>Stt</CoordType><X>0</X><Y>0</Y><Z>0</Z></tasShapeCoord>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>A</LegName><CoordType>End</CoordType><X>100</X><Y>0</Y><Z>0</Z></tasShapeCoord>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>B</LegName><CoordType>Stt</CoordType><X>100</X><Y>0</Y><Z>0</Z></tasShapeCoord>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>B</LegName><CoordType>End</CoordType><X>100</X><Y>50</Y><Z>0</Z></tasShapeCoord>
</ShapeDS>";

        // Bar sizes of the building code: one metric bar, 16 mm.
        private const string RebarCodes = @"<?xml version=""1.0""?>
<rebarcode Name=""Test"" SizeCode=""M"" SizeSystem=""Metric"" UnitSystem=""Metric"" MassSystem=""Metric"">
  <gradeinfo Name=""400"" Description=""Grade 400"" Strength=""400"" />
  <coatinginfo Name=""Black"" Description=""Uncoated"" />
  <rebarinfo Designation=""16M"" Size=""16"" SurfaceType=""Ribbed"" Grade=""400"" Coating=""Black"">
    <bendinfo MainBar=""1"" Radius=""48"" L1=""200"" L2=""150"" L3=""100"" L4=""150"" />
  </rebarinfo>
</rebarcode>";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "shapetests" + Guid.NewGuid().ToString("N"));

        public ShapeLibraryTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        /// <summary>The library read from its plain XML, with the bar sizes file written beside it.</summary>
        private ShapeDataNameCollection ReadLibrary(out string codes)
        {
            string plain = Path.Combine(m_Dir, "shapes.xml");
            codes = Path.Combine(m_Dir, "rebarcodes.xml");
            File.WriteAllText(plain, ShapeLibrary);
            File.WriteAllText(codes, RebarCodes);
            ShapeDataNameCollection shapes = null;
            new ShapeDataLoader().LoadCollectionFromXML2(plain, ref shapes, false);
            return shapes;
        }

        [Fact]
        public void LibraryIsCopiedIntoAnArrayOfItsShapes()
        {
            ShapeDataNameCollection shapes = ReadLibrary(out _);
            var copy = new ShapeDataName[2];

            shapes.CopyTo(copy, 1);

            Assert.Equal("L1", copy[1].ShpNameID);
        }

        /// <summary>Writes the library encrypted, as the program ships it, and loads it into a finder.</summary>
        private ShapeFinder LoadFinder()
        {
            string library = Path.Combine(m_Dir, "shapes.dat");
            ShapeDataNameCollection shapes = ReadLibrary(out string codes);
            new ShapeDataLoader().SaveCollectionToXML(library, ref shapes);
            Assert.DoesNotContain("tasShapeName", File.ReadAllText(library));

            var finder = new ShapeFinder();
            finder.LoadShapesFromXML(library, codes);
            Assert.True(finder.ShapesLoaded());
            return finder;
        }

        [Fact]
        public void PendingUpdateIsMergedIntoALibraryThatIsNotAnRsfFile()
        {
            string library = Path.Combine(m_Dir, "shapes.dat");
            ShapeDataNameCollection shapes = ReadLibrary(out string codes);
            new ShapeDataLoader().SaveCollectionToXML(library, ref shapes);
            new ShapeDataLoader().SaveCollectionToXML(library + ".upd", ref shapes);

            var finder = new ShapeFinder();
            finder.LoadShapesFromXML(library, codes);

            Assert.True(finder.ShapesLoaded());
            Assert.False(File.Exists(library + ".upd"));
            Assert.Single(Directory.GetFiles(m_Dir, "shapes.bak_*"));
        }

        private static RebarShapeVertexCollection Bar(params double[] xy)
        {
            var verts = new RebarShapeVertexCollection();
            for (int i = 0; i < xy.Length; i += 2)
            {
                var v = new RebarShapeVertex();
                v.Position.X = xy[i];
                v.Position.Y = xy[i + 1];
                v.PinSz = i > 0 && i < xy.Length - 2 ? 96 : 0;
                if (i + 3 < xy.Length)
                    v.Length = Math.Sqrt(Math.Pow(xy[i + 2] - xy[i], 2) + Math.Pow(xy[i + 3] - xy[i + 1], 2));
                verts.Add(v);
            }
            return verts;
        }

        [Fact]
        public void LoadedLibraryMatchesLegsOfAnLBar()
        {
            ShapeFinder finder = LoadFinder();

            ShapeMatchResults result = finder.PcFindMatchingShape("S", "", "", 16, "M", Bar(0, 0, 1000, 0, 1000, 1000));

            Assert.Equal(ShapeMatchResults.Success, result);
            Assert.Equal("L1", finder.MatchShpNameID);
            // The same geometry with unequal legs breaks the shape's rule B = A.
            Assert.Equal(ShapeMatchResults.MatchesFoundButRulesViolated, finder.PcFindMatchingShape("S", "", "", 16, "M", Bar(0, 0, 1000, 0, 1000, 500)));
            // A U-shaped bar has no shape in the library.
            Assert.Equal(ShapeMatchResults.NoMatchFound, finder.PcFindMatchingShape("S", "", "", 16, "M", Bar(0, 0, 1000, 0, 1000, 500, 0, 500)));
        }

        /// <summary>An L1 shape from the library with leg A keyed in as 1000 and leg B as given.</summary>
        private Shape ValidateL1(string keyInB)
        {
            ShapeDataNameCollection shapes = ReadLibrary(out string codes);
            var barSizes = new welvaLix.PC.Common.BarSize.Collections.BarSizeCollection();
            new ShapeDataLoader().LoadPCRebarInfoFromXML2(codes, ref barSizes);

            var shape = new Shape();
            shapes.get_Item(0).CopyToHeavyShape(shape);
            shape.Components[0].Length = 1000;
            shape.Components[0].KeyIn = "1000";
            shape.Components[1].KeyIn = keyInB;
            shape.Components[1].Length = keyInB == "+" ? 0 : int.Parse(keyInB);
            shape.PCValidateLegs("R", barSizes[0].BarSzKey, -1, -1, "M", "M", "T", 0, 1, -1, 0, 96, barSizes, true);
            return shape;
        }

        [Fact]
        public void ValidateLegsWorksOutAPlusLegFromTheRule()
        {
            Shape shape = ValidateL1("+");

            Assert.Null(shape.ShpException);
            Assert.Equal(1000, shape.Components[1].Length);
        }

        [Fact]
        public void ValidateLegsRejectsALegThatBreaksTheRule()
        {
            Shape shape = ValidateL1("500");

            Assert.NotNull(shape.ShpException);
            Assert.Contains("The B leg dimension you entered is too long/short", shape.ShpException.ExcepMsg);
        }

        [Fact]
        public void ShapeBitmapIsWrittenForALibraryShapeOnly()
        {
            ShapeFinder finder = LoadFinder();
            string bmp = Path.Combine(m_Dir, "l1.bmp");

            finder.GetShapeBitmap(1, "L1", "A,B", "1000,1000", 200, 150, bmp, (int)welvaLix.PC.Shape.Graphics.DrawModeTypes.FullPictureLegNamesRefined, "M", 16, 96, 3);
            using (var image = new System.Drawing.Bitmap(bmp))
                Assert.Equal(new System.Drawing.Size(200, 150), image.Size);

            // A shape key the library lacks removes the old picture and writes none.
            finder.GetShapeBitmap(7, "X9", "A,B", "1000,1000", 200, 150, bmp, 2, "M", 16, 96, 3);
            Assert.False(File.Exists(bmp));
        }
    }
}
