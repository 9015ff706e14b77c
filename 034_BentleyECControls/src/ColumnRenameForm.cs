/*
 * A small fixed-border dialog with one text box over a bottom strip of OK and Cancel buttons.
 * ColumnName reads and writes the box's text, so a caller fills it in, shows the dialog modally
 * and reads it back when the result is OK.
 */
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>Asks for a new label of a grid column.</summary>
    public class ColumnRenameForm : Form
        {
        private readonly TextBox m_name = new TextBox { Dock = DockStyle.Top };

        public ColumnRenameForm ()
            {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(m_name);
            Controls.Add(buttons);
            // Enter and Escape close the dialog with the OK or Cancel result set on these buttons.
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(280, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            }

        public string ColumnName
            {
            get { return m_name.Text; }
            set { m_name.Text = value; }
            }
        }
    }
