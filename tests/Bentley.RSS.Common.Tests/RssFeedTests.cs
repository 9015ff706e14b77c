using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace Bentley.RSS.Common.Tests
{
    /// <summary>
    /// The RSS library's jobs: reading the subscribed feeds (from a local server, which is also the proxy that the
    /// online check goes through), the stored subscriptions and the settings controls.
    /// </summary>
    public class RssFeedTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "rss070-" + Guid.NewGuid().ToString("N"));
        private readonly LocalFeedServer m_server;

        public RssFeedTests()
        {
            Directory.CreateDirectory(m_folder);
            m_server = new LocalFeedServer(5051, m_folder);
            File.WriteAllText(Path.Combine(m_folder, "feed.xml"), string.Format(LocalFeedServer.Feed, m_server.Port));
            File.WriteAllText(Path.Combine(m_folder, "bad.xml"), "<rss><channel><item><title>cut off");
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + m_server.Port);
            Utilities.SetPaths(m_folder, m_folder);
            Utilities.SettingsProvider = null;
        }

        public void Dispose()
        {
            m_server.Dispose();
            Directory.Delete(m_folder, true);
        }

        private void Subscribe(params string[] files)
        {
            SubscribedRSSFeeds feeds = new SubscribedRSSFeeds();
            feeds.Outlines = files.Select(f => new Outline { Text = f, XmlUrl = m_server.Url(f) }).ToList();
            Utilities.SerializeToXML(feeds);
        }

        private List<string> ProcessFeeds(out int events)
        {
            List<string> titles = new List<string>();
            int raised = 0;
            EventHandler<RSSEventArgs> handler = (s, e) => { raised++; titles = e.ItemList.Select(i => i.title).ToList(); };
            RssFeedReader.Instance.OnRSSFeedProcessEventHandler += handler;
            try
            {
                RssFeedReader.Instance.ProcessRSSFeeds();
            }
            finally
            {
                RssFeedReader.Instance.OnRSSFeedProcessEventHandler -= handler;
            }
            events = raised;
            return titles;
        }

        [Fact]
        public void SubscribedFeedIsReadNewestFirstKeepingItemsForThisVersionAndFeedPages()
        {
            Subscribe("feed.xml");
            int events;
            List<string> titles = ProcessFeeds(out events);
            // "Old tip" is for versions below 8.5 (the host is 8.11); "Elsewhere" links outside the feed pages.
            Assert.Equal(new[] { "Training week", "Release notes" }, titles);
            Assert.Equal(1, events);
        }

        [Fact]
        public void MissingOrBadFeedGivesNoItemsAndTheOtherFeedsStillLoad()
        {
            Subscribe("missing.xml", "bad.xml", "feed.xml");
            int events;
            List<string> titles = ProcessFeeds(out events);
            Assert.Equal(3, events);
            Assert.Equal(2, titles.Count);
            Assert.Null(Utilities.DeserializeFromUrl(m_server.Url("missing.xml")));
            Assert.Null(Utilities.DeserializeFromUrl(m_server.Url("bad.xml")));
        }

        [Fact]
        public void FeedWithANumericZoneOrEmptyDatesLoadsAndKeepsTheWallTime()
        {
            File.WriteAllText(Path.Combine(m_folder, "zones.xml"), "<rss><channel><title>Zones</title><lastBuildDate></lastBuildDate>"
                + "<item><title>Offset</title><pubDate>Tue, 10 Jun 2014 04:00:00 +1000</pubDate></item><item><title>Undated</title><pubDate></pubDate></item></channel></rss>");
            RSSXML feed = Utilities.DeserializeFromUrl(m_server.Url("zones.xml"));
            Assert.Equal(new[] { new DateTime(2014, 6, 10, 4, 0, 0), DateTime.MinValue }, feed.Channel.Items.Select(i => i.pubDate));
        }

        [Fact]
        public void OfflineNothingIsRead()
        {
            Subscribe("feed.xml");
            m_server.Dispose();
            Assert.False(Utilities.IsNetworkAvailable());
            int events;
            Assert.Empty(ProcessFeeds(out events));
        }

        [Fact]
        public void WithoutAFeedsFileTheDefaultFeedIsSubscribedAndStored()
        {
            SubscribedRSSFeeds feeds = Utilities.DeserializeSubscribedFeeds();
            Assert.Equal("Corporate News and Announcements", feeds.Outlines.Single().Text);
            Assert.Contains("Corporate News and Announcements", File.ReadAllText(Path.Combine(m_folder, "RSSFeeds.xml")));
        }

        [Fact]
        public void SeedFeedsFileIsCopiedWhenTheDataFolderHasNone()
        {
            string data = Path.Combine(m_folder, "data");
            Directory.CreateDirectory(data);
            Subscribe("feed.xml");
            Utilities.SetPaths(data, m_folder);
            Assert.Equal(m_server.Url("feed.xml"), Utilities.DeserializeSubscribedFeeds().Outlines.Single().XmlUrl);
            Assert.True(File.Exists(Path.Combine(data, "RSSFeeds.xml")));
        }

        [Fact]
        public void CategoryTagsGiveVersionCategoryAndRegions()
        {
            List<string> categories = new List<string>(), regions = new List<string>();
            RssFeedTool.GetDisplayRegionAndCategory("C1:$3$", categories, regions);
            Assert.Equal(new[] { "C1" }, categories);
            Assert.Equal(new[] { "R3" }, regions);

            categories.Clear(); regions.Clear();
            RssFeedTool.GetDisplayRegionAndCategory("v8.11, c2, r1", categories, regions);
            Assert.Equal(new[] { "C2" }, categories);
            Assert.Equal(new[] { "R1" }, regions);

            // Only for versions above 9.0: the host (8.11) does not show it, and its regions are dropped too.
            categories.Clear(); regions.Clear();
            RssFeedTool.GetDisplayRegionAndCategory("VG9.0,C2,R1", categories, regions);
            Assert.Empty(categories);
            Assert.Empty(regions);

            Assert.Equal(RssFeedTool.GetCategoryDisplayString("GE"), RssFeedTool.GetCategoryDisplayString("C0"));
            Assert.Equal("hello...", RssFeedReader.GetRestrictedString("<p>hello</p> world", 5));
        }

        [Fact]
        public void SettingsUpdateStoresTheCheckedFeedsAndTheOpenOnLoadChoice()
        {
            Subscribe("feed.xml", "other.xml");
            Provider provider = new Provider();
            Utilities.SettingsProvider = provider;
            using (Form form = new Form())
            {
                RssSettingsControls controls = new RssSettingsControls();
                form.Controls.Add(controls);
                form.Show();
                controls.Initialize(m_folder, m_folder);
                int updates = 0;
                controls.UpateButtonClicked += (s, e) => updates++;

                CheckedListBox list = (CheckedListBox)controls.Controls.Find("feedList", true)[0];
                Assert.Equal(2, list.CheckedItems.Count);
                list.SetItemChecked(1, false);
                ((CheckBox)controls.Controls.Find("openOnLoad", true)[0]).Checked = true;
                ((Button)controls.Controls.Find("updateButton", true)[0]).PerformClick();

                Assert.Equal(1, updates);
                Assert.True(provider.OpenReaderOnLoad);
                Assert.Equal(new[] { "feed.xml" }, Utilities.DeserializeSubscribedFeeds().Outlines.Select(o => o.Text));
            }
        }

        private sealed class Provider : IBentleyRSSSettingsProvider
        {
            public bool OpenReaderOnLoad { get; set; }
        }
    }
}
