using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// HierarchyBuilder Interface
    /// </summary>
    public interface IHierarchyBuilder
    {
        /// <summary>
        /// Builds the hierarchy.
        /// </summary>
        /// <param name="keys">The keys.</param>
        void BuildHierarchy(HashSet<IECKey> keys);

        /// <summary>
        /// Gets the root node keys.
        /// </summary>
        /// <returns></returns>
        HashSet<IECKey> GetRootNodeKeys();

        /// <summary>
        /// Tries the get child keys.
        /// </summary>
        /// <param name="parentKey">The parent key.</param>
        /// <param name="childKeys">The child keys.</param>
        /// <returns></returns>
        bool TryGetChildKeys(IECKey parentKey, out HashSet<IECKey> childKeys);
    }

}
