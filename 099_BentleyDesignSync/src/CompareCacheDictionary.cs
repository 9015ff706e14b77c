using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.EC.Persistence;
using Bentley.ECSystem;
using Bentley.Logging;

using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Cache mechanism to store instance info, such as syncId and hashValue.
    /// </summary>
    internal class CompareCacheDictionary : CompareCache
    {
        private static ILogger s_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.DesignSync.CompareCacheDictionary");
        private Dictionary<string, CacheInstance> m_instanceMap = new Dictionary<string, CacheInstance>();
        private QueryResults m_queryResults = null;

        public CompareCacheDictionary(InstanceHasher instanceHasher)
            : base(instanceHasher)
        {
            s_logger.debug("CompareCacheDictionary constructor called");
        }

        /// <summary>
        /// To fill syncId in each of the Source instances in the provided collection and then Add these Source IECInstances in the m_instanceMap collection
        /// </summary>
        /// <param name="instances"></param>
        public override void AddInstance(ICollection<IECInstance> instances)
        {
            foreach (var instance in instances)
            {
                string syncID = GetSyncID(instance);
                CacheInstance cacheInstance = new CacheInstance(syncID, instance);
                m_instanceMap.Add(syncID, cacheInstance);
            }
            FillHashValue(m_instanceMap.Values);
        }

        /// <summary>
        /// Add the results of a query to the cache.
        /// </summary>
        /// <param name="queryResults">the results of a query</param>
        /// <param name="queryExplicitRelationships">whehter to ge the relationships of an instance also by an explicit call to GetRelationshipInstances</param>
        public override void AddInstance(QueryResults queryResults, bool queryExplicitRelationships)
        {
            if (queryResults == null) { return; } // Handle null input, silently treat query results as empty.
            m_queryResults = queryResults;

            queryResults.FirstPage();
            int overallCounter = 0;

            for (int i = 0; i < queryResults.PageCount; i++)
            {
                for (int j = 0; j < queryResults.PageSize; j++)
                {
                    // Iterate only through number of instances, don't use counter + index math.
                    overallCounter++;
                    if (overallCounter > queryResults.Count)
                    {
                        break;
                    }

                    IECInstance instance = queryResults.GetResultAtPageIndex(j);
                    if (instance != null)
                    {
                        string syncId = GetSyncID(instance);
                        if (!m_instanceMap.ContainsKey(syncId))
                        {
                            string hashValue = GetHashValue(instance);

                            CacheInstance cacheInstance =
                                new CacheInstance(syncId, hashValue, i, j, "");
                            m_instanceMap.Add(syncId, cacheInstance);

                            if (queryExplicitRelationships)
                            {
                                //We need to make sure that we do not go into the loop for 'inst' again.
                                //Define instanceCheckString for inst
                                String instanceCheckString = instance.ClassDefinition.Name + instance.InstanceId;


                                IECRelationshipInstanceCollection relationshipInstances = instance.GetRelationshipInstances();
                                foreach (IECRelationshipInstance relInst in relationshipInstances)
                                {
                                    //Check if the source of the relationship instance is the same as the one for which we are
                                    //currently going in the loop
                                    //This is because the rel inst source can be the other inst, but it still has a reference
                                    //to the inst we are currently iterating.

                                    String instacneSourceString = relInst.Source.ClassDefinition.Name + relInst.Source.InstanceId;


                                    if (!instanceCheckString.Equals(instacneSourceString))
                                    {
                                        string relationSyncId = GetSyncID(relInst);
                                        if (!m_instanceMap.ContainsKey(relationSyncId))
                                        {
                                            string relHashValue = GetHashValue(relInst);

                                            cacheInstance = new CacheInstance(relationSyncId, relHashValue, i, j, syncId);
                                            m_instanceMap.Add(relationSyncId, cacheInstance);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                queryResults.NextPage();
            }        
        }

        /// <summary>
        /// Gets the Source IECInstance from the cache.
        /// </summary>
        /// <param name="syncID"></param>
        public override IECInstance GetInstance(string syncID)
        {
            CacheInstance cacheInstance = null;
            m_instanceMap.TryGetValue(syncID, out cacheInstance);
            if (cacheInstance == null)
            {
                return null;
            }
            if (cacheInstance.Instance != null)
            {
                return cacheInstance.Instance;
            }
            if (m_queryResults == null)
            {
                return null;
            }

            IECInstance instance = null;
            try
            {
                m_queryResults.GotoPage(cacheInstance.Page);
                IECInstance candidateInstance = m_queryResults.GetResultAtPageIndex(cacheInstance.IndexOnPage);
                string candidateID = GetSyncID(candidateInstance);
                if (syncID.Equals(candidateID, StringComparison.Ordinal))
                {
                    instance = candidateInstance;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return instance;
        }

        /// <summary>
        /// To process the compare for a particular instance and marks it as equal or not equal based on the hash value. 
        /// </summary>
        /// <param name="syncID"></param>
        /// <param name="hashValue"></param>
        public override CompareStatus ProcessCompare(string syncID, string hashValue)
        {
            CompareStatus returnStatus = CompareStatus.NonExisting;

            CacheInstance cacheInstance;
            if (m_instanceMap.TryGetValue(syncID, out cacheInstance))
            {
                returnStatus = CompareStatus.NotEqual;

                if (hashValue.Equals(cacheInstance.HashValue, StringComparison.Ordinal))
                {
                    returnStatus = CompareStatus.Equal;
                }
                cacheInstance.Status = returnStatus;
            }
            return returnStatus;
        }

        /// <summary>
        /// Gets the instance whose hash values are not eqaul in source and target.
        /// </summary>
        public override List<IECInstance> GetNonEqualInstances()
        {
            List<IECInstance> returnResults = null;
            if (this.m_queryResults == null)
            {   // If no results recorded, be sure to fetch data from dictionary.
                returnResults = this.GetNonEqualInstancesFromDictionary();
            }
            else
            {   // Refactored algorithm
                returnResults = this.GetNonEqualInstancesFromQueryResults();
            }
            return returnResults;
        }

        private List<IECInstance> GetNonEqualInstancesFromQueryResults()
        {
            List<IECInstance> returnResults = null;

            // In-memory relationships will not be located in query results.
            // Need to build Reference Type value for all relationships
            // because it is not possible to determine whether a source
            // relationship was composite or referenced from the instance.
            SortedDictionary<int, List<InstanceLocation>> map = new SortedDictionary<int, List<InstanceLocation>>();
            Dictionary<InstanceLocation, HashSet<string>> relationshipResultsMap =
                new Dictionary<InstanceLocation, HashSet<string>>();

            InstanceLocation location;
            HashSet<string> relationshipSyncIDSet;
            InstanceLocation relLocation;
            List<InstanceLocation> instList;

            foreach (var cacheInstance in m_instanceMap.Values)
            {
                if (cacheInstance.Status != CompareStatus.Equal) // If not equal, may need to retrieve.
                {
                    if (!string.IsNullOrEmpty(cacheInstance.TargetSyncID)) // Only retrieve the relationship, and if needed, its source.
                    {
                        location = new InstanceLocation(cacheInstance.TargetSyncID, cacheInstance.Page, cacheInstance.IndexOnPage);
                        if (!relationshipResultsMap.TryGetValue(location, out relationshipSyncIDSet))
                        {
                            relationshipSyncIDSet = new HashSet<string>();
                            relationshipResultsMap.Add(location, relationshipSyncIDSet);
                        }
                        // Performance - no use in duplicating source SyncIDs
                        if (!relationshipSyncIDSet.Contains(cacheInstance.SyncID))
                        {
                            relationshipSyncIDSet.Add(cacheInstance.SyncID);
                        }
                    }
                    else // Ensure source instance of relationship is retrieved, if needed.
                    {
                        relLocation = new InstanceLocation(cacheInstance.SyncID, cacheInstance.Page, cacheInstance.IndexOnPage);
                        if (!map.TryGetValue(cacheInstance.Page, out instList))
                        {
                            instList = new List<InstanceLocation>();
                            map.Add(cacheInstance.Page, instList);
                        }
                        instList.Add(relLocation);
                    }
                }
            }

            // Load instances first
            Dictionary<string, IECInstance> nonEqualInstDict = this.RetrieveInstancesFromQueryResults(map, this.m_queryResults);

            // Load relationships with their pre-refetched sources
            returnResults = this.RetrieveRelationshipsFromQueryResults(nonEqualInstDict, relationshipResultsMap, this.m_queryResults);

            // Add fetched source instances to returned results
            returnResults.AddRange(nonEqualInstDict.Values);

            return returnResults;
        }

        private List<IECInstance> GetNonEqualInstancesFromDictionary()
        {
            List<IECInstance> returnResults = new List<IECInstance>();
            foreach (var cacheInstance in m_instanceMap.Values)
            {
                if (cacheInstance.Status != CompareStatus.Equal)
                {
                    returnResults.Add(cacheInstance.Instance);
                }
            }
            return returnResults;
        }
    }
}
