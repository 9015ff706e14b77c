using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using System.Collections.Generic;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an application-specific EC query module that uses random-access handlers.
    /// </summary>
    internal sealed class RandomAccessHandlerBasedQueryModule : BaseQueryModule
        {
        /// <summary>
        /// Both handlers are captured once here and handed to every data supplier this module
        /// creates, so all queries from one module share the same delegates.
        /// </summary>
        private readonly PrepareQueryForExecutionHandler m_prepareQueryForExecutionHandler;
        private readonly GetItemsInRangeHandler m_getItemsInRangeHandler;
        private readonly QueryContextHandler m_queryDisposingHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="RandomAccessHandlerBasedQueryModule" /> class.
        /// </summary>
        /// <param name="prepareQueryForExecutionHandler">The method that prepares the query for execution..</param>
        /// <param name="getItemsInRangeHandler">The method that gets the instances for the specified range from the query results.</param>
        /// <param name="queryDisposingHandler">The method that disposed the query results.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="prepareQueryForExecutionHandler" /> or <paramref name="getItemsInRangeHandler"/> is <c>null</c>.</exception>
        public RandomAccessHandlerBasedQueryModule (PrepareQueryForExecutionHandler prepareQueryForExecutionHandler,
            GetItemsInRangeHandler getItemsInRangeHandler,
            QueryContextHandler queryDisposingHandler = null)
            : base(true)
            {
            // Only the preparation and range handlers are required; the disposing handler may stay
            // null, and Dispose then does nothing.
            ArgumentChecker.ThrowIfNull(prepareQueryForExecutionHandler, "prepareQueryForExecutionHandler");
            ArgumentChecker.ThrowIfNull(getItemsInRangeHandler, "getItemsInRangeHandler");

            m_getItemsInRangeHandler = getItemsInRangeHandler;
            m_prepareQueryForExecutionHandler = prepareQueryForExecutionHandler;
            m_queryDisposingHandler = queryDisposingHandler;
            }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="querySettings">The query settings.</param>
        /// <returns>Query result as <see cref="QueryResults" /></returns>
        public override QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            // A fresh context is built per query, so extended data stored during preparation is
            // seen only by the range and disposal calls for that same query.
            ECQueryContext context = new ECQueryContext(connection, query, querySettings);

            // The preparation handler returns the total result count, which fixes the size of the
            // pageable result set before any page is fetched.
            int resultCount = m_prepareQueryForExecutionHandler.Invoke(this, context);
            // A zero count yields null rather than empty results; no supplier is built, so the
            // disposing handler is never called for that query.
            if (resultCount == 0)
                return null;

            // The supplier trusts resultCount as its Count; the range handler must be able to
            // serve any index from 0 up to that count minus one.
            return new QueryResults(connection, resultCount, querySettings, new HandlerBasedRandomAccessDataSupplier(this, resultCount, context, m_getItemsInRangeHandler, m_queryDisposingHandler), query);
            }

        /// <summary>
        /// Adapts the range and disposing handlers to the random-access paging contract, passing
        /// each call the owning module and the query context.
        /// </summary>
        private sealed class HandlerBasedRandomAccessDataSupplier : IPageableContainerRandomAccessDataSupplier<IECInstance>
            {
            private readonly GetItemsInRangeHandler m_getItemsInRangeHandler;
            private readonly QueryContextHandler m_queryDisposingHandler;

            private QueryModule m_module;
            private int m_resultCount;
            private ECQueryContext m_queryContext;

            internal HandlerBasedRandomAccessDataSupplier (QueryModule module, int resultCount, ECQueryContext context, GetItemsInRangeHandler getItemsInRangeHandler, QueryContextHandler queryDisposingHandler)
                {
                ArgumentChecker.ThrowIfNull(module, "module");
                ArgumentChecker.ThrowIfNull(context, "context");
                ArgumentChecker.ThrowIfNull(getItemsInRangeHandler, "getItemsInRangeHandler");

                m_module = module;
                m_resultCount = resultCount;
                m_queryContext = context;

                m_getItemsInRangeHandler = getItemsInRangeHandler;
                m_queryDisposingHandler = queryDisposingHandler;
                }

            /// <summary>
            /// Gets the total number of objects that this result set represents.
            /// </summary>
            public int Count
                {
                get
                    {
                    return m_resultCount;
                    }
                }

            /// <summary>
            /// Gets the items between the specified indexes.
            /// </summary>
            /// <param name="startIndex">Start Index.</param>
            /// <param name="count">The number of items to returns.</param>
            /// <returns>The items between the specified indexes.</returns>
            public IEnumerable<IECInstance> ItemsInRange (int startIndex, int count)
                {
                // Paging bounds are passed through unchecked; for example, the second page of 50
                // calls the handler with startIndex 50 and count 50.
                return m_getItemsInRangeHandler.Invoke(m_module,m_queryContext, startIndex, count);
                }

            /// <summary>
            /// Returns the resulting items represented by the QueryResults object.
            /// </summary>
            /// <returns>IEnumerable of Ecinstance.</returns>
            public IEnumerable<IECInstance> Items
                {
                get
                    {
                    // Reading all items is one range request covering the whole count, for example
                    // (0, 120) when there are 120 results.
                    return ItemsInRange(0, m_resultCount);
                    }
                }

            /// <summary>
            /// Cleanup for the query is delegated to the optional handler, which receives the same
            /// context used during preparation and paging.
            /// </summary>
            public void Dispose()
                {
                if (m_queryDisposingHandler != null)
                    m_queryDisposingHandler(m_module, m_queryContext);
                }
            }
        }
    }
