/*
 * Supplies a WindowManager with a CAD zone for each location, any extra zones, and a form for
 * content around approximate bounds.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
	public interface ICadLoader
	{
		ZoneCadBase GetCadZone(WindowManager manager, CadZoneLocation dockLocation);
		ZoneCollection GetExtraZones(WindowManager manager);
		Form GetCadForm(Zone contentZone, Rectangle approxBounds, bool contentBounds, bool mustUseBounds);
    }
}
