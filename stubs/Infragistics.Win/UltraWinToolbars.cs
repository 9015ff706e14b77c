// Stands in for Infragistics.Win.UltraWinToolbars (Infragistics WinForms suite, not served): the
// toolbars manager with its ribbon, tools, option sets and context menus. The ribbon is drawn with
// the framework's controls in the top dock area: a menu strip for the application menu and quick
// access tools, and one tab per ribbon tab holding a box per group.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Tools are kept by key in the manager. Each placed instance finds its root tool through the
    /// manager by that key and reads the root's SharedProps, text, value, items or selection from
    /// it, so every copy shows the same state. EndInit links the placed instances to the manager
    /// and then builds each registered dock area. ToolUi makes framework controls and menu items
    /// that redraw when a tool's SharedProps or InstanceProps raise Changed. Clicks go through
    /// ToolUi.Click or a drop-down to the manager's ToolClick, BeforeToolDropdown or a gallery's
    /// GalleryToolItemClick.
    /// </summary>
    public enum RibbonToolSize { Default, ImageOnly, Normal, Large }
    public enum RibbonGroupLayoutAlignment { Default, Near, Center, Far }
    public enum ItemStyle { Default, ImageOnly, CustomText, ImageAndText }
    public enum ToolDisplayStyle { Default, DefaultForToolType, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, ImageAndText }
    public enum DropDownArrowStyle { Default, None, Standard, Segmented }
    public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007, WindowsVista, Office2010 }
    public enum DockedPosition { Top, Left, Right, Bottom }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }

    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool) : base(tool) { }
    }

    public class BeforeToolDropdownEventArgs : ToolEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool) : base(tool) { }
        public bool Cancel { get; set; }
    }

    public class GalleryToolItemEventArgs : EventArgs
    {
        public GalleryToolItemEventArgs(GalleryToolItem item) { Item = item; }
        public GalleryToolItem Item { get; }
    }

    /// <summary>The large and small appearance of a tool.</summary>
    public class AppearancesHolder
    {
        public Appearance Appearance { get; set; }
    }

    /// <summary>Properties every instance of a tool key shares; a change notifies the drawn buttons.</summary>
    public class SharedProps
    {
        private string mCaption = string.Empty;
        private string mToolTipText = string.Empty;
        private bool mEnabled = true;
        private bool mVisible = true;
        internal bool mChecked;

        internal event EventHandler Changed;

        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        public string Caption { get { return mCaption; } set { mCaption = value ?? string.Empty; OnChanged(); } }
        public string ToolTipText { get { return mToolTipText; } set { mToolTipText = value ?? string.Empty; OnChanged(); } }
        public bool Enabled { get { return mEnabled; } set { if (mEnabled != value) { mEnabled = value; OnChanged(); } } }
        public bool Visible { get { return mVisible; } set { if (mVisible != value) { mVisible = value; OnChanged(); } } }
        /// <summary>
        /// The images held by these appearances are never drawn in this stub, unlike Infragistics,
        /// which shows them on the tool's buttons and menu items.
        /// </summary>
        public AppearancesHolder AppearancesLarge { get; } = new AppearancesHolder();
        public AppearancesHolder AppearancesSmall { get; } = new AppearancesHolder();
        public ToolDisplayStyle DisplayStyle { get; set; }
        /// <summary>
        /// This is only stored, and no toolbar merging happens in this stub, unlike Infragistics,
        /// which uses the merge order when it merges tools.
        /// </summary>
        public int MergeOrder { get; set; }
    }

    /// <summary>Properties of one placement of a tool (in a ribbon group or a menu).</summary>
    public class InstanceProps
    {
        private DefaultableBoolean mVisible = DefaultableBoolean.Default;

        internal event EventHandler Changed;

        public bool IsFirstInGroup { get; set; }
        public string ButtonGroup { get; set; }
        /// <summary>
        /// These sizes are only stored, and every ribbon tool here becomes a plain auto-sized
        /// button, check box or labelled box, unlike Infragistics, which sizes ribbon tools by
        /// them.
        /// </summary>
        public RibbonToolSize PreferredSizeOnRibbon { get; set; }
        public RibbonToolSize MinimumSizeOnRibbon { get; set; }
        public int Width { get; set; }
        public DefaultableBoolean Visible { get { return mVisible; } set { mVisible = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>
    /// A tool. Tools added to the manager are the roots; tools placed in ribbon groups and menus are
    /// instances that share the root's SharedProps by key.
    /// </summary>
    public abstract class ToolBase
    {
        private readonly SharedProps mSharedProps = new SharedProps();

        protected ToolBase(string key) { Key = key; }

        public string Key { get; }
        public string ForceApplyResources { get; set; }
        public InstanceProps InstanceProps { get; } = new InstanceProps();

        internal UltraToolbarsManager Manager { get; set; }

        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        internal ToolBase Root
        {
            get
            {
                if (Manager != null && Manager.Tools.Exists(Key))
                {
                    return Manager.Tools[Key];
                }

                return this;
            }
        }

        public SharedProps SharedProps { get { ToolBase root = Root; return root == this ? mSharedProps : root.SharedProps; } }
        public SharedProps SharedPropsInternal { get { return SharedProps; } }

        public string CaptionResolved { get { return string.IsNullOrEmpty(SharedProps.Caption) ? Key : SharedProps.Caption; } }
        public bool VisibleResolved { get { return SharedProps.Visible && InstanceProps.Visible != DefaultableBoolean.False; } }
        public bool EnabledResolved { get { return SharedProps.Enabled; } }

        internal bool RaiseBeforeToolDropdown()
        {
            BeforeToolDropdownEventArgs args = new BeforeToolDropdownEventArgs(this);
            BeforeToolDropdown?.Invoke(this, args);
            Manager?.RaiseBeforeToolDropdown(args);
            return !args.Cancel;
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    /// <summary>A button that stays down; in an option set only one is down at a time.</summary>
    public class StateButtonTool : ToolBase
    {
        private string mOptionSetKey;

        public StateButtonTool(string key) : this(key, string.Empty) { }

        public StateButtonTool(string key, string optionSetKey) : base(key) { mOptionSetKey = optionSetKey; }

        public string OptionSetKey { get { return mOptionSetKey; } set { mOptionSetKey = value; } }

        public OptionSet OptionSet
        {
            get
            {
                StateButtonTool root = (StateButtonTool)Root;
                return root.Manager == null || string.IsNullOrEmpty(root.mOptionSetKey) || !root.Manager.OptionSets.Exists(root.mOptionSetKey) ? null : root.Manager.OptionSets[root.mOptionSetKey];
            }
        }

        /// <summary>
        /// Setting a new state raises the manager's ToolClick, as a click does; checking a tool of an
        /// option set releases the others of the set.
        /// </summary>
        public bool Checked
        {
            get { return SharedProps.mChecked; }
            set
            {
                if (SharedProps.mChecked == value)
                {
                    return;
                }

                OptionSet set = OptionSet;
                if (value && set != null)
                {
                    foreach (StateButtonTool other in set.Tools)
                    {
                        if (other.Key != Key && other.SharedProps.mChecked)
                        {
                            other.SharedProps.mChecked = false;
                            other.SharedProps.OnChanged();
                        }
                    }
                }

                SharedProps.mChecked = value;
                SharedProps.OnChanged();
                Root.Manager?.RaiseToolClick(this);
            }
        }
    }

    public class TextBoxTool : ToolBase
    {
        private string mText = string.Empty;

        public TextBoxTool(string key) : base(key) { }

        public event ToolEventHandler ToolValueChanged;

        public string Text
        {
            get { return ((TextBoxTool)Root).mText; }
            set
            {
                TextBoxTool root = (TextBoxTool)Root;
                if (root.mText != (value ?? string.Empty))
                {
                    root.mText = value ?? string.Empty;
                    root.SharedProps.OnChanged();
                    root.ToolValueChanged?.Invoke(root, new ToolEventArgs(root));
                }
            }
        }
    }

    public class ComboBoxTool : ToolBase
    {
        private object mValue;
        private ValueList mValueList = new ValueList();

        public ComboBoxTool(string key) : base(key) { }

        public event ToolEventHandler ToolValueChanged;

        public ValueList ValueList { get { return ((ComboBoxTool)Root).mValueList; } set { ((ComboBoxTool)Root).mValueList = value ?? new ValueList(); } }

        public object Value
        {
            get { return ((ComboBoxTool)Root).mValue; }
            set
            {
                ComboBoxTool root = (ComboBoxTool)Root;
                if (!Equals(root.mValue, value))
                {
                    root.mValue = value;
                    root.SharedProps.OnChanged();
                    root.ToolValueChanged?.Invoke(root, new ToolEventArgs(root));
                }
            }
        }

        public string Text { get { return Value == null ? string.Empty : Value.ToString(); } }
    }

    public class GalleryToolItemSettings
    {
        public Appearance Appearance { get; set; }
    }

    public class GalleryToolItem
    {
        public GalleryToolItem(string key) { Key = key; }
        public string Key { get; }
        public string Title { get; set; }
        public string Description { get; set; }
        public GalleryToolItemSettings Settings { get; } = new GalleryToolItemSettings();
    }

    public class GalleryToolItemCollection : IEnumerable<GalleryToolItem>
    {
        private readonly List<GalleryToolItem> mItems = new List<GalleryToolItem>();
        public void AddRange(GalleryToolItem[] items) { mItems.AddRange(items); }
        public int Count { get { return mItems.Count; } }
        public IEnumerator<GalleryToolItem> GetEnumerator() { return mItems.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>A drop-down of items; picking one raises GalleryToolItemClick on the root tool.</summary>
    public class PopupGalleryTool : ToolBase
    {
        private readonly GalleryToolItemCollection mItems = new GalleryToolItemCollection();
        private GalleryToolItem mSelectedItem;

        public PopupGalleryTool(string key) : base(key) { }

        public event EventHandler<GalleryToolItemEventArgs> GalleryToolItemClick;

        public GalleryToolItemCollection ItemsInternal { get { return ((PopupGalleryTool)Root).mItems; } }
        public GalleryToolItemCollection Items { get { return ItemsInternal; } }
        public bool AllowResizeDropDown { get; set; }
        /// <summary>
        /// Item style, column count and preview are only stored, and the gallery opens as a plain
        /// text menu of item titles, unlike Infragistics, which draws a gallery of item images.
        /// </summary>
        public ItemStyle ItemStyle { get; set; }
        public int PreferredDropDownColumns { get; set; }
        public bool ShowPreviewInRibbon { get; set; }
        public GalleryToolItem SelectedItem { get { return ((PopupGalleryTool)Root).mSelectedItem; } set { ((PopupGalleryTool)Root).mSelectedItem = value; } }

        internal void ClickItem(GalleryToolItem item)
        {
            PopupGalleryTool root = (PopupGalleryTool)Root;
            root.mSelectedItem = item;
            root.GalleryToolItemClick?.Invoke(root, new GalleryToolItemEventArgs(item));
        }
    }

    /// <summary>A drop-down that shows the control named by ControlName.</summary>
    public class PopupControlContainerTool : ToolBase
    {
        public PopupControlContainerTool(string key) : base(key) { }
        public string ControlName { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
    }

    /// <summary>A menu of tools.</summary>
    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection mTools = new ToolsCollection(null);

        public PopupMenuTool(string key) : base(key) { }

        public ToolsCollection Tools { get { return mTools; } }
    }

    /// <summary>Tools by key, in the order added.</summary>
    public class ToolsCollection : IEnumerable
    {
        private readonly List<ToolBase> mTools = new List<ToolBase>();
        private readonly UltraToolbarsManager mManager;

        internal ToolsCollection(UltraToolbarsManager manager) { mManager = manager; }

        public int Count { get { return mTools.Count; } }

        /// <summary>A key that no tool has throws KeyNotFoundException.</summary>
        public ToolBase this[string key]
        {
            get
            {
                ToolBase tool = mTools.FirstOrDefault(t => t.Key == key);
                if (tool == null)
                {
                    throw new KeyNotFoundException("No tool with key '" + key + "'.");
                }

                return tool;
            }
        }

        public ToolBase this[int index] { get { return mTools[index]; } }

        public bool Exists(string key) { return mTools.Any(t => t.Key == key); }

        public void Add(ToolBase tool)
        {
            if (mManager != null)
            {
                tool.Manager = mManager;
            }

            mTools.Add(tool);
        }

        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase tool in tools)
            {
                Add(tool);
            }
        }

        internal IEnumerable<ToolBase> Items { get { return mTools; } }

        public IEnumerator GetEnumerator() { return mTools.GetEnumerator(); }
    }

    /// <summary>State buttons of which only one is down at a time.</summary>
    public class OptionSet
    {
        public OptionSet(string key) { Key = key; }

        public string Key { get; }
        public bool AllowAllUp { get; set; } = true;

        internal UltraToolbarsManager Manager { get; set; }

        /// <summary>The root state buttons whose OptionSetKey names this set.</summary>
        public ToolsCollection Tools
        {
            get
            {
                ToolsCollection tools = new ToolsCollection(null);
                if (Manager != null)
                {
                    foreach (ToolBase tool in Manager.Tools.Items)
                    {
                        StateButtonTool state = tool as StateButtonTool;
                        if (state != null && state.OptionSetKey == Key)
                        {
                            tools.Add(state);
                        }
                    }
                }

                return tools;
            }
        }

        public StateButtonTool SelectedTool
        {
            get { return Tools.Items.OfType<StateButtonTool>().FirstOrDefault(t => t.Checked); }
            set
            {
                if (value != null)
                {
                    value.Checked = true;
                }
                else
                {
                    foreach (StateButtonTool tool in Tools.Items)
                    {
                        tool.SharedProps.mChecked = false;
                        tool.SharedProps.OnChanged();
                    }
                }
            }
        }
    }

    public class OptionSetsCollection : IEnumerable
    {
        private readonly List<OptionSet> mSets = new List<OptionSet>();
        private readonly UltraToolbarsManager mManager;

        internal OptionSetsCollection(UltraToolbarsManager manager) { mManager = manager; }

        public void Add(OptionSet set) { set.Manager = mManager; mSets.Add(set); }
        public bool Exists(string key) { return mSets.Any(s => s.Key == key); }
        public OptionSet this[string key] { get { return mSets.First(s => s.Key == key); } }
        public IEnumerator GetEnumerator() { return mSets.GetEnumerator(); }
    }

    public class RibbonGroup
    {
        public RibbonGroup(string key) { Key = key; Caption = key; }
        public string Key { get; }
        public string Caption { get; set; }
        public RibbonGroupLayoutAlignment LayoutAlignment { get; set; }
        public ToolsCollection Tools { get; } = new ToolsCollection(null);
    }

    public class RibbonGroupCollection : IEnumerable<RibbonGroup>
    {
        private readonly List<RibbonGroup> mGroups = new List<RibbonGroup>();
        public void AddRange(RibbonGroup[] groups) { mGroups.AddRange(groups); }
        public IEnumerator<RibbonGroup> GetEnumerator() { return mGroups.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mGroups.GetEnumerator(); }
    }

    public class RibbonTab
    {
        public RibbonTab(string key) { Key = key; Caption = key; }
        public string Key { get; }
        public string Caption { get; set; }
        public RibbonGroupCollection Groups { get; } = new RibbonGroupCollection();
    }

    public class RibbonTabCollection : IEnumerable<RibbonTab>
    {
        private readonly List<RibbonTab> mTabs = new List<RibbonTab>();
        public void AddRange(RibbonTab[] tabs) { mTabs.AddRange(tabs); }
        public IEnumerator<RibbonTab> GetEnumerator() { return mTabs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mTabs.GetEnumerator(); }
    }

    public class ToolAreaToolbar
    {
        public ToolsCollection NonInheritedTools { get; } = new ToolsCollection(null);
    }

    public class ApplicationMenu
    {
        public ToolAreaToolbar FooterToolbar { get; } = new ToolAreaToolbar();
        public ToolAreaToolbar ToolAreaLeft { get; } = new ToolAreaToolbar();
    }

    public class Ribbon
    {
        public ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();
        public ToolAreaToolbar QuickAccessToolbar { get; } = new ToolAreaToolbar();
        public RibbonTabCollection NonInheritedRibbonTabs { get; } = new RibbonTabCollection();
        /// <summary>
        /// This image is never drawn in this stub, unlike Infragistics, which shows it on the
        /// application menu button. Here the application menu is a menu strip item captioned by
        /// Caption, or "File" when that is empty.
        /// </summary>
        public Image ApplicationMenuButtonImage { get; set; }
        public bool Visible { get; set; }
        public string Caption { get; set; }
    }

    public class SerializationSettings
    {
        public bool ForceSerialization { get; set; }
    }

    /// <summary>
    /// Holds the tools and raises their events. EndInit draws the ribbon into the top dock area and
    /// SetContextMenuUltra turns a popup menu tool into a control's right-click menu.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly List<UltraToolbarsDockArea> mDockAreas = new List<UltraToolbarsDockArea>();

        public UltraToolbarsManager() { Tools = new ToolsCollection(this); OptionSets = new OptionSetsCollection(this); }

        public UltraToolbarsManager(IContainer container) : this() { container?.Add(this); }

        public ToolsCollection Tools { get; }
        public OptionSetsCollection OptionSets { get; }
        public Ribbon Ribbon { get; } = new Ribbon();
        public SerializationSettings MenuSettings { get; } = new SerializationSettings();
        public SerializationSettings ToolbarSettings { get; } = new SerializationSettings();
        public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }
        /// <summary>
        /// The draw filter is only stored and never called in this stub, unlike Infragistics, which
        /// calls it while drawing its elements.
        /// </summary>
        public IUIElementDrawFilter DrawFilter { get; set; }
        public int DesignerFlags { get; set; }
        public Control DockWithinContainer { get; set; }
        /// <summary>
        /// The delay is only stored, and menus here always open in full, unlike Infragistics, which
        /// can hold back rarely used items until this delay passes.
        /// </summary>
        public int ShowFullMenusDelay { get; set; }
        /// <summary>
        /// The style is only stored in this stub, unlike Infragistics, which draws toolbars and the
        /// ribbon in the chosen look.
        /// </summary>
        public ToolbarStyle Style { get; set; }

        public event ToolClickEventHandler ToolClick;
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        internal void RegisterDockArea(UltraToolbarsDockArea area) { if (!mDockAreas.Contains(area)) { mDockAreas.Add(area); } }

        internal void RaiseToolClick(ToolBase tool) { ToolClick?.Invoke(this, new ToolClickEventArgs(tool)); }

        internal void RaiseBeforeToolDropdown(BeforeToolDropdownEventArgs e) { BeforeToolDropdown?.Invoke(this, e); }

        public void BeginInit() { }

        /// <summary>Links every placed tool instance to this manager, then draws the dock areas.</summary>
        public void EndInit()
        {
            foreach (ToolBase tool in AllPlacedTools())
            {
                tool.Manager = this;
            }

            foreach (UltraToolbarsDockArea area in mDockAreas)
            {
                area.Build();
            }
        }

        private IEnumerable<ToolBase> AllPlacedTools()
        {
            List<ToolBase> tools = new List<ToolBase>();
            Action<IEnumerable<ToolBase>> add = null;
            add = list =>
            {
                foreach (ToolBase tool in list)
                {
                    tools.Add(tool);
                    PopupMenuTool popup = tool as PopupMenuTool;
                    if (popup != null)
                    {
                        add(popup.Tools.Items);
                    }
                }
            };
            add(Tools.Items);
            foreach (RibbonTab tab in Ribbon.NonInheritedRibbonTabs)
            {
                foreach (RibbonGroup group in tab.Groups)
                {
                    add(group.Tools.Items);
                }
            }

            add(Ribbon.QuickAccessToolbar.NonInheritedTools.Items);
            add(Ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.Items);
            add(Ribbon.ApplicationMenu.FooterToolbar.NonInheritedTools.Items);
            return tools;
        }

        /// <summary>Right-clicking the control opens the popup menu tool with this key.</summary>
        public void SetContextMenuUltra(Control control, string popupMenuKey)
        {
            control.MouseUp += (sender, e) =>
            {
                if (e.Button != MouseButtons.Right || !Tools.Exists(popupMenuKey))
                {
                    return;
                }

                PopupMenuTool popup = Tools[popupMenuKey] as PopupMenuTool;
                if (popup != null && popup.RaiseBeforeToolDropdown())
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    ToolUi.FillMenu(menu.Items, popup.Tools.Items);
                    if (menu.Items.Count > 0)
                    {
                        menu.Show(control, e.Location);
                    }
                }
            };
        }
    }

    /// <summary>
    /// A strip along one side of the form holding the manager's toolbars. The top area of a manager
    /// whose ribbon is visible draws the ribbon; the other areas stay empty.
    /// </summary>
    public class UltraToolbarsDockArea : Panel
    {
        private UltraToolbarsManager mToolbarsManager;
        private DockedPosition mDockedPosition;

        public UltraToolbarsDockArea()
        {
            Size = Size.Empty;
            Dock = DockStyle.Top;
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return mToolbarsManager; }
            set { mToolbarsManager = value; mToolbarsManager?.RegisterDockArea(this); }
        }

        public DockedPosition DockedPosition
        {
            get { return mDockedPosition; }
            set
            {
                mDockedPosition = value;
                Dock = value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : value == DockedPosition.Bottom ? DockStyle.Bottom : DockStyle.Top;
            }
        }

        public int InitialResizeAreaExtent { get; set; }

        internal void Build()
        {
            Controls.Clear();
            if (mToolbarsManager == null || mDockedPosition != DockedPosition.Top || !mToolbarsManager.Ribbon.Visible)
            {
                Size = Size.Empty;
                return;
            }

            Ribbon ribbon = mToolbarsManager.Ribbon;
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (RibbonTab tab in ribbon.NonInheritedRibbonTabs)
            {
                TabPage page = new TabPage(tab.Caption);
                FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (RibbonGroup group in tab.Groups)
                {
                    GroupBox box = new GroupBox { Text = group.Caption, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    FlowLayoutPanel tools = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Fill, MaximumSize = new Size(0, 84), FlowDirection = FlowDirection.TopDown };
                    foreach (ToolBase tool in group.Tools.Items)
                    {
                        tools.Controls.Add(ToolUi.CreateControl(tool, FindForm()));
                    }

                    box.Controls.Add(tools);
                    groups.Controls.Add(box);
                }

                page.Controls.Add(groups);
                tabs.TabPages.Add(page);
            }

            MenuStrip strip = new MenuStrip { Dock = DockStyle.Top };
            ToolStripMenuItem application = new ToolStripMenuItem(string.IsNullOrEmpty(ribbon.Caption) ? "File" : ribbon.Caption);
            ToolUi.FillMenu(application.DropDownItems, ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.Items.Concat(ribbon.ApplicationMenu.FooterToolbar.NonInheritedTools.Items));
            strip.Items.Add(application);
            foreach (ToolBase tool in ribbon.QuickAccessToolbar.NonInheritedTools.Items)
            {
                strip.Items.Add(ToolUi.CreateMenuItem(tool));
            }

            Controls.Add(tabs);
            Controls.Add(strip);
            // The ribbon area gets this fixed height in this stub, unlike Infragistics, which
            // sizes the dock area to fit the ribbon it draws.
            Height = 150;
        }
    }

    /// <summary>Builds framework controls and menu items that mirror tools and route clicks to them.</summary>
    internal static class ToolUi
    {
        internal static void Click(ToolBase tool)
        {
            StateButtonTool state = tool as StateButtonTool;
            ToolBase root = tool.Root;
            if (state != null)
            {
                OptionSet set = state.OptionSet;
                if (state.Checked && set != null && !set.AllowAllUp)
                {
                    root.Manager?.RaiseToolClick(tool);
                }
                else
                {
                    state.Checked = !state.Checked;
                }
            }
            else
            {
                root.Manager?.RaiseToolClick(tool);
            }
        }

        internal static Control CreateControl(ToolBase tool, Form form)
        {
            Control control;
            if (tool is TextBoxTool || tool is ComboBoxTool)
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = new Padding(1) };
                Label label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
                panel.Controls.Add(label);
                if (tool is TextBoxTool)
                {
                    TextBox box = new TextBox { Width = 70 };
                    box.Leave += (s, e) => ((TextBoxTool)tool).Text = box.Text;
                    box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { ((TextBoxTool)tool).Text = box.Text; } };
                    panel.Controls.Add(box);
                    EventHandler update = (s, e) => { label.Text = tool.CaptionResolved; box.Text = ((TextBoxTool)tool).Text; panel.Enabled = tool.SharedProps.Enabled; panel.Visible = tool.VisibleResolved; };
                    Bind(tool, panel, update);
                }
                else
                {
                    ComboBoxTool comboTool = (ComboBoxTool)tool;
                    ComboBox combo = new ComboBox { Width = 60, DropDownStyle = ComboBoxStyle.DropDownList };
                    bool filling = false;
                    combo.SelectedIndexChanged += (s, e) => { if (!filling && combo.SelectedItem is ValueListItem) { comboTool.Value = ((ValueListItem)combo.SelectedItem).DataValue; } };
                    panel.Controls.Add(combo);
                    EventHandler update = (s, e) =>
                    {
                        filling = true;
                        label.Text = tool.CaptionResolved;
                        combo.Items.Clear();
                        foreach (ValueListItem item in comboTool.ValueList.ValueListItems)
                        {
                            combo.Items.Add(item);
                            if (Equals(item.DataValue, comboTool.Value))
                            {
                                combo.SelectedItem = item;
                            }
                        }

                        panel.Enabled = tool.SharedProps.Enabled;
                        panel.Visible = tool.VisibleResolved;
                        filling = false;
                    };
                    comboTool.ValueList.ValueListItems.Changed += update;
                    Bind(tool, panel, update);
                }

                return panel;
            }

            if (tool is StateButtonTool)
            {
                CheckBox check = new CheckBox { Appearance = System.Windows.Forms.Appearance.Button, AutoCheck = false, AutoSize = true, Margin = new Padding(1) };
                check.Click += (s, e) => Click(tool);
                Bind(tool, check, (s, e) => { check.Text = tool.CaptionResolved; check.Checked = ((StateButtonTool)tool).Checked; check.Enabled = tool.SharedProps.Enabled; check.Visible = tool.VisibleResolved; });
                control = check;
            }
            else
            {
                Button button = new Button { AutoSize = true, Margin = new Padding(1) };
                button.Click += (s, e) => DropDownOrClick(tool, button, form);
                Bind(tool, button, (s, e) => { button.Text = tool.CaptionResolved + (tool is PopupGalleryTool || tool is PopupMenuTool || tool is PopupControlContainerTool ? " \u25BE" : string.Empty); button.Enabled = tool.SharedProps.Enabled; button.Visible = tool.VisibleResolved; });
                control = button;
            }

            return control;
        }

        private static void DropDownOrClick(ToolBase tool, Control owner, Form form)
        {
            ToolBase root = tool.Root;
            if (root is PopupGalleryTool)
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                foreach (GalleryToolItem item in ((PopupGalleryTool)root).ItemsInternal)
                {
                    GalleryToolItem picked = item;
                    menu.Items.Add(string.IsNullOrEmpty(item.Title) ? item.Key : item.Title, null, (s, e) => ((PopupGalleryTool)root).ClickItem(picked));
                }

                menu.Show(owner, new Point(0, owner.Height));
            }
            else if (root is PopupMenuTool)
            {
                if (root.RaiseBeforeToolDropdown())
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    FillMenu(menu.Items, ((PopupMenuTool)root).Tools.Items);
                    menu.Show(owner, new Point(0, owner.Height));
                }
            }
            else if (root is PopupControlContainerTool)
            {
                string name = ((PopupControlContainerTool)root).ControlName;
                Control hosted = form == null || string.IsNullOrEmpty(name) ? null : form.Controls.Find(name, true).FirstOrDefault();
                if (hosted != null)
                {
                    hosted.Parent?.Controls.Remove(hosted);
                    ToolStripDropDown drop = new ToolStripDropDown();
                    drop.Items.Add(new ToolStripControlHost(hosted) { AutoSize = false, Size = new Size(200, 45) });
                    drop.Show(owner, new Point(0, owner.Height));
                }
            }
            else
            {
                Click(tool);
            }
        }

        internal static void FillMenu(ToolStripItemCollection items, IEnumerable<ToolBase> tools)
        {
            foreach (ToolBase tool in tools)
            {
                if (!tool.VisibleResolved)
                {
                    continue;
                }

                if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
                {
                    items.Add(new ToolStripSeparator());
                }

                items.Add(CreateMenuItem(tool));
            }
        }

        internal static ToolStripMenuItem CreateMenuItem(ToolBase tool)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(tool.CaptionResolved) { Enabled = tool.SharedProps.Enabled, ToolTipText = tool.SharedProps.ToolTipText };
            PopupMenuTool popup = tool.Root as PopupMenuTool ?? tool as PopupMenuTool;
            if (popup != null)
            {
                FillMenu(item.DropDownItems, (tool as PopupMenuTool ?? popup).Tools.Items);
            }
            else
            {
                StateButtonTool state = tool as StateButtonTool;
                item.Checked = state != null && state.Checked;
                item.Click += (s, e) => Click(tool);
            }

            tool.SharedProps.Changed += (s, e) => { item.Enabled = tool.SharedProps.Enabled; item.Text = tool.CaptionResolved; if (tool is StateButtonTool) { item.Checked = ((StateButtonTool)tool).Checked; } };
            return item;
        }

        private static void Bind(ToolBase tool, Control control, EventHandler update)
        {
            update(tool, EventArgs.Empty);
            tool.SharedProps.Changed += update;
            tool.InstanceProps.Changed += update;
        }
    }
}
