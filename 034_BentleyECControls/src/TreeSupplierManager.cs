namespace Bentley.EC.Controls
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Bentley.ECObjects;					// required for Extensibility.ExtensionDirectory
	using Bentley.ECObjects.Instance;			// required for IECInstance
	using Bentley.ECSystem.Session;				// required for ECSession
	using Bentley.ECSystem.Repository;			// required for RepositoryConnection
	using Bentley.ECObjects.Schema;				// required for IECClass
	using Bentley.EC.Persistence.Query;			// required for ECQuery

	/// <summary>
	/// Extends the ECBrowser Control to use multiple TreeSuppliers.
	/// </summary>
	internal class TreeSupplierManager
	{
		/// <summary>
		/// Reteives all of the shared Tree Suppliers
		/// </summary>
		/// <param name="extendedParameters">Extended Parameters</param>
		/// <returns>Returns an array of TreeSuppliers</returns>
		public static TreeSupplier[] GetTreeSuppliers(Bentley.Collections.IExtendedParameters extendedParameters)
		{
			// There are multiple implementations of TreeSupplier, and they get registered in the Extension directory.
			string[] treeSupplierFilter = null;
			// The filter is used only when the entry is a string array; any other type means no
			// filtering.
			if (extendedParameters != null && extendedParameters.ContainsKey(ECBrowser.ECBrowserTreeSupplierFilter))
			{
				treeSupplierFilter = extendedParameters[ECBrowser.ECBrowserTreeSupplierFilter] as string[];
			}

			// Get all registered treesuppliers
			TreeSupplier[] suppliers = (TreeSupplier[])Bentley.ECSystem.Extensibility.ExtensionDirectory.GetSharedImplementationsOf(typeof(TreeSupplier));
			// A null or empty filter returns every registered supplier.
			if (treeSupplierFilter == null || treeSupplierFilter.Length <= 0)
			{
				return suppliers;
			}

			List<TreeSupplier> result = new List<TreeSupplier>();
			foreach (TreeSupplier treeSupplier in suppliers)
			{
				if (IsAcceptableTreeSupplier(treeSupplier, treeSupplierFilter))
				{
					result.Add(treeSupplier);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Determines if the specified TreeSupplier passes the treeSupplierFilter.
		/// </summary>
		/// <param name="treeSupplier">The tree supplier in question</param>
		/// <param name="treeSupplierFilter">The set of strings which will be used to filter tree
		/// suppliers</param>
		/// <returns>Returns True if the TreeSupplier is acceptable. Returns false otherwise.</returns>
		private static bool IsAcceptableTreeSupplier(TreeSupplier treeSupplier, string[] treeSupplierFilter)
		{
			if (treeSupplier == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("treeSupplier"));
			}
			if (treeSupplierFilter == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("treeSupplierFilter"));
			}
			string supplierTypeName = treeSupplier.GetType().Name;
			foreach (string filter in treeSupplierFilter)
			{
				// Matches the short runtime type name without the namespace, ignoring case.
				if (String.Equals(supplierTypeName, filter, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Retrieves all default TreeDefinition instances from all of the TreeSuppliers.
		/// </summary>
		/// <param name="session">The session to use to load the TreeDefinition</param>
		/// <param name="extendedParameters">Extended Parameters</param>
		/// <returns>Returns an array of TreeDefinition</returns>
		public static TreeDefinition[] GetDefaultTrees(ECSession session, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			if (session == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("session"));
			}

			List<TreeDefinition> defaultTrees = new List<TreeDefinition>();
			TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);

			// Returns null rather than an empty array when there are no suppliers. When suppliers
			// give no trees, the result is an empty array.
			if (treeSuppliers == null || treeSuppliers.Length <= 0)
			{
				return null;
			}
			foreach (TreeSupplier treeSupplier in treeSuppliers)
			{
				TreeDefinition[] defaults = treeSupplier.GetDefaultTrees(session, extendedParameters);
				if (defaults != null && defaults.Length > 0)
				{
					defaultTrees.AddRange(defaults);
				}
			}
			return defaultTrees.ToArray();
		}

		/// <summary>
		/// Loads a single TreeDefinition from a single IECInstance definition in a realized repository.
		/// Only the first TreeSupplier to successfuly parse an instance will be returned
		/// </summary>
		/// <param name="session">The session to use to load the TreeDefinition</param>
		/// <param name="instance">The instance from which to load the TreeDefinition</param>
		/// <param name="extendedParameters">Extended Parameters</param>
		/// <returns>Returns a TreeDefinition or a null.</returns>
		public static TreeDefinition LoadTreeDefinition(ECSession session, IECInstance instance, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			if (session == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("session"));
			}
			if (instance == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("instance"));
			}

			TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);

			// the first one to successfully load the instance gets the prize.
			foreach (TreeSupplier treeSupplier in treeSuppliers)
			{
				TreeDefinition treeDefinition = treeSupplier.LoadTreeDefinition(session, instance, extendedParameters);
				if (treeDefinition != null)
				{
					return treeDefinition;
				}
			}
			// we were not able to identify an instance...
			return null;
		}

		/// <summary>
		/// Determines if a specified repository connection may have trees contained within it.
		/// </summary>
		/// <param name="connection">A til connection instance</param>
		/// <param name="extendedParameters">Extended Parameters</param>
		/// <returns>Returns true if the realized TreeSupplier can fulfill this request. Returns
		/// false otherwise.</returns>
		public static bool MayHaveData(RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			if (connection == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("connection"));
			}

			TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);
			foreach (TreeSupplier supplier in treeSuppliers)
			{
				if (supplier.MayHaveData(connection, extendedParameters))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Initializes an ECQuery to be used for a query against a Repository or ML.
		/// </summary>
		/// <param name="connection">A til connection instance</param>
		/// <param name="query">The ECQuery to be set</param>
		/// <param name="extendedParameters">Extended Parameters</param>
		/// <seealso cref="Bentley.EC.Persistence.Query.ECQuery"/>
		public static void SetQuery(RepositoryConnection connection, ECQuery query, Bentley.Collections.IExtendedParameters extendedParameters)
		{
			if (connection == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("connection"));
			}
			if (query == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("query"));
			}

			TreeSupplier[] treeSuppliers = GetTreeSuppliers(extendedParameters);
			// Every supplier that may have data adds to the same query, one after another.
			foreach (TreeSupplier supplier in treeSuppliers)
			{
				if (supplier.MayHaveData(connection, extendedParameters))
				{
					supplier.SetQuery(connection, query, extendedParameters);
				}
			}
		}
	}
}
