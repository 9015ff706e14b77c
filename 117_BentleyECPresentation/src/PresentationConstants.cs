using System;

namespace Bentley.EC.Presentation
{
    /// <summary>
    /// Contains a static definition of constants used in presentation.
    /// </summary>
    public static class PresentationConstants
    {
        //*
        //* EXTENDED PROPERTY KEYS
        //*

        /// <summary>
        /// Extended Property Key for context specification for propertypane/form
        /// </summary>
        public static readonly string FIELDATTRIBUTE_IMAGEMONIKER = "ImageMonierFIeld";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_OBJECT_CLASS_INCLUDE                        = "ObjectClassInclude";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_OBJECT_CLASS_EXCLUDE                        = "ObjectClassExclude";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_NAVSERVICE_SHOW_NONCONTAINER_NODES          = "NonContainerNodesExclude";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_NAVSERVICE_LIGHT_WEIGHT_NAVNODES            = "LightWeightNodes";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_NAVSERVICE_DEFAULT_LOCATION                 = "DefaultKeyLocation";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_DISPLAY_TYPE                                = "DisplayType";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_GENERATE_PREVIEW                            = "GeneratePreview";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_SUPPORTS_FILES                              = "SupportsFiles";
        /// <summary>
        /// Extended Property Key for context specification
        /// </summary>
        public const string CONTEXT_DISPLAY_ONLY_PROJECTS                       = "DisplayOnlyProjects";


        /// <summary>
        /// Default Display Type
        /// </summary>
        public const string DISPLAY_TYPE_FLEXIBLELIST                           = "FlexibleList";
        /// <summary>
        /// Default Display Type
        /// </summary>
        public const string DISPLAY_TYPE_FLEXIBLEGRID                           = "FlexibleGrid";
        /// <summary>
        /// Default Display Type
        /// </summary>
        public const string DISPLAY_TYPE_PROPERTYPANE                           = "PropertyPane";
        /// <summary>
        /// Image Display Type
        /// </summary>
        public const string DISPLAY_TYPE_IMAGE                                  = "Image";
        /// <summary>
        /// LargeIcon Display Type
        /// </summary>
        public const string DISPLAY_TYPE_LARGEICON                              = "LargeIcon";
        /// <summary>
        /// SmallIcon Display Type
        /// </summary>
        public const string DISPLAY_TYPE_SMALLICON                              = "SmallIcon";
        /// <summary>
        /// Details Display Type
        /// </summary>
        public const string DISPLAY_TYPE_DETAILS                                = "Details";
        /// <summary>
        /// CustomForm Display Type
        /// </summary>
        public const string DISPLAY_TYPE_CUSTOMFORM                             = "CustomForm";
        /// <summary>
        /// ComboBox Display Type
        /// </summary>
        public const string DISPLAY_TYPE_COMBOBOX                               = "ComboBox";
        /// <summary>
        /// Tab Display Type
        /// </summary>
        public const string DISPLAY_TYPE_TABS                                   = "Tabs";
        /// <summary>
        /// Vertical Flow Display Type
        /// </summary>
        public const string DISPLAY_TYPE_VERTICALFLOW                           = "VerticalFlow";
        /// <summary>
        /// Horizontal Flow Display Type
        /// </summary>
        public const string DISPLAY_TYPE_HORIZONTALFLOW                         = "HorizontalFlow";
        /// <summary>
        /// WebBrowser Display Type
        /// </summary>
        public const string DISPLAY_TYPE_WEBBROWSER                             = "WebBrowser";

        /// <summary>
        /// Property Pane's Display Type for ComposedInstances
        /// </summary>
        public const string DISPLAY_TYPE_PROPERTYPANE_FOR_COMPOSEDINSTANCES = "Propertypane_For_ComposedInstances";
        /// <summary>
        /// A UI control can use this display type when it does not care what display type the result "shell"
        /// should use.
        /// </summary>
        public const string PREFERRED_DISPLAY_TYPE_ANY                          = "PreferredDisplayType_Any";
        /// <summary>
        /// A UI control can use this display type when it does prefers the result "shell" to use a vertical layout.
        /// </summary>
        public const string PREFERRED_DISPLAY_TYPE_VERTICAL_LAYOUT              = "PreferredDisplayType_VerticalLayout";
        /// <summary>
        /// A UI control can use this display type when it does prefers the result "shell" to use a horizontal layout.
        /// </summary>
        public const string PREFERRED_DISPLAY_TYPE_HORIZONTAL_LAYOUT            = "PreferredDisplayType_HorizontalLayout";

        /// <summary>
        /// Propert Pane buttons specifier
        /// </summary>
        public const string ShowPropertyPaneButtons                             = "ShowPropertyPaneButtons ";
        /// <summary>
        /// Property pane specifier
        /// </summary>
        public const string ShowECPropertyPane                                  = "ShowECPropertyPane";
        /// <summary>
        /// Toolbar provider
        /// </summary>
        public const string ToolBarProviders                                    = "IECToolBarProviders";
        /// <summary>
        /// related instances per relationship at every level for expanded nav nodes.
        /// </summary>
        public const string MultipleRelationshipInstancesAtEachLevel            = "MultipleRelationshipInstancesAtEachLevel";
        /// <summary>
        /// GetChildren will omit categories if this extended parameter is passed.
        /// </summary>
        public const string FieldCategory                                       = "FieldCategory";

        /// <summary>
        /// Has3DData
        /// </summary>
        public const string Has3DData                                      = "Has3DData";

        //*
        //*EXTENDED DATA KEYS
        //*

        //*
        //*NAV SERVICE EXTENDED DATA KEYS
        //*

        /// <summary>
        /// To store NavNode in extended data of an item and use it as an identifier
        /// </summary>
        internal static readonly string EXTENDEDDATA_NAVNODE = typeof(Navigation.NavNode).Name;

        //*
        //*CONTENT SERVICE EXTENDED DATA KEYS
        //*
        public const string CONTEXT_DISPLAY_ORDERS                              = "DisplayOrders";
        /// <summary>
        /// Root Path to qualify the search for roots in top-level instance in the content retieved by a content service
        /// </summary>
        public const string CONTEXT_ROOT_PATH                                   = "RootPath";

        //*
        //*GENERAL CONSTANTS
        //*
        /// <summary>
        /// Tag attribute specifier for roots (search results)
        /// </summary>
        public const string CONTENTGROUP_NAVNODES                               = "Bentley.EC.Presentation:NavNodeContentGroup";
        /// <summary>
        /// Field name for fields
        /// </summary>
        public const string FIELD_NAME                                          = "Name";
        /// <summary>
        /// Constant for the Instance Label Field and accessors
        /// </summary>
        public const string InstanceLabelName = "InstanceLabel";
        /// <summary>
        /// Constant for the Instance Label Field and accessors
        /// </summary>
        public const string InstanceLabelAccessor = "InstanceLabel";
        /// <summary>
        /// Constant for the Custom Field Field and accessors
        /// </summary>
        public const string CustomFieldAccessor = "CustomValueField";
        /// <summary>
        /// FIELDS
        /// 
        /// </summary>
        public const string FIELD_NODE                                          = "NavNode";
        /// <summary>
        /// FIELDS
        /// 
        /// </summary>
        public const string FIELD_IMAGEMONIKER                                  = "ImageField";
        /// <summary>
        /// FIELDS
        /// 
        /// </summary>
        public static readonly string FIELD_FILTERBYSTRING                      = "FilterByString";
        /// <summary>
        /// Default Class Image Resource
        /// </summary>
        public const string DEFAULT_CLASS_SMALLIMAGE                            = "DefaultClassSmall.Icon";
        /// <summary>
        /// Default Class Image Resource
        /// </summary>
        public const string DEFAULT_CLASS_LARGEIMAGE                            = "DefaultClassLarge.Icon";

        /// <summary>
        /// Accessor Syntax Custom Expression
        /// </summary>
        public static readonly string ACCESSORSYNTAX_ECEXPRESSION               = "ECExpression";
        /// <summary>
        /// Accessor Syntax Custom Expression - See ECExpression for an explanation of
        /// the difference of the two strings.
        /// </summary>
        public static readonly string ACCESSORSYNTAX_NAMEDECPROPERTY = ACCESSORSYNTAX_ECEXPRESSION;

        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_SCHEMA_TYPE                           = "ECSchemaImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_CLASS_TYPE                            = "ECClassImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_RELATIONSHIP_CLASS_TYPE               = "ECRelationshipClassImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_INSTANCE_TYPE                         = "ECInstanceImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_PROPERTY_TYPE                         = "ECPropertyImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_LITERAL_TYPE                          = "ECLiteralImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_REPOSITORY_TYPE                       = "ECRepositoryImage";
        /// <summary>
        /// ImageMoniker Request Type
        /// </summary>
        public const string IMAGE_MONIKER_SEARCH_TYPE                           = "SearchResultsImage";

        /// <summary>
        /// Schema for the returned field name
        /// </summary>
        public const string IMAGE_SPECIFICATION_CUST_ATTRIBUTE                  = "CustomImageSpecification";

        /// <summary>
        /// Name of repository connection service on client to be used to create repository connections
        /// </summary>
        public const string RepositoryConnectionService                         = "RepositoryConnectionService";
        /// <summary>
        /// Extended-parameter key under which a caller passes that repository connection service
        /// </summary>
        public const string EXTENDEDDATA_REPOSITORYCONNECTIONSERVICE             = RepositoryConnectionService;

        /// <summary>
        /// Different System field categories.
        /// </summary>
        public readonly static string LSID_FIELDLABEL_NAME                                        = "SystemView_Field_Name";

        /// <summary>
        /// Different System field categories
        /// </summary>
        public readonly static string LSID_FIELDLABEL_INSTANCELABEL                               = "SystemView_Field_InstanceLabel";

        /// <summary>
        /// RepositoryConnection type as string to specify it as a type to be expected from the parameter list in NavService
        /// </summary>
        public static readonly string CLASS_REPOSITORYCONNECTION                = typeof(Bentley.ECSystem.Repository.RepositoryConnection).Name;
    }
}
