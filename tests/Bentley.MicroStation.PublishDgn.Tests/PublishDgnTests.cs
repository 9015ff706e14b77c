using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Bentley.MicroStation.PublishDgn;
using Xunit;

namespace Bentley.MicroStation.PublishDgn.Tests
{
    /// <summary>The publish add-in in the CAD host stand-in, and its settings files.</summary>
    public class PublishDgnTests
    {
        static readonly string s_bin = Path.GetDirectoryName(typeof(PublishDgnTests).Assembly.Location);

        static string TempFile(string extension, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "publishdgn-" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, text);
            return path;
        }

        static string Captured(Action action)
        {
            TextWriter previous = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(previous); }
            return output.ToString().Replace("\r", "");
        }

        [Fact]
        public void HostLoadsTheAddInOnADesignFileRunsItsKeyinAndRefusesAnUnknownOne()
        {
            string dgn = Path.Combine(Path.GetTempPath(), "publishdgn-" + Guid.NewGuid().ToString("N") + ".dgn");
            File.Copy(Path.Combine(s_bin, "publish.dgn"), dgn);
            ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                "\"" + Path.Combine(s_bin, "ustation.exe") + "\" -f \"" + dgn + "\" \"" + Path.Combine(s_bin, "Bentley.MicroStation.PublishDgn.dll") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
            using (Process host = Process.Start(info))
            {
                host.StandardInput.Write("PUBLISHDGN FEATURETRACK\nPUBLISHDGN BOGUS\nEXIT\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                string error = host.StandardError.ReadToEnd();
                Assert.True(host.WaitForExit(120000));
                Assert.Equal(0, host.ExitCode);
                Assert.Equal("Unknown command: PUBLISHDGN BOGUS\n", output.Replace("\r", ""));
                Assert.Equal(string.Empty, error);
            }
        }

        [Fact]
        public void ClearAllPutsTheStartedAddInsSettingsBackToTheirDefaults()
        {
            Bentley.MicroStation.Session host = Bentley.MicroStation.Session.Instance;
            try
            {
                object addIn = host.LoadAddIn(Path.Combine(s_bin, "Bentley.MicroStation.PublishDgn.dll"));
                Assert.Same(PublishDgnAddIn.Instance, addIn);
                SettingsManager manager = (SettingsManager)typeof(PublishDgnAddIn).GetProperty("SettingsManagerInstance",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(addIn, null);
                manager.CurrentPackageSettings.CreatePackage = true;
                manager.CurrentPublishSettings.ContentSettings = "SavedView";
                int resets = 0;
                manager.ResetUISettings += (s, e) => resets++;

                manager.ClearSettings();
                Assert.False(manager.CurrentPackageSettings.CreatePackage);
                Assert.Equal(PublishContent.AllContent, manager.CurrentPublishSettings.GetContentSettings());
                Assert.Equal(1, resets);
                Assert.False(manager.IsDirty);
            }
            finally
            {
                host.UnloadAll();
            }
        }

        [Fact]
        public void SavedSettingsLoadBackWithThePasswordEncrypted()
        {
            string path = TempFile(".xml", "<PublishDgnSettings><PackageSettings /><PublishSettings Content=\"AllContent\" /></PublishDgnSettings>");
            SettingsManager manager = new SettingsManager("", null, false);
            Assert.Contains("Publish settings loaded from " + path, Captured(() => manager.LoadSettings(path)));

            PackageSettings package = manager.CurrentPackageSettings;
            package.CreatePackage = true;
            package.PackageFileFullPath = "/tmp/out/site.idgn";
            package.License_type = 1;
            package.SetPassword("s3cret");
            package.RightView = true;
            package.ExpiryTime = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            manager.CurrentPublishSettings.ContentSettings = "ActiveView";
            manager.CurrentPublishSettings.PublishDesignLinks = true;
            bool saving = false;
            manager.SavingSettings += (s, e) => saving = null != e.Document.SelectSingleNode("//PackageSettings");
            manager.IsDirty = true;
            manager.SaveSettings(false);
            Assert.True(saving);
            Assert.False(manager.IsDirty);

            XmlDocument saved = new XmlDocument();
            saved.Load(path);
            string stored = ((XmlElement)saved.SelectSingleNode("//PackageSettings")).GetAttribute("Password");
            Assert.NotEqual(string.Empty, stored);
            Assert.DoesNotContain("s3cret", File.ReadAllText(path));
            Assert.NotNull(manager.SettingsFileTimeStamp);

            SettingsManager reloaded = new SettingsManager("", null, false);
            XmlDocument loadedDoc = null;
            reloaded.LoadingSettings += (s, e) => loadedDoc = e.Document;
            Captured(() => reloaded.LoadSettings(path));
            Assert.NotNull(loadedDoc);
            PackageSettings back = reloaded.CurrentPackageSettings;
            Assert.True(back.CreatePackage && back.RightView && !back.RightEdit);
            Assert.Equal("/tmp/out/site.idgn", back.PackageFileFullPath);
            Assert.Equal(1, back.License_type);
            Assert.Equal(package.ExpiryTime, back.ExpiryTime.ToUniversalTime());
            Assert.Equal(PublishContent.ActiveView, reloaded.CurrentPublishSettings.GetContentSettings());
            Assert.True(reloaded.CurrentPublishSettings.PublishActiveView);
            Assert.True(reloaded.CurrentPublishSettings.PublishDesignLinks);
        }

        [Fact]
        public void LoadRefusesAFileThatIsNoSettingsFile()
        {
            SettingsManager manager = new SettingsManager("", null, false);
            string text = TempFile(".txt", "<PublishDgnSettings />");
            Assert.Equal("Info: " + text + " is not a settings file (.xml).\n", Captured(() => manager.LoadSettings(text)));
            Assert.Null(manager.SettingsFileName);

            string noPublish = TempFile(".xml", "<PublishDgnSettings><PackageSettings /></PublishDgnSettings>");
            Assert.Equal("Error: The publish settings could not be loaded.\n", Captured(() => manager.LoadSettings(noPublish)));
            Assert.Null(manager.SettingsFileName);

            string broken = TempFile(".xml", "<PublishDgnSettings>");
            Assert.Equal("Error: The publish settings could not be loaded.\n", Captured(() => manager.LoadSettings(broken)));
        }

        [Fact]
        public void AContentSettingClearsTheFormerContentFlag()
        {
            PublishSettings settings = new PublishSettings();
            settings.ContentSettings = "ActiveView";
            Assert.True(settings.PublishActiveView);
            Assert.False(settings.PublishAllContent);
        }

        [Fact]
        public void AnUnknownContentSettingFallsBackToAllContent()
        {
            PublishSettings settings = new PublishSettings();
            settings.ContentSettings = "SavedView";
            Assert.Equal(PublishContent.SavedView, settings.GetContentSettings());
            settings.ContentSettings = "Everything";
            Assert.Equal(PublishContent.AllContent, settings.GetContentSettings());
            Assert.Equal("AllContent", settings.ContentSettings);
        }
    }
}
