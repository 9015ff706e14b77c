/*
 * Builds the navigation tree that an EC repository browser shows, choosing at each level whether
 * schemas, classes or instances appear, based on option values read from a
 * ConfigurableNavigationProviderOptions instance. GetRootNodes chooses the top level and
 * GetChildren dispatches on the display-item type stored in each node's extended data, so both
 * rely on CreateNavNode and the NavigationNodeCreationHelper calls tagging every node. A
 * predefined ECQuery passed under CONFIGURABLE_NAVIGATION_PROVIDER_QUERY is run once in
 * GetRootNodes, and its result nodes are cached in the extended parameters; later GetChildren
 * calls pick matching nodes from that cache instead of querying again. Ad-hoc search nodes carry
 * their own queries and keep their result list in their own extended data, which the event hook
 * clears before the nodes are added. Instance lists are compared against
 * GetMaxCountOfInstanceNodes and replaced by a single message node when they are larger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

using Bentley.Collections;
using Bentley.Diagnostics;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ConfigurableECPlugin
    {
    /// <summary>
    /// Provides custom navigation services for a Configurable Navigation Plugin (CNP).
    /// </summary>
    [ECExtension]
    public class ConfigurableNavigationProvider : NavigationProvider, IEventHookHandler
        {
        /// <summary>
        /// Gets the extended parameter flag that indicates that the next query should apply the Configurable Navigation Provider settings.
        /// </summary>
        public const string CONFIGURABLE_NAVIGATION_PROVIDER_QUERY = "ConfigurableNavigationProviderQuery";  // used for predefined and adhoc queries

        /// <summary>
        /// Serves as a key in two places: in the extended parameters it holds the
        /// List&lt;CustomAdhocQueryNodeData&gt; built by AddNewCustomQueryNode, and in a search
        /// node's extended data it holds that node's single CustomAdhocQueryNodeData, which
        /// GetSearchResultsNodes then runs in place of the node's query list.
        /// </summary>
        public const string CUSTOM_ADHOC_QUERY = "ConfigurableNavigationProviderCustomAdhocQuery";         // used for custom adhoc queries

        /// <summary>
        /// Both identifiers feed GetECPluginIdentifier, where the name also becomes the display
        /// label and the id becomes the ECPluginID.
        /// </summary>
        private const string PROVIDER_NAME = "ConfigurableNavigationProvider";  // Used for identifying the NavigationProvider.
        private const string PROVIDER_ID = "ConfigurableNavigationProvider";    // Used for identifying the NavigationProvider.

        // These are the property names for the ECProperties that live on the ConfigurableNavigationProviderOptions custom attribute.
        private const string CLASS_SHOWING_PROPERTY = "ClassShowing";
        private const string SCHEMA_SHOWING_PROPERTY = "SchemaShowing";
        private const string RELATIONSHIP_CLASS_SHOWING_PROPERTY = "RelationshipClassShowing";
        private const string CLASS_FILTERING_PROPERTY = "ClassFiltering";
        /// <summary>
        /// Each option getter below reads its value under one of these names and falls back to its
        /// own default when the property value is null; a stored integer is cast directly to the
        /// enum, without a range check.
        /// </summary>
        private const string HIDDEN_FILTERING_PROPERTY = "HiddenFiltering";

        /// <summary>
        /// Read only by GetTreeHierarchyType; when it yields NaturalHierarchy, related-node lookups
        /// pass true for the natural-hierarchy flag to
        /// ConfigurableECPluginSortHelper.GetRelatedNodes.
        /// </summary>
        private const string TREE_HIERARCHY_TYPE = "HierarchyType";

        /// <summary>
        /// Passed as the paging argument of ExecuteQuery wherever instance lists are loaded; the
        /// cap on displayed nodes comes separately from GetMaxCountOfInstanceNodes.
        /// </summary>
        private const int QUERY_PAGE_SIZE = 1024;

        /// <summary>
        /// Returned by ApplicationTypes as the single application this handler registers for;
        /// EventCallback checks the same application name again before it acts.
        /// </summary>
        private string[] m_applTypes = new string[] { SearchNavNodesPreAddEvent.APPLICATION };

        # region Option enumerations

        /// <summary>
        /// Defines how the Configurable Navigation Plugin groups ECSchemas (if at all) in a top-level navigation tree.
        /// </summary>
        public enum SchemaDisplayOptions : int
            {
            None = 0,  // Not used
            Hide = 1,  // do not group ECSchemas in the top-level of a navigation tree
            Show = 2,  // group ECSchemas in the top-level of a navigation tree
            }

        /// <summary>
        /// Defines how the Configurable Navigation Plugin organizes ECClasses (if at all) in a navigation tree.
        /// </summary>
        public enum ClassDisplayOptions : int
            {
            None = 0,          // Not used
            Hide = 1,          // do not show ECClasses at all in a navigation tree; only ECInstances are displayed
            Hierarchical = 2,  // show ECClasses and indent derived classes as children of the base classes
            Flat = 3,          // show ECClasses without indenting derived classes underneath the base classes
            }

        /// <summary>
        /// Defines how the Configurable Navigation Plugin filters ECClasses.
        /// </summary>
        public enum ClassFilteringOptions : int
            {
            None = 0,                // Not used
            /// <summary>
            /// Has the implicit value 1, so a stored ClassFiltering integer of 1 selects this
            /// member and 2 selects ShowAll.
            /// </summary>
            ShowOnlyWithInstances,   // show only those classes that have at least one instance in the repository
            ShowAll,                 // show all classes in the repository (no filter)
            }

        /// <summary>
        /// Defines how the Configurable Navigation Plugin shows relationship classes of under the root node of a navigation tree.
        /// </summary>
        public enum RelationshipClassShowing : int
            {
            None = 0,                    // Not used
            /// <summary>
            /// Has the implicit value 1 and GroupByRelationshipType has 2; GetRelationshipNodes
            /// groups for any value other than this one, while GetSearchResultsNodes groups only
            /// for exactly GroupByRelationshipType.
            /// </summary>
            DoNotGroupByRelationshipType,  // show the related instances directly under the root node; do not insert intermediate relationship class items into the tree
            GroupByRelationshipType,       // group the root-level related instances under their relationship classes, which are only shown under the root node
            }

        /// <summary>
        /// Defines options for Hidden/Embedded/Experimental schemas and classes.
        /// </summary>
        public enum ShowHiddenTypesOption : int
            {
            None = 0,                    // Not used
            Hide = 1,                    // Hide Hidden/Embedded/Experimental schemas and classes from the tree
            Show = 2,                    // Show Hidden/Embedded/Experimental schemas and classes in the tree
            }

        /// <summary>
        /// Defines how the Configurable Navigation Plugin presents results from Ad-Hoc queries.
        /// </summary>
        public enum AdhocQueryDisplayOptions : int
            {
            None = 0,                           //!< Not meant to be used
            ShowResultsInTree = 1,              //!< Configurable Navigation Plugin displays Ad-Hoc query results in the tree
            ShowResultsInDetailsPane = 2,       //!< Configurable Navigation Plugin displays Ad-Hoc query results in the Details Pane
            ShowResultsInTreeAndDetailsPane = 3,//!< Configurable Navigation Plugin displays Ad-Hoc query results in the tree and the Details Pane
            }
        # endregion  // END Option enumerations

        /// <summary>
        /// The 16 by 16 size is used for every literal image key built in this class, both for the
        /// info icon on message nodes and for the search icon.
        /// </summary>
        private static System.Drawing.Size s_defaultImageSize = new System.Drawing.Size( 16, 16 );

        /// <summary>
        /// Shared by all methods here; the debug-level check around the top-level class messages
        /// only gates them, and the messages themselves are written at info level.
        /// </summary>
        private static Bentley.Logging.ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger( "ConfigurableECPlugin" );

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurableNavigationProvider" /> class.
        /// </summary>
        public ConfigurableNavigationProvider ()
            {
            // The schema locater adds the ConfigurableECPlugin schemas to this application's ECObjects cache.
            // It is added here so that the schemas are locatable as early as possible.
            IList<IECSchemaLocater> schemaLocaters = ECObjects.ECObjects.FindSchemaLocater( typeof( ConfigurableECPluginSchemaLocater ) );
            // A locater of this type is added only when none is registered yet, so creating
            // several provider instances does not register the same schemas more than once.
            if (schemaLocaters == null || schemaLocaters.Count <= 0)
                ECObjects.ECObjects.AddSchemaLocater( new ConfigurableECPluginSchemaLocater() );
            }

        /// <summary>
        /// Gets the setting on the SchemaShowing property of the ConfigurableNavigationProviderOptions custom attribute for the provided extendedParameters.
        /// </summary>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The <c>ConfigurableNavigationProvider.SchemaDisplayOptions</c> enum value on the SchemaShowing property of the custom attribute.</returns>
        /// <returns><c>ConfigurableNavigationProvider.SchemaDisplayOptions.Hide</c> if no value is present.</returns>
        public static SchemaDisplayOptions GetSchemaDisplayOptions( IExtendedParameters extendedParameters )
            {
            // GetOptions returns the caller's options instance when the extended parameters hold
            // one, otherwise the options class's own custom attribute or a new instance.
            IECInstance optionsInstance = GetOptions( extendedParameters );

            // Hide is the default; any other stored value, including 0 (None), makes GetRootNodes
            // build schema root nodes because it tests only for Hide.
            SchemaDisplayOptions schemaDisplayOptions = SchemaDisplayOptions.Hide;
            if ( ! optionsInstance[ SCHEMA_SHOWING_PROPERTY ].IsNull )
                {
                schemaDisplayOptions = ( SchemaDisplayOptions )optionsInstance[ SCHEMA_SHOWING_PROPERTY ].IntValue;
                }

            return schemaDisplayOptions;
            }

        /// <summary>
        /// Gets the setting on the ClassShowing property of the ConfigurableNavigationProviderOptions custom attribute for the provided extendedParameters.
        /// </summary>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The <c>ConfigurableNavigationProvider.ClassDisplayOptions</c> enum value on the ClassShowing property of the custom attribute.</returns>
        /// <returns><c>ConfigurableNavigationProvider.ClassDisplayOptions.Flat</c> if no value is present.</returns>
        public static ClassDisplayOptions GetClassDisplayOptions( IExtendedParameters extendedParameters )
            {
            IECInstance optionsInstance = GetOptions( extendedParameters );

            // Flat is the default; Hierarchical makes GetChildren of a class node list its direct
            // subclasses before its instances, and Hide makes instances appear directly under
            // schemas or the root.
            ClassDisplayOptions classDisplayOptions = ClassDisplayOptions.Flat;
            if ( ! optionsInstance[ CLASS_SHOWING_PROPERTY ].IsNull )
                {
                classDisplayOptions = ( ClassDisplayOptions )optionsInstance[ CLASS_SHOWING_PROPERTY ].IntValue;
                }

            return classDisplayOptions;
            }

        /// <summary>
        /// Gets the setting on the ClassFiltering property of the ConfigurableNavigationProviderOptions custom attribute for the provided extendedParameters.
        /// </summary>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The <c>ConfigurableNavigationProvider.ClassFilteringOptions</c> enum value on the ClassFiltering property of the custom attribute.</returns>
        /// <returns><c>ConfigurableNavigationProvider.ClassFilteringOptions.ShowOnlyWithInstances</c> if no value is present.</returns>
        public static ClassFilteringOptions GetClassFilteringOptions( IExtendedParameters extendedParameters )
            {
            IECInstance optionsInstance = GetOptions( extendedParameters );

            // With the default ShowOnlyWithInstances, the class-listing methods ask the repository
            // for instance counts where that is supported and drop classes that have no instances.
            ClassFilteringOptions classFilteringOptions = ClassFilteringOptions.ShowOnlyWithInstances;
            if ( ! optionsInstance[ CLASS_FILTERING_PROPERTY ].IsNull )
                {
                classFilteringOptions = ( ClassFilteringOptions )optionsInstance[ CLASS_FILTERING_PROPERTY ].IntValue;
                }

            return classFilteringOptions;
            }

        /// <summary>
        /// Gets the setting on the HiddenFiltering property of the ConfigurableNavigationProviderOptions custom attribute for the provided extendedParameters.
        /// </summary>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The <c>ConfigurableNavigationProvider.ShowHiddenTypesOption</c> enum value on the HiddenFiltering property of the custom attribute.</returns>
        /// <returns><c>ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide</c> if no value is present.</returns>
        public static ShowHiddenTypesOption GetShowHiddenTypesOption( IExtendedParameters extendedParameters ) // Hidden,Embedded,Experimental
            {
            IECInstance optionsInstance = GetOptions( extendedParameters );

            // With the default Hide, schemas and classes reported hidden by
            // ConfigurableECPluginHelper.IsHidden are left out of root, class and brute-force
            // instance listings.
            ShowHiddenTypesOption showHiddenTypesOption = ShowHiddenTypesOption.Hide;
            if ( ! optionsInstance[ HIDDEN_FILTERING_PROPERTY ].IsNull )
                {
                showHiddenTypesOption = ( ShowHiddenTypesOption )optionsInstance[ HIDDEN_FILTERING_PROPERTY ].IntValue;
                }

            return showHiddenTypesOption;
            }

        /// <summary>
        /// Gets the setting on the RelationshipClassShowing property of the ConfigurableNavigationProviderOptions custom attribute for the provided extendedParameters.
        /// </summary>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The <c>ConfigurableNavigationProvider.RelationshipClassShowing</c> enum value on the RelationshipClassShowing property of the custom attribute.</returns>
        public static RelationshipClassShowing GetRelationshipClassShowing( IExtendedParameters extendedParameters )
            {
            // Public entry point; the internal overload below is what the rest of this class and
            // other internal callers share.
            return GetRelationshipClassShowingOption( extendedParameters );
            }

        /// <summary>
        /// Determines whether this Navigation Provider supports the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>
        /// 	<c>true</c> if the provided <c>connection</c> is supported by this Navigation Provider; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsConnectionSupported( RepositoryConnection connection )
            {
            // Every public navigation method here returns null early when this returns false;
            // virtual so a derived provider can narrow or widen the set of connections it answers.
            return ConfigurableECPluginHelper.IsConnectionSupported( connection );
            }

        # region Private API methods used in more than one place

        /// <summary>
        /// DoNotGroupByRelationshipType is the default when the RelationshipClassShowing property
        /// is null.
        /// </summary>
        internal static RelationshipClassShowing GetRelationshipClassShowingOption( IExtendedParameters extendedParameters )
            {
            IECInstance optionsInstance = GetOptions( extendedParameters );

            RelationshipClassShowing relationshipClassShowings = RelationshipClassShowing.DoNotGroupByRelationshipType;
            if ( ! optionsInstance[ RELATIONSHIP_CLASS_SHOWING_PROPERTY ].IsNull )
                {
                relationshipClassShowings = ( RelationshipClassShowing )optionsInstance[ RELATIONSHIP_CLASS_SHOWING_PROPERTY ].IntValue;
                }

            return relationshipClassShowings;
            }

        private static TreeHierarchyType GetTreeHierarchyType( IExtendedParameters extendedParameters )
            {
            IECInstance optionsInstance = GetOptions( extendedParameters );

            // All is the default; only NaturalHierarchy (stored value 1) changes the flag passed
            // to GetRelatedNodes, so related instances are then limited to classes of the same
            // schema.
            TreeHierarchyType treeHierarchyType = TreeHierarchyType.All;
            if ( ! optionsInstance[ TREE_HIERARCHY_TYPE ].IsNull )
                {
                treeHierarchyType = ( TreeHierarchyType )optionsInstance[ TREE_HIERARCHY_TYPE ].IntValue;
                }

            return treeHierarchyType;
            }

        /// <summary>
        /// Gets how Ad-Hoc query results are presented.
        /// </summary>
        public static AdhocQueryDisplayOptions GetAdhocQueryDisplayOptions ()
            {
            // The value is fixed, so the ShowResultsInDetailsPane test in GetChildren never
            // matches and search roots list their results in the tree.
            return AdhocQueryDisplayOptions.ShowResultsInTreeAndDetailsPane;
            }

        //
        //  Determines whether all schemas or naturally hierarchical schemas only are to have instances shown in the tree.
        //
        private enum TreeHierarchyType
            {
            /// <summary>
            /// Values 0 and 1 match the integers stored in the HierarchyType property read by
            /// GetTreeHierarchyType.
            /// </summary>
            All = 0,                // ECInstances of any class in one schema can be children of any other class in any other schema.
            NaturalHierarchy = 1,   // ECInstances of classes can only be children of other ECInstances of classes that are in the same ECSchema.
            }

        # endregion  // Private API methods used in more than one place


        # region Private (static) members of ConfigurableNavigationProvider

        private static NavNode CreateNavNode( string displayItemType, string schemaName, string className, string id, string description, string label, bool hasChildren, string expandedImageMoniker, string collapsedImageMoniker )
            {
            // Every node created here uses "StandardDisplayItemTypes" as its key type system,
            // which GetParent, GetNodeFromKey and GetMonikerByNode require before they do
            // anything.
            NavNode navNode = new NavNode( "StandardDisplayItemTypes", schemaName, className, id );

            navNode.Description = description;
            navNode.Label       = label;
            navNode.HasChildren = hasChildren;
            navNode.CollapsedImageID = collapsedImageMoniker;
            navNode.ExpandedImageID  = expandedImageMoniker;
            // The display-item type stored in the extended data is what GetChildren switches on
            // and what AreNodesEqual compares first.
            NamedValueAccessor<DisplayItemType, string>.SetIn( navNode.ExtendedDataValueSetter, displayItemType );

            return navNode;
            }

        protected static NavNode CreateInstanceNavNode( IECInstance instance )
            {
            // hasChildren is true for every instance node, so it always shows as expandable;
            // whether it really has children is decided on expansion by GetRelationshipNodes.
            return NavigationNodeCreationHelper.CreateInstanceNavigationNode( instance, true /*hasChildren*/ );
            }

        private static NavNode CreateTooManyResultsNavNode ( AUIDisplayItem parentNode, int count )
            {
            // The count is the format argument of the resource string and is formatted with the
            // current culture, so the label shows the actual number of results that were withheld.
            string labelFormat = ConfigurableECPluginResource.ResourceManager.GetString( "TooManyResults_Label" );
            string label = string.Format( CultureInfo.CurrentCulture, labelFormat, count );

            string description = ConfigurableECPluginResource.ResourceManager.GetString( "TooManyResults_Description" );

            return CreateTooManyResultsNavNode( parentNode, label, description );
            }

        private static NavNode CreateCanNotDisplayResultsNavNode ( AUIDisplayItem parentNode, int count )
            {
            // Same shape as the too-many-results node but with its own resource strings; it is
            // used where the topmost level has no real parent node and receives a dummy root
            // instead.
            string labelFormat = ConfigurableECPluginResource.ResourceManager.GetString( "CanNotDisplayResults_Label" );
            string label = string.Format( CultureInfo.CurrentCulture, labelFormat, count );

            string description = ConfigurableECPluginResource.ResourceManager.GetString( "CanNotDisplayResults_Description" );

            return CreateTooManyResultsNavNode( parentNode, label, description );
            }

        private static NavNode CreateTooManyResultsNavNode( AUIDisplayItem parentNode, string label, string description )
            {
            ImageKeyCreationHelper imageKeyCreationHelper = new ImageKeyCreationHelper();
            ImageKey imageKey = new ImageKey( "ECLiteralImage", "IMAGE_INFO", s_defaultImageSize );
            // The literal image id is turned into a sized key string, and the same string is used
            // for both the expanded and collapsed image.
            string imageKeyString = imageKeyCreationHelper.GetImageKeyForLiteralImageId( imageKey.ID, s_defaultImageSize ).ToString();

            // A fresh GUID as id keeps each message node distinct for duplicate removal;
            // hasChildren is false and GetChildren returns null for this display-item type anyway.
            NavNode tooManyResultsNode = CreateNavNode( "ECBrowserTooManyResultsItem", string.Empty /*schemaName*/, string.Empty /*className*/,
                                                        Guid.NewGuid().ToString(), description, label,
                                                        false /*hasChildren*/, imageKeyString, imageKeyString );
            // The parent link lets NavigationHelper walk up from the message node just as from
            // real child nodes.
            NavigationHelper.SetParentNode( tooManyResultsNode, parentNode );

            return tooManyResultsNode;
            }

        private static NavNode CreateDummyRootNode ()
            {
            // Gives message nodes a parent at the root level; it has no label, no image and no
            // children and is never returned itself.
            NavNode navNode = CreateNavNode( "ECBrowserDummyRootItem", string.Empty /*schemaName*/, string.Empty /*className*/,
                                             Guid.NewGuid().ToString(), string.Empty /*description*/, string.Empty /*label*/,
                                             false /*hasChildren*/, string.Empty /*expandedImageMoniker*/, string.Empty /*collapsedImageMoniker*/ );
            return navNode;
            }

        /// <summary>
        /// Fills instanceNodes with instance nodes of the class named in navNode's key, in one of
        /// three ways: from the predefined-query cache, as a single too-many node when the instance
        /// count is known and too large, or by querying the class.
        /// </summary>
        private static void GetInstances( NavNode navNode, RepositoryConnection connection, ref List<NavNode> instanceNodes, IExtendedParameters extendedParameters )
            {
            // ref lets a caller pass null and still receive a list; results are appended to any
            // nodes the caller already put in the list.
            if ( null == instanceNodes )
                instanceNodes = new List<NavNode>();

            // classNavNode was created with the ECKey of this ECClass,
            ECKey ecKey = navNode.Key;
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            object schemaContext = persistenceService.GetSchemaContext( connection );
            // The latest schema version in the connection's schema context is used, so the key's
            // schema name need not carry an exact version.
            IECSchema ecSchema = ECObjects.ECObjects.LocateSchema( ecKey.SchemaName, SchemaMatchType.Latest, null, schemaContext );
            if ( null == ecSchema )
                {
                throw ThrowingPolicy.Apply( new ApplicationException( string.Format( CultureInfo.CurrentCulture, "Failed loading schema '{0}'", ecKey.SchemaName ) ) );
                }

            IECClass ecClass = ecSchema[ ecKey.ClassName ];
            if ( null == ecClass )
                {
                throw ThrowingPolicy.Apply( new ApplicationException( string.Format( CultureInfo.CurrentCulture, "Failed loading class '{0}'", ecKey.ClassName ) ) );
                }

            // See if there is a stored query for getting predefined query results of instances.
            if ( null != extendedParameters && extendedParameters.ContainsKey( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ) )
                {
                // A null value under the query key falls through to the ordinary class query below
                // instead of using the cache.
                ECQuery query = ( ECQuery )extendedParameters[ ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ];
                if ( null != query )
                    {
                    // Based on the position of this item in the tree, use the query add the relavent children.
                    List<NavNode> cachedQueryResultInstanceNavNodes = null;
                    List<NavNode> foundQueryResultsInstanceNavNodes = new List<NavNode>();
                    // The cache is filled by RefreshPredefinedQueryInstanceCache during
                    // GetRootNodes; when it is missing or empty the method returns with the
                    // caller's list unchanged.
                    NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.TryGetFrom( extendedParameters, out cachedQueryResultInstanceNavNodes );
                    if ( cachedQueryResultInstanceNavNodes == null || cachedQueryResultInstanceNavNodes.Count < 1 )
                        return; // nothing to return here.
                    foreach ( NavNode queryInstanceNavNode in cachedQueryResultInstanceNavNodes )
                        {
                        // A cached node matches only when its key class name equals this class's
                        // name exactly, so instances of derived classes are not listed under their
                        // base class here.
                        if ( ConfigurableECPluginHelper.AreSchemaNamesEquivalent( ecClass.Schema.Name, queryInstanceNavNode.Key.SchemaName ) && ecClass.Name == queryInstanceNavNode.Key.ClassName )
                            foundQueryResultsInstanceNavNodes.Add( queryInstanceNavNode );
                        }
                    // Only return up to a limited number of nodes.
                    if ( foundQueryResultsInstanceNavNodes.Count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes( extendedParameters ) )
                        instanceNodes.Add( CreateTooManyResultsNavNode( navNode, foundQueryResultsInstanceNavNodes.Count ) );
                    else
                        instanceNodes.AddRange( foundQueryResultsInstanceNavNodes );
                    return;
                    }
                } // end of special query processing for "query results" instances.

            int instanceManifestCount = 0;
            // GetInstanceCount reports whether a count was available; when it was and exceeds the
            // maximum, the class query is skipped entirely.
            bool manifestIsPresent = ConfigurableECPluginHelper.GetInstanceCount( out instanceManifestCount, connection, ecClass /*ecClassFilter*/, extendedParameters );
            if ( manifestIsPresent && instanceManifestCount > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                {
                instanceNodes.Add( CreateTooManyResultsNavNode( navNode, instanceManifestCount ) );
                return;
                }

            // No stored query, so get instances via the class.
            ECQuery ecQuery = new ECQuery( new IECClass[] { ecClass } );

            // Restricting the select clause to the label and sort properties keeps the loaded
            // instances small, since only a node is built from each.
            SelectInstanceLabelAndSortPropertyInQuery (ecQuery);

            // The query is set up for sorting on the repository side; the returned flag is not
            // used in this method.
            ConfigurableECPluginSortHelper.PrepareQueryForSorting( ecQuery );

            QueryResults queryResults = persistenceService.ExecuteQuery( connection, ecQuery, QUERY_PAGE_SIZE, LoadModifiers.None, extendedParameters );
            try
                {
                // Without a count manifest, the size check can only happen after the query; the
                // early return still runs the finally block that disposes the results.
                if ( ! manifestIsPresent && queryResults.Count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                    {
                    instanceNodes.Add( CreateTooManyResultsNavNode( navNode, queryResults.Count ) );
                    return;
                    }

                // ElementsInAllPages walks every page, so all matching instances become nodes, not
                // only the first page.
                foreach ( IECInstance ecInstance in queryResults.ElementsInAllPages )
                    instanceNodes.Add( CreateInstanceNavNode( ecInstance ) );
                }
            finally
                {
                // Disposal happens on every path, including the early too-many return and any
                // exception while building nodes.
                if ( null != queryResults )
                    queryResults.Dispose();
                }
            // false is the value CreateNodesFromInstances passes when the query reported sorting
            // as supported; here it is passed regardless of the return of PrepareQueryForSorting.
            instanceNodes = ConfigurableECPluginSortHelper.SortAndRemoveDuplicates( instanceNodes, false/*doNotSortBecauseItIsAlreadySorted*/ );
            }

        /// <summary>
        /// Narrows the query in place to the instance-label property of each search class plus, for
        /// a single-class query, the property the class is sorted by; callers that reuse the query
        /// must restore its select clause, as CreateNodesFromQuery does.
        /// </summary>
        private static void SelectInstanceLabelAndSortPropertyInQuery ( ECQuery  query )
            {
            query.SelectClause.SelectAllProperties = false;  // performance improvement
            foreach ( SearchClass searchClass in query.SearchClasses )
                {
                IECProperty ecProperty = GetInstanceLabelProperty( searchClass.Class );
                // Contains prevents a property from being selected twice when several search
                // classes share it.
                if (null != ecProperty && false == query.SelectClause.SelectedProperties.Contains( ecProperty ) )
                    {
                    query.SelectClause.SelectedProperties.Add( ecProperty );
                    }
                }

            // The sort property is added only for a query over exactly one class, because sorting
            // options are read per class.
            if ( null != query.SearchClasses && 1 == query.SearchClasses.Count )
                {
                IECClass sortBaseClass = query.SearchClasses[ 0 ].Class;
                string sortingProperty = null;
                bool sortAscending = false;
                if ( InstanceSortingTypes.Property == ConfigurableECPluginSortHelper.GetSortingOptions( sortBaseClass, out sortingProperty, out sortAscending ) )
                    {
                    // FindLocalProperty only finds properties declared on this class, so a sort
                    // property inherited from a base class is not added to the select clause.
                    IECProperty ecProperty = sortBaseClass.FindLocalProperty( sortingProperty );
                    if ( null != ecProperty && false == query.SelectClause.SelectedProperties.Contains( ecProperty ) )
                        {
                        query.SelectClause.SelectedProperties.Add( ecProperty );
                        }
                    }
                }
            }

        /// <summary>
        /// Returns null when the class declares no instance-label property name, and throws a
        /// ProgrammerException when the name does not resolve to a property on the class.
        /// </summary>
        private static IECProperty GetInstanceLabelProperty( IECClass ecClass )
            {
            string instanceLabelPropertyName = InstanceLabel.GetPropertyName( ecClass );
            if ( instanceLabelPropertyName == null )
                return null;

            IECProperty instanceLabelProperty = ecClass[ instanceLabelPropertyName ];
            if ( null == instanceLabelProperty )
                throw ThrowingPolicy.Apply( new ProgrammerException( "ECProperty named \"" + instanceLabelPropertyName + "\" does not exist on ECClass \"" + ecClass.Name + "\". We never expect that InstanceLabel.GetPropertyName would return an invalid property name." ) );
            return instanceLabelProperty;
            }

        //-----------------------------------------------------------------------
        // Returns the class hierarchy
        //-----------------------------------------------------------------------
        protected static void GetClasses( NavNode parentNavNode, RepositoryConnection connection, IExtendedParameters extendedParameters, ref List<NavNode> classNodes )
            {
            // Lists class nodes under a schema or class node: from the predefined query when one
            // is present, otherwise as a flat list or as a base-class hierarchy depending on the
            // class display option.
            ECKey ecKey = parentNavNode.Key;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            object schemaContext = persistenceService.GetSchemaContext( connection );
            IECSchema ecSchema = ECObjects.ECObjects.LocateSchema( ecKey.SchemaName, SchemaMatchType.Latest, null, schemaContext );
            if ( ecSchema == null )
                {
                throw ThrowingPolicy.Apply( new ApplicationException( string.Format( CultureInfo.CurrentCulture, "Failed loading schema '{0}'", ecKey.SchemaName ) ) );
                }

            ClassDisplayOptions classDisplayOptions = GetClassDisplayOptions( extendedParameters );

            // Under a class we need to check for subclasses.
            string displayItemType;
            // Only an ECClass_Item parent supplies a parent class; under a schema node parentClass
            // stays null, which makes GetStandardClassOrganization choose top-level classes.
            NamedValueAccessor<DisplayItemType, string>.TryGetFrom( parentNavNode.ExtendedData, out displayItemType );
            IECClass parentClass = null;
            if ( displayItemType == "ECClass_Item" )
                {
                parentClass = ecSchema[ ecKey.ClassName ];
                }

            ECQuery query = null;
            // See if there is a stored query for this level of results and use it if so.
            if ( null != extendedParameters && extendedParameters.ContainsKey( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ) )
                {
                query = ( ECQuery )extendedParameters[ ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ];
                if ( null != query )
                    {
                    // A predefined query replaces all other listing rules here: its classes from
                    // this schema become the nodes and the display options are not consulted.
                    GetClassesFromQuery( ecSchema, query, ref classNodes );
                    return;
                    }
                }

            if ( classDisplayOptions == ClassDisplayOptions.Flat )
                {
                // The flat list ignores parentClass and takes the classes of the node's schema
                // that the repository reports as having instances.
                GetFlatClassList( ecSchema, connection, extendedParameters, ref classNodes );
                }
            else
                {
                SchemaDisplayOptions schemaDisplayOptions = GetSchemaDisplayOptions( extendedParameters );
                List<IECSchema> allapplicableSchemas = new List<IECSchema>();
                // When schemas are not shown, a class node can have subclasses from any non-hidden
                // schema of the repository, so the hierarchy is built across all of them.
                if ( schemaDisplayOptions == SchemaDisplayOptions.Hide )
                    {
                    string[] schemaNames = persistenceService.GetSchemaFullNames( connection );
                    foreach ( string schemaName in schemaNames )
                        {
                        IECSchema foundECSchema = ECObjects.ECObjects.LocateSchema( schemaName, SchemaMatchType.Latest, null, schemaContext );
                        if ( ConfigurableECPluginHelper.IsHidden( foundECSchema ) )
                            continue;
                        allapplicableSchemas.Add( foundECSchema );
                        }
                    }
                else
                    {
                    allapplicableSchemas.Add( ecSchema );
                    }

                // Ensures the node's own schema is used when every repository schema was hidden.
                if ( allapplicableSchemas.Count < 1 )
                    allapplicableSchemas.Add( ecSchema );

                GetStandardClassOrganization( allapplicableSchemas, parentClass, connection, extendedParameters, ref classNodes );
                }
            }

        // All classes of the schema that have instances are shown in a flat list without indenting by base class.
        private static void GetFlatClassList( IECSchema schema, RepositoryConnection connection, IExtendedParameters extendedParameters, ref List<NavNode> classNodes )
            {
            // The timer measures only the instance-count query and node creation, and its result
            // is logged at debug level afterwards.
            NamedTimer timer = new NamedTimer( "Time for ECInstanceCount query to find all ECClasses of ECSchema \"" + schema.FullName + "\" used in the file." );
            using ( NamedTimer scopedTimer = timer.Start() )
                {
                // Only the dictionary keys are used; the counts are ignored and null
                // nonHiddenClasses means every class is counted.
                IDictionary<IECClass, int> classesWithInstances = GetClassesWithInstances( connection, schema, extendedParameters, null/*nonHiddenClasses*/ );
                foreach ( IECClass ecClass in classesWithInstances.Keys )
                    {
                    // The list is created lazily, so a caller that passed null still gets null
                    // back when no class has instances.
                    if ( null == classNodes )
                        classNodes = new List<NavNode>();
                    classNodes.Add( NavigationNodeCreationHelper.CreateClassNavigationNode( ecClass, true ) );
                    }
                }
            s_log.debug( timer.ToString() );
            }

        /// <summary>
        /// Chooses the class nodes for one level of the hierarchical view from the domain classes
        /// of the given schemas, then applies the instance filter when it is ShowOnlyWithInstances.
        /// </summary>
        private static void GetStandardClassOrganization( IList<IECSchema> schemas, IECClass parentClass, RepositoryConnection connection, IExtendedParameters extendedParameters, ref List<NavNode> classNodes )
            {
            // hasParent is true when parentClass is null, that is when listing under a schema
            // node; in that case only top-level classes are kept, otherwise only strict subclasses
            // of parentClass.
            bool hasParent = ( null == parentClass );

            ClassFilteringOptions classFilteringOptions = GetClassFilteringOptions( extendedParameters );
            IDictionary<IECClass, int> instanceManifest = null;
            // The manifest is built only when filtering by instances and counting is supported; a
            // null manifest makes IsInManifest accept every class.
            if ( classFilteringOptions == ClassFilteringOptions.ShowOnlyWithInstances && InstanceCountHelper.InstanceCountIsSupported( connection ) )
                {
                instanceManifest = GetClassesWithInstances( connection, null/*onlyInSchema*/, extendedParameters, null/*nonHiddenClasses*/ );
                }

            // Get classes from all of the provided schemas.
            List<IECClass> availableClasses = new List<IECClass>();
            foreach ( IECSchema currentSchema in schemas )
                {
                // Classes are collected once even when several schemas return the same class, and
                // relationship classes are excluded here.
                foreach ( IECClass availableClass in currentSchema.GetDomainClasses() )
                    if ( ! availableClasses.Contains( availableClass ) && ! ( availableClass is IECRelationshipClass ) )
                        availableClasses.Add( availableClass );
                }

            foreach ( IECClass item in availableClasses )
                {
                // Decide if this class should be added to the TreeControl
                if ( hasParent )
                    {
                    if ( ! IsTopLevelClass( item ) )
                        continue;
                    if ( item is IECRelationshipClass )
                        continue;
                    }
                else if ( false == item.Is( parentClass ) || ( item == parentClass ) )
                    continue;

                // Only if that item is a direct subclass of the parent should we display it.
                List<IECClass> baseClasses = new List<IECClass>( item.BaseClasses );
                // Keeps only direct subclasses: with C deriving from B deriving from A and all
                // three available, listing under A skips C because C's base list holds B, not A.
                // Under a schema node parentClass is null, not in the list, and this test passes.
                if ( availableClasses.Contains( parentClass ) && false == baseClasses.Contains( parentClass ) )
                    continue;

                if ( null == classNodes )
                    classNodes = new List<NavNode>();

                // With ShowAll every remaining class is added; with ShowOnlyWithInstances a class
                // must have instances or be a base of a class that has them.
                if ( classFilteringOptions != ClassFilteringOptions.ShowOnlyWithInstances || IsInManifest( item, instanceManifest ) )
                    {
                    classNodes.Add( NavigationNodeCreationHelper.CreateClassNavigationNode( item, true ) );
                    continue;
                    }
                }
            }

        /// <summary>
        /// Returns true for a null manifest, for a class in the manifest, or for a base of any
        /// manifest class; for example, when only Derived has instances, its base Base is also
        /// accepted so the path down to Derived stays visible.
        /// </summary>
        private static bool IsInManifest( IECClass ecClass, IDictionary<IECClass, int> instanceManifest )
            {
            if ( null == instanceManifest )
                return true;

            int count;
            if ( instanceManifest.TryGetValue( ecClass, out count ) )
                return true;

            // If the ECClass is a base class of a class that is in the manifest then this method returns true.
            foreach ( IECClass manifestItem in instanceManifest.Keys )
                {
                if ( manifestItem.Is( ecClass ) )
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Adds a node for each query class whose schema full name equals this schema's, so classes
        /// of other schemas in the same query are left out.
        /// </summary>
        private static void GetClassesFromQuery( IECSchema schema, ECQuery query, ref List<NavNode> classNodes )
            {
            if ( null == classNodes )
                classNodes = new List<NavNode>();

            foreach ( IECClass ecClass in query.Classes )
                {
                if ( schema.FullName != ecClass.Schema.FullName )
                    continue;

                classNodes.Add( NavigationNodeCreationHelper.CreateClassNavigationNode( ecClass, true ) );
                }
            }

        /// <summary>
        /// A class is top-level when none of its base classes belongs to the same schema object; a
        /// base class from another schema does not count.
        /// </summary>
        private static bool IsTopLevelClass( IECClass ecClass )
            {
            if ( ecClass.HasBaseClasses )
                {
                foreach ( IECClass baseClass in ecClass.BaseClasses )
                    {
                    // only if the class does not have base classes within it's schema is it truly a top level class.
                    if ( baseClass.Schema == ecClass.Schema )
                        {
                        return false;
                        }
                    }
                }
            return true;
            }

        /// <summary>
        /// Returns the related nodes that CreateNodesFromInstances cached on this node, or null
        /// when none were cached.
        /// </summary>
        private static List<NavNode> GetRelationshipNodesFromNavNode( NavNode parentNode )
            {
            List<NavNode> instanceNodes = null;
            if ( false == NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.TryGetFrom( parentNode.ExtendedData, out instanceNodes ) )
                return null;
            return instanceNodes;
            }

        /// <summary>
        /// A query involves related instances when it selects them or when any of its where
        /// criteria is a RelatedCriterion; only then are cached related nodes used in
        /// GetQueryDefinedRelationshipNodes.
        /// </summary>
        private static bool AreRelatedInstancesSelectedInQuery( ECQuery query )
            {
            if ( 0 < query.SelectClause.SelectedRelatedInstances.Count )
                return true;
            WhereCriteria whereCriteria = query.WhereClause;
            if ( 0 < whereCriteria.Count )
                {
                for ( int index = 0; whereCriteria.Count > index; index++ )
                    {
                    if ( whereCriteria[ index ] is RelatedCriterion )
                        return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Gets the relationship nodes for an involved schema class.
        /// </summary>
        /// <param name="ecNavNode">The ec nav node.</param>
        /// <param name="navNodes">The nav nodes.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>Any defined nodes</returns>
        /// <remarks>If this is a predefined query that selects related instances, the cached related nodes are used instead.</remarks>
        internal static bool GetQueryDefinedRelationshipNodes( NavNode ecNavNode, ref List<NavNode> navNodes, IExtendedParameters extendedParameters )
            {
            // Returns true only when a predefined query involving related instances is present and
            // the node carries a cached related list; in that case navNodes is replaced by that
            // cached list.
            if ( null != extendedParameters && extendedParameters.ContainsKey( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ) )
                {
                ECQuery query = ( ECQuery )extendedParameters[ ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ];
                if ( null != query )
                    {
                    if ( AreRelatedInstancesSelectedInQuery( query ) )
                        {
                        navNodes = GetRelationshipNodesFromNavNode( ecNavNode );
                        return ( null != navNodes );
                        }
                    }
                } // end of special query processing for "query results" instances.
            return false;
            }

        /// <summary>
        /// Gives each reloaded instance together with the instance it replaces, so callers can map
        /// or merely collect the reloaded copies.
        /// </summary>
        internal delegate void AddReloaded ( IECInstance original, IECInstance reloaded );

        /// <summary>
        /// Collects the reloaded instances into a list; an empty input returns an empty list
        /// without running any query.
        /// </summary>
        private static List<IECInstance> ReloadForInstanceLabel ( RepositoryConnection connnection, List<IECInstance> needReloadForInstanceLabel, IExtendedParameters extendedParameters )
            {
            List<IECInstance> reloaded = new List<IECInstance>();
            if ( 0 == needReloadForInstanceLabel.Count )
                return reloaded;

            ReloadForInstanceLabel( connnection, needReloadForInstanceLabel, extendedParameters, delegate( IECInstance original, IECInstance reloadedInstance ) { reloaded.Add( reloadedInstance ); } );
            return reloaded;
            }

        internal static void ReloadForInstanceLabel ( RepositoryConnection connnection, List<IECInstance> needReloadForInstanceLabel, IExtendedParameters extendedParameters, AddReloaded addReloaded )
            {
            // Instances are grouped by class and then by instance id; a repeated id keeps only the
            // last instance seen, so duplicates collapse before reloading.
            Dictionary<IECClass, Dictionary<string, IECInstance>> needToReload = new Dictionary<IECClass, Dictionary<string, IECInstance>>();
            Dictionary<string, IECInstance> instancesOfClass;
            foreach ( IECInstance instance in needReloadForInstanceLabel )
                {
                if ( ! needToReload.TryGetValue( instance.ClassDefinition, out instancesOfClass ) )
                    {
                    instancesOfClass = new Dictionary<string, IECInstance>();
                    needToReload.Add( instance.ClassDefinition, instancesOfClass );
                    }
                instancesOfClass[instance.InstanceId] = instance;
                }
            foreach ( KeyValuePair<IECClass, Dictionary<string, IECInstance>> classAndInstances in needToReload )
                {
                IECClass classOfInstances = classAndInstances.Key;
                Dictionary<string, IECInstance> instancesOfUniqueClass = classAndInstances.Value;
                IECProperty instanceLabelProperty = GetInstanceLabelProperty( classOfInstances );
                // Classes without an instance-label property are passed through as their own
                // reload, since there is no label to fetch.
                if ( null != instanceLabelProperty )
                    ReloadInstancesOfClass( connnection, classOfInstances, instanceLabelProperty, instancesOfUniqueClass, addReloaded, extendedParameters );
                else
                    {
                    foreach ( IECInstance instance in instancesOfUniqueClass.Values )
                        {
                        addReloaded( instance, instance );
                        }
                    }
                }
            }

        /// <summary>
        /// Runs one query per class for all collected ids with only the label property selected;
        /// instances that the repository no longer returns are never reported to addReloaded and so
        /// drop out of the result.
        /// </summary>
        private static void ReloadInstancesOfClass ( RepositoryConnection connnection, IECClass ecClass, IECProperty instanceLabelProperty, Dictionary<string, IECInstance> instancesOfClass, AddReloaded addReloaded, IExtendedParameters extendedParameters )
            {
            string[] instanceIds = new string[instancesOfClass.Count];
            int idIndex = 0;
            foreach ( IECInstance instance in instancesOfClass.Values )
                {
                instanceIds[idIndex] = instance.InstanceId;
                idIndex++;
                }

            ECQuery query = new ECQuery( new IECClass[] { ecClass } );
            query.SelectClause.SelectedProperties.Add( instanceLabelProperty );
            query.WhereClause.Add( new ECInstanceIdExpression( instanceIds ) );

            // 1000 is passed as the paging argument and ElementsInAllPages still walks every page
            // of the results.
            using ( QueryResults instances = PersistenceServiceFactory.GetService().ExecuteQuery( connnection, query, 1000 /*limit*/, extendedParameters ) )
                {
                IECInstance originalInstance;
                foreach ( IECInstance instance in instances.ElementsInAllPages )
                    {
                    // The reloaded instance is matched back to its original by instance id, which
                    // is also the key used when grouping.
                    if ( instancesOfClass.TryGetValue( instance.InstanceId, out originalInstance ) )
                        {
                        addReloaded( originalInstance, instance );
                        }
                    }
                }
            }

        /// <summary>
        /// Returns the related nodes under an instance node or a relationship-class node, trying
        /// the predefined-query cache first, then the node's own cached list, and only then a live
        /// query.
        /// </summary>
        private static List<NavNode> GetRelationshipNodes( NavNode ecNavNode, NavNode parentNode, RepositoryConnection connection, IExtendedParameters extendedParameters, RelationshipClassShowing relationshipClassShowing )
            {
            List<NavNode> instanceNodes = new List<NavNode>();
            if ( GetQueryDefinedRelationshipNodes( ecNavNode, ref instanceNodes, extendedParameters ) )
                {
                return instanceNodes;
                }

            // This cache is set on instance nodes by CreateNodesFromInstances when the query that
            // produced them selected related instances.
            if ( NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.IsContainedIn( ecNavNode.ExtendedData ) )
                {
                return NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.GetFrom( ecNavNode.ExtendedData );
                }

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            object schemaContext = persistenceService.GetSchemaContext( connection );
            IECSchema ecSchema = ECObjects.ECObjects.LocateSchema( ecNavNode.Key.SchemaName, SchemaMatchType.Latest, null, schemaContext );

            ECQuery query;
            // For an instance node, its own class is queried by instance id and related instances
            // are selected across every schema on the connection.
            if ( null == parentNode ) // zero parents, got to the class of the instance
                {
                IECClass ecClass = ecSchema[ ecNavNode.Key.ClassName ];

                query = new ECQuery( new IECClass[] { ecClass } );
                query.WhereClause.Add( new ECInstanceIdExpression( new string[] { ecNavNode.Key.InstanceId } ) );

                SelectAllRelated( connection, query );
                }
            else
                {
                // For a relationship-class node, the related side is reached through the parent
                // instance; the parent's class, schema and the direction come from the
                // relationship display item.
                string parentClassName = NavigationNodeCreationHelper.GetParentClassNameFromRelationClassDisplayItem( ecNavNode );
                string parentSchemaName = NavigationNodeCreationHelper.GetParentSchemaNameFromRelationClassDisplayItem( ecNavNode );
                IECSchema parentECSchema = ECObjects.ECObjects.LocateSchema( parentSchemaName, SchemaMatchType.Latest, null, schemaContext );

                query = QueryHelper.CreateQuery( parentECSchema, new string[] { parentClassName } );

                // Parent's ID here
                query.WhereClause.Add( new ECInstanceIdExpression( new string[] { parentNode.Key.InstanceId } ) );

                IECRelationshipClass ecRelationshipClasses = ( IECRelationshipClass )ecSchema.GetClass( ecNavNode.Key.ClassName );

                // Get the relationship direction
                RelatedInstanceDirection dir = NavigationNodeCreationHelper.GetRelationshipDirectionFromRelationClassDisplayItem( ecNavNode );

                // Now get the class in that direction
                IECRelationshipConstraint ecConstraint;
                // Forward means the related classes come from the relationship's target
                // constraint, otherwise from its source constraint.
                if ( dir == RelatedInstanceDirection.Forward )
                    { ecConstraint = ecRelationshipClasses.Target; }
                else
                    { ecConstraint = ecRelationshipClasses.Source; }

                IECRelationshipConstraintClass[] relatedClasses = ecConstraint.GetClasses();

                // Now we have to get all the related instances of the selected class
                foreach ( IECRelationshipConstraintClass relatedClass in relatedClasses )
                    {
                    QueryRelatedClassSpecifier queryRelatedClassSpecifier = new QueryRelatedClassSpecifier( ecRelationshipClasses, dir, relatedClass.Class );
                    // The polymorphic setting of the constraint decides whether subclasses of each
                    // constraint class are also returned.
                    queryRelatedClassSpecifier.IsRelatedPolyMorphic = ecConstraint.IsPolymorphic;

                    // Only the instance-label property is selected for each related class, since
                    // the result is used only to build nodes.
                    List<IECProperty> simpleProperties = new List<IECProperty>( 1 );
                    // for performance we will select only properties required for constructing NavigationNode
                    IECProperty instanceLabelProperty = GetInstanceLabelProperty( relatedClass.Class );
                    if ( null != instanceLabelProperty )
                        simpleProperties.Add( instanceLabelProperty );

                    RelatedInstanceSelectCriteria relatedInstanceSelectCriteria = new RelatedInstanceSelectCriteria( queryRelatedClassSpecifier, simpleProperties );
                    query.SelectClause.SelectedRelatedInstances.Add( relatedInstanceSelectCriteria );
                    }
                // When the constraint lists no classes, all related instances from this schema are
                // selected instead.
                if ( null == relatedClasses || 1 > relatedClasses.Length )
                    {
                    QueryHelper.SelectAllRelatedInstances( query, connection, ecSchema, false, 1 );
                    }
                }

            // Only the first result is used; when the instance is not found the method returns
            // null and GetChildren returns a null container.
            using ( QueryResults queryResults = PersistenceServiceFactory.GetService().ExecuteQuery( connection, query, 1 /*limit*/, extendedParameters ) )
                {
                if ( 1 > queryResults.Count )
                    return null;

                // Grouping under relationship classes is applied only at the instance level (no
                // parent node) and for any option value except DoNotGroupByRelationshipType, so
                // the value 0 (None) also groups.
                bool showRelationshipClasses = (null == parentNode) && ( relationshipClassShowing != RelationshipClassShowing.DoNotGroupByRelationshipType );
                return ConfigurableECPluginSortHelper.GetRelatedNodes( connection, ecNavNode, queryResults[ 0 ], showRelationshipClasses, ( GetTreeHierarchyType( extendedParameters ) == TreeHierarchyType.NaturalHierarchy ), false, extendedParameters );
                }
            }

        /// <summary>
        /// Adds related-instance selections to the query for every schema on the connection, using
        /// each schema's exact version and non-polymorphic relationship instances.
        /// </summary>
        internal static void SelectAllRelated ( RepositoryConnection connection, ECQuery query )
            {
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            string[] schemaNames = persistenceService.GetSchemaFullNames( connection );
            foreach ( string schemaName in schemaNames )
                {
                IECSchema relatedECSchema = persistenceService.LocateSchema( connection, schemaName, SchemaMatchType.Exact );
                QueryHelper.SelectAllRelatedInstances( query, connection, relatedECSchema, false /*polymorphicRelationshipInstances*/, 1 );
                }
            }

        // returns true if the provided ECClass has a base class in one of the named schemas
        private static bool HasClassBaseInSchemas( IECClass ecClass, string[] schemaNames )
            {
            // A class with no base classes, or a null base-class array, is never excluded by this
            // test.
            if (null == ecClass.BaseClasses || 0 == ecClass.BaseClasses.Length )
                return false;

            // A match on either the schema's full name or its short name counts, since schemaNames
            // may hold either form.
            foreach ( IECClass baseClass in ecClass.BaseClasses )
                {
                foreach( string schemaName in schemaNames )
                    if ( baseClass.Schema.FullName == schemaName || baseClass.Schema.Name == schemaName )
                        return true;
                }

            return false;
            }

        /// <summary>
        /// Builds one node per acceptable schema, skipping schemas whose configured top-level class
        /// list exists but is empty and, when hidden types are hidden, schemas IsHidden reports.
        /// </summary>
        private static List<NavNode> GetSchemaRootNodes( RepositoryConnection connection, string[] schemaNames, IExtendedParameters extendedParameters )
            {
            List<NavNode> schemaRootNodes = new List<NavNode>();
            ShowHiddenTypesOption showHiddenTypesOption = ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters );
            foreach ( string schemaName in schemaNames )
                {
                // The schema context is requested again for each schema name, and a schema that
                // cannot be located aborts the whole listing with an exception.
                object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext( connection );
                IECSchema schema = ECObjects.ECObjects.LocateSchema( schemaName, SchemaMatchType.Latest, null, schemaContext );
                if ( schema == null )
                    {
                    throw ThrowingPolicy.Apply( new EnvironmentalException( "Could not obtain the ECSchema '" + schemaName + "' from " + connection.RepositoryIdentifier.DisplayLabel + " (" + connection.RepositoryIdentifier.Location + ")" ) );
                    }

                if ( ConfigurableECPluginHelper.IsAcceptableSchema( schema ) )
                    {
                    List<IECClass> topLevelClasses = ConfigurableECPluginHelper.GetTopLevelClasses( schema, extendedParameters );
                    // A null top-level list means none is configured and does not skip the schema;
                    // only a defined, empty list does.
                    if ( null != topLevelClasses && 0 >= topLevelClasses.Count )
                        continue;

                    if ( ( showHiddenTypesOption != ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide ) || ( ! ConfigurableECPluginHelper.IsHidden( schema ) ) )
                        schemaRootNodes.Add( NavigationNodeCreationHelper.CreateSchemaNavigationNode( schema, true ) );
                    }
                } // end of foreach ( string schemaName in schemaNames )
            s_log.info("GetSchemaRootNodes found " + schemaRootNodes.Count + " nodes");
            return schemaRootNodes;
            }

        /// <summary>
        /// Determines whether the class is potentially acceptable for an ECClass node.
        /// </summary>
        /// <param name="ecClass">The EC class.</param>
        /// <param name="instanceManifest">The classes that have instances, or null.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="schemaNames">The schema names.</param>
        /// <param name="classDisplayOptions">The class display options.</param>
        /// <param name="classFilteringOptions">The class filtering options.</param>
        /// <param name="showHiddenTypesOption">The show hidden types option.</param>
        /// <returns>
        /// 	<c>true</c> if the class is potentially acceptable; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsPotentiallyAcceptableClass( IECClass ecClass, IDictionary<IECClass, int> instanceManifest, RepositoryConnection connection, string[] schemaNames, ClassDisplayOptions classDisplayOptions, ClassFilteringOptions classFilteringOptions, ShowHiddenTypesOption showHiddenTypesOption )
            {
            // Checks run in this order: relationship classes and hidden classes are rejected
            // first, then the display and filter options decide. Example: Flat with ShowAll
            // accepts any remaining class, while Hierarchical with ShowAll accepts only classes
            // with no base class in the listed schemas.
            if ( ecClass is IECRelationshipClass )
                return false;

            if ( ShowHiddenTypesOption.Hide == showHiddenTypesOption && ConfigurableECPluginHelper.IsHidden( ecClass ) )
                return false;

            if ( ClassDisplayOptions.Hierarchical == classDisplayOptions && classFilteringOptions == ClassFilteringOptions.ShowOnlyWithInstances )
                {
                // In the hierarchical instance-filtered view a class must be a root of the listed
                // schemas and either have instances or be a base of a class that has them.
                return ( ! HasClassBaseInSchemas( ecClass, schemaNames ) ) && IsInManifest( ecClass, instanceManifest );
                }

            if ( classFilteringOptions == ClassFilteringOptions.ShowOnlyWithInstances )
                {
                // In the other instance-filtered views a null manifest accepts the class;
                // otherwise only an exact manifest entry counts, so a base class of a class with
                // instances is not accepted.
                if ( null == instanceManifest )
                    return true;
                return instanceManifest.ContainsKey( ecClass );
                }

            if ( ClassDisplayOptions.Flat == classDisplayOptions )
                return true;

            // Reached for ShowAll with any non-Flat display option, which keeps only classes
            // without a base class in the listed schemas.
            return ! HasClassBaseInSchemas( ecClass, schemaNames );
            }

        /// <summary>
        /// Finds the classes that have instances in the repository on the connection.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="onlyInSchema">The schema for which to get the classes.</param>
        /// <param name="extendedParameters"></param>
        /// <param name="nonHiddenClasses">The classes to count, or null.</param>
        /// <returns>A dictionary that contains the ECClasses that have instances, or null if instance counting is not supported</returns>
        private static IDictionary<IECClass, int> GetClassesWithInstances( RepositoryConnection connection, IECSchema onlyInSchema, IExtendedParameters extendedParameters, IECClass[] nonHiddenClasses )
            {
            // Returns null when the repository cannot count instances, so callers fall back to not
            // filtering.
            if ( ! InstanceCountHelper.InstanceCountIsSupported( connection ) )
                return null;

            IDictionary<IECClass, int> classInstanceMap = new Dictionary<IECClass, int>();

            // nonHiddenClasses limits the counted classes when given; null counts all classes.
            ECQuery query = InstanceCountHelper.CreateInstanceCountQuery( nonHiddenClasses );
            if ( null != onlyInSchema )
                query.WhereClause.Add( new Expression( RelationalOperator.EQ, "ECSchemaName", onlyInSchema.FullName ) );
            // Only rows with Count greater than 0 are returned, so every entry in the dictionary
            // has at least one instance.
            PropertyExpression propertyExpression = new PropertyExpression( RelationalOperator.GT, StandardClassesHelper.InstanceCountClass[ "Count" ], 0 );
            query.WhereClause.Add( propertyExpression );

            using ( QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery( connection, query, 1 /* limit */, extendedParameters ) )
                {
                foreach ( IECInstance instance in results.ElementsInAllPages )
                    {
                    string schemaName = instance[ "ECSchemaName" ].StringValue;
                    string className = instance[ "ECClassName" ].StringValue;
                    int count = instance[ "Count" ].IntValue;

                    object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext( connection );
                    IECSchema foundECSchema = ECObjects.ECObjects.LocateSchema( schemaName, SchemaMatchType.Latest, null, schemaContext );
                    // Rows whose schema or class cannot be located in the current schema context
                    // are dropped.
                    if ( null != foundECSchema )
                        {
                        IECClass foundECClass = foundECSchema[className];
                        if ( null != foundECClass )
                            classInstanceMap.Add( foundECClass, count );
                        }
                    }
                }
            return classInstanceMap;
            }

        /// <summary>
        /// Builds the class nodes for the given schemas, either from the predefined query's classes
        /// or from configured top-level classes or domain classes, filtered by hidden, display and
        /// instance options.
        /// </summary>
        private static List<NavNode> GetClassNodes( RepositoryConnection connection, string[] schemaNames, IExtendedParameters extendedParameters )
            {
            List<NavNode> classNodes = new List<NavNode>();

            ShowHiddenTypesOption showHiddenTypesOption = ConfigurableNavigationProvider.GetShowHiddenTypesOption( extendedParameters );

            // See if there is a stored query for this level of results and use it if so.
            ECQuery query;
            // A predefined query supplies the class list directly; a class whose schema matches
            // two of the names is added twice, and the callers' SortAndRemoveDuplicates removes
            // the repeat.
            if ( null != extendedParameters && extendedParameters.TryGetValueAs( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY, out query ) )
                {
                foreach ( IECClass item in query.Classes )
                    {
                    // Check against the schemaNames to list
                    foreach ( string schemaName in schemaNames )
                        {
                        if ( schemaName == item.Schema.FullName || schemaName == item.Schema.Name )
                            classNodes.Add( NavigationNodeCreationHelper.CreateClassNavigationNode( item, true ) );
                        }
                    }
                }
            else
                {
                IList<IECSchema> schemas = new List<IECSchema>( schemaNames.Length );
                List<IECClass> classes = new List<IECClass>();
                // Becomes true when any one schema defines top-level classes, which changes both
                // the display option and which class list is filtered below.
                bool topLevelClassesDefined = false;

                foreach ( string schemaName in schemaNames )
                    {
                    object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext( connection );
                    IECSchema schema = ECObjects.ECObjects.LocateSchema( schemaName, SchemaMatchType.Latest, null, schemaContext );
                    if ( schema != null && ConfigurableECPluginHelper.IsAcceptableSchema( schema ) )
                        {
                        // Hidden schemas are skipped only when hidden types are hidden; skipped
                        // schemas are also left out of the schemas list used further down.
                        if ( ShowHiddenTypesOption.Hide != showHiddenTypesOption || ! ConfigurableECPluginHelper.IsHidden( schema ) ) 
                            {
                            schemas.Add( schema );
                            List<IECClass> topLevelClasses = ConfigurableECPluginHelper.GetTopLevelClasses( schema, extendedParameters );
                            IECClass[] candidateClasses;
                            if ( null != topLevelClasses )
                                {
                                // A non-null list from GetTopLevelClasses marks the top-level
                                // classes as configured for this schema.
                                topLevelClassesDefined = true;
                                candidateClasses = topLevelClasses.ToArray();

                                if ( s_log.isSeverityEnabled( SEVERITY.LOG_DEBUG ) )
                                    {
                                    string topLevelClassesDefinedBy = ( ConfigurableECPluginHelper.IsTopLevelClassesDefinedByCustomAttribute( schema ) ) ? "CustomAttribute" : "custom filter or CFG variable" ;
                                    string logMessage = "ConfigurableNavigationProvider: TopLevel classes are defined for schema \"" + schema.FullName + "\" by " + topLevelClassesDefinedBy + ": ";
                                    foreach ( IECClass ecClass in topLevelClasses )
                                        logMessage += ecClass.Schema.FullName + ":" + ecClass.Name + ", ";
                                    s_log.info( logMessage );
                                    }
                                }
                            else
                                {
                                candidateClasses = schema.GetDomainClasses();
                                }

                            foreach ( IECClass ecClass in candidateClasses )
                                {
                                if ( ecClass is IECRelationshipClass )
                                    continue;
                                if ( ShowHiddenTypesOption.Hide != showHiddenTypesOption || ! ConfigurableECPluginHelper.IsHidden( ecClass ) )
                                    classes.Add( ecClass );
                                }
                            }
                        }
                    } // end of foreach ( string schemaName in schemaNames )

                // With configured top-level classes a Hierarchical setting is treated as Flat, so
                // IsPotentiallyAcceptableClass does not drop configured classes that derive from
                // other classes in the listed schemas.
                ClassDisplayOptions classDisplayOptions = GetClassDisplayOptions(extendedParameters);
                if ( topLevelClassesDefined && ConfigurableNavigationProvider.ClassDisplayOptions.Hierarchical == classDisplayOptions )
                    classDisplayOptions = ConfigurableNavigationProvider.ClassDisplayOptions.Flat;

                // No candidate classes means no instance-count query and an empty result.
                if( 0 < classes.Count )
                    {
                    IECClass[] classesToFilter = classes.ToArray();
                    IDictionary<IECClass, int> classInstanceManifest = null;
                    ClassFilteringOptions classFilteringOptions = GetClassFilteringOptions(extendedParameters);
                    if ( classFilteringOptions == ClassFilteringOptions.ShowOnlyWithInstances )
                        {
                        // The instance-count query is limited to the collected candidate classes.
                        classInstanceManifest = GetClassesWithInstances( connection, null /*onlyInSchema*/, extendedParameters, classesToFilter );
                        }

                    // With top-level classes configured, the collected list (configured classes
                    // plus domain classes of other schemas) is filtered; otherwise each schema's
                    // domain classes are filtered again from scratch.
                    if ( topLevelClassesDefined )
                        {
                        AddToContainerIfValid( classNodes, connection, schemaNames, classInstanceManifest, classes, showHiddenTypesOption, classDisplayOptions, classFilteringOptions, extendedParameters );
                        }
                    else
                        {
                        foreach ( IECSchema schemaItem in schemas )
                            {
                            AddToContainerIfValid( classNodes, connection, schemaNames, classInstanceManifest, schemaItem.GetDomainClasses(), showHiddenTypesOption, classDisplayOptions, classFilteringOptions, extendedParameters );
                            }
                        }
                    }
                }

            return classNodes;
            }

        private static void AddToContainerIfValid
                                (
                List<NavNode>                                nodeContainer,
                RepositoryConnection                         connection,
                string[]                                     schemaNames,
                IDictionary<IECClass, int>                   instanceManifest,
                IEnumerable<IECClass>                        availableClasses,
                ShowHiddenTypesOption                        showHiddenTypesOption,
                ClassDisplayOptions                          classDisplayOptions,
                ClassFilteringOptions                        classFilteringOptions,
                IExtendedParameters                          extendedParameters
                                )
            {
            // Stage one applies the local rules of IsPotentiallyAcceptableClass; stage two asks
            // the repository connection service for each surviving class's Hidden policy.
            IList<IECClass> preConfigurableFilteredClasses = new List<IECClass>();
            foreach ( IECClass ecClass in availableClasses )
                {
                if ( IsPotentiallyAcceptableClass( ecClass, instanceManifest, connection, schemaNames, classDisplayOptions, classFilteringOptions, showHiddenTypesOption ) )
                    preConfigurableFilteredClasses.Add( ecClass );
                }

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            // Only classes that appear as keys of the returned policy dictionary can become nodes
            // here.
            IDictionary<IECClass, RepositoryConnectionServicePolicy> policies = service.GetClassesPolicy( connection, preConfigurableFilteredClasses, extendedParameters, new string[] { RepositoryConnectionServicePolicy.PolicyAssertionNames.Hidden } );

            // The order of nodes follows the dictionary returned by the service; callers sort the
            // list afterwards.
            foreach ( KeyValuePair<IECClass, RepositoryConnectionServicePolicy> item in policies )
                {
                IECClass ecClass = item.Key;
                bool hasChildren = true;

                // Filter out the classes the repository reports as hidden.
                if ( ! policies[ecClass].Hidden.Supported )
                    nodeContainer.Add( NavigationNodeCreationHelper.CreateClassNavigationNode( ecClass, hasChildren ) );
                }
            }

        /// <summary>
        /// Copies every query through ConfigurableECPluginHelper.CopyECQuery; if any copy comes
        /// back null the node is left untouched and false is returned, otherwise all of its queries
        /// are replaced by the copies.
        /// </summary>
        private static bool IsSearchNodeValid ( RepositoryConnection connection, SearchNavNode searchNode, IExtendedParameters extendedParameters )
            {
            List<ECQuery> updatedQueries = new List<ECQuery>();
            foreach( ECQuery origQuery in searchNode.Queries)
                {
                ECQuery filteredQuery = ConfigurableECPluginHelper.CopyECQuery (origQuery, connection, extendedParameters);
                if (null == filteredQuery)
                    return false;
                updatedQueries.Add (filteredQuery);
                }
            // Only if all queries were valid do we update the search node
            searchNode.Queries.Clear ();
            foreach( ECQuery updatedQuery in updatedQueries)
                {
                searchNode.Queries.Add (updatedQuery);
                }
            return true;
            }

        #endregion Private (static) members of ConfigurableNavigationProvider


        #region  Put static methods here

        /// <summary>
        /// Expects at least one entry in queries; when the first entry is null the label shows a
        /// count of 0, otherwise the count is unknown (-1) and the label shows a question mark.
        /// </summary>
        internal static NavNode CreateAdhocQueryNavNode ( IList<ECQuery> queries )
            {
            ImageKeyCreationHelper imageKeyCreationHelper = new ImageKeyCreationHelper();
            ImageKey imageKey = new ImageKey( "ECLiteralImage", "IMAGE_SEARCH", s_defaultImageSize );
            string imageKeyString = imageKeyCreationHelper.GetImageKeyForLiteralImageId( imageKey.ID, s_defaultImageSize ).ToString();

            ECQuery firstQuery = queries[ 0 ];
            int resultsCount = -1;
            if ( null == firstQuery )
                {
                firstQuery = new ECQuery ();
                resultsCount = 0;
                }

            string displayLabel = GetDisplayLabelForSearchNode (queries, resultsCount);

            SearchNavNode searchNavNode = new SearchNavNode( "StandardDisplayItemTypes",
                                                            Guid.NewGuid().ToString() );
            searchNavNode.Label = displayLabel;
            searchNavNode.HasChildren = true;
            searchNavNode.CollapsedImageID = imageKeyString;
            searchNavNode.ExpandedImageID = imageKeyString;
            // This display-item type routes GetChildren to GetAndCacheSearchNodeResults.
            NamedValueAccessor<DisplayItemType, string>.SetIn( searchNavNode.ExtendedDataValueSetter, "ECBrowserSearchRoot_Item" );

            foreach ( ECQuery curQuery in queries )
                searchNavNode.Queries.Add ( curQuery );

            return searchNavNode;
            }

        /// <summary>
        /// Builds a search node for a single custom query, stores the custom data in the node's
        /// extended data and links the data back to the node through customNode.Node.
        /// </summary>
        internal static NavNode CreateCustomAdhocQueryNavNode ( CustomAdhocQueryNodeData customNode )
            {
            ImageKeyCreationHelper imageKeyCreationHelper = new ImageKeyCreationHelper();
            ImageKey imageKey = new ImageKey( "ECLiteralImage",  customNode.IconKey, s_defaultImageSize );
            string imageKeyString = imageKeyCreationHelper.GetImageKeyForLiteralImageId( imageKey.ID, s_defaultImageSize ).ToString();

            SearchNavNode searchNavNode = new SearchNavNode( "StandardDisplayItemTypes",
                                                            Guid.NewGuid().ToString() );
            searchNavNode.Queries.Add ( customNode.Query );
            searchNavNode.Label = GetDisplayLabelForCustomSearchNode (customNode, null);
            searchNavNode.HasChildren = true;
            searchNavNode.CollapsedImageID = imageKeyString;
            searchNavNode.ExpandedImageID = imageKeyString;
            // Storing the custom data under CUSTOM_ADHOC_QUERY makes GetSearchResultsNodes run the
            // custom query and compute the label with GetDisplayLabelForCustomSearchNode.
            searchNavNode.ExtendedDataValueSetter.Add (CUSTOM_ADHOC_QUERY, customNode);
            NamedValueAccessor<DisplayItemType, string>.SetIn( searchNavNode.ExtendedDataValueSetter, "ECBrowserSearchRoot_Item" );

            // The back link is what RemoveCustomQueryNode and AddNewCustomQueryNode pass to the
            // tree insert and delete events.
            customNode.Node = searchNavNode;
            return searchNavNode;
            }

        internal static NavNode CreateAdhocQueryNoResultsNavNode ()
            {
            ImageKeyCreationHelper imageKeyCreationHelper = new ImageKeyCreationHelper();
            ImageKey imageKey = new ImageKey( "ECLiteralImage", "IMAGE_INFO", s_defaultImageSize );
            string imageKeyString = imageKeyCreationHelper.GetImageKeyForLiteralImageId( imageKey.ID, s_defaultImageSize ).ToString();

            string label = ConfigurableECPluginResource.ResourceManager.GetString ("SearchReturnsNoResults");
            // Schema, class and id are empty; the display-item type is what
            // GetAndCacheSearchNodeResults checks so this node is never replaced by a too-many
            // node.
            NavNode searchNavNode = CreateNavNode( "ECBrowserNoSearchResults_Item", "", "", "", "", label, false, imageKeyString, imageKeyString );

            return searchNavNode;
            }

        internal static string GetDisplayLabelForCustomSearchNode ( CustomAdhocQueryNodeData customSearchNode, int? resultsCount )
            {
            // Example: label Pumps with no count gives "Pumps (?)", and with a count of 12 gives
            // "Pumps (12)"; the count uses ToString of the nullable, so the current culture
            // applies.
            string resultsStr = (!resultsCount.HasValue) ? "?" : resultsCount.ToString();
            return customSearchNode.Label + " (" + resultsStr + ")";
            }

        /// <summary>
        /// Builds the search label from the first query that has a substring prefilter, or else
        /// from the display labels of all searched classes joined by commas; a negative
        /// resultsCount shows as "(?)".
        /// </summary>
        internal static string GetDisplayLabelForSearchNode ( IList<ECQuery> queries, int resultsCount )
            {
            if ( null == queries )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "queries" ) );
                }

            // Retrieve resources we require for this method
            string searchResultsString = ConfigurableECPluginResource.ResourceManager.GetString( "SearchResults" );

            string displayLabel = string.Empty;
            List<IECClass> classes = new List<IECClass>();

            // Build the string of class names that this search uses
            foreach( ECQuery query in queries)
                {
                // The first query with a prefilter decides the label and ends the loop, so class
                // names gathered from earlier queries are discarded.
                if( !string.IsNullOrEmpty( query.SubstringPropertyValuePreFilter ) )
                    {
                    // Format: "Label" SearchResults (##)
                    displayLabel = String.Format( CultureInfo.InvariantCulture, "\"{0}\" {1}", query.SubstringPropertyValuePreFilter, searchResultsString );

                    if( 0 > resultsCount)
                        displayLabel += " (?)";
                    else
                        displayLabel += " (" + resultsCount.ToString(CultureInfo.CurrentCulture) + ")";

                    return displayLabel;
                    }

                // Classes are listed once each in first-seen order; example: queries over A, B and
                // then B, C give "A, B, C" before the results word.
                foreach( SearchClass searchClass in query.SearchClasses )
                    {
                    if( !classes.Contains( searchClass.Class ) )
                        {
                        if( displayLabel.Length > 0)
                            displayLabel += ", ";

                        displayLabel += searchClass.Class.DisplayLabel;
                        classes.Add( searchClass.Class );
                        }
                    }
                }
            
            // Format: "Location" SearchResults (##)
            displayLabel = displayLabel + " " + searchResultsString;

            // With no classes the label is only the resource string, without the leading space
            // that the previous line added.
            if ( classes.Count == 0)
                displayLabel = searchResultsString;

            // Example: two classes and a count of 7 give "A, B" plus the results word plus " (7)",
            // with the number formatted in the current culture.
            if(0 > resultsCount)
                displayLabel += " (?)";
            else
                displayLabel = displayLabel + " (" + resultsCount.ToString( CultureInfo.CurrentCulture ) + ")";

            return( displayLabel );
            }

        #endregion Put static methods here  

        /// <summary>
        /// Returns the search node's result nodes, reusing the list cached in its extended data
        /// unless that list came from a different connection, and, when honorNodeLimit is set,
        /// replaces a too-long list by one too-many node.
        /// </summary>
        public static List<NavNode> GetAndCacheSearchNodeResults ( RepositoryConnection connection, AUIDisplayItem searchNode, bool honorNodeLimit, IExtendedParameters extendedParameters )
            {
            List<NavNode> result;
            if ( searchNode.ExtendedData.ContainsKey( "AdHocQuerySearchResults" ) )
                {
                result = ( List < NavNode > ) searchNode.ExtendedData[ "AdHocQuerySearchResults" ];
                // Check that the cache is not stale (eg. We switched tabs and used a different connection)
                if ( result.Count > 0 && NamedValueAccessor<RepositoryBacked, RepositoryBacked>.IsContainedIn( result[ 0 ] ) )
                    {
                    RepositoryConnection oldConnection = NamedValueAccessor<RepositoryBacked, RepositoryBacked>.GetFrom( result[ 0 ] ).RepositoryConnection;
                    if ( oldConnection != connection ) // Don't use cached results from a different connection
                        {
                        result = GetSearchResultsNodes( searchNode, connection, extendedParameters );
                        searchNode.ExtendedDataValueSetter[ "AdHocQuerySearchResults" ] = result;
                        }
                    }
                }
            else
                {
                result = GetSearchResultsNodes( searchNode, connection, extendedParameters );
                searchNode.ExtendedDataValueSetter[ "AdHocQuerySearchResults" ] = result;
                }

            // If the node has too many nodes, we need to add a special TooManyNodes node to the results.

            if ( result != null && result.Count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                {
                // The full list stays in the cache; only the returned value is replaced, so a
                // later call without honorNodeLimit still gets every node.
                if ( honorNodeLimit )
                    {
                    string nodeType;
                    NamedValueAccessor<DisplayItemType, string>.TryGetFrom( result[ 0 ].ExtendedData, out nodeType );
                    // The no-results node is never replaced, even though it cannot exceed the
                    // limit on its own.
                    if ( "ECBrowserNoSearchResults_Item" != nodeType )  // Otherwise it is the "No results found" node
                        {
                        // Replace results with a 'too many nodes' node.
                        return new List<NavNode>( new NavNode[]{ CreateTooManyResultsNavNode( searchNode, result.Count ) } );
                        }
                    }
                }
            return result;
            }

        /// <summary>
        /// Gets the nav nodes under a search node that match the search node's query(s).
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="connection">The repository connection.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns></returns>
        private static List<NavNode> GetSearchResultsNodes( AUIDisplayItem node, RepositoryConnection connection, IExtendedParameters extendedParameters )
            {
            // Grouping here happens only for exactly GroupByRelationshipType, which differs from
            // GetRelationshipNodes where every value except DoNotGroupByRelationshipType groups.
            RelationshipClassShowing relationshipClassShowing = GetRelationshipClassShowing( extendedParameters );
            bool showRelationshipClasses = ( relationshipClassShowing == RelationshipClassShowing.GroupByRelationshipType );
            List<NavNode> instanceNodes = new List<NavNode>();
            SearchNavNode searchNavNode = node as SearchNavNode;
            // A node that is not a SearchNavNode, or whose queries cannot all be copied, runs no
            // queries and keeps its label, and the result becomes the single no-results node.
            if ( searchNavNode != null && IsSearchNodeValid( connection, searchNavNode, extendedParameters ) )
                {
                ICollection<ECQuery> queries;
                CustomAdhocQueryNodeData customNodeData = null;
                // The custom query stored in the custom data is run, not the copies that
                // IsSearchNodeValid placed in the node's query list.
                if ( null != node && node.ExtendedData.TryGetValueAs(CUSTOM_ADHOC_QUERY, out customNodeData) && null != customNodeData )
                    {
                    queries = new List<ECQuery>();
                    queries.Add (customNodeData.Query);
                    }
                else
                    {
                    queries = searchNavNode.Queries;
                    }
                    
                foreach ( ECQuery query in queries )
                    {
                    // Nodes from several queries are merged without removing duplicates here;
                    // CreateNodesFromInstances already sorted and deduplicated each query's own
                    // list.
                    List<NavNode> queryNodes = CreateNodesFromQuery( connection, query, showRelationshipClasses, extendedParameters );
                    if ( null != queryNodes )
                        {
                        // Merge the Nodes from all of the queries
                        instanceNodes.AddRange( queryNodes );
                        }
                    }

                // Update the node to have the new count and display label
                if ( null != customNodeData )
                    {
                    // The label count is the number of merged nodes, before any too-many
                    // replacement done by the caller.
                    node.Label = GetDisplayLabelForCustomSearchNode (customNodeData, instanceNodes.Count);
                    }
                else
                    {
                    node.Label = GetDisplayLabelForSearchNode (searchNavNode.Queries, instanceNodes.Count);
                    }

                // Sends a refresh
                TreeNodeUpdateEvent e = new TreeNodeUpdateEvent( node, false, connection );
                // The update event is triggered so the tree shows the new label; its return code
                // is ignored.
                e.Trigger ( false, EventHookManager.TriggerEventFlags.IgnoreReturnCode );
                }

            // The list is never null at this point, so the check only adds the no-results node
            // when nothing was found; callers therefore always receive at least one node.
            if ( null == instanceNodes || 0 == instanceNodes.Count )
                {
                // Purpose: indicate explicitly to the user through this node
                // "No results found"
                NavNode noResultsNavNode = CreateAdhocQueryNoResultsNavNode( );
                instanceNodes.Add( noResultsNavNode );
                }
            return instanceNodes;
            }

        /// <summary>
        /// Gets the top level instance nodes.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="schemaNames">The schema names.</param>
        /// <param name="parentNavNode">If null, the nodes are root nodes, otherwise, they are the subnodes under this one.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns></returns>
        private static List<NavNode> GetTopLevelInstanceNodes( RepositoryConnection connection, string[] schemaNames, NavNode parentNavNode, IExtendedParameters extendedParameters )
            {
            // See if there is a stored query for this level of results and use it if so.
            if ( null != extendedParameters && extendedParameters.ContainsKey( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ) )
                {
                ECQuery query = ( ECQuery )extendedParameters[ ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ];
                if ( null != query )
                    {
                    // Based on the position of this item in the tree, use the query add the relavent children.
                    List<NavNode> cachedQueryResultInstanceNavNodes = null;
                    List<NavNode> foundQueryResultInstanceNavNodes = new List<NavNode>();
                    NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.TryGetFrom( extendedParameters, out cachedQueryResultInstanceNavNodes );
                    // Returns null when the cache is empty; GetRootNodes turns that into an empty
                    // list and GetChildren returns a null container.
                    if ( null == cachedQueryResultInstanceNavNodes || 1 > cachedQueryResultInstanceNavNodes.Count )
                        return null; // nothing to return here.

                    // Pick out the instances for this schema.
                    foreach ( NavNode queryInstanceNavNode in cachedQueryResultInstanceNavNodes )
                        {
                        foreach ( string schemaName in schemaNames )
                            {
                            if ( ConfigurableECPluginHelper.AreSchemaNamesEquivalent( schemaName, queryInstanceNavNode.Key.SchemaName ) )
                                {
                                foundQueryResultInstanceNavNodes.Add( queryInstanceNavNode );
                                // The break keeps a node from being added once per matching schema
                                // name.
                                break;
                                }
                            }
                        }
                    if ( foundQueryResultInstanceNavNodes.Count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                        {
                        int foundCount = foundQueryResultInstanceNavNodes.Count;
                        foundQueryResultInstanceNavNodes.Clear();
                        // At the root there is no parent, so the too-many node gets a dummy root
                        // as its parent.
                        if ( parentNavNode == null )
                            foundQueryResultInstanceNavNodes.Add( CreateTooManyResultsNavNode( CreateDummyRootNode(), foundCount ) );
                        else
                            foundQueryResultInstanceNavNodes.Add( CreateTooManyResultsNavNode( parentNavNode, foundCount ) );
                        return foundQueryResultInstanceNavNodes;
                        }

                    return foundQueryResultInstanceNavNodes;
                    }
                } // end of special query processing for "query results" instances.

            // Don't brute-force search, but get the Project instances if there is a Project class.
            IECClass projectClass = RepositoryStandardClassesHelper.ProjectClass( connection );
            if ( null != projectClass )
                {
                int count = 0;
                bool manifestIsPresent = ConfigurableECPluginHelper.GetInstanceCount( out count, connection, projectClass, extendedParameters );

                // Example: with a manifest count of 800 and a maximum of 500, the list holds one
                // too-many node labelled 800 and no query is run.
                if ( manifestIsPresent && count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                    return CreateListWithTooManyItemsNode( parentNavNode, count );

                List<NavNode> sortedNodes = LoadSortedNavNodesForSingleClassQuery ( connection, projectClass, extendedParameters);
                if ( ! manifestIsPresent && sortedNodes.Count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                    {
                    return CreateListWithTooManyItemsNode( parentNavNode, sortedNodes.Count );
                    }
                return sortedNodes;
                }
            else
                {
                // Without a Project class the schemas are searched class by class for instances
                // that are not the target of any relationship.
                return BruteForceSearchForTopLevelInstances( connection, schemaNames, parentNavNode, extendedParameters );
                }
            }

        /// <summary>
        /// Consolidate possible return results for these cases.
        /// </summary>
        /// <param name="parentNavNode">The parent nav node.</param>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        private static List<NavNode> CreateListWithTooManyItemsNode( NavNode parentNavNode, int count )
            {
            const int numRelationshipClassesOrInstances = 1;
            List<NavNode> nodes = new List<NavNode>( numRelationshipClassesOrInstances );
            nodes.Add( CreateTooManyResultsNavNode( parentNavNode, count ) );
            return nodes;
            }

        /// <summary>
        /// Consolidate possible return results for these cases.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        private static List<NavNode> CreateListWithCanNotDisplayResultsNode( int count )
            {
            const int numRelationshipClassesOrInstances = 1;
            List<NavNode> nodes = new List<NavNode>( numRelationshipClassesOrInstances );
            nodes.Add( CreateCanNotDisplayResultsNavNode( CreateDummyRootNode(), count ) );
            return nodes;
            }

        private static List<NavNode> LoadSortedNavNodesForSingleClassQuery( RepositoryConnection connection, IECClass ecClass, IExtendedParameters extendedParameters)
            {
            // Loads nodes for one class through a SearchClass built with true, selecting only
            // label and sort properties.
            ECQuery ecQuery = new ECQuery( new SearchClass[]{ new SearchClass( ecClass, true ) } );

            ecQuery.SelectClause.SelectAllProperties = false;
            SelectInstanceLabelAndSortPropertyInQuery(ecQuery);
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            List<NavNode> sortedNodes = new List<NavNode>();

            // The result nodes keep the order in which the query returns them; no further sorting
            // is done here.
            using ( QueryResults queryResults = persistenceService.ExecuteQuery( connection, ecQuery, QUERY_PAGE_SIZE /*limit*/, LoadModifiers.None, extendedParameters ) )
                {
                foreach ( IECInstance ecInstance in queryResults.ElementsInAllPages )
                    sortedNodes.Add( CreateInstanceNavNode( ecInstance ) );
                }
            return sortedNodes;
            }

        private static List<NavNode> BruteForceSearchForTopLevelInstances( RepositoryConnection connection, string[] schemaNames, NavNode parentNavNode, IExtendedParameters extendedParameters )
            {
            // Only the Show value includes hidden schemas and classes; None (0) behaves like Hide
            // here.
            bool showAll = ShowHiddenTypesOption.Show == GetShowHiddenTypesOption( extendedParameters );
            // Find the schemas to search first.
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            IList<IECSchema> schemasToSearch = new List<IECSchema>();
            foreach ( string schemaName in schemaNames )
                {
                object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext( connection );
                IECSchema ecSchema = ECObjects.ECObjects.LocateSchema( schemaName, SchemaMatchType.Latest, null, schemaContext );
                // Schemas that ConfigurableECPluginHelper.IsAcceptableSchema rejects are not
                // searched.
                if ( ConfigurableECPluginHelper.IsAcceptableSchema( ecSchema ) )
                    {
                    if ( showAll || ! ConfigurableECPluginHelper.IsHidden( ecSchema ) ) 
                        schemasToSearch.Add( ecSchema );
                    }
                }

            // Then get and check the count of all instances in applicable schemas only.
            bool manifestIsPresent = true;
            int schemasCount; 
            // The up-front count runs only when classes are hidden from the tree; otherwise
            // manifestIsPresent stays true, so the after-query size check below does not apply.
            if ( ClassDisplayOptions.Hide == GetClassDisplayOptions( extendedParameters ) )
                {
                manifestIsPresent = ConfigurableECPluginHelper.GetInstanceCountBySchemas( out schemasCount, connection, schemasToSearch, extendedParameters );

                if ( manifestIsPresent && schemasCount > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters) )
                    {
                    if ( null == parentNavNode )
                        return CreateListWithCanNotDisplayResultsNode( schemasCount );  // The topmost level cannot show that many nodes, so return only this message node
                    else
                        return CreateListWithTooManyItemsNode( parentNavNode, schemasCount );
                    }
                }

            List<IECInstance> needReloadForInstanceLabel = new List<IECInstance>();
            foreach ( IECSchema ecSchema in schemasToSearch )
                {
                List<IECClass> topLevelECClasses = ConfigurableECPluginHelper.GetTopLevelClasses( ecSchema, extendedParameters );
                IECClass[] classesToSearchArray;
                // Configured top-level classes replace the schema's domain classes as the classes
                // to search.
                if ( null != topLevelECClasses )
                    {
                    classesToSearchArray = topLevelECClasses.ToArray();
                    if ( s_log.isSeverityEnabled(SEVERITY.LOG_DEBUG) )
                        {
                        string topLevelClassesDefinedBy = ( ConfigurableECPluginHelper.IsTopLevelClassesDefinedByCustomAttribute( ecSchema ) ) ? "CustomAttribute" : "custom filter or CFG variable" ;
                        string logMessage = "ConfigurableNavigationProvider: TopLevel classes are defined for schema \"" + ecSchema.FullName + "\" by " + topLevelClassesDefinedBy + ": ";
                        foreach ( IECClass ecClass in topLevelECClasses )
                            logMessage += ecClass.Name + ", ";
                        s_log.info( logMessage );
                        }
                    }
                else
                    classesToSearchArray = ecSchema.GetDomainClasses();

                List<IECClass> inClause = new List<IECClass>( classesToSearchArray.Length );
                foreach ( IECClass ecClass in classesToSearchArray )
                    {
                    if ( ecClass is IECRelationshipClass )
                        continue;
                    if ( showAll || ! ConfigurableECPluginHelper.IsHidden( ecClass ) ) 
                        {
                        inClause.Add( ecClass );
                        }
                    }
                // A schema with no remaining searchable classes is skipped without running a
                // query.
                if ( 0 >= inClause.Count )
                    continue;

                ECQuery ecQuery = new ECQuery( inClause );

                // Related instances are selected so that IsTopLevel can see each instance's
                // relationships after loading.
                QueryHelper.SelectAllRelatedInstances( ecQuery, connection, ecSchema, false, 1 );

                // No ordinary properties are loaded here; the labels are fetched afterwards by
                // ReloadForInstanceLabel.
                ecQuery.SelectClause.SelectAllProperties = false;

                using ( QueryResults queryResults = persistenceService.ExecuteQuery( connection, ecQuery, QUERY_PAGE_SIZE /*limit*/, LoadModifiers.None, extendedParameters ) )
                    {
                    // This check applies to each schema's query separately, so the combined total
                    // across schemas is not compared against the maximum.
                    if ( (!manifestIsPresent) && queryResults.Count > ConfigurableECPluginHelper.GetMaxCountOfInstanceNodes(extendedParameters))
                        {
                        if ( null == parentNavNode )
                            return CreateListWithCanNotDisplayResultsNode( queryResults.Count ); // The topmost level cannot show that many nodes, so return only this message node
                        else
                            return CreateListWithTooManyItemsNode( parentNavNode, queryResults.Count );
                        }

                    foreach ( IECInstance ecInstance in queryResults.ElementsInAllPages )  
                        {
                        // Add an ECInstance node only if it has no relationships that have it as a *target*:
                        if ( IsTopLevel( ecInstance ) )
                            needReloadForInstanceLabel.Add( ecInstance );
                        }
                    }
                } // end of foreach ( IECSchema ecSchema in schemasToSearch )
            // Labels are reloaded per class in one query each; instances the reload no longer
            // finds are left out of the result.
            List<IECInstance> reloaded = ReloadForInstanceLabel( connection, needReloadForInstanceLabel, extendedParameters );
            List<NavNode> mungeClassNodes = new List<NavNode>();
            foreach ( IECInstance instance in reloaded )
                {
                mungeClassNodes.Add( CreateInstanceNavNode( instance ) );
                }
            return mungeClassNodes;
            }

        /// <summary>
        /// An instance is top-level unless it is the target of one of its own loaded relationship
        /// instances, compared by reference; being a source does not matter.
        /// </summary>
        private static bool IsTopLevel ( IECInstance instance )
            {
            IECRelationshipInstanceCollection relationshipInstances = instance.GetRelationshipInstances();
            foreach ( IECRelationshipInstance relationshipInstance in relationshipInstances )
                {
                // This instance is the target of a relationship, it is NOT a top-level instance:
                if ( relationshipInstance.Target == instance )
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Returns the options instance from the extended parameters when one is stored under the
        /// options class name; otherwise the options class's own custom attribute, or a new
        /// instance of the class, for which the getters use their defaults where a property is
        /// null.
        /// </summary>
        internal static IECInstance GetOptions( IExtendedParameters extendedParameters )
            {
            IECClass optionsClass = GetConfigurableNavigationProviderOptionsECClass();
            
            string configurableNavigationProviderOptionsClassName = optionsClass.Name;
            object optionsAlreadyPresent = null;
            if ( null != extendedParameters && extendedParameters.TryGetValueAs( configurableNavigationProviderOptionsClassName, out optionsAlreadyPresent ) )
                {
                // The stored value is cast to IECInstance, so whatever is stored under the options
                // class name must be an instance.
                return ( IECInstance ) optionsAlreadyPresent;
                }

            IECInstance options = optionsClass.GetCustomAttributes( optionsClass );
            if ( options == null )
                {
                options = optionsClass.CreateInstance();
                }
            return options;
            }

        /// <summary>
        /// Replaces the predefined-query cache in the extended parameters with the nodes of a fresh
        /// query run, which GetInstances, GetTopLevelInstanceNodes and
        /// GetQueryDefinedRelationshipNodes read later.
        /// </summary>
        private static void RefreshPredefinedQueryInstanceCache ( RepositoryConnection connection, ECQuery query, IExtendedParameters extendedParameters )
            {
            // The old entry is removed first so that SetIn below stores the new list in its place.
            if ( NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.IsContainedIn( extendedParameters ) )
                NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.RemoveFrom( extendedParameters );

            RelationshipClassShowing relationshipClassShowing = GetRelationshipClassShowing( extendedParameters );
            bool showRelationshipClasses = ( relationshipClassShowing == RelationshipClassShowing.GroupByRelationshipType );
            List<NavNode> nodes = CreateNodesFromQuery( connection, query, showRelationshipClasses, extendedParameters );
            NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.SetIn( extendedParameters, nodes );
            }

        /// <summary>
        /// Runs the query with a narrowed select clause and returns sorted, deduplicated nodes,
        /// with related nodes cached on each instance node when related instances are selected.
        /// </summary>
        private static List<NavNode> CreateNodesFromQuery( RepositoryConnection connection, ECQuery query, bool showRelationshipClasses, IExtendedParameters extendedParameters )
            {
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();

            List<NavNode> instanceNodes;
            
            // The caller's select settings are copied before
            // SelectInstanceLabelAndSortPropertyInQuery changes them, so the query object can be
            // reused unchanged.
            bool selectAllProperties = query.SelectClause.SelectAllProperties;
            List<IECProperty> preSortingSelectedProperties = null;
            if ( null != query.SelectClause.SelectedProperties )
                preSortingSelectedProperties = new List<IECProperty>( query.SelectClause.SelectedProperties );

            try
                {
                SelectInstanceLabelAndSortPropertyInQuery ( query );
                // The returned flag tells CreateNodesFromInstances whether the results are already
                // in order.
                bool sortingIsSupported = ConfigurableECPluginSortHelper.PrepareQueryForSorting( query );

                using ( QueryResults queryResults = persistenceService.ExecuteQuery( connection, query, QUERY_PAGE_SIZE /*limit*/, LoadModifiers.None, extendedParameters ) )
                    {
                    instanceNodes = CreateNodesFromInstances( queryResults, showRelationshipClasses, extendedParameters, sortingIsSupported , true);
                    }
                }
            finally
                {
                // Restore the original settings after the query.
                if ( selectAllProperties )
                    query.SelectClause.SelectAllProperties = true;
                else
                    query.SelectClause.SelectedProperties = preSortingSelectedProperties;
                }
            return instanceNodes;
            }

        /// <summary>
        /// Walks the results page by page and makes one node per instance; when cacheRelated is set
        /// and the query selected related instances, each node also gets its related nodes cached.
        /// </summary>
        internal static List<NavNode> CreateNodesFromInstances( QueryResults queryResults, bool showRelationshipClasses, IExtendedParameters extendedParameters, bool isSorted, bool cacheRelated )
            {
            List<NavNode> instanceNodes = new List<NavNode>( queryResults.Count );
            var treeHierarchicalType = GetTreeHierarchyType( extendedParameters );
            // Moving to the first page before the loop makes the walk start at page 0 even if the
            // results were read before.
            queryResults.FirstPage();
            for ( int pageIndex = 0; pageIndex < queryResults.PageCount; ++pageIndex )
                {
                foreach ( IECInstance ecInstance in queryResults.ElementsInCurrentPage )
                    {
                    NavNode instanceNavNode = NavigationNodeCreationHelper.CreateInstanceNavigationNode( ecInstance, true );
                    instanceNodes.Add( instanceNavNode );

                    if ( cacheRelated && ( 0 != queryResults.ContainerQuery.SelectClause.SelectedRelatedInstances.Count ) )
                        {
                        List<NavNode> relatedNodes = ConfigurableECPluginSortHelper.GetRelatedNodes( queryResults.Connection, instanceNavNode, ecInstance, showRelationshipClasses, ( treeHierarchicalType == TreeHierarchyType.NaturalHierarchy ), true, extendedParameters );
                        // Only non-empty related lists are cached, so a node without related
                        // instances falls through to a live query in GetRelationshipNodes.
                        if ( 0 < relatedNodes.Count )
                            NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.SetIn( instanceNavNode.ExtendedDataValueSetter, relatedNodes );
                        }
                    }

                queryResults.NextPage();
                }
                
            // Example: isSorted true passes false, so the query order is kept; isSorted false
            // passes true.
            return ConfigurableECPluginSortHelper.SortAndRemoveDuplicates( instanceNodes, ! isSorted );
            }

        /// <summary>
        /// Gets all the root node objects.
        /// </summary>
        /// <param name="connection">The connection to use to get the root node objects.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>A pageable container of the root navigation nodes, or null if the connection is not supported.</returns>
        public override PageableContainer<NavNode> GetRootNodes( RepositoryConnection connection, IExtendedParameters extendedParameters )
            {
            // The stopwatch covers the whole method and is logged in the finally block, including
            // when an exception or null return ends the method.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            IList<NavNode> schemaRootNodes = null;
            try
                {
                if ( null == connection )
                    {
                    throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                    }

                if ( ! IsConnectionSupported( connection ) )
                    {
                    return null;
                    }

                // The predefined-query cache is rebuilt on every root load, so later GetChildren
                // calls see results for the current query and connection.
                if ( null != extendedParameters && extendedParameters.ContainsKey( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ) )
                    {
                    ECQuery query = ( ECQuery )extendedParameters[ ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ];
                    if ( null != query )
                        RefreshPredefinedQueryInstanceCache( connection, query, extendedParameters );
                    } // end of special query processing for predefined query results.

                string[] schemaNames = PersistenceServiceFactory.GetService().GetSchemaFullNames( connection );  

                SchemaDisplayOptions schemaDisplayOptions = GetSchemaDisplayOptions ( extendedParameters );
                ClassDisplayOptions classDisplayOptions = GetClassDisplayOptions( extendedParameters );

                // Precedence is schema nodes first, then class nodes, and only when both are
                // hidden the top-level instances.
                if ( schemaDisplayOptions != SchemaDisplayOptions.Hide )
                    { // top level as Schema
                    schemaRootNodes = GetSchemaRootNodes( connection, schemaNames, extendedParameters );
                    }
                else if ( classDisplayOptions != ClassDisplayOptions.Hide)
                    {
                    schemaRootNodes = GetClassNodes( connection, schemaNames, extendedParameters );
                    }
                else
                    {
                    schemaRootNodes = GetTopLevelInstanceNodes( connection, schemaNames, null /* this is a root node */, extendedParameters );
                    }

                if ( null == schemaRootNodes )
                    schemaRootNodes = new List<NavNode>();

                // Duplicate nodes from the three paths, such as a class added for two matching
                // schema names, are removed here and the list is sorted.
                schemaRootNodes = ConfigurableECPluginSortHelper.SortAndRemoveDuplicates( schemaRootNodes );

                // See if there is a focus node to apply.
                if ( null != extendedParameters && extendedParameters.ContainsKey( "ConfigurableFocusNode" ) )
                    {
                    // Only the first root node equal to the focused node is focused; root nodes
                    // are compared with a null parent.
                    FocusedNodeData data = extendedParameters[ "ConfigurableFocusNode" ] as FocusedNodeData;
                    if ( null != data && null != data.FocusedNode)
                        {
                        foreach ( NavNode rootNode in schemaRootNodes )
                            {
                            if ( null != rootNode && AreNodesEqual( rootNode, data.FocusedNode, null ) )
                                {
                                CommandExecutor.FocusCommand( connection, rootNode, extendedParameters, true );
                                break;
                                }
                            }
                        }
                    }

                // The root container is built on the connection's session, with the node count and
                // -1 as its arguments.
                return schemaRootNodes != null ? new PageableContainer<NavNode>( connection.Session, schemaRootNodes.Count, -1, new ForwardCursorDataSupplier<NavNode>( schemaRootNodes ) ) : null;
                }
            finally
                {
                stopwatch.Stop();
                string repository = connection == null ? "" : connection.ToString();
                // Example: 1234 ms gives 1.234 seconds, printed as "1.23"; under one second the
                // "#.00" format drops the leading zero, so 500 ms prints ".50".
                s_log.info( "Got root nodes for {0} in {1:#.00} seconds.", repository, stopwatch.ElapsedMilliseconds / 1000.0 );
                }
            }

        /// <summary>
        /// Gets the child node objects of a navigation node.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecNavNode"></param>
        /// <param name="pageSize"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override PageableContainer<NavNode> GetChildren( RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters )
            {
            // A null connection throws before the support check, while a null node only throws
            // after an unsupported connection has already returned null.
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }

            if ( ! IsConnectionSupported( connection ) )
                {
                return null;
                }

            if ( null == ecNavNode )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "ecNavNode" ) );
                }

            string displayItemType = null;
            NamedValueAccessor<DisplayItemType, string>.TryGetFrom( ecNavNode.ExtendedData, out displayItemType );
            // A node without a display-item type has no children and gets a null container.
            if ( null == displayItemType )
                {
                return null;  // Should have a value here.
                }

            if ( "ECBrowserTooManyResultsItem" == displayItemType )
                {
                return null;
                }            

            // Nodes that NavigationHelper reports as a first repeat are not expanded.
            if ( NavigationHelper.GetFirstRepeat( ecNavNode ) )  // Displaying a schema once as a filter is enough.
                {
                return null;
                }            

            List<NavNode> instanceNodes = new List<NavNode>();
            
            ClassDisplayOptions classDisplayOptions = GetClassDisplayOptions ( extendedParameters );
            RelationshipClassShowing relationshipClassShowing = GetRelationshipClassShowing( extendedParameters );

            switch ( displayItemType )
                {
                case "ECSchema_Item":
                    {
                    // Schema nodes list their class nodes unless classes are hidden, in which case
                    // they list the schema's top-level instances.
                    string[] schemaNames = new string[] { ecNavNode.Key.SchemaName };
                    if ( ClassDisplayOptions.Hide != classDisplayOptions )
                        instanceNodes = ConfigurableECPluginSortHelper.SortAndRemoveDuplicates( GetClassNodes( connection, schemaNames, extendedParameters ) );
                    else
                        instanceNodes = GetTopLevelInstanceNodes( connection, schemaNames, ecNavNode, extendedParameters );

                    if ( null != instanceNodes )
                        instanceNodes = ConfigurableECPluginSortHelper.SortAndRemoveDuplicates( instanceNodes );
                    break;
                    }

                case "ECClass_Item":
                    {
                    ECQuery query = null;
                    // See if there is a stored query for this level of results and use it if so.
                    if ( null != extendedParameters && extendedParameters.ContainsKey( ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ) )
                        {
                        query = ( ECQuery )extendedParameters[ ConfigurableNavigationProvider.CONFIGURABLE_NAVIGATION_PROVIDER_QUERY ];
                        }

                    // In the hierarchical view without a predefined query, direct subclasses come
                    // first and the instances of the class are appended after them.
                    if ( ClassDisplayOptions.Hierarchical == classDisplayOptions && null == query )
                        {
                        GetClasses( ecNavNode, connection, extendedParameters, ref instanceNodes );
                        instanceNodes = ConfigurableECPluginSortHelper.SortAndRemoveDuplicates( instanceNodes );
                        }

                    List<NavNode> relatedInstanceNodes = new List<NavNode>();

                    // Instances are appended in the order GetInstances produced, after any
                    // subclass nodes.
                    GetInstances( ecNavNode, connection, ref relatedInstanceNodes, extendedParameters );
                    if ( null != query && 0 < query.OrderBy.Count )
                        {
                        // We don't sort here because we need the instances to keep the order they were retrieved from the query.
                        instanceNodes.AddRange( relatedInstanceNodes );
                        }
                    else
                        {
                        instanceNodes.AddRange( relatedInstanceNodes );
                        }

                    break;
                    }

                case "ECInstance_Item":
                    {
                    // An instance node's children are its related instances or relationship-class
                    // groups, looked up without a parent node.
                    instanceNodes = GetRelationshipNodes( ecNavNode, null/*parentNavNode*/, connection, extendedParameters, relationshipClassShowing );
                    break;
                    }
                case "ECRelationshipClass_Item":
                    {
                    // A relationship-class node needs its parent instance node to build the
                    // related-instance query.
                    NavNode parentNavNode = NavigationHelper.GetParentNode( ecNavNode ) as NavNode;
                    instanceNodes = GetRelationshipNodes( ecNavNode, parentNavNode, connection, extendedParameters, relationshipClassShowing );
                    break;
                    }
                case "ECBrowserSearchRoot_Item":
                    {
                    // Search roots list their results with the node limit honoured, so a long
                    // result list is shown as one too-many node.
                    if( AdhocQueryDisplayOptions.ShowResultsInDetailsPane != GetAdhocQueryDisplayOptions() )
                        instanceNodes = GetAndCacheSearchNodeResults( connection, ecNavNode, true /*honorNodeLimit*/, extendedParameters );
                    break;
                    }
                }

            // A null list from a branch gives a null container, while an unrecognised display-item
            // type falls through with the empty list and gives an empty container.
            if ( null == instanceNodes )
                return null;
            // Every child gets this node as parent, which GetParent, AreNodesEqual and the
            // relationship queries rely on later.
            instanceNodes = SetParentInformation( ecNavNode, instanceNodes );

            // See if there is a focus node to apply.
            if ( null != extendedParameters && extendedParameters.ContainsKey( "ConfigurableFocusNode" ) )
                {
                FocusedNodeData data = extendedParameters[ "ConfigurableFocusNode" ] as FocusedNodeData;
                if ( null != data && null != data.FocusedNode)
                    {
                    foreach ( NavNode instanceNode in instanceNodes )
                        {
                        if ( null != instanceNode && AreNodesEqual( instanceNode, data.FocusedNode, ecNavNode ) )
                            {
                            // Children are compared with ecNavNode as parent, so a focused node
                            // only matches when its parent chain also matches.
                            CommandExecutor.FocusCommand( connection, instanceNode, extendedParameters, false );
                            break;
                            }
                        }
                    }
                }

            return new PageableContainer<NavNode>( connection, instanceNodes.Count, -1, new ForwardCursorDataSupplier<NavNode>( instanceNodes ) );
            }

        // helper for GetChildren - Sets the parent node for ECClassNode, ECInstances, etc, so that Related instances will show
        private static List<NavNode> SetParentInformation ( NavNode parent, List<NavNode> nodes )
            {
            foreach ( NavNode node in nodes )
                {
                NavigationHelper.SetParentNode( node, parent );
                }
            return nodes;
            }

        /// <summary>
        /// Gets the parent navigation node for the specified navigation node.
        /// </summary>
        /// <param name="connection">The connection to use to get the parent node.</param>
        /// <param name="ecNavNode">The ec nav node.</param>
        /// <param name="extendedParameters"></param>
        /// <returns>
        /// The parent navigation node.
        /// </returns>
        public override NavNode GetParent( RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters )
            {
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }

            if ( ! IsConnectionSupported( connection ) )
                {
                return null;
                }

            if ( null == ecNavNode )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "ecNavNode" ) );
                }

            ECTypedKey ecTypedKey = ecNavNode.Key;
            // Nodes from other type systems are not handled here and give null.
            if ( "StandardDisplayItemTypes" != ecTypedKey.TypeSystem )
                {
                return null;
                }
            // The parent is the link set by SetParentInformation or SetParentNode, not a
            // repository lookup.
            NavNode parent = ( NavNode )NavigationHelper.GetParentNode( ecNavNode );
            return parent;
            }

        /// <summary>
        /// Gets the navigation node for the node item associated with the specified key.
        /// </summary>
        /// <param name="connection">The connection to use to get the navigation node.</param>
        /// <param name="key"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>
        /// The navigation node.
        /// </returns>
        public override NavNode GetNodeFromKey( RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters )
            {
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }

            if ( null == key )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "key" ) );
                }

            if ( "StandardDisplayItemTypes" != key.TypeSystem )
                {
                return null;
                }

            // The key is converted to a moniker string and resolved through GetNodeByMoniker, so
            // both paths build nodes the same way.
            ConfigurableECPluginMoniker genericNavMoniker = new ConfigurableECPluginMoniker( key );
            NavNode navNode = null;
            if ( null != genericNavMoniker )
                {
                navNode = GetNodeByMoniker( connection, genericNavMoniker.ToString(), extendedParameters );
                }
            return navNode;
            }

        /// <summary>
        /// Gets the unique string identifier associated with the specified navigation node.
        /// </summary>
        /// <param name="connection">The connection to use to get the moniker.</param>
        /// <param name="navNode"></param>
        /// <param name="extendedParameters"></param>
        /// <returns>The <see cref="T:System.String"/>.</returns>
        /// <remarks>
        /// Monikers can be used to find navigation nodes using the GetNodeByMoniker method.
        /// A client should not rely on the formatting or structure of the moniker since it may change.
        /// </remarks>
        public override string GetMonikerByNode( RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters )
            {
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }

            if ( ! IsConnectionSupported( connection ) )
                {
                return null;
                }

            if ( null == navNode )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "navNode" ) );
                }

            ECTypedKey ecTypedKey = navNode.Key;
            // Only nodes of the type system this provider creates get a moniker; others give null.
            if ( "StandardDisplayItemTypes" != ecTypedKey.TypeSystem )
                {
                return null;
                }

            ConfigurableECPluginMoniker genericNavMoniker = new ConfigurableECPluginMoniker( navNode.Key );
            return genericNavMoniker != null ? genericNavMoniker.ToString() : null;
            }

        /// <summary>
        /// Gets the navigation node with the specified moniker string.
        /// </summary>
        /// <param name="connection">The connection to use to get the navigation node.</param>
        /// <param name="moniker">The moniker string to use to get the navigation node.</param>
        /// <param name="extendedParameters"></param>
        /// <returns>The navigation node found by the specified moniker.</returns>
        public override NavNode GetNodeByMoniker( RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters )
            {
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }

            if ( null == moniker )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "moniker" ) );
                }

            // Creates and validates the moniker is one that we created.
            ConfigurableECPluginMoniker ecMoniker = ConfigurableECPluginMoniker.GetInstance( moniker );
            if ( null == ecMoniker )
                {
                return null;
                }

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();

            object schemaContext = persistenceService.GetSchemaContext( connection );
            // The latest version of the moniker's schema in the connection's context is used.
            IECSchema ecSchema = ECObjects.ECObjects.LocateSchema( ecMoniker.Schema, SchemaMatchType.Latest, null, schemaContext );
            
            NavNode navNode = null;
            IECClass ecClass = null;
            bool isSchemaMoniker = true;
            // A moniker with a class names a class or an instance; without one it names a schema.
            if ( null != ecMoniker.Class )
                {
                ecClass = ecSchema.GetClass( ecMoniker.Class );
                isSchemaMoniker = false;
                }
            else
                {
                navNode = NavigationNodeCreationHelper.CreateSchemaNavigationNode( ecSchema, true );
                }
			
            // A non-empty instance id is looked up by querying the moniker's class for that single
            // id.
            if ( ! string.IsNullOrEmpty( ecMoniker.InstanceID ) )
                {
                ECQuery query = new ECQuery( new IECClass[] { ecClass } );
                query.WhereClause.Add( new ECInstanceIdExpression( new string[] { ecMoniker.InstanceID } ) );
                using ( QueryResults instances = PersistenceServiceFactory.GetService().ExecuteQuery( connection, query, 1, extendedParameters ) )
                    {
                    // An instance ID that is not in the repository gives no node. An unsized
                    // result (Count -1) is read, and gives null when it is empty.
                    IECInstance instance = 0 == instances.Count ? null : instances[ 0 ];
                    if ( null == instance )
                        return null;
                    navNode = CreateInstanceNavNode( instance );
                    }
                }
            else if ( isSchemaMoniker )
                {
                // A schema moniker without an instance id yields a schema node.
                navNode = NavigationNodeCreationHelper.CreateSchemaNavigationNode( ecSchema, true );
                }
            else
                {
                // A class moniker without an instance id yields a class node.
                navNode = NavigationNodeCreationHelper.CreateClassNavigationNode( ecClass, true );
                }

            return navNode;
            }

        /// <summary>
        /// Gets an <see cref="T:Bentley.ECSystem.ECPluginIdentifier"/> for this navigation provider object.
        /// </summary>
        /// <returns>The <see cref="T:Bentley.ECSystem.ECPluginIdentifier"/> of this navigation provider object.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier( ECSession session )
            {
            // The object initializer sets the display label and plugin id to the same constants
            // passed to the constructor.
            ECPluginIdentifier ecPluginIdentifier =
                new ECPluginIdentifier( PROVIDER_NAME, PROVIDER_ID )
                {
                DisplayLabel = PROVIDER_NAME,
                ECPluginID = PROVIDER_ID
                };

            return ecPluginIdentifier;
            }

        /// <summary>
        /// Provides information to client tools for presenting options to users to customize the tree presentation.
        /// </summary>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="extendedParameters">Optional.</param>
        /// <returns>A collection of the IECClass objects identifying the custom attribute classes that hold the tree presentation options.</returns>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo( RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters )
            {
            // Clients get exactly one class, the options custom-attribute class whose properties
            // the option getters read.
            List<IECClass> returner = new List<IECClass>( 1 );
            returner.Add( ConfigurableNavigationProviderOptionsECClass );
            return returner;
            }

        /// <summary>
        /// Gets the <see cref="IECClass"/> that defines options for the ConfigurableNavigationProvider.
        /// </summary>
        public static IECClass ConfigurableNavigationProviderOptionsECClass 
            {
            get
                {
                return GetConfigurableNavigationProviderOptionsECClass ();
                }
            }

        /// <summary>
        /// Throws when the plugin schema is not loaded or lacks the options class, so every option
        /// getter fails the same way in that case.
        /// </summary>
        internal static IECClass GetConfigurableNavigationProviderOptionsECClass ()
            {
            // The "ConfigurableNavigationProvider options" custom attribute container class that is defined in the ConfigurableECPlugin schema:
            string configurableNavigationProviderOptionsClassName = "ConfigurableNavigationProviderOptions";

            IECSchema schema = ConfigurableSchema.Schema;
            if(null == schema )
                {
                throw ThrowingPolicy.Apply( new SchemaNotFound( "ConfigurableECPlugin.01.00" ) );
                }
            IECClass ecClass = schema[configurableNavigationProviderOptionsClassName];
            if(null == ecClass )
                {
                throw ThrowingPolicy.Apply( new ClassNotFound( configurableNavigationProviderOptionsClassName, schema.FullName ) );
                }
            return ecClass;
            }

        /// <summary>
        /// Adds a parentless node to the tree.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="label">The label for the node.</param>
        /// <param name="iconKey">The icon key for the node.</param>
        /// <param name="query">The search query for the node.</param>
        /// <param name="immediateAddition">if set to <c>true</c> [immediate addition].</param>
        /// <param name="extendedParameters">The extended parameters. Any already added custom queries are stored in here.</param>
        /// <returns>The <see cref="CustomAdhocQueryNodeData"/></returns>
        public static CustomAdhocQueryNodeData AddNewCustomQueryNode ( RepositoryConnection connection,
                                                                      string label, 
                                                                      string iconKey, 
                                                                      ECQuery query, 
                                                                      bool immediateAddition, 
                                                                      IExtendedParameters extendedParameters )
            {
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }
            if ( null == label )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "label" ) );
                }
            if ( null == iconKey )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "iconKey" ) );
                }
            if ( null == query )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "query" ) );
                }
            if ( null == extendedParameters )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "extendedParameters" ) );
                }
            
            // The new node data is appended to the list stored under CUSTOM_ADHOC_QUERY in the
            // extended parameters, creating and storing the list on first use.
            CustomAdhocQueryNodeData nodeData = new CustomAdhocQueryNodeData ( label, iconKey, query );
            List<CustomAdhocQueryNodeData> nodeList;
            if ( ! extendedParameters.TryGetValueAs(CUSTOM_ADHOC_QUERY,out nodeList) || null == nodeList )
                {
                nodeList = new List<CustomAdhocQueryNodeData>();
                extendedParameters.Add( CUSTOM_ADHOC_QUERY, nodeList );
                }
            nodeList.Add( nodeData );

            // The created node is not returned but reached through nodeData.Node, which
            // CreateCustomAdhocQueryNavNode sets.
            CreateCustomAdhocQueryNavNode ( nodeData );

            if ( immediateAddition )
                {
                // With immediateAddition the node is inserted into the tree at once through an
                // insert event with a null parent.
                TreeNodeInsertEvent eventO = new TreeNodeInsertEvent( nodeData.Node, null, connection );
                eventO.Trigger( false);
                }

            return nodeData;
            }

        /// <summary>
        /// Removes the custom query node.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="nodeData">The node to remove.</param>
        /// <param name="immediateRemoval">if set to <c>true</c> [immediate removal].</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public static void RemoveCustomQueryNode ( RepositoryConnection connection, CustomAdhocQueryNodeData nodeData, bool immediateRemoval, IExtendedParameters extendedParameters )
            {
            // Removes the given node data from the list in the extended parameters, matched by
            // reference, and with immediateRemoval also fires a delete event for its node.
            if ( null == connection )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "connection" ) );
                }
            if ( null == nodeData )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "nodeData" ) );
                }

            List<CustomAdhocQueryNodeData> nodeList;
            // A missing or null list means nothing was ever added, so the call returns quietly.
            if ( null == extendedParameters || ! extendedParameters.TryGetValueAs( CUSTOM_ADHOC_QUERY, out nodeList ) || null == nodeList )
                {
                // nothing to remove
                return;
                }
            foreach ( CustomAdhocQueryNodeData item in nodeList )
                {
                if ( nodeData == item )
                    {
                    // The loop ends right after Remove on both paths, because continuing a foreach
                    // over a list changed during enumeration would throw.
                    nodeList.Remove( item );
                    if ( ! immediateRemoval )
                        break;
                    TreeNodeDeleteEvent eventO = new TreeNodeDeleteEvent( item.Node, connection );
                    eventO.Trigger( false );
                    break;
                    }
                }
            }

        /// <summary>
        /// Compares two nodes by display-item type, parent chain and the key parts that matter for
        /// that type; firstParent is given by the caller because the first node may not yet have a
        /// parent link.
        /// </summary>
        internal static bool AreNodesEqual ( NavNode first, NavNode second, NavNode firstParent )
            {
            if ( null == first || null == second )
                return false;

            // compare the types of nodes
            string firstItemType;
            // Nodes without a display-item type never match.
            if ( ! NamedValueAccessor<DisplayItemType, string>.TryGetFrom( first, out firstItemType ) )
                return false;
            string secondItemType;
            if ( ! NamedValueAccessor<DisplayItemType, string>.TryGetFrom( second, out secondItemType ) )
                return false;
            if ( firstItemType != secondItemType )
                return false;

            // compare keys (if navigation node doesn't have a key, we can't match them)
            if ( null == first.Key || null == second.Key )
                return false;

            // compare the parents

            NavNode secondParent = NavigationHelper.GetParentNode( second ) as NavNode;
            bool parentsEqual;
            if ( null == firstParent && null == secondParent )
                {
                parentsEqual = true;
                }
            else
                {
                // The recursion climbs firstParent's own parent links and the second node's parent
                // links, so both chains must match up to the root; example: the same instance
                // under two different class nodes does not match.
                parentsEqual = AreNodesEqual( firstParent, secondParent, NavigationHelper.GetParentNode( firstParent ) as NavNode );
                }
            if ( ! parentsEqual )
                {
                return false;
                }

            // compare keys, depending on what kind of of nodes are being matched
            bool keyEquals = ( null != first.Key.TypeSystem && null != second.Key.TypeSystem && first.Key.TypeSystem == second.Key.TypeSystem );
            bool schemasEqual = ( null != first.Key.SchemaName && null != second.Key.SchemaName && first.Key.SchemaName == second.Key.SchemaName );
            bool classesEqual = ( null != first.Key.ClassName && null != second.Key.ClassName && first.Key.ClassName == second.Key.ClassName );
            bool instancesEqual = ( null != first.Key.InstanceId && null != second.Key.InstanceId && first.Key.InstanceId == second.Key.InstanceId );
            // Only schema, class and instance nodes can match; search, relationship-class and
            // message nodes always compare as unequal.
            switch ( firstItemType )
                {
                case "ECSchema_Item":
                    return keyEquals && schemasEqual;
                case "ECClass_Item":
                    return keyEquals && schemasEqual && classesEqual;
                case "ECInstance_Item":
                    return keyEquals && schemasEqual && classesEqual && instancesEqual;
                }
            return false;
            }

        #region IEventHookHandler

        /// <summary>
        /// Gets the application types whose events this handler receives.
        /// </summary>
        public string[] ApplicationTypes
            {
            get
                {
                // The same array is returned on every call.
                return m_applTypes;
                }
            }

        /// <summary>
        /// Refreshes the labels of search nodes before they are added to the tree.
        /// </summary>
        public bool EventCallback ( string application, int hookCode, object args, ref int returnCode )
            {
            // Only hook code 1 of the search pre-add application is handled; any other call
            // returns false.
            if ( application == SearchNavNodesPreAddEvent.APPLICATION && hookCode == 1 )
                {
                SearchNavNodesPreAddEvent preAddEvent = args as SearchNavNodesPreAddEvent;
                // Arguments of another type are not handled and return false.
                if ( null == preAddEvent )
                    return false;

                foreach ( SearchNavNode searchNode in preAddEvent.SearchNodes )
                    {
                    // Drop cached results so that the search is run again.
                    if ( searchNode.ExtendedData.ContainsKey( "AdHocQuerySearchResults" ) )
                        searchNode.ExtendedData.Remove( "AdHocQuerySearchResults" );

                    // A node whose queries can all be copied gets the unknown-count label "(?)"
                    // and its queries are replaced by the copies; otherwise it gets a count of 0.
                    if ( IsSearchNodeValid( preAddEvent.RepositoryConnection, searchNode, preAddEvent.ExtendedParameters ) )
                        searchNode.Label = GetDisplayLabelForSearchNode( searchNode.Queries, -1 );
                    else
                        searchNode.Label = GetDisplayLabelForSearchNode( searchNode.Queries, 0 );
                    }
                // Returning true reports that the event was handled after every search node in the
                // event was relabelled.
                return true;
                }
            return false;
            }

        #endregion IEventHookHandler
        }
    }
