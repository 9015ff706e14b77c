/*
 * Keeps a Windows Forms menu item in step with an AUICommandItem by copying its enabled state,
 * label, visibility, checked state and image onto the item at construction, on every Updated
 * event, and when the command is replaced.
 */
using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        AbstractUI.AUICommandItem m_commandItem;
        /// <summary>
        /// Kept so the same delegate instance can be unsubscribed when the command changes.
        /// </summary>
        AbstractUI.AUICommandItem.UpdatedEventHandler m_handler;

        public ToolStripMenuItemEx(AbstractUI.AUICommandItem commandItem)
        {
            // Rejected up front because Update reads the command immediately.
            if (commandItem == null)
            {
                throw new NullReferenceException();
            }
            m_commandItem = commandItem;

            m_handler = new AbstractUI.AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;
            Update();
        }

        public AbstractUI.AUICommandItem CommandItem
        {
            get
            {
                return m_commandItem;
            }
            set
            {
                // Assigning the current command again does nothing, so the handler is never
                // subscribed twice.
                if (m_commandItem != value)
                {
                    // The Updated handler moves to the new command.
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }
            }
        }

        public void Update()
        {
            this.Enabled = m_commandItem.Enabled;
            this.Text = m_commandItem.Label;
            this.Visible = m_commandItem.Visible;
            this.Checked = m_commandItem.Checked;
            Bentley.EC.Controls.ECToolBarHelper.SetToolStripItemImage(this, m_commandItem, true);
        }

        /// <summary>
        /// The argument is ignored; state is reread from the stored command.
        /// </summary>
        public void OnUpdated(Bentley.EC.AbstractUI.AUICommandItem item)
        {
            Update();
        }
    }
}
