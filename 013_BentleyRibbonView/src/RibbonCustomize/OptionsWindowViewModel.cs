using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.Mvvm;

namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// The view model of the ribbon options window: its pages (ribbon and QAT customization), whether anything was
    /// changed, the ribbon definitions being customized, and the source components that the pages offer, made from
    /// those definitions, the design libraries' data trees and the host's named commands.
    /// </summary>
    public class OptionsWindowViewModel : ViewModelBase
    {
        private readonly List<CustomizeItem> m_items = new List<CustomizeItem>();
        private readonly Dictionary<string, IList<RibbonComponentSpec>> m_sources = new Dictionary<string, IList<RibbonComponentSpec>>();
        private CustomizeItem m_selectedItem;
        private bool m_isDirty;

        public List<CustomizeItem> Items { get { return m_items; } }

        public CustomizeItem SelectedItem
        {
            get { return m_selectedItem; }
            set { m_selectedItem = value; OnPropertyChanged(() => SelectedItem); }
        }

        public bool IsDirty
        {
            get { return m_isDirty; }
            set { m_isDirty = value; OnPropertyChanged(() => IsDirty); }
        }

        public RibbonDefinitionsCache DefinitionsCache { get { return RibbonViewApp.Instance.RibbonCache; } }

        /// <summary>The page of the category, or null when the window has none.</summary>
        public UIElement GetCategoryContent(OptionsCategory category)
        {
            CustomizeItem item = m_items.Find(x => x.Category == category);
            return null == item ? null : item.Content;
        }

        /// <summary>Applies the changes of every page.</summary>
        public void ApplyChanges()
        {
            foreach (IOptionsDialog page in m_items.Select(i => i.Content).OfType<IOptionsDialog>())
                page.OnApply();
            IsDirty = false;
        }

        /// <summary>
        /// Drops the source components made so far and refreshes every page; with reloadDefinitions the ribbon
        /// definitions are read again first. The changes are kept as dirty only with keepDirty.
        /// </summary>
        public void ReloadCustomizationData(bool reloadDefinitions, bool keepDirty)
        {
            if (reloadDefinitions)
            {
                DefinitionsCache.ClearCachedData();
                DefinitionsCache.Load(null);
            }
            m_sources.Clear();
            foreach (IOptionsDialog page in m_items.Select(i => i.Content).OfType<IOptionsDialog>())
                page.RefreshContents();
            IsDirty = keepDirty && IsDirty;
        }

        public List<RibbonComponentSpec> Tabs { get { return (List<RibbonComponentSpec>)FromDefinitions("Tabs", DefinitionsCache.TabDefinitions.Values); } }
        public IList<RibbonComponentSpec> Groups { get { return FromDefinitions("Groups", DefinitionsCache.GroupDefinitions.Values); } }
        public IList<RibbonComponentSpec> Panels { get { return FromDefinitions("Panels", DefinitionsCache.GroupPanelDefinitions.Values); } }
        public IList<RibbonComponentSpec> Buttons { get { return FromDefinitions("Buttons", DefinitionsCache.ButtonDefinitions.Values); } }
        public IList<RibbonComponentSpec> SplitButtons { get { return FromDefinitions("SplitButtons", DefinitionsCache.SplitButtonDefinitions.Values); } }
        public IList<RibbonComponentSpec> DropDownButtons { get { return FromDefinitions("DropDownButtons", DefinitionsCache.DropDownButtonDefinitions.Values); } }
        public IList<RibbonComponentSpec> ToggleButtons { get { return FromDefinitions("ToggleButtons", DefinitionsCache.ToggleButtonDefinitions.Values); } }
        public IList<RibbonComponentSpec> RadioButtons { get { return FromDefinitions("RadioButtons", DefinitionsCache.RadioButtonDefinitions.Values); } }
        public IList<RibbonComponentSpec> ComboBoxes { get { return FromDefinitions("ComboBoxes", DefinitionsCache.ComboBoxDefinitions.Values); } }

        public IList<RibbonComponentSpec> MainMenuItems { get { return FromDataTrees("MainMenuItems", new DgnlibMenusContainerViewModel(), RibbonComponentType.CustomMenu, RibbonComponentType.CustomMenuItem); } }
        public IList<RibbonComponentSpec> MainTasks { get { return FromDataTrees("MainTasks", new DgnlibMainTasksContainerViewModel(), RibbonComponentType.MainTasks, RibbonComponentType.MainTask); } }
        public IList<RibbonComponentSpec> Tasks { get { return FromDataTrees("Tasks", new DgnlibTasksContainerViewModel(), RibbonComponentType.Tasks, RibbonComponentType.Task); } }
        public IList<RibbonComponentSpec> NamedToolBoxes { get { return FromDataTrees("NamedToolBoxes", new DgnlibToolsContainerViewModel(), RibbonComponentType.NamedToolboxes, RibbonComponentType.NamedTool); } }
        public IList<RibbonComponentSpec> ToolBoxes { get { return FromDataTrees("ToolBoxes", new ApplicationToolboxesViewModel(), RibbonComponentType.ToolBox, RibbonComponentType.Tool); } }
        public IList<RibbonComponentSpec> NamedCommands { get { return FromCommands("NamedCommands", MstnNamedCmdCache.GetNamedCommands(false)); } }
        public IList<RibbonComponentSpec> UserNamedCommands { get { return FromCommands("UserNamedCommands", MstnNamedCmdCache.GetNamedCommands(true)); } }

        private IList<RibbonComponentSpec> FromDefinitions<T>(string key, IEnumerable<T> definitions) where T : IRibbonItem
        {
            IList<RibbonComponentSpec> specs;
            if (!m_sources.TryGetValue(key, out specs))
            {
                List<RibbonComponentSpec> list = new List<RibbonComponentSpec>();
                foreach (T definition in definitions.Where(d => !d.IsRemovedItem))
                {
                    RibbonComponentSpec spec = RibbonComponentSpec.CreateItemFromDefiniton(definition, DefinitionsCache, definition.Owner);
                    if (null != spec)
                        list.Add(spec);
                }
                list.Sort((x, y) => string.Compare(x.Label, y.Label));
                m_sources[key] = specs = list;
            }
            return specs;
        }

        private IList<RibbonComponentSpec> FromDataTrees(string key, IRibbonSourceContainers container, RibbonComponentType containerType, RibbonComponentType leafType)
        {
            IList<RibbonComponentSpec> specs;
            if (!m_sources.TryGetValue(key, out specs))
            {
                specs = container.PotentialSourceComponents.OfType<DgnlibNodeViewModel>()
                    .Select(node => RibbonComponentSpec.CreateItemFromDgnlibNodeViewModel(node, containerType, leafType)).ToList();
                m_sources[key] = specs;
            }
            return specs;
        }

        private IList<RibbonComponentSpec> FromCommands(string key, IEnumerable<IMstnCommand> commands)
        {
            IList<RibbonComponentSpec> specs;
            if (!m_sources.TryGetValue(key, out specs))
                m_sources[key] = specs = commands.Select(RibbonComponentSpec.CreateFromNamedCommand).Where(s => null != s).ToList();
            return specs;
        }

        /// <summary>Adds the specs of the tab's groups, and of their items, under the tab's spec.</summary>
        internal static void AddGroupsToTab(RibbonTabDefinition tabDefinition, RibbonComponentSpec tabItem, RibbonDefinitionsCache cache, bool clearCustomizationFlags = false)
        {
            foreach (IRibbonItem group in tabDefinition.Groups)
            {
                bool fromCache = false;
                RibbonGroupDefinition groupDefinition = group as RibbonGroupDefinition ?? cache.GetRibbonGroupByRef(group as RibbonGroupReference, ref fromCache);
                if (null == groupDefinition)
                    continue;
                if (clearCustomizationFlags)
                    RibbonComponentSpec.ClearCustomizationFlags(groupDefinition);
                RibbonComponentSpec groupItem = RibbonComponentSpec.CreateItemFromDefiniton(groupDefinition, cache, groupDefinition.Owner, group is RibbonGroupReference ? tabDefinition.Owner : null);
                if (null == groupItem)
                    continue;
                groupItem.Parent = tabItem;
                tabItem.Items.Add(groupItem);
                AddItemsToGroup(groupDefinition, groupItem, cache, clearCustomizationFlags);
            }
        }

        /// <summary>Adds the specs of the group's items under the group's spec.</summary>
        internal static void AddItemsToGroup(RibbonGroupDefinition groupDefinition, RibbonComponentSpec groupItem, RibbonDefinitionsCache cache, bool clearCustomizationFlags = false)
        {
            AddItems(groupDefinition.Items, groupItem, cache, clearCustomizationFlags);
        }

        /// <summary>Adds the specs of the panel's items under the panel's spec.</summary>
        internal static void AddItemsToPanel(RibbonGroupPanelDefinition panelDefinition, RibbonComponentSpec panelItem, RibbonDefinitionsCache cache, bool clearCustomizationFlags = false)
        {
            AddItems(panelDefinition.Items, panelItem, cache, clearCustomizationFlags);
        }

        private static void AddItems(IEnumerable<IRibbonItem> items, RibbonComponentSpec parent, RibbonDefinitionsCache cache, bool clearCustomizationFlags)
        {
            foreach (IRibbonItem item in items)
            {
                RibbonComponentSpec child = RibbonComponentSpec.CreateGroupItemRecursive(item, cache, clearCustomizationFlags);
                if (null == child)
                    continue;
                child.Parent = parent;
                parent.Items.Add(child);
            }
        }
    }
}
