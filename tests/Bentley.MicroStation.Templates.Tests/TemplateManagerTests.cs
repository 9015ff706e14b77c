using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.MicroStation.Templates.Support;
using Xunit;

namespace Bentley.MicroStation.Templates.Tests
{
    /// <summary>
    /// The template manager add-in as the CAD host runs it: ustation.exe opens a copy of the example design file
    /// (element templates Walls\Exterior and Walls\Interior, and a line), loads the add-in and runs the key-ins typed
    /// on its standard input through the add-in's deflated key-in table.
    /// </summary>
    public class TemplateManagerTests
    {
        static readonly string s_bin = Path.GetDirectoryName(typeof(TemplateManagerTests).Assembly.Location);

        static string NewDesignFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "templates-" + Guid.NewGuid().ToString("N") + ".dgn");
            File.Copy(Path.Combine(s_bin, "..", "..", "..", "..", "..", "112_BentleyMicroStationTemplates", "example", "templates.dgn"), path);
            return path;
        }

        static string RunHost(string file, string input)
        {
            ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                "\"" + Path.Combine(s_bin, "ustation.exe") + "\" -f \"" + file + "\" \"" + Path.Combine(s_bin, "Bentley.MicroStation.Templates.dll") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            // Without a display the host has no graphics, so the key-ins run as in batch (no dialog asks).
            info.EnvironmentVariables.Remove("DISPLAY");
            using (Process host = Process.Start(info))
            {
                host.StandardInput.Write(input + "EXIT\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd() + host.StandardError.ReadToEnd();
                host.WaitForExit();
                Assert.True(0 == host.ExitCode, output);
                return output;
            }
        }

        static ElementData Line(string path)
        {
            DesignFileData file = DesignFileData.Open(path);
            file.Close();
            return file.Models[0].FindElement(1);
        }

        [Fact]
        public void ExportListsTheTemplatesOfTheFileWithTheirSettings()
        {
            string path = NewDesignFile(), xml = path + ".xml";
            RunHost(path, "CUSTOMIZE EXPORTDATATREEXML ElementTemplates " + xml + "\n");
            XElement walls = XDocument.Load(xml).Root.Element("DataTree").Element("Node");
            Assert.Equal("Walls", (string)walls.Attribute("Name"));
            Assert.Equal(new[] { "Exterior", "Interior" }, walls.Elements("Node").Select(n => (string)n.Attribute("Name")));
            Assert.Equal("3", walls.Elements("Node").First().Descendants("Property").Single(p => (string)p.Attribute("Name") == "Color").Value);
        }

        [Fact]
        public void ActivatingATemplateAppliesItToTheSelectionAndRecordsIt()
        {
            string path = NewDesignFile();
            RunHost(path, "CHOOSE ALL\nCUSTOMIZE ACTIVATETEMPLATE \"walls\\exterior\"\nFILEDESIGN\n");
            ElementData line = Line(path);
            Assert.Equal(new uint[] { 65, 3, 2 }, new[] { line.Level, line.Color, line.Weight });
            Assert.Equal(3UL, BitConverter.ToUInt64(line.XAttributes.Single(x => x.HandlerMajor == 22587).Data, 0));
        }

        [Fact]
        public void UpdateSelectionReappliesTheTemplateAnElementWasMadeFrom()
        {
            string path = NewDesignFile();
            RunHost(path, "CHOOSE ALL\nCUSTOMIZE ACTIVATETEMPLATE \"Walls\\Interior\"\nFILEDESIGN\n");
            DesignFileData file = DesignFileData.Open(path);
            file.Models[0].FindElement(1).Color = 9;
            file.Save();
            file.Close();
            RunHost(path, "CHOOSE ALL\nCUSTOMIZE UPDATESELECTION\nFILEDESIGN\n");
            Assert.Equal(5u, Line(path).Color);
        }

        [Fact]
        public void ImportAddsTheExportedTemplatesAndDeleteAllRemovesThem()
        {
            string source = NewDesignFile(), xml = source + ".xml", target = NewDesignFile();
            RunHost(source, "CUSTOMIZE EXPORTDATATREEXML ElementTemplates " + xml + "\n");
            XDocument document = XDocument.Load(xml);
            document.Descendants("Node").First(n => (string)n.Attribute("Name") == "Interior").SetAttributeValue("Name", "Curtain");
            document.Save(xml);
            RunHost(target, "CUSTOMIZE IMPORTDATATREEXML ElementTemplates " + xml + "\nFILEDESIGN\n");
            DesignFileData imported = DesignFileData.Open(target);
            imported.Close();
            Assert.Equal(new[] { "Curtain", "Exterior", "Interior", "Walls" }, imported.Models[0].LiveElements
                .Where(e => e.XAttributes.Any(x => x.HandlerMajor == 22586)).Select(e => e.Text).OrderBy(n => n));

            RunHost(target, "CUSTOMIZE DELETEALLTEMPLATEDATA\nFILEDESIGN\n");
            DesignFileData after = DesignFileData.Open(target);
            after.Close();
            Assert.DoesNotContain(after.Models[0].LiveElements, e => e.XAttributes.Any(x => x.HandlerMajor == 22586));
        }

        [Fact]
        public void ReportListsEachTemplateByPath()
        {
            string path = NewDesignFile(), html = path + ".html";
            RunHost(path, "CUSTOMIZE GENERATEDATATREEREPORT ElementTemplates " + html + "\n");
            string report = File.ReadAllText(html);
            Assert.Contains("Walls\\Exterior", report);
            Assert.Contains("Color=5", report);
        }

        [Fact]
        public void AnUnknownTemplateOrTreeChangesNothingAndAnUnknownKeyinIsRefused()
        {
            string path = NewDesignFile(), xml = path + ".xml";
            string output = RunHost(path, "CHOOSE ALL\nCUSTOMIZE ACTIVATETEMPLATE \"Walls\\Bogus\"\nCUSTOMIZE EXPORTDATATREEXML Bogus " + xml + "\nFILEDESIGN\nTEMPLATE BOGUS\n");
            Assert.Contains("Unknown command: TEMPLATE BOGUS", output);
            Assert.False(File.Exists(xml));
            ElementData line = Line(path);
            Assert.Equal(new uint[] { 64, 0 }, new[] { line.Level, line.Color });
            Assert.Empty(line.XAttributes);
        }

        [Fact]
        public void TheTemplatesDialogsTreeShowsTheFilesTemplates()
        {
            string path = NewDesignFile();
            Session.Instance.OpenDesignFile(path);
            try
            {
                ElementTemplateTree tree = new ElementTemplateTree(new Panel());
                tree.Load(true);
                TreeNode file = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(Path.GetFileName(path), file.Text);
                Assert.Equal(new[] { "Exterior", "Interior" }, file.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
            finally
            {
                Session.Instance.CloseDesignFile();
            }
        }

        [Fact]
        public void ANewGroupAfterATemplateSortsBetweenItAndTheNextOne()
        {
            Session.Instance.OpenDesignFile(NewDesignFile());
            TemplateExtensionManager.ElementTemplateDataTree.Empty();
            try
            {
                ElementTemplateTree tree = new ElementTemplateTree(new Panel());
                tree.Load(true);
                TreeNode walls = tree.Nodes[0].Nodes[0];
                Bentley.Internal.MicroStation.UndoMark marker = new Bentley.Internal.MicroStation.UndoMark("test");
                TreeNode group = tree.CreateNewTemplateGroup(walls.Nodes[0], false, ref marker);
                int[] sortValues = walls.Nodes.Cast<TreeNode>().Select(n => ((ECXDataTreeNode)n.Tag).SortValue).ToArray();
                Assert.Same(group, walls.Nodes[1]);
                Assert.True(sortValues[0] < sortValues[1] && sortValues[1] < sortValues[2], string.Join(",", sortValues));
            }
            finally
            {
                Session.Instance.CloseDesignFile();
                TemplateExtensionManager.ElementTemplateDataTree.Empty();
            }
        }

        [Fact]
        public void AToolHiddenUnderTheOtherHostsCoreTaskNameIsHidden()
        {
            List<HiddenToolData> hidden = new List<HiddenToolData> { new HiddenToolData("MGDSHOOK", 5, 7) };
            Assert.True(ToolMenuStripItem.IsUserHiddenItem(hidden, new HiddenToolData("USTN", 5, 7)));
            Assert.False(ToolMenuStripItem.IsUserHiddenItem(hidden, new HiddenToolData("USTN", 5, 8)));
        }
    }
}
