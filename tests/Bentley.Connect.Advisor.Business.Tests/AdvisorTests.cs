using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.RelevanceCalculation;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Client.CloudLib.Tests;
using Xunit;

namespace Bentley.Connect.Advisor.Business.Tests
{
    /// <summary>Content from the advisor's RSS proxy service (a local server here).</summary>
    public class ProxyContentTests
    {
        public ProxyContentTests()
        {
            // The program's cached network state: known to be up, so no probe of outside hosts is made.
            Utilities.s_isInternetConnection = true;
        }

        [Fact]
        public void NewsItemsComeFromTheServiceWithTheCallersToken()
        {
            using (var server = new LocalServer(r => (200, "[{\"Title\":\"Bridge deck news\",\"Link\":\"http://127.0.0.1/a\"},{\"Title\":\"Culvert tips\",\"Link\":\"http://127.0.0.1/b\"}]")))
            {
                List<CommonItem> items = CARssProxyService.DeserializeFromUrl(server.Url + "/getnews?request.productid=1", "SAML token-1", "News");

                Assert.Equal(new[] { "Bridge deck news", "Culvert tips" }, items.Select(i => i.Title));
                Assert.All(items, i => Assert.IsType<RSSItem>(i));
                Assert.Equal("SAML token-1", server.Requests.Single().Headers["Authorization"]);
                Assert.Equal("/getnews?request.productid=1", server.Requests.Single().Path);
            }
        }

        [Fact]
        public void AServerErrorGivesNoItems()
        {
            using (var server = new LocalServer(r => (500, "[{\"Title\":\"not to be read\"}]")))
            {
                Assert.Empty(CARssProxyService.DeserializeFromUrl(server.Url + "/getnews", "SAML t", "News"));
            }
        }

        [Fact]
        public void AnOfflineServerFailsEveryRetryAndGivesNoList()
        {
            string offline = "http://127.0.0.1:" + LocalServer.FreePort() + "/getnews";
            int attempts = 0;

            List<CommonItem> items = Retry.Run(() => { attempts++; return CARssProxyService.DeserializeFromUrl(offline, "SAML t", "News"); },
                3, FailureHandling.HandleFailure);

            Assert.Null(items);
            Assert.Equal(3, attempts);
        }
    }

    /// <summary>The search history kept in the advisor's local database.</summary>
    public class SearchHistoryTests
    {
        static string DatabasePath()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                + SmartAdvisor.UI.Properties.Constants.AdvisoryServicePath + SmartAdvisor.UI.Properties.Constants.AdvisoryServiceVersion;
            return Path.Combine(folder, SmartAdvisor.UI.Properties.Constants.DbPath);
        }

        static SearchHistoryTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "advisor-tests-" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void RepeatedSearchesComeFirstAndOnlyMatchesAreListed()
        {
            Assert.True(SearchHistoryDatabase.Initialize());
            SearchHistoryDatabase.Clear();

            SearchHistoryDatabase.SetSearchString("bridge deck");
            SearchHistoryDatabase.SetSearchString("bridge design");
            SearchHistoryDatabase.SetSearchString("bridge design");
            SearchHistoryDatabase.SetSearchString("culvert");

            Assert.Equal(new[] { "bridge design", "bridge deck" }, SearchHistoryDatabase.GetSearchResults("bridge"));
        }

        [Fact]
        public void ACorruptDatabaseGivesNoHistoryUntilCleared()
        {
            Assert.True(SearchHistoryDatabase.Initialize());
            SearchHistoryDatabase.SetSearchString("bridge");
            string path = DatabasePath();
            SearchHistoryDatabase.Clear();

            // Close by reopening over a file that is not a database.
            typeof(SearchHistoryDatabase).GetMethod("CloseDb", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            File.WriteAllText(path, "this is not a database, just text that fills the header page of a file");

            SearchHistoryDatabase.Initialize();
            SearchHistoryDatabase.SetSearchString("bridge");
            Assert.Empty(SearchHistoryDatabase.GetSearchResults("bridge"));

            SearchHistoryDatabase.Clear();
            SearchHistoryDatabase.SetSearchString("bridge");
            Assert.Equal(new[] { "bridge" }, SearchHistoryDatabase.GetSearchResults("bri"));
        }
    }

    /// <summary>Recommendations by others, merged from the stored rows.</summary>
    public class RecommendationTests
    {
        public RecommendationTests()
        {
            LocalListener.ReadDefaultCodePageFirst();
        }

        static FavoritesResponse Row(ContentType type, string json)
        {
            return new FavoritesResponse { Id = "id", ItemType = type.ToString(), ItemJsonString = json };
        }

        [Fact]
        public void ItemsOfAnotherTypeWithTheSameTitleStaySeparateAndLaterRowsAreKept()
        {
            CASessionInformation.SessionComData = new SessionCommonData();
            var rows = new List<FavoritesResponse>
            {
                Row(ContentType.Community, "{\"Title\":\"Bridge design\",\"Description\":\"\",\"RecommendedBy\":\"Ann\"}"),
                Row(ContentType.Youtube, "{\"Title\":\"Bridge design\",\"RecommendedBy\":\"Joe\"}"),
                Row(ContentType.Community, "{\"Title\":\"Culvert tips\",\"Description\":\"\",\"RecommendedBy\":\"Joe\"}"),
            };

            List<CommonItem> items = RecommendToOthersDatabase.AddToCommonItemsList(false, new List<CommonItem>(), rows, SettingType.Recommendation_Raw);

            Assert.Equal(new[] { "Bridge design", "Bridge design", "Culvert tips" }, items.Select(i => i.Title));
            Assert.IsType<YouTubeItem>(items[1]);
        }
    }

    /// <summary>The relevance score of search results.</summary>
    public class RelevanceTests
    {
        public RelevanceTests()
        {
            LocalListener.ReadDefaultCodePageFirst();
        }

        [Fact]
        public void ResultsThatMatchEquallyAllScoreTheTopOfTheScale()
        {
            Relevance.relevanceDict = new Dictionary<string, double> { { "Comm_Title", 5 }, { "Comm_Multiplier", 1 } };
            var items = new List<CommonItem>
            {
                new RSSItem { Title = "Bridge deck news", Description = "", Link = "http://127.0.0.1/a" },
                new RSSItem { Title = "Bridge design", Description = "", Link = "http://127.0.0.1/b" },
            };

            Relevance.GetRelevance(items, "bridge");

            Assert.Equal(new[] { 100.0, 100.0 }, items.Select(i => i.Relevance));
        }
    }

    static class LocalListener
    {
        /// <summary>
        /// Content items sanitize their text with AngleSharp, which registers the code-page encodings; Mono
        /// cannot look up their default code page, which the local server's listener reads once. So the
        /// listener reads it first, whatever order the test classes run in.
        /// </summary>
        public static void ReadDefaultCodePageFirst()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(System.Net.HttpListener).Assembly.GetType("System.Net.HttpListenerRequestUriBuilder", true).TypeHandle);
        }
    }
}
