/*
 * Context menu for a criteria list box that receives criteria. It adds cut, paste, delete and
 * remove-all items around the inherited copy and select-all items, and wires each one to the
 * target list box's handlers. Each time the menu opens, items are enabled or disabled from the
 * target's Can checks.
 */
using System;
using System.Windows.Forms;

namespace Bentley.ClashDetection
    {
    internal class CriteriaSinkContextMenuStrip : CriteriaSourceContextMenuStrip
        {
        protected ToolStripMenuItem m_delete;

        protected ToolStripMenuItem m_clear;

        protected ToolStripMenuItem m_cut;

        protected ToolStripMenuItem m_paste;
        
        /// <summary>
        /// Runs on every opening, so paste reflects the clipboard contents at that moment and the
        /// other items reflect the current selection and item count.
        /// </summary>
        protected override void OnOpening(System.ComponentModel.CancelEventArgs e) 
            {
            base.OnOpening(e);
            SinkCriteriaListBox target = (SinkCriteriaListBox) m_target;
            m_delete.Enabled = target.CanDelete();
            m_cut.Enabled = target.CanCut();
            m_paste.Enabled = target.CanPaste();
            m_clear.Enabled = target.CanClear();
            }

        public CriteriaSinkContextMenuStrip(SinkCriteriaListBox target) : base(target)
            {
            bool ok = false;
            try 
                {
                m_delete = Utility.CreateToolStripMenuItem("MenuStrip_Criteria_Delete", "Delete", new EventHandler(target.Delete));
                m_cut = Utility.CreateToolStripMenuItem("MenuStrip_Criteria_Cut", "ClipboardCut", new EventHandler(target.Cut));
                m_paste = Utility.CreateToolStripMenuItem("MenuStrip_Criteria_Paste", "ClipboardPaste", new EventHandler(target.Paste));
                m_clear = new ToolStripMenuItem(Utility.GetLocalizedString("MenuStrip_Criteria_RemoveAll"));
                m_clear.Click += new EventHandler(target.Clear);

                SuspendLayout();
                // Drops any items already present and rebuilds the order as cut, copy, paste, then
                // select all, then delete and remove all, split into three groups by separators.
                Items.Clear();
                Items.Add(m_cut);
                Items.Add(m_copy);
                Items.Add(m_paste);
                Items.Add(new ToolStripSeparator());
                Items.Add(m_selectAll);
                Items.Add(new ToolStripSeparator());
                Items.Add(m_delete);
                Items.Add(m_clear);
                ResumeLayout();
                ok = true;
                }
            finally
                {
                // Disposes the menu if building it threw.
                if (!ok) Dispose(true);
                }
            }
        }
    }
