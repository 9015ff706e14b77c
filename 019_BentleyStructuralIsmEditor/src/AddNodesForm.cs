using System;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Asks for the tolerances of the node commands (add missing nodes, remove bad nodes, fix
    /// nodes), in the units shown, and whether member sections are ignored.
    /// </summary>
    public class AddNodesForm : Form
    {
        private readonly TextBox m_connectivityTextBox = new TextBox { Width = 100, Text = "1" };
        private readonly TextBox m_mergingTextBox = new TextBox { Width = 100, Text = "1" };
        private readonly TextBox m_separationTextBox = new TextBox { Width = 100, Text = "0" };
        private readonly Label m_units1 = new Label { AutoSize = true };
        private readonly Label m_units2 = new Label { AutoSize = true };
        private readonly Control m_separationRow;
        private readonly CheckBox m_ignoreCurveSections = new CheckBox { Text = "Ignore curve member sections", AutoSize = true };
        private readonly CheckBox m_ignoreSurfaceSections = new CheckBox { Text = "Ignore surface member sections", AutoSize = true };

        public string Units
        {
            set
            {
                m_units1.Text = value;
                m_units2.Text = value;
            }
        }

        public double ConnectivityTolerance { get; private set; }

        public double NodeMergingTolerance { get; private set; }

        public double NodeMemberSeparationFactor { get; private set; }

        public bool IgnoreCurveMemberSections
        {
            get { return m_ignoreCurveSections.Checked; }
        }

        public bool IgnoreSurfaceMemberSections
        {
            get { return m_ignoreSurfaceSections.Checked; }
        }

        public AddNodesForm()
        {
            m_separationRow = DialogForms.Row("Node/member separation factor:", m_separationTextBox, null);
            Button ok = DialogForms.Layout(this,
                DialogForms.Row("Connectivity tolerance:", m_connectivityTextBox, m_units1),
                DialogForms.Row("Node merging tolerance:", m_mergingTextBox, m_units2),
                m_separationRow, m_ignoreCurveSections, m_ignoreSurfaceSections);
            ok.Click += OkButton_Click;
        }

        /// <summary>
        /// The command the dialog is for ("AddMissingNodes", "RemoveBadNodes", "FixNodes") is its
        /// caption; only fixing nodes takes the separation factor.
        /// </summary>
        public void SetDialogVariation(string dialogType)
        {
            Text = dialogType;
            m_separationRow.Visible = dialogType == "FixNodes";
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            double connectivity, merging, separation;
            if (!double.TryParse(m_connectivityTextBox.Text, out connectivity) || !double.TryParse(m_mergingTextBox.Text, out merging)
                || !double.TryParse(m_separationTextBox.Text, out separation))
            {
                MessageBox.Show("The tolerances must be numbers.");
                DialogResult = DialogResult.None;
                return;
            }
            if (connectivity < 0.0 || merging < 0.0 || separation < 0.0)
            {
                MessageBox.Show("The tolerances must not be negative.");
                DialogResult = DialogResult.None;
                return;
            }
            ConnectivityTolerance = connectivity;
            NodeMergingTolerance = merging;
            NodeMemberSeparationFactor = separation;
        }
    }
}
