/*
 * Shows one element set, picked by a SetEnum id, as a criteria list box above a soft-clearance
 * field and a self-check box. User edits are not applied to the set directly. Each change is sent
 * as a CLASHDETECTION SET<id> key-in through Utility.SendSynchronizedKeyin. The controls are
 * refreshed when the creator panel calls UpdateIcons or NotifyActiveJobStatusChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.MicroStation.WinForms;
using Bentley.Windowing;

namespace Bentley.ClashDetection
    {
    internal sealed partial class ElementSetControl : Panel
        {
        private SetEnum m_Id;
        private CoordinateTextBox m_Clearance;
        private CheckBox m_SelfCheck;
        private SinkCriteriaListBox m_ListBox;
        private ElementSetCreatorPanel m_Parent;

        /// <summary>
        /// AutoCheck is off, so a click does not toggle the box; instead the handler sends the
        /// opposite of the current state. For set A, a checked box sends "CLASHDETECTION SETA
        /// SELFCHECK OFF" and an unchecked box sends "...SELFCHECK ON".
        /// </summary>
        private void SelfCheckClickHandler(object sender, EventArgs e)
            {
            string value;
            if (m_SelfCheck.Checked)
                {
                value = "OFF";
                }
            else 
                {
                value = "ON";
                }            
            Utility.SendSynchronizedKeyin(String.Format("CLASHDETECTION SET{0} SELFCHECK {1}", m_Id, value));
            }
            
        /// <summary>
        /// Runs only after the clearance box passes validation and sends its text in quotes, for
        /// example SETB CLEARANCE "0.5".
        /// </summary>
        private void ClearanceValidatedHandler(object sender, EventArgs e)
            {
            Utility.SendSynchronizedKeyin(String.Format("CLASHDETECTION SET{0} CLEARANCE \"{1}\"", m_Id, m_Clearance.Text));
            }

        /// <summary>
        /// The three controls are enabled only when the active handle's IsLocal() returns true,
        /// since local holds its negation. With no active handle they are disabled and reset: self
        /// check unchecked, clearance 0 and the list selection cleared. The list items themselves
        /// stay.
        /// </summary>
        internal void NotifyActiveJobStatusChanged()
            {
            JobHandle handle = m_Parent.Dialog.GetActiveHandle();
            if (null != handle)
                {
                bool local = !handle.IsLocal();
                m_SelfCheck.Enabled = !local;
                m_Clearance.Enabled = !local;
                m_ListBox.Enabled = !local;
                }
            else
                {
                m_SelfCheck.Enabled = false;
                m_SelfCheck.Checked = false;
                m_Clearance.CoordinateValue = 0;
                m_Clearance.Enabled = false;
                m_ListBox.Enabled = false;
                m_ListBox.ClearSelected();
                }
            }

        public ElementSetControl(SetEnum id, ElementSetCreatorPanel creatorPanel)
            {
            m_Id = id;
            m_Parent = creatorPanel;
            bool ok = false;
            try 
                {
                // The list is added first with Dock Fill and the top table after it. The table is
                // therefore docked first along the top, and the list takes the remaining space.
                SuspendLayout();
                Dock = DockStyle.Fill;
                m_ListBox = new SinkCriteriaListBox(this);
                m_ListBox.ContextMenuStrip = new CriteriaSinkContextMenuStrip(m_ListBox);
                m_ListBox.Dock = DockStyle.Fill;
                Controls.Add(m_ListBox);                               
                TableLayoutPanel bottom = new TableLayoutPanel();
                bottom.SuspendLayout();
                bottom.Dock = DockStyle.Top;
                bottom.RowCount = 2;
                bottom.ColumnCount = 3;
                bottom.AutoSize = true;
                Label clearanceLabel = new Label();
                clearanceLabel.AutoSize = true;
                clearanceLabel.Text = Utility.GetLocalizedString("Label_SoftClearance");
                clearanceLabel.Anchor = AnchorStyles.Left;
                clearanceLabel.TextAlign = ContentAlignment.MiddleLeft;
                // The clearance label, the coordinate box and a coordinate label tied to the
                // dialog share one row in columns 0 to 2. The self-check box goes below them and
                // spans all three columns.
                bottom.Controls.Add(clearanceLabel, 0, 1);
                m_Clearance = new CoordinateTextBox("Text_Clearance");
                m_Clearance.Anchor = AnchorStyles.Left;
                m_Clearance.Validated += new EventHandler(ClearanceValidatedHandler);
                bottom.Controls.Add(m_Clearance, 1, 1);
                bottom.Controls.Add(new CoordinateLabel(creatorPanel.Dialog), 2, 1);
                m_SelfCheck = new CheckBox();
                m_SelfCheck.Text = Utility.GetLocalizedString("Label_SelfCheck");
                m_SelfCheck.AutoSize = true;
                m_SelfCheck.Anchor = AnchorStyles.Left;
                m_SelfCheck.AutoCheck = false;
                m_SelfCheck.Click += new EventHandler(SelfCheckClickHandler);
                bottom.Controls.Add(m_SelfCheck, 0, 2);
                bottom.SetColumnSpan(m_SelfCheck, 3);
                bottom.ResumeLayout();
                Controls.Add(bottom);
                ResumeLayout();
                ok = true;
                }
            finally
                {
                // Disposes the partly built panel if any step above throws.
                if (!ok) Dispose(true);
                }
            }

        public ElementSetCreatorPanel CreatorPanel
            {
            get
                {
                return m_Parent;
                }
            }

        public SetEnum Id
            {
            get
                {
                return m_Id;
                }
            }
            
        /// <summary>
        /// Rebuilds the list from its own current criteria through the dialog's CriteriaCache, so
        /// each item is fetched from the cache again.
        /// </summary>
        public void UpdateIcons()
            {
            m_ListBox.LoadFrom(m_ListBox.GetCriteria(), m_Parent.Dialog.CriteriaCache);
            }
        }
    }
