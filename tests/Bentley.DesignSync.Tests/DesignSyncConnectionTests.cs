using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.DesignSync.Tests
{
    /// <summary>
    /// A file-system repository (097's plug-in) of pumps under DesignSync: its connection, its transaction log of
    /// revisions, a past revision rebuilt in a copy of the folder, and the differences of two revisions.
    /// </summary>
    public class DesignSyncConnectionTests : IDisposable
    {
        const string PluginId = "Bentley.FsrECPlugin";
        const string SchemaXml =
            "<ECSchema schemaName=\"Plant\" nameSpacePrefix=\"p\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
            "<ECClass typeName=\"Pump\" isDomainClass=\"True\">" +
            "<ECProperty propertyName=\"Tag\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"Flow\" typeName=\"double\" />" +
            "</ECClass>" +
            "</ECSchema>";

        readonly string root = Path.Combine(Path.GetTempPath(), "ds_" + Guid.NewGuid().ToString("N"));
        readonly ECSession session = SessionManager.CreateSession();

        class Host : IHostAppDesignSyncConnection
        {
            public override string GetWorkingDirectory() => Path.GetTempPath();
            public override bool CreateTransactionLogEntries => true;
            public override bool MandateCommitMessages => false;
            public override string GetUserName() => "tester";
        }

        public DesignSyncConnectionTests() { Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath()); }

        public void Dispose()
        {
            SessionManager.CloseSession(session);
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        RepositoryConnection Open()
        {
            var connections = RepositoryConnectionServiceFactory.GetService();
            IECInstance properties = connections.GetCreationProperties(session, PluginId, null).Single().CreateInstance();
            properties["Location"].StringValue = root;
            connections.Create(session, PluginId, properties, null);
            File.WriteAllText(Path.Combine(root, "FSR", "Plant.01.00.ecschema.xml"), SchemaXml);
            return DesignSyncHelper.Open(session, PluginId, root, new ConnectionInfo(), true);
        }

        static IECInstance Pump(IECClass pump, string id, double flow)
        {
            IECInstance p = pump.CreateInstance();
            p.InstanceId = id;
            p["Tag"].StringValue = "P-" + id;
            p["Flow"].DoubleValue = flow;
            return p;
        }

        static Dictionary<string, double> Flows(DesignSyncConnection ds) =>
            ds.QueryAll(new[] { "Plant" }, null).ToDictionary(p => p.InstanceId, p => p["Flow"].DoubleValue);

        /// <summary>Revision 1.2 holds pumps a-d; revision 1.3 changes a and b, adds e and deletes d.</summary>
        DesignSyncConnection TwoVersions()
        {
            DesignSyncConnection ds = DesignSyncConnectionServiceFactory.CreateInstance(new Host(), Open());
            ds.Initialize("created");
            IECClass pump = PersistenceServiceFactory.GetService().LocateSchema(ds.Connection, "Plant.01.00", SchemaMatchType.Exact)["Pump"];
            var first = new ChangeSet();
            foreach (var (id, flow) in new[] { ("a", 1.0), ("b", 2.0), ("c", 3.0), ("d", 4.0) })
                first.Add(Pump(pump, id, flow), ChangeSetElementState.New);
            ds.UpdateRepository(first, "first version", 0, null, null, null, null, null, false);

            var second = new ChangeSet(true);
            var stored = ds.QueryAll(new[] { "Plant" }, null).ToDictionary(p => p.InstanceId);
            second.Add(stored.Values, ChangeSetElementState.Existing);
            stored["a"]["Flow"].DoubleValue = 10;
            second.MarkModified(stored["a"]);
            stored["b"]["Flow"].DoubleValue = 20;
            second.MarkModified(stored["b"]);
            second.MarkDeleted(stored["d"]);
            second.Add(Pump(pump, "e", 5), ChangeSetElementState.New);
            ds.UpdateRepository(second, "second version", 0, null, null, null, null, null, false);
            return ds;
        }

        static string[] Ids(IEnumerable<ECKey> keys) => keys.Select(k => k.InstanceId).OrderBy(i => i).ToArray();

        [Fact]
        public void TwoRevisionsAreLoggedAndGiveTheirChangedAddedAndDeletedInstances()
        {
            DesignSyncConnection ds = TwoVersions();

            Assert.Equal(new[] { "1.1", "1.2", "1.3" }, ds.GetAllTransactionLogInstances().Select(l => l["RevisionNumber"].StringValue).OrderBy(r => r).ToArray());
            DesignSyncConnection past = ds.GetRevision("1.2");
            Assert.Equal(new Dictionary<string, double> { { "a", 1 }, { "b", 2 }, { "c", 3 }, { "d", 4 } }, Flows(past));
            Assert.Equal(new[] { "a", "b", "c", "e" }, Flows(ds).Keys.OrderBy(k => k).ToArray());

            ISourceObjectSet set = Differencing.DifferencingSourceServiceFactory.CreateInstance(
                ds.CompareModels(ds.QueryAll(new[] { "Plant" }, null), past.QueryAll(new[] { "Plant" }, null)), null);
            Assert.Equal(new[] { "e" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.New)));
            Assert.Equal(new[] { "d" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.Deleted)));
            Assert.Equal(new[] { "a", "b" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.Modified)));
        }

        [Fact]
        public void AnAcceptedChangeIsWrittenAndARejectedOneIsNot()
        {
            DesignSyncConnection ds = TwoVersions();
            DesignSyncConnection past = ds.GetRevision("1.2");
            ISourceObjectSet set = Differencing.DifferencingSourceServiceFactory.CreateInstance(
                past.CompareModels(ds.QueryAll(new[] { "Plant" }, null), past.QueryAll(new[] { "Plant" }, null)), null);
            var statuses = new List<IObjectStatus>();
            foreach (var (id, state) in new[] { ("e", AcceptState.Accepted), ("d", AcceptState.Rejected) })
            {
                IObjectStatus status = set.CreateObjectStatusInstance(new ECKey("Plant", "Pump", id));
                status.AcceptedState = state;
                statuses.Add(status);
            }

            past.UpdateRepository(set.CreateChangeSet(false, statuses), "take e", 0, null, null, null, null, null, false);

            Assert.Equal(new[] { "P-a", "P-b", "P-c", "P-d", "P-e" }, past.QueryAll(new[] { "Plant" }, null).Select(p => p["Tag"].StringValue).OrderBy(t => t).ToArray());
        }

        [Fact]
        public void UndoingToARevisionTheLogDoesNotHoldIsRefusedAndKeepsTheHistory()
        {
            DesignSyncConnection ds = TwoVersions();

            Assert.False(ds.RevertToRevisionNumber("1.0"));
            Assert.Equal(new[] { "1.1", "1.2", "1.3" }, ds.GetAllTransactionLogInstances().Select(l => l["RevisionNumber"].StringValue).OrderBy(r => r).ToArray());
            Assert.Equal(new[] { "a", "b", "c", "e" }, Flows(ds).Keys.OrderBy(k => k).ToArray());
        }

        /// <summary>Copies each instance into the same class; refuses tanks when asked, and a relationship that lost an end.</summary>
        class CopyHandler : ITransformHandler
        {
            readonly bool refuseTanks;
            public CopyHandler(bool refuseTanks) { this.refuseTanks = refuseTanks; }
            public IECInstance GetTransformedInstance(IECInstance source)
            {
                if (refuseTanks && source.ClassDefinition.Name == "Tank")
                    return null;
                IECInstance copy = source.ClassDefinition.CreateInstance();
                copy.InstanceId = source.InstanceId;
                return copy;
            }
            public IECRelationshipInstance GetTransformedRelationshipInstance(IECRelationshipInstance source, IECInstance from, IECInstance to)
            {
                if (from == null || to == null)
                    return null;
                IECRelationshipInstance copy = (IECRelationshipInstance)source.ClassDefinition.CreateInstance();
                copy.Source = from;
                copy.Target = to;
                return copy;
            }
        }

        [Fact]
        public void AChangeSetOfRelatedInstancesIsTransformed()
        {
            var plant = new Bentley.ECObjects.Schema.ECSchema("Plant", 1, 0, "p");
            ECClass pump = new ECClass("Pump"), tank = new ECClass("Tank");
            ECRelationshipClass feeds = new ECRelationshipClass("PumpFeedsTank");
            feeds.Source.AddClass(pump);
            feeds.Target.AddClass(tank);
            foreach (IECClass ecClass in new IECClass[] { pump, tank, feeds })
                plant.AddClass(ecClass);
            IECInstance a = pump.CreateInstance(), t = tank.CreateInstance();
            a.InstanceId = "a";
            t.InstanceId = "t";
            IECRelationshipInstance aFeedsT = (IECRelationshipInstance)feeds.CreateInstance();
            aFeedsT.Source = a;
            aFeedsT.Target = t;
            a.GetRelationshipInstances().Add(aFeedsT);
            t.GetRelationshipInstances().Add(aFeedsT);
            var changes = new ChangeSet();
            changes.Add(new[] { a, t }, ChangeSetElementState.New);

            using (ChangeSet copied = DesignSyncHelper.TransformChangeSet(changes, new CopyHandler(false)))
                Assert.Equal(new[] { "Pump", "Tank", "PumpFeedsTank" }, copied.Cast<IECInstance>().Select(i => i.ClassDefinition.Name));
            // A handler that refuses tanks leaves out the tank and the relationship to it.
            using (ChangeSet copied = DesignSyncHelper.TransformChangeSet(changes, new CopyHandler(true)))
                Assert.Equal(new[] { "Pump" }, copied.Cast<IECInstance>().Select(i => i.ClassDefinition.Name));
        }

        [Fact]
        public void AnUnknownRepositoryKindOrNoConnectionIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => DesignSyncConnectionServiceFactory.CreateInstance(new Host(), null));
            var error = Assert.Throws<ApplicationApiTypeNotFoundException>(() => DesignSyncConnectionServiceFactory.CreateInstance(new Host(), new RepositoryConnection(session, new RepositoryIdentifier("Bentley.Other", root, null, null, null), new ConnectionInfo(), "other")));
            Assert.Equal("Application API type Bentley.Other is not a valid ApplicationApiType.", error.Message);
        }
    }
}
