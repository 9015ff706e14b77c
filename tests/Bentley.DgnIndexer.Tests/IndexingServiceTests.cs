using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Bentley.DgnIndexer;
using Xunit;

namespace Bentley.DgnIndexer.Tests
{
    public class IndexingServiceTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "dgnindex-" + Guid.NewGuid().ToString("N"));

        private sealed class Service : DgnIndexWindowsService
        {
            public void Start() => OnStart(new string[0]);
            public void Stop() => OnStop();
        }

        /// <summary>Runs the service in a domain of the test's own config, which holds the service's endpoint.</summary>
        public sealed class ServiceSession : MarshalByRefObject
        {
            private readonly Service m_service = new Service();
            public void Start() => m_service.Start();
            public void Stop() => m_service.Stop();
        }

        private static ServiceSession StartInDomain()
        {
            Assembly tests = typeof(ServiceSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            var session = (ServiceSession)AppDomain.CreateDomain("indexer", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(ServiceSession).FullName);
            session.Start();
            return session;
        }

        public IndexingServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(m_folder, "designs", "sub"));
            Environment.SetEnvironmentVariable("DGNIndexerConfigFile", Path.Combine(m_folder, "config.xml"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DGNIndexerConfigFile", null);
            Directory.Delete(m_folder, true);
        }

        private string WriteConfig(string dbLocations)
        {
            File.WriteAllText(Path.Combine(m_folder, "config.xml"),
                "<configuration><DgnIndexerSection>" + dbLocations +
                "<DirectoryList><Directory><LocalDirectory>" + Path.Combine(m_folder, "designs") + "</LocalDirectory><IsRecursive>true</IsRecursive></Directory></DirectoryList>" +
                "<FileTypes><Name>dgn</Name><Name>i.dgn</Name></FileTypes></DgnIndexerSection></configuration>");
            return Path.Combine(m_folder, "index.sdf");
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void The_service_indexes_the_folders_design_files_and_one_added_while_it_runs_and_answers_its_client()
        {
            string index = WriteConfig("<DbLocation>" + Path.Combine(m_folder, "index.sdf") + "</DbLocation>");
            File.WriteAllText(Path.Combine(m_folder, "designs", "a.dgn"), "a");
            File.WriteAllText(Path.Combine(m_folder, "designs", "sub", "b.dgn"), "b");
            File.WriteAllText(Path.Combine(m_folder, "designs", "notes.txt"), "not a design file");
            ServiceSession service = StartInDomain();
            try
            {
                Assert.Equal(new[] { Path.Combine(m_folder, "designs", "a.dgn"), Path.Combine(m_folder, "designs", "sub", "b.dgn") }, File.ReadAllLines(index));

                File.WriteAllText(Path.Combine(m_folder, "designs", "c.dgn"), "c");
                Assert.True(WaitFor(() => File.ReadAllLines(index).Length == 3));

                var factory = new ChannelFactory<IDgnIndexHarvestQueryService>(new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:4986/DgnIndexingService");
                IDgnIndexHarvestQueryService client = factory.CreateChannel();
                DgnIndexerConfig config = client.GetConfig();
                Assert.Equal(index, config.ConnectionString);
                Assert.Equal(Path.Combine(m_folder, "config.xml"), config.Location);
                Assert.Equal(Path.Combine(m_folder, "designs"), Assert.Single(config.DirectoryMap).LocalDirectory);
                Assert.True(config.DirectoryMap[0].IsRecursive);
                Assert.Equal(0, client.GetStatus().QueueLength);

                client.RemoveExtensions(new[] { "dgn" });
                Assert.Empty(File.ReadAllLines(index));
                factory.Close();
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void A_config_without_exactly_one_database_location_is_refused()
        {
            WriteConfig("<DbLocation>/a</DbLocation><DbLocation>/b</DbLocation>");
            Assert.Throws<InvalidOperationException>(() => new Service().Start());

            File.Delete(Path.Combine(m_folder, "config.xml"));
            Assert.Throws<InvalidOperationException>(() => new Service().Start());
        }
    }
}
