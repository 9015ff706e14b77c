using System.Reflection;
using System.Windows.Forms;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine
{
    /// <summary>
    /// The exchange window's About box: the product and its version, and the file being worked on with its
    /// repository version.
    /// </summary>
    internal class AboutForm : Form
    {
        private readonly Label m_text = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };

        public AboutForm()
        {
            Text = SynchronizerUiUtils.GetProductName();
            Icon = SynchronizerUiUtils.GetIsmIcon();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 160);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(m_text);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string CurrentFilePath { get; set; }

        public string CurrentFileVersion { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            m_text.Text = SynchronizerUiUtils.GetProductName() + "\n" +
                Assembly.GetExecutingAssembly().GetName().Version + "\n\n" +
                CurrentFilePath + "\n" + CurrentFileVersion;
            base.OnLoad(e);
        }
    }
}
