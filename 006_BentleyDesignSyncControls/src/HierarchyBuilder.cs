namespace Bentley.DesignSync.Controls
    {
    using System;
    using System.Collections.Generic;

    using Bentley.ECObjects.Instance;

    using DesignSync.Interfaces;

    /// <summary>
    /// A class used to build an EC content hierarchy.
    /// This is a required implementation of the multi-level hierarchy approach for ECContent.
    /// </summary>
    public class HierarchyBuilder : IHierarchyBuilder
        {
        #region Fields
        /// <summary>
        /// Parent key to its child keys. Rebuilt by every BuildHierarchy call, so BuildHierarchy
        /// must run before TryGetChildKeys.
        /// </summary>
        private Dictionary<IECKey, HashSet<IECKey>> m_ecKeyParentChildMap;
        private readonly ISourceObjectSet m_sourceObjectSet;
        private IHostAppDifferencingControl m_hostApp;
        private HashSet<IECKey> m_finalRootNodeKeyList;
        // List of keys that have parents.  These are keys that should not be placed in the root node list.
        private HashSet<IECKey> m_keysWithParents;
        // List of keys that have already been processed by the "GetNewParentKeys" method.
        private HashSet<IECKey> m_processedKeys;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchyBuilder"/> class.
        /// </summary>
        public HierarchyBuilder(ISourceObjectSet sourceObjectSet, IHostAppDifferencingControl hostAppDiffControl)
            {
            m_sourceObjectSet = sourceObjectSet;
            m_hostApp = hostAppDiffControl;
            RemoveRootNodesWithParents = true;
            }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether filtered keys should be included in the final hierarchy.
        /// </summary>
        public bool AllowFilteredKeysInHierarchy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether root nodes with parent nodes should be deleted.
        /// </summary>
        public bool RemoveRootNodesWithParents { get; set; }

        #endregion Properties

        #region IHierarchyBuilder Members
        /// <summary>
        /// Method called to have this class build the hierarchy list.
        /// </summary>
        public virtual void BuildHierarchy(HashSet<IECKey> keys)
            {
            FillECKeyParentChildMap(keys);
            }

        /// <summary>
        /// Returns the root node keys for the hierarchy.
        /// </summary>
        /// <returns>A set of root node keys.</returns>
        public virtual HashSet<IECKey> GetRootNodeKeys()
            {
            // Null until BuildHierarchy has run.
            return m_finalRootNodeKeyList;
            }

        /// <summary>
        /// Returns the child ECKeys associated with the parent ECKey.
        /// </summary>
        /// <param name="parentKey">The parent key.</param>
        /// <param name="childKeys">The found child keys.</param>
        /// <returns><c>True</c> if parent ECKey was found and associated child ECKeys may be retrieved;
        /// otherwise, <c>False</c>.</returns>
        public virtual bool TryGetChildKeys(IECKey parentKey, out HashSet<IECKey> childKeys)
            {
            if (m_ecKeyParentChildMap.TryGetValue(parentKey, out childKeys))
                {
                return true;
                }

            return false;
            }
        #endregion IHierarchyBuilder Members

        #region Private Methods

        /// <summary>
        /// Two passes. First each loaded key gets its children from the host app. Then a walk
        /// upward starts from every key that no loaded key claims as a child. Example: with A
        /// parent of B and both loaded, pass one maps A to {B} and leaves A as the only root
        /// candidate.
        /// </summary>
        private void FillECKeyParentChildMap(HashSet<IECKey> loadedKeys)
            {
            m_ecKeyParentChildMap = new Dictionary<IECKey, HashSet<IECKey>>();
            m_keysWithParents = new HashSet<IECKey>();
            foreach (IECKey loadedKey in loadedKeys)
                {
                var childKeys = GetChildKeys(loadedKey, loadedKeys);

                if (childKeys == null || childKeys.Count == 0)
                    {
                    continue;
                    }

                // Add the child keys to the list of child keys that should not be in the root node list.
                m_keysWithParents.UnionWith(childKeys);
                if (!m_ecKeyParentChildMap.ContainsKey(loadedKey))
                    {
                    m_ecKeyParentChildMap.Add(loadedKey, new HashSet<IECKey>(childKeys));
                    }
                }

            // Get the root node keys.
                {
                List<IECKey> potentialRootNodeList = new List<IECKey>();
                foreach (IECKey loadedKey in loadedKeys)
                    {
                    if (!m_keysWithParents.Contains(loadedKey))
                        {
                        potentialRootNodeList.Add(loadedKey);
                        }
                    }

                // Find the parent nodes of each node in the root node list.
                m_processedKeys = new HashSet<IECKey>();
                // Starts as the candidates. The upward walk removes candidates that have a parent
                // and adds newly found parents.
                m_finalRootNodeKeyList = new HashSet<IECKey>(potentialRootNodeList);
                foreach (IECKey rootNodeKey in potentialRootNodeList)
                    {
                    GetNewParentKeys(rootNodeKey, loadedKeys);
                    }
                }
            }

        private ICollection<IECKey> GetChildKeys(IECKey parentKey, HashSet<IECKey> loadedKeys)
            {
            var childKeys = m_hostApp.GetChildKeys(parentKey, m_sourceObjectSet);
            if (childKeys == null || childKeys.Count == 0)
                {
                return null;
                }

            var filteredChildKeys = RemoveFilteredKeys(childKeys, loadedKeys);
            return filteredChildKeys;
            }

        private ICollection<IECKey> RemoveFilteredKeys(ICollection<IECKey> keysToTest, HashSet<IECKey> loadedKeys)
            {
            // When filtered keys are allowed, keys outside the loaded set are kept, so parents and
            // children that were not loaded can enter the hierarchy.
            if (AllowFilteredKeysInHierarchy)
                {
                return keysToTest;
                }

            List<IECKey> matchingKeys = new List<IECKey>();
            foreach (var keyToTest in keysToTest)
                {
                if (loadedKeys.Contains(keyToTest))
                    {
                    matchingKeys.Add(keyToTest);
                    }
                }

            return matchingKeys;
            }

        // Recursive method that is called once for each ECKey.  This method is called with a loaded
        // ECKey that is to be one of the hierarchy root nodes.  It goes up the parent hierarchy until
        // it reaches the top of the list of nodes.
        private void GetNewParentKeys(IECKey rootNodeKey, HashSet<IECKey> loadedKeys)
            {
            // Check to see if this ECKey has already been processed.
            if (m_processedKeys.Contains(rootNodeKey))
                {
                // The processed set stops repeated walks from the same key and ends cycles in the
                // parent links.
                return;
                }

            m_processedKeys.Add(rootNodeKey);
            var parentKeys = m_hostApp.GetParentKeys(rootNodeKey, m_sourceObjectSet);
            // An empty parent collection needs no special case, because the loop below then does
            // nothing.
            if (parentKeys == null)
                {
                return;
                }

            var filteredParentKeys = RemoveFilteredKeys(parentKeys, loadedKeys);
            foreach (var parentKey in filteredParentKeys)
                {
                // Add this key to the ECKeyParentChildMap with the parent key.  If the <parentKey> already exists,
                // then add the root node key to the setChildKeys associated with <parentKey>.  If the <parentKey>
                // does not yet exist, then create a new setChildKeys with the root node key and add that to the map.
                HashSet<IECKey> childKeys = null;
                if (m_ecKeyParentChildMap.TryGetValue(parentKey, out childKeys))
                    {
                    childKeys.Add(rootNodeKey);
                    }
                else
                    {
                    m_ecKeyParentChildMap.Add(parentKey, new HashSet<IECKey> { rootNodeKey });
                    }

                // If this node has a parent key, then it should not be in the root node list---remove it.
                if (RemoveRootNodesWithParents)
                    {
                    // With RemoveRootNodesWithParents off, the key stays a root even though it
                    // also appears under its parent.
                    m_finalRootNodeKeyList.Remove(rootNodeKey);
                    }

                // Add the root node key to the list of keys that should be removed from the root node list.
                m_keysWithParents.Add(rootNodeKey);

                // Check the <parentKey> to see if it should be in the root node list---if it doesn't have a parent.
                if (!m_keysWithParents.Contains(parentKey))
                    {
                    m_finalRootNodeKeyList.Add(parentKey);

                    // Recursively call this method with this parent key to continue up the parenting structure.
                    GetNewParentKeys(parentKey, loadedKeys);
                    }
                }
            }
        #endregion Private Methods
        }
    }
