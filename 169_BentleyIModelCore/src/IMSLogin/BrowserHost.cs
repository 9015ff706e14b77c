using System.Windows.Forms;

namespace Bentley.IModel.Core.IMSLogin
{
    /// <summary>The form that hosts the sign-in service's web page during a web login.</summary>
    internal class BrowserHost : Form
        {
        internal WebBrowser webBrowser1;

        internal BrowserHost()
            {
            webBrowser1 = new WebBrowser { Dock = DockStyle.Fill };
            ClientSize = new System.Drawing.Size(480, 640);
            Controls.Add(webBrowser1);
            }
        }
}
