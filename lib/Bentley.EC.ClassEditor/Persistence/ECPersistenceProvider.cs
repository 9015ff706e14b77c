/*
 * Serves the MetaSchema only to connections whose plug-in id matches, and does nothing for any
 * other connection. Queries, commits and class editor operations all use the workspace stored in
 * the connection's session, which GetWorkspace fetches. Each read or write of that workspace runs
 * between Unsupplement and a Resupplement in a finally block. That way containers show only their
 * own custom attributes while the work runs, and the schemas are supplemented again even when the
 * work throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// The persistence provider of the class editor EC plug-in: it serves the MetaSchema, answers queries with the
    /// MetaSchema instances of the connection's workspace, writes committed change sets back into the workspace's
    /// schemas and runs the class editor's operations.
    /// </summary>
    public class ECPersistenceProvider : BasicPersistenceProvider
        {
        public ECPersistenceProvider ()
            : base (ECCEReposConnProv.IdManager, ClassEditorConnections.Instance)
            {
            }

        protected override ECPolicyManager<PersistenceServicePolicy> InitializePolicyManager ()
            {
            return new HandlerBasedECPolicyManager<PersistenceServicePolicy> (PluginIdManager, ConnectionManager);
            }

        public override string[] GetLocalSchemaNames (RepositoryConnection connection)
            {
            // A connection of another plug-in gets null, not an empty array.
            return PluginIdManager.IsMatchingPluginId (connection) ? new[] { MetaSchema.FullName } : null;
            }

        public override IECSchema GetSchema (RepositoryConnection connection, string schemaFullName)
            {
            return PluginIdManager.IsMatchingPluginId (connection) && MetaSchema.FullName == schemaFullName ? MetaSchema.Schema : null;
            }

        public override QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            if (!PluginIdManager.IsMatchingPluginId (connection))
                return null;
            ArgumentChecker.ThrowIfNull (query, "query");

            ECClassEditorWorkspace workspace = GetWorkspace (connection);
            List<IECInstance> found;
            // Instances are built from the unsupplemented schemas, so a supplemental custom
            // attribute shows up under its own schema rather than merged into the primary one.
            workspace.Unsupplement ();
            try
                {
                MetaQueryEvaluation evaluation = new MetaQueryEvaluation ();
                // ToList must stay inside the try block: Where is lazy, so without it the
                // instances would be filtered after Resupplement had already changed the schemas.
                // An instance is kept only when its class is searched and it passes the where
                // clause, with ids compared through MetaQueryEvaluation.
                found = MetaInstances.Build (workspace).Where (instance => IsSearched (query, instance) && evaluation.EvaluateWhereCriteria (null, instance, query.WhereClause)).ToList ();
                }
            finally
                {
                workspace.Resupplement ();
                }
            // The whole result is already in memory, so the count is exact and the cursor just
            // pages through the list.
            return new QueryResults (connection, found.Count, querySettings, new ListBasedRandomCursorDataSupplier<IECInstance> (found), query);
            }

        public override void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            if (!PluginIdManager.IsMatchingPluginId (connection))
                return;
            ArgumentChecker.ThrowIfNull (changeSet, "changeSet");

            ECClassEditorWorkspace workspace = GetWorkspace (connection);
            workspace.Unsupplement ();
            try
                {
                // The change set is written while containers hold only their own custom
                // attributes, so edits land on the schema they belong to. Resupplement then folds
                // the supplementals back into their primaries.
                MetaInstances.Write (workspace, changeSet);
                }
            finally
                {
                workspace.Resupplement ();
                }
            }

        /// <summary>
        /// Runs the operations on the instances the query finds. Unlike other plug-ins the operations run even when the
        /// query finds nothing, since the class editor's operations work on the workspace itself.
        /// </summary>
        public override void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            if (!PluginIdManager.IsMatchingPluginId (connection))
                return;
            // The results are disposed only after every operation has run on the instances they
            // hold; 50 is the page size of the query settings.
            using (QueryResults results = ExecuteQuery (connection, query, new ECQuerySettings (50, loadModifiers, extendedParameters)))
                ExecuteOperations (connection, results, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
            }

        public override void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            if (!PluginIdManager.IsMatchingPluginId (connection))
                return;
            ConnectionManager.ThrowIfConnectionClosed (connection);

            ECClassEditorWorkspace workspace = GetWorkspace (connection);
            // A null container still lets the operations run, with an empty instance list.
            List<IECInstance> instances = null == container ? new List<IECInstance> () : container.ElementsInAllPages.ToList ();
            foreach (ECOperation operation in operationSequence ?? new ECOperation[0])
                {
                ClassEditorOperation classEditorOperation = operation as ClassEditorOperation;
                if (null != classEditorOperation)
                    {
                    // Each class editor operation gets its own unsupplement and resupplement pair.
                    // The next operation therefore starts from schemas already supplemented with
                    // the previous operation's changes.
                    workspace.Unsupplement ();
                    try
                        {
                        classEditorOperation.Execute (workspace, instances);
                        }
                    finally
                        {
                        workspace.Resupplement ();
                        }
                    }
                else if (!operation.IgnoreIfNotSupported)
                    {
                    // This stops the remaining operations. Changes made by earlier operations in
                    // the sequence stay in the workspace.
                    throw ThrowingPolicy.Apply (new NotSupportedException ("The class editor does not support the operation " + operation.GetType ().Name + "."));
                    }
                }
            }

        /// <summary>The workspace of an open class editor connection.</summary>
        internal static ECClassEditorWorkspace GetWorkspace (RepositoryConnection connection)
            {
            // A closed connection throws here, before its session is read.
            ClassEditorConnections.Instance.ThrowIfConnectionClosed (connection);
            ECClassEditorWorkspace workspace = connection.Session[ECClassEditorWorkspace.SessionKey] as ECClassEditorWorkspace;
            if (null == workspace)
                throw ThrowingPolicy.Apply (new ProgrammerException ("The class editor connection has no workspace in its session."));
            return workspace;
            }

        /// <summary>
        /// True when the instance is of a searched class. A search for CustomAttributeContainerDef also finds the
        /// custom attributes (which its ids then select by their own or their container's id).
        /// </summary>
        private static bool IsSearched (ECQuery query, IECInstance instance)
            {
            IECClass instanceClass = instance.ClassDefinition;
            foreach (SearchClass searchClass in query.SearchClasses)
                {
                // This matches the exact class, or, for a polymorphic search, any class deriving
                // from the searched one.
                if (instanceClass == searchClass.Class || (searchClass.IsPolymorphic && instanceClass.Is (searchClass.Class)))
                    return true;
                // Custom attribute instances have classes from workspace schemas, not the
                // MetaSchema. A search for CustomAttributeContainerDef therefore accepts any
                // instance of a class outside the MetaSchema, and the id criteria narrow the
                // result.
                if (searchClass.Class == MetaSchema.Class ("CustomAttributeContainerDef") && instanceClass.Schema != MetaSchema.Schema)
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Where criteria over MetaSchema instances: ids match without their supplemented mark, and a custom attribute
        /// matches the id of its container as well as its own.
        /// </summary>
        private sealed class MetaQueryEvaluation : EvaluationHelper
            {
            public override bool EvaluateECInstanceIdExpression (IECInstance instance, ECInstanceIdExpression instanceIdExpression)
                {
                string own = InstanceIdWrapper.Normalize (instance.InstanceId);
                string container = InstanceIdWrapper.Normalize (InstanceIdWrapper.GetContainerInstanceId (instance.InstanceId));
                // The instance matches when any requested id, once normalized, equals its own id
                // or its container's id. For example, a query for a class definition's id also
                // returns the custom attributes set on that class.
                return instanceIdExpression.InstanceIdSet.Select (InstanceIdWrapper.Normalize).Any (id => id == own || id == container);
                }
            }
        }
    }
