using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Bentley.Print;
using Xunit;

namespace Bentley.Print.Tests
{
    /// <summary>The print library's engine process, messages, file locks and file-name rules.</summary>
    public class PrintTests
    {
        /// <summary>An engine as a print server makes one: it marks itself ready once its process is set up when told to.</summary>
        class Engine : MicroStationEngine
        {
            readonly bool m_ready;
            public readonly List<IUserMessage> Messages = new List<IUserMessage>();
            public Engine(bool ready) { m_ready = ready; OnUserMessage = Messages.Add; }
            protected override bool ConfigureMicroStationProcess()
            {
                bool ok = base.ConfigureMicroStationProcess();
                if (m_ready)
                    ReadyEvent.Set();
                return ok;
            }
            public bool Start() { return Activate(); }
        }

        [Fact]
        public void EngineRunsTheHostUntilClosedAndCountsItsTasks()
        {
            Engine engine = new Engine(true);
            engine.RequiredOptions.MaxTasks = 2;
            Assert.True(engine.Start());
            Assert.True(engine.IsStarted);
            Assert.Equal(System.Diagnostics.Process.GetCurrentProcess().Id.ToString(),
                engine.MicroStationProcess.StartInfo.EnvironmentVariables["PrintServerClientProcess"]);
            Assert.True(engine.IsUsable);
            engine.IncrementNumTasksCompleted();
            Assert.True(engine.IsUsable);
            engine.IncrementNumTasksCompleted();
            Assert.False(engine.IsUsable);     // task limit reached
            engine.Close();                   // ends the host's command input; the host exits
            Assert.Null(engine.MicroStationProcess);
            Assert.False(engine.IsActive);
        }

        [Fact]
        public void EngineThatExitsBeforeReadyIsAStartupError()
        {
            Engine engine = new Engine(false) { CommandLineArgs = "no-such-addin.dll" };
            Assert.False(engine.Start());
            IUserMessage message = Assert.Single(engine.Messages);
            Assert.Equal("ProcessStartupError", message.Key);
            Assert.Equal(UserMessageSeverity.Error, message.Severity);
            Assert.Contains("ustation.exe failed to start up", message.Text);
        }

        [Fact]
        public void EngineTimeoutsComeFromConfigVariablesWithDefaults()
        {
            PrintTools.OnExpandConfigVariable = name => name == "MS_PLT_ENGINE_STARTUP_TIMEOUT" ? "7" : "junk";
            try
            {
                Engine engine = new Engine(false);
                Assert.Equal(7, engine.EngineStartupTimeoutSec);
                Assert.Equal(5, engine.EngineShutdownTimeoutSec);
            }
            finally { PrintTools.OnExpandConfigVariable = null; }
        }

        [Fact]
        public void OptionsCompareStringsIgnoringCase()
        {
            MicroStationEngineOptions a = new MicroStationEngineOptions { UserWorkspace = "C:\\WS" };
            MicroStationEngineOptions b = (MicroStationEngineOptions)a.Clone();
            b.UserWorkspace = "c:\\ws";
            Assert.True(a.IsSame(b));
            b.DmsConnectionID = 3;
            Assert.False(a.IsSame(b));
        }

        [Fact]
        public void MessagesAreLocalizedAndSerialized()
        {
            IUserMessage message = PrintTools.BuildWarningMessage("StartProcessError", "x.exe");
            Assert.Equal("Unable to start process x.exe.", message.Text);
            Assert.Equal("NoSuchKey", PrintTools.GetLocalizedString("NoSuchKey"));
            Assert.Null(PrintTools.GetLocalizedString("NoSuchKey", false));

            PrintDefinitionMessages sheet = new PrintDefinitionMessages { PrintDefinitionName = "Sheet 1" };
            sheet.Messages.Add((UserMessage)message);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Definition");
            doc.AppendChild(root);
            sheet.Serialize(root);
            Assert.Equal("<Definition><PrintDefinitionName>Sheet 1</PrintDefinitionName><Messages><Message><Text>Unable to start process x.exe.</Text>"
                + "<Details></Details><Severity>2</Severity></Message></Messages></Definition>", root.OuterXml);
        }

        [Fact]
        public void LockedFileKeepsOtherWritersOutUntilUnlocked()
        {
            string path = Path.GetTempFileName();
            try
            {
                Assert.Null(FileLock.LockFile(new FileSpec(path)));   // a UFS alone cannot be locked
                FileLock fileLock = FileLock.LockFile(new FileSpec(path, true));
                Assert.True(fileLock.IsValid);
                Assert.Throws<IOException>(() => new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite).Dispose());
                Assert.True(FileLock.UnlockFile(fileLock));
                Assert.False(FileLock.UnlockFile(fileLock));
                Assert.False(FileLock.LockFile(new FileSpec(path + ".missing", true)).IsValid);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void FolderNamesResolveAgainstTheSourceFile()
        {
            const string source = @"C:\proj\dgn\a.dgn";
            Assert.Equal(new[] { "C:", "proj", "out" }, FUTools.GetFullFolderComponents(@"..\out", source));
            Assert.Equal(new[] { "C:", "plots" }, FUTools.GetFullFolderComponents(@"\plots", source));
            Assert.Equal(new[] { @"\\srv", "share", "x" }, FUTools.GetFullFolderComponents(@"\x", @"\\srv\share\dir\a.dgn"));
            Assert.Equal(new[] { "D:", "x" }, FUTools.GetFullFolderComponents(@"D:\x", source));
            Assert.Null(FUTools.GetFullFolderComponents(@"..\..\..\x", source));
            Assert.Equal(@"pw:\\folder\x", FUTools.GetFolderNameFromComponents(FUTools.GetFullFolderComponents(@"pw:\folder\x", source)).Replace('/', '\\'));
            Assert.Equal(@"C:\B\x", FUTools.ReplaceString(@"C:\A\x", "a", "B"));
        }

        [Fact]
        public void SpecsCompareByPathIgnoringCaseAndType()
        {
            FileSpec file = new FileSpec { Hfs = @"C:\A.dgn" };
            Assert.Equal(@"C:\A.dgn", file.Ufs);
            Assert.True(file.Equals(new FileSpec(@"c:\a.DGN", true)));
            Assert.False(file.Equals(new FolderSpec(@"C:\A.dgn", true)));
            file.Ufs = "pw:\\x";
            Assert.False(file.IsDefinedHfs);
        }
    }
}
