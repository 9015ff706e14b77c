using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.EC.Persistence.Tests
{
    public class QueryTests
    {
        readonly ECSchema schema;
        readonly ECClass widget;

        public QueryTests()
        {
            widget = TestSchema.CreateWidgetClass(out schema);
        }

        [Fact]
        public void WhereCriteriaDescribeAndSelectInstances()
        {
            ECQuery query = new ECQuery(widget);
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.GT, widget["Size"], 5));
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.LIKE, widget["Name"], "ge*"));

            Assert.Equal("(Size > 5 AND Name LIKE ge* )", query.WhereClause.ToString());

            IECInstance[] instances = { TestSchema.Widget(widget, "a", "gear", 7), TestSchema.Widget(widget, "b", "cog", 9), TestSchema.Widget(widget, "c", "gear", 2) };
            Assert.Equal(new[] { true, false, false }, instances.Select(i => EvaluationHelper.IsMatch(null, i, query.WhereClause)));

            // The compiled form of the criteria selects the same instances.
            WhereCriterionEvaluationHandler compiled = new WhereCriterionCompiler().EvaluateWhereCriteria(query.WhereClause);
            Assert.Equal(new[] { true, false, false }, instances.Select(i => compiled(i, null)));
        }

        [Fact]
        public void ServicePagesSortedResultsOfAProvider()
        {
            MemoryProvider provider = new MemoryProvider(schema);
            for (int size = 0; size < 10; size++)
                provider.Instances.Add(TestSchema.Widget(widget, "w" + size, "n" + size, size));
            PersistenceService service = PersistenceServiceFactory.GetPrivateService(new List<PersistenceProvider> { provider });
            RepositoryConnection connection = new RepositoryConnection(SessionManager.CreateSession(), new RepositoryIdentifier(MemoryProvider.ID, "memory", "memory", "", null), null, "tester");

            // Sizes 3..9, largest first, the third to fifth of them, in pages of two.
            ECQuery query = new ECQuery(widget);
            query.WhereClause.Add(new PropertyExpression(RelationalOperator.GTEQ, widget["Size"], 3));
            query.OrderBy.Add("Size", false);
            query.ResultRangeOffset = 2;
            query.MaxResults = 3;
            using (QueryResults results = service.ExecuteQuery(connection, query, new ECQuerySettings(2)))
            {
                Assert.Equal(new[] { "w7", "w6", "w5" }, results.ElementsInAllPages.Select(i => i.InstanceId));
                Assert.Equal(2, results.PageCount);
            }
        }

        [Fact]
        public void NestedCriteriaKeepTheirGroupingInECSql()
        {
            WhereCriteria either = new WhereCriteria(new PropertyExpression(RelationalOperator.EQ, widget["Name"], "a"));
            either.Add(new PropertyExpression(RelationalOperator.EQ, widget["Name"], "b"));
            either.SetLogicalOperatorBefore(1, LogicalOperator.OR);
            WhereCriteria where = new WhereCriteria(new PropertyExpression(RelationalOperator.GT, widget["Size"], 5));
            where.Add(either);
            where.Add(new WhereCriteria());

            // The empty group adds nothing, and the OR stays inside its group.
            Assert.Equal("(w.[Size] > 5 ) AND ((w.[Name] = 'a' ) OR (w.[Name] = 'b' ) ) ",
                         where.ToECSql(widget, new Dictionary<string, string> { { "PersTest.Widget", "w" } }));
        }

        [Fact]
        public void SiblingRelatedCriteriaJoinFromTheSearchClass()
        {
            ECRelationshipClass holds = new ECRelationshipClass("Holds");
            holds.Source.AddClass(widget);
            holds.Target.AddClass(widget);
            schema.AddClass(holds);
            ECQuery query = new ECQuery(widget);
            query.WhereClause.Add(new RelatedCriterion(new QueryRelatedClassSpecifier(holds, RelatedInstanceDirection.Forward, widget)));
            query.WhereClause.Add(new RelatedCriterion(new QueryRelatedClassSpecifier(holds, RelatedInstanceDirection.Backward, widget)));

            // Each join gets its own aliases, and the second one starts again from the search class c0.
            string ecsql = query.ToECSqlString(0);
            Assert.Contains("rel1 ON c0.ECInstanceId = rel1.TargetECInstanceId", ecsql);
            Assert.Contains("[PersTest].[Widget] c2 ON c2.ECInstanceId = rel1.SourceECInstanceId", ecsql);
        }

        [Fact]
        public void CompiledRelatedCriterionTestsTheRelatedInstance()
        {
            ECRelationshipClass holds = new ECRelationshipClass("Holds");
            holds.Source.AddClass(widget);
            holds.Target.AddClass(widget);
            schema.AddClass(holds);
            IECInstance[] boxes = { TestSchema.Widget(widget, "b1", "box", 1), TestSchema.Widget(widget, "b2", "box", 1) };
            IECInstance[] held = { TestSchema.Widget(widget, "g", "gear", 7), TestSchema.Widget(widget, "c", "cog", 2) };
            for (int i = 0; i < 2; i++)
            {
                IECRelationshipInstance link = (IECRelationshipInstance)holds.CreateInstance();
                ECRelationshipHelper.SetSource(link, boxes[i]);
                ECRelationshipHelper.SetTarget(link, held[i]);
            }
            WhereCriteria where = new WhereCriteria(new RelatedCriterion(new QueryRelatedClassSpecifier(holds, RelatedInstanceDirection.Forward, widget),
                                                                         new WhereCriteria(new PropertyExpression(RelationalOperator.GT, widget["Size"], 5))));

            WhereCriterionEvaluationHandler compiled = new WhereCriterionCompiler().EvaluateWhereCriteria(where);

            // Only the box that holds a widget larger than 5 matches.
            Assert.Equal(new[] { true, false }, boxes.Select(b => compiled(b, null)));
        }

        [Fact]
        public void ExpandingSelectAllKeepsItForASkippedPolymorphicClass()
        {
            ECQuery query = new ECQuery(new SearchClass(widget, true));
            query.SelectClause.SelectAllProperties = true;

            QueryHelper.ExpandSelectAllCriteria(query, false, true);

            Assert.True(query.SelectClause.SelectAllProperties);
        }

        [Fact]
        public void QueryOfAnUnknownClassFails()
        {
            Assert.Throws<ECObjectsException.ClassNotFound>(() => QueryHelper.CreateQuery(schema, "Gadget"));
        }

        /// <summary>A provider holding its instances in a list; it selects them by the query's classes and where-criteria.</summary>
        class MemoryProvider : PersistenceProvider
        {
            internal const string ID = "Memory.Plugin";
            readonly IECSchema m_schema;
            internal readonly List<IECInstance> Instances = new List<IECInstance>();

            internal MemoryProvider(IECSchema schema) { m_schema = schema; }

            public override ECPluginIdentifier GetECPluginIdentifier(ECSession session) { return new ECPluginIdentifier(ID, "Memory"); }
            public override string[] GetLocalSchemaNames(RepositoryConnection connection) { return new[] { m_schema.FullName }; }
            public override IECSchema GetSchema(RepositoryConnection connection, string schemaFullName) { return schemaFullName == m_schema.FullName ? m_schema : null; }

            public override QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
            {
                List<IECInstance> found = Instances.Where(i => query.Classes.Contains(i.ClassDefinition) && EvaluationHelper.IsMatch(null, i, query.WhereClause)).ToList();
                return new QueryResults(connection, found.Count, pageSize, new ListBasedRandomCursorDataSupplier<IECInstance>(found), query);
            }

            public override void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters) { throw new System.NotSupportedException(); }
            public override void ExecuteOperations(RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters) { throw new System.NotSupportedException(); }
            public override void ExecuteOperations(RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters) { throw new System.NotSupportedException(); }
        }
    }
}
