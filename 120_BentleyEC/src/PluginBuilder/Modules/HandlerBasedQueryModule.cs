using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    ///     Implementation of query module functionality through a query handler, which takes the 
    ///     query and returns the results (with all pages preloaded, if applicable)
    /// </summary>
    internal class HandlerBasedQueryModule : BaseQueryModule
        {
        private readonly QueryHandler m_queryHandler;

        /// <summary>
        ///     Initializes a new instance of the <see cref="HandlerBasedQueryModule"/> class.
        /// </summary>
        /// <param name="queryHandler">The query handler.</param>
        /// <param name="supportsSorting">Whether automatic policy handling shall enlist the sorting capability in the policy.</param>
        /// <exception cref="System.ArgumentNullException">queryHandler</exception>
        internal HandlerBasedQueryModule(QueryHandler queryHandler, bool supportsSorting = false) : base(supportsSorting)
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
            // The handler's result, including null, is returned unchanged; empty results are not
            // converted to null here.
            return m_queryHandler(this, connection, query, querySettings);
            }
        }
    }
