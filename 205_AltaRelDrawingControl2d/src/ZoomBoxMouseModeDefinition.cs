using System.Drawing;  // For Point and Rectangle.

using System.Windows.Forms;  // For System.Windows.Forms.Keys.


namespace AltaRel.DrawingControl2d {

	public class ZoomBoxMouseModeDefinition : MouseMode {

		public ZoomBoxMouseModeDefinition(MouseModeCursorInfo[] zoomb_cur)
			: base(MouseModeType.ZoomBox, zoomb_cur) { }

		/// <summary>
		/// Does nothing without a dragged box or an active drawing. A box 2 pixels or less in
		/// height or width is ignored.
		/// </summary>
		protected override void ProcessMouseArea(Keys keys) {
			MouseBox mbox = MouseBox;
			if (mbox != null) {
				Rectangle mouseBoxRectangle = mbox.Box;
				if (  mouseBoxRectangle.Height > 2
					&& mouseBoxRectangle.Width  > 2  // A minimum size, because the "Ok"-button zoom
					&& ActiveInDrawing != null) {    // creates a big loop with a small box.
					ActiveInDrawing.Presentation.ZoomBox(mouseBoxRectangle);
				}
			}
		}

	}  // end of the class ZoomBoxMouseModeDefinition.

}  // end of the namespace AltaRel.DrawingControl2d.
