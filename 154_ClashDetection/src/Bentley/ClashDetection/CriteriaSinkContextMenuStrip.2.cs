using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace Bentley.ClashDetection
{
    /// <summary>
    /// Defines a type of context menu presented when right clicking over a CriteriaSinkListBox.
    /// </summary>
    internal class CriteriaSinkContextMenuStrip : CriteriaSourceContextMenuStrip
    {
        protected System.Windows.Forms.ToolStripMenuItem m_delete;
        protected System.Windows.Forms.ToolStripMenuItem m_clear;
        protected System.Windows.Forms.ToolStripMenuItem m_cut, m_paste;

        /// <summary>
        /// Signalled when the context menu is about to open.
        /// Used to lazy sample the current state of the owning listbox, so that menu options may be enabled/disabled.
        /// </summary>
        /// <param name="e">The eventargs</param>
        protected override void OnOpening(CancelEventArgs e)
        {
            // The menu items are enabled from the list box state at the moment the menu opens, not
            // when it was built.
            base.OnOpening(e);

            // Adjust the appearance of the menu items as desired.
            var sklb = (SinkCriteriaListBox)this.m_target;
            this.m_delete.Enabled = sklb.CanDelete();
            this.m_cut.Enabled = sklb.CanCut();
            this.m_paste.Enabled = sklb.CanPaste();
            this.m_clear.Enabled = sklb.CanClear();
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="target">The parent listbox</param>
        public CriteriaSinkContextMenuStrip(SinkCriteriaListBox target)
             : base(target)
        {
            bool success = false;
			
			try
			{
                #region Create new menu items
				// Each item calls the list box's own handler, and those handlers re-check their
				// Can* condition before acting.
				this.m_delete = Utility.CreateToolStripMenuItem("MenuStrip_Criteria_Delete", "Delete", new System.EventHandler(target.Delete));
                this.m_cut = Utility.CreateToolStripMenuItem("MenuStrip_Criteria_Cut", "ClipboardCut", new System.EventHandler(target.Cut));
                this.m_paste = Utility.CreateToolStripMenuItem("MenuStrip_Criteria_Paste", "ClipboardPaste", new System.EventHandler(target.Paste));

                {
                    this.m_clear = new ToolStripMenuItem(Utility.GetLocalizedString("MenuStrip_Criteria_RemoveAll"));
                    this.m_clear.Click += new System.EventHandler(target.Clear);
                }
				#endregion

				// The base menu's items are replaced. Only its copy and select-all items are
				// reused, in the new order built below.
				this.SuspendLayout();

                // Remove all existing items
                this.Items.Clear();

                // Add new items here
                this.Items.Add(this.m_cut);
                this.Items.Add(this.m_copy);
                this.Items.Add(this.m_paste);
                this.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                this.Items.Add(this.m_selectAll);
                this.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                this.Items.Add(this.m_delete);
                this.Items.Add(this.m_clear);

				this.ResumeLayout();
				success = true;
			}
			finally
			{
				// If building the menu fails, the half-built strip is disposed before the
				// exception propagates.
				if (!success)
					this.Dispose(true);
			}
        }
    }
}
