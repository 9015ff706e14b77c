using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Windowing;
using Bentley.Internal.MicroStation.Interop;
using Bentley.Internal.MicroStation.Elements;
using Bentley.Internal.MicroStation.Collections;
using Bentley.Internal.MicroStation.UI;


namespace Bentley.ClashDetection
{
    /// <summary>
    /// This class is a control UI abstraction of an element set.
    /// It permits users to specify criteria with which to populate an element set (by three techniques -- type, filter, and selection).
    /// </summary>
    internal sealed class ElementSetControl : System.Windows.Forms.Panel
    {
        private SetEnum m_Id = SetEnum.NotSet;
        CoordinateTextBox m_Clearance;
        CheckBox m_SelfCheck;
        SinkCriteriaListBox m_ListBox;
        ElementSetCreatorPanel m_Parent;

        /// <summary>
        /// Signalled when the "self-check" check box is clicked.
        /// Updates the "self-check" setting accordingly.
        /// </summary>
        void SelfCheckClickHandler(object sender, EventArgs e)
        {
            string onoff;

            // AutoCheck is off, so Checked still holds the state from before the click. A checked
            // box therefore sends OFF, and the displayed state changes only when the set is
            // reloaded.
            if (m_SelfCheck.Checked)
                onoff = "OFF";
            else
                onoff = "ON";

            Utility.SendSynchronizedKeyin(string.Format("CLASHDETECTION SET{0} SELFCHECK {1}", this.m_Id, onoff));
        }

        /// <summary>
        /// Signalled when the user edits the "clearance" value.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event</param>
        void ClearanceValidatedHandler(object sender, EventArgs e)
        {
            // The text is sent in quotes as typed, and the keyin handles the units and the value.
            Utility.SendSynchronizedKeyin(string.Format("CLASHDETECTION SET{0} CLEARANCE \"{1}\"", this.m_Id, m_Clearance.Text));
        }

        /// <summary>
        /// Updates the configuration and UI features of the panel to match (reflect) the status of the active job.
        /// This method should be called each time that the active configuration's status is changed.
        /// </summary>
        internal void NotifyActiveJobStatusChanged()
        {
            JobHandle handle = this.m_Parent.Dialog.GetActiveHandle();

            // Abort if undefined
            if (null == handle)
            {
                this.m_SelfCheck.Enabled = false;
                this.m_SelfCheck.Checked = false;
                this.m_Clearance.CoordinateValue = 0.0;
                this.m_Clearance.Enabled = false;
                this.m_ListBox.Enabled = false;
                this.m_ListBox.ClearSelected();
            }
            else
            {
                // A job that is not local is treated as queued, and its set cannot be edited from
                // this panel.
                bool isQueued = !handle.IsLocal();

                this.m_SelfCheck.Enabled = !isQueued;
                this.m_Clearance.Enabled = !isQueued;
                this.m_ListBox.Enabled = !isQueued;
            }
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="set">The set associated with the panel</param>
        /// <param name="parent">The parent creator panel</param>
        public ElementSetControl(SetEnum set, ElementSetCreatorPanel parent)
        {
            this.m_Id = set;
            this.m_Parent = parent;
            bool success = false;

            try
            {
                this.SuspendLayout();

                this.Dock = System.Windows.Forms.DockStyle.Fill;

                // The listbox for this panel
                {
                    var control = new SinkCriteriaListBox(this);
                    this.m_ListBox = control;

                    // The context menu routes cut, paste, delete and clear to this list box.
                    control.ContextMenuStrip = new CriteriaSinkContextMenuStrip(control);
                    control.Dock = System.Windows.Forms.DockStyle.Fill;
                    // The list box is added before the top-docked header. Fill docking then takes
                    // only the space left below the header.
                    this.Controls.Add(control);
                }

                // The header for this panel
                {
                    var layout = new TableLayoutPanel();
                    layout.SuspendLayout();
                    layout.Dock = System.Windows.Forms.DockStyle.Top;
                    layout.RowCount = 2;
                    layout.ColumnCount = 3;

                    layout.AutoSize = true;

                    {
                        var label = new Label();
                        label.AutoSize = true;
                        label.Text = Utility.GetLocalizedString("Label_SoftClearance");
                        label.Anchor = System.Windows.Forms.AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleLeft;

                        layout.Controls.Add(label, 0, 1);
                    }

                    // Add the textbox
                    {
                        CoordinateTextBox anCoordinateTextBox = new CoordinateTextBox("Text_Clearance");
                        this.m_Clearance = anCoordinateTextBox;

                        anCoordinateTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
                        this.m_Clearance.Validated += new System.EventHandler(this.ClearanceValidatedHandler);
                        layout.Controls.Add(this.m_Clearance, 1, 1);

                        layout.Controls.Add(new CoordinateLabel(parent.Dialog), 2, 1);
                    }

                    // Initialize checkbox
                    {
                        this.m_SelfCheck = new CheckBox();
                        this.m_SelfCheck.Text = Utility.GetLocalizedString("Label_SelfCheck");
                        this.m_SelfCheck.AutoSize = true;
                        this.m_SelfCheck.Anchor = System.Windows.Forms.AnchorStyles.Left;

                        // Turning AutoCheck off stops the box from toggling itself. Its state
                        // follows the keyin result instead of the click.
                        this.m_SelfCheck.AutoCheck = false;
                        this.m_SelfCheck.Click += new EventHandler(SelfCheckClickHandler);

                        layout.Controls.Add(this.m_SelfCheck, 0, 2);
                        // The self-check box spans all three columns of the second header row.
                        layout.SetColumnSpan(this.m_SelfCheck, 3);
                    }

                    layout.ResumeLayout();
                    this.Controls.Add(layout);
                }

                this.ResumeLayout();
                success = true;
            }
            finally
            {
                // If construction fails, the partly built panel is disposed before the exception
                // propagates.
                if (!success)
                    this.Dispose(true);
            }
        }

        /// <summary>
        /// Gets the control's panel.
        /// </summary>
        /// <returns>The control's panel</returns>
        public ElementSetCreatorPanel CreatorPanel
        {
            get { return this.m_Parent; }
        }

        /// <summary>
        /// Gets the set id associated with the control panel.
        /// </summary>
        /// <returns>The Set Id</returns>
        public SetEnum Id
        {
            get { return this.m_Id; }
        }

        /// <summary>
        /// Updates the icons in the listbox to match the associated cache.
        /// </summary>
        public void UpdateIcons()
        {
            // Rebuilds the list from its own criteria so that every item picks up the current icon
            // in the cache.
            this.m_ListBox.LoadFrom(this.m_ListBox.GetCriteria(), this.m_Parent.Dialog.CriteriaCache);
        }
    }
}
