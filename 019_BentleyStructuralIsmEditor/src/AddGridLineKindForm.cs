using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Asks for the axis of a new Cartesian grid line: Yes for an R line, No for an S line.
    /// </summary>
    public class AddGridLineKindForm : Form
    {
        public AddGridLineKindForm()
        {
            Text = "Add Grid Line";
            var prompt = new Label { Text = "Which axis does the new grid line belong to?", AutoSize = true };
            var rButton = new Button { Text = "R axis", DialogResult = DialogResult.Yes };
            var sButton = new Button { Text = "S axis", DialogResult = DialogResult.No };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { rButton, sButton, cancel });
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill, Padding = new Padding(10), AutoSize = true };
            panel.Controls.Add(prompt);
            panel.Controls.Add(buttons);
            Controls.Add(panel);
            CancelButton = cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }
    }
}
