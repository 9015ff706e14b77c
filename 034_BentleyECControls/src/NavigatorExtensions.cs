/*
 * Adds context-menu commands for search result nodes in navigation controls and carries them out.
 * CommandManagerExtension builds the menus, offering edit and remove for a single search node and
 * remove when every selected item is a search node. CommandExecutorExtension matches the same
 * command ids, reads the selection control from the parameters under "SelectionControlKey", and
 * either raises a SearchResultsModifyEvent or removes the nodes and raises a
 * SearchResultsRemoveEvent for each. Register and Unregister share a static reference count, so
 * only the first Register and the matching last Unregister touch the global command manager and
 * executor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.EC.AbstractUI;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using Bentley.ECSystem.Extensibility;

using Bentley.Collections;
using Bentley.ECObjects.Instance;

using Bentley.EC.Controls.WPF;

using Bentley.EC.Presentation;

namespace Bentley.EC.Controls
{
    internal static class NavigatorExtensions
    {
        /// <summary>
        /// Command ids shared by the menu builder and the executor, so a menu item reaches the
        /// right branch of ExecuteCommand only while these strings match.
        /// </summary>
        public const string NC_COMMAND_EDIT_SEARCH = "NC_COMMAND_EDIT_SEARCH";
        public const string NC_COMMAND_REMOVE_SEARCH = "NC_COMMAND_REMOVE_SEARCH";

        /// <summary>
        /// One instance serves both the single-item and the multi-item menu interfaces, which is
        /// why Register and Unregister cast it to each interface in turn.
        /// </summary>
        private class CommandManagerExtension : IAUICommandManagerExtension, IAUIMultiItemCommandManagerExtension
        {
            /// <summary>
            /// Each menu list uses the same string as its id and its name.
            /// </summary>
            private const string NC_MENU_SINGLE = "NavigationControlMenuSingle";
            private const string NC_MENU_MULTI = "NavigationControlMenuMulti";

            #region IAUICommandManagerExtension Members

            public virtual AUICommandItemList GetCommandItems(ECSession session, AUIDisplayItem displayItem, IExtendedParameters context)
            {
                if (session == null || displayItem == null)
                {
                    // Returns null rather than an empty list when there is no session or item to
                    // build a menu for.
                    return null;
                }

                AUICommandItemList itemList = new AUICommandItemList(NC_MENU_SINGLE, NC_MENU_SINGLE);

                // Any other kind of display item gets an empty list, not null.
                if (displayItem is Presentation.Navigation.SearchNavNode)
                {
                    itemList.Add(new AUICommandItem(NC_COMMAND_EDIT_SEARCH, LocalizedStrings.SearchResultsEditLabel, LocalizedStrings.SearchResultsEditLabel));
                    itemList.Add(new AUICommandItem(NC_COMMAND_REMOVE_SEARCH, LocalizedStrings.SearchResultsDeleteLabel, LocalizedStrings.SearchResultsDeleteLabel));
                }

                return itemList;
            }

            #endregion

            #region IAUIMultiItemCommandManagerExtension Members

            public virtual AUICommandItemList GetCommandItems(ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context)
            {
                // An empty selection gives null, the same as a missing session or control.
                if (session == null || selectionControl == null || selectionControl.SelectedDisplayItemsCount <= 0)
                {
                    return null;
                }

                AUICommandItemList itemList = new AUICommandItemList(NC_MENU_MULTI, NC_MENU_MULTI);

                // Stops at the first item that is not a search node; one such item leaves the list
                // empty, so a mixed selection offers no remove command.
                bool allSearchResults = true;
                foreach (AUIDisplayItem displayItem in selectionControl.SelectedDisplayItems)
                {
                    if (! (displayItem is Presentation.Navigation.SearchNavNode))
                    {
                        allSearchResults = false;
                        break;
                    }
                }
                
                if (allSearchResults)
                {
                    itemList.Add(new AUICommandItem(NC_COMMAND_REMOVE_SEARCH, LocalizedStrings.SearchResultsDeleteLabel, LocalizedStrings.SearchResultsDeleteLabel));
                }
                
                return itemList;
            }

            #endregion
        }

        private class CommandExecutorExtension : IAUICommandExecutorExtension
        {
            #region IAUICommandExecutorExtension Members

            public bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters)
            {
                // Every failure path returns false, including unknown command ids at the end, so
                // callers get true only when one of the two commands was handled.
                if (connection == null || parameters == null || String.IsNullOrEmpty(commandID))
                {
                    return false;
                }

                if (NC_COMMAND_EDIT_SEARCH == commandID)
                {
                    if (!parameters.ContainsKey("SelectionControlKey"))
                    {
                        return false;
                    }

                    IAUISelectionControl selectionControl = parameters["SelectionControlKey"] as IAUISelectionControl;

                    if (selectionControl == null)
                    {
                        return false;
                    }

                    // Editing works on exactly one node; zero or several selected items give
                    // false.
                    if (selectionControl.SelectedDisplayItemsCount != 1)
                    {
                        return false;
                    }

                    Presentation.Navigation.SearchNavNode searchNode = null;
                    // With exactly one selected item, the loop runs once and the cast leaves null
                    // if that item is not a search node.
                    foreach (AUIDisplayItem displayItem in selectionControl.SelectedDisplayItems)
                    {
                        searchNode = displayItem as Presentation.Navigation.SearchNavNode;
                    }

                    if (searchNode == null)
                    {
                        return false;
                    }

                    // Carries the node's source id, instance id and queries, so listeners can
                    // reopen the search for editing.
                    SearchResultsModifyEvent modifyEvent = new SearchResultsModifyEvent(connection, searchNode.SourceId, searchNode.Key.InstanceId, searchNode.Queries, parameters);
                    modifyEvent.Trigger(false);

                    return true;
                }
                else if (NC_COMMAND_REMOVE_SEARCH == commandID)
                {
                    if (!parameters.ContainsKey("SelectionControlKey"))
                    {
                        return false;
                    }

                    IAUISelectionControl selectionControl = parameters["SelectionControlKey"] as IAUISelectionControl;
                    // The selection must be either the classic NavigationControl or the WPF
                    // NavigationControl, since only these expose the Remove method used below.
                    NavigationControl classicControl = selectionControl as NavigationControl;
                    global::Bentley.EC.Controls.WPF.NavigationControl control = selectionControl as global::Bentley.EC.Controls.WPF.NavigationControl;

                    if (selectionControl == null || (classicControl == null && control == null) )
                    {
                        return false;
                    }

                    if (selectionControl.SelectedDisplayItemsCount < 1)
                    {
                        return false;
                    }

                    // Items that are not search nodes are skipped, and the method still returns
                    // true even when nothing was removed.
                    foreach (AUIDisplayItem displayItem in selectionControl.SelectedDisplayItems)
                    {
                        // grab node
                        Presentation.Navigation.SearchNavNode searchNode = displayItem as Presentation.Navigation.SearchNavNode;
                        if (null != searchNode)
                        {
                            // remove node
                            if (classicControl != null) { classicControl.Remove(searchNode); }
                            else if (control != null) { control.Remove(searchNode); }

                            // update any open search results dialogs
                            SearchResultsRemoveEvent removeEvent = new SearchResultsRemoveEvent(connection, searchNode.Key.InstanceId, searchNode.SourceId, parameters);
                            // Raised after the node is removed from the control, once for each
                            // removed node.
                            removeEvent.Trigger(false);
                        }
                    }

                    return true;
                }

                return false;
            }

            #endregion
        }

        static CommandManagerExtension m_menuExtension;
        static CommandExecutorExtension m_commandExtension;

        /// <summary>
        /// Counts Register calls not yet matched by Unregister; the extensions exist only while it
        /// is above zero.
        /// </summary>
        static int m_refCount;

        public static void Register()
        {
            ++m_refCount;
            // Later calls only raise the count, so the same extensions are never registered twice.
            if (m_refCount > 1) { return; }

            // create menu command extension

            m_menuExtension = new CommandManagerExtension();
            AUICommandManager manager = AUICommandManager.GetInstance();

            // register the command extension
            manager.RegisterExtension((IAUICommandManagerExtension)m_menuExtension);
            manager.RegisterExtension((IAUIMultiItemCommandManagerExtension)m_menuExtension);

            // create command executor

            m_commandExtension = new CommandExecutorExtension();
            AUICommandExecutor executor = AUICommandExecutor.GetInstance();

            // register the executor extension
            executor.RegisterExtension(m_commandExtension);
        }

        public static void Unregister()
        {
            // Does nothing at zero, so an extra Unregister cannot push the count negative;
            // otherwise the count drops and only the call that brings it to zero unregisters and
            // drops the extensions.
            if (m_refCount <= 0 || --m_refCount > 0) { return; }

            // destroy menu command extension

            AUICommandManager manager = AUICommandManager.GetInstance();

            // unregister 
            manager.UnregisterExtension((IAUICommandManagerExtension)m_menuExtension);
            manager.UnregisterExtension((IAUIMultiItemCommandManagerExtension)m_menuExtension);

            // destroy extension
            m_menuExtension = null;

            // destroy command executor

            AUICommandExecutor executor = AUICommandExecutor.GetInstance();

            // unregister 
            executor.UnregisterExtension(m_commandExtension);

            // destroy
            m_commandExtension = null;
        }
    }
}
