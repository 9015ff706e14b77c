using System;
using System.Diagnostics;
using System.IO;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.GeometryNET.Common;
using Xunit;
using Point = Bentley.GeometryNET.DPoint3d;

namespace BentleyICMParserTests
{
    /// <summary>
    /// The ICM tool's console start run as a program: `dump` on a design file made through the platform's own calls,
    /// holding elements with instances of the civil schema, and the start's refusals.
    /// </summary>
    public class DumpTests : IDisposable
    {
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "icm-" + Guid.NewGuid().ToString("N"));
        static readonly string Exe = typeof(handler.DumpHandler).Assembly.Location;

        public DumpTests() { Directory.CreateDirectory(m_folder); }
        public void Dispose() { Directory.Delete(m_folder, true); }

        // Runs the tool as its own process (it reads its schema beside itself) in the temporary folder; gives its output.
        static string Run(string folder, int exitCode, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args))
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder };
            using (Process p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(exitCode, p.ExitCode);
                return output;
            }
        }

        // Creates a design file whose default model holds a line per name; each line carries an Alignment of the civil schema.
        string MakeDesignFile(string name, params string[] alignments)
        {
            IECSchema civil;
            using (FileStream stream = File.OpenRead(Path.Combine(Path.GetDirectoryName(Exe), "Civil.01.01.ecschema.xml")))
            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(stream))
                civil = reader.Deserialize();
            string path = Path.Combine(m_folder, name);
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile(out status, path, null, -101, "civil", DgnDocument.CreateOption.Fail);
            using (DgnFileOwner owner = DgnFile.Create(document, DgnFileOpenMode.ReadWrite))
            {
                StatusInt forWrite;
                Assert.Equal(DgnFileStatus.Success, owner.DgnFile.LoadDgnFile(out forWrite));
                StatusInt modelStatus;
                DgnModel model = owner.DgnFile.LoadRootModelById(out modelStatus, owner.DgnFile.DefaultModelId, true, false, false);
                double x = 0;
                foreach (string alignment in alignments)
                {
                    Element line = DgnCommonGeometry.IGeometryToElement(model, new LineSegment(new Point(x, 0, 0), new Point(x + 100, 0, 0)));
                    Assert.Equal(StatusInt.Success, line.AddToModel());
                    IECInstance instance = civil["Alignment"].CreateInstance();
                    instance["Name"].StringValue = alignment;
                    instance["FeatureName"].StringValue = "Hal";
                    Assert.NotNull(DgnECManager.Manager.ObtainInstanceEnabler(owner.DgnFile, civil["Alignment"]).CreateInstanceOnElement(line, instance, false));
                    x += 100;
                }
                Assert.Equal(StatusInt.Success, owner.DgnFile.ProcessChanges(DgnSaveReason.FileSave));
            }
            return path;
        }

        [Fact]
        public void Dump_WritesTheFilesCivilInstancesAsXml()
        {
            string dgn = MakeDesignFile("road.dgn", "Main Street", "Ring Road");
            string output = Run(m_folder, 0, "dump", "-i=" + dgn);
            // With no -o the output is the input's name with .dump.
            Assert.True(File.Exists(Path.Combine(m_folder, "road.dump")), output);
            string xml = File.ReadAllText(Path.Combine(m_folder, "road.dump"));
            Assert.Contains("Main Street", xml);
            Assert.Contains("Ring Road", xml);
            Assert.Contains("Alignment", xml);
        }

        [Theory]
        [InlineData("frob", "error: invalid action 'frob'", 0)]
        [InlineData("dump -x", "error: unrecognized argument '-x'", 0)]
        [InlineData("dump", "error: the argument -i is required", 0)]
        [InlineData("dump -i=missing.dgn", "File 'missing.dgn' doesn't exist", 1)]
        public void TheStartRefusesWhatItCannotRun(string args, string message, int exitCode)
        {
            Assert.Contains(message, Run(m_folder, exitCode, args));
            Assert.Empty(Directory.GetFiles(m_folder));
        }
    }
}
