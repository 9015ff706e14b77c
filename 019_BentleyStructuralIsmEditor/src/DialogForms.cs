using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Lays out the editor's small dialogs: their controls one under the other, then OK and
    /// Cancel.
    /// </summary>
    internal static class DialogForms
    {
        public static Button Layout(Form form, params Control[] controls)
        {
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill, Padding = new Padding(10), AutoSize = true, WrapContents = false };
            panel.Controls.AddRange(controls);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, CausesValidation = false };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            panel.Controls.Add(buttons);
            form.Controls.Add(panel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            return ok;
        }

        /// <summary>A label and a text box on one line, with the units (if any) after it.</summary>
        public static Control Row(string prompt, TextBox textBox, Label unitsLabel)
        {
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.Add(new Label { Text = prompt, Width = 200, TextAlign = ContentAlignment.MiddleLeft });
            row.Controls.Add(textBox);
            if (unitsLabel != null)
            {
                row.Controls.Add(unitsLabel);
            }
            return row;
        }
    }
}
