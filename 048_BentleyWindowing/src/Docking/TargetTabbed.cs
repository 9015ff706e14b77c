/*
 * A tab-group drop target that draws a small tab below the base dock indicator, using its own
 * DragIndicator bound to the parent zone, and stops that indicator on removal.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking
{
	/// <summary>
	/// Summary description for TargetTabbed.
	/// </summary>
	public class TargetTabbed : Target
	{
		#region Data members
		private Rectangle _tabRect;
		private DragIndicator _dragIndicator;
		private Zone _dragZone;
		#endregion

		public TargetTabbed(Rectangle targetArea, Rectangle dockIndicator, 
			Zone parentZone, ZoneLocationType type) : 
			base(targetArea, dockIndicator, parentZone, type)
		{
			// Example: an indicator at (100,50) sized 200x120 gives a tab at (110,170) sized
			// 40x28.
			this._tabRect = new Rectangle(
				dockIndicator.X + 10, dockIndicator.Bottom, 40, 28);
			_dragZone = parentZone;
		}

        public override void DrawIndicator(Point mousePos, DragIndicator dragIndicator)
        {
            _dragIndicator = new DragIndicator(true, _dragZone);
            DrawDragIndicator(_tabRect, _dragIndicator);
            base.DrawIndicator (mousePos, dragIndicator);
        }

        public override void RemoveIndicator(Point mousePos, DragIndicator dragIndicator)
        {
            // _dragIndicator is set only by DrawIndicator, so stopping it is limited to targets
            // already drawn.
            if (base.IndicatorDrawn)
            {
                _dragIndicator.Stop();
                _dragIndicator = null;
                base.RemoveIndicator(mousePos, dragIndicator);
            }
        }
	}
}
