using System;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    ///     Implementation of query module functionality through a query with count handler, which takes the query and returns
    ///     a list of instances that match the query, including the total number of instances returned (the list may only contain
    ///     an excerpt).
    /// </summary>
    internal class EnumerableWithCountHandlerBasedQueryModule : BaseQueryModule
        {
        private readonly EnumerableCountBasedQueryHandler m_queryWithCountHandler;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EnumerableWithCountHandlerBasedQueryModule" /> class.
        /// </summary>
        /// <param name="queryHandler">The query handler.</param>
        /// <param name="supportsSorting">Whether automatic policy handling shall enlist the sorting capability in the policy.</param>
        /// <exception cref="System.ArgumentNullException">queryHandler</exception>
        internal EnumerableWithCountHandlerBasedQueryModule(EnumerableCountBasedQueryHandler queryHandler, bool supportsSorting = false) : base(supportsSorting)
            {
            ArgumentChecker.ThrowIfNull(queryHandler, "queryHandler");

            m_queryWithCountHandler = queryHandler;
            }

        /// <summary>
        ///     Executes the specified query.
        /// </summary>
        /// <param name="connection">The repository connection used while querying.</param>
        /// <param name="query">The query.</param>
        /// <param name="querySettings">The query settings.</param>
        public override QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            int totalNumberOfMatchingInstances;
            IEnumerable<IECInstance> queryResultSet = m_queryWithCountHandler(this, connection, query, querySettings, out totalNumberOfMatchingInstances);
            // The count comes from the handler and may exceed the number of instances supplied; a
            // count of zero yields null even if instances were returned.
            if (null == queryResultSet || totalNumberOfMatchingInstances == 0)
                {
                return null;
                }

            // The sequence is not materialised here, so it is enumerated lazily through a
            // forward-only cursor.
            return new QueryResults(connection, totalNumberOfMatchingInstances, querySettings, new ForwardCursorDataSupplier<IECInstance>(queryResultSet), query);
            }
        }
    }
