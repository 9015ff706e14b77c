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
    internal sealed class EnumerableHandlerBasedQueryModule : BaseQueryModule        
        {
        private readonly EnumerableBasedQueryHandler m_queryHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerableHandlerBasedQueryModule" /> class.
        /// </summary>
        /// <param name="queryHandler">The query handler.</param>
        /// <param name="supportsSorting">Whether automatic policy handling shall enlist the sorting capability in the policy.</param>
        /// <exception cref="ArgumentNullException">queryHandler is null</exception>
        public EnumerableHandlerBasedQueryModule(EnumerableBasedQueryHandler queryHandler, bool supportsSorting = false) : base(supportsSorting)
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
            // The constructor rejects null, so this check does not trigger for an object built
            // through it.
            if (null == m_queryHandler)
                {
                return null;
                }

            IEnumerable<IECInstance> queryResultSet = m_queryHandler(this, connection, query, querySettings);
            if (null == queryResultSet)
                {
                return null;
                }

            // Materialising the sequence runs the handler's enumeration once, giving an exact
            // count and a stable list for the cursor.
            List<IECInstance> instances = queryResultSet.ToList();
            // An empty result is returned as null, which makes ExecuteQueries leave it out
            // altogether.
            if (instances.Count == 0)
                {
                return null;
                }

            ForwardCursorDataSupplier<IECInstance> dataSupplier = new ForwardCursorDataSupplier<IECInstance>(instances);
            return new QueryResults(connection, instances.Count, querySettings, dataSupplier, query);
            }
        }
    }
