/*
 * Routes persistence requests from one shared service instance to the registered persistence
 * providers and merges what they return. Each query goes to every provider chosen from the
 * extended parameters. Results that are not empty are sorted here when a provider cannot sort,
 * then joined into one result set per query. Commits and operation batches are passed to each
 * provider in turn, and the batch controller is checked before each one. Schema lookups use a
 * per-connection schema context kept in the connection's extended data, which maps schema names to
 * their owning provider and caches loaded schemas. Import and update change that cache so later
 * lookups see the new state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.ServiceModel;
using Bentley.EC.Persistence.Query;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.Logging;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Transformation;

using Bentley.EC.Plugin;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// One instance serves every call, and calls may run at the same time (the ServiceBehavior
    /// settings). Shared state therefore lives either on each connection or behind the locks in
    /// GetSchemaContext. The class is also a schema locater for ECObjects and registers itself the
    /// first time a schema context is built.
    /// </summary>
    [ErrorHandlerBehavior]
    [ChannelInitializerBehavior]
    [LocalizationBehavior]
    [ECExtension]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class PersistenceServiceInProcess : PersistenceService, IEventHookHandler, IECSchemaLocater, IPersistenceServiceContract, IECServiceContract<PersistenceServicePolicy>
        {
        /// <summary>
        /// Used for trace output of each query sent to a provider and for the warning issued when a
        /// schema's owning provider cannot be found.
        /// </summary>
        private static Bentley.Logging.ILogger s_logInstance = Bentley.ECSystem.Logging.LoggerManager.CreateLogger(typeof (PersistenceService).Name);

        #region Constructors

        /// <summary>
        /// Leaves provider setup to the base class's parameterless constructor.
        /// </summary>
        public PersistenceServiceInProcess ()
            {
            }

        /// <summary>
        /// The provider list goes straight to the base class, which GetProviderInstance and the
        /// filtering helpers below rely on.
        /// </summary>
        public PersistenceServiceInProcess (IList<PersistenceProvider> providers)
            : base(providers)
            {
            }

        #endregion


        #region Public Methods

        public override PersistenceServicePolicy DefaultPolicy
            {
            get { return PersistenceServicePolicy.DefaultPolicy; }
            }
        
        /// <summary>
        /// Builds or fetches the connection's schema context and lists the full names of its
        /// descriptors. Descriptors marked FailedToLocate are skipped. Placeholders that
        /// LocateSchema adds for unknown names are included until a lookup marks them failed. If
        /// the context is not a SchemaContext, the result is an empty array.
        /// </summary>
        public override string[] GetSchemaFullNames (RepositoryConnection connection)
            {
            SchemaContext schemaContext = GetSchemaContext(connection) as SchemaContext;

            ArrayList schemaNames = new ArrayList();
            if (schemaContext != null)
                {
                foreach (SchemaDescriptor descriptor in schemaContext.SchemaMap.Values)
                    {
                    if (!descriptor.FailedToLocate)
                        schemaNames.Add(descriptor.FullName);
                    }
                }

            // ToArray with a string element type produces an array that can be cast to string[].
            return (string[])(schemaNames.ToArray(typeof (string)));
            }

        /// <summary>
        /// Asks each plugin's provider for its local schema names. The first provider that lists
        /// exactly this full name and returns a supplemented schema decides the answer. The
        /// comparison is string.Equals, so it is ordinal and case-sensitive.
        /// </summary>
        public override string[] GetSupplementalSchemaNames (RepositoryConnection connection, string schemaFullName)
            {
            foreach (ECPluginIdentifier pluginIdentifier in this.GetECPluginIdentifierCollection(connection.Session))
                {
                PersistenceProvider provider = GetProviderInstance(pluginIdentifier.ECPluginID);

                string[] schemaNames = provider.GetLocalSchemaNames(connection);
                if (schemaNames != null)
                    {
                    foreach (string schemaName in schemaNames)
                        {
                        if (schemaName.Equals(schemaFullName))
                            {
                            // If a provider lists the name but returns no schema, or one that is
                            // not supplemented, the search does not stop; it goes on to the next
                            // name and provider.
                            IECSchema schema = provider.GetSchema(connection, schemaFullName);
                            if (schema != null && schema.IsSupplemented)
                                {
                                return schema.SupplementalInformation.SupplementalSchemaNames;
                                }
                            }
                        }
                    }
                }
            // Null, not an empty array, means that no provider supplied a supplemented schema
            // under this name.
            return null;
            }

        /// <summary>
        /// Returns the cached context from the fast path without locking. Otherwise it builds the
        /// context under a lock on the connection, so each connection builds it at most once even
        /// under concurrent calls. Building scans every plugin's local schema names and records
        /// which provider owns each name.
        /// </summary>
        public override object GetSchemaContext (RepositoryConnection connection)
            {
            SchemaContext retval;
            if (connection.ExtendedData.TryGetValueAs<SchemaContext>("Bentley.EC.Persistence:schema", out retval))
                return retval;

            lock (connection)
                {
                // Registration with ECObjects is double-checked under a lock on this service.
                // Concurrent first calls on different connections therefore register the locater
                // only once.
                if (!LocaterRegistered)
                    {
                    lock (this)
                        {
                        if (!LocaterRegistered)
                            Bentley.ECObjects.ECObjects.AddSchemaLocater(this);
                        }
                    }

                // Checked again because another thread may have built and stored the context while
                // this one waited for the connection lock.
                if (connection.ExtendedData.TryGetValueAs<SchemaContext>("Bentley.EC.Persistence:schema", out retval))
                    return retval;

                retval = new SchemaContext(connection);
                connection.ExtendedDataValueSetter["Bentley.EC.Persistence:schema"] = retval;

                foreach (ECPluginIdentifier pluginIdentifier in this.GetECPluginIdentifierCollection(connection.Session))
                    {
                    PersistenceProvider provider = GetProviderInstance(pluginIdentifier.ECPluginID);

                    string[] schemaNames = provider.GetLocalSchemaNames(connection);
                    if (schemaNames != null)
                        {
                        // The descriptor records the plugin ID that the provider reports for this
                        // session. LocateSchema later uses it to ask the same provider for the
                        // schema.
                        string pluginID = provider.GetECPluginIdentifier(connection.Session).ECPluginID;
                        foreach (string schemaName in schemaNames)
                            {
                            // The map is keyed by the descriptor's Name, not by its FullName. The
                            // check does not look at which provider added the earlier entry, so
                            // one provider listing the same Name twice also throws.
                            SchemaDescriptor descriptor = new SchemaDescriptor(schemaName, pluginID, null);

                            if (retval.SchemaMap.Contains(descriptor.Name))
                                throw ThrowingPolicy.Apply(new ProgrammerException("Two providers are exposing the same schema for the current connection.  This behavior is not supported.\nSchema: " + schemaName + "\nProvider 1:" + ((SchemaDescriptor)retval.SchemaMap[descriptor.Name]).ProviderID + "\nProvider2: " + pluginID));

                            retval.SchemaMap[descriptor.Name] = descriptor;
                            }
                        }
                    }

                return retval;
                }
            }

        /// <summary>
        /// Non-paged form. It passes a page size of -1 unchanged to the paged overload, copies
        /// every instance from all pages into a list, and disposes the query results when the using
        /// block ends. AutoDisposeParameters is false, so the service model does not dispose the
        /// arguments after the call.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters=false)]
        public IList<IECInstance> ExecuteQuery(
                                      RepositoryConnection connection,
                                      ECQuery query,
                                      LoadModifiers loadModifiers,
                                      IExtendedParameters extendedParameters
                                      )
            {
            using (QueryResults queryResult = ExecuteQuery(connection, query, -1, loadModifiers, extendedParameters))
                {
                return new List<IECInstance>(queryResult.ElementsInAllPages);
                }
            }

        /// <summary>
        /// Validates the inputs, prepares the query once, and asks each filtered provider in turn.
        /// A result with a positive count is sorted if needed and added to the total. A negative
        /// count means the count is unknown; that result is kept unsorted and sets the flag. An
        /// empty result is disposed. For example, if providers return 3, 0 and -1 instances, two
        /// results are kept, the count is 3, the flag is set, and the aggregate reports -1.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public override QueryResults ExecuteQuery(
                                      RepositoryConnection connection, 
                                      ECQuery query,
                                      int pageSize,
                                      LoadModifiers loadModifiers,
                                      IExtendedParameters extendedParameters
                                      )
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (query == null)
                {
                throw new ArgumentNullException("query");
                }
            
            // Done before any provider sees the query, so every provider receives the same
            // prepared query.
            query.PrepareForExecution();

            QueryResults queryResults;

            List<QueryResults> queryResultsList = new List<QueryResults>();
            int count = 0;
            bool resultsReturnedWithoutCount = false;

            ICollection<string> providerIDs = FilterProviderCollection(extendedParameters);
            foreach (string providerID in providerIDs)
                {
                PersistenceProvider provider = GetProviderInstance(providerID);
                
                try
                    {

                    // The trace string concatenates every class label and the where clause, so it
                    // is built only when trace output is enabled.
                    if (s_logInstance.isSeverityEnabled(Bentley.Logging.SEVERITY.TRACE))
                        LogQueryInfo(query, providerID);


                    queryResults = provider.ExecuteQuery(connection, query, pageSize, loadModifiers, extendedParameters);

                    if (queryResults != null)
                        {
                        if (queryResults.Count > 0)
                            {
                            // SortQueryResults may dispose the provider's result and put a sorted
                            // copy in its place through the ref parameter. The copy is what gets
                            // counted and stored.
                            SortQueryResults(connection, query, ref queryResults, providerID);

                            count += queryResults.Count;
                            queryResultsList.Add(queryResults);
                            }
                        else if (queryResults.Count < 0)
                            {
                            // Results with an unknown count are not sorted in this method. Once
                            // any provider returns one, the merged count becomes -1.
                            resultsReturnedWithoutCount = true;
                            queryResultsList.Add(queryResults);
                            }
                        else
                            {
                            // Empty results are disposed right away so the aggregate never walks
                            // them.
                            queryResults.Dispose();
                            }
                        }
                    }
                catch (Exception e)
                    {
                    // The handling policy sees the exception first, and then the original
                    // exception is rethrown with its stack intact.
                    HandlingPolicy.Apply(e);
                    throw;
                    }
                }

            // If no provider returned anything, the list is empty. AggregateQueryResults then
            // builds a result with count 0 over an empty aggregate supplier.
            queryResults = AggregateQueryResults(connection, query, pageSize, queryResultsList, count, resultsReturnedWithoutCount);
            return queryResults;
            }

        /// <summary>
        /// Builds a single trace line naming the provider, the display label of each queried class,
        /// and the where clause.
        /// </summary>
        private static void LogQueryInfo(ECQuery query, string providerID)
            {
            string traceString = "Executing query against '" + providerID + "' for class of type ";
            foreach (IECClass ecClass in query.Classes)
                {
                traceString += ecClass.DisplayLabel + " ";
                }
            traceString += " with where criteria:\n" + query.WhereClause.ToString();
            s_logInstance.trace(traceString);
            }

        /// <summary>
        /// Per-query accumulator for ExecuteQueries. It holds each provider's result for one query,
        /// the sum of their known counts, and whether any count was unknown. It derives from
        /// List&lt;QueryResults&gt;, so it can be passed straight to AggregateQueryResults.
        /// </summary>
        private class QueryResultsList : System.Collections.Generic.List<QueryResults>
            {
            int m_totalCount;

            public int TotalCount
                {
                get { return m_totalCount; }
                set { m_totalCount = value; }
                }

            bool m_noCount;

            public bool NoCount
                {
                get { return m_noCount; }
                set { m_noCount = value; }
                }
            }

        /// <summary>
        /// Sends the whole batch of queries to each filtered provider and groups the returned
        /// results by the ContainerQuery each one reports, then merges every group. A query whose
        /// results are empty from every provider gets no group, so the returned collection can be
        /// shorter than the input; if all are empty, it is empty. The order of the output follows
        /// the dictionary's enumeration.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public override ICollection<QueryResults> ExecuteQueries(
                                      RepositoryConnection connection,
                                      IEnumerable<ECQuery> queries,
                                      int pageSize,
                                      LoadModifiers loadModifiers,
                                      IExtendedParameters extendedParameters
                                      )
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            if (queries == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("queries"));
                }

            // Every query is checked and prepared before any provider is called, so a single null
            // query fails the whole call before providers do any work. The queries sequence is
            // enumerated again for logging and by each provider.
            foreach (ECQuery query in queries)
                {
                if (query == null)
                    {
                    throw ThrowingPolicy.Apply(new ArgumentException("One of the input queries is null.", "queries"));
                    }
                query.PrepareForExecution();
                }

            Dictionary<ECQuery, QueryResultsList> queryResultsLists = new Dictionary<ECQuery, QueryResultsList>();
            ICollection<string> providerIDs = FilterProviderCollection(extendedParameters);
            foreach (string providerID in providerIDs)
                {
                PersistenceProvider provider = GetProviderInstance(providerID);

                try
                    {
                    if (s_logInstance.isSeverityEnabled(Bentley.Logging.SEVERITY.TRACE))
                        {
                        foreach (ECQuery query in queries)
                            {
                            LogQueryInfo(query, providerID);
                            }
                        }


                    ICollection<QueryResults> queryResultsCollection =
                        provider.ExecuteQueries(connection, queries, pageSize,
                                                              loadModifiers, extendedParameters);

                    List<QueryResults> queryResultsArray = new List<QueryResults>(queryResultsCollection);
                    for (int j = 0; j < queryResultsArray.Count; j++)
                        {
                        QueryResults results = queryResultsArray[j];
                        if (results != null)
                            {

                            // Here sorting happens before the count check. A result with an
                            // unknown (negative) count can therefore be sorted; GetSortedResults
                            // reads all of its instances, so the replacement reports the real
                            // count and is disposed below if that count is 0.
                            SortQueryResults(connection, results.ContainerQuery, ref results, providerID);

                            if (results.Count == 0)
                                {
                                results.Dispose();
                                continue;
                                }
                            QueryResultsList resultsList = null;
                            // Groups are created only when a result that is not empty arrives,
                            // which is why fully empty queries are missing from the output.
                            if (!queryResultsLists.TryGetValue(results.ContainerQuery, out resultsList))
                                {
                                resultsList = new QueryResultsList();
                                queryResultsLists.Add(results.ContainerQuery, resultsList);
                                }
                            // A negative count marks the whole group as uncounted, so its merged
                            // result reports -1. The known counts of the other providers are still
                            // summed but then ignored.
                            if (results.Count < 0)
                                {
                                resultsList.NoCount = true;
                                }
                            else
                                {
                                resultsList.TotalCount += results.Count;
                                }
                            resultsList.Add(results);
                            }

                        }
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply(e);
                    throw;
                    }
                }

            // One merged result per group. Each keeps the caller's page size, and the key is the
            // container query itself.
            ICollection<QueryResults> retval = new List<QueryResults>();
            foreach (KeyValuePair<ECQuery, QueryResultsList> kvp in queryResultsLists)
                {
                int totalCount = kvp.Value.TotalCount;
                QueryResults queryResults = AggregateQueryResults ( connection, kvp.Key, pageSize, kvp.Value, totalCount, kvp.Value.NoCount);
                retval.Add(queryResults);
                }
            return retval;
            }

        /// <summary>
        /// Non-paged batch form. It runs the paged overload with a page size of -1 and copies each
        /// merged result into a list. The finally block disposes every merged result, even when
        /// copying fails partway through.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public ICollection<IList<IECInstance>> ExecuteQueries (
                                      RepositoryConnection connection,
                                      IEnumerable<ECQuery> queries,
                                      LoadModifiers loadModifiers,
                                      IExtendedParameters extendedParameters
                                      )
            {
            ICollection<IList<IECInstance>> queryResultsList = new List<IList<IECInstance>>();

            ICollection<QueryResults> results = null;
            try
                {
                results = ExecuteQueries (connection, queries, -1, loadModifiers, extendedParameters);
                foreach (QueryResults queryResults in results)
                    {
                    queryResultsList.Add(new List<IECInstance>(queryResults.ElementsInAllPages));
                    }
                }
            finally
                {
                if (results != null)
                    {
                    foreach (QueryResults queryResults in results)
                        {
                        if (queryResults != null)
                            queryResults.Dispose();
                        }
                    }
                }

            return queryResultsList;
            }

        /// <summary>
        /// Asks the provider's policy whether it supports sortable queries. Only when the query has
        /// order-by criteria and the provider cannot sort are all the instances loaded and sorted
        /// in memory. The old result is disposed and the caller's reference is replaced with the
        /// sorted copy.
        /// </summary>
        private void SortQueryResults(
                                      RepositoryConnection connection,
                                      ECQuery query,
                                      ref QueryResults results,
                                      string providerID)
            {
            PersistenceServicePolicy policy = this.GetProviderPolicy(providerID, null,
                        PersistenceServicePolicy.PolicyAssertionNames.SortableQueries);
            if (query.OrderBy.Count > 0 && !policy.SortableQueries.Supported)
                {
                // Only the presence of the NATURAL_SORTED_QUERY key matters; its value is never
                // read. It switches the comparer into natural-sorting mode.
                bool naturalSorted = query.ExtendedData != null && query.ExtendedData.ContainsKey("NATURAL_SORTED_QUERY");
                QueryResults sortedResults = GetSortedResults(connection, results, query.OrderBy, naturalSorted);
                results.Dispose();
                results = sortedResults;
                }
            }

        /// <summary>
        /// A single result is returned as it is. It keeps its own count, and the count and flag
        /// arguments are not used. Otherwise the results are read one after another through an
        /// aggregate forward cursor. For example, counts of 3 and 4 with no flag give 7, and any
        /// flag gives -1.
        /// </summary>
        private static QueryResults AggregateQueryResults(
                    RepositoryConnection connection,
                    ECQuery query,
                    int pageSize,
                    List<QueryResults> resultsList,
                    int count,
                    bool resultsReturnedWithoutCount)
            {
            QueryResults finalResults;
            int retvalCount = resultsReturnedWithoutCount ? -1 : count;

            if (resultsList.Count == 1)
                finalResults = resultsList[0];
            else
                finalResults = new QueryResults(connection, retvalCount, pageSize, new AggregateForwardCursorDataSupplier<IECInstance>(EnumerableAdapter.Create<IPageableContainerDataSupplier<IECInstance>, QueryResults>(resultsList)), query);


            return finalResults;
            }


        /// <summary>
        /// Sends the same change set to every filtered provider in order, checking the batch
        /// controller before each one, and raises Committed only after every provider has returned.
        /// A missing provider, or any other exception except a termination, is wrapped in
        /// BatchExecutionTerminatedException and passed through ThrowingPolicy. The argument checks
        /// come before the try block, so they are not wrapped.
        /// </summary>
        [AddServerParameterInspectorBehavior(typeof (PersistenceCallbackParameterInspector))]
        public override void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet,
                                    string comments, WriteModifiers writeModifiers,
                                    IList<ECOperation> preCommitSequence,
                                    IList<ECOperation> postCommitSequence,
                                    BatchExecutionController<IECInstance> batchExecutionController,
                                    IExtendedParameters extendedParameters
                                    )
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (changeSet == null)
                {
                throw new ArgumentNullException("changeSet");
                }

            // A missing controller is replaced so that CanContinue can be called on every pass
            // without a null check.
            if (batchExecutionController == null)
                batchExecutionController = new BatchExecutionController<IECInstance>(false);

            String terminationReason;
            ICollection<string> providerIDs = FilterProviderCollection(extendedParameters);
            try
                {
                foreach (string providerID in providerIDs)
                    {
                    if (!batchExecutionController.CanContinue(out terminationReason))
                        throw new BatchExecutionTerminatedException(terminationReason);

                    PersistenceProvider provider = GetProviderInstance(providerID);
                    if (provider == null)
                        {
                        throw new ProviderNotFoundException(providerID, "while committing ChangeSet");
                        }
                    provider.CommitChangeSet(connection, changeSet, comments,
                                             writeModifiers, preCommitSequence,
                                             postCommitSequence, batchExecutionController,
                                             extendedParameters);
                    }
                // Runs inside the try block, so an exception raised by a Committed handler is
                // wrapped like a provider failure.
                changeSet.RaiseCommitted();
                }
            catch(BatchExecutionTerminatedException)
                {
                // Termination exceptions, whether from the controller check or from a provider,
                // pass through unchanged so their reason is not wrapped a second time.
                throw;
                }
            catch (Exception e)
                {
                BatchExecutionTerminatedException batchException = new BatchExecutionTerminatedException("CommitChangeSet has fatally terminated before commiting all instances because of the following exception: " + e.Message, e);
                throw ThrowingPolicy.Apply(batchException);
                }
            }

        /// <summary>
        /// The attribute names two parameter inspectors by assembly-qualified type name, separated
        /// by a semicolon. The method funnels into the private overload that takes an object.
        /// </summary>
        [AddServerParameterInspectorBehavior("Bentley.EC.Persistence.ServiceModel.PersistenceCallbackParameterInspector, Bentley.EC.Persistence.2.0, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4;" +
                                             "Bentley.EC.Persistence.ServiceModel.PullWorkingDirectoryFromExtendedParametersParameterInspector, Bentley.EC.Persistence.2.0, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4"
            )]
        public override void ExecuteOperations (RepositoryConnection connection, ECQuery query,
                                      string comments, IList<ECOperation> operationSequence,
                                      LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                      BatchExecutionController<IECInstance> batchExecutionController,
                                      IExtendedParameters extendedParameters
                                      )
            {
            // The cast to object selects the private overload. Without it, overload resolution
            // would pick this same method and it would call itself forever.
            this.ExecuteOperations (connection, (object)query, comments, operationSequence,
                                    loadModifiers, writeModifiers, batchExecutionController,
                                    extendedParameters);
            }

        [AddServerParameterInspectorBehavior("Bentley.EC.Persistence.ServiceModel.PersistenceCallbackParameterInspector, Bentley.EC.Persistence.2.0, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4;" +
                                             "Bentley.EC.Persistence.ServiceModel.PullWorkingDirectoryFromExtendedParametersParameterInspector, Bentley.EC.Persistence.2.0, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4"
            )]
        public override void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container,
                                      string comments, IList<ECOperation> operationSequence,
                                      LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                      BatchExecutionController<IECInstance> batchExecutionController,
                                      IExtendedParameters extendedParameters
                                      )
            {
            // Same cast as the query overload, so that both public forms share one loop.
            this.ExecuteOperations(connection, (object)container, comments, operationSequence,
                              loadModifiers, writeModifiers, batchExecutionController,
                              extendedParameters);
            }

        /// <summary>
        /// Loops over the filtered providers like CommitChangeSet. Before each provider it checks
        /// the controller, and it rejects a missing provider. Any failure except a termination
        /// becomes a BatchExecutionTerminatedException that carries the original message and inner
        /// exception. No Committed event is raised here.
        /// </summary>
        private void ExecuteOperations (RepositoryConnection connection, object instances,
                                      string comments, IList<ECOperation> operationSequence,
                                      LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                      BatchExecutionController<IECInstance> batchExecutionController,
                                      IExtendedParameters extendedParameters
                                      )
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (instances == null)
                {
                throw new ArgumentNullException("instances");
                }

            if (batchExecutionController == null)
                batchExecutionController = new BatchExecutionController<IECInstance>(false);

            String terminationReason;
            ICollection<string> providerIDs = FilterProviderCollection(extendedParameters);
            try
                {
                foreach (string providerID in providerIDs)
                    {
                    if (!batchExecutionController.CanContinue(out terminationReason))
                        throw new BatchExecutionTerminatedException(terminationReason);

                    PersistenceProvider provider = GetProviderInstance(providerID);
                    if (provider == null)
                        {
                        throw new ProviderNotFoundException(providerID, "while executing operations");
                        }
                        
                    // Only the two public overloads call this method, so the value is either an
                    // ECQuery or a PageableContainer. Any other object would fail the cast and be
                    // reported as a termination.
                    ECQuery queryInstance = instances as ECQuery;
                    if ( queryInstance != null ) {
                        provider.ExecuteOperations(connection, queryInstance, comments, operationSequence,
                                                                               loadModifiers, writeModifiers,
                                                                               batchExecutionController,
                                                                               extendedParameters);
                        }
                    else {
                        provider.ExecuteOperations(connection, (PageableContainer<IECInstance>) instances, comments, operationSequence,
                                                                               loadModifiers, writeModifiers,
                                                                               batchExecutionController,
                                                                               extendedParameters);
                        }
                    }
                }
            catch(BatchExecutionTerminatedException)
                {
                throw;
                }
            catch (Exception e)
                {
                BatchExecutionTerminatedException batchException = new BatchExecutionTerminatedException ("ExecuteOperations has fatally terminated because of the following exception: " + e.Message, e);
                throw batchException;
                }
            }

        /// <summary>
        /// Checks one provider's local schema list. A list entry whose FullName equals schemaName
        /// is returned at once, whatever the match type and versions. Otherwise entries with the
        /// same Name are tested against the match type. The first entry that qualifies, in the
        /// provider's list order, is returned, which is not necessarily the highest version.
        /// </summary>
        public override string SupportsSchema (RepositoryConnection connection, string providerID,
                                               string schemaName, int versionMajor, int versionMinor,
                                               SchemaMatchType matchType)
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (providerID == null)
                {
                throw new ArgumentNullException("providerID");
                }
            if (schemaName == null)
                {
                throw new ArgumentNullException("schemaName");
                }

            PersistenceProvider provider = GetProviderInstance(providerID);

            if (provider == null)
                {
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(providerID, "while checking for support of schema '"+schemaName+"'"));
                }

            // A provider that lists no schemas supports none, so null is returned just as when
            // nothing matches.
            string[] schemaNames = provider.GetLocalSchemaNames (connection);
            if (schemaNames == null)
                return null;

            foreach (string name in schemaNames)
                {
                SchemaDescriptor descriptor = new SchemaDescriptor(name, providerID, null);
                if (descriptor.FullName == schemaName)
                    {
                    return descriptor.FullName;
                    }
                else if (descriptor.Name == schemaName)
                    {
                    // Exact needs both major and minor to match.
                    if (matchType == SchemaMatchType.Exact)
                        {
                        if (versionMajor != descriptor.VersionMajor || versionMinor != descriptor.VersionMinor)
                            {
                            continue;
                            }
                        return descriptor.FullName;
                        }
                    else if (matchType == SchemaMatchType.LatestReadCompatible)
                        {
                        // LatestReadCompatible needs the same major and a minor at least as high
                        // as requested. For example, a request for 1.2 against a list holding 1.1
                        // and then 1.3 skips 1.1 and returns 1.3.
                        if (versionMajor != descriptor.VersionMajor || versionMinor > descriptor.VersionMinor)
                            {
                            continue;
                            }
                        return descriptor.FullName;
                        }
                    else if (matchType == SchemaMatchType.Latest)
                        {
                        // Latest accepts any version, so the first entry with this Name wins and
                        // the version arguments are ignored.
                        return descriptor.FullName;
                        }
                    }
                }
            
            return null;
            }

        /// <summary>
        /// Overload without schema maps. It passes null maps to the shared update path after the
        /// null checks.
        /// </summary>
        public override void UpdateSchema (RepositoryConnection connection, string providerId, SchemaGraphNodeDictionary schemas, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (providerId == null)
                {
                throw new ArgumentNullException("providerId");
                }
            if (schemas == null)
                {
                throw new ArgumentNullException("schemas");
                }

            UpdateSchemaGraph(connection, providerId, schemas, null, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        /// <summary>
        /// In this overload the schema maps are required and are passed through to the provider.
        /// </summary>
        public override void UpdateSchema (RepositoryConnection connection, string providerId, SchemaGraphNodeDictionary schemas, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (providerId == null)
                {
                throw new ArgumentNullException("providerId");
                }
            if (schemas == null)
                {
                throw new ArgumentNullException("schemas");
                }
            if (schemaMaps == null)
                {
                throw new ArgumentNullException("schemaMaps");
                }

            UpdateSchemaGraph(connection, providerId, schemas, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        /// <summary>
        /// Wraps one schema in a graph and updates it without deleting schemas marked for deletion.
        /// The null checks happen in the overload it calls.
        /// </summary>
        public override void UpdateSchema (RepositoryConnection connection, string providerId, IECSchema schema, IExtendedParameters extendedParameters)
            {
            SchemaGraphNodeDictionary schemas = SchemaGraphFactory.Create (new IECSchema[] { schema });
            UpdateSchema(connection, providerId, schemas, false, extendedParameters);
            }

        /// <summary>
        /// The cached schema context is dropped both before and after the provider's update. Any
        /// context built while the update runs is discarded too, so the next GetSchemaContext scans
        /// the providers again. The repository's standard-class cache is then cleared for this
        /// connection.
        /// </summary>
        private void UpdateSchemaGraph (RepositoryConnection connection, string providerId, SchemaGraphNodeDictionary schemas, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
            {
            PersistenceProvider provider = GetProviderInstance(providerId);
            if (provider == null)
                {
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(providerId ,"while updating schemas"));
                }

            connection.ExtendedData.Remove ("Bentley.EC.Persistence:schema");
            provider.UpdateSchema(connection, schemas, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            connection.ExtendedData.Remove("Bentley.EC.Persistence:schema");

            RepositoryStandardClassesHelper.ClearCache(connection);
            }

        /// <summary>
        /// Unless an extended parameter turns the check off, the import is refused when the
        /// provider already lists a schema with this Name in any version. After the provider
        /// imports the schema, an existing schema context is updated in place so lookups return the
        /// new schema without asking the provider.
        /// </summary>
        public override void ImportSchema (RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw new ArgumentNullException("connection");
                }
            if (providerID == null)
                {
                throw new ArgumentNullException("providerID");
                }
            if (schema == null)
                {
                throw new ArgumentNullException("schema");
                }

            PersistenceProvider provider = GetProviderInstance(providerID);

            if (provider == null)
                {
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(providerID, "while importing schema '" + schema.Name + "'"));
                }

            bool suppressExistenceCheck = false;
            // The accessor reads the suppress flag from the extended parameters; the default stays
            // false when none is read.
            NamedValueAccessor<NORLANIA.EC.Persistence.SuppressSchemaExistsRequirementAccessor, bool>.TryGetFrom(extendedParameters, out suppressExistenceCheck);

            string existingSchemaName = null;
            if (!suppressExistenceCheck)
                {
                // The versions 0 and 0 have no effect because the Latest match type accepts any
                // version.
                if ((existingSchemaName = SupportsSchema(connection, providerID, schema.Name, 0, 0, SchemaMatchType.Latest)) != null)
                    {
                    throw ThrowingPolicy.Apply(new SchemaAlreadyExistsException(existingSchemaName));
                    }
                }

            provider.ImportSchema(connection, schema, extendedParameters);

            SchemaContext schemaContext;
            // If no context has been built yet, nothing needs updating; the next build scans the
            // providers. The standard-class cache is not cleared on this path.
            if (!connection.ExtendedData.TryGetValueAs<SchemaContext>("Bentley.EC.Persistence:schema", out schemaContext))
                return;

            SchemaDescriptor descriptor = new SchemaDescriptor(schema.FullName, providerID, schema);
            // Writing by Name replaces any earlier descriptor for this name, including a
            // placeholder marked FailedToLocate. The descriptor also carries the schema object, so
            // later lookups use it directly.
            schemaContext.SchemaMap[descriptor.Name] = descriptor;

            RepositoryStandardClassesHelper.ClearCache(connection);
            }

        /// <summary>
        /// Convenience form that requires an exact version match.
        /// </summary>
        public IECSchema LocateSchema (RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor)
            {
            return this.LocateSchema (connection, schemaName, versionMajor, versionMinor, SchemaMatchType.Exact);
            }
            
        /// <summary>
        /// A null is returned when the connection's context is not a SchemaContext. Otherwise the
        /// context is passed to the core lookup.
        /// </summary>
        public override IECSchema LocateSchema(RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            SchemaContext schemaContext = GetSchemaContext(connection) as SchemaContext;
            if (schemaContext == null)
            {
                return null;
            }
            
            return this.LocateSchema(schemaName, versionMajor, versionMinor, matchType, null, schemaContext);
            }

        /// <summary>
        /// Splits the full name into name, major and minor version, then applies the given match
        /// type.
        /// </summary>
        public override IECSchema LocateSchema (RepositoryConnection connection, string schemaFullName, SchemaMatchType matchType)
            {
            string schemaName;
            int versionMajor, versionMinor;
            Bentley.ECObjects.ECObjects.ParseFullSchemaName (out schemaName, out versionMajor, out versionMinor, schemaFullName);
            return LocateSchema (connection, schemaName, versionMajor, versionMinor, matchType);
            }
            
        /// <summary>
        /// The core lookup, also used when ECObjects asks this locater. It accepts either a
        /// connection or a SchemaContext and declines any other context by returning null. A name
        /// that is not in the map gets a placeholder descriptor, so the outcome is cached. A cached
        /// failure or a version mismatch returns null. A cached schema is returned directly.
        /// Otherwise the owning provider is asked, or every provider when the owner is unknown.
        /// </summary>
        public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            SchemaContext schemaContext ;
            RepositoryConnection connection = context as RepositoryConnection;
            if ( connection != null )
                {
                schemaContext = GetSchemaContext(connection) as SchemaContext;
                }
            else
                {
                schemaContext = context as SchemaContext;
                }

            if (schemaContext == null)
            {
                return null;
            }

            // An empty or null name is a caller error, reported through ThrowingPolicy.
            if (String.IsNullOrEmpty(schemaName))
                throw ThrowingPolicy.Apply(new ProgrammerException("The schemaName input into LocateSchema is null"));

            // A missing key yields null here, which leads to the placeholder below.
            SchemaDescriptor descriptor = schemaContext.SchemaMap[schemaName] as SchemaDescriptor;
            if (descriptor == null)
                {
                // The placeholder takes the requested version. For example, a Latest lookup of an
                // unknown name with version 2.0 creates a 2.0 descriptor, and the providers are
                // then asked for exactly version 2.0.
                descriptor = new SchemaDescriptor (Bentley.ECObjects.ECObjects.FormatFullSchemaName(schemaName, versionMajor, versionMinor), null, null);
                schemaContext.SchemaMap[descriptor.Name] = descriptor;
                }

            if (descriptor.FailedToLocate)
                return null;

            if (matchType == SchemaMatchType.Exact)
                {
                if ((versionMajor != descriptor.VersionMajor) || (versionMinor != descriptor.VersionMinor))
                    return null;
                }
            else if (matchType == SchemaMatchType.LatestReadCompatible)
                {
                // LatestReadCompatible checks only the major version here. The minor version is
                // not compared in this method.
                if (versionMajor != descriptor.VersionMajor)
                    return null;
                }
            // SchemaMatch.Latest requires no specific version, so no checking is needed

            if (descriptor.Schema != null)
                {
                return descriptor.Schema;
                }

            PersistenceProvider theProvider = null;
            IECSchema schema = null;
            if (descriptor.ProviderID != null)
                {
                theProvider = GetProviderInstance(descriptor.ProviderID);
                if (theProvider != null)
                    {
                    // The owner is asked for the version recorded in the descriptor, which can
                    // differ from the requested version under Latest or LatestReadCompatible.
                    schema = theProvider.GetSchema(schemaContext.Connection,Bentley.ECObjects.ECObjects.FormatFullSchemaName(schemaName, descriptor.VersionMajor, descriptor.VersionMinor));
                    }
                else
                {
                    // FailedToLocate is not set on this path, so a later call tries the lookup
                    // again.
                    s_logInstance.warning("Failed to locate schema '" + schemaName + "' because the owning ECOM provider '" + descriptor.ProviderID + "' was not found.");
                    return null;
                }
                }
            else
                {
                // With no known owner, providers are tried in plugin order. The first one that
                // returns the schema becomes the owner in the descriptor.
                foreach (ECPluginIdentifier pluginIdentifier in this.GetECPluginIdentifierCollection(schemaContext.Connection.Session))
                    {
                    theProvider = GetProviderInstance(pluginIdentifier.ECPluginID);
                    schema = theProvider.GetSchema(schemaContext.Connection, Bentley.ECObjects.ECObjects.FormatFullSchemaName(schemaName, descriptor.VersionMajor, descriptor.VersionMinor));
                    if (schema != null)
                        {
                        descriptor.ProviderID = theProvider.GetECPluginIdentifier(schemaContext.Connection.Session).ECPluginID;
                        break;
                        }
                    }
                }

            if (schema != null)
                {
                descriptor.Schema = schema;
                }
            else
                {
                // Marking the failure makes later calls return null without asking the providers
                // again, until the context is dropped by an update.
                descriptor.FailedToLocate = true;
                }

            return schema;
            }

        /// <summary>
        /// Reports 1000 for the two context types that the core lookup understands and -1 for
        /// anything else.
        /// </summary>
        public int GetPriority (object context)
            {
            if (context is SchemaContext || context is RepositoryConnection)
                return 1000;

            return -1;
            }

        /// <summary>
        /// Builds a new single-entry array on each read.
        /// </summary>
        public string[] ApplicationTypes
            {
            get { return new string[] { RepositoryEvent.APPLICATION }; }
            }
            #endregion

        #region private Methods

        /// <summary>
        /// Asks ECObjects each time instead of keeping a flag, so it always reflects the current
        /// registration.
        /// </summary>
        private bool LocaterRegistered
            {
            get { return Bentley.ECObjects.ECObjects.IsSchemaLocaterRegistered(this); }
            }

        /// <summary>
        /// Reads every page of the provider's results into memory and sorts them with the order-by
        /// comparer, which receives this connection's schema context and may build it. The new
        /// forward-cursor result carries the real instance count, the original page size and the
        /// container query. The caller disposes the original result.
        /// </summary>
        QueryResults GetSortedResults(RepositoryConnection connection, QueryResults queryResults, OrderByCriterion orderBy, bool isNaturalSorting)
            {
            // Math.Max keeps the initial capacity at zero when the count is unknown (negative).
            List<IECInstance> results = new List<IECInstance>(Math.Max(queryResults.Count, 0));
            foreach (IECInstance instance in queryResults.ElementsInAllPages)
                results.Add(instance);

            results.Sort(new OrderByCriterionComparer(orderBy, GetSchemaContext(connection), isNaturalSorting));

            QueryResults sortedResults = new QueryResults(connection, results.Count, queryResults.PageSize, new ForwardCursorDataSupplier<IECInstance>(results), queryResults.ContainerQuery);
            return sortedResults;
            }

        #endregion

        }
    }
