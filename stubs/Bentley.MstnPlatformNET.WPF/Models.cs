// Stands in for the CAD host's ribbon definitions (Bentley.MstnPlatformNET.Ribbon.Models): the workflows, tab
// collections, tabs, groups and items that the host reads from the GUI libraries, keyed by name in the definitions
// cache, and the references by which one definition names another. The host's reading of the libraries is not
// rebuilt: a cache holds the definitions that are added to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.MstnPlatformNET.Ribbon.Models
    {
    [Flags]
    public enum CustomizationProcessingFlags : long
        {
        None = 0,
        NoChange = 1L << 0,
        Hidden = 1L << 1,
        Locked = 1L << 2,
        LockLabel = 1L << 3,
        LockKeyin = 1L << 4,
        LockProperties = 1L << 5,
        LockChildren = 1L << 6,
        LockComponent = 1L << 7,
        NeverModify = 1L << 8,
        NeverMovePosition = 1L << 9,
        NotCustomizable = 1L << 10,
        NoCustomizations = 1L << 11,
        ChildrenNotAllowed = 1L << 12,
        ContainerLocked = 1L << 13,
        HideAccessText = 1L << 14,
        HideButtonSize = 1L << 15,
        HideDeleteButton = 1L << 16,
        HideLabelProperty = 1L << 17,
        IconOverlayLocked = 1L << 18,
        IsNotAllowed = 1L << 19,
        NoAccessTextChange = 1L << 20,
        NoAccessTextOrLabelChange = 1L << 21,
        NoReadOnly = 1L << 22,
        ButtonPropertyReadOnly = 1L << 23,
        RevertEnabled = 1L << 24,
        SystemPreventCustomization = 1L << 25,
        ApplicationPreventCustomization = 1L << 26,
        ProhibitUserCustomizationAfterCreation = 1L << 27,
        WorkflowPreventsUserAdditionOfTabs = 1L << 28,
        AddChildGroupPreventsUserAdditionOfGroupsToItem = 1L << 29,
        APP_AllowGroupLabelAlteration = 1L << 30,
        APP_DisableSaveDeleteRevert = 1L << 31,
        ValidateAgainstWidgetSuppliedAccessText = 1L << 32,
        ValidateAgainstWidgetSuppliedLabel = 1L << 33,
        ValidateAgainstWidgetSuppliedMinWidth = 1L << 34,
        }

    public enum HorizontalAlignmentType { Undefined, Left, Center, Right, Stretch }
    public enum VerticalAlignmentType { Undefined, Top, Center, Bottom, Stretch }

    /// <summary>A ribbon definition: named, labelled, owned by the library that holds it.</summary>
    public partial interface IRibbonItem
        {
        string Name { get; }
        string Label { get; set; }
        RibbonItemType ItemType { get; }
        }

    public partial interface IRibbonItemDefinition : IRibbonItem { }
    public partial interface IRibbonItemOwner { }
    public partial interface ISupportsRibbonItemOwner { }
    public partial interface IMenuItem { }
    public enum ReferenceMatchProcessingType { NONE, CONCATENATE, DELETE }
    public enum DefinitionMatchProcessingType { NONE, DELETE }
    public enum RibbonGroupPinStatus { Unpinned, Pinned, Favorites }
    public enum BackstageContentType { CommandItem, ButtonList, GroupList, Separator }
    public enum XDataTreeContainerToButtonOption { GroupItem, Menu, Replicate, UseOneStackedButtonForTools, InternationalFromTaskEntries }
    public static partial class RibbonHelper { }
    public partial class RibbonComponentProperty : System.ComponentModel.PropertyDescriptor { }
    public partial class IconSpecification { }
    public partial class RscIconSpec : IconSpecification { }
    public partial class ApplicationParameters { }
    public partial class ApplicationRibbonItemOwner : IRibbonItemOwner { }
    public partial class MenuRef
        {
        public enum MenuItemTypeDefinition { CmdKeyin, ToolRef, SubMenu, Separator }
        }
    public partial interface IMenuItemDefinition : IRibbonItem { }
    public partial interface IDropDownContainerDefinition { }

    /// <summary>The owner of ribbon definitions that a design library holds.</summary>
    public partial class DgnFileRibbonItemOwner : IRibbonItemOwner
        {
        }

    /// <summary>The common part of every ribbon definition.</summary>
    public abstract partial class RibbonItem : IRibbonItemDefinition
        {
        protected RibbonItem (string name, RibbonItemType itemType)
            {
            Name = name;
            Label = name;
            ItemType = itemType;
            }

        public string Name { get; set; }
        public string Label { get; set; }
        public RibbonItemType ItemType { get; protected set; }
        public double Priority { get; set; }
        public double SortPriority { get; set; }
        public bool IsRemovedItem { get; set; }
        public CustomizationProcessingFlags CustomizationFlags { get; set; }
        public IRibbonItemOwner Owner { get; set; }
        }

    /// <summary>A workflow: the tab collection that its ribbon shows.</summary>
    public partial class WorkflowDefinition : RibbonItem
        {
        public WorkflowDefinition (string name) : base (name, RibbonItemType.WorkflowTask) { TabCollectionName = name; }
        public string TabCollectionName { get; set; }
        }

    /// <summary>The tabs of a workflow's ribbon, by reference.</summary>
    public partial class RibbonTabCollectionDefinition : RibbonItem
        {
        private readonly List<IRibbonTab> m_tabs = new List<IRibbonTab> ();
        public RibbonTabCollectionDefinition (string name) : base (name, RibbonItemType.TabItemsContainer) { }
        /// <summary>The tabs of the collection, in order: references to tab definitions, or tabs of its own.</summary>
        public List<IRibbonTab> Tabs { get { return m_tabs; } }
        /// <summary>The references among the tabs.</summary>
        public IList<RibbonTabReference> Items { get { return m_tabs.OfType<RibbonTabReference> ().ToList (); } }
        }

    /// <summary>A tab: its groups, by reference.</summary>
    public partial class RibbonTabDefinition : RibbonItem, IRibbonTab
        {
        private readonly List<RibbonGroupReference> m_groups = new List<RibbonGroupReference> ();
        public RibbonTabDefinition (string name) : base (name, RibbonItemType.Tab) { }
        public IList<RibbonGroupReference> Items { get { return m_groups; } }
        }

    /// <summary>A group of ribbon items.</summary>
    public partial class RibbonGroupDefinition : RibbonItem, IRibbonGroup
        {
        public RibbonGroupDefinition (string name) : base (name, RibbonItemType.Group) { }
        }

    public partial class RibbonButtonDefinition : RibbonButtonDefinitionBase
        {
        public RibbonButtonDefinition (string name) : base (name, RibbonItemType.Button) { }
        public RibbonButtonDefinition (string name, string label, string description, RibbonButtonSize size) : base (name, RibbonItemType.Button)
            {
            Label = label;
            Description = description;
            Size = size;
            }
        public string Description { get; set; }
        }

    public partial class RibbonDropDownButtonDefinition : RibbonButtonDefinitionBase, ISupportsDropDownContainerDefinition
        {
        public RibbonDropDownButtonDefinition (string name) : base (name, RibbonItemType.DropDownButton) { }
        public RibbonDropDownButtonDefinition (string name, string label, string description, RibbonButtonSize size) : base (name, RibbonItemType.DropDownButton)
            {
            Label = label;
            Description = description;
            Size = size;
            }
        public string Description { get; set; }
        }

    public partial class RibbonSplitButtonDefinition : RibbonButtonDefinitionBase, ISupportsDropDownContainerDefinition
        {
        public RibbonSplitButtonDefinition (string name) : base (name, RibbonItemType.SplitButton) { }
        public RibbonSplitButtonDefinition (string name, string label, string description, RibbonButtonSize size) : base (name, RibbonItemType.SplitButton)
            {
            Label = label;
            Description = description;
            Size = size;
            }
        public string Description { get; set; }
        }

    public partial class RibbonButtonGroupDefinition : RibbonItem
        {
        public RibbonButtonGroupDefinition (string name) : base (name, RibbonItemType.ButtonGroup) { }
        }

    public partial class RibbonComboBoxDefinition : RibbonItem
        {
        public RibbonComboBoxDefinition (string name) : base (name, RibbonItemType.ComboBox) { }
        }

    public partial class RibbonDropDownPanelDefinition : RibbonDropDownPanelBase
        {
        public RibbonDropDownPanelDefinition (string name) : base (name, RibbonItemType.Panel) { }
        }

    public partial class RibbonGalleryDefinition : RibbonItem
        {
        public RibbonGalleryDefinition (string name) : base (name, RibbonItemType.Gallery) { }
        }

    public partial class RibbonGroupPanelDefinition : RibbonItem
        {
        public RibbonGroupPanelDefinition (string name) : base (name, RibbonItemType.GroupPanel) { }
        }

    public partial class RibbonMenuItemCollectionDefinition : RibbonItem, IDropDownContainerDefinition
        {
        public RibbonMenuItemCollectionDefinition (string name) : base (name, RibbonItemType.DropDownMenu) { }
        }

    public partial class RibbonRadioButtonDefinition : RibbonButtonDefinitionBase
        {
        public RibbonRadioButtonDefinition (string name) : base (name, RibbonItemType.RadioButton) { }
        }

    public partial class RibbonToggleButtonDefinition : RibbonButtonDefinitionBase
        {
        public RibbonToggleButtonDefinition (string name) : base (name, RibbonItemType.ToggleButton) { }
        }

    public partial class RibbonMenuItemDefinition : RibbonMenuItemBase
        {
        public RibbonMenuItemDefinition (string name) : base (name, RibbonItemType.DropDownItem) { }
        }

    public partial class RibbonSubMenuItemDefinition : RibbonMenuItemBase
        {
        public RibbonSubMenuItemDefinition (string name) : base (name, RibbonItemType.DropDownItemGroup) { }
        }

    public partial class QuickAccessCollectionDefinition : RibbonItem
        {
        public QuickAccessCollectionDefinition (string name) : base (name, RibbonItemType.QuickAccessToolbar) { }
        }

    public partial class ContextualTabSetDefinition : RibbonItem
        {
        public ContextualTabSetDefinition (string name) : base (name, RibbonItemType.DropTabGroup) { }
        }

    /// <summary>A backstage (file menu) item.</summary>
    public partial class BackstageItemDefinition : RibbonItem
        {
        public BackstageItemDefinition (string name, string label, string description) : base (name, RibbonItemType.Button)
            {
            Label = label;
            Description = description;
            }
        public string Description { get; set; }
        }

    /// <summary>A reference from one definition to another, by the referenced definition's name.</summary>
    public abstract partial class RibbonItemReference : RibbonItem
        {
        protected RibbonItemReference (string name) : base (name, RibbonItemType.TabGroupRef) { }
        }

    public partial class RibbonTabReference : RibbonItemReference, IRibbonTab { public string AccessText { get; set; } public RibbonTabReference (string name) : base (name) { } }
    public partial class RibbonGroupReference : RibbonItemReference { public RibbonGroupReference (string name) : base (name) { } }
    public partial class RibbonButtonReference : RibbonButtonReferenceBase { public RibbonButtonReference (string name) : base (name) { } }
    public partial class RibbonButtonGroupReference : RibbonItemReference { public RibbonButtonGroupReference (string name) : base (name) { } }
    public partial class RibbonComboBoxReference : RibbonItemReference { public RibbonComboBoxReference (string name) : base (name) { } }
    public partial class RibbonDropDownButtonReference : RibbonButtonReferenceBase { public RibbonDropDownButtonReference (string name) : base (name) { } }
    public partial class RibbonDropDownPanelReference : RibbonDropDownPanelBase { public RibbonDropDownPanelReference (string name) : base (name, RibbonItemType.TabGroupRef) { } }
    public partial class RibbonGalleryReference : RibbonItemReference { public RibbonGalleryReference (string name) : base (name) { } }
    public partial class RibbonGroupPanelReference : RibbonItemReference { public RibbonGroupPanelReference (string name) : base (name) { } }
    public partial class RibbonMenuItemCollectionReference : RibbonItemReference { public RibbonMenuItemCollectionReference (string name) : base (name) { } }
    public partial class RibbonRadioButtonReference : RibbonButtonReferenceBase { public RibbonRadioButtonReference (string name) : base (name) { } }
    public partial class RibbonSplitButtonReference : RibbonButtonReferenceBase { public RibbonSplitButtonReference (string name) : base (name) { } }
    public partial class RibbonToggleButtonReference : RibbonButtonReferenceBase { public RibbonToggleButtonReference (string name) : base (name) { } }

    /// <summary>
    /// The ribbon definitions of the session, by kind and name. The host fills it from the GUI libraries; here it holds
    /// what is added to it.
    /// </summary>
    public partial class RibbonDefinitionsCache
        {
        private readonly Dictionary<string, RibbonButtonDefinition> m_ButtonDefinitions = new Dictionary<string, RibbonButtonDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonButtonDefinition> ButtonDefinitions { get { return m_ButtonDefinitions; } }
        private readonly Dictionary<string, RibbonButtonGroupDefinition> m_ButtonGroupDefinitions = new Dictionary<string, RibbonButtonGroupDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonButtonGroupDefinition> ButtonGroupDefinitions { get { return m_ButtonGroupDefinitions; } }
        private readonly Dictionary<string, RibbonDropDownButtonDefinition> m_DropDownButtonDefinitions = new Dictionary<string, RibbonDropDownButtonDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonDropDownButtonDefinition> DropDownButtonDefinitions { get { return m_DropDownButtonDefinitions; } }
        private readonly Dictionary<string, RibbonDropDownPanelDefinition> m_DropDownPanelDefinitions = new Dictionary<string, RibbonDropDownPanelDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonDropDownPanelDefinition> DropDownPanelDefinitions { get { return m_DropDownPanelDefinitions; } }
        private readonly Dictionary<string, RibbonGroupDefinition> m_GroupDefinitions = new Dictionary<string, RibbonGroupDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonGroupDefinition> GroupDefinitions { get { return m_GroupDefinitions; } }
        private readonly Dictionary<string, RibbonGroupPanelDefinition> m_GroupPanelDefinitions = new Dictionary<string, RibbonGroupPanelDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonGroupPanelDefinition> GroupPanelDefinitions { get { return m_GroupPanelDefinitions; } }
        private readonly Dictionary<string, RibbonMenuItemDefinition> m_MenuItemDefinitions = new Dictionary<string, RibbonMenuItemDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonMenuItemDefinition> MenuItemDefinitions { get { return m_MenuItemDefinitions; } }
        private readonly Dictionary<string, RibbonRadioButtonDefinition> m_RadioButtonDefinitions = new Dictionary<string, RibbonRadioButtonDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonRadioButtonDefinition> RadioButtonDefinitions { get { return m_RadioButtonDefinitions; } }
        private readonly Dictionary<string, RibbonSplitButtonDefinition> m_SplitButtonDefinitions = new Dictionary<string, RibbonSplitButtonDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonSplitButtonDefinition> SplitButtonDefinitions { get { return m_SplitButtonDefinitions; } }
        private readonly Dictionary<string, RibbonTabDefinition> m_TabDefinitions = new Dictionary<string, RibbonTabDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonTabDefinition> TabDefinitions { get { return m_TabDefinitions; } }
        private readonly Dictionary<string, RibbonToggleButtonDefinition> m_ToggleButtonDefinitions = new Dictionary<string, RibbonToggleButtonDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonToggleButtonDefinition> ToggleButtonDefinitions { get { return m_ToggleButtonDefinitions; } }
        private readonly Dictionary<string, RibbonTabCollectionDefinition> m_TabCollectionDefinitions = new Dictionary<string, RibbonTabCollectionDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, RibbonTabCollectionDefinition> TabCollectionDefinitions { get { return m_TabCollectionDefinitions; } }
        private readonly Dictionary<string, WorkflowDefinition> m_WorkflowDefinitions = new Dictionary<string, WorkflowDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, WorkflowDefinition> WorkflowDefinitions { get { return m_WorkflowDefinitions; } }
        private readonly Dictionary<string, QuickAccessCollectionDefinition> m_QuickAccessCollectionDefinitions = new Dictionary<string, QuickAccessCollectionDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, QuickAccessCollectionDefinition> QuickAccessCollectionDefinitions { get { return m_QuickAccessCollectionDefinitions; } }
        private readonly Dictionary<string, ContextualTabSetDefinition> m_ContextualTabSetDefinitions = new Dictionary<string, ContextualTabSetDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, ContextualTabSetDefinition> ContextualTabSetDefinitions { get { return m_ContextualTabSetDefinitions; } }
        private readonly Dictionary<string, BackstageItemDefinition> m_BackstageItemDefinitions = new Dictionary<string, BackstageItemDefinition> (StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, BackstageItemDefinition> BackstageItemDefinitions { get { return m_BackstageItemDefinitions; } }

        /// <summary>The workflows that are not removed.</summary>
        public ICollection<WorkflowDefinition> GetAvailableWorkflows ()
            {
            return WorkflowDefinitions.Values.Where (w => !w.IsRemovedItem).ToList ();
            }

        public RibbonTabCollectionDefinition GetTabCollectionByName (string name)
            {
            return Find (TabCollectionDefinitions, name);
            }

        /// <summary>The tab collection of the name; isConfigurable is false here (the host's configurable workflows are not rebuilt).</summary>
        public RibbonTabCollectionDefinition GetTabCollectionByName (string name, ref bool isConfigurable)
            {
            isConfigurable = false;
            return Find (TabCollectionDefinitions, name);
            }

        public RibbonTabDefinition GetRibbonTabByName (string name)
            {
            return Find (TabDefinitions, name);
            }

        /// <summary>The group of the name, else of the label (isLabel then says so).</summary>
        public RibbonGroupDefinition GetRibbonGroupByName (string name, ref bool isLabel)
            {
            RibbonGroupDefinition group = Find (GroupDefinitions, name);
            if (null != group)
                {
                isLabel = false;
                return group;
                }
            group = GroupDefinitions.Values.FirstOrDefault (g => string.Equals (g.Label, name, StringComparison.CurrentCultureIgnoreCase));
            if (null != group)
                isLabel = true;
            return group;
            }

        public RibbonGroupDefinition GetRibbonGroupByRef (RibbonGroupReference reference)
            {
            return null == reference ? null : Find (GroupDefinitions, reference.Name);
            }

        private static T Find<T> (Dictionary<string, T> definitions, string name) where T : class
            {
            T definition;
            return null != name && definitions.TryGetValue (name, out definition) ? definition : null;
            }
        }
    }
