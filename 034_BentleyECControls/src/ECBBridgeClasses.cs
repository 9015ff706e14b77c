/*
 * Supplies the browser's context-menu commands for deleting instances, setting selected classes as
 * the root filter and clearing that filter, and runs them against a repository connection.
 * ECBrowserCommandManagerExtension must be registered with the AUI command manager through
 * RegisterExtension. Once registered, it builds a command list for one item or a whole selection
 * and stores the selected items in each command's arguments under CommandSelectedItems.
 * ECBrowserCommandExecutor reads those items back by the same key and dispatches on the command
 * ID. Delete reloads the selected instances, commits one change set and raises a tree-node delete
 * event for each remaining item. Set-as-root writes a class filter string to the repository and
 * reads it back, while clear removes the filter settings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;              
using System.Linq;
using System.Globalization;

using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;

using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Collections;
using Bentley.EC.Controls.ECBSettings;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Class that implements the IAUICommandExecutorExtension
    /// </summary>
    internal class ECBrowserCommandExecutor : IAUICommandExecutorExtension
    {
        /// <summary>
        /// Returns true only when the chosen command reports success. Null arguments, a missing or
        /// null item list, an unknown command ID or any exception all give false. Exceptions thrown
        /// by a command are logged with their stack trace and shown in a localized error box
        /// instead of reaching the caller.
        /// </summary>
        public bool ExecuteCommand(RepositoryConnection connection, string commandID, Bentley.Collections.IExtendedParameters parameters)
        {
            if (connection == null || parameters == null)
                return false;

            IList<AUIDisplayItem> selectedItems;
            // The list is placed here by ECBrowserCommandManagerExtension when it builds each menu
            // item, so both classes must use the same CommandSelectedItems key.
            if (!parameters.TryGetValueAs<IList<AUIDisplayItem>>(ECBrowserCommandManagerExtension.CommandSelectedItems, out selectedItems) ||
                 null == selectedItems)
                return false;

            // Each case catches every exception type. After a caught failure, break leads to the
            // final false, so the AUI caller only ever sees a boolean.
            switch (commandID)
            {
                case ECBrowserCommandManagerExtension.DeleteCommand:
                    try
                    {
                        return ExecuteDelete(connection, selectedItems); 
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.error(String.Format(CultureInfo.InvariantCulture, "ECBrowser: error deleting items {0}\n\n{1}", e.Message, e.StackTrace));
                        RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuDeleteError, e.Message),
                                                        LocalizedStrings.ErrorBoxTitle,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
                    }
                    break;
                case ECBrowserCommandManagerExtension.SetAsRootCommand:
                    try
                    {
                        return ExecuteSetAsRootCommand(connection, selectedItems);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.error(String.Format(CultureInfo.InvariantCulture, "ECBrowser: error occurred while setting root filter: {0}\n\n{1}", e.Message, e.StackTrace));                        
                        RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.SetAsRootMenuError, e.Message),
                                                        LocalizedStrings.ErrorBoxTitle,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
                    }
                    break;
                case ECBrowserCommandManagerExtension.ClearRootFilterCommand:
                    try
                    {
                        return ExecuteClearRootFilterCommand(connection);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.error(String.Format(CultureInfo.InvariantCulture, "ECBrowser: error occurred while clearing root filter: {0}\n\n{1}", e.Message, e.StackTrace));
                        RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.ClearRootFilterMenuError, e.Message),
                                                        LocalizedStrings.ErrorBoxTitle,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
                    }
                    break;
            }

            return false;
        }

        #region SetAsRoot

        /// <summary>
        /// Builds a top-level filter that keeps only the selected classes. Each selected class is
        /// listed under its schema's plain name, and every other schema of the connection gets the
        /// single entry "none". Example: classes A and B from a schema whose full name parses to S,
        /// on a connection with schemas S and T, give S -&gt; [A, B] and T -&gt; [none]. Returns
        /// false if the connection cannot insert, any item is not a class, or saving or rereading
        /// fails.
        /// </summary>
        private static bool ExecuteSetAsRootCommand(RepositoryConnection connection, IList<AUIDisplayItem> items)
        {
            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection);
            // Saving the filter writes to the repository, so connections without insert support
            // are refused before anything is built.
            if (!policy.Insertable.Supported)
                return false;

            IDictionary<string, IList<string>> classFilter = new Dictionary<string, IList<string>>();
            foreach (AUIDisplayItem item in items)
            {
                // A single non-class item aborts the whole command before anything is saved.
                if (!ECBrowserCommandManagerExtension.IsClass(item))
                    return false;

                string schemaName;
                int versionMajor;
                int versionMinor;
                // The key holds the versioned full schema name. It is split so the filter is keyed
                // by the bare name, which matches schema.Name below. Items whose name does not
                // parse are left out of the filter without any message.
                if (Bentley.ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, ((ECKey)item.Key).SchemaName))
                {
                    IList<string> classNames = null;
                    // Classes from the same schema share one list, and repeated class names are
                    // not removed.
                    if (!classFilter.TryGetValue(schemaName, out classNames))
                    {
                        classNames = new List<string>();
                        classFilter[schemaName] = classNames;
                    }
                    classNames.Add(((ECKey)item.Key).ClassName);
                }
            }

            IList<IECSchema> connectionSchemas = PersistenceServiceFactory.GetService().GetConnectionSchemas(connection);
            foreach (IECSchema schema in connectionSchemas)
            {
                // Only schemas not already keyed from the selection receive the "none" entry, so
                // the selected class lists are never replaced.
                if (!classFilter.ContainsKey(schema.Name))
                    classFilter.Add(schema.Name, new List<string>(new string[] { "none" }));
            }

            string filter = TopLevelItemFilterHelper.FormatTopLevelClassFilterString(classFilter);

            // The first save uses no explicit parameter id.
            if (!TopLevelItemFilterHelper.SaveTopLevelClassFilterToRepository(connection, filter))
                return false;

            string filterFromDb;
            int parameterId;
            // The stored value is read back together with its parameter id so the write can be
            // compared with what was intended.
            if (!TopLevelItemFilterHelper.ReadTopLevelClassFilterFromRepository(connection, out filterFromDb, out parameterId))
                return false;

            // If the stored text differs, the filter is saved again under parameterId + 1. For
            // example, a read id of 4 leads to a write with id 5, and a failure of this second
            // save gives false.
            if (filterFromDb != filter)
            {
                if (!TopLevelItemFilterHelper.SaveTopLevelClassFilterToRepository(connection, filter, parameterId + 1))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the top-level filter. It removes the TopLevelItemsFilter settings for the
        /// connection, then checks the copy stored in the repository. A failed read or an empty
        /// stored filter counts as success; otherwise an empty string is saved under parameterId +
        /// 1 and the result of that save is returned.
        /// </summary>
        private static bool ExecuteClearRootFilterCommand(RepositoryConnection connection)
        {
            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection);
            // This path requires delete support, whereas the set-as-root path checks insert
            // support.
            if (!policy.Deleteable.Supported)
                return false;

            // Settings are removed before the repository is read, so they stay removed even if the
            // later save fails.
            ECSettingsManager.Instance.RemoveSettings(connection, "TopLevelItemsFilter", null);

            string filterFromDb;
            int parameterId;
            if (!TopLevelItemFilterHelper.ReadTopLevelClassFilterFromRepository(connection, out filterFromDb, out parameterId))
                return true;

            // When no filter is stored there is nothing left to overwrite, so the command already
            // counts as done.
            if (String.IsNullOrEmpty(filterFromDb))
                return true;

            if (!TopLevelItemFilterHelper.SaveTopLevelClassFilterToRepository(connection, String.Empty, parameterId + 1))
                return false;

            return true;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes the selected instances in one change set. It builds a query for their classes
        /// and IDs, reloads the instances, and stops with a message if any one is read-only or not
        /// deletable. It then commits, and if the commit fails it runs the query again to count
        /// what survived. Finally a TreeNodeDeleteEvent is raised for each item still in items,
        /// which this method may shrink in place.
        /// </summary>
        private static bool ExecuteDelete(RepositoryConnection connection, ICollection<AUIDisplayItem> items)
        {
            if (null == items || null == connection)
                return false;

            // Null means the collection was empty or held a non-instance item; in the latter case
            // the helper has already shown a message.
            ECQuery query = FillQueryClassesAndIDs(connection, items);
            if (query == null)
                return false;

            // Only the instances themselves are needed to mark them deleted, so no property values
            // are requested.
            query.SelectClause.SelectAllProperties = false;
            ECQuerySettings settings = new ECQuerySettings();
            // Results are fetched in pages of 1000, and ElementsInAllPages walks through every
            // page.
            settings.PageSize = 1000;

            using (QueryResults queryResults = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, settings))
            {
                using (ChangeSet changeSet = new ChangeSet())
                {
                    // The check is all or nothing. One undeletable instance shows a single message
                    // and returns false before any commit, and the using blocks still dispose the
                    // change set and the results.
                    foreach (IECInstance instance in queryResults.ElementsInAllPages)
                    {
                        PersistenceServicePolicy instancePolicy = PersistenceServiceFactory.GetService().GetInstancePolicy(connection, instance);
                        if (instancePolicy.Deleteable.Supported && !instance.IsReadOnly)
                            changeSet.Add(instance, ChangeSetElementState.Deleted);
                        else
                        {
                            RightToLeftAwareMessageBox.Show(LocalizedStrings.DeleteMenuInstancesReadOnly,
                                                            LocalizedStrings.ErrorBoxTitle,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Error);
                            return false;
                        }
                    }

                    try
                    {
                        // Only ApplicationException is handled here; other exception types
                        // propagate to the catch in ExecuteCommand.
                        PersistenceServiceFactory.GetService().CommitChangeSet(connection, changeSet);
                    }
                    catch (ApplicationException ex)
                    {
                        Logger.Instance.error(String.Format(CultureInfo.InvariantCulture, "ECBrowser: error deleting items {0}n\n{1}", ex.Message, ex.StackTrace));
                        // The same query and settings are run again after the failed commit to see
                        // which selected instances still exist.
                        using (QueryResults undeletedItems = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, settings))
                        {
                            // Three outcomes are told apart by the counts. If at least as many
                            // instances remain as were found, and some remain, none were deleted.
                            // If none remain, all were deleted; otherwise some were. Example: 10
                            // found and 4 remaining gives the some-deleted message with 4 and 10.
                            // Only the none-deleted case returns false; the other two continue so
                            // delete events are raised.
                            if (undeletedItems.Count >= queryResults.Count && undeletedItems.Count != 0)
                            {
                                RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuNoneDeleted, ex.Message),
                                                                LocalizedStrings.ErrorBoxTitle,
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Error);
                                return false;
                            }
                            else if (undeletedItems.Count == 0 && queryResults.Count != 0)
                            {
                                RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuAllDeleted, ex.Message),
                                                                LocalizedStrings.ErrorBoxTitle,
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Error);
                            }
                            else if (undeletedItems.Count < queryResults.Count && undeletedItems.Count != 0)
                            {
                                RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuSomeDeleted,
                                                                              ex.Message, undeletedItems.Count, queryResults.Count),
                                                                LocalizedStrings.ErrorBoxTitle,
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Error);

                                // Items whose instances survived are dropped from the collection,
                                // so no delete event is raised for them.
                                foreach (IECInstance instanceToRemove in undeletedItems.ElementsInAllPages)
                                    RemoveItemByInstance(items, instanceToRemove);
                            }
                        }
                    }
                }
            }

            // One event is raised per item left in the collection; after a clean commit this is
            // every selected item.
            foreach (AUIDisplayItem item in items)
            {
                TreeNodeDeleteEvent ecEvent = new TreeNodeDeleteEvent(item, connection);
                ecEvent.Trigger(false);
            }
            return true;
        }

        /// <summary>
        /// Removes every item whose key carries the same instance ID as the given instance.
        /// Matching uses the ID alone, so items of different classes that share an ID are all
        /// removed. The loop walks over a copy because changing a collection while enumerating it
        /// would invalidate the enumerator.
        /// </summary>
        private static void RemoveItemByInstance(ICollection<AUIDisplayItem> items, IECInstance instance)
        {
            if (null == items || null == instance)
                return;

            foreach (AUIDisplayItem item in new List<AUIDisplayItem>(items))
            {
                // The cast assumes each item's key is an ECKey; any other key type throws here.
                ECKey key = (ECKey)item.Key;
                if (key.InstanceId == instance.InstanceId)
                    items.Remove(item);
            }
        }

        /// <summary>
        /// Builds one query that selects the given instances. Each distinct class becomes a search
        /// class, and all distinct instance IDs go into a single ID expression in the where clause.
        /// Returns null for a null or empty collection, or after showing a message that names the
        /// first non-instance item.
        /// </summary>
        internal static ECQuery FillQueryClassesAndIDs(RepositoryConnection connection, ICollection<AUIDisplayItem> items)
        {
            if (null == items || 0 >= items.Count)
                return null;

            List<string> instanceIDs = new List<string>();
            // Cache of schemas already located during this call, consulted before asking the
            // persistence service again.
            IDictionary<string, IECSchema> schemas = new Dictionary<string, IECSchema>();
            IECSchema ecSchema;
            ECQuery query = new ECQuery();
            query.SelectClause.SelectAllProperties = false;
            foreach (AUIDisplayItem item in items)
            {
                if (!ECBrowserCommandManagerExtension.IsInstance(item))
                {
                    RightToLeftAwareMessageBox.Show(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.DeleteMenuNotInstances, item.Label),
                                                    LocalizedStrings.ErrorBoxTitle);

                    return null;
                }

                string schemaName = ((ECKey)item.Key).SchemaName;
                if (!schemas.TryGetValue(schemaName, out ecSchema))
                {
                    ecSchema = PersistenceServiceFactory.GetService().LocateSchema(connection, schemaName);
                    schemas.Add(ecSchema.FullName, ecSchema);
                }

                // The class is looked up by name within the item's schema.
                IECClass ecClass = ecSchema[((ECKey)item.Key).ClassName];
                if (!IsClassInEnum(ecClass, query.Classes))
                    query.SearchClasses.Add(new SearchClass(ecClass));

                // Repeated IDs are skipped, so two items for the same instance add only one ID.
                if (!instanceIDs.Contains(((ECKey)item.Key).InstanceId))
                    instanceIDs.Add(((ECKey)item.Key).InstanceId);
            }

            // The ID expression is added once, after the loop, so it applies to the query as a
            // whole rather than to any single search class.
            ECInstanceIdExpression idExpression = new ECInstanceIdExpression(instanceIDs.ToArray());
            query.WhereClause.Add(idExpression);
            return query;
        }      

        /// <summary>
        /// Membership is tested by object reference, not by name, so it only matches class objects
        /// that are the very same instance.
        /// </summary>
        private static bool IsClassInEnum(IECClass ecClass, IEnumerable<IECClass> classes)
        {
            foreach (IECClass item in classes)
            {
                if (ReferenceEquals(item, ecClass))
                    return true;
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Class that implements an IAUICommandManagerExtension
    /// </summary>
    public class ECBrowserCommandManagerExtension : IAUICommandManagerExtension, IAUIMultiItemCommandManagerExtension, IDisposable
    {
        /// <summary>
        /// When the context holds a non-null value under this key, the tree is search-based and no
        /// root filter command is offered.
        /// </summary>
        private const string SearchBasedTreeIdentificator = "ConfigurableNavigationProviderQuery";
        internal const string ECB_MENU = "ECBMenu";
        public const string DeleteCommand = "ECBDeleteCommand";
        public const string SetAsRootCommand = "SetAsRootCommand";
        public const string ClearRootFilterCommand = "ClearRootFilterCommand";

        /// <summary>
        /// Each built command carries its selected items under this key, and
        /// ECBrowserCommandExecutor reads them back with it.
        /// </summary>
        public const string CommandSelectedItems = "ECBCommandSelectedItems";

        /// <summary>
        /// Display item types for search roots and for the placeholders shown when a search finds
        /// nothing or too much. Items of these types, or items below them, get no root filter
        /// command.
        /// </summary>
        private const string ECBrowserSearchRootNodeType = "ECBrowserSearchRoot_Item";
        private const string ECBrowserNoSearchResultsNodeType = "ECBrowserNoSearchResults_Item";
        private const string ECBrowserTooManyResultsNodeType = "ECBrowserTooManyResultsItem";

        /// <summary>
        /// Set once disposal has run, so later Dispose calls do not unregister again.
        /// </summary>
        bool m_disposed;

        /// <summary>
        /// Gets the context menu commands for a single display item.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="displayItem">The item the menu is generated for</param>
        /// <param name="context">Context parameters of the request</param>
        public virtual AUICommandItemList GetCommandItems(ECSession session, AUIDisplayItem displayItem, Bentley.Collections.IExtendedParameters context)
        {
            // Returns null unless the context carries the browser ID key, so the menu is only
            // produced inside the EC browser. The single item is wrapped in a list and handled
            // like a selection of one.
            if (null == session || null == displayItem)
                return null;

            try
            {
                if (null == context)
                    return null;

                if (!context.ContainsKey(ECBrowser.ECBrowserId))
                    return null;

                List<AUIDisplayItem> list = new List<AUIDisplayItem>();
                list.Add(displayItem);
                return GetCommandItemsForSelection(list, context);
            }
            catch (ApplicationException ex)
            {
                // Only ApplicationException is caught and logged; the method then returns null and
                // no menu is added.
                Logger.Instance.error(String.Format(CultureInfo.InvariantCulture, "ECBrowser: Error in delete menu {0}\n\n{1}", ex.Message, ex.StackTrace));
            }
            return null;
        }

        /// <summary>
        /// Gets the context menu commands for the items selected in a selection control.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="selectionControl">The control holding the selected items</param>
        /// <param name="context">Context parameters of the request</param>
        public virtual AUICommandItemList GetCommandItems(ECSession session, IAUISelectionControl selectionControl, Bentley.Collections.IExtendedParameters context)
        {
            // Empty selections get no menu.
            if (null == session || null == selectionControl || 0 >= selectionControl.SelectedDisplayItemsCount)
                return null;

            try
            {
                if (null == context || 0 >= selectionControl.SelectedDisplayItemsCount)
                    return null;

                if (!context.ContainsKey(ECBrowser.ECBrowserId))
                    return null;

                // The selection's own collection is passed on, so the built commands refer to that
                // same collection.
                return GetCommandItemsForSelection(selectionControl.SelectedDisplayItems, context);               
            }
            catch (ApplicationException ex)
            {
                Logger.Instance.error(String.Format(CultureInfo.InvariantCulture, "ECBrowser: Error in delete menu {0}\n\n{1}", ex.Message, ex.StackTrace));
            }
            return null;
        }

        /// <summary>
        /// Convenience function to unregister this extension from the AUICommandManager
        /// </summary>
        public void UnregisterAllExtensions()
        {
            // Both interface registrations are removed, so neither single-item nor multi-item menu
            // requests reach this object afterwards.
            AUICommandManager manager = AUICommandManager.GetInstance();
            manager.UnregisterExtension(this as IAUICommandManagerExtension);
            manager.UnregisterExtension(this as IAUIMultiItemCommandManagerExtension);
        }

        /// <summary>
        /// Convenience method to register this extension with the AUICommandManager
        /// </summary>
        public void RegisterExtension()
        {
            // Registers under both interfaces so the manager can ask for single-item and
            // multi-item menus; UnregisterAllExtensions undoes both.
            AUICommandManager manager = AUICommandManager.GetInstance();
            manager.RegisterExtension(this as IAUICommandManagerExtension);
            manager.RegisterExtension(this as IAUIMultiItemCommandManagerExtension);
        }

        #region Helper Functions

        /// <summary>
        /// Flag controlling whether the Delete command is shown.
        /// </summary>
        bool m_showDeleteCommand = true;
        /// <summary>
        /// When false, GetCommandItemsForSelection leaves the Delete command out entirely.
        /// </summary>
        public bool ShowDeleteCommand
        {
            get
            {
                return m_showDeleteCommand;
            }
            set
            {
                m_showDeleteCommand = value;
            }
        }

        /// <summary>
        /// Flag controlling whether the SetAsRoot command is shown.
        /// </summary>
        bool m_showSetAsRootCommand = true;
        /// <summary>
        /// When false, neither SetAsRoot nor ClearRootFilter is offered.
        /// </summary>
        public bool ShowSetAsRootCommand
        {
            get
            {
                return m_showSetAsRootCommand;
            }  
            set
            {
                m_showSetAsRootCommand = value;
            }
        }

        /// <summary>
        /// Function for creating the Delete command of the context menu.
        /// </summary>
        /// <param name="selectedItems">A read only collection of selected display items.</param>
        private static AUICommandItem GetDeleteCommandItem(IEnumerable<AUIDisplayItem> selectedItems)
        {
            // Any non-instance item hides the command completely. Instances that are not deletable
            // only clear the enable flag, so Delete is still listed but disabled.
            bool enableCommand = true;
            foreach (AUIDisplayItem item in selectedItems)
            {
                if (!IsInstance(item))
                    return null;

                if (!IsItemDeleteAble(item))
                    enableCommand = false;
            }

            AUICommandItem deleteCommandItem = new AUICommandItem(DeleteCommand, GetParametersWithImage(ECB_MENU, Resource.Delete), LocalizedStrings.DeleteMenuCommandLabel, LocalizedStrings.DeleteMenuCommandLabel, ECB_MENU, false, enableCommand, true);
            // The executor later reads this same collection back by key.
            deleteCommandItem.CommandArgs[CommandSelectedItems] = selectedItems;
            return deleteCommandItem;
        }

        /// <summary>
        /// Function for creating the SetAsRoot or ClearRootFilter command of the context menu.
        /// </summary>
        /// <param name="selectedItems">The selected display items.</param>
        /// <param name="extendedParameters">Context parameters of the request.</param>
        private static AUICommandItem GetSetAsRootCommandItem(IEnumerable<AUIDisplayItem> selectedItems, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            // Search-based trees never get root filter commands.
            if (null != extendedParameters && extendedParameters.ContainsKey(SearchBasedTreeIdentificator) && (null != extendedParameters[SearchBasedTreeIdentificator]))
                return null;

            foreach (AUIDisplayItem item in selectedItems)
            {
                // IsSearchOrResultsNode also checks the item's parents, so items inside search
                // results are excluded as well.
                if (IsSearchOrResultsNode(item))
                    return null;
            }

            // The connection is taken from the first entry of the context's connection filter.
            RepositoryConnection connection = GetConnectionFromConnectionFilter(extendedParameters);
            if (null == connection)
                return null;

            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(connection);
            if (!policy.Insertable.Supported)
                return null;

            // Which command appears depends on the stored settings. If a top-level filter already
            // exists, Clear is offered for any selection; otherwise SetAsRoot is offered only when
            // every selected item is a class.
            bool filterExists = false; 
            IDictionary<string, IDictionary<string, string>> settings;
            if (ECBrowserSettings.TryGetSettings(extendedParameters, out settings))
            {
                IDictionary<string, string> topLevelSettings = null;
                if (settings.TryGetValue("TopLevelItemsFilter", out topLevelSettings))
                {
                    filterExists = null != TopLevelItemFilterHelper.GetTopLevelClassFilterFromSettings(topLevelSettings);
                }
            }

            if (!filterExists)
            {
                foreach (AUIDisplayItem item in selectedItems)
                {
                    // One non-class item hides SetAsRoot.
                    if (!IsClass(item))
                        return null;
                }

                AUICommandItem setAsRootCommand = new AUICommandItem(SetAsRootCommand, GetParametersWithImage(ECB_MENU, Resource.RootFilter), LocalizedStrings.SetAsRootCommandLabel, LocalizedStrings.SetAsRootCommandLabel, ECB_MENU, false, true, true);
                setAsRootCommand.CommandArgs[CommandSelectedItems] = selectedItems;
                return setAsRootCommand;
            }

            AUICommandItem clearRootFilterCommand = new AUICommandItem(ClearRootFilterCommand, GetParametersWithImage(ECB_MENU, Resource.RootFilter), LocalizedStrings.ClearRootFilterCommandLabel, LocalizedStrings.ClearRootFilterCommandLabel, ECB_MENU, false, true, true);
            // The items are attached even here because ExecuteCommand returns false when the list
            // is missing, although clearing does not use them.
            clearRootFilterCommand.CommandArgs[CommandSelectedItems] = selectedItems;
            return clearRootFilterCommand;
        }

        /// <summary>
        /// Returns the first connection in the filter's criteria, or null when there is no context,
        /// no filter or no criteria.
        /// </summary>
        private static RepositoryConnection GetConnectionFromConnectionFilter(Bentley.Collections.IExtendedParameters extendedParameters)
        {
            if (null == extendedParameters)
                return null;

            RepositoryConnection connection = null;
            RepositoryConnectionFilter filter;
            RepositoryConnectionFilter.TryGetFrom(extendedParameters, out filter);
            if (null == filter)
                return null;

            ICollection<RepositoryConnection> connectionCriteria = filter.Criteria;
            {
                foreach (RepositoryConnection criteriaConnection in connectionCriteria)
                {
                    connection = criteriaConnection;
                    break;
                }
            }

            return connection;
        }

        /// <summary>
        /// Functin for generating context menu
        /// </summary>
        /// <param name="displayItems">AUIDisplayItems that the menu is being generated for</param>
        /// <param name="extendedParameters">Context parameters of the request</param>
        /// <returns>AUICommandItemList containing commands to execute on the current items</returns>
        private AUICommandItemList GetCommandItemsForSelection(IEnumerable<AUIDisplayItem> displayItems, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            if (null == displayItems)
                throw new ArgumentNullException("displayItems");

            // The menu lists SetAsRoot or ClearRootFilter before Delete. It may come back empty
            // when neither command applies.
            AUICommandItemList contextCommands = new AUICommandItemList(ECB_MENU, LocalizedStrings.ECBMenuLabel);

            if (ShowSetAsRootCommand)
            {
                AUICommandItem setAsRootCommand = GetSetAsRootCommandItem(displayItems, extendedParameters);
                if (null != setAsRootCommand)
                    contextCommands.Add(setAsRootCommand);
            }

            if (ShowDeleteCommand)
            {
                AUICommandItem deleteCommandItem = GetDeleteCommandItem(displayItems);
                if (null != deleteCommandItem)
                    contextCommands.Add(deleteCommandItem);
            }

            return contextCommands;
        }

        private static Bentley.Collections.IExtendedParameters GetParametersWithImage(string imageId, Icon menuIcon)
        {
            Bentley.Collections.IExtendedParameters extendedParameters = Bentley.Collections.ExtendedParameters.Create();
            // The icon is rescaled to 16 by 16 and stored as a bitmap under the given key, which
            // callers pass as ECB_MENU.
            Icon commandIcon = new Icon(menuIcon, 16, 16);
            extendedParameters.Add(imageId, commandIcon.ToBitmap());
            return extendedParameters;
        }

        /// <summary>
        /// An item counts as an instance only when its extended data carries the standard display
        /// item type "ECInstance_Item". Null or untyped items do not count.
        /// </summary>
        internal static bool IsInstance(AUIDisplayItem displayItem)
        {
            if (null == displayItem)
                return false;

            string itemType;
            if (StandardDisplayItemType.TryGetFrom(displayItem.ExtendedData, out itemType) &&
                "ECInstance_Item" == itemType)
                return true;

            return false;
        }

        /// <summary>
        /// Same test as IsInstance, but for the "ECClass_Item" type.
        /// </summary>
        internal static bool IsClass(AUIDisplayItem displayItem)
        {
            if (null == displayItem)
                return false;

            string itemType;
            if (StandardDisplayItemType.TryGetFrom(displayItem.ExtendedData, out itemType) &&
                "ECClass_Item" == itemType)
                return true;

            return false;
        }

        /// <summary>
        /// Checks the item's type against the three search node types, then repeats the check on
        /// its parent from NavigationHelper, so a match anywhere up the chain gives true. A null
        /// item gives false.
        /// </summary>
        internal static bool IsSearchOrResultsNode(AUIDisplayItem displayItem)
        {
            if (null == displayItem)
                return false;

            string itemType;
            if (StandardDisplayItemType.TryGetFrom(displayItem.ExtendedData, out itemType))
            {
                if (ECBrowserCommandManagerExtension.ECBrowserSearchRootNodeType == itemType ||
                    ECBrowserCommandManagerExtension.ECBrowserNoSearchResultsNodeType == itemType ||
                    ECBrowserCommandManagerExtension.ECBrowserTooManyResultsNodeType == itemType)
                    return true;
            }

            AUIDisplayItem parent = NavigationHelper.GetParentNode(displayItem);

            if (null != displayItem)
                return IsSearchOrResultsNode(parent);

            return false;
        }

        /// <summary>
        /// Determines whether the item can be deleted or not and returns the result.
        /// </summary>
        /// <param name="displayItem">The item to evaluate</param>
        /// <returns>True, if the item can be deleted; otherwise, returns false.</returns>
        public static bool IsItemDeleteAble(AUIDisplayItem displayItem)
        {
            // An item is deletable only when instance attributes are found and are not read-only;
            // missing attributes count as not deletable. The item must not be null, because its
            // ExtendedData is read directly.
            InstanceAttributesAccessor attributes;
            if (InstanceAttributesAccessor.TryGetFrom(displayItem.ExtendedData, out attributes) &&
                attributes != null &&
                !attributes.IsReadOnly)
                return true;

            return false;
        }

        #endregion

        /// <summary>
        /// Runs the shared dispose logic with disposing set to true and removes this object from
        /// the finalization queue.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            // Repeated calls return here, so the manager is asked to unregister at most once.
            if (m_disposed)
                return;

            // Unregistering calls into the shared command manager, so it only happens when
            // disposing is true.
            if (disposing)
            {
                UnregisterAllExtensions();
            }

            m_disposed = true;
        }
    }
}
