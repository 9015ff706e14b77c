/*
 * Runs tree commands chosen by a command ID string: creating, editing, updating and deleting
 * ad-hoc search nodes, locating a selected item in the navigation tree, and focusing or unfocusing
 * a node. The handlers never change the tree directly; they build tree events (insert, update,
 * select, delete, edit-search) and trigger them. State is shared through the IExtendedParameters
 * passed in. "Adhoc_ECQuery" carries query lists, "DisplayItemsKey" the selected display items,
 * and "ConfigurableFocusNode" a FocusedNodeData whose FocusedNode is the node shown in bold.
 * Locate walks the tree recursively from the connection's node, setting a flag in the parameters
 * for the walk and removing it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.EC.Controls;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ConfigurableECPlugin
    {
    /// <summary>
    /// Offers implementation for the <see cref=" IAUICommandExecutorExtension "/> interface, to execute initiated commands from the user interface
    /// </summary>
    [ECExtension]
    public class CommandExecutor : IAUICommandExecutorExtension
        {
        /// <summary>
        /// Looks up the navigation node of the connection and starts the recursive search from it.
        /// The search result is not passed on, so this returns true whether or not a matching
        /// instance was found.
        /// </summary>
        private static bool LocateCommand (RepositoryConnection connection, AUIDisplayItem selectedDisplayItem, IExtendedParameters treeExtendedParameters)
            {
            NavigationService navigator = NavigationServiceFactory.GetService();
            NavNode parentNode = navigator.GetRepositoryConnectionNode (connection);
            LocateCommandHelper (connection, selectedDisplayItem, parentNode, treeExtendedParameters);
            return true;
            }

        /// <summary>
        /// Depth-first search below rootNode for the instance whose key matches the selected item.
        /// It descends only into schema nodes of the selected item's schema and into class nodes
        /// that match its class (or, in hierarchical display, classes it Is). It selects the first
        /// matching instance node and returns true; otherwise it returns false.
        /// </summary>
        private static bool LocateCommandHelper (RepositoryConnection connection, AUIDisplayItem selectedDisplayItem, NavNode rootNode, IExtendedParameters treeExtendedParameters)
            {
            NavigationService navigator = NavigationServiceFactory.GetService();
            // Direct casts, so the selected item's key must be an ECKey or an InvalidCastException
            // is thrown before the try block.
            String needleSchemaName = ((ECKey)selectedDisplayItem.Key).SchemaName;
            String needleClassName = ((ECKey)selectedDisplayItem.Key).ClassName;
            try
                {
                // A missing parameter set is replaced so the flag below can be stored; the new
                // object is handed down to the recursive calls.
                if (null == treeExtendedParameters)
                    {
                    treeExtendedParameters = ExtendedParameters.Create();
                    }

                // Set on every entry, including recursive ones, and removed in the finally block,
                // so the caller's parameters come back without this key even when a call throws.
                treeExtendedParameters["GET_ROOT_NODES_SKIP_QUERY_NODES"] = true;
                using (PageableContainer<NavNode> rootChildNodes = navigator.GetChildren (connection, rootNode, 1024, treeExtendedParameters))
                    {
                    // pageIndex actually holds the page count, read once before the loop; each
                    // pass handles the current page and then advances with NextPage.
                    for (int pageIndex = rootChildNodes.PageCount, i = 0; i < pageIndex; i++)
                        {
                        foreach (NavNode node in rootChildNodes.ElementsInCurrentPage)
                            {
                            string itemType;
                            // Nodes without a display item type, or with an empty one, are
                            // ignored.
                            if (NamedValueAccessor<DisplayItemType, string>.TryGetFrom (node.ExtendedData, out itemType) && !String.IsNullOrEmpty (itemType))
                                {
                                switch (itemType)
                                    {
                                    case "ECSchema_Item":
                                        {
                                        // A schema node of another schema is skipped; a matching
                                        // one is searched recursively. The continue statements
                                        // here apply to the foreach, so scanning goes on with the
                                        // next sibling.
                                        if (((ECKey)node.Key).SchemaName != needleSchemaName || !LocateCommandHelper (connection, selectedDisplayItem, node, treeExtendedParameters))
                                            continue;
                                        return true;
                                        }

                                    case "ECClass_Item":
                                        // An exact schema and class match skips this block and
                                        // recurses directly. Any other class node is considered
                                        // only when classes are displayed hierarchically.
                                        if (((ECKey)node.Key).SchemaName != needleSchemaName || ((ECKey)node.Key).ClassName != needleClassName)
                                        {
                                        if (ConfigurableNavigationProvider.ClassDisplayOptions.Hierarchical != ConfigurableNavigationProvider.GetClassDisplayOptions(treeExtendedParameters))
                                            continue;

                                        // Both schemas are resolved by name, latest version,
                                        // through the connection's schema context; if either
                                        // cannot be found, the node is skipped.
                                        var schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
                                        IECSchema needleSchema = ECObjects.ECObjects.LocateSchema(needleSchemaName, SchemaMatchType.Latest, null, schemaContext);
                                        IECSchema schemaToCheck = ECObjects.ECObjects.LocateSchema(((ECKey)node.Key).SchemaName, SchemaMatchType.Latest, null, schemaContext);
                                        if (null == needleSchema || null == schemaToCheck)
                                            continue;

                                        IECClass needleClass = needleSchema.GetClass(needleClassName);
                                        IECClass classToCheck = schemaToCheck.GetClass(((ECKey)node.Key).ClassName);
                                        // Descends only when the selected class Is the node's
                                        // class. For example, with hierarchical display, a
                                        // selected instance of a derived class can be reached
                                        // under the node of its base class.
                                        if (null == needleClass || null == classToCheck || !(needleClass.Is (classToCheck)))
                                            continue;
                                        }

                                        // A false result means nothing matched below this class
                                        // node, so the search moves on to its siblings.
                                        if (LocateCommandHelper (connection, selectedDisplayItem, node, treeExtendedParameters))
                                            return true;
                                        continue;

                                    case "ECInstance_Item":
                                        {
                                        // On a key match, the node is selected in the tree and
                                        // true unwinds every level of the recursion, ending the
                                        // search.
                                        if (((ECKey)selectedDisplayItem.Key).Compare ((IECKey)node.Key))
                                            {
                                            TreeNodeSelectEvent selectEvent = new TreeNodeSelectEvent (connection, node);
                                            selectEvent.Trigger(false);
                                            return true;
                                            }
                                        continue;
                                        }
                                    }
                                }
                            }
                        rootChildNodes.NextPage();
                        }
                    }
                }
            finally
                {
                // Guarded removal; it clears the flag set at the start of this call.
                if (treeExtendedParameters.ContainsKey ("GET_ROOT_NODES_SKIP_QUERY_NODES"))
                    {
                    treeExtendedParameters.Remove ("GET_ROOT_NODES_SKIP_QUERY_NODES");
                    }
                }

            // Reached when no child on any page led to a matching instance.
            return false;
            }


        #region Implementation of IAUICommandExecutorExtension
        /// <summary>
        /// Executes a command
        /// </summary>
        /// <param name="connection">The related <see cref="RepositoryConnection"/></param>
        /// <param name="commandID">The command ID</param>
        /// <param name="parameters">The parameters for the command</param>
        /// <returns>Return true it the command was handled</returns>
        public bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters)
            {
            // Without a connection or parameters, no command is handled.
            if (null == connection || null == parameters)
                {
                return false;
                }

            // Both IDs create a new search node. Only CreateNewSearch may reuse queries already
            // supplied under "Adhoc_ECQuery".
            if ("NewSearch" == commandID || "CreateNewSearch" == commandID)
                {
                IList<ECQuery> queries = null;
                if ("CreateNewSearch" == commandID && parameters.ContainsKey("Adhoc_ECQuery"))
                    {
                    // The as-cast yields null for a value of another type, which falls through to
                    // the query dialog.
                    queries = parameters["Adhoc_ECQuery"] as IList<ECQuery>;
                    }

                if (null == queries)
                    {
                    // Prompt for a new ECQuery
                    using (QueryForm queryForm = new QueryForm(connection))
                        {
                        SetQueryFormProperties(connection, queryForm, parameters);
                        // Cancelling the dialog still reports the command as handled, but no node
                        // is created.
                        if (queryForm.ShowDialog() != DialogResult.OK)
                            {
                            return true;
                            }

                        queries = new List<ECQuery>();
                        queries.Add(queryForm.Query);
                        }
                    
                    if ("CreateNewSearch" == commandID)
                        {   
                        // For CreateNewSearch, the queries built by the dialog are written back so
                        // the caller can read them from the same parameters.
                        parameters["Adhoc_ECQuery"] = queries;
                        }
                    }
                
                // If no node can be built from the queries, the command reports not handled.
                NavNode searchNode = ConfigurableNavigationProvider.CreateAdhocQueryNavNode (queries);
                if (null != searchNode)
                    {
                    List<CustomAdhocQueryNodeData> customNodeData = null;
                    // A failed lookup leaves the default position in use.
                    if (!parameters.TryGetValueAs<List<CustomAdhocQueryNodeData>>("ConfigurableNavigationProviderCustomAdhocQuery", out customNodeData))
                        {
                        customNodeData = null;
                        }

                    // When custom ad-hoc query nodes are configured, the new search node goes
                    // beside the first one (the tree puts it before that node). Otherwise it is inserted at the default position.
                    if (customNodeData != null && customNodeData.Count > 0)
                        {
                        TreeNodeInsertEvent insertEvent = new TreeNodeInsertEvent (searchNode, customNodeData[0].Node, TreeNodeInsertLocation.AtRootLevelBeforeAnchor, connection);
                        insertEvent.Trigger(false);
                        }
                    else
                        {
                        TreeNodeInsertEvent insertEvent = new TreeNodeInsertEvent (searchNode, null, connection);
                        insertEvent.Trigger(false);
                        }
                        
                    // The new search node is selected once it is in the tree.
                    TreeNodeSelectEvent selectEvent = new TreeNodeSelectEvent (connection, searchNode);
                    selectEvent.Trigger(false);
                    return true;
                    }

                return false;
                }

            if ("EditSearch" == commandID)
                {
                return EditAddHocQueryCommand(connection, parameters);
                }

            // Replaces the queries of an existing search node. Both "SearchNavNode" and
            // "Adhoc_ECQuery" must be present and of the expected types, or false is returned.
            if ("UpdateSearchNode" == commandID)
                {
                // Update the search node
                if (!parameters.ContainsKey("SearchNavNode"))
                    {
                    return false;
                    }

                if (!parameters.ContainsKey("Adhoc_ECQuery"))
                    {
                    return false;
                    }

                var searchNode = parameters["SearchNavNode"] as SearchNavNode;
                if ((null == searchNode))
                    {
                    return false;
                    }

                var queryList = parameters["Adhoc_ECQuery"] as IList<ECQuery>;
                if (null == queryList)
                    {
                    return false;
                    }

                // Drops the stored "AdHocQuerySearchResults" entry, so no entry kept from the old
                // queries stays on the node.
                searchNode.ExtendedData.Remove("AdHocQuerySearchResults");

                // The node's own query collection is cleared and refilled in place rather than
                // replaced.
                searchNode.Queries.Clear();
                foreach (var query in queryList)
                    {
                    searchNode.Queries.Add(query);
                    }

                // The label is rebuilt from the new queries so the tree text matches them.
                searchNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForSearchNode (searchNode.Queries, -1);
                
                var updateEvent = new TreeNodeUpdateEvent (searchNode, true, true, connection);
                updateEvent.Trigger(false);
                
                var selectEvent = new TreeNodeSelectEvent (connection, searchNode);
                selectEvent.Trigger(false);
                return true;
                }

            // Needs exactly one selected item, and it must be a SearchNavNode. The edit is handed
            // to a content-control event instead of a dialog here.
            if ("EditSearchNode" == commandID)
                {
                IList<AUIDisplayItem> selectedItems = null;
                if (!parameters.TryGetValueAs<IList<AUIDisplayItem>>("DisplayItemsKey", out selectedItems))
                    {
                    return false;
                    }

                if (null == selectedItems || 1 != selectedItems.Count)
                    {
                    return false;
                    }

                var searchNode = selectedItems[0] as SearchNavNode;
                if (null == searchNode)
                    {
                    return false;
                    }

                var updateEvent = new ContentControlEditSearchEvent (connection, searchNode);
                updateEvent.Trigger(false);
                return true;
                }

            // Deletes every selected item that MSAUICommandManagerExtension supports; other items
            // are skipped silently. True is returned even if nothing was deleted.
            if ("DeleteSearch" == commandID)
                {
                IList<AUIDisplayItem> items = null;
                if (!parameters.TryGetValueAs<IList<AUIDisplayItem>>("DisplayItemsKey", out items))
                    return false;

                if (null == items || items.Count <= 0)
                    return false;

                foreach (var item in items)
                    {
                    if (MSAUICommandManagerExtension.IsDisplayItemSupported(item))
                        {
                        var treeDeleteEvent = new TreeNodeDeleteEvent(item, connection);
                        treeDeleteEvent.Trigger(false);
                        }
                    }
                return true;
                }
                
            // Only the first selected item is located; the command parameters double as the tree's
            // extended parameters.
            if ("Locate" == commandID)
                {
                IList<AUIDisplayItem> selectedItems = ExtractSelectedItems(parameters);
                return null != selectedItems && 0 < selectedItems.Count && LocateCommand(connection, selectedItems[0], parameters);
                }

            // Focuses the first selected item and also selects it in the tree.
            if ("FocusItem" == commandID)
                {
                IList<AUIDisplayItem> selectedItems = ExtractSelectedItems(parameters);
                return null != selectedItems && 0 < selectedItems.Count && FocusCommand(connection, selectedItems[0], parameters, true);
                }

            // Clears the current focus, then selects the first selected item.
            if ("UnFocusItem" == commandID)
                {
                IList<AUIDisplayItem> selectedItems = ExtractSelectedItems(parameters);
                return null != selectedItems && 0 < selectedItems.Count && UnFocusCommand(connection, selectedItems[0], parameters);
                }

            // Unrecognised command IDs report not handled.
            return false;
            }

        /// <summary>
        /// Opens the query dialog preset with the node's first query and replaces only Queries[0];
        /// any further queries stay as they are. Unlike a new search, cancelling returns false.
        /// </summary>
        private static bool EditAddHocQueryCommand(RepositoryConnection connection, IExtendedParameters parameters)
            {
            IList<AUIDisplayItem> selectedItems = null;
            if (!parameters.TryGetValueAs<IList<AUIDisplayItem>>("DisplayItemsKey", out selectedItems))
                {
                return false;
                }
            
            if (null == selectedItems || 1 != selectedItems.Count)
                {
                return false;
                }

            var searchNode = selectedItems[0] as SearchNavNode;
            if (null == searchNode)
                {
                return false;
                }

            using (QueryForm queryForm = new QueryForm(connection, searchNode.Queries[0]))
                {
                SetQueryFormProperties(connection, queryForm, parameters);
                if (queryForm.ShowDialog() != DialogResult.OK)
                    {
                    return false;
                    }

                searchNode.Queries[0] = queryForm.Query;
                }
                
            // The label and the stored results are refreshed only after a confirmed dialog.
            searchNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForSearchNode (searchNode.Queries, -1);

            if (searchNode.ExtendedData.ContainsKey ("AdHocQuerySearchResults"))
                {
                searchNode.ExtendedData.Remove ("AdHocQuerySearchResults");
                }

            var updateEvent = new TreeNodeUpdateEvent (searchNode, true, true, connection);
            updateEvent.Trigger(false);
            
            var selectEvent = new TreeNodeSelectEvent (connection, searchNode);
            selectEvent.Trigger(false);
            return true;
            }

        /// <summary>
        /// Shows only classes that have instances when the connection supports instance counts.
        /// Shows hidden item types only when the option is Show, and centres the dialog.
        /// </summary>
        private static void SetQueryFormProperties(RepositoryConnection connection, QueryForm queryForm, IExtendedParameters extendedParameters)
            {
            queryForm.ShowOnlyClassesWithInstances = InstanceCountHelper.InstanceCountIsSupported(connection);
            queryForm.ShowHiddenItemTypes = ConfigurableNavigationProvider.GetShowHiddenTypesOption (extendedParameters) == ConfigurableNavigationProvider.ShowHiddenTypesOption.Show;
            queryForm.StartPosition = FormStartPosition.CenterScreen;
            }

        /// <summary>
        /// Moves the bold focus style from the previously focused node to aUIDisplayItem. It works
        /// only when the parameters hold a FocusedNodeData under "ConfigurableFocusNode"; without
        /// one nothing changes, and it still returns true.
        /// </summary>
        internal static bool FocusCommand(RepositoryConnection connection, AUIDisplayItem aUIDisplayItem, IExtendedParameters treeExtendedParameters, bool selectNode)
            {
            if (treeExtendedParameters.ContainsKey ("ConfigurableFocusNode"))
                {
                FocusedNodeData focusData = treeExtendedParameters["ConfigurableFocusNode"] as FocusedNodeData;
                if (null == focusData)
                    {
                    return true;
                    }

                // The old focus is unstyled and its tree node refreshed before the new one is
                // recorded.
                if (null != focusData.FocusedNode)
                    {
                    AUIFontColor.RemoveFontStyle (focusData.FocusedNode);
                    TreeNodeUpdateEvent updateEvent = new TreeNodeUpdateEvent (focusData.FocusedNode, false, connection);
                    updateEvent.Trigger (false);
                    }

                // An item that is not a NavNode leaves FocusedNode null. The old focus is then
                // cleared and nothing new is styled.
                focusData.FocusedNode = aUIDisplayItem as NavNode;
                if (null != focusData.FocusedNode)
                    {
                    // Any old "NODE_HAS_NO_CHILDREN" marker is removed first, so the child query
                    // below decides it afresh.
                    if (focusData.FocusedNode.ExtendedData.ContainsKey ("NODE_HAS_NO_CHILDREN"))
                        {
                        focusData.FocusedNode.ExtendedData.Remove ("NODE_HAS_NO_CHILDREN");
                        }

                    // Fetches up to 1000 children with the current parameters; a null or empty
                    // result marks the node as childless.
                    using (PageableContainer<NavNode> rootChildNodes = NavigationServiceFactory.GetService().GetChildren(connection, focusData.FocusedNode, 1000, treeExtendedParameters))
                        {
                        if (null == rootChildNodes || rootChildNodes.Count == 0)
                            {
                            focusData.FocusedNode.ExtendedDataValueSetter.Add("NODE_HAS_NO_CHILDREN", null);
                            }
                        }

                    // Applied to aUIDisplayItem, the same object now held in FocusedNode, followed
                    // by a tree refresh of it.
                    AUIFontColor.SetFontStyle (aUIDisplayItem, FontStyle.Bold);
                    TreeNodeUpdateEvent updateEvent = new TreeNodeUpdateEvent (aUIDisplayItem, false, connection);
                    updateEvent.Trigger (false);
                    // Selection is optional, so callers can change the focus without moving the
                    // tree selection.
                    if (selectNode)
                        {
                        var selectEvent = new TreeNodeSelectEvent (connection, aUIDisplayItem);
                        selectEvent.Trigger (false);
                        }
                    }
                }

            return true;
            }

        /// <summary>
        /// Undoes FocusCommand: removes the bold style and childless marker from the focused node,
        /// refreshes it, clears FocusedNode and selects aUIDisplayItem. If nothing is focused,
        /// nothing is done; it always returns true.
        /// </summary>
        internal static bool UnFocusCommand(RepositoryConnection connection, AUIDisplayItem aUIDisplayItem, IExtendedParameters treeExtendedParameters)
            {
            if (treeExtendedParameters.ContainsKey ("ConfigurableFocusNode"))
                {
                FocusedNodeData focusData = treeExtendedParameters["ConfigurableFocusNode"] as FocusedNodeData;
                if (null != focusData && null != focusData.FocusedNode)
                    {
                    AUIFontColor.RemoveFontStyle (focusData.FocusedNode);
                    if (focusData.FocusedNode.ExtendedData.ContainsKey ("NODE_HAS_NO_CHILDREN"))
                        {
                        focusData.FocusedNode.ExtendedData.Remove ("NODE_HAS_NO_CHILDREN");
                        }
                        
                    TreeNodeUpdateEvent updateEvent = new TreeNodeUpdateEvent (focusData.FocusedNode, false, connection);
                    updateEvent.Trigger (false);
                    focusData.FocusedNode = null;
                    TreeNodeSelectEvent selectEvent = new TreeNodeSelectEvent (connection, aUIDisplayItem);
                    selectEvent.Trigger (false);
                    }
                }

            return true;
            }
            #endregion

        /// <summary>
        /// Returns null when "DisplayItemsKey" is missing, holds another type or holds null;
        /// callers check for null and an empty list themselves.
        /// </summary>
        private static IList<AUIDisplayItem> ExtractSelectedItems(IExtendedParameters parameters)
            {
            IList<AUIDisplayItem> selectedItems = null;
            if (!parameters.TryGetValueAs<IList<AUIDisplayItem>>("DisplayItemsKey", out selectedItems) 
                || null == selectedItems)
                {
                return null;
                }
            return selectedItems;
            }
        }
    }
