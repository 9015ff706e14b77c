/*
 * Shows and edits menu customization data as a multi-select WinForms tree: Load builds
 * MenuEntryNode objects from the menu data tree held by TemplateExtensionManager, and the rename,
 * create, delete, move, cut/copy/paste and drag-and-drop handlers change the matching
 * ECXDataTreeNode objects, write them to the design file inside UndoMark brackets, then refresh
 * the application menu. Selection changes pass the selected data nodes to a lazily created
 * TemplateDataGrid in the supplied panel, and its edits are written back through the same data
 * nodes. Pastes and drops go through the system clipboard: tool data is first converted to menu
 * XML, then placement data is added, sort values are shifted and renumbered, and the affected
 * branch is rebuilt. Initialize must run before the tree is used, since it wires the handlers and
 * sets the toolbar that every grid refresh enables, while m_newNodeAdded and m_marker carry state
 * between paired calls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.Templates.Support;
using Bentley.UI.Controls.WinForms;


namespace Bentley.MicroStation.Templates
	{
	#region MainMenuTree Class
	public class MainMenuTree : MultiSelectTreeView , IPropertyGridParent
		{
		/// <summary>
		/// Set by CreateNewMenu and CreateNewMenuItem just before a label edit starts on the node
		/// they created; HandleAfterLabelEdit reads it and resets it, so that even a cancelled
		/// rename of a freshly added node still refreshes the application menu.
		/// </summary>
		private bool					m_newNodeAdded;
		/// <summary>
		/// Created on demand by RefreshPropertyGridDisplay and disposed by ClearPropertyGrid; null
		/// means no grid is currently hosted in m_PropertiesPanel.
		/// </summary>
		private TemplateDataGrid		m_PropertyGrid;
		/// <summary>
		/// Filter handed to every grid this tree creates; the constructor registers the
		/// "MenuModificationData" category as read-only on it, so placement data is shown but not
		/// edited in the grid.
		/// </summary>
		private	CategoryPropertyFilter  m_ToolCategoryFilter;

		#region Private data members

		/// <summary>
		/// Assigned only in Initialize; RefreshPropertyGridDisplay and LoadSelectedIntoClipboard
		/// call EnableTools on it, so a selection change before Initialize would find it null.
		/// </summary>
		private MainMenuToolBar				m_ToolBar;
		private System.Windows.Forms.Panel	m_PropertiesPanel;
		/// <summary>
		/// Undo mark opened by BeforeMultiInstanceChange and cleared by AfterMultiInstanceChange,
		/// so one multi-instance grid edit forms a single undo step; each new edit replaces it.
		/// </summary>
		private UndoMark	m_marker;

		#endregion

		#region Public methods

		/// <summary>
		/// Sets display and selection behaviour only; the event handlers, toolbar and context menu
		/// are attached later by Initialize.
		/// </summary>
		public MainMenuTree(Panel propertiesPanel)
			{
			this.Name							= "MainMenuTree";
			AllowMultiSelect					= true;
			this.ForeColor						= SystemColors.WindowText;
			// Bold is the tree's base font; LoadMenuEntryNodeFromDataTree gives nodes outside the
			// active file a regular font, so bold marks entries stored in the active file.
			this.Font							= new Font (this.Font, FontStyle.Bold);
			BaseShiftModifierNode				= null;
			ImageKey							= CustomizeIcons.BLANK;
			SelectedImageKey					= CustomizeIcons.BLANK;
			LabelEdit							= true;
			// Keeps multi-selections among siblings, which the cut path relies on when it
			// reselects the parent of the first selected node after removing the whole selection.
			SelectNodesMustHaveSameParent		= true;
			this.Dock							= System.Windows.Forms.DockStyle.Fill;
			this.AllowDrop						= true;
			DropTarget							= null;
			AutoScroll							= false;
			AllowKeyboardNodeSelection			= true;

			// The panel is owned by the caller but emptied wholesale by ClearPropertyGrid, so it
			// should hold nothing but this tree's grid.
			m_PropertiesPanel					= propertiesPanel;
			m_ToolCategoryFilter				= new CategoryPropertyFilter ();
			// Registering the category here means every grid built later from this filter shows
			// menu placement properties as read-only.
			m_ToolCategoryFilter.AddReadOnlyCategoryName ("MenuModificationData");
			}
				
		/// <summary>
		/// Return the toolbar for the tree.
		/// </summary>
		/// <value>Toolbar associated with the tree.</value>
		internal MainMenuToolBar ToolBar
			{
			get { return m_ToolBar; }
			}

		/// <summary>
		/// Return the property grid for the tree.
		/// </summary>
		/// <value>Property grid associated with the tree.</value>
		internal TemplateDataGrid PropertyGrid
			{
			get { return m_PropertyGrid; }
			}

		/// <summary>
		/// Clear the propertygrid selection but don't remove any nodes.
		/// </summary>
		/// <returns>None.</returns>
		public void ClearPropertyGrid ()
			{
			// ClearECInstanceChangeProcessing runs before Dispose so the grid drops pending
			// instance changes first; then the whole controls collection of the panel is cleared,
			// not just the grid.
			if (m_PropertyGrid != null)
				{
				m_PropertyGrid.ClearECInstanceChangeProcessing ();
				m_PropertyGrid.Dispose ();
				m_PropertyGrid	= null;
				m_PropertiesPanel.Controls.Clear ();
				}
			}

		/// <summary>
		/// Synchronize the data grid after an item has been modified
		/// outside of the grid.  In this case, the property grid needs
		/// to be refreshed in order to properly display the changed
		/// data.
		/// </summary>
		/// <returns>None.</returns>
		public void SyncyPropertyGridData ()
			{
			// Only writable selected data nodes have their cached instance list emptied before the
			// grid is given the data again; read-only nodes keep theirs, including instances that
			// CollectDataFromSelectedTreeNodes marked read-only.
			if ( (m_PropertyGrid != null) && (m_PropertyGrid.SelectedDataTreeNodes.Count > 0) )
				{
				foreach (ECXDataTreeNode dataNode in m_PropertyGrid.SelectedDataTreeNodes)
					{
					if (!dataNode.IsReadOnly)
						{
						dataNode.ECInstanceList.Clear ();
						}
					}
				}

			// Runs even when no grid exists; RefreshPropertyGridDisplay then creates one if the
			// tree is visible.
			RefreshPropertyGridDisplay ();
			}


		/// <summary>
		/// Create the image list.
		/// </summary>
		/// <returns>None.</returns>
		internal void CreateAndInitializeImageList ()
			{
			// Images are 16 by 16 pixels; the list is replaced on each call, and Load calls this
			// on every reload.
			Size	bitmapSize			= new Size (16, 16);

			ImageList								= MenuEntryNode.CreateAndInitializeImageList (bitmapSize);
			}

		/// <summary>
		/// Perform initialization tasks.
		/// </summary>
		/// <returns>None.</returns>
		internal void Initialize (MainMenuToolBar toolbar)
			{
			// Handlers are attached with +=, so calling Initialize twice would run each handler
			// twice per event.
			SelectNodesMustHaveSameParent		= true;
			this.BeforeLabelEdit				+= HandleBeforeLabelEdit;
			this.AfterLabelEdit					+= HandleAfterLabelEdit;
			MultiSelectChanged					+= HandleTreeNodeSelection;
			this.BeforeExpand					+= HandleBeforeExpand;
			this.KeyDown						+= new KeyEventHandler (HandleKeyDown);
			this.DragOver						+= new DragEventHandler (HandleDragOver);
			this.ItemDrag						+= new ItemDragEventHandler (HandleItemDrag);
			this.DragDrop						+= new DragEventHandler (HandleDragDrop);
			this.DragLeave						+= new EventHandler (HandleDragLeave);

			// The toolbar is stored before the context menu is built, and both are initialized
			// here, after the tree's own handlers are in place.
			m_ToolBar							= toolbar;
			m_ToolBar.Initialize ();
			MainMenuContextMenu		contextMenu	= new MainMenuContextMenu (this);

			this.ContextMenuStrip				= contextMenu;
			contextMenu.Initialize ();
			}

		/// <summary>
		/// Resolves deferred icons: children that LoadMenuEntryNodeFromDataTree added with the
		/// UNKNOWN key get their real image key from the tree's image list. Only direct children
		/// are handled, so each level is fixed when it is expanded; static so it can be used for
		/// any tree view that owns the node.
		/// </summary>
		internal static void LoadDataForChildMenuTools (MultiSelectTreeView treeView, MenuEntryNode menuNode)
			{
			// A node with no children needs no icon work, and this also avoids a needless
			// BeginUpdate/EndUpdate pair.
			if (menuNode.GetNodeCount (false) <= 0)
				return;

			// Repainting is held off while the keys change, so the whole child list is redrawn
			// once.
			treeView.BeginUpdate ();
			foreach (MenuEntryNode child in menuNode.Nodes)
				{		
				if (String.Equals (child.ImageKey, CustomizeIcons.UNKNOWN))
					child.SetImageKey (treeView.ImageList);
				}
			treeView.EndUpdate ();
			}
		
		#endregion

		#region Node processing

		/// <summary>
		/// Event called before expanding a node, to allow correction of images
		/// or other mistakes from lazy loading.
		/// </summary>
		/// <returns>None.</returns>
		void HandleBeforeExpand(object sender, TreeViewCancelEventArgs e)
			{
			// Expanding a node resolves its children's icons just before they become visible, so
			// icons are loaded lazily one level at a time.
			MenuEntryNode	menuNode = (MenuEntryNode)e.Node;
			if ( (menuNode == null) || (menuNode.GetNodeCount (false) == 0) )
				return;

			MainMenuTree.LoadDataForChildMenuTools (this, menuNode);
			}
		
		/// <summary>
		/// Should the label edit be allowed?
		/// </summary>
		/// <returns>None.</returns>
		void HandleBeforeLabelEdit (object sender, NodeLabelEditEventArgs  e)
			{
			// Without a node there is nothing to edit, so the edit is refused.
			if (e.Node == null)
				{
				e.CancelEdit	= true;
				return;
				}

			// Editing is allowed only for writable user menus and items and for modified menus and
			// items; every other type, and any non-MenuEntryNode, is refused before the edit box
			// opens.
			MenuEntryNode	menuNode = e.Node as MenuEntryNode;
			if ( (menuNode == null) || menuNode.IsReadOnly ||
			   ( (MenuEntryNodeType.USR_MENU != menuNode.NodeType) &&
				 (MenuEntryNodeType.USR_CMD  != menuNode.NodeType) &&
			     (MenuEntryNodeType.MOD_MENU != menuNode.NodeType) &&
				 (MenuEntryNodeType.MOD_CMD  != menuNode.NodeType) ) )
				e.CancelEdit	= true;

			}
		
		/// <summary>
		/// After label edit event.  Checks to see if the name is valid before ending the
		/// edit.
		/// </summary>
		/// <returns>None.</returns>
		void HandleAfterLabelEdit (object sender, NodeLabelEditEventArgs  e)
			{
			// The flag is captured and reset before any check, so every exit path below leaves it
			// false for the next edit.
			bool			newNodeWasAdded	= m_newNodeAdded;
			MenuEntryNode	menuNode		= null;

			m_newNodeAdded					= false;
			// WinForms passes a null label when the user leaves the edit without changing the
			// text; an empty label is refused as well.
			if ( (e.Node == null) || (e.Label == null) || (e.Label.Length < 1) )
				{
				e.CancelEdit	= true;
				}
			else
				{
				menuNode = e.Node as MenuEntryNode;
				// The same type rule as HandleBeforeLabelEdit is checked again here, since
				// BeginEdit can be reached through code as well as through the user.
				if ( (menuNode == null) || (menuNode.IsReadOnly) )
					e.CancelEdit	= true;
				else if ( (MenuEntryNodeType.USR_MENU != menuNode.NodeType) &&
						  (MenuEntryNodeType.USR_CMD  != menuNode.NodeType) &&
						  (MenuEntryNodeType.MOD_MENU != menuNode.NodeType) &&
						  (MenuEntryNodeType.MOD_CMD  != menuNode.NodeType) )
					{
					e.CancelEdit	= true;
					}
				}

			// A cancelled edit of a node that CreateNewMenu or CreateNewMenuItem just wrote still
			// needs the application menu refreshed, because the new entry already exists in the
			// design file under its generated name.
			if (e.CancelEdit)
				{
				if (newNodeWasAdded)
					TemplateExtensionManager.RefreshMicroStationMenu ();
				return;
				}

			// Duplicate names are checked only against resource and source menu siblings,
			// case-insensitively; for example, renaming to "file" beside a source menu "File"
			// shows the warning and cancels, while a user sibling with the same name does not
			// block the rename.
			if (menuNode.Parent.GetNodeCount (false) > 0)
				{
				foreach (MenuEntryNode childNode in menuNode.Parent.Nodes)
					{
					if (childNode != menuNode)
						{
						if ( (MenuEntryNodeType.RSC_MENU == childNode.NodeType) ||
						     (MenuEntryNodeType.SRC_MENU == childNode.NodeType) )
							{
							if (String.Compare (childNode.Text, e.Label, true) == 0)
								{		
								string message = String.Format (TemplateManager.GetLocalizedString ("RenameWarning_DuplicateName"), e.Label);
								Application.MessageCenter.ShowInfoMessage (message, message, false);
								e.CancelEdit = true;
								return;
								}
							}
						}
					}
				}

			// A node without a data node keeps the new label in the tree only; nothing is written.
			ECXDataTreeNode dataNode	= menuNode.DataTreeNode;
			if (dataNode != null)
				{
				// CustomizeDialog.ValidateName gets the final say over characters and form before
				// anything is stored.
				if (!CustomizeDialog.ValidateName (e.Label))
					{
					e.CancelEdit	= true;
					return;
					}

				// The rename is written inside an undo mark: the data node's name is changed and
				// written, the menu refreshed, and the mark cleared to close the undo step.
				UndoMark marker	= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_RenameItem"), true);
				if (marker != null)
					{
					dataNode.Name	= e.Label;
					dataNode.WriteToDesignFile (false);

					TemplateExtensionManager.RefreshMicroStationMenu ();
					marker.Clear ();
					}
				}
			}

		/// <summary>
		/// Event fired when a tree node is selected.
		/// </summary>
		/// <returns>None.</returns>
		void HandleTreeNodeSelection (object sender, MultiSelectTreeViewEventArgs eventArgsIn)
			{
			// Every selection change rebuilds the grid contents and the toolbar state through one
			// path.
			RefreshPropertyGridDisplay ();
			}

		/// <summary>
		/// Catch key downs for delete and for cut/copy/paste
		/// </summary>
		/// <returns>None.</returns>
		void HandleKeyDown (object sender, KeyEventArgs e)
			{
			// Each shortcut sets Handled and SuppressKeyPress whether or not the action runs, so
			// the key never reaches the base tree view; a refused action beeps instead.
			MultiSelectTreeView	treeView = sender as MultiSelectTreeView;
			if (treeView == null)
				return;

			if (e.KeyCode == Keys.Delete)			// Delete the selected node(s)
				{
				e.Handled			= true;
				e.SuppressKeyPress	= true;

				if ( (treeView.SelectedNodes.Count > 0) && GetEnableValue (base.SelectedNodes, "MenuToolsTreeNodes", "Delete") )
					{
					// A null argument tells DeleteMenuTreeNodes to delete the whole current
					// selection.
					DeleteMenuTreeNodes (null);
					}
				else
					Console.Beep ();
				}
			else if (e.KeyCode == Keys.X && e.Control)										// Ctrl-X (cut)
				{
				e.Handled			= true;
				e.SuppressKeyPress	= true;

				if ( (treeView.SelectedNodes.Count > 0) && GetEnableValue (base.SelectedNodes, "MenuToolsTreeNodes", "Cut") )
					{
					// Cut runs inside an undo mark because LoadSelectedIntoClipboard deletes the
					// selected nodes from the design file after copying them.
					UndoMark marker	= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_CutMenu"), false);
					LoadSelectedIntoClipboard (true, marker);
					marker.Clear ();
					}
				else
					Console.Beep ();
				}
			else if (e.KeyCode == Keys.C && e.Control)										// Ctrl-C (copy)
				{
				e.Handled			= true;
				e.SuppressKeyPress	= true;

				if ( (treeView.SelectedNodes.Count > 0) && GetEnableValue (base.SelectedNodes, "MenuToolsTreeNodes", "Copy") )
					{
					// Copy changes nothing in the file, so no undo mark is needed;
					// LoadSelectedIntoClipboard touches the marker only when cutting.
					LoadSelectedIntoClipboard (false, null);
					}
				else
					Console.Beep ();
				}
			else if (e.KeyCode == Keys.V && e.Control)										// Ctrl-V (paste)
				{
				e.Handled			= true;
				e.SuppressKeyPress	= true;

				// Paste needs exactly one target; the INSERT hint makes PasteClipboardData append
				// after the target's last child, or place the data in the parent menu when the
				// target is a command.
				if ( (treeView.SelectedNodes.Count == 1) && GetEnableValue (base.SelectedNodes, "MenuToolsTreeNodes", "Paste") )
					{
					UndoMark marker	= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_PasteMenu"), false);
					PasteFromClipboard (base.SelectedNodes [0], marker, DropHints.INSERT);
					marker.Clear ();
					}
				else
					Console.Beep ();
				}
			}

		/// <summary>
		/// Handle the drag over event.  Does checking to see if the data being dragged
		/// over can be dropped on the current location.
		/// </summary>
		/// <returns>None.</returns>
		void HandleDragOver (object sender, DragEventArgs e)
			{
			// The effect starts as None and each early return clears DropTarget, so a refused
			// position never shows a stale drop indicator.
			e.Effect						= DragDropEffects.None;
			// The data is read from the clipboard rather than from e.Data; HandleItemDrag places
			// the dragged selection there before the drag starts.
			IDataObject			dataObject	= Clipboard.GetDataObject ();
			if (dataObject == null)
				{
				DropTarget				= null;
				return;
				}

            ClipBoardNodeData	cbData = (ClipBoardNodeData) dataObject.GetData (typeof (ClipBoardNodeData));
			// Since && binds tighter than ||, data is refused when it is missing or described as
			// neither menu-tree nor toolbox-tree nodes.
			if ( (cbData == null) || !cbData.DataDescription.Equals ("MenuToolsTreeNodes") && !cbData.DataDescription.Equals ("ToolBoxTreeNodes"))
				{
				DropTarget				= null;
				return;
				}

			// The drag position arrives in screen coordinates and must be converted to client
			// coordinates before hit testing.
			System.Drawing.Point		pt					= PointToClient (new System.Drawing.Point (e.X, e.Y));
			bool						bAddLeafNodes		= false;
			TreeNode					targetTreeNode		= GetNodeAt (pt);

			if (targetTreeNode == null)
				{
				DropTarget				= null;
				return;
				}

		    MenuEntryNode targetMenuEntryNode             = targetTreeNode as MenuEntryNode;
			if (targetMenuEntryNode == null)
				{
				DropTarget				= null;
				return;
				}

			// Resource nodes and nodes marked deleted never accept drops.
			if ( (MenuEntryNodeType.RSC_MENU    == targetMenuEntryNode.NodeType) ||
			     (MenuEntryNodeType.RSC_CMD     == targetMenuEntryNode.NodeType) ||
			     (MenuEntryNodeType.DELETE 		== targetMenuEntryNode.NodeType) )
				{
				DropTarget					= null;
				return;
				}

			// User menus and items accept drops only when their data is stored in the active file.
			if ( (MenuEntryNodeType.USR_MENU == targetMenuEntryNode.NodeType) ||
			     (MenuEntryNodeType.USR_CMD  == targetMenuEntryNode.NodeType) )
				{
				if ( (targetMenuEntryNode.DataTreeNode == null) ||
					 (!targetMenuEntryNode.DataTreeNode.IsInActiveFile) )
					{
					DropTarget				= null;
					return;
					}
				}


			if (cbData.DataDescription.Equals ("MenuToolsTreeNodes"))
				{
				// Menu-tree data may not land on one of the dragged nodes, and data holding only
				// items may not land on the main menu root; ClipboardContainsMenuItems returns
				// true exactly when no top-level entry allows children.
				if (!CustomizeDialog.TargetNodeIsInDragCollection (base.SelectedNodes, targetMenuEntryNode) && (cbData != null) && cbData.DataDescription.Equals ("MenuToolsTreeNodes") &&
					 (!this.ClipboardContainsMenuItems (cbData) || (MenuEntryNodeType.MAIN_MENU != targetMenuEntryNode.NodeType)) )
					{
					bAddLeafNodes			= ClipboardContainsMenuItems (cbData);
					// KeyState bit 8 is the Ctrl key, which asks for a copy; otherwise the drag is
					// a move, refused when any dragged node or descendant is read-only, because
					// moving deletes the originals.
					if ( ((e.KeyState & 8) == 8) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) )
						{
						e.Effect				= DragDropEffects.Copy;
						}
					else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
						{
						if (this.AnyMenuDragNodeNotInActiveFile (base.SelectedNodes))
							e.Effect			= DragDropEffects.None;
						else
							e.Effect			= DragDropEffects.Move;
						}
					}
				}
			else
				{
				// Toolbox data is only ever copied into the menu tree, never moved.
				if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
					{
					bAddLeafNodes			= cbData.ContainsLeafNodes;
					e.Effect				= DragDropEffects.Copy;
					}
                }

			if (e.Effect != DragDropEffects.None)
				{
				// The position within the target node, as a fraction of its height, is compared by
				// MenuToolsTree_DetermineDropHints against 0.25, 0.5 and 0.75 to pick before,
				// inside or after.
				double	dropPositionY	= GetPositionRelativeToNodeHeight (pt, targetTreeNode);
				DropHints	hints		= MenuToolsTree_DetermineDropHints (targetTreeNode, targetMenuEntryNode.DataTreeNode, dropPositionY, bAddLeafNodes);

				// HandleDragDrop reads the target node and hints back from DropTarget, so the drop
				// uses what the last drag-over computed.
				DropNodeData node = new DropNodeData (targetTreeNode, hints);
				DropTarget				= node;
				}
			else
				DropTarget				= null;
			}

		/// <summary>
		/// Initiate the drag for items in the menu tree.
		/// </summary>
		/// <returns>None.</returns>
		void HandleItemDrag (object sender, ItemDragEventArgs e)
			{	
			// Dragging is only offered when UI customizations are loaded from the active file,
			// matching the rule GetEnableValue applies to every editing tool.
			if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile)
				return;

			TreeNode node = e.Item as TreeNode;
			if (node == null)
				return;

			// Deleted menu nodes cannot be dragged.
			foreach (MenuEntryNode menuNode in base.SelectedNodes)
				{
				if (MenuEntryNodeType.DELETE == menuNode.NodeType)
					return;
				}

			// The selection is copied to the clipboard so HandleDragOver and the final paste find
			// it there.
			this.LoadSelectedIntoClipboard (false, null);
			DropTarget						= null;

			IDataObject dataObject = Clipboard.GetDataObject ();
			if (dataObject == null)
				return;

			ClipBoardNodeData cbData = (ClipBoardNodeData)dataObject.GetData (typeof(ClipBoardNodeData));
			if (cbData == null)
				return;

			AutoScroll	= true;			// Required in order to show the drag bitmap
			// DoDragDrop blocks until the drop or cancel finishes, so the drop target and
			// auto-scroll are reset only once the whole operation is over.
			base.DoDragDrop (cbData, DragDropEffects.Copy | DragDropEffects.Move);
			DropTarget						= null;
			AutoScroll						= false;
			}

		/// <summary>
		/// Handle the Drag and drop operation.
		/// </summary>
		/// <returns>None.</returns>
		void HandleDragDrop (object sender, DragEventArgs e)
			{
			// A drop only proceeds where the last drag-over accepted a target.
			if (this.DropTarget == null)
				return;

			DropHints	hints		= this.DropTarget.Hints;
			TreeNode	dropNode	= this.DropTarget.DropNode;
			// DropTarget is cleared before further checks, so the indicator disappears even when
			// the drop is then refused.
			this.DropTarget			= null;

			if (!e.Data.GetDataPresent (typeof (ClipBoardNodeData)))
				return;

			ClipBoardNodeData		cbData = (ClipBoardNodeData) e.Data.GetData (typeof (ClipBoardNodeData));
		    if (cbData == null || !cbData.DataDescription.Equals ("MenuToolsTreeNodes") && !cbData.DataDescription.Equals ("ToolBoxTreeNodes") )
				return;

			MenuEntryNode targetMenuNode = dropNode as MenuEntryNode;
			// A drop into a deleted node is refused, while before or after it is allowed.
			if (targetMenuNode == null || (MenuEntryNodeType.DELETE == targetMenuNode.NodeType && DropHints.INSERT == hints))
				return;

            if (cbData.DataDescription.Equals ("MenuToolsTreeNodes"))
				{
				// Dropping onto one of the dragged nodes is ignored, so a node cannot be pasted
				// into itself.
				if (CustomizeDialog.TargetNodeIsInDragCollection (this.SelectedNodes, targetMenuNode))
					return;

				this.BeginUpdate ();
				UndoMark	marker	= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MenuDragDrop"), true);
				// For a move, each writable selected node is deleted from the design file and the
				// tree, walking the selection from its end; the clipboard still holds the copy
				// made when the drag began, so the paste below recreates them at the target.
				if (e.Effect == DragDropEffects.Move)
					{
					// Move operation.  Delete the selected nodes.
					for (int i = this.SelectedNodes.Count - 1; i >= 0; i--)
						{
						MenuEntryNode menuNode = this.SelectedNodes [i] as MenuEntryNode;
						if ( (menuNode != null) && !(menuNode.IsReadOnly) )
							{
							menuNode.DataTreeNode.DeleteFromDesignFile (true);
							this.DeleteNode (menuNode);
							}
						}
					}
				this.EndUpdate ();

				// The paste runs after EndUpdate; PasteFromClipboard brackets its own update, and
				// the same undo mark covers both the removal and the paste.
				this.PasteFromClipboard (targetMenuNode, marker, hints);
				marker.Clear ();
				}
			else
			{
				// Toolbox data is always copied, so only the paste is recorded under the undo
				// mark.
				UndoMark marker = new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MenuDragDrop"), false);
				this.PasteFromClipboard (targetMenuNode, marker, hints);
				marker.Clear ();
			}
			}

		void HandleDragLeave (object sender, EventArgs e)
			{
			// Leaving the tree clears the drop target so no indicator remains.
			DropTarget		= null;
			}

		#endregion

		#region Datagrid methods
		/// <summary>
		/// Collect the selected tree nodes into a list for the property grid to display.
		/// </summary>
		/// <returns>An array list with the selected data to load for the property grid.</returns>
		ArrayList CollectDataFromSelectedTreeNodes ()
			{
			// Builds the list handed to the grid: one resolved data node per selected tree node
			// that has data, in selection order; nodes without data are skipped.
			ArrayList		selectedData	= new ArrayList ();
			ECXDataTreeNode dataNode;
			ECXDataTreeNode actualDataNode;
			ECInstance		ecInstance;

			foreach (MenuEntryNode menuNode in base.SelectedNodes)
				{
				dataNode				= menuNode.DataTreeNode;
				if (dataNode != null)
					{
					// GetMenuDataNode returns the data node stored in Tag when there is one, so
					// the grid edits the node that really holds the settings.
					actualDataNode			= GetMenuDataNode (menuNode.DataTreeNode);

					// Source menus and items, and nodes not stored in the file, are shown read-only.
					if (!TemplateExtensionManager.LoadUICustomizationsFromActiveFile ||
						(MenuEntryNodeType.SRC_MENU == menuNode.NodeType) || 
						(MenuEntryNodeType.SRC_CMD == menuNode.NodeType) ||
						(menuNode.DataTreeNode.ElementID == 0) )
						{
						foreach (IECInstance iecInstance in actualDataNode.ECInstanceList)
							{
							ecInstance				= (ECInstance)iecInstance;
							// The flag is set on the instances themselves, so they stay read-only
							// after the grid moves on to another selection.
							ecInstance.IsReadOnly	= true;
							}
						}

					selectedData.Add (actualDataNode);
					}
				}

			return selectedData;
			}


		/// <summary>
		/// Set up the data grid display.
		/// </summary>
		/// <returns>None.</returns>
		void RefreshPropertyGridDisplay ()
			{
			// A hidden tree does no grid work; the next selection change after it becomes visible
			// fills the grid.
			if (!this.Visible)
				return;

			// The toolbar is updated first because tool availability depends on the new selection.
			ToolBar.EnableTools ();

			// With no grid of its own yet, the panel is emptied of whatever grid the tools tab
			// left there before a new one is added.
			if (m_PropertyGrid == null)
				EditToolsControl.ClearToolsTabPropertyGrid (m_PropertiesPanel);

			// Add the selected menu nodes to an array to send to the property grid.
			ArrayList		selectedData	= this.CollectDataFromSelectedTreeNodes ();

			// The grid and its event hooks are created once and reused; later calls only change
			// the data it edits.
			if (m_PropertyGrid == null)
				{
                ECFilterList filterList = new ECFilterList();
                filterList.Add(m_ToolCategoryFilter);
				m_PropertyGrid						= new TemplateDataGrid (filterList, TemplateExtensionManager.MenuProviders, "ToolBox_Editor", "menuPropertyGridState", this, false);
			    m_PropertyGrid.DataGridDataChanged += HandlePropertyGridValueChanged;
				m_PropertyGrid.BeforeMultiInstanceChange	+= new BeforeMultiInstanceChangeEventHandler (BeforeMultiInstanceChange);
				m_PropertyGrid.AfterMultiInstanceChange		+= new AfterMultiInstanceChangeEventHandler (AfterMultiInstanceChange);
				m_PropertyGrid.Dock				= System.Windows.Forms.DockStyle.Fill;
				m_PropertiesPanel.Controls.Add (m_PropertyGrid);
				}

			// An empty list is passed through as well, so a cleared selection leaves the grid
			// showing nothing.
			m_PropertyGrid.SetDataToEdit (selectedData);
			}

		void BeforeMultiInstanceChange (object sender, ECMultiInstanceChangeEventArgs args)
			{
			// Opens an undo mark so all instances changed in one grid edit are undone together;
			// AfterMultiInstanceChange closes it.
			m_marker	= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_ToolUpdate"), true);
			}


		void AfterMultiInstanceChange (object sender, ECMultiInstanceChangeEventArgs args)
			{
			// The undo mark is closed first, so the refresh work below is not part of the undo
			// step.
			if (m_marker != null)
				m_marker.Clear ();
			bool	refreshTree				= false;

			// Placement properties (MenuPath, RelativeItem, RelativeLocation, compared
			// case-insensitively) can move an entry, so they force a full tree reload; any other
			// property only refreshes the icons of the selected nodes and the application menu.
			// Once refreshTree is set it stays set for the remaining values.
			foreach (IECPropertyValue propValue in args.PropertyDescriptor)
				{
				if (String.Compare (propValue.Property.Name, "MenuPath", true) == 0 ||
					String.Compare (propValue.Property.Name, "RelativeItem", true) == 0 || 
					String.Compare (propValue.Property.Name, "RelativeLocation", true)  == 0)
					{
					refreshTree				= true;
					}
				else if (base.ImageList != null)	// Force the refresh of the tree icon image.
					{
					foreach (MenuEntryNode menuNode in base.SelectedNodes)
						menuNode.SetImageKey (base.ImageList);
					}

				if (refreshTree)
					RefreshMenuTree ();
				else
					TemplateExtensionManager.RefreshMicroStationMenu ();
				}
			}

		// Refresh the menu tree.
		public void RefreshMenuTree ()
			{
			// Keeps the first selected node's path and expanded state across the reload, so the
			// same entry is selected again if it is still found by path.
			string				selectedPath	= String.Empty;
			bool				expanded		= false;
			if (base.SelectedNodes.Count > 0)
				{
				selectedPath	= base.SelectedNodes [0].FullPath;
				expanded		= base.SelectedNodes [0].IsExpanded;
				}

			// Load empties and rebuilds every node, so references to old tree nodes are stale
			// afterwards.
			Load ();
			TreeNode newNode						= null;
			// Reselection is skipped when nothing was selected or the reload produced no nodes.
			if ( (selectedPath.Length > 0) && (GetNodeCount (false) > 0) )	// In case this is the first time that this has been loaded.
				{
				// Lookup is by FullPath text; if the selected entry was renamed or moved, nothing
				// is found and nothing is selected.
				newNode								= CustomizeDialog.FindNodeByPath (selectedPath, this.Nodes);
				if (newNode != null)
					{
					newNode.EnsureVisible ();
					base.Select ();
					base.SelectNode (newNode, false, false);
                    // Expansion is restored only when the found node has children.
                    if (newNode.GetNodeCount(false) > 0)
                        {
					    if (expanded)
						    newNode.Expand ();
                        }
                    }
				}

			TemplateExtensionManager.RefreshMicroStationMenu ();
			}

        private void HandlePropertyGridValueChanged(object sender, ECPropertyValueChangedEventArgs args)
            {
            // Grid edits are written only while the customize dialog exists.
            if (TemplateManager.CustomizeDialog == null)
                return;

            if (args == null || args.PropertyValue == null || args.PropertyValue.Instance == null)
                return;

            // The edited instance's ReferenceObject leads back to its data node, which is what
            // gets written.
            ECXDataTreeNode dataNode = args.PropertyValue.Instance.ReferenceObject as ECXDataTreeNode;
            if (dataNode == null)
                return;

            // Grid refreshes are suspended during the write so the grid does not reload in the
            // middle of the user's edit, and the previous setting is restored afterwards.
            bool    allowRefreshes              = m_PropertyGrid.AllowRefreshes;
            m_PropertyGrid.AllowRefreshes       = false;
            dataNode.WriteToDesignFile(false);
            m_PropertyGrid.AllowRefreshes       = allowRefreshes;
            }
		#endregion

		#region Support methods

		/// <summary>
		/// Determine whether the current selections are allowable based on the input tool type name
		/// </summary>
		/// <returns>True if the specified tool is enabled, false if not.</returns>
		internal bool GetEnableValue (IList nodesToProcess, string clipBoardDataDescription, string toolTypeName)
			{
			// No editing tool is ever enabled unless UI customizations are loaded from the active
			// file.
			if (TemplateExtensionManager.LoadUICustomizationsFromActiveFile == false)
				{
				return false;
				}

			// A read-only active model disables creation, cut, delete and paste; copy, rename and
			// move do not depend on it.
			bool	activeFileIsReadOnly	= SessionSymbols.IsActiveModelReadOnly ();

			if (toolTypeName.Equals ("NewGroup"))
				{
				// New groups need exactly one selected node whose type is exactly MenuEntryNode; a
				// subclass fails the GetType test.
				if (!activeFileIsReadOnly && nodesToProcess.Count == 1 && (nodesToProcess [0].GetType () == typeof (MenuEntryNode)))
					{
					MenuEntryNode	selectedMenuNode	= nodesToProcess [0] as MenuEntryNode;
					if (selectedMenuNode == null)
						return false;

					// Only allow new groups after items from source readonly files or writeable files.
					if ( (selectedMenuNode.IsReadOnly && 
						   ( (MenuEntryNodeType.MAIN_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.SRC_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.SRC_CMD == selectedMenuNode.NodeType) )) ||
						 (!selectedMenuNode.IsReadOnly && 
						   ( (MenuEntryNodeType.MOD_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.MOD_CMD == selectedMenuNode.NodeType) ||
						     (MenuEntryNodeType.USR_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.USR_CMD == selectedMenuNode.NodeType))) )
						{
						return true;
						}
					}
				}
			else if (toolTypeName.Equals ("NewItem"))
				{
				// The same rule as for new groups, except that the main menu does not qualify for
				// a new item.
				if (!activeFileIsReadOnly && nodesToProcess.Count == 1 && (nodesToProcess [0].GetType () == typeof (MenuEntryNode)))
					{
					MenuEntryNode	selectedMenuNode	= nodesToProcess [0] as MenuEntryNode;

                    // Only allow new items after items from source readonly files or writable files.
                    if ((selectedMenuNode != null && selectedMenuNode.IsReadOnly && ((MenuEntryNodeType.SRC_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.SRC_CMD == selectedMenuNode.NodeType))) ||
                         (!selectedMenuNode.IsReadOnly &&
                           ((MenuEntryNodeType.USR_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.USR_CMD == selectedMenuNode.NodeType) || 
						     (MenuEntryNodeType.MOD_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.MOD_CMD == selectedMenuNode.NodeType))))
						{
						return true;
						}
					}
				}
			else if (toolTypeName.Equals ("Cut") || toolTypeName.Equals ("Delete") || toolTypeName.Equals ("Copy"))
				{
				// Cut, delete and copy start enabled (cut and delete only in a writable model) and
				// each selected node can only switch them off; for example, a writable user item
				// plus a read-only source menu leaves delete and copy on but cut off. An empty
				// selection falls through to false.
				if (nodesToProcess.Count > 0)
					{
					bool	enableDeleteButton	= !activeFileIsReadOnly;
					bool	enableCutButton		= !activeFileIsReadOnly;
					bool	enableCopyButton	= true;

					foreach (MenuEntryNode  selectedMenuNode in nodesToProcess)
						{
						// The main menu, or any node whose data does not allow exports, disables
						// all three and ends the scan.
						if ( (MenuEntryNodeType.MAIN_MENU == selectedMenuNode.NodeType) ||
                             !selectedMenuNode.DataTreeNode.AllowsExports )
							{
							enableDeleteButton	= false;
							enableCutButton		= false;
							enableCopyButton	= false;
							break;
							}

						// A deleted node can be deleted again, which restores it in
						// DeleteMenuTreeNodes, but cannot be cut or copied.
						if (MenuEntryNodeType.DELETE == selectedMenuNode.NodeType)
							{
							enableCutButton		= false;
							enableCopyButton	= false;
							}

						// Resource nodes can only be copied.
						if ( (MenuEntryNodeType.RSC_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.RSC_CMD == selectedMenuNode.NodeType) )
							{
							enableDeleteButton	= false;
							enableCutButton		= false;
							}

						// Only source menus and items can be deleted when they are read-only.
						if (selectedMenuNode.IsReadOnly && (MenuEntryNodeType.SRC_MENU != selectedMenuNode.NodeType) && (MenuEntryNodeType.SRC_CMD != selectedMenuNode.NodeType))
							{
							enableDeleteButton	= false;
							}
						// Cutting removes the original, so any read-only node disables cut.
						if (selectedMenuNode.IsReadOnly)
							{
							enableCutButton		= false;
							}
						}

					if (toolTypeName.Equals ("Cut"))
						return enableCutButton;
					else if (toolTypeName.Equals ("Copy"))
						return enableCopyButton;
					else if (toolTypeName.Equals ("Delete"))
						return enableDeleteButton;
					}
				}
			else if (toolTypeName.Equals ("Paste"))
				{
				// Paste needs a writable model and exactly one selected node whose type is exactly
				// MenuEntryNode.
				if (!activeFileIsReadOnly && (nodesToProcess.Count == 1) && (nodesToProcess [0].GetType () == typeof (MenuEntryNode)))
					{
					MenuEntryNode	selectedMenuNode	= nodesToProcess [0] as MenuEntryNode;

					// Don't allow pastes onto resource menus and items.
					if ( (MenuEntryNodeType.RSC_MENU == selectedMenuNode.NodeType) || (MenuEntryNodeType.RSC_CMD == selectedMenuNode.NodeType) )
						{
						return false;
						}

					// Only allow pastes after items from source readonly files or writable files.
					if ( (selectedMenuNode != null) &&
						 ( ((MenuEntryNodeType.USR_MENU == selectedMenuNode.NodeType) && !selectedMenuNode.IsReadOnly) ||
						   (MenuEntryNodeType.SRC_MENU == selectedMenuNode.NodeType) ||
						   (MenuEntryNodeType.MOD_MENU == selectedMenuNode.NodeType) ||
						   (MenuEntryNodeType.MAIN_MENU == selectedMenuNode.NodeType) ) )
						{
						// Ok, it may be allowed, now make sure that the cutboard contains the correct cut nodes.
						IDataObject			dataObject	= Clipboard.GetDataObject ();
						if (dataObject != null)
							{
							ClipBoardNodeData	cbData		= (ClipBoardNodeData) dataObject.GetData (typeof (ClipBoardNodeData));
                            if (cbData == null || !cbData.DataDescription.Equals("MenuToolsTreeNodes") && !cbData.DataDescription.Equals("ToolBoxTreeNodes"))
								return false;
							// Data holding only items cannot be pasted into the main menu root,
							// matching the drag-over rule.
							if ( (MenuEntryNodeType.MAIN_MENU == selectedMenuNode.NodeType) && this.ClipboardContainsMenuItems (cbData) )
								return false;

							return true;
							}
						}
					}
				}
			else if (toolTypeName.Equals ("Rename"))
				{
				if ( (nodesToProcess.Count == 1) && (nodesToProcess [0].GetType () == typeof (MenuEntryNode)) )
					{
					MenuEntryNode	selectedMenuNode	= nodesToProcess [0] as MenuEntryNode;

					// Rename needs one writable node that is not marked deleted; the separator and
					// type rules are applied later by BeginMenuNodeRename.
					if ( ( selectedMenuNode != null) && !selectedMenuNode.IsReadOnly &&
						 ( !(MenuEntryNodeType.DELETE == selectedMenuNode.NodeType) ) )
						{
						return true;
						}
					}
				}
			else if (toolTypeName.Equals ("Move"))
				{
				if ( (nodesToProcess.Count == 1) && (nodesToProcess [0].GetType () == typeof (MenuEntryNode)) )
					{
					MenuEntryNode	selectedMenuNode	= nodesToProcess [0] as MenuEntryNode;

					if ( (selectedMenuNode != null) && !selectedMenuNode.IsReadOnly &&
						 ( !(MenuEntryNodeType.DELETE == selectedMenuNode.NodeType) ) )
						{
						// Moving also needs at least one sibling to move past.
						if ((selectedMenuNode.Parent != null) && (selectedMenuNode.Parent.GetNodeCount (false) > 1))
							return true;
						}
					}
				}
			// Unknown tool names and every case not accepted above return false.
			return false;
			}

		/// <summary>
		/// Based on the input data node determine whether this was loaded from the Toolbox tree thus the real
		/// data node is the Tag member or whether this was loaded by another tree and the input data node is the
		/// real node.
		/// </summary>
		/// <returns> Return the data node.</returns>
		internal ECXDataTreeNode GetMenuDataNode (ECXDataTreeNode inputDataNode)
			{
			if (inputDataNode == null)
				return null;

			// A Tag holding exactly an ECXDataTreeNode replaces the input; any other Tag, or none,
			// returns the input unchanged.
			ECXDataTreeNode		menuDataNode				= (inputDataNode.Tag != null) && (inputDataNode.Tag.GetType () == typeof (ECXDataTreeNode)) ? (ECXDataTreeNode) inputDataNode.Tag : inputDataNode;
			return menuDataNode;
			}

		/// <summary>
		/// Load the menu tree from the menu data tree.
		/// </summary>
		/// <returns>None.</returns>
		private void LoadMenuEntryNodeFromDataTree (TreeNodeCollection treeNodes, ECXDataTreeNodeCollection dataNodes)
			{
			// Get the RSC customization file entry.
			DgnFileEntry	dataFileEntry   = TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__RscModifications__");	

			// An empty collection adds nothing, which also stops the recursion.
			if (dataNodes.Count < 1)
				return;

			foreach (ECXDataTreeNode dataNode in dataNodes)
				{
				MenuEntryNode	newNode   = null;
				// Nodes that allow children get the menu icon and are filled recursively, except
				// deleted ones, whose children stay hidden.
				if (dataNode.AllowChildren)
					{
					newNode			    = new MenuEntryNode (dataNode, CustomizeIcons.MENU, CustomizeIcons.MENU);
					treeNodes.Add (newNode);
					if ( (newNode.NodeType != MenuEntryNodeType.DELETE) && (dataNode.GetNodeCount (false) > 0) )
						LoadMenuEntryNodeFromDataTree (newNode.Nodes, dataNode.Nodes);
					}
				else
					{
					newNode			    = new MenuEntryNode (dataNode, CustomizeIcons.UNKNOWN, CustomizeIcons.UNKNOWN);	// Deferred loading of non-menu icons
					treeNodes.Add (newNode);
					}

				ECXDataTreeNode actualDataNode = GetMenuDataNode (dataNode);
				// Nodes not stored in the active file lose the bold base font.
				if ( (actualDataNode == null) || !actualDataNode.IsInActiveFile)
					newNode.NodeFont	= new Font (this.Font, FontStyle.Regular);

				// Writable source nodes and all user nodes are green and deleted nodes red; other
				// types keep the tree's colour.
				switch (newNode.NodeType)
					{
					case MenuEntryNodeType.SRC_MENU:
					case MenuEntryNodeType.SRC_CMD:
						{
						if (!newNode.IsReadOnly)
							newNode.ForeColor	= System.Drawing.Color.Green;
						break;
						}
					case MenuEntryNodeType.USR_MENU:
					case MenuEntryNodeType.USR_CMD:
						{
						newNode.ForeColor	= System.Drawing.Color.Green;
						break;
						}
					case MenuEntryNodeType.DELETE:
						{
						newNode.ForeColor	= System.Drawing.Color.Red;
						break;
						}
					}

				// Applied last, so entries from the resource-modification table are blue italic
				// whatever colour their type chose above.
				if ( (actualDataNode != null) && (actualDataNode.Parent == dataFileEntry) )
					{
					newNode.NodeFont		= new Font (this.Font, FontStyle.Italic);
					newNode.ForeColor		= System.Drawing.Color.Blue;
					}
				}
			}

		/// <summary>
		/// Clear and reconstruct.
		/// </summary>
		/// <returns>None.</returns>
		private void ReconstructMenuDataTree ()
			{
			// The cache is cleared before the tree is built again, so the rebuild reads fresh
			// data.
			TemplateExtensionManager.ClearCachedMenuData ();
			TemplateExtensionManager.ConstructMenuDataTree ();
			}

		/// <summary>
		/// Clears out the treeview.
		/// </summary>
		/// <returns>None.</returns>
		public void Empty ()
			{
			// The grid is disposed before the nodes go, so it never holds data of removed nodes.
			ClearPropertyGrid ();

			base.ClearNodes ();
			}

		/// <summary>
		/// Clears the nodes, then reloads the tree from the menu data tree.
		/// </summary>
		/// <returns>None</returns>
		public void Load ()
			{
			// The whole reload runs inside one update bracket, so the tree is repainted once.
			base.BeginUpdate ();

			CreateAndInitializeImageList ();

			// The tree reference is taken before ReconstructMenuDataTree rebuilds the data, and
			// the entry lookup below uses this reference.
			ECXDataTree				workingTree	= TemplateExtensionManager.MenuDataTree;
			Empty ();
			ReconstructMenuDataTree ();

			// The visible root is a pseudo node with no data node; CreateNewMenu and
			// PasteClipboardData recognise it through its null DataTreeNode or its MAIN_MENU type.
			// Without the "__MicroStation__" entry the tree stays empty.
			DgnFileEntry	dataFileEntry   = workingTree.GetFileEntryByName ("__MicroStation__");	// File name for the modification file.
			if (dataFileEntry != null)
				{
				MenuEntryNode	node	= new MenuEntryNode (TemplateManager.GetLocalizedString ("LABEL_Menu"), CustomizeIcons.DGNFILE, CustomizeIcons.DGNFILE);
				node.NodeFont			= new Font (this.Font, FontStyle.Regular);
				this.Nodes.Add (node);

				if (dataFileEntry.GetNodeCount (false) > 0)
					LoadMenuEntryNodeFromDataTree (node.Nodes, dataFileEntry.Nodes);
				// The root is always expanded so the top-level menus show at once.
				node.Expand ();
				}

			base.EndUpdate ();
			}

        private void CreateDefaultMenuData(ECXDataTreeNode newMenuDataNode, MenuEntryNode insertLocationMenuNode, bool insertAsSibling)
            {
            // Builds a new instance of the base UI class marked as a user menu and appends it to
            // the data node; writing it to the file is left to the caller.
            IECSchema        schema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass         ecClass = schema.GetClass(BaseUIExtender.BaseClassName);
            IECInstance      newInstance = ecClass.CreateInstance();

            newInstance["UIType"].StringValue              = "UserMenu";
            newInstance["UserMenu.Dimension"].IntValue     = 0;

            // Without an anchor node the instance carries no placement data.
            if (insertLocationMenuNode != null)
                SetUserMenuModificationData(newInstance, insertLocationMenuNode, insertAsSibling, RelativePositionType.BELOW);

            newMenuDataNode.ECInstanceList.Add(newInstance);
            }

        private void CreateDefaultMenuItemData(ECXDataTreeNode newMenuDataNode, MenuEntryNode insertLocationMenuNode, bool createSeparator, bool relativeAbove)
            {
            // Builds a new user menu item instance, either a separator or a command item with
            // placeholder values, and appends it to the data node; the caller writes it.
            IECSchema        schema = TemplateExtensionManager.GetSchemaByClassName(BaseUIExtender.BaseClassName);
            IECClass         ecClass = schema.GetClass(BaseUIExtender.BaseClassName);
            IECInstance      newInstance = ecClass.CreateInstance();

            newInstance["UIType"].StringValue                  = "UserMenuItem";
            newInstance["UserMenuItem.Dimension"].IntValue     = 0;

            // The separator and command variants differ in the Type value; only the command
            // variant gets a command string and an accelerator.
            if (createSeparator)
                newInstance["UserMenuItem.Type"].IntValue      = 0;
            else
                {
                newInstance["UserMenuItem.Type"].IntValue      = 3;
                newInstance["UserMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue   = "null";
                newInstance["UserMenuItem.Accelerator"].IntValue   = 0;
                }

            // relativeAbove selects ABOVE or BELOW for the placement written against the anchor;
            // without an anchor no placement is set.
            if (insertLocationMenuNode != null)
                SetUserMenuItemModificationData(newInstance, insertLocationMenuNode, relativeAbove ? RelativePositionType.ABOVE : RelativePositionType.BELOW);

            newMenuDataNode.ECInstanceList.Add(newInstance);
            }

		/// <summary>
		/// Rename the selected menu tree node.
		/// </summary>
		/// <returns>None</returns>
		internal void BeginMenuNodeRename (TreeNode node)
			{
			// Same rule as HandleBeforeLabelEdit, with separators (text "-") also refused;
			// BeginEdit then raises BeforeLabelEdit, which checks again.
			if (node == null)
				return;

			MenuEntryNode	menuNode		= node as MenuEntryNode;
			if ( (menuNode == null) || menuNode.IsReadOnly || node.Text.Equals ("-") ||
				 ( (MenuEntryNodeType.USR_MENU != menuNode.NodeType) &&
				 (MenuEntryNodeType.USR_CMD  != menuNode.NodeType) &&
				 (MenuEntryNodeType.MOD_MENU != menuNode.NodeType) &&
				 (MenuEntryNodeType.MOD_CMD  != menuNode.NodeType) ) )
				return;

			node.BeginEdit ();
			}

		/// <summary>
		/// Create a new menu tree node.  Insert the new node after the currently
		/// selected tree node.
		/// </summary>
		/// <returns>Created tree node.</returns>
		internal MenuEntryNode CreateNewMenu (MenuEntryNode selectedTreeNode, string newMenuName, ref UndoMark marker)
			{
			// Each branch below picks the tree parent and index, the data collection and index,
			// the owner used for name uniqueness, an optional sort value and an anchor sibling for
			// placement data; the shared code after the branches then creates and places the node.
			IECXDataTreeNodeCollectionOwner		baseLineCollection		= null;
			MenuEntryNode						parentNode				= null;
			MenuEntryNode						previousSiblingNode		= null;
			int									nextSortValue			= -1;
			int									nextInsertIndex			= 1;
			ECXDataTreeNode						dataNode				= null;
			int									dataInsertIndex			= 0;
			IECXDataTreeNodeCollectionOwner		selectedFileEntry		= null;
			bool								relativeAbove			= false;

			// If a read-only source menu was selected then add the new menu to the appropriate
			// group node after the source selected node.
			if (selectedTreeNode.DataTreeNode == null)
				{
				// Walks back from the last child to the nearest source or modified node, which
				// becomes the placement anchor; null if there is none.
				previousSiblingNode				= selectedTreeNode.LastNode as MenuEntryNode;
				while (previousSiblingNode != null)
					{
					if ( (MenuEntryNodeType.SRC_MENU == previousSiblingNode.NodeType) ||
						 (MenuEntryNodeType.SRC_CMD  == previousSiblingNode.NodeType) ||
						 (MenuEntryNodeType.MOD_MENU == previousSiblingNode.NodeType) ||
						 (MenuEntryNodeType.MOD_CMD  == previousSiblingNode.NodeType) )
						{
						break;
						}
					previousSiblingNode			= previousSiblingNode.PrevNode as MenuEntryNode;
					}

				parentNode						= selectedTreeNode;
				// The new menu goes at the end of the root's children, and its data at the same
				// index in the "__MicroStation__" entry.
				nextInsertIndex					= parentNode.GetNodeCount (false);
				// In this method relativeAbove is handed to CreateDefaultMenuData as its
				// insertAsSibling argument, so the root case writes sibling-style placement with
				// position BELOW.
				relativeAbove					= true;
				baseLineCollection				= TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__MicroStation__");
				dataInsertIndex					= nextInsertIndex;
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
				}
			else if (selectedTreeNode.IsReadOnly && selectedTreeNode.DataTreeNode.AllowChildren)
				{
				// Only group nodes and user menus can be readonly when your attribute file is first loading
				// and no customizations have been made.
				previousSiblingNode				= selectedTreeNode;
				parentNode						= selectedTreeNode;
				nextInsertIndex					= parentNode.GetNodeCount (false);

				MenuEntryNode lastChildNode		= selectedTreeNode.LastNode as MenuEntryNode;
				if (lastChildNode != null)
					{
					lastChildNode				= this.GetValidPreviousSiblingMenuNode (lastChildNode);
					if (lastChildNode != null)
						previousSiblingNode		= lastChildNode;
					}

				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= selectedTreeNode.DataTreeNode.GetNodeCount (false);
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
				}
			else if (!selectedTreeNode.IsReadOnly && selectedTreeNode.DataTreeNode.AllowChildren)
				{
				// Add a menu after a user menu.
				parentNode						= selectedTreeNode;
				nextInsertIndex					= parentNode.GetNodeCount (false);
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= selectedTreeNode.DataTreeNode.GetNodeCount (false);
				selectedFileEntry				= parentNode.DataTreeNode;
				}
			else if (!selectedTreeNode.IsReadOnly && (selectedTreeNode.DataTreeNode.Parent == TemplateExtensionManager.MenuDataTree.CurrentFile))
				{
				// Add a menu after the selected user menu.
				MenuEntryNode selectedMenu      = selectedTreeNode;
				MenuEntryNode previousMenu      = this.GetValidPreviousSiblingMenuNode (selectedMenu);
				if (previousMenu != null)
					previousSiblingNode			= previousMenu;

				parentNode						= selectedTreeNode.Parent as MenuEntryNode;
				nextInsertIndex					= selectedTreeNode.Index + 1;
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= baseLineCollection.Nodes.IndexOf (selectedTreeNode.DataTreeNode) + 1;
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
				}
			else if (!selectedTreeNode.IsReadOnly && !selectedTreeNode.DataTreeNode.ParentNode.IsReadOnly)
				{
				// A writable node inside a writable parent: insert after it with a sort value one
				// higher than the selected node's.
				parentNode						= selectedTreeNode.Parent as MenuEntryNode;
				nextInsertIndex					= selectedTreeNode.Index + 1;
				nextSortValue					= selectedTreeNode.DataTreeNode.SortValue + 1;
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= baseLineCollection.Nodes.IndexOf (selectedTreeNode.DataTreeNode) + 1;
				selectedFileEntry				= parentNode.DataTreeNode;
				}
			else if (selectedTreeNode.IsReadOnly)				// Readonly source menu.  Add the new menu in a standalone menu node.
				{
				// A read-only source node: insert after it and anchor the placement to it.
				parentNode						= selectedTreeNode.Parent as MenuEntryNode;
				previousSiblingNode				= selectedTreeNode;
				nextInsertIndex					= selectedTreeNode.Index + 1;
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= baseLineCollection.Nodes.IndexOf (selectedTreeNode.DataTreeNode) + 1;
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
				}

			// No branch matched, or the parent is not a MenuEntryNode; nothing is created.
			if ((parentNode == null) || (baseLineCollection == null))			// Unexpected.
				return null;

			// The requested name is made unique within the chosen owner before the data node is
			// built.
			newMenuName								= CustomizeDialog.GetNextAvailableName (newMenuName, selectedFileEntry);
			dataNode								= new ECXDataTreeNode (TemplateExtensionManager.MenuDataTree, newMenuName, selectedFileEntry, nextSortValue, true);
			if (dataNode != null)
				{
				// The data node is inserted into the chosen collection only when that collection
				// is outside the active file or the owner is the current file entry.
				if (!baseLineCollection.IsInActiveFile || ((object)selectedFileEntry == (object)TemplateExtensionManager.MenuDataTree.CurrentFile) )
					baseLineCollection.Nodes.Insert (dataInsertIndex, dataNode);
				// In the active file, the tree siblings from the insertion point on get
				// consecutive sort values starting at nextSortValue + 1 and are rewritten; for
				// example, a selected node with sort 4 gives the new menu 5 and the following
				// siblings 6, 7, 8. The loop runs before the new tree node is inserted, so it
				// covers exactly the nodes that will follow it.
				if (baseLineCollection.IsInActiveFile)
					{
					int		nextSortValue2		= nextSortValue + 1;
					for (int i = nextInsertIndex; i < parentNode.GetNodeCount (false); i++)
						{
						MenuEntryNode	tmpNode	= parentNode.Nodes [i] as MenuEntryNode;
						ECXDataTreeNode	tmpData	= tmpNode.DataTreeNode;
						if ( (tmpData != null) && !tmpData.IsReadOnly )
							{
							tmpData.SortValue	= nextSortValue2++;
							tmpData.WriteToDesignFile (false);
							marker.Modified		= true;
							}
						}
					}
				}

			if (dataNode == null)
				return null;

			// Placement data is written only when an anchor was found.
			if (previousSiblingNode != null)
				{
				CreateDefaultMenuData (dataNode, previousSiblingNode, relativeAbove);
				}
			else
				CreateDefaultMenuData (dataNode, null, false);

			MenuEntryNode menuNode					= new MenuEntryNode (dataNode, CustomizeIcons.MENU, CustomizeIcons.MENU);
			menuNode.ForeColor						= System.Drawing.Color.Green;
			// The tree node copies the data node's read-only flag, so later edit rules match the
			// stored data.
			menuNode.IsReadOnly						= dataNode.IsReadOnly;
			if (menuNode != null)
				{
				parentNode.Nodes.Insert (nextInsertIndex, menuNode);
				// The data is written before the rename starts, so a cancelled rename still leaves
				// the menu in the file under its generated name.
				dataNode.WriteToDesignFile (false);
				marker.Modified						= true;
				// Tells HandleAfterLabelEdit that this edit belongs to a new node.
				m_newNodeAdded						= true;
				menuNode.EnsureVisible ();
				base.SelectNode (menuNode, false, false);
				// The rename starts at once; the application menu is refreshed when the edit ends.
				BeginMenuNodeRename (menuNode);
				return menuNode;
				}

			return null;
			}

		/// <summary>
		/// Create a new menu item tree node.  Insert the new node after the currently
		/// selected tree node.
		/// </summary>
		/// <returns>Created tree node.</returns>
		internal MenuEntryNode CreateNewMenuItem (MenuEntryNode selectedTreeNode, string newItemName, ref UndoMark marker, bool createSeparator)
			{
			// Items need a data-backed target, so the root pseudo node never receives an item
			// directly.
			if (selectedTreeNode.DataTreeNode == null)
				return null;

			IECXDataTreeNodeCollectionOwner		baseLineCollection		= null;
			MenuEntryNode						parentNode				= null;
			MenuEntryNode						previousSiblingNode		= null;
			int									nextSortValue			= -1;
			int									nextInsertIndex			= 1;
			ECXDataTreeNode						dataNode				= null;
			int									dataInsertIndex			= 0;
			IECXDataTreeNodeCollectionOwner		selectedFileEntry		= null;
            bool                                relativeAbove           = false;

			// A read-only container: append the item at the end, anchored to its last valid child,
			// or to the container when none qualifies.
			if (selectedTreeNode.IsReadOnly && selectedTreeNode.DataTreeNode.AllowChildren)
				{
				// Only group nodes and user menus can be readonly when your attribute file is first loading
				// and no customizations have been made.
				previousSiblingNode				= selectedTreeNode;
				parentNode						= selectedTreeNode;
				nextInsertIndex					= parentNode.GetNodeCount (false);

				MenuEntryNode testedNode		= selectedTreeNode.LastNode as MenuEntryNode;
				if (testedNode != null)
					{
					testedNode					= this.GetValidPreviousSiblingMenuNode (testedNode);
					if (testedNode != null)
						previousSiblingNode		= testedNode;
					}

				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= selectedTreeNode.DataTreeNode.GetNodeCount (false);
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
				}
			else if (!selectedTreeNode.IsReadOnly && selectedTreeNode.DataTreeNode.AllowChildren)
				{
				parentNode						= selectedTreeNode;
				nextInsertIndex					= parentNode.GetNodeCount (false);
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= selectedTreeNode.DataTreeNode.GetNodeCount (false);
				selectedFileEntry				= parentNode.DataTreeNode;
				}
			else if (!selectedTreeNode.IsReadOnly && (selectedTreeNode.DataTreeNode.Parent == TemplateExtensionManager.MenuDataTree.CurrentFile))
				{
                string relativeMenu             = string.Empty;
                relativeAbove                   = false;

                int menuId                      = 0;
                int itemSearchId                = 0;
                // If the selected node is placed above its anchor, the new item anchors to the
                // next valid sibling; otherwise to the previous one.
                GetRelativeMenuInfoFromTarget(ref relativeMenu, ref relativeAbove, ref menuId, ref itemSearchId, selectedTreeNode);

                MenuEntryNode siblingNode       = selectedTreeNode;
                if (relativeAbove)
                    siblingNode                     = this.GetValidNextSiblingMenuNode (siblingNode);
                else
                    siblingNode                     = this.GetValidPreviousSiblingMenuNode(siblingNode);
                if (siblingNode != null)
                     previousSiblingNode			= siblingNode;

				parentNode						= selectedTreeNode.Parent as MenuEntryNode;
				nextInsertIndex					= selectedTreeNode.Index + 1;
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= baseLineCollection.Nodes.IndexOf (selectedTreeNode.DataTreeNode) + 1;
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
                // When placed above, the new item takes the selected node's sort value and every
                // entry in the current file at or above that value moves up by one and is
                // rewritten; for example, with sort 7 the new item gets 7 and entries 7 and 8
                // become 8 and 9.
                if (relativeAbove)
                    {
                    nextSortValue					= selectedTreeNode.DataTreeNode.SortValue;

                    // Update the sortvalues of the existing nodes
                    foreach (ECXDataTreeNode sibling in selectedFileEntry.Nodes)
                        {
                        if (sibling.SortValue >= nextSortValue)
                            {
                            sibling.SortValue += 1;
                            sibling.WriteToDesignFile(false);
                            }
                        }
                    }
				}
			else if (!selectedTreeNode.IsReadOnly && !selectedTreeNode.DataTreeNode.ParentNode.IsReadOnly)
				{
				// A writable node inside a writable parent: insert after it with the next sort
				// value.
				parentNode						= selectedTreeNode.Parent as MenuEntryNode;
				nextInsertIndex					= selectedTreeNode.Index + 1;
				nextSortValue					= selectedTreeNode.DataTreeNode.SortValue + 1;
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= baseLineCollection.Nodes.IndexOf (selectedTreeNode.DataTreeNode) + 1;
				selectedFileEntry				= parentNode.DataTreeNode;
				}
			else if (selectedTreeNode.IsReadOnly)				// Readonly source menu.  Add the new menu in a standalone menu node.
				{
				// A read-only source node: insert after it and anchor to it.
				parentNode						= selectedTreeNode.Parent as MenuEntryNode;
				previousSiblingNode				= selectedTreeNode;
				nextInsertIndex					= selectedTreeNode.Index + 1;
				baseLineCollection				= parentNode.DataTreeNode;
				dataInsertIndex					= baseLineCollection.Nodes.IndexOf (selectedTreeNode.DataTreeNode) + 1;
				selectedFileEntry				= TemplateExtensionManager.MenuDataTree.CurrentFile;
				}

			if ((parentNode == null) || (baseLineCollection == null))			// Unexpected.
				return null;

			// Only named items go through the uniqueness check; separators keep the given text.
			if (!createSeparator)		// Separators don't have names.
				newItemName					= CustomizeDialog.GetNextAvailableName (newItemName, selectedFileEntry);
			dataNode						= new ECXDataTreeNode (TemplateExtensionManager.MenuDataTree, newItemName, selectedFileEntry, nextSortValue, false);
			if (dataNode != null)
				{
				// The same insertion and renumbering rules as in CreateNewMenu.
				if (!baseLineCollection.IsInActiveFile || ((object)selectedFileEntry == (object)TemplateExtensionManager.MenuDataTree.CurrentFile) )
					baseLineCollection.Nodes.Insert (dataInsertIndex, dataNode);
				if (baseLineCollection.IsInActiveFile)
					{
					int		nextSortValue2				= nextSortValue + 1;
					for (int i = nextInsertIndex; i < parentNode.GetNodeCount (false); i++)
						{
						MenuEntryNode	tmpNode			= parentNode.Nodes [i] as MenuEntryNode;
						ECXDataTreeNode	tmpData			= tmpNode.DataTreeNode;
						if ( (tmpData != null) && !tmpData.IsReadOnly )
							{
							tmpData.SortValue			= nextSortValue2++;
							tmpData.WriteToDesignFile (false);
							marker.Modified				= true;
							}
						}
					}
				}

			if (dataNode == null)
				return null;

			if (previousSiblingNode != null)
				{
				CreateDefaultMenuItemData (dataNode, previousSiblingNode, createSeparator, relativeAbove);
				}
			else
				CreateDefaultMenuItemData (dataNode, null, createSeparator, false);

			MenuEntryNode menuNode							= new MenuEntryNode (dataNode, CustomizeIcons.BLANK, CustomizeIcons.BLANK);
			menuNode.ForeColor								= System.Drawing.Color.Green;
			menuNode.IsReadOnly								= dataNode.IsReadOnly;
			if (menuNode != null)
				{
				parentNode.Nodes.Insert (nextInsertIndex, menuNode);
				dataNode.WriteToDesignFile (false);
				// After the tree insert, the siblings that follow get sort values counting up from
				// the new node's, stopping at the first read-only, data-less or non-active-file
				// node.
				int maxInsertIndex = parentNode.Nodes.Count - 1;
				if (maxInsertIndex > nextInsertIndex)
					{
					int newNextSiblingSortValue	= dataNode.SortValue + 1;
					for (int i = nextInsertIndex + 1; i <= maxInsertIndex; i++)
						{
						MenuEntryNode	activeNode	= parentNode.Nodes [i] as MenuEntryNode;
						ECXDataTreeNode dataNodeToUpdate = activeNode.DataTreeNode;
						if (activeNode.IsReadOnly || (dataNodeToUpdate == null) || !activeNode.DataTreeNode.IsInActiveFile)
							break;

						dataNodeToUpdate.SortValue	= newNextSiblingSortValue++;
						dataNodeToUpdate.WriteToDesignFile (false);
						}
					}

				marker.Modified						= true;
				menuNode.EnsureVisible ();
				base.SelectNode (menuNode, false, false);
				// Separators are not renamed, so the menu is refreshed at once instead of after a
				// label edit.
				if (!createSeparator)
					{
					m_newNodeAdded					= true;
					BeginMenuNodeRename (menuNode);
					}
				else
					TemplateExtensionManager.RefreshMicroStationMenu ();

				return menuNode;
				}

			return null;
			}

		/// <summary>
		/// Permanently delete the selected tree node and the cached data.
		/// </summary>
		/// <returns>None.</returns>
		internal void DeleteMenuTreeNodes (System.Windows.Forms.TreeNode selectedTreeNode)
			{
			// If a null tree node was sent in, then the delete came from the toolbar and the multi-select
			// list needs to be used.
			IList	dgnSettingsToDelete		= null;
			// The node to select afterwards is the one visible after the last node in the delete
			// list, or else the first root node.
			TreeNode	nextSelectedNode	= null;
			if (selectedTreeNode != null)
				{
				dgnSettingsToDelete			= new ArrayList ();
				dgnSettingsToDelete.Add (selectedTreeNode);
				}
			else
				dgnSettingsToDelete			= new ArrayList (base.SelectedNodes);

            if (dgnSettingsToDelete.Count > 0)
                {
                TreeNode lastSelectedNode = dgnSettingsToDelete[dgnSettingsToDelete.Count - 1] as TreeNode;
                nextSelectedNode = lastSelectedNode.NextVisibleNode;
                }
			if (nextSelectedNode == null)
				{
				if (base.GetNodeCount (false) > 0)
					nextSelectedNode		= base.Nodes [0];
				}

			// The selection is cleared before nodes are removed, so the grid and toolbar never
			// refer to a deleted node.
			base.SelectNode (null, false, false);

			base.BeginUpdate ();
			UndoMark	marker	= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_DeleteToolNodes"), true);
			// Processed from the end of the list, under one undo mark for the whole delete.
			for (int i = dgnSettingsToDelete.Count - 1; i >= 0; i--)
				{
				MenuEntryNode	menuNode = dgnSettingsToDelete [i] as MenuEntryNode;
				if (menuNode != null)
					{
					if (!menuNode.IsReadOnly)
						{
						// Writable, non-deleted nodes are removed completely: from the
						// "__MicroStation__" entry when they sit directly under the root, from the
						// design file, and from the tree.
						if (MenuEntryNodeType.DELETE != menuNode.NodeType)
							{
							// If this was set to the root node, then this is a markup node for an existing application.
							// Remove this from the __MicroStation__ table so that this won't be processed anymore.
							MenuEntryNode	parentNode	= menuNode.Parent as MenuEntryNode;
							if (parentNode.NodeType == MenuEntryNodeType.MAIN_MENU)
								{
								DgnFileEntry	dataFileEntry   = TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__MicroStation__");	// File name for the modification file.
								dataFileEntry.Nodes.Remove (menuNode.DataTreeNode);
								}

							menuNode.DataTreeNode.DeleteFromDesignFile (true);
							this.DeleteNode (menuNode);
							}
						else
							{
							// If this is a source file then rebuild the relevant data that appeared from the source.
							ECXDataTreeNode	newNode	= menuNode.DataTreeNode.Tag as ECXDataTreeNode;
							newNode.DeleteFromDesignFile (false);
							menuNode.NodeType			= MenuEntryNode.GetNodeTypeUsingNodeData (menuNode.DataTreeNode);
							menuNode.DataTreeNode.Tag	= null;
							menuNode.IsReadOnly			= menuNode.DataTreeNode.IsReadOnly;
							menuNode.NodeFont			= new Font (menuNode.TreeView.Font, FontStyle.Regular);
							menuNode.ForeColor			= SystemColors.WindowText;

							if (menuNode.DataTreeNode.GetNodeCount (false) > 0)
								{
								LoadMenuEntryNodeFromDataTree (menuNode.Nodes, menuNode.DataTreeNode.Nodes);
								LoadDataForChildMenuTools (menuNode.TreeView as MultiSelectTreeView, menuNode);
								}
							}
						}
					else if ( (MenuEntryNodeType.SRC_MENU == menuNode.NodeType) ||
							  (MenuEntryNodeType.SRC_CMD == menuNode.NodeType) )
						{
						menuNode.ForeColor			= Color.Red;
						menuNode.NodeFont			= new Font (menuNode.TreeView.Font, FontStyle.Bold);
						
						// If this is a readonly node, then hide the children from being displayed.
						if (menuNode.GetNodeCount (false) > 0)
							this.ClearChildNodes (menuNode);

						IECXDataTreeNodeCollectionOwner fileEntry	= TemplateExtensionManager.MenuDataTree.CurrentFile;
						ECXDataTreeNode newNode						= new ECXDataTreeNode (TemplateExtensionManager.MenuDataTree, menuNode.Text, fileEntry, -1, true);
						ToolBoxManager.CreateDeleteMenuData (newNode, menuNode.DataTreeNode, TemplateExtensionManager.MenuDataTree);
						menuNode.NodeType			= MenuEntryNodeType.DELETE;
						menuNode.IsReadOnly			= false;
						newNode.WriteToDesignFile (false);
						}
					}
				}
			marker.Clear ();
			base.EndUpdate ();

			// Focus returns to the tree so the new selection is shown as active.
			if (!this.Focused)
				base.Select ();

			if (nextSelectedNode != null)
				{
				base.SelectNode (nextSelectedNode, false, false);
				}
			else if (base.GetNodeCount (false) > 0)
				{
				base.SelectNode (base.Nodes [0], false, false);
				}

			// One menu refresh covers all the deletions.
			TemplateExtensionManager.RefreshMicroStationMenu ();
			}

		/// <summary>
		/// Get the previous valid sibling readonly tool.
		/// </summary>
		/// <value> Previous readonly node if one is found.</value>
		private MenuEntryNode GetValidPreviousSiblingMenuNode(MenuEntryNode testNode)
			{
			// Walks back from testNode itself, skipping read-only user and deleted nodes, the
			// root, writable non-deleted nodes and read-only separators that are not valid
			// anchors; it returns the first other node, or null at the start of the list.
			while (testNode != null)
				{
				if ( (testNode.IsReadOnly && ((MenuEntryNodeType.USR_MENU == testNode.NodeType) || (MenuEntryNodeType.USR_CMD == testNode.NodeType) || (MenuEntryNodeType.DELETE == testNode.NodeType))) ||
				     (MenuEntryNodeType.MAIN_MENU == testNode.NodeType) ||
				     (!testNode.IsReadOnly && (MenuEntryNodeType.DELETE != testNode.NodeType)) )
					{
					testNode				= testNode.PrevNode as MenuEntryNode;
					}
				else if (testNode.IsReadOnly && testNode.Text.Equals ("-") && (!IsValidSiblingSeparatorNode(testNode)))
					{
					testNode				= testNode.PrevNode as MenuEntryNode;
					}
				else
					return testNode;
				}

			return null;
			}

		/// <summary>
		/// Get the next valid sibling readonly tool.
		/// </summary>
		/// <value> Next readonly node if one is found.</value>
		private MenuEntryNode GetValidNextSiblingMenuNode(MenuEntryNode testNode)
			{
			// The forward counterpart of GetValidPreviousSiblingMenuNode, walking from testNode
			// itself; it also skips writable deleted nodes whose data node has no parent node.
			while (testNode != null)
				{
				if ( (testNode.IsReadOnly && ((MenuEntryNodeType.USR_MENU == testNode.NodeType) || (MenuEntryNodeType.USR_CMD == testNode.NodeType) || (MenuEntryNodeType.DELETE == testNode.NodeType))) ||
				     (MenuEntryNodeType.MAIN_MENU == testNode.NodeType) ||
				     (!testNode.IsReadOnly && ((MenuEntryNodeType.DELETE != testNode.NodeType) || (testNode.DataTreeNode.ParentNode == null))) )
					{
					testNode				= testNode.NextNode as MenuEntryNode;
					}
				else if (testNode.IsReadOnly && testNode.Text.Equals ("-") && (!IsValidSiblingSeparatorNode(testNode)))
					{
					testNode				= testNode.NextNode as MenuEntryNode;
					}
				else
					return testNode;
				}

			return null;
			}

		/// <summary>
		/// Determine whether the current node if it not visible will in fact have an item inserted relative after that
		/// will make it visible after the save..
		/// </summary>
		/// <value> whether the node is a valid sibling.</value>
		private bool IsValidSiblingSeparatorNode(MenuEntryNode testNode)
			{
			// True only for a source command whose base UI instance has a non-zero
			// AppMenuItem.SearchId; anything without data, without that instance, or of another
			// type is false.
			ECXDataTreeNode		dataNode		= testNode.DataTreeNode;
			if (dataNode == null)
				return false;

			IECInstance		ecInstance			= dataNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
			if (ecInstance != null)
				{
				if ( (testNode.NodeType == MenuEntryNodeType.SRC_CMD) &&
					 (ECInstanceHelper.GetInstanceIntValue (ecInstance, "AppMenuItem.SearchId", 0) != 0) )
					return true;
				}
			return false;
			}

		/// <summary>
		/// Return the parenent input path with any user menus appended.
		/// </summary>
		/// <value> A fully qualified path above the input item relative to user menus.</value>
		private string GetParentPath (MenuEntryNode relativeMenuNode)
			{
			// Builds the names of the ancestors from just below the main menu down to the direct
			// parent, joined by the data tree's separator; for example, an item under "Tools"
			// under "Custom" gives "Custom/Tools" if the separator is "/". Direct children of the
			// root get an empty path.
			string		menuPath	= String.Empty;

			MenuEntryNode	testNode	= relativeMenuNode.Parent as MenuEntryNode;
			while (testNode != null)
				{
				if (testNode.NodeType == MenuEntryNodeType.MAIN_MENU)
					break;

				if (menuPath.Length > 0)
					menuPath				= String.Format ("{0}{1}{2}", testNode.DataTreeNode.Name, testNode.DataTreeNode.ParentTree.PathSeparator, menuPath);
				else
					menuPath				= String.Format ("{0}", testNode.DataTreeNode.Name);

				testNode					= testNode.Parent as MenuEntryNode;
				}

			return menuPath;
			}

		/// <summary>
		/// Set the ECProperties in the modification data section.
		/// </summary>
		/// <value> None.</value>
		private void SetUserMenuModificationData (IECInstance newMenuDefinition, MenuEntryNode insertLocationMenuNode, bool insertAsSibling, RelativePositionType menuPosition)
			{
			// The node's own UIType string prefixes each property name, for example
			// "UserMenu.ModificationData.RelativeLocation", so one routine serves every UI type.
			string		uiType		= newMenuDefinition["UIType"].StringValue;
			bool isReadOnly         = newMenuDefinition.IsReadOnly;
			// Read-only is lifted only while the properties are set and restored at the end.
			newMenuDefinition.IsReadOnly = false;
			newMenuDefinition[uiType + ".ModificationData.RelativeLocation"].IntValue = (int)menuPosition;
			if (insertLocationMenuNode != null)
				{
				int		menuId = 0, itemSearchId = 0;
				ECXDataTreeNode dataNode		= insertLocationMenuNode.DataTreeNode;
				// If the anchor resolves to numeric menu lookup ids, placement is stored by id and
				// the path properties are removed; otherwise the ids are removed and a path is
				// stored.
				if ( (dataNode != null) && ToolBoxManager.GetAppMenuLookupIds (dataNode, ref menuId, ref itemSearchId) )
					{
					newMenuDefinition[uiType + ".ModificationData.MenuId"].IntValue					= menuId;
					newMenuDefinition[uiType + ".ModificationData.ItemSearchId"].IntValue			= itemSearchId;
					ECInstanceHelper.RemovePropertyValueFromInstance (newMenuDefinition, uiType + ".ModificationData.MenuPath");
					ECInstanceHelper.RemovePropertyValueFromInstance (newMenuDefinition, uiType + ".ModificationData.RelativeItem");
					}
				else
					{
					ECInstanceHelper.RemovePropertyValueFromInstance(newMenuDefinition, uiType + ".ModificationData.MenuId");
					ECInstanceHelper.RemovePropertyValueFromInstance(newMenuDefinition, uiType + ".ModificationData.ItemSearchId");
					// As a sibling the path is empty and RelativeItem carries the anchor's full
					// path; otherwise MenuPath is the anchor's parent path and RelativeItem its
					// name. For an anchor "Tools" under "Custom": sibling gives "" and
					// "Custom/Tools", non-sibling gives "Custom" and "Tools".
					if (insertAsSibling)
						newMenuDefinition[uiType + ".ModificationData.MenuPath"].StringValue  = String.Empty;
					else
						newMenuDefinition[uiType + ".ModificationData.MenuPath"].StringValue  = this.GetParentPath (insertLocationMenuNode);
					
					if (insertAsSibling)
						{
						string		siblingPath;
						string		parentPath		= this.GetParentPath(insertLocationMenuNode);
						if (parentPath.Length > 0)
							siblingPath				= String.Format ("{0}{1}{2}", this.GetParentPath (insertLocationMenuNode), insertLocationMenuNode.DataTreeNode.ParentTree.PathSeparator, insertLocationMenuNode.DataTreeNode.Name);
						else
							siblingPath				= insertLocationMenuNode.DataTreeNode.Name;

						newMenuDefinition[uiType + ".ModificationData.RelativeItem"].StringValue		= siblingPath;
						}
					else
						newMenuDefinition[uiType + ".ModificationData.RelativeItem"].StringValue		= insertLocationMenuNode.DataTreeNode.Name;
					}
				}
            newMenuDefinition.IsReadOnly = isReadOnly;
			}

		/// <summary>
		/// Set the ECProperties in the modification data section.
		/// </summary>
		/// <value> None.</value>
		private void SetUserMenuItemModificationData (IECInstance newMenuItemDefinition, MenuEntryNode insertLocationMenuNode, RelativePositionType menuPosition)
			{
			// Item placement works like menu placement but always stores the parent path and the
			// anchor name when no lookup ids exist; without an anchor data node only
			// RelativeLocation is set.
			string		uiType		= newMenuItemDefinition["UIType"].StringValue;
			bool isReadOnly         = newMenuItemDefinition.IsReadOnly;
			newMenuItemDefinition.IsReadOnly = false;
			newMenuItemDefinition[uiType + ".ModificationData.RelativeLocation"].IntValue = (int)menuPosition;
			
			if (insertLocationMenuNode != null)
				{
				ECXDataTreeNode dataNode		= insertLocationMenuNode.DataTreeNode;
				if (dataNode != null)
					{
					int		menuId = 0, itemSearchId = 0;
					if (ToolBoxManager.GetAppMenuLookupIds (dataNode, ref menuId, ref itemSearchId))
						{
						newMenuItemDefinition[uiType + ".ModificationData.MenuId"].IntValue					= menuId;
						newMenuItemDefinition[uiType + ".ModificationData.ItemSearchId"].IntValue			= itemSearchId;
						ECInstanceHelper.RemovePropertyValueFromInstance (newMenuItemDefinition, uiType + ".ModificationData.MenuPath");
						ECInstanceHelper.RemovePropertyValueFromInstance (newMenuItemDefinition, uiType + ".ModificationData.RelativeItem");
						}
					else
						{					
						newMenuItemDefinition[uiType + ".ModificationData.MenuPath"].StringValue  = this.GetParentPath (insertLocationMenuNode);
						newMenuItemDefinition[uiType + ".ModificationData.RelativeItem"].StringValue		= insertLocationMenuNode.DataTreeNode.Name;
						}
					}
				}
            newMenuItemDefinition.IsReadOnly = isReadOnly;
			}
		
		/// <summary>
		/// Set the user menu modification data settings for relative sibling settings.
		/// </summary>
		/// <value> None.</value>
		private void CopyRelativeBaseLinePostionFromSibling (ECXDataTreeNode dataNode, ECXDataTreeNode siblingNode)
			{
			// Copies the sibling's placement onto dataNode; the UI type is read from each instance
			// separately, so a menu's placement can be copied to an item and the other way round.
			IECInstance		ecInstance1			= siblingNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
			IECInstance		ecInstance2			= dataNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
			if ( (ecInstance1 != null) && (ecInstance2 != null) )
				{
				IECPropertyValue relativePositionValue1				= null;
				IECPropertyValue relativeItemValue1					= null;
				IECPropertyValue relativeMenuPathValue1				= null;
				IECPropertyValue menuIdValue1						= null;
				IECPropertyValue itemSearchIdValue1					= null;

				string      uiType      = MenuBarHelper.GetMenuUiType (ecInstance1);
				if (uiType == null)
					return;

				relativePositionValue1						= ecInstance1.GetPropertyValue (uiType + ".ModificationData.RelativeLocation");
				relativeMenuPathValue1						= ecInstance1.GetPropertyValue (uiType + ".ModificationData.MenuPath");
				relativeItemValue1							= ecInstance1.GetPropertyValue (uiType + ".ModificationData.RelativeItem");
				menuIdValue1								= ecInstance1.GetPropertyValue (uiType + ".ModificationData.MenuId");
				itemSearchIdValue1							= ecInstance1.GetPropertyValue (uiType + ".ModificationData.ItemSearchId");

				uiType          = MenuBarHelper.GetMenuUiType (ecInstance2);
				if (uiType == null)
					return;

				bool        isReadOnly = ecInstance2.IsReadOnly;
				
				ecInstance2.IsReadOnly						= false;
				// RelativeLocation is copied when present; otherwise BELOW is used when the
				// sibling has both ids; with neither, it is left as it was.
				if ( (relativePositionValue1 != null) && !relativePositionValue1.IsNull)
					ecInstance2[uiType + ".ModificationData.RelativeLocation"].IntValue			= relativePositionValue1.IntValue;
				else if ( (menuIdValue1 != null) && !menuIdValue1.IsNull && (itemSearchIdValue1 != null) && !itemSearchIdValue1.IsNull)
					ecInstance2[uiType + ".ModificationData.RelativeLocation"].IntValue			= (int)RelativePositionType.BELOW;

				if ( (menuIdValue1 != null) && !menuIdValue1.IsNull)
					ecInstance2[uiType + ".ModificationData.MenuId"].IntValue					= menuIdValue1.IntValue;
				if ( (itemSearchIdValue1 != null) && !itemSearchIdValue1.IsNull)
					ecInstance2[uiType + ".ModificationData.ItemSearchId"].IntValue				= itemSearchIdValue1.IntValue;
				// Ids and path are kept exclusive: a sibling with no ids passes on its path and
				// item, and a sibling with ids causes any path properties on dataNode to be
				// removed.
				if ( ((menuIdValue1 == null) || menuIdValue1.IsNull) && ((itemSearchIdValue1 == null) || itemSearchIdValue1.IsNull) )
					{
					if ( (relativeItemValue1 != null) && !relativeItemValue1.IsNull)
						ecInstance2[uiType + ".ModificationData.RelativeItem"].StringValue			= relativeItemValue1.StringValue;
					if ( (relativeMenuPathValue1 != null) && !relativeMenuPathValue1.IsNull)
						ecInstance2[uiType + ".ModificationData.MenuPath"].StringValue		= relativeMenuPathValue1.StringValue;
					}
				else
					{
					ECInstanceHelper.RemovePropertyValueFromInstance (ecInstance2, uiType + ".ModificationData.MenuPath");
					ECInstanceHelper.RemovePropertyValueFromInstance (ecInstance2, uiType + ".ModificationData.RelativeItem");
					}
				ecInstance2.IsReadOnly					= isReadOnly;
				}
			}

		/// <summary>
		/// Return the modification data values from the input node.
		/// </summary>
		/// <returns> None.</returns>
		internal void GetMenuModificationData (MenuEntryNode node, ref int menuId, ref int itemSearchId, ref string menuPath, ref string relativeItem, ref RelativePositionType relativePosition)
			{
			// The ids are reset even on early return, while menuPath, relativeItem and
			// relativePosition keep the caller's values unless found; the path fields are read
			// only when both ids are 0.
			menuId				= 0;
			itemSearchId		= 0;

			if ( (node == null) || (node.DataTreeNode == null) )
				return;

			IECInstance			ecInstance			= node.DataTreeNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
			string		uiType                      = MenuBarHelper.GetMenuUiType (ecInstance);
			if (string.IsNullOrEmpty (uiType))
				{
				return;
				}
			// A missing RelativeLocation counts as BELOW.
			relativePosition						= (RelativePositionType) ECInstanceHelper.GetInstanceIntValue (ecInstance, uiType + ".ModificationData.RelativeLocation", (int)RelativePositionType.BELOW);
			menuId									= ECInstanceHelper.GetInstanceIntValue (ecInstance, uiType + ".ModificationData.MenuId", 0);
			itemSearchId							= ECInstanceHelper.GetInstanceIntValue (ecInstance, uiType + ".ModificationData.ItemSearchId", 0);
			if ((menuId == 0) && (itemSearchId == 0) )
				{
				menuPath							= ECInstanceHelper.GetInstanceStringValue (ecInstance, uiType + ".ModificationData.MenuPath", string.Empty);
				relativeItem						= ECInstanceHelper.GetInstanceStringValue (ecInstance, uiType + ".ModificationData.RelativeItem", string.Empty);
				}
			}

		/// <summary>
		/// Return true if the nodes have the same modification settings.
		/// </summary>
		/// <value> boolean indicating whether the settings are identitical to the current item or not.</value>
		internal bool HasSameMenuModificationSetting (MenuEntryNode nodeToMove, MenuEntryNode nextSibling)
			{
            // Compares by path and item when the first node has no ids, otherwise by ids, and
            // always by position; for example, two nodes with MenuPath "Custom", RelativeItem
            // "Tools" and BELOW match, but not if the second is ABOVE.
            int menuId = 0;
            int itemSearchId = 0;
            string menuPath = string.Empty;
            string relativeItem = string.Empty;
            RelativePositionType relativePosition = RelativePositionType.BELOW;
            GetMenuModificationData(nodeToMove, ref menuId, ref itemSearchId, ref menuPath, ref relativeItem, ref relativePosition);

			int			menuId2			= 0;
			int			itemSearchId2	= 0;
			string		menuPath2		= string.Empty;
			string	    relativeItem2	= string.Empty;
			RelativePositionType relativePosition2 = RelativePositionType.BELOW;
			GetMenuModificationData (nextSibling, ref menuId2, ref itemSearchId2, ref menuPath2, ref relativeItem2, ref relativePosition2);
			if ( (menuId == 0) && (itemSearchId == 0) )
				{
				return ( (menuPath.Equals (menuPath2)) && (relativeItem.Equals (relativeItem2)) && (relativePosition == relativePosition2) );
				}
			else
				{
				return ( (menuId == menuId2) && (itemSearchId == itemSearchId2) && (relativePosition == relativePosition2) );
				}
			}

		/// <summary>
		/// Move the input menu tree node.
		/// </summary>
		/// <value> None.</value>
		internal void MoveMenuNode (MenuEntryNode nodeToMove, bool moveUp)
			{
			// Read-only nodes never move.
			if ( (nodeToMove == null) || nodeToMove.IsReadOnly)
			    return;

			ECXDataTreeNode		dataNode		    = nodeToMove.DataTreeNode;
			MenuEntryNode		parentMenuTreeNode  = nodeToMove.Parent as MenuEntryNode;
			int					currentInsertIndex  = nodeToMove.Index;
			int					sortValue			= dataNode.SortValue;
			int					newInsertIndex		= currentInsertIndex - 1;
			UndoMark			marker				= null;
			if (moveUp)
				{
				// If the selected node is at the top of the group, then return. You can't move items out of source underbranches.
				if (currentInsertIndex < 1) 
					return;

				// The selection is cleared before the data changes and restored at the end.
				base.SelectNode (null, false, false);

				// Get the sort value of the input node's immediate readonly sibling. Since the readonly nodes aren't returned
				// from MicroStatation in the order from which they appear, it's necessary to loop through to find the cutoff point.
				MenuEntryNode		prevNode        = null;
				// Under a writable parent the immediate previous node is the target; under a
				// read-only parent a read-only neighbour is replaced by the nearest valid anchor
				// found by GetValidPreviousSiblingMenuNode.
				if ( (parentMenuTreeNode.DataTreeNode != null) && !parentMenuTreeNode.DataTreeNode.IsReadOnly)
					{
					prevNode								= nodeToMove.PrevNode as MenuEntryNode;
					}
				else
					{
					prevNode								= nodeToMove.PrevNode as MenuEntryNode;
					if (prevNode.DataTreeNode.IsReadOnly)
						{
						prevNode							= GetValidPreviousSiblingMenuNode (prevNode);
						}
					}

				if (prevNode == null)
					return;

				// Pending grid changes are dropped before the data is rewritten.
				if (PropertyGrid != null)
					PropertyGrid.ClearECInstanceChangeProcessing ();

				ECXDataTreeNode prevDataNode			= prevNode.DataTreeNode;
				newInsertIndex							= prevNode.Index;
				// With a writable, non-deleted neighbour the two sort values are swapped, for
				// example 5 and 4 become 4 and 5, and a top-level node also takes over the
				// neighbour's placement.
				if ( (!prevNode.IsReadOnly) && (prevNode.NodeType != MenuEntryNodeType.DELETE) )
					{
					marker								= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemUp"), true);
					if (marker != null)
						{
						int	tmpSortValue				= dataNode.SortValue;
						dataNode.SortValue				= prevDataNode.SortValue;
						if (dataNode.Parent is DgnFileEntry)
							CopyRelativeBaseLinePostionFromSibling (dataNode, prevDataNode);

						dataNode.WriteToDesignFile (false);
						prevDataNode.SortValue			= tmpSortValue;
						prevDataNode.WriteToDesignFile (false);
						}
					}
				else
					{
					// With a read-only or deleted neighbour, the node is re-anchored ABOVE it
					// instead; a user menu writes sibling-style placement when its parent has no
					// data node, that is, under the root.
					IECInstance		ecInstance			= dataNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
					if (ecInstance != null)
						{
						if (MenuEntryNodeType.USR_MENU == nodeToMove.NodeType)
							SetUserMenuModificationData (ecInstance, prevNode, (null == parentMenuTreeNode.DataTreeNode) == true, RelativePositionType.ABOVE);
						else
							SetUserMenuItemModificationData (ecInstance, prevNode, RelativePositionType.ABOVE);

						marker								= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemUp"), true);
						if (marker != null)
							{
							dataNode.WriteToDesignFile (false);
							}
						}
					}

				// The tree node is removed and reinserted at the neighbour's former index.
				this.DeleteNode (nodeToMove);
                parentMenuTreeNode.Nodes.Insert(newInsertIndex, nodeToMove);
                // For a top-level node, the writable preceding siblings that share its placement
                // are renumbered so they keep their order around it; with ABOVE placement they
                // count up from its sort value, for example 10 gives 11 and 12, while with BELOW
                // the start is first raised by their count and they count down.
                if (dataNode.Parent is DgnFileEntry)
                    {
                    IECInstance ecInstance  = dataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                    string      uiType      = MenuBarHelper.GetMenuUiType(ecInstance);
                    if (!String.IsNullOrEmpty(uiType))
                        {
                        int addDelta = 1;
                        int nextSortValue = nodeToMove.DataTreeNode.SortValue;
                        MenuEntryNode nextNode = nodeToMove.PrevNode as MenuEntryNode;
                        RelativePositionType nextNodePosition = (RelativePositionType)ECInstanceHelper.GetInstanceIntValue(ecInstance, uiType + ".ModificationData.RelativeLocation", (int)RelativePositionType.BELOW);
                        if (RelativePositionType.BELOW == nextNodePosition)
                            {
                            addDelta = -1;
                            for (; nextNode != null && (!nextNode.IsReadOnly && this.HasSameMenuModificationSetting(nodeToMove, nextNode)); nextNode = nextNode.PrevNode as MenuEntryNode)
                                {
                                nextSortValue++;
                                }
                            }
                            
                        nextNode = nodeToMove.PrevNode as MenuEntryNode;
                        for (; nextNode != null && (!nextNode.IsReadOnly && this.HasSameMenuModificationSetting(nodeToMove, nextNode)); nextNode = nextNode.PrevNode as MenuEntryNode)
                            {
                            nextSortValue += addDelta;
                            nextNode.DataTreeNode.SortValue = nextSortValue;
                            nextNode.DataTreeNode.WriteToDesignFile(false);
                            }
                        }
                    }

				// Now move the node in the ECDataTreeNode parent collection
				DgnFileEntry	    fileEntry   = TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__MicroStation__"); 
				// The data node is moved to the neighbour's index in its parent's data collection,
				// or in the "__MicroStation__" entry under the root; nothing moves if either node
				// is missing there.
				ECXDataTreeNodeCollection	dataTreeCollection	= parentMenuTreeNode.DataTreeNode != null ? parentMenuTreeNode.DataTreeNode.Nodes : fileEntry.Nodes;

				if (dataTreeCollection != null)
					{
					int			indexToMove		    = dataTreeCollection.IndexOf (dataNode);
					int			newIndex		    = dataTreeCollection.IndexOf (prevDataNode);
					if ((indexToMove != -1) && (newIndex != -1) )
						{
						dataTreeCollection.RemoveAt (indexToMove);
						dataTreeCollection.Insert (newIndex, dataNode);
						}
					}

				if (marker != null)
					marker.Clear ();
				}
			else
				{
				// The last node, index greater than count - 2, cannot move down.
				if (currentInsertIndex > parentMenuTreeNode.GetNodeCount (false) - 2) // The node isn't movable
					return;

				base.SelectNode (null, false, false);

				// Get the sort value of the input node's immediate readonly sibling. Since the readonly nodes aren't returned
				// from MicroStatation in the order from which they appear, it's necessary to loop through to find the cutoff point.
				MenuEntryNode		nextNode        = null;
				if ( (parentMenuTreeNode.DataTreeNode != null) && !parentMenuTreeNode.DataTreeNode.IsReadOnly)
					{
					nextNode								= nodeToMove.NextNode as MenuEntryNode;
					}
				else
					{
					nextNode								= nodeToMove.NextNode as MenuEntryNode;
					if ( (nextNode != null) && nextNode.DataTreeNode.IsReadOnly)
						{
						// Under a read-only parent, a read-only next neighbour is replaced by the
						// nearest valid anchor after it.
						nextNode							= GetValidNextSiblingMenuNode (nodeToMove.NextNode as MenuEntryNode);
						}
					}

				if (nextNode == null)
					return;

				newInsertIndex							= nextNode.Index;
				ECXDataTreeNode nextDataNode			= nextNode.DataTreeNode;
				if (nextDataNode == null) // Unexpected
					return;

				if (PropertyGrid != null)
					PropertyGrid.ClearECInstanceChangeProcessing ();

				// Swap of sort values with a writable, non-deleted neighbour, mirroring the
				// move-up case.
				if ( (!nextNode.IsReadOnly) && (nextNode.NodeType != MenuEntryNodeType.DELETE) )
					{
					sortValue							= nextDataNode.SortValue;
					marker								= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemDown"), true);
					if (marker != null)
						{
						int	tmpSortValue				= dataNode.SortValue;
						dataNode.SortValue				= sortValue;
						if (dataNode.Parent is DgnFileEntry)
							CopyRelativeBaseLinePostionFromSibling (dataNode, nextDataNode);

						dataNode.WriteToDesignFile (false);
						nextDataNode.SortValue			= tmpSortValue;
						nextDataNode.WriteToDesignFile (false);
						marker.Clear ();
						}
					}
				else
					{
					IECInstance		ecInstance			= dataNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
					if (ecInstance != null)
						{
						// Re-anchoring places the node BELOW a read-only or deleted neighbour and
						// gives it that neighbour's sort value.
						if (MenuEntryNodeType.USR_MENU == nodeToMove.NodeType)
							SetUserMenuModificationData (ecInstance, nextNode, (null == parentMenuTreeNode.DataTreeNode) == true, RelativePositionType.BELOW);
						else
							SetUserMenuItemModificationData (ecInstance, nextNode, RelativePositionType.BELOW);

						marker								= new UndoMark (TemplateManager.GetLocalizedString ("UNDO_MoveItemDown"), true);
						if (marker != null)
							{
							dataNode.SortValue				= nextDataNode.SortValue;
							dataNode.WriteToDesignFile (false);
							marker.Clear ();
							}
						}
					}

				this.DeleteNode (nodeToMove);
                parentMenuTreeNode.Nodes.Insert(newInsertIndex, nodeToMove);
                // Mirror of the move-up renumbering on the following siblings: with BELOW
                // placement they count up, and with ABOVE the start is raised and they count down.
                if (dataNode.Parent is DgnFileEntry)
                    {
                    IECInstance ecInstance  = dataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                    string      uiType      = MenuBarHelper.GetMenuUiType(ecInstance);
                    if (!String.IsNullOrEmpty(uiType))
                        {
                        int addDelta = 1;
                        int nextSortValue = nodeToMove.DataTreeNode.SortValue;
                        MenuEntryNode siblingNode = nodeToMove.NextNode as MenuEntryNode;
                        RelativePositionType nextNodePosition = (RelativePositionType)ECInstanceHelper.GetInstanceIntValue(ecInstance, uiType + ".ModificationData.RelativeLocation", (int)RelativePositionType.BELOW);
                        if (RelativePositionType.ABOVE == nextNodePosition)
                            {
                            addDelta = -1;
                            for (; siblingNode != null && (!siblingNode.IsReadOnly && this.HasSameMenuModificationSetting(nodeToMove, siblingNode)); siblingNode = siblingNode.NextNode as MenuEntryNode)
                                {
                                nextSortValue++;
                                }
                            }
                           
                        siblingNode = nodeToMove.NextNode as MenuEntryNode;
                        for (; siblingNode != null && (!siblingNode.IsReadOnly && this.HasSameMenuModificationSetting(nodeToMove, siblingNode)); siblingNode = siblingNode.NextNode as MenuEntryNode)
                            {
                            nextSortValue += addDelta;
                            siblingNode.DataTreeNode.SortValue = nextSortValue;
                            siblingNode.DataTreeNode.WriteToDesignFile(false);
                            }
                        }
                    }

				// Now move the node in the ECDataTreeNode parent collection
				DgnFileEntry	fileEntry	= TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__MicroStation__"); 
				ECXDataTreeNodeCollection	dataTreeCollection	= parentMenuTreeNode.DataTreeNode != null ? parentMenuTreeNode.DataTreeNode.Nodes : fileEntry.Nodes;

				if (dataTreeCollection != null)
					{
					int			indexToMove		= dataTreeCollection.IndexOf (dataNode);
					int			newIndex		= dataTreeCollection.IndexOf (nextDataNode);
					if ( (indexToMove != -1) && (newIndex != -1) )
						{
						dataTreeCollection.RemoveAt (indexToMove);
						dataTreeCollection.Insert (newIndex, dataNode);
						}
					}

				if (marker != null)
					marker.Clear ();
				}

			// A writable node backed by a design file has its owner's collection re-sorted by the
			// new sort values, unless the owner is read-only.
			if (!dataNode.IsReadOnly)
				{
				if ( (dataNode.DgnFilePtr != IntPtr.Zero) )
					{
					IECXDataTreeNodeCollectionOwner fileEntry	= dataNode.Parent;
					ECXDataTreeNodeCollection		tableEntry	= fileEntry.Nodes;
					if ((tableEntry != null) && (!fileEntry.IsReadOnly))
						tableEntry.SortDataNodes ();
					}
				}

			// The application menu is refreshed and the moved node is scrolled into view and
			// selected again.
			TemplateExtensionManager.RefreshMicroStationMenu ();
			nodeToMove.EnsureVisible ();
			base.SelectNode (nodeToMove, false, false);
			}

		/// <summary>
		/// Determine whether the contents of the clipboard contain any menus.
		/// </summary>
		/// <value> Boolean indicating whether the clipboard contained any menu items.</value>
		private bool ClipboardContainsMenuItems (ClipBoardNodeData cbData)
			{
			// XmlResolver is null, so loading the clipboard XML resolves no external resources.
			XmlDocument		xmlDoc	= new XmlDocument ();
			xmlDoc.XmlResolver		= null;
			xmlDoc.LoadXml (cbData.XmlNodeData);
			
			// The root element is named after the data description; without it the result is
			// false.
			XmlNode			rootNode	= xmlDoc.SelectSingleNode (cbData.DataDescription);
			if (rootNode == null)
				return false;
 
            // Only the top-level entries are checked: any with allowChildren "true"
            // (case-insensitive) makes the result false, and an empty set returns true.
            XmlNodeList     nodeDataList    = rootNode.SelectNodes ("NodeData");
            foreach (XmlNode nodeDataNode in nodeDataList)
                {
                XmlNode     attrNode        = nodeDataNode.Attributes.GetNamedItem ("allowChildren");
                string      attrValue       = (attrNode != null) ? attrNode.InnerText : string.Empty;
                if (string.Compare (attrValue, "true", true) == 0)
                    return false;
                }

			return true;
            }

		/// <summary>
		/// Take the profile table from the cut/paste table, convert it to a static xml table, then convert that
		/// to a data table to accomodate the code for source readonly tables to have their data ported over to 
		/// editable nodes.
		/// </summary>
		ReturnStatus ConvertToolNodeToMenuNode (XmlNode xmlNode, XmlTextWriter xwriter, IECSchema uiSchema, IECClass userInterfaceClass, XmlNamespaceManager nsmgr)
			{
			// Each tool entry is turned into a menu entry written to xwriter: containers become
			// user menus keeping their dimension, named tools and tool references become tool
			// items with a tool path, and application tool references become command items with
			// their icon. Entries with no custom-tool element, an unknown UI type, or no command
			// string are dropped with their children, and the result is always SUCCESS.
			XmlNodeList	nodeDataList	= xmlNode.SelectNodes ("NodeData");
			foreach (XmlNode nodeDataNode in nodeDataList)
				{
				XmlNode		pathNode	= nodeDataNode.Attributes.GetNamedItem ("path");
				XmlNode		nameNode	= nodeDataNode.Attributes.GetNamedItem ("name"); 
				XmlNode		intAttr		= nodeDataNode.Attributes.GetNamedItem ("allowChildren"); 
				string		path		= pathNode != null ? pathNode.InnerText : String.Empty;
				string		toolName	= nameNode != null ? nameNode.InnerText : String.Empty;
				string		allowsChild	= intAttr != null ? intAttr.InnerText : String.Empty;

				// The namespace manager must map the ustnCT prefix for this lookup to match.
				XmlNode customToolNode  = nodeDataNode.SelectSingleNode("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
				if (customToolNode != null)
					{
					ECInstanceXmlStringReader	reader		= new ECInstanceXmlStringReader (uiSchema, customToolNode.OuterXml);
					IECInstance					ecInstance	= userInterfaceClass.CreateInstance ();

					IECInstance					menuInstance= null;
					ecInstance								= reader.Deserialize ();
					string	uiType							= ecInstance["UIType"].StringValue;

					if (uiType.Equals ("ToolContainer"))
						{
						menuInstance						= userInterfaceClass.CreateInstance ();
						menuInstance["UIType"].StringValue = "UserMenu";
						menuInstance["UserMenu.Dimension"].IntValue     = ECInstanceHelper.GetInstanceIntValue (ecInstance, "ToolContainer.Dimension", 0);
						}
					else if (uiType.Equals ("NamedTool") )
						{
						menuInstance						= userInterfaceClass.CreateInstance ();
						menuInstance["UIType"].StringValue = "UserMenuItem";
						menuInstance["UserMenuItem.Accelerator"].IntValue = 0;
						menuInstance["UserMenuItem.Dimension"].IntValue = 0;
                        menuInstance["UserMenuItem.Type"].IntValue = 2;
                        // A named tool takes its path from the entry's path attribute, while a
                        // reference below takes it from its own ToolPath property.
                        menuInstance["UserMenuItem.ToolMenuItem.ToolPath"].StringValue = path;
						}
					else if (uiType.Equals ("NamedToolRef") )
						{
						menuInstance						= userInterfaceClass.CreateInstance ();
						menuInstance["UIType"].StringValue = "UserMenuItem";
						menuInstance["UserMenuItem.Accelerator"].IntValue = 0;
						menuInstance["UserMenuItem.Dimension"].IntValue = 0;
                        menuInstance["UserMenuItem.Type"].IntValue = 2;
                        menuInstance["UserMenuItem.ToolMenuItem.ToolPath"].StringValue = ecInstance["NamedToolRef.ToolPath"].StringValue;
						}
					else if (uiType.Equals ("ApplicationToolRef") )
						{
						menuInstance						= userInterfaceClass.CreateInstance ();
						menuInstance["UIType"].StringValue = "UserMenuItem";
						menuInstance["UserMenuItem.Accelerator"].IntValue = 0;
						menuInstance["UserMenuItem.Dimension"].IntValue = 0;
                        menuInstance["UserMenuItem.Type"].IntValue = 3;

						// Cut/Copy/Paste flattens out the NamedTool into an ApplicationToolRef, so
						// take the command string from the ApplicationToolRef.  Not checking what's
						// in the NamedTool command string.
						int			iconId			= ECInstanceHelper.GetInstanceIntValue (ecInstance, "ApplicationToolRef.RscIcon.IconID", 0);
						int			iconType		= ECInstanceHelper.GetInstanceIntValue (ecInstance, "ApplicationToolRef.RscIcon.IconType", 0);
						string		owner			= ECInstanceHelper.GetInstanceStringValue (ecInstance, "ApplicationToolRef.RscIcon.IconOwner", String.Empty);
						string		cmdString		= ECInstanceHelper.GetInstanceStringValue (ecInstance, "NamedTool.ProcessingData.CmdString", String.Empty);
						// An application tool reference without a command string produces no
						// entry.
						if (cmdString.Length <= 0)
							continue;
						// A missing IconOwner falls back to the RscIcon.Owner property.
						if (owner.Length == 0)
							owner				= ECInstanceHelper.GetInstanceStringValue (ecInstance, "ApplicationToolRef.RscIcon.Owner", String.Empty);

						menuInstance["UserMenuItem.CmdMenuItem.ProcessingData.CmdString"].StringValue               = cmdString;
						menuInstance["UserMenuItem.CmdMenuItem.Icon.NamedToolType"].StringValue		= "RscIcon";
						menuInstance["UserMenuItem.CmdMenuItem.Icon.RscIcon.IconID"].IntValue			= iconId;
						menuInstance["UserMenuItem.CmdMenuItem.Icon.RscIcon.IconType"].IntValue		= iconType;
						menuInstance["UserMenuItem.CmdMenuItem.Icon.RscIcon.IconOwner"].StringValue	= owner;
						}

					if (menuInstance != null)
						{
						xwriter.WriteStartElement ("NodeData");
						xwriter.WriteAttributeString ("name", toolName);
						// The entry keeps its name and allowChildren attributes; the path
						// attribute is not carried over.
						xwriter.WriteAttributeString ("allowChildren", allowsChild);

						// Serialize and write out this instance.
						ECInstanceXmlStringWriter	writer	= new ECInstanceXmlStringWriter ();
						xwriter.WriteStartElement ("ECXAttrData");
						xwriter.WriteRaw (writer.Serialize (menuInstance));
						xwriter.WriteEndElement ();

						// Containers recurse before their element is closed, so converted children
						// nest inside the converted menu.
						if (uiType.Equals ("ToolContainer"))
							this.ConvertToolNodeToMenuNode (nodeDataNode, xwriter, uiSchema, userInterfaceClass, nsmgr);

						xwriter.WriteEndElement ();
						}
					}
				}
			return ReturnStatus.SUCCESS;
			}

		/// <summary>
		/// Convert tool data on the clipboard into menu data so that it can be pasted into the menu tree.
		/// </summary>
		/// <returns> Status of the conversion.</returns>
		private ReturnStatus ConvertClipboardDataFromToolsToMenus ()
			{
			// Makes sure the clipboard holds menu data before a paste: menu-tree data is left
			// alone, toolbox data is rewritten as menu data, and a missing or other kind of
			// clipboard object gives an error.
			IDataObject		dataObject	= Clipboard.GetDataObject ();
			if (dataObject == null)
				return ReturnStatus.GENERAL_ERROR;

			ClipBoardNodeData cbData	= (ClipBoardNodeData)dataObject.GetData (typeof (ClipBoardNodeData));
			if (cbData == null)
				return ReturnStatus.GENERAL_ERROR;

            // If the tag reads MenuToolsTreeNodes then assume that the data is already containing menu information.
            // There is no way that the user would choose to copy that information to the Toolbox tree.
			if (cbData.DataDescription.Equals ("MenuToolsTreeNodes"))
				return ReturnStatus.SUCCESS;

            // At this point, the clipboard is known to either be empty or to contain tool information, so the data 
            // needs to be converted into menu information to be valid.
            if (!cbData.DataDescription.Equals("ToolBoxTreeNodes"))
				return ReturnStatus.GENERAL_ERROR;

			XmlDocument		xmlDoc		= new XmlDocument ();
			xmlDoc.XmlResolver			= null;
			xmlDoc.LoadXml (cbData.XmlNodeData);
			XmlNamespaceManager	nsmgr	= new XmlNamespaceManager (xmlDoc.NameTable);
			// The prefix maps to the custom-tool namespace used by the selectors in
			// ConvertToolNodeToMenuNode.
			nsmgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");

			// Assume that the base node will always be there.  The actual data could be an empty dataset.
			XmlNode		baseNode	= xmlDoc.SelectSingleNode (cbData.DataDescription);
			if (baseNode == null)
				return ReturnStatus.GENERAL_ERROR;
			
			// Open a memory stream and open an XmlTextWriter.
			MemoryStream	memStream	= new MemoryStream ();
			XmlTextWriter	xwriter		= new XmlTextWriter (memStream, System.Text.Encoding.Unicode);
			if (xwriter == null)
				return (ReturnStatus.GENERAL_ERROR);

			xwriter.Formatting			= Formatting.None;
			// The new root is named "MenuToolsTreeNodes", matching the description given to the
			// replacement clipboard object, so later lookups by description find it.
			xwriter.WriteStartElement ("MenuToolsTreeNodes");

			IECSchema			uiSchema			= TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
			IECClass			userInterfaceClass	= uiSchema.GetClass (BaseUIExtender.BaseClassName);
			ConvertToolNodeToMenuNode (baseNode, xwriter, uiSchema, userInterfaceClass, nsmgr);

			xwriter.WriteEndElement ();

			xwriter.Flush ();
			// The stream is rewound so the reader sees the whole document.
			memStream.Seek (0, SeekOrigin.Begin);
			StreamReader	sr			= new StreamReader (memStream);
			string			updatedNodeData	= sr.ReadToEnd ();
			if (updatedNodeData.Length > 0)
				{
				// The clipboard object is replaced with the converted data, keeping the leaf-node
				// flag; passing true keeps the data on the clipboard after the application exits.
				ClipBoardNodeData	data		= new ClipBoardNodeData ("MenuToolsTreeNodes", updatedNodeData);
				data.ContainsLeafNodes			= cbData.ContainsLeafNodes;
				Clipboard.SetDataObject (data, true);
				}
		
			sr.Close ();
			xwriter.Close ();

			return ReturnStatus.SUCCESS;
			}

		/// <summary>
		/// Traverse the selected nodes and determine whether any of them are read only and readonly
		/// directly or indirectly.
		/// </summary>
		/// <value>Whether a drag node was from a readonly file or not.</value>
		private bool AnyMenuDragNodeNotInActiveFile (ICollection dragCollection)
			{
			// Searches the whole subtree, returning true at the first read-only node found; an
			// empty collection gives false.
			foreach (MenuEntryNode menuNode in dragCollection)
				{
				if (menuNode.IsReadOnly)
					return true;

				if (this.AnyMenuDragNodeNotInActiveFile (menuNode.Nodes))
					return true;
				}

			return false;
			}

		/// <summary>
		/// Determine the drop hints for the input dragging parameters.  The input target tree node has an image on the
		/// left if it's a menu or a leaf on the right if it's a tool.  Thus if a folder is targeted, then the drag is
		/// either going to be inserting a menu at the top of the menu tree or appending it to the selected folder as
		/// the last node.  If a target tree node is an icon, the dragged node is either going to be inserted above the
		/// target node or after it in the native node.
		/// </summary>
		/// <value>DropHints on the current tree.</value>
		DropHints MenuToolsTree_DetermineDropHints (TreeNode targetTreeNode, ECXDataTreeNode targetDataNode, double dropPositionIn, bool dataContainsLeaf)
			{
			// Leaf targets split at half height: the top half inserts before, the bottom half
			// after.
			if ( (targetDataNode != null) && !targetDataNode.AllowChildren )
				{
				if (dropPositionIn < 0.5)
					return DropHints.INSERT_BEFORE;
				else
					return DropHints.INSERT_AFTER;
				}

            bool canInsertBefore            = true;
            bool canInsertAfter             = true;

            // This logic doesn't work for the root pseudo menu node.
            if ((targetDataNode == null))
				{
                // The root pseudo node has no data and always takes the data inside it.
                return DropHints.INSERT;
				}

            // If this is the root pseudo menu, then only files should be allowed to be added.
            if (targetTreeNode.Parent.Parent ==  null && targetDataNode.Parent == targetDataNode.ParentDgnFile)
                {
                if (dataContainsLeaf == true)
                    {
                    canInsertBefore     = false;
                    canInsertAfter      = false;
                    }
                }

            // The drag node is a group with items in it.  Insert or modify.
            if (targetTreeNode.IsExpanded && (targetTreeNode.GetNodeCount (false) > 0))
				{
					
					if (canInsertBefore && (dropPositionIn < 0.5))
						return DropHints.INSERT_BEFORE;
					else 
						return DropHints.INSERT_AFTER;
				}

			// A deleted container never takes data inside; drops on it go after.
			if (targetDataNode.AllowChildren)
				{
				MenuEntryNode		menuNode		= targetTreeNode as MenuEntryNode;
				if ( (menuNode != null) && (menuNode.NodeType == MenuEntryNodeType.DELETE) )
					return DropHints.INSERT_AFTER;
				}

			// Otherwise the node is split into quarters: for example 0.1 inserts before, 0.9
			// inserts after, and 0.5 inserts inside.
			if (canInsertBefore && (dropPositionIn < 0.25))
				return DropHints.INSERT_BEFORE;
				
			if (canInsertAfter && (dropPositionIn > 0.75))
				return DropHints.INSERT_AFTER;
					
			return (DropHints.INSERT);
			}

		/// <summary>
		/// Place all selected tool box nodes into the application clipboard before copying, cutting or deleting.  There
		/// are no longer any callbacks for the tool boxes, thus the delete and cut operations need to be performed here.
		/// </summary>
		/// <returns> None.</returns>
		internal void LoadSelectedIntoClipboard (bool cutNodes, UndoMark marker)
			{
			// An empty selection leaves the clipboard untouched.
			if (base.SelectedNodes.Count < 1)
				return;

			// The clipboard is always replaced with a copy of the whole selection before any
			// removal, so a cut can still be pasted.
			ClipBoardNodeData	data	= new ClipBoardNodeData ("MenuToolsTreeNodes");
			data.LoadFromECXDataNodeNodes (base.SelectedNodes);
			Clipboard.SetDataObject (data, true);

			// The cut and delete functions reside in this tree, so do the cut/delete here.
			if (cutNodes)
				{
				// The parent is captured before removal and selected afterwards; the same-parent
				// rule for selections makes it the parent of every cut node.
				TreeNode	parent		= base.SelectedNodes [0].Parent;

				base.BeginUpdate ();
				IList	tmpList	= new ArrayList (base.SelectedNodes);
				// Cut nodes with data are deleted from the design file and the tree, from the end
				// of the list; marker must not be null here, since each deletion sets Modified on
				// it.
				for (int i = tmpList.Count - 1; i >= 0; i--)
					{
					MenuEntryNode	menuNode	= tmpList [i] as MenuEntryNode;
					if (menuNode != null)
						{
						ECXDataTreeNode	dataNode		= menuNode.DataTreeNode;
						if (dataNode != null)
							{
							dataNode.DeleteFromDesignFile (true);
							base.DeleteNode (menuNode);
							marker.Modified		= true;
							}
						}
					}
				base.EndUpdate ();

				base.SelectNode (parent, false, false);
				TemplateExtensionManager.RefreshMicroStationMenu ();
				}

			// Paste availability depends on the clipboard just set, so the toolbar is updated
			// after both copy and cut.
			ToolBar.EnableTools ();
			}


		private void SetModificationNodeXmlData (XmlNode menuNode, XmlNamespaceManager nsmgr, string parentPath, string siblingName, int menuId, int itemSearchId, bool relativeAbove)
			{
			// Replaces the placement child of menuNode with freshly written XML.
			if (menuNode == null)
				return;

			// Any existing placement child is removed first, so each node has at most one.
			XmlNode			modificationNode			= menuNode.SelectSingleNode ("ustnCT:ModificationData", nsmgr);
			if (modificationNode != null)
				menuNode.RemoveChild (modificationNode);

			XmlDocumentFragment		docFrag				= menuNode.OwnerDocument.CreateDocumentFragment ();
			MemoryStream			memStream			= new MemoryStream ();
			XmlTextWriter			xwriter				= new XmlTextWriter (memStream, System.Text.Encoding.Unicode);

			xwriter.Formatting							= Formatting.None;
			xwriter.WriteStartElement ("ModificationData", "Ustn_CustomTool.01.00");
			// A non-zero menuId writes the id pair, including an itemSearchId of 0; otherwise the
			// path and item are written.
			if (menuId != 0)
				{
				xwriter.WriteStartElement ("MenuId");
				xwriter.WriteString (menuId.ToString ());
				xwriter.WriteEndElement ();

				xwriter.WriteStartElement ("ItemSearchId");
				xwriter.WriteString (itemSearchId.ToString ());
				xwriter.WriteEndElement ();
				}
			else
				{
				xwriter.WriteStartElement ("MenuPath");
				xwriter.WriteString (parentPath);
				xwriter.WriteEndElement ();

				xwriter.WriteStartElement ("RelativeItem");
				xwriter.WriteString (siblingName);
				xwriter.WriteEndElement ();
				}

			// RelativeLocation is written as "0" for above and "1" otherwise.
			xwriter.WriteStartElement ("RelativeLocation");
			if (relativeAbove)
				xwriter.WriteString ("0");
			else
				xwriter.WriteString ("1");
			xwriter.WriteEndElement ();

			xwriter.WriteEndElement ();

			// The XML is written to memory, rewound, read back as a string and parsed into a
			// fragment of the owning document, so it can be appended to that document.
			xwriter.Flush ();
			memStream.Seek (0, SeekOrigin.Begin);
			StreamReader	sr							= new StreamReader (memStream);

			docFrag.InnerXml							= sr.ReadToEnd ();
			xwriter.Close ();

			menuNode.AppendChild (docFrag);
			}

		/// <summary>
		/// Remove any existing customization nodes from the paste data.  This is to clean up any
		/// previously used menu modification data so that it can be properly rewritten.
		/// </summary>
		private void RemoveExistingMenuModificationDataFromPasteData (XmlNode nodeDataNode, XmlNamespaceManager nsmgr)
			{
			// Only this entry's own placement elements are found (children of its custom-tool
			// element's children); nested entries are not affected.
			XmlNodeList	nodeDataList					= nodeDataNode.SelectNodes ("ECXAttrData/ustnCT:Ustn_CustomTool/*/ustnCT:ModificationData", nsmgr);
			foreach (XmlNode modificationNode in nodeDataList)
				{
				XmlNode		containerNode				= modificationNode.ParentNode;
				if (containerNode != null)
					containerNode.RemoveChild (modificationNode);
				}
			}

		/// <summary>
		/// Paste the input node data at the relative location set by the input parameters.
		/// </summary>
		private void AddMenuModificationDataToPasteData (XmlNode startNode, XmlNamespaceManager nsmgr, string parentPath, string siblingName, int menuId, int itemSearchId, bool relativeAbove)
			{
			// Adds placement data to the top-level pasted entries only; nested entries keep none.
			if (startNode == null)
				return;

			XmlNodeList			nodeDataList		= startNode.SelectNodes ("NodeData");
			foreach (XmlNode nodeDataNode in nodeDataList)
				{
				XmlNode			uiTypeNode			= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);
				if (uiTypeNode != null)
					{
					if (uiTypeNode.InnerText.Equals ("UserMenuItem"))
						{
						XmlNode		modNode			= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UserMenuItem", nsmgr);
						SetModificationNodeXmlData (modNode, nsmgr, parentPath, siblingName, menuId, itemSearchId, relativeAbove);
						}
					else if ( (uiTypeNode.InnerText.Equals ("AppMenuItem") ) ||
						      (uiTypeNode.InnerText.Equals ("RscMenuItem") ) )
						{
						XmlNode		modNode			= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:AppMenuItem", nsmgr);
						SetModificationNodeXmlData (modNode, nsmgr, parentPath, siblingName, menuId, itemSearchId, relativeAbove);
						}
					else if (uiTypeNode.InnerText.Equals ("UserMenu") )
						{
						XmlNode		modNode			= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UserMenu", nsmgr);
						SetModificationNodeXmlData (modNode, nsmgr, parentPath, siblingName, menuId, itemSearchId, relativeAbove);
						}
					else if (uiTypeNode.InnerText.Equals ("AppMenu") || uiTypeNode.InnerText.Equals ("RscMenu") )
						{
						XmlNode		modNode			= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:AppMenu", nsmgr);
						SetModificationNodeXmlData (modNode, nsmgr, parentPath, siblingName, menuId, itemSearchId, relativeAbove);
						}
					}
				}
			}

		/// <summary>
		/// Return the last valid child of the input menu node.
		/// </summary>
		/// <returns> The last valid child, or null.</returns>
		private MenuEntryNode GetLastValidSiblingMenuNode (MenuEntryNode parentMenuNode)
			{
			// Scans children from the last one; && binds tighter than ||, so it returns the last
			// writable non-separator child of a data-backed parent, any modified node, or a
			// read-only source node, or under the root a writable deleted node; null if none
			// qualifies.
			for (int i = parentMenuNode.GetNodeCount (false) - 1; i >= 0; i--)
				{
				MenuEntryNode	testNode			= parentMenuNode.Nodes [i] as MenuEntryNode;
				if (testNode != null)
					{
					if ( (!testNode.IsReadOnly) && !(testNode.Text.Equals ("-")) && (parentMenuNode.DataTreeNode != null) ||
						 (MenuEntryNodeType.MOD_MENU == testNode.NodeType) ||
						 (MenuEntryNodeType.MOD_CMD == testNode.NodeType) ||
						 (testNode.IsReadOnly && ( (MenuEntryNodeType.SRC_MENU == testNode.NodeType) || 
										           (MenuEntryNodeType.SRC_CMD == testNode.NodeType)) ) )
						{
						return testNode;
						}
					else if ( (!testNode.IsReadOnly) && (parentMenuNode.DataTreeNode == null) && (MenuEntryNodeType.DELETE == testNode.NodeType) )
						{
						return testNode;
						}
					}
				}
			return null;
			}

		/// <summary>
		/// Return the first valid child of the input menu node.
		/// </summary>
		/// <returns> The first valid child, or null.</returns>
		private MenuEntryNode GetFirstValidChildMenuNode (MenuEntryNode parentMenuNode)
			{
			// Scans children from the first one and returns the first writable non-separator that
			// also passes IsValidSiblingSeparatorNode, or any modified or source node; null if
			// none qualifies.
			for (int i = 0; i < parentMenuNode.GetNodeCount (false); i++)
				{
				MenuEntryNode	testNode			= parentMenuNode.Nodes [i] as MenuEntryNode;
				if (testNode != null)
					{
					if ( (!testNode.IsReadOnly) && !(testNode.Text.Equals ("-")) && IsValidSiblingSeparatorNode(testNode) ||
						 (MenuEntryNodeType.MOD_MENU == testNode.NodeType) ||
						 (MenuEntryNodeType.MOD_CMD == testNode.NodeType) ||
						 (MenuEntryNodeType.SRC_MENU == testNode.NodeType) ||
						 (MenuEntryNodeType.SRC_CMD == testNode.NodeType) )
						{
						return testNode;
						}
					}
				}
			return null;
			}


		/// <summary>
		/// Go through each dataset in the pasted data and convert application and resource menu data into user menu data.
		/// </summary>
		/// <returns> None.</returns>
		private void PreprocessAppMenuData (IECXDataTreeNodeCollectionOwner baseLineCollection, XmlNode startNode, XmlNamespaceManager nsmgr, bool pastingIntoRootMenu)
			{
			// Rewrites pasted application and resource entries as user entries so they can be
			// stored as customizations; each top-level entry has its old placement removed first.
			if (startNode == null)
				return;

			XmlNodeList	nodeDataList	= startNode.SelectNodes ("NodeData");
			foreach (XmlNode nodeDataNode in nodeDataList)
				{
				RemoveExistingMenuModificationDataFromPasteData (nodeDataNode, nsmgr);

				XmlNode uiTypeNode		= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UIType", nsmgr);
				if (uiTypeNode != null)
					{
					// Application menu items become user menu items except when pasted into the
					// root, and only when the data already holds a user-menu-item element; the
					// AppMenuItem element is then removed.
					if (uiTypeNode.InnerText.Equals ("AppMenuItem") && !pastingIntoRootMenu)
						{
						XmlNode		userMenuItemNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UserMenuItem", nsmgr);
						if (userMenuItemNode != null)
							{
							uiTypeNode.InnerText	= "UserMenuItem";
							XmlNode		customToolNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
							if (customToolNode != null)
								{
								XmlNode		appMenuNode		= customToolNode.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
								if (appMenuNode != null)
									customToolNode.RemoveChild (appMenuNode);
								}
							}
						}
					else if (uiTypeNode.InnerText.Equals ("RscMenuItem") )
						{
						XmlNode		userMenuItemNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UserMenuItem", nsmgr);
						if (userMenuItemNode != null)
							{
							uiTypeNode.InnerText	= "UserMenuItem";
							XmlNode		customToolNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
							if (customToolNode != null)
								{
								XmlNode		appMenuNode		= customToolNode.SelectSingleNode ("ustnCT:AppMenuItem", nsmgr);
								if (appMenuNode != null)
									customToolNode.RemoveChild (appMenuNode);
								}
							}
						}
					else if (uiTypeNode.InnerText.Equals ("AppMenu") )
						{
						// Application menus are converted only outside the root; their children
						// are always processed.
						if (!pastingIntoRootMenu)
							{
							XmlNode		userMenuItemNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UserMenu", nsmgr);
							if (userMenuItemNode != null)
								{
								uiTypeNode.InnerText	= "UserMenu";
								XmlNode		customToolNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
								if (customToolNode != null)
									{
									XmlNode		appMenuNode		= customToolNode.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
									if (appMenuNode != null)
										customToolNode.RemoveChild (appMenuNode);
									}
								}
							}

						// Nested entries are processed with a null collection, so only top-level
						// resource menus are renamed.
						PreprocessAppMenuData (null, nodeDataNode, nsmgr, pastingIntoRootMenu);
						}
					else if (uiTypeNode.InnerText.Equals ("RscMenu"))
						{
						// A top-level resource menu is renamed to a name not already used in the
						// target collection.
						if (baseLineCollection != null)
							{
							XmlNode		nameNode		= nodeDataNode.Attributes.GetNamedItem ("name"); 
							string		nodeName		= nameNode != null ? nameNode.InnerText : String.Empty;
							nameNode.InnerText			= TemplateExtensionManager.GetNextAvailableName (nodeName, baseLineCollection);
							}

						XmlNode		userMenuItemNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool/ustnCT:UserMenu", nsmgr);
						if (userMenuItemNode != null)
							{
							uiTypeNode.InnerText	= "UserMenu";
							XmlNode		customToolNode	= nodeDataNode.SelectSingleNode ("ECXAttrData/ustnCT:Ustn_CustomTool", nsmgr);
							if (customToolNode != null)
								{
								XmlNode		appMenuNode		= customToolNode.SelectSingleNode ("ustnCT:AppMenu", nsmgr);
								if (appMenuNode != null)
									customToolNode.RemoveChild (appMenuNode);
								}
							}

						// Resource menus are converted even into the root, then their children are
						// processed.
						PreprocessAppMenuData (null, nodeDataNode, nsmgr, pastingIntoRootMenu);
						}
					}
				}
			}

		/// <summary>
		/// Get the relative placement settings of the target paste location.
		/// </summary>
		/// <returns> None.</returns>
		private void GetRelativeMenuInfoFromTarget (ref string siblingName, ref bool relativeAbove, ref int menuId, ref int itemSearchId, MenuEntryNode pasteLocationTreeNode)
			{
			// siblingName is always reset; the other outputs keep the caller's values when the
			// node has no base UI instance or UI type.
			siblingName								= String.Empty;
			IECInstance		ecInstance1				= pasteLocationTreeNode.DataTreeNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
			if (ecInstance1 != null)
				{
                string		uiType                      = MenuBarHelper.GetMenuUiType(ecInstance1);
                if (uiType == null)
                    return;

				siblingName								= ECInstanceHelper.GetInstanceStringValue (ecInstance1, uiType + ".ModificationData.RelativeItem", String.Empty);
				// A missing RelativeLocation counts as BELOW, and missing ids as 0; MenuPath is
				// not read.
				RelativePositionType	relPos			= (RelativePositionType)ECInstanceHelper.GetInstanceIntValue (ecInstance1, uiType + ".ModificationData.RelativeLocation", (int)RelativePositionType.BELOW);
				relativeAbove							= (RelativePositionType.ABOVE == relPos);
				menuId									= ECInstanceHelper.GetInstanceIntValue (ecInstance1, uiType + ".ModificationData.MenuId", 0);
				itemSearchId							= ECInstanceHelper.GetInstanceIntValue (ecInstance1, uiType + ".ModificationData.ItemSearchId", 0);
				}
			}

		/// <summary>
		/// Get the parent menu path of the data node, or its MenuId if there is no path.
		/// </summary>
		/// <returns> The parent menu path or id.</returns>
		private string GetParentMenuId (ECXDataTreeNode dataNode)
			{
			// Returns MenuPath, or the MenuId as text when the path is empty, for example "0" when
			// neither is set; used as the key for telling whether two entries share a parent.
			IECInstance			ecInstance			= dataNode.GetECInstanceByClassName (BaseUIExtender.BaseClassName);
            string              uiType              = MenuBarHelper.GetMenuUiType(ecInstance);

			string				parentPath			= ECInstanceHelper.GetInstanceStringValue (ecInstance, uiType + ".ModificationData.MenuPath", String.Empty);
			if (string.IsNullOrEmpty (parentPath))
				parentPath							= ECInstanceHelper.GetInstanceIntValue (ecInstance, uiType + ".ModificationData.MenuId", 0).ToString ();

			return parentPath;
			}

		/// <summary>
		/// Validate a new menu name for use in the menu tree.
		/// </summary>
		private void ValidateRootMenuName (ECXDataTreeNode dataNode, IECXDataTreeNodeCollectionOwner parentCollection)
			{
			MenuEntryNodeType	nodeType		= MenuEntryNode.GetNodeTypeUsingNodeData (dataNode);
			// Only user menus and items are checked.
			if ((MenuEntryNodeType.USR_MENU == nodeType) || (MenuEntryNodeType.USR_CMD == nodeType))
				{
				string				parentMenuId	= this.GetParentMenuId (dataNode);	
				string				siblingMenuId	= String.Empty;

				// Check the top level nodes only
				foreach (ECXDataTreeNode childNode in parentCollection.Nodes)
					{
					// A same-named entry (case-insensitive) with the same parent key causes a
					// rename to the first free "Name(1)", "Name(2)" and so on, tried up to 9999;
					// for example, "Custom" beside another "Custom" becomes "Custom(1)" if that
					// name is free.
					if ( (dataNode != childNode) && (String.Compare (dataNode.Name, childNode.Name, true) == 0) )
						{
						siblingMenuId			= this.GetParentMenuId (childNode);	

						if (String.Compare (siblingMenuId, parentMenuId, true) == 0) 
							{
							string		testName	= dataNode.Name;
							for (short i = 1; i < 10000; i++)
								{
								testName	= String.Format ("{0}({1})", dataNode.Name, i.ToString ());
								if (!TemplateExtensionManager.NameAlreadyExist (testName, parentCollection, null))
									break;
								}

							dataNode.Name	= testName;
							}
						}
					}
				}
			}

		/// <summary>
		/// Paste data into an existing dataset.  Either an empty dataset or pasting cut/copied nodes.
		/// </summary>
		/// <returns> The tree node that received the pasted data.</returns>
		private TreeNode PasteClipboardData (TreeNode pasteLocationNode, ClipBoardNodeData cbData, ECXDataTree dataTree, DropHints dropHints, ref int numInsertedNodes, ref int hilightIndex)
			{
			// Computes where the pasted entries belong, shifts existing sort values out of the
			// way, imports the XML, renumbers the collection and rebuilds the affected tree
			// branch; it returns the node that received the data, or null when pasting is refused
			// or the target cannot be found again.
			MenuEntryNode	pasteLocationTreeNode	= pasteLocationNode as MenuEntryNode;
			MenuEntryNode	relativeNode			= pasteLocationTreeNode;
			IECXDataTreeNodeCollectionOwner baseLineCollection						= null;
			IECXDataTreeNodeCollectionOwner dataInsertCollection					= null;
			string			siblingName				= String.Empty;
			string			parentPath				= String.Empty;
			int				currentSortValue		= 1;
			int				insertIndex				= -1;
			bool			relativeAbove			= false;
			int				sortIncrement			= 1;
			int				menuId					= 0;
			int				itemSearchId			= 0;

			// hilightIndex is where the pasted nodes start in the receiving node: after the
			// existing children for INSERT, at the target's index for before, one past it for
			// after.
			switch (dropHints)
				{
				case DropHints.INSERT:
					hilightIndex					= pasteLocationNode.Nodes.Count;
					break;

				case DropHints.INSERT_BEFORE:
					hilightIndex					= pasteLocationNode.Index;
					break;

				case DropHints.INSERT_AFTER:
					hilightIndex					= pasteLocationNode.Index + 1;
					break;

				}

			// Find the subtree insert location.  The selected node is a leaf, so the real target location is the
			// enclosing subtree.
			if ( (relativeNode.NodeType == MenuEntryNodeType.USR_CMD) ||
				 (relativeNode.NodeType == MenuEntryNodeType.SRC_CMD) ||
				 (relativeNode.NodeType == MenuEntryNodeType.MOD_CMD) )
				{
				pasteLocationTreeNode				= relativeNode.Parent as MenuEntryNode;
				// A read-only user menu refuses the paste; any other read-only parent receives
				// placement data built from the target.
				if (pasteLocationTreeNode.DataTreeNode.IsReadOnly)
					{
					if (MenuEntryNodeType.USR_MENU == pasteLocationTreeNode.NodeType)
						{
						return null;
						}
					else
						{
						parentPath						= pasteLocationTreeNode.DataTreeNode.FullPath;
						if (relativeNode.DataTreeNode.IsInActiveFile)
							{
							// A target stored in the active file passes on its own placement.
							this.GetRelativeMenuInfoFromTarget (ref siblingName, ref relativeAbove, ref menuId, ref itemSearchId, relativeNode);
							}
						else
							{
							if (DropHints.INSERT_BEFORE == dropHints)
								relativeAbove			= true;
							// Otherwise the target resolves to lookup ids, which replace the path,
							// or else its text becomes the relative item.
							if (ToolBoxManager.GetAppMenuLookupIds (relativeNode.DataTreeNode, ref menuId, ref itemSearchId))
								{
								parentPath				= null;
								siblingName				= null;
								}
							else
								siblingName				= pasteLocationNode.Text;
							}
						}
					}
				}
			else
				{
				// Before and after go to the target's parent, except after on an expanded menu,
				// which goes into it at index 0.
				if ((dropHints == DropHints.INSERT_BEFORE) || (dropHints == DropHints.INSERT_AFTER))
					{
					if ( (dropHints == DropHints.INSERT_AFTER) && (relativeNode.IsExpanded) )
						{
						pasteLocationTreeNode		= relativeNode;
						hilightIndex				= 0;
						}
					else
						pasteLocationTreeNode		= relativeNode.Parent as MenuEntryNode;
					}
				else
					{
					// INSERT into a menu is turned into after-the-last-child, with the last child
					// as the anchor.
					pasteLocationTreeNode			= relativeNode;
					relativeNode					= pasteLocationTreeNode.LastNode as MenuEntryNode;
					dropHints						= DropHints.INSERT_AFTER;					// Last sibling is after last node.
					}

				if (pasteLocationTreeNode.DataTreeNode != null)
					parentPath						= pasteLocationTreeNode.DataTreeNode.FullPath;

				// relativeNode is null when the receiving menu has no children, and then no
				// placement is derived.
				if (relativeNode != null)
					{
					if (relativeNode.DataTreeNode.IsInActiveFile)
						{
						this.GetRelativeMenuInfoFromTarget (ref siblingName, ref relativeAbove, ref menuId, ref itemSearchId, relativeNode);
						}
					else
						{
						if (DropHints.INSERT_BEFORE == dropHints)
							relativeAbove			= true;

						if (ToolBoxManager.GetAppMenuLookupIds (relativeNode.DataTreeNode, ref menuId, ref itemSearchId))
							{
							parentPath				= null;
							siblingName				= null;
							}
						else
							siblingName				= relativeNode.DataTreeNode.Name;
						}
					}
				}

			// Pasting into the root sorts among the current file's entries and inserts the data
			// into the "__MicroStation__" entry.
			if (pasteLocationTreeNode.NodeType == MenuEntryNodeType.MAIN_MENU)			// This node will always exist.
				{
				DgnFileEntry	currentFileEntry	= TemplateExtensionManager.MenuDataTree.CurrentFile; 
				baseLineCollection					= currentFileEntry;

				DgnFileEntry	dataFileEntry		= TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__MicroStation__");
				dataInsertCollection				= dataFileEntry;
				}
			else
				{
				// A writable user, modified or source menu receives the data directly and gets no
				// placement data.
				if ( (!pasteLocationTreeNode.IsReadOnly) &&
					 ((MenuEntryNodeType.USR_MENU == pasteLocationTreeNode.NodeType) ||
					  (MenuEntryNodeType.MOD_MENU == pasteLocationTreeNode.NodeType) ||
					  (MenuEntryNodeType.SRC_MENU == pasteLocationTreeNode.NodeType) ) )
					{
					baseLineCollection				= pasteLocationTreeNode.DataTreeNode;
					}
				
				// A read-only source or modified menu sorts within the current file and receives
				// placement data.
				if (pasteLocationTreeNode.IsReadOnly)
					{
					if ( (pasteLocationTreeNode.NodeType == MenuEntryNodeType.SRC_MENU) ||
						 (pasteLocationTreeNode.NodeType == MenuEntryNodeType.MOD_MENU) )
						{
						DgnFileEntry	currentFileEntry	= TemplateExtensionManager.MenuDataTree.CurrentFile; 
						baseLineCollection				= currentFileEntry;
						dataInsertCollection			= pasteLocationTreeNode.DataTreeNode;
						}
					}
				}

			// Without placement data the insert point is 1 with no anchor, 0 for after into an
			// expanded menu, otherwise the anchor's sort value.
			if (dataInsertCollection == null)
				{
				if (relativeNode == null)
					insertIndex		= 1;
				else if ((dropHints == DropHints.INSERT_AFTER) && (relativeNode.DataTreeNode.AllowChildren && relativeNode.IsExpanded))
					insertIndex		= 0;
				else
					insertIndex		= relativeNode.DataTreeNode.SortValue;
				}
			else
				{
				// With placement data and the anchor placed above, the insert point comes from the
				// neighbour on the far side and imported entries count down (sortIncrement -1);
				// otherwise it is the anchor's sort value, or 0 outside the active file.
				if (dropHints == DropHints.INSERT_AFTER)
					{
					if (relativeAbove)
						{
						MenuEntryNode nextMenu	= relativeNode.NextNode as MenuEntryNode;
						if (nextMenu != null)
							insertIndex			= nextMenu.DataTreeNode.SortValue;
						else
							insertIndex			= 0;

						sortIncrement			= -1;
						}
					else
						{
						if (relativeNode.DataTreeNode.IsInActiveFile)
							insertIndex			= relativeNode.DataTreeNode.SortValue;
						else
							insertIndex			= 0;
						}
					}
				else
					{
					if (relativeAbove)
						{
						MenuEntryNode	prevMenu	= relativeNode.PrevNode as MenuEntryNode;
						if (prevMenu != null)
							insertIndex			= prevMenu.DataTreeNode.SortValue;
						else
							insertIndex			= relativeNode.DataTreeNode.SortValue + 1;

						sortIncrement			= -1;
						}
					else
						{
						if (relativeNode.DataTreeNode.IsInActiveFile)
							insertIndex			= relativeNode.DataTreeNode.SortValue;
						else
							insertIndex			= 0;
						}
					}
				}


			// Shift the sortvalues of the nodes around the pasted data location so that the 
			// new data will be inserted properly.
			if ((baseLineCollection != null) &&  (baseLineCollection.GetNodeCount(false) > 0) && (insertIndex >= 0))
				{
				foreach (ECXDataTreeNode dataNode in baseLineCollection.Nodes)
					{
					if (dropHints == DropHints.INSERT_BEFORE)
						{
						if ( (dataNode.SortValue >= insertIndex) )
							dataNode.SortValue		= dataNode.SortValue + 40000;
						else
							dataNode.SortValue		= -40000 + dataNode.SortValue;
						}
					else
						{
						if (dataNode.SortValue > insertIndex)
							dataNode.SortValue		= dataNode.SortValue + 40000;
						else
							dataNode.SortValue		= -40000 + dataNode.SortValue;
						}
					}
				}

			
			// XmlResolver is null so loading the pasted XML resolves no external resources.
			XmlDocument		xmlDoc		= new XmlDocument ();
			xmlDoc.XmlResolver			= null;
			xmlDoc.LoadXml (cbData.XmlNodeData);
			XmlNamespaceManager	nsmgr	= new XmlNamespaceManager (xmlDoc.NameTable);
			nsmgr.AddNamespace ("ustnCT", "Ustn_CustomTool.01.00");

			XmlNode		baseNode		= xmlDoc.SelectSingleNode (cbData.DataDescription, nsmgr);
			if (baseNode == null)
				return null;

			// Go through each cut node and change all appearances of RscMenu and RscMenuItem into the
			// proper customization node settings and have the root menu node honor the name in the copy/cut info.
			PreprocessAppMenuData (dataInsertCollection, baseNode, nsmgr, pasteLocationTreeNode.NodeType == MenuEntryNodeType.MAIN_MENU);

			// Placement data is added only when the target needs it.
			if (dataInsertCollection != null)
				AddMenuModificationDataToPasteData (baseNode, nsmgr, parentPath, siblingName, menuId, itemSearchId, relativeAbove);

			// The import starts numbering at 1 and steps by sortIncrement, so the new entries fall
			// between the shifted groups.
			dataTree.ProcessImportDataFromXmlNode (baseLineCollection, baseNode, false, currentSortValue, sortIncrement);
			// After sorting, entries whose values lie between -10000 and 40000 are counted as
			// newly inserted, and every entry is renumbered from 1 and written if writable; in the
			// example, the imported entries come after -39997 and before 40004.
			if ( (baseLineCollection != null) && (baseLineCollection.GetNodeCount (false) > 0) )
				{
				baseLineCollection.Nodes.SortDataNodes ();

				int		nextSortValue	= 1;
				foreach (ECXDataTreeNode dataNode in baseLineCollection.Nodes)
					{
					if ( (dataNode.SortValue >= -10000) && (dataNode.SortValue < 40000) )
						numInsertedNodes		= numInsertedNodes + 1;

					if (dataInsertCollection != null)
						{
						// Containers and non-separator items have their names checked against the
						// collection.
						if (dataNode.AllowChildren || (!dataNode.Name.Equals ("-")) )		// Cut doesn't have an icon
							ValidateRootMenuName (dataNode, baseLineCollection);
						}

					dataNode.SortValue	= nextSortValue++;
					if (!dataNode.IsReadOnly)
						dataNode.WriteToDesignFile (false);
					}
				}

			// A target stored in the active file only has its own children rebuilt.
			if ( (pasteLocationTreeNode.DataTreeNode != null) && pasteLocationTreeNode.DataTreeNode.IsInActiveFile )
				{
				if (pasteLocationTreeNode.GetNodeCount (false) > 0)
					this.ClearChildNodes (pasteLocationTreeNode);

				// Reconstruct the nodes for this pasted location
				LoadMenuEntryNodeFromDataTree (pasteLocationTreeNode.Nodes, pasteLocationTreeNode.DataTreeNode.Nodes);
				LoadDataForChildMenuTools (pasteLocationTreeNode.TreeView as MultiSelectTreeView, pasteLocationTreeNode);
				}
			else
				{
				// Readonly node transitioned to active node, so rebuild from this point down since the nodes could
				// span multiple levels.
				TreeNode	rootNode		= base.Nodes [0];
				string		savedPath		= pasteLocationTreeNode.FullPath;
				if (rootNode.GetNodeCount (false) > 0)
					this.ClearChildNodes (rootNode);
				ReconstructMenuDataTree ();

				// Reconstruct the nodes for this pasted location just in the microstation.rsc data tree node, since pasting
				// underneath the readonly tree is not valid.
				DgnFileEntry	dataFileEntry   = TemplateExtensionManager.MenuDataTree.GetFileEntryByName ("__MicroStation__");
				if (dataFileEntry.GetNodeCount (false) > 0)
					{
					LoadMenuEntryNodeFromDataTree (rootNode.Nodes, dataFileEntry.Nodes);
					LoadDataForChildMenuTools (rootNode.TreeView as MultiSelectTreeView, rootNode as MenuEntryNode);
					}

				// Select the new position of the selected path.
				pasteLocationTreeNode			= CustomizeDialog.FindNodeByPath (savedPath, this.Nodes) as MenuEntryNode;
				}

			return pasteLocationTreeNode;
			}

		/// <summary>
		/// Load data from the clipboard by calling the PasteClipboardData procedure.
		/// </summary>
		/// <returns> None.</returns>
		internal void PasteFromClipboard (TreeNode pasteLocationNode, UndoMark marker, DropHints dropHints)
			{
			// Every paste goes through the tool-to-menu conversion first, so only menu data
			// reaches PasteClipboardData.
			if (pasteLocationNode == null)
				return;

            ReturnStatus	returnStatus	= ConvertClipboardDataFromToolsToMenus ();
			if (returnStatus != ReturnStatus.SUCCESS)
				return;

            IDataObject		dataObject	= Clipboard.GetDataObject ();
			if (dataObject == null)
				return;

			ClipBoardNodeData	cbData	= (ClipBoardNodeData)dataObject.GetData (typeof (ClipBoardNodeData));
			if (cbData == null || !cbData.DataDescription.Equals ("MenuToolsTreeNodes"))
				return;

			base.BeginUpdate ();

			int			numInsertedNodes	= 0;
			int			hilightIndex		= 0;
			TreeNode	dataNode			= this.PasteClipboardData (pasteLocationNode, cbData, TemplateExtensionManager.MenuDataTree, dropHints, ref numInsertedNodes, ref hilightIndex);
			// The undo mark is flagged modified even when nothing was pasted.
			marker.Modified					= true;
			base.EndUpdate ();
			if (dataNode != null)
				{
				if (!dataNode.TreeView.Focused)
					dataNode.TreeView.Select ();
				// The receiving node is expanded and the pasted range starting at hilightIndex is
				// selected.
				dataNode.Expand ();
				CustomizeDialog.SelectPastedTreeNodes (dataNode, hilightIndex, numInsertedNodes);
				}

			// The application menu is refreshed whether or not the paste succeeded.
			TemplateExtensionManager.RefreshMicroStationMenu ();
			}

        /// <summary>
        /// Find any MainMenuTree MenuIconNode nodes matching the input datanode
        /// </summary>
        TreeNode FindMatchingDataNode(TreeNode node, ECXDataTreeNode dataNode)
            {
            // Depth-first search returning the first node, in tree order, whose data node is the
            // same object as dataNode.
            MenuEntryNode menuNode = node as MenuEntryNode;
            if (menuNode != null && menuNode.DataTreeNode == dataNode)
                return node;

            foreach (TreeNode childNode in node.Nodes)
                {
                TreeNode foundNode = FindMatchingDataNode(childNode, dataNode);
                if (foundNode != null)
                    return foundNode;
                }

            return null;
            }

        /// <summary>
        /// Expand the tree and select the specified treenode
        /// </summary>
        internal bool SelectNodeInMultiSelectTreeView(ECXDataTreeNode dataNode)
            {
            // Returns false for a null data node, an empty tree or no match; otherwise it scrolls
            // to, focuses and selects the match.
            if (dataNode == null || this.GetNodeCount(false) == 0)
                return false;

            TreeNode foundNode = null;
            foreach (TreeNode node in this.Nodes)
                {
                foundNode = FindMatchingDataNode(node, dataNode);
                if (foundNode != null)
                    break;
                }

            if (foundNode == null)
                {
                return false;
                }

            foundNode.EnsureVisible();
            this.Select();
            if (this.SelectedNodes.Contains(foundNode))
                {
                this.SelectNode(null, false, false);        // If on re-select, there will be no update.
                }

            this.SelectNode(foundNode, false, false);
            return true;
            }

		#endregion
		}
	#endregion
	}
