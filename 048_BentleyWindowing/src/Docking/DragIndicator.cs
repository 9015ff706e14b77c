using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
	/// <summary>
	/// Shows where a drag would put a zone: a half transparent window over the screen that never
	/// takes focus. Draw is called in pairs like an XOR outline: with indicatorDrawn false it shows
	/// the rectangle, with indicatorDrawn true it takes it away again.
	/// </summary>
	public class DragIndicator : Form
	{
		private bool _filled;

		/// <param name="filled">True shades the whole rectangle (the tab shape of a tabbed target);
		/// false shades only a frame of the border width.</param>
		/// <param name="zone">Zone whose colour scheme tints the indicator; null uses the system highlight.</param>
		public DragIndicator(bool filled, Zone zone)
		{
			_filled = filled;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			Opacity = 0.5;
			BackColor = zone == null || zone.GetColorScheme() == ColorScheme.Legacy ? SystemColors.Highlight : zone.GetColorSchemeBackColor();
		}

		protected override bool ShowWithoutActivation { get { return true; } }

		/// <summary>
		/// A floating target previews the whole floating window, so it is always shown as a frame.
		/// </summary>
		public void Draw(Rectangle rectangle, int borderWidth, bool indicatorDrawn, bool floating)
		{
			if (indicatorDrawn)
			{
				Hide();
				return;
			}
			Region old = Region;
			if ((_filled && !floating) || borderWidth <= 0 || rectangle.Width <= 2 * borderWidth || rectangle.Height <= 2 * borderWidth)
			{
				Region = null;
			}
			else
			{
				Region frame = new Region(new Rectangle(Point.Empty, rectangle.Size));
				frame.Exclude(new Rectangle(borderWidth, borderWidth, rectangle.Width - 2 * borderWidth, rectangle.Height - 2 * borderWidth));
				Region = frame;
			}
			if (old != null)
				old.Dispose();
			Bounds = rectangle;
			if (!Visible)
				Show();
		}

		/// <summary>Ends the indicator: it is taken off the screen for good.</summary>
		public void Stop()
		{
			Close();
			Dispose();
		}
	}
}
