using System;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms.TabControl
{
	// Look of a tab. Default takes the style of the owning TabCtl.
	public enum TabStyle
	{
		None,
		Default,
		VisualStudio,
		Excel,
		InterDev
	}

	// Side of the control the tabs hang from.
	public enum TabDirection
	{
		Top,
		Bottom
	}

	// State flags of a tab; Normal is no flag.
	[Flags]
	public enum TabState
	{
		Normal = 0,
		Active = 1,
		Hot = 2,
		Invisible = 4
	}

	// Border lines of a tab (outer and inner line of each side).
	[Flags]
	public enum TabBorders
	{
		None = 0,
		LeftOuter = 0x01,
		LeftInner = 0x02,
		TopOuter = 0x04,
		TopInner = 0x08,
		RightOuter = 0x10,
		RightInner = 0x20,
		BottomOuter = 0x40,
		BottomInner = 0x80,
		All = 0xFF
	}

	// Scroll buttons of the tab strip.
	[Flags]
	public enum SB
	{
		None = 0,
		First = 1,
		Prev = 2,
		Next = 4,
		Last = 8,
		All = First | Prev | Next | Last
	}

	// Side of the tab strip the scroll buttons sit on.
	public enum SBPos
	{
		Left,
		Right
	}

	// A change of the active tab; a handler can cancel it.
	public class TabChangeEventArgs : EventArgs
	{
		public readonly Tab PrevTab;
		public readonly Tab Tab;
		public bool Cancel;

		public TabChangeEventArgs(Tab prevTab, Tab tab)
		{
			PrevTab = prevTab;
			Tab = tab;
		}
	}

	// A tab dropped on another tab; a handler can cancel it.
	public class TabDragEventArgs : TabChangeEventArgs
	{
		public TabDragEventArgs(Tab prevTab, Tab tab) : base(prevTab, tab)
		{
		}
	}

	// A click on a scroll button; a handler can cancel its scrolling.
	public class SBClickEventArgs : EventArgs
	{
		public readonly SB ScrollButton;
		public bool Cancel;

		public SBClickEventArgs(SB scrollButton)
		{
			ScrollButton = scrollButton;
		}
	}

	// A tab closed with its close button.
	public class TabClosedEventArgs : EventArgs
	{
		public readonly Tab Tab;

		public TabClosedEventArgs(Tab tab)
		{
			Tab = tab;
		}
	}

	public delegate void TabChangeEventHandler(object sender, TabChangeEventArgs e);
	public delegate void TabDragEventHandler(object sender, TabDragEventArgs e);
	public delegate void SBClickEventHandler(object sender, SBClickEventArgs e);
	public delegate void TabClosedEventHandler(object sender, TabClosedEventArgs e);

	// Off-screen bitmap a control paints into and then copies to the screen in one step.
	public class GraphicsBuffer : IDisposable
	{
		private Bitmap m_bitmap;
		private Graphics m_graphics;

		// Graphics of a buffer at least width x height, compatible with the given target; kept while the size fits.
		public Graphics RequestBuffer(Graphics target, int width, int height)
		{
			if (width <= 0 || height <= 0)
				return target;
			if (m_bitmap == null || m_bitmap.Width < width || m_bitmap.Height < height)
			{
				Dispose();
				m_bitmap = new Bitmap(width, height, target);
				m_graphics = Graphics.FromImage(m_bitmap);
			}
			return m_graphics;
		}

		// Copies the buffer to the target with its top-left corner at (x, y).
		public void PaintBuffer(Graphics target, int x, int y)
		{
			if (m_bitmap != null)
				target.DrawImageUnscaled(m_bitmap, x, y);
		}

		public void Dispose()
		{
			if (m_graphics != null)
				m_graphics.Dispose();
			if (m_bitmap != null)
				m_bitmap.Dispose();
			m_graphics = null;
			m_bitmap = null;
		}
	}
}
