using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Axe
{
    /// <summary>
    /// ExitCommand exits application.
    /// </summary>
    [BriefDescription("Exits application (after checking to see if current file needs to be saved).")]
    [ConfigurationTemplate("<Extension " +
        " menu='&amp;File.&amp;Exit'" +
        " popup=' '" +
        " navigator-menu=' '" +
        " navigator-popup=' '" +
        " view-menu=' '" +
        " view-popup=' '" +
        " command-name=' '" +
        " shortcut=' ' /> ")]
    public class ExitCommand : INodeCommand, IMenuItemInitializer
    {
        ArrayList m_items;
        IEditor m_editor;

        /// <summary>
        /// constructor
        /// </summary>
        public ExitCommand()
        {
        }

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
            m_items = new ArrayList();
        }

        /// <summary>
        /// handler for INodeCommand.Invoke method
        /// </summary>
        /// <param name="node">seelction on which to operate</param>
        /// <returns></returns>
        public virtual Control Invoke(ISelection node)
        {
            // Removing the focused document can be cancelled by a save prompt, which leaves it in
            // place.
            if (m_editor.DocumentWithFocus != null)
            {
                m_editor.Remove(m_editor.DocumentWithFocus);
            }

            // Checked again after the removal; the application closes only if no document has
            // focus any more, so a cancelled prompt keeps it open.
            if (m_editor.DocumentWithFocus == null)
            {
                // Closing the main form lets its own closing logic run; Application.Exit is used
                // only without a form.
                if (m_editor.Form != null)
                {
                    m_editor.Form.Close();
                }
                else
                {
                    Application.Exit();
                }
            }

            return null;
        }

        /// <summary>
        /// Hook onto the menu determined from the extension's configuration settings
        /// </summary>
        public virtual bool MenuItemInit(IEditor editor, ref MenuItem item)
        {
            item.Click += new EventHandler(HandleClick);

            return false;
        }

        /// <summary>
        /// handler for exit command menu item click
        /// </summary>
        protected virtual void HandleClick(object sender, EventArgs args)
        {
            Invoke(null);
        }
    }
}
