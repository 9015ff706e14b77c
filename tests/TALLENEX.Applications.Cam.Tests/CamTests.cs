using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Infragistics.Win.UltraWinToolbars;
using TALLENEX.Applications.Cam;
using TALLENEX.Applications.Cam.BatchProcessing;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.CamDstv;
using Xunit;

namespace TALLENEX.Applications.Cam.Tests
{
    public class CamTests : IDisposable
    {
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "camtests-" + Guid.NewGuid().ToString("N"));

        public CamTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }

        /// <summary>A 500 x 200 x 10 plate with two 22 holes at x 100 and 400, as DSTV.</summary>
        private string WritePlate()
        {
            string file = Path.Combine(mFolder, "plate.nc1");
            File.WriteAllLines(file, new[]
            {
                "ST", "  ORDER1", "  DRW1", "  1", "  P1", "  S275", "  1", "  PL10*200", "  B", "  500.00", "  200.00", "  10.00", "  10.00", "  10.00",
                "  0.00", "  7.85", "  0.10", "  0.00", "  0.00", "  0.00", "  0.00",
                "BO", "  v    100.00s    100.00     22.00", "  v    400.00s    100.00     22.00", "EN"
            });
            return file;
        }

        private static List<string> ContourLines(string dstvFile)
        {
            return File.ReadAllLines(dstvFile).SkipWhile(l => l != "AK").Skip(1).TakeWhile(l => l.StartsWith("  ")).ToList();
        }

        [Fact]
        public void CopeFromLibrary_NotchesThePlateOutline()
        {
            PieceView pieceView = PieceView.LoadCamFile(WritePlate(), false, false);

            pieceView.Cope.ApplyPatternWithDefaults(CopeLibrary.IDNotchSquareWebFrontTop_B, CopeSide.Left);
            pieceView.Cope.ApplyToProfileView();
            string output = Path.Combine(mFolder, "coped.nc1");
            pieceView.SavePieceAsDstv(output, ParDstv.NotchVersion.Cs6);

            // The rectangle's five outline points gain a square notch with a rounded corner at the
            // left end: one point has an arc radius.
            List<string> contour = ContourLines(output);
            Assert.True(contour.Count > 5);
            Assert.Contains(contour, l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[3] != "0.00");
        }

        [Fact]
        public void DstvPlate_HolesOnFaceVAreOnTheWebFrontAndWrittenBackOnV()
        {
            PieceView pieceView = PieceView.LoadCamFile(WritePlate(), false, false);
            string output = Path.Combine(mFolder, "saved.nc1");
            pieceView.SavePieceAsDstv(output, ParDstv.NotchVersion.Cs6);

            Assert.All(pieceView.Holes, h => Assert.Equal(FaceType.WebFront, h.Face));
            Assert.Equal(2, File.ReadAllLines(output).SkipWhile(l => l != "BO").Skip(1).TakeWhile(l => l.StartsWith("  ")).Count(l => l.StartsWith("  v ")));
        }

        [Fact]
        public void Batch_ConvertsDstvToCam()
        {
            string input = WritePlate();
            string outFolder = Directory.CreateDirectory(Path.Combine(mFolder, "out")).FullName;
            BatchProcessor processor = new BatchProcessor { OutputFileType = BatchProcessor.FileOutputType.CAM, OutputPath = outFolder };

            processor.ProcessFiles(new List<string> { input }, new List<string> { null });

            PieceView converted = PieceView.LoadCamFile(Path.Combine(outFolder, "plate.cam"), false, false);
            Assert.NotNull(converted);
            Assert.Equal(new[] { 100.0, 400.0 }, converted.Holes.Select(h => Math.Round(h.Position.X)).OrderBy(x => x));
        }

        [Fact]
        public void CommandLineBatch_ExtendLeftLengthensThePiece()
        {
            string outFolder = Directory.CreateDirectory(Path.Combine(mFolder, "out")).FullName;
            List<string> arguments = new List<string> { "in=" + WritePlate(), "outtype=.nc1", "outpath=" + outFolder, "select=dimensions", "action=extendleft", "length=100" };
            using (CamForm form = new CamForm(null, new List<List<string>> { arguments }))
            {
                typeof(CamForm).GetMethod("RunCommandLineBatchProcessors", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            }

            // The piece length is the tenth line of the ST block.
            Assert.Equal("  600.00", File.ReadAllLines(Path.Combine(outFolder, "plate.nc1"))[9]);
        }

        [Fact]
        public void Batch_RefusesAFileOfTheWrongFormat()
        {
            string bad = Path.Combine(mFolder, "bad.nc1");
            File.WriteAllText(bad, "not a DSTV file\n");
            BatchProcessor processor = new BatchProcessor { OutputFileType = BatchProcessor.FileOutputType.CAM };
            List<MessageLoggedEventArgs> log = new List<MessageLoggedEventArgs>();
            processor.MessageLogged += (sender, e) => log.Add(e);

            processor.ProcessFiles(new List<string> { bad }, new List<string> { null });

            Assert.Contains(log, m => m.LogLevel == BatchProcessor.LogLevel.Error && m.Message.Contains(bad));
            Assert.False(File.Exists(Path.ChangeExtension(bad, ".cam")));
        }

        [Fact]
        public void Batch_OutputTypeErrors()
        {
            List<string> names;
            List<BatchProcessor.FileOutputType> types;

            BatchProcessor unset = new BatchProcessor { OutputFileType = BatchProcessor.FileOutputType.Invalid };
            Exception notSet = Assert.ThrowsAny<Exception>(() => unset.ResolveOutputFiles(new[] { "a.nc1" }, out names, out types));
            Assert.Contains("has not been set", notSet.Message);

            BatchProcessor match = new BatchProcessor { OutputFileType = BatchProcessor.FileOutputType.MatchInputFile };
            Exception unknown = Assert.ThrowsAny<Exception>(() => match.ResolveOutputFiles(new[] { "a.txt" }, out names, out types));
            Assert.Contains("Cannot match file format", unknown.Message);
        }

        [Fact]
        public void WithoutLicenceKey_OnlyTheLimitedToolsAreEnabled()
        {
            using (CamForm form = new CamForm(null, null))
            {
                UltraToolbarsManager toolbars = (UltraToolbarsManager)typeof(TALLENEX.Shared.Controls.Forms.BaseRibbonForm)
                    .GetField("mToolbarsManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

                Assert.True(form.LimitedVersion);
                Assert.True(toolbars.Tools["Pan"].SharedProps.Enabled);
                Assert.True(toolbars.Tools["LoadFile"].SharedProps.Enabled);
                Assert.False(toolbars.Tools["MoveTool"].SharedProps.Enabled);
                Assert.False(toolbars.Tools["CopeEdit"].SharedProps.Enabled);
            }
        }
    }
}
