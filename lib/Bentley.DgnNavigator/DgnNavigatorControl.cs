// Bentley.DgnNavigator's viewer control, as the DesignSync contracts (145, IDgnNavigatorControlAdapter) name it.
// The full control (162_BentleyDgnNavigator/src/DgnNavigatorControl.cs) needs the native view core, markup and the
// DGN EC plug-in and is not built; this is the plain control that stands in its place until it is.
using System.Windows.Forms;

namespace Bentley.DgnNavigator
{
    public class DgnNavigatorControl : UserControl
    {
    }
}
