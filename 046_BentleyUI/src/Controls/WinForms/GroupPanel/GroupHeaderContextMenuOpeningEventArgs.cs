/*
 * Gathers the context menu items offered while a group header's menu is opening, sorting each one
 * into one of three lists by who supplied it: a GroupPanelContainer, a GroupPanel, or any other or
 * null sender. Each instance starts with three empty lists, and a flag records whether any item
 * has arrived. The lists and the flag can only be read from inside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.GroupPanel
	{
	public class GroupHeaderContextMenuOpeningEventArgs : EventArgs
		{
		#region Private Fields

		private GroupPanel		m_affectedGroupPanel;
		private List<ToolStripItem> m_fromContainerMenuItems;
		private List<ToolStripItem> m_fromGroupMenuItems;
		private List<ToolStripItem> m_fromOtherMenuItems;
		/// <summary>
		/// Starts false and turns true on the first append. Nothing here sets it back.
		/// </summary>
		private bool			m_haveMenuItemsBeenAdded;

		#endregion

		#region Public Properties

		public GroupPanel AffectedGroupPanel
			{
			get { return m_affectedGroupPanel; }
			}
		
		internal List<ToolStripItem> FromContainerMenuItems
			{
			get { return m_fromContainerMenuItems;}			
			}

		internal List<ToolStripItem> FromGroupMenuItems
			{
			get { return m_fromGroupMenuItems;}
			}
		
		internal List<ToolStripItem> FromOtherMenuItems
			{
			get { return m_fromOtherMenuItems;}
			}

		internal bool HaveMenuItemsBeenAdded
			{
			get { return m_haveMenuItemsBeenAdded;}
			}
		#endregion

		public GroupHeaderContextMenuOpeningEventArgs(GroupPanel affectedGroupPanel)
			{
			m_affectedGroupPanel = affectedGroupPanel;
			m_fromContainerMenuItems = new List<ToolStripItem>();
			m_fromGroupMenuItems = new List<ToolStripItem>();
			m_fromOtherMenuItems = new List<ToolStripItem>();
			m_haveMenuItemsBeenAdded = false;
			}

		public void AppendMenuItem(ToolStripMenuItem menuItem)
			{
			// Passing a null sender sends the item to the other-sources list.
			AppendMenuItem(null, menuItem);
			}

		public void AppendMenuItem(object sender, ToolStripMenuItem menuItem)
			{
			// The container test runs before the GroupPanel test. A null sender, or one of any
			// other type, falls through to the other-sources list. The flag is set whichever list
			// receives the item.
			if(null != sender && sender is GroupPanelContainer)
				m_fromContainerMenuItems.Add(menuItem);
			else if(null != sender && sender is GroupPanel)
				m_fromGroupMenuItems.Add(menuItem);
			else
				m_fromOtherMenuItems.Add(menuItem);

			m_haveMenuItemsBeenAdded = true;
			}	
		}


	}
