// Stands in for the members of the CAD host's WPF ribbon API (ribbon manager, helpers, definitions, view models,
// commands) that the ribbon add-in (013) calls: plain properties, collections and events; no rendering, no host.
// The host's builders and look-ups answer nothing (null, false, an empty list); where the callers do not fix a
// member's type it is dynamic, and arguments the host only receives are taken as object. Members whose shape the
// callers fix, and those with behaviour, are in RibbonTypedMembers.cs and RibbonBaseTypes.cs.

using System;
using System.Collections.Generic;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.Internal.MstnPlatformNET
    {
    public partial class StartScreenCore
        {
        public static dynamic GetCore () { return default (dynamic); }
        }
    public static partial class UMDialogManager
        {
        public static void SendUISyncMessage (object a0) { }
        public static dynamic IsRibbonModal () { return default (dynamic); }
        public static void SendImmediateUISyncMessage (object a0) { }
        }
    public static partial class WpfMainWindow
        {
        public static void GetRadRibbonWindow (object a0) { }
        public static dynamic GetMainWindow (object a0) { return default (dynamic); }
        }
    }

namespace Bentley.MstnPlatformNET.Commands
    {
    public partial interface IMstnCommand
        {
        string Label { get; set; }
        string CommandId { get; }
        string Owner { get; }
        string IconName { get; set; }
        string Description { get; set; }
        IconSpecification IconSpec { get; set; }
        }
    public static partial class MstnNamedCmdCache
        {
        public static dynamic GetNamedCommands (object a0) { return default (dynamic); }
        }
    public partial class NamedMstnCommand
        {
        public dynamic CmdParameters { get; set; }
        }
    public partial class UserKeyinCommand
        {
        public string UISyncEvents { get; set; }
        public string EnableExpression { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.GUI
    {
    public static partial class GuiInteropHelper
        {
        public static void NotifyRibbonBackstageOpening () { }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon
    {
    public partial class ButtonSizeOverrideEntry
        {
        public string GroupName { get; set; }
        public bool IsTaskPath { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize Size { get; set; }
        }
    public partial interface IComponentPropertiesProvider
        {
        bool SavePropertiesAsApplicationData ();
        void AddPropertiesToCollection (System.ComponentModel.PropertyDescriptorCollection propertyCollection);
        }
    public partial interface IRibbonActionProvider
        {
        void CloseBackstage ();
        }
    public partial interface IRibbonButton
        {
        string AccessText { get; set; }
        string PopupAccessText { get; set; }
        RibbonButtonSize? Size { get; set; }
        }
    public partial interface IRibbonGroup
        {
        string AccessText { get; }
        bool IsRemovedItem { get; }
        }
    public partial interface IRibbonTab
        {
        string AccessText { get; }
        }
    public partial interface ISupportUniqueOccurrence
        {
        global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; }
        }
    public partial interface ISupportsApplicationParams
        {
        global::Bentley.MstnPlatformNET.Ribbon.Models.ApplicationParameters ApplicationParams { get; set; }
        }
    public partial interface ISupportsCommand
        {
        global::Bentley.MstnPlatformNET.Ribbon.Models.IconSpecification IconSpec { get; }
        }
    public partial interface ISupportsComponentPropertiesProvider
        {
        IComponentPropertiesProvider GetComponentPropertiesProvider (IRibbonItem item, bool isReadOnly);
        }
    public partial interface ISupportsDropDownContainer
        {
        global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IDropDownContainer DropDownContainer { get; }
        }
    public partial interface ISupportsExtendedData
        {
        bool TryGetExtendedData<T0> (out T0 a0, object a1);
        void AddExtendedData (object a0, object a1);
        }
    public partial interface ISupportsGroupParams
        {
        dynamic AlwaysShowCollapsed { get; }
        }
    public partial interface ISupportsHidingViaUserPrefs
        {
        global::Bentley.MstnPlatformNET.Ribbon.ISupportUniqueOccurrence ParentOccurence { get; }
        System.Windows.Visibility Visibility { get; set; }
        global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; }
        global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; }
        string UniqueOccurrenceName { get; }
        }
    public partial interface ISupportsMargin
        {
        System.Windows.Thickness? Margin { get; set; }
        }
    public partial interface ISupportsMstnRelayCommand
        {
        global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; }
        }
    public partial interface ISupportsOverrideLabel
        {
        string OverrideLabel { get; }
        }
    public partial interface ISupportsParentControl
        {
        dynamic ParentControl { get; set; }
        }
    public partial interface ISupportsReferenceMatchProcessing
        {
        global::Bentley.MstnPlatformNET.Ribbon.Models.ReferenceMatchProcessingType MatchProcessing { get; set; }
        }
    public partial interface ISupportsRemoveByReference
        {
        bool IsRemovedItem { get; }
        }
    public partial interface ISupportsSeparatorBefore
        {
        dynamic AddSeparatorBefore { get; }
        }
    public partial interface ISupportsSpecifiedSize
        {
        dynamic SpecifiedSize { get; }
        }
    public partial interface ISupportsSyncItemEvents
        {
        global::Bentley.MstnPlatformNET.UISyncInterestList SyncInterestList { get; set; }
        }
    public partial interface ISupportsToolTipTitle
        {
        dynamic UpdateToolTipTitle (object a0);
        }
    public partial interface ISupportsWidthSpecification
        {
        int? Width { get; set; }
        }
    public static partial class ImageHelper
        {
        public static dynamic GetIconImageSource (object a0, object a1, object a2) { return default (dynamic); }
        public static dynamic GetIconImageSource (object a0, object a1) { return default (dynamic); }
        public static dynamic GetIconImageSource (object a0) { return default (dynamic); }
        public static global::Bentley.MstnPlatformNET.Ribbon.IconSize SmallSizeForMode { get; set; }
        public static dynamic GetImageByIconID (object a0) { return default (dynamic); }
        public static bool UseMediumSizeForMode { get; set; }
        public static dynamic SmallIconSize { get; set; }
        public static dynamic GetImageSize (object a0) { return default (dynamic); }
        public static dynamic GetImageFromImageSource (object a0) { return default (dynamic); }
        public static dynamic GetBlankMenuImage (object a0) { return default (dynamic); }
        }
    public partial class PinnedGroupEntry
        {
        public string Name { get; set; }
        public string Workflow { get; set; }
        public bool NameIsTaskPath { get; set; }
        }
    public static partial class RibbonComponentHelper
        {
        public static void SetRadRibbonDropDownButtonPropertiesFromVM (object a0, object a1) { }
        public static void SetRadDropDownButtonPropertiesFromVM (object a0, object a1) { }
        public static void SetRadRibbonGroupPropertiesFromVM (object a0, object a1) { }
        public static dynamic CreatePosMappingContextMenuFromMenuItemCollection (object a0) { return default (dynamic); }
        public static System.Windows.Controls.ContextMenu CreatePosMappingContextMenuFromItemCollection (object a0) { return default (System.Windows.Controls.ContextMenu); }
        public static global::Bentley.DgnPlatformNET.StatusInt SetupHideShowMenuItemForTabs (object a0, object a1) { return default (global::Bentley.DgnPlatformNET.StatusInt); }
        public static void SetIsEnabledBinding (object a0, object a1) { }
        public static void LoadHideShowContextMenuItemsForIRibbonItems (object a0, object a1) { }
        public static void SetupStandardToolTip (object a0, object a1) { }
        public static void AddCustomizeRibbonContextMenuEntry (object a0) { }
        public static void SetPanelPropertiesFromVM (object a0, object a1) { }
        public static void SetRadRibbonRadioButtonPropertiesFromVM (object a0, object a1) { }
        public static void SetRadRibbonToggleButtonPropertiesFromVM (object a0, object a1) { }
        public static void SetRadRibbonButtonPropertiesFromVM (object a0, object a1) { }
        public static dynamic CreateRadContextMenuFromCollection (object a0, object a1) { return default (dynamic); }
        public static dynamic CreateRadContextMenuFromCollection (object a0, object a1, object a2) { return default (dynamic); }
        public static Telerik.Windows.Controls.Separator CreatePanelSeparator (object itemVm) { return new Telerik.Windows.Controls.Separator (); }
        public static global::Bentley.DgnPlatformNET.StatusInt SetRibbonGroupShowHideContextMenu (object a0) { return default (global::Bentley.DgnPlatformNET.StatusInt); }
        public static void SetRadRibbonSplitButtonPropertiesFromVM (object a0, object a1) { }
        public static void SetKeyTipServiceAccessText (object a0, object a1) { }
        public static void RibbonItemToolTipOpening (object sender, EventArgs e) { }
        }
    public partial class RibbonForMainWindow
        {
        public bool RibbonFieldHasFocus { get; set; }
        }
    public partial class RibbonManager
        {
        public void ReloadRibbon (object a0) { }
        public void CloseAllContextualTabs () { }
        public dynamic MainWindow { get; set; }
        public void ResetQATKeyTips () { }
        public dynamic ProcessBackstageRibbonCommand { get; set; }
        public void EnsureGroupContainingSearchItemIsVisible (object a0) { }
        public void RibbonDropDownOpened (object sender, EventArgs e) { }
        public void RibbonDropDownClosed (object sender, EventArgs e) { }
        public void CloseRibbonGroupPopup () { }
        public Telerik.Windows.Controls.RadRibbonTab CreateApplicationProvidedTab (IRibbonItemViewModel itemVm) { return null; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonForMainWindow RibbonViewHelper { get; set; }
        public bool LoadingRibbon { get; set; }
        public void RibbonComboBoxOpened (object sender, EventArgs e) { }
        public void RibbonComboBoxClosed (object sender, EventArgs e) { }
        public Telerik.Windows.Controls.RadRibbonBackstageItem CreateApplicationProvidedBackstageItem (IRibbonItemViewModel itemVm) { return null; }
        public void ClosePopups () { }
        public dynamic RibbonGroupPopupManager { get; set; }
        public object CreateApplicationProvidedGroupPanel (IRibbonItemViewModel itemVm) { return null; }
        public Telerik.Windows.Controls.RadRibbonRadioButton CreateApplicationProvidedRadioButton (IRibbonItemViewModel itemVm) { return null; }
        public Telerik.Windows.Controls.RadRibbonToggleButton CreateApplicationProvidedToggleButton (IRibbonItemViewModel itemVm) { return null; }
        public Telerik.Windows.Controls.RadRibbonButton CreateApplicationProvidedButton (IRibbonItemViewModel itemVm) { return null; }
        public global::Telerik.Windows.Controls.RadDropDownButton CreateApplicationProvidedDropDownButton (object a0) { return default (global::Telerik.Windows.Controls.RadDropDownButton); }
        public Telerik.Windows.Controls.RadComboBox CreateApplicationProvidedComboBox (IRibbonItemViewModel itemVm) { return null; }
        public dynamic DefaultRibbonHeight { get; set; }
        public dynamic MediumRibbonHeight { get; set; }
        public dynamic TouchRibbonHeight { get; set; }
        public Telerik.Windows.Controls.RadRibbonGroup CreateApplicationProvidedGroup (IRibbonItemViewModel itemVm) { return null; }
        public Telerik.Windows.Controls.RadRibbonGallery CreateApplicationProvidedGallery (IRibbonItemViewModel itemVm) { return null; }
        public void RibbonGalleryIsOpenChanged (object sender, EventArgs e) { }
        public Telerik.Windows.Controls.RadButtonGroup CreateApplicationProvidedButtonGroup (IRibbonItemViewModel itemVm) { return null; }
        public global::Telerik.Windows.Controls.RadRibbonSplitButton CreateApplicationProvidedSplitButton (object a0) { return default (global::Telerik.Windows.Controls.RadRibbonSplitButton); }
        public dynamic ProcessRibbonCommand { get; set; }
        }
    public static partial class RibbonSearchHelper
        {
        public static List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonSearchGroup> Groups { get; set; }
        public static void AddSearchItem (object a0, object a1, object a2, object a3) { }
        public static dynamic FilteredGroups { get; set; }
        public static void RefreshAvailableSearchItems () { }
        }
    public partial class RibbonState
        {
        public void Save () { }
        public bool Dirty { get; set; }
        public static global::Bentley.ECObjects.Schema.ECSchema Schema { get; set; }
        public dynamic GetOrCreateInstanceByClassName (object a0) { return default (dynamic); }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.KeyTips
    {
    public partial class PopupKeyTipService
        {
        public static void SetAccessKeyTipText (object a0, object a1) { }
        public static global::Bentley.MstnPlatformNET.Ribbon.KeyTips.BentleyKeyTipKeyboardHelper KeyboardHelper { get; set; }
        }
    public partial class PositionMappingHintService
        {
        public void ShowAidsForTab (object a0) { }
        public void ClearSession () { }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    public partial class ApplicationParameters
        {
        public void AddNameValuePair (object a0, object a1) { }
        public bool TryGetValue<T1> (object a0, out T1 a1) { a1 = default (T1); return default (bool); }
        public dynamic Clone () { return default (dynamic); }
        }
    public partial class DgnFileRibbonItemOwner
        {
        public static global::Bentley.MstnPlatformNET.Ribbon.Models.DgnFileRibbonItemOwner Create (object a0) { return default (global::Bentley.MstnPlatformNET.Ribbon.Models.DgnFileRibbonItemOwner); }
        }
    public partial interface IDropDownContainerDefinition
        {
        RibbonDropDownContainerType ContainerType { get; }
        }
    public partial interface IMenuItemDefinition
        {
        bool IsSubMenu { get; }
        bool IsSeparator { get; }
        }
    public partial interface IRibbonItem
        {
        IRibbonItemOwner Owner { get; }
        void GatherDefinitionToExportToXml (Dictionary<RibbonItemType, List<IRibbonItem>> definitionsToWrite);
        double SortPriority { get; set; }
        double Priority { get; }
        IRibbonItem BaselineItem { get; }
        ApplicationParameters ApplicationParams { get; }
        }
    public partial interface IRibbonItemDefinition
        {
        string ECClassName { get; }
        bool IsApplicationGenerated { get; }
        CustomizationProcessingFlags CustomizationFlags { get; set; }
        object Clone ();
        }
    public partial interface IRibbonItemOwner
        {
        string Name { get; }
        bool IsReadOnly { get; }
        bool IsPersonalDgnlib { get; }
        string FullFileName { get; }
        string Label { get; }
        }
    public partial interface ISupportsButtonSizeParams
        {
        RibbonButtonSize? Size { get; set; }
        global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToMedium { get; set; }
        global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToSmall { get; set; }
        }
    public partial interface ISupportsDropDownContainerDefinition
        {
        IDropDownContainerDefinition DropDownContainer { get; set; }
        }
    public partial interface ISupportsRibbonItemOwner
        {
        global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItemOwner Owner { get; set; }
        }
    public partial class IconSpecification
        {
        public System.Windows.Media.ImageSource SmallImage { get; set; }
        public string IconName { get; set; }
        }
    public partial class ItemVisibilitySpec
        {
        public List<string> ShowHideExpressions { get; set; }
        public dynamic FeatureAspectIds { get; set; }
        public bool IsAllowed () { return default (bool); }
        public bool InHiddenToolRsc { get; set; }
        }
    public partial class QuickAccessCollectionDefinition
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> Items { get; set; }
        public void SaveDefinition (object a0) { }
        public void RemoveDefinition (object a0) { }
        }
    public partial class RibbonButtonDefinition
        {
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; set; }
        }
    public partial class RibbonButtonGroupDefinition
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.IRibbonButton> Items { get; set; }
        }
    public partial class RibbonButtonGroupReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonButtonReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonComboBoxReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonComponentProperty
        {
        public double SortPriority { get; set; }
        }
    public partial class RibbonDropDownButtonDefinition
        {
        public global::Bentley.MstnPlatformNET.Ribbon.Models.IconSpecification IconSpec { get; set; }
        }
    public partial class RibbonDropDownButtonReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonDropDownPanelDefinition
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> Items { get; set; }
        }
    public partial class RibbonGalleryReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonGroupDefinition
        {
        public global::Bentley.MstnPlatformNET.Ribbon.Models.IconSpecification IconSpec { get; set; }
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public string TipTitle { get; set; }
        public string TipDescription { get; set; }
        public string AccessText { get; set; }
        public dynamic AlwaysShowCollapsed { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> Items { get; set; }
        public string BaseGroup { get; set; }
        public void CopyProperties (object a0, object a1) { }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ResizePanelType PanelType { get; set; }
        public global::Bentley.DgnPlatformNET.StatusInt RemoveDefinition (object a0) { return default (global::Bentley.DgnPlatformNET.StatusInt); }
        public bool SaveDefinition (object a0) { return default (bool); }
        }
    public partial class RibbonGroupPanelDefinition
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> Items { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonGroupPanelType PanelType { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.HorizontalAlignmentType? HorizontalAlignment { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.VerticalAlignmentType? VerticalAlignment { get; set; }
        public bool SaveDefinition (object a0) { return default (bool); }
        }
    public partial class RibbonGroupPanelReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonGroupReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        public string OverrideLabel { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ReferenceMatchProcessingType MatchProcessing { get; set; }
        }
    public static partial class RibbonHelper
        {
        public static void WriteRibbonDefinitionsToXML (object a0, object a1) { }
        public static ICollection<global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonGroupDefinition> CreateRibbonGroupDefinitionsFromXDataTreeNode (object a0, object a1, object a2) { return default (ICollection<global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonGroupDefinition>); }
        public static global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonGroupDefinition CreateTaskContainerGroupDefinition (object a0, object a1, object a2, object a3) { return default (global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonGroupDefinition); }
        public static ICollection<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> CreateRibbonItemsFromXDataTreeNode (object a0, object a1, object a2, object a3) { return default (ICollection<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem>); }
        public static global::Bentley.MstnPlatformNET.Ribbon.Models.IMenuItemDefinition CreateMenuItemFromXDataTreeNode (object a0, object a1) { return default (global::Bentley.MstnPlatformNET.Ribbon.Models.IMenuItemDefinition); }
        public static bool GetResourceBasedIconData<T1, T2, T3> (object a0, ref T1 a1, ref T2 a2, ref T3 a3) { return default (bool); }
        public static bool IsNotAllowed (object a0) { return default (bool); }
        public static bool IsMenuItemNotAllowed (object a0) { return default (bool); }
        public static global::Bentley.DgnPlatformNET.StatusInt GetLabelAndImageForItem<T0, T1, T2> (out T0 a0, out T1 a1, out T2 a2, object a3, object a4) { a0 = default (T0); a1 = default (T1); a2 = default (T2); return default (global::Bentley.DgnPlatformNET.StatusInt); }
        public static void ExportRibbonDefinitionsToXML (object a0, object a1) { }
        public static global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonTabDefinition GetTabDefinitionFromIRibbonTab (object a0, object a1) { return default (global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonTabDefinition); }
        }
    public partial class RibbonItem
        {
        public bool SaveDefinition (object a0) { return default (bool); }
        public void RemoveDefinition (object a0) { }
        }
    public partial class RibbonMenuItemCollectionDefinition
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IMenuItemDefinition> Items { get; set; }
        }
    public partial class RibbonMenuItemDefinition
        {
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public bool ShowCmdIcon { get; set; }
        public string Description { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; set; }
        public global::Bentley.MstnPlatformNET.UISyncInterestList SyncInterestList { get; set; }
        }
    public partial class RibbonRadioButtonReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonSplitButtonReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class RibbonSubMenuItemDefinition
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IMenuItemDefinition> Items { get; set; }
        }
    public partial class RibbonTabCollectionDefinition
        {
        public void RemoveDefinition (object a0) { }
        public void SaveDefinition (object a0) { }
        }
    public partial class RibbonTabDefinition
        {
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IRibbonItem> Groups { get; set; }
        public string BaseTab { get; set; }
        public void SaveDefinition (object a0) { }
        public void CopyProperties (object a0, object a1) { }
        public string AccessText { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ApplicationParameters ApplicationParams { get; set; }
        }
    public partial class RibbonTabReference
        {
        public double SortPriority { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ReferenceMatchProcessingType MatchProcessing { get; set; }
        }
    public partial class RibbonToggleButtonReference
        {
        public void CopyProperties (object a0, object a1) { }
        public double SortPriority { get; set; }
        }
    public partial class WorkflowDefinition
        {
        public dynamic Clone () { return default (dynamic); }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.DefinitionMatchProcessingType MatchProcessing { get; set; }
        public void SaveDefinition (object a0) { }
        public void RemoveDefinition (object a0) { }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public partial class BackstageButtonListViewModel
        {
        public bool GroupButtons { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Buttons { get; set; }
        }
    public partial class BackstageButtonViewModel
        {
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        }
    public partial class BackstageCommandItemViewModel
        {
        public string Label { get; set; }
        public dynamic CloseOnClick { get; set; }
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        }
    public partial class BackstageGroupItemViewModel
        {
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public string Label { get; set; }
        }
    public partial class BackstageGroupListViewModel
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Groups { get; set; }
        public dynamic CollectionViewSource { get; set; }
        public dynamic SelectedIndex { get; set; }
        }
    public partial class BackstageItemCollectionViewModel
        {
        public static dynamic CreateFromDefinition (object a0, object a1, object a2) { return default (dynamic); }
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Items { get; set; }
        }
    public partial class BackstageItemContent
        {
        public global::Bentley.MstnPlatformNET.Ribbon.Models.BackstageContentType ContentType { get; set; }
        }
    public partial class BackstageItemViewModel
        {
        public bool IsDefault { get; set; }
        public string Label { get; set; }
        public string AccessText { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.ViewModels.BackstageItemContent Content { get; set; }
        public string EnableExpression { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; set; }
        public string Description { get; set; }
        }
    public partial class ContextualTabSetViewModel
        {
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonTabViewModel> Tabs { get; set; }
        public string Label { get; set; }
        public dynamic SelectFirstTabOnActivation { get; set; }
        public dynamic ItemColor { get; set; }
        public static dynamic CreateFromDefinition (object a0, object a1, object a2) { return default (dynamic); }
        }
    public partial class FileViewModel
        {
        public dynamic FileInfo { get; set; }
        public dynamic LastActiveModel { get; set; }
        public dynamic LastActiveModelId { get; set; }
        }
    public partial class HiddenToolsList
        {
        public void Load () { }
        public bool IsInList<T0> (ref T0 a0, object a1, object a2, object a3) { return default (bool); }
        public void RemoveFromList (object a0) { }
        public void Update () { }
        }
    public partial interface IDropDownContainer
        {
        RibbonDropDownContainerType ContainerType { get; }
        }
    public partial interface IGroupSupportsPositionMapping
        {
        int PositionMappingScanCode { get; }
        }
    public partial interface IRibbonItemViewModel
        {
        string UniqueOccurrenceName { get; }
        bool IsApplicationGenerated { get; }
        global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; }
        global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; }
        }
    public partial interface ISupportsRibbonItems
        {
        List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Items { get; }
        }
    public partial class QuickAccessToolbarViewModel
        {
        public static dynamic LoadItemDefsFromBase (object a0, object a1) { return default (dynamic); }
        public static dynamic CreateFromDefinition (object a0, object a1, object a2) { return default (dynamic); }
        public dynamic WorkflowPickerWidth { get; set; }
        public string WorkFlowPickerAccessText { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Items { get; set; }
        }
    public partial class RibbonButtonViewModel
        {
        public global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToMedium { get; set; }
        public global::Bentley.MstnPlatformNET.GUI.CollapseThreshold CollapseToSmall { get; set; }
        }
    public partial class RibbonDropDownButtonViewModel
        {
        public string AccessText { get; set; }
        public string PopupAccessText { get; set; }
        public string UniqueOccurrenceName { get; set; }
        public void AddExtendedData (object a0, object a1) { }
        }
    public partial class RibbonDropDownPanelViewModel
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Items { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonDropDownPanelType PanelType { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.VerticalAlignmentType VerticalAlignment { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.HorizontalAlignmentType HorizontalAlignment { get; set; }
        public System.Windows.Thickness Margin { get; set; }
        }
    public partial class RibbonElementClassViewModel
        {
        public static dynamic CreateFromDefinition (object a0) { return default (dynamic); }
        }
    public partial class RibbonGroupPanelViewModel
        {
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonGroupPanelType PanelType { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.VerticalAlignmentType? VerticalAlignment { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.HorizontalAlignmentType? HorizontalAlignment { get; set; }
        public System.Windows.Thickness? Margin { get; set; }
        public IList<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Items { get; set; }
        public bool IsApplicationGenerated { get; set; }
        }
    public partial class RibbonGroupViewModel
        {
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ApplicationParameters ApplicationParams { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; set; }
        public string UniqueOccurrenceName { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> Items { get; set; }
        public static dynamic GetVisibleCmdButtonByIndex<T1> (object a0, ref T1 a1, object a2) { return default (dynamic); }
        public static dynamic GetVisibleCmdButtonByString (object a0, object a1) { return default (dynamic); }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.RibbonGroupPinStatus CurrentPinStatus { get; set; }
        public dynamic PopupDisplayRowCount { get; set; }
        public bool IsApplicationGenerated { get; set; }
        public bool TryGetExtendedData<T0> (out T0 a0, object a1) { a0 = default (T0); return default (bool); }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize CurrentSizeOverride { get; set; }
        public dynamic PositionMappingChar { get; set; }
        public void AddExtendedData (object a0, object a1) { }
        }
    public partial class RibbonItemViewModel
        {
        public static global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel GetFirstVisibleCommandItemFromItemList (object a0) { return default (global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel); }
        }
    public partial class RibbonLineStylesViewModel
        {
        public static dynamic CreateFromDefinition (object a0) { return default (dynamic); }
        }
    public partial class RibbonLineWeightsViewModel
        {
        public static dynamic CreateFromDefinition (object a0) { return default (dynamic); }
        }
    public partial class RibbonMenuItemCollectionViewModel
        {
        public List<global::Bentley.MstnPlatformNET.Ribbon.Models.IMenuItem> Items { get; set; }
        }
    public partial class RibbonSearchGroup
        {
        public System.Collections.ObjectModel.ObservableCollection<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonSearchItem> DuplicateItems { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonSearchCategory Category { get; set; }
        public dynamic ResultCount { get; set; }
        public dynamic MaxRows { get; set; }
        }
    public partial class RibbonSearchItem
        {
        public string Label { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonSearchCategory ItemCategory { get; set; }
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public string Path { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.ISupportsHidingViaUserPrefs HideItemVm { get; set; }
        public string Description { get; set; }
        public List<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonSearchItem> Items { get; set; }
        public void AddSearchItem (object a0) { }
        }
    public partial class RibbonSplitButtonViewModel
        {
        public string AccessText { get; set; }
        public string PopupAccessText { get; set; }
        public bool UpdateCommandToSelected { get; set; }
        public void AddExtendedData (object a0, object a1) { }
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IDropDownContainer DropDownContainer { get; set; }
        }
    public partial class RibbonTabViewModel
        {
        public void AddExtendedData (object a0, object a1) { }
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ApplicationParameters ApplicationParams { get; set; }
        public bool TryGetExtendedData<T0> (out T0 a0, object a1) { a0 = default (T0); return default (bool); }
        public string AccessText { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.ISupportUniqueOccurrence ParentOccurence { get; set; }
        public IList<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> PinnedGroups { get; set; }
        public string UniqueOccurrenceLabel { get; set; }
        public bool IsApplicationGenerated { get; set; }
        public bool ContainsAllowableItems () { return default (bool); }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; set; }
        public string UniqueOccurrenceName { get; set; }
        }
    public partial class RibbonToggleButtonViewModel
        {
        public bool HideLabel { get; set; }
        }
    public partial class RibbonTransparencyViewModel
        {
        public static dynamic CreateFromDefinition (object a0) { return default (dynamic); }
        }
    public static partial class RibbonViewModelElementProperties
        {
        public static bool UseStandardToolTip { get; set; }
        }
    public partial class RibbonViewModelExporter
        {
        public static dynamic Create (object a0, object a1, object a2) { return default (dynamic); }
        }
    public static partial class RibbonViewModelHelper
        {
        public static void GenerateColorIndexList<T0> (ref T0 a0, object a1) { }
        public static void GenerateColorBookList<T0> (ref T0 a0, object a1, object a2) { }
        public static dynamic GetIconIdByLineStyle (object a0) { return default (dynamic); }
        public static void PopulateLineStyles<T0, T1> (ref T0 a0, ref T1 a1, object a2, object a3) { }
        public static dynamic GetLineWeightImageByWeight (object a0) { return default (dynamic); }
        public static void PopulateLineWeights<T0> (ref T0 a0, object a1, object a2) { }
        public static void CopyPropertiesFromDefinition (object a0, object a1) { }
        public static bool GetApplicationRefCmdData<T1, T2, T3, T4, T5, T6, T7> (object a0, ref T1 a1, ref T2 a2, ref T3 a3, ref T4 a4, ref T5 a5, ref T6 a6, ref T7 a7, object a8) { return default (bool); }
        public static global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand CreateCommandFromXDataTreeNode (object a0) { return default (global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand); }
        public static global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec CreateItemVisibilitySpec (object a0, object a1) { return default (global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec); }
        public static void RegisterForUISyncEvents (object a0) { }
        public static void ApplySettingFromContext (object a0, object a1) { }
        public static global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode GetFirstValidChildNode (object a0) { return default (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode); }
        public static ICollection<IMenuItem> CreateRibbonMenuItemsFromXDataTreeNode (object node, object context, object path) { return new List<IMenuItem> (); }
        public static void AutoGenerateKeyTips<T1> (object a0, ref T1 a1) { }
        public static global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonGroupViewModel CreateTaskContainerGroupViewModel (object a0, object a1, object a2, object a3, object a4, object a5, object a6, object a7) { return default (global::Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonGroupViewModel); }
        public static void AssignAccessTextToMainItems (object a0) { }
        public static dynamic ContainerContainsMstnRelayCommand (object a0, object a1) { return default (dynamic); }
        public static bool GroupCanBeRepresentedAsMenu (object a0) { return default (bool); }
        public static void AssignAccessTextToItems (object a0, object a1) { }
        public static bool ContainsAllowableItems (object a0) { return default (bool); }
        public static IList<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel> CreateRibbonItemsFromXDataTreeNode (object a0, object a1, object a2, object a3, object a4, object a5) { return default (IList<global::Bentley.MstnPlatformNET.Ribbon.ViewModels.IRibbonItemViewModel>); }
        public static void DropUISyncEventMonitor (object a0) { }
        }
    public partial class TaskSearchItem
        {
        public string RootTaskPath { get; set; }
        public string XDataTreeNodePath { get; set; }
        public string Path { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public dynamic Shortcut { get; set; }
        public global::Bentley.MstnPlatformNET.WPF.MstnRelayCommand Command { get; set; }
        public dynamic ItemCategory { get; set; }
        }
    public partial class WorkSetViewModel
        {
        public string SeedPath { get; set; }
        public string Name { get; set; }
        public string DefaultPath { get; set; }
        public string WorkSpaceName { get; set; }
        public string Label { get; set; }
        }
    public partial class WorkflowViewModel
        {
        public global::Bentley.MstnPlatformNET.Ribbon.Models.ItemVisibilitySpec VisibilitySpec { get; set; }
        public global::Bentley.MstnPlatformNET.Ribbon.RibbonItemType ItemType { get; set; }
        public string UniqueOccurrenceName { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.Ribbon.Views
    {
    public partial class BackstageButtonList
        {
        public void CloseDropButtonPopup () { }
        }
    public partial class RibbonBar
        {
        public static dynamic Instance { get; set; }
        }
    }

namespace Bentley.MstnPlatformNET.WPF
    {
    public partial class DgnLevel
        {
        public void SyncLevelDisplaySetting () { }
        public dynamic LevelId { get; set; }
        }
    public partial class MstnRelayCommand
        {
        public bool CanDisplay { get; set; }
        public System.Windows.Media.ImageSource SmallImage { get; set; }
        public static dynamic GetSizedImageSourceFromMstnCommand (object a0, object a1) { return default (dynamic); }
        public string Label { get; set; }
        public string Description { get; set; }
        public string AcceleratorString { get; set; }
        }
    public partial class WPFInteropHelper
        {
        public void SetHelpInfo (object a0, object a1) { }
        public void Attach (object a0, object a1, object a2) { }
        public bool ForwardEscapeKey { get; set; }
        public void Detach () { }
        public void Dispose () { }
        }
    }

namespace Bentley.MstnPlatformNET.XDataTree
    {
    public partial class DataTreesProcessor
        {
        public string DataTypeName { get; set; }
        public dynamic GetPotentialDataTreeOwners (object a0, object a1) { return default (dynamic); }
        public dynamic GetRootNodeCollectionByOwner (object a0) { return default (dynamic); }
        public global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode FindNodeByPath (object a0) { return default (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode); }
        }
    public partial class SimpleDataTreeNode
        {
        public dynamic Tag { get; set; }
        public dynamic FullPath (object a0) { return default (dynamic); }
        }
    public static partial class UserInterfaceMgr
        {
        public static dynamic ActivateToolByPathCmdNum { get; set; }
        public static void LoadMdlApplicationToolsIntoVirtualDgnLib () { }
        public static global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode GetToolNodeToProcess (object a0) { return default (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode); }
        public static global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode GetEffectiveTaskContainerNode (object a0) { return default (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode); }
        public static dynamic GetToolPathString (object a0) { return default (dynamic); }
        public static dynamic GetTaskZoneKeyFromScanCode (object a0) { return default (dynamic); }
        public static dynamic GetMainZoneKeyFromScanCode (object a0) { return default (dynamic); }
        public static dynamic AttributeGroupKeyboardScanCode { get; set; }
        public static dynamic PrimaryGroupKeyboardScanCode { get; set; }
        public static dynamic KeyboardStrings { get; set; }
        public static dynamic TaskKeyboardStrings { get; set; }
        public static dynamic GetPathForMainFromTaskPath (object a0, object a1) { return default (dynamic); }
        public static global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode GetRootDataNodeForMainTask (object a0) { return default (global::Bentley.DgnPlatformNET.XDataTree.XDataTreeNode); }
        }
    }
