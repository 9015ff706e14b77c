using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Axe
{
	/// <summary>
	/// Separator command inserts menu separator items in menus.
	/// </summary>
    /// <example> 
    /// Used to create separator item in the menu bar. <code>
    /// <![CDATA[
    /// <Extension  menu='&MyMenu.arbitrary-itemname' view-menu='&MyPopup.arbitrary-itemname' /> 
    /// ]]>
    /// </code> 
    /// </example>
    [ConfigurationTemplate("<Extension  menu='&amp;MyMenu.arbitrary-itemname' view-menu='&amp;MyPopup.arbitrary-itemname' /> ")]
    [BriefDescription("Used to create menu item separators in menus.")]
    public class SeparatorCommand : INodeCommand, IMenuItemInitializer
	{
		private bool m_alwaysVis;
		private bool m_smart;
        private bool m_reregistered;
		private Hashtable m_items = new Hashtable();

        //
        // Constructors
        //

        /// <summary>
        /// Create a new instance of <see cref="SeparatorCommand"/>
        /// </summary>
        public SeparatorCommand()
        {
        }

		/// <summary>
		/// Get the command configuration data for this menu item.
		/// </summary>
		/// <param name="editor">Shell in which to carry out the process.</param>
		/// <param name="configurationData">Configuration data for this command.</param>
		public virtual void Init(IEditor editor, XmlElement configurationData)
		{
			m_alwaysVis = Utility.GetBoolAttribute(configurationData, "always-visible", false);
            m_smart = Utility.GetBoolAttribute(configurationData, "smart", false);
		}

		/// <summary>
		/// There is no command action for separators.
		/// </summary>
		/// <param name="selection">Current selected tree node.</param>
		/// <returns>Null, since the node is not changed.</returns>
		public virtual Control Invoke(ISelection selection)
		{
			return null;
		}

        /// <summary>
        /// Set up the menu item for this command.
        /// </summary>
        /// <param name="editor">Shell in which to carry out the process.</param>
        /// <param name="item">The MenuItem that was created.</param>
		public virtual bool MenuItemInit(IEditor editor, ref MenuItem item)
		{
			item.Text = "-";
            if (m_smart &&
                Utility.AddRemoveParentMenuPopupHandler(item, new EventHandler(HandleParentPopup), false))
            {
                // One separator is tracked per parent menu; a second smart separator in the same
                // menu replaces the first entry.
                m_items[item.Parent] = item;
            }
			return !m_alwaysVis;
		}

		private void HandleParentPopup(object sender, EventArgs e)
		{
			Menu menu = sender as Menu;
			if (menu == null)
			{
				return;
			}
			// The popup sender is the parent menu, which is the key used when the separator was
			// registered.
			MenuItem item = (MenuItem)m_items[sender];
			if (item == null)
			{
				return;
			}

            // Set up handlers for Popup so we will be called after all the
            // visibility evaluations are complete for this popup
            if (!m_reregistered)
            {
                m_reregistered = true;
                Utility.AddRemoveParentMenuPopupHandler(item, new EventHandler(HandleParentPopup), true);
                Utility.AddRemoveParentMenuPopupHandler(item, new EventHandler(HandleParentPopup), false);
            }

			// Leave alone if it isn't forced visible and isn't currently visible
			if (!m_alwaysVis && !item.Visible)
			{
				return;
			}

			bool firstVis = false;
			for (int i = 0; i < item.Index; i++)
			{
				if (menu.MenuItems[i].Visible)
				{
					firstVis = true;
                    break;
				}
			}
			// Find a visible item after us.
			bool lastVis = false;
			for (int i = item.Index + 1; i < menu.MenuItems.Count; i++)
			{
				if (menu.MenuItems[i].Visible)
				{
					lastVis = true;
					break;
				}
			}
			// Shown only when there are visible items on both sides, so it never leads or trails a
			// menu.
			item.Visible = firstVis && lastVis;
		}
	}
}
