/*
 * Holds the fixed string names used to fetch localized interface text, plus two settings names, as
 * static readonly fields of one internal class that is never instantiated. Each LSID_ value is a
 * key into the LocalizedStrings resource set that Resources.GetString reads through its
 * ResourceManager. When no entry exists for a key, GetString returns the key wrapped as "*** key
 * ***" instead of null, so a bad key shows up as visible text rather than an exception. The fields
 * share no mutable state and need no call order: the type initializer sets them once, on first use
 * of the class, and being readonly they keep those values.
 */
namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Abstract plus a private constructor means no code outside this type can create it or derive
    /// from it, so the class is only ever used through its static fields. The fields are static
    /// readonly rather than const, so callers read each value from this class at run time instead
    /// of copying the literal into their own compiled code.
    /// </summary>
    internal abstract class Constants
        {
        /// <summary>
        /// The only constructor, and it is private, so no subclass outside this type could chain to
        /// it and no Constants instance ever exists.
        /// </summary>
        private Constants() { }
        /// <summary>
        /// The part after LSID_ is only the C# handle; the string value is what the resource lookup
        /// matches, and ResourceManager compares keys case-sensitively by default. Changing
        /// "ErrorBoxTitle" here without renaming the resource entry makes Resources.GetString
        /// return "*** ErrorBoxTitle ***" in place of the title text.
        /// </summary>
        internal static readonly string LSID_ErrorBoxTitle = "ErrorBoxTitle";
        internal static readonly string LSID_WarningBoxTitle = "WarningBoxTitle";
        internal static readonly string LSID_MessageUnableToSaveData = "MessageUnableToSaveData";
        internal static readonly string LSID_LoginMissingServerType = "LoginMissingServerType";
        internal static readonly string LSID_LoginMissingCredentials = "LoginMissingCredentials";
        /// <summary>
        /// Message and caption are separate keys, here and in several pairs further down, so each
        /// is translated and looked up on its own; a missing caption entry turns only the caption
        /// into the asterisk placeholder while the message still shows.
        /// </summary>
        internal static readonly string LSID_LogoutConfirmLogout = "LogoutConfirmLogout";
        internal static readonly string LSID_LogoutConfirmLogoutTitle = "LogoutConfirmLogoutTitle";
        internal static readonly string LSID_NoContentAvailableToDisplay = "NoContentAvailableToDisplay";
        internal static readonly string LSID_CannotDisplayContent = "CannotDisplayContent";
        internal static readonly string LSID_AbsolutePathNotSupported = "AbsolutePathNotSupported";
        internal static readonly string LSID_InvalidFileName = "InvalidFileName";
        internal static readonly string LSID_MonikerNotFound = "MonikerNotFound";
        /// <summary>
        /// Values do not always mirror field names: this one adds an underscore, "ButtonLabel_OK",
        /// so when searching the resources go by the value, never by the field name.
        /// </summary>
        internal static readonly string LSID_ButtonLabelOK = "ButtonLabel_OK";
        internal static readonly string LSID_ButtonLabelCancel = "ButtonLabel_Cancel";
        internal static readonly string LSID_DetailsListBoxNoItemsFound = "DetailsListBox_NoItemsFound";
        internal static readonly string LSID_WhereClauseFormTitle = "WhereClauseForm_Title";
        internal static readonly string LSID_WhereClauseFormLabel = "WhereClauseForm_Label";
        internal static readonly string LSID_WhereClauseFormRelatedTo = "WhereClauseForm_RelatedTo";
        internal static readonly string LSID_WhereControlDirtyDataWarning = "WhereControl_DirtyDataWarning";
        internal static readonly string LSID_OptionsFormTitle = "OptionsForm_Title";

        /// <summary>
        /// Belongs with the OptionsForm_ key above it; two more OptionsForm_ keys sit much further
        /// down, so the order of fields in this class does not follow the key prefixes and has no
        /// effect on lookup.
        /// </summary>
        internal static readonly string LSID_OptionsFormDefaultLogicalOperator = "OptionsForm_DefaultLogicalOperator";
        internal static readonly string LSID_ResultsFormTitle = "ResultsForm_Title";
        internal static readonly string LSID_SelectedPropertiesFormTitle = "SelectedPropertiesForm_Title";
        internal static readonly string LSID_SelectedPropertiesFormLabel = "SelectedPropertiesForm_Label";
        internal static readonly string LSID_SelectedPropertiesFormLabelItems = "SelectedPropertiesForm_LabelItems";
        internal static readonly string LSID_SelectedPropertiesFormSelectAll = "SelectedPropertiesForm_SelectAll";
        internal static readonly string LSID_SelectedPropertiesFormClearAll = "SelectedPropertiesForm_ClearAll";
        internal static readonly string LSID_SelectedPropertiesFormProperties = "SelectedPropertiesForm_Properties";
        internal static readonly string LSID_SelectedPropertiesFormRelatedProperties = "SelectedPropertiesForm_RelatedProperties";
        internal static readonly string LSID_SelectClassesFormLabel = "SelectClassesForm_Label";
        internal static readonly string LSID_SelectClassesFormTitle = "SelectClassesForm_Title";
        internal static readonly string LSID_SelectionControlName = "SelectionControl_Name";
        internal static readonly string LSID_SelectionControlDescription = "SelectionControl_Description";
        internal static readonly string LSID_SelectionControlSchema = "SelectionControl_Schema";
        internal static readonly string LSID_SelectionControlShowDetails = "SelectionControl_ShowDetails";
        internal static readonly string LSID_SelectionControlAdd = "SelectionControl_Add";
        internal static readonly string LSID_SelectionControlSearchFor = "SelectionControl_SearchFor";
        internal static readonly string LSID_SelectionControlToolTip = "SelectionControl_ToolTip";
        internal static readonly string LSID_SelectionControlCollapse = "SelectionControl_Collapse";
        internal static readonly string LSID_SelectionControlPolymorphic = "SelectionControl_Polymorphic";
        internal static readonly string LSID_SelectionControlProperties = "SelectionControl_Properties";
        internal static readonly string LSID_SelectionControlSortOrder = "SelectionControl_SortOrder";
        internal static readonly string LSID_SortByFormError = "SortByForm_Error";
        internal static readonly string LSID_SortByFormNone = "SortByForm_None";
        internal static readonly string LSID_SortByFormSort = "SortByForm_Sort";
        internal static readonly string LSID_SortByFormLabel = "SortByForm_Label";
        internal static readonly string LSID_SortByFormLabelItems = "SortByForm_LabelItems";
        internal static readonly string LSID_SortByFormThenBy = "SortByForm_ThenBy";
        internal static readonly string LSID_SortByFormTitle = "SortByForm_Title";
        internal static readonly string LSID_SortByFormAscending = "SortByForm_Ascending";
        internal static readonly string LSID_SortByFormDescending = "SortByForm_Descending";
        internal static readonly string LSID_SummaryControlGroup = "SummaryControl_Group";
        internal static readonly string LSID_SummaryControlUngroup = "SummaryControl_Ungroup";
        internal static readonly string LSID_SummaryControlRemove = "SummaryControl_Remove";
        internal static readonly string LSID_SummaryControlEdit = "SummaryControl_Edit";
        /// <summary>
        /// The value is the bare "MoveUp", not a SummaryControl_ key, and
        /// LSID_ManageTreesDialogMoveUp below holds the same string, so both read one resource
        /// entry. Editing that entry changes the text in both places; giving one of them different
        /// text needs a new key here.
        /// </summary>
        internal static readonly string LSID_SummaryControlMoveUp = "MoveUp";
        /// <summary>
        /// Shares "MoveDown" with LSID_ManageTreesDialogMoveDown in the same way as the line above.
        /// </summary>
        internal static readonly string LSID_SummaryControlMoveDown = "MoveDown";
        internal static readonly string LSID_SummaryControlDescription = "SummaryControl_Description";
        internal static readonly string LSID_WhereControlAdd = "WhereControl_Add";
        internal static readonly string LSID_WhereControlAddToolTip = "WhereControl_AddToolTip";
        internal static readonly string LSID_WhereControlAccept = "WhereControl_Accept";
        internal static readonly string LSID_WhereControlWhere = "WhereControl_Where";
        internal static readonly string LSID_WhereControlToolTip = "WhereControl_ToolTip";
        internal static readonly string LSID_WhereControlCancel = "WhereControl_Cancel";
        internal static readonly string LSID_QueryFormPropertiesFirst = "QueryForm_PropertiesFirst";
        internal static readonly string LSID_QueryFormClassFirst = "QueryForm_ClassFirst";
        internal static readonly string LSID_QueryFormFile = "QueryForm_File";
        internal static readonly string LSID_QueryFormNew = "QueryForm_New";
        internal static readonly string LSID_QueryFormOpen = "QueryForm_Open";
        internal static readonly string LSID_QueryFormSave = "QueryForm_Save";
        internal static readonly string LSID_QueryFormSaveAs = "QueryForm_SaveAs";
        internal static readonly string LSID_QueryFormClose = "QueryForm_Close";
        internal static readonly string LSID_QueryFormTools = "QueryForm_Tools";
        internal static readonly string LSID_QueryFormOptions = "QueryForm_Options";
        internal static readonly string LSID_QueryFormToolbarMakeVisible = "QueryForm_ToolbarMakeVisible";
        internal static readonly string LSID_QueryFormHelp = "QueryForm_Help";
        internal static readonly string LSID_QueryFormTutorial = "QueryForm_Tutorial";
        internal static readonly string LSID_QueryFormSaveSearch = "QueryForm_SaveSearch";
        internal static readonly string LSID_QueryFormPrompt = "QueryForm_Prompt";
        internal static readonly string LSID_QueryFormTitle = "QueryForm_Title";
        internal static readonly string LSID_QueryFormClearSearch = "QueryForm_ClearSearch";
        internal static readonly string LSID_QueryFormSearch = "QueryForm_Search";
        /// <summary>
        /// The field name drops the QueryForm_ prefix that the value keeps, so the resource entry
        /// must be named with the full prefixed value.
        /// </summary>
        internal static readonly string LSID_DisplayOptionsHiddenTrue = "QueryForm_DisplayOptionsHiddenTrue";
        /// <summary>
        /// Five keys share the prefix QueryForm_OpenFileErrorMessage_ while their field names
        /// shorten it to QueryFormOpenError; each resource entry must carry the long prefixed form
        /// or its lookup falls back to the asterisk placeholder.
        /// </summary>
        internal static readonly string LSID_QueryFormOpenErrorInvalidFile = "QueryForm_OpenFileErrorMessage_InvalidQueryFile";
        internal static readonly string LSID_QueryFormOpenErrorInvRepository = "QueryForm_OpenFileErrorMessage_InvalidRepository";
        internal static readonly string LSID_QueryFormOpenErrorUnknownError = "QueryForm_OpenFileErrorMessage_UnknownError";
        internal static readonly string LSID_QueryFormOpenErrorNoQueryFound = "QueryForm_OpenFileErrorMessage_NoQueryFound";
        internal static readonly string LSID_QueryFormOpenPleaseCheckLogFile = "QueryForm_OpenFileErrorMessage_PleaseCheckLogFile";
        internal static readonly string LSID_RelationshipPanelWhereButton = "RelationshipPanel_WhereButton";
        internal static readonly string LSID_RelationshipPanelRelatedTo = "RelationshipPanel_RelatedTo";
        internal static readonly string LSID_ContentControlSave = "ContentControl_Save";
        internal static readonly string LSID_ContentControlUndo = "ContentControl_Undo";
        internal static readonly string LSID_CantInsertWhenNotInRepository = "CantInsertWhenNotInRepository";
        internal static readonly string LSID_FoldersOrInsertionNotSupported = "FoldersOrInsertionNotSupported";
        /// <summary>
        /// Name and key order the words differently: FileNewForm in the field, NewFileForm_ in the
        /// value.
        /// </summary>
        internal static readonly string LSID_FileNewFormSeedFileNotEntered = "NewFileForm_SeedFileNotEntered";
        internal static readonly string LSID_CustomTreeSupplierCouldNotConnectToRepository = "CustomTreeSupplier_CouldNotConnectToRepository";
        internal static readonly string LSID_CustomTreeSupplierName = "CustomTreeSupplier_Name";

        /// <summary>
        /// From here the ECBrowser, EditTreeDefinitionDialog and ManageTreesDialog groups use bare
        /// keys with no form prefix, such as "MainMenuName" or "FormText". All keys live in the one
        /// LocalizedStrings resource set, so a bare key is shared by any field holding the same
        /// string and must not be reused with a different meaning.
        /// </summary>
        internal static readonly string LSID_ECBrowserMainMenuName = "MainMenuName";
        internal static readonly string LSID_ECBrowserOptionsToolStripMenuItemName = "OptionsToolStripMenuItemName";
        internal static readonly string LSID_ECBrowserNewToolStripMenuItemName = "NewToolStripMenuItemName";
        internal static readonly string LSID_ECBrowserEditToolStripMenuItemName = "EditToolStripMenuItemName";
        internal static readonly string LSID_ECBrowserManageTreesButtonText = "ManageTreesButtonText";
        internal static readonly string LSID_ECBrowserTreeDefinitionRefreshButtonText = "TreeDefinitionRefreshButtonText";
        internal static readonly string LSID_ECBrowserText = "ECBrowserText";
        /// <summary>
        /// The Message_Type_ keys for information, error and warning here, and for question in the
        /// next group, form one family under a common prefix even though their fields sit in
        /// different groups.
        /// </summary>
        internal static readonly string LSID_ECBrowserMessageTypeInformation = "Message_Type_Information";
        internal static readonly string LSID_ECBrowserMessageTypeError = "Message_Type_Error";
        internal static readonly string LSID_ECBrowserMessageNothingToOpen = "Message_NothingToOpen";
        internal static readonly string LSID_ECBrowserMessageTypeWarning = "Message_Type_Warning";

        /// <summary>
        /// A different string from "ButtonLabel_Cancel" and "ButtonLabel_OK" above, so these are
        /// separate resource entries and the same label text can be stored twice, translated
        /// independently.
        /// </summary>
        internal static readonly string LSID_EditTreeDefinitionDialogButtonCancelText = "ButtonCancelText";
        internal static readonly string LSID_EditTreeDefinitionDialogButtonOKText = "ButtonOKText";
        internal static readonly string LSID_EditTreeDefinitionDialogTreeNameText = "TreeNameText";
        internal static readonly string LSID_EditTreeDefinitionDialogTreeNameTextBox = "TreeNameTextBox";
        internal static readonly string LSID_EditTreeDefinitionDialogBuildSearchButtonText = "BuildSearchButtonText";
        internal static readonly string LSID_EditTreeDefinitionDialogClearSearchButtonText = "ClearSearchButtonText";
        internal static readonly string LSID_EditTreeDefinitionDialogText = "EditTreeDefinitionDialogText";
        internal static readonly string LSID_EditTreeDefinitionDialogClearSearchQuestion = "Message_ClearSearchQuestion";
        internal static readonly string LSID_EditTreeDefinitionDialogMessageTypeQuestion = "Message_Type_Question";

        internal static readonly string LSID_ManageTreesDialogCreateNewTree = "CreateNewTree";
        internal static readonly string LSID_ManageTreesDialogCreateNewTreeToolTip = "CreateNewTreeToolTip";
        internal static readonly string LSID_ManageTreesDialogEditConnectionHeaderText = "EditConnectionHeaderText";
        internal static readonly string LSID_ManageTreesDialogEditConnectionButtonText = "EditConnectionButtonText";
        internal static readonly string LSID_ManageTreesDialogDeleteTree = "DeleteTree";
        internal static readonly string LSID_ManageTreesDialogDeleteTreeWarningMessage = "DeleteTreeWarningMessage";
        internal static readonly string LSID_ManageTreesDialogDeleteTreeWarningMessageCaption = "DeleteTreeWarningMessageCaption";
        /// <summary>
        /// Same value as LSID_SummaryControlMoveUp, so both read one entry; only the tooltip on the
        /// next line has a key of its own.
        /// </summary>
        internal static readonly string LSID_ManageTreesDialogMoveUp = "MoveUp";
        internal static readonly string LSID_ManageTreesDialogMoveUpToolTip = "MoveUpToolTip";
        /// <summary>
        /// Shares "MoveDown" with LSID_SummaryControlMoveDown; the tooltip after it is again a
        /// separate key.
        /// </summary>
        internal static readonly string LSID_ManageTreesDialogMoveDown = "MoveDown";
        internal static readonly string LSID_ManageTreesDialogMoveDownToolTip = "MoveDownToolTip";
        internal static readonly string LSID_ManageTreesDialogHeaderTreeName = "HeaderTreeName";
        internal static readonly string LSID_ManageTreesDialogApplyButtonText = "ApplyButtonText";
        internal static readonly string LSID_ManageTreesDialogCloseButtonText = "CloseButtonText";
        internal static readonly string LSID_ManageTreesDialogFormText = "FormText";
        internal static readonly string LSID_ManageTreesInvalidConnectionProviderCount = "InvalidConnectionProviderCount";
        /// <summary>
        /// The field name says DefaultSaveTree while the value says
        /// DefaultTreeDefinitionRepository; the lookup uses the value only, as does the tooltip key
        /// on the next line.
        /// </summary>
        internal static readonly string LSID_ManageTreesDefaultSaveTreeName = "DefaultTreeDefinitionRepositoryName";
        internal static readonly string LSID_ManageTreesDefaultSaveTreeToolTip = "DefaultTreeDefinitionRepositoryToolTip";
        internal static readonly string LSID_ManageTreesDialogDisplayCheckBoxTip = "DisplayCheckBoxTip";
        internal static readonly string LSID_ManageTreesDialogDefaultTreeNameSuffix = "DefaultTreeNameSuffix";
        internal static readonly string LSID_ManageTreesDialogOnCloseMessage = "OnCloseMessage";
        internal static readonly string LSID_ManageTreesDialogOnCloseMessageCaption = "OnCloseMessageCaption";
        internal static readonly string LSID_ManageTreesDialogNoTreeSelectedLabelText = "NoTreeSelectedLabelText";
        internal static readonly string LSID_ManageTreesDialogRepositoryLocationText = "RepositoryLocationText";
        internal static readonly string LSID_ManageTreesDialogRepositoryTypeText = "RepositoryTypeText";

        /// <summary>
        /// Kept apart from the OptionsForm_ keys above; the placement changes nothing because each
        /// field is read by name and set independently of the others.
        /// </summary>
        internal static readonly string LSID_OptionsFormShowClassesWithInstances = "OptionsForm_ShowClassesWithInstances";

        internal static readonly string LSID_OptionsFormShowHiddenComponentTypes = "OptionsForm_ShowHiddenComponentTypes";
        internal static readonly string LSID_NavigationControlMoreNode = "MoreNode";
        internal static readonly string LSID_NavigationControlProcessingNode = "Processing";
        internal static readonly string LSID_NavigationControlSelectedNodesErrorSingleSelect = "NavigationControl_SelectedNodesError_SingleSelect";
        /// <summary>
        /// The field name reads AllowMultiSelectSingleSelect while the value has
        /// AllowMultiSelectError_SingleSelect; the value is what has to exist in the resources.
        /// </summary>
        internal static readonly string LSID_NavigationControlAllowMultiSelectSingleSelect = "NavigationControl_AllowMultiSelectError_SingleSelect";
        internal static readonly string LSID_ContentModelControllerPropertiesFormText = "ContentModelController_PropertiesFormText";
        internal static readonly string LSID_FolderBrowserFormChooseFolder = "FolderBrowserForm_ChooseFolder";
        internal static readonly string LSID_FolderBrowserFormFolderLabel = "FolderBrowserForm_FolderLabel";
        internal static readonly string LSID_FolderBrowserFormNewFolderButton = "FolderBrowserForm_NewFolderButton";
        internal static readonly string LSID_FolderBrowserFormCancelButton = "FolderBrowserForm_CancelButton";
        internal static readonly string LSID_FolderBrowserFormOkButton = "FolderBrowserForm_OkButton";
        internal static readonly string LSID_FolderBrowserFormFormText = "FolderBrowserForm_FormText";
        internal static readonly string LSID_TreeDefinitionRepositoryConnectionFailed = "TreeDefinitionRepositoryConnectionFailed";
        internal static readonly string LSID_TreeDefinitionLoadingFailed = "TreeDefinitionLoadingFailed";
        internal static readonly string LSID_NewSearchFailed = "NewSearchFailed";
        internal static readonly string LSID_FailedToDisplayTree = "FailedToDisplayTree";
        /// <summary>
        /// These two break the LSID_ naming used everywhere else in the class; like the rest, their
        /// values are fixed strings, so changing either changes the exact name every reader of the
        /// field receives.
        /// </summary>
        internal static readonly string ECB_TREES_SETTINGS_KEYWORD = "ecbTreesSettings";
        internal static readonly string ECB_SETTINGS_FILENAME = "ecbSettings";

        /// <summary>
        /// Message and title for the same query exception are split into two keys, as with the
        /// error-box title at the top, so either can be changed without touching the other.
        /// </summary>
        internal static readonly string LSID_ContentModelAdapterQueryExceptionMessage = "ContentModelAdapter_QueryExceptionMessage";
        internal static readonly string LSID_ContentModelAdapterQueryExceptionTitle = "ContentModelAdapter_QueryExceptionTitle";
        internal static readonly string LSID_SelectionControlEnterNameOrSelect = "SelectionControl_EnterNameOrSelect";
        internal static readonly string LSID_CustomPropertyPanelClickButtonToAdd = "CustomPropertyPanel_ClickButtonToAdd";
        internal static readonly string LSID_SelectRepositoryConnectionFormOpenAConnection = "SelectRepositoryConnectionForm_OpenAConnection";
        internal static readonly string LSID_FindReplaceFormAnySingleCharacter = "FindReplaceForm_AnySingleCharacter";
        internal static readonly string LSID_FindReplaceFormCompleteCharacterList = "FindReplaceForm_CompleteCharacterList";
        internal static readonly string LSID_FindReplaceFormFind = "FindReplaceForm_Find";
        internal static readonly string LSID_FindReplaceFormFindNext = "FindReplaceForm_FindNext";
        internal static readonly string LSID_FindReplaceFormFindOptions = "FindReplaceForm_FindOptions";
        internal static readonly string LSID_FindReplaceFormFindWhat = "FindReplaceForm_FindWhat";
        internal static readonly string LSID_FindReplaceFormMatchCase = "FindReplaceForm_MatchCase";
        internal static readonly string LSID_FindReplaceFormMatchEntireCellContents = "FindReplaceForm_MatchEntireCellContents";
        internal static readonly string LSID_FindReplaceFormReplace = "FindReplaceForm_Replace";
        internal static readonly string LSID_FindReplaceFormReplaceAll = "FindReplaceForm_ReplaceAll";
        internal static readonly string LSID_FindReplaceFormReplaceWith = "FindReplaceForm_ReplaceWith";
        internal static readonly string LSID_FindReplaceFormSearchSelectedCells = "FindReplaceForm_SearchSelectedCells";
        internal static readonly string LSID_FindReplaceFormZeroOrMoreCharacter = "FindReplaceForm_ZeroOrMoreCharacter";
        internal static readonly string LSID_PagingControlOfZero = "PagingControl_OfZero";
        internal static readonly string LSID_PagingControlZero = "PagingControl_Zero";
        /// <summary>
        /// B, KB and MB are three separate keys, so each unit's text is localized and looked up
        /// independently of the other two.
        /// </summary>
        internal static readonly string LSID_TransferProgressControlB = "TransferProgressControl_B";
        internal static readonly string LSID_TransferProgressControlKB = "TransferProgressControl_KB";
        internal static readonly string LSID_TransferProgressControlMB = "TransferProgressControl_MB";
        /// <summary>
        /// True and False here are keys, not bool values; the text shown for each comes entirely
        /// from the matching resource entry.
        /// </summary>
        internal static readonly string LSID_TypeConvertersTrue = "TypeConverters_True";
        internal static readonly string LSID_TypeConvertersFalse = "TypeConverters_False";
        /// <summary>
        /// Every key is a plain string, so nothing at build time checks that a matching resource
        /// entry exists. A key added here without one surfaces only at run time, as the "*** key
        /// ***" text Resources.GetString returns for a missing entry.
        /// </summary>
        internal static readonly string LSID_OnAddCriterionARelationshipMustBeSelected = "OnAddCriterion_ARelationshipMustBeSelected";
        }
    }
