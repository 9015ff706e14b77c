/*
 * Loads and saves tree definitions through the repositories that tree definition persistence
 * extensions provide. Extensions come from the extension directory after sorting, or, when none
 * are registered, from the built-in FSR extension if its repository path setting is present.
 * Loading opens every provider's connections, refills the shared browser settings from them,
 * queries tree definition instances, and closes all connections before turning the instances into
 * TreeDefinition objects with duplicate tree ids removed. Saving opens one provider's connections
 * and, on each, deletes what the tree suppliers' query finds and adds the given definitions in one
 * change set.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    internal class Persistence
        {
        /// <summary>
        /// Page size passed to each query; ElementsInAllPages walks every page, so this bounds each
        /// fetch, not the total result.
        /// </summary>
        private static readonly int PageSize = 1024;

        public static IEnumerable<TreeDefinitionPersistenceExtension> GetTreeDefinitionPersistenceExtensions (ECSession session, IExtendedParameters extendedParameters)
            {
            Array rawExtensions = ExtensionDirectory.GetSharedImplementationsOf (typeof (TreeDefinitionPersistenceExtension));

            // With no registered extensions the FSR one is the fallback; null means it is
            // disabled, and callers treat null as nothing to open.
            if (rawExtensions.Length < 1)
                {
                FSRTreeDefinitionPersistenceExtension fsrExtension = new FSRTreeDefinitionPersistenceExtension ();
                if (!fsrExtension.IsEnabled ())
                    return null;

                return new List<TreeDefinitionPersistenceExtension> (1)  { new FSRTreeDefinitionPersistenceExtension () };
                }

            // cast the extension array into an extensions list and sort it
            List<TreeDefinitionPersistenceExtension> extensions = new List<TreeDefinitionPersistenceExtension> (rawExtensions.Length);
            foreach (TreeDefinitionPersistenceExtension ext in rawExtensions)
                extensions.Add (ext);
            // List.Sort uses CompareTo, which calls Compare(other, this) with the arguments
            // swapped, so the list ends in descending LoadingPriority: an extension with priority
            // 2 comes before one with 0.
            extensions.Sort ();

            return extensions;
            }

        protected static List<RepositoryConnection> OpenAllRepositories (ECSession session, IExtendedParameters extendedParameters)
            {
            IEnumerable<TreeDefinitionPersistenceExtension> extensions = GetTreeDefinitionPersistenceExtensions (session, extendedParameters);
            if (null == extensions)
                return null;

            // Stays null until some provider returns connections, so the method returns null when
            // none were opened.
            List<RepositoryConnection> openConnectionList = null;
            try
                {
                foreach (TreeDefinitionPersistenceExtension tdpExt in extensions)
                    {
                    // get the connection providers
                    IEnumerable<TreeDefinitionPersistenceExtension.ConnectionProvider> providers = tdpExt.GetConnectionProviders (session, extendedParameters);
                    foreach (TreeDefinitionPersistenceExtension.ConnectionProvider prov in providers)
                        {
                        List<RepositoryConnection> connections = prov.OpenConnections (session, extendedParameters);
                        if (null != connections)
                            {
                            if (null == openConnectionList)
                                openConnectionList = new List<RepositoryConnection> ();
                            openConnectionList.AddRange (connections);
                            }
                        }
                    }
                }
            catch
                {
                // Connections opened before the failure are closed, then the original exception is
                // rethrown unchanged.
                CloseAllRepositories (openConnectionList, extendedParameters);
                throw;
                }

            return openConnectionList;
            }

        protected static void CloseAllRepositories (List<RepositoryConnection> openConnectionList, IExtendedParameters extendedParameters)
            {
            if (null == openConnectionList)
                return;

            RepositoryConnectionService rcs = RepositoryConnectionServiceFactory.GetService ();
            foreach (RepositoryConnection conn in openConnectionList)
                rcs.Close (conn, extendedParameters);

            // Clearing empties the caller's list, so it holds no closed connections afterward.
            openConnectionList.Clear ();
            }

        #region - Save / Load -

        internal static void SaveTreeDefinitions (ECSession session, TreeDefinitionPersistenceExtension.ConnectionProvider connectionProvider, List<TreeDefinition> treeDefinitionList, IExtendedParameters extendedParameters)
            {
            // Only this one provider's connections are opened, unlike loading, which opens every
            // extension's providers.
            List<RepositoryConnection> openConnectionList = connectionProvider.OpenConnections (session, extendedParameters);
            if (null == openConnectionList)
                throw ThrowingPolicy.Apply (new ECObjects.ECObjectsException (LocalizedStrings.TreeDefinitionRepositoryConnectionFailed));

            try
                {
                // save all repoistory connections
                foreach (RepositoryConnection connection in openConnectionList)
                    SaveTreeDefinitions (connection, treeDefinitionList, extendedParameters);
                }
            finally
                {
                // Runs even when a save fails, so every opened connection is closed.
                CloseAllRepositories (openConnectionList, extendedParameters);
                }
            }

        internal static List<TreeDefinition> LoadDefinedTreeDefinitions (ECSession session, IExtendedParameters extendedParameters)
            {
            List<RepositoryConnection> openConnectionList = OpenAllRepositories (session, extendedParameters);
            ECInstanceList treeDefinitionInstanceList = null;

            if (null == openConnectionList || openConnectionList.Count < 1)
                return null;

            try
                {
                // Settings load first from the same connections; its exceptions are handed to
                // ThrowingPolicy.Apply inside that method and not rethrown there.
                LoadECSettingsFromMultipleRepositories (openConnectionList, extendedParameters);
                treeDefinitionInstanceList = LoadInstancesFromMultipleRepositories (session, openConnectionList, extendedParameters);
                }
            finally
                {
                CloseAllRepositories (openConnectionList, extendedParameters);
                }

            // Callers receive null, never an empty list, when nothing is found or every definition
            // is filtered out.
            if (null == treeDefinitionInstanceList || treeDefinitionInstanceList.Count < 1)
                return null;

            List<TreeDefinition> treeDefinitionList = null;
            Dictionary<string, TreeDefinition> definedTreeDefnDict = new Dictionary<string, TreeDefinition> ();
            foreach (IECInstance instance in treeDefinitionInstanceList)
                {
                TreeDefinition treeDef = TreeSupplierManager.LoadTreeDefinition (session, instance, extendedParameters);

                // filter any tree defs that should not be used
                if (null == treeDef || treeDef.IsDefaultTreeDefinition)
                    continue;

                if (null == treeDefinitionList)
                    treeDefinitionList = new List<TreeDefinition> ();

                // filter out any duplicates (trees that have the same tree id, but were loaded from multiple repositories)
                if (!definedTreeDefnDict.ContainsKey (treeDef.TreeID))
                    {
                    definedTreeDefnDict.Add (treeDef.TreeID, treeDef);
                    treeDefinitionList.Add (treeDef);
                    }
                }

            return treeDefinitionList;
            }

        private static ECInstanceList LoadInstancesFromMultipleRepositories (ECSession session, List<RepositoryConnection> connectionList, IExtendedParameters extendedParameters)
            {
            // Stays null when no connection returns an instance.
            ECInstanceList ecInstanceList = null;
            PersistenceService service = PersistenceServiceFactory.GetService ();
            foreach (RepositoryConnection connection in connectionList)
                {
                ECQuery query = new ECQuery ();

                // first check to see if there's data to query for
                if (TreeSupplierManager.MayHaveData (connection, extendedParameters))
                    {
                    // let each tree supplier attempt to set the query
                    TreeSupplierManager.SetQuery (connection, query, extendedParameters);

                    // locate all custom trees
                    query.SelectClause.SelectAllProperties = true;
                    using (QueryResults queryResults = service.ExecuteQuery (connection, query, PageSize))
                        {
                        foreach (IECInstance instance in queryResults.ElementsInAllPages)
                            {
                            if (null == ecInstanceList)
                                ecInstanceList = new ECInstanceList ();
                            ecInstanceList.Add (instance);
                            }
                        }
                    }
                }

            return ecInstanceList;
            }

        private static void LoadECSettingsFromMultipleRepositories (List<RepositoryConnection> connectionList, IExtendedParameters extendedParameters)
            {
            // Cleared first so settings from an earlier load do not carry over to this set of
            // connections.
            ECBSettings.ECBrowserSettings.Instance.Settings.Clear ();

            try
                {
                IDictionary<string, ECBSettings.ECSettingsItem> items;

                // The try wraps the whole loop, so an exception on one connection stops settings
                // from being read for the connections after it.
                foreach (RepositoryConnection connection in connectionList)
                    {
                    // load settings item and add them to the ECBrowserSettings dictionary.
                    ECBSettings.ECSettingsManager.GetStoredSettings (connection, out items, extendedParameters);
                    foreach (string settingsItemName in items.Keys)
                        ECBSettings.ECBrowserSettings.Instance.Settings.Add (settingsItemName, items[settingsItemName]);

                    // The repository is recorded only after its items were added; a failure while
                    // reading it leaves it unrecorded.
                    ECBSettings.ECBrowserSettings.Instance.Settings.AddSupportedRepository (connection.RepositoryIdentifier);
                    }
                }
            catch (Exception ex)
                {
                // don't let exceptions when loading EC settings affect the load process
                ThrowingPolicy.Apply (ex);
                }
            }

        /// <summary>
        /// Deletion of existing definitions and addition of new ones go into one change set
        /// committed once; when MayHaveData is false nothing is deleted and the definitions are
        /// only added.
        /// </summary>
        protected static void SaveTreeDefinitions (RepositoryConnection connection, List<TreeDefinition> treeDefinitionList, IExtendedParameters extendedParameters)
            {
            PersistenceService service = PersistenceServiceFactory.GetService ();
            using (ChangeSet changeSet = new ChangeSet ())
                {
                ECQuery query = new ECQuery ();

                // first check to see if there's data to Delete for
                if (TreeSupplierManager.MayHaveData (connection, extendedParameters))
                    {
                    // let each tree supplier attempt to set the query
                    TreeSupplierManager.SetQuery (connection, query, extendedParameters);

                    // locate all custom trees
                    using (QueryResults queryResults = service.ExecuteQuery (connection, query, PageSize))
                        {
                        foreach (IECInstance queriedInstance in queryResults.ElementsInAllPages)
                            changeSet.Add (queriedInstance, ChangeSetElementState.Deleted);
                        }
                    }

                // now add instances
                foreach (TreeDefinition treeDefinition in treeDefinitionList)
                    {
                    // Definitions that return null for this connection are left out of the save.
                    IECInstance instance = treeDefinition.GetInstanceToSave (connection);
                    if (null != instance)
                        changeSet.Add (instance, ChangeSetElementState.New);
                    }

                // save the change set.
                service.CommitChangeSet (connection, changeSet);
                }
            }

        #endregion
        }
    }
