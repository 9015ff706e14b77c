using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Asks for the name and value of a custom property to add to the selected object.
    /// </summary>
    public class AddCustomPropertyForm : Form
    {
        private readonly Label m_prompt = new Label { AutoSize = true };
        private readonly TextBox m_nameTextBox = new TextBox { Width = 200 };
        private readonly TextBox m_valueTextBox = new TextBox { Width = 200 };

        public string Prompt
        {
            set { m_prompt.Text = value; }
        }

        public string CustomPropertyName
        {
            get { return m_nameTextBox.Text; }
        }

        public string CustomPropertyValue
        {
            get { return m_valueTextBox.Text; }
        }

        public AddCustomPropertyForm()
        {
            Text = "Add Custom Property";
            DialogForms.Layout(this, m_prompt, DialogForms.Row("Name:", m_nameTextBox, null), DialogForms.Row("Value:", m_valueTextBox, null));
        }
    }
}
