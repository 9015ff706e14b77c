/*
 * Builds the editor for customizing tools, tasks and menus. The top left holds the toolbox tree
 * and its toolbar, the top right holds six tree-plus-toolbar group panels, and a properties panel
 * sits underneath. Every tree gets the same PropertiesPanel, so the property grid of whichever
 * tree is being edited appears in that one spot. The internal methods take an ECXDataTree and
 * compare it by reference against TemplateExtensionManager's seven data trees. They route refresh,
 * reselect, clear and select requests to the matching tree view; a tree that matches none of them
 * is ignored. The constructor must run InitializeComponent before InitializeGroupPanel, because
 * the group panels use PropertiesPanel and VerticalSplitContainer, which the designer code
 * creates.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Bentley.UI.Controls.WinForms;
using Bentley.UI;
using Bentley.Internal;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.MicroStation.Templates.Support;
using Task = Bentley.MicroStation.Templates.Support.Task;

namespace Bentley.MicroStation.Templates
{
	/// <summary>
	/// ToolBoxTree is set by InitializeComponent and the six other tree fields by the
	/// Create...GroupPanel methods. The dispatch methods below dereference these fields directly,
	/// which works once the constructor has finished.
	/// </summary>
	public class EditToolsControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Built in InitializeGroupPanel rather than by the designer, so it does not appear in
		/// InitializeComponent.
		/// </summary>
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanelContainer MasterGroupContainer;
		/// <summary>
		/// The six group panel fields are kept so SelectNodeToEdit can select the panel that owns a
		/// node before selecting the node itself.
		/// </summary>
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel TaskPanel;
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel MainTaskPanel;
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel MainMenuPanel;
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel ContextMenuPanel;
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel ViewPopupMenuPanel;
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel TentativePopupMenuPanel;
        /// <summary>
        /// Root docked panel with a minimum size of 435 by 400 and a 3-pixel padding around the
        /// split containers.
        /// </summary>
        private System.Windows.Forms.Panel MainToolsPanel;
        /// <summary>
        /// Designer component container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// The six tree fields below are assigned as a side effect of the matching
		/// Create...GroupPanel method, not by the designer.
		/// </summary>
		private ContextMenusTree ContextMenusTreeView;
		private MainMenuTree MainMenuTreeView;
		private MainTasksTree MainTasksTreeView;
		private TasksTree TasksTreeView;
		private ViewPopupMenusTree ViewPopupMenusTreeView;
		private TentativePopupMenusTree TentativePopupMenusTreeView;
        /// <summary>
        /// Horizontal orientation stacks its panes: the upper pane, 270 pixels high, holds
        /// VerticalSplitContainer and the lower pane holds PropertiesGroupBox.
        /// </summary>
        private System.Windows.Forms.SplitContainer HorizontalSplitContainer;
        /// <summary>
        /// Left pane holds the toolbox toolbar and tree, and the right pane receives
        /// MasterGroupContainer. Both panes have a minimum width of 210.
        /// </summary>
        private System.Windows.Forms.SplitContainer VerticalSplitContainer;
        private System.Windows.Forms.Panel ToolboxTreePanel;
        private System.Windows.Forms.GroupBox PropertiesGroupBox;
        /// <summary>
        /// Shared host passed to every tree's constructor, so all seven trees show their property
        /// grids in this same panel.
        /// </summary>
        private System.Windows.Forms.Panel PropertiesPanel;
        /// <summary>
        /// Constructed in InitializeComponent with PropertiesPanel, which is created a few
        /// statements earlier so the reference is not null.
        /// </summary>
        private ToolsTree ToolBoxTree;
        private ToolsToolBar ToolBar;

		/// <summary>
		/// Order matters. The designer controls must exist before the group panels are built, and
		/// ToolBoxTree needs its ToolBar before it loads.
		/// </summary>
		public EditToolsControl()
		{
		    InitializeComponent();
			InitializeGroupPanel();
			// The designer sets no text for the group box, so the label comes from the localized
			// string table at run time.
			this.PropertiesGroupBox.Text = TemplateManager.GetLocalizedString("LABEL_Properties");
             
			//setup the toolbox tab - this must be done after InitializeComponents
			ToolBoxTree.Initialize(ToolBar);
			// Every first load in this control passes false. RefreshTreeData reloads with true,
			// except for the menu tree, which uses the parameterless Load.
			ToolBoxTree.Load(false);
		}

        /// <summary>
        /// Only the first child of the panel is inspected, and it is cast to TemplateDataGrid. The
        /// clear is delegated to that grid's parent through IPropertyGridParent. An empty panel
        /// leaves everything unchanged. Being static, it works on any panel that follows this child
        /// layout.
        /// </summary>
        internal static void ClearToolsTabPropertyGrid(Panel toolsDetailPanel)
        {
            if (toolsDetailPanel.Controls.Count > 0)
            {
                TemplateDataGrid templateGrid = toolsDetailPanel.Controls[0] as TemplateDataGrid;
                IPropertyGridParent parent = templateGrid.Parent as IPropertyGridParent;
                parent.ClearPropertyGrid();
            }
        }

		/// <summary>
		/// Template shared by all six group panel factories. The header title is localized, and the
		/// content holds treeViewPanel, which contains the toolbar plus childPanel hosting the
		/// tree. This is the only group panel created with GroupDisplayState.Default; the other
		/// five use None.
		/// </summary>
		private GroupPanel CreateTaskGroupPanel()
		{
			GroupPanel taskGroupPanel = new GroupPanel();
			taskGroupPanel.DisplayState = GroupDisplayState.Default;
			taskGroupPanel.ContentPanel.RecolorChildren = false;
            taskGroupPanel.Header.Title = TemplateManager.GetLocalizedString("EDITMODE_Tasks");

			Panel treeViewPanel = new Panel();
            Panel childPanel = new Panel();

			TasksTree taskTreeView	= new TasksTree(PropertiesPanel);
			// The toolbar takes the tree in its constructor and the tree then takes the toolbar in
			// Initialize, so each ends up referencing the other; the toolbar must exist before
			// Initialize.
			TasksToolBar tasksToolBar = new TasksToolBar(taskTreeView);
			taskTreeView.Initialize(tasksToolBar);
			tasksToolBar.Location = new System.Drawing.Point(0, 0);
			// The 25-pixel toolbar height matches the y offset of 25 given to childPanel below, so
			// the tree area starts under the toolbar.
			tasksToolBar.Size = new System.Drawing.Size(215, 25);
			tasksToolBar.TabIndex = 0;

			// childPanel is added to treeViewPanel before the toolbar. Both then lie inside a
			// panel docked to Fill within the group's content area.
			taskGroupPanel.ContentPanel.Controls.Add(treeViewPanel);
			treeViewPanel.Controls.Add(childPanel);
			treeViewPanel.Controls.Add(tasksToolBar);
			treeViewPanel.Dock = DockStyle.Fill;
			treeViewPanel.Location = new Point(0,0);
			treeViewPanel.Size = new System.Drawing.Size(100,100);

			childPanel.Controls.Add(taskTreeView);
			childPanel.Location = new Point(0,25);
			childPanel.Size = new System.Drawing.Size(100,100);
			childPanel.Dock = DockStyle.Fill;

			taskTreeView.Location = new Point(0,0);
			taskTreeView.Size = new System.Drawing.Size(100, 100);
			taskTreeView.Dock = DockStyle.Fill;
			// The tree is loaded only after it is docked into its panels and paired with its
			// toolbar.
			taskTreeView.Load(false);

			// Storing the tree in its field here lets the data-tree dispatch methods reach it;
			// InitializeGroupPanel separately stores the returned group panel.
			TasksTreeView = taskTreeView;

			return taskGroupPanel;
		}

		/// <summary>
		/// Same layout as CreateTaskGroupPanel, with DisplayState None, the main task tree type and
		/// its own localized title.
		/// </summary>
		private GroupPanel CreateMainTaskGroupPanel()
		{
			GroupPanel mainTaskGroupPanel = new GroupPanel();
			mainTaskGroupPanel.DisplayState = GroupDisplayState.None;
			mainTaskGroupPanel.ContentPanel.RecolorChildren = false;
            mainTaskGroupPanel.Header.Title = TemplateManager.GetLocalizedString("EDITMODE_MainTask");

			Panel treeViewPanel = new Panel();
            Panel childPanel = new Panel();

			MainTasksTree mainTaskTreeView = new MainTasksTree(PropertiesPanel);
			MainTasksToolBar mainTasksToolBar = new MainTasksToolBar(mainTaskTreeView);
			mainTaskTreeView.Initialize(mainTasksToolBar);
			mainTasksToolBar.Location = new System.Drawing.Point(0, 0);
			mainTasksToolBar.Size = new System.Drawing.Size(215, 25);
			mainTasksToolBar.TabIndex = 0;

			mainTaskGroupPanel.ContentPanel.Controls.Add(treeViewPanel);
			treeViewPanel.Controls.Add(childPanel);
			treeViewPanel.Controls.Add(mainTasksToolBar);
			treeViewPanel.Dock = DockStyle.Fill;
			treeViewPanel.Location = new Point(0,0);
			treeViewPanel.Size = new System.Drawing.Size(100,100);

			childPanel.Controls.Add(mainTaskTreeView);
			childPanel.Location = new Point(0,25);
			childPanel.Size = new System.Drawing.Size(100,100);
			childPanel.Dock = DockStyle.Fill;

			mainTaskTreeView.Location = new Point(0,0);
			mainTaskTreeView.Size = new System.Drawing.Size(100, 100);
			mainTaskTreeView.Dock = DockStyle.Fill;
			mainTaskTreeView.Load(false);

			MainTasksTreeView = mainTaskTreeView;

			return mainTaskGroupPanel;
		}

		/// <summary>
		/// Same layout as the other factories, except that the menu tree loads through the
		/// parameterless Load. RefreshTreeData also reloads it that way.
		/// </summary>
		private GroupPanel CreateMenuGroupPanel()
		{
			GroupPanel menuGroupPanel = new GroupPanel();
			menuGroupPanel.DisplayState = GroupDisplayState.None;
			menuGroupPanel.ContentPanel.RecolorChildren = false;
            menuGroupPanel.Header.Title = TemplateManager.GetLocalizedString("EDITMODE_Menu");

			Panel treeViewPanel = new Panel();
            Panel childPanel = new Panel();

			MainMenuTree menuTreeView = new MainMenuTree(PropertiesPanel);
			MainMenuToolBar menuToolBar = new MainMenuToolBar(menuTreeView);
			menuTreeView.Initialize(menuToolBar);
			menuToolBar.Location = new System.Drawing.Point(0, 0);
			menuToolBar.Size = new System.Drawing.Size(215, 25);
			menuToolBar.TabIndex = 0;

			menuGroupPanel.ContentPanel.Controls.Add(treeViewPanel);
			treeViewPanel.Controls.Add(childPanel);			
			treeViewPanel.Controls.Add(menuToolBar);
			treeViewPanel.Dock = DockStyle.Fill;
			treeViewPanel.Location = new Point(0,0);
			treeViewPanel.Size = new System.Drawing.Size(100,100);
			
			childPanel.Controls.Add(menuTreeView);
			childPanel.Location = new Point(0,25);
			childPanel.Size = new System.Drawing.Size(100,100);
			childPanel.Dock = DockStyle.Fill;

			menuTreeView.Location = new Point(0,0);
			menuTreeView.Size = new System.Drawing.Size(100, 100);
			menuTreeView.Dock = DockStyle.Fill;
			// Parameterless overload, unlike the Load(false) calls made for the other trees.
			menuTreeView.Load();

			MainMenuTreeView = menuTreeView;

			return menuGroupPanel;
		}

		/// <summary>
		/// Same layout as the other factories, built for the right-click menu tree and its toolbar.
		/// </summary>
		private GroupPanel CreateContextMenuGroupPanel()
		{
			GroupPanel contextMenuGroupPanel = new GroupPanel();
			contextMenuGroupPanel.DisplayState = GroupDisplayState.None;
			contextMenuGroupPanel.ContentPanel.RecolorChildren = false;
            contextMenuGroupPanel.Header.Title = TemplateManager.GetLocalizedString("EDITMODE_RightClickMenus");

			Panel treeViewPanel = new Panel();
            Panel childPanel = new Panel();

			ContextMenusTree contextMenuTreeView = new ContextMenusTree(PropertiesPanel);
			ContextMenusToolBar contextMenusToolBar = new ContextMenusToolBar(contextMenuTreeView);
			contextMenuTreeView.Initialize(contextMenusToolBar);
			contextMenusToolBar.Location = new System.Drawing.Point(0, 0);
			contextMenusToolBar.Size = new System.Drawing.Size(215, 25);
			contextMenusToolBar.TabIndex = 0;

			contextMenuGroupPanel.ContentPanel.Controls.Add(treeViewPanel);
			treeViewPanel.Controls.Add(childPanel);			
			treeViewPanel.Controls.Add(contextMenusToolBar);
			treeViewPanel.Dock = DockStyle.Fill;
			treeViewPanel.Location = new Point(0,0);
			treeViewPanel.Size = new System.Drawing.Size(100,100);
			
			childPanel.Controls.Add(contextMenuTreeView);
			childPanel.Location = new Point(0,25);
			childPanel.Size = new System.Drawing.Size(100,100);
			childPanel.Dock = DockStyle.Fill;

			contextMenuTreeView.Location = new Point(0,0);
			contextMenuTreeView.Size = new System.Drawing.Size(100, 100);
			contextMenuTreeView.Dock = DockStyle.Fill;
			contextMenuTreeView.Load(false);
			ContextMenusTreeView = contextMenuTreeView;

			return contextMenuGroupPanel;
		}

		/// <summary>
		/// Same layout as the other factories, built for the view popup menu tree and its toolbar.
		/// </summary>
		private GroupPanel CreateViewPopupMenuGroupPanel()
		{
			GroupPanel popupMenuGroupPanel = new GroupPanel();
			popupMenuGroupPanel.DisplayState = GroupDisplayState.None;
			popupMenuGroupPanel.ContentPanel.RecolorChildren = false;
            popupMenuGroupPanel.Header.Title = TemplateManager.GetLocalizedString("EDITMODE_ViewPopupMenus");

			Panel treeViewPanel = new Panel();
            Panel childPanel = new Panel();

			ViewPopupMenusTree popupMenuTreeView = new ViewPopupMenusTree(PropertiesPanel);
			ViewPopupMenusToolBar popupMenusToolBar = new ViewPopupMenusToolBar(popupMenuTreeView);
			popupMenuTreeView.Initialize(popupMenusToolBar);
			popupMenusToolBar.Location = new System.Drawing.Point(0, 0);
			popupMenusToolBar.Size = new System.Drawing.Size(215, 25);
			popupMenusToolBar.TabIndex = 0;

			popupMenuGroupPanel.ContentPanel.Controls.Add(treeViewPanel);
			treeViewPanel.Controls.Add(childPanel);			
			treeViewPanel.Controls.Add(popupMenusToolBar);
			treeViewPanel.Dock = DockStyle.Fill;
			treeViewPanel.Location = new Point(0,0);
			treeViewPanel.Size = new System.Drawing.Size(100,100);
			
			childPanel.Controls.Add(popupMenuTreeView);
			childPanel.Location = new Point(0,25);
			childPanel.Size = new System.Drawing.Size(100,100);
			childPanel.Dock = DockStyle.Fill;

			popupMenuTreeView.Location = new Point(0,0);
			popupMenuTreeView.Size = new System.Drawing.Size(100, 100);
			popupMenuTreeView.Dock = DockStyle.Fill;
			popupMenuTreeView.Load(false);
    
			ViewPopupMenusTreeView = popupMenuTreeView;

			return popupMenuGroupPanel;
		}

		/// <summary>
		/// Same layout as the other factories, built for the tentative popup menu tree and its
		/// toolbar.
		/// </summary>
		private GroupPanel CreateTentativePopupMenuGroupPanel()
		{
			GroupPanel popupMenuGroupPanel = new GroupPanel();
			popupMenuGroupPanel.DisplayState = GroupDisplayState.None;
			popupMenuGroupPanel.ContentPanel.RecolorChildren = false;
		    popupMenuGroupPanel.Header.Title = TemplateManager.GetLocalizedString("EDITMODE_TentativePopupMenus");

		    Panel treeViewPanel = new Panel();
			Panel childPanel = new Panel();

			TentativePopupMenusTree popupMenuTreeView = new TentativePopupMenusTree(PropertiesPanel);
			TentativePopupMenusToolBar tentativePopupMenusToolBar = new TentativePopupMenusToolBar(popupMenuTreeView);
			popupMenuTreeView.Initialize(tentativePopupMenusToolBar);
			tentativePopupMenusToolBar.Location = new System.Drawing.Point(0, 0);
			tentativePopupMenusToolBar.Size = new System.Drawing.Size(215, 25);
			tentativePopupMenusToolBar.TabIndex = 0;

			popupMenuGroupPanel.ContentPanel.Controls.Add(treeViewPanel);
			treeViewPanel.Controls.Add(childPanel);			
			treeViewPanel.Controls.Add(tentativePopupMenusToolBar);
			treeViewPanel.Dock = DockStyle.Fill;
			treeViewPanel.Location = new Point(0,0);
			treeViewPanel.Size = new System.Drawing.Size(100,100);
			
			childPanel.Controls.Add(popupMenuTreeView);
			childPanel.Location = new Point(0,25);
			childPanel.Size = new System.Drawing.Size(100,100);
			childPanel.Dock = DockStyle.Fill;

			popupMenuTreeView.Location = new Point(0,0);
			popupMenuTreeView.Size = new System.Drawing.Size(100, 100);
			popupMenuTreeView.Dock = DockStyle.Fill;
			popupMenuTreeView.Load(false);

			TentativePopupMenusTreeView = popupMenuTreeView;

			return popupMenuGroupPanel;
		}

		/// <summary>
		/// Creates the group container with a settings name, fills it with the six group panels and
		/// places it in the right pane of VerticalSplitContainer. Only one group can be open at a
		/// time, and the groups cannot be reordered.
		/// </summary>
		private void InitializeGroupPanel()
		{
			MasterGroupContainer = new GroupPanelContainer("CustomizeToolsGroupPanelSettings");
			MasterGroupContainer.AllowGroupPanelReordering = false; 
			MasterGroupContainer.AllowMultipleOpenGroups = false;
			MasterGroupContainer.Dock = DockStyle.Fill;
			// With the Numbered preset, the group panels are numbered in the order they are added
			// below.
			MasterGroupContainer.LayoutPreset = GroupLayoutPreset.Numbered;
			MasterGroupContainer.Location = new Point(0,0);
	
			// Each assignment stores the panel in its field and adds it in one step. The add order
			// sets the display order: tasks, main task, menu, right-click, view popup, tentative
			// popup.
			MasterGroupContainer.Controls.Add(this.TaskPanel	= CreateTaskGroupPanel());
			MasterGroupContainer.Controls.Add(this.MainTaskPanel= CreateMainTaskGroupPanel());
			MasterGroupContainer.Controls.Add(this.MainMenuPanel= CreateMenuGroupPanel());
			MasterGroupContainer.Controls.Add(this.ContextMenuPanel= CreateContextMenuGroupPanel());
			MasterGroupContainer.Controls.Add(this.ViewPopupMenuPanel= CreateViewPopupMenuGroupPanel());
			MasterGroupContainer.Controls.Add(this.TentativePopupMenuPanel= CreateTentativePopupMenuGroupPanel());

            // NOTE: We need to place the container into one of the child panels so that DockStyle.Fill will work.
            this.VerticalSplitContainer.Panel2.Controls.Add(MasterGroupContainer);
		}

		/// <summary>
		/// Passing false turns off the matching tree's property grid refreshes. Passing true turns
		/// them back on and, when changedProperty is not null, sends the grid one
		/// InstanceDataChanged with a null sender. If the tree has no property grid, or the data
		/// tree matches none of the seven, nothing happens.
		/// </summary>
		internal void EnablePropertyGridInstanceChangeProcessing(ECXDataTree dataTree, bool enable, ECObjects.Instance.IECPropertyValue changedProperty)
		{
            if (dataTree == TemplateExtensionManager.ToolBoxDataTree)
			{
				if (null != this.ToolBoxTree.PropertyGrid)
				{
					this.ToolBoxTree.PropertyGrid.AllowRefreshes = enable;
                    // The change event is replayed only when refreshes are being turned back on.
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.ToolBoxTree.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
            else if (dataTree == TemplateExtensionManager.TaskDataTree)
			{
				if (null != this.TasksTreeView.PropertyGrid)
				{
					this.TasksTreeView.PropertyGrid.AllowRefreshes = enable;
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.TasksTreeView.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
			else if (dataTree == TemplateExtensionManager.MainTaskDataTree)
			{
				if (null != this.MainTasksTreeView.PropertyGrid)
				{
					this.MainTasksTreeView.PropertyGrid.AllowRefreshes = enable;
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.MainTasksTreeView.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
			else if (dataTree == TemplateExtensionManager.MenuDataTree)
			{
				if (null != this.MainMenuTreeView.PropertyGrid)
				{
					this.MainMenuTreeView.PropertyGrid.AllowRefreshes = enable;
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.MainMenuTreeView.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
			else if (dataTree == TemplateExtensionManager.ContextMenuDataTree)
			{
				if (null != this.ContextMenusTreeView.PropertyGrid)
				{
					this.ContextMenusTreeView.PropertyGrid.AllowRefreshes = enable;
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.ContextMenusTreeView.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
			else if (dataTree == TemplateExtensionManager.ViewPopupMenuDataTree)
			{
				if (null != this.ViewPopupMenusTreeView.PropertyGrid)
				{
					this.ViewPopupMenusTreeView.PropertyGrid.AllowRefreshes = enable;
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.ViewPopupMenusTreeView.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
			else if (dataTree == TemplateExtensionManager.TentativePopupMenuDataTree)
			{
				if (null != this.TentativePopupMenusTreeView.PropertyGrid)
				{
					this.TentativePopupMenusTreeView.PropertyGrid.AllowRefreshes = enable;
                    if (enable && null != changedProperty)
                    {
                        ECObjects.Instance.ECPropertyValueChangedEventArgs args = new ECObjects.Instance.ECPropertyValueChangedEventArgs(changedProperty);
                        this.TentativePopupMenusTreeView.PropertyGrid.InstanceDataChanged(null, args);
                    }
				}
			}
		}

		/// <summary>
		/// Path example: an empty path on a visible tree with three root nodes finds nothing, so
		/// Nodes[0] is selected. A path that matches a node makes that node visible, expands it if
		/// it has children, and selects it. A hidden tree is left alone, and an empty tree selects
		/// nothing.
		/// </summary>
		private void ReselectNodeInMultiSelectTreeView(Bentley.UI.Controls.WinForms.MultiSelectTreeView treeView, string selectedNodePath)
		{
			// don't try to reselect nodes for non-visible trees
			if (false == treeView.Visible)
			{
				return;
			}

			TreeNode resultNode = null;
            // GetNodeCount(false) counts only root nodes, so the path lookup runs when the tree
            // has at least one root.
            if (selectedNodePath.Length > 0 && treeView.GetNodeCount(false) > 0)
            {
                resultNode = CustomizeDialog.FindNodeByPath(selectedNodePath, treeView.Nodes);
            }
			if (null == resultNode)
			{
                if (treeView.GetNodeCount(false) > 0)
                {
                    treeView.SelectNode(treeView.Nodes[0], false, false);
                }
			}
			else
			{
				resultNode.EnsureVisible();
                if (resultNode.GetNodeCount(false) > 0)
				{
					resultNode.Expand();
				}
				treeView.SelectNode(resultNode, false, false);
			}
		}

		private void RefreshToolboxEntryNodeNamedToolLabels(TreeNodeCollection nodes)
		{
			// Walks one level of nodes and recurses into children, refreshing the labels of
			// writable item nodes. Null entries are skipped.
			foreach(ToolBoxEntryNode loopEntryNode in nodes)
			{
				if (null == loopEntryNode)
				{
					continue;
				}
				// Worked cases. A writable item node gets its label refreshed. A writable category
				// recurses. A read-only category is skipped entirely. A read-only item node, or
				// any other type with children, recurses into those children.
				if (ToolBoxEntryNodeType.ItemNode == loopEntryNode.NodeType && false == loopEntryNode.IsReadOnly)
				{
					// don't recurse into namedTools as they will never have children and are stored separately from the categories
					loopEntryNode.RefreshToolLabel();
				}
				else if (ToolBoxEntryNodeType.Category == loopEntryNode.NodeType)
				{
					// Read-only categories are not descended into, so writable items under them
					// keep their old labels.
					if (false == loopEntryNode.IsReadOnly)
                {
                    RefreshToolboxEntryNodeNamedToolLabels(loopEntryNode.Nodes);
				}
				}
				else
				{
                    if (loopEntryNode.GetNodeCount(false) > 0)
                    {
                        RefreshToolboxEntryNodeNamedToolLabels(loopEntryNode.Nodes);
                    }
				}
			}
		}

		/// <summary>
		/// Only the task and main task trees are walked; the toolbox and menu trees keep their
		/// labels. An empty tree is skipped.
		/// </summary>
		internal void RefreshNamedToolLabels()
		{
            if (this.TasksTreeView.GetNodeCount(false) > 0)
            {
                RefreshToolboxEntryNodeNamedToolLabels(this.TasksTreeView.Nodes);
            }
            if (this.MainTasksTreeView.GetNodeCount(false) > 0)
            {
                RefreshToolboxEntryNodeNamedToolLabels(this.MainTasksTreeView.Nodes);
            }
		}

		/// <summary>
		/// Reloads the tree matching dataTree and tries to restore its selection. The path of the
		/// first selected node is captured before the reload, then used afterward to find the
		/// equivalent node among the rebuilt nodes.
		/// </summary>
		internal void RefreshTreeData(ECXDataTree dataTree)
		{
			string selectedNodePath = string.Empty;

            if (dataTree == TemplateExtensionManager.ToolBoxDataTree)
			{
				// The TreeView check matters because TreeNode.FullPath throws when the node is no
				// longer attached to a tree. A detached selection leaves the path empty, and the
				// reselect then falls back to the first root.
				if (0 < this.ToolBoxTree.SelectedNodes.Count && null != this.ToolBoxTree.SelectedNodes[0].TreeView)
				{
					selectedNodePath = this.ToolBoxTree.SelectedNodes[0].FullPath;
				}

                this.ToolBoxTree.Load(true);
                this.ReselectNodeInMultiSelectTreeView(this.ToolBoxTree, selectedNodePath);
            }
            else if (dataTree == TemplateExtensionManager.TaskDataTree)
            {
                if (0 < this.TasksTreeView.SelectedNodes.Count && null != this.TasksTreeView.SelectedNodes[0].TreeView)
                {
                    selectedNodePath = this.TasksTreeView.SelectedNodes[0].FullPath;
                }

                this.TasksTreeView.Load(true);
                this.ReselectNodeInMultiSelectTreeView(this.TasksTreeView, selectedNodePath);
            }
            else if (dataTree == TemplateExtensionManager.MainTaskDataTree)
            {
                if (0 < this.MainTasksTreeView.SelectedNodes.Count && null != this.MainTasksTreeView.SelectedNodes[0].TreeView)
                {
                    selectedNodePath = this.MainTasksTreeView.SelectedNodes[0].FullPath;
                }

                this.MainTasksTreeView.Load(true);
                this.ReselectNodeInMultiSelectTreeView(this.MainTasksTreeView, selectedNodePath);
            }
            else if (dataTree == TemplateExtensionManager.MenuDataTree)
            {
                if (0 < this.MainMenuTreeView.SelectedNodes.Count && null != this.MainMenuTreeView.SelectedNodes[0].TreeView)
                {
                    selectedNodePath = this.MainMenuTreeView.SelectedNodes[0].FullPath;
                }

                // Menu tree reloads through the parameterless Load, as at creation, rather than
                // Load(true).
                this.MainMenuTreeView.Load();
                this.ReselectNodeInMultiSelectTreeView(this.MainMenuTreeView, selectedNodePath);
            }
            else if (dataTree == TemplateExtensionManager.ContextMenuDataTree)
            {
                if (0 < this.ContextMenusTreeView.SelectedNodes.Count && null != this.ContextMenusTreeView.SelectedNodes[0].TreeView)
                {
                    selectedNodePath = this.ContextMenusTreeView.SelectedNodes[0].FullPath;
                }

                this.ContextMenusTreeView.Load(true);
                this.ReselectNodeInMultiSelectTreeView(this.ContextMenusTreeView, selectedNodePath);
            }
            else if (dataTree == TemplateExtensionManager.ViewPopupMenuDataTree)
            {
                if (0 < this.ViewPopupMenusTreeView.SelectedNodes.Count && null != this.ViewPopupMenusTreeView.SelectedNodes[0].TreeView)
                {
                    selectedNodePath = this.ViewPopupMenusTreeView.SelectedNodes[0].FullPath;
                }

                this.ViewPopupMenusTreeView.Load(true);
                this.ReselectNodeInMultiSelectTreeView(this.ViewPopupMenusTreeView, selectedNodePath);
            }
            else if (dataTree == TemplateExtensionManager.TentativePopupMenuDataTree)
            {
                if (0 < this.TentativePopupMenusTreeView.SelectedNodes.Count && null != this.TentativePopupMenusTreeView.SelectedNodes[0].TreeView)
                {
                    selectedNodePath = this.TentativePopupMenusTreeView.SelectedNodes[0].FullPath;
                }

                this.TentativePopupMenusTreeView.Load(true);
                this.ReselectNodeInMultiSelectTreeView(this.TentativePopupMenusTreeView, selectedNodePath);
            }
		}

		/// <summary>
		/// Delegates to the tree's own ClearPropertyGrid rather than to its PropertyGrid, so it
		/// does not check PropertyGrid for null as the other dispatch methods do.
		/// </summary>
		internal void ClearPropertyGridInstanceChangeProcessing(ECXDataTree dataTree)
		{
            if (dataTree == TemplateExtensionManager.ToolBoxDataTree)
			{
				this.ToolBoxTree.ClearPropertyGrid();
			}
            else if (dataTree == TemplateExtensionManager.TaskDataTree)
			{
				this.TasksTreeView.ClearPropertyGrid();
			}
            else if (dataTree == TemplateExtensionManager.MainTaskDataTree)
			{
				this.MainTasksTreeView.ClearPropertyGrid();
			}
            else if (dataTree == TemplateExtensionManager.MenuDataTree)
			{
				this.MainMenuTreeView.ClearPropertyGrid();
			}
            else if (dataTree == TemplateExtensionManager.ContextMenuDataTree)
			{
				this.ContextMenusTreeView.ClearPropertyGrid();
			}
            else if (dataTree == TemplateExtensionManager.ViewPopupMenuDataTree)
			{
				this.ViewPopupMenusTreeView.ClearPropertyGrid();
			}
            else if (dataTree == TemplateExtensionManager.TentativePopupMenuDataTree)
			{
				this.TentativePopupMenusTreeView.ClearPropertyGrid();
			}
		}

		/// <summary>
		/// A null node does nothing. The node's ParentTree picks the target tree. For the six
		/// grouped trees, the owning group panel is selected before the node is selected in its
		/// tree. The toolbox tree sits in its own pane and has no group panel to select.
		/// </summary>
		internal void SelectNodeToEdit(ECXDataTreeNode dataNode)
		{
			if (null == dataNode)
			{
				return;
			}

			ECXDataTree dataTree = dataNode.ParentTree;

            if (dataTree == TemplateExtensionManager.ToolBoxDataTree)
			{
				this.ToolBoxTree.SelectNodeInMultiSelectTreeView(dataNode);
			}
            else if (dataTree == TemplateExtensionManager.TaskDataTree)
			{
				this.TaskPanel.Select();
				this.TasksTreeView.SelectNodeInMultiSelectTreeView(dataNode);
			}
            else if (dataTree == TemplateExtensionManager.MainTaskDataTree)
			{
				this.MainTaskPanel.Select();
				this.MainTasksTreeView.SelectNodeInMultiSelectTreeView(dataNode);
			}
            else if (dataTree == TemplateExtensionManager.MenuDataTree)
			{
				this.MainMenuPanel.Select();
				this.MainMenuTreeView.SelectNodeInMultiSelectTreeView(dataNode);
			}
            else if (dataTree == TemplateExtensionManager.ContextMenuDataTree)
			{
				this.ContextMenuPanel.Select();
				this.ContextMenusTreeView.SelectNodeInMultiSelectTreeView(dataNode);
			}
            else if (dataTree == TemplateExtensionManager.ViewPopupMenuDataTree)
			{
				this.ViewPopupMenuPanel.Select();
				this.ViewPopupMenusTreeView.SelectNodeInMultiSelectTreeView(dataNode);
			}
            else if (dataTree == TemplateExtensionManager.TentativePopupMenuDataTree)
			{
                this.TentativePopupMenuPanel.Select();
				this.TentativePopupMenusTreeView.SelectNodeInMultiSelectTreeView(dataNode);
			}
		}

		/// <summary>
		/// Redraws the matching tree's property grid. Nothing happens if that tree has no grid or
		/// if the data tree matches none of the seven.
		/// </summary>
		public void RefreshPropertyGridData(ECXDataTree dataTree)
		{
            if (dataTree == TemplateExtensionManager.ToolBoxDataTree)
			{
				if (null != this.ToolBoxTree.PropertyGrid)
				{
					this.ToolBoxTree.PropertyGrid.Refresh();
				}
			}
            else if (dataTree == TemplateExtensionManager.TaskDataTree)
			{
				if (null != this.TasksTreeView.PropertyGrid)
				{
					this.TasksTreeView.PropertyGrid.Refresh();
				}
			}
			else if (dataTree == TemplateExtensionManager.MainTaskDataTree)
			{
				if (null != this.MainTasksTreeView.PropertyGrid)
				{
					this.MainTasksTreeView.PropertyGrid.Refresh();
				}
			}
			else if (dataTree == TemplateExtensionManager.MenuDataTree)
			{
				if (null != this.MainMenuTreeView.PropertyGrid)
				{
					this.MainMenuTreeView.PropertyGrid.Refresh();
				}
			}
			else if (dataTree == TemplateExtensionManager.ContextMenuDataTree)
			{
				if (null != this.ContextMenusTreeView.PropertyGrid)
				{
					this.ContextMenusTreeView.PropertyGrid.Refresh();
				}
			}
			else if (dataTree == TemplateExtensionManager.ViewPopupMenuDataTree)
			{
				if (null != this.ViewPopupMenusTreeView.PropertyGrid)
				{
					this.ViewPopupMenusTreeView.PropertyGrid.Refresh();
				}
			}
			else if (dataTree == TemplateExtensionManager.TentativePopupMenuDataTree)
			{
				if(null != this.TentativePopupMenusTreeView.PropertyGrid)
				{
					this.TentativePopupMenusTreeView.PropertyGrid.Refresh();
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit dispose. The base class is called in
			// both cases so the child controls are disposed too.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditToolsControl));
            this.MainToolsPanel = new System.Windows.Forms.Panel();
            this.HorizontalSplitContainer = new System.Windows.Forms.SplitContainer();
            this.PropertiesGroupBox = new System.Windows.Forms.GroupBox();
            this.PropertiesPanel = new System.Windows.Forms.Panel();
            this.VerticalSplitContainer = new System.Windows.Forms.SplitContainer();
            this.ToolboxTreePanel = new System.Windows.Forms.Panel();
            this.ToolBoxTree = new Bentley.MicroStation.Templates.ToolsTree(this.PropertiesPanel);
            this.ToolBar = new Bentley.MicroStation.Templates.ToolsToolBar(this.ToolBoxTree);
            this.MainToolsPanel.SuspendLayout();
            this.HorizontalSplitContainer.Panel1.SuspendLayout();
            this.HorizontalSplitContainer.Panel2.SuspendLayout();
            this.HorizontalSplitContainer.SuspendLayout();
            this.PropertiesGroupBox.SuspendLayout();
            this.VerticalSplitContainer.Panel1.SuspendLayout();
            this.VerticalSplitContainer.SuspendLayout();
            this.ToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainToolsPanel
            // 
            this.MainToolsPanel.Controls.Add(this.HorizontalSplitContainer);
            this.MainToolsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainToolsPanel.Location = new System.Drawing.Point(0, 0);
            this.MainToolsPanel.MinimumSize = new System.Drawing.Size(435, 400);
            this.MainToolsPanel.Name = "MainToolsPanel";
            this.MainToolsPanel.Padding = new System.Windows.Forms.Padding(3);
            this.MainToolsPanel.Size = new System.Drawing.Size(604, 453);
            this.MainToolsPanel.TabIndex = 2;
            // 
            // HorizontalSplitContainer
            // 
            this.HorizontalSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HorizontalSplitContainer.Location = new System.Drawing.Point(3, 3);
            this.HorizontalSplitContainer.Name = "HorizontalSplitContainer";
            this.HorizontalSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // HorizontalSplitContainer.Panel1
            // 
            this.HorizontalSplitContainer.Panel1.Controls.Add(this.VerticalSplitContainer);
            // 
            // HorizontalSplitContainer.Panel2
            // 
            this.HorizontalSplitContainer.Panel2.Controls.Add(this.PropertiesGroupBox);
            this.HorizontalSplitContainer.Size = new System.Drawing.Size(598, 447);
            this.HorizontalSplitContainer.SplitterDistance = 270;
            this.HorizontalSplitContainer.TabIndex = 0;
            // 
            // PropertiesGroupBox
            // 
            this.PropertiesGroupBox.Controls.Add(this.PropertiesPanel);
            this.PropertiesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PropertiesGroupBox.Location = new System.Drawing.Point(0, 0);
            this.PropertiesGroupBox.Name = "PropertiesGroupBox";
            this.PropertiesGroupBox.Size = new System.Drawing.Size(598, 173);
            this.PropertiesGroupBox.TabIndex = 1;
            this.PropertiesGroupBox.TabStop = false;
            // 
            // PropertiesPanel
            // 
            this.PropertiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PropertiesPanel.Location = new System.Drawing.Point(3, 16);
            this.PropertiesPanel.Name = "PropertiesPanel";
            this.PropertiesPanel.Size = new System.Drawing.Size(592, 154);
            this.PropertiesPanel.TabIndex = 0;
            // 
            // VerticalSplitContainer
            // 
            this.VerticalSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VerticalSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.VerticalSplitContainer.MinimumSize = new System.Drawing.Size(435, 200);
            this.VerticalSplitContainer.Name = "VerticalSplitContainer";
            // 
            // VerticalSplitContainer.Panel1
            // 
            this.VerticalSplitContainer.Panel1.DockPadding.Top = 3;
            this.VerticalSplitContainer.Panel1.Controls.Add(this.ToolboxTreePanel);
            this.VerticalSplitContainer.Panel1.Controls.Add(this.ToolBar);
            this.VerticalSplitContainer.Panel1MinSize = 210;
            this.VerticalSplitContainer.Panel2MinSize = 210;
            this.VerticalSplitContainer.Size = new System.Drawing.Size(598, 270);
            this.VerticalSplitContainer.SplitterDistance = 215;
            this.VerticalSplitContainer.TabIndex = 2;
            // 
            // ToolboxTreePanel
            // 
            this.ToolboxTreePanel.Controls.Add(this.ToolBoxTree);
            this.ToolboxTreePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ToolboxTreePanel.Location = new System.Drawing.Point(0, 25);
            this.ToolboxTreePanel.Name = "ToolboxTreePanel";
            this.ToolboxTreePanel.Size = new System.Drawing.Size(215, 245);
            this.ToolboxTreePanel.TabIndex = 1;
            // 
            // ToolBoxTree
            // 
            this.ToolBoxTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ToolBoxTree.Location = new System.Drawing.Point(2, 2);
            this.ToolBoxTree.TabIndex = 2;
			this.ToolBoxTree.Size = new System.Drawing.Size(210, 240);
            // 
            // ToolBar
            // 
            this.ToolBar.Location = new System.Drawing.Point(0, 0);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.Size = new System.Drawing.Size(215, 25);
            this.ToolBar.TabIndex = 0;
            // 
            // EditToolsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainToolsPanel);
            this.Name = "EditToolsControl";
            this.Size = new System.Drawing.Size(604, 453);
            this.MainToolsPanel.ResumeLayout(false);
            this.HorizontalSplitContainer.Panel1.ResumeLayout(false);
            this.HorizontalSplitContainer.Panel2.ResumeLayout(false);
            this.HorizontalSplitContainer.ResumeLayout(false);
            this.PropertiesGroupBox.ResumeLayout(false);
            this.VerticalSplitContainer.Panel1.ResumeLayout(false);
            this.VerticalSplitContainer.Panel1.PerformLayout();
            this.VerticalSplitContainer.ResumeLayout(false);
            this.ToolBar.ResumeLayout(false);
            this.ToolBar.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
		#endregion

    }
}
