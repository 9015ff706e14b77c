using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET.Common;
using Xunit;
using Point = Bentley.GeometryNET.DPoint3d;

namespace ViewImporterTests
    {
    /// <summary>
    /// The view importer run from its start (Program.Main) on an i-model made through the platform's own calls: a
    /// design file with its default model with pipes carrying EC instances, saved as an i-model, a target design file, and a
    /// view file of one table over the pipes.
    /// </summary>
    public class ViewImporterTests : IDisposable
        {
        private readonly string m_folder = Path.Combine (Path.GetTempPath (), "viewimporter-" + Guid.NewGuid ().ToString ("N"));
        private readonly ECClass m_pipe = new ECClass ("Pipe");

        public ViewImporterTests ()
            {
            Directory.CreateDirectory (m_folder);
            ECSchema schema = new ECSchema ("Plant", 1, 0, "plant");
            m_pipe.Add (new ECProperty ("Tag", ECObjects.StringType));
            m_pipe.Add (new ECProperty ("Length", ECObjects.DoubleType));
            schema.AddClass (m_pipe);
            }

        public void Dispose ()
            {
            Directory.Delete (m_folder, true);
            }

        private string Path_ (string name) { return Path.Combine (m_folder, name); }

        /// <summary>A design file whose default model holds pipes (two unless lengths are given) carrying Pipe instances, saved.</summary>
        private string MakeDesignFile (string name, params double[] lengths)
            {
            string path = Path_ (name);
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile (out status, path, null, -101, "plant", DgnDocument.CreateOption.Fail);
            Assert.Equal (DgnFileStatus.Success, status);
            using (DgnFileOwner owner = DgnFile.Create (document, DgnFileOpenMode.ReadWrite))
                {
                StatusInt forWrite;
                Assert.Equal (DgnFileStatus.Success, owner.DgnFile.LoadDgnFile (out forWrite));
                StatusInt modelStatus;
                DgnModel model = owner.DgnFile.LoadRootModelById (out modelStatus, owner.DgnFile.DefaultModelId, true, false, false);
                foreach (double length in lengths.Length > 0 ? lengths : new[] { 10.0, 8.5 })
                    {
                    Element line = DgnCommonGeometry.IGeometryToElement (model, new LineSegment (new Point (0, 0, 0), new Point (length, 0, 0)));
                    Assert.Equal (StatusInt.Success, line.AddToModel ());
                    IECInstance pipe = m_pipe.CreateInstance ();
                    pipe["Tag"].StringValue = "P-" + length;
                    pipe["Length"].DoubleValue = length;
                    Assert.NotNull (DgnECManager.Manager.ObtainInstanceEnabler (owner.DgnFile, m_pipe).CreateInstanceOnElement (line, pipe, false));
                    }
                Assert.Equal (StatusInt.Success, owner.DgnFile.ProcessChanges (DgnSaveReason.FileSave));
                }
            return path;
            }

        private string WriteView ()
            {
            string path = Path_ ("pipes.xview");
            File.WriteAllText (path, @"<?xml version=""1.0"" encoding=""utf-8""?>
<Transformation>
  <Name>PipeReport</Name>
  <DenormalizationSettings>
    <Name>Pipes</Name>
    <ShowTimeStamps>false</ShowTimeStamps>
    <DenormalizationTree>
      <ClassData>
        <Name>Pipe</Name>
        <Schema>Plant</Schema>
        <Properties><Name>Tag</Name><TargetName>PipeTag</TargetName><Selected>true</Selected></Properties>
        <Properties><Name>Length</Name><TargetName>PipeLength</TargetName><Selected>true</Selected></Properties>
      </ClassData>
    </DenormalizationTree>
  </DenormalizationSettings>
</Transformation>");
            return path;
            }

        /// <summary>Runs the importer's program in a process of its own, as its command line does; its standard output.</summary>
        private static string RunImporter (out int exitCode, params string[] args)
            {
            string exe = Assembly.Load ("Bentley.IModel.ViewImporter").Location;
            ProcessStartInfo start = new ProcessStartInfo ("mono", "\"" + exe + "\" " + string.Join (" ", args.Select (a => "\"" + a + "\"")))
                {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                };
            using (Process process = Process.Start (start))
                {
                string output = process.StandardOutput.ReadToEnd ();
                process.WaitForExit ();
                exitCode = process.ExitCode;
                return output;
                }
            }

        [Fact]
        public void ViewOfAnIModel_IsImportedOntoTheTargetsElements ()
            {
            string imodel = MakeDesignFile ("plant.i.dgn");
            string target = Path_ ("target.dgn");
            File.Copy (imodel, target);
            int exitCode;
            string output = RunImporter (out exitCode, imodel, target, WriteView (), "PipeView");

            Assert.True (0 == exitCode, output);
            Assert.Contains ("Processing table [Pipes]", output);
            Assert.True (output.Contains ("Imported: [2] elements"), output);
            }
        
        [Fact]
        public void ARowWhoseElementTheTargetLacks_IsStoredOnItsOwn ()
            {
            string imodel = MakeDesignFile ("plant.i.dgn", 10.0, 8.5, 7.0);
            string target = MakeDesignFile ("target.dgn");
            int exitCode;
            string output = RunImporter (out exitCode, imodel, target, WriteView (), "PipeView");

            Assert.True (0 == exitCode, output);
            Assert.True (output.Contains ("Imported: [3] elements"), output);
            }

        [Fact]
        public void MissingArguments_AreRefusedWithTheUsage ()
            {
            int exitCode;
            string output = RunImporter (out exitCode, "only.i.dgn", "target.dgn");

            Assert.Equal (1, exitCode);
            Assert.Contains ("Error: Insufficient number of arguments", output);
            Assert.Contains ("ViewImporter.exe <Input iModel File Path> <Target DGN File Path> <View File Path> <Target Schema Name> [<Log File Path>]", output);
            }

        [Fact]
        public void InputChecks_RefuseMissingFilesAndBadSchemaNames ()
            {
            string imodel = Path_ ("plant.i.dgn");
            File.WriteAllText (imodel, "");
            string target = Path_ ("target.dgn");
            File.WriteAllText (target, "");
            string view = WriteView ();
            int exitCode;

            string output = RunImporter (out exitCode, Path_ ("none.i.dgn"), target, view, "PipeView");
            Assert.Equal (1, exitCode);
            Assert.Contains ("Error: Input iModel [" + Path_ ("none.i.dgn") + "] does not exist", output);

            output = RunImporter (out exitCode, imodel, Path_ ("none.dgn"), view, "PipeView");
            Assert.Equal (1, exitCode);
            Assert.Contains ("Error: Target DGN [" + Path_ ("none.dgn") + "] does not exist", output);

            output = RunImporter (out exitCode, imodel, target, Path_ ("none.xview"), "PipeView");
            Assert.Equal (1, exitCode);
            Assert.Contains ("Error: The given view file: [" + Path_ ("none.xview") + "] does not exist.", output);

            output = RunImporter (out exitCode, imodel, target, view, "Pipe View");
            Assert.Equal (1, exitCode);
            Assert.Contains ("Error: The given schema name: [Pipe View] is not valid.", output);
            }

        [Fact]
        public void WithALogFile_TheBannerGoesToTheLogAndInputErrorsToTheConsole ()
            {
            string log = Path_ (Path.Combine ("logs", "import.log"));
            int exitCode;
            string output = RunImporter (out exitCode, Path_ ("none.i.dgn"), Path_ ("none.dgn"), Path_ ("none.xview"), "PipeView", log);

            Assert.Equal (1, exitCode);
            Assert.Contains ("Error: Input iModel [", output);
            Assert.DoesNotContain ("iModel View Importer", output);
            Assert.Contains ("iModel View Importer", File.ReadAllText (log));
            }
}
    }
