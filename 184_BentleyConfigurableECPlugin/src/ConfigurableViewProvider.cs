/*
 * Builds the content view that a client shows for the current navigation selection: one content
 * group holding EC queries and the field display infos that describe their columns. GetView reads
 * the selected node, focus data and multi-selection items from the extended parameters, chooses a
 * display type string through GetDetailsType, then hands off to a query builder that depends on
 * the node's display item type. Query builders fold in related-item paths that schemas declare
 * through custom attributes (GetSpecificationsForClass, AddRelatedItemsFromPath,
 * FindCriteriaInList). The two LoadFieldDisplayInfos overloads then turn query classes or selected
 * properties into categorized fields. The content group is mutated in place throughout, and the
 * static default view options are the only shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.General;
using Bentley.Logging;
using SysType = System.Type;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Session;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// Class for displaying EC content on the client side.
    /// </summary>	
    /// <remarks>
    /// This class creates a EC View based on EC Options settings.
    /// </remarks>
    [ECExtension]
    public class ConfigurableViewProvider : ViewProvider
    {
        #region Member Variables
        /// <summary>
        /// Plugin implementer uses this to log to NORLANIA logger.
        /// </summary>
        private static ILogger s_log = LoggerManager.CreateLogger("ConfigurableECPlugin");

        /// <summary>
        /// Indicates whether mutli selection option, which is set to name value colelction  is passed to extended parameters.
        /// </summary>
        public const string MULTI_SELECTION_SELECTED_ITEMS = "MultiSelectionSelectedItems";

        /// <summary>
        /// Custom attribute name looked up on a property in UpdateFieldCategoryIfNonePresent; a
        /// property that carries it keeps its own category instead of the common or per-class one.
        /// </summary>
        internal const string CATEGORY_CLASSNAME = "Category";
        /// <summary>
        /// Extended data key on a node; when the focused node has it, GetView shows the content of
        /// that node's parent instead of the node itself.
        /// </summary>
        internal const string NODE_HAS_NO_CHILDREN = "NODE_HAS_NO_CHILDREN";
        /// <summary>
        /// Extended data key written as true on a copied search query once AddRelatedItemsFromPath
        /// has added related-instance criteria for each of its search classes.
        /// </summary>
        internal const string RELATED_ITEMS_ADDED = "RELATED_ITEMS_ADDED";
        /// <summary>
        /// Field custom attribute key whose value is a list of class names that contribute to the
        /// field; AddClassNameKeyToField creates and extends that list.
        /// </summary>
        internal const string FIELD_CLASSNAMES_KEY = "ClassNamesKey";
        /// <summary>
        /// Same text as the property-pane display type string that GetDetailsType returns for the
        /// PropertyPane option and as its fallback.
        /// </summary>
        internal const string DISPLAY_TYPE_COMPOSEDINSTANCES = "Propertypane_For_ComposedInstances";

        // Default Settings which should be Configurable
        private static ConfigurableECPluginViewOptions s_defaultViewOptions = new ConfigurableECPluginViewOptions();

        #endregion Member Variables

        #region Provider Init and Name/ID Loading

        /// <summary>
        /// Name and ID are paired into the plugin identifier below; the ID text differs from the
        /// name and is what the identifier is keyed by.
        /// </summary>
        private const string PROVIDER_NAME = "ConfigurableViewProvider";
        private const string PROVIDER_ID = "ConfigurableNavigationProvider";

        /// <summary>
		/// Returns the IECPluginIdentifier of the module.         
		/// </summary>
		/// <param name="session"> The ECSession. </param>
		public override ECPluginIdentifier GetECPluginIdentifier( ECSession session )
        {
            // A new identifier object is built on each call; the session argument is not
            // consulted.
            return new ECPluginIdentifier( PROVIDER_ID, PROVIDER_NAME );
        }

        #endregion

        #region GetView

        /// <summary>
        /// Provides Content for an ECView
        /// </summary>
        /// <param name="connection">RepositoryConnection associated with the view request</param>
        /// <param name="ecView"> The ECView object to be initialized</param>
        /// <param name="navNode"> The NavNode containing the required information for GetView call</param>
        /// <param name="requiredFields">The list of fields required by the client make up the view</param>
        /// <param name="extendedParameters">Extended Parameters</param>
        /// <remarks>
        /// If the name value pair MultiSelectionSelectedItems is passed in extended parameters and the value contained is a List of AUIDisplayItems, a content group will be
        /// created with query(s) which will fetch all the properties for the selected nodes from the class they belong to.
        /// If navigation node is not null,  a view with one content group will be added and the appropriate detailType will be obtained based on the
        /// diplay item type.
        /// </remarks>
        public override void GetView( RepositoryConnection connection, ECView ecView, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            // Only the first selected item is used here, and only if it is a NavNode; with no
            // selection or a different item kind navNode is null, which later lets the
            // multi-selection branch handle a root selection.
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            // The null check on connection happens before any view fields are touched, so a bad
            // call leaves the ECView unchanged.
            if( connection == null )
            {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
            }
            // An unsupported connection yields an untouched view with no content groups, not an
            // error.
            if( !ConfigurableECPluginHelper.IsConnectionSupported( connection ) )
            {
                return;
            }

            // we only support returning results for navigation nodes with StandardDisplayItemTypes
            if( navNode != null && !navNode.Key.TypeSystem.Equals( "StandardDisplayItemTypes" ) )
                return;

            // Keeps the node the client actually selected, because navNode may be swapped for a
            // parent or focused node below; the search-results check later needs the original
            // node's extended data.
            NavNode requestedNavNode = navNode;
            string navNodeType = null;
            bool displayFullDetails = false;
            if( navNode != null )
            {
                // When the node stands for a batch of too many items, the parent node may be
                // returned and used instead, so its display item type drives the rest of the
                // method.
                navNode = DelayedInfoRenderer.GetParentNodeIfTooManyItems( navNode );
                NamedValueAccessor<DisplayItemType, string>.TryGetFrom( navNode.ExtendedData, out navNodeType );
                // A node without a display item type cannot be mapped to a query or display type,
                // so no content group is produced.
                if( navNodeType == null )
                {
                    return;
                }
                // This flag is one-shot: it is consumed and removed from the node's extended data,
                // so the next GetView for the same node falls back to the normal (non-full)
                // details type.
                if( navNode.ExtendedData.ContainsKey( "DisplayCommonDetailsinCECPView" ) )
                {
                    displayFullDetails = true;
                    navNode.ExtendedData.Remove( "DisplayCommonDetailsinCECPView" );
                }
            }

            // Every view built here gets the same identity; only AppliesTo and the content group
            // vary with the selection.
            ecView.Label = "Default View";
            ecView.Description = "This is view for displaying the content";
            ecView.Id = "ContentView";

            // create the single content group.
            List<ContentGroup> contentGroups = new List<ContentGroup>();
            // All queries for this view go into this one group; the UseAdaptedInstances attribute
            // is set before any query is added.
            ContentGroup contentGroup = new ContentGroup();
            contentGroup.Name = "StandardDisplayItemTypes.CONTENTGROUP1";
            contentGroup.Queries = new List<ECQuery>();
            contentGroup.CustomAttributes.Add( "UseAdaptedInstances", true );
            contentGroups.Add( contentGroup );
            ecView.ContentGroups = contentGroups;

            // isMulti becomes true only when the MultiSelectionSelectedItems value holds more than
            // one item; the direct cast means the value must be an IList of AUIDisplayItem.
            bool isMulti = false;
            IList<AUIDisplayItem> selectedItems;
            if( (extendedParameters != null) && (extendedParameters.ContainsKey( MULTI_SELECTION_SELECTED_ITEMS )) )
            {
                selectedItems = (IList<AUIDisplayItem>)extendedParameters[MULTI_SELECTION_SELECTED_ITEMS];
                isMulti = (selectedItems.Count > 1);
            }

            FocusedNodeData focusedNodeData;
            // Focus mode needs the ConfigurableFocusNode key; if the value cannot be read as
            // FocusedNodeData, focusedNodeData is forced to null so the branches below treat it as
            // absent.
            bool useFocusNode = ((extendedParameters != null) && extendedParameters.ContainsKey( "ConfigurableFocusNode" ));
            if( !(useFocusNode && extendedParameters.TryGetValueAs<FocusedNodeData>( "ConfigurableFocusNode", out focusedNodeData )) )
            {
                focusedNodeData = null;
            }
            // Three outcomes: a known focused node replaces navNode; focus data that is not yet
            // initialized triggers a one-time walk that picks and focuses a node; anything else
            // switches focus mode off. A single search-root selection is excluded from both focus
            // branches.
            if( useFocusNode && null != focusedNodeData && null != focusedNodeData.FocusedNode
                && ( isMulti || navNodeType != "ECBrowserSearchRoot_Item" ) )
            {
                navNode = focusedNodeData.FocusedNode;
                // A childless focused node would show only itself, so the parent is used to list
                // it together with its siblings.
                if( navNode.ExtendedData.ContainsKey( NODE_HAS_NO_CHILDREN ) )
                    navNode = NavigationHelper.GetParentNode( navNode ) as NavNode;
            }
            else if( useFocusNode && (null != focusedNodeData) && !focusedNodeData.IsInitialized
                && ( isMulti || navNodeType != "ECBrowserSearchRoot_Item" ) )
            {
                // Marked initialized before the walk, so the expensive root and child enumeration
                // happens once per FocusedNodeData object even if a later step fails.
                focusedNodeData.IsInitialized = true;
                // Root nodes are fetched with a page size of 1000 and disposed by the using block
                // once the walk ends.
                using( PageableContainer<NavNode> rootNodes = NavigationServiceFactory.GetService().GetRootNodes( connection.Session, 1000, extendedParameters ) )
                {
                    // For each root only its first child is focused, because the break leaves the
                    // inner loop only; navNode ends as the first child of the last root that has
                    // children. Example: roots A (a1, a2) and B (b1) focus a1 then b1, and navNode
                    // is b1.
                    foreach( NavNode rootNode in rootNodes.ElementsInAllPages )
                    {
                        PageableContainer<NavNode> childNodes = NavigationServiceFactory.GetService().GetChildren( connection, rootNode, 1000, extendedParameters );
                        try
                        {
                            foreach( NavNode childNode in childNodes.ElementsInAllPages )
                            {
                                navNode = childNode;
                                CommandExecutor.FocusCommand( connection, childNode, extendedParameters, true );
                                // set the focus to first node for now.
                                break;
                            }
                        }
                        finally
                        {
                            // Each child container is disposed in finally, so a throwing
                            // FocusCommand does not leak the page container.
                            if( childNodes != null )
                            {
                                childNodes.Dispose();
                            }
                        }
                    }
                }
            }
            else
            {
                // Without usable focus data the view behaves as a plain selection view, and all
                // useFocusNode checks below fail.
                useFocusNode = false;
            }

            // First pass asks what the node would show with full details, to decide whether the
            // search-result count check below is worth running.
            string detailsType = GetDetailsType( navNodeType, true, extendedParameters );
            // A single search-root selection with a custom ad hoc query shows full details only
            // when it returned exactly one result. Example: 1 cached result sets
            // displayFullDetails true, 3 results leave it false.
            if( navNodeType == "ECBrowserSearchRoot_Item" && !displayFullDetails && !isMulti
                && detailsType == "Propertypane_For_ComposedInstances"
                && requestedNavNode.ExtendedData.ContainsKey( "ConfigurableNavigationProviderCustomAdhocQuery" ) )
            {
                List<NavNode> searchResults = ConfigurableNavigationProvider.GetAndCacheSearchNodeResults( connection, requestedNavNode, true, extendedParameters );
                displayFullDetails = ( searchResults != null && searchResults.Count == 1 );
            }

            // Recomputed with the final displayFullDetails; an empty string means the configured
            // option is None, so no content group settings are made.
            detailsType = GetDetailsType( navNodeType, displayFullDetails, extendedParameters );
            if( string.IsNullOrEmpty( detailsType ) )
            {
                return;
            }

            // Delayed info without full details returns a group that has only its display type and
            // no queries; in focus mode it is upgraded to the property pane so the focused node's
            // data is shown.
            if( detailsType == "DelayedInfo" && !displayFullDetails )
            {
                if( !useFocusNode )
                {
                    contentGroup.DisplayType = detailsType;
                    return;
                }

                detailsType = "Propertypane_For_ComposedInstances";
                contentGroup.DisplayType = detailsType;
            }

            // if multiselection is turned on, grab the multi selected info, if not leave the value NULL.
            if( (!useFocusNode) && (extendedParameters != null) && extendedParameters.ContainsKey( MULTI_SELECTION_SELECTED_ITEMS ) )
            {
                selectedItems = (IList<AUIDisplayItem>)extendedParameters[MULTI_SELECTION_SELECTED_ITEMS];

                // An empty selection list marks the group with a special display type and no
                // queries, letting the client show an empty-selection state.
                if( selectedItems.Count == 0 && !useFocusNode )
                {
                    // no items selected, do not fill the view
                    contentGroup.DisplayType = "DISPLAY_TYPE_NO_ITEMS_SELECTED";
                    return;
                }
                else if( (selectedItems.Count > 1) || ((selectedItems.Count == 1) && (navNode == null)) )
                {
                    // if multiple items are selected OR one item is selected and there is no navnode (should only happen when the root node of a window is selected)
                    // showing details
                    // get the ecinstance for each item
                    // create the query for each item

                    List<ECKey> items = new List<ECKey>();
                    string nodeType = null;
                    // Items without a display item type are skipped; the first typed item fixes
                    // nodeType, and any later item of another type, or a nodeType other than class
                    // or instance, abandons the view. Example: [class, class] continues, [class,
                    // instance] returns at the second item.
                    foreach( AUIDisplayItem selectedNode in selectedItems )
                    {
                        NamedValueAccessor<DisplayItemType, string>.TryGetFrom( selectedNode.ExtendedData, out navNodeType );
                        if( (navNodeType != null) )
                        {
                            if(null == nodeType)
                                nodeType = navNodeType;
                            // all nodes being shown must be same type. initial version only supports details of the same type.
                            if( ((nodeType != "ECClass_Item") && (nodeType != "ECInstance_Item")) || nodeType != navNodeType )
                                return;

                            items.Add( (ECKey)selectedNode.Key );
                        }
                    }
                    // If no item had a display item type, there are no keys to query and the group
                    // stays without queries.
                    if( items.Count <= 0 )
                        return;

                    if( useFocusNode == false )
                    {
                        // Display type is recomputed for the shared node type, so GetDetailsType
                        // applies its multi-selection override (MultiSelectedNodesDetailsType)
                        // here.
                        contentGroup.DisplayType = GetDetailsType( nodeType, displayFullDetails, extendedParameters );
                        if( contentGroup.DisplayType == "FlexibleGrid" )
                            contentGroup.AddInstanceLabelField();

                        // Instance ids are used as a filter only when the last read type is an
                        // instance; class keys query their whole classes.
                        CreateQueryForMultiSelectedItems( items, connection, (navNodeType == "ECInstance_Item"), ref contentGroup, extendedParameters );

                        // This path returns early, so it sorts the fields here instead of at the
                        // end of the method.
                        contentGroup.FieldDisplayInfos.Sort( new FDIComparer() );

                        return;
                    }
                }
            }

            // For the grid, we use a view that selects the InstanceID so that we link to an actual ECInstance
            // and can use it as a keyset instance for the grid.
            if( detailsType == "FlexibleGrid" )
                contentGroup.AddInstanceLabelField();

            // With no node left (nothing selected and no multi-selection handled above) only an
            // empty, sorted field list is set.
            if( (navNode != null) )
            {

                s_log.debug( "Called GetView for " + navNode.ToString() );

                // Re-read because navNode may now be the parent, focused or too-many-items
                // substitute, whose type can differ from the originally selected node.
                NamedValueAccessor<DisplayItemType, string>.TryGetFrom( navNode.ExtendedData, out navNodeType );

                // Setup properties pane and sql grid
                if( null != navNodeType )
                {
                    ECQuery query;
                    switch( navNodeType )
                    {
                        // Instance nodes get a single-class query filtered to the node's instance
                        // id, with related-item paths already folded in.
                        case "ECInstance_Item":
                            ecView.AppliesTo = "ECInstance_Item";

                            query = CreateQueryForDisplayItem( navNode, connection, extendedParameters );
                            if( query == null )
                            {
                                return;
                            }

                            contentGroup.Queries.Add( query );
                            contentGroup.DisplayType = detailsType;
                            // In focus mode a grid selects every related instance instead of
                            // loading fields here; related criteria that name no properties are
                            // turned into select-all so the grid gets their values.
                            if( useFocusNode && detailsType == "FlexibleGrid" )
                            {
                                ConfigurableNavigationProvider.SelectAllRelated( connection, query );
                                foreach( RelatedInstanceSelectCriteria relatedCriteria in query.SelectClause.SelectedRelatedInstances )
                                {
                                    if( !relatedCriteria.SelectAllProperties && relatedCriteria.SelectedProperties.Count == 0 )
                                    {
                                        relatedCriteria.SelectAllProperties = true;
                                    }
                                }
                            }
                            else
                            {
                                LoadFieldDisplayInfos( ref contentGroup, ref query, detailsType, extendedParameters );
                            }
                            break;

                        // Dummy root, schema and class nodes share one path; the query comes
                        // either from an outside predefined query or from the node itself.
                        case "ECBrowserDummyRootItem":
                        case "ECSchema_Item":
                        case "ECClass_Item":
                            ecView.AppliesTo = navNodeType;
                            {
                                ECQuery srcQuery = null;
                                bool useCachedNodes = false;
                                // A predefined outside query switches to cached results: the dummy
                                // root uses it as is, schema and class nodes narrow it to cached
                                // result nodes. A present key with a null value falls back to the
                                // node's own query.
                                if( extendedParameters != null && extendedParameters.ContainsKey( "ConfigurableNavigationProviderQuery" ) )
                                {
                                    ECQuery outsideQuery = (ECQuery)extendedParameters["ConfigurableNavigationProviderQuery"];
                                    if( outsideQuery != null )
                                    {
                                        useCachedNodes = true;
                                        if( navNodeType == "ECBrowserDummyRootItem" )
                                        {
                                            srcQuery = outsideQuery;
                                        }
                                        else
                                        {
                                            srcQuery = GetQueryFromCashedNavNodes( navNode, connection, outsideQuery, extendedParameters );
                                        }
                                    }
                                    else
                                    {
                                        srcQuery = CreateQueryForDisplayItem( navNode, connection, extendedParameters );
                                    }
                                }
                                else
                                {
                                    srcQuery = CreateQueryForDisplayItem( navNode, connection, extendedParameters );
                                }

                                // A failed query build leaves the group with no queries, and the
                                // view is returned without the final field sort.
                                if( srcQuery == null )
                                {
                                    return;
                                }

                                contentGroup.Queries.Add( srcQuery );
                                contentGroup.DisplayType = detailsType;
                                // Cached queries may select only some properties, so the
                                // query-based overload is used; otherwise fields come from all
                                // properties of the query's classes.
                                if( useCachedNodes )
                                {
                                    LoadFieldDisplayInfos( ref contentGroup, ref srcQuery, detailsType, extendedParameters );
                                }
                                else
                                {
                                    LoadFieldDisplayInfos( ref contentGroup, srcQuery.Classes, detailsType, extendedParameters );
                                }
                            }
                            break;

                        // Relationship class nodes show instances on the related end, so fields
                        // are built from those child classes rather than the query's parent class.
                        case "ECRelationshipClass_Item":
                            ecView.AppliesTo = "ECRelationshipClass_Item";

                            List<IECClass> childsClasses = new List<IECClass>();

                            ECQuery relationshipQuery = null;

                            List<NavNode> navNodes = new List<NavNode>();
                            // Nodes produced by a query-defined relationship carry cached sibling
                            // nodes, whose instance ids widen the filter; other nodes are filtered
                            // by their own instance id only.
                            if( ConfigurableNavigationProvider.GetQueryDefinedRelationshipNodes( navNode, ref navNodes, extendedParameters ) )
                            {
                                relationshipQuery = CreateQueryForRelationshipClassNodeFromCache( navNode, navNodes, ref childsClasses, connection, extendedParameters );
                            }
                            else
                            {
                                relationshipQuery = CreateQueryForRelationshipClassNode( navNode, connection, ref childsClasses );
                            }

                            if( relationshipQuery == null )
                            {
                                return;
                            }

                            contentGroup.Queries.Add( relationshipQuery );

                            contentGroup.DisplayType = detailsType;
                            LoadFieldDisplayInfos( ref contentGroup, childsClasses, detailsType, extendedParameters );
                            break;

                        case "ECBrowserSearchRoot_Item":
                            // Search results appear in the content pane only when the option is
                            // not ShowResultsInTree; otherwise this case adds nothing and the
                            // group keeps no queries.
                            ConfigurableNavigationProvider.AdhocQueryDisplayOptions searchResultsDisplayTarget = ConfigurableNavigationProvider.GetAdhocQueryDisplayOptions();
                            if( searchResultsDisplayTarget != ConfigurableNavigationProvider.AdhocQueryDisplayOptions.ShowResultsInTree )
                            {
                                ecView.AppliesTo = "ECBrowserSearchRoot_Item";
                                SearchNavNode searchNode = navNode as SearchNavNode;
                                if( searchNode == null )
                                    return;

                                // Each search query is copied before it is changed, and a single
                                // failed copy abandons the whole view, even if earlier copies were
                                // already added.
                                for( int i = 0; i < searchNode.Queries.Count; i++ )
                                {
                                    ECQuery query2 = ConfigurableECPluginHelper.CopyECQuery( searchNode.Queries[i], connection, extendedParameters );
                                    if( query2 == null )
                                    {
                                        return;
                                    }
                                    contentGroup.Queries.Add( query2 );
                                    contentGroup.DisplayType = detailsType;

                                    // If no relationships are specified -- then go out an select fields (strictly to show fields with specified path or to populate the map)
                                    if( query2.SelectClause.SelectedRelatedInstances.Count == 0 )
                                    {
                                        // Related paths are added only to queries that select no
                                        // related instances yet, and the marker records that this
                                        // was done.
                                        foreach( SearchClass sc in query2.SearchClasses )
                                            AddRelatedItemsFromPath( connection, query2, sc.Class );

                                        query2.ExtendedDataValueSetter[ RELATED_ITEMS_ADDED ] = true;
                                    }
                                    LoadFieldDisplayInfos( ref contentGroup, ref query2, detailsType, extendedParameters );
                                }
                            }
                            break;
                    }
                }
            }

            // Guarantees a non-null field list for every path that reaches the end, including node
            // types the switch does not handle.
            if( contentGroup.FieldDisplayInfos == null )
            {
                contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
            }

            // Final ordering of fields by the comparer's rules, after all queries have contributed
            // their fields.
            contentGroup.FieldDisplayInfos.Sort( new FDIComparer() );
        }

        /// <summary>
        /// Maps a display item type and options to a display type string. The special grid flag
        /// wins outright; otherwise the view options from the parameters, or the static defaults,
        /// give a per-type option that multi-selection or a single ad hoc search item may override.
        /// Unknown types fall back to the property pane, and the None option yields an empty
        /// string.
        /// </summary>
        private static string GetDetailsType( string displayItemType, bool displayFullDetails, IExtendedParameters extendedParameters )
        {
            string detailsType = "Propertypane_For_ComposedInstances";

            bool supportsSpecialGridView = false;
            // When the accessor finds no value the flag keeps its false default, so the special
            // grid view is opt-in per request.
            NamedValueAccessor<SupportsSpecialGridViewAccessor, bool>.TryGetFrom( extendedParameters, out supportsSpecialGridView );
            if( supportsSpecialGridView )
            {
                return "FlexibleGrid";
            }

            ConfigurableECPluginViewOptions viewOptions = null;
            // Options missing from the parameters fall back to the shared static defaults instead
            // of failing.
            if( !NamedValueAccessor<ConfigurableECPluginViewOptions, ConfigurableECPluginViewOptions>.TryGetFrom( extendedParameters, out viewOptions ) )
            {
                viewOptions = s_defaultViewOptions;
            }

            if( viewOptions != null )
            {
                ConfigurableECPluginDetailsType detailsOption;
                bool isMutli = false;
                bool useFocusNode = false;
                IList<AUIDisplayItem> selectedItems;

                // More than one selected item counts as multi-selection; exactly one item carrying
                // a custom ad hoc query sets the local useFocusNode, which only matters with full
                // details.
                if( (extendedParameters != null) && extendedParameters.ContainsKey( MULTI_SELECTION_SELECTED_ITEMS ) && extendedParameters.TryGetValueAs( MULTI_SELECTION_SELECTED_ITEMS, out selectedItems ) && null != selectedItems )
                {
                    if( selectedItems.Count > 1 )
                    {
                        isMutli = true;
                    }
                    else if( 1 == selectedItems.Count && selectedItems[0].ExtendedData.ContainsKey( "ConfigurableNavigationProviderCustomAdhocQuery" ) )
                    {
                        useFocusNode = true;
                    }
                }

                // Types outside this list return the property pane at once, before any
                // multi-selection override applies.
                switch( displayItemType )
                {
                    case "ECSchema_Item":
                        detailsOption = viewOptions.SchemaNodeDetailsType;
                        break;

                    case "ECClass_Item":
                        detailsOption = viewOptions.ClassNodeDetailsType;
                        break;

                    case "ECRelationshipClass_Item":
                        detailsOption = viewOptions.RelationshipClassNodeDetailsType;
                        break;

                    case "ECInstance_Item":
                        detailsOption = viewOptions.InstanceNodeDetailsType;
                        break;

                    case "ECBrowserSearchRoot_Item":
                        detailsOption = viewOptions.SearchNodeDetailsType;
                        break;

                    default:
                        return detailsType;
                }
                // For multi-selection, class nodes keep their class option unless full details are
                // asked for; other types use the multi-selected option. Example: two class nodes
                // without full details use ClassNodeDetailsType, two instance nodes use
                // MultiSelectedNodesDetailsType.
                if( isMutli )
                {
                    if( displayFullDetails || displayItemType != "ECClass_Item" )
                    {
                        detailsOption = viewOptions.MultiSelectedNodesDetailsType;
                    }
                }
                else if( useFocusNode )
                {
                    // A single ad hoc search item with full details is shown like an instance
                    // node.
                    if( displayFullDetails )
                    {
                        detailsOption = viewOptions.InstanceNodeDetailsType;
                    }
                }

                // Delayed info turns into the property pane when full details are requested; an
                // enum value not handled here falls through to the property pane default.
                switch( detailsOption )
                {
                    case ConfigurableECPluginDetailsType.PropertyPane:
                        return "Propertypane_For_ComposedInstances";

                    case ConfigurableECPluginDetailsType.ECGrid:
                        return "FlexibleGrid";

                    case ConfigurableECPluginDetailsType.DelayedInfo:
                        if( displayFullDetails )
                            return "Propertypane_For_ComposedInstances";
                        else
                            return "DelayedInfo";

                    case ConfigurableECPluginDetailsType.None:
                        // The empty string is the signal GetView checks to stop without adding
                        // content.
                        return string.Empty;
                }
            }

            return detailsType;
        }

        /// <summary>
        /// Narrows predefined-query results to the selected schema or class: it builds a query over
        /// the matching classes, filters by the instance ids of cached result nodes, and copies the
        /// predefined query's property selection. Null is returned for a missing or hidden schema,
        /// an empty cache, an untyped node or an unknown class.
        /// </summary>
        private static ECQuery GetQueryFromCashedNavNodes( NavNode navNode, RepositoryConnection connection, ECQuery predefinedQuery, IExtendedParameters extendedParameters )
        {
            // Hidden schemas and classes are included only when the option is exactly Show.
            bool showHidden = ConfigurableNavigationProvider.ShowHiddenTypesOption.Show == ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters );

            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext( connection );
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema( navNode.Key.SchemaName, SchemaMatchType.Exact, null, schemaContext );
            if( null == schema )
            {
                return null;
            }

            if( !showHidden && ConfigurableECPluginHelper.IsHidden( schema ) )
            {
                return null;
            }

            List<NavNode> cachedNodes = null;
            // The cached result nodes come from the extended parameters; when none are cached
            // there is nothing to narrow, so null makes GetView stop.
            NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.TryGetFrom( extendedParameters, out cachedNodes );
            if( null == cachedNodes || cachedNodes.Count < 1 )
            {
                return null;
            }

            ECQuery interimQuery = null;

            string itemType;
            NamedValueAccessor<DisplayItemType, string>.TryGetFrom( navNode.ExtendedData, out itemType );
            if( null == itemType )
            {
                return null;
            }
            List<string> instanceIds = new List<string>();
            switch( itemType )
            {
                // For a schema node, each cached node of that schema whose class is visible (or
                // hidden types are shown) contributes its instance id and class to the query.
                case "ECSchema_Item":
                    {
                        IList<IECClass> availableClasses = new List<IECClass>();
                        foreach( NavNode cachedNode in cachedNodes )
                        {
                            if( schema.FullName == cachedNode.Key.SchemaName )
                            {
                                // The class is looked up by the cached node's class name in the
                                // selected schema.
                                IECClass testClass = schema[cachedNode.Key.ClassName];
                                if( (!ConfigurableECPluginHelper.IsHidden( testClass )) || showHidden )
                                {
                                    instanceIds.Add( cachedNode.Key.InstanceId );
                                    availableClasses.Add( testClass );
                                }
                            }
                        }

                        if( availableClasses.Count > 0 )
                        {
                            interimQuery = new ECQuery( availableClasses );
                        }
                    }
                    break;

                // Class nodes, and any other type, query only the node's class; a cached node
                // matches when both the schema full name and the class name equal the class's own.
                case "ECClass_Item":
                default:
                    {
                        IECClass ecClass = schema[navNode.Key.ClassName];
                        if( null == ecClass )
                        {
                            return null;
                        }

                        interimQuery = new ECQuery( new IECClass[] { ecClass } );

                        foreach( NavNode cachedNode in cachedNodes )
                        {
                            if( ecClass.Schema.FullName == cachedNode.Key.SchemaName
                                && ecClass.Name == cachedNode.Key.ClassName )
                            {
                                instanceIds.Add( cachedNode.Key.InstanceId );
                            }
                        }
                    }
                    break;
            }

            if( null == interimQuery )
            {
                return null;
            }

            // The instance id filter holds exactly the ids collected above, so only cached results
            // appear in the view.
            interimQuery.WhereClause.Add( new ECInstanceIdExpression( instanceIds.ToArray() ) );

            // The predefined selection is mirrored: select-all stays select-all, otherwise the
            // selected properties are copied after clearing any default selection.
            if( predefinedQuery.SelectClause.SelectAllProperties )
            {
                interimQuery.SelectClause.SelectAllProperties = true;
            }
            else
            {
                interimQuery.SelectClause.SelectAllProperties = false;
                interimQuery.SelectClause.SelectedProperties.Clear();

                foreach( IECProperty predProp in predefinedQuery.SelectClause.SelectedProperties )
                {
                    switch( itemType )
                    {
                        case "ECSchema_Item":
                            interimQuery.SelectClause.SelectedProperties.Add( predProp );
                            break;
                        default:
                            {
                                IECClass testClass = schema[navNode.Key.ClassName];
                                // Interface operands compare by reference here, so a predefined
                                // property is kept only when the class lookup by the same name
                                // returns that very property object.
                                if( predProp == testClass[predProp.Name] )
                                {
                                    interimQuery.SelectClause.SelectedProperties.Add( predProp );
                                }
                            }
                            break;
                    }
                }
            }

            return interimQuery;
        }

        /// <summary>
        /// Collects related-items display specifications from every schema of the connection whose
        /// ParentClass resolves to parentClass. Specifications with the same relationship path are
        /// merged into the first one found by adding missing derived class names. Example: two
        /// specs for path P with derived classes [A] and [A, B] yield one spec with [A, B].
        /// </summary>
        internal static IEnumerable<RelatedItemsDisplaySpecification> GetSpecificationsForClass( RepositoryConnection connection, IECClass parentClass )
        {
            string[] schemaNames = PersistenceServiceFactory.GetService().GetSchemaFullNames( connection );
            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);

            IList<RelatedItemsDisplaySpecification> specificationsList = new List<RelatedItemsDisplaySpecification>();

            foreach( string schemaName in schemaNames )
            {
                IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema( schemaName, SchemaMatchType.Exact, null, schemaContext );
                if( schema != null )
                {
                    RelatedItemsDisplaySpecifications specs =
                        EncapsulatedECCustomAttribute<IExtensibleMetadata, RelatedItemsDisplaySpecifications>.Get( schema );
                    if( null != specs && ( null != specs.Specifications ) )
                    {
                        foreach( RelatedItemsDisplaySpecification spec in specs.Specifications )
                        {
                            // An unqualified ParentClass name is resolved in the parent class's
                            // own schema; the match is by object identity with parentClass.
                            IECClass relevantClass = ObtainClassFromString( spec.ParentClass, schemaContext, parentClass.Schema );
                            if( relevantClass != null && ( relevantClass == parentClass ) )
                            {
                                bool combinedDuplicatePaths = false;
                                foreach( RelatedItemsDisplaySpecification testSpec in specificationsList )
                                {
                                    if( testSpec.RelationshipPath == spec.RelationshipPath )
                                    {
                                        foreach( string derivedClass in spec.DerivedClasses )
                                        {
                                            if( !testSpec.DerivedClasses.Contains( derivedClass ) )
                                            {
                                                // Merging adds names to the DerivedClasses list of
                                                // the spec already in the result, so that list
                                                // object is changed in place.
                                                testSpec.DerivedClasses.Add( derivedClass );
                                            }
                                        }

                                        combinedDuplicatePaths = true;
                                        break;
                                    }
                                }

                                if( !combinedDuplicatePaths )
                                {
                                    specificationsList.Add( spec );
                                }
                            }
                        }
                    }
                }
            }

            return specificationsList;
        }

        /// <summary>
        /// Resolves a class name string, optionally schema-qualified as ParseClassName understands
        /// it. A schema name in the string replaces propSchema and must be found in the schema
        /// context, else null; without one, the class is looked up in propSchema. A null schema or
        /// class name returns null.
        /// </summary>
        internal static IECClass ObtainClassFromString( string classString, object schemaContext, IECSchema propSchema )
        {
            string className = classString;
            string propSchemaName = null;

            Bentley.ECObjects.ECObjects.ParseClassName( out className, out propSchemaName, classString );
            if( !String.IsNullOrEmpty( propSchemaName ) )
            {
                propSchema = null;
                if( schemaContext != null )
                {
                    propSchema = Bentley.ECObjects.ECObjects.LocateSchema( propSchemaName, SchemaMatchType.Exact, null, schemaContext );
                }

                if( propSchema == null )
                {
                    return null;
                }
            }

            if( ( propSchema == null ) || ( className == null ) )
            {
                return null;
            }

            return propSchema[className];
        }

        // generic nodes
        private static void LoadFieldDisplayInfos( ref ContentGroup group, IEnumerable<IECClass> ecClasses, string detailsType, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            // Builds fields from the properties of whole classes. Fields new to the group go under
            // a per-class category (or the common label for several classes), fields matched by
            // name go under the common category, and label matches gain per-class accessor
            // entries.
            if( group.FieldDisplayInfos == null )
            {
                group.FieldDisplayInfos = new List<FieldDisplayInfo>();
            }

            // With exactly one class, the per-class category uses that class's display label; with
            // zero or several classes both categories use the common-values label.
            int classCount = CollectionHelper.CountEnumerator( ecClasses.GetEnumerator() );
            string commonCateogoryName = ConfigurableECPluginResource.ResourceManager.GetString( "CommonValuesLabel" );

            // Both categories share the same sort value and flag; they differ only in their label
            // text.
            IECInstance commonCategory = ECPropertyPane.CreateCategory( commonCateogoryName, commonCateogoryName, commonCateogoryName, 100000, true );

            if( 1 == classCount )
            {
                IEnumerator<IECClass> classEnum = ecClasses.GetEnumerator();
                classEnum.MoveNext();
                IECClass ecclass = classEnum.Current;
                commonCateogoryName = ecclass.DisplayLabel;
            }

            IECInstance customCategory = ECPropertyPane.CreateCategory( commonCateogoryName, commonCateogoryName, commonCateogoryName, 100000, true );

            // List displays get an image field first, and property fields below are typed as
            // string.
            if( detailsType == "FlexibleList" )
            {
                FieldDisplayInfo imageInfo = new FieldDisplayInfo( "ConfigurableImage", "Image", false, true, "AccessorImage", null, typeof( string ) );
                imageInfo.CustomAttributes[PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER] = "true";
                group.FieldDisplayInfos.Add( imageInfo );
                if( null != customCategory && null != imageInfo )
                {
                    // The image field has no property, so the category update cannot be skipped by
                    // a property category attribute.
                    UpdateFieldCategoryIfNonePresent( imageInfo, null, customCategory );
                }
            }

            ConfigurableNavigationProvider.ShowHiddenTypesOption showHidden = ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters );

            // Properties of all given classes, walked in order; hidden ones are skipped only when
            // the option is exactly Hide.
            List<IECProperty> allProperties = ECClassHelper.GetProperties( ecClasses );
            // Maps each property accessor added in this call to its field. If a later property has
            // an accessor already in the map, the earlier field is removed from the group and
            // nothing is added in its place.
            HybridDictionary propertyNames = new HybridDictionary();

            foreach( IECProperty testProperty in allProperties )
            {
                if( (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide != showHidden) || (!ConfigurableECPluginHelper.IsHidden( testProperty )) )
                {
                    FieldDisplayInfo property = new FieldDisplayInfo( testProperty );
                    FDIComparer.UpdatePropertyFieldPriority( property, testProperty );

                    if( propertyNames.Contains( property.PropertyAccessor ) )
                    {
                        group.FieldDisplayInfos.Remove( propertyNames[ property.PropertyAccessor ] as FieldDisplayInfo );
                    }
                    else
                    {
                        if( detailsType == "FlexibleList" )
                        {
                            property.Type = typeof( string );
                        }

                        // A field with the same property name, possibly added by an earlier query
                        // in a multi-selection, is shared: it gets the common category and this
                        // class's name.
                        FieldDisplayInfo property2 = FindPropertyInFieldInfoByName( group.FieldDisplayInfos, testProperty );
                        if( null == property2 )
                        {
                            // Without a name match, a field with the same display label is tried,
                            // so differently named properties with one label can share a column
                            // through per-class accessors.
                            property2 = ContentGroup.FindFieldByLabel( testProperty.DisplayLabel, group.FieldDisplayInfos );
                            // Per-class entries are added for this property's class and for each
                            // other given class having an equal property of this name. Example:
                            // label match on field X from class A for property P of class B adds a
                            // table entry for B, plus one for C if C has an equal P.
                            if( null != property2 && !property2.FieldDisplayInfoTable.ContainsKey( testProperty.ClassDefinition.Name ) )
                            {
                                List<string> names = new List<string>();
                                names.Add( testProperty.ClassDefinition.Name );

                                if( ecClasses != null )
                                {
                                    foreach( IECClass testClass in ecClasses )
                                    {
                                        IECProperty secondProperty = testClass[testProperty.Name];
                                        if( secondProperty != null && ECClassHelper.AreEqual( secondProperty, testProperty ) && !names.Contains( testClass.Name ) )
                                        {
                                            names.Add( testClass.Name );
                                        }
                                    }
                                }

                                foreach( string className in names )
                                {
                                    if( !property2.FieldDisplayInfoTable.ContainsKey( className ) )
                                    {
                                        FieldDisplayInfo fieldDisplayInfo = new FieldDisplayInfo();
                                        fieldDisplayInfo.PropertyAccessor = testProperty.Name;
                                        fieldDisplayInfo.PropertyAccessorSyntax = PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION;
                                        // Each table entry maps a class name to the property's
                                        // accessor in EC expression syntax.
                                        property2.FieldDisplayInfoTable.Add( className, fieldDisplayInfo );
                                    }
                                }

                                AddClassNameKeyToField( testProperty.ClassDefinition.Name, property2 );
                            }
                            else
                            {
                                AddClassNameKeyToField( testProperty.ClassDefinition.Name, property );
                                // A property with no name or label match becomes a new field,
                                // recorded in propertyNames and placed in the per-class category.
                                group.FieldDisplayInfos.Add( property );
                                // if property is usded for multiple classes only put the ones with multi classes in properties array.
                                propertyNames.Add( property.PropertyAccessor, property );

                                if( null != customCategory && null != property )
                                {
                                    UpdateFieldCategoryIfNonePresent( property, testProperty, customCategory );
                                }
                            }
                        }
                        else
                        {
                            // Name-matched fields are moved to the common category unless the
                            // property declares its own category.
                            UpdateFieldCategoryIfNonePresent( property2, testProperty, commonCategory );
                            AddClassNameKeyToField( testProperty.ClassDefinition.Name, property2 );
                        }
                    }
                }
            }
        }

        private static void AddClassNameKeyToField( string className, FieldDisplayInfo field )
        {
            // The class name list is created once per field; a class already listed is not added
            // again, and a value under the key that is not a string list receives nothing.
            if( !field.CustomAttributes.ContainsKey( FIELD_CLASSNAMES_KEY ) )
                field.CustomAttributes[ FIELD_CLASSNAMES_KEY ] = new List<string>();

            IList<string> valueList = field.CustomAttributes[ FIELD_CLASSNAMES_KEY ] as IList<string>;
            if( null != valueList && !valueList.Contains( className ) )
                valueList.Add( className );
        }

        // extended syntax
        private static void LoadFieldDisplayInfos( ref ContentGroup group, ref ECQuery query, string detailsType, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            // Select-all queries take the class-based path; otherwise only the explicitly selected
            // properties become fields.
            if( query.SelectClause.SelectAllProperties )
            {
                LoadFieldDisplayInfos( ref group, query.Classes, detailsType, extendedParameters );
            }
            else
            {
                if( group.FieldDisplayInfos == null )
                {
                    group.FieldDisplayInfos = new List<FieldDisplayInfo>();
                }

                IList<IECProperty> addedProps = new List<IECProperty>();

                // Grids need each class's instance label property, so it is appended to the
                // query's selection but tracked in addedProps so it is not turned into a visible
                // field below.
                if( detailsType == "FlexibleGrid" )
                {
                    foreach( IECClass ecclass in query.Classes )
                    {
                        string instanceLabelPropName = Bentley.ECObjects.Standards.InstanceLabel.GetPropertyName( ecclass );
                        if( !String.IsNullOrEmpty( instanceLabelPropName ) )
                        {
                            IECProperty instanceLabelProp = ecclass[instanceLabelPropName];
                            if( !query.SelectClause.SelectedProperties.Contains( instanceLabelProp ) )
                            {
                                query.SelectClause.SelectedProperties.Add( instanceLabelProp );
                                addedProps.Add( instanceLabelProp );
                            }
                        }
                    }
                }

                // Same categories as the class-based overload, but the per-class label is taken
                // from the query's single search class when it has exactly one.
                string commonCateogoryName = ConfigurableECPluginResource.ResourceManager.GetString( "CommonValuesLabel" );
                IECInstance commonCategory = ECPropertyPane.CreateCategory( commonCateogoryName, commonCateogoryName, commonCateogoryName, 100000, true );

                // if all the selected properties are from a single class then take the displaylabel for that class and create a category with that name.
                if( 1 == query.SearchClasses.Count )
                {
                    commonCateogoryName = query.SearchClasses[0].Class.DisplayLabel;
                }
                IECInstance customCategory = ECPropertyPane.CreateCategory( commonCateogoryName, commonCateogoryName, commonCateogoryName, 100000, true );

                // Each remaining selected property either reuses a field with the same name
                // (common category) or gets a new field through AddPropertyToFields with priority
                // and per-class category.
                foreach( IECProperty property in query.SelectClause.SelectedProperties )
                {
                    if( !addedProps.Contains( property ) )
                    {
                        FieldDisplayInfo separateInfo = FindPropertyInFieldInfoByName( group.FieldDisplayInfos, property );
                        if( null == separateInfo )
                        {
                            FieldDisplayInfo field = ContentGroup.AddPropertyToFields( query.Classes, property, true, group.FieldDisplayInfos );
                            FDIComparer.UpdatePropertyFieldPriority( field, property );

                            if( null != customCategory )
                            {
                                UpdateFieldCategoryIfNonePresent( field, property, customCategory );
                            }
                        }
                        else
                        {
                            UpdateFieldCategoryIfNonePresent( separateInfo, property, commonCategory );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search returning the first field whose Name equals the property name, compared as
        /// exact, case-sensitive strings; null when none matches.
        /// </summary>
        private static FieldDisplayInfo FindPropertyInFieldInfoByName( List<FieldDisplayInfo> fieldInfos, IECProperty property )
        {
            foreach( FieldDisplayInfo field in fieldInfos )
            {
                if( field.Name == property.Name )
                {
                    return field;
                }
            }

            return null;
        }

        /// <summary>
        /// A property whose Category custom attribute lookup is non-null keeps its own category;
        /// otherwise any existing FieldCategory is replaced, since Add would not accept a second
        /// entry for the key.
        /// </summary>
        private static void UpdateFieldCategoryIfNonePresent( FieldDisplayInfo info, IECProperty property, IECInstance category )
        {
            if( ( null != property ) && ( null != property.GetCustomAttributes( CATEGORY_CLASSNAME ) ) )
            {
                // This field already has a category -- do not update
                return;
            }

            if( info.CustomAttributes.ContainsKey( "FieldCategory" ) )
            {
                info.CustomAttributes.Remove( "FieldCategory" );
            }
            info.CustomAttributes.Add( "FieldCategory", category );
        }
        #endregion GetView

        #region Policy
        /// <summary>
        /// Declares support for preferred display types, which the special grid view of ECGridControl asks for.
        /// </summary>
        public override void GetProviderPolicy( ViewServicePolicy policy, System.Collections.Generic.ICollection<string> policyAssertions, IExtendedParameters extendedParameters )
        {
            // Opts in to the preferred-display-type assertion with no enforcement; the
            // policyAssertions and extendedParameters arguments are not read.
            SupportsPreferredDisplayTypePolicyAssertion assertionValue = new SupportsPreferredDisplayTypePolicyAssertion( true );
            ViewServicePolicy newPolicy = new ViewServicePolicy( ECPolicyEnforcement.None );

            newPolicy.SupportsPreferredDisplayType = assertionValue;
            policy.AcquireOptInPolicyAssertions( newPolicy );
        }

        #endregion

        #region SubQuery Construction Methods
        /// <summary>
        /// Two specifiers match when direction, both schemas (by object identity) and both class
        /// names agree; names are compared by string value.
        /// </summary>
        private static bool CompareCriterions( RelatedClassSpecifier first, RelatedClassSpecifier second )
        {
            return ( first.RelatedDirection == second.RelatedDirection &&
                     first.RelationshipClass.Schema == second.RelationshipClass.Schema &&
                     first.RelationshipClass.Name == second.RelationshipClass.Name &&
                     first.RelatedClass.Schema == second.RelatedClass.Schema &&
                     first.RelatedClass.Name == second.RelatedClass.Name );
        }

        /// <summary>
        /// Follows the related-instance criteria tree one level per specifier for the first
        /// maxLevel levels, then returns the child matching specifiers[maxLevel] or null. A level
        /// with no match keeps the current node, so the next level is searched under it. Example:
        /// path [R1, R2] with maxLevel 1 finds R1 under the root, sets parent to it, and returns
        /// its R2 child.
        /// </summary>
        private static RelatedInstanceSelectCriteria FindCriteriaInList( SelectCriteria currentCriteria, IList<RelatedClassSpecifier> specifiers, int maxLevel, out RelatedInstanceSelectCriteria parent )
        {
            SelectCriteria tempCriteria = currentCriteria;
            int i;
            // If a common Related specifier is found between the query and our spec at the level of the max level,
            // the level becomes the current criteria.
            for( i = 0; i < maxLevel; i++ )
            {
                foreach( RelatedInstanceSelectCriteria currChild in tempCriteria.SelectedRelatedInstances )
                {
                    if( CompareCriterions( specifiers[i], currChild.RelatedClassSpecifier ) )
                    {
                        tempCriteria = currChild;
                        break;
                    }
                }
            }

            // At level 0 the current node is the root select clause, which is not a
            // related-instance criteria, so parent becomes null and new criteria go on the root.
            parent = tempCriteria as RelatedInstanceSelectCriteria;
            foreach( RelatedInstanceSelectCriteria childCriteria in tempCriteria.SelectedRelatedInstances )
            {
                if( CompareCriterions( specifiers[maxLevel], childCriteria.RelatedClassSpecifier ) )
                {
                    return childCriteria;
                }
            }

            return null;
        }

        /// <summary>
        /// Pairs a relationship path, parsed into specifiers, with the derived class names that
        /// replace the final related class.
        /// </summary>
        internal class RelatedPathElement
        {
            private List<RelatedClassSpecifier> m_specifierList;
            private IList<string> m_classes;

            public List<RelatedClassSpecifier> SpecifierList
            {
                get { return m_specifierList; }
            }

            public IList<string> Classes
            {
                get { return m_classes; }
            }

            private RelatedPathElement() { }

            public RelatedPathElement( RelatedItemsDisplaySpecification spec, object schemaContext, IECSchema schema )
            {
                // With any null argument both the specifier list and the class list stay null.
                if ( (null == spec) || (null == schemaContext) || (null == schema) )
                    return;

                ECRelationshipUtility.ParseRelatedClassAccessor( spec.RelationshipPath, schema, schemaContext, out m_specifierList );

                // The class list is the spec's own list object, not a copy.
                m_classes = spec.DerivedClasses;
            }
        }

        public static readonly string ECViewCacheKey = "ConfigurableECPluginECViewCache";

        /// <summary>
        /// Adds nested related-instance criteria to a query for every display specification of
        /// parentClass. Paths are processed level by level across all specs, so a parent criterion
        /// exists before its children and shared prefixes reuse one criterion. New criteria are
        /// created for missing levels only.
        /// </summary>
        private static void AddRelatedItemsFromPath( RepositoryConnection connection, ECQuery query, IECClass parentClass )
        {
            if( query == null || parentClass == null )
                return;

            IEnumerable<RelatedItemsDisplaySpecification> specificationsList = GetSpecificationsForClass( connection, parentClass );
            if( specificationsList == null )
                return;

            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);

            List<RelatedPathElement> infoElementList = new List<RelatedPathElement>();
            int maxPathLength = 0;
            foreach( RelatedItemsDisplaySpecification spec in specificationsList )
            {
                RelatedPathElement element = new RelatedPathElement( spec, schemaContext, parentClass.Schema );
                infoElementList.Add( element );
                // Tracks the longest path so the level loop covers every spec. Example: paths of
                // lengths 1 and 3 run levels 0, 1 and 2, and the short path takes part only at
                // level 0.
                maxPathLength = (maxPathLength < element.SpecifierList.Count) ? element.SpecifierList.Count : maxPathLength;
            }

            SelectCriteria currentCriteria = query.SelectClause;
            // An empty property selection becomes select-all for the primary class before related
            // criteria are attached.
            if( (currentCriteria.SelectedProperties == null) || (currentCriteria.SelectedProperties.Count == 0) )
            {
                currentCriteria.SelectAllProperties = true;
            }

            for( int i = 0; i < maxPathLength; i++ )
            {
                foreach( RelatedPathElement currElement in infoElementList )
                {
                    if( currElement.SpecifierList.Count > i )
                    {
                        RelatedInstanceSelectCriteria parentCriteria;
                        RelatedInstanceSelectCriteria foundCriteria = FindCriteriaInList( currentCriteria, currElement.SpecifierList, i, out parentCriteria );
                        // An existing matching criterion at this level is left as is; only a
                        // missing one is built.
                        if( null == foundCriteria )
                        {
                            // At a path's last level with derived classes, one criterion per
                            // resolvable derived class is made in place of the path's own related
                            // class; names that do not resolve are skipped.
                            if( i == (currElement.SpecifierList.Count - 1) && currElement.Classes.Count > 0 )
                            {
                                foreach( string className in currElement.Classes )
                                {
                                    IECClass derivedClass = ObtainClassFromString( className, schemaContext, parentClass.Schema );
                                    if( null != derivedClass )
                                    {
                                        foundCriteria = new RelatedInstanceSelectCriteria( new QueryRelatedClassSpecifier( currElement.SpecifierList[i].RelationshipClass, true, currElement.SpecifierList[i].RelatedDirection, derivedClass, true ), true );
                                        // Each criterion built here carries the
                                        // MultipleRelationshipInstancesAtEachLevel marker in its
                                        // extended data.
                                        foundCriteria.ExtendedDataValueSetter.Add( "MultipleRelationshipInstancesAtEachLevel", "MultipleRelationshipInstancesAtEachLevel" );
                                        // New criteria hang under the parent found by
                                        // FindCriteriaInList, or on the root select clause when
                                        // there is none.
                                        if( null != parentCriteria )
                                        {
                                            parentCriteria.SelectedRelatedInstances.Add( foundCriteria );
                                        }
                                        else
                                        {
                                            currentCriteria.SelectedRelatedInstances.Add( foundCriteria );
                                        }
                                    }
                                }

                                // The derived-class criteria replace the generic one, so the
                                // generic creation below is skipped.
                                continue;
                            }
                            else
                            {
                                foundCriteria = new RelatedInstanceSelectCriteria( new QueryRelatedClassSpecifier(currElement.SpecifierList[i].RelationshipClass, true,
                                    currElement.SpecifierList[i].RelatedDirection, currElement.SpecifierList[i].RelatedClass, true ),
                                    true );
                                foundCriteria.ExtendedDataValueSetter.Add( "MultipleRelationshipInstancesAtEachLevel", "MultipleRelationshipInstancesAtEachLevel" );
                                if( null != parentCriteria )
                                {
                                    parentCriteria.SelectedRelatedInstances.Add( foundCriteria );
                                }
                                else
                                {
                                    currentCriteria.SelectedRelatedInstances.Add( foundCriteria );
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion SubQuery Construction Methods

        #region Query Construction Methods

        #region Instances, Classes, and Schemas

        /// <summary>
        /// Builds the query for an instance, class or schema node, applying hidden-property
        /// filtering and expanding select-all criteria; any other type, a missing schema, or no
        /// query gives null.
        /// </summary>
        private static ECQuery CreateQueryForDisplayItem( AUIDisplayItem displayItem, RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            if( displayItem == null || connection == null )
            {
                return null;
            }

            string displayItemType;

            NamedValueAccessor<DisplayItemType, string>.TryGetFrom( displayItem.ExtendedData, out displayItemType );
            if( displayItemType == null )
            {
                return null;
            }

            if( (displayItemType != "ECInstance_Item") && (displayItemType != "ECClass_Item") && (displayItemType != "ECSchema_Item") )
            {
                return null;
            }

            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema( displayItem.Key.SchemaName, SchemaMatchType.Exact, null, schemaContext );
            if( null == schema )
            {
                return null;
            }

            ECQuery query = null;
            switch( displayItemType )
            {
                // EC Instance
                case "ECInstance_Item":
                    // Single-class query restricted to the node's instance id, with related paths
                    // of that class added.
                    query = QueryHelper.CreateQuery( schema, new string[] { displayItem.Key.ClassName } );

                    ECInstanceIdExpression expression =
                        new ECInstanceIdExpression( new string[] { displayItem.Key.InstanceId } );
                    query.WhereClause.Add( expression );
                    AddRelatedItemsFromPath( connection, query, query.SearchClasses[0].Class );
                    break;

                // EC Class
                case "ECClass_Item":
                    // Class nodes query every instance of the class, with its related paths added.
                    query = QueryHelper.CreateQuery( schema, new string[] { displayItem.Key.ClassName } );
                    AddRelatedItemsFromPath( connection, query, query.SearchClasses[0].Class );
                    break;

                // EC Schema
                case "ECSchema_Item":
                    // this should be null b/c in this version the root still shows all classes if there is no extended data
                    if( ConfigurableNavigationProvider.ClassDisplayOptions.Hide != ConfigurableNavigationProvider.GetClassDisplayOptions( extendedParameters ) )
                    {
                        // Unless class display is set to Hide, a schema node gets no query, so
                        // GetView stops without adding one.
                        break;
                    }

                    {
                        // When the repository has a project class, the schema node queries it
                        // polymorphically; otherwise all visible domain classes of the schema are
                        // queried.
                        IECClass projectClass = RepositoryStandardClassesHelper.ProjectClass( connection );
                        if( null != projectClass )
                        {
                            query = new ECQuery( new SearchClass[] { new SearchClass( projectClass, true ) } );
                            break;
                        }
                    }

                    query = CreateQueryForSchemaNode( connection, displayItem, schema, extendedParameters );
                    break;
            }

            if( null == query )
            {
                return null;
            }

            ConfigurableNavigationProvider.ShowHiddenTypesOption showHidden = ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters );
            // With Hide, visible properties are selected explicitly: from every visible
            // non-relationship domain class when the key has no class name, else from the node's
            // class; otherwise all properties are selected.
            if( ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide == showHidden )
            {
                if( string.IsNullOrEmpty( displayItem.Key.ClassName ) )
                {
                    foreach( IECClass testClass in schema.GetDomainClasses() )
                    {
                        if( (!ConfigurableECPluginHelper.IsHidden( testClass )) && (! (testClass is ECRelationshipClass)) )
                        {
                            AddVisiblePropertiesToSelectedPropertiesList( query.SelectClause, testClass );
                        }
                    }
                }
                else
                {
                    IECClass testClass = schema[displayItem.Key.ClassName];
                    if( null != testClass )
                    {
                        AddVisiblePropertiesToSelectedPropertiesList( query.SelectClause, testClass );
                    }
                }
            }
            else
            {
                query.SelectClause.SelectAllProperties = true;
            }

            // Select-all criteria are expanded after the selection is set, so both branches above
            // feed into it.
            QueryHelper.ExpandSelectAllCriteria( query, false );

            return query;
        }

        /// <summary>
        /// Groups keys by class and builds one query per class, filtered by instance ids only when
        /// addIds is set. Example: keys Pump 1, Pump 2 and Valve 7 with addIds give two queries,
        /// Pump for ids 1 and 2 and Valve for id 7; without addIds both whole classes are queried.
        /// Keys whose schema or class cannot be found are skipped.
        /// </summary>
        private static void CreateQueryForMultiSelectedItems( IList<ECKey> ecKeys, RepositoryConnection connection, bool addIds, ref ContentGroup contentGroup, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            if( (ecKeys != null) && (ecKeys.Count > 0) && (connection != null) )
            {
                Dictionary<IECClass, List<string>> usedClasses = new Dictionary<IECClass, List<string>>( ecKeys.Count );

                Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);

                foreach( ECKey navKey in ecKeys )
                {
                    // In the multiselect case the schema list will be larger
                    IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema( navKey.SchemaName, SchemaMatchType.Exact, null, schemaContext );
                    if( schema != null )
                    {
                        IECClass ecClass = schema.GetClass( navKey.ClassName );
                        if( ecClass != null )
                        {
                            if( !usedClasses.ContainsKey( ecClass ) )
                            {
                                usedClasses.Add( ecClass, new List<string>() );
                            }

                            if( addIds && (!string.IsNullOrEmpty( navKey.InstanceId )) )
                            {
                                usedClasses[ecClass].Add( navKey.InstanceId );
                            }
                        }
                    }
                }

                foreach( KeyValuePair<IECClass, List<string>> kvPair in usedClasses )
                {
                    ECQuery query = new ECQuery( new IECClass[] { kvPair.Key } );

                    if( addIds && (0 < kvPair.Value.Count) )
                    {
                        query.WhereClause.Add( new ECInstanceIdExpression( kvPair.Value.ToArray() ) );
                    }

                    ConfigurableNavigationProvider.ShowHiddenTypesOption showHidden = ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters );

                    if( ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide == showHidden )
                    {
                        // With Hide, the default selection is cleared and replaced by visible
                        // properties of each search class; otherwise everything is selected.
                        query.SelectClause.SelectedProperties.Clear();

                        foreach( SearchClass searchClass in query.SearchClasses )
                        {
                            AddVisiblePropertiesToSelectedPropertiesList( query.SelectClause, searchClass.Class );
                        }
                    }
                    else
                    {
                        query.SelectClause.SelectAllProperties = true;
                    }
                    AddRelatedItemsFromPath( connection, query, query.SearchClasses[0].Class );
                    QueryHelper.ExpandSelectAllCriteria( query, false );

                    // Fields are built with the display type GetView set on the group before this
                    // call, so query order decides which class first creates a shared field.
                    LoadFieldDisplayInfos( ref contentGroup, ref query, contentGroup.DisplayType, extendedParameters );
                    if( contentGroup.FieldDisplayInfos == null )
                    {
                        contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
                    }

                    contentGroup.Queries.Add( query );
                }
            }
        }

        /// <summary>
        /// Appends each non-hidden property of the class that is not already selected; a null
        /// selection list leaves the clause unchanged.
        /// </summary>
        private static void AddVisiblePropertiesToSelectedPropertiesList( SelectCriteria selectClause, IECClass ecClass )
        {
            IList<IECProperty> addPropertiesHere = selectClause.SelectedProperties;
            if( addPropertiesHere == null )
            {
                return;
            }

            foreach( IECProperty testProperty in ecClass )
            {
                if( ( !ConfigurableECPluginHelper.IsHidden( testProperty ) )
                    && (!addPropertiesHere.Contains( testProperty ))
                    )
                {
                    addPropertiesHere.Add( testProperty );
                }
            }
        }

        #endregion

        #region Schema
        /// <summary>
        /// Queries every visible non-relationship domain class of a schema; the schema is located
        /// by the node's key when not passed in. A hidden schema returns null unless hidden types
        /// are shown.
        /// </summary>
        private static ECQuery CreateQueryForSchemaNode( RepositoryConnection connection, AUIDisplayItem displayItem, IECSchema schema, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            if( null == schema )
            {
                Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
                schema = Bentley.ECObjects.ECObjects.LocateSchema( displayItem.Key.SchemaName, SchemaMatchType.Exact, null, schemaContext );
            }
            if( null == schema )
            {
                return null;
            }

            // This flag is true when hidden types are to be shown, not when the schema is hidden.
            bool hidden = ( ConfigurableNavigationProvider.ShowHiddenTypesOption.Show == ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters ) );
            bool isHiddenSchema = ConfigurableECPluginHelper.IsHidden( schema );
            if( !hidden )
            {
                if( isHiddenSchema )
                {
                    return null;
                }
            }

            IECClass[] ecClasses = schema.GetDomainClasses();

            List<IECClass> queryClasses = new List<IECClass>( ecClasses.Length );
            foreach( IECClass testClass in ecClasses )
            {
                if( !(testClass is IECRelationshipClass) )
                {
                    if( hidden || !ConfigurableECPluginHelper.IsHidden( testClass ) )
                    {
                        queryClasses.Add( testClass );
                    }
                }
            }

            return new ECQuery( queryClasses );
        }
        #endregion

        #region Relationship Class

        /// <summary>
        /// Queries the node's parent class for its instance id, with related-instance criteria for
        /// the relationship's child end. Child classes gain the parent schema's domain classes when
        /// the constraint lists no classes or only the any-class.
        /// </summary>
        private static ECQuery CreateQueryForRelationshipClassNode( NavNode navNode, RepositoryConnection connection, ref List<IECClass> childsClasses )
        {
            /// Fetch the relationship class
            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema( navNode.Key.SchemaName, SchemaMatchType.Exact, null, schemaContext );
            if( null == schema )
            {
                return null;
            }

            // The parent schema is needed for widening childsClasses below, apart from the
            // relationship's own schema.
            string parentSchemaName = NavigationNodeCreationHelper.GetParentSchemaNameFromRelationClassDisplayItem( navNode );
            IECSchema parentSchema = Bentley.ECObjects.ECObjects.LocateSchema( parentSchemaName, SchemaMatchType.Exact, null, schemaContext );

            IECRelationshipConstraint constraint = null;
            ECQuery query = GetQueryForRelationClass( navNode, connection, ref childsClasses, out constraint );
            if( null == query )
            {
                return null;
            }

            // Add the limits based on the instance ID
            ECInstanceIdExpression ecIdExpression = new ECInstanceIdExpression( new string[] { navNode.Key.InstanceId } );
            query.WhereClause.Add( ecIdExpression );

            // If the related class isn't defined -- just find the related classes and select all of them
            if( constraint.GetClasses() == null || constraint.GetClasses().Length < 1 )
            {
                // With no related classes defined by the constraint, all related instances one
                // level deep are selected instead.
                QueryHelper.SelectAllRelatedInstances( query, connection, schema, false, 1 );
            }

            // Select all related instances that do not have a related class defined
            // - and - 
            // Make the child search classes include all Domain classes if they exist
            if( constraint.GetClasses().Length < 1 || ( childsClasses.Count == 1 && childsClasses[0] == StandardClassesHelper.AnyClass ) )
            {
                // Widening the field source to all domain classes lets fields appear for whatever
                // related classes are returned.
                childsClasses.AddRange( parentSchema.GetDomainClasses() );
            }

            return query;
        }

        /// <summary>
        /// Direction picks the constraint: Forward uses the relationship's target, otherwise its
        /// source. The query is over the parent class, with one related criterion per constraint
        /// class, and each constraint class is appended to the caller's child class list. A missing
        /// schema returns null with a null constraint.
        /// </summary>
        private static ECQuery GetQueryForRelationClass( NavNode navNode, RepositoryConnection connection, ref List<IECClass> childsClasses, out IECRelationshipConstraint childConstraint )
        {
            /// Fetch the relationship class
            Object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema( navNode.Key.SchemaName, SchemaMatchType.Exact, null, schemaContext );
            if( null == schema )
            {
                childConstraint = null;
                return null;
            }

            // The direct cast means a class that is not a relationship class throws here.
            IECRelationshipClass relationshipClass = (IECRelationshipClass)schema.GetClass( navNode.Key.ClassName );

            string parentClassName = NavigationNodeCreationHelper.GetParentClassNameFromRelationClassDisplayItem( navNode );

            // Use the parent schema of the relationship to find the schema of the related class.
            string parentSchemaName = NavigationNodeCreationHelper.GetParentSchemaNameFromRelationClassDisplayItem( navNode );
            IECSchema parentSchema = Bentley.ECObjects.ECObjects.LocateSchema( parentSchemaName, SchemaMatchType.Exact, null, schemaContext );

            RelatedInstanceDirection relatedInstanceDirection = NavigationNodeCreationHelper.GetRelationshipDirectionFromRelationClassDisplayItem( navNode );

            // The query is over the parent class named by the node, located through the parent
            // schema.
            ECQuery query = QueryHelper.CreateQuery( parentSchema, new string[] { parentClassName } );

            if( relatedInstanceDirection == RelatedInstanceDirection.Forward )
            {
                childConstraint = relationshipClass.Target;
            }
            else
            {
                childConstraint = relationshipClass.Source;
            }

            foreach( IECRelationshipConstraintClass relatedClassConstraint in childConstraint.GetClasses() )
            {
                childsClasses.Add( relatedClassConstraint.Class );

                QueryRelatedClassSpecifier relatedInstancesSpecifier =
                    new QueryRelatedClassSpecifier( relationshipClass, relatedInstanceDirection, relatedClassConstraint.Class );
                RelatedInstanceSelectCriteria criteria =
                    new RelatedInstanceSelectCriteria( relatedInstancesSpecifier, true );

                // Polymorphism is copied from the constraint onto the specifier after the criteria
                // object was built around it.
                relatedInstancesSpecifier.IsRelatedPolyMorphic = childConstraint.IsPolymorphic;

                // Select-all is set only inside the loop, so a constraint with no classes leaves
                // the query's selection as QueryHelper created it.
                query.SelectClause.SelectAllProperties = true;
                query.SelectClause.SelectedRelatedInstances.Add( criteria );
            }

            return query;
        }

        /// <summary>
        /// Like the plain relationship query, but filtered by the node's own instance id plus every
        /// cached sibling node's id; an empty or null cache returns null. Example: node id 5 and
        /// cached ids 8 and 9 give a filter on 5, 8 and 9.
        /// </summary>
        private static ECQuery CreateQueryForRelationshipClassNodeFromCache( NavNode navNode, List<NavNode> navNodes, ref List<IECClass> childsClasses, RepositoryConnection connection, Bentley.Collections.IExtendedParameters extendedParameters )
        {
            IECRelationshipConstraint constraint = null;
            ECQuery query = GetQueryForRelationClass( navNode, connection, ref childsClasses, out constraint );
            if( null == query )
            {
                return null;
            }

            // selection
            List<string> instanceIds = new List<string>();
            instanceIds.Add( navNode.Key.InstanceId );
            if( navNodes != null && (navNodes.Count > 0) )
            {
                foreach( NavNode singleNode in navNodes )
                {
                    instanceIds.Add( singleNode.Key.InstanceId );
                }
            }
            else
            {
                return null;
            }

            query.WhereClause.Add( new ECInstanceIdExpression( instanceIds.ToArray() ) );

            return query;
        }
        #endregion

        #endregion
    }
}
