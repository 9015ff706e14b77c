using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// An ECOperation module.
    /// </summary>
    public abstract class OperationModule : ECModule
    {
        #region CommitChangeSet
        /// <summary>
        /// Commits the change set to the source that created the query.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="changeSet">Set of changes.</param>
        /// <param name="comments">Save comments</param>
        /// <param name="writeModifiers">The Write modifiers.</param>
        /// <param name="preCommitSequence">ECOperations to be when the module is ready to commit the changes.</param>
        /// <param name="postCommitSequence">ECOperations to be after the module has committed the changes.</param>
        /// <param name="batchExecutionController"> To cancel the executions of pre commit and post commit operations against the batch.
        /// If BatchExecutionController is null then its an individual operation.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        public abstract void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments,
                                                                            WriteModifiers writeModifiers,
                                                                                IList<ECOperation> preCommitSequence,
                                                                                IList<ECOperation> postCommitSequence,
                                                                                BatchExecutionController<IECInstance> batchExecutionController,
                                                                                IExtendedParameters extendedParameters);
        #endregion

        #region ExecuteOperation and ExecuteOperations
        /// <summary>
        /// Executes Operations against provided enumerable given.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="enumerable">the enumerable</param>
        /// <param name="comments">Save comments</param>
        /// <param name="operationSequence">The sequence of operations to perform.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="batchExecutionController">To cancel the execution of the sequence of operations for the provided
        /// IECInstances.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        public abstract void ExecuteOperations(RepositoryConnection connection, IEnumerable<IECInstance> enumerable, string comments,
                                                        IList<ECOperation> operationSequence, WriteModifiers writeModifiers,
                                                        BatchExecutionController<IECInstance> batchExecutionController,
                                                        IExtendedParameters extendedParameters);

        /// <summary>
        /// Executes a sequence of ECOperations against a Query.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="query">the query</param>
        /// <param name="comments">Save comments</param>
        /// <param name="operationSequence">The operations.</param>
        /// <param name="loadModifiers">The load modifiers.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="batchExecutionController">The execution controller.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        public virtual void ExecuteOperations(RepositoryConnection connection, ECQuery query, string comments,
                                                        IList<ECOperation> operationSequence,
                                                        LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                                        BatchExecutionController<IECInstance> batchExecutionController,
                                                        IExtendedParameters extendedParameters)
        {
            // The query runs in pages of 50 instances. The caller's load modifiers and extended
            // parameters are passed through to the query unchanged.
            ECQuerySettings querySettings = new ECQuerySettings
            {
                PageSize = 50,
                LoadModifiers = loadModifiers,
                ExtendedParameters = extendedParameters
            };

            // GetModule is called with true for QueryModule; this method relies on a query module
            // being registered on the parent plugin.
            QueryResults results = ParentECPlugin.GetModule<QueryModule>(true).ExecuteQuery(connection, query, querySettings);
            // A null result set or a Count of zero or less ends the method without calling the
            // enumerable overload, so the operations never run.
            if (null == results)
                return;
            using (results)
            {
                if (results.Count <= 0)
                    return;
                // Keeping one previous page cached bounds memory while ElementsInAllPages streams
                // through every page.
                results.NumberOfPreviousPagesToCache = 1;
                // This runs inside the using block because the results must not be disposed until
                // the enumerable overload has finished reading all pages.
                ExecuteOperations(connection, results.ElementsInAllPages, comments, operationSequence,
                                                                writeModifiers, batchExecutionController,
                                                                extendedParameters);
            }
        }
        #endregion
    }
}
