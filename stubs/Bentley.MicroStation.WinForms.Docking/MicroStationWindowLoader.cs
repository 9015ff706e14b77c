// Stands in for the CAD host's docking loader (Bentley.MicroStation.WinForms.Docking), which hands the window manager
// (048) the dock zones around the host's view windows. The stand-in host has no main window and no view windows: it
// hands no zone, so a panel docked "for the host" stays an ordinary top-level window of its own.
using System.Drawing;
using System.Windows.Forms;
using Bentley.Windowing;
using Bentley.Windowing.Docking;

namespace Bentley.MicroStation.WinForms.Docking
    {
    public class MicroStationWindowLoader : ICadWindowLoader
        {
        public ZoneCadWindow GetCadWindow (WindowManager manager) { return null; }

        public ZoneCadWindow GetExtraCadWindow (WindowManager manager) { return null; }

        public Form GetCadForm (Zone contentZone, Rectangle approxBounds, bool contentBounds, bool mustUseBounds) { return null; }
        }
    }
