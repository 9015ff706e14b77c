// The commit-message dialog that the DesignSync viewer (007, IHostAppAuditTrail.GetCommitInformation) and its hosts
// (020) show before a revision is written: the message, and whether the revision is a major change.
using System.Windows.Forms;

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// Asks for a commit message and the major-change flag; OK confirms, Cancel or closing declines.
    /// </summary>
    public class CommitMessage : Form
        {
        private readonly TextBox m_message;
        private readonly CheckBox m_majorChange;

        public CommitMessage ()
            {
            Text = "Commit Message";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding (10) };
            m_message = new TextBox { Multiline = true, Width = 360, Height = 80 };
            layout.Controls.Add (m_message, 0, 0);
            layout.SetColumnSpan (m_message, 2);
            m_majorChange = new CheckBox { Text = "Major change", AutoSize = true };
            layout.Controls.Add (m_majorChange, 0, 1);
            var buttons = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add (ok);
            buttons.Controls.Add (cancel);
            layout.Controls.Add (buttons, 1, 1);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add (layout);
            }

        public string CommitMessageText
            {
            get { return m_message.Text; }
            set { m_message.Text = value; }
            }

        public bool IsMajorChange
            {
            get { return m_majorChange.Checked; }
            set { m_majorChange.Checked = value; }
            }

        /// <summary>Whether the user may change the major-change flag.</summary>
        public bool IsMajorChangeEnabled
            {
            get { return m_majorChange.Enabled; }
            set { m_majorChange.Enabled = value; }
            }
        }
    }
