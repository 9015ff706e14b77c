using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Xunit;

namespace Bentley.DGNECPlugin.Tests
{
    /// <summary>
    /// The ambiguity solver add-in as the CAD host runs it: ustation.exe opens a design file (-f), loads the add-in and
    /// runs the key-ins typed on its standard input through the add-in's key-in table.
    /// </summary>
    public class AmbiguitySolverTests
    {
        const string SchemaXml = "<ECSchema schemaName=\"Plant\" nameSpacePrefix=\"p\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">"
            + "<ECClass typeName=\"Pump\" isDomainClass=\"True\"><ECProperty propertyName=\"Tag\" typeName=\"string\" /></ECClass></ECSchema>";

        static readonly string s_bin = Path.GetDirectoryName(typeof(AmbiguitySolverTests).Assembly.Location);

        /// <summary>A design file on disk with one Pump instance an element, of the given instance ids (tags T0, T1 …).</summary>
        internal static string NewDesignFile(params string[] instanceIds)
        {
            string path = Path.Combine(Path.GetTempPath(), "ambiguity-" + Guid.NewGuid().ToString("N") + ".dgn");
            DesignFileData file = DesignFileData.Create(path);
            file.Entry("ECSchema", "Plant.01.00")["Xml"] = SchemaXml;
            IECClass pump = new ECSchemaXmlStringReader(SchemaXml).Deserialize().GetClass("Pump");
            for (int i = 0; i < instanceIds.Length; i++)
            {
                IECInstance instance = pump.CreateInstance();
                instance.InstanceId = instanceIds[i];
                instance["Tag"].StringValue = "T" + i;
                file.Models[0].AddElement(new ElementData()).EcInstances.Add(new ECInstanceXmlStringWriter().Serialize(instance));
            }
            file.Save();
            file.Close();
            return path;
        }

        /// <summary>The (instance id, tag) of each instance of the file on disk, in element order.</summary>
        internal static Tuple<string, string>[] Instances(string path)
        {
            return XDocument.Load(path).Descendants("EcInstance").Select(x => XElement.Parse(x.Value))
                .Select(i => Tuple.Create((string)i.Attribute("instanceID"), (string)i.Elements().Single())).ToArray();
        }

        static Process RunHost(string arguments, string input, out string output, out string error)
        {
            ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + Path.Combine(s_bin, "ustation.exe") + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            Process host = Process.Start(info);
            host.StandardInput.Write(input);
            host.StandardInput.Close();
            output = host.StandardOutput.ReadToEnd();
            error = host.StandardError.ReadToEnd();
            Assert.True(host.WaitForExit(120000));
            return host;
        }

        [Fact]
        public void SolveKeyinGivesEachCopyItsOwnIdAndUnknownKeyinsAreRefused()
        {
            string path = NewDesignFile("a", "a", "b", "a", null);
            string output, error;
            using (Process host = RunHost("-f \"" + path + "\" \"" + Path.Combine(s_bin, "Bentley.DGNECPlugin.dll") + "\"",
                "AMBIGUITYSOLVER FIXALL\nAMBIGUITYSOLVER\nambiguitysolver solve SilentMode\nEXIT\n", out output, out error))
                Assert.Equal(0, host.ExitCode);

            Assert.Equal("Unknown command: AMBIGUITYSOLVER FIXALL\nUnknown command: AMBIGUITYSOLVER\n", output.Replace("\r", ""));
            Tuple<string, string>[] instances = Instances(path);
            // the first instance keeps the id, every other copy gets a new one of its own; the rest are untouched
            Assert.Equal(new[] { "T0", "T1", "T2", "T3", "T4" }, instances.Select(i => i.Item2));
            Assert.Equal("a", instances[0].Item1);
            Assert.Equal("b", instances[2].Item1);
            Assert.True(string.IsNullOrEmpty(instances[4].Item1));
            Assert.Equal(5, instances.Select(i => i.Item1 ?? "").Distinct().Count());
        }

        [Fact]
        public void HostRefusesAMissingDesignFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".dgn");
            string output, error;
            using (Process host = RunHost("-f \"" + path + "\" \"" + Path.Combine(s_bin, "Bentley.DGNECPlugin.dll") + "\"", "AMBIGUITYSOLVER SOLVE SilentMode\n", out output, out error))
                Assert.Equal(1, host.ExitCode);
            Assert.Equal("Design file not found: " + path, error.Trim());
            Assert.Equal(string.Empty, output);
        }
    }
}
