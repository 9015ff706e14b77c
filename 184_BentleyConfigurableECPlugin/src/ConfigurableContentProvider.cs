/*
 * Supplies the content shown for a selected navigation node. GetContents runs each query of the
 * content group, shapes its results into one pageable container and returns the total element
 * count. UpdateContents turns instance change records into containers of new, modified and deleted
 * instances, or asks for a full refresh. How each container is shaped depends on the display item
 * type read from the node's extended data, on an optional focused tree node and on the group's
 * display type. Helpers walk relationship paths, related instance graphs or select criteria to add
 * related property fields to the group, and search results are cached on the search node before a
 * tree update event is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.Exceptions;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.EC.Plugin;

namespace Bentley.ConfigurableECPlugin
    {
    /// <summary>
    /// The class declares only constants, so it carries no state of its own between calls; every
    /// method works from its arguments, the static factory services and the content group it is
    /// handed.
    /// </summary>
    [ECExtension]
    public class ConfigurableContentProvider : ContentProvider
        {
        public const string DISPLAY_TYPE_DELAYEDINFO = "DelayedInfo";
        /// <summary>
        /// This name and the id below form the pair returned by GetECPluginIdentifier; the id text
        /// differs from the name text and is used exactly as written.
        /// </summary>
        private const string PROVIDER_NAME = "ConfigurableContentProvider";
        private const string PROVIDER_ID = "ConfigurableNavigationProvider";
        /// <summary>
        /// Joins relationship specifiers and property names into field accessors, so a specifier
        /// text S and property Name give the accessor "S.Name".
        /// </summary>
        internal const string PROPERTY_DELIMITER = ".";
        internal const string SPECIFIER_DELIMITER = ".";

        public ConfigurableContentProvider()
            : base()
            {
            }
  
        /// <summary>
        /// Appends exactly one container per query of contentGroup to the caller's list and returns
        /// the sum of their counts. It returns 0 without adding anything for an unsupported
        /// connection, a selected node with no display item type, a missing or non-standard node
        /// key, or a group with null Queries. It throws for a null connection or contentGroup, or
        /// when the connection is not open. A focused tree node, multi-selection items and display
        /// options are read from extendedParameters.
        /// </summary>
        public override int GetContents(RepositoryConnection connection, IList<ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters)
            {
            // navNode stays the originally selected item for the whole method, while currentNode
            // may later be replaced by a focused node or a parent. The relationship direction, the
            // key class name, the adhoc query flag, the single-selection id and the search-node
            // caching all read navNode, not currentNode.
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            // validate parameters
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // For now we only support SqlConnection
            if (!ConfigurableECPluginHelper.IsConnectionSupported(connection))
                return 0;
            
            // Set to true only when a focused node is supplied. It then selects the FlexibleGrid
            // branch for instance items, skips the property-pane loading and enables the
            // IndicesToSelect step at the end.
            bool searchResultsAsTreeNodes = false;
            string displayItemType = null;
            NavNode currentNode = navNode;

            // With nothing selected, displayItemType stays null, which is not the search root
            // constant, so a focused node can still supply the content; without one, the check
            // below returns 0.
            if (currentNode != null)
                {
                NamedValueAccessor<DisplayItemType, string>.TryGetFrom(currentNode.ExtendedData, out displayItemType);

                if (displayItemType == null)
                    return 0;
                }


            FocusedNodeData focusedNodeData;

            // A search root node ignores any focused node, so search results are never treated as
            // tree nodes here.
            if (displayItemType != ECBrowserConstants.ECBrowserSearchRootItem)
                {
                focusedNodeData = null;
                // The as cast yields null for a value of any other type, and a null value is
                // treated the same as having no focused node.
                if (extendedParameters != null && extendedParameters.ContainsKey("ConfigurableFocusNode"))
                    {
                    focusedNodeData = extendedParameters["ConfigurableFocusNode"] as FocusedNodeData;
                    }
            
                if (focusedNodeData != null && focusedNodeData.FocusedNode != null)
                    {
                    searchResultsAsTreeNodes = true;
                    currentNode = focusedNodeData.FocusedNode;

                    // A focused leaf marked NODE_HAS_NO_CHILDREN is swapped for its parent, so the
                    // later steps work from the parent node. GetParentNode can give null, which
                    // the next checks turn into a return of 0.
                    if (currentNode.ExtendedData.ContainsKey("NODE_HAS_NO_CHILDREN"))
                        currentNode = NavigationHelper.GetParentNode(currentNode) as NavNode;
                    }
                }

            // Together with the check below, any null currentNode at this point makes the method
            // return 0.
            if (currentNode == null && !searchResultsAsTreeNodes)
                return 0;

            // Get the EC content from the navigation node...
            if (currentNode == null || currentNode.Key == null || !currentNode.Key.TypeSystem.Equals("StandardDisplayItemTypes"))
                {
                return 0;
                }
            // currentNode may be replaced here, so the display item type is read again from the
            // node that results.
            currentNode = DelayedInfoRenderer.GetParentNodeIfTooManyItems(currentNode);
            // Try to get the display item info
            NamedValueAccessor<DisplayItemType, string>.TryGetFrom(currentNode.ExtendedData, out displayItemType);
            if (null == displayItemType)
                return 0;

            // The open-state check comes after the node checks, so a closed connection only throws
            // when there is a node that would be served.
            RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            if (repositoryConnectionService.GetState(connection, null) != ConnectionState.Open)
                {
                // Throws if connection is invalid or not open
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                } 

            // validate parameters

            if (null == contentGroup)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));
            // A null contentGroup throws, but a group with null Queries is a normal empty result
            // with no containers added.
            if (contentGroup.Queries == null)
                return 0;

            if (currentNode != null)
                NamedValueAccessor<DisplayItemType, string>.TryGetFrom(currentNode.ExtendedData, out displayItemType);

            // True only when more than one distinct instance id is selected; two selected items
            // sharing one id count as a single selection, so the relationship branch below still
            // applies.
            bool isMultiSelection = false;
            // Used as a set of selected instance ids, with null values; at the end it marks which
            // rows of a FlexibleGrid become selected.
            IDictionary<string, object> displayItemsIds = new Dictionary<string, object>();
            if (extendedParameters != null && extendedParameters.ContainsKey("MultiSelectionSelectedItems"))
                {
                // The stored value must be an IList<AUIDisplayItem> for this cast to succeed; a
                // null list is tolerated and leaves the id set empty.
                IList<AUIDisplayItem> selectedItems = (IList<AUIDisplayItem>)extendedParameters["MultiSelectionSelectedItems"];
                if (selectedItems != null)
                    {
                    foreach (AUIDisplayItem selectedItem in selectedItems)
                        {
                        if (selectedItem != null && selectedItem.Key != null && selectedItem.Key.InstanceId != null)
                            {
                            // Duplicate ids are skipped because Dictionary.Add throws
                            // ArgumentException on a key that is already present.
                            if (!displayItemsIds.ContainsKey(selectedItem.Key.InstanceId))
                                displayItemsIds.Add(selectedItem.Key.InstanceId, null);
                            }
                        }
                    }

                if (displayItemsIds.Count > 1)
                    isMultiSelection = true;
                }
            else if (navNode != null && navNode.Key != null && navNode.Key.InstanceId != null)
                {
                // Without a multi-selection parameter, only the originally selected node's
                // instance id is recorded.
                displayItemsIds.Add(navNode.Key.InstanceId, null);
                }

            // Create the ContentData object

            // put all queries in contentGroup, but don't return any results if a hierarchy query
            int contentCount = 0;

            // Need to decide if displaying the relationship type or the related type if there is a common relationship type.
            List<NavNode> nodes = new List<NavNode>();
            // Read once from extendedParameters and reused for every query.
            // GroupByRelationshipType is passed on when search results are turned into navigation
            // nodes.
            ConfigurableNavigationProvider.RelationshipClassShowing currentShowOption = ConfigurableNavigationProvider.GetRelationshipClassShowingOption(extendedParameters);
            bool displayingRelationshipTypesForSearch = (currentShowOption == ConfigurableNavigationProvider.RelationshipClassShowing.GroupByRelationshipType);
            ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption = ConfigurableNavigationProvider.GetShowHiddenTypesOption(extendedParameters);
            // Four branches choose how the results become a container: relationship items with a
            // single selection, focused instance items in a FlexibleGrid, composed-instance
            // groups, and everything else.
            foreach (ECQuery query in contentGroup.Queries)
                {
                // Runs before ExecuteQuery. Its result tells whether the query is ordered, which
                // decides whether unordered search-root results are sorted in memory and is passed
                // on when nodes are created.
                bool ordering = ConfigurableECPluginSortHelper.PrepareQueryForSorting(query);

                // make the query
                QueryResults queryResults = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, pageSize, extendedParameters);

                // Create content data and add to container list
                ContentProviderPageableContainer container = null;
                // Relationship class node with a single selection: the query returns the parent
                // instances, and only the instances related through relationships matching the
                // selected node's class and direction are kept.
                if (ECBrowserConstants.ECRelationshipClassItem == displayItemType && !isMultiSelection)
                    { 
                    try
                        {
                        // The direction comes from navNode, the originally selected relationship
                        // node, even when currentNode was replaced.
                        RelatedInstanceDirection direction = NavigationNodeCreationHelper.GetRelationshipDirectionFromRelationClassDisplayItem(navNode);

                        List<IECInstance> filteredRelationships = new List<IECInstance>();
                        foreach (IECInstance instance in queryResults.ElementsInAllPages)
                            {
                            // get relationships for instance
                            IECRelationshipInstanceCollection relationshipsCollection = instance.GetRelationshipInstances();
                            foreach (IECRelationshipInstance relationshipInstance in relationshipsCollection)
                                {
                                // navNode.Key.ClassName names the relationship class here, so only
                                // relationship instances of that class in the given direction
                                // pass.
                                if (ConfigurableECPluginHelper.CompareClassAndDirection(relationshipInstance, navNode.Key.ClassName, direction, instance))
                                    {
                                    // get related instance and add
                                    IECInstance relatedInstance = ConfigurableECPluginHelper.GetRelatedInstance(direction, relationshipInstance);
                                    filteredRelationships.Add(relatedInstance);
                                    }
                                }
                            // Re-sort by related instance IF the relationship is not ordered.
                            if (query.SelectClause.SelectedRelatedInstances.Count == 1)
                                {
                                // Sorting happens only when the query selects exactly one
                                // related-instance criterion whose relationship is not ordered. It
                                // runs once per parent inside the loop, so the last pass orders
                                // the whole collected list.
                                RelatedClassSpecifier specifier = query.SelectClause.SelectedRelatedInstances[0].RelatedClassSpecifier;
                                if (!ConfigurableECPluginSortHelper.IsRelationshipOrdered(connection, specifier.RelationshipClass, direction))
                                    {
                                    // The sort key is the related class's instance-label property,
                                    // used only when it is found among that class's local
                                    // properties; otherwise the list keeps the order in which it
                                    // was collected.
                                    string relatedPropertyName = InstanceLabel.GetPropertyName(specifier.RelatedClass);
                                    if (!string.IsNullOrEmpty(relatedPropertyName) && specifier.RelatedClass.FindLocalProperty(relatedPropertyName) != null)
                                        filteredRelationships.Sort(new ConfigurableInstanceComparer(relatedPropertyName, true));
                                    }
                                }
                            }

                        // anonymous iterator to match the results type
                        IList<object> resultsAsObjects = new List<object>();
                        // Composed-instance groups need each instance wrapped in a single-element
                        // ECInstanceList; other display types take the instance itself.
                        foreach (IECInstance instance in filteredRelationships)
                            {
                            if (contentGroup.DisplayType == ConfigurableViewProvider.DISPLAY_TYPE_COMPOSEDINSTANCES)
                                {
                                resultsAsObjects.Add(ConfigurableContentProvider.CreateECInstanceListFromECInstance(instance));
                                }
                            else
                                {
                                resultsAsObjects.Add(instance);
                                }
                            }

                        // create container from object list
                        ForwardCursorDataSupplier<object> dataSupplier = new ForwardCursorDataSupplier<object>(resultsAsObjects);
                        // The count is that of the filtered list, not of queryResults, because
                        // only related instances become rows.
                        container = new ContentProviderPageableContainer(contentGroup, connection, resultsAsObjects.Count, pageSize, dataSupplier);
                        }
                    finally
                        {
                        // All results were copied into lists, so queryResults is no longer needed;
                        // finally disposes it even when filtering throws.
                        queryResults.Dispose();
                        }

                    // nodes aren't returned, or this will loop infinitely
                    }
                else if (ECBrowserConstants.ECInstanceItem == displayItemType && searchResultsAsTreeNodes && contentGroup.DisplayType == "FlexibleGrid")
                    {
                    // Instance node under a focused tree node shown in a FlexibleGrid: the rows
                    // are the instances related to each query result, not the results themselves.
                    try
                        {
                        IList<object> resultsAsObjects = GetResultsRelatedAsObjects(queryResults, showHiddenTypesOption, connection, displayItemType, contentGroup);

                        // create container from object list
                        ForwardCursorDataSupplier<object> dataSupplier = new ForwardCursorDataSupplier<object>(resultsAsObjects);
                        container = new ContentProviderPageableContainer(contentGroup, connection, resultsAsObjects.Count, pageSize, dataSupplier);
                        }
                    finally
                        {
                        queryResults.Dispose();
                        }
                    // nodes aren't returned, or this will loop infinitely
                    }

                // Users sometimes specify property pane view with flexible grid query.
                // In this scenario we cannot supply composed instance,
                // if user navigates with tree.
                else if (contentGroup.DisplayType == ConfigurableViewProvider.DISPLAY_TYPE_COMPOSEDINSTANCES)
                    {
                    // Composed-instance groups wrap every result. When the display type is the
                    // search root, the results also become navigation nodes before finally
                    // disposes them.
                    try
                        {
                        // anonymous iterator to match the results type
                        IList<object> resultsAsObjects = new List<object>();
                        foreach (IECInstance instance in queryResults.ElementsInAllPages)
                            {
                            resultsAsObjects.Add(ConfigurableContentProvider.CreateECInstanceListFromECInstance(instance));
                            }

                        // create container from object list
                        ForwardCursorDataSupplier<object> dataSupplier = new ForwardCursorDataSupplier<object>(resultsAsObjects);
                        // The last argument to CreateNodesFromInstances below is true unless the
                        // selected node carries ConfigurableNavigationProviderCustomAdhocQuery
                        // data.
                        container = new ContentProviderPageableContainer(contentGroup, connection, resultsAsObjects.Count, pageSize, dataSupplier);
        
                        // if this is the node for search results, convert to nodes
                        if (!string.IsNullOrEmpty(displayItemType) && ECBrowserConstants.ECBrowserSearchRootItem == displayItemType)
                            nodes.AddRange(ConfigurableNavigationProvider.CreateNodesFromInstances(queryResults, displayingRelationshipTypesForSearch, extendedParameters, ordering, !navNode.ExtendedData.ContainsKey("ConfigurableNavigationProviderCustomAdhocQuery")));
                        }
                    finally
                        {
                        queryResults.Dispose();
                        }
                    }
                else 
                    {
                    // Tracks whether the results were copied into a list. Only then is
                    // queryResults disposed; in the other path the container's data supplier wraps
                    // queryResults itself, so it is left undisposed here.
                    bool createdForwardCursor = false;
                    try
                        {
                        // An unordered search-root query is copied and sorted in memory; an
                        // ordered one keeps the order the query produced.
                        if (ECBrowserConstants.ECBrowserSearchRootItem == displayItemType  && !ordering)
                            {
                            createdForwardCursor = true;
                            // anonymous iterator to match the results type                     
                            List<object> resultsAsObjects = new List<object>();
                            foreach (IECInstance instance in queryResults.ElementsInAllPages)
                                {
                                resultsAsObjects.Add(instance);
                                }
                            // many of the objects in the node are related instances which must sort separately from those
                            // in the original class sorted by this query.
                            resultsAsObjects.Sort(new ConfigurableObjectComparerMulticlass());
                            ForwardCursorDataSupplier<object> dataSupplier = new ForwardCursorDataSupplier<object>(resultsAsObjects);
                            container = new ContentProviderPageableContainer(contentGroup, connection, resultsAsObjects.Count, pageSize, dataSupplier);
                            }
                        else
                            {
                            // Each search 'result' must be a field of the QueryResults object
                            PageableContainerRandomAccessDataSupplierAdapter<object, IECInstance> dataSupplier = new PageableContainerRandomAccessDataSupplierAdapter<object, IECInstance>(queryResults);
                            // Random-access adapter over queryResults; the count is
                            // queryResults.Count, and node creation below reads the same results.
                            container = new ContentProviderPageableContainer(contentGroup, connection, queryResults.Count, pageSize, dataSupplier);
                            }

                        // if this is the node for search results, convert to nodes
                        if (!string.IsNullOrEmpty(displayItemType) && ECBrowserConstants.ECBrowserSearchRootItem == displayItemType)
                            nodes.AddRange(ConfigurableNavigationProvider.CreateNodesFromInstances(queryResults, displayingRelationshipTypesForSearch, extendedParameters, ordering, !navNode.ExtendedData.ContainsKey("ConfigurableNavigationProviderCustomAdhocQuery")));
                        }
                    finally
                        {
                        if (createdForwardCursor)
                            queryResults.Dispose();
                        }
                    }
                // Every branch assigns container unless an exception escapes, so each query
                // contributes one container and its Count to the total.
                contentProviderPageableContainers.Add(container);
                contentCount += container.Count;

                // if this is not a hierarchal query, load the propertypane
                if (!searchResultsAsTreeNodes)
                    {
                    // For instance or class nodes, or a query flagged RELATED_ITEMS_ADDED,
                    // related-item fields are added for whichever specifications have data in the
                    // containers gathered so far, including those of earlier queries.
                    if (ECBrowserConstants.ECInstanceItem == displayItemType || ECBrowserConstants.ECClassItem == displayItemType 
                        || query.ExtendedData.ContainsKey("RELATED_ITEMS_ADDED"))
                        {
                        // load the propertypane.
                        LoadFieldDisplayInfosFromRelated(ref contentGroup, query, showHiddenTypesOption, contentProviderPageableContainers, connection);
                        // Skips the search-root related-field step below for this query.
                        continue;
                        }
                        
                    }
                // Related instances selected from search roots can lead to new instances showing up in the search result,
                // even if they dont exist nonrelationally, for the sake of the adhoc query tool, add these instances.
                if (!searchResultsAsTreeNodes && ECBrowserConstants.ECBrowserSearchRootItem == displayItemType)
                    {
                    // This block needs the search root display type, so the flatView argument
                    // below is always false and the field accessors keep the full relationship
                    // path.
                    List<IECInstance> relInstances = new List<IECInstance>();
                    foreach (RelatedInstanceSelectCriteria relatedSpecifier in query.SelectClause.SelectedRelatedInstances)
                        {
                        // One call per top-level related-instance criterion; the call recurses
                        // through its child criteria.
                        LoadRelatedFieldsFromCriteria(ref contentGroup, relatedSpecifier, "", relInstances, showHiddenTypesOption, contentProviderPageableContainers, connection, ECBrowserConstants.ECBrowserSearchRootItem != displayItemType);
                        }
                    }
                }

            // Caching happens only when the original selection is a SearchNavNode. currentNode is
            // passed and must itself be a SearchNavNode because the method throws on null, and
            // updateNode is true only when currentNode is still the selected node.
            if (nodes != null && navNode != null && navNode is SearchNavNode)
                CacheSearchResultsForTreeNodes(connection, currentNode as SearchNavNode, nodes, navNode == currentNode);
            
            // Finds the rows to select. The display type is FlexibleGrid here, so no container
            // holds ECInstanceList wrappers and each element is read as an IECInstance.
            if (searchResultsAsTreeNodes && contentGroup.DisplayType == "FlexibleGrid")
                {
                // The index runs across all containers in order; with containers of 3 and 2
                // elements, a selected id on the second element of the second container gives
                // index 4.
                int index = 0;
                IList<int> newIndicesToSelect = new List<int>(displayItemsIds.Count);
                foreach (ContentProviderPageableContainer container in contentProviderPageableContainers)
                    {
                    foreach (IECInstance instance in container.ElementsInAllPages)
                        {
                        if (displayItemsIds.ContainsKey(instance.InstanceId))
                            newIndicesToSelect.Add(index);
                        index++;
                        }
                    }
                // The key is added only when at least one row matches; UpdateContents removes it
                // before doing anything else.
                if (newIndicesToSelect.Count > 0)
                    contentGroup.CustomAttributes.Add("IndicesToSelect", newIndicesToSelect);
                }
			return contentCount;
            }

        /// <summary>
        /// Builds the rows for a focused instance node. For each parent result it first adds
        /// related fields to the group, then groups the instances at the far end of each of its
        /// relationships by relationship class. Groups of ordered relationships are appended first
        /// in dictionary enumeration order, keeping the order in which their members were added.
        /// The members of all unordered groups are then merged and sorted together with
        /// ConfigurableInstanceComparerMulticlass.
        /// </summary>
        private IList<object> GetResultsRelatedAsObjects(QueryResults results, ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption, RepositoryConnection connection, string displayItemType, ContentGroup contentGroup)
            {
            // Whether a group counts as ordered is decided from the first relationship instance of
            // that class and its direction; later instances of the same class reuse that answer.
            IDictionary<IECRelationshipClass, InstanceGroupingData> relationshipGroupedResults = new Dictionary<IECRelationshipClass, InstanceGroupingData>();
            List<IECInstance> resultCategories = new List<IECInstance>();
            foreach (IECInstance parent in results.ElementsInAllPages)
                {
                // get relationships for instance
                IECRelationshipInstanceCollection relationshipsCollection = parent.GetRelationshipInstances();
                // Its only caller handles ECInstanceItem nodes, so the last argument is true and
                // the field accessors built there are bare property names.
                LoadRelatedFieldsFromResults(ref contentGroup, relationshipsCollection, parent, "", resultCategories, showHiddenTypesOption, connection, ECBrowserConstants.ECBrowserSearchRootItem != displayItemType);
                foreach (IECRelationshipInstance relationshipInstance in relationshipsCollection)
                    {
                    RelatedInstanceDirection direction;
                    // The parent is the target of a backward relationship, so the related instance
                    // is its source; otherwise it is the target.
                    if (relationshipInstance.Target == parent)
                        {
                        direction = RelatedInstanceDirection.Backward;
                        }
                    else
                        {
                        direction = RelatedInstanceDirection.Forward;
                        }

                    IECInstance relatedInstance = (relationshipInstance.Target == parent ? relationshipInstance.Source : relationshipInstance.Target);
                    IECRelationshipClass relationshipClass = relationshipInstance.ClassDefinition as IECRelationshipClass;
                    InstanceGroupingData expandos;
                    if (relationshipGroupedResults.ContainsKey(relationshipClass))
                        {
                        expandos = relationshipGroupedResults[relationshipClass];
                        }
                    else
                        {
                        expandos = new InstanceGroupingData(ConfigurableECPluginSortHelper.IsRelationshipOrdered(connection, relationshipInstance.ClassDefinition as IECRelationshipClass, direction));
                        relationshipGroupedResults.Add(relationshipClass, expandos);
                        }
                    
                    // The same related instance reached through two relationship instances is
                    // added twice, once per relationship.
                    expandos.Children.Add(relatedInstance);
                    }
                }
            
            // re-assemble list, ordered relationships first in their own order,
            // then the unordered ones, sorted
            List<IECInstance> sortedChildren = new List<IECInstance>();
            // Holds the members of every unordered group; they are sorted as one list instead of
            // per relationship class.
            List<IECInstance> sortedChildrenRelationships = new List<IECInstance>();
            foreach (KeyValuePair<IECRelationshipClass, InstanceGroupingData> pair in relationshipGroupedResults)
                {
                if (pair.Value.IsOrdered)
                    sortedChildren.AddRange(pair.Value.Children);
                else
                    sortedChildrenRelationships.AddRange(pair.Value.Children);
                }
            // sort children relationships by displayed label
            sortedChildrenRelationships.Sort(new ConfigurableInstanceComparerMulticlass());
            // Ordered members come first, followed by the sorted unordered members.
            sortedChildren.AddRange(sortedChildrenRelationships);

            // anonymous iterator to match the results type
            IList<object> resultsAsObjects = new List<object>();
            // Composed-instance groups get each row wrapped in a single-element ECInstanceList.
            foreach (IECInstance instance in sortedChildren)
                {
                if (contentGroup.DisplayType == ConfigurableViewProvider.DISPLAY_TYPE_COMPOSEDINSTANCES)
                    {
                    resultsAsObjects.Add(ConfigurableContentProvider.CreateECInstanceListFromECInstance(instance));
                    }
                else
                    {
                    resultsAsObjects.Add(instance);
                    }
                }

            return resultsAsObjects;
            }

        /// <summary>
                   /// Determines if the data supplied by the returned container updated the given element
                   /// </summary>
        private static bool IsClassDataPresent(IList<ContentProviderPageableContainer> containers, ConfigurableViewProvider.RelatedPathElement element, IECClass parent, IECClass target)
            {
            // Scans every element of every container. A List<IECInstance> element is represented
            // by its first item, and the class check below uses exact equality, so instances of a
            // class derived from parent do not match.
            foreach (ContentProviderPageableContainer container in containers)
                {
                foreach (object obj in container.ElementsInAllPages)
                    {
                    IECInstance instance;
                    if (obj is List<IECInstance>)
                        instance = (obj as List<IECInstance>)[0];
                    else
                        instance = obj as IECInstance;
                    if (instance.ClassDefinition == parent && FindDataInRelationships(instance, element, 0, target))
                               return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Walks element.SpecifierList depth first from instance. At each level below the last it
        /// follows relationships whose end, Target for Forward and Source for Backward, Is the
        /// specifier's related class. At the last level it looks for an end whose class equals
        /// target exactly. For specifiers A-to-B Forward and B-to-C Backward with target C, level 0
        /// follows targets that are a B, and level 1 returns true when a source's class is C. The
        /// caller ensures SpecifierList is not empty.
        /// </summary>
        private static bool FindDataInRelationships(IECInstance instance, ConfigurableViewProvider.RelatedPathElement element, int currentLevel, IECClass target)
            {
            // get relationships for instance
            IECRelationshipInstanceCollection relationshipsCollection = instance.GetRelationshipInstances();
            foreach (IECRelationshipInstance relationshipInstance in relationshipsCollection)
                {
                // At the last level a match returns at once; a miss moves on to the next
                // relationship rather than recursing further.
                if (currentLevel == element.SpecifierList.Count - 1)
                    {
                    // at the end of the relationship path, check for target data
                    if ((element.SpecifierList[currentLevel].RelatedDirection == RelatedInstanceDirection.Forward && relationshipInstance.Target.ClassDefinition == target)
                               || (element.SpecifierList[currentLevel].RelatedDirection == RelatedInstanceDirection.Backward && relationshipInstance.Source.ClassDefinition == target))
                        {
                        return true;
                        }
                    }
                // continue evaluating the relationship tree
                else if (element.SpecifierList[currentLevel].RelatedDirection == RelatedInstanceDirection.Forward && relationshipInstance.Target.ClassDefinition.Is(element.SpecifierList[currentLevel].RelatedClass) )
                            {
                            // Recursion only returns on success, so a failing branch falls through
                            // to try the remaining relationships at this level.
                            if (FindDataInRelationships(relationshipInstance.Target, element, currentLevel + 1, target))
                                {
                                return true;
                                }
                            }
                else if (element.SpecifierList[currentLevel].RelatedDirection == RelatedInstanceDirection.Backward &&  relationshipInstance.Source.ClassDefinition.Is(element.SpecifierList[currentLevel].RelatedClass) )
                    {
                    if (FindDataInRelationships(relationshipInstance.Source, element, currentLevel + 1, target))
                        {
                        return true;
                        }
                    }
                }
            // Reached when no relationship at this level leads to the target, including when the
            // instance has no relationships.
            return false;
            }

        /// <summary>
        /// Adds property-pane fields for the related-items display specifications of every search
        /// class in the query, but only for paths that have data in the containers. With listed
        /// derived classes, fields are made per derived class that resolves and has data; otherwise
        /// they are made for the last specifier's related class. All fields from all search classes
        /// are sorted once and merged into the group.
        /// </summary>
        private static void LoadFieldDisplayInfosFromRelated(ref ContentGroup group, ECQuery query, ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption, IList<ContentProviderPageableContainer> containers, RepositoryConnection connection)
            {
            List<FieldDisplayInfo> relatedProperties = new List<FieldDisplayInfo>();
            // Any option other than Hide shows hidden properties.
            bool showHidden = (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide != showHiddenTypesOption);
            // anonymous iterator to match the results type
            List<IECInstance> resultCategories = new List<IECInstance>();
            foreach (SearchClass search in query.SearchClasses)
                {
                IECClass currentClass = search.Class;

                // A search class with no specifications adds no fields.
                IEnumerable<RelatedItemsDisplaySpecification> localSpecifications = ConfigurableViewProvider.GetSpecificationsForClass(connection, currentClass);

                if (null != localSpecifications)
                    {
                    // The schema context is fetched once per search class and resolves both the
                    // relationship path and the derived class names.
                    object context = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
                    foreach (RelatedItemsDisplaySpecification specification in localSpecifications)
                        {
                        ConfigurableViewProvider.RelatedPathElement path = new ConfigurableViewProvider.RelatedPathElement(specification, context, currentClass.Schema);
                        // Specifications whose path resolves to no specifiers are skipped, which
                        // also keeps FindDataInRelationships from indexing an empty list.
                        if (path.SpecifierList.Count != 0)
                            {
                            IList<string> derivedClasses = specification.DerivedClasses;
                            if (null != derivedClasses && derivedClasses.Count > 0)
                                {
                                foreach (string derivedClass in derivedClasses)
                                    {
                                    IECClass derived = ConfigurableViewProvider.ObtainClassFromString(derivedClass, context, currentClass.Schema);
                                    // Derived class names that do not resolve, or that have no
                                    // data in the containers, add no fields.
                                    if (null != derived && IsClassDataPresent(containers, path, search.Class, derived))
                                        {
                                        //add properties.
                                        string derivedPath = "";
                                        // Rebuilds the path with the last specifier's related
                                        // class replaced by the derived class: specifiers S1 and
                                        // S2 with derived class D give "S1" + "." + the text of S2
                                        // rebuilt with D.
                                        foreach (RelatedClassSpecifier related in path.SpecifierList)
                                            {
                                            if (related == path.SpecifierList[path.SpecifierList.Count - 1])
                                                {
                                                RelatedClassSpecifier derivedSpecifier = new RelatedClassSpecifier(related.RelationshipClass, related.RelatedDirection, derived);
                                                if (!string.IsNullOrEmpty(derivedPath))
                                                    derivedPath += PROPERTY_DELIMITER;
                                                derivedPath += derivedSpecifier.ToString();
                                                }
                                            else
                                                {
                                                if (!string.IsNullOrEmpty(derivedPath))
                                                    derivedPath += PROPERTY_DELIMITER;
                                                derivedPath += related.ToString();
                                                }
                                            }
                                        // Iterating an IECClass yields its properties, so every
                                        // property of the derived class is considered.
                                        foreach (IECProperty property in derived)
                                            {
                                            // The label is the property name rather than its
                                            // display label, and the five-argument overload marks
                                            // the field as multi-level.
                                            if (showHidden || !ConfigurableECPluginHelper.IsHidden(property))
                                                relatedProperties.Add(CreateRelatedPropertyField(property, derivedPath + PROPERTY_DELIMITER + property.Name, property.Name, resultCategories, derived));
                                            }
                                        }
                                    }
                                }
                            else
                                {
                                // Without derived classes, the target is the related class of the
                                // last specifier, and the accessor prefix below is the
                                // specification's RelationshipPath text itself.
                                IECClass target = path.SpecifierList[path.SpecifierList.Count - 1].RelatedClass;
                                if (null != target && IsClassDataPresent(containers, path, search.Class, target))
                                    {
                                    //add properties.
                                    foreach (IECProperty property in target)
                                        {
                                        if (showHidden || !ConfigurableECPluginHelper.IsHidden(property))
                                            relatedProperties.Add(CreateRelatedPropertyField(property, specification.RelationshipPath + PROPERTY_DELIMITER + property.Name, property.Name, resultCategories, target));
                                        }
                                    }
                                }
                            }
                        }
                    }
                
                }

            // Sort all field coming from related items.
            relatedProperties.Sort(new FDIComparer());
            // Merging happens once, after the fields of all search classes are sorted together.
            ConfigurableContentProvider.AddRelatedPropertyFields(ref group, relatedProperties);
            }

        /// <summary>
        /// Merges fields into the group in the order given. A field whose PropertyAccessor equals
        /// that of an existing field is dropped and the existing one is made visible; others are
        /// appended. A later duplicate within fields therefore only makes the earlier one visible.
        /// A null FieldDisplayInfos list is created first.
        /// </summary>
        private static void AddRelatedPropertyFields(ref ContentGroup group, IList<FieldDisplayInfo> fields)
            {
            if (null == group.FieldDisplayInfos)
                group.FieldDisplayInfos = new List<FieldDisplayInfo>();

            bool replacedOrName;

            foreach (FieldDisplayInfo field in fields)
                {
                replacedOrName = false;
                foreach (FieldDisplayInfo currentField in group.FieldDisplayInfos)
                    {
                              // The first match wins; the loop stops so the new field is not
                              // added.
                              if (currentField.PropertyAccessor == field.PropertyAccessor)
                        {
                        replacedOrName = true;
                        currentField.Visible = true;
                        break;
                        }
                    }

                if (!replacedOrName)
                    {
                    group.FieldDisplayInfos.Add(field);
                    }
                }
            }

        /// <summary>
        /// Internal entry point that always marks the field as multi-level.
        /// </summary>
        internal static FieldDisplayInfo CreateRelatedPropertyField(IECProperty property, string accessor, string label, List<IECInstance> categories, IECClass relatedClass)
            {
            return ConfigurableContentProvider.CreateRelatedPropertyField(property, accessor, label, categories, relatedClass, true);
            }

        /// <summary>
        /// Builds a field with an encoded name, the given label and the raw accessor, sets its
        /// priority and attaches a category for the related class. The category key is the schema
        /// full name, a colon and the class name. A category with that Name found in the list is
        /// reused; otherwise a new one is created for this field.
        /// </summary>
        private static FieldDisplayInfo CreateRelatedPropertyField(IECProperty property, string accessor, string label, List<IECInstance> categories, IECClass relatedClass, bool multiLevel)
            {
            string validName = accessor;
            // EncodeToValidName changes validName in place, so the field's name is the encoded
            // text while its accessor keeps the raw text.
            ECNameValidation.EncodeToValidName(ref validName);
            FieldDisplayInfo displayField = new FieldDisplayInfo(property, validName, label, accessor);

            // Sets the field's priority from its property before the field is sorted with
            // FDIComparer.
            FDIComparer.UpdatePropertyFieldPriority(displayField, property);

            if (multiLevel)
                displayField.CustomAttributes.Add("MultipleRelationshipInstancesAtEachLevel", "MultipleRelationshipInstancesAtEachLevel");

            IECInstance category = FindCategoryByName(categories, relatedClass.Schema.FullName + ":" + relatedClass.Name);
            if (null == category)
                category = ECPropertyPane.CreateCategory(relatedClass.Schema.FullName + ":" + relatedClass.Name, relatedClass.DisplayLabel, relatedClass.DisplayLabel, 10000, false);
            displayField.CustomAttributes.Add("FieldCategory", category);
            return displayField;
            }
        /// <summary>
        /// Recurses through the related graph of the instances shown, adding one field per visible
        /// property at each hop. The accessor grows by one relationship specifier per hop. Each
        /// hop compares against the instance it was reached from, and instances already on the
        /// current path are not followed again.
        /// </summary>
        private void LoadRelatedFieldsFromResults(ref ContentGroup contentGroup, IECRelationshipInstanceCollection results, IECInstance parent, string parentAccessor, List<IECInstance> categories, ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption, RepositoryConnection connection, bool flatView)
            {
            // The path starts with the parent so relationships leading back to it are not
            // followed.
            List<IECInstance> path = new List<IECInstance>();
            path.Add(parent);
            LoadRelatedFieldsFromResults(ref contentGroup, results, parent, parentAccessor, categories, showHiddenTypesOption, connection, flatView, path);
            }

        /// <summary>
        /// Recursive worker: each level collects its own fields and merges them after its loop, so
        /// fields from deeper levels reach the group before those of shallower levels. With
        /// parentAccessor "" and specifier text S1 the accessor is "S1", a child hop gives "S1.S2",
        /// and a property Name gives "S1.S2.Name", or just "Name" when flatView is true. The path
        /// only blocks cycles along the current chain, so an instance reached by two different
        /// chains is visited once per chain.
        /// </summary>
        private void LoadRelatedFieldsFromResults(ref ContentGroup contentGroup, IECRelationshipInstanceCollection results, IECInstance parent, string parentAccessor, List<IECInstance> categories, ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption, RepositoryConnection connection, bool flatView, List<IECInstance> path)
            {
            List<FieldDisplayInfo> relatedProperties = new List<FieldDisplayInfo>();
            bool showHidden = (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide != showHiddenTypesOption);

            foreach (IECRelationshipInstance relationshipInstance in results)
                {
                // When the parent is the relationship's source the hop is Forward and the related
                // instance is the target; otherwise the hop is Backward and the related instance
                // is the source.
                RelatedInstanceDirection direction = (relationshipInstance.Source == parent ? RelatedInstanceDirection.Forward : RelatedInstanceDirection.Backward);

                IECInstance relatedInstance = (relationshipInstance.Source == parent ? relationshipInstance.Target : relationshipInstance.Source);
                // Instances already on the current chain are skipped, which ends the recursion on
                // cyclic relationships.
                if (path.Contains(relatedInstance))
                    continue;
                
                string value;
                if (!string.IsNullOrEmpty(parentAccessor))
                    value = parentAccessor + ConfigurableContentProvider.PROPERTY_DELIMITER;
                else
                    value = "";

                // The specifier uses the related instance's own class, so the accessor names the
                // actual class met at this hop.
                RelatedClassSpecifier relationshipSpecifier = new RelatedClassSpecifier(relationshipInstance.ClassDefinition as IECRelationshipClass, direction, relatedInstance.ClassDefinition);
                value += relationshipSpecifier.ToString();

                // Iterates the property values present on the related instance, not its class's
                // properties, and labels fields by display label with multiLevel false.
                foreach (IECPropertyValue pv in relatedInstance)
                    {
                    if (showHidden || !ConfigurableECPluginHelper.IsHidden(pv.Property))
                        relatedProperties.Add(CreateRelatedPropertyField(pv.Property, (flatView ? "" : value + ConfigurableContentProvider.PROPERTY_DELIMITER) + pv.Property.Name, pv.Property.DisplayLabel, categories, relationshipSpecifier.RelatedClass,  false));
                    }
                // Recursive call
                IECRelationshipInstanceCollection relationshipsCollection = relatedInstance.GetRelationshipInstances();
                // Pushing before the recursive call and popping after keeps path equal to the
                // chain from the root to the current instance.
                path.Add(relatedInstance);
                LoadRelatedFieldsFromResults(ref contentGroup, relationshipsCollection, relatedInstance, value, categories, showHiddenTypesOption, connection, flatView, path);
                path.RemoveAt(path.Count - 1);
                }

                       // sort the properties and add to group
                relatedProperties.Sort(new FDIComparer());
                // Merged once per level after the loop, so each level's fields are sorted among
                // themselves only.
                ConfigurableContentProvider.AddRelatedPropertyFields(ref contentGroup, relatedProperties);
            }
        /// <summary>
        /// Builds fields from the select criteria tree instead of from instances. Each criterion
        /// adds fields for its related class, sorted and merged before its child criteria are
        /// visited, so a parent's new fields come before its children's. Children receive this
        /// criterion's accessor as their parentAccessor.
        /// </summary>
        private void LoadRelatedFieldsFromCriteria(ref ContentGroup contentGroup, RelatedInstanceSelectCriteria criteria, string parentAccessor, List<IECInstance> categories, ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption, IList<ContentProviderPageableContainer> containers, RepositoryConnection connection, bool flatView)
            {
            List<FieldDisplayInfo> relatedProperties = new List<FieldDisplayInfo>();
            bool showHidden = (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide != showHiddenTypesOption);

            string value;
            if (!string.IsNullOrEmpty(parentAccessor))
                value = parentAccessor + ConfigurableContentProvider.PROPERTY_DELIMITER;
            else
                value = "";
            // With parentAccessor "A" and specifier text S, value becomes "A.S"; with an empty
            // parentAccessor it is just "S".
            value += criteria.RelatedClassSpecifier.ToString();

            // SelectAllProperties takes every property of the related class and applies the hidden
            // filter.
            if (criteria.SelectAllProperties)
                {
                  foreach (IECProperty property in criteria.RelatedClassSpecifier.RelatedClass)
                      {
                    if (showHidden || !ConfigurableECPluginHelper.IsHidden(property))
                        relatedProperties.Add(CreateRelatedPropertyField(property, (flatView ? "" : value + ConfigurableContentProvider.PROPERTY_DELIMITER) + property.Name, property.DisplayLabel, categories, criteria.RelatedClassSpecifier.RelatedClass, false));
                         }
                }
        else
            {
            // Explicitly selected properties are added without the hidden filter.
            foreach (IECProperty property in criteria.SelectedProperties)
                {
                relatedProperties.Add(CreateRelatedPropertyField(property, (flatView ? "" : value + ConfigurableContentProvider.PROPERTY_DELIMITER) + property.Name, property.DisplayLabel, categories, criteria.RelatedClassSpecifier.RelatedClass, false));
                 }
            }

            // sort properties  and add to group
            relatedProperties.Sort(new FDIComparer());
            // Merged before recursing, so fields from this criterion are in the group before those
            // of any child.
            ConfigurableContentProvider.AddRelatedPropertyFields(ref contentGroup, relatedProperties);
            // iterate child relatedInstances
            foreach (RelatedInstanceSelectCriteria child in criteria.SelectedRelatedInstances)
                {
                LoadRelatedFieldsFromCriteria(ref contentGroup, child, value, categories, showHiddenTypesOption, containers, connection, flatView);
                }
            }

        /// <summary>
        /// Returns the first category whose "Name" property string equals categoryName exactly, or
        /// null for a null list, a null name or no match.
        /// </summary>
        private static IECInstance FindCategoryByName(List<IECInstance> categories, string categoryName)
            {
            if (null == categories || null == categoryName)
                return null;

            foreach (IECInstance cat in categories)
                {
                if (cat["Name"].StringValue == categoryName)
                    {
                    return cat;
                    }
                }

            return null;
            }

        /// <summary>
        /// Wraps one instance in a new ECInstanceList. Has3DData comes from the instance's
        /// "Has3DData" extended data, which must hold a bool, and is true when the key is absent;
        /// Has2DData is always its opposite, so an instance without the key gives 3D true and 2D
        /// false.
        /// </summary>
        internal static ECInstanceList CreateECInstanceListFromECInstance(IECInstance instance)
            {
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(instance);
            
            if (instance.ExtendedData.ContainsKey("Has3DData"))
                instanceList.Has3DData = (bool)instance.ExtendedData["Has3DData"];
            else
                instanceList.Has3DData = true;

            instanceList.Has2DData = !instanceList.Has3DData;

            return instanceList;
            }

        /// <summary>
        /// Stores the result nodes on the search node under "AdHocQuerySearchResults", relabels the
        /// node with the result count and raises a tree update event. An empty list gets the
        /// no-results node appended to the caller's own list, while the count used for the label
        /// stays 0. Throws for a null node or list.
        /// </summary>
        private static void CacheSearchResultsForTreeNodes(RepositoryConnection connection, SearchNavNode navNode, IList<NavNode> nodes, bool updateNode)
            {
            if (null == navNode)
                throw ThrowingPolicy.Apply(new ArgumentNullException("navNode"));
            if (null == nodes)
                throw ThrowingPolicy.Apply(new ArgumentNullException("nodes"));

            navNode.ExtendedDataValueSetter["AdHocQuerySearchResults"] = nodes;

            // set the label based on the number of results
            int resultsCount = 0;
            // With no results the label count stays 0 even though the list now holds the single
            // no-results node.
            if (nodes == null || nodes.Count < 1)
                {
                // Add No Results node
                nodes.Add(ConfigurableNavigationProvider.CreateAdhocQueryNoResultsNavNode());
                }
            else
                {
                resultsCount = nodes.Count;
                }
            // Cache results on search node
            navNode.ExtendedDataValueSetter["AdHocQuerySearchResults"] = nodes;

            // update labels to reflect the new count, use customsearchnode or normal search node, 
            // as approrpriate
            CustomAdhocQueryNodeData customSearchNodeData;
            // A node carrying custom adhoc query data gets the custom label; any other node gets a
            // label built from its queries and the count.
            if (null != navNode && navNode.ExtendedData.TryGetValueAs<CustomAdhocQueryNodeData>("ConfigurableNavigationProviderCustomAdhocQuery", out customSearchNodeData) && null != customSearchNodeData)
                {
                navNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForCustomSearchNode(customSearchNodeData, resultsCount);
                }
            else
                {
                navNode.Label = ConfigurableNavigationProvider.GetDisplayLabelForSearchNode(navNode.Queries, resultsCount);
                }
            // updateNode is passed through to the event.
            TreeNodeUpdateEvent updateEvent = new TreeNodeUpdateEvent(navNode, updateNode, connection);
            updateEvent.Trigger(false);
            }

        /// <summary>
        /// Sorts one change record into the matching list. New and Modified records add the
        /// instance after the change. A Deleted record adds a fresh instance of the record's class
        /// carrying only the instance id from before the change. Any other state adds nothing.
        /// </summary>
        private static void AddItemToTheChangesList(IList<object> newInstances, IList<object> modifiedInstances, IList<object> deletedInstances, InstanceChangeRecord record)
            {
            if (ChangeSetElementState.New == record.InstanceChangeType)
                newInstances.Add(record.InstanceAfterChange);
            if (ChangeSetElementState.Modified == record.InstanceChangeType)
                modifiedInstances.Add(record.InstanceAfterChange);

             if (ChangeSetElementState.Deleted == record.InstanceChangeType)
                 {
                 IECInstance deletedInstance = record.ClassOfInstance.CreateInstance();
                 deletedInstance.InstanceId = record.InstanceIdBeforeChange;
                
                 deletedInstances.Add(deletedInstance);
                 }
            }


        /// <summary>
        /// Tries to describe a change as containers of new, modified and deleted instances,
        /// returning Update, and returns RefreshAll whenever the selection or change cannot be
        /// handled that way. A focused node with any New record, a relationship class item, a
        /// multi-selection containing non-instance items or an unknown display type each return
        /// RefreshAll. When no instance ends up in the three lists, RefreshAll is returned as well.
        /// </summary>
        public override ContentUpdateStatus UpdateContents(RepositoryConnection connection, IList<ContentProviderPageableContainer> updatedContentProviderPageableContainers, out int totalNumberOfElementsInUpdatedContainer,
           ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords,
           IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, IExtendedParameters extendedParameters)
        {
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            // The out parameter is set first, so every return path leaves it defined, and it stays
            // 0 unless Update is returned.
            totalNumberOfElementsInUpdatedContainer = 0;

            // validate parameters

            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // For now we only support SqlConnection
            if (!ConfigurableECPluginHelper.IsConnectionSupported(connection))
                return ContentUpdateStatus.RefreshAll;

            // Unlike GetContents, the open-state check runs before any node checks.
            RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            if (repositoryConnectionService.GetState(connection, null) != ConnectionState.Open)
                {
                // Throws if connection is invalid or not open
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }

            if (null == contentGroup)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));

            // Unlike GetContents, a group with null Queries asks for a full refresh instead of
            // returning an empty result.
            if (contentGroup.Queries == null)
                return ContentUpdateStatus.RefreshAll;

            //Get the EC content from the navigation node...
            AUIDisplayItem auiDisplayItem = navNode;

            // No selection, or a key outside StandardDisplayItemTypes, means the change cannot be
            // mapped onto this content, so everything is refreshed.
            if (auiDisplayItem == null || !auiDisplayItem.Key.TypeSystem.Equals("StandardDisplayItemTypes"))
                return ContentUpdateStatus.RefreshAll;

            string displayItemType = null;
            NamedValueAccessor<DisplayItemType, string>.TryGetFrom(auiDisplayItem.ExtendedData, out displayItemType);

            if (string.IsNullOrEmpty(displayItemType))
                return ContentUpdateStatus.RefreshAll;

            // A "too many results" item is replaced by its parent; with no parent, everything is
            // refreshed.
            if (ECBrowserConstants.ECBrowserTooManyResultsItem == displayItemType)
            {
                auiDisplayItem = (NavNode)NavigationHelper.GetParentNode(auiDisplayItem);
                if (auiDisplayItem == null)
                    return ContentUpdateStatus.RefreshAll;
            }


            // A stale selection hint from the last GetContents is removed before any outcome,
            // including the RefreshAll returns below.
            if (contentGroup.CustomAttributes.ContainsKey("IndicesToSelect"))
                contentGroup.CustomAttributes.Remove("IndicesToSelect");

            //make sure it is the instance and not the hierarhcy query node (it should be the child node). 
            bool searchResultsAsTreeNodes = false;

            // When a focused node is supplied, any New record forces a full refresh; otherwise the
            // focused node replaces the selected item as the source of the display item type.
            searchResultsAsTreeNodes = extendedParameters != null && extendedParameters.ContainsKey("ConfigurableFocusNode");

            FocusedNodeData focusedNodeData;
            if (searchResultsAsTreeNodes && extendedParameters.TryGetValueAs<FocusedNodeData>("ConfigurableFocusNode", out focusedNodeData)
                && focusedNodeData != null && focusedNodeData.FocusedNode != null)
                {
                foreach (InstanceChangeRecord record in instanceChangeRecords.Values)
                    {
                    if (ChangeSetElementState.New == record.InstanceChangeType)
                        {
                        return ContentUpdateStatus.RefreshAll;
                        }
                    }

                auiDisplayItem = focusedNodeData.FocusedNode;
                }

            if (auiDisplayItem != null)
                {
                NamedValueAccessor<DisplayItemType, string>.TryGetFrom(auiDisplayItem.ExtendedData, out displayItemType);
                }

            // not updating multiple selections... can't
            IList<AUIDisplayItem> displayItems = null;
            // The multi-selection list is used as given; a null or empty list falls back to a
            // one-item list holding the current display item.
            if (extendedParameters != null && extendedParameters.ContainsKey("MultiSelectionSelectedItems"))
                {
                displayItems = (IList<AUIDisplayItem>)extendedParameters["MultiSelectionSelectedItems"]; 
                }
                
            if (displayItems == null || displayItems.Count < 1)
                {
                displayItems = new List<AUIDisplayItem>();
                displayItems.Add(auiDisplayItem);
                }

            // A multi-selection is handled only when every item is an instance item.
            if (displayItems.Count > 1)
                {
                foreach (AUIDisplayItem displayItem in displayItems)
                    {
                    string dt = null;
                    NamedValueAccessor<DisplayItemType, string>.TryGetFrom(displayItem.ExtendedData, out dt);
                    if (ECBrowserConstants.ECInstanceItem != dt)
                        return ContentUpdateStatus.RefreshAll;
                    }
                }

            if (null == instanceChangeRecords)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceChangeRecords"));

            if (null == relationshipChangeRecords)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipChangeRecords"));

            // Create the ContentData object
            IList<object> newInstances = new List<object>();
            IList<object> modifiedInstances = new List<object>();
            IList<object> deletedInstances = new List<object>();

            // For a multi-selection, each selected item that has a change record under its
            // PolicyBasedECKey is added unless the record is New, so New records are never added
            // here.
            if (displayItems.Count > 1)
                {
                foreach (AUIDisplayItem entry in displayItems)
                    {
                    if (instanceChangeRecords.ContainsKey(new PolicyBasedECKey(connection, entry.Key)))
                        {
                        InstanceChangeRecord record = instanceChangeRecords[new PolicyBasedECKey(connection, entry.Key)];
                        if (ChangeSetElementState.New != record.InstanceChangeType)
                            ConfigurableContentProvider.AddItemToTheChangesList(newInstances, modifiedInstances, deletedInstances, record);
                        }
                    }
                }
            else
                {
                // The display item type is re-read from the single item, which may be the lone
                // entry of a multi-selection list.
                AUIDisplayItem displayItem = displayItems[0];
                NamedValueAccessor<DisplayItemType, string>.TryGetFrom(displayItem.ExtendedData, out displayItemType);

                switch (displayItemType)
                    {
                    // Schema items are handled only when the class display option is Hide. Then
                    // each record whose class's schema full name equals the item's schema name is
                    // added, with hidden classes skipped under the Hide option.
                    case ECBrowserConstants.ECSchemaItem:
                        ConfigurableNavigationProvider.ClassDisplayOptions classDisplayOption = ConfigurableNavigationProvider.GetClassDisplayOptions(extendedParameters);
                        if (ConfigurableNavigationProvider.ClassDisplayOptions.Hide != classDisplayOption)
                            return ContentUpdateStatus.RefreshAll;

                        ConfigurableNavigationProvider.ShowHiddenTypesOption showHiddenTypesOption = ConfigurableNavigationProvider.GetShowHiddenTypesOption(extendedParameters);
                        foreach (InstanceChangeRecord record in instanceChangeRecords.Values)
                            {
                            // search the schema for applicable instances
                            if (record.ClassOfInstance.Schema.FullName == displayItem.Key.SchemaName
                                && (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide != showHiddenTypesOption || !ConfigurableECPluginHelper.IsHidden(record.ClassOfInstance)))
                                {
                                ConfigurableContentProvider.AddItemToTheChangesList(newInstances, modifiedInstances, deletedInstances, record);
                                }
                            }
                        break;
                            
                    // Class items add each record whose class's schema full name and class name
                    // both equal those of the item's key.
                    case ECBrowserConstants.ECClassItem:
                        foreach (InstanceChangeRecord record in instanceChangeRecords.Values)
                            {
                            // search the classes for applicable instances
                            
                            if (record.ClassOfInstance.Schema.FullName == displayItem.Key.SchemaName && record.ClassOfInstance.Name == displayItem.Key.ClassName)
                                {
                                ConfigurableContentProvider.AddItemToTheChangesList(newInstances, modifiedInstances, deletedInstances, record);
                                }
                            }
                        break;
                             
                    // An instance item without a record forces a refresh, and a New record adds
                    // nothing, so the empty-lists check below returns RefreshAll for it.
                    case ECBrowserConstants.ECInstanceItem:
                        if (!instanceChangeRecords.ContainsKey(new PolicyBasedECKey(connection, displayItem.Key)))
                            return ContentUpdateStatus.RefreshAll;
                        InstanceChangeRecord changeRecord = instanceChangeRecords[new PolicyBasedECKey(connection, displayItem.Key)];
                        if (ChangeSetElementState.New == changeRecord.InstanceChangeType)
                            break;
                        ConfigurableContentProvider.AddItemToTheChangesList(newInstances, modifiedInstances, deletedInstances, changeRecord);
                        break;

                    // Any change under a relationship class item forces a full refresh.
                    case ECBrowserConstants.ECRelationshipClassItem:
                        // Too much of a pain to calculate Related item changes for a relationship.
                        return ContentUpdateStatus.RefreshAll;
                            
                    // A search root refreshes fully when results are shown in the tree, when the
                    // item is not a SearchNavNode or has no queries, or when a New, Modified or
                    // Deleted record belongs to a class the queries search.
                    case ECBrowserConstants.ECBrowserSearchRootItem:
                        // update only if the results are not shown in the tree and it contains an instance from the query
                        ConfigurableNavigationProvider.AdhocQueryDisplayOptions adhocQueryDisplayOptions = ConfigurableNavigationProvider.GetAdhocQueryDisplayOptions();
                        if (adhocQueryDisplayOptions == ConfigurableNavigationProvider.AdhocQueryDisplayOptions.ShowResultsInTree)
                            return ContentUpdateStatus.RefreshAll;

                        SearchNavNode searchNode = displayItem as SearchNavNode;
                        if (null == searchNode)
                            return ContentUpdateStatus.RefreshAll;

                        if (searchNode.Queries == null)
                            return ContentUpdateStatus.RefreshAll;

                        foreach (ECQuery query in searchNode.Queries)
                            {
                            // search the classes for applicable instances
                            foreach (InstanceChangeRecord record in instanceChangeRecords.Values)
                                {
                                if ((ChangeSetElementState.Deleted == record.InstanceChangeType || ChangeSetElementState.Modified == record.InstanceChangeType
                                                || ChangeSetElementState.New == record.InstanceChangeType) && query.ContainsSearchClass(record.ClassOfInstance))
                                    {
                                    return ContentUpdateStatus.RefreshAll;
                                    }
                                }
                            }
                        break;


                    default:
                        return ContentUpdateStatus.RefreshAll;
                    }
                }

            // Nothing to report means everything is refreshed instead of returning empty update
            // containers.
            if (newInstances.Count <= 0 && modifiedInstances.Count <= 0 && deletedInstances.Count <= 0)
                return ContentUpdateStatus.RefreshAll; 

            // The sum of the three lists; for 1 new and 2 modified instances it is 3, and two
            // containers are added.
            totalNumberOfElementsInUpdatedContainer = newInstances.Count + modifiedInstances.Count + deletedInstances.Count;

            if (newInstances.Count > 0)
            {
                // Each non-empty list becomes one forward-cursor container tagged with its change
                // state, added in the order new, modified, deleted.
                ContentProviderPageableContainer container = new ContentProviderPageableContainer(contentGroup, connection, newInstances.Count, pageSize, new ForwardCursorDataSupplier<object>(newInstances));
                container.ChangeSetElementState = ChangeSetElementState.New;
                updatedContentProviderPageableContainers.Add(container);
            }

            if (modifiedInstances.Count > 0)
            {
                ContentProviderPageableContainer container = new ContentProviderPageableContainer(contentGroup, connection, modifiedInstances.Count, pageSize, new ForwardCursorDataSupplier<object>(modifiedInstances));
                container.ChangeSetElementState = ChangeSetElementState.Modified;
                updatedContentProviderPageableContainers.Add(container);
            }

            if (deletedInstances.Count > 0)
            {
                ContentProviderPageableContainer container = new ContentProviderPageableContainer(contentGroup, connection, deletedInstances.Count, pageSize, new ForwardCursorDataSupplier<object>(deletedInstances));
                container.ChangeSetElementState = ChangeSetElementState.Deleted;
                updatedContentProviderPageableContainers.Add(container);
            }

            return ContentUpdateStatus.Update;

        }
        /// <summary>
        /// Returns the id and name pair from the constants above.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            return new ECPluginIdentifier(PROVIDER_ID, PROVIDER_NAME);
            }

        /// <summary>
        /// Builds an opt-in content policy whose SupportsUpdate assertion is true and hands it to
        /// AcquireOptInPolicyAssertions on the policy passed in.
        /// </summary>
        public override void GetProviderPolicy(ContentServicePolicy policy, System.Collections.Generic.ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            Bentley.EC.Presentation.Content.SupportsUpdatePolicyAssertion assertion = new Bentley.EC.Presentation.Content.SupportsUpdatePolicyAssertion(true);

            ContentServicePolicy contentPolicy = new ContentServicePolicy(ECPolicyEnforcement.OptInOnly);
            contentPolicy.SupportsUpdate = assertion;
            policy.AcquireOptInPolicyAssertions(contentPolicy);
            }
        }
    }
