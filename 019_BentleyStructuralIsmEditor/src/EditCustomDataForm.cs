using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Shows one custom-data entry of a repository (or a new one when given null) with its
    /// key/value pairs, and writes it back into the repository on OK.
    /// </summary>
    public class EditCustomDataForm : Form
    {
        private readonly string m_repositoryPath;
        private readonly IIsmCustomData m_customData;
        private readonly TextBox m_applicationIdTextBox = new TextBox { Width = 260 };
        private readonly TextBox m_applicationNameTextBox = new TextBox { Width = 260 };
        private readonly TextBox m_dataIdTextBox = new TextBox { Width = 260 };
        private readonly TextBox m_dataNameTextBox = new TextBox { Width = 260 };
        private readonly DataGridView m_dataGrid = new DataGridView { Width = 460, Height = 200 };

        public EditCustomDataForm(string repositoryPath, IIsmCustomData customData)
        {
            m_repositoryPath = repositoryPath;
            m_customData = customData;
            Text = customData == null ? "New Custom Data" : "Custom Data";
            m_dataGrid.Columns.Add("Key", "Key");
            m_dataGrid.Columns.Add("Value", "Value");
            if (customData != null)
            {
                // An existing entry keeps its ids.
                m_applicationIdTextBox.Text = customData.ApplicationId.ToString("D");
                m_applicationIdTextBox.ReadOnly = true;
                m_dataIdTextBox.Text = customData.DataId;
                m_dataIdTextBox.ReadOnly = true;
                m_applicationNameTextBox.Text = customData.ApplicationName;
                m_dataNameTextBox.Text = customData.DataName;
                if (customData.Data != null)
                {
                    foreach (KeyValuePair<string, string> pair in customData.Data)
                    {
                        m_dataGrid.Rows.Add(pair.Key, pair.Value);
                    }
                }
            }
            Button ok = DialogForms.Layout(this,
                DialogForms.Row("Application id:", m_applicationIdTextBox, null),
                DialogForms.Row("Application name:", m_applicationNameTextBox, null),
                DialogForms.Row("Data id:", m_dataIdTextBox, null),
                DialogForms.Row("Data name:", m_dataNameTextBox, null),
                m_dataGrid);
            ok.Click += OkButton_Click;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Guid applicationId;
            if (!Guid.TryParse(m_applicationIdTextBox.Text, out applicationId) || m_dataIdTextBox.Text.Length == 0)
            {
                MessageBox.Show("The application id must be a GUID, and the data id must be given.");
                DialogResult = DialogResult.None;
                return;
            }

            IIsmCustomData customData = m_customData ?? DataManagement.IsmApi.NewCustomData(applicationId, m_dataIdTextBox.Text);
            customData.ApplicationName = m_applicationNameTextBox.Text;
            customData.DataName = m_dataNameTextBox.Text;
            var data = new Dictionary<string, string>();
            foreach (DataGridViewRow row in m_dataGrid.Rows)
            {
                if (!row.IsNewRow && row.Cells[0].Value != null)
                {
                    data[row.Cells[0].Value.ToString()] = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                }
            }
            customData.Data = data;
            DataManagement.IsmApi.SetCustomData(m_repositoryPath, customData);
        }
    }
}
