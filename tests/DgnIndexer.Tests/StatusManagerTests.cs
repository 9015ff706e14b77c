using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Bentley.DgnIndexer;
using DgnIndexer;
using Xunit;

namespace DgnIndexer.Tests
{
    public class StatusManagerTests
    {
        /// <summary>The service and the window's status manager, in a domain of the test's config (both endpoints).</summary>
        public sealed class Scenario : MarshalByRefObject
        {
            private sealed class Service : DgnIndexWindowsService
            {
                public void Start() => OnStart(new string[0]);
                public void Stop() => OnStop();
            }

            public string[] Run(string folder)
            {
                var results = new List<string>();
                string config = Path.Combine(folder, "config.xml");
                File.WriteAllText(config, "<configuration><DgnIndexerSection><DbLocation>" + Path.Combine(folder, "index.sdf") +
                    "</DbLocation><DirectoryList /><FileTypes><Name>dgn</Name></FileTypes></DgnIndexerSection></configuration>");
                Environment.SetEnvironmentVariable("DGNIndexerConfigFile", config);
                var service = new Service();
                service.Start();
                try
                {
                    var status = new StatusManager();
                    results.Add(status.IndexingServiceStatus);
                    var document = status.GetServerConfigFile();
                    results.Add(status.DbLocation);
                    status.SelectDirectoryPath(Path.Combine(folder, "designs"), true);
                    status.AddFileType("i.dgn");
                    status.SaveConfigFile(document);
                    results.Add(string.Join(",", status.GetDirectoryList()) + " " + status.CanRescan);
                    results.Add(string.Join(",", DgnIndexWindowsService.GetExtensionList()));

                    status.Rescan(status.GetDirectoryList());
                    results.Add(string.Join(",", File.ReadAllLines(Path.Combine(folder, "index.sdf")).Select(Path.GetFileName)));
                    status.RemoveFileType(new List<string> { "dgn" });
                    status.SaveConfigFile(document);
                    results.Add(string.Join(",", File.ReadAllLines(Path.Combine(folder, "index.sdf")).Select(Path.GetFileName)) + " " + string.Join(",", DgnIndexWindowsService.GetExtensionList()));
                }
                finally
                {
                    service.Stop();
                    Environment.SetEnvironmentVariable("DGNIndexerConfigFile", null);
                }
                results.Add(new StatusManager().IndexingServiceStatus);
                return results.ToArray();
            }
        }

        [Fact]
        public void The_window_edits_the_services_config_and_has_the_service_rescan_and_drop_a_file_type()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dgnindexer-ui-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "designs"));
            File.WriteAllText(Path.Combine(folder, "designs", "a.dgn"), "a");
            File.WriteAllText(Path.Combine(folder, "designs", "b.i.dgn"), "b");
            try
            {
                Assembly tests = typeof(Scenario).Assembly;
                var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
                var scenario = (Scenario)AppDomain.CreateDomain("indexer-ui", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(Scenario).FullName);
                string[] results = scenario.Run(folder);
                Assert.Equal(new[]
                {
                    "Running",
                    Path.Combine(folder, "index.sdf"),
                    Path.Combine(folder, "designs") + " True",
                    "dgn,i.dgn",
                    "a.dgn,b.i.dgn",
                    " i.dgn",
                    "Stopped",
                }, results);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void A_folder_is_checked_under_a_selected_location_and_undecided_above_one()
        {
            var status = new StatusManager();
            var config = new System.Xml.XmlDocument();
            config.LoadXml("<configuration><DgnIndexerSection><DirectoryList /></DgnIndexerSection></configuration>");
            typeof(StatusManager).GetField("m_config", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(status, config);
            status.SelectDirectoryPath("/data/projects/a", true);
            status.SelectDirectoryPath("/data/projects/a/b", true);
            status.SelectDirectoryPath("/data/projects", true);
            Assert.Equal(new[] { "/data/projects" }, status.GetDirectoryList());

            bool initializeChildren = false;
            Assert.Equal(StatusManager.PathRelationShip.Child, status.GetDirectoryRelationShip(ref initializeChildren, "/data/projects/a"));
            Assert.Equal(StatusManager.PathRelationShip.Unrelated, status.GetDirectoryRelationShip(ref initializeChildren, "/data/projects2"));
            Assert.False(initializeChildren);
            Assert.Equal(StatusManager.PathRelationShip.Parent, status.GetDirectoryRelationShip(ref initializeChildren, "/data"));
            Assert.True(initializeChildren);

            status.SelectDirectoryPath("/data/projects", false);
            Assert.Empty(status.GetDirectoryList());
        }
    }
}
