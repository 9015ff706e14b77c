using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Xunit;

namespace Bentley.DesignSync.Differencing.Tests
{
    /// <summary>
    /// Two versions of a small pump list: in the new one (the source) pumps a and b have another flow, e is added and
    /// d is deleted; c is the same. The differencing service compares it with the old one (the target).
    /// </summary>
    public class DifferencingTests
    {
        const string SchemaXml =
            "<ECSchema schemaName=\"Plant\" nameSpacePrefix=\"p\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
            "  <ECClass typeName=\"Pump\" isDomainClass=\"True\">" +
            "    <ECProperty propertyName=\"Tag\" typeName=\"string\" />" +
            "    <ECProperty propertyName=\"Flow\" typeName=\"double\" />" +
            "  </ECClass>" +
            "</ECSchema>";

        readonly IECClass pump;

        public DifferencingTests()
        {
            ECObjects.ECObjects.Initialize();
            pump = new ECSchemaXmlStringReader(SchemaXml).Deserialize()["Pump"];
        }

        IECInstance Pump(string id, double flow)
        {
            IECInstance instance = pump.CreateInstance();
            instance.InstanceId = id;
            instance["Tag"].StringValue = "P-" + id;
            instance["Flow"].DoubleValue = flow;
            return instance;
        }

        class StoredDecisions : IAlwaysRejectedResults
        {
            public IList<IECInstance> Instances = new List<IECInstance>();
            public IList<IECInstance> GetAlwaysRejectedInstances() => Instances;
            public string GetApplicationName() => "Viewer";
        }

        ISourceObjectSet Compare(bool applySyncID = true, IAlwaysRejectedResults decisions = null)
        {
            var oldVersion = new[] { Pump("a", 1), Pump("b", 2), Pump("c", 3), Pump("d", 4) };
            var newVersion = new[] { Pump("a", 10), Pump("b", 20), Pump("c", 3), Pump("e", 5) };
            var comparer = new ObjectSetComparer(new HashedObjectSet(null, applySyncID, false, newVersion, false),
                                                 new HashedObjectSet(null, applySyncID, false, oldVersion, false));
            return DifferencingSourceServiceFactory.CreateInstance(comparer, decisions);
        }

        static string[] Ids(IEnumerable<ECKey> keys) => keys.Select(k => k.InstanceId).OrderBy(i => i).ToArray();

        [Fact]
        public void TwoVersionsGiveTheirFourDifferences()
        {
            ISourceObjectSet set = Compare();

            Assert.Equal(new[] { "a", "b" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.Modified)));
            Assert.Equal(new[] { "e" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.New)));
            Assert.Equal(new[] { "d" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.Deleted)));
            Assert.Equal(DiffStatus.Equal, set.GetStatus(new ECKey("Plant", "Pump", "c")));

            var a = new ECKey("Plant", "Pump", "a");
            Assert.True(set.IsPropertyModified(a, "Flow"));
            Assert.False(set.IsPropertyModified(a, "Tag"));
            Assert.Equal(10.0, set.GetSourceInstance(a)["Flow"].DoubleValue);
            Assert.Equal(1.0, set.GetTargetInstance(a)["Flow"].DoubleValue);
            Assert.Null(set.GetSourceInstance(new ECKey("Plant", "Pump", "d")));
        }

        [Fact]
        public void OnlyAcceptedChangesGoIntoTheChangeSet()
        {
            ISourceObjectSet set = Compare();
            var statuses = new List<IObjectStatus>();
            foreach (var (id, state) in new[] { ("a", AcceptState.Accepted), ("b", AcceptState.Rejected), ("e", AcceptState.Accepted), ("d", AcceptState.Rejected) })
            {
                IObjectStatus status = set.CreateObjectStatusInstance(new ECKey("Plant", "Pump", id));
                status.AcceptedState = state;
                statuses.Add(status);
            }

            ChangeSet changes = set.CreateChangeSet(false, statuses);

            Assert.Equal(2, changes.Count);
            IECInstance modified = changes.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements).Single();
            Assert.Equal(10.0, modified["Flow"].DoubleValue);
            IECInstance added = changes.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements).Single();
            Assert.Equal("P-e", added["Tag"].StringValue);
        }

        [Fact]
        public void AnAlwaysRejectedChangeIsRecordedAndComesBackRejected()
        {
            var decisions = new StoredDecisions();
            ISourceObjectSet set = Compare(decisions: decisions);
            var b = new ECKey("Plant", "Pump", "b");
            IObjectStatus status = set.CreateObjectStatusInstance(b);
            Assert.Equal(AcceptState.Undecided, status.AcceptedState);
            status.AcceptedState = AcceptState.AlwaysRejected;

            ChangeSet changes = set.CreateChangeSet(false, new[] { status });

            IECInstance record = Assert.Single(changes);
            Assert.Equal("RejectAlwaysChangeStatus", record.ClassDefinition.Name);
            Assert.Equal(ChangeSetElementState.New, changes.GetState(record));
            Assert.True((bool) record["AlwaysRejected"].NativeValue);

            decisions.Instances.Add(record);
            Assert.Equal(AcceptState.AlwaysRejected, Compare(decisions: decisions).CreateObjectStatusInstance(b).AcceptedState);
        }

        [Fact]
        public void AChangeSetGivesItsChangesAsDifferences()
        {
            var changes = new ChangeSet(true);
            IECInstance a = Pump("a", 1), b = Pump("b", 2), c = Pump("c", 3), d = Pump("d", 4);
            changes.Add(new[] { a, b, c, d }, ChangeSetElementState.Existing);
            a["Flow"].DoubleValue = 10;
            changes.MarkModified(a);
            b["Flow"].DoubleValue = 20;
            changes.MarkModified(b);
            changes.MarkDeleted(d);
            changes.Add(Pump("e", 5), ChangeSetElementState.New);

            ISourceObjectSet set = DifferencingSourceServiceFactory.CreateInstance(changes);

            Assert.Equal(new[] { "a", "b" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.Modified)));
            Assert.Equal(new[] { "e" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.New)));
            Assert.Equal(new[] { "d" }, Ids(set.GetInstanceKeysWithStatus(DiffStatus.Deleted)));
            Assert.Equal(DiffStatus.Equal, set.GetStatus(new ECKey("Plant", "Pump", "c")));
        }

        [Fact]
        public void AChangeSetWithoutBaselinesHoldsEachChangeOnce()
        {
            var changes = new ChangeSet(true);
            IECInstance a = Pump("a", 1);
            changes.Add(new[] { a }, ChangeSetElementState.Existing);
            a["Flow"].DoubleValue = 10;
            changes.MarkModified(a);
            changes.Add(Pump("e", 5), ChangeSetElementState.New);

            ChangeSet result = DifferencingSourceServiceFactory.CreateInstance(changes).CreateChangeSet(false);

            Assert.Equal(2, result.Count);
            Assert.Equal(ChangeSetElementState.Modified, result.GetState(a));
        }

        [Fact]
        public void AComparisonWithoutSyncIdsIsRefused()
        {
            var error = Assert.Throws<InvalidOperationException>(() => Compare(applySyncID: false));
            Assert.Equal("ObjectSetComparer must have SyncID enabled", error.Message);
        }
    }
}
