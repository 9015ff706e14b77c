using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.EC.Persistence;
using Bentley.ECSystem;
using Bentley.Logging;
using Bentley.Exceptions;

using Bentley.ECExchange.Differencing;
using Bentley.ECExchange;
using Bentley.DesignSync.Differencing;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Abstract class representing a cache mechanism to store instance info, such as syncId and hashValue.
    /// </summary>
    internal abstract class CompareCache
    {
        public enum CompareStatus : byte { NonExisting, NotEqual, Equal };
        private static ILogger s_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.DesignSync.CompareCacheDB");

        private ECExchange.Differencing.InstanceHasher m_instanceHasher;

        private HashSet<string> m_RelationshipClassList;

        /// <summary>
        /// Adds a collection of Source IECInstances to the cache.
        /// </summary>
        /// <param name="instances">The collection of Source IECInstances to be added to the cache.</param>
        public abstract void AddInstance(ICollection<IECInstance> instances);

        /// <summary>
        /// Adds the results of a query to the cache.
        /// </summary>
        public abstract void AddInstance(QueryResults queryResults, bool queryExplicitRelationships);

        /// <summary>
        /// Get the Source IECInstance having a particluar syncId from the cache.
        /// </summary>
        public abstract IECInstance GetInstance(string syncID);

        /// <summary>
        /// Process the compare for a particular instance. 
        /// This method marks the cacheInstance as equal or not equal.
        /// </summary>
        public abstract CompareStatus ProcessCompare(string syncID, string hashValue);

        /// <summary>
        /// Get those instances from the Source query results which are different from that in the Target
        /// </summary>
        public abstract List<IECInstance> GetNonEqualInstances();

        public CompareCache(InstanceHasher instanceHasher)
        {
            s_logger.debug("CompareCache constructor called");

            if (instanceHasher == null)
            {
                s_logger.error("instanceHasher is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceHasher"));
            }
            m_instanceHasher = instanceHasher;
            m_RelationshipClassList = new HashSet<string>();
        }

        /// <summary>
        /// Get SyncId for a particular IECInstance. SyncId will depend upon the type of the instace, whther it is an IECInst or a RelInst.
        /// </summary>
        public String GetSyncID(IECInstance instance)
        {
            // Inject dynamic RefType custom attribute
            if (instance is IECRelationshipInstance && !m_RelationshipClassList.Contains(instance.ClassDefinition.Name))
            {
                m_RelationshipClassList.Add(instance.ClassDefinition.Name);
                DesignSyncHelper.InjectReferenceTypeCustomAttribute(instance as IECRelationshipInstance);
            }

            return Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true).ToString();
        }

        /// <summary>
        /// Fill the Hash Value of all the instances in the given collection of CacheInstances.
        /// </summary>
        /// <param name="cacheInstances">The collection of instances, for which hash value is to be calculated.</param>
        public void FillHashValue(ICollection<CacheInstance> cacheInstances)
        {
            foreach (var cacheInstance in cacheInstances)
            {
                cacheInstance.HashValue = GetHashValue(cacheInstance.Instance);
            }
        }

        /// <summary>
        /// Fill the Hash Value of a particular instance based upon all the properties of that instance.
        /// </summary>
        private void FillHashValue(CacheInstance cacheInstance)
        {
            cacheInstance.HashValue = GetHashValue(cacheInstance.Instance);
        }

        /// <summary>
        /// Gets the hash value for a particular instance by calling the methods on instanceHasher object created on the instance.
        /// </summary>
        internal String GetHashValue(IECInstance instance)
        {
            return GetInstanceHasher().GetHashValue(instance);
        }

        /// <summary>
        /// gets the InstanceHasher for an instance of this method
        /// </summary>
        protected InstanceHasher GetInstanceHasher()
        {
            return m_instanceHasher;
        }

        /// <summary>
        /// Retrieve instances from query results.
        /// </summary>
        /// <param name="resultsMap">map of page number to instance index for instances to retrieve from query results.</param>
        /// <param name="queryResults">query results container.</param>
        /// <returns>dictionary of instances retrieved from query results, keyed by SyncID.</returns>
        protected Dictionary<string, IECInstance> RetrieveInstancesFromQueryResults(
            SortedDictionary<int, List<InstanceLocation>> resultsMap, QueryResults queryResults)
        {
            Dictionary<string, IECInstance> map = new Dictionary<string, IECInstance>();

            List<InstanceLocation> instList;
            IECInstance inst;
            string errorMessage;
            string mapSyncID;

            foreach (int page in resultsMap.Keys)
            {
                instList = resultsMap[page];
                queryResults.GotoPage(page);
                foreach (InstanceLocation loc in instList)
                {
                    inst = queryResults.GetResultAtPageIndex(loc.IndexOnPage);
                    if (inst == null)
                    {
                        errorMessage = "Missing instance from QueryResults, SyncID = " + loc.SyncID;
                        s_logger.error(errorMessage);
                        throw ThrowingPolicy.Apply(new InvalidOperationException(errorMessage));
                    }
                    mapSyncID = this.GetSyncID(inst);
                    if (!mapSyncID.Equals(loc.SyncID, StringComparison.Ordinal))
                    {
                        errorMessage = "QueryResults contents have changed since calculating hash values, SyncID = " + loc.SyncID;
                        s_logger.error(errorMessage);
                        throw ThrowingPolicy.Apply(new InvalidOperationException(errorMessage));
                    }
                    map.Add(loc.SyncID, inst);
                }
            }

            return map;
        }

        /// <summary>
        /// Load relationship instances from source query results.
        /// </summary>
        /// <param name="nonEqualInstDict">instances retrieved for comparison of hash values, keyed by SyncID.</param>
        /// <param name="relationshipResultsMap">map of source instance SyncIDs to a collection of source relationship instance SyncIDs, including missing relationships.</param>
        /// <param name="queryResults">query results container.</param>
        /// <returns>list of non-equal relationships from query results.</returns>
        protected List<IECInstance> RetrieveRelationshipsFromQueryResults(
            Dictionary<string,IECInstance> nonEqualInstDict,
            Dictionary<InstanceLocation,HashSet<string>> relationshipResultsMap,
            QueryResults queryResults)
        {
            List<IECInstance> returnResults = new List<IECInstance>();

            // Navigation instances will need to be retrieved from the query results.
            SortedDictionary<int, List<InstanceLocation>> map = new SortedDictionary<int, List<InstanceLocation>>();
            InstanceLocation location;
            List<InstanceLocation> instList;

            foreach (KeyValuePair<InstanceLocation,HashSet<string>> relResultsMapPair in relationshipResultsMap)
            {
                location = relResultsMapPair.Key;
                if (!nonEqualInstDict.ContainsKey(location.SyncID))
                {
                    if (!map.TryGetValue(location.Page, out instList))
                    {
                        instList = new List<InstanceLocation>();
                        map.Add(location.Page, instList);
                    }
                    instList.Add(location);
                }
            }

            Dictionary<string, IECInstance> queryResultsMap = this.RetrieveInstancesFromQueryResults(map, queryResults);

            InstanceLocation relationshipLocation;
            HashSet<string> relSyncIDList;
            IECInstance prefRefInstance;
            string errorMessage;
            List<IECInstance> retrievedRelationships;

            foreach (KeyValuePair<InstanceLocation, HashSet<string>> relResultsMapPair in relationshipResultsMap)
            {
                relationshipLocation = relResultsMapPair.Key;
                relSyncIDList = relResultsMapPair.Value;

                if (nonEqualInstDict.ContainsKey(relationshipLocation.SyncID))
                {
                    prefRefInstance = nonEqualInstDict[relationshipLocation.SyncID];
                }
                else if (queryResultsMap.ContainsKey(relationshipLocation.SyncID))
                {
                    prefRefInstance = queryResultsMap[relationshipLocation.SyncID];
                }
                else
                {
                    // Should never happen, but there could be programming errors or incorrect query input.
                    errorMessage = "Missing instance from QueryResults, SyncID = " + relationshipLocation.SyncID;
                    s_logger.error(errorMessage);
                    throw ThrowingPolicy.Apply(new InvalidOperationException(errorMessage));
                }


                retrievedRelationships = this.GetRelationshipsFromInstance(prefRefInstance, relSyncIDList);
                returnResults.AddRange(retrievedRelationships);
            }

            return returnResults;
        }

        /// <summary>
        /// Expand relationship instance SyncIDs to full IECInstances.
        /// </summary>
        /// <param name="instance">IECInstance to examine.</param>
        /// <param name="relationshipSyncIDs">collection of IECRelationshipInstance SyncIDs to retrieve from instance.</param>
        private List<IECInstance> GetRelationshipsFromInstance(IECInstance instance, HashSet<string> relationshipSyncIDs)
        {
            s_logger.info("in GetRelationshipsFromInstance");
            HashSet<string> relSyncIDCopy = new HashSet<string>(relationshipSyncIDs);
            List<IECInstance> returnList = new List<IECInstance>();

            IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();
            string relKey;
            foreach (IECRelationshipInstance relationship in relationships)
            {
                relKey = GetSyncID(relationship);
                if (relSyncIDCopy.Contains(relKey))
                {
                    returnList.Add(relationship);
                    relSyncIDCopy.Remove(relKey);
                    if (relSyncIDCopy.Count == 0)
                    {
                        break;
                    }
                }
            }

            if (relSyncIDCopy.Count != 0)
            {
                foreach (string relSyncID in relSyncIDCopy)
                {
                    s_logger.error("Relationship SyncID could not be located: " + relSyncID);
                }
                throw ThrowingPolicy.Apply(new InvalidOperationException("Relationships could not be located!"));
            }

            return returnList;
        }
    }
}
