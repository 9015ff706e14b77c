/*
 * Shows an exception in a modal WinForms window. The constructor fills both texts from the
 * exception. Callers may then replace the texts and set the category before calling Show. Show
 * builds the form each time and disposes it once the user closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Modal dialog that tells the user about an exception: the short message on top and the full text below.
    /// </summary>
    public class ExceptionDialog
        {
        private readonly bool m_isInformation;

        public ExceptionDialog(Exception exception, bool isInformation)
            {
            m_isInformation = isInformation;
            ExceptionDialogMessage = exception.Message;
            FullExceptionMessage = exception.ToString();
            }

        public string ExceptionDialogMessage { get; set; }

        public string FullExceptionMessage { get; set; }

        public ExceptionCategory ExceptionCategory { get; set; }

        /// <summary>Shows the dialog and returns when the user closes it.</summary>
        public void Show()
            {
            using (Form form = new Form())
                {
                // Without the informational flag, the title is the category's enum name.
                form.Text = m_isInformation ? "Information" : ExceptionCategory.ToString();
                form.Size = new Size(560, 360);
                form.StartPosition = FormStartPosition.CenterScreen;
                TextBox details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = FullExceptionMessage };
                Label label = new Label { Dock = DockStyle.Top, Height = 60, Text = ExceptionDialogMessage };
                Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                // Docking works from the last added control back to the first. Adding the Fill
                // text box first lets it take only the space that the label and the button leave.
                form.Controls.Add(details);
                form.Controls.Add(label);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // An informational dialog hides the full text and shows only the short message.
                if (m_isInformation)
                    details.Visible = false;
                form.ShowDialog();
                }
            }
        }
    }
