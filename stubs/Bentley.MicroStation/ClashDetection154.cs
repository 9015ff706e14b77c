// Stands in for the host's icon popup button (Bentley.MicroStation.WinForms.Controls.MSIconPopup) as the interference
// manager add-in (154) derives its level-filter popup from it: the toolkit's icon popup at the host's icon size.
using System.Drawing;
using Bentley.UI.Controls.WinForms;

namespace Bentley.MicroStation.WinForms.Controls
    {
    public class MSIconPopup : IconPopup
        {
        public MSIconPopup () : base (new Size (16, 16)) { }
        }
    }
