using System;
using System.IO;
using welvaLix.PC.Shape.ShapeData;
using Xunit;

namespace welvaLix.PC.Shape.Tests
{
    public class LegRuleTests : IDisposable
    {
        // "L1": leg A along X, leg B along Y, at a right angle; leg B carries the rule given.
        private static string Library(string ruleB) => @"<?xml version=""1.0"" standalone=""yes""?>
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
  <tasShapeEq><ShpNameKey>1</ShpNameKey><LegName>B</LegName><RuleNum>1</RuleNum><ErrorLevel>Error</ErrorLevel><Equation>" + ruleB + @"</Equation></tasShapeEq>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>A</LegName><CoordType>Stt</CoordType><X>0</X><Y>0</Y><Z>0</Z></tasShapeCoord>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>A</LegName><CoordType>End</CoordType><X>100</X><Y>0</Y><Z>0</Z></tasShapeCoord>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>B</LegName><CoordType>Stt</CoordType><X>100</X><Y>0</Y><Z>0</Z></tasShapeCoord>
  <tasShapeCoord><ShpNameKey>1</ShpNameKey><LegName>B</LegName><CoordType>End</CoordType><X>100</X><Y>50</Y><Z>0</Z></tasShapeCoord>
</ShapeDS>";

        private const string RebarCodes = @"<?xml version=""1.0""?>
<rebarcode Name=""Test"" SizeCode=""M"" SizeSystem=""Metric"" UnitSystem=""Metric"" MassSystem=""Metric"">
  <gradeinfo Name=""400"" Description=""Grade 400"" Strength=""400"" />
  <coatinginfo Name=""Black"" Description=""Uncoated"" />
  <rebarinfo Designation=""16M"" Size=""16"" SurfaceType=""Ribbed"" Grade=""400"" Coating=""Black"">
    <bendinfo MainBar=""1"" Radius=""48"" L1=""200"" L2=""150"" L3=""100"" L4=""150"" />
  </rebarinfo>
</rebarcode>";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "legruletests" + Guid.NewGuid().ToString("N"));

        public LegRuleTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        /// <summary>L1 with the rule on leg B, leg A keyed in as 1000 and leg B as given, after final validation or an interim one.</summary>
        private Shape Validate(string ruleB, string keyInB, bool final = true)
        {
            string plain = Path.Combine(m_Dir, "shapes.xml");
            string codes = Path.Combine(m_Dir, "rebarcodes.xml");
            File.WriteAllText(plain, Library(ruleB));
            File.WriteAllText(codes, RebarCodes);
            ShapeDataNameCollection shapes = null;
            new ShapeDataLoader().LoadCollectionFromXML2(plain, ref shapes, false);
            var barSizes = new welvaLix.PC.Common.BarSize.Collections.BarSizeCollection();
            new ShapeDataLoader().LoadPCRebarInfoFromXML2(codes, ref barSizes);

            var shape = new Shape();
            shapes.get_Item(0).CopyToHeavyShape(shape);
            shape.Components[0].Length = 1000;
            shape.Components[0].KeyIn = "1000";
            shape.Components[1].KeyIn = keyInB;
            shape.Components[1].Length = keyInB == "+" ? 0 : int.Parse(keyInB);
            shape.PCValidateLegs("R", barSizes[0].BarSzKey, -1, -1, "M", "M", "T", 0, 1, -1, 0, 96, barSizes, final);
            return shape;
        }

        [Fact]
        public void AngleRuleAgainstTheFirstLegIsChecked()
        {
            // The legs meet at 90 degrees.
            Assert.Null(Validate("MinAngle(Dim[A],45)", "1000").ShpException);
            Assert.Contains("must be greater than or equal to 135 degrees", Validate("MinAngle(Dim[A],135)", "1000").ShpException.ExcepMsg);
            // An interim validation measures the angle on the same legs and works out a plus leg B = A.
            Assert.Equal(1000, Validate("If(MinAngle(Dim[A],45))Then(Dim[A])Else(Dim[A])EndIf", "+", false).Components[1].Length);
        }

        [Fact]
        public void ConditionalRuleOnALegWorksOutAPlusLeg()
        {
            Shape shape = Validate("If(Dim[A])Then(Dim[A]*2)Else(Dim[A])EndIf", "+");

            Assert.Null(shape.ShpException);
            Assert.Equal(2000, shape.Components[1].Length);
            // Only the leg the rule filled in is marked calculated, not the keyed-in one.
            Assert.True(shape.Components[1].Calculated);
            Assert.False(shape.Components[0].Calculated);
        }
    }
}
