using System.Drawing;
using System.Windows.Forms;

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// The icon a <see cref="CustomMessageDialog"/> shows.
    /// </summary>
    public enum MessageIcon
        {
        Error
        }

    /// <summary>
    /// A message box with a check box under its message; the caller reads the check box after the dialog closes.
    /// </summary>
    public class CustomMessageDialog : Form
        {
        private readonly CheckBox m_checkBox;

        public CustomMessageDialog (string title, string message, string checkBoxText, MessageIcon icon)
            {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding (10) };
            layout.Controls.Add (new PictureBox { Image = SystemIcons.Error.ToBitmap (), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
            layout.Controls.Add (new Label { Text = message, AutoSize = true, MaximumSize = new Size (400, 0) }, 1, 0);
            m_checkBox = new CheckBox { Text = checkBoxText, AutoSize = true };
            layout.Controls.Add (m_checkBox, 1, 1);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            layout.Controls.Add (ok, 1, 2);
            AcceptButton = ok;
            Controls.Add (layout);
            }

        /// <summary>Whether the check box was checked when the dialog closed.</summary>
        public bool CheckBoxCheckedState
            {
            get { return m_checkBox.Checked; }
            }
        }
    }
