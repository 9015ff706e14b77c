using System;
using System.Collections.Generic;
using System.Globalization;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC.Plugin;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.Logging;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls.ECBSettings
{
    /// <summary>
    /// Support storing and retrieving settings from EC repository
    /// </summary>
    internal class ECSettingsManager
    {
        // Constant for identifying the settings in the extended parameters
        public const string ECSettingsKey = "ECSettingsKey";

        // This is the singleton instance
        private static ECSettingsManager s_settingsManager;

        // Represents the function of logger.
        private static ILogger s_logger;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ECSettingsManager"/> class.
        /// </summary>
        private ECSettingsManager()
        {
        }

        #endregion
        #region Properties and fields

        /// <summary>
        /// Gets the <see cref="ECSettingsManager"/> singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ECSettingsManager Instance
        {
            get
            {
                // Lazy creation without locking; two threads calling at the same time can each
                // create an instance, and subscribers of the one that is overwritten stop
                // receiving events.
                if (null == s_settingsManager)
                {
                    s_settingsManager = new ECSettingsManager();
                }
                return s_settingsManager;
            }
        }

        internal static ILogger Log
        {
            get
            {
                // The logger is created lazily with the same unlocked pattern as the singleton.
                if (null == s_logger)
                {
                    s_logger = LoggerManager.CreateLogger("ECSettingsManager");
                }
                return s_logger;
            }
        }
        #endregion

        #region Retrieving ECSettings methods

        /// <summary>
        /// Retrieves all stored settings from the ECRepository.
        /// </summary>
        /// <param name="connection">The connection of related repository.</param>
        /// <param name="settingsCollection">Retrieved settings collection from repository.</param>
        /// <param name="extendedParameters">The extended parameters for getting the settings.</param>
        /// <returns>true if stored settings is available, false otherwise.</returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null.</exception>
        public static bool GetStoredSettings(RepositoryConnection connection, out IDictionary<string, ECSettingsItem> settingsCollection, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // Try to avoid problems in case of error.
            settingsCollection = new Dictionary<string, ECSettingsItem>();

            // The policy depends on the extended parameters as well as the connection, so the same
            // connection can answer differently per call.
            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection, extendedParameters);

            if (!policy.Selectable.Supported)
                return false;

            // Just return false if the schema is not handled by this connection
            if (!IsECSettingsSchemaHandledByConnection(connection))
                return false;

            // Prepare the query which returns the settings instances
            ECQuery query = CreateQueryForSettings(connection);
            // Execute query
            settingsCollection = GetStoredSettingsByQuery(connection, query, extendedParameters);

            // An empty repository and a repository without the settings schema both return false
            // with an empty collection, so callers cannot tell the two apart.
            if (settingsCollection.Count <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Retrieves the settings with the specified settingsItemName from the ECRepository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="settingsItemName">Name of the settings item.</param>
        /// <param name="settings">The result.</param>
        /// <param name="extendedParameters">The extended parameters, which may contain constraint parameters (as the critical SettingsConstraint parameter) and custom parameters, if any of those are supported by the specific Repository, and if the specific implementation/plugin supports it.</param>
        /// <returns>
        /// 	<c>true</c> if settings with the specified name could be found, <c>false</c> otherwise.
        /// </returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null.</exception>
        public static bool GetStoredSettings(RepositoryConnection connection, string settingsItemName, out ECSettingsItem settings, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // Try to avoid problems in case of error.
            settings = null;

            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection, extendedParameters);

            if (!policy.Selectable.Supported)
                return false;

            // Just return false if the schema is not handled by this connection
            if (!IsECSettingsSchemaHandledByConnection(connection))
                return false;

            // Prepare the query which returns the settings instances with the specified settingsItemName
            ECQuery query = CreateQueryForSettings(settingsItemName, connection);

            IDictionary<string, ECSettingsItem> settingsCollection = GetStoredSettingsByQuery(connection, query, extendedParameters);

            // The name filter plus grouping by name leaves at most one entry, with duplicates
            // already resolved by the ambiguity solver, so this loop takes that single item.
            if (settingsCollection.Count <= 0)
                return false;
            foreach (ECSettingsItem item in settingsCollection.Values)
            {
                // Set out argument
                settings = item;
            }
            return true;
        }
        #endregion

        #region Storing ECSettings methods

        /// <summary>
        /// Stores settings or settings collection in the ECRepository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="level">The level.</param>
        /// <param name="settingsCollection">The settings collection.</param>
        /// <param name="extendedParameters">The extended parameters, which may contain constraint parameters (as the critical SettingsConstraint parameter) and custom parameters, if any of those are supported by the specific Repository, and if the specific implementation/plugin supports it.</param>
        /// <returns>true if store is succeed, false if store failed.</returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null. -or- <paramref name="settingsCollection"/> is null.</exception>
        public bool StoreSettings(RepositoryConnection connection, int level,ICollection<ECSettingsItem> settingsCollection, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == settingsCollection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("settingsCollection"));

            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection, extendedParameters);

            if (!policy.Selectable.Supported)
                return false;

            // Storing needs both insert and update, because each item may turn out to be new or an
            // existing one.
            if (!policy.Insertable.Supported || !policy.Updateable.Supported)
                return false;

            // The schema is imported only when the connection does not already handle it, and only
            // if the repository allows schema import; otherwise the store fails with false.
            if (!IsECSettingsSchemaHandledByConnection(connection))
            {
                // Try to import schema
                if (!policy.SchemaImport.Supported)
                    return false;

                // Register the correct schema first.
                PersistenceServiceFactory.GetService().ImportSchema(connection, connection.RepositoryIdentifier.ECPluginID , ECSettingsSchema.GetCorrectSchemaObject(connection), extendedParameters);
            }

            using (ChangeSet changeSet = new ChangeSet())
            {
                // Prepare the query which returns the settings instances
                ECQuery query = CreateQueryForSettings(connection);
                // Get the existing instances
                IDictionary<string, IECInstance> existingSettings = GetSettingsInstancesGrouped(connection, query, extendedParameters);

                // Add settings in the changeset
                foreach (ECSettingsItem settings in settingsCollection)
                {
                    IECInstance settingsInstance = settings.GetECInstance(ECSettingsSchema.GetCorrectSchemaObject(connection));
                    // A level other than -1 overrides the level of every item in the collection;
                    // -1 keeps each item's own level.
                    if (-1 != level)
                    {
                        settingsInstance["Level"].IntValue = level;
                    }

                    // Check if there is an existing seetings with the same name
                    if (existingSettings.ContainsKey(settings.SettingsItemName))
                    {
                        IECInstance existingInstance = existingSettings[settings.SettingsItemName];
                        // A writable existing instance is replaced in place by reusing its
                        // InstanceId, so an update does not leave a second instance with the same
                        // name.
                        if (!existingInstance.IsReadOnly)
                        {
                            settingsInstance.InstanceId = existingInstance.InstanceId;
                            changeSet.Add(settingsInstance, ChangeSetElementState.Modified);
                        }
                        else
                        {
                            // A read-only instance cannot be replaced, so a new instance with the
                            // same name is added beside it; reads then see duplicates and resolve
                            // them through the ambiguity solver.
                            changeSet.Add(settingsInstance, ChangeSetElementState.New);
                            if (Log.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                            {
                                Log.warning(String.Format(CultureInfo.InvariantCulture,"StoreSettings: Can not replace read-only settings instance: {0}-{1}", settings.SettingsItemName,existingInstance.InstanceId));
                            }
                        }
                    }
                    else
                    {
                        // If there is no existing settings just add a new one.
                        changeSet.Add(settingsInstance, ChangeSetElementState.New);
                    }
                }
                // Save it to the DB
                PersistenceServiceFactory.GetService().CommitChangeSet(connection, changeSet, extendedParameters);
                // Notify the interested parties
                NotifyListeners(connection, changeSet);
            }
            // Returns true even for an empty collection, after committing an empty change set.
            return true;
        }

        /// <summary>
        /// Stores settings or settings collection in the ECRepository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="settingsCollection">The settings collection.</param>
        /// <param name="extendedParameters">The extended parameters, which may contain constraint parameters (as the critical SettingsConstraint parameter) and custom parameters, if any of those are supported by the specific Repository, and if the specific implementation/plugin supports it.</param>
        /// <returns></returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null. -or- <paramref name="settingsCollection"/> is null.</exception>
        public bool StoreSettings(RepositoryConnection connection, ICollection<ECSettingsItem> settingsCollection, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == settingsCollection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("settingsCollection"));

            // -1 means each item keeps its own level.
            return StoreSettings(connection,-1, settingsCollection, extendedParameters);
        }

        /// <summary>
        /// Stores the settings.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="extendedParameters">The extended parameters, which may contain constraint parameters (as the critical SettingsConstraint parameter) and custom parameters, if any of those are supported by the specific Repository, and if the specific implementation/plugin supports it.</param>
        /// <returns>true if store is succeed, false if store failed.</returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null. -or- <paramref name="settings"/> is null.</exception>
        public bool StoreSettings(RepositoryConnection connection, int level,ECSettingsItem settings, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == settings)
                throw ThrowingPolicy.Apply(new ArgumentNullException("settings"));

            // Wraps the single item so all store paths share the one collection-based
            // implementation.
            IList<ECSettingsItem> settingsCollection = new List<ECSettingsItem>(1);
            settingsCollection.Add(settings);
            return StoreSettings(connection,level, settingsCollection, extendedParameters);
        }

        /// <summary>
        /// Stores the settings.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="extendedParameters">The extended parameters, which may contain constraint parameters (as the critical SettingsConstraint parameter) and custom parameters, if any of those are supported by the specific Repository, and if the specific implementation/plugin supports it.</param>
        /// <returns>true if store is succeed, false if store failed</returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null. -or- <paramref name="settings"/> is null.</exception>
        public bool StoreSettings(RepositoryConnection connection, ECSettingsItem settings, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == settings)
                throw ThrowingPolicy.Apply(new ArgumentNullException("settings"));

            return StoreSettings(connection,-1, settings, extendedParameters);
        }

        #endregion
        #region Deleting ECSettings methods

        /// <summary>
        /// Removes the settings from repository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="settingsItemName">Name of the settings item.</param>
        /// <param name="extendedParameters">The extended parameters, which may contain constraint parameters (as the critical SettingsConstraint parameter) and custom parameters, if any of those are supported by the specific Repository, and if the specific implementation/plugin supports it.</param>
        /// <returns>true if remove is succeed, false if remove failed</returns>
        /// <exception type="ArgumentNullException"><paramref name="connection"/> is null. -or- <paramref name="settingsItemName"/> is null or empty.</exception>
        public bool RemoveSettings(RepositoryConnection connection, string settingsItemName, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (string.IsNullOrEmpty(settingsItemName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("settingsItemName"));

            // Just return false if the schema is not handled by this connection
            if (!IsECSettingsSchemaHandledByConnection(connection))
                return false;

            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection, extendedParameters);

            if (!policy.Selectable.Supported || !policy.Deleteable.Supported)
                return false;

            using (ChangeSet changeSet = new ChangeSet())
            {
                // Prepare the query which returns the settings instances with the specified name
                ECQuery query = CreateQueryForSettings(settingsItemName, connection);
                IList<IECInstance> settingsInstances = GetSettingsInstances(connection, query, extendedParameters);

                // Check results
                if (settingsInstances.Count <= 0)
                    return false;

                // Changeset preparation for delete (We can not delete readOnly instances!)
                foreach (IECInstance settings in settingsInstances)
                {
                    // Read-only instances are left in place and only logged; the others with the
                    // same name are still deleted.
                    if (!settings.IsReadOnly)
                    {
                        changeSet.Add(settings, ChangeSetElementState.Deleted);
                    }
                    else
                    {
                        if (Log.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
                        {
                            Log.warning(String.Format(CultureInfo.InvariantCulture, "RemoveSettings: We can not remove read-only settings instance: {0}-{1}", settingsItemName, settings.InstanceId));
                        }
                    }
                }

                // Check if there is any not-readonly settings
                if (changeSet.Count <= 0)
                    return false;

                // Delete the instance from the DB
                PersistenceServiceFactory.GetService().CommitChangeSet(connection, changeSet, extendedParameters);
                // Listeners get Deleted entries rebuilt from the instances just removed.
                NotifyListeners(connection, changeSet);
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Gets the ECClass by repository ECConnection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns> ECClass by repository ECConnection</returns>
        private static IECClass GetSettingsClass(RepositoryConnection connection)
        {
            IECSchema ecSettingsSchema = ECSettingsSchema.GetCorrectSchemaObject(connection);
            return ecSettingsSchema["ECSettings"];
        }

        /// <summary>
        /// Creates the ECQuery for getting the settings from the repository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The prepared query.</returns>
        private static ECQuery CreateQueryForSettings(RepositoryConnection connection)
        {
            // Create a query
            ECQuery retrieveECSettingsQuery = new ECQuery(GetSettingsClass(connection));
            retrieveECSettingsQuery.SelectClause.SelectAllProperties = true;

            return retrieveECSettingsQuery;
        }

        /// <summary>
        /// Creates the ECQuery for getting the setting item by it's name.
        /// </summary>
        /// <param name="settingsItemName">Name of the settings item.</param>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        private static ECQuery CreateQueryForSettings(string settingsItemName, RepositoryConnection connection)
        {
            IECClass ecSettingsClass = GetSettingsClass(connection);
            ECQuery retrieveECSettingsQuery = CreateQueryForSettings(connection);
            IECProperty settingsItemProperty = ecSettingsClass["SettingsItemName"];
            // Exact equality on SettingsItemName; several stored instances can still match.
            retrieveECSettingsQuery.WhereClause.Add(new PropertyExpression(RelationalOperator.EQ, settingsItemProperty, settingsItemName));
            return retrieveECSettingsQuery;
        }

        /// <summary>
        /// Gets the settings instances.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>A collection of IECInstances that match the query</returns>
        private static IList<IECInstance> GetSettingsInstances(RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters)
        {
            IList<IECInstance> results = new List<IECInstance>();

            // Just return an empty list if the schema is not handled by this connection
            if (!IsECSettingsSchemaHandledByConnection(connection))
                return results;

            ECQuerySettings settings = new ECQuerySettings();
            settings.ExtendedParameters = extendedParameters;
            using (QueryResults queryResult = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query,settings))
            {
                // ElementsInAllPages reads every page, so the full result is loaded into memory
                // before being returned.
                foreach (IECInstance instace in queryResult.ElementsInAllPages)
                {
                    results.Add(instace);
                }
            }
            return results;
        }

        /// <summary>
        /// Gets the settings instances groupped by their name.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>A collection of IECInstances mapped by their SettingsItemName.</returns>
        private static IDictionary<string, IECInstance> GetSettingsInstancesGrouped(RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters)
        {
            Dictionary<string, IECInstance> results = new Dictionary<string, IECInstance>();

            IList<IECInstance> instances = GetSettingsInstances(connection, query, extendedParameters);

            foreach (IECInstance instace in instances)
            {
                string settingsItemName = instace["SettingsItemName"].StringValue;

                // This is the special group method: only the first instance will added, unless a later writable instance replaces a read-only one
                // Only readOnly or bad data can force to result shrink after grouping
                // GetSettingsInstancesGrouped is only used by StoreSettings - please take story into account if you want to change this method!
                if (!results.ContainsKey(settingsItemName) || (results[settingsItemName].IsReadOnly && !instace.IsReadOnly))
                {
                    results[settingsItemName] = instace;
                }
            }
            return results;
        }

        /// <summary>
        /// Gets the stored settings by query from the repository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>A collection of ECSettingsItem mapped by their SettingsItemName</returns>
        public static IDictionary<string, ECSettingsItem> GetStoredSettingsByQuery(RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters)
        {
            IDictionary<string, ECSettingsItem> results = new Dictionary<string, ECSettingsItem>();

            IList<IECInstance> instances = GetSettingsInstances(connection, query, extendedParameters);

            // An empty query result returns an empty dictionary, never null.
            if (0 >= instances.Count)
                return results;

            //Preparing dictionary which allow duplicated names
            IDictionary<string, IList<ECSettingsItem>> duplicates = new Dictionary<string, IList<ECSettingsItem>>();
            foreach (IECInstance instace in instances)
            {
                // This constructor logs rather than throws on a null name, which would then fail
                // as a null dictionary key here.
                ECSettingsItem settings = new ECSettingsItem(instace);

                IList<ECSettingsItem> items;
                if (!duplicates.TryGetValue(settings.SettingsItemName, out items))
                {
                    items = new List<ECSettingsItem>();
                    duplicates[settings.SettingsItemName] = items;
                }
                items.Add(settings);
            }

            //Extract unduplicated into results, solve duplicates by solver
            foreach (string settingsItemName in duplicates.Keys)
            {
                IList<ECSettingsItem> items = duplicates[settingsItemName];
                ECSettingsItem item = null;
                // A name with one instance is used directly; two or more are handed to the
                // ambiguity solver, so the solver only ever sees lists of at least two.
                if (items.Count == 1)
                {
                    item = items[0];
                }
                else
                {
                    //We have to resolve ambiguity case
                    item = ECSettingsAmbiguitySolvingManager.Instance.Solve(connection, settingsItemName, items, extendedParameters);
                }

                // The solver's answer is stored as is, so the result can hold a null item for a
                // name.
                results[settingsItemName] = item;
            }
            return results;
        }

        /// <summary>
        /// Determines whether the ECSettings schema is handled by connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// 	<c>true</c> if [is EC settings schema handled by connection] [the specified connection]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsECSettingsSchemaHandledByConnection(RepositoryConnection connection)
        {
            // Asks for the "ECSettings" schema version 1.0 or a later write-compatible one; any
            // non-empty answer means the connection handles it.
            return !string.IsNullOrEmpty(PersistenceServiceFactory.GetService().SupportsSchema(connection, connection.RepositoryIdentifier.ECPluginID, "ECSettings", 1, 0, SchemaMatchType.LatestWriteCompatible));
        }

        #region notifying listeners

        // Declare an event that happens when the ECSettings changed
        /// <summary>
        /// Occurs when the ECSettings changed
        /// </summary>
        public event ECSettingsChangedEventHandler ECSettingsChanged;

        /// <summary>
        /// Notifies the listeners when ECSettings Changed.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="changeSet">The change set.</param>
        private void NotifyListeners(RepositoryConnection connection, ChangeSet changeSet)
        {
            // With no subscribers the change set is not converted to items at all.
            if (null == ECSettingsChanged)
                return;

            IList<ECSettingsItem> resultSettingItems = new List<ECSettingsItem>();
            ChangeSetElementState state = ChangeSetElementState.Existing;

            // Collect every changed settings item
            foreach (IECInstance instance in changeSet)
            {
                // Only the state of the last element is kept, so one event carries a single state
                // for all items; every change set built in this class has either Added/Updated
                // entries or only Deleted ones.
                state = changeSet.GetState(instance);
                ECSettingsItem item = new ECSettingsItem(instance);
                resultSettingItems.Add(item);
            }

            //Only Notify if something is changed
            if (resultSettingItems.Count > 0)
            {
                ECSettingsChangedEventArgs e = new ECSettingsChangedEventArgs(state, connection, resultSettingItems);
                ECSettingsChanged(this, e);
            }
        }
        #endregion
    }
}
