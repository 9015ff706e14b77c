using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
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
                Assert.Equal(rss.Channel.PubDate, ((RSSXML)new XmlSerializer(typeof(RSSXML)).Deserialize(new StringReader(feed.Replace("GMT", "+1000")))).Channel.PubDate);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FeedRequestGivesUpAfterTheConfiguredTimeout()
        {
            // The connectivity probe opens "GoogleURL" (its resource text) as a file in the current folder.
            string folder = Path.Combine(Path.GetTempPath(), "advisor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "GoogleURL"), "");
            string current = Environment.CurrentDirectory;
            int timeout = Utilities.TimeoutForWebServicesInSeconds;
            var server = new TcpListener(IPAddress.Loopback, 0); // accepts the connection but never answers
            server.Start();
            try
            {
                Environment.CurrentDirectory = folder;
                Utilities.TimeoutForWebServicesInSeconds = 1;
                Task<RSSXML> read = Task.Run(() => Utilities.DeserializeFromUrl("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/rss"));

                var failure = Assert.Throws<AggregateException>(() => read.Wait(15000));
                Assert.Equal(WebExceptionStatus.Timeout, ((WebException)failure.InnerException).Status);
            }
            finally
            {
                server.Stop();
                Utilities.TimeoutForWebServicesInSeconds = timeout;
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }
    }
}
