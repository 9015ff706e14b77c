using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Collections;
using System;
using System.Drawing;
using Bentley.MicroStation.Templates.Support;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using Bentley.Internal.MicroStation;
using ustation = Bentley.Interop.MicroStationDGN;
namespace Bentley.MicroStation.Templates
{
	/// <summary>
	/// Tree that displays the user and application tasks.
	/// </summary>
	public class TasksTree : MultiSelectTreeView, IPropertyGridParent
	{
#region fields

		private bool                m_newNodeAdded = false;

		private TemplateDataGrid    m_PropertyGrid = null;
		private CategoryPropertyFilter m_ToolCategoryFilter = null;
		private TasksToolBar        m_ToolBar = null;
		private Panel				m_PropertiesPanel = null;
		private Bentley.Internal.MicroStation.UndoMark  m_marker = null;
#endregion

#region constructors
		public TasksTree(Panel propertiesPanel)
		{
			Name                        = "TasksTree";
			AllowMultiSelect            = true;

			ForeColor                   = System.Drawing.SystemColors.WindowText;

			BaseShiftModifierNode       = null;
			ImageKey                    = CustomizeIcons.UNKNOWN;
			LabelEdit                   = true;
			SelectNodesMustHaveSameParent = true;

			Dock                        = DockStyle.Fill;

			// and drag and drop stuff
			AllowDrop                   = true;

			DropTarget                  = null;
			AutoScroll                  = false;

			// get rid of ugly square appearing around selection if no specific control is focused
			AllowKeyboardNodeSelection  = true;

            m_PropertiesPanel           = propertiesPanel;

			// create the category filter that will eliminate some categories from the property grid display
			m_ToolCategoryFilter = new CategoryPropertyFilter();
			m_ToolCategoryFilter.AddReadOnlyCategoryName("AppToolReference");
		}
#endregion


		internal TasksToolBar ToolBar
		{
			get { return m_ToolBar; }
		}
		internal TemplateDataGrid PropertyGrid
		{
			get { return m_PropertyGrid; }
		}

		#region public functions

		public void ClearPropertyGrid()
		{
			if (null != m_PropertyGrid)
			{
				// remove events and uncheck checkboxes
				m_PropertyGrid.ClearECInstanceChangeProcessing();
				// The grid is disposed and the panel emptied, so the next refresh builds a new
				// grid.
				m_PropertyGrid.Dispose();
				m_PropertyGrid = null;
				m_PropertiesPanel.Controls.Clear();
			}
		}

		public void SyncyPropertyGridData()
		{
			if (null != m_PropertyGrid && m_PropertyGrid.SelectedDataTreeNodes.Count > 0)
			{
				foreach (ECXDataTreeNode dataNode in m_PropertyGrid.SelectedDataTreeNodes)
				{
					// ignore any read-only nodes
					if (true == dataNode.IsReadOnly)
					{
						continue;
					}
					// Clearing each writable node's cached instances makes the refresh below
					// reload them. Read-only nodes keep theirs.
					dataNode.ECInstanceList.Clear();
				}
			}
			RefreshPropertyGridDisplay();
		}

		#endregion

#region private functions

		internal void CreateAndInitializeImageList()
		{
			// set the image dimensions to 24x24
			System.Drawing.Size imageSize = new System.Drawing.Size(24,24);
			this.ImageList = ToolBoxEntryNode.CreateAndInitializeImageList(imageSize);
		}

		internal void Initialize(TasksToolBar toolbar)
		{
			// create a image list for the tree
			CreateAndInitializeImageList();

			// setup tree events
			SelectNodesMustHaveSameParent    = true;
			this.BeforeLabelEdit            += new NodeLabelEditEventHandler(HandleBeforeLabelEdit);
			this.AfterLabelEdit             += new NodeLabelEditEventHandler(HandleAfterLabelEdit);
			this.BeforeExpand               += new TreeViewCancelEventHandler(HandleBeforeExpand);
			MultiSelectChanged              += new MultiSelectTreeViewEventHandler(HandleTreeNodeSelection);
			this.KeyDown					+= new System.Windows.Forms.KeyEventHandler(HandleKeyDown);
			this.ItemDrag					+= new System.Windows.Forms.ItemDragEventHandler(HandleItemDrag);

			// MultiSelectTreeView events to set drop target nodes
			this.DragOver                   += new System.Windows.Forms.DragEventHandler(HandleDragOver);
			this.DragDrop                   += new System.Windows.Forms.DragEventHandler(HandleDragDrop);
			this.DragLeave                  += new System.EventHandler(HandleDragLeave);

			// create the toolbar
			m_ToolBar = toolbar;
			m_ToolBar.Initialize();

			// create the context menu
			TasksContextMenu contextMenu = new TasksContextMenu(this);
			this.ContextMenuStrip = contextMenu;
			contextMenu.Initialize();
		}
		private void HandleBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// can't edit
			if (null == e.Node)
			{
				e.CancelEdit = true;
				return;
			}

			ToolBoxEntryNode tbenRename = e.Node as ToolBoxEntryNode;
			if (null == tbenRename || true == tbenRename.IsReadOnly)
			{
				e.CancelEdit = true;
				return;
			}
			// Only task containers and task container references can be renamed in place. Every
			// other node type falls through and is cancelled.
			if (ToolBoxEntryNodeType.ToolContainerNode     == tbenRename.NodeType ||
				ToolBoxEntryNodeType.ToolContainerRefNode  == tbenRename.NodeType)
			{
				return;
			}

			e.CancelEdit = true;
		}

		private void HandleAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// The flag is read and reset first, so any exit below leaves it cleared for the next
			// edit.
			bool                dialogAddedNewNode = m_newNodeAdded;
			m_newNodeAdded = false;

			ToolBoxEntryNode tbenRename = null;
			if (null == e.Node || null == e.Label || e.Label.Length < 1)
			{
				e.CancelEdit = true;
			}
			else
			{
				tbenRename = e.Node as ToolBoxEntryNode;
				if (null == tbenRename || true == tbenRename.IsReadOnly)
				{
					e.CancelEdit = true;
				}
				else if (ToolBoxEntryNodeType.ToolContainerNode     != tbenRename.NodeType &&
						 ToolBoxEntryNodeType.ToolContainerRefNode  != tbenRename.NodeType)
				{
					e.CancelEdit = true;
				}
			}

			// the user cancelled the rename do nothing and return
			if (true == e.CancelEdit)
			{
				// if a new group node is added, LabelEdit is temporarily turned on. So when LabelEdit is turned off again
				// refresh the task tools so that the newly added node with the default name is not shown
				if (true == dialogAddedNewNode)
				{
					TemplateExtensionManager.RefreshTaskTools();
				}

				return;
			}

			// get the ECXDataTreeNode that we need to rename and make sure the new name isn't a duplicate with another node
			ECXDataTreeNode dataNode = tbenRename.DataTreeNode;
			if (null != dataNode)
			{
				// Keeping the same name counts as a cancel, so nothing is written to the design
				// file.
				if (0 == String.Compare(e.Label, dataNode.Name))
				{
					e.CancelEdit = true;
					return;
				}

				// make sure that name doesn't already exist in the containing node
				if (null != dataNode.Parent && true == TemplateExtensionManager.NameAlreadyExist(e.Label, dataNode.Parent, dataNode))
				{
					string msg = string.Format(TemplateManager.GetLocalizedString("RenameWarning_DuplicateName"), e.Label);
					Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage(msg, msg, false);
					e.CancelEdit = true;

					// need to select the node that was clicked since the focus is lost after the dialog is displayed
					SelectNode(tbenRename, false, false);
	 				return;
				}

				if (true == CustomizeDialog.ValidateName(e.Label))
				{
					// The rename and its write to the design file share one undo mark. Setting
					// Modified flags the file as unsaved before the mark is cleared.
					UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_RenameItem"), false); 

					// rename the node that is selected in the tree
					dataNode.Name = e.Label;

					// write out the tree in xml so that it is saved
					dataNode.WriteToDesignFile(false);

					// mark it as unsaved
					marker.Modified = true;

					// refresh the tasks
					marker.Clear();
					TemplateExtensionManager.RefreshTaskTools();
				}
				else
				{
					e.CancelEdit = true;
				}
			}
		}

		private void HandleBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			ToolBoxEntryNode tben = (ToolBoxEntryNode) e.Node;
			// Images are only loaded on expand for task containers. Other node types return here.
			if (null == tben || tben.NodeType != ToolBoxEntryNodeType.ToolContainerNode)
			{
				return;
			}

			MultiSelectTreeView tree = sender as MultiSelectTreeView;
			tree.BeginUpdate();

			tben.LoadImagesForChildTools(tree);

			tree.EndUpdate();
		}
		private void HandleTreeNodeSelection(object sender, MultiSelectTreeViewEventArgs eventArgsIn)
		{
			RefreshPropertyGridDisplay();
		}

		#region drag and drop
		internal void HandleKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// delete
			if(System.Windows.Forms.Keys.Delete == e.KeyCode)
			{
				// Each handled shortcut consumes the key. If the action is not enabled, the system
				// beeps instead.
				e.Handled = true; e.SuppressKeyPress = true;
				if (this.SelectedNodes.Count > 0 && true == GetEnableValue(this.SelectedNodes, "", "Delete"))
				{
					DeleteToolContainerTreeNodes(null);
					return;
				}

				System.Console.Beep();
				return;
			}

			// Cut
			if (System.Windows.Forms.Keys.X == e.KeyCode && e.Control)
			{
				e.Handled = true; e.SuppressKeyPress = true;
				// alert the user to changes so they can save
                if (this.SelectedNodes.Count > 0 && true == GetEnableValue(this.SelectedNodes, "", "Cut"))
				{
					UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutTask"), false); 
					LoadSelectedIntoClipboard(true, marker);
					marker.Clear();
					return;
				}

				System.Console.Beep();
				return;
			}
			
			// Copy
			if (System.Windows.Forms.Keys.C == e.KeyCode && e.Control)
			{
				e.Handled = true; e.SuppressKeyPress = true;
				if (this.SelectedNodes.Count > 0 && true == GetEnableValue(this.SelectedNodes, "", "Copy"))
				{
					LoadSelectedIntoClipboard(false, null);
					return;
				}
				System.Console.Beep();
				return;
			}
			// Paste
			if (System.Windows.Forms.Keys.V == e.KeyCode && e.Control)
			{
				e.Handled = true; e.SuppressKeyPress = true;
				// Paste needs exactly one target node and always pastes Into it.
				if (1 == this.SelectedNodes.Count && true == GetEnableValue(this.SelectedNodes, "TaskToolsTreeNodes", "Paste"))
				{
					// alert the user to changes so they can save
					UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTask"), false); 
					PasteFromClipboard(this.SelectedNodes[0], marker, DropHints.Into, true);
					marker.Clear();
					return;
				}
				System.Console.Beep();
			}
		}
		internal void HandleItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Dragging is only possible when customizations are loaded from the active file.
			if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
			{
				return;
			}

			TreeNode draggedNode = e.Item as TreeNode;
			if (draggedNode == null)
			{
				return;
			}

			// The selection is copied to the clipboard first, then read back and used as the drag
			// payload. This means a drag always replaces the clipboard contents.
			LoadSelectedIntoClipboard(false, null);
			DropTarget = null;
			// Get clipboard data
			IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
			if (null == dataObj)
			{
				return;
			}
			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
			if (null == cbData)
			{
				return;
			}
			// AutoScroll is only on while DoDragDrop runs, which blocks until the drop ends, and
			// is turned off again afterwards.
			AutoScroll = true;
			this.DoDragDrop(cbData, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move);
			DropTarget = null;
			AutoScroll = false;
		}
		internal void HandleDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.None;

			// The drag payload is read from the clipboard rather than from e.Data, because
			// HandleItemDrag puts the selection there before starting the drag.
			IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
			if (null == dataObj)
			{
				DropTarget = null;
				return;
			}
			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
			if (null == cbData || (!cbData.DataDescription.Equals("TaskToolsTreeNodes") &&
									!cbData.DataDescription.Equals("ToolBoxTreeNodes")))
			{
				DropTarget = null;
				return;
			}

			// get the tree location, no screen coords
            Point pt = this.PointToClient(new Point(e.X, e.Y));

			TreeNode droppedNear = this.GetNodeAt(pt);
			if (null == droppedNear)
			{
				DropTarget = null;
				return;
			}

			ToolBoxEntryNode droppedNearToolBoxNode = droppedNear as ToolBoxEntryNode;
			if (null == droppedNearToolBoxNode || true == droppedNearToolBoxNode.IsReadOnly)
			{
				DropTarget = null;
				return;
			}

			// default to dropping node into the tool container
			DropHints hint = DropHints.Into;
			if (cbData.DataDescription.Equals("TaskToolsTreeNodes"))
			{
				// A node cannot be dropped onto itself or onto another node that is part of the
				// same drag.
				if (false == CustomizeDialog.TargetNodeIsInDragCollection(this.SelectedNodes, droppedNearToolBoxNode))
				{
					// leaves can't be dropped directly into a design file node
					if (ToolBoxEntryNodeType.DGNLIBNode != droppedNearToolBoxNode.NodeType || !cbData.ContainsLeafNodes)
					{
						// ctrl key drop is a copy operation
						if (( 8 == (e.KeyState & 8) ) && (System.Windows.Forms.DragDropEffects.Copy == (e.AllowedEffect & System.Windows.Forms.DragDropEffects.Copy) ))
						{
							e.Effect = System.Windows.Forms.DragDropEffects.Copy;
						}
						else if (System.Windows.Forms.DragDropEffects.Move == (e.AllowedEffect & System.Windows.Forms.DragDropEffects.Move))
						{
							// A move deletes the source nodes, so it is refused whenever any
							// dragged node lies outside the active file.
							if (true == CustomizeDialog.AnyToolDragNodeNotInActiveFile(this.SelectedNodes))
							{
								e.Effect = System.Windows.Forms.DragDropEffects.None;
							}
							else
							{
								e.Effect = System.Windows.Forms.DragDropEffects.Move;
							}
						}
					}
				}
				else
				{
					e.Effect = System.Windows.Forms.DragDropEffects.None;
					DropTarget = null;
					return;
				}
			}
			// dropping tool boxes into task nodes not allowed
			else
			{
				// leaves can't be dropped directly into a design file node
				if (ToolBoxEntryNodeType.DGNLIBNode == droppedNearToolBoxNode.NodeType && true == cbData.ContainsLeafNodes)
				{
					e.Effect = System.Windows.Forms.DragDropEffects.None;
					DropTarget = null;
					return;
				}
				// can't drop tools into tasks that don't allow children nodes
				else if (ToolBoxEntryNodeType.ToolContainerNode == droppedNearToolBoxNode.NodeType && true == cbData.ContainsLeafNodes)
				{
					ECXDataTreeNode taskDataNode = droppedNearToolBoxNode.DataTreeNode;
					if (null == taskDataNode)
					{
						e.Effect = System.Windows.Forms.DragDropEffects.None;
						DropTarget = null;
						return;
					}
					IECInstance taskInstance = taskDataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
					if (null == taskInstance)
					{
						e.Effect = System.Windows.Forms.DragDropEffects.None;
						DropTarget = null;
						return;
					}
					if (true == ECInstanceHelper.GetInstanceBoolValue(taskInstance, "ToolContainer.VerboseTask", false))
					{
						e.Effect = System.Windows.Forms.DragDropEffects.None;
						DropTarget = null;
						return;
					}
				}
				
				// Data from the toolbox can only be copied into the task tree, never moved.
				if (System.Windows.Forms.DragDropEffects.Copy == (e.AllowedEffect & System.Windows.Forms.DragDropEffects.Copy))
				{
					e.Effect = System.Windows.Forms.DragDropEffects.Copy;
				}
			}

			// The drop hint is only computed when some effect is allowed. DropTarget stays null
			// otherwise, which HandleDragDrop depends on.
			if ((int)e.Effect != (int)System.Windows.Forms.DragDropEffects.None)
			{
				// get the position of drop relative to the node that is being dropped near
                double positionInNode = this.GetPositionRelativeToNodeHeight(pt, droppedNear);
				hint = DetermineDropHints(droppedNear, droppedNearToolBoxNode.DataTreeNode, positionInNode, cbData.ContainsLeafNodes);
				DropNodeData dnd = new DropNodeData(droppedNear, hint);

				DropTarget = dnd;
			}
			else
			{
				DropTarget = null;
			}
		}

		internal void HandleDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Copy link data into dropped nodes data structure
			DropHints hints = DropTarget.Hints;
			TreeNode targetTNode = DropTarget.DropNode;
			
			DropTarget = null;

			// check that clipboard data is still there (for some reason when dragged onto designer this is null)
			if (false == e.Data.GetDataPresent(typeof(ClipBoardNodeData)))
			{
				return;
			}

			ClipBoardNodeData cbData = (ClipBoardNodeData)e.Data.GetData(typeof(ClipBoardNodeData));

			// no need to figure out what kind of data it is, since it was checked in DragOver events
			if (null == cbData || (!cbData.DataDescription.Equals("TaskToolsTreeNodes") &&
									!cbData.DataDescription.Equals("ToolBoxTreeNodes")))
			{
				return;
			}

			ToolBoxEntryNode droppedNearToolBoxNode = targetTNode as ToolBoxEntryNode;
			if (null == droppedNearToolBoxNode || true == droppedNearToolBoxNode.IsReadOnly)
			{
				DropTarget = null;
				return;
			}

			// dragging nodes not CTRL copying into the tree
			if (cbData.DataDescription.Equals("TaskToolsTreeNodes"))
			{
				// dragging multiple nodes onto a source node, or dropping on itself
				if (true == CustomizeDialog.TargetNodeIsInDragCollection(this.SelectedNodes, droppedNearToolBoxNode))
				{
					return;
				}

				BeginUpdate();

				// One undo mark covers both the delete and the paste, so a moved group undoes as a
				// single step.
				UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_DragDropTaskNodes"), true); 

				// if dragging operation, then delete the original nodes
				if (System.Windows.Forms.DragDropEffects.Move == e.Effect)
				{
					for (int i=this.SelectedNodes.Count-1; i >= 0; i--)
					{
						ToolBoxEntryNode selectedNode = this.SelectedNodes[i] as ToolBoxEntryNode;
						if (null != selectedNode && false == selectedNode.IsReadOnly)
						{
							// remove them from the data tree
							selectedNode.DataTreeNode.DeleteFromDesignFile(true);
							this.DeleteNode(selectedNode);
						}
					}
				}
				EndUpdate();
				// paste the new nodes into the tree
				PasteFromClipboard(droppedNearToolBoxNode, marker, hints, true);

				marker.Clear();
			}
			// else if CTRL copy operation Paste the new nodes into the tree
			else
			{
					UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_DragDropTaskNodes"), false); 
					PasteFromClipboard(droppedNearToolBoxNode, marker, hints, true);
					marker.Clear();
			}
		}


		internal void HandleDragLeave(object sender, System.EventArgs e)
		{
			DropTarget = null;
		}

		#endregion drag and drop

		// Get the selected nodes from the task tool tree and save the ECXDataTree nodes to an arraylist
		private ArrayList CollectDataFromSelectedToolContainerTreeNodes()
		{
			ArrayList selectedDataNodes = new ArrayList();

			foreach (object node in this.SelectedNodes)
			{
				ECXDataTreeNode dataNode = null;
				ToolBoxEntryNode treeNode = node as ToolBoxEntryNode;

				// This expects every selected node to be a ToolBoxEntryNode.
				dataNode = treeNode.DataTreeNode;
				if (null != dataNode)
				{
					// The instances are made read-only in place, so the grid shows their
					// properties as display-only. This applies to tasks when active-file
					// customizations are off, and to application task references.
					if (false == TemplateExtensionManager.LoadUICustomizationsFromActiveFile ||
						ToolBoxEntryNodeType.ApplicationTaskRefNode == treeNode.NodeType)
					{
						// set the instances to read-only so the property grid marks properties as display only
						foreach (IECInstance instance in dataNode.ECInstanceList)
						{
							ECInstance ecInstance = (ECInstance)instance;
							 ecInstance.IsReadOnly = true;
						}
					}
					selectedDataNodes.Add(dataNode);
				}
			}

			return selectedDataNodes;
		}

		private void RefreshPropertyGridDisplay()
		{
			// don't update anything if tool box is not visible
			if (false == this.Visible)
				return;

			// make sure tools are enabled properly
			ToolBar.EnableTools();

			// if tool box is empty, clear custom data grid and return
			if (null == m_PropertyGrid)
			{
				EditToolsControl.ClearToolsTabPropertyGrid(this.m_PropertiesPanel);
			}

			ArrayList dataNodes = CollectDataFromSelectedToolContainerTreeNodes();

			// if no property grid, create it and a select the node just selected.
			// if grid exists simple update it's data
			if (null == m_PropertyGrid)
			{
				// create the category filter that will eliminate some categories from the property grid display
				ECFilterList filterList = new ECFilterList();
				filterList.Add(m_ToolCategoryFilter);
				// The grid is created once and then reused. Later selection changes only call
				// SetDataToEdit.
				m_PropertyGrid = new TemplateDataGrid(filterList, TemplateExtensionManager.MenuProviders, "ToolBox_Editor", "taskPropertyGridState", (IPropertyGridParent)this, false);
				m_PropertyGrid.DataGridDataChanged += new TemplateDataGridDataChangedEventHandler(HandlePropertyGridValueChanged);
				m_PropertyGrid.BeforeMultiInstanceChange += new BeforeMultiInstanceChangeEventHandler(BeforeMultiInstanceChange);
				m_PropertyGrid.AfterMultiInstanceChange += new AfterMultiInstanceChangeEventHandler(AfterMultiInstanceChange);

				m_PropertyGrid.Dock = DockStyle.Fill;
				
				m_PropertiesPanel.Controls.Add(m_PropertyGrid);
			}

			// make the grid display the correct data
			m_PropertyGrid.SetDataToEdit(dataNodes);
		}

		private void BeforeMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
		{
			// The undo mark opened here spans the grid's whole multi-instance change. It is closed
			// in AfterMultiInstanceChange.
			m_marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_ToolUpdate"), true);
		}

		private void AfterMultiInstanceChange(object sender, ECMultiInstanceChangeEventArgs args)
		{
			if( null != m_marker)
			{
				m_marker.Clear();
			}

			// when verbose task flag or tool container type is changed the picture in the tree needs to be changed
			bool toolKeyChanged = false;
			bool verboseKeyChanged = false;
			foreach (IECPropertyValue propertyValue in args.PropertyDescriptor)
			{
				// Property names are compared case-insensitively. Changes to the tool type, icon,
				// bitmap or task path redraw reference and separator images. A VerboseTask change
				// switches a task between the workflow and task icons.
				if( 0 == String.Compare(propertyValue.Property.Name, "NamedToolType", true) ||
					0 == String.Compare(propertyValue.Property.Name, "Icon", true) ||
					0 == String.Compare(propertyValue.Property.Name, "BitMapType", true) ||
					0 == String.Compare(propertyValue.Property.Name, "TaskPath", true))
				{
					toolKeyChanged = true;
				}

				if( 0 == String.Compare(propertyValue.Property.Name, "VerboseTask", true))
				{
					verboseKeyChanged = true;
				}

				if (toolKeyChanged && verboseKeyChanged)
				{
					break;
				}
			}

			if (toolKeyChanged || verboseKeyChanged)
			{
				foreach (ToolBoxEntryNode tben in this.SelectedNodes)
				{
					if( ToolBoxEntryNodeType.ToolContainerRefNode == tben.NodeType ||
						ToolBoxEntryNodeType.LeafSeparatorNode == tben.NodeType)
					{
						if (toolKeyChanged)
						{
							tben.SetImageKey(this.ImageList, null);
						}
					}
					else if (ToolBoxEntryNodeType.ToolContainerNode == tben.NodeType)
					{
						if (verboseKeyChanged)
						{
							ECXDataTreeNode dataTreeNode = tben.DataTreeNode;
							if (null != dataTreeNode)
							{
								IECInstance toolInstance = dataTreeNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
								if (null != toolInstance)
								{
									if (ECInstanceHelper.GetInstanceBoolValue(toolInstance, "ToolContainer.VerboseTask", false))
									{
										tben.ImageKey = CustomizeIcons.WORKFLOW;
									}
									else
									{
										tben.ImageKey = CustomizeIcons.TASK;
									}
								}
							}
						}
					}
				}
			}

			TemplateExtensionManager.RefreshTaskTools();
		}

		private void HandlePropertyGridValueChanged(object sender, ECPropertyValueChangedEventArgs args)
		{
			// don't process changes if the dialog went away
			if (null == TemplateManager.CustomizeDialog)
				return;

			if (null == args ||
				null == args.PropertyValue ||
				null == args.PropertyValue.Instance)
				return;

			ECXDataTreeNode dataTreeNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
			if (null == dataTreeNode)
				return;

			ECXDataTree dataTree = null;

			// turn off AllowRefreshes so the ToolBoxTreeView doesn't refresh while writing data to the design file
			bool allowRefreshes = m_PropertyGrid.AllowRefreshes;
			// Grid refreshes are held off while writing, so the write does not rebuild the grid in
			// the middle of the change. The previous setting is restored afterwards.
			m_PropertyGrid.AllowRefreshes = false;

			// write the data to the design file
			if (null == dataTree)
				dataTree = dataTreeNode.ParentTree;

			dataTreeNode.WriteToDesignFile(false);

			// restore the allowrefreshes value
			m_PropertyGrid.AllowRefreshes = allowRefreshes;
		}

		public void Empty()
		{
	
			ClearPropertyGrid();
			this.ClearNodes();
		}

		// set data to edit should alway be called after this functions off the root node, otherwise we don't know what
		// subset of the data (user or application) should be displayed
		public void Load(bool clearFirst)
		{
			BeginUpdate();

			ECXDataTree dataTree = TemplateExtensionManager.TaskDataTree;
			if (clearFirst)
			{
				Empty();
				CreateAndInitializeImageList();
			}

			// create a node for the user tasks that dont have a dgn file and dgn tasks that are configured to display in the tasks tool when in a different dgn
			ToolBoxEntryNode toolEntryParent = new ToolBoxEntryNode(TemplateManager.GetLocalizedString("LABEL_UserTasks"));
			toolEntryParent.ImageKey = CustomizeIcons.USERTASKS;
			this.Nodes.Add(toolEntryParent);

			// go through the user tasks and load them up into the tree
			foreach (DgnFileEntry dgnEntry in dataTree.FileList)
			{
				if (false == dgnEntry.DisplayInCustomizeDialog)
					continue;

				// dont load any application data yet
				if (( true == dgnEntry.IsActiveFile && false == TemplateExtensionManager.LoadUICustomizationsFromActiveFile) ||
					true == dgnEntry.IsApplicationData)
				{
					continue;
				}

				string imagePath = dgnEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;

				// create a container node for the tasks in the design file
				ToolBoxEntryNode tbeNode = new ToolBoxEntryNode(dgnEntry);
				tbeNode.ImageKey = imagePath;

				// if the node has child tasks create and load them now
				if (dgnEntry.GetNodeCount(false) > 0)
				{
					CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(tbeNode.Nodes, dgnEntry.Nodes, false, this);
				}
				toolEntryParent.Nodes.Add(tbeNode);
			}

			// now display the application tasks
			ToolBoxEntryNode applicationToolEntryParent = new ToolBoxEntryNode(TemplateManager.GetLocalizedString("LABEL_ApplicationTasks"));
			applicationToolEntryParent.ImageKey = CustomizeIcons.APPLICATIONTASKS;
			this.Nodes.Add(applicationToolEntryParent);

			// put the root tool tree node into the tree
			foreach (DgnFileEntry dgnEntry in dataTree.FileList)
			{
				if (false == dgnEntry.DisplayInCustomizeDialog)
					continue;

				// load the application tasks that we didn't load above
				if ( false == dgnEntry.IsApplicationData)
				{
					continue;
				}

				string imagePath = dgnEntry.IsReadOnly ? CustomizeIcons.REFERENCEDGN : CustomizeIcons.DGNFILE;

				// create a container node for the tasks in the design file
				ToolBoxEntryNode tbeNode = new ToolBoxEntryNode(dgnEntry);
				tbeNode.ImageKey = imagePath;

				// if the node has child tasks create and load them now
				if (dgnEntry.GetNodeCount(false) > 0)
				{
					CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(tbeNode.Nodes, dgnEntry.Nodes, false, this);
				}
				applicationToolEntryParent.Nodes.Add(tbeNode);
			}

			EndUpdate();
		}

		internal bool ClipboardDataContainsOnlyTasks(ClipBoardNodeData cbData, string selectedNodePath)
		{
			// The clipboard data is xml.  Validate this.
			XmlDocument xmldoc = new System.Xml.XmlDocument();
			// A null resolver keeps clipboard XML from loading any external entities or DTDs.
			xmldoc.XmlResolver = null;
			try
			{
				// Clipboard text that is not valid XML simply means no reference paste, instead of
				// an error.
				xmldoc.LoadXml(cbData.XmlNodeData);
			}
			catch
			{
				return false;
			}
			XmlNode tree = xmldoc.SelectSingleNode(cbData.DataDescription);
			if (null == tree)
			{
				return false;
			}

			// go through all the NodeData instances in the xml, for each one look at the UIType property
			// if it is ToolContainer, get the path attribute from the NodeData tag and verify that it is not the same or in
			// the selected path.
			XmlNodeList nodeDatalist = tree.SelectNodes("NodeData");

			IECSchema schema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
			IECClass userInterfaceClass = schema.GetClass(BaseUIExtender.BaseClassName);

			// A trailing separator is added so the prefix test matches whole path segments only.
			// For example, the path "A\\B\\" starts with "A\\" but not with "AB\\".
			if (selectedNodePath.Length > 0)
			{
				selectedNodePath += "\\";
			}
			foreach (XmlNode node in nodeDatalist)
			{
				// See if it is a ToolBox tool container
				XmlNode ecxInstanceNode = node.SelectSingleNode("ECXAttrData");
				if (null != ecxInstanceNode)
				{
					ECInstanceXmlStringReader xmlReader = new ECInstanceXmlStringReader(schema, ecxInstanceNode.InnerXml);							
					IECInstance instance = userInterfaceClass.CreateInstance();
					instance = xmlReader.Deserialize() as IECInstance;
					string uiType = instance["UIType"].StringValue;
					// A task container can only be pasted as a reference if the paste location is
					// not that task itself or one of its descendants. Otherwise the reference
					// would point into its own subtree.
					if (uiType.Equals("ToolContainer"))
					{
						// get the path attribute
						XmlNode pathNode = node.Attributes.GetNamedItem("path");
	
						string imageName = (null != pathNode) ? pathNode.InnerText + "\\" : String.Empty;
						if (false == selectedNodePath.StartsWith(imageName, StringComparison.CurrentCultureIgnoreCase))
						{
							continue;
						}
						return false;
					}
					else if (uiType.Equals("TaskRef"))
					{
						string tPath = instance["TaskRef.TaskPath"].StringValue + "\\";
						if (false == selectedNodePath.StartsWith(tPath, StringComparison.CurrentCultureIgnoreCase))
						{
							continue;
						}
						return false;
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}

		// This function determines what actions a tool should be able to process for the tools that are part of the "Tasks Tool"
		// Some tools are available for groups others for all nodes.
		internal bool GetEnableValue(System.Collections.IList nodesToProcess, string clipBoardDataDescription, string toolTypeName)
		{
			// slightly different rules for new group
			if (toolTypeName.Equals("NewGroup"))
			{
				if ( 1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tbenNewGroup = nodesToProcess[0] as ToolBoxEntryNode;
					if (null != tbenNewGroup && false == tbenNewGroup.IsReadOnly && 
						ToolBoxEntryNodeType.HeaderNode != tbenNewGroup.NodeType)
					{
						// enable insert through the toolbar for selected folder, body, and header
						return true;
					}
				}
			}
			else if (toolTypeName.Equals("NewSeparator"))
			{
				if (1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tbenSeparator = nodesToProcess[0] as ToolBoxEntryNode;
					if (null != tbenSeparator && false == tbenSeparator.IsReadOnly &&
						(ToolBoxEntryNodeType.ToolContainerNode == tbenSeparator.NodeType ||
						 ToolBoxEntryNodeType.LeafNode == tbenSeparator.NodeType ||
						 ToolBoxEntryNodeType.ToolContainerRefNode == tbenSeparator.NodeType ||
						 ToolBoxEntryNodeType.ApplicationTaskRefNode == tbenSeparator.NodeType))
					{
						// enable new separator through toolbar for selected leaves and folders
						return true;
					}
				}
			}

			// just select any corresponding item in the data tree and execute the toolTypeName function
			else if (toolTypeName.Equals("Cut") || toolTypeName.Equals("Delete")  || toolTypeName.Equals("Copy"))
			{
				// If any node is a design file node, a header, or does not allow exports, Cut,
				// Copy and Delete are all disabled. A read-only node disables Cut and Delete but
				// still allows Copy.
				if (0 < nodesToProcess.Count)
				{
					bool countItems = true;
					bool countEnabledItems = true;
					bool countCopyableItems = true;
					foreach (ToolBoxEntryNode tben in nodesToProcess)
					{
						// folders/DGNLIBS & headers for both cut and copy
						if (ToolBoxEntryNodeType.DGNLIBNode == tben.NodeType ||
							ToolBoxEntryNodeType.HeaderNode == tben.NodeType ||
							!tben.DataTreeNode.AllowsExports)
						{
							countItems = false;
							countEnabledItems = false;
							countCopyableItems = false;
							break;
						}
						else if (tben.IsReadOnly)
						{
							countItems = false;
							countEnabledItems = false;
						}
					}

					if (toolTypeName.Equals("Cut"))
					{
						return countEnabledItems;
					}
					else if (toolTypeName.Equals("Copy"))
					{
						return countCopyableItems;
					}
					else if (toolTypeName.Equals("Delete"))
					{
						return countItems;
					}
				}
			}

			// for these functions we just check to see if the item in the toolbox is data is available for this operation
			else if (toolTypeName.Equals("Paste"))
			{
				// pasting into a good tasktool node
				if (1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tben = nodesToProcess[0] as ToolBoxEntryNode;
					if (null == tben || true == tben.IsReadOnly)
					{
						return false;
					}
					// group nodes accept anything
					if (ToolBoxEntryNodeType.DGNLIBNode == tben.NodeType ||
						ToolBoxEntryNodeType.ToolContainerNode == tben.NodeType)
					{
						// make sure there is something in the clip board
						IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
						if (null == dataObj)
						{
							return false;
						}

						ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
						if (null == cbData || (!cbData.DataDescription.Equals("TaskToolsTreeNodes") &&
												!cbData.DataDescription.Equals("ToolBoxTreeNodes")))
						{
							return false;
						}
						// is able to copy single leaf nodes into folders, headers, and body nodes
						if (ToolBoxEntryNodeType.DGNLIBNode == tben.NodeType && false == cbData.ContainsLeafNodes)
						{
							return true;
						}

						//else if dropped into a task tool node
						else if (ToolBoxEntryNodeType.ToolContainerNode == tben.NodeType)
						{
							ECXDataTreeNode dataNode = tben.DataTreeNode;
							if (null == dataNode)
							{
								return false;
							}

							IECInstance instance = dataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
							if (null == instance)
							{
								return false;
							}
							// can't drop in or into a verbose task
							if (true == ECInstanceHelper.GetInstanceBoolValue(instance, "ToolContainer.VerboseTask", false) && true == cbData.ContainsLeafNodes)
							{
								return false;
							}
							return true;
						}
					}
				}
			}
			else if (toolTypeName.Equals("PasteRef"))
			{
				// pasting into a good tasktool node
				if (1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tben = nodesToProcess[0] as ToolBoxEntryNode;
					if (null != tben && false == tben.IsReadOnly && 
						(ToolBoxEntryNodeType.DGNLIBNode == tben.NodeType || ToolBoxEntryNodeType.ToolContainerNode == tben.NodeType))
					{
						// make sure there is something in the clip board and that it is good to paste
						IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
						if (null != dataObj)
						{
							ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
							if (null == cbData || !cbData.DataDescription.Equals("TaskToolsTreeNodes") )
							{
								return false;
							}
							// A missing data node means an empty path, so every task prefix test
							// matches the empty string.
							return ClipboardDataContainsOnlyTasks(cbData, (null == tben.DataTreeNode)?String.Empty:tben.DataTreeNode.FullPath);
						}
					}
				}
			}
			else if (toolTypeName.Equals("Rename"))
			{
				if (1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tben = nodesToProcess[0] as ToolBoxEntryNode;
					if (null != tben && false == tben.IsReadOnly &&
						(ToolBoxEntryNodeType.ToolContainerRefNode == tben.NodeType || ToolBoxEntryNodeType.ToolContainerNode == tben.NodeType))
					{
						return true;
					}
				}
			}
			else if (toolTypeName.Equals("Move"))
			{
				if (1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tben = nodesToProcess[0] as ToolBoxEntryNode;
					if (null != tben && false == tben.IsReadOnly &&
						ToolBoxEntryNodeType.DGNLIBNode  != tben.NodeType &&
						ToolBoxEntryNodeType.HeaderNode != tben.NodeType &&
						null != tben.Parent &&
						1 < tben.Parent.GetNodeCount(false))
					{
						return true;
					}
				}
			}
			else if (toolTypeName.Equals("NavigateTo"))
			{
				if (1 == nodesToProcess.Count && typeof(ToolBoxEntryNode) == nodesToProcess[0].GetType())
				{
					ToolBoxEntryNode tben = nodesToProcess[0] as ToolBoxEntryNode;
					if (null != tben && ToolBoxEntryNodeType.LeafNode ==  tben.NodeType)
					{
						return true;
					}
				}
			}
			return false;
		}

        internal void BeginNodeRename(TreeNode node)
        {
            if (null == node)
            {
                return;
            }

            ToolBoxEntryNode tbenRename = node as ToolBoxEntryNode;
            if (null == tbenRename || true == tbenRename.IsReadOnly ||
                (ToolBoxEntryNodeType.ToolContainerNode != tbenRename.NodeType &&
                 ToolBoxEntryNodeType.ToolContainerRefNode != tbenRename.NodeType))
            {
                return;
            }

            node.BeginEdit();
        }

		internal void DeleteToolContainerTreeNodes(TreeNode selectedTreeNode)
		{
			// if nodes in the tree are double clicked then we dont have a node list that contains all the selected nodes
			IList nodesToDelete = null;
			TreeNode nodeSelected = null;

			if (null != selectedTreeNode)
			{
				nodesToDelete = new ArrayList();
				// just select the item that was double clicked
				nodesToDelete.Add(selectedTreeNode);
			}
			else
			{
				// clone the collection because we will be emptying the original collection later on.
				nodesToDelete = new ArrayList(this.SelectedNodes);
			}
				
			// remember the previous node of the first selected node
			if (nodesToDelete.Count > 0)
			{
				TreeNode node = nodesToDelete[0] as TreeNode;
				// remember the node above the root so we can select it later
				nodeSelected = node.PrevNode;

				// After deleting, the previous sibling gets selected, unless it is missing or is
				// itself being deleted. In those cases the parent is used.
				if( null == nodeSelected || this.SelectedNodes.Contains(nodeSelected))
					nodeSelected = node.Parent;
			}

			BeginUpdate();

			// as long as there are items go through each selected node and remove them from the data tree and displayed tree
			UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_DeleteToolNodes"), true); 

			// iterate from bottom to top since nodes gets renumbered after deleting
			for (int i=nodesToDelete.Count-1; i >= 0; i--)
			{
				ToolBoxEntryNode node = nodesToDelete[i] as ToolBoxEntryNode;
				if (null != node && ToolBoxEntryNodeType.DGNLIBNode != node.NodeType && false == node.IsReadOnly)
				{
					// remove them from the data tree
					node.DataTreeNode.DeleteFromDesignFile(true);

					// delete the branch
					this.DeleteNode(node);
				}
			}

			marker.Clear();
			EndUpdate();
			// something tries to move the display off of the tree if it doesn't have the focus, so if the entire tree didn't have the focus
			// do a set focus so if the user returns to the tree they can start doing selections again
			if (false == this.Focused)
			{
				this.Select();
			}
			// select the node that is showing above the node that was there when the function was called

            this.SelectNode(nodeSelected, false, false);
			TemplateExtensionManager.RefreshTaskTools();
		}

		// sort the children in this container node by alphabetical order and renumber their sortvalues files
		internal void ResetSortOrder(ToolBoxEntryNode toolBoxNode)
		{
			// sort alphabetically the user/application data tool containers (LINK collection), or internal data tool containers (LINK node)
			IECXDataTreeNodeCollectionOwner cOwner = null;
			if ( null == toolBoxNode || true == toolBoxNode.IsReadOnly)
			{
				return;
			}
			if (ToolBoxEntryNodeType.ToolContainerNode == toolBoxNode.NodeType)
			{
				cOwner = toolBoxNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
			}
			else if (ToolBoxEntryNodeType.DGNLIBNode == toolBoxNode.NodeType)
			{
				cOwner = toolBoxNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
			}

			// Only task containers and design file nodes own sortable children. There is nothing
			// to sort with one child or none.
			if (null == cOwner)
				return;

			// only sort if there are more than 1 tool boxes
			if (cOwner.GetNodeCount(false) <= 1)
			{
				return;
			}

			// sort the nodes alphabetically
			ECXDataTreeNodeCollection dataNodes = cOwner.Nodes;
			dataNodes.SortNodesByName();

			// number them from 1 through n and save out the new order
			int sortNumber = 1;
			foreach (ECXDataTreeNode dataNode in dataNodes)
			{
				dataNode.SortValue = sortNumber;

				// write out to the DGN file the XML to bring the data up to date with the tree
				dataNode.WriteToDesignFile(false);
				sortNumber++;
			}
			
			// Update the entire sub tree in the tool box tree, since sorting this node could cause any number
			// of the child nodes to move up or down in the list
			BeginUpdate();
			// The display children are rebuilt because the sort may move any of them.
			ClearChildNodes(toolBoxNode);
			CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(toolBoxNode.Nodes, dataNodes, false, this);

			// make sure the treeNode knows to reload the folder icons
			toolBoxNode.LoadChildrenOnExpand = true;
			if (true == toolBoxNode.IsExpanded)
			{
				toolBoxNode.LoadImagesForChildTools(this);
			}
			EndUpdate();
			TemplateExtensionManager.RefreshTaskTools();
		}

		// swap the node requested with either the node above or node below
		internal void MoveToolNode(ToolBoxEntryNode nodeToMove, bool moveUp)
		{
			if (null == nodeToMove)
			{
				return;
			}
			if (ToolBoxEntryNodeType.DGNLIBNode == nodeToMove.NodeType ||
				ToolBoxEntryNodeType.HeaderNode == nodeToMove.NodeType)
			{
				return;
			}
			ECXDataTreeNode dataNode = nodeToMove.DataTreeNode;

			// save off some tree node information for reselects
			TreeNode parent = nodeToMove.Parent;
			int nodeIndex = nodeToMove.Index;
			// This is captured before any change because it becomes the other node's value in the
			// swap.
			int prvSortValue = dataNode.SortValue;


			if (moveUp)
			{
				// do nothing if index is < 1
				if (1 > nodeIndex)
				{
					return;
				}

				// deselect any nodes
				this.SelectNode(null, false, false);

				// save off the values of the other tool node
				ToolBoxEntryNode nextNode = nodeToMove.PrevNode as ToolBoxEntryNode;
				ECXDataTreeNode otherDataNode = nextNode.DataTreeNode;

				// remove the node from the tree
				this.DeleteNode(nodeToMove);

				// insert the node above the other node
				parent.Nodes.Insert(nodeIndex-1, nodeToMove);

				// save out the swap to the dgn file and reload the display tree
				UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_MoveItemUp"), true); 

				if (null != marker)
				{
					// Normal case: the two neighbours swap sort values, so only two nodes are
					// written. If the values are equal or out of order, a swap would not move
					// anything, so the else branch renumbers every sibling 1..n from the tree
					// order that was just rearranged.
					if (dataNode.SortValue > otherDataNode.SortValue)
					{
						dataNode.SortValue = otherDataNode.SortValue;
						dataNode.WriteToDesignFile(false);
						otherDataNode.SortValue = prvSortValue;
						otherDataNode.WriteToDesignFile(false);
					}
					else
					{
						int val = 1;
						foreach (ToolBoxEntryNode toolNode in parent.Nodes)
						{
							ECXDataTreeNode toolDataNode = toolNode.DataTreeNode;
							if (null != toolDataNode)
							{
								toolDataNode.SortValue = val++;
								toolDataNode.WriteToDesignFile(false);
							}
						}
					}
					marker.Clear();
				}
			}
			else
			{
				// dont do anything if it is the last node to move down
				if (nodeIndex > (parent.LastNode.Index -1))
				{
					return;
				}

				// deselect any nodes
				this.SelectNode(null, false, false);

				// get the one that is below the tree node
				ToolBoxEntryNode belowNode = nodeToMove.NextNode as ToolBoxEntryNode;
				ECXDataTreeNode belowDataNode = belowNode.DataTreeNode;

				// remove the node from the treeview
				this.DeleteNode(nodeToMove);

				// insert the node below the other node
				parent.Nodes.Insert(nodeIndex+1, nodeToMove);

				UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_MoveItemDown"), true); 

				if (null != marker)
				{
					// This mirrors the move-up case: swap when the order is consistent, otherwise
					// renumber all siblings from the rearranged display order.
					if (dataNode.SortValue < belowDataNode.SortValue)
					{
						dataNode.SortValue = belowDataNode.SortValue;
						dataNode.WriteToDesignFile(false);
						belowDataNode.SortValue = prvSortValue;
						belowDataNode.WriteToDesignFile(false);
					}
					else
					{
						int val = 1;
						foreach (ToolBoxEntryNode toolNode in parent.Nodes)
						{
							ECXDataTreeNode toolDataNode = toolNode.DataTreeNode;
							if (null != toolDataNode)
							{
								toolDataNode.SortValue = val++;
								toolDataNode.WriteToDesignFile(false);
							}
						}
					}
					marker.Clear();
				}
			}
			// sort the data collection

			IECXDataTreeNodeCollectionOwner cOwner = dataNode.Parent;
			if (cOwner.GetNodeCount(false) > 0)
			{
				ECXDataTreeNodeCollection dataNodes = cOwner.Nodes;

				if (null != dataNodes)
				{
					// The data collection is re-sorted so its order follows the new sort values,
					// as the display tree already does.
					dataNodes.SortDataNodes();
				}
			}

			nodeToMove.EnsureVisible();
			this.SelectNode(nodeToMove, false, false);
			TemplateExtensionManager.RefreshTaskTools();
		}


		internal void LoadSelectedIntoClipboard(bool cutNodes, UndoMark marker)
		{
			// if nothing is selected just return, there is no reason not to overwrite the clipboard with null data
			if (this.SelectedNodes.Count < 1)
			{
				return;
			}

			ClipBoardNodeData cbData = new ClipBoardNodeData("TaskToolsTreeNodes");
				
			// fill it up with our data and help create the cbData structure
			cbData.LoadFromECXDataNodeNodes(this.SelectedNodes);

			// The second argument keeps the data on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(cbData, true);

			if (cutNodes)
			{
				BeginUpdate();

				// clone the collection because we will be emptying the original collection later on.
				IList nodesToDelete = new ArrayList(this.SelectedNodes);

				// as long as there are items go through each selected node and remove them from the display
				for (int i=nodesToDelete.Count-1; i >= 0; i--)
				{
					ToolBoxEntryNode node = nodesToDelete[i] as ToolBoxEntryNode;
					if (null != node)
					{
						ECXDataTreeNode dataNode = node.DataTreeNode;
						// also remove from the data tree and save the file out to the dgn if marker node is not null
						if (null != dataNode)
						{
							dataNode.DeleteFromDesignFile(true);

							this.DeleteNode(node);
							// For a cut, marker must not be null, because each deleted node marks
							// it as modified.
							marker.Modified = true;
						}
					}
				}
				EndUpdate();
				TemplateExtensionManager.RefreshTaskTools();
			}

			m_ToolBar.EnableTools();
		}

		internal void ActivateTool(ToolBoxEntryNode toolBoxNode)
		{
			// A task opens as a toolbox. References and leaves are activated as tools. Other node
			// types do nothing.
			if (ToolBoxEntryNodeType.ToolContainerNode == toolBoxNode.NodeType)
			{
				ECXDataTreeNode dataNode = toolBoxNode.DataTreeNode;
				if (null != dataNode)
				{
					TemplateManager.Instance.ProcessOpenToolBoxCommand(ToolBoxManager.GetToolPathString(dataNode), false);
				}
			}
			else if( ToolBoxEntryNodeType.ToolContainerRefNode == toolBoxNode.NodeType ||
					ToolBoxEntryNodeType.LeafNode == toolBoxNode.NodeType)
			{
				ECXDataTreeNode dataNode = toolBoxNode.DataTreeNode;
				if (null != dataNode)
				{
					TemplateManager.Instance.ProcessActivateToolCommand(ToolBoxManager.GetToolPathString(dataNode));
				}
			}

		}

		// paste the task references on the clipboard at the paste location and return the tree node whose children were reloaded
		private TreeNode PasteTaskRefClipboardData(TreeNode pasteLocationTreeNode, ClipBoardNodeData cbData, ECXDataTree dataTree,
			DropHints dropHints, ref int insertStartIndex, ref int numPasted)
		{
			int maxSortValue = 1;
			int currentSortValue = 1;
			numPasted = 0;

			ToolBoxEntryNode pasteLocationNode = pasteLocationTreeNode as ToolBoxEntryNode;
			TreeNode tNodeParent = pasteLocationTreeNode;
			IECXDataTreeNodeCollectionOwner sOwner = null;
			if (null == pasteLocationNode || true == pasteLocationNode.IsReadOnly)
			{
				return null;
			}
			// Each branch chooses three things: the owner that receives the data, the tree index
			// where the pasted nodes will appear, and how existing siblings are moved aside so the
			// imported nodes sort into the gap.
			if (ToolBoxEntryNodeType.DGNLIBNode == pasteLocationNode.NodeType)
			{
				// nodes will always get added to the end of the list, so set start paste index at end of current nodes
				sOwner = pasteLocationNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
				// Pasting onto a design file node appends, so the imported nodes are numbered from
				// 20000 upward and land after every existing sibling until the renumbering pass
				// below.
				maxSortValue = 20000; // new drop operations start at 20,000
				insertStartIndex = pasteLocationNode.Nodes.Count;
			}
			else
			{	// if this was a file container node, use the contained dgn source file
				ECXDataTreeNode pasteLocationDataNode = pasteLocationNode.DataTreeNode;
				ToolBoxEntryNode tLocation;
				if (ToolBoxEntryNodeType.ToolContainerNode == pasteLocationNode.NodeType)
				{
					// drop on the item
					if( true == (dropHints == DropHints.Into))
					{
						sOwner = pasteLocationNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
						maxSortValue = 20000; // new drop operations start at 20,000
						insertStartIndex = pasteLocationNode.Nodes.Count;
					}
					// dropping below an expanded node
					else if( true == (dropHints == DropHints.Below))
					{
						if( true == pasteLocationTreeNode.IsExpanded)
						{
							sOwner = pasteLocationDataNode;
							currentSortValue = 1;
							insertStartIndex = 0; // insert the current node as the first item in the bunch

							// push all the current nodes up in the list to make room for the new one
							if (sOwner.GetNodeCount(false) > 0)
							{
								foreach (ECXDataTreeNode node in sOwner.Nodes)
								{
									// Dropping below an expanded task puts the paste first among
									// its children. Every existing child is lifted by 40000, so
									// children at 1,2,3 become 40001,40002,40003 and the imported
									// nodes sort ahead of them.
									node.SortValue += 40000;
								}
							}
						}
						else
						{
							// we want to add this node just above the next node, but since we don't know if there is a next node
							// or not we have to move all the parents nodes up to make space
							int pasteNodeSortValue  = pasteLocationDataNode.SortValue;
							tNodeParent = pasteLocationNode.Parent;
							currentSortValue = 1;
							insertStartIndex = pasteLocationNode.Index + 1; // insert after this node

							tLocation = tNodeParent as ToolBoxEntryNode;
							if (null == tLocation)
							{
								return null;
							}

							sOwner = tLocation.ToolBoxData as IECXDataTreeNodeCollectionOwner;
							if (null == sOwner)
							{
								return null;
							}

							// push all the items up above the paste sortValue up 
							if (sOwner.GetNodeCount(false) > 0)
							{
								foreach (ECXDataTreeNode nodeData in sOwner.Nodes)
								{
									// Siblings after the target go up by 40000 and the target and
									// earlier siblings go down by 40000. With siblings 1,2,3 and a
									// drop below 2, they become -39999,-39998,40003, which leaves
									// the range between them for the imported nodes.
									if( nodeData.SortValue > pasteNodeSortValue)
									{
										nodeData.SortValue += 40000;
									}
									else
									{
										nodeData.SortValue = -40000 + nodeData.SortValue;
									}
								}
							}
						}
					}
					// dropping above the current node
					else
					{
						// make space for the actual node, since we don't know if there is a previous node or not we have to move all the parents nodes up to make space
						int pasteNodeSortValue  = pasteLocationDataNode.SortValue;
						tNodeParent = pasteLocationNode.Parent;
						currentSortValue = 1;
						insertStartIndex = pasteLocationNode.Index; // insert before this node

						tLocation = tNodeParent as ToolBoxEntryNode;
						if (null == tLocation)
						{
							return null;
						}

						sOwner = tLocation.ToolBoxData as IECXDataTreeNodeCollectionOwner;
						if (null == sOwner)
						{
							return null;
						}

						// push all the items up above the paste sortValue up
						if (sOwner.GetNodeCount(false) > 0)
						{
							foreach (ECXDataTreeNode nodeData in sOwner.Nodes)
							{
								// Unlike the Below case this uses >=, so the target itself is
								// lifted and the paste sorts in front of it. With siblings 1,2,3
								// and a drop above 2, they become -39999,40002,40003.
								if (nodeData.SortValue >= pasteNodeSortValue)
								{
									nodeData.SortValue += 40000;
								}
								else
								{
									nodeData.SortValue = -40000 + nodeData.SortValue;
								}
							}
						}
					}
				}
				else
				{
					// we want to add this node next to the paste location
					int pasteNodeSortValue  = pasteLocationDataNode.SortValue;
					tNodeParent = pasteLocationNode.Parent;
					currentSortValue = 1;
					if (dropHints == DropHints.Above)
					{
						insertStartIndex = pasteLocationNode.Index;
					}
					else
					{
						insertStartIndex = pasteLocationNode.Index + 1; // insert after this node
					}

					tLocation = tNodeParent as ToolBoxEntryNode;
					if (null == tLocation)
					{
						return null;
					}

					sOwner = tLocation.ToolBoxData as IECXDataTreeNodeCollectionOwner;
					if (null == sOwner)
					{
						return null;
					}
				
					// push all the items up above the paste sortValue up , and all the items at and below the paste value down
					if (sOwner.GetNodeCount(false) > 0)
					{
						foreach (ECXDataTreeNode nodeData in sOwner.Nodes)
						{
							// For nodes other than task containers only Above and Below are
							// distinguished, and Into is treated like Below. The comparison is >
							// for Below and >= for Above, matching the task branches.
							if( dropHints == DropHints.Below)
							{
								if (nodeData.SortValue > pasteNodeSortValue)
								{
									nodeData.SortValue += 40000;
								}
								else
								{
									nodeData.SortValue = -40000 + nodeData.SortValue;
								}
							}
							else
							{
								if (nodeData.SortValue >= pasteNodeSortValue)
								{
									nodeData.SortValue += 40000;
								}
								else
								{
									nodeData.SortValue = -40000 + nodeData.SortValue;
								}
							}
						}
					}
				}
			}

			// load the clipboard data into an xml document so we can parse it				
			XmlDocument xmldoc = new System.Xml.XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(cbData.XmlNodeData);

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
			nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

			XmlNode tree = xmldoc.SelectSingleNode(cbData.DataDescription, nsmgr);
			if (null == tree)
			{
				return null;
			}

			// fill in the datanode information using the xmldata
			string modelName = Path.GetFileNameWithoutExtension(sOwner.DgnFileName);
			// The import gets maxSortValue as a starting point, so the new nodes fall between the
			// lowered and the lifted siblings, or after all of them when appending.
			dataTree.ProcessImportDataFromXmlNode(sOwner, tree, true, maxSortValue);

			// resort children after adding new nodes
			if (null != sOwner)
			{
				sOwner.Nodes.SortDataNodes();
			}

			// reorder after adding the new nodes
			foreach (ECXDataTreeNode dataNode in sOwner.Nodes)
			{
				// Counting relies on the imported nodes being the only ones between maxSortValue
				// and 40000. Shifted siblings are either negative or above 40000, so they are not
				// counted. The count and insertStartIndex are then used to select the pasted tree
				// nodes.
				if (maxSortValue <= dataNode.SortValue && 40000 > dataNode.SortValue)
				{
					numPasted += 1;
				}
				// The shifted values are temporary. After sorting, every child is renumbered 1..n
				// in display order and written back, so no negative or 40000-range value stays in
				// the design file.
				dataNode.SortValue = currentSortValue++;
				dataNode.WriteToDesignFile(false);
			}

			// add the tree nodes that correspond to the data nodes
			MultiSelectTreeView mTree = tNodeParent.TreeView as MultiSelectTreeView;
			// The parent's display children are rebuilt from the data collection rather than
			// patched, so the tree order always matches the renumbered sort values.
			mTree.ClearChildNodes(tNodeParent);
			if (sOwner.GetNodeCount(false) > 0)
			{
				CustomizeDialog.LoadToolBoxEntryNodeFromDataTree(tNodeParent.Nodes, sOwner.Nodes, false, mTree);
			}
			ToolBoxEntryNode tParent = tNodeParent as ToolBoxEntryNode;

			// make sure the treeNode knows to reload the context menu and the icons
			tParent.LoadChildrenOnExpand = true;
			if (true == tParent.IsExpanded)
			{
				tParent.LoadImagesForChildTools(this);
			}
			return tNodeParent;
		}

		internal void PasteRefFromClipboard(TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints)
		{
			if (null == pasteLocationNode)
				return;

			// The clipboard is converted to task references first and then read back, so the paste
			// below works on the converted data.
			if (ReturnStatus.SUCCESSFUL != ConvertClipboardDataToTaskRef())
				return;

			// Get clipboard data
			IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
			if (null == dataObj)
				return;

			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
			if (null == cbData || true != cbData.DataDescription.Equals("TaskToolsTreeNodes"))
			{
				return;
			}

			BeginUpdate();

			int insertStartIndex = 0;
			int numPasted = 0;
			TreeNode nodeParent = PasteTaskRefClipboardData(pasteLocationNode, cbData, TemplateExtensionManager.TaskDataTree, dropHints, ref insertStartIndex, ref numPasted);

			// Modified is set unconditionally, so the caller must always pass a non-null marker.
			marker.Modified = true;
			EndUpdate();

			// expand the node and select the pasted nodes
			if (null != nodeParent)
			{
				nodeParent.Expand();
				CustomizeDialog.SelectPastedTreeNodes(nodeParent, insertStartIndex, numPasted);
			}

			TemplateExtensionManager.RefreshTaskTools();
		}

		internal void PasteFromClipboard(TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints, bool copyIntoTree)
		{
			if (null == pasteLocationNode)
				return;

			// convert tool box clipboard data to task data
			if (ReturnStatus.SUCCESSFUL != ConvertClipboardDataFromToolsToTasks())
				return;

			// Get clipboard data
			IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
			if (null == dataObj)
				return;

			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
			if (null == cbData || true != cbData.DataDescription.Equals("TaskToolsTreeNodes") )
			{
				return;
			}

			BeginUpdate();

			int insertStartIndex = 0;
			int numPasted = 0;
			ToolBoxEntryNode pasteTosOwnerNode = pasteLocationNode as ToolBoxEntryNode;
			if (null == pasteTosOwnerNode)
			{
				EndUpdate();
				return;
			}
			IECXDataTreeNodeCollectionOwner sOwner = pasteTosOwnerNode.ToolBoxData as IECXDataTreeNodeCollectionOwner;
			
			TreeNode nodeParent = CustomizeDialog.PasteToolClipboardData(pasteLocationNode, cbData, sOwner.ParentTree, dropHints, ref insertStartIndex, ref numPasted, copyIntoTree);
					
			marker.Modified = true;
			EndUpdate();

			// expand the node and select the pasted nodes
			if (null != nodeParent)
			{
				nodeParent.Expand();
				CustomizeDialog.SelectPastedTreeNodes(nodeParent, insertStartIndex, numPasted);
			}
			TemplateExtensionManager.RefreshTaskTools();
		}

		// go through the NodeData xml of tool box nodes and write the matching task node xml.  Tool containers
		// are written as tool containers with their children converted recursively, named tools become named tool
		// references unless they are ModRscIcon tools, application tool references and separators are copied.
		private ReturnStatus ConvertToolNodeToTaskNode(XmlNode xmlNode, XmlTextWriter xwriter, IECSchema uiSchema, IECClass userInterfaceClass, XmlNamespaceManager nsmgr)
		{
			XmlNodeList nodeDatalist = xmlNode.SelectNodes("NodeData");

			foreach (XmlNode node in nodeDatalist)
			{
				// get the path attribute
				XmlNode pathNode = node.Attributes.GetNamedItem("path");
				XmlNode nameNode = node.Attributes.GetNamedItem("name");
				XmlNode allowChildrenNode = node.Attributes.GetNamedItem("allowChildren");

				string pathString = (null != pathNode) ? pathNode.InnerText : String.Empty;
				string nameString = (null != nameNode) ? nameNode.InnerText : String.Empty;
				string allowChildren = (null != allowChildrenNode)? allowChildrenNode.InnerText : String.Empty;

				// go through the xml in the ECXAttrData node
				XmlNode preOrderPlaceHolderNode = node.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
				if (null != preOrderPlaceHolderNode)
				{

					// deserialize the xml and take actions based on uiType
					ECInstanceXmlStringReader xmlReader = new ECInstanceXmlStringReader(uiSchema, preOrderPlaceHolderNode.OuterXml);							
					IECInstance instance = userInterfaceClass.CreateInstance();
					IECInstance launchInstance = null;
					instance = xmlReader.Deserialize() as IECInstance;
					string uiType = instance["UIType"].StringValue;
					// A container is rebuilt with only its type and dimension. Its children are
					// written recursively inside its own NodeData element further down.
					if (uiType.Equals("ToolContainer"))
					{
						// the children are converted after the container is written
						launchInstance = userInterfaceClass.CreateInstance();
						launchInstance["UIType"].StringValue = "ToolContainer";
						launchInstance["ToolContainer.Dimension"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ToolContainer.Dimension", 0);
					}
					else if (uiType.Equals("NamedTool"))
					{
						string iconType = instance["NamedTool.Icon.NamedToolType"].StringValue;
						// ModRscIcon named tools are cloned whole. Any other named tool becomes a
						// reference that carries only its tool path.
						if (iconType.Equals("ModRscIcon"))
						{
							launchInstance = ((ICloneable)instance).Clone() as IECInstance;
						}
						else
						{
							// only need to save the path reference, there is no application data
							launchInstance = userInterfaceClass.CreateInstance();
							launchInstance["UIType"].StringValue = "NamedToolRef";
							launchInstance["NamedToolRef.ToolPath"].StringValue = pathString;
						}
					}
					else if (uiType.Equals("NamedToolRef"))
					{
						// A NamedToolRef that has an icon produces no output, so that entry is
						// left out of the converted data.
						IECPropertyValue doesTaskHaveIcon = instance.GetPropertyValue("ApplicationToolRef.RscIcon");
						if (null == doesTaskHaveIcon || true == doesTaskHaveIcon.IsNull)
						{
							// only save out the tool path
							launchInstance = userInterfaceClass.CreateInstance();
							launchInstance["UIType"].StringValue = "NamedToolRef";
							launchInstance["NamedToolRef.ToolPath"].StringValue = instance["NamedToolRef.ToolPath"].StringValue;
						}
					}
					else if (uiType.Equals("ApplicationToolRef"))
					{
						// save all the reference data
						launchInstance = userInterfaceClass.CreateInstance();
						launchInstance["UIType"].StringValue = "ApplicationToolRef";
						launchInstance["ApplicationToolRef.RscIcon.RscType"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.RscType", 0);
						launchInstance["ApplicationToolRef.RscIcon.Owner"].StringValue = ECInstanceHelper.GetInstanceStringValue(instance, "ApplicationToolRef.RscIcon.Owner", String.Empty);
						launchInstance["ApplicationToolRef.RscIcon.RscId"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.RscId", 0);
						launchInstance["ApplicationToolRef.RscIcon.ItemArg"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.ItemArg", 0);

						launchInstance["ApplicationToolRef.RscIcon.IconType"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.IconType", 0);
						launchInstance["ApplicationToolRef.RscIcon.IconID"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.IconID", 0);
						launchInstance["ApplicationToolRef.RscIcon.IconOwner"].StringValue = ECInstanceHelper.GetInstanceStringValue(instance, "ApplicationToolRef.RscIcon.IconOwner", String.Empty);
						launchInstance["ApplicationToolRef.RscIcon.CmdNum"].IntValue = ECInstanceHelper.GetInstanceIntValue(instance, "ApplicationToolRef.RscIcon.CmdNum", 0);
					}
					else if (uiType.Equals("ToolSeparator"))
					{
						launchInstance = userInterfaceClass.CreateInstance();
						launchInstance["UIType"].StringValue = "ToolSeparator";
					}
					// Source types that set no instance are dropped. Their children are dropped
					// with them, because recursion only happens for containers.
					if (null != launchInstance)
					{
						xwriter.WriteStartElement("NodeData");
						xwriter.WriteAttributeString("name", nameString);
						xwriter.WriteAttributeString("allowChildren", allowChildren);
						ECInstanceXmlStringWriter tmpWriter = new ECInstanceXmlStringWriter();
						xwriter.WriteStartElement("ECXAttrData");
						xwriter.WriteRaw(tmpWriter.Serialize(launchInstance));
						xwriter.WriteEndElement();

						if (uiType.Equals("ToolContainer"))
						{
							ConvertToolNodeToTaskNode(node, xwriter, uiSchema, userInterfaceClass, nsmgr);
						}
						xwriter.WriteEndElement();
					}
				}
			}
			return ReturnStatus.SUCCESSFUL;
		}

		// go through the NodeData xml of task nodes and write a task reference for every tool container that
		// can be found in the task tree.  Task references are copied as they are.
		private ReturnStatus ConvertToolContainerNodeToTaskRefNode(XmlNode xmlNode, XmlTextWriter xwriter, IECSchema uiSchema, IECClass userInterfaceClass)
		{
			XmlNodeList nodeDatalist = xmlNode.SelectNodes("NodeData");

			foreach (XmlNode node in nodeDatalist)
			{
                // Get the path and name attributes 
				XmlNode pathNode = node.Attributes.GetNamedItem("path");
				XmlNode nameNode = node.Attributes.GetNamedItem("name");

				string pathString = (null != pathNode) ? pathNode.InnerText : String.Empty;
				string nameString = (null != nameNode) ? nameNode.InnerText : String.Empty;

				// go through the xml in the ECXAttrData node
				XmlNode preOrderPlaceHolderNode = node.SelectSingleNode("ECXAttrData");
				if (null != preOrderPlaceHolderNode)
				{
					// deserialize the xml and take actions based on uiType
					ECInstanceXmlStringReader xmlReader = new ECInstanceXmlStringReader(uiSchema, preOrderPlaceHolderNode.InnerXml);							
					IECInstance instance = userInterfaceClass.CreateInstance();
					IECInstance launchInstance = null;
					instance = xmlReader.Deserialize() as IECInstance;
					string uiType = instance["UIType"].StringValue;
					if (uiType.Equals("ToolContainer"))
					{
						// make sure the task ref going on the clipboard can find this path,
						// it might be _LIBRARY or some other tool that isn't in the tree. 
						if (null != TemplateExtensionManager.TaskDataTree.FindNodeByPath(pathString, null))
						{
							launchInstance = userInterfaceClass.CreateInstance();
							launchInstance["UIType"].StringValue = "TaskRef";
							launchInstance["TaskRef.TaskPath"].StringValue = pathString;
						}
					}
					else if (uiType.Equals("TaskRef"))
					{
						// task references are copied as they are
						launchInstance = ((ICloneable)instance).Clone() as IECInstance;
					}
					if (null != launchInstance)
					{
						xwriter.WriteStartElement("NodeData");
						xwriter.WriteAttributeString("name", nameString);
						// References never hold children, so allowChildren is always written as
						// false.
						xwriter.WriteAttributeString("allowChildren", "false");
						ECInstanceXmlStringWriter tmpWriter = new ECInstanceXmlStringWriter();
						xwriter.WriteStartElement("ECXAttrData");
						xwriter.WriteRaw(tmpWriter.Serialize(launchInstance));
						xwriter.WriteEndElement();

						xwriter.WriteEndElement();
					}
				}
			}
			return ReturnStatus.SUCCESSFUL;
		}

		private ReturnStatus ConvertClipboardDataToTaskRef()
		{
			// Get clipboard data
			IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
			if (null == dataObj)
			{
				return ReturnStatus.FAILURE;
			}
			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
			if (null == cbData)
			{
				return ReturnStatus.FAILURE;
			}
			if (true != cbData.DataDescription.Equals("TaskToolsTreeNodes") )
			{
				// Data from outside the task tree is left as it is, and still reported as
				// successful.
				return ReturnStatus.SUCCESSFUL; 
			}
			// turn the xml into a structure we can work with
			XmlDocument xmldoc = new System.Xml.XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(cbData.XmlNodeData);

			XmlNode tree = xmldoc.SelectSingleNode(cbData.DataDescription);
			if (null == tree)
			{
				return ReturnStatus.FAILURE;
			}

			// create a stream that we will write all the XML out to
			MemoryStream xmlStream = new MemoryStream(); 
			XmlTextWriter xwriter = new XmlTextWriter(xmlStream, System.Text.Encoding.Unicode);
			if (null == xwriter)
			{
				return ReturnStatus.FAILURE;
			}
			xwriter.Formatting = Formatting.None;
			xwriter.WriteStartElement("TaskToolsTreeNodes");

			// convert the xml
			IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
			IECClass userInterfaceClass = uiSchema.GetClass(BaseUIExtender.BaseClassName);
			ConvertToolContainerNodeToTaskRefNode(tree, xwriter, uiSchema, userInterfaceClass);

			// close the root element
			xwriter.WriteEndElement();
			xwriter.Flush();
			xmlStream.Seek(0, SeekOrigin.Begin);
			// read back the new data and stick it in the clipboard as a string
			StreamReader readerStream = new StreamReader(xmlStream);

			// sanity check if the conversion process came up with any data
			string pastedData = readerStream.ReadToEnd();
			// The clipboard is only replaced when the converted text is not empty.
			// ContainsLeafNodes is carried over so the paste rules still apply.
			if (pastedData.Length > 0)
			{
				ClipBoardNodeData clipData = new ClipBoardNodeData("TaskToolsTreeNodes", pastedData);

				// set the new clip board contents to the converted task refs
				clipData.ContainsLeafNodes = cbData.ContainsLeafNodes;
				System.Windows.Forms.Clipboard.SetDataObject(clipData, true);
			}
			readerStream.Close();
			xwriter.Close();

			return ReturnStatus.SUCCESSFUL; 
		}

		private ReturnStatus ConvertClipboardDataFromToolsToTasks()
		{
			// Get clipboard data
			IDataObject dataObj = System.Windows.Forms.Clipboard.GetDataObject();
			if (null == dataObj)
			{
				return ReturnStatus.FAILURE;
			}
			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObj.GetData(typeof(ClipBoardNodeData));
			if (null == cbData)
			{
				return ReturnStatus.FAILURE;
			}
			// it is already in the correct format, just return
			if (true == cbData.DataDescription.Equals("TaskToolsTreeNodes") )
			{
				return ReturnStatus.SUCCESSFUL; 
			}

			// it isn't Task->Task or Tool->Task so we can't handle it
			if (true != cbData.DataDescription.Equals("ToolBoxTreeNodes") )
			{
				return ReturnStatus.FAILURE;
			}

			// turn the xml into a structure we can work with
			XmlDocument xmldoc = new System.Xml.XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(cbData.XmlNodeData);

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
			nsmgr.AddNamespace("ustnCT", "Ustn_CustomTool.01.00");

			XmlNode tree = xmldoc.SelectSingleNode(cbData.DataDescription);
			if (null == tree)
			{
				return ReturnStatus.FAILURE;
			}

			// create a stream that we will write all the XML out to
			MemoryStream xmlStream = new MemoryStream(); 
			XmlTextWriter xwriter = new XmlTextWriter(xmlStream, System.Text.Encoding.Unicode);
			if (null == xwriter)
			{
				return ReturnStatus.FAILURE;
			}
			xwriter.Formatting = Formatting.None;
			xwriter.WriteStartElement("TaskToolsTreeNodes");

			// convert the xml
			IECSchema uiSchema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
			IECClass userInterfaceClass = uiSchema.GetClass(BaseUIExtender.BaseClassName);
			ConvertToolNodeToTaskNode(tree, xwriter, uiSchema, userInterfaceClass, nsmgr);

			// close the root element
			xwriter.WriteEndElement();
			xwriter.Flush();
			xmlStream.Seek(0, SeekOrigin.Begin);
			// read back the new data and stick it in the clipboard as a string
			StreamReader readerStream = new StreamReader(xmlStream);

			// sanity check if the conversion process came up with any data
			string pastedData = readerStream.ReadToEnd();
			// The converted task XML replaces the clipboard contents. Later reads of the clipboard
			// during this paste see task data rather than toolbox data.
			if (pastedData.Length > 0)
			{
				ClipBoardNodeData clipData = new ClipBoardNodeData("TaskToolsTreeNodes", pastedData);

				// set the new clip board contents to the converted tasks
				clipData.ContainsLeafNodes = cbData.ContainsLeafNodes;
				System.Windows.Forms.Clipboard.SetDataObject(clipData, true);
			}
			readerStream.Close();
			xwriter.Close();

			return ReturnStatus.SUCCESSFUL; 
		}

		/// <summary>
		/// dropPositionIn is the pointer's position as a fraction of the node's height, from 0 at
		/// the top to 1 at the bottom.
		/// </summary>
		private DropHints DetermineDropHints(TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
		{
			// A target that cannot take children only splits at its vertical midpoint: the upper
			// half gives Above and the lower half gives Below.
			if (null != targetDataNode && false == targetDataNode.AllowChildren)
			{
				if (dropPositionIn < 0.5)
				{
					return DropHints.Above;
				}
				else
				{
					return DropHints.Below;
				}
			}

			// don't Insert above if dragging a leaf onto a leaf at the same level, but rather above it
			bool insertAbove = true;
			bool insertBelow = true;

			if (null == targetDataNode)
			{
				return DropHints.Into;
			}

			// candidate items at the items root
			if (targetDataNode.Parent == targetDataNode.ParentDgnFile)
			{
				// dropping a leaf onto one
				if (true == dataContainsLeaf)
				{
					insertAbove = false;
					insertBelow = false;
				}
			}
			
			// target node is expanded and isn't an empty node
			if (true == targetTreeNode.IsExpanded && targetTreeNode.GetNodeCount(false) > 0)
			{
				// drop above or below the expanded node
				if (insertAbove && dropPositionIn < 0.5)
				{
					return DropHints.Above;
				}
				else
				{
					return DropHints.Below;
				}
			}
			// dropping above or below a node, determine if dragging into is allowed
			else
			{
				// A collapsed or empty container splits into bands: the top quarter gives Above,
				// the bottom quarter gives Below, and the middle half gives Into. For example, 0.2
				// gives Above, 0.5 gives Into and 0.8 gives Below.
				if (insertAbove && dropPositionIn < 0.25)
				{
					return DropHints.Above;
				}
				else if(insertBelow && dropPositionIn > 0.75)
				{
					return DropHints.Below;
				}
				else
				{
					return DropHints.Into;
				}
			}
		}

        internal void CreateNewTask()
        {
            if(1 == this.SelectedNodes.Count)
            {
                ToolBoxEntryNode tben = this.SelectedNodes[0] as ToolBoxEntryNode;

                UndoMark marker = new UndoMark(TemplateManager.GetLocalizedString("UNDO_AddTask"), false); 

                IECXDataTreeNodeCollectionOwner parentDataNodes = tben.ToolBoxData as IECXDataTreeNodeCollectionOwner;
                CustomizeDialog.CreateNewToolContainer(tben, true, CustomizeIcons.TASK, TemplateManager.GetLocalizedString("LABEL_NewTask"), parentDataNodes.ParentTree, marker);
                marker.Clear();
                // This flag tells the next AfterLabelEdit that the node being edited was just
                // created, so a cancelled edit refreshes the task tools.
                m_newNodeAdded = true;
            }
        }

		public void RefreshTreeLabels(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				ToolBoxEntryNode tben = node as ToolBoxEntryNode;
				if ( null != tben && ToolBoxEntryNodeType.ToolContainerNode == tben.NodeType)
				{
					// Update the text to match the ECObject instance name (if any)
						node.Text = tben.DataTreeNode.Name;
				}
				if (node.GetNodeCount(false) > 0)
				{
					RefreshTreeLabels(node.Nodes);
				}
			}
		}
		// helper function used by SelectNodeInMultiSelectTreeView to loop through the tree
		private TreeNode FindMatchingDataNode(TreeNode node, ECXDataTreeNode dataNode)
		{
			ToolBoxEntryNode tben = node as ToolBoxEntryNode;
			if (null != tben && tben.DataTreeNode == dataNode)
			{
				return node;
			}

			foreach (TreeNode subTreeNode in node.Nodes)
			{
				TreeNode tN = FindMatchingDataNode(subTreeNode, dataNode);

				if (null != tN)
				{
					return tN;
				}
			}
			return null;
		}

		// find the ECXDataTreeNode passed into a specific tree node and make sure it is highlighted
		// Called from tools tab to highlight the task tool if it matches the given ECXDataTreeNode
		internal bool SelectNodeInMultiSelectTreeView(ECXDataTreeNode dataNode)
		{
			if (null == dataNode || 0 == GetNodeCount(false))
			{
				return false;
			}

			// find the corresponding node - this is a linear search
			TreeNode foundTreeNode = null;

			// This is a depth-first search from each root. It returns the first tree node bound to
			// the given data node.
			foreach (TreeNode treeNode in this.Nodes)
			{
				foundTreeNode = FindMatchingDataNode(treeNode, dataNode);
				if (null != foundTreeNode)
				{
					break;
				}
			}

			// if nodes was found make sure it is visible and selected
			if (null == foundTreeNode)
			{
				return false;
			}

			foundTreeNode.EnsureVisible();
			this.Select();
			
			// Deselecting first makes SelectNode act even when the node is already selected.
			if (this.SelectedNodes.Contains(foundTreeNode))
			{
				this.SelectNode(null, false, false);
			}
			this.SelectNode(foundTreeNode, false, false);
			return true;
		}
#endregion // private functions
	}
}
