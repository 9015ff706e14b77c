using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Xunit;

namespace Bentley.Connect.Advisor.UI.Tests
{
    /// <summary>
    /// The news reader's feed document (RSSXML with its RSSChannel), read with the XmlSerializer as
    /// Utilities.DeserializeFromUrl reads it.
    /// </summary>
    public class RssReaderTests
    {
        [Fact]
        public void ChannelReadsItsEnglishDatesOnAThaiSystemAndSkipsAnEmptyOne()
        {
            const string feed = "<rss version=\"2.0\"><channel><title>News</title>" +
                "<pubDate>Fri, 10 Oct 2003 04:00:00 GMT</pubDate><lastBuildDate></lastBuildDate></channel></rss>";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                var rss = (RSSXML)new XmlSerializer(typeof(RSSXML)).Deserialize(new StringReader(feed));

                Assert.Equal(new DateTime(2003, 10, 10, 4, 0, 0), rss.Channel.PubDate);
                Assert.Equal(DateTime.MinValue, rss.Channel.LastBuildDate);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
