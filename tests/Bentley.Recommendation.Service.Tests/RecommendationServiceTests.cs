using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Bentley.Connect.Client.Framework;
using Bentley.Recommendation.API.V1;
using Xunit;

namespace Bentley.Recommendation.Service.Tests
{
    /// <summary>
    /// The connection client with the recommendation service in its extensions folder, and the recommendation API's
    /// calls, in a domain whose configuration is this assembly's App.config. No connection client API service runs.
    /// </summary>
    public class ServiceSession : MarshalByRefObject
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "recommendation-service-" + Guid.NewGuid().ToString("N"));

        string CachePath => Path.Combine(Folder, "RecommendationCache.db");

        /// <summary>A cache file that is no database, then the client loads its extensions.</summary>
        public void Start()
        {
            Directory.CreateDirectory(Folder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(Folder, true); } catch (IOException) { } };
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Environment.CurrentDirectory = Folder;
            File.WriteAllText(CachePath, "not a database");
            string extensions = Path.Combine(Path.GetDirectoryName(typeof(Manager).Assembly.Location), "extensions");
            Directory.CreateDirectory(extensions);
            File.Copy(typeof(BentleyClientExtension).Assembly.Location, Path.Combine(extensions, Path.GetFileName(typeof(BentleyClientExtension).Assembly.Location)), true);
            try
            {
                Manager.LoadExtensions();
            }
            finally
            {
                Directory.Delete(extensions, true);
            }
        }

        public Dictionary<string, string> CacheEntries()
        {
            var entries = new Dictionary<string, string>();
            using (var connection = new SQLiteConnection("Data Source=" + CachePath + ";Version=3;Enlist=False;FailIfMissing=True;"))
            {
                connection.Open();
                using (var reader = new SQLiteCommand("SELECT Key, Value FROM KeyValuePairs", connection).ExecuteReader())
                    while (reader.Read())
                        entries[reader.GetString(0)] = reader.GetString(1);
            }
            return entries;
        }

        /// <summary>The cache file goes (the service's open connection keeps the unlinked file).</summary>
        public bool DeleteCache()
        {
            File.Delete(CachePath);
            return File.Exists(CachePath);
        }

        public void ClearCachesThroughTheApi() => API.V1.Service.Test_ClearCaches().Wait();

        public string IndustryNameThroughTheApi()
        {
            var log = new List<string>();
            API.V1.Service.SetLogger(log.Add);
            bool found = API.V1.Service.TryGetIndustryName(2, "en", new API.V1.Service.Behavior { AutoStartConnectClient = false }, out string name);
            API.V1.Service.SetLogger(line => { });
            return found + " '" + name + "' " + string.Join(" | ", log.FindAll(line => line.Contains("Exception:")));
        }
    }

    public sealed class ServiceFixture : IDisposable
    {
        public ServiceSession Session { get; }

        public ServiceFixture()
        {
            var tests = typeof(ServiceSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("recommendation-service", null, setup);
            Session = (ServiceSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(ServiceSession).FullName);
            Session.Start();
        }

        // The domain is left to the process's end, as unloading it while WCF threads wind down can abort under Mono.
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The recommendation service as the connection client loads it (an extension of its extensions folder), asked by
    /// the recommendation API over net.tcp.
    /// </summary>
    public class RecommendationServiceTests : IClassFixture<ServiceFixture>
    {
        readonly ServiceSession m_session;

        public RecommendationServiceTests(ServiceFixture fixture)
        {
            m_session = fixture.Session;
        }

        [Fact]
        public void A_cache_file_that_is_no_database_is_made_again_on_start()
        {
            var entries = m_session.CacheEntries();

            Assert.Equal("1", entries[CacheKeys.DataVersion]);
            Assert.Equal("0", entries[CacheKeys.BuddiRegion]);
            Assert.True(entries.ContainsKey(CacheKeys.ChangeDate));
        }

        [Fact]
        public void The_api_clearing_the_caches_makes_the_cache_again()
        {
            Assert.False(m_session.DeleteCache());

            m_session.ClearCachesThroughTheApi();

            Assert.Equal(new[] { CacheKeys.BuddiRegion, CacheKeys.ChangeDate, CacheKeys.DataVersion }, new SortedSet<string>(m_session.CacheEntries().Keys));
        }

        [Fact]
        public void Without_the_connection_client_no_industry_name_is_found_and_the_service_keeps_answering()
        {
            string answer = m_session.IndustryNameThroughTheApi();

            // The service answered (with a fault), rather than not being reached.
            Assert.StartsWith("False ''", answer);
            Assert.Contains("System.ServiceModel.FaultException", answer);

            m_session.ClearCachesThroughTheApi();
        }

        static class CacheKeys
        {
            public const string ChangeDate = "CHANGE_DATE", DataVersion = "DATA_VERSION", BuddiRegion = "BUDDI_REGION";
        }
    }
}
