/*
 * Adapts a repository connection to DesignSyncConnection with a policy in which all seven revision
 * and transaction log features are reported as unsupported. UpdateRepository checks that the
 * connection is open, optionally passes the change set through a transform handler, and writes
 * transaction log entries when the host asks for them. It then splits the transformed instances by
 * change state into inserts, updates and deletes. Each group is written by its own
 * ExecuteOperations call with a single operation, in the fixed order insert, update, delete. A
 * committed event is raised after all three, and a transformed change set created here is disposed
 * on every exit from the try block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Interfaces = Bentley.DesignSync.Interfaces;

using ECO = Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Operations;
using ECS = Bentley.ECSystem;
using ECP = Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.DesignSync
{
    internal class PWDesignSyncConnection : DesignSyncConnection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PWDesignSyncConnection"/> class.
        /// </summary>
        /// <param name="hostManager">The host manager functions as a factory for different hosting applications.</param>
        /// <param name="connection">The connection.</param>
        internal PWDesignSyncConnection(Interfaces.IHostAppDesignSyncConnection hostManager, RepositoryConnection connection)
            : base(hostManager, connection)
        {
        }

        public override DesignSyncPolicy GetPolicy()
        {
            DesignSyncPolicy policy = new DesignSyncPolicy(ECS.ECPolicyEnforcement.None);
            policy.SupportsTransactionLog = new PolicyAssertion(false);
            policy.SupportsAlwaysRejectedOption = new PolicyAssertion(false);
            policy.SupportsRevisionDifferencing = new PolicyAssertion(false);
            policy.SupportsViewRevisionData = new PolicyAssertion(false);
            policy.SupportsRevisionRecover = new PolicyAssertion(false);
            policy.SupportsRevisionUpdate = new PolicyAssertion(false);
            policy.SupportsRevisionMerge = new PolicyAssertion(false);
            policy.SetReadOnly();
            return policy;
        }

        /// <summary>
        /// Updates the repository.
        /// </summary>
        /// <param name="changeSet">The change set.</param>
        /// <param name="commitMessage">The commit message.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="preCommitSequence">The pre commit sequence.</param>
        /// <param name="postCommitSequence">The post commit sequence.</param>
        /// <param name="batchExecutionController">The batch execution controller.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <param name="transformHandler">The transform handler.</param>
        /// <param name="isMajorRevision">Whether this is a major revision.</param>
        public override void UpdateRepository(
            ECP.ChangeSet changeSet,
            string commitMessage,
            ECP.WriteModifiers writeModifiers,
            IList<ECS.Operations.ECOperation> preCommitSequence,
            IList<ECS.Operations.ECOperation> postCommitSequence,
            BatchExecutionController<ECO.IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters,
            Interfaces.ITransformHandler transformHandler,
            bool isMajorRevision)
        {
            // A null change set is rejected before the connection is touched or anything is
            // logged.
            if (changeSet == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("changeSet"));
            }

            // The state is read with the caller's extended parameters; any state other than Open
            // stops the update before anything is written.
            if (DesignSyncHelper.GetConnectionState(Connection, extendedParameters) != ECS.Repository.ConnectionState.Open)
            {
                throw new Bentley.ECSystem.Repository.LocationNotFoundException("Repository could not be accessed");
            }
            // The items are partitioned from the transformed set. A set created by the transform
            // handler is disposed later.
            ECP.ChangeSet transformedChangeSet = changeSet;
            if (null != transformHandler)
            {
                // Without a handler, the caller's own set is partitioned as it is.
                transformedChangeSet = new TransformManager(transformHandler).TransformChangeSet(changeSet);
            }

            var schemaContext = ECP.PersistenceServiceFactory.GetService().GetSchemaContext(Connection);

            string schemaName = "IntegratedStructuralModel";
            var designSyncSchema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName + ".01.00", Bentley.ECObjects.Schema.SchemaMatchType.LatestWriteCompatible, null, schemaContext);

            // The log entry is built from the original, untransformed change set and runs outside
            // the try block, so an exception here propagates before any instance is written.
            if (HostManager.CreateTransactionLogEntries)
            {
                //This needs to be done before we start saving the actual instance data. 
                //This is because we need to Update instances action type. 
                Logger.debug("Adding transaction log ... ");
                AddTransactionLogEntry(changeSet, commitMessage, batchExecutionController, extendedParameters, isMajorRevision);
            }
            try
            {
                // Look for all insert changes

                IList<ECO.IECInstance> insertInstances = new List<ECO.IECInstance>();
                IList<ECO.IECInstance> updateInstances = new List<ECO.IECInstance>();
                IList<ECO.IECInstance> deleteInstances = new List<ECO.IECInstance>();
                // Each instance goes into at most one list; instances in any state other than New,
                // Modified or Deleted are skipped and never written.
                foreach (ECO.IECInstance instance in transformedChangeSet)
                {
                    ECP.ChangeSetElementState state = transformedChangeSet.GetState(instance);
                    switch (state)
                    {
                        case ECP.ChangeSetElementState.New:
                            insertInstances.Add(instance);
                            break;
                        case ECP.ChangeSetElementState.Modified:
                            updateInstances.Add(instance);
                            break;
                        case ECP.ChangeSetElementState.Deleted:
                            deleteInstances.Add(instance);
                            break;
                    }
                }
                // Update instances in the cache

                if (insertInstances.Count > 0)
                {
                    // Empty groups are skipped entirely. Because each group is a separate
                    // ExecuteOperations call, an exception in updates or deletes is raised after
                    // the earlier calls have already returned.
                    InsertItems(insertInstances);
                }
                if (updateInstances.Count > 0)
                {
                    UpdateItems(updateInstances);
                }
                if (deleteInstances.Count > 0)
                {
                    DeleteItems(deleteInstances);
                }

                // Subscribers are notified only after all data has been written.
                UpdateRepositoryChangeSetCommittedEventArgs eventArgs = new UpdateRepositoryChangeSetCommittedEventArgs();
                OnUpdateRepositoryChangeSetCommitted(eventArgs);
            }
            catch
            {
                // The bare rethrow keeps the original stack trace, and the finally block still
                // runs.
                throw;
            }
            finally
            {
                // The reference comparison ensures only a set produced by the transform handler is
                // disposed, never the caller's.
                if (null != transformedChangeSet && transformedChangeSet != changeSet)
                {
                    transformedChangeSet.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps the list in a pageable container fed by a forward cursor over the list, with the
        /// list count and 20 as its size arguments, then runs one insert operation over it.
        /// </summary>
        private void InsertItems(IList<ECO.IECInstance> insertList)
        {
            PageableContainer<ECO.IECInstance> _container = new PageableContainer<ECO.IECInstance>(Connection, insertList.Count, 20, new ForwardCursorDataSupplier<ECO.IECInstance>(insertList));

            List<ECOperation> opList = new List<ECOperation>();
            opList.Add(new InsertOperation());

            try
            {
                // The container supplies the instances to write, with no load or write modifiers
                // and null for the last two arguments.
                ECP.PersistenceServiceFactory.GetService().ExecuteOperations(
                    Connection, _container, "Testing", (IList<Bentley.ECSystem.Operations.ECOperation>)opList,
                    ECP.LoadModifiers.None, ECP.WriteModifiers.None, null, null);
            }
            catch (Exception ex)
            {
                // The exception is rethrown unchanged, and the finally block disposes the
                // container either way.
                throw;
            }
            finally
            {
                _container.Dispose();
            }
        }

        /// <summary>
        /// Same pattern as InsertItems with a single update operation, except that the third
        /// container argument is -1 rather than 20.
        /// </summary>
        private void UpdateItems(IList<ECO.IECInstance> updateList)
        {
            PageableContainer<ECO.IECInstance> _container = new PageableContainer<ECO.IECInstance>(Connection, updateList.Count, -1, new ForwardCursorDataSupplier<ECO.IECInstance>(updateList));

            List<ECOperation> opList = new List<ECOperation>();
            opList.Add(new UpdateOperation());

            try
            {
                ECP.PersistenceServiceFactory.GetService().ExecuteOperations(
                    Connection, _container, "Testing", (IList<Bentley.ECSystem.Operations.ECOperation>)opList,
                    ECP.LoadModifiers.None, ECP.WriteModifiers.None, null, null);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                _container.Dispose();
            }
        }

        /// <summary>
        /// Same pattern with a single delete operation; deleted instances are passed exactly as
        /// they appear in the transformed change set.
        /// </summary>
        private void DeleteItems(IList<ECO.IECInstance> deleteList)
        {
            PageableContainer<ECO.IECInstance> _container = new PageableContainer<ECO.IECInstance>(Connection, deleteList.Count, -1, new ForwardCursorDataSupplier<ECO.IECInstance>(deleteList));

            List<ECOperation> opList = new List<ECOperation>();
            opList.Add(new DeleteOperation());

            try
            {
                ECP.PersistenceServiceFactory.GetService().ExecuteOperations(
                    Connection, _container, "Testing", (IList<Bentley.ECSystem.Operations.ECOperation>)opList,
                    ECP.LoadModifiers.None, ECP.WriteModifiers.None, null, null);
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                // Disposing in finally releases the container whether or not the delete succeeded.
                _container.Dispose();
            }
        }
    }
}
