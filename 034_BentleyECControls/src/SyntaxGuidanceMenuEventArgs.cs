namespace Bentley.EC.Controls
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Class used to communicate a context menu to the host application for the like operator (SyntaxGuidance).
    /// </summary>
    public class SyntaxGuidanceMenuEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are set only in the constructor and never null, since it rejects null for
        /// either argument.
        /// </summary>
        private ContextMenuStrip m_contextMenuStrip;
        private Control m_control;

        /// <summary>
        /// Initializes a new instance of the SyntaxGuidanceMenuEventArgs class.
        /// </summary>
        /// <param name="contextMenuStrip">A ContextMenuStrip object to give to the host application.</param>
        /// <param name="control">The control the context menu will be associated with.</param>
        public SyntaxGuidanceMenuEventArgs(ContextMenuStrip contextMenuStrip, Control control)
        {
            // Null is rejected up front so the host never receives args whose menu or owning
            // control is missing.
            if (null == contextMenuStrip)
            {
                throw new ArgumentNullException("contextMenuStrip");
            }

            if (null == control)
            {
                throw new ArgumentNullException("control");
            }

            m_contextMenuStrip = contextMenuStrip;
            m_control = control;
        }

        /// <summary>
        /// Gets the context menu that is intended to be displayed by the host application.
        /// </summary>
        public ContextMenuStrip ContextMenu
        {
            // The host gets the same instance passed in, so changes it makes to the menu affect
            // that strip.
            get 
            {
                return m_contextMenuStrip;
            }
        }

        /// <summary>
        /// Gets the Control that the context menu belongs to.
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
