using System;
using System.Collections.Generic;

using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange
{
    /// <summary>
    /// ResultSet is a query result plus maintenance of child query results
    /// Dispose of this class will do the Dispose of the query results.
    /// </summary>
    internal class ResultsSet : IDisposable
    {
        /// <summary>
        /// Null until ChildResults is first read.
        /// </summary>
        private List<ResultsSet> m_nodes;
        private QueryResults     m_results;

        public ResultsSet(QueryResults results)
        {
            if (null == results)
                throw new ArgumentNullException("results");

            m_results = results;
        }

        /// <summary>
        /// QueryResults are the instances returned from a repository queries.
        /// </summary>
        public QueryResults QueryResults
        {
            get { return m_results; }
            set { m_results = value; }
        }

        /// <summary>
        /// The child member lazily instantiates a List of children for this query.
        /// Don't check for null before referencing the children property.
        /// </summary>
        public List<ResultsSet> ChildResults
        {
            get
            {
                if (m_nodes == null)
                    m_nodes = new List<ResultsSet>();
                return m_nodes;
            }
        }
                      
        /// <summary>
        /// Recursive Total of Instances retrieved from query and child queries of this result set.
        /// </summary>
        public int InstancesCount
        {
            get
            {
                // Counts this query's results and all descendants' results, recursively. For
                // example, 10 own results plus children with 4 and 6 gives 20.
                if (ChildResults.Count == 0)
                    return this.QueryResults.Count;

                int count = this.QueryResults.Count;
                foreach (ResultsSet child in this.ChildResults)
                    count += child.InstancesCount;
                return count;
            }
        }

        /// <summary>
        /// Recursive Total of Queries of this result set.
        /// </summary>
        public int QueryResultsCount
        {
            get
            {
                // Starts at 1 for this node's own query, so a set with no children reports 1.
                int count = 1;
                foreach (ResultsSet child in ChildResults)
                    count += child.QueryResultsCount;
                return count;
            }
        }

        /// <summary>
        /// Dispose of this class will do the Dispose of the query results.
        /// </summary>
        public void Dispose()
        {
            // Disposes this node's results before its children's. Reading ChildResults here may
            // create an empty list just so there is nothing to loop over.
            this.QueryResults.Dispose();
            foreach(ResultsSet child in this.ChildResults)
                child.Dispose();
        }
    }
}
