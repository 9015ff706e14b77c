/*
 * Finds the registered tree-definition persistence extensions and opens the repository connections
 * they offer, falling back to the FSR extension when none is registered. It loads stored tree
 * definitions and settings from those connections and saves, replaces or deletes them there.
 * Loading first fills the shared ECBrowserSettings singleton from each connection, then queries
 * tree-definition instances, turns each one into a TreeDefinition and drops duplicates by TreeId.
 * Writes build one ChangeSet per connection and commit it through the PersistenceService.
 * Connections this class opens itself are closed in finally blocks or on failure, and the shared
 * load path also closes connections that callers pass in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Controls.ECBSettings;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Loads/saves TreeDefinitions.
    /// </summary>
    /// <remarks>
    /// Reads the available persistence extensions and loads/saves tree information from/to
    /// the repositories they provide.
    /// </remarks>
    public static class TreeDefinitionPersistence
    {
        /// <summary>
        /// Page size placed in the ECQuerySettings of every query in this class; the results are
        /// read through ElementsInAllPages, so this value sets how they are paged rather than how
        /// many are read.
        /// </summary>
        private const int PageSize = 1024;

        /// <summary> Gets the persistence extensions, sorted by their comparison order. </summary>
        /// <returns>Null if no extensions are registered and the <see cref="FSRTreeDefinitionPersistenceExtension"/> is not enabled.</returns>
        internal static IEnumerable<TreeDefinitionPersistenceExtension> GetTreeDefinitionPersistenceExtensions()
            {
            // Shared implementations registered in the ExtensionDirectory; the FSR fallback below
            // is used only when this array is empty, never alongside registered extensions.
            Array persistenceTreeProviderList = ExtensionDirectory.GetSharedImplementationsOf(typeof(TreeDefinitionPersistenceExtension));
            // With no registered extension the result is either null or a one-item list holding a
            // fresh FSR extension, depending on whether that extension reports itself enabled.
            if (persistenceTreeProviderList.Length < 1)
                {
                FSRTreeDefinitionPersistenceExtension fsrProvider = new FSRTreeDefinitionPersistenceExtension();
                if (!fsrProvider.IsEnabled())
                    return null;

                return new List<TreeDefinitionPersistenceExtension>(1) { new FSRTreeDefinitionPersistenceExtension() };
                }

            // Copy into a typed list so it can be sorted; each array element is cast to
            // TreeDefinitionPersistenceExtension by the foreach.
            List<TreeDefinitionPersistenceExtension> orderedProvider = new List<TreeDefinitionPersistenceExtension>(persistenceTreeProviderList.Length);
            foreach (TreeDefinitionPersistenceExtension provider in persistenceTreeProviderList)
                orderedProvider.Add(provider);

            // List.Sort with no comparer uses each element's IComparable implementation, which
            // decides the order in which repositories are opened, read and written by every caller
            // below.
            orderedProvider.Sort(); // Sorts based on their IComparable implementation
            return orderedProvider;
            }

        /// <summary>Opens all connections provided by <see cref="GetTreeDefinitionPersistenceExtensions">the extensions</see>.</summary>
        /// <param name="session"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>List of all opened connections. Call <see cref="CloseAllRepositories"/> after you are finished with these connections.</returns>
        /// <remarks>
        /// Don't forget to call <see cref="CloseAllRepositories"/> to close these connections after you are finished with them.
        /// </remarks>
        internal static List<RepositoryConnection> OpenAllRepositories(ECSession session, IExtendedParameters extendedParameters)
            {
            // A null extension list gives a null result here, the same result as when no provider
            // opens any connection, so callers must treat null as "nothing to read".
            IEnumerable<TreeDefinitionPersistenceExtension> persistenceTreeProviders = GetTreeDefinitionPersistenceExtensions();
            if (persistenceTreeProviders == null)
                return null;

            // Stays null until the first provider returns a non-null connection list, so an empty
            // result is reported as null rather than as an empty list.
            List<RepositoryConnection> allRepositoryConnections = null;
            try
                {
                // Extensions are walked in their sorted order, so connections appear in the result
                // grouped by extension in that order.
                foreach (TreeDefinitionPersistenceExtension ordered in persistenceTreeProviders)
                    {
                    IEnumerable<TreeDefinitionPersistenceExtension.ConnectionProvider> connectionProviders = ordered.GetConnectionProviders(session, extendedParameters);
                    if (connectionProviders == null)
                        continue;

                    foreach (TreeDefinitionPersistenceExtension.ConnectionProvider connectionProvider in connectionProviders)
                        {
                        // Connections opened here belong to the caller once returned; a null list
                        // from a provider is skipped rather than treated as an error.
                        List<RepositoryConnection> repositoryConnections = connectionProvider.OpenConnections(session, extendedParameters);
                        if (repositoryConnections != null)
                            {
                            if (allRepositoryConnections == null)
                                allRepositoryConnections = new List<RepositoryConnection>();

                            allRepositoryConnections.AddRange(repositoryConnections);
                            }
                        }
                    }
                }
            catch
                {
                // On any exception the connections gathered so far are closed before the exception
                // is rethrown, so a partial failure does not leave earlier connections open.
                CloseAllRepositories(allRepositoryConnections, extendedParameters);
                allRepositoryConnections = new List<RepositoryConnection>();
                throw;
                }

            return allRepositoryConnections;
            }

        /// <summary>Closes all repositories provided as an argument using <see cref="RepositoryConnectionService.Close"/>.</summary>
        /// <param name="openConnectionList"></param>
        /// <param name="extendedParameters"></param>
        internal static void CloseAllRepositories(IEnumerable<RepositoryConnection> openConnectionList, IExtendedParameters extendedParameters)
            {
            // A null list, as returned by OpenAllRepositories when nothing opened, is accepted and
            // does nothing.
            if (openConnectionList == null)
                return;

            // One service instance closes every connection in the order given.
            RepositoryConnectionService repositoryService = RepositoryConnectionServiceFactory.GetService();
            foreach (RepositoryConnection eachConnection in openConnectionList)
                repositoryService.Close(eachConnection, extendedParameters);
            }

        /// <summary>
        /// Opens connections to the repositories and returns a list of <see cref="TreeDefinition">TreeDefinitions</see>
        /// found there. Typically used by tree providers to populate the ECBrowser tree panel with defined trees.
        /// </summary>
        /// <param name="session">ECSession to use when loading <see cref="TreeDefinition">TreeDefinitions</see>. Please note
        /// that repositories do not explicitly record what TreeProvider was supposed to load it so the caller must make sure
        /// that the appropriate session is passed in.</param>
        /// <param name="extendedParameters"></param>
        /// <returns>List of <see cref="TreeDefinition">TreeDefinitions</see>. May be null.</returns>
        public static IEnumerable<TreeDefinition> LoadDefinedTreeDefinitions(ECSession session, IExtendedParameters extendedParameters)
            {
            // A null or empty connection list gives null without touching ECBrowserSettings, so
            // the settings singleton is left as it was.
            List<RepositoryConnection> allRepositoryConnections = OpenAllRepositories(session, extendedParameters);
            if (allRepositoryConnections == null || allRepositoryConnections.Count < 1)
                return null;

            return LoadDefinedTreeDefinitionsInternal(session, allRepositoryConnections, extendedParameters);
            }

        /// <summary>
        /// Returns a list of <see cref="TreeDefinition">TreeDefinitions</see> found in a repository.
        /// Typically used by tree providers to populate the ECBrowser tree panel with defined trees.
        /// </summary>
        /// <param name="connection">Repository connection to load <see cref="TreeDefinition">TreeDefinitions</see> from.</param>
        /// <param name="extendedParameters"></param>
        /// <returns>List of <see cref="TreeDefinition">TreeDefinitions</see>. May be null.</returns>
        /// <remarks>Note that the <see cref="TreeDefinition"/> class (and ECBrowser in general) may need access to the ECSession 
        /// to do a variety of things (e.g. build ECQueries). For this reason, it is vital that the repository connection's
        /// <see cref="ECSession"/> remain valid for the lifetime of the <see cref="TreeDefinition"/>.
        /// LoadDefinedTreeDefinition will return a list of tree definitions for the repository connection session. This call 
        /// only makes sense in the context of the repository connection passed in and will use the session passed in here</remarks>
        public static IEnumerable<TreeDefinition> LoadDefinedTreeDefinitions(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            // The connection is wrapped in a one-item array; the shared loader closes every
            // connection it is given, so the caller's connection is closed when this returns, and
            // its Session is the one passed to each TreeDefinition.
            return LoadDefinedTreeDefinitionsInternal(connection.Session, new RepositoryConnection[] { connection }, extendedParameters);
            }

        /// <summary>Loads TreeDefinitions from the specified connections.</summary>
        /// <param name="session"></param>
        /// <param name="connectionList"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>List of TreeDefinitions. Null if no tree definitions were found.</returns>
        private static IEnumerable<TreeDefinition> LoadDefinedTreeDefinitionsInternal(ECSession session, IEnumerable<RepositoryConnection> connectionList, IExtendedParameters extendedParameters)
            {
            // Stays null if either load step throws; the finally below still runs and the
            // exception propagates.
            ECInstanceList treeDefinitionInstanceList = null;

            // Settings are loaded before the tree instances, so ECBrowserSettings holds the
            // settings of these repositories by the time tree definitions are built from the
            // instances.
            try
                {
                LoadECSettingsFromMultipleRepositories(connectionList, extendedParameters);
                treeDefinitionInstanceList = LoadInstancesFromMultipleRepositories(connectionList, extendedParameters);
                }
            finally
                {
                // Closes the connections whether or not loading succeeded; callers must not use
                // them afterwards.
                CloseAllRepositories(connectionList, extendedParameters);
                }

            // No instances from any repository gives null rather than an empty list.
            if (treeDefinitionInstanceList == null || treeDefinitionInstanceList.Count < 1)
                return null;

            List<TreeDefinition> treeDefinitionList = null;
            // Keyed by TreeId so that when several repositories hold the same tree, only the first
            // one met is kept; connection order follows the sorted extension order.
            Dictionary<string, TreeDefinition> treeDefinitionDictionary = new Dictionary<string, TreeDefinition>();
            foreach (IECInstance treeDefinitionCandidate in treeDefinitionInstanceList)
                {
                // The candidate instance is handed to TreeSupplierManager with the caller's
                // session; a null result means the instance did not yield a tree definition and it
                // is skipped.
                TreeDefinition treeDefinition = TreeSupplierManager.LoadTreeDefinition(session, treeDefinitionCandidate, extendedParameters);

                // Default tree definitions are never returned, even when stored in a repository.
                if (treeDefinition != null && !treeDefinition.IsDefaultTreeDefinition)
                    {
                    if (treeDefinitionList == null)
                        treeDefinitionList = new List<TreeDefinition>();

                    // Example: instances with TreeIds "A", "B", "A" give a list of two
                    // definitions, the first "A" and "B"; the second "A" is dropped.
                    if (!treeDefinitionDictionary.ContainsKey(treeDefinition.TreeId))
                        {
                        treeDefinitionDictionary.Add(treeDefinition.TreeId, treeDefinition);
                        treeDefinitionList.Add(treeDefinition);
                        }
                    }
                }

            // Still null when every candidate was null or a default definition.
            return treeDefinitionList;
            }

        /// <summary>
        /// Runs the tree-definition query on each connection in turn and gathers every returned
        /// instance into one list; gives null when no connection returns an instance, and leaves
        /// the connections open.
        /// </summary>
        internal static ECInstanceList LoadInstancesFromMultipleRepositories(IEnumerable<RepositoryConnection> connectionList, IExtendedParameters extendedParameters)
            {
            ECInstanceList allInstanceList = null;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            foreach (RepositoryConnection connection in connectionList)
                {
                // A fresh query per connection, since SetQuery fills it for that particular
                // connection.
                ECQuery ecQuery = new ECQuery();
                
                // Connections for which TreeSupplierManager reports no possible data are not
                // queried at all.
                if (TreeSupplierManager.MayHaveData(connection, extendedParameters))
                    {
                    TreeSupplierManager.SetQuery(connection, ecQuery, extendedParameters);
                    // All properties are requested so the instances carry everything
                    // TreeSupplierManager needs to build a TreeDefinition from them later.
                    ecQuery.SelectClause.SelectAllProperties = true;

                    ECQuerySettings ecQuerySettings = new ECQuerySettings { PageSize = PageSize };

                    // The QueryResults are disposed after enumeration; instances already added
                    // stay in the list.
                    using (QueryResults instances = persistenceService.ExecuteQuery(connection, ecQuery,ecQuerySettings))
                        {
                        foreach (IECInstance instance in instances.ElementsInAllPages)
                            {
                            if (null == allInstanceList)
                                allInstanceList = new ECInstanceList();
                            allInstanceList.Add(instance);
                            }
                        }
                    }
                }

            // Instances appear in connection order, then in the order each query returned them.
            return allInstanceList;
            }

        /// <summary>Loads settings from the specified connections using extendedParameters to filter them.
        /// </summary>
        /// <param name="connectionList"></param>
        /// <param name="extendedParameters"></param>
        private static void LoadECSettingsFromMultipleRepositories(IEnumerable<RepositoryConnection> connectionList, IExtendedParameters extendedParameters)
            {
            // Clear existing settings before adding new ones.
            ECBrowserSettings.Instance.Settings.Clear();

            // Every exception from reading settings is passed to ThrowingPolicy.Apply instead of
            // reaching the caller directly.
            try
                {
                IDictionary<string, ECSettingsItem> loadedSettings;
                foreach (RepositoryConnection connection in connectionList)
                    {
                    // Fills loadedSettings with the settings stored in this repository, filtered
                    // by extendedParameters.
                    ECSettingsManager.GetStoredSettings(connection, out loadedSettings, extendedParameters);
                    foreach (string key in loadedSettings.Keys)
                        ECBrowserSettings.Instance.Settings.Add(key, loadedSettings[key]);

                    // Each connection is recorded as a supported repository after its settings are
                    // added, including connections that supplied no settings.
                    ECBrowserSettings.Instance.Settings.AddSupportedRepository(connection.RepositoryIdentifier);
                    }
                }
            catch (Exception e)
                {
                // The value returned by Apply is not thrown here, so what the caller sees depends
                // on ThrowingPolicy.
                ThrowingPolicy.Apply(e);
                }
            }

        /// <summary>
        /// Any existing trees are deleted in the repository connection, and
        /// <paramref name="treeDefinitionList"/> instances are added in their place. The entire replace
        /// is committed as a single change set.
        /// </summary>
        /// <param name="connection">Repository connection to use.</param>
        /// <param name="treeDefinitionList">List of <see cref="TreeDefinition">TreeDefinitions</see>. This list may be empty but not null.</param>
        /// <param name="extendedParameters">Note that this may interact with the extension selection mechanism.</param>
        public static void ReplaceAllTreeDefinitions(RepositoryConnection connection, IEnumerable<TreeDefinition> treeDefinitionList, IExtendedParameters extendedParameters)
            {
            // The connection is neither opened nor closed here; its lifetime stays with the
            // caller.
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            using (ChangeSet changeSet = new ChangeSet())
                {
                // Every tree instance the query finds on this connection is marked Deleted,
                // whatever its TreeId, before any new instance is added.
                AddAllExistingTreesToChangeSet(connection, changeSet, ChangeSetElementState.Deleted, extendedParameters);

                // A null treeDefinitionList makes this foreach throw NullReferenceException before
                // anything is committed, as the contract above forbids null.
                foreach (TreeDefinition treeDefinition in treeDefinitionList)
                    {
                    // Each definition builds the instance to save for this connection; a null
                    // instance means nothing is saved for that definition.
                    IECInstance instance = treeDefinition.GetInstanceToSave(connection);

                    if (instance != null)
                        changeSet.Add(instance, ChangeSetElementState.New);
                    }

                // Deletions and additions go to the repository in one commit, so an empty list
                // leaves the repository with no stored trees.
                persistenceService.CommitChangeSet(connection, changeSet);
                }
            }

        /// <summary>
        /// Applies one change state to the given definitions in every writable repository of every
        /// enabled extension: Deleted removes the stored trees whose TreeId matches, New adds each
        /// definition, and Modified does both in one change set. Any other state commits an empty
        /// change set on each connection.
        /// </summary>
        internal static void ChangeTreeDefinitions
            (
            ECSession session,
            IEnumerable<TreeDefinition> treeDefinitions,
            ChangeSetElementState changeState,
            IExtendedParameters extendedParameters
            )
            {
            // No extensions means no repository to write to, and the method returns without error.
            IEnumerable<TreeDefinitionPersistenceExtension> persistenceTreeProviders = GetTreeDefinitionPersistenceExtensions();
            if (persistenceTreeProviders == null)
                return;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            // Copied once so the caller's sequence is enumerated a single time and the same
            // definitions are reused for every connection.
            var treeDefinitionList = new List<TreeDefinition>(treeDefinitions);

            foreach (TreeDefinitionPersistenceExtension provider in persistenceTreeProviders)
                {
                // Unlike OpenAllRepositories, disabled extensions are skipped here.
                if (!provider.IsEnabled())
                    continue;

                IEnumerable<TreeDefinitionPersistenceExtension.ConnectionProvider> connectionProviders = provider.GetConnectionProviders(session, extendedParameters);
                if (connectionProviders == null)
                    continue;

                foreach (TreeDefinitionPersistenceExtension.ConnectionProvider connectionProvider in connectionProviders)
                    {
                    // Read-only connection providers are never written to.
                    if (connectionProvider.IsReadOnly)
                        continue;

                    List<RepositoryConnection> repositoryConnectionList = connectionProvider.OpenConnections(session, extendedParameters);
                    // A writable provider that opens no connections is treated as a failure and
                    // stops the whole operation; commits already made on earlier connections stay
                    // in place.
                    if (repositoryConnectionList == null)
                        throw ThrowingPolicy.Apply(new ECObjectsException(LocalizedStrings.TreeDefinitionRepositoryConnectionFailed));

                    try
                        {
                        foreach (RepositoryConnection repositoryConnection in repositoryConnectionList)
                            {
                            // One change set and one commit per connection, so a failure on a
                            // later connection does not undo earlier ones.
                            using (ChangeSet changeSet = new ChangeSet())
                                {
                                // For Modified, the old instances are deleted first so that the
                                // new ones added below replace them within the same commit.
                                if (changeState == ChangeSetElementState.Deleted ||
                                    changeState == ChangeSetElementState.Modified)
                                    {
                                    AddExistingTreesToChangeSet(repositoryConnection, changeSet, treeDefinitionList, ChangeSetElementState.Deleted, extendedParameters);
                                    }

                                // Example: Modified with a definition whose TreeId is "A" deletes
                                // the stored "A" instance and adds the newly built "A" instance in
                                // one change set.
                                if (changeState == ChangeSetElementState.New ||
                                    changeState == ChangeSetElementState.Modified)
                                    {
                                    foreach (TreeDefinition treeDefinition in treeDefinitionList)
                                        {
                                        IECInstance instance = treeDefinition.GetInstanceToSave(repositoryConnection);

                                        if (instance != null)
                                            changeSet.Add(instance, ChangeSetElementState.New);
                                        }
                                    }

                                // Committed even when nothing was added, for example when no
                                // stored tree matched under Deleted.
                                persistenceService.CommitChangeSet(repositoryConnection, changeSet);
                                }
                            }
                        }
                    finally
                        {
                        // Closes this provider's connections whether the commits succeeded or
                        // threw.
                        CloseAllRepositories(repositoryConnectionList, extendedParameters);
                        }
                    }
                }
            }

        /// <summary>
        /// Reports whether a tree with the same TreeId is stored in any writable repository of an
        /// enabled extension; gives false for a null definition, when there are no extensions, or
        /// when no such instance is found.
        /// </summary>
        internal static bool CanEditTreeDefinition(ECSession session, TreeDefinition treeDefinition, IExtendedParameters extendedParameters)
            {
            if (treeDefinition == null)
                return false;

            IEnumerable<TreeDefinitionPersistenceExtension> persistenceTreeProviders = GetTreeDefinitionPersistenceExtensions();
            if (persistenceTreeProviders == null)
                return false;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            // Walked in sorted extension order and stopping at the first match, so later
            // repositories are not opened once a match is found.
            foreach (TreeDefinitionPersistenceExtension provider in persistenceTreeProviders)
                {
                if (!provider.IsEnabled())
                    continue;

                IEnumerable<TreeDefinitionPersistenceExtension.ConnectionProvider> connectionProviders = provider.GetConnectionProviders(session, extendedParameters);
                if (connectionProviders == null)
                    continue;

                foreach (TreeDefinitionPersistenceExtension.ConnectionProvider connectionProvider in connectionProviders)
                    {
                    if (connectionProvider.IsReadOnly)
                        continue;

                    List<RepositoryConnection> repositoryConnectionList = connectionProvider.OpenConnections(session, extendedParameters);
                    if (repositoryConnectionList == null)
                        throw ThrowingPolicy.Apply(new ECObjectsException(LocalizedStrings.TreeDefinitionRepositoryConnectionFailed));

                    try
                        {
                        foreach (RepositoryConnection repositoryConnection in repositoryConnectionList)
                            {
                            // Connections that cannot hold data are passed over without a query.
                            if (TreeSupplierManager.MayHaveData(repositoryConnection, extendedParameters))
                                {
                                ECQuery query = new ECQuery();
                                TreeSupplierManager.SetQuery(repositoryConnection, query, extendedParameters);
                                query.SelectClause.SelectAllProperties = true;

                                using (QueryResults results = persistenceService.ExecuteQuery(repositoryConnection, query, new ECQuerySettings { PageSize = PageSize }))
                                    {
                                    foreach (IECInstance resultEntity in results.ElementsInAllPages)
                                        {
                                        // Instances with a null TreeID never match; the comparison
                                        // is C# string equality, so "abc" does not match "ABC".
                                        // Returning from inside the try still runs the finally,
                                        // which closes the connections.
                                        if (!resultEntity["TreeID"].IsNull && treeDefinition.TreeId == resultEntity["TreeID"].StringValue)
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    finally
                        {
                        // Runs on every exit from the try, including the early true return above.
                        CloseAllRepositories(repositoryConnectionList, extendedParameters);
                        }
                    }
                }

            // Reached only when no writable repository held a matching TreeID.
            return false;
            }

        /// <summary>
        /// Marks every tree instance that the query finds on the connection with the given state,
        /// whatever its TreeId; used by ReplaceAllTreeDefinitions to clear a repository. Nothing
        /// happens when TreeSupplierManager reports that the connection cannot have data.
        /// </summary>
        internal static void AddAllExistingTreesToChangeSet
            (
            RepositoryConnection connection,
            ChangeSet changeSet,
            ChangeSetElementState elementState,
            IExtendedParameters extendedParameters
            )
            {
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();

            ECQuery query = new ECQuery();
            if (TreeSupplierManager.MayHaveData(connection, extendedParameters))
                {
                TreeSupplierManager.SetQuery(connection, query, extendedParameters);

                // Results are added to the change set as they are read; nothing is committed here.
                using (QueryResults results = persistenceService.ExecuteQuery(connection, query, new ECQuerySettings { PageSize = PageSize }))
                    {
                    foreach (IECInstance resultEntity in results.ElementsInAllPages)
                        changeSet.Add(resultEntity, elementState);
                    }
                }
            }

        /// <summary>
        /// Adds to the change set only those stored tree instances whose TreeID equals the TreeId
        /// of a definition in the list, each with the given state. Example: definitions "A" and "B"
        /// against stored TreeIDs "A" and "C" add only the "A" instance.
        /// </summary>
        internal static void AddExistingTreesToChangeSet
            (
            RepositoryConnection connection,
            ChangeSet changeSet, 
            IEnumerable<TreeDefinition> treeDefinitionList,
            ChangeSetElementState elementState,
            IExtendedParameters extendedParameters
            )
            {
            // A null list adds nothing and skips the query.
            if (treeDefinitionList == null)
                return;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();

            ECQuery query = new ECQuery();
            if (TreeSupplierManager.MayHaveData(connection, extendedParameters))
                {
                TreeSupplierManager.SetQuery(connection, query, extendedParameters);
                query.SelectClause.SelectAllProperties = true;

                using (QueryResults results = persistenceService.ExecuteQuery(connection, query, new ECQuerySettings { PageSize = PageSize }))
                    {
                    // Each stored instance is compared with every definition in the list, so the
                    // work grows with the number of stored instances times the number of
                    // definitions.
                    foreach (IECInstance resultEntity in results.ElementsInAllPages)
                        {
                        if (!resultEntity["TreeID"].IsNull)
                            {
                            foreach (TreeDefinition treeDefinition in treeDefinitionList)
                                {
                                // String equality against the stored TreeID; a definition with a
                                // null TreeId never matches, since null instances were already
                                // skipped above.
                                if (treeDefinition.TreeId == resultEntity["TreeID"].StringValue)
                                    {
                                    changeSet.Add(resultEntity, elementState);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
