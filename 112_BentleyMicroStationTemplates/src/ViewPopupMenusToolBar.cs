/*
 * Builds a tool strip of menu-editing buttons for a view popup menu tree and sends each click to
 * operations on that tree. The constructor creates the buttons, all disabled, through LoadButtons,
 * but clicks do nothing until Initialize attaches the one shared handler. HandleButtonClick finds
 * which button was pressed and checks the tree's current selection before calling the tree's
 * create, move, delete, clipboard or paste method. The add and clipboard actions wrap the call in
 * a localized UndoMark and clear it afterward. EnableTools and DisableTools set each button's
 * Enabled state from the tree's answers for the current selection.
 */
using System;
using System.Windows.Forms;

using Bentley.UI;
using Bentley.UI.Drawing;

using Bentley.MicroStation.Templates.Support;
using Bentley.Internal.MicroStation;


namespace Bentley.MicroStation.Templates
{
	/// <summary>
	/// Displays buttons for view popup menu specific functions 
	/// such as new context, new menu, new menu item, 
	/// move up, move down, cut, copy, paste, and delete.
	/// </summary>
	public class ViewPopupMenusToolBar : ToolStrip
	{
		/// <summary>
		/// The tree every button acts on and asks for enable states; HandleButtonClick and
		/// EnableTools use it without a null check.
		/// </summary>
		private ViewPopupMenusTree		m_ParentTree;

		// Define tool strip buttons                               
		private System.Windows.Forms.ToolStripButton ButtonAddContext;
		private System.Windows.Forms.ToolStripButton ButtonAddMenu;
		private System.Windows.Forms.ToolStripButton ButtonAddMenuItem;
		private System.Windows.Forms.ToolStripButton ButtonCutMenu;
		private System.Windows.Forms.ToolStripButton ButtonCopyMenu;
		private System.Windows.Forms.ToolStripButton ButtonPasteMenu;
		private System.Windows.Forms.ToolStripButton ButtonMoveUpMenu;
		private System.Windows.Forms.ToolStripButton ButtonMoveDownMenu;
		private System.Windows.Forms.ToolStripButton ButtonDeleteMenu;
                

		/// <summary>
		/// Buttons exist after construction but have no click handlers until Initialize is called.
		/// </summary>
		public ViewPopupMenusToolBar(ViewPopupMenusTree parentTree)
		{
			// Set the render style
			Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
			GripStyle = ToolStripGripStyle.Hidden;
		    
			m_ParentTree = parentTree;

			// Create buttons
			LoadButtons();
		}

		public ViewPopupMenusTree ParentTree
		{
			get { return m_ParentTree; }
		}

		/// <summary>
		/// Call once after construction; each call adds another handler to every button, so clicks
		/// depend on this having run.
		/// </summary>
		public void Initialize()
		{
			// Add a handler function to each button
			this.ButtonAddContext.Click +=new EventHandler(HandleButtonClick);
			this.ButtonAddMenu.Click +=new EventHandler(HandleButtonClick);
			this.ButtonAddMenuItem.Click +=new EventHandler(HandleButtonClick);
			this.ButtonCutMenu.Click +=new EventHandler(HandleButtonClick);
			this.ButtonCopyMenu.Click +=new EventHandler(HandleButtonClick);
			this.ButtonPasteMenu.Click +=new EventHandler(HandleButtonClick);
			this.ButtonMoveUpMenu.Click +=new EventHandler(HandleButtonClick);
			this.ButtonMoveDownMenu.Click +=new EventHandler(HandleButtonClick);
			this.ButtonDeleteMenu.Click +=new EventHandler(HandleButtonClick);
		}

		// Set up buttons and add them to the tool strip
		public void LoadButtons()
		{
			// Each button gets a control name, an icon from CustomizeIcons and a localized label
			// that also serves as its text.
			ButtonAddContext = CustomizeIcons.CreateToolStripButton("ButtonAddContext", CustomizeIcons.NEWCONTEXT, TemplateManager.GetLocalizedString("LABEL_NewContext"));
			ButtonAddMenu = CustomizeIcons.CreateToolStripButton("ButtonAddMenu", CustomizeIcons.NEWMENU, TemplateManager.GetLocalizedString("LABEL_NewMenu"));
			ButtonAddMenuItem = CustomizeIcons.CreateToolStripButton("ButtonAddMenuItem", CustomizeIcons.NEWMENUITEM, TemplateManager.GetLocalizedString("LABEL_NewMenuItem"));
			ButtonCutMenu = CustomizeIcons.CreateToolStripButton("ButtonCutMenu", CustomizeIcons.CUT, TemplateManager.GetLocalizedString("LABEL_Cut"));
			ButtonCopyMenu = CustomizeIcons.CreateToolStripButton("ButtonCopyMenu", CustomizeIcons.COPY, TemplateManager.GetLocalizedString("LABEL_Copy"));
			ButtonPasteMenu = CustomizeIcons.CreateToolStripButton("ButtonPasteMenu", CustomizeIcons.PASTE, TemplateManager.GetLocalizedString("LABEL_Paste"));
			ButtonMoveUpMenu = CustomizeIcons.CreateToolStripButton("ButtonMoveUpMenu", CustomizeIcons.UPITEM, TemplateManager.GetLocalizedString("LABEL_Up"));
			ButtonMoveDownMenu = CustomizeIcons.CreateToolStripButton("ButtonMoveDownMenu", CustomizeIcons.DOWNITEM, TemplateManager.GetLocalizedString("LABEL_Down"));
			ButtonDeleteMenu = CustomizeIcons.CreateToolStripButton("ButtonDeleteMenu", CustomizeIcons.DELETE, TemplateManager.GetLocalizedString("LABEL_Delete"));

			// Buttons start disabled and stay so until EnableTools is called for a selection.
			DisableTools();

			// Order here is the on-screen order; the separators split add, clipboard, move and
			// delete into groups.
			Items.AddRange( new System.Windows.Forms.ToolStripItem[] { 
																		 ButtonAddContext,
																		 ButtonAddMenu,
																		 ButtonAddMenuItem,
																		 new System.Windows.Forms.ToolStripSeparator(),
																		 ButtonCutMenu,
																		 ButtonCopyMenu,
																		 ButtonPasteMenu,
																		 new System.Windows.Forms.ToolStripSeparator(),
																		 ButtonMoveUpMenu,
																		 ButtonMoveDownMenu,
																		 new System.Windows.Forms.ToolStripSeparator(),
																		 ButtonDeleteMenu
																	 } );
		}

		// Function handles events for all the buttons
		private void HandleButtonClick(object sender, EventArgs e)
		{
			// One handler serves all buttons, so the action is picked by comparing sender with
			// each button's reference.
			if (ButtonAddContext == sender)
			{
				// Adding needs exactly one selected node as the insertion point; an empty or
				// multiple selection does nothing.
				if (ParentTree.SelectedNodes.Count != 1)
					return;

				UndoMark	undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewContext"), false);

				// New context at the currently selected node.
				MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;
				// undoMark is passed by ref, so the tree may replace it, and Clear then runs on
				// whatever instance it holds on return.
				ParentTree.CreateNewContext(node, ref undoMark);
				undoMark.Clear();
			}
			else if (ButtonAddMenu == sender)
			{
				if (ParentTree.SelectedNodes.Count != 1)
					return;

				UndoMark	undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenu"), false);

				// New menu at the currently selected node.
				MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;
				ParentTree.CreateNewMenu(node, ref undoMark);
				undoMark.Clear();
			}
			else if (ButtonAddMenuItem == sender)
			{
				if (ParentTree.SelectedNodes.Count != 1)
					return;

				UndoMark	undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_NewMenuItem"), false);
	
				// New menu item at the currently selected node.
				MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;
				ParentTree.CreateNewMenuItem(node, ref undoMark);
				undoMark.Clear();
			}
			else if (ButtonDeleteMenu == sender)
			{
				// Unlike add and move, delete accepts a selection of any size of one or more.
				if (ParentTree.SelectedNodes.Count < 1) return;

				// Delete selected nodes by default
				ParentTree.DeleteMenuTreeNodes(null);
			}
			else if (ButtonMoveUpMenu == sender)
			{
				// Moving acts on exactly one node; true moves it up.
				if (ParentTree.SelectedNodes.Count != 1) return;

				MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;
				ParentTree.MoveMenuNode(node, true);
			}
			else if (ButtonMoveDownMenu == sender)
			{
				if (ParentTree.SelectedNodes.Count != 1) return;

				MenuEntryNode node = ParentTree.SelectedNodes[0] as MenuEntryNode;
				// false moves the same single node down.
				ParentTree.MoveMenuNode(node, false);
			}
			else if (ButtonCutMenu == sender)
			{
				// No selection count is checked here; the true argument makes
				// LoadSelectedIntoClipboard a cut rather than a copy.
				UndoMark	undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CutMenu"), false);

				// Cut selected nodes
				ParentTree.LoadSelectedIntoClipboard(true, undoMark);
				undoMark.Clear();
			}
			else if (ButtonCopyMenu == sender)
			{
				UndoMark	undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyMenu"), false);

				// Copy selected nodes
				ParentTree.LoadSelectedIntoClipboard(false, undoMark);
				undoMark.Clear();
			}
			else if (ButtonPasteMenu == sender)
			{
				System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();

				// With nothing on the system clipboard there is nothing to paste, so no undo mark
				// is made.
				if (data == null)
					return;

				// The paste needs one node to anchor after; any other selection count leaves the
				// click with no effect.
				if (ParentTree.SelectedNodes.Count == 1)
				{
					UndoMark	undoMark = new UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteMenu"), false);

					// Paste the nodes loaded to the clipboard
					// after the currently selected tree node.
					ParentTree.PasteFromClipboard(
						ParentTree.SelectedNodes[0], 
						undoMark, 
						Bentley.UI.Controls.WinForms.DropHints.TargetAfter, 
						true
						);

					undoMark.Clear();
				}
			}
		}

		internal void EnableTools()
		{
			// Each state comes from the tree's GetEnableValue for the current selection, a
			// category key and an action key.
			ButtonAddMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewGroup");
			ButtonAddMenuItem.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "NewItem");
			ButtonDeleteMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Delete");
			ButtonCutMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Cut");
			ButtonCopyMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Copy");
			ButtonPasteMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Paste");
			ButtonMoveUpMenu.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "MenuToolsTreeNodes", "Move");
			// Move down has no key of its own and always mirrors move up.
			ButtonMoveDownMenu.Enabled = ButtonMoveUpMenu.Enabled;
			// New context follows the "NewGroup" answer used for new menu, since it has no key of
			// its own.
			ButtonAddContext.Enabled = ButtonAddMenu.Enabled;
		}

		/// <summary>
		/// Turns every button off regardless of selection; LoadButtons uses it for the starting
		/// state.
		/// </summary>
		internal void DisableTools()
		{
			ButtonAddContext.Enabled = false;
			ButtonAddMenu.Enabled = false;
			ButtonAddMenuItem.Enabled = false;
			ButtonCutMenu.Enabled = false;
			ButtonCopyMenu.Enabled = false;
			ButtonPasteMenu.Enabled = false;
			ButtonMoveUpMenu.Enabled = false;
			ButtonMoveDownMenu.Enabled = false;
			ButtonDeleteMenu.Enabled = false;
		}

	}
}
