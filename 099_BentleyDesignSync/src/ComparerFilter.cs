using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.ECExchange.Differencing;
using Bentley.Logging;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Retrieves filtered sets of instances to be compared.
    /// </summary>
    public class ComparerFilter : IDisposable
    {
        // Logger
        static private ILogger s_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.DesignSync.ComparerPreprocessor");

        private string m_workingDirectory = ""; // TEMP Directory is used as the working directory by default

        private bool m_queryExplictRelationships;             // Set to true if you want explicit relationships to be included in the query.
        private IExtendedParameters m_extendedParams;
        private InstanceHasher m_instanceHasher;

        private Bentley.EC.Persistence.QueryResults m_sourceQueryResults;
        private Bentley.EC.Persistence.QueryResults m_targetQueryResults;
        private ICollection<Bentley.ECObjects.Instance.IECInstance> m_sourceList;
        private ICollection<Bentley.ECObjects.Instance.IECInstance> m_targetList;


        private CompareCache m_compareCache = null;
        private List<Bentley.ECObjects.Instance.IECInstance> m_sourceResults;
        private List<Bentley.ECObjects.Instance.IECInstance> m_targetResults;
        private List<string> m_targetSyndIdsToRetrieve;

        private bool m_disposed = false;
        /// <summary>
        /// Constructor for a ComparerFilter by passing in the source and target query results. Extended parameters are optional.
        /// </summary>
        /// <param name="sourceResults"></param>
        /// <param name="targetResults"></param>
        /// <param name="queryExplicitRelationships"></param>
        /// <param name="extendedParameters"></param>
        public ComparerFilter(Bentley.EC.Persistence.QueryResults sourceResults, Bentley.EC.Persistence.QueryResults targetResults, bool queryExplicitRelationships, IExtendedParameters extendedParameters)
        {
            s_logger.debug("ComparerPreprocessor constructor called with QueryResults");

            if (null == sourceResults)
            {
                s_logger.error("sourceResults is Null");
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("sourceResults"));
            }

            if (null == targetResults)
            {
                s_logger.error("targetResults is Null");
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("targetResults"));
            }

            m_sourceQueryResults = sourceResults;
            m_targetQueryResults = targetResults;
            m_queryExplictRelationships = queryExplicitRelationships;
            m_extendedParams = extendedParameters;

        }

        /// <summary>
        /// Constructor for a ComparerFilter by passing in the source and target instance collections.
        /// Extended parameters are optional.
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="targetList"></param>
        /// <param name="extendedParameters"></param>
        public ComparerFilter(ICollection<Bentley.ECObjects.Instance.IECInstance> sourceList, ICollection<Bentley.ECObjects.Instance.IECInstance> targetList,IExtendedParameters extendedParameters)
        {
            s_logger.debug("ComparerPreprocessor constructor called with IEnumerable");

            if (null == sourceList)
            {
                s_logger.error("sourceList is Null");
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("sourceList"));
            }

            if (null == targetList)
            {
                s_logger.error("targetList is Null");
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("targetList"));
            }

            m_sourceList = sourceList;
            m_targetList = targetList;
            m_extendedParams = extendedParameters;
        }

        /// <summary>
        /// Builds both result lists from scratch on every call. Order matters: the cache is created
        /// and filled with target hashes before any source instance is compared against it, the
        /// non-equal target set is read after all source batches ran, and relationship end points
        /// are patched last, over the final lists.
        /// </summary>
        public void GetFilteredInstanceLists(out IList<Bentley.ECObjects.Instance.IECInstance> sourceInstances, out IList<Bentley.ECObjects.Instance.IECInstance> targetInstances)
        {
            m_sourceResults = new List<Bentley.ECObjects.Instance.IECInstance>();
            m_targetResults = new List<Bentley.ECObjects.Instance.IECInstance>();
            m_sourceInstanceIdMap = new Dictionary<string, string>();

            m_targetSyndIdsToRetrieve = new List<string>();

            SetupCache();
            CacheTargetInstancesWithHashValue();

            AddSourceInstancesToResults();
            AddTargetInstancesToResults();
            FixHangingRelationships();

            sourceInstances = m_sourceResults;
            targetInstances = m_targetResults;
        }

        private void FixHangingRelationships()
        {
            Dictionary<string, Bentley.ECObjects.Instance.IECInstance> sourceMap = new Dictionary<string, Bentley.ECObjects.Instance.IECInstance>();
            Dictionary<string, Bentley.ECObjects.Instance.IECInstance> targetMap = new Dictionary<string, Bentley.ECObjects.Instance.IECInstance>();

            foreach (Bentley.ECObjects.Instance.IECInstance sourceInstance in m_sourceResults)
            {
                // Source results may repeat a sync id, so the source map keeps one entry per id.
                // Dictionary.Add throws on a duplicate key, so every instance in the target
                // results below must have a distinct sync id.
                sourceMap[m_compareCache.GetSyncID(sourceInstance)] = sourceInstance;
            }
            foreach (Bentley.ECObjects.Instance.IECInstance targetInstance in m_targetResults)
            {
                targetMap.Add(m_compareCache.GetSyncID(targetInstance), targetInstance);
            }

            Dictionary<string, Bentley.ECObjects.Instance.IECInstance> neededInstances = new Dictionary<string, Bentley.ECObjects.Instance.IECInstance>();
            //add instances we need from the Target to our list of instances.
            Dictionary<string, Bentley.ECObjects.Instance.IECInstance> targetInstancesToAdd = FindMissingRelationshipEndPoints(m_targetResults, sourceMap, targetMap, neededInstances);
            foreach (KeyValuePair<string, Bentley.ECObjects.Instance.IECInstance> pair in targetInstancesToAdd)
            {
                if (!neededInstances.ContainsKey(pair.Key))
                {
                    neededInstances.Add(pair.Key, pair.Value);
                }
            }

            //get instances from the source that still aren't present in our list.
            Dictionary<string, Bentley.ECObjects.Instance.IECInstance> sourceInstancesToAdd = FindMissingRelationshipEndPoints(m_sourceResults, sourceMap, targetMap, neededInstances);
            foreach (KeyValuePair<string, Bentley.ECObjects.Instance.IECInstance> pair in sourceInstancesToAdd)
            {
                string key = pair.Key;
                // A source end point is swapped for the cached target version when the cache holds
                // one, so both lists share that instance; otherwise the source object itself is
                // used.
                Bentley.ECObjects.Instance.IECInstance instance = m_compareCache.GetInstance(key);
                if (null == instance)
                {
                    instance = pair.Value;
                }
                // This Add cannot collide, because FindMissingRelationshipEndPoints skipped any
                // sync id already in neededInstances.
                neededInstances.Add(key, instance);
            }

            //add source version of instances to our lists of results.
            foreach (Bentley.ECObjects.Instance.IECInstance instance in neededInstances.Values)
            {
                // Each needed end point goes into both lists: the instance itself into the target
                // results and a clone into the source results, so neither side has a relationship
                // pointing at an absent instance.
                m_targetResults.Add(instance);
                Bentley.ECObjects.Instance.IECInstance latestInstance = (Bentley.ECObjects.Instance.IECInstance)instance.Clone();

                string syncId = m_compareCache.GetSyncID(latestInstance);

                //This will only have a value if the instance was added originally from the source query results. Needs to be the same instance as the
                //Target version now though. If it's not the same instance, it won't get replicated.
                if (m_sourceInstanceIdMap.ContainsKey(syncId))
                {
                    // The clone takes the instance id recorded when its sync id was first seen
                    // among the source instances, so the source copy keeps the source id while
                    // carrying target data.
                    latestInstance.InstanceId = m_sourceInstanceIdMap[syncId];
                }
                m_sourceResults.Add(latestInstance);
            }
        }

        /// <summary>
        /// Returns relationship end points whose sync id is in neither map, not in instancesToAdd
        /// and not already collected, so each id appears at most once. Non-relationship instances
        /// and null ends are ignored.
        /// </summary>
        private Dictionary<string,Bentley.ECObjects.Instance.IECInstance> FindMissingRelationshipEndPoints(IList<Bentley.ECObjects.Instance.IECInstance> instanceListToSearch, Dictionary<string, Bentley.ECObjects.Instance.IECInstance> sourceMap, Dictionary<string, Bentley.ECObjects.Instance.IECInstance> targetMap, Dictionary<string, Bentley.ECObjects.Instance.IECInstance> instancesToAdd)
        {
            Dictionary<string, Bentley.ECObjects.Instance.IECInstance> missingInstances = new Dictionary<string, Bentley.ECObjects.Instance.IECInstance>();
            foreach (Bentley.ECObjects.Instance.IECInstance instance in instanceListToSearch)
            {
                Bentley.ECObjects.Instance.IECRelationshipInstance relationship = instance as Bentley.ECObjects.Instance.IECRelationshipInstance;
                if (null != relationship)
                {
                    if (null != relationship.Target)
                    {
                        string syncId = m_compareCache.GetSyncID(relationship.Target);
                        if ((!sourceMap.ContainsKey(syncId)) && (!targetMap.ContainsKey(syncId)) && (!instancesToAdd.ContainsKey(syncId)) && (!missingInstances.ContainsKey(syncId)))
                        {
                            missingInstances.Add(syncId, relationship.Target);
                        }
                    }
                    if (null != relationship.Source)
                    {
                        string syncId = m_compareCache.GetSyncID(relationship.Source);
                        if ((!sourceMap.ContainsKey(syncId)) && (!targetMap.ContainsKey(syncId)) && (!instancesToAdd.ContainsKey(syncId)) && (!missingInstances.ContainsKey(syncId)))
                        {
                            missingInstances.Add(syncId, relationship.Source);
                        }
                    }
                }
            }
            return missingInstances;
        }

        public string WorkingDirectory
        {
            get
            {
                // Only an empty string falls back to TEMP; assigning null makes this getter throw
                // on Length.
                if (m_workingDirectory.Length == 0)
                {
                    m_workingDirectory = Environment.GetEnvironmentVariable("TEMP");
                }

                return m_workingDirectory;
            }
            set
            {
                m_workingDirectory = value;
            }
        }



        public InstanceHasher InstanceHasher
        {
            get
            {
                if (null == m_instanceHasher)
                {
                    // Created lazily, so a hasher assigned before GetFilteredInstanceLists is the
                    // one SetupCache passes to the cache.
                    m_instanceHasher = new DesignSync.Differencing.DesignSyncInstanceHasher(true);
                }
                return m_instanceHasher;
            }
            set
            {
                m_instanceHasher = value;
            }
        }

        #region Private Methods
        /// <summary>
        /// Collects the target instances that are not equal to their source versions.
        /// </summary>
        private void AddTargetInstancesToResults()
        {
            // Replaces the list object, so anything added to m_targetResults before this call is
            // discarded.
            m_targetResults = m_compareCache.GetNonEqualInstances();
        }
        private Dictionary<string, string> m_sourceInstanceIdMap;
        private void AddSourceInstancesToResults()
        {

            if (m_sourceList != null)
            {
                ProcessSourceInstanceBatch(m_sourceList);
            }
            else
            {
                if (null != m_sourceQueryResults)
                {
                    // Rewinds to the first page, since the results may already have been paged
                    // through; each page is copied into a batch before NextPage moves on.
                    m_sourceQueryResults.FirstPage();
                    List<Bentley.ECObjects.Instance.IECInstance> batch = new List<Bentley.ECObjects.Instance.IECInstance>();
                    for (Int32 i = 0; i < m_sourceQueryResults.PageCount; i++)
                    {
                        batch.Clear();
                        foreach (Bentley.ECObjects.Instance.IECInstance instance in m_sourceQueryResults.ElementsInCurrentPage)
                        {
                            batch.Add(instance);
                        }

                        ProcessSourceInstanceBatch(batch);
                        m_sourceQueryResults.NextPage();
                    }
                }
            }
        }

        private void ProcessSourceInstanceBatch(IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances)
        {
            List<CacheInstance> cacheInstances = new List<CacheInstance>();
            foreach (Bentley.ECObjects.Instance.IECInstance instance in instances)
            {
                string syncId = m_compareCache.GetSyncID(instance);
                // The first instance id seen for a sync id is kept; later duplicates are still
                // cached and compared but do not change the map.
                if (!m_sourceInstanceIdMap.ContainsKey(syncId))
                {
                    m_sourceInstanceIdMap.Add(syncId, instance.InstanceId);
                }
                CacheInstance cacheInstance = new CacheInstance(syncId, instance);
                cacheInstances.Add(cacheInstance);

                if (m_queryExplictRelationships)
                {
                    foreach (Bentley.ECObjects.Instance.IECRelationshipInstance relInstance in instance.GetRelationshipInstances())
                    {
                        // don't do this for source instances.  Relationships with class name (source instance class name + instance id)
                        // are relationships from the parent instance to the source.  for some instances, these will generated as you
                        // walk the source instances.  we need to skip these relationship instances because they are reverses of the
                        // source instances.  Source is up for syncing.  don't want to change it.
                        //need to do the walk on the relationship instances.
                        if (relInstance.Source.ClassDefinition.Name + relInstance.Source.InstanceId != instance.ClassDefinition.Name + instance.InstanceId)
                        {
                            string relSyncId = m_compareCache.GetSyncID(relInstance);
                            cacheInstance = new CacheInstance(relSyncId, relInstance);
                            cacheInstances.Add(cacheInstance);
                        }
                    }
                }
            }

            // Hashes are filled for the whole batch at once before any comparison reads a
            // HashValue.
            m_compareCache.FillHashValue(cacheInstances);
            foreach (CacheInstance cacheInstance in cacheInstances)
            {
                CompareCache.CompareStatus status = m_compareCache.ProcessCompare(cacheInstance.SyncID, cacheInstance.HashValue);
                // Both NotFound (no target counterpart) and NotEqual send the instance to the
                // source results; because NotEqual is caught here, the else branch below is never
                // reached.
                if (CompareCache.CompareStatus.NonExisting == status || CompareCache.CompareStatus.NotEqual == status)
                {
                    m_sourceResults.Add(cacheInstance.Instance);
                }
                else if (CompareCache.CompareStatus.NotEqual == status)
                {
                    m_targetSyndIdsToRetrieve.Add(cacheInstance.SyncID);
                }
            }
        }

        private void CacheTargetInstancesWithHashValue()
        {
            if (null != m_targetList)
            {
                // Target hashes must be in the cache before source instances are compared, since
                // ProcessCompare looks them up by sync id.
                m_compareCache.AddInstance(m_targetList);
            }
            else
            {
                if (null != m_targetQueryResults)
                {

                    //Must read through results before we can proceed due to concurrency issues. While the cache doesn't need the IECInstance
                    //objects, the ECDb adapter seems to need the adapter's context to read through the query results.
                    m_compareCache.AddInstance(m_targetQueryResults, m_queryExplictRelationships);
                }
            }
        }


        private void SetupCache()
        {
            // A new cache per call, so repeated calls do not compare against hashes from an
            // earlier run.
            m_compareCache = new CompareCacheDictionary(InstanceHasher);
        }
        #endregion
        #region Dispose Pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected   virtual void Dispose(Boolean disposing)
        {
            if (m_disposed == false)
            {
                m_disposed = true;
            }
        }
        #endregion
    }
}
