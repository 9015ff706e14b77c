/*
 * Routes persistence requests to a set of pluggable persistence providers inside the calling
 * process, and is hosted as a single WCF service instance that may handle calls concurrently.
 * Queries go to each selected provider in turn, and each provider's results are sorted, offset or
 * truncated in memory when that provider's policy says it cannot do so itself; the per-provider
 * results are then merged into one result set per query. Writes, operations and schema changes are
 * forwarded to providers selected by name through the extended parameters. A per-connection schema
 * context, cached in the connection's extended data, maps schema names to their owning providers.
 * That cache is built lazily, updated on import, and dropped on schema updates and on connection
 * refresh or close events.
 */
namespace Bentley.EC.Persistence {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using Bentley.Collections;
    using Bentley.EC.Plugin;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Transformation;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Operations;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.ServiceModel;
    using Bentley.Exceptions;
    using Bentley.Logging;
    using NORLANIA.EC.Persistence;

    /// <summary>
    /// <see cref="PersistenceService"/> implementation that runs in-process
    /// </summary>
    [ServiceBehavior
        (
            InstanceContextMode = InstanceContextMode.Single,
            ConcurrencyMode = ConcurrencyMode.Multiple
        ),
    ChannelInitializerBehavior,
    ErrorHandlerBehavior,
    LocalizationBehavior,
    ECExtension
    ]
    public class PersistenceServiceInProcess : PersistenceService, IEventHookHandler, IPersistenceServiceContract, IECServiceContract<PersistenceServicePolicy>
    {
        #region Properties

        /// <summary>
        /// Does the base service know how to locate things?
        /// </summary>
        private bool LocaterRegistered
        {
            // Asks the object system whether this service instance is already registered as a
            // schema locater; GetSchemaContext uses this to register the instance once per
            // service.
            get { return ECObjects.IsSchemaLocaterRegistered(this); }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PersistenceServiceInProcess()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="providers"></param>
        public PersistenceServiceInProcess(IList<PersistenceProvider> providers)
            : base(providers)
        {
        }
        
        #endregion Constructor

        #region DefaultPolicy

        /// <summary>
        /// Sealed so subclasses cannot change the policy; every call returns the shared default
        /// policy object rather than building a new one.
        /// </summary>
        public sealed override PersistenceServicePolicy DefaultPolicy
        {
            // The same static instance is returned on each get, so callers that modify it affect
            // every user of the default policy.
            get { return PersistenceServicePolicy.DefaultPolicy; }
        }

        #endregion

        #region GetSchemaContext

        /// <summary>
        /// Builds its answer from the cached or newly built schema context, so calling it may
        /// trigger the full provider scan in GetSchemaContext.
        /// </summary>
        public sealed override string[] GetSchemaFullNames(RepositoryConnection connection)
        {
            // GetSchemaContext is typed as object, so the cast with as yields null if a different
            // object type were returned, which leads to an empty array below.
            SchemaContext context = GetSchemaContext(connection) as SchemaContext;
            ArrayList names = new ArrayList();

            if (context != null)
            {
                // SchemaMap is walked through its values; the descriptors are the ones
                // GetSchemaContext stored, keyed by essential schema name.
                foreach (SchemaDescriptor desc in context.SchemaMap.Values)
                {
                    // Descriptors whose lookup has already failed are left out, so only schemas
                    // that were located, or not yet tried, are reported.
                    if (!desc.FailedToLocate)
                    {
                        names.Add(desc.FullName);
                    }
                }
            }
            // With no context or no usable descriptors the result is an empty array, never null.
            return (string[]) names.ToArray(typeof (string));
        }

        /// <summary>
        /// Scans providers in plugin order and returns the supplemental schema names from the first
        /// provider whose local schema list contains the exact full name and whose schema is
        /// supplemented; null means no provider qualified.
        /// </summary>
        public sealed override string[] GetSupplementalSchemaNames(RepositoryConnection connection, string schemaFullName)
        {
            // Providers are enumerated from the session's plugin identifiers, not from the
            // extended-parameter filter used by queries.
            foreach (ECPluginIdentifier provider in GetECPluginIdentifierCollection(connection.Session))
            {
                PersistenceProvider persistenceProvider = GetProviderInstance(provider.ECPluginID);
                // A provider may return null for its schema list, which the check below treats as
                // exposing no schemas.
                string[] localSchemas = persistenceProvider.GetLocalSchemaNames(connection);

                if (localSchemas != null)
                {
                    foreach (string schemaName in localSchemas)
                    {
                        // The comparison is an exact, case-sensitive match against the full name,
                        // so an essential name alone never matches here.
                        if (schemaName.Equals(schemaFullName) )
                        {
                            IECSchema schema = persistenceProvider.GetSchema(connection, schemaFullName);
                            // A provider that lists the name but returns no schema, or an
                            // unsupplemented one, is skipped and the search goes on through the
                            // rest of its list and then the remaining providers.
                            if (schema == null || !schema.IsSupplemented)
                            {
                                continue;
                            }
                            // Returns on the first hit, so if several providers expose the same
                            // supplemented schema only the first provider's answer is seen.
                            return schema.SupplementalInformation.SupplementalSchemaNames;
                        }
                    }
                }
            }
            // Reached when no provider lists the schema as a supplemented one; callers must handle
            // null rather than an empty array.
            return null;
        }

        /// <summary>
        /// Returns the connection's schema context, building and caching it on first use; the cache
        /// key in the connection's extended data is shared with ImportSchema, UpdateSchemaGraph and
        /// EventCallback, which read, update or remove the same entry.
        /// </summary>
        public sealed override object GetSchemaContext(RepositoryConnection connection)
        {
            SchemaContext context;

            // Fast path without locking: once the context is cached, later calls return it
            // directly.
            if (connection.ExtendedData.TryGetValueAs<SchemaContext>("Bentley.EC.Persistence:schema", out context))
            {
                //Already initialized schema context
                return context;
            }

            // Locking the connection serialises context construction for that connection, so two
            // threads cannot both populate and store separate contexts.
            lock (connection)
            {
                // Double-checked registration: the outer test avoids taking the service-wide lock
                // on most calls, and the inner test under the lock stops two threads from adding
                // this locater twice.
                if (!LocaterRegistered)
                {
                    lock (this)
                    {
                        if (!LocaterRegistered)
                        {
                            ECObjects.AddSchemaLocater(this);
                        }
                    }
                }

                //Intialize schema context
                if (connection.ExtendedData.TryGetValueAs<SchemaContext>("Bentley.EC.Persistence:schema", out context))
                {
                    //Already initialized schema context
                    return context;
                }

                // A fresh context starts empty; descriptors are added below per provider.
                context = new SchemaContext(connection);

                //Populate schema context
                connection.ExtendedDataValueSetter["Bentley.EC.Persistence:schema"] = context; //this must be set before we start getting schema names to avoid a stack overflow
                // Each provider from the session's plugin list contributes its local schema names;
                // the order of this loop decides which provider is reported first in the duplicate
                // error.
                foreach (ECPluginIdentifier provider in GetECPluginIdentifierCollection(connection.Session))
                {
                    PersistenceProvider instance = GetProviderInstance(provider.ECPluginID);
                    string[] localSchemas = instance.GetLocalSchemaNames(connection);
                    if (localSchemas != null)
                    {
                        // The provider ID stored in each descriptor comes from the provider
                        // instance itself, so GetSchema can later find the owning provider without
                        // searching all providers.
                        string providerID = instance.GetECPluginIdentifier(connection.Session).ECPluginID;
                        foreach (string schemaName in localSchemas)
                        {
                            // The descriptor is built without a schema object, so the schema is
                            // loaded lazily when first needed.
                            SchemaDescriptor descriptor = new SchemaDescriptor(schemaName, providerID, null);

                            // Keys are essential names, so two providers exposing the same schema
                            // name, even in different versions, also trigger this error, as would
                            // one provider listing the same name twice.
                            if (context.SchemaMap.Contains(descriptor.Name))
                            {
                                throw ThrowingPolicy.Apply(new ProgrammerException("Two providers are exposing the same schema for the current connection.  This behavior is not supported.\nSchema: " + schemaName + "\nProvider 1:" + ((SchemaDescriptor)context.SchemaMap[descriptor.Name]).ProviderID + "\nProvider2: " + providerID));
                            }

                            // The map is written through the indexer, so with the duplicate check
                            // above each essential name maps to exactly one provider.
                            context.SchemaMap[descriptor.Name] = descriptor;
                        }
                    }
                }
            }

            // The context returned here is the same instance already stored in the connection,
            // whether built by this thread or found by the re-check under the lock.
            return context;
        }
        #endregion GetSchemaContext
        #region ExecuteQuery

        /// <summary>
        /// Parameters are not auto-disposed by WCF because the caller's objects remain in use after
        /// the call.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public IList<IECInstance> ExecuteQuery(RepositoryConnection connection, ECQuery query, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
        {
            // Convenience form that builds settings from the load modifiers and extended
            // parameters, fully reads every page into a list, and then disposes the aggregated
            // results so provider resources are released before returning.
            using (QueryResults results = ExecuteQuery(connection, query, new ECQuerySettings(-1, loadModifiers, extendedParameters)))
            {
                return new List<IECInstance>(results.ElementsInAllPages);
            }
        }

        /// <summary>
        /// Runs the query against each provider selected by the extended parameters, in order, and
        /// merges the non-empty results; ownership of every partial result passes to the aggregate,
        /// or is released on failure.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
        {
            // Argument checks run before PrepareForExecution, so a null argument never leaves the
            // query half prepared.
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (query == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
            }
            if (querySettings == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("querySettings"));
            }

            // Allow the query to populate any prepared values it has.
            query.PrepareForExecution();

            // Determine if any of this query's order by clauses and offset modifiers will be emulated in memory
            bool queryContainsOrderBy = query.OrderBy != null && query.OrderBy.Count > 0;
            // A positive offset counts as present; an offset of zero or below is treated as no
            // offset.
            bool queryContainsResultRangeOffset = query.ResultRangeOffset > 0;
            // Any non-negative limit counts as present, so a MaxResults of zero is a real limit
            // while a negative value means no limit.
            bool queryContainsMaxResults = query.MaxResults >= 0;

            // Providers are produced lazily, so a provider instance is looked up only when the
            // loop reaches it.
            IEnumerable<PersistenceProvider> providersInOrder = GetProvidersInOrder(querySettings.ExtendedParameters);
            // Holds each provider's non-empty results in provider order; the merged result
            // enumerates them in that same order.
            List<QueryResults> resultsList = new List<QueryResults>();
            // Running total of known result counts; for example, providers returning 3 and 5
            // results give 8.
            int count = 0;
            // Set when any provider reports a negative count, meaning its total is unknown; the
            // merged result then reports an unknown count too.
            bool noCount = false;

            try
            {
                foreach (PersistenceProvider provider in providersInOrder)
                {
                    // Each provider is handled on its own, so emulation of sorting, offset and
                    // limit is decided per provider from that provider's policy.
                    QueryResults subResults = ExecuteQueryAgainstProvider(provider, connection, query, queryContainsOrderBy, queryContainsResultRangeOffset, queryContainsMaxResults, querySettings);

                    if (subResults != null)
                    {
                        // Count is read once because the value is used for both the empty test and
                        // the total.
                        int subResultsCount = subResults.Count;
                        if (subResultsCount == 0)
                        {
                            // Empty results are disposed straight away and not kept, so they do
                            // not reach the merged result.
                            subResults.Dispose();
                        }
                        else
                        {
                            // A negative count marks an unknown size; positive counts are added to
                            // the total.
                            if (subResultsCount > 0)
                            {
                                count += subResultsCount;
                            }
                            else
                            {
                                noCount = true;
                            }
                            // From here the list owns these results; they are disposed either by
                            // the aggregate's consumer or by the catch block below.
                            resultsList.Add(subResults);
                        }
                    }
                }

                // If exactly one provider returned results, that provider's object is returned as
                // it is; with none or several, a forward-only aggregate is built over the list.
                return AggregateQueryResults(connection, query, querySettings, resultsList, count, noCount);
            }
            catch (Exception)
            {
                // On any failure, every partial result gathered so far is disposed before the
                // exception is rethrown, so no provider result is left open.
                foreach (IDisposable disposableResults in resultsList)
                {
                    disposableResults.Dispose();
                }

                // Rethrowing with throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Executes the specified query against the specified provider and sorts the contents of the returned <see cref="QueryResults"/> if possible based on the specified query's order by clauses.
        /// </summary>
        /// <param name="provider">The provider against which to execute the specified query.</param>
        /// <param name="connection">The <see cref="RepositoryConnection"/> on which to execute the specified query.</param>
        /// <param name="query">The <see cref="ECQuery"/> to execute against the specified provider.</param>
        /// <param name="queryContainsOrderBy">Does the specified query contain any order by clauses?</param>
        /// <param name="queryContainsResultRangeOffset">Does the specified query contain a result range offset?</param>
        /// <param name="queryContainsMaxResults">Does the specified query specify a maximum result count?</param>
        /// <param name="querySettings">The querySettings to use if one needs to be overriden.</param>
        /// <returns>The results of executing the specified query.</returns>
        private QueryResults ExecuteQueryAgainstProvider(PersistenceProvider provider, RepositoryConnection connection, ECQuery query, bool queryContainsOrderBy, bool queryContainsResultRangeOffset, bool queryContainsMaxResults, ECQuerySettings querySettings)
        {
            // The trace message lists every query class and the full where clause, so it is built
            // only when trace logging is enabled.
            if (s_logInstance.isSeverityEnabled(SEVERITY.LOG_TRACE))
            {
                LogQueryInfo(query, provider.GetECPluginIdentifier(connection.Session).ECPluginID);
            }

            // Offset and limit need the policy-aware path; a plain query only needs a sortable
            // check when it has order by clauses.
            if (queryContainsResultRangeOffset || queryContainsMaxResults)
            {
                return ExecuteQueryWithOffsetOrMaxResults(provider, connection, query, queryContainsOrderBy, queryContainsResultRangeOffset, queryContainsMaxResults, querySettings);
            }
            // Without offset or limit, sorting is the only possible emulation.
            return ExecuteQueryWithoutOffsetOrMaxResults(provider, connection, query, queryContainsOrderBy, querySettings);
        }

        /// <summary>
        /// Runs the query unchanged and, when the query has order by clauses but the provider does
        /// not claim sortable queries, sorts the results in memory.
        /// </summary>
        private QueryResults ExecuteQueryWithoutOffsetOrMaxResults(PersistenceProvider provider, RepositoryConnection connection, ECQuery query, bool queryContainsOrderBy, ECQuerySettings querySettings)
        {
            QueryResults results = provider.ExecuteQuery(connection, query, querySettings);
            // Null and empty results both become null, which ExecuteQuery reads as no contribution
            // from this provider.
            if (results == null)
                return null;

            if (results.Count == 0)
            {
                // An empty result is disposed here because the caller never receives it.
                results.Dispose();
                return null;
            }

            // Short-circuit order matters: the provider's policy is queried only for queries that
            // actually sort.
            if (!queryContainsOrderBy || CheckSortableQueriesPolicyAssertion(provider, connection))
            {
                return results;
            }

            // Only sorting is requested; offset and limit are not present on this path.
            return PostprocessQueryResults(connection, query, querySettings, false, false, true, results);
        }
  
        /// <summary>
        /// Builds a fresh policy, asks the provider to fill in just the sortable-queries assertion
        /// for this connection, and reports whether the provider supports it.
        /// </summary>
        private static bool CheckSortableQueriesPolicyAssertion(PersistenceProvider provider, RepositoryConnection connection)
        {
            ICollection<String> assertions = new String[] { PersistenceServicePolicy.PolicyAssertionNames.SortableQueries };

            PersistenceServicePolicy policy = new PersistenceServicePolicy();
            // The assertion list limits the provider's work to the one assertion tested below.
            provider.GetRepositoryConnectionPolicy(policy, connection, assertions, null);

            return policy.IsAssertionSupported(PersistenceServicePolicy.PolicyAssertionNames.SortableQueries);
        }

        /// <summary>
        /// Applies in-memory sorting, then offset, then limit to one provider's results, and
        /// returns a new list-backed result; the input result is always disposed once it has been
        /// read into memory.
        /// </summary>
        private QueryResults PostprocessQueryResults(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings, 
            bool requiresResultRangeOffsetEmulation, bool requiresMaxResultsEmulation, bool requiresSortingEmulation, QueryResults result)
        {
            // Null and empty inputs give null, with empty inputs disposed, matching the convention
            // used by ExecuteQuery.
            if (result == null)
                return null;
            
            if (result.Count == 0)
            {
                result.Dispose();
                return null;
            }

            // When nothing needs emulating, the provider's result is returned as it is and stays
            // open, since ownership moves to the caller.
            if (!requiresSortingEmulation && !requiresResultRangeOffsetEmulation && !requiresMaxResultsEmulation)
                return result;

            try
            {
                // The QueryResults object is used as a plain sequence, so each following step is
                // layered onto this enumerable.
                IEnumerable<IECInstance> results = result;

                if (requiresSortingEmulation)
                {
                    // Sorting needs the whole set, so every result is read into a list before it
                    // is sorted.
                    var resultList = result.ToList<IECInstance>();
                    if (resultList.Count == 0)
                        return null;

                    // The schema context is passed so the sort can resolve the classes and
                    // properties named in the order by clauses.
                    results = QueryHelper.SortQueryResultsInMemory(resultList, GetSchemaContext(connection), query);
                }

                if (requiresResultRangeOffsetEmulation)
                {
                    // Skip runs after sorting, so the offset counts into the sorted order; for
                    // example, an offset of 10 on 25 sorted results leaves results 11 to 25.
                    results = results.Skip<IECInstance>(query.ResultRangeOffset);
                }

                if (requiresMaxResultsEmulation)
                {
                    // Take runs after Skip, so with offset 10 and limit 5 the results kept are
                    // positions 11 to 15.
                    results = results.Take<IECInstance>(query.MaxResults);
                }

                // The lazy Skip and Take chain is forced here, while the source result is still
                // open, before the finally block disposes it.
                IList<IECInstance> resultsList = results.ToList<IECInstance>();
                if (resultsList.Count == 0)
                {
                    // An offset past the end leaves nothing, which is reported as null like any
                    // other empty result.
                    return null;
                }
                // The new result is backed by the in-memory list, so it no longer depends on the
                // provider result disposed below.
                return new QueryResults(connection, resultsList.Count, querySettings, new ListBasedRandomCursorDataSupplier<IECInstance>(resultsList), query);
            }
            finally
            {
                // The provider's result is disposed on every path through the try block, including
                // exceptions from sorting.
                result.Dispose();
            }
        }

        /// <summary>
        /// Decides from the provider's policy which of sorting, offset and limit must be emulated,
        /// adjusts the offset and limit the provider is given to match, runs the query, and
        /// post-processes the results.
        /// </summary>
        private QueryResults ExecuteQueryWithOffsetOrMaxResults(PersistenceProvider provider, RepositoryConnection connection, ECQuery query, 
            bool queryContainsOrderBy, bool queryContainsResultRangeOffset, bool queryContainsMaxResults, ECQuerySettings querySettings)
        {
            // These flags start false and are all overwritten by CheckPolicyBeforeQuery through
            // its out parameters.
            bool requiresResultRangeOffsetEmulation = false;
            bool requiresMaxResultsEmulation = false;
            bool requiresSortingEmulation = false;
            // A null override means the query's own value is passed to the provider unchanged.
            int? resultRangeOffsetOverride = null;
            int? maxResultsOverride = null;

            // First, let's analyze what policy assertions this provider actually makes.
            CheckPolicyBeforeQuery(provider, connection, queryContainsOrderBy, queryContainsResultRangeOffset, queryContainsMaxResults, out requiresSortingEmulation, out requiresResultRangeOffsetEmulation, out requiresMaxResultsEmulation);

            if (requiresSortingEmulation)
            {
                // Since the caller has asked us to do the sorting, for whatever reason, set both the result range offset and 
                // max results to what they ultimately want. We'll deal with sorting in-memory.
                if (queryContainsMaxResults && !requiresMaxResultsEmulation)
                {
                    // When sorting happens in memory, a limit applied by the provider would cut
                    // the set before it is sorted, so the provider is asked for all results and
                    // the limit is applied after sorting.
                    maxResultsOverride = -1;
                    requiresMaxResultsEmulation = true;
                }
                if (queryContainsResultRangeOffset && !requiresResultRangeOffsetEmulation)
                {
                    // Likewise, an offset taken by the provider would skip rows from an unsorted
                    // order, so the provider starts at the first row and the offset is applied
                    // after sorting.
                    resultRangeOffsetOverride = 0;
                    requiresResultRangeOffsetEmulation = true;
                }
            }

            // Covers a provider that limits natively but cannot skip: it must return enough rows
            // for the in-memory skip to still leave a full page.
            if (requiresResultRangeOffsetEmulation && !requiresMaxResultsEmulation)
            {
                if (queryContainsMaxResults)
                {
                    // For example, offset 10 and limit 5 become a provider limit of 15; skipping
                    // 10 in memory then leaves the 5 wanted rows, and the in-memory limit is not
                    // needed.
                    maxResultsOverride = query.MaxResults + query.ResultRangeOffset;
                }
            }

            // The overrides exist only for the duration of this provider call; the query's own
            // values are restored afterwards.
            QueryResults rawProviderResults = ExecuteQueryWithOverrides(provider, connection, query, querySettings, resultRangeOffsetOverride, maxResultsOverride);
            // Post-processing receives the original query, so in-memory skip and take use the
            // caller's offset and limit, not the overrides.
            QueryResults postprocessedResults = PostprocessQueryResults(connection, query, querySettings, requiresResultRangeOffsetEmulation, requiresMaxResultsEmulation, requiresSortingEmulation, rawProviderResults);
            return postprocessedResults;
        }

        /// <summary>
        /// The providers that the extended parameters select, in the service's provider order.
        /// </summary>
        private IEnumerable<PersistenceProvider> GetProvidersInOrder(IExtendedParameters extendedParameters)
        {
            // Provider names come from the filter applied to the extended parameters, and each
            // name is resolved to its provider instance as the sequence is enumerated.
            foreach (string providerID in FilterProviderCollection(extendedParameters))
                yield return GetProviderInstance(providerID);
        }

        /// <summary>
        /// Asks the provider once for all three query assertions and sets each emulation flag only
        /// when the query uses that feature and the provider does not support it.
        /// </summary>
        private static void CheckPolicyBeforeQuery(PersistenceProvider provider, RepositoryConnection connection, bool queryContainsOrderBy, 
            bool queryContainsResultRangeOffset, bool queryContainsMaxResults, out bool requiresSortingEmulation, out bool requiresResultRangeOffsetEmulation, out bool requiresMaxResultsEmulation)
        {
            // get the policy values that this provider can ultimately support:
            ICollection<String> assertions = new String[] { PersistenceServicePolicy.PolicyAssertionNames.SortableQueries, 
                PersistenceServicePolicy.PolicyAssertionNames.SupportsResultRangeOffset, 
                PersistenceServicePolicy.PolicyAssertionNames.SupportsMaxResults };

            PersistenceServicePolicy policy = new PersistenceServicePolicy();
            // A fresh policy object is filled in each time, so the answer reflects this provider
            // on this connection.
            provider.GetRepositoryConnectionPolicy(policy, connection, assertions, null);

            // For example, a query with an order by but no limit, against a provider that supports
            // sorting, gives false for all three flags except where an offset is present and
            // unsupported.
            requiresSortingEmulation = queryContainsOrderBy && !policy.IsAssertionSupported(PersistenceServicePolicy.PolicyAssertionNames.SortableQueries);
            requiresResultRangeOffsetEmulation = queryContainsResultRangeOffset && !policy.IsAssertionSupported(PersistenceServicePolicy.PolicyAssertionNames.SupportsResultRangeOffset);
            requiresMaxResultsEmulation = queryContainsMaxResults && !policy.IsAssertionSupported(PersistenceServicePolicy.PolicyAssertionNames.SupportsMaxResults);
        }

        /// <summary>
        /// Runs the query against the provider, temporarily replacing the query's offset and limit
        /// with any given overrides and restoring them afterwards.
        /// </summary>
        private static QueryResults ExecuteQueryWithOverrides(PersistenceProvider provider, RepositoryConnection connection, ECQuery query, 
            ECQuerySettings querySettings, int? resultRangeOffsetOverride, int? maxResultsOverride)
        {
            // With no overrides, the query object is left untouched.
            if (!resultRangeOffsetOverride.HasValue && !maxResultsOverride.HasValue)
            {
                return provider.ExecuteQuery(connection, query, querySettings);
            }

            // These hold the caller's values; each is used only when the matching override is
            // present.
            int currentResultRangeOffset = 0;
            int currentMaxResults = 0;

            try
            {
                // Each original value is saved before it is replaced, so the finally block
                // restores exactly what was changed.
                if (resultRangeOffsetOverride.HasValue)
                {
                    currentResultRangeOffset = query.ResultRangeOffset;
                    query.ResultRangeOffset = resultRangeOffsetOverride.Value;
                }

                if (maxResultsOverride.HasValue)
                {
                    currentMaxResults = query.MaxResults;
                    query.MaxResults = maxResultsOverride.Value;
                }

                // The provider sees the overridden values only while this call is running.
                return provider.ExecuteQuery(connection, query, querySettings);
            }
            finally
            {
                // Restoring in finally keeps the caller's query intact even if the provider
                // throws.
                if (resultRangeOffsetOverride.HasValue)
                {
                    query.ResultRangeOffset = currentResultRangeOffset;
                }
                if (maxResultsOverride.HasValue)
                {
                    query.MaxResults = currentMaxResults;
                }
            }
        }

        #endregion ExecuteQuery
        #region ExecuteQueries

        /// <summary>
        /// Runs a batch of queries against each selected provider, sorting each returned result,
        /// and merges the results per query across providers; queries with no results from any
        /// provider get no entry in the returned collection.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override ICollection<QueryResults> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (queries == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("queries"));
            }
            if (querySettings == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("querySettings"));
            }

            // Every query is checked and prepared before any provider runs, so a null entry fails
            // the whole call early.
            foreach (ECQuery query in queries)
            {
                if (query == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentException("One of the input queries is null.", "queries"));
                }
                query.PrepareForExecution();
            }

            // Groups results by the query they answer, taken from each result's ContainerQuery
            // rather than from its position in the provider's returned collection.
            Dictionary<ECQuery, QueryResultsList> resultsListByQuery = new Dictionary<ECQuery, QueryResultsList>();
            
             ICollection<String> providerNameList = FilterProviderCollection(querySettings.ExtendedParameters);
             foreach (string name in providerNameList)
             {
                 // Providers are run in the order of the filtered name list, which sets the order
                 // of results inside each query's group.
                 PersistenceProvider provider = GetProviderInstance(name);
                 try
                 {
                     if (s_logInstance.isSeverityEnabled(SEVERITY.LOG_TRACE))
                     {
                         foreach (ECQuery query in queries)
                         {
                             LogQueryInfo(query, name);
                         }
                     }
                     // Each provider receives the whole batch in one call, not one query at a
                     // time.
                     ICollection<QueryResults> subsetResults = provider.ExecuteQueries(connection, queries, querySettings);
                     // The provider's collection is copied into a list so each entry can be
                     // replaced after sorting.
                     List<QueryResults> subsetReslutsList = new List<QueryResults>(subsetResults);
                     for (int i = 0; i < subsetReslutsList.Count; i++)
                     {
                         QueryResults results = subsetReslutsList[i];
                         // A null entry from the provider is skipped.
                         if (results == null)
                             continue;

                         // Passed by reference because the helper may replace the result with a
                         // sorted copy; the name identifies the provider whose policy applies.
                         QueryHelper.SortQueryResults(this,
                             connection,
                             results.ContainerQuery,
                             ref results,
                             name);

                         if (results.Count == 0)
                         {
                             // Empty results, checked after sorting, are disposed and not grouped,
                             // so they never create an entry for their query.
                             results.Dispose();
                             continue;
                         }

                         QueryResultsList list = null;
                         // The first non-empty result for a query creates its group; later
                         // providers' results for the same query join it.
                         if (!resultsListByQuery.TryGetValue(results.ContainerQuery, out  list))
                         {
                             list = new QueryResultsList();
                             resultsListByQuery.Add(results.ContainerQuery, list);
                         }
                         // A negative count marks that query's total as unknown; otherwise counts
                         // are summed, for example 4 from one provider and 6 from another give 10.
                         if (results.Count < 0)
                         {
                             list.NoCount = true;
                         }
                         else
                         {
                             list.TotalCount += results.Count;
                         }
                         list.Add(results);
                     }

                 }
                 catch (Exception ex)
                 {
                     // The handling policy is applied to the exception before it is rethrown
                     // unchanged.
                     HandlingPolicy.Apply(ex);
                     throw;
                 }
             }

            // Built by walking the dictionary, so the output order follows dictionary enumeration
            // and not the input order of queries.
            ICollection<QueryResults> allResults = new List<QueryResults>();
            foreach (KeyValuePair<ECQuery, QueryResultsList> entry in resultsListByQuery)
            {
                int count = entry.Value.TotalCount;
                // A query with results from only one provider gets that provider's result object
                // itself; with several, a forward-only aggregate over the group.
                QueryResults combinedResults = AggregateQueryResults(connection, entry.Key, querySettings, entry.Value, count, entry.Value.NoCount);
                allResults.Add(combinedResults);
            }

             return allResults; 
        }

        /// <summary>
        /// A list of one query's results from several providers, carrying the summed count and
        /// whether any part had an unknown count.
        /// </summary>
        private class QueryResultsList : List<QueryResults>
        {
            /// <summary>
            /// Sum of the non-negative counts of the results added to the list; it does not include
            /// parts with unknown counts.
            /// </summary>
            public int TotalCount
            {
                get { return m_totalCount; }
                set { m_totalCount = value; }
            }

            /// <summary>
            /// True once any part reported a negative count; the aggregate then reports its count
            /// as unknown.
            /// </summary>
            public bool NoCount
            {
                get { return m_noCount; }
                set { m_noCount = value; }
            }

            private int m_totalCount;
            private bool m_noCount;
        }

        /// <summary>
        /// Runs ExecuteQueries, reads every page of each result into a list of instances, and
        /// disposes all results whether or not the reading succeeded.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public ICollection<IList<IECInstance>> ExecuteQueriesInstances(RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings ecQuerySettings)
        {
            ICollection<IList<IECInstance>> instanceCollection = new List<IList<IECInstance>>();
            // Starts as null so the finally block can tell whether ExecuteQueries returned before
            // failing.
            ICollection<QueryResults> results = null;

            try
            {
                results = ExecuteQueries(connection, queries, ecQuerySettings);
                foreach (QueryResults result in results)
                {
                    // ElementsInAllPages reads through every page, so each result is fully read
                    // while still open.
                    instanceCollection.Add(new List<IECInstance>(result.ElementsInAllPages));
                }

            }
            finally
            {
                // If ExecuteQueries itself throws there is nothing to dispose here.
                if(results != null)
                {
                    foreach (QueryResults result in results)
                    {
                        if (result != null)
                        {
                            result.Dispose();
                        }
                    }
                }
            }

            // The returned lists hold the instances only and stay usable after their results have
            // been disposed.
            return instanceCollection;
        }

        #endregion ExecuteQueries

        #region Utility Functions

        /// <summary>
        /// Builds one trace line listing the display labels of the query's classes and its where
        /// clause, tagged with the provider ID.
        /// </summary>
        private static void LogQueryInfo(ECQuery query, string providerID)
        {
            string msg = "Executing query against '" + providerID + "' for class of type ";
            foreach (IECClass ecClass in query.Classes)
            {
                msg += ecClass.DisplayLabel + " ";
            }
            // The where clause is written through ToString.
            msg += " with where criteria:\n" + query.WhereClause.ToString();

            s_logInstance.trace(msg);
        }

        /// <summary>
        /// Merges one query's per-provider results: a single result is passed through with its own
        /// count, while several are wrapped in a forward-only cursor that reads them in list order.
        /// </summary>
        private static QueryResults AggregateQueryResults(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings, List<QueryResults> resultsList, int count, bool resultsReturnedWithoutCount)
        {
            QueryResults results;
            // In the single case the count arguments are unused and the provider's own result,
            // with its own count, is kept.
            if (resultsList.Count == 1)
            {
                results = resultsList[0];
            }
            else
            {
                // A negative count is passed when any part's count was unknown; for example, parts
                // of 3 and unknown give a combined count of -1 rather than 3.
                int resultsEnumCount = resultsReturnedWithoutCount ? -1 : count;
                // The aggregate wraps the list of results as data suppliers, so each provider
                // result stays open and is read only when the merged result is read.
                results = new QueryResults(connection, resultsEnumCount, querySettings, new AggregateForwardCursorDataSupplier<IECInstance>(EnumerableAdapter.Create<IPageableContainerDataSupplier<IECInstance>, QueryResults>(resultsList)), query);
            }
            return results;
        }

        #endregion

        #region CommitChangeSet

        /// <summary>
        /// The parameter inspector is attached so callbacks in the call's parameters are handled
        /// for the persistence service; the method body does not call it.
        /// </summary>
        [AddServerParameterInspectorBehavior(typeof(ServiceModel.PersistenceCallbackParameterInspector))]
        public sealed override void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            // Argument checks throw before the try block, so they reach the caller as plain
            // argument exceptions and are not wrapped.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (changeSet == null)
            {
                throw new ArgumentNullException("changeSet");
            }

            // A missing controller is replaced with a non-transactional one, so the per-provider
            // CanContinue checks below still have something to ask.
            if (batchExecutionController == null)
            {
                //CommitChangeSet is always called by a client within a higher-level operation that we know is
                //non-transactional. Move along.
                batchExecutionController = new BatchExecutionController<IECInstance>(false);
            }

            // Only providers named through the extended parameters are given the change set, in
            // the filter's order.
            ICollection<String> names = FilterProviderCollection(extendedParameters);
            string stopReason;
            PersistenceProvider provider;

            try
            {
                foreach (string name in names)
                {
                    // The controller is asked before each provider, so a stop requested during one
                    // provider's commit prevents the next from starting.
                    if (!batchExecutionController.CanContinue(out stopReason))
                    {
                        throw new BatchExecutionTerminatedException(stopReason);
                    }

                    provider = GetProviderInstance(name);
                    if (provider == null)
                    {
                        // Thrown inside the try block, so it reaches the caller wrapped as a batch
                        // termination.
                        throw new ProviderNotFoundException(name, "while committing ChangeSet");
                    }

                    // Every provider receives the same change set, comments, sequences and
                    // controller.
                    provider.CommitChangeSet(connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
                }

                // The committed event fires only after every selected provider has committed
                // without an exception.
                changeSet.RaiseCommitted();
            }
            catch (BatchExecutionTerminatedException)
            {
                // Batch terminations, whether from the controller check or from a provider, pass
                // through without being wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with its message and kept as the inner exception,
                // so callers only need to catch the batch termination type.
                var batchEx = new BatchExecutionTerminatedException("CommitChangeSet has fatally terminated before commiting all instances because of the following exception: " + ex.Message, ex);
                throw ThrowingPolicy.Apply(batchEx);
            }
        }
        #endregion

        #region ExecuteOperations

        /// <summary>
        /// Casting the query to object selects the private overload, which takes object and
        /// dispatches on the runtime type.
        /// </summary>
        [AddServerParameterInspectorBehavior("Bentley.EC.Persistence.ServiceModel.PersistenceCallbackParameterInspector, Bentley.EC.Persistence3, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4;Bentley.EC.Persistence.ServiceModel.PullWorkingDirectoryFromExtendedParametersParameterInspector, Bentley.EC.Persistence3, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4")]
        public sealed override void ExecuteOperations(RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence,
                                                      LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            // A null query is passed through, and the private overload rejects it.
            ExecuteOperations(connection, (object)query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
        }

        /// <summary>
        /// Same inspectors as the query form, so both entry points get the same parameter handling.
        /// </summary>
        [AddServerParameterInspectorBehavior("Bentley.EC.Persistence.ServiceModel.PersistenceCallbackParameterInspector, Bentley.EC.Persistence3, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4;Bentley.EC.Persistence.ServiceModel.PullWorkingDirectoryFromExtendedParametersParameterInspector, Bentley.EC.Persistence3, Version=2.0.0.0, Culture=neutral, PublicKeyToken=4bf6c96a266e58d4")]
        public sealed override void ExecuteOperations(RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence,
                                                      LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            // Forwards the container through the same object-typed overload used by the query
            // form.
            ExecuteOperations(connection, (object)container, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
        }

        /// <summary>
        /// Executes the specified operations using the specified comments against either the specified parameters
        /// </summary>
        /// <param name="connection">The <see cref="RepositoryConnection"/> to use when executing the operations.</param>
        /// <param name="instances">An <see cref="ECQuery"/> or an <see cref="IPageableContainerDataSupplier{T}"/> to operate on.</param>
        /// <param name="comments">Comments to associate with any underlying revisions produced by the operations.</param>
        /// <param name="operationSequence">The operations to execute</param>
        /// <param name="loadModifiers">Modifiers to apply to instances loaded by the operations</param>
        /// <param name="writeModifiers">Modifiers to apply to instances being written by the operations</param>
        /// <param name="batchExecutionController">A context object used to direct the flow of execution</param>
        /// <param name="extendedParameters">Uses EP 'Providers' to filter the set of providers</param>
        private void ExecuteOperations(RepositoryConnection connection, object instances, string comments, IList<ECOperation> operationSequence,
                                       LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            // Both public overloads reach these checks, so a null query or container fails with
            // the same instances argument name.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (instances == null)
            {
                throw new ArgumentNullException("instances");
            }

            // As in CommitChangeSet, a missing controller is replaced with a non-transactional
            // one.
            if (batchExecutionController == null)
            {
                //ExecuteOperations is always called by a client within a higher-level operation that we know is
                //non-transactional. Move along.
                batchExecutionController = new BatchExecutionController<IECInstance>(false);
            }

            ICollection<String> names = FilterProviderCollection(extendedParameters);
            string stopReason;
            PersistenceProvider provider;
            try
            {
                foreach (string name in names)
                {
                    // Checked before each provider, so a stop requested by one provider keeps
                    // later providers from running.
                    if (!batchExecutionController.CanContinue(out stopReason))
                    {
                        throw new BatchExecutionTerminatedException(stopReason);
                    }

                    provider = GetProviderInstance(name);
                    if (provider == null)
                    {
                        throw new ProviderNotFoundException(name, "while executing operations");
                    }

                    // The type test is repeated for each provider; anything that is not a query is
                    // taken to be the container passed by the other public overload.
                    ECQuery query = instances as ECQuery;
                    if (query != null)
                    {
                        provider.ExecuteOperations(connection, query, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                    }
                    else
                    {
                        // The same container object is passed to every provider in turn.
                        provider.ExecuteOperations(connection, ((PageableContainer<IECInstance>)instances), comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                    }
                }
            }
            catch (BatchExecutionTerminatedException)
            {
                // Batch terminations are rethrown as they are, without extra wrapping.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are wrapped with their message and kept as the inner exception;
                // this one is thrown directly, without going through the throwing policy.
                BatchExecutionTerminatedException batchEx = new BatchExecutionTerminatedException("ExecuteOperations has fatally terminated because of the following exception: " + ex.Message, ex);
                throw batchEx;
            }
        }

        #endregion ExecuteOperations

        #region Schema Locator API

        /// <summary>
        /// Determines if a given schema is supported by a given provider.  If a versionMajor and versionMinor and/or
        /// matchAble is passed, then the function will further enforce that the version of the schema identified by the 
        /// provider in addition to the essential part of the schema name be exactly how the caller requested it.
        /// </summary>
        /// <param name="connection">Any requested schema will be reported as unsupported if the specified connection is null.</param>
        /// <param name="providerID">The provider in question.</param>
        /// <param name="schemaName">Can be either the essential or full qualified schemaName</param>
        /// <param name="versionMajor">The desired major schema version or, if the value is less than zero, schema version matching is disabled.</param>
        /// <param name="versionMinor">The desired minor schema version. Only used if versionMajor >= 0</param>
        /// <param name="matchType">see <see cref="SchemaMatchType"/></param>
        /// <returns>NULL if the schema is not supported, else the full name of the schema.</returns>
        public sealed override String SupportsSchema(RepositoryConnection connection, string providerID, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
        {
            // Null arguments throw here rather than returning null.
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

            // An unknown provider ID is an error, not an unsupported schema.
            PersistenceProvider provider = GetProviderInstance(providerID);
            if (provider == null)
            {
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(providerID, "while checking for support of schema '" + schemaName + "'"));
            }

            // The provider's local schema names are read each time; the cached schema context is
            // not used.
            string[] schemas = provider.GetLocalSchemaNames(connection);
            if (schemas == null)
            {
                // A provider exposing no schema list supports nothing.
                return null;
            }

            foreach (string schema in schemas)
            {
                // Each listed full name is parsed into a descriptor so its essential name and
                // version can be compared.
                SchemaDescriptor desc = new SchemaDescriptor(schema, providerID, null);
                // An exact full-name match wins immediately, whatever match type and version were
                // requested.
                if (desc.FullName == schemaName)
                {
                    return desc.FullName;
                }
                // An essential-name match is then judged by the match type; the first listed
                // schema that passes is returned, which is not necessarily the highest version.
                if (desc.Name == schemaName)
                {
                    switch (matchType)
                    {
                        case (SchemaMatchType.Exact):
                            // Exact needs both version numbers equal; for example, a request for
                            // 1.2 against a listed 1.3 is skipped.
                            if (versionMajor != desc.VersionMajor || versionMinor != desc.VersionMinor)
                            {
                                continue;
                            }
                            return desc.FullName;
                        case (SchemaMatchType.LatestCompatible):
                        case (SchemaMatchType.LatestReadCompatible):
                            // The compatible match types need the same major version and a listed
                            // minor version at least the requested one; a request for 1.2 accepts
                            // 1.2 or 1.3 but not 1.1 or 2.0.
                            if (versionMajor != desc.VersionMajor || versionMinor > desc.VersionMinor)
                            {
                                continue;
                            }
                            return desc.FullName;
                        case (SchemaMatchType.Latest):
                            // Latest ignores the requested version and accepts the first listed
                            // schema with the same essential name.
                            return desc.FullName;
                    }

                }
            }
            // Match types not handled by the switch never return, so the loop simply moves on to
            // the next listed schema.
            return null;  //if none matched
        }

        /// <summary>
        /// Checks arguments and updates the graph without schema maps.
        /// </summary>
        public sealed override void UpdateSchema(RepositoryConnection connection, string providerId, SchemaGraph schemaGraph, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (providerId == null)
            {
                throw new ArgumentNullException("providerId");
            }

            if (schemaGraph == null)
            {
                throw new ArgumentNullException("schemaGraph");
            }

            // Passes null for the maps; the map-taking overload below is the one that rejects a
            // null map collection.
            UpdateSchemaGraph(connection, providerId, schemaGraph, null, deleteSchemasMarkedForDeletion, extendedParameters);
        }

        /// <summary>
        /// Same as the previous overload but with explicit schema maps, which must not be null.
        /// </summary>
        public sealed override void UpdateSchema(RepositoryConnection connection, string providerId, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (providerId == null)
            {
                throw new ArgumentNullException("providerId");
            }

            if (schemaGraph == null)
            {
                throw new ArgumentNullException("schemaGraph");
            }

            if (schemaMaps == null)
            {
                throw new ArgumentNullException("schemaMaps");
            }

            UpdateSchemaGraph(connection, providerId, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
        }

        /// <summary>
        /// Wraps a single schema in a graph and updates it without deleting schemas marked for
        /// deletion; argument checks happen in the graph overload it calls.
        /// </summary>
        public sealed override void UpdateSchema(RepositoryConnection connection, string providerId, IECSchema schema, IExtendedParameters extendedParameters)
        {
            SchemaGraph schemaGraph = Bentley.ECObjects.Schema.SchemaGraphFactory.Create(new IECSchema[] { schema });
            UpdateSchema(connection, providerId, schemaGraph, false, extendedParameters);
        }

        /// <summary>
        /// Hands the graph to the named provider and drops the connection's cached schema context
        /// before and after, then clears the cached standard classes, so later lookups rebuild from
        /// the provider.
        /// </summary>
        private void UpdateSchemaGraph(RepositoryConnection connection, string providerId, SchemaGraph schemas, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
        {
            PersistenceProvider provider = GetProviderInstance(providerId);
            if (provider == null)
            {
                throw ThrowingPolicy.Apply(new ProviderNotFoundException(providerId, "while updating schemas"));
            }

            // Clearing before the update means a failed, partly applied update cannot leave a
            // context describing the old schemas.
            connection.ExtendedData.Remove("Bentley.EC.Persistence:schema"); //the import may fail, but we must clear the cache if it partially succeeds.

            //Update the schema.
            provider.UpdateSchema(connection, schemas, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);

            // Clearing again after success discards any context that may have been rebuilt during
            // the update.
            connection.ExtendedData.Remove("Bentley.EC.Persistence:schema"); //clear cache so that latest information is loaded.

            // Reached only if the provider's update succeeds; a failure skips this cache clear.
            RepositoryStandardClassesHelper.ClearCache(connection);
        }

        /// <summary>
        /// Imports a schema into one provider, first refusing a schema whose name that provider
        /// already exposes unless the extended parameters suppress the check, and then records it
        /// in the cached schema context if one exists.
        /// </summary>
        public sealed override void ImportSchema(RepositoryConnection connection, string providerID, IECSchema schema, IExtendedParameters extendedParameters)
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

            // Defaults to running the existence check; only a true value taken from the extended
            // parameters skips it.
            bool suppressSchemaExistsRequirement = false;

            //Check if we even need to verify whether schema exists
            NamedValueAccessor<SuppressSchemaExistsRequirementAccessor, bool>.TryGetFrom(extendedParameters, out suppressSchemaExistsRequirement);
            if (!suppressSchemaExistsRequirement)
            {
                // The version numbers passed are ignored because Latest matches on essential name
                // alone, so any version of the same name counts as existing.
                string existingSchemaFullName = SupportsSchema(connection, providerID, schema.Name, 0, 0, SchemaMatchType.Latest);
                if (existingSchemaFullName != null)
                {
                    throw ThrowingPolicy.Apply(new SchemaAlreadyExistsException(existingSchemaFullName));
                }
            }

            // The import happens before the context update, so a failed import leaves the cached
            // context unchanged.
            provider.ImportSchema(connection, schema, extendedParameters);

            //Add the imported schema to the schema context if it has already been initialized.
            SchemaContext context;
            // Only a context already cached is updated; when none exists the method returns here.
            if (!connection.ExtendedData.TryGetValueAs("Bentley.EC.Persistence:schema", out context))
            {
                //Not initialized
                return;
            }

            // Unlike descriptors built in GetSchemaContext, this one carries the schema object, so
            // the imported schema need not be loaded again from the provider.
            SchemaDescriptor descriptor = new SchemaDescriptor(schema.FullName, providerID, schema);
            // Writing through the indexer replaces any existing entry with the same essential name
            // rather than throwing as GetSchemaContext does.
            context.SchemaMap[descriptor.Name] = descriptor;

            // Clears cached standard classes so they are recomputed with the new schema in place.
            RepositoryStandardClassesHelper.ClearCache(connection);
        }

        #endregion Schema Locator API

        #region GetSchema/LocateSchema

        /// <summary>
        /// Get the schema by name on a connection
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schemaName"></param>
        /// <param name="versionMajor"></param>
        /// <param name="versionMinor"></param>
        /// <returns></returns>
        public IECSchema LocateSchema(RepositoryConnection connection, string schemaName, int versionMajor, int versionMinor)
        {
            // Exact matching is used, so the located schema must have both of the given version
            // numbers.
            return LocateSchema(connection, schemaName, versionMajor, versionMinor, SchemaMatchType.Exact);
        }

        /// <summary>
        /// Loads the schema a descriptor describes, from its recorded provider when one is known,
        /// or from the first provider that returns it; the flag tells the caller whether a recorded
        /// provider was missing.
        /// </summary>
        protected override IECSchema GetSchema(RepositoryConnection connection, SchemaDescriptor descriptor, out bool failedToFindProvider)
        {
            PersistenceProvider provider = null;
            IECSchema schema = null;
            failedToFindProvider = false;

            // Descriptors built by GetSchemaContext and ImportSchema always carry a provider ID,
            // so the search over all providers is used only for descriptors created without one.
            if (descriptor.ProviderID != null)
            {
                provider = GetProviderInstance(descriptor.ProviderID);

                if (provider != null)
                {
                    //We need to format the name as a full schema name (schemaName.versionMajor.versionMinor).
                    schema = provider.GetSchema(connection, ECObjects.FormatFullSchemaName(descriptor.Name, descriptor.VersionMajor, descriptor.VersionMinor));
                }
                else
                {
                    // A missing recorded provider is logged and reported through the flag instead
                    // of throwing, and no other provider is tried.
                    s_logInstance.warning("Failed to locate schema '" + descriptor.Name + "' because the owning ECServices provider '" + descriptor.ProviderID + "' was not found.");
                    failedToFindProvider = true;
                    return null;
                }
            }
            else
            {
                //Try getting it from all providers - but make sure to set descriptor's provider id
                foreach (ECPluginIdentifier provHandle in GetECPluginIdentifierCollection(connection.Session))
                {
                    // Providers are tried in the session's plugin order, and the first one that
                    // returns a schema is used.
                    provider = GetProviderInstance(provHandle.ECPluginID);
                    //We need to format the name as a full schema name (schemaName.versionMajor.versionMinor).
                    schema = provider.GetSchema(connection, ECObjects.FormatFullSchemaName(descriptor.Name, descriptor.VersionMajor, descriptor.VersionMinor));
                    if (schema != null)
                    {
                        // The descriptor is updated in place, so later lookups with the same
                        // descriptor go straight to this provider.
                        descriptor.ProviderID = provider.GetECPluginIdentifier(connection.Session).ECPluginID;
                        break;
                    }
                }
            }
            // Null means no provider returned the schema, or the recorded provider returned none.
            return schema;
        }

        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            // A connection about to refresh, or closed, drops its cached schema context and standard
            // classes, so the next lookup reads the repository's schemas again.
            RepositoryConnectionEvent connectionEvent = args as RepositoryConnectionEvent;
            // Only repository events whose arguments carry a connection are acted on, and only for
            // the refresh-before and close-after codes.
            if (application == RepositoryEvent.APPLICATION && connectionEvent != null && connectionEvent.RepositoryConnection != null
                && (hookCode == RefreshConnectionPreEvent.EVENTCODE || hookCode == CloseConnectionPostEvent.EVENTCODE))
            {
                connectionEvent.RepositoryConnection.ExtendedData.Remove("Bentley.EC.Persistence:schema");
                RepositoryStandardClassesHelper.ClearCache(connectionEvent.RepositoryConnection);
            }
            // Returns false whatever the event, including events it acted on.
            return false;
        }

        /// <summary>
        /// Subscribes this handler to repository events only, which is the one application
        /// EventCallback checks for.
        /// </summary>
        public string[] ApplicationTypes
        {
            get { return new string[] { RepositoryEvent.APPLICATION }; }
        }
        #endregion

        /// <summary>
        /// One static logger shared by all instances, named after the base service type rather than
        /// this class; the trace checks above use it to decide whether to build log messages.
        /// </summary>
        private static Bentley.Logging.ILogger s_logInstance = Bentley.ECSystem.Logging.LoggerManager.CreateLogger(typeof(PersistenceService).Name);
    }
}
