using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AC.DSTV;
using ObteVel;
using ObteVel.CoordinateSystem;
using ObteVel.EntityClasses;
using ObteVel.Enums;
using ObteVel.Interfaces;
using ObteVel.Tools;
using Xunit;

namespace ObteVel.Tests
{
    public class ObteVelTests
    {
        // A 500 x 300 plate with two 22 mm holes, a mark text and a scribe line running off both
        // long edges.
        internal const string PlateDstv = @"ST
** plate with two holes
  C100
  D12
  P1
  P1-1
  S275
  2
  PL10*300
  B
    500.00
    300.00
     10.00
     10.00
     10.00
      0.00
     23.55
      0.80
      0.00
      0.00
      0.00
      0.00
BO
  v    100.00u    150.00     22.00
  v    400.00u    150.00     22.00
AK
  v      0.00u      0.00      0.00
  v    500.00       0.00      0.00
  v    500.00     300.00      0.00
  v      0.00     300.00      0.00
  v      0.00       0.00      0.00
KO
  v    250.00u    -20.00      0.00
  v    250.00     320.00      0.00
SI
  v    250.00u     50.00      0.00     10 P1-1
EN
";

        // The fixed machine set-up, with a 22 mm drill and a scribing tool on the web.
        private class WebToolsMachine : IMachineParameters
        {
            private readonly MachineParameters machine = new MachineParameters();

            public ToolSet GetWebToolSet()
            {
                ToolSet tools = machine.GetWebToolSet();
                tools.Drills.Add("TS22", 22);
                tools.ScribingTool = new ScribingTool { ToolCode = "SC1", Diameter = 10, Depth = 1 };
                return tools;
            }

            public ToolSet GetTopFlangeToolSet() { return machine.GetTopFlangeToolSet(); }
            public ToolSet GetBottomFlangeToolSet() { return machine.GetBottomFlangeToolSet(); }
            public ToolSet GetRearWebToolSet() { return machine.GetRearWebToolSet(); }
            public StationaryVice GetStationaryVicePosition() { return machine.GetStationaryVicePosition(); }
            public List<OffLoadCode> OffLoadCodes() { return machine.OffLoadCodes(); }
        }

        // A machine with drills on the flanges only: it has no tool set for the web.
        private class NoWebToolsMachine : IMachineParameters
        {
            private readonly MachineParameters machine = new MachineParameters();

            public ToolSet GetWebToolSet() { return null; }
            public ToolSet GetTopFlangeToolSet() { return machine.GetTopFlangeToolSet(); }
            public ToolSet GetBottomFlangeToolSet() { return machine.GetBottomFlangeToolSet(); }
            public ToolSet GetRearWebToolSet() { return machine.GetRearWebToolSet(); }
            public StationaryVice GetStationaryVicePosition() { return machine.GetStationaryVicePosition(); }
            public List<OffLoadCode> OffLoadCodes() { return machine.OffLoadCodes(); }
        }

        private static string TempFile(string name, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "ObteVel.Tests." + name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void PieceFromDstvFileGivesMachineAndMacroLines()
        {
            DstvData data = DstvData.Load(TempFile("plate.nc", PlateDstv));
            FenicePiece piece = new MapDstvPieceToFenicePiece(data, "C100", "P1", new WebToolsMachine()).Map();
            var macro = new FeniceMacro { _MacroName = "NDI01" };
            macro._NumericParameters.Add("A", 50);
            macro._NumericParameters.Add("B", 8);
            piece.Macros.Add(macro);

            var stream = new MemoryStream();
            using (var writer = new StreamWriter(stream, Encoding.ASCII))
            {
                piece.Write(writer, 2);
            }

            string[] lines = Encoding.ASCII.GetString(stream.ToArray()).Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.None);
            Assert.Equal("[HEAD]   C:C100 D:P1 N:P1 ", lines[0]);
            Assert.Equal("M:S275 CP:P P:PL10*300 ", lines[1]);
            Assert.Equal("LP500.00 SA300.00 TA10.00 RAI0.00 RAF0.00 RBI0.00 RBF0.00 ", lines[2]);
            Assert.Equal("QI2 ", lines[3]);
            Assert.Equal(new[] { "[HOL]   TS22   DC22.00 X100.00 Y150.00", "[HOL]   TS22   DC22.00 X400.00 Y150.00" }, lines.Where(l => l.StartsWith("[HOL]")));
            Assert.Equal(5, lines.Count(l => l.StartsWith("[SHAPE]")));
            // The scribe line is trimmed 5 mm inside the plate's long edges.
            Assert.Contains("[LEAD]   SC1 DC  X250.00 Y5.00 DN10  EC-1", lines);
            Assert.Contains("[CUT]   DC X250.00 Y295.00", lines);
            Assert.Equal("MAC:NDI01 A50.00 B8.00", lines.First(l => l.StartsWith("MAC:")));
            Assert.Equal("P1-1", piece.Mark.Mark);
        }

        [Fact]
        public void FaceWithoutToolSetIsLeftUnworkedAndTheRestOfThePieceIsMapped()
        {
            DstvData data = DstvData.Load(TempFile("plate-no-web-tools.nc", PlateDstv));
            FenicePiece piece = new MapDstvPieceToFenicePiece(data, "C100", "P1", new NoWebToolsMachine()).Map();

            Assert.Empty(piece.HoleList);
            Assert.Empty(piece.ScribeData.Single().ScribePoints);
            Assert.Equal("P1-1", piece.Mark.Mark);
        }

        // The plate's right end is a half circle of radius 150 from (500, 0) up to (500, 300): the point added on it lies
        // on the arc, at its far right.
        [Fact]
        public void HalfCircleOfAPlateOutlineGetsItsMiddlePointOnTheArc()
        {
            DstvData data = DstvData.Load(TempFile("plate-round-end.nc", PlateDstv.Replace("  v    500.00       0.00      0.00", "  v    500.00       0.00    150.00")));
            FenicePiece piece = new MapDstvPieceToFenicePiece(data, "C100", "P1", new WebToolsMachine()).Map();

            var mid = piece.ShapePointList.ShapePoints[2];
            Assert.Equal(650, mid.X, 6);
            Assert.Equal(150, mid.Y, 6);
        }

        // A UB's Left and Right faces are its flanges: a scribe keeps the edge limit from both edges of the flange width.
        [Fact]
        public void UBFlangeScribesSpanTheFlangeWidthLessTheEdgeLimits()
        {
            IFeniceCoordinateSystem ub = FactoryShapeChoice.GetShapeObject(new DstvHeader { Shape = DstvUtility.Shape.UB, ProfileHeight = 300, FlangeWidth = 150 });

            Assert.Equal(5, ub.ScribeBottomLimit(TALLENEX.StruCam.Face.Left, 10, 5));
            Assert.Equal(145, ub.ScribeTopLimit(TALLENEX.StruCam.Face.Left, 10, 5));
            Assert.Equal(145, ub.ScribeTopLimit(TALLENEX.StruCam.Face.Right, 10, 5));
        }

        [Fact]
        public void ParFileValidationRejectsAParFileTheSchemaDoesNotAllow()
        {
            string schema = TempFile("par.xsd", @"<xs:schema xmlns:xs=""http://www.w3.org/2001/XMLSchema"">
  <xs:element name=""Machine"">
    <xs:complexType><xs:sequence><xs:element name=""ToolWidth"" type=""xs:double"" /></xs:sequence></xs:complexType>
  </xs:element>
</xs:schema>");
            string good = TempFile("good.par", "<Machine><ToolWidth>50</ToolWidth></Machine>");
            string bad = TempFile("bad.par", "<Machine><ToolWidth>wide</ToolWidth></Machine>");

            Assert.True(new ParFileValidation(schema, good).IsValid());
            Assert.False(new ParFileValidation(schema, bad).IsValid());
        }
    }
}
