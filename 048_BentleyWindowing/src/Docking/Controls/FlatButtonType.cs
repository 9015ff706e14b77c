/*
 * Enumerates flat button kinds, numbered from one so zero matches none.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
	public enum FlatButtonType
	{
		Image = 1,
		Close,
		LeftArrow,
		RightArrow,
		Minimize,
		Maximize,
		Help,
		DownArrow
	}
}
