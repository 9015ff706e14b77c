using System;
using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
	/// <summary>
	/// Context-menu command that toggles per-node child sorting on the focused tree navigator; the
	/// popup handler hides it whenever the whole tree is sorted.
	/// </summary>
	public class TreeNodeSortedCommand : INodeCommand, IExtension, IMenuItemInitializer
	{
		IEditor m_editor;
		/// <summary>
		/// Maps each parent menu to the item registered under it, so one instance can serve several
		/// menus.
		/// </summary>
		System.Collections.Hashtable m_items = new System.Collections.Hashtable();


		#region INodeCommand
		public Control Invoke(ISelection node)
		{
			INavigator nav = null;
			// The navigator is only needed inside the lookup; here just the selected node matters.
			TreeViewNavigator.NavTreeNode treeNodeItem = GetSelectedTreeNode(ref nav);
			if (treeNodeItem != null)
			{
				// A null selection or a non-tree navigator makes the command do nothing.
				treeNodeItem.Sorted = !treeNodeItem.Sorted;
			}

			return null;
		}
		#endregion

		#region IExtension Code
		public void Init(IEditor editor, XmlElement configurationData)
		{
			m_editor = editor;
		}
		#endregion

		#region IMenuItemInitializer
		public bool MenuItemInit(IEditor editor, ref MenuItem item)
		{
			// Normally, the initializer assumes the passed in item is the actual
			// menu item the user invokes, however this command acts in two separate
			// ways.

			if (Utility.AddRemoveParentMenuPopupHandler(item, new System.EventHandler(HandleParentPopup), false))
			{
				// Keyed by the parent because the popup event's sender is the parent menu, not the
				// item.
				m_items[item.Parent] = item; // hashtable is used to get menu item the popup event works on		
			}

			return true;
		}
		#endregion

		#region Implementation
		private TreeViewNavigator.NavTreeNode GetSelectedTreeNode(ref INavigator nav)
		{
			TreeViewNavigator.NavTreeNode treeNodeItem = null;
			// Read at call time so a focus change after the menu was shown is honoured.
			nav = m_editor.NavigatorWithFocus; // always get this inside context method, command could have been called when
			// menu item is no longer visible; some other focusable element has focus
			if (nav == null)
				return null;

			// Is Tree navigator the one with focus? if so update it.
			if (nav is TreeViewNavigator)
			{ 
				TreeViewNavigator treeNav = (TreeViewNavigator) nav;
				treeNodeItem = treeNav.SelectedNode;
			}
			return treeNodeItem;
		} //end method GetSelectedTreeNode()

		private void HandleParentPopup(object sender, EventArgs e)
		{
			INavigator navigator = null;
			TreeViewNavigator.NavTreeNode treeNodeItem = GetSelectedTreeNode(ref navigator);
			// A menu never registered yields null and is ignored; an item already hidden by
			// another handler stays hidden.
			MenuItem myMenuItem = (MenuItem)m_items[sender];
			if ((myMenuItem == null) || (!myMenuItem.Visible))
				return;

			// scenario #1:	This command is being used as a toggle for a selected tree node in the tree.
			// Name for menu item: 'Sort Levels' Behavior is that the setting is user bound meaning it is NOT
			// stored in the document/file, and is stored in the settings.xml of the current application.
			// make sure the associated Tree Node (if any) is set to be Sorted 
			if ((navigator is TreeViewNavigator) && (((TreeViewNavigator) navigator).TreeSorted == true)) 
			{
				// this command only is avaible if tree is NOT sorted.
				myMenuItem.Visible = false;
				return;
			}

			// scenario #2: Tree is not even sorted - so this is the specific 'toggle' command.
			// Also, only make this visible if the node selected has children to sort.
			if ((treeNodeItem != null) &&(treeNodeItem.Nodes.Count > 0))
			{
				// Checked mirrors the node's current state, so invoking flips it to the opposite.
				myMenuItem.Checked = treeNodeItem.Sorted;
				return;
			}
			// Reached when nothing is selected, the selection has no children, or the focused
			// navigator isn't a tree.
			myMenuItem.Visible = false;
		} //end HandleParentPopup()
		#endregion
	}	
}
