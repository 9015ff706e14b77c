using System;
using System.IO;
using TALLENEX.StruCam;
using TALLENEX.StruCam.IO;
using Xunit;

namespace TALLENEX.StruCam.Tests
{
    public class StruCamTests
    {
        // A version 3.2 cam file of a 500 x 200 x 10 plate: header, one user attribute, a
        // rectangular web contour and two 22 mm holes measured from the top edge.
        private static readonly string[] PlateCam =
        {
            "StruCAD Contract : C100 Mark : P1 Revision : A Date : 17/07/2014 Version : 3.2 Type : FI",
            "Model TEST", "Units MM",
            "Feed", "1",
            "Quantity", "2",
            "StockSize", "PL10",
            "Grade", "S275",
            "Shape", "PLT",
            "Section", "200 0 0 10 0",
            "Weight Area", "7.85 0.1",
            "Length", "500",
            "WebMitreA", "0",
            "WebMitreB", "0",
            "FlangeMitres", "0 0",
            "User", "1", "PHASE1",
            "*Contour", "4", "Face", "F",
            "0 0", "500 0", "500 200", "0 200",
            "2",
            "X-ABS Face Y Ref Dia Tool Code",
            "400 F 150 t 22 d R+",
            "100 F 50 t 22 d R+",
        };

        private static string WriteFile(string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cam");
            File.WriteAllLines(path, lines);
            return path;
        }

        private static Piece ReadPiece(string[] lines, out bool processed)
        {
            string path = WriteFile(lines);
            try
            {
                CamFileStruCad reader = new CamFileStruCad();
                Assert.True(reader.Load(path));
                Piece piece = new Piece();
                processed = reader.Process(piece);
                return piece;
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CamFileGivesPieceWithHolesAndContour()
        {
            Piece piece = ReadPiece(PlateCam, out bool processed);

            Assert.True(processed);
            Assert.Equal("C100", piece.Contract);
            Assert.Equal("P1", piece.Mark);
            Assert.Equal(32, piece.Version);
            Assert.False(piece.Member);
            Assert.Equal(2, piece.Quantity);
            Assert.Equal("PHASE1", piece.Phase);
            Assert.Equal(500, piece.Length);
            Assert.True(piece.IsAPlate());
            Assert.Equal(200, piece.Section.Depth);
            Assert.Equal(10, piece.Section.WebThickness);

            // Sorted by X; web Y from the top edge is measured from the other edge of the face.
            Assert.Equal(2, piece.HoleList.Count);
            Hole first = piece.HoleList[0];
            Assert.Equal(100, first.X);
            Assert.Equal(150, first.Y);
            Assert.Equal(22, first.Diameter);
            Assert.Equal(Face.Web, first.Face);
            Assert.Equal(ToolType.Regular, first.ToolType);
            Assert.Equal(ProfileDirection.Positive, first.HoleDirection);
            Assert.Equal(400, piece.HoleList[1].X);
            Assert.Equal(50, piece.HoleList[1].Y);

            Profile contour = Assert.Single(piece.Profiles);
            Assert.Equal(Face.Web, contour.Face);
            Assert.Equal(4, contour.ProfilePoints.Count);
            Assert.Equal(Profile.WindingOrder.AntiClockwise, contour.ContourDirection);
        }

        [Fact]
        public void ContourOfPieceBecomesClosedCurveOfLines()
        {
            Piece piece = ReadPiece(PlateCam, out bool processed);
            Assert.True(processed);

            CompositeCurve curve = piece.Profiles[0].ProfileToCompositeCurve();

            Assert.Equal(4, curve.CurveList.Count);
            Assert.All(curve.CurveList, c => Assert.IsType<Line>(c));
            Assert.True(curve.IsClosed());
        }

        [Fact]
        public void MalformedCamFileIsRefused()
        {
            Assert.False(new CamFileStruCad().Load(Path.Combine(Path.GetTempPath(), "no-such-file.cam")));

            string[] badDiameter = (string[])PlateCam.Clone();
            badDiameter[badDiameter.Length - 1] = "100 F 50 t dia d R+";
            TextWriter error = Console.Error;
            StringWriter captured = new StringWriter();
            Console.SetError(captured);
            try
            {
                ReadPiece(badDiameter, out bool processed);
                Assert.False(processed);
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("Error Processing Cam File", captured.ToString());
        }

        [Fact]
        public void StockSizeCatalogueFindsKnownSectionOnly()
        {
            string path = WriteFile(new[] { "* stock size catalogue", "UB203x133x25 UB 203x133x25", "PL10 FLAT 10" });
            StocksizeCatalog catalogue = new StocksizeCatalog();
            try
            {
                Assert.True(catalogue.Load(path));
            }
            finally
            {
                File.Delete(path);
            }

            Assert.True(catalogue.GetCatalogName("UB203x133x25", out string name));
            Assert.Equal("UB 203x133x25", name);
            Assert.False(catalogue.GetCatalogName("UB999x1x1", out string unknown));
            Assert.Null(unknown);
        }

        [Fact]
        public void ToleranceChecksAndNumberFormats()
        {
            Assert.True(Checks.TolEQ(100.0, 100.009, 0.01));
            Assert.False(Checks.TolEQ(100.0, 100.02, 0.01));
            Assert.False(Checks.TolGT(100.005, 100.0, 0.01));
            Assert.True(Checks.TolGT(100.02, 100.0, 0.01));

            Assert.Equal("   12.35", Format.DblToString(12.3456, 8, ' ', 2));
            Assert.Equal("007", Format.IntToString(7, 3, '0'));
            Assert.Equal("3.375", Format.Dbl16thsToString(3.375));
        }

        [Fact]
        public void CamFileWithoutHoleBlockGivesPieceWithNoHoles()
        {
            string[] noHoles = new string[PlateCam.Length - 4];
            Array.Copy(PlateCam, noHoles, noHoles.Length);

            Piece piece = ReadPiece(noHoles, out bool processed);

            Assert.True(processed);
            Assert.Empty(piece.HoleList);
            Assert.Single(piece.Profiles);
        }

        [Fact]
        public void ImperialPrecisionRoundsMillimetresToSixteenthsOfAnInch()
        {
            // 100 mm is 62.99 sixteenths of an inch, so 63 sixteenths: 100.0125 mm.
            Assert.Equal("100.0125", Format.DblToString(100, 0, ' ', 16));
        }

        [Fact]
        public void IndentedParLineKeepsItsName()
        {
            ParData par = new ParData(string.Empty, '*', '=') { LineEndMarker = true };
            par.ProcessLine("   %UNITS=MM *");

            Assert.Equal("MM", par.GetParameterValue("%UNITS"));
        }

        // A piece whose contour has the given corners and whose shape profile is the same ring
        // closed by repeating its first corner.
        private static Piece PieceWithShapes(params double[] xy)
        {
            Piece piece = new Piece();
            Profile contour = new Profile(piece) { Face = Face.Web };
            for (int i = 0; i <= xy.Length; i += 2)
            {
                int j = i % xy.Length;
                if (i < xy.Length)
                    contour.ProfilePoints.Add(new ProfilePoint(piece, Face.Web, new Pair(xy[j], xy[j + 1])));
                piece.ShapeProfileData.Vertices.Add(new ShapeProfileVertex { X = xy[j], Y = xy[j + 1] });
            }
            piece.Profiles.Add(contour);
            return piece;
        }

        [Fact]
        public void IdenticalChecksTellSameShapesFromDifferentOnes()
        {
            Piece piece = PieceWithShapes(0, 0, 500, 0, 500, 200, 0, 200);
            // The same ring walked the other way round from another corner.
            Piece reversed = PieceWithShapes(500, 200, 500, 0, 0, 0, 0, 200);

            Assert.False(piece.IdenticalSection(PieceWithShapes(0, 0, 600, 0, 600, 300, 0, 300)));
            Assert.True(piece.IdenticalSection(reversed));
            Assert.True(piece.IdenticalProfiles(reversed));
        }

        [Fact]
        public void MarkTextLeavesUserTagWithoutAttribute()
        {
            Piece piece = ReadPiece(PlateCam, out bool processed);

            string text = piece.GetTextFromTextTemplate("%MARK %USER00 %USER05", Path.Combine(Path.GetTempPath(), "no-model"), true);

            Assert.Equal("P1 PHASE1 %USER05", text);
        }
    }
}
