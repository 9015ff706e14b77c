/*
 * Drives one undo or redo command, chosen by the constructor flag, from menu items and a toolbar
 * drop-down button. Menu items show their base text plus the next group name when their menu pops
 * up. The button lists every pending group newest first, and clicking the entry at zero-based
 * position k runs Undo or Redo k+1 times. The button is rebuilt after each invocation and, when
 * the editor had a manager at Init, whenever that manager raises StateChanged.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections;

namespace Bentley.Axe
{
	public abstract class BaseUndoRedoCommand : INodeCommand, IExtension, IMenuItemInitializer, IToolBarButtonInitializer
	{
		public BaseUndoRedoCommand(bool undo)
		{
			m_undo = undo;
		}
		
		private bool m_undo;
		IEditor m_editor;
		
		// Menu item support
		ArrayList m_items		= new ArrayList();
		/// <summary>
		/// Original text of each menu item, so the group name is appended to the base text on each
		/// popup instead of piling up.
		/// </summary>
		Hashtable m_baseText	= new Hashtable();	
		ToolBarButton   m_button;		

		#region INodeCommand Members

		public void Init(IEditor editor, XmlElement configurationData)
		{
			m_editor = editor;
			if ( m_editor.UndoManager != null )
			{
				m_editor.UndoManager.StateChanged += new DocumentStateChanged(HandleUndoStateChanged);
			}
		}

		/// <summary>
		/// Ignores the selection; without a manager it does nothing.
		/// </summary>
		public System.Windows.Forms.Control Invoke(ISelection node)
		{
			if (m_editor.UndoManager == null)
			{
				return null;
			}
			if (m_undo)
				m_editor.UndoManager.Undo();
			else
			    m_editor.UndoManager.Redo();
			UpdateButton();
                
			return null;
		}
        
		#endregion
		#region IMenuItemInitializer Members

		public bool MenuItemInit( IEditor editor, ref MenuItem item)
		{
			item.Click += new EventHandler(HandleClick);
			Utility.AddRemoveParentMenuPopupHandler(item, new EventHandler(HandlePopup), false);
			m_items.Add(item);
			m_baseText[item] = item.Text;
            
			return false;
		}
		#endregion
		#region IToolBarButtonInitializer Members

		public bool ToolBarButtonInit(IEditor editor, ref ToolBarButton item)
		{
			m_button = item;
			m_button.Style = ToolBarButtonStyle.DropDownButton;
			UpdateButton();
			return false;
		}
		#endregion
        
		private void HandleClick(object sender, EventArgs e)
		{
			this.Invoke(null);
		}

		private void DisableItems()
		{
			foreach (MenuItem item in m_items)
			{
				item.Enabled = false;
				item.Text = (string)m_baseText[item];
			}
		}
        
		private void EnableItems(string text)
		{
			foreach (MenuItem item in m_items)
			{
				item.Enabled = true;
				item.Text = (string)m_baseText[item] + " " + text;
			}
		}

		private void HandlePopup(object sender, EventArgs e)
		{
			IUndoManager undoManager = m_editor.UndoManager;
			if (undoManager == null)
			{
				DisableItems();
				return;
			}

			string nextGroup = string.Empty;
			if (m_undo)
				nextGroup = undoManager.NextUndoGroup;
			else
				nextGroup = undoManager.NextRedoGroup;
			if (nextGroup != null)
			{
				EnableItems(nextGroup);
			}
			else
				DisableItems();
		}
        
		/// <summary>
		/// Rebuilds the drop-down from scratch each time, with the newest group name as the
		/// tooltip; a disabled button gets an empty tooltip and keeps its old menu.
		/// </summary>
		protected void UpdateButton()
		{
			if (m_button == null)
				return;
			IUndoManager undoManager = m_editor.UndoManager;
			if (undoManager == null)
				return;
			string[] groups;
			if (m_undo)
			{
				m_button.Enabled = undoManager.NextUndoGroup != null;
				groups = undoManager.UndoGroups(0);
			}
			else
			{
				m_button.Enabled = undoManager.NextRedoGroup != null;
				groups = undoManager.RedoGroups(0);
			}
			m_button.ToolTipText = string.Empty;
			if (m_button.Enabled)
			{
				if (m_button.DropDownMenu != null)
					m_button.DropDownMenu.MenuItems.Clear();

				if (groups.Length > 0)
				{
					if (m_button.DropDownMenu == null)
						m_button.DropDownMenu = new ContextMenu();

					bool firstGroup = false;
					foreach (string group in groups)
					{
						if (!firstGroup)
						{
							m_button.ToolTipText = group;
							firstGroup = true;
						}
						MenuItem item = m_editor.CreateMenuItem(group, m_button.DropDownMenu);
						item.Click += new EventHandler(HandleMenuItemClick);
						m_button.DropDownMenu.MenuItems.Add(item);
					}
				}
			}
		}
        
		private void HandleMenuItemClick(object sender, EventArgs e)
		{
			IUndoManager undoManager = m_editor.UndoManager;
			if (undoManager == null)
				return;
			MenuItem item = sender as MenuItem;
			// Entries follow UndoGroups or RedoGroups order, newest first, so the entry at Index 2
			// takes three steps to reach.
			for (int i = item.Index + 1, j = 0; j < i; j++)
			{
				if (m_undo)
					undoManager.Undo();
				else
					undoManager.Redo();
			}
			this.UpdateButton();
		}

		private void HandleUndoStateChanged(IUndoManager undoManager, XmlDocument document, bool modified)
		{
			this.UpdateButton();
		}
	}

	/// <summary>
	/// Summary description for UndoCommand.
	/// </summary>
	public class UndoCommand : BaseUndoRedoCommand
	{
		public UndoCommand() : base(true)
		{
		}
	}
	
	/// <summary>
	/// Summary description for RedoCommand.
	/// </summary>
	public class RedoCommand : BaseUndoRedoCommand
	{
		public RedoCommand() : base(false)
		{
		}
	}
}
