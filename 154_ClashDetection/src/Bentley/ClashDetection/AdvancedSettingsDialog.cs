/*
 * Builds an advanced-settings form for the interference manager. A two-column table holds the
 * tolerance, suppress-touching, element-clearance, clearance-property and discovery-limit
 * controls, and an OK/Cancel strip sits below it. The constructor attaches Validating handlers to
 * the text boxes and a Click handler to the element-clearance check box, which turns the
 * clearance-property label and box on or off. The clearance-property handler refuses blank text,
 * so focus stays in that box until a name is typed. NotifyActiveJobPropertyChanged is how the
 * owning dialog pushes job property changes into the tolerance label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Bentley.MicroStation.WinForms;
using Bentley.Windowing;

namespace Bentley.ClashDetection
    {
    internal sealed partial class AdvancedSettingsDialog : Adapter
        {
        private InterferenceManagerDialog m_parentDialog;

        // Interference Properties
        private CheckBox m_suppressTouching;
        private ToleranceTextBox m_toleranceTextBox;
        private ToleranceLabel m_toleranceLabel;
        private TextBox m_discoveryLimit;

        private Label m_clearancePropertyLabel;
        private ValidatedTextBox m_clearanceProperty;
        private CheckBox m_useElementClearance;

        /// <summary>
        /// Runs after each click and sets the clearance-property label and box enabled to match the
        /// check box's new checked state.
        /// </summary>
        private void UseElementClearanceClickHandler(object sender, EventArgs e)
            {
            m_clearancePropertyLabel.Enabled = m_useElementClearance.Checked;
            m_clearanceProperty.Enabled = m_useElementClearance.Checked;
            }

        /// <summary>
        /// Does nothing when an earlier handler has already cancelled. Null, empty or all-blank
        /// text cancels validation, so focus cannot leave the box, and shows the localized
        /// invalid-clearance-property error. For example, "   " trims to "" and is refused.
        /// </summary>
        private void ClearancePropertyValidatingHandler(object sender, CancelEventArgs e)
            {
            if (e.Cancel) return;
            string text = m_clearanceProperty.Text;
            if ((null == text) || String.Empty.Equals(text.Trim()))
                {
                e.Cancel = true;
                Utility.ShowErrorMessage("Message_InvalidClearanceProperty", "Message_InvalidClearanceProperty", false);
                return;
                }            
            }

        internal AdvancedSettingsDialog(InterferenceManagerDialog owner)
            {
            m_parentDialog = owner;
            // Set to true only after the whole form is built. The finally block uses it to dispose
            // a half-built form if any step throws.
            bool ok = false;
            try
                {
                TableLayoutPanel panel = new TableLayoutPanel();
                panel.SuspendLayout();
                panel.Dock = DockStyle.Fill;
                // Controls added without a cell position fill the table left to right, two per
                // row. The rows are: the tolerance label and box, then the spanned
                // suppress-touching, separator and element-clearance rows, then the
                // clearance-property pair and the discovery-limit pair.
                panel.ColumnCount = 2;
                panel.RowCount = 8;
                panel.AutoSize = true;

                // tolerance
                panel.Controls.Add(Module1.createLabel("Label_Tolerance"));
                m_toleranceTextBox = new ToleranceTextBox("Text_Tolerance");
                m_toleranceTextBox.Anchor = AnchorStyles.Left;
                m_toleranceTextBox.Validating += new CancelEventHandler(ToleranceValidatingHandler);
                // The tolerance label takes the owner dialog and sits beside the tolerance box in
                // a non-wrapping flow panel, so both share one table cell.
                m_toleranceLabel = new ToleranceLabel(owner);
                FlowLayoutPanel p1 = new FlowLayoutPanel();
                p1.SuspendLayout();
                p1.WrapContents = false;
                p1.FlowDirection = FlowDirection.LeftToRight;
                p1.Controls.Add(m_toleranceTextBox);
                p1.Controls.Add(m_toleranceLabel);
                p1.AutoSize = true;
                p1.ResumeLayout();
                panel.Controls.Add(p1);

                m_suppressTouching = new CheckBox();
                m_suppressTouching.Text = Utility.GetLocalizedString("Label_SuppressTouching");
                m_suppressTouching.AutoSize = true;
                m_suppressTouching.Anchor = AnchorStyles.Left;
                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(m_suppressTouching, Utility.GetLocalizedString("ToolTip_SuppressTouching"));
                // warnings
                panel.Controls.Add(m_suppressTouching);
                // Spanning both columns keeps the check box alone on its row, so the next label
                // and control pair starts again in column 0.
                panel.SetColumnSpan(m_suppressTouching, 2);
                Control separator = Module1.createSeparator();
                panel.Controls.Add(separator);
                panel.SetColumnSpan(separator, 2);

                m_useElementClearance = new CheckBox();
                m_useElementClearance.AutoSize = true;
                m_useElementClearance.Text = Utility.GetLocalizedString("Label_UseElementClearance");
                m_useElementClearance.Click += new EventHandler(UseElementClearanceClickHandler);
                panel.Controls.Add(m_useElementClearance);
                panel.SetColumnSpan(m_useElementClearance, 2);

                m_clearancePropertyLabel = Module1.createLabel("Label_ClearanceProperty");
                m_clearanceProperty = new ValidatedTextBox();
                m_clearanceProperty.Anchor = AnchorStyles.Left;
                m_clearanceProperty.Validating += new CancelEventHandler(ClearancePropertyValidatingHandler);
                panel.Controls.Add(m_clearancePropertyLabel);
                panel.Controls.Add(m_clearanceProperty);

                // discovery limit
                m_discoveryLimit = new ValidatedTextBox();
                m_discoveryLimit.CausesValidation = true;
                m_discoveryLimit.Validating += new CancelEventHandler(DiscoveryLimitValidatingHandler);
                panel.Controls.Add(Module1.createLabel("Label_DiscoveryLimit"));
                panel.Controls.Add(m_discoveryLimit);
                panel.ResumeLayout();

                // bottom
                Size buttonSize = Utility.GetLocalizedSize("AdvancedSettingsDialog_Buttons_Size");
                FlowLayoutPanel bottom = new FlowLayoutPanel();
                bottom.SuspendLayout();
                // Right-to-left flow puts Cancel, which is added first, at the right edge and OK
                // to its left.
                bottom.FlowDirection = FlowDirection.RightToLeft;
                bottom.Dock = DockStyle.Bottom;
                bottom.AutoSize = true;
                bottom.WrapContents = false;
                Button cancel = new Button();
                cancel.Text = Utility.GetLocalizedString("Button_Cancel");
                cancel.Anchor = AnchorStyles.Right;
                cancel.Size = buttonSize;
                // When the form is shown modally, clicking a button with a DialogResult closes the
                // form with that result.
                cancel.DialogResult = DialogResult.Cancel;
                bottom.Controls.Add(cancel);

                Button ok2 = new Button();
                ok2.Text = Utility.GetLocalizedString("Button_Ok");
                ok2.Anchor = AnchorStyles.Right;
                ok2.Size = buttonSize;
                ok2.DialogResult = DialogResult.OK;
                bottom.Controls.Add(ok2);
                bottom.ResumeLayout();

                SuspendLayout();
                Text = Utility.GetLocalizedString("Title_AdvancedSettingsDialog");
                // The Fill panel is added before the Bottom strip. WinForms docks later-added
                // controls first, so the strip takes the bottom edge and the table fills the rest.
                Controls.Add(panel);
                Controls.Add(bottom);
                Icon = owner.Icon;
                IconName = owner.IconName;
                DockPadding.All = 8;
                // Enter presses OK and Escape presses Cancel.
                AcceptButton = ok2;
                CancelButton = cancel;
                // The form size and the button size are both read from localized resources rather
                // than fixed in code.
                Size size = Utility.GetLocalizedSize("AdvancedSettingsDialog_Size");
                Size = size;
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                MinimizeBox = false;
                MaximizeBox = false;
                StartPosition = FormStartPosition.CenterParent;
                ResumeLayout();
                ok = true;
                }
            finally
                {
                // If the build failed, base.Dispose(true) frees the controls created so far before
                // the exception reaches the caller.
                if (!ok) base.Dispose(true);
                }
            }

        internal void NotifyActiveJobPropertyChanged(InterferenceJobProperty props)
            {
            // The local copy guards against the label not existing yet; with no label, the notice
            // is dropped.
            ToleranceLabel toleranceLabel = m_toleranceLabel;
            if (null != toleranceLabel)
                {
                toleranceLabel.NotifyActiveJobPropertyChanged(props);
                }        
            }

        }
    }
