using System.Drawing;

namespace Bentley.Windowing
{
	/// <summary>
	/// The sizes a window content prefers: docked along a horizontal edge, docked along a vertical
	/// edge, and floating. The floating size follows the last size the content had while floating.
	/// </summary>
	public class ContentSize
	{
		private Size _horizontal;
		private Size _vertical;
		private Size _floating;

		public ContentSize(Size horizontal, Size vertical, Size floating)
		{
			_horizontal = horizontal;
			_vertical = vertical;
			_floating = floating;
		}

		public Size Horizontal { get { return _horizontal; } }
		public Size Vertical { get { return _vertical; } }
		public Size Floating { get { return _floating; } }

		/// <summary>
		/// Remembers a new floating size; a size without area (a collapsed or minimized window) is
		/// not taken.
		/// </summary>
		public void UpdateFloatingSize(Size size)
		{
			if (size.Width > 0 && size.Height > 0)
				_floating = size;
		}
	}
}
