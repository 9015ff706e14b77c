// Stand-in for the markup manager control of the markup library: the list of a file's markups with its tool strip and
// context menu, as the DgnNavigator (162) builds it. It holds the buttons and menu items it is given; without a markup
// engine it lists no markups.
using System.Windows.Forms;

namespace Bentley.Markup
    {
    public class MarkupManagerCoreControl : UserControl
        {
        private readonly IMarkupManagerController m_controller;
        private readonly ToolStrip m_toolStrip = new ToolStrip ();
        private readonly ListView m_list = new ListView ();
        private readonly ContextMenuStrip m_contextMenu = new ContextMenuStrip ();

        public MarkupManagerCoreControl (IMarkupManagerController controller)
            {
            m_controller = controller;
            m_list.Dock = DockStyle.Fill;
            m_list.View = View.Details;
            m_list.ContextMenuStrip = m_contextMenu;
            Controls.Add (m_list);
            Controls.Add (m_toolStrip);
            }

        public IMarkupManagerController Controller { get { return m_controller; } }

        public void AddButtonToToolStripAtIndex (ToolStripItem button, int index, bool addSeparatorBefore, bool addSeparatorAfter)
            {
            index = System.Math.Min (index, m_toolStrip.Items.Count);
            if (addSeparatorAfter)
                m_toolStrip.Items.Insert (index, new ToolStripSeparator ());
            m_toolStrip.Items.Insert (index, button);
            if (addSeparatorBefore)
                m_toolStrip.Items.Insert (index, new ToolStripSeparator ());
            }

        public void AddItemToContextMenuAtIndex (ToolStripItem item, int index)
            {
            m_contextMenu.Items.Insert (System.Math.Min (index, m_contextMenu.Items.Count), item);
            }

        /// <summary>The markups' file was saved under another name.</summary>
        public void ChangeMarkupsFile (string oldFileName, string newFileName)
            {
            foreach (ListViewItem item in m_list.Items)
                if (item.Name == oldFileName)
                    item.Name = newFileName;
            }
        }

    /// <summary>The tool strip button that deletes the selected markups through the controller.</summary>
    public class DeleteMarkupButton : ToolStripButton
        {
        private readonly IMarkupManagerController m_controller;

        public DeleteMarkupButton (IMarkupManagerController controller) : base ("Delete")
            {
            m_controller = controller;
            Name = "DeleteMarkup";
            }

        protected override void OnClick (System.EventArgs e)
            {
            base.OnClick (e);
            m_controller.DeleteSelectedMarkups ();
            }
        }

    /// <summary>The context menu item that deletes the selected markups through the controller.</summary>
    public class MarkupDeleteMenuItem : ToolStripMenuItem
        {
        private readonly IMarkupManagerController m_controller;

        public MarkupDeleteMenuItem (IMarkupManagerController controller) : base ("Delete")
            {
            m_controller = controller;
            Name = "DeleteMarkup";
            }

        protected override void OnClick (System.EventArgs e)
            {
            base.OnClick (e);
            m_controller.DeleteSelectedMarkups ();
            }
        }
    }
