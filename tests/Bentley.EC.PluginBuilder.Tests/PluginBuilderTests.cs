using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.PluginBuilder;
using Bentley.EC.PluginBuilder.Modules;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.EC.PluginBuilder.Tests
{
    public class PluginBuilderTests
    {
        // Providers register on the process-wide services, so the plug-in is built once for the class.
        static readonly ECClass Pump = new ECClass("Pump");
        static readonly List<IECInstance> Pumps = new List<IECInstance>();
        const string PluginId = "PumpCatalogue";

        static PluginBuilderTests()
        {
            ECSchema schema = new ECSchema("Catalogue", 1, 0, "cat");
            schema.AddClass(Pump);
            Pump.Add(new ECProperty("Name", ECObjects.ECObjects.StringType));
            foreach (string name in new[] { "P-1", "P-2", "P-3" })
            {
                IECInstance pump = Pump.CreateInstance();
                pump.InstanceId = name;
                pump["Name"].StringValue = name;
                Pumps.Add(pump);
            }

            // The query module serves the pumps of the classes the query searches.
            EnumerableBasedQueryHandler query = (sender, connection, ecQuery, settings) =>
                Pumps.Where(pump => ecQuery.SearchClasses.Any(searchClass => searchClass.Class == pump.ClassDefinition));
            ECPlugin.Register(PluginId, builder => builder.SetDisplayLabel("Pump catalogue").SetSchemaSupport(schema).SetQuerySupport(query)
                .SetPolicyAssertionSupport(ECPluginBuilder.CommonPolicyAssertion.SupportsWindowsIntegratedAuthentication));
        }

        [Fact]
        public void BuiltPluginIsOpenedAndQueriedThroughTheServices()
        {
            ECSession session = SessionManager.CreateSession();
            RepositoryConnection connection = RepositoryConnectionServiceFactory.GetService().Open(session, PluginId, "-", null, null);
            PersistenceService persistence = PersistenceServiceFactory.GetService();

            Assert.Equal(new[] { "Catalogue.01.00" }, persistence.GetSchemaFullNames(connection));
            using (QueryResults results = persistence.ExecuteQuery(connection, new ECQuery(Pump), new ECQuerySettings(10)))
                Assert.Equal(new[] { "P-1", "P-2", "P-3" }, results.Select(pump => pump["Name"].StringValue));
        }

        [Fact]
        public void UnknownLocationAndClosedConnectionAreRejected()
        {
            ECSession session = SessionManager.CreateSession();
            RepositoryConnectionService repositories = RepositoryConnectionServiceFactory.GetService();
            Assert.Throws<LocationNotFoundException>(() => repositories.Open(session, PluginId, "elsewhere", null, null));

            RepositoryConnection connection = repositories.Open(session, PluginId, "-", null, null);
            repositories.Close(connection, null);
            Assert.Throws<ClosedRepositoryException>(() => PersistenceServiceFactory.GetService().ExecuteQuery(connection, new ECQuery(Pump), new ECQuerySettings(10)));
        }

        [Fact]
        public void IntegratedAuthenticationIsAdvertisedAndThePluginStaysVisible()
        {
            RepositoryConnectionServicePolicy policy = RepositoryConnectionServiceFactory.GetService().GetProviderPolicy(PluginId, null,
                RepositoryConnectionServicePolicy.PolicyAssertionNames.SupportsWindowsIntegratedAuthentication, RepositoryConnectionServicePolicy.PolicyAssertionNames.Hidden);
            Assert.True(policy.SupportsWindowsIntegratedAuthentication.Supported);
            Assert.False(policy.Hidden?.Supported ?? false);
        }

        [Fact]
        public void LocationsThatDifferInCaseOnlyAreOneRepository()
        {
            var comparer = new Bentley.EC.Plugin.RepositoryIdentifierEqualityComparer(false, System.StringComparison.OrdinalIgnoreCase);
            var repositories = new[] { new RepositoryIdentifier(PluginId, @"C:\Data\Pumps", null, null, null), new RepositoryIdentifier(PluginId, @"c:\data\pumps", null, null, null) };
            Assert.Single(repositories.Distinct(comparer));
        }
    }
}
