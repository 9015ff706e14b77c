using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    ///     Implementation of query module functionality through a query handler, which takes the 
    ///     query and returns a list of instances that match the query.
    /// </summary>
    internal class ListHandlerBasedQueryModule : BaseQueryModule
        {
        private readonly ListBasedQueryHandler m_queryHandler;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ListHandlerBasedQueryModule"/> class.
        /// </summary>
        /// <param name="queryHandler">The query handler.</param>
        /// <param name="supportsSorting">Whether automatic policy handling shall enlist the sorting capability in the policy.</param>
        /// <exception cref="System.ArgumentNullException">queryHandler</exception>
        internal ListHandlerBasedQueryModule(ListBasedQueryHandler queryHandler, bool supportsSorting = false) : base(supportsSorting)
            {
            ArgumentChecker.ThrowIfNull(queryHandler, "queryHandler");

            m_queryHandler = queryHandler;
            }

        /// <summary>
        ///     Executes the specified query.
        /// </summary>
        /// <param name="connection">The repository connection used while querying.</param>
        /// <param name="query">The query.</param>
        /// <param name="querySettings">The query settings.</param>
        public override QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            IList<IECInstance> queryResultSet = m_queryHandler(this, connection, query, querySettings);
            // An empty or null list yields null, consistent with the other handler-based modules.
            if (null == queryResultSet || queryResultSet.Count == 0)
                {
                return null;
                }

            // A list allows random access, so a random cursor is used here in place of a
            // forward-only one.
            return new QueryResults(connection, queryResultSet.Count, querySettings, new ListBasedRandomCursorDataSupplier<IECInstance>(queryResultSet), query);
            }
        }
    }
