using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
	/// <summary>
	/// A topmost window showing docking symbols over a zone while a zone is dragged. A standalone
	/// host shows its one symbol at the matching edge of the zone; a group host shows its symbols as
	/// a cross in the middle of the zone, the tab symbol in the centre; a remainder host does the
	/// same in the fill area of a zone window.
	/// </summary>
	public class DockingSymbolHost : Form
	{
		private const int SPACING = 4;

		private Zone _zone;
		private DockingSymbolHostType _type;
		private List<DockingSymbol> _symbols = new List<DockingSymbol>();

		public DockingSymbolHost(Zone zone, DockingSymbolHostType type)
		{
			_zone = zone;
			_type = type;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
		}

		protected override bool ShowWithoutActivation { get { return true; } }

		public int SymbolCount { get { return _symbols.Count; } }

		public void AddSymbol(DockingSymbol symbol)
		{
			_symbols.Add(symbol);
			Controls.Add(symbol);
		}

		/// <summary>Places the symbols over the zone, sizes the window to them and shows it.</summary>
		public void ShowHost()
		{
			ZoneWindow zoneWindow = _zone as ZoneWindow;
			Rectangle area = _type == DockingSymbolHostType.Remainder && zoneWindow != null ? zoneWindow.FillRectangle : _zone.DockingRectangle;
			Point centre = new Point(area.Left + area.Width / 2, area.Top + area.Height / 2);
			Rectangle[] places = new Rectangle[_symbols.Count];
			Rectangle bounds = Rectangle.Empty;
			for (int i = 0; i < _symbols.Count; i++)
			{
				Size size = _symbols[i].Size;
				Point place = new Point(centre.X - size.Width / 2, centre.Y - size.Height / 2);
				bool standalone = _type == DockingSymbolHostType.Standalone;
				switch (_symbols[i].PureLocationType)
				{
					case ZoneLocationType.LeftZone:
						place.X = standalone ? area.Left + SPACING : place.X - size.Width;
						break;
					case ZoneLocationType.RightZone:
						place.X = standalone ? area.Right - size.Width - SPACING : place.X + size.Width;
						break;
					case ZoneLocationType.TopZone:
						place.Y = standalone ? area.Top + SPACING : place.Y - size.Height;
						break;
					case ZoneLocationType.BottomZone:
						place.Y = standalone ? area.Bottom - size.Height - SPACING : place.Y + size.Height;
						break;
				}
				places[i] = new Rectangle(place, size);
				bounds = i == 0 ? places[i] : Rectangle.Union(bounds, places[i]);
			}
			// Only the symbols themselves are part of the window, not the corners between them.
			Region shape = new Region(Rectangle.Empty);
			for (int i = 0; i < _symbols.Count; i++)
			{
				places[i].Offset(-bounds.X, -bounds.Y);
				_symbols[i].Bounds = places[i];
				shape.Union(places[i]);
			}
			Region = shape;
			Bounds = bounds;
			Show();
		}

		/// <summary>The target of the shown symbol under the screen point, or null.</summary>
		public Target Contains(Point screenPoint)
		{
			if (!Visible)
				return null;
			foreach (DockingSymbol symbol in _symbols)
			{
				Rectangle onScreen = symbol.Bounds;
				onScreen.Offset(Location);
				if (onScreen.Contains(screenPoint))
					return symbol.Target;
			}
			return null;
		}

		/// <summary>Takes the host off the screen for good.</summary>
		public void TearDown()
		{
			Hide();
			Dispose();
		}
	}
}
