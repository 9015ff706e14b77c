// Stands in for the CAD host's ribbon view models (Bentley.MstnPlatformNET.Ribbon.ViewModels): made from the ribbon
// definitions (workflow -> tab collection -> tabs -> groups), with the look-ups by name or label that the ribbon
// add-in calls through RibbonViewModelHelper. The host's item view models (buttons, galleries, backstage) are plain.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.Mvvm;
using Bentley.UI.WpfComponents;

namespace Bentley.MstnPlatformNET.Ribbon.ViewModels
    {
    public enum RibbonSearchCategory { None, ItemID, Command, ItemCommands, BackstageCommands, MostRecentlyUsed, RibbonGroup, Tab, Tools, ITEM }

    public partial interface IRibbonItemViewModel : ISupportsHidingViaUserPrefs
        {
        string Name { get; }
        string Label { get; }
        }

    public partial interface IGroupSupportsPositionMapping
        {
        RibbonGroupZone GroupZone { get; }
        }

    public partial interface IColorBookDataProvider { }
    public partial interface IDropDownContainer { }
    public partial interface ISupportsRibbonItems { }
    public partial class RibbonViewModelExporter { }
    public partial interface IColorPickerViewModel { }

    /// <summary>The common part of the host's ribbon view models.</summary>
    public abstract partial class RibbonItemViewModel : ViewModelBase, IRibbonItemViewModel, IUISyncEventMonitor
        {
        protected RibbonItemViewModel (string name)
            {
            Name = name;
            Label = name;
            Visibility = Visibility.Visible;
            }

        public string Name { get; set; }
        public string Label { get; set; }
        public Visibility Visibility { get; set; }
        public UISyncInterestList SyncInterestList { get; set; }

        /// <summary>A UI sync message that the item is interested in: it refreshes itself.</summary>
        public virtual void OnUserInterfaceSyncEvent (uint[] eventMasks) { Refresh (); }

        public virtual void Refresh () { }
        }

    /// <summary>A workflow of the workflow picker.</summary>
    public partial class WorkflowViewModel : RibbonItemViewModel
        {
        public WorkflowViewModel (string name) : base (name) { }

        public string TabCollectionName { get; set; }

        public static WorkflowViewModel CreateFromDefinition (WorkflowDefinition definition)
            {
            return new WorkflowViewModel (definition.Name) { Label = definition.Label, TabCollectionName = definition.TabCollectionName };
            }
        }

    /// <summary>The tabs of a workflow's ribbon.</summary>
    public partial class TabCollectionViewModel : RibbonItemViewModel
        {
        private readonly ObservableCollection<RibbonTabViewModel> m_tabs = new ObservableCollection<RibbonTabViewModel> ();

        public TabCollectionViewModel (string name) : base (name) { }

        public ObservableCollection<RibbonTabViewModel> Tabs { get { return m_tabs; } }

        public string UniqueOccurrenceLabel { get { return Label; } }

        /// <summary>The view models of the collection's tabs, made from the tab definitions it references.</summary>
        public static TabCollectionViewModel CreateFromDefinition (RibbonTabCollectionDefinition definition, RibbonDefinitionsCache cache, WorkflowViewModel workflow)
            {
            TabCollectionViewModel collection = new TabCollectionViewModel (definition.Name) { Label = definition.Label };
            ViewModelContext context = new ViewModelContext (collection, null, RibbonSearchCategory.Tab, workflow, cache);
            foreach (RibbonTabReference reference in definition.Items)
                {
                RibbonTabDefinition tab = cache.GetRibbonTabByName (reference.Name);
                if (null != tab && !tab.IsRemovedItem)
                    collection.Tabs.Add (RibbonTabViewModel.CreateFromDefinition (tab, context));
                }
            return collection;
            }
        }

    /// <summary>A ribbon tab and its groups.</summary>
    public partial class RibbonTabViewModel : RibbonItemViewModel
        {
        private readonly ObservableCollection<IRibbonItemViewModel> m_items = new ObservableCollection<IRibbonItemViewModel> ();

        public RibbonTabViewModel (string name) : base (name) { }

        public ObservableCollection<IRibbonItemViewModel> Items { get { return m_items; } }

        public static RibbonTabViewModel CreateFromDefinition (RibbonTabDefinition definition, ViewModelContext context)
            {
            RibbonTabViewModel tab = new RibbonTabViewModel (definition.Name) { Label = definition.Label };
            foreach (RibbonGroupReference reference in definition.Items)
                {
                RibbonGroupDefinition group = context.DefinitionsCache.GetRibbonGroupByRef (reference);
                if (null != group && !group.IsRemovedItem)
                    tab.Items.Add (RibbonGroupViewModel.CreateFromDefinition (group, context));
                }
            return tab;
            }
        }

    /// <summary>A ribbon group.</summary>
    public partial class RibbonGroupViewModel : RibbonItemViewModel, IGroupSupportsPositionMapping
        {
        public RibbonGroupViewModel (string name) : base (name) { }

        public RibbonGroupZone GroupZone { get; set; }

        public static IRibbonItemViewModel CreateFromDefinition (RibbonGroupDefinition definition, ViewModelContext context)
            {
            return new RibbonGroupViewModel (definition.Name) { Label = definition.Label };
            }
        }

    /// <summary>The parent of view models made outside a ribbon (a group shown as a popup).</summary>
    public partial class UserDefinedParent
        {
        public UserDefinedParent (string name) { Name = name; }
        public string Name { get; private set; }
        }

    /// <summary>What a view model is made in: its parent, hidden tools, search category, workflow and definitions.</summary>
    public partial class ViewModelContext
        {
        public ViewModelContext (object parent, object hiddenTools, RibbonSearchCategory searchCategory, object rootWorkflow, RibbonDefinitionsCache definitionsCache)
            {
            Parent = parent;
            HiddenTools = hiddenTools;
            SearchCategory = searchCategory;
            RootWorkflow = rootWorkflow;
            DefinitionsCache = definitionsCache;
            }

        public object Parent { get; private set; }
        public object HiddenTools { get; private set; }
        public RibbonSearchCategory SearchCategory { get; set; }
        public object RootWorkflow { get; private set; }
        public RibbonDefinitionsCache DefinitionsCache { get; private set; }
        }

    public static partial class RibbonViewModelHelper
        {
        /// <summary>The tab of the collection with the name (or label, when byLabel), ignoring case.</summary>
        public static RibbonTabViewModel GetTabFromTabCollection (TabCollectionViewModel collection, string name, bool byLabel)
            {
            return collection.Tabs.FirstOrDefault (t => string.Equals (byLabel ? t.Label : t.Name, name, StringComparison.CurrentCultureIgnoreCase));
            }

        /// <summary>The group of the tab with the name (or label, when byLabel), ignoring case.</summary>
        public static IRibbonItemViewModel GetGroupFromTab (RibbonTabViewModel tab, string name, bool byLabel)
            {
            return tab.Items.FirstOrDefault (i => string.Equals (byLabel ? i.Label : i.Name, name, StringComparison.CurrentCultureIgnoreCase));
            }

        /// <summary>The index-th visible item (from 0), or null.</summary>
        public static IRibbonItemViewModel GetVisibleItemByIndex (IEnumerable<IRibbonItemViewModel> items, int index)
            {
            return items.Where (i => !(i is RibbonItemViewModel) || ((RibbonItemViewModel)i).Visibility == Visibility.Visible).ElementAtOrDefault (index);
            }
        }

    /// <summary>A ribbon button; it refreshes itself on the host's UI sync messages that it is interested in.</summary>
    public abstract partial class RibbonButtonViewModelBase : RibbonItemViewModel
        {
        protected RibbonButtonViewModelBase (string name) : base (name) { }

        protected RibbonButtonViewModelBase (string name, string label, string description, RibbonButtonSize size) : base (name)
            {
            Label = label;
            Description = description;
            Size = size;
            }

        public string Description { get; set; }
        public RibbonButtonSize Size { get; set; }
        public virtual string EffectiveDescription { get { return Description; } }
        }

    public partial class RibbonDropDownButtonViewModel : RibbonButtonViewModelBase
        {
        public RibbonDropDownButtonViewModel (string name) : base (name) { }
        public RibbonDropDownButtonViewModel (string name, string label, string description, RibbonButtonSize size) : base (name, label, description, size) { }
        }

    public partial class RibbonSplitButtonViewModel : RibbonButtonViewModelBase
        {
        public RibbonSplitButtonViewModel (string name) : base (name) { }
        public RibbonSplitButtonViewModel (string name, string label, string description, RibbonButtonSize size) : base (name, label, description, size) { }
        }
    public partial class RibbonGroupPanelViewModel : RibbonItemViewModel { }
    public partial class RibbonDropDownPanelViewModel : ViewModelBase { }
    public partial class RibbonMenuItemCollectionViewModel : ViewModelBase, IDropDownContainer { }
    public partial class RibbonButtonViewModel : ViewModelBase { }
    public partial class RibbonToggleButtonViewModel : ViewModelBase { }
    public partial class RibbonElementClassViewModel : ViewModelBase { }
    public partial class RibbonLineStylesViewModel : ViewModelBase { }
    public partial class RibbonLineWeightsViewModel : ViewModelBase { }
    public partial class RibbonTransparencyViewModel : ViewModelBase { }
    public partial class BackstageItemViewModel : RibbonItemViewModel { }
    public partial class BackstageItemCollectionViewModel : ViewModelBase { }
    public partial class BackstageButtonListViewModel : BackstageItemContent { }
    public partial class BackstageGroupListViewModel : BackstageItemContent { }
    public partial class BackstageCommandItemViewModel : BackstageItemContent { }
    public partial class BackstageButtonViewModel : BackstageItemViewModel { }
    public partial class BackstageGroupItemViewModel : BackstageItemViewModel { }
    public partial class BackstageItemContent : ViewModelBase
        {
        public BackstageItemContent (string header) { Header = header; }
        public string Header { get; set; }
        }
    public partial class QuickAccessToolbarViewModel : ViewModelBase { }
    public partial class ContextualTabSetViewModel : RibbonItemViewModel { }
    public partial class ColorBookViewModel : ViewModelBase { }
    public partial class WorkSetViewModel : ViewModelBase { }
    public partial class FileViewModel : ViewModelBase { }
    public partial class RibbonSearchItem : ViewModelBase { }
    public partial class RibbonSearchGroup : ViewModelBase { }
    public partial class TaskSearchItem : RibbonSearchItem { }
    public partial class HiddenToolsList { }
    public static partial class RibbonViewModelElementProperties { }
    }
