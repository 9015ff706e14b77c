using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Represents the example menu items to be displayed.
    /// </summary>
    public class SyntaxGuidanceMenuEventArgs : System.EventArgs
        {
        private System.Windows.Forms.ContextMenuStrip m_contextMenuStrip;
        private System.Windows.Forms.Control m_control;
        /// <summary>
        /// Constructs a SyntaxGuidanceMenuEventArgs object.
        /// </summary>
        /// <param name="contextMenuStrip">The context menu strip that is involved in the SyntaxGuidanceMenu.</param>
        /// <param name="control">The control that the SyntaxGuidanceMenu is involved in.</param>
        public SyntaxGuidanceMenuEventArgs(ContextMenuStrip contextMenuStrip, Control control)
            {
            // Both arguments are required, so handlers can use ContextMenu and Control without
            // checking for null.
            if(contextMenuStrip == null)
                throw new System.ArgumentNullException("contextMenuStrip");

            if(control == null)
                throw new System.ArgumentNullException("control");

            // The fields are set only here, so the pair stays fixed for the lifetime of the event
            // data.
            m_contextMenuStrip = contextMenuStrip;
            m_control = control;
            }

        /// <summary>
        /// Gets the context menu strip involved.
        /// </summary>
        public ContextMenuStrip ContextMenu
            {
            get
                {
                return m_contextMenuStrip;
                }
            }

        /// <summary>
        /// Gets the control involved.
        /// </summary>
        public Control Control
            {
            get
                {
                return m_control;
                }
            }
        }
    }
