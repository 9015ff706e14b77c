using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
	/// <summary>
	/// The grip of a toolbar zone: a narrow strip of dots along the side it is docked to, by which
	/// the toolbar is dragged.
	/// </summary>
	public class CaptionToolbar : CaptionBase
	{
		private const int GRIP_THICKNESS = 7;

		public CaptionToolbar()
		{
			Size = new Size(GRIP_THICKNESS, GRIP_THICKNESS);
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				Width = GRIP_THICKNESS;
			else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
				Height = GRIP_THICKNESS;
		}

		/// <summary>Dots every 4 pixels down a side grip, or across a top grip.</summary>
		protected override void CaptionPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			bool column = Dock == DockStyle.Left || Dock == DockStyle.Right;
			int length = column ? Height : Width;
			for (int p = 3; p + 3 <= length - 2; p += 4)
			{
				int x = column ? Width / 2 - 1 : p;
				int y = column ? p : Height / 2 - 1;
				e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, x + 1, y + 1, 2, 2);
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, x, y, 2, 2);
			}
		}
	}
}
