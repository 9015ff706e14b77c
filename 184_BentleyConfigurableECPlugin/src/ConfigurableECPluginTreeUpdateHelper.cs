using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Controls;
using Bentley.EC.Presentation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Logging;
using Bentley.ECSystem.Logging;
using Bentley.Diagnostics;

namespace Bentley.ConfigurableECPlugin
    {
    /// <summary>
    /// Helper class for updating the tree.
    /// </summary>
    public static class ConfigurableECPluginTreeUpdateHelper
        {
        #region Static

        private static void TimeHasElapsed (Object sender, ElapsedEventArgs elapsedEventArgs)
            {
            // The list is shared with UpdateTree, so it is copied and cleared under a lock. A
            // control queued after this point restarts the timer and is refreshed on its next tick.
            List<NavigationControl> controlsToRefresh;
            lock (s_navigationControlsToRefresh)
                {
                controlsToRefresh = new List<NavigationControl>(s_navigationControlsToRefresh);
                s_navigationControlsToRefresh.Clear();
                // Stop the timer from firing again - we'll restart it when something changes again.
                s_navigationControlRefreshTimer.Stop();
                }

            foreach (var navigationControl in controlsToRefresh)
                {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so each refresh is
                // marshalled to the control's UI thread with Invoke. Invoke blocks until the
                // refresh has run.
                navigationControl.Invoke(new EventHandler(delegate (Object e, EventArgs h) { navigationControl.Refresh(); }));
                }
            }

        #endregion Static

        /// <summary>
        /// Update the passed in navigation control to reflect the ECInstance, ECRelationshipInstance,
        /// or ECSchema changes based upon the passed in InstanceChangedEventArguments.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="instanceChangedEventArguments"></param>
        public static void UpdateTree(NavigationControl navigationControl, InstanceChangedEventArguments instanceChangedEventArguments)
            {
            if (null == navigationControl)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("navigationControl"));
                }
            if (null == instanceChangedEventArguments)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("instanceChangedEventArguments"));
                }

            NamedTimer namedTimer = new NamedTimer("ConfigurableECPluginTreeUpdateHelper: Time updating the tree. " +
                "Change classification type: " + instanceChangedEventArguments.ChangeClassification.ToString());
            using(namedTimer.Start())
                {
                // If the changeset was from setting it originally - don't reload the tree
                if (ChangeClassification.Set == instanceChangedEventArguments.ChangeClassification)
                    {
                    return;
                    }

                // If there are no changes to process - don't reload the tree
                if (0 >= instanceChangedEventArguments.InstanceChangeRecords.Count &&
                    0 >= instanceChangedEventArguments.RelationshipChangeRecords.Count)
                    {
                    return;
                    }

                RepositoryConnection connection = instanceChangedEventArguments.Connection;

                ECQuery predefinedQuery = ConfigurableECPluginHelper.GetPredefinedQuery(navigationControl.ExtendedParameters);
                // If a predefined query is used, that means we are showing only the classes from the query
                if (null == predefinedQuery)
                    {
                    // Apply the changes to the tree for the ECInstances and ECRelationshipInstances
                    ApplyChangesForECInstances(connection, navigationControl, instanceChangedEventArguments.InstanceChangeRecords);
                    ApplyChangesForECRelationshipInstances(connection, navigationControl, instanceChangedEventArguments.RelationshipChangeRecords);
                    }
                else
                    {
                    // show only result of query
                    ApplyChangesForQueryBasedTree(predefinedQuery, connection, navigationControl, instanceChangedEventArguments);
                    }
                }

            s_log.debug(namedTimer.ToString());
            }
        
        /// <summary>
        /// Method which removes/updates navigation control tree based on the instance changed event arguments sent
        /// Note: Works for query based trees
        /// </summary>
        /// <param name="predefinedQuery"></param>
        /// <param name="connection"></param>
        /// <param name="navigationControl"></param>
        /// <param name="instanceChangedEventArguments"></param>
        private static void ApplyChangesForQueryBasedTree(ECQuery predefinedQuery, RepositoryConnection connection, NavigationControl navigationControl, InstanceChangedEventArguments instanceChangedEventArguments)
            {
            // If query results are affected force a total tree refresh
            if (IsQueryResultsAffected(predefinedQuery, instanceChangedEventArguments))
                {
                // A query-based tree is not patched node by node. It is queued here and gets a
                // full refresh once the 300 ms timer fires. A control that is already queued is
                // added again, so it can be refreshed more than once in the same tick.
                lock (s_navigationControlsToRefresh)
                    {
                    s_navigationControlsToRefresh.Add(navigationControl);
                    // Start has no effect on a timer that is already running, so changes that arrive
                    // in a burst share the one pending tick instead of pushing it back.
                    s_navigationControlRefreshTimer.Start();
                    }
                return;
                }

            // If query results are not affected we need to look through all the nodes to see which ones need to be added or removed
            // or changed because one of their queries is affected
            IList<NavNode> searchNodesWhichNeedToBeResetted = new List<NavNode>();
            // The walk only collects the search nodes to reset, and the collapse and replace
            // happen after the loop. Changing the tree while GetNextNode is stepping through it
            // could skip nodes or visit them twice.
            NavNode firstNode = navigationControl.GetFirstNode();
            do
                {
                if (null == firstNode)
                    {
                    break;
                    }

                string displayItemType = ConfigurableECPluginHelper.GetDisplayItemType(firstNode);

                // Find and check the queries pertaining to search nodes
                if ("ECBrowserSearchRoot_Item" == displayItemType &&
                    firstNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                    {
                    // A node of type ECBrowserSearchRoot_Item that holds the
                    // AdHocQuerySearchResults key is taken to be a SearchNavNode. If the cast
                    // fails, searchNavNode is null and the foreach throws.
                    SearchNavNode searchNavNode = firstNode as SearchNavNode;
                    foreach (ECQuery query in searchNavNode.Queries)
                        {
                        // A query with no search classes covers every class, so any change may
                        // alter its results and the node is always reset.
                        if (0 == query.SearchClasses.Count ||
                            IsQueryResultsAffected(query, instanceChangedEventArguments))
                            {
                            if (firstNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                                {
                                // Removing the key marks the stored results as stale, so the node
                                // is rebuilt when it is replaced below.
                                firstNode.ExtendedData.Remove("AdHocQuerySearchResults");
                                }
                            searchNodesWhichNeedToBeResetted.Add(firstNode);
                            // One affected query is enough to reset the node. The break keeps the
                            // node from being added to the reset list twice.
                            break;
                            }
                        }

                    // The label is rebuilt for every ad hoc search node, including nodes whose
                    // results were not reset.
                    firstNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForSearchNode(searchNavNode.Queries, -1);
                    }
                }
            while (null != (firstNode = navigationControl.GetNextNode(firstNode))); // Move next node

            foreach (NavNode nodeWhichHadQuerySucceed in searchNodesWhichNeedToBeResetted)
                {
                // The node is collapsed first so that replacing it with itself, with
                // updateChildNodes false, leaves no stale result children expanded under it.
                navigationControl.Collapse(connection, nodeWhichHadQuerySucceed);
                ConfigurableECPluginTreeUpdateHelper.ReplaceNode(navigationControl, connection, nodeWhichHadQuerySucceed, nodeWhichHadQuerySucceed, false, false);
                }
            }

        /// <summary>
        /// Check to see if a List of InstanceChangeRecords has any instances of a certain class.
        /// </summary>
        /// <param name="query">Query</param>
        /// <param name="instanceChangedEventArguments">EventArgs thrown by instance change service</param>
        private static bool IsQueryResultsAffected(ECQuery query, InstanceChangedEventArguments instanceChangedEventArguments)
            {
            foreach (InstanceChangeRecord instanceChangeRecord in instanceChangedEventArguments.InstanceChangeRecords)
                {
                // Only InstanceChangeRecords are checked, so a change that carries only
                // relationship records never counts as affecting a query.
                if (ConfigurableECPluginTreeUpdateHelper.ContainsInSearchClassesList(instanceChangeRecord.ClassOfInstance, query.SearchClasses))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Apply the changes to the tree for the ECInstances.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="navigationControl"></param>
        /// <param name="instanceChangeRecords"></param>
        private static void ApplyChangesForECInstances(RepositoryConnection connection, NavigationControl navigationControl, IList<InstanceChangeRecord> instanceChangeRecords)
            {
            foreach (InstanceChangeRecord instanceChangeRecord in instanceChangeRecords)
                {
                // Records are applied one at a time in list order, and each one walks the whole
                // tree again.
                switch (instanceChangeRecord.InstanceChangeType)
                    {
                    case ChangeSetElementState.New:
                        {
                        ConfigurableECPluginTreeUpdateHelper.ApplyChangesForNewInstance(navigationControl, connection, instanceChangeRecord);
                        break;
                        }
                    case ChangeSetElementState.Modified:
                        {
                        ConfigurableECPluginTreeUpdateHelper.ApplyChangesForModifiedInstance(navigationControl, connection, instanceChangeRecord);
                        break;
                        }
                    case ChangeSetElementState.Deleted:
                        {
                        ConfigurableECPluginTreeUpdateHelper.ApplyChangesForDeletedInstance(navigationControl, connection, instanceChangeRecord);
                        break;
                        }
                    default:
                        {
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Apply the changes to the tree for the ECRelationshipInstances.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="navigationControl"></param>
        /// <param name="relationshipChangeRecords"></param>
        private static void ApplyChangesForECRelationshipInstances(RepositoryConnection connection, NavigationControl navigationControl, IList<RelationshipChangeRecord> relationshipChangeRecords)
            {
            // Relationship changes never alter the tree here. New and Deleted records are ignored,
            // and a Modified record aborts the rest of the update with an exception.
            const string errorString = "ConfigurableECPluginTreeUpdateHelper: Modified state of RelationshipChangeRecord is not supported at this time. Record: ";
            foreach (RelationshipChangeRecord relationshipChangeRecord in relationshipChangeRecords)
                {
                switch (relationshipChangeRecord.InstanceChangeType)
                    {
                    case ChangeSetElementState.New:
                        {
                        break;
                        }
                    case ChangeSetElementState.Modified:
                        {
                        string error = errorString + relationshipChangeRecord.ToString();
                        throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException(error));
                        }
                    case ChangeSetElementState.Deleted:
                        {
                        // When a entire schema is removed, the change service is sending back to us 1 delete ECRelationshipInstance change record for each
                        // deleted relationship class in the schema. Currently, we don't mind this as we remove each node associated with the ECInstance when
                        // we get the delete ECInstance change record for each ECInstance of the schema. In the future, we may want to explicitly handle ECRelationshipInstance
                        // deletions for the ECSchema removal case as the order that these changes are received is not guaranteed to be ECInstance delete change
                        // records before ECRelationshipInstance delete change records.
                        break;
                        }
                    default:
                        {
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Apply the tree changes associated with New ECInstances.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="instanceChangeRecord"></param>
        private static void ApplyChangesForNewInstance(NavigationControl navigationControl, RepositoryConnection connection, InstanceChangeRecord instanceChangeRecord)
            {
            IExtendedParameters extendedParameters = navigationControl.ExtendedParameters;
            ConfigurableNavigationProvider.SchemaDisplayOptions schemaDisplayOptions = ConfigurableNavigationProvider.GetSchemaDisplayOptions(extendedParameters);
            ConfigurableNavigationProvider.ClassDisplayOptions classDisplayOptions = ConfigurableNavigationProvider.GetClassDisplayOptions(extendedParameters);
            ConfigurableNavigationProvider.ClassFilteringOptions classFilteringOptions = ConfigurableNavigationProvider.GetClassFilteringOptions(extendedParameters);
            ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption = ConfigurableNavigationProvider.GetShowHiddenTypesOption(extendedParameters);

            // Under the Hide option, an instance whose class or schema is hidden produces no node
            // at all, and no search node is refreshed either.
            if (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide == showHiddenTypesOption)
                {
                if (ConfigurableECPluginHelper.IsHidden(instanceChangeRecord.ClassOfInstance) ||
                    ConfigurableECPluginHelper.IsHidden(instanceChangeRecord.ClassOfInstance.Schema))
                    {
                    return;
                    }
                }

            IList<NavNode> searchNodesToReplace = new List<NavNode>();
            // The keys are the parent nodes. Dictionary.Add throws on a duplicate key, so each
            // parent can take only one new child per record. Further root or child classes found
            // for one parent are skipped once it has an entry. At root level every entry gets its
            // own new dummy key, so several entries can coexist there.
            IDictionary<NavNode, NavNode> nodesToAdd = new Dictionary<NavNode, NavNode>();

            // With schemas hidden there is no schema node to hang new nodes under, so top-level
            // nodes are queued under dummy root keys and inserted as roots further down.
            if (ConfigurableNavigationProvider.SchemaDisplayOptions.Hide == schemaDisplayOptions)
                {
                ApplyChangesForNewInstance_HandleRootNodes(navigationControl, connection, instanceChangeRecord, classDisplayOptions, classFilteringOptions, nodesToAdd);
                }

            NavNode firstNode = navigationControl.GetFirstNode();
            do
                {
                if (null == firstNode)
                    {
                    break;
                    }
                if (!ConfigurableECPluginHelper.IsSupportedDisplayItem(firstNode, instanceChangeRecord.ClassOfInstance.Schema.FullName))
                    {
                    // continue in a do-while jumps to the loop condition, so the walk still moves
                    // on to the next node.
                    continue;
                    }

                bool doNotAddNewNode = false;
                NavNode firstChildNode = navigationControl.GetFirstChildNode(firstNode);
                // MoreNode is the instance id the paging placeholder uses. A parent with no
                // children is treated the same way, so a collapsed or unloaded branch is left to
                // load fresh data when it is expanded.
                if ((null == firstChildNode) || ("MoreNode" == firstChildNode.Key.InstanceId)) // MoreNode indicates there are more not displayed children
                    {
                    // If the parent has no children or just has a MoreNode child,
                    // we don't want to add a new node, instead up to date nodes
                    // will be added when the user expands the MoreNode
                    doNotAddNewNode = true;
                    }

                string displayItemType = ConfigurableECPluginHelper.GetDisplayItemType(firstNode);
                switch (displayItemType)
                    {
                    case "ECSchema_Item":
                        {
                        ApplyChangesForNewInstance_HandleSchemaNode(navigationControl, connection, instanceChangeRecord, classDisplayOptions, classFilteringOptions, doNotAddNewNode, firstNode, nodesToAdd);
                        break;
                        }
                    case "ECClass_Item":
                        {
                        ApplyChangesForNewInstance_HandleClassNode(navigationControl, connection, instanceChangeRecord, classDisplayOptions, classFilteringOptions, doNotAddNewNode, firstNode, nodesToAdd);
                        break;
                        }
                    case "ECBrowserSearchRoot_Item":
                        {
                        // A search root that holds no ad hoc results is skipped. The continue goes
                        // to GetNextNode, so the walk goes on.
                        if (!firstNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                            continue;
                        SearchNavNode searchNavNode = firstNode as SearchNavNode;
                        foreach (ECQuery query in searchNavNode.Queries)
                            {
                            if (0 == query.SearchClasses.Count ||
                                ConfigurableECPluginTreeUpdateHelper.ContainsInSearchClassesList(instanceChangeRecord.ClassOfInstance, query.SearchClasses))
                                {
                                if (firstNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                                    {
                                    firstNode.ExtendedData.Remove("AdHocQuerySearchResults");
                                    }
                                searchNodesToReplace.Add(firstNode);
                                break;
                                }
                            }

                        firstNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForSearchNode(searchNavNode.Queries, -1);
                        break;
                        }
                    default:
                        {
                        break;
                        }
                    }
                }
            while (null != (firstNode = navigationControl.GetNextNode(firstNode))); // Move next node

            // Insertion is deferred until the walk is over, for the same reason the search nodes
            // are: the tree must not change while it is being walked.
            foreach (NavNode newNodeParent in nodesToAdd.Keys)
                {
                // Dummy root keys from CreateDummyRootNode are recognised by their display item
                // type, and their value is inserted at the top level rather than under the key.
                if (ConfigurableECPluginTreeUpdateHelper.DummyRootNodeType == ConfigurableECPluginHelper.GetDisplayItemType(newNodeParent))
                    {
                    ConfigurableECPluginTreeUpdateHelper.InsertRootNode(navigationControl, nodesToAdd[newNodeParent], connection, false);
                    }
                else
                    {
                    InsertChildNode(navigationControl, newNodeParent, nodesToAdd[newNodeParent], false);
                    }
                }

            // Search nodes are refreshed after the new nodes are in place.
            foreach (NavNode searchNode in searchNodesToReplace)
                {
                navigationControl.Collapse(connection, searchNode);
                ConfigurableECPluginTreeUpdateHelper.ReplaceNode(navigationControl, connection, searchNode, searchNode, false, false);
                }
            }

        /// <summary>
        /// Handle taking care of root nodes after a new instance is added.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="instanceChangeRecord"></param>
        /// <param name="classDisplayOptions"></param>
        /// <param name="classFilteringOptions"></param>
        /// <param name="nodesToAdd"></param>
        private static void ApplyChangesForNewInstance_HandleRootNodes(NavigationControl navigationControl, RepositoryConnection connection, InstanceChangeRecord instanceChangeRecord, ConfigurableNavigationProvider.ClassDisplayOptions classDisplayOptions,
            ConfigurableNavigationProvider.ClassFilteringOptions classFilteringOptions, IDictionary<NavNode, NavNode> nodesToAdd)
            {
            // With classes hidden, the instance node itself goes at the top level.
            if (ConfigurableNavigationProvider.ClassDisplayOptions.Hide == classDisplayOptions)
                {
                NavNode newNavNodeInstance = CreateInstanceNavNodeFromRecord(instanceChangeRecord, connection);
                nodesToAdd.Add(CreateDummyRootNode(), newNavNodeInstance);
                }
            else if (ConfigurableNavigationProvider.ClassFilteringOptions.ShowOnlyWithInstances == classFilteringOptions)
                {
                if (ConfigurableNavigationProvider.ClassDisplayOptions.Flat == classDisplayOptions)
                    {
                    // In the flat layout only the instance's own class is added at the top, and
                    // only when no class node with that name exists yet for its schema.
                    IList<String> classNames = GetExistingClassNames(navigationControl, instanceChangeRecord.ClassOfInstance.Schema.FullName);
                    if (false == classNames.Contains(instanceChangeRecord.ClassOfInstance.Name))
                        {
                        NavNode navNode = NavigationNodeCreationHelper.CreateClassNavigationNode(instanceChangeRecord.ClassOfInstance, true);
                        // Currently create class nodes never have a manually set SelectedStyle or HasChildren style,
                        // so we don't need to copy those now. When this changes, we should copy non-null SelectedStyles or HasChildren
                        // styles as needed.
                        nodesToAdd.Add(CreateDummyRootNode(), navNode);
                        }
                    }
                else
                    {
                    // The hierarchical layout looks up class names in every schema of the
                    // connection, because a root base class may belong to a schema other than the
                    // instance's.
                    string[] schemaFullNames = PersistenceServiceFactory.GetService().GetSchemaFullNames(connection);
                    IList<String> classNames = GetExistingClassNames(navigationControl, schemaFullNames);
                    if (false == classNames.Contains(instanceChangeRecord.ClassOfInstance.Name))
                        {
                        IList<IECClass> rootClassesToAdd = new List<IECClass>();
                        // FindRootClassesToAdd follows base classes only through the listed
                        // schemas, so the roots found are the topmost classes the tree can show.
                        FindRootClassesToAdd(instanceChangeRecord.ClassOfInstance, schemaFullNames, ref rootClassesToAdd);
                        foreach (IECClass rootECClass in rootClassesToAdd)
                            {
                            if (false == classNames.Contains(rootECClass.Name))
                                {
                                NavNode navNode = NavigationNodeCreationHelper.CreateClassNavigationNode(rootECClass, true);
                                nodesToAdd.Add(CreateDummyRootNode(), navNode);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Handle taking care of schema nodes after a new instance is added.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="instanceChangeRecord"></param>
        /// <param name="classDisplayOptions"></param>
        /// <param name="classFilteringOptions"></param>
        /// <param name="doNotAddNewNode"></param>
        /// <param name="currentNavNode"></param>
        /// <param name="nodesToAdd"></param>
        private static void ApplyChangesForNewInstance_HandleSchemaNode(NavigationControl navigationControl, RepositoryConnection connection, InstanceChangeRecord instanceChangeRecord, ConfigurableNavigationProvider.ClassDisplayOptions classDisplayOptions,
            ConfigurableNavigationProvider.ClassFilteringOptions classFilteringOptions, bool doNotAddNewNode, NavNode currentNavNode, IDictionary<NavNode, NavNode> nodesToAdd)
            {
            if (ConfigurableNavigationProvider.ClassDisplayOptions.Hide == classDisplayOptions)
                {
                // The instance node is not built here, so the branch can load its children when
                // expanded. The node is marked as having children so that it stays expandable.
                if (doNotAddNewNode)
                    {
                    // Take care of problems if there is a first child of node which is not "...More" node
                    navigationControl.MarkNodeAsHasChildren(currentNavNode);
                    }
                else
                    {
                    NavNode newNavNodeInstance = CreateInstanceNavNodeFromRecord(instanceChangeRecord, connection);
                    nodesToAdd.Add(currentNavNode, newNavNodeInstance);
                    }
                }
            else if (ConfigurableNavigationProvider.ClassFilteringOptions.ShowOnlyWithInstances == classFilteringOptions)
                {
                if (ConfigurableNavigationProvider.ClassDisplayOptions.Flat == classDisplayOptions)
                    {
                    if (doNotAddNewNode)
                        {
                        // Take care of problems if there is a first child of node which is not "...More" node
                        navigationControl.MarkNodeAsHasChildren(currentNavNode);
                        }
                    else
                        {
                        // Only class names from the instance's own schema are checked, because
                        // this layout puts class nodes under their schema node.
                        IList<String> classNames = GetExistingClassNames(navigationControl, instanceChangeRecord.ClassOfInstance.Schema.FullName);
                        // The class already has a node, and that class node handles the new
                        // instance when the walk reaches it.
                        if (classNames.Contains(instanceChangeRecord.ClassOfInstance.Name))
                            {
                            return;
                            }
                        NavNode navNode = NavigationNodeCreationHelper.CreateClassNavigationNode(instanceChangeRecord.ClassOfInstance, true);
                        // Currently create class nodes never have a manually set SelectedStyle or HasChildren style,
                        // so we don't need to copy those now. When this changes, we should copy non-null SelectedStyles or HasChildren
                        // styles as needed.
                        nodesToAdd.Add(currentNavNode, navNode);
                        }
                    }
                else // Hierarchical
                    {
                    if (doNotAddNewNode)
                        {
                        // Take care of problems if there is a first child of node which is not "...More" node
                        navigationControl.MarkNodeAsHasChildren(currentNavNode);
                        }
                    else
                        {
                        IECClass instClass = instanceChangeRecord.ClassOfInstance;
                        IList<String> classNames = GetExistingClassNames(navigationControl, instClass.Schema.FullName);
                        if (classNames.Contains(instClass.Name))
                            {
                            return;
                            }
                        IList<IECClass> rootClassesToAdd = new List<IECClass>();
                        // Only the instance's own schema is passed, so base classes from other
                        // schemas stop the climb, and the class that reached them counts as a
                        // root.
                        FindRootClassesToAdd(instClass, new string[]{instClass.Schema.FullName}, ref rootClassesToAdd);
                        foreach (IECClass rootECClass in rootClassesToAdd)
                            {
                            if (false == classNames.Contains(rootECClass.Name) && false == nodesToAdd.ContainsKey(currentNavNode))
                                {
                                NavNode navNode = NavigationNodeCreationHelper.CreateClassNavigationNode(rootECClass, true);
                                // Currently create class nodes never have a manually set SelectedStyle or HasChildren style,
                                // so we don't need to copy those now. When this changes, we should copy non-null SelectedStyles or HasChildren
                                // styles as needed.
                                nodesToAdd.Add(currentNavNode, navNode);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Handle taking care of class nodes after a new instance is added.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="instanceChangeRecord"></param>
        /// <param name="classDisplayOptions"></param>
        /// <param name="classFilteringOptions"></param>
        /// <param name="doNotAddNewNode"></param>
        /// <param name="currentNavNode"></param>
        /// <param name="nodesToAdd"></param>
        private static void ApplyChangesForNewInstance_HandleClassNode(NavigationControl navigationControl, RepositoryConnection connection, InstanceChangeRecord instanceChangeRecord, ConfigurableNavigationProvider.ClassDisplayOptions classDisplayOptions,
            ConfigurableNavigationProvider.ClassFilteringOptions classFilteringOptions, bool doNotAddNewNode, NavNode currentNavNode, IDictionary<NavNode, NavNode> nodesToAdd)
            {
            // This is the instance's own class node. Only the name is compared, not the schema, so
            // a class with the same name in another schema also matches.
            if (currentNavNode.Key.ClassName == instanceChangeRecord.ClassOfInstance.Name)
                {
                if (doNotAddNewNode)
                    {
                    // Take care of problems if there is a first child of node which is not "...More" node
                    navigationControl.MarkNodeAsHasChildren(currentNavNode);
                    }
                else
                    {
                    NavNode newNavNodeInstance = CreateInstanceNavNodeFromRecord(instanceChangeRecord, connection);
                    nodesToAdd.Add(currentNavNode, newNavNodeInstance);
                    }
                }
            else if ((ConfigurableNavigationProvider.ClassDisplayOptions.Hierarchical == classDisplayOptions) &&
                (ConfigurableNavigationProvider.ClassFilteringOptions.ShowOnlyWithInstances == classFilteringOptions))
                {
                if (doNotAddNewNode)
                    {
                    // Take care of problems if there is a first child of node which is not "...More" node
                    navigationControl.MarkNodeAsHasChildren(currentNavNode);
                    }
                else
                    {
                    IList<String> classNames = GetExistingClassNames(navigationControl, instanceChangeRecord.ClassOfInstance.Schema.FullName);
                    if (classNames.Contains(instanceChangeRecord.ClassOfInstance.Name))
                        {
                        return;
                        }
                    IList<IECClass> childClassesToAdd = new List<IECClass>();
                    // FindChildClassesToAdd collects the class that sits directly below
                    // currentNavNode's class on the way up from the instance's class. That class
                    // is the next node to add under this parent.
                    FindChildClassesToAdd(instanceChangeRecord.ClassOfInstance, currentNavNode.Key.ClassName, ref childClassesToAdd);
                    foreach (IECClass childECClass in childClassesToAdd)
                        {
                        if (false == classNames.Contains(childECClass.Name) && false == nodesToAdd.ContainsKey(currentNavNode))
                            {
                            NavNode navNode = NavigationNodeCreationHelper.CreateClassNavigationNode(childECClass, true);
                            // Currently create class nodes never have a manually set SelectedStyle or HasChildren style,
                            // so we don't need to copy those now. When this changes, we should copy non-null SelectedStyles or HasChildren
                            // styles as needed.
                            nodesToAdd.Add(currentNavNode, navNode);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Apply the tree changes associated with Modified ECInstances.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="instanceChangeRecord"></param>
        private static void ApplyChangesForModifiedInstance(NavigationControl navigationControl, RepositoryConnection connection, InstanceChangeRecord instanceChangeRecord)
            {
            IList<NavNode> searchNodesToReplace = new List<NavNode>();
            IDictionary<NavNode, NavNode> nodesToReplaceHashtable = new Dictionary<NavNode, NavNode>();
            NavNode firstNode = navigationControl.GetFirstNode();
            if (null == firstNode)
                {
                return;
                }

            do
                {
                // IsSupportedDisplayItem is checked against the instance's schema, so a search
                // root is checked only if it passes that test too.
                if (ConfigurableECPluginHelper.IsSupportedDisplayItem(firstNode, instanceChangeRecord.ClassOfInstance.Schema.FullName))
                    {
                    string displayItemType = ConfigurableECPluginHelper.GetDisplayItemType(firstNode);

                    if ("ECBrowserSearchRoot_Item" == displayItemType)
                        {
                        // This continue skips the instance-id check below for the node. That is
                        // harmless here, because search roots are never instance nodes.
                        if (!firstNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                            continue;
                        SearchNavNode searchNavNode = firstNode as SearchNavNode;
                        foreach (ECQuery query in searchNavNode.Queries)
                            {
                            if (0 == query.SearchClasses.Count ||
                                ConfigurableECPluginTreeUpdateHelper.ContainsInSearchClassesList(instanceChangeRecord.ClassOfInstance, query.SearchClasses))
                                {
                                if (firstNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                                    {
                                    firstNode.ExtendedData.Remove("AdHocQuerySearchResults");
                                    }
                                searchNodesToReplace.Add(firstNode);
                                break;
                                }
                            }

                        firstNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForSearchNode(searchNavNode.Queries, -1);
                        }
                    // The node is matched on the id from before the change, since the change may
                    // have altered the instance id.
                    if (firstNode.Key.InstanceId == instanceChangeRecord.InstanceIdBeforeChange)
                        {
                        NavNode currentNavNodeParentNode = navigationControl.GetParentNode(firstNode);
                        string parentNodeType = string.Empty;
                        if (null != currentNavNodeParentNode)
                            {
                            parentNodeType = ConfigurableECPluginHelper.GetDisplayItemType(currentNavNodeParentNode);
                            }
                        // Instance nodes under a search root are not replaced one by one. The
                        // whole search node is rebuilt through searchNodesToReplace.
                        if ("ECBrowserSearchRoot_Item" != parentNodeType) // If the search root is the parent, search is running
                            {
                            NavNode newNavNodeInstance = CreateInstanceNavNodeFromRecord(instanceChangeRecord, connection);
                            // Dictionary.Add throws if the same node is matched twice. Each node
                            // is visited only once per walk, so a key cannot repeat.
                            nodesToReplaceHashtable.Add(firstNode, newNavNodeInstance);
                            }
                        }
                    }
                }
            while (null != (firstNode = navigationControl.GetNextNode(firstNode))); // Move next node

            foreach (NavNode currentNavNode in nodesToReplaceHashtable.Keys)
                {
                // keepExpandedNodes is true, so a replaced instance node keeps its expanded
                // branch.
                ConfigurableECPluginTreeUpdateHelper.ReplaceNode(navigationControl, connection, currentNavNode, nodesToReplaceHashtable[currentNavNode], false, true);
                }

            foreach (NavNode searchNode in searchNodesToReplace)
                {
                navigationControl.Collapse(connection, searchNode);
                ConfigurableECPluginTreeUpdateHelper.ReplaceNode(navigationControl, connection, searchNode, searchNode, false, false);
                }
            }

        /// <summary>
        /// Apply the tree changes associated with Deleted ECInstances.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="instanceChangeRecord"></param>
        private static void ApplyChangesForDeletedInstance(NavigationControl navigationControl, RepositoryConnection connection, InstanceChangeRecord instanceChangeRecord)
            {
            IExtendedParameters extendedParameters = navigationControl.ExtendedParameters;
            ConfigurableNavigationProvider.ClassDisplayOptions classDisplayOptions = ConfigurableNavigationProvider.GetClassDisplayOptions(extendedParameters);
            ConfigurableNavigationProvider.ClassFilteringOptions classFilteringOptions = ConfigurableNavigationProvider.GetClassFilteringOptions(extendedParameters);

            IList<NavNode> searchNodesToReplace = new List<NavNode>();
            IList<NavNode> nodesToRemove = new List<NavNode>();
            NavNode firstNode = navigationControl.GetFirstNode();
            if (null == firstNode)
                {
                return;
                }

            do
                {
                if (ConfigurableECPluginHelper.IsSupportedDisplayItem(firstNode, instanceChangeRecord.ClassOfInstance.Schema.FullName) &&
                    firstNode.Key.InstanceId == instanceChangeRecord.InstanceIdBeforeChange)
                    {
                    NavNode currentNavNodeParentNode = navigationControl.GetParentNode(firstNode);
                    string parentNodeType = string.Empty;
                    if (null != currentNavNodeParentNode)
                        {
                        parentNodeType = ConfigurableECPluginHelper.GetDisplayItemType(currentNavNodeParentNode);
                        }
                    // Under a search root, deleting a result triggers a rebuild of the search, and
                    // the node is not removed directly.
                    if ("ECBrowserSearchRoot_Item" == parentNodeType) // If the search root is the parent, search is running
                        {
                        // currentNavNodeParentNode is not null here, because parentNodeType keeps
                        // its empty value when there is no parent.
                        if (currentNavNodeParentNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                            {
                            SearchNavNode searchNavNode = currentNavNodeParentNode as SearchNavNode;
                            if (0 < searchNavNode.Queries.Count)
                                {
                                if (currentNavNodeParentNode.ExtendedData.ContainsKey("AdHocQuerySearchResults"))
                                    {
                                    currentNavNodeParentNode.ExtendedData.Remove("AdHocQuerySearchResults");
                                    }
                                searchNodesToReplace.Add(currentNavNodeParentNode);
                                }
                            }
                        }
                    else if ("ECInstance_Item" != parentNodeType)
                        {
                        // If we are displaying only classes with instances, we can remove the class node
                        // if there would be no other instances of that class displayed.
                        if ((ConfigurableNavigationProvider.ClassDisplayOptions.Hide != classDisplayOptions) &&
                            (ConfigurableNavigationProvider.ClassFilteringOptions.ShowOnlyWithInstances == classFilteringOptions))
                            {
                            if (ConfigurableNavigationProvider.ClassDisplayOptions.Flat == classDisplayOptions)
                                {
                                // If the deleted instance is the only child, or the count is less
                                // than 2, the whole class node goes. Otherwise only the instance
                                // node goes. For example, 1 child removes the class node and 3
                                // children remove just the instance node.
                                if (2 > navigationControl.GetCountOfChildrenNodes(currentNavNodeParentNode))
                                    {
                                    nodesToRemove.Add(currentNavNodeParentNode);
                                    }
                                else
                                    {
                                    nodesToRemove.Add(firstNode);
                                    }
                                }
                            else // Hierarchical
                                {
                                NavNode nodeToRemove = null;
                                // The walk climbs through class ancestors while each one has at
                                // most one child, so the highest class node left empty becomes the
                                // one to remove. It stops at the first ancestor with other
                                // children, or at a node that is not a class.
                                while ((null != currentNavNodeParentNode) && ("ECClass_Item" == parentNodeType))
                                    {
                                    if (1 < navigationControl.GetCountOfChildrenNodes(currentNavNodeParentNode))
                                        {
                                        break;
                                        }
                                    nodeToRemove = currentNavNodeParentNode;
                                    currentNavNodeParentNode = navigationControl.GetParentNode(currentNavNodeParentNode);
                                    if (null != currentNavNodeParentNode)
                                        {
                                        parentNodeType = ConfigurableECPluginHelper.GetDisplayItemType(currentNavNodeParentNode);
                                        }
                                    }

                                if (null != nodeToRemove)
                                    {
                                    nodesToRemove.Add(nodeToRemove);
                                    }
                                else
                                    {
                                    nodesToRemove.Add(firstNode);
                                    }
                                }
                            }
                        else
                            {
                            nodesToRemove.Add(firstNode);
                            }
                        }
                    }
                }
            while (null != (firstNode = navigationControl.GetNextNode(firstNode))); // Move next node

            // Removal happens after the walk is over. Removing a parent also takes the instance
            // node with it, so each node is removed only once.
            foreach (NavNode nodeToRemove in nodesToRemove)
                {
                navigationControl.Remove(nodeToRemove);
                }

            foreach (NavNode searchNode in searchNodesToReplace)
                {
                navigationControl.Collapse(connection, searchNode);
                ConfigurableECPluginTreeUpdateHelper.ReplaceNode(navigationControl, connection, searchNode, searchNode, false, false);
                }
            }

        /// <summary>
        /// Create an ECInstance NavNode from a given InstanceChangeRecord. Try to load it from
        /// the record first, but load it from the DB if we fail to find it in the record.
        /// </summary>
        /// <param name="instanceChangeRecord"></param>
        /// <param name="connection"></param>
        private static NavNode CreateInstanceNavNodeFromRecord(InstanceChangeRecord instanceChangeRecord, RepositoryConnection connection)
            {
            IECClass instanceClass = instanceChangeRecord.ClassOfInstance;
            string instanceLabelPropertyName = InstanceLabel.GetPropertyName(instanceClass);
            IECInstance instance = instanceChangeRecord.InstanceAfterChange;
            // The record's instance is used only if it carries a value for the label property. If
            // it doesn't, the instance is loaded again so that the node shows the right label. A
            // class with no label property accepts any loaded instance.
            if ((null == instance) || ((null != instanceLabelPropertyName) && (null == instance.FindPropertyValue(instanceLabelPropertyName, false, false, false))))
                {
                s_log.debug("ConfigurableECPluginTreeUpdateHelper: ECInstance is not loaded in to the event or it does not have InstanceLabel property loaded.");
                ECQuery query = new ECQuery(instanceClass);
                // Only the label property is selected, because that is all the node needs.
                query.SelectClause.SelectAllProperties = false;
                if (null != instanceLabelPropertyName)
                    {
                    query.SelectClause.SelectedProperties.Add(instanceClass[instanceLabelPropertyName]);
                    }
                // The query uses the id from before the change. For a changed id, that is the id
                // the record gives.
                query.WhereClause.Add(new ECInstanceIdExpression(instanceChangeRecord.InstanceIdBeforeChange));

                PersistenceService service = PersistenceServiceFactory.GetService();

                // A page size of 1 is enough, because the id filter leaves at most one match.
                QueryResults queryResults = service.ExecuteQuery(connection, query, 1/*queryPageSize*/
                    , LoadModifiers.None, null);
                using (queryResults)
                    {
                    if (1 != queryResults.Count)
                        {
                        s_log.error("ConfigurableECPluginTreeUpdateHelper: We expect to find exactly " +
                            "one ECInstance with ECQuery " + query.ToString());
                        // Returning null passes a null node on to the callers, which store it as a
                        // child to add or as the node to replace with.
                        return null;
                        }

                    instance = queryResults[0];
                    }
                }
            // This runs after the using block has disposed the query results. It relies on the
            // instance still being usable after they are gone.
            return NavigationNodeCreationHelper.CreateInstanceNavigationNode(instance, true);
            }

        /// <summary>
        /// Find the class names which already exist in the tree.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="schemaName"></param>
        private static IList<String> GetExistingClassNames(NavigationControl navigationControl, string schemaName)
            {
            return GetExistingClassNames(navigationControl, new string[] { schemaName });
            }

        /// <summary>
        /// Find the class names which already exist in the tree.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="schemaNames"></param>
        private static IList<String> GetExistingClassNames(NavigationControl navigationControl, string[] schemaNames)
            {
            IList<String> classNames = new List<String>();
            NavNode firstNode = navigationControl.GetFirstNode();
            if (null == firstNode)
                {
                return classNames;
                }

            do
                {
                bool nodeIsSupported = false;
                foreach (string schemaName in schemaNames)
                    {
                    if (ConfigurableECPluginHelper.IsSupportedDisplayItem(firstNode, schemaName))
                        {
                        nodeIsSupported = true;
                        break;
                        }
                    }
                if (nodeIsSupported)
                    {
                    string displayItemType = ConfigurableECPluginHelper.GetDisplayItemType(firstNode);
                    if ("ECClass_Item" == displayItemType)
                        {
                        // Class names are gathered without their schema, so a name found in any
                        // listed schema counts as present.
                        classNames.Add(firstNode.Key.ClassName);
                        }
                    }
                }
            while (null != (firstNode = navigationControl.GetNextNode(firstNode))); // Move next node

            return classNames;
            }

        /// <summary>
        /// Create a dummy root node. This node is used when a new instance is added to an empty,
        /// root node hidden tree.
        /// </summary>
        private static NavNode CreateDummyRootNode()
            {
            // This node is only a dictionary key and is never inserted. Its display item type of
            // DummyRootNodeType tells the caller to insert the value at the top level.
            NavNode dummyRootNode = new NavNode("RootNode", "RootNode", "RootNode");
            NamedValueAccessor<StandardDisplayItemType, string>.SetIn(dummyRootNode.ExtendedDataValueSetter,
                ConfigurableECPluginTreeUpdateHelper.DummyRootNodeType);
            return dummyRootNode;
            }

        /// <summary>
        /// Check to see if a List of ECClasses contains a certain ECClass.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <param name="searchClasses"></param>
        private static bool ContainsInSearchClassesList(IECClass ecClass, IList<SearchClass> searchClasses)
            {
            foreach (SearchClass searchClass in searchClasses)
                {
                // A class matches only when both the schema full name and the class name match.
                if ((searchClass.Class.Schema.FullName == ecClass.Schema.FullName) &&
                    (searchClass.Class.Name == ecClass.Name))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Find all the classes in the schema which the new instance derives from.
        /// </summary>
        /// <param name="thisClass"></param>
        /// <param name="acceptableSchemaNames"></param>
        /// <param name="rootClasses"></param>
        private static void FindRootClassesToAdd(IECClass thisClass, string[] acceptableSchemaNames, ref IList<IECClass> rootClasses)
            {
            // A class with no base classes is a root and is added as is. Base classes from schemas
            // outside the list are skipped, so a class whose bases all lie outside adds nothing.
            if ((null == thisClass.BaseClasses) || (0 >= thisClass.BaseClasses.Length))
                {
                rootClasses.Add(thisClass);
                }
            else
                {
                foreach (IECClass baseClass in thisClass.BaseClasses)
                    {
                    bool schemaPartOfQuery = false;
                    foreach (string schemaName in acceptableSchemaNames)
                        {
                        if (schemaName == baseClass.Schema.FullName)
                            {
                            schemaPartOfQuery = true;
                            break;
                            }
                        }

                    if (schemaPartOfQuery)
                        {
                        // Multiple inheritance can reach the same root by two paths, so the list
                        // can hold duplicates. The callers skip names already present in the tree,
                        // but not names already in the list.
                        FindRootClassesToAdd(baseClass, acceptableSchemaNames, ref rootClasses);
                        }
                    }
                }
            }

        /// <summary>
        /// Find all the classes in the schema which derive from the new instance.
        /// </summary>
        /// <param name="thisClass"></param>
        /// <param name="parentClassName"></param>
        /// <param name="childClasses"></param>
        private static void FindChildClassesToAdd(IECClass thisClass, string parentClassName, ref IList<IECClass> childClasses)
            {
            if ((null != thisClass.BaseClasses) && (0 < thisClass.BaseClasses.Length))
                {
                foreach (IECClass baseClass in thisClass.BaseClasses)
                    {
                    // Only bases in the same schema are followed, so a parent class in another
                    // schema is never found.
                    if (baseClass.Schema.FullName == thisClass.Schema.FullName)
                        {
                        if (baseClass.Name == parentClassName)
                            {
                            // The class added is the one one level below the parent, not the
                            // instance's own class, unless that class derives directly from the
                            // parent.
                            childClasses.Add(thisClass);
                            }
                        else
                            {
                            FindChildClassesToAdd(baseClass, parentClassName, ref childClasses);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Replace the old node with the new node on the navigation control. This corrects
        /// the parent relationships as required.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="connection"></param>
        /// <param name="nodeToReplace"></param>
        /// <param name="nodeToReplaceWith"></param>
        /// <param name="updateChildNodes"></param>
        /// <param name="keepExpandedNodes"></param>
        private static void ReplaceNode(NavigationControl navigationControl, RepositoryConnection connection, NavNode nodeToReplace, NavNode nodeToReplaceWith, bool updateChildNodes, bool keepExpandedNodes)
            {
            // Fix the Parent->Child relationship
            if (!Object.ReferenceEquals(nodeToReplace, nodeToReplaceWith))
                {
                NavNode parent = (NavNode)NavigationHelper.GetParentNode(nodeToReplace);
                if (null != parent)
                    {
                    NavigationHelper.SetParentNode(nodeToReplaceWith, parent);
                    }
                else
                    {
                    NavigationHelper.RemoveParentNode(nodeToReplaceWith);
                    }
                }

            // NavigationControl.ReplaceNode is called only after the parent link is set, so the
            // new node already points at the old node's parent.
            navigationControl.ReplaceNode(connection, nodeToReplace, nodeToReplaceWith, updateChildNodes, keepExpandedNodes);
            }

        /// <summary>
        /// Insert the child node in the navigation control. This corrects the
        /// parent relationships as required.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="parentNavNode"></param>
        /// <param name="newNavNode"></param>
        /// <param name="insertAsFirst"></param>
        private static void InsertChildNode(NavigationControl navigationControl, NavNode parentNavNode, NavNode newNavNode, bool insertAsFirst)
            {
            // Fix the Parent->Child relationship
            NavigationHelper.SetParentNode(newNavNode, parentNavNode);

            navigationControl.InsertChildNode(parentNavNode, newNavNode, insertAsFirst);
            }

        /// <summary>
        /// Insert the root node in the navigation control. This corrects the
        /// parent relationships as required.
        /// </summary>
        /// <param name="navigationControl"></param>
        /// <param name="newNavNode"></param>
        /// <param name="connection"></param>
        /// <param name="insertAsFirst"></param>
        private static void InsertRootNode(NavigationControl navigationControl, NavNode newNavNode, RepositoryConnection connection, bool insertAsFirst)
            {
            // Fix the Parent->Child relationship
            NavigationHelper.RemoveParentNode(newNavNode);

            navigationControl.InsertRootNode(newNavNode, connection, insertAsFirst);
            }

        #region Static Variables

        private const string DummyRootNodeType = "DummyRootNodeType";

        private static ILogger s_log = LoggerManager.CreateLogger("ConfigurableECPlugin");

        /// <summary>
        /// This is a timer which fires every so often to fix the navigation control
        /// when it gets processed multiple change events at the same time.
        /// </summary>
        private static System.Timers.Timer s_navigationControlRefreshTimer = new System.Timers.Timer(300);
        private static IList<NavigationControl> s_navigationControlsToRefresh = new List<NavigationControl>();

        #endregion Static Variables

        #region Static Class

        static ConfigurableECPluginTreeUpdateHelper()
            {
            // The handler is wired once, in the static constructor, so every queued control is
            // served by the one shared timer.
            s_navigationControlRefreshTimer.Elapsed += TimeHasElapsed;
            }

        #endregion Static Class
        }
    }
