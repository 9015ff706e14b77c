/*
 * Provides toolbar Back and Forward commands that move through the editor's navigation history.
 * The abstract base class, steered by m_back, calls Back or Forward on Invoke. It also keeps a
 * drop-down toolbar button in step with the history. UpdateButton enables the button from
 * CanMoveBack or CanMoveForward and rebuilds a menu listing the entries in that direction. It runs
 * after each Invoke and after the editor's add, select and remove events. Picking a menu entry
 * passes that entry's position to the history. Init must run before Invoke, because the history is
 * captured there.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Xml;

namespace Bentley.Axe
{
	/// <summary>
	/// BackForwardCommand is an abstract class that can be sub-classed for Back and Forward behaviors
	/// </summary>
	public abstract class BackForwardCommand : INodeCommand, IToolBarButtonInitializer
	{
        /// <summary>
        /// True for the Back command and false for Forward; this one flag chooses the direction in
        /// every method.
        /// </summary>
        protected bool m_back;

        protected IEditor m_editor;

        protected INavigationHistory m_history;

        /// <summary>
        /// Null until ToolBarButtonInit runs; until then UpdateButton does nothing.
        /// </summary>
        protected ToolBarButton m_button;

		#region Instance methods

        public BackForwardCommand(bool back)
        {
            this.m_back = back;
        }

        public Control Invoke(ISelection node)
        {
            if (m_back)
            {
                m_history.Back();
            }
            else
            {
                m_history.Forward();
            }

            // Refreshes the enabled state and menu right after moving.
            UpdateButton();
            return null;
        }

        public void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
            m_editor.AfterAdd += new AfterAddHandler(HandleEditorAfterAdd);
            m_editor.AfterSelect += new AfterSelectHandler(HandleEditorAfterSelect);
            m_editor.AfterRemove += new AfterRemoveHandler(HandleEditorAfterRemove);

            // The history object is captured once, so later calls use this same instance.
            m_history = m_editor.NavigationHistory;
        }

        public bool ToolBarButtonInit(IEditor editor, ref ToolBarButton item)
        {
            m_button = item;
            m_button.Style = ToolBarButtonStyle.DropDownButton;
            return false;
        }

        protected void UpdateButton()
        {
            if (this.m_button == null)
            {
                return;
            }

            System.Collections.IList list;

            if (m_back)
            {
                m_button.Enabled = m_history.CanMoveBack;
                list = m_history.BackEntries;
            }
            else
            {
                m_button.Enabled = m_history.CanMoveForward;
                list = m_history.ForwardEntries;
            }

            // The tooltip stays empty when the button is disabled or has no entries to list.
            m_button.ToolTipText = string.Empty;

            // When disabled or empty, any existing drop-down menu keeps its old items.
            if (m_button.Enabled && (list.Count > 0))
            {
                m_button.Style = ToolBarButtonStyle.DropDownButton;

                // An existing menu is cleared and reused, not replaced.
                if (m_button.DropDownMenu != null)
                {
                    m_button.DropDownMenu.MenuItems.Clear();
                }
                else
                {
                    m_button.DropDownMenu = new ContextMenu();
                }

                // Despite its name, this flag records that the tooltip has been set, so only the
                // first entry in the list supplies it.
                bool first = false;

                foreach (NavigationHistoryEntry entry in list)
                {
                    if (!first)
                    {
                        m_button.ToolTipText = entry.Description;
                        first = true;
                    }

                    // Items are added in list order, so each item's Index matches its entry's
                    // position in the list.
                    MenuItem item = m_editor.CreateMenuItem(entry.Description, m_button.DropDownMenu);

                    item.Click += new EventHandler(HandleMenuItemClick);
                    m_button.DropDownMenu.MenuItems.Add(item);
                }
            }
        }
        #endregion

        private void HandleEditorAfterAdd(IEditor sender, XmlDocument newDocument)
        {
            UpdateButton();
        }

        private void HandleEditorAfterSelect(IEditor sender, ISelection newSelection)
        {
            UpdateButton();
        }

        private void HandleEditorAfterRemove(IEditor sender, XmlDocument oldDocument)
        {
            UpdateButton();
        }

        private void HandleMenuItemClick(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (m_back)
            {
                // Index is zero-based, so the third menu item (Index 2) passes 3 to the history.
                m_history.Back(item.Index + 1);
            }
            else
            {
                m_history.Forward(item.Index + 1);
            }
        }
	}

    /* back command */

    public class BackCommand : BackForwardCommand
    {
        /// <summary>
        /// Fixes the direction to back.
        /// </summary>
        public BackCommand()
            : base(true)
        {
        }
    }

    /* forward command */

    public class ForwardCommand : BackForwardCommand, IToolBarButtonInitializer
    {
        /// <summary>
        /// Fixes the direction to forward.
        /// </summary>
        public ForwardCommand()
            : base(false)
        {
        }
    }
}
