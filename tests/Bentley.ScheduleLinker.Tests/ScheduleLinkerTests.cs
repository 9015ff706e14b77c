using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using Bentley.MicroStation;
using Bentley.Rules;
using Xunit;

namespace Bentley.ScheduleLinker.Tests
{
    /// <summary>
    /// The schedule linker add-in loaded into the stand-in host's session with a design file open. The host's licence
    /// check refuses, so every key-in but Close shows the no-licence message and does nothing more.
    /// </summary>
    public class ScheduleLinkerTests
    {
        static readonly string s_bin = Path.GetDirectoryName(typeof(ScheduleLinkerTests).Assembly.Location);

        static ScheduleLinkerTests()
        {
            string file = Path.Combine(Path.GetTempPath(), "schedule150-" + Guid.NewGuid().ToString("N") + ".dgn");
            File.Copy(Path.Combine(s_bin, "..", "..", "..", "..", "..", "150_ScheduleLinker", "example", "schedule.dgn"), file);
            Session.Instance.OpenDesignFile(file);
            Session.Instance.LoadAddIn(typeof(KeyinCommands).Assembly.Location);
        }

        static string Output(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        [Fact]
        public void KeyinsOtherThanCloseRefuseWithoutLicence()
        {
            Assert.False(Utility.IsValidLicense());
            string export = Path.Combine(Path.GetTempPath(), "schedule150-" + Guid.NewGuid().ToString("N") + ".TaskLinkingRules.xml");
            Action<string>[] keyins = { KeyinCommands.Open, KeyinCommands.Toggle, KeyinCommands.Link, KeyinCommands.Import, KeyinCommands.Export };
            foreach (Action<string> keyin in keyins)
            {
                string output = Output(() => keyin(export));
                Assert.Equal("Info: The schedule linker is not licensed", output.Trim());
            }
            Assert.False(ScheduleLinkerDialog.IsOpen);
            Assert.False(File.Exists(export));
        }

        [Fact]
        public void CloseKeyinClosesTheOpenDialog()
        {
            ScheduleLinkerDialog.OpenDialog();
            Application.DoEvents();
            Assert.True(ScheduleLinkerDialog.IsOpen);

            KeyinCommands.Close("");

            Assert.False(ScheduleLinkerDialog.IsOpen);
            Assert.False(ActiveLinker.IsEditing);
        }

        [Fact]
        public void ValidateReportsEveryMissingPieceWithoutSchedule()
        {
            ScheduleLinker linker = new ScheduleLinker();
            linker.RuleSet.Rules.Add(new ECRule("Walls", "this.GetTaskPropertyAsString({TaskProperty}) == \"Walls\"", new[] { "this.LinkToLevel(\"Walls\")" }) { Active = false });
            ValidationErrorCollection errors = new ValidationErrorCollection();

            Assert.False(linker.Validate(errors));

            Assert.Equal(new[] { "There is no animation schedule", "Rule \"Walls\" has parameters without values", "At least one rule must be active" },
                errors.Select(e => e.ErrorText).ToArray());
        }

        [Fact]
        public void SettingsWrittenToAStreamAreReadBack()
        {
            ScheduleLinker linker = new ScheduleLinker { Name = "Phases" };
            linker.RuleSet.Rules.Add(new ECRule("Walls", "this.GetTaskPropertyAsString(1) == \"Walls\"", new[] { "this.LinkToLevel(\"Walls\")" }));
            MemoryStream stream = new MemoryStream();
            Assert.True(linker.WriteToStream(stream));

            ScheduleLinker read = new ScheduleLinker();
            stream.Position = 0;
            Assert.True(read.ReadFromStream(stream));
            Assert.Equal("Phases", read.Name);
            Assert.True(linker.RuleSet.IsEqualTo(read.RuleSet));
        }
    }
}
