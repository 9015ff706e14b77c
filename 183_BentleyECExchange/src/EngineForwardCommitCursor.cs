using System.Collections.Generic;

using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.Logging;

namespace Bentley.ECExchange
{
    /// <summary>
    /// ForWard Cursor Wrapper on the Engines query result to support retainment of results during commit.
    /// </summary>
    internal class EngineForwardCommitCursor
    {
        /// <summary>
        /// Counts are kept as uint, so the committed total wraps around on overflow rather than
        /// throwing.
        /// </summary>
        private QueryResults m_queryResults;
        private bool m_engineInitializedOnOpen;
        private uint m_totalInstancesCommitted;
        
        public EngineForwardCommitCursor(QueryResults queryResults, bool initializedEngineOnOpen)
        {
            m_queryResults = queryResults;
            m_engineInitializedOnOpen = initializedEngineOnOpen;
        }
        
        /// <summary>
        /// After queriying the next page of results from repository
        /// </summary>
        public void NextPage()
        {
            m_queryResults.NextPage();
        }

        /// <summary>
        /// CurrentPageEnumerator returns an enumerator on current page.
        /// </summary>
        public IEnumerable<IECInstance> CurrentPageEnumerator
        {
            get 
            { 
                return m_queryResults.ElementsInCurrentPage;
            }
        }
       
        /// <summary>
        /// The number of Instances in the current page.
        /// </summary>
        public int CurrentPageInstanceCount
        {
            get 
            {
                int count = 0;
                // Enumerates the whole current page on every read. It is better to read it once
                // per page than inside a loop.
                foreach(IECInstance instance in m_queryResults.ElementsInCurrentPage)
                {
                    count ++;
                }
                return count;
            }
        }

        /// <summary>
        /// The Query that provides the queryResults
        /// </summary>
        public ECQuery Query
        {
            get
            {
                return m_queryResults.ContainerQuery;
            }
        }

        /// <summary>
        /// Add the number of committed instances for a single page commit.
        /// </summary>
        /// <param name="nCommitted"></param>
        public void AddToCommittedInstanceCount(uint nCommitted)
        {
            m_totalInstancesCommitted += nCommitted;
        }

        /// <summary>
        /// The number of instances committed so far.
        /// </summary>
        public uint CommittedInstanceCount
        {
            get
            {
                return m_totalInstancesCommitted;
            }
        }

        /// <summary>
        /// The last page was Reached
        /// </summary>
        public bool LastPageReached
        {
            get
            {
                // True on the final page, with pages counted from 0. For example, 4 pages means
                // page 3 is the last one.
                return m_queryResults.PageCount - 1 == m_queryResults.CurrentPage;
            }
        }

        /// <summary>
        /// Close the cursor wrapper on the Engines result
        /// </summary>
        public void Close()
        {
            // Close can be called more than once only if QueryResults.Dispose allows that; the
            // field is not cleared.
            if (m_queryResults != null)
                m_queryResults.Dispose();
        }

        /// <summary>
        /// True if the engine was in an initializing state when the result was created.
        /// </summary>
        public bool WasEngineInitializedOnOpen
        {
            get
            {
                return m_engineInitializedOnOpen;
            }
        }
    }
}
