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
    ///     Used to perform queries on the EC repository
    /// </summary>
    /// <seealso cref="ECModule" />
    public abstract class QueryModule : ECModule
        {
        /// <summary>
        ///     Executes a query and returns the results, if any.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="querySettings">The settings used for the query.</param>
        /// <returns>
        ///     The query results
        /// </returns>
        public abstract QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings);

        /// <summary>
        ///     Executes the specified queries, and returns the results.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">queries</exception>
        public virtual ICollection<QueryResults> ExecuteQueries(RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
            {
            if (null == queries)
                {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("queries"));
                }

            List<QueryResults> queryResultsList = new List<QueryResults>();
            // Queries run one at a time in order; a query with no results adds no entry, so the
            // output can be shorter than the input and its positions may not line up with it.
            foreach (ECQuery query in queries)
                {
                QueryResults results = ExecuteQuery(connection, query, querySettings);
                if (null != results)
                    {
                    queryResultsList.Add(results);
                    }
                }

            return queryResultsList;
            }
        }
    }
