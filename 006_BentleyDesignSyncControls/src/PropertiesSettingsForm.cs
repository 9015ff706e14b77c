using System.Windows.Forms;
using Bentley.DesignSync.Controls.Differencing;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// The settings dialog of the differencing control's settings button: which columns of the objects grid are shown.
    /// OK applies the choices to the control; Cancel leaves it as it was.
    /// </summary>
    internal class PropertiesSettingsForm : Form
        {
        private readonly DifferencingControl2 m_control;
        private readonly CheckBox m_labelColumn = new CheckBox { Text = "Label column", AutoSize = true };
        private readonly CheckBox m_typeColumn = new CheckBox { Text = "Type column", AutoSize = true };

        public PropertiesSettingsForm(DifferencingControl2 control)
            {
            m_control = control;
            Text = DiffResources.SETTINGS_STRING;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            m_labelColumn.Checked = control.ShowObjectsGridLabelColumn;
            m_typeColumn.Checked = control.ShowObjectsGridTypeColumn;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = DiffResources.CANCEL_STRING, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { m_labelColumn, m_typeColumn, ok, cancel });
            Controls.Add(panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            AcceptButton = ok;
            CancelButton = cancel;
            }

        protected override void OnFormClosed(FormClosedEventArgs e)
            {
            if (DialogResult == DialogResult.OK)
                {
                m_control.ShowObjectsGridLabelColumn = m_labelColumn.Checked;
                m_control.ShowObjectsGridTypeColumn = m_typeColumn.Checked;
                }
            base.OnFormClosed(e);
            }
        }
    }
