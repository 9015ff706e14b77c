// The tray menu's look, written from its caller (MainWindow, which sets it as the tray context menu's renderer):
// the system's professional menu look, with rounded edges off.
using System.Windows.Forms;

namespace Bentley.Connect.Client
{
    public class SystemTrayMenuRenderer : ToolStripProfessionalRenderer
    {
        public SystemTrayMenuRenderer()
        {
            RoundedEdges = false;
        }
    }
}
