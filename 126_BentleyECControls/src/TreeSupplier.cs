using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;
namespace Bentley.EC.Controls {
    /// <summary>
    /// Abstract class used to define a tree supplier. 
    /// A TreeSupplier is a page that creates TreeDefinitions of certain type.  Bentley provides treeSuppliers for standard ec and physical repositories.
    /// Vendors can also implement TreeSuppliers. 
    /// </summary>
    public abstract class TreeSupplier {
        /// <summary>
        /// Returns the name of the TreeSupplier.
        /// </summary>        
        public abstract string Name { get; }

        /// <summary>
        /// Gets the default tree definition(s) for the given project for display in the ECBrowser tree view.
        /// </summary>
        /// <param name="session"></param> 
        /// <returns>All of the default TreeDefinitions for this TreeSupplier.  May be null.</returns>
        public abstract TreeDefinition[] GetDefaultTrees(ECSession session);

        /// <summary>
        /// If SupportsTreeCreation is true, this method is called to reveal the UI for creating a TreeDefinition.
        /// </summary>
        /// <param name="session"></param> 
        /// <returns>A TreeDefinition to add to the ECBrowser</returns>
        public abstract TreeDefinition CreateTreeDefinition(ECSession session);

        /// <summary>
        /// Called to deserialize serialized tree definitions when loading a saved Viewer.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="instance">An ECInstance containing the proper properties that were saved.</param>
        /// <returns>A TreeDefinition to add to the ECBrowser</returns>
        public abstract TreeDefinition LoadTreeDefinition(ECSession session, IECInstance instance);

        /// <summary>
        /// Determines if a repository contains data whose schema is supported by this supplier.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public virtual bool MayHaveData(RepositoryConnection connection) {
            return false;
        }

        /// <summary>
        /// Performs necessary querying within the repositoryConnection to supply data for the ECQuery that was built.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="query"></param>
        public virtual void SetQuery(RepositoryConnection connection, ECQuery query) {
            throw ThrowingPolicy.Apply(new NotImplementedException());
        }

        /// <summary>
        /// Whether or not the application support the "Create tree" feature
        /// </summary>
        public virtual bool SupportsTreeCreation {
            get {
                return true;
            }
        }

    }

    #region TreeSupplierManager

    /// <summary>
    /// Static entry points that fan calls out over all installed TreeSuppliers, narrowed by the
    /// optional name filter.
    /// </summary>
    internal class TreeSupplierManager {
        /// <summary>
        /// Gets the TreeSuppliers active in the extensibility directory, filtered by the names supplied in extendedParameters.
        /// </summary>
        /// <param name="extendedParameters">If not null and contains a value for ECBrowserController.ECBrowserTreeSupplierFilter, which equals a string[],
        /// only the list of TreeSuppliers that map to the supplied names (case insensitive) are returned.</param>
        /// <returns></returns>
        public static TreeSupplier[] GetTreeSuppliers (IExtendedParameters extendedParameters) {
            string[] treeSupplierFilter = null;
            // The filter must be a string array. A value of any other type becomes null and
            // disables filtering.
            if (extendedParameters != null && extendedParameters.ContainsKey(ECBrowser.ECBrowserTreeSupplierFilter)) {
                treeSupplierFilter = extendedParameters[ECBrowser.ECBrowserTreeSupplierFilter] as String[];
            }
            TreeSupplier[] treeSuppliers = (TreeSupplier[])ExtensionDirectory.GetSharedImplementationsOf(typeof(TreeSupplier));
            // With no filter, or an empty one, every installed supplier is returned unfiltered.
            if (treeSupplierFilter == null || treeSupplierFilter.Length <= 0)
                return treeSuppliers;
            // Loop through each treesupplier; name is a case insensitive match
            List<TreeSupplier> filteredTreeSupplierList = new List<TreeSupplier>();
            foreach (TreeSupplier treeSupplier in treeSuppliers) {
                // If anything in the array is a match, we add the treeSupplier and move to the next treeSupplier
                if (IsAcceptableTreeSupplier(treeSupplier, treeSupplierFilter)) {
                    filteredTreeSupplierList.Add(treeSupplier);
                }
            }
            return filteredTreeSupplierList.ToArray();
        }

        private static bool IsAcceptableTreeSupplier(TreeSupplier treeSupplier, string[] treeSupplierFilter) {
            if (treeSupplier == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("treeSupplier"));

            if (treeSupplierFilter == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("treeSupplierFilter"));

            // Matches on the runtime type name, not the Name property, so the filter lists class
            // names such as "CustomTreeSupplier" rather than localized display names.
            string typeName = treeSupplier.GetType().Name;
            foreach (string treeSupplierType in treeSupplierFilter) {
                // Ordinal, case-insensitive comparison, so "customtreesupplier" matches
                // "CustomTreeSupplier" regardless of culture.
                if (String.Equals(typeName, treeSupplierType, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the default TreeDefinitions for the given project as defined by all active TreeSuppliers.
        /// </summary>
        /// <param name="session">The current ECSession.</param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public static TreeDefinition[] GetDefaultTrees (ECSession session, IExtendedParameters extendedParameters) {
            if (session == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }
            List<TreeDefinition> definitions = new List<TreeDefinition>();

            TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);
            // Returns null rather than an empty array when no supplier is available. When
            // suppliers exist but offer no trees, an empty array is returned instead.
            if (treeSuppliers == null || treeSuppliers.Length <= 0)
                return null;

            // Ask every TreeSupplier for any default trees for this ECSession
            foreach (TreeSupplier tsb in treeSuppliers) {
                TreeDefinition[] d = tsb.GetDefaultTrees(session);
                // Suppliers may return null or an empty array for no defaults. Both are skipped.
                if (d != null && d.Length > 0) {
                    definitions.AddRange(d);
                }
            }

            // Reorders the list in place so trees with higher OrderPriority come first, for
            // example 10, 5, 0.
            SortTreesByOrderPriority(ref definitions);
            return definitions.ToArray();
        }

        /// <summary>
        /// Sorts the given list by OrderPriority from greater to lesser
        /// </summary>
        /// <param name="treeDefinitions"></param>
        private static void SortTreesByOrderPriority (ref List<TreeDefinition> treeDefinitions) {
            // An empty list is returned untouched.
            if (treeDefinitions.Count == 0)
                return;
            for (int loopOut = 0; loopOut < treeDefinitions.Count; loopOut++) {
                for (int loopIn = 0; loopIn < treeDefinitions.Count; loopIn++) {
                    if (treeDefinitions[loopOut].OrderPriority > treeDefinitions[loopIn].OrderPriority) {
                        TreeDefinition temp = treeDefinitions[loopOut];
                        treeDefinitions[loopOut] = treeDefinitions[loopIn];
                        treeDefinitions[loopIn] = temp;
                    }
                }
            }

        }

        /// <summary>
        /// Given an instance, returns the TreeDefinition this instance points to by searching active TreeSuppliers.  If there are multiple suppliers, the
        /// behavior is undefined.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="instance"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public static TreeDefinition LoadTreeDefinition (ECSession session, IECInstance instance, IExtendedParameters extendedParameters) {
            if (session == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }
            if (instance == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
            }
            TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);
            // Suppliers are asked in order, and the first non-null result wins. Each supplier must
            // return null for instances of classes it does not own, or it will claim other
            // suppliers' instances.
            foreach (TreeSupplier tsb in treeSuppliers) {
                TreeDefinition def = tsb.LoadTreeDefinition(session, instance);
                if (def != null) {
                    return def;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns whether or not the given repository may have another TreeDefinition associated with it.
        /// </summary>
        /// <param name="connection">An open connection to a repository.</param>
        /// <param name="extendedParameters"></param>
        /// <returns>True if another tree can be created using the given repository connection.</returns>
        public static bool MayHaveData(RepositoryConnection connection, IExtendedParameters extendedParameters) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);

            // True as soon as any one supplier reports possible data. Later suppliers are not
            // asked.
            foreach (TreeSupplier tsb in treeSuppliers) {
                if (tsb.MayHaveData(connection)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Allows treeSuppliers to set query to query the their repositories.  
        /// </summary>
        /// <param name="connection">The RepositoryConnection to get the data from.</param>
        /// <param name="query">The query to be populated with search criteria.</param>
        /// <param name="extendedParameters"></param>
        public static void SetQuery(RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            if (query == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
            }
            TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);

            // Every supplier that may have data adds to the same query, so search classes
            // accumulate from several suppliers.
            foreach (TreeSupplier tsb in treeSuppliers) {
                if (tsb.MayHaveData(connection)) {
                    tsb.SetQuery(connection, query);
                }
            }
        }

    }
    #endregion


}
