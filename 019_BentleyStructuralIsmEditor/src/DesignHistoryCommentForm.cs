using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Asks for the design-history entry of a save: whether the change is major, and its
    /// description.
    /// </summary>
    public class DesignHistoryCommentForm : Form
    {
        private readonly CheckBox m_majorChangeCheckBox = new CheckBox { Text = "Major change", AutoSize = true };
        private readonly TextBox m_descriptionTextBox = new TextBox { Multiline = true, Width = 320, Height = 80 };

        public bool MajorChange
        {
            get { return m_majorChangeCheckBox.Checked; }
            set { m_majorChangeCheckBox.Checked = value; }
        }

        public string ChangeDescription
        {
            get { return m_descriptionTextBox.Text; }
            set { m_descriptionTextBox.Text = value; }
        }

        public DesignHistoryCommentForm()
        {
            Text = "Design History Comment";
            DialogForms.Layout(this, new Label { Text = "Description of the change:", AutoSize = true }, m_descriptionTextBox, m_majorChangeCheckBox);
        }
    }
}
