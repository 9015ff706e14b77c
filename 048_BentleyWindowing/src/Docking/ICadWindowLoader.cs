/*
 * Supplies a WindowManager with its main and extra CAD windows and a form for content around
 * approximate bounds.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
	public interface ICadWindowLoader
	{
		ZoneCadWindow GetCadWindow(WindowManager manager);
		ZoneCadWindow GetExtraCadWindow(WindowManager manager);
		Form GetCadForm(Zone contentZone, Rectangle approxBounds, bool contentBounds, bool mustUseBounds);
    }
}
