using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Asks which kinds of members the nodes are aligned to.
    /// </summary>
    public class AlignNodesForm : Form
    {
        private readonly Label m_prompt = new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(400, 0) };
        private readonly CheckBox m_curveMembersCheckBox = new CheckBox { Text = "Align to curve members", AutoSize = true, Checked = true };
        private readonly CheckBox m_surfaceMembersCheckBox = new CheckBox { Text = "Align to surface members", AutoSize = true, Checked = true };

        public string Prompt
        {
            set { m_prompt.Text = value; }
        }

        public bool AlignToCurveMembers
        {
            get { return m_curveMembersCheckBox.Checked; }
        }

        public bool AlignToSurfaceMembers
        {
            get { return m_surfaceMembersCheckBox.Checked; }
        }

        public AlignNodesForm()
        {
            Text = "Align Nodes";
            DialogForms.Layout(this, m_prompt, m_curveMembersCheckBox, m_surfaceMembersCheckBox);
        }
    }
}
