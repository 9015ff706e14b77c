using System;
using System.Windows.Forms;
using Bentley.MicroStation.WinForms;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Asks for a new comment on a markup: the markup's name, a text box for the comment, OK and Cancel. m_comment holds
    /// the text entered when OK closes it.
    /// </summary>
    public class NewCommentForm : Adapter
    {
        public String m_comment = string.Empty;

        private TextBox commentTextBox;

        public NewCommentForm(String markupName)
        {
            Label markupLabel = new Label { Text = markupName, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 0, 0, 4) };
            commentTextBox = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            okButton.Click += (sender, e) => m_comment = commentTextBox.Text.Trim();

            Controls.Add(commentTextBox);
            Controls.Add(markupLabel);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Padding = new Padding(8);
            ClientSize = new System.Drawing.Size(360, 180);
            Text = markupName;
            Name = "NewCommentForm";
        }
    }
}
