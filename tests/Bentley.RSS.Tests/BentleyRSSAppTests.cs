using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Bentley.RSS.Common.Tests;
using Xunit;

namespace Bentley.RSS.Tests
{
    /// <summary>
    /// The RSS add-in as the CAD host runs it (ustation.exe loads it and runs the key-ins typed on its standard input),
    /// and its settings key-ins in this process.
    /// </summary>
    public class BentleyRSSAppTests : IDisposable
    {
        private static readonly string s_bin = Path.GetDirectoryName(typeof(BentleyRSSAppTests).Assembly.Location);
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "rss179-" + Guid.NewGuid().ToString("N"));

        public BentleyRSSAppTests()
        {
            Directory.CreateDirectory(m_folder);
            Environment.SetEnvironmentVariable("_USTN_HOMEPREFS", m_folder);
            Environment.SetEnvironmentVariable("MS_DATA", m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void OpenReaderKeyinReadsTheSubscribedFeedAndTheHostRefusesAnUnknownWord()
        {
            using (LocalFeedServer server = new LocalFeedServer(5052, m_folder))
            {
                File.WriteAllText(Path.Combine(m_folder, "feed.xml"), string.Format(LocalFeedServer.Feed, server.Port));
                File.WriteAllText(Path.Combine(m_folder, "RSSFeeds.xml"), "<RSSFeeds version=\"1.0\"><body><outline text=\"Local\" xmlUrl=\"" + server.Url("feed.xml") + "\" /></body></RSSFeeds>");

                ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                    "\"" + Path.Combine(s_bin, "ustation.exe") + "\" \"" + Path.Combine(s_bin, "Bentley.RSS.dll") + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
                // The host's proxy setting points the reader's online check at the local server.
                info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + server.Port;
                using (Process host = Process.Start(info))
                {
                    host.StandardInput.WriteLine("BENTLEYRSS OPENREADER");
                    host.StandardInput.Flush();
                    for (int i = 0; i < 300 && 0 == server.FeedRequests && !host.HasExited; i++)
                        Thread.Sleep(100);
                    host.StandardInput.WriteLine("BENTLEYRSS BOGUS");
                    host.StandardInput.WriteLine("BENTLEYRSS CLOSEREADER");
                    host.StandardInput.WriteLine("EXIT");
                    host.StandardInput.Close();
                    string output = host.StandardOutput.ReadToEnd();
                    string error = host.StandardError.ReadToEnd();
                    host.WaitForExit();

                    Assert.True(server.FeedRequests > 0, output + error);
                    Assert.DoesNotContain("Error in key-in", output);
                    Assert.Contains("Unknown command: BENTLEYRSS BOGUS", output);
                    Assert.Equal(0, host.ExitCode);
                }
            }
        }

        [Fact]
        public void SettingsKeyinShowsTheModalDialogUntilItsCloseButton()
        {
            bool wasModal = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                MstnRssSettingsAdapter form = MstnRssSettingsAdapter.RssForm;
                if (null == form || !form.Visible)
                    return;
                timer.Stop();
                wasModal = form.Modal;
                ((Button)form.Controls.Find("closeButton", true)[0]).PerformClick();
            };
            timer.Start();
            Keyins.OpenSettings("");
            timer.Dispose();

            Assert.True(wasModal);
            Assert.Null(MstnRssSettingsAdapter.RssForm);
        }

        [Fact]
        public void AutoOpenReaderFollowsTheStoredPreference()
        {
            new BentleyRSSSettingsProvider().OpenReaderOnLoad = false;
            Keyins.AutoOpenReader("");
            Assert.Null(MstnRssReaderAdapter.RssForm);

            new BentleyRSSSettingsProvider().OpenReaderOnLoad = true;
            Assert.True(new BentleyRSSSettingsProvider().OpenReaderOnLoad);
            Assert.True(RssNativeSettings.GetOpenReaderOnLoad());
        }
    }
}
