/*
 * Holds the string and number constants shared across the plugin: keys into the plugin's string
 * resources, keys for settings and extended parameters, image identifiers, and menu and command
 * identifiers. The three classes only hold constants, and their private constructors keep them
 * from being instantiated. Callers see only the string values, so a value may differ from its
 * constant's name. Each value must stay in step with the resource entry or parameter key it refers
 * to.
 */
namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// LSID_ values are resource names; ToolBarProvider, for one, passes the toolbar keys to
    /// ConfigurableECPluginResource.ResourceManager.GetString to get localized text.
    /// </summary>
    internal class Constants
    {
        internal const string LSID_DisplayLabelColumnName = "DisplayLabelColumnName";
        internal const string LSID_SearchReturnsNoResults = "SearchReturnsNoResults";
        internal const string LSID_SearchResults = "SearchResults";
        internal const string LSID_TooManyResultsLabel = "TooManyResults_Label";
        internal const string LSID_TooManyResultsDescription = "TooManyResults_Description";
        internal const string LSID_CanNotDisplayResultsLabel = "CanNotDisplayResults_Label";
        internal const string LSID_CanNotDisplayResultsDescription = "CanNotDisplayResults_Description";
        internal const string LSID_MenuProviderContextMenuListLabel = "MenuProviderContextMenuListLabel";

        internal const string LSID_MenuProviderEditCommandLabel = "MenuProviderEditCommandLabel";
        internal const string LSID_MenuProviderEditCommandDescription = "MenuProviderEditCommandDescription";

        internal const string LSID_MenuProviderDeleteCommandLabel = "MenuProviderDeleteCommandLabel";
        internal const string LSID_MenuProviderDeleteCommandDescription = "MenuProviderDeleteCommandDescription";

        internal const string LSID_MenuProviderNewCommandLabel          = "MenuProviderNewCommandLabel";
        internal const string LSID_MenuProviderNewCommandDescription    = "MenuProviderNewCommandDescription";

        internal const string LSID_MenuProviderLocateCommandLabel = "MenuProviderLocateCommandLabel";
        internal const string LSID_MenuProviderLocateCommandDescription = "MenuProviderLocateCommandDescription";

        /// <summary>
        /// The value omits the word Command that the constant name carries, so the matching
        /// resource entry is named MenuProviderFocusItemLabel.
        /// </summary>
        internal const string LSID_MenuProviderFocusItemCommandLabel = "MenuProviderFocusItemLabel";
        internal const string LSID_MenuProviderFocusItemCommandDescription = "MenuProviderFocusItemDescription";

        internal const string LSID_MenuProviderUnfocusItemCommandLabel = "MenuProviderUnfocusItemLabel";
        internal const string LSID_MenuProviderUnfocusItemCommandDescription = "MenuProviderUnfocusItemDescription";

        internal const string LSID_MenuProviderToolbarListLabel = "MenuProviderToolbarListLabel";
        internal const string LSID_MenuProviderToolbarLabel = "MenuProviderToolbarLabel";
        internal const string LSID_MenuProviderToolbarDescription = "MenuProviderToolbarDescription";

        internal const string LSID_DelayedInfoLabelClassDetails = "DelayedInfoLabelClassDetails";
        internal const string LSID_DelayedInfoLabelRelatedDetails = "DelayedInfoLabelRelatedDetails";
        internal const string LSID_DelayedInfoLabelClassCommon = "DelayedInfoLabelClassCommon";
        internal const string LSID_DelayedInfoLabelRelatedCommon = "DelayedInfoLabelRelatedCommon";
        internal const string LSID_DelayedInfoLabelSearchCommon = "DelayedInfoLabelSearchCommon";
        internal const string LSID_DelayedInfoLabelSearchDetails = "DelayedInfoLabelSearchDetails";

        internal const string LSID_CommonValuesLabel = "CommonValuesLabel";

        internal const string LSID_SelectItemToViewProperties = "SelectItemToViewProperties";                
        internal const string ADHOC_QUERY = "ConfigurableNavigationProviderAdhocQuery";
        internal const string ADHOCQUERY_SEARCH_RESULTS = "AdHocQuerySearchResults";

        /// <summary>
        /// These are names of keys rather than display text, so changing a value changes which key
        /// is read.
        /// </summary>
        internal const string HAS_3D_DATA = "Has3DData";
        internal const string MAXIMUM_NUMBER_OF_ITEMS = "MaximumNumberOfItems";
        internal const string DISPLAY_COMMON_DETAILS = "DisplayCommonDetailsinCECPView";

        internal const string GET_ROOT_NODES_SKIP_QUERY_NODES = "GET_ROOT_NODES_SKIP_QUERY_NODES";

        private Constants()
        { }
    }

    /// <summary>
    /// Identifiers for display groups, images and fields, plus the instance-node limit key and its
    /// default.
    /// </summary>
    internal class DisplayConstants
    {
        internal const string ContentGroupName  = "StandardDisplayItemTypes.CONTENTGROUP1";

        internal const string ImageKeyType      =   "ECLiteralImage";
        internal const string ImageID_Info      = "IMAGE_INFO";
        internal const string ImageID_Search    = "IMAGE_SEARCH";
        /// <summary>
        /// Shares the value IMAGE_INFO with ImageID_Info, so both constants resolve to the same
        /// image identifier.
        /// </summary>
        internal const string ImageID_TooManyResults = "IMAGE_INFO";
        internal const string FieldInfo_ImageName = "ConfigurableImage";

        internal const string FieldInfo_DisplayLabelName = "ConfigurableECPlugin_DisplayLabel";
        internal const string MaxCountOfInstanceNodesKey = "ConfigurableNavigationProviderMaxCountOfInstanceNodes";
        /// <summary>
        /// Default cap of 1000 instance nodes, paired with the MaxCountOfInstanceNodesKey setting
        /// name above.
        /// </summary>
        internal const int DefaultMaxCountOfInstanceNodes = 1000;

        private DisplayConstants ()
        {
        }
    }

    /// <summary>
    /// Menu, toolbar and command identifiers plus extended-parameter keys.
    /// </summary>
    internal class MenuConstants
    {
        internal const string MENU_ID = "NavigationContextMenu";
        /// <summary>
        /// ToolBarProvider uses this as the id of its single toolbar list.
        /// </summary>
        internal const string TOOLBAR_MENU_ID = "AdhocQueryMenu";

        internal const string    COMMAND_EDIT       = "EditSearch";

        internal const string    COMMAND_DELETE     ="DeleteSearch";

        /// <summary>
        /// ToolBarProvider gives its new-search toolbar item this id; COMMAND_ADDNEWSEARCH below is
        /// a separate value.
        /// </summary>
        internal const string    COMMAND_CREATENEW  ="NewSearch";

        internal const string    COMMAND_ADDNEWSEARCH   = "CreateNewSearch";

        internal const string    COMMAND_LOCATE  ="Locate";

        internal const string    COMMAND_FOCUS_ITEM = "FocusItem";

        internal const string    COMMAND_UNFOCUS_ITEM = "UnFocusItem";

        internal const string    COMMAND_EDITSEARCH = "EditSearchNode";

        internal const string    COMMAND_UPDATESEARCH   = "UpdateSearchNode";

        internal const string    DISPLAY_ITEMS_KEY = "DisplayItemsKey";

        /// <summary>
        /// ToolBarProvider reads this key from the extended parameters and offers its toolbar only
        /// when the value parses as true.
        /// </summary>
        internal const string    SUPPORTS_ADHOCQUERY_KEY = "SupportsAdhocQuery";

        /// <summary>
        /// Used twice by ToolBarProvider: as the resource name of the toolbar image and as the
        /// extended-parameter key under which that image is handed out.
        /// </summary>
        internal const string SEARCH_TOOLBAR_IMAGE_ID = "IMAGE_SEARCH_16X16";

       internal const string    ADHOC_SEARCH_ECQUERY        = "Adhoc_ECQuery";
       internal const string    SEARCH_NAVNODE_ECQUERY  = "SearchNavNode";

        private MenuConstants ()
        {
        }
    }
}
