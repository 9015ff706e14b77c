/*
 * Groups query results into a tree of result sets, each holding one query's results plus nested
 * child sets, and turns that tree into one pageable container. The counters and the flat listing
 * walk the tree from RootResults. GetOverallFlatResults chains every query's results into one
 * forward cursor. BuildOverallHierarchicalResults reads all root instances, grafts the
 * relationship instances held at each child level onto the matching leaf instances, returns the
 * roots alone and leaves the tree empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;

namespace Bentley.ECExchange
    {
    internal class QueryResultsTree : IEnumerable<QueryResults>, System.IDisposable
        {
        /// <summary>
        /// Created on first read of RootResults; Dispose empties the list but keeps it, so later
        /// reads see an empty tree rather than null.
        /// </summary>
        private List<ResultsSet> m_results;
        public List<ResultsSet> RootResults
            {
            get
                {
                if (null == m_results)
                    {
                    m_results = new List<ResultsSet>();
                    }
                return m_results;
                }
            }
        /// <summary>
        /// Both counters add up what each root set reports, so an empty tree gives 0.
        /// </summary>
        public int InstancesCount
            {
            get
                {
                Int32 count = 0;
                foreach (var resultSet in RootResults)
                    {
                    count += resultSet.InstancesCount;
                    }
                return count;
                }
            }
        public int QueryResultsCount
            {
            get
                {
                Int32 count = 0;
                foreach (var resultSet in RootResults)
                    {
                    count += resultSet.QueryResultsCount;
                    }
                return count;
                }
            }
        public List<QueryResults> GetFlatList()
            {
            List<QueryResults> list = new List<QueryResults>(10);
            FillResultsList(RootResults, list);
            return list;
            }
        /// <summary>
        /// Each enumeration rebuilds the flat list, so it reflects the tree as it is when
        /// enumeration starts.
        /// </summary>
        public IEnumerator<QueryResults> GetEnumerator ()
            {
            return GetFlatList().GetEnumerator();
            }
        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator();
            }
        /// <summary>
        /// An empty tree gives null, and a single query result gives the first root's container
        /// object itself. Otherwise the aggregate supplier reads the results in GetFlatList order,
        /// with total count InstancesCount and with the connection and page size taken from the
        /// first root set.
        /// </summary>
        public PageableContainer<IECInstance> GetOverallFlatResults()
            {
            if (0 == QueryResultsCount)
                {
                return null;
                }
            if (1 == QueryResultsCount)
                {
                return RootResults[0].QueryResults;
                }
            // get all QueryResults objects and convert them to just IEnumerable ones.
            var queryResultsList = GetFlatList();
            return new PageableContainer<IECInstance>(RootResults[0].QueryResults.Connection, InstancesCount, 
                RootResults[0].QueryResults.PageSize,
                new AggregateForwardCursorDataSupplier<IECInstance>
                    (EnumerableAdapter.Create<IPageableContainerDataSupplier<IECInstance>, QueryResults>(queryResultsList)));
            }
        public PageableContainer<IECInstance> BuildOverallHierarchicalResults()
            {
            PageableContainer<IECInstance> ret;
            // With exactly one query result the first root's container is returned and the tree is
            // not disposed; every other path ends in Dispose.
            if (1 == QueryResultsCount)
                {
                ret = RootResults[0].QueryResults;
                return ret;
                }
            // allocate list, large enough to contain all root instances.
            Int32 totalCount = 0;
            foreach (var resultSet in RootResults)
                {
                totalCount += resultSet.QueryResults.Count;
                }
            List<IECInstance> saveRootInstances = new List<IECInstance>(totalCount);
            // Only the roots' direct child sets are gathered here; deeper levels are reached by
            // ConnectWithChildResults itself.
            List<ResultsSet> childResultsSets = new List<ResultsSet>(10);
            foreach (var resultSet in RootResults)
                {
                foreach (var rootInstance in resultSet.QueryResults.ElementsInAllPages)
                    {
                    saveRootInstances.Add(rootInstance);
                    }
                childResultsSets.AddRange(resultSet.ChildResults);
                }
            if (0 < childResultsSets.Count)
                {
                ConnectWithChildResults(saveRootInstances, childResultsSets);
                }
            // we need to construct fresh QueryResults because current ones have their schemas set.
            var connection = RootResults[0].QueryResults.Connection;
            // Dispose is a misnomer here - it resets the collections in the tree.
            Dispose();
            // The connection is read before Dispose because Dispose empties RootResults, after
            // which RootResults[0] would throw. The supplier walks the saved root instances in the
            // order they were collected.
            return new PageableContainer<IECInstance>(connection, saveRootInstances.Count, -1,
                new ForwardCursorDataSupplier<IECInstance>(saveRootInstances));
            }
        /// <summary>
        /// Grafts one level of child results onto the current leaves, then recurses one level
        /// deeper using only the leaves that matched. Leaves are matched to child instances by
        /// ECKey. Each relationship instance owned by the matched child copy has its end that
        /// pointed at the copy redirected to the leaf and is added to the leaf, and the copy's
        /// collection is then cleared. Leaves with no matching key play no part in deeper levels.
        /// </summary>
        private static void ConnectWithChildResults (IEnumerable<IECInstance> rootInstances, List<ResultsSet> childResults)
            {
            var childResultsRootKeysMap = CollectRootKeysMap(childResults);
            List<IECInstance> leafInstances = new List<IECInstance>(childResultsRootKeysMap.Count);
            ProcessedInstanceTracker processed = new ProcessedInstanceTracker();
            foreach (var rootInstance in rootInstances)
                {
                FillLeafInstancesList(rootInstance, leafInstances, processed);
                }
            ECKey newLeafInstanceKey; IECInstance oldLeafInstanceTempObject;
            List<IECInstance> expandedLeafInstances = new List<IECInstance>(leafInstances.Count);
            foreach (var newLeafInstance in leafInstances) // make sure no instances are duplicated in new results set
                {
                newLeafInstanceKey = new ECKey(newLeafInstance);
                if (childResultsRootKeysMap.TryGetValue(newLeafInstanceKey, out oldLeafInstanceTempObject))
                    {
                    // The copy's collection is cleared only after this loop, because clearing
                    // inside it would change the collection being enumerated.
                    foreach (var childRelInstance in oldLeafInstanceTempObject.GetRelationshipInstances())
                        {
                        // A relationship whose Source is not the old copy is taken to have the
                        // copy as Target, so its Target is replaced.
                        if (null != childRelInstance.Source && childRelInstance.Source == oldLeafInstanceTempObject)
                            childRelInstance.Source = newLeafInstance;
                        else
                            childRelInstance.Target = newLeafInstance;
                        newLeafInstance.GetRelationshipInstances().Add(childRelInstance);
                        }
                    // release the relationship instances collection now or not at all? For grids, it's 'now'.  
                    // For streaming (performance testing, spatial query), it'd be 'not at all'. 
                    ((ICollection<IECRelationshipInstance>)oldLeafInstanceTempObject.GetRelationshipInstances()).Clear(); 
                    expandedLeafInstances.Add(newLeafInstance);
                    }
                }
            // process next nested level of child results.
            List<ResultsSet> nextLevelChildResults = new List<ResultsSet>(10);
            foreach (var crs in childResults)
                {
                nextLevelChildResults.AddRange(crs.ChildResults);
                }
            if (0 < nextLevelChildResults.Count)
                {
                ConnectWithChildResults(expandedLeafInstances, nextLevelChildResults);
                }
            }
        /// <summary>
        /// Depth-first walk across each relationship to its other end; the tracker stops revisits,
        /// including a step back across the link just crossed. An instance counts as a leaf only
        /// when its relationship collection is empty, so a root with no relationships is its own
        /// leaf.
        /// </summary>
        private static void FillLeafInstancesList (IECInstance rootInstance, List<IECInstance> instances, ProcessedInstanceTracker processed)
            {
            if (processed.IsProcessed(rootInstance))
                {
                return;
                }
            processed.MarkProcessed(rootInstance);
            var relInstances = rootInstance.GetRelationshipInstances();
            if (0 == relInstances.Count)
                {
                instances.Add(rootInstance);
                return;
                }
            IECInstance otherRelatedInstance;
            foreach (var relInstance in relInstances)
                {
                otherRelatedInstance = (relInstance.Source == rootInstance) ? relInstance.Target : relInstance.Source;
                FillLeafInstancesList(otherRelatedInstance, instances, processed);
                }
            }
        /// <summary>
        /// Adds every set of one level before descending, set by set. Roots A and B, with A holding
        /// A1 (which holds A1a) and B holding B1, give A, B, A1, A1a, B1.
        /// </summary>
        private static void FillResultsList (List<ResultsSet> sets, List<QueryResults> list)
            {
            foreach (var set in sets)
                {
                list.Add(set.QueryResults);
                }
            foreach (var set in sets)
                {
                if (0 < set.ChildResults.Count)
                    {
                    FillResultsList(set.ChildResults, list); // recursive call
                    }
                }
            }
        /// <summary>
        /// Dictionary.Add throws ArgumentException when two instances across the given sets share
        /// an ECKey.
        /// </summary>
        private static Dictionary<ECKey, IECInstance> CollectRootKeysMap (List<ResultsSet> resultsSets)
            {
            // NOTE: we expect there to be 10+ child results instances of entity type in most cases
            Dictionary<ECKey, IECInstance> map = new Dictionary<ECKey, IECInstance>(200);
            foreach (ResultsSet child in resultsSets)
                {
                foreach (var instance in child.QueryResults.ElementsInAllPages)
                    {
                    map.Add(new ECKey(instance), instance);
                    }
                }
            return map;
            }

        #region IDisposable Members
        /// <summary>
        /// Disposes each root set, then empties the list; afterwards the counters read 0 and
        /// GetOverallFlatResults returns null.
        /// </summary>
        public void Dispose ()
            {
            foreach (var results in this.RootResults)
                {
                results.Dispose();
                }
            this.RootResults.Clear();
            }
        #endregion
        }
    }
