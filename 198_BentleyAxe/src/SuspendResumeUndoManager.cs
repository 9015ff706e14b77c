/*
 * Adds a checkable menu command to both the navigator and view main menus that turns undo tracking
 * on or off for the document with focus. Init stores the editor and creates the two items only
 * when the expanded "menu" attribute is non-empty. Both items share one click handler and one
 * popup handler. The popup handler syncs their checked and enabled state with the undo manager
 * before the menu opens, and the click handler flips the clicked item and enables or disables undo
 * to match.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Axe
{
    /// <summary>
    /// Sample extension that provides a command to suspend and resume management
    /// of undo/redo information.
    /// </summary>
    /// <remarks>
    /// <Config menu=""/>
    /// </remarks>
    public class SuspendResumeUndoManager : IExtension
    {
        private IEditor m_editor;
        private MenuItem m_navItem;
        private MenuItem m_viewItem;

        /// <inheritdoc/>
        public void Init(IEditor editor, XmlElement configData)
        {
            m_editor = editor;

            string menu = editor.GetExpandedString(configData.GetAttribute("menu"));
            // An empty expanded attribute creates no menu items and leaves both item fields null.
            if (menu.Length == 0)
                return;

            m_navItem = Utility.AddMenuItem(
                new EventHandler(HandleClick),
                menu,
                editor.NavigatorMainMenu,
                new Utility.NewMenuItem(editor.CreateMenuItem));
            Utility.AddRemoveParentMenuPopupHandler(m_navItem, 
                new EventHandler(HandlePopup),
                false);

            m_viewItem = Utility.AddMenuItem(
                new EventHandler(HandleClick),
                menu,
                editor.ViewMainMenu, new Utility.NewMenuItem(editor.CreateMenuItem));
            Utility.AddRemoveParentMenuPopupHandler(m_viewItem,
                new EventHandler(HandlePopup), false);
        }

        private void HandleClick(object sender, EventArgs args)
        {
            MenuItem menuItem = sender as MenuItem;

            IUndoManager undoManager = m_editor.UndoManager;

            if (undoManager == null || menuItem == null)
                return;

            // The check is flipped first, so the new state decides the action: checked enables
            // undo. Only the clicked item flips; HandlePopup resyncs the other one on the next
            // popup.
            menuItem.Checked = !menuItem.Checked;

            if (menuItem.Checked)
                undoManager.EnableUndo(m_editor.DocumentWithFocus);
            else
                undoManager.DisableUndo(m_editor.DocumentWithFocus);
        }

        private void HandlePopup(object sender, EventArgs e)
        {
            IUndoManager undoManager = m_editor.UndoManager;
            
            if (null == undoManager)
                return;

            // With no focused document, both items show unchecked and disabled, so the command
            // can't be used.
            if (null == m_editor.DocumentWithFocus)
            {
                m_navItem.Checked = false;
                m_viewItem.Checked = false;

                m_navItem.Enabled = false;
                m_viewItem.Enabled = false;

                return;
            }

            m_navItem.Checked = undoManager.Managed(m_editor.DocumentWithFocus);
            m_viewItem.Checked = m_navItem.Checked;

            m_navItem.Enabled = true;
            m_viewItem.Enabled = true;
        }
    }
}
