/*
 * Implements a thin bar docked to one edge of its parent that the user drags to resize it. A
 * left-button press starts sizing and creates a DragIndicator. Each mouse move turns the pointer
 * into a proposed size, lets FixResizeDimension subscribers adjust it, and redraws a preview bar
 * at the adjusted position. Release erases the preview, stops and drops the indicator, and raises
 * ResizeNow with the final adjusted size. The back color follows the parent zone's color scheme
 * and is recomputed on every Refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
	public class ResizeIndicator : Control
	{
		/// <summary>
		/// Thickness in pixels of both the docked bar and the drag preview.
		/// </summary>
		public const int RESIZE_INDICATOR_WIDTH = 5;

		public event ResizeEventHandler ResizeNow;
		public event FixResizeDimensionEventHandler FixResizeDimension;

		private bool _sizing;
		private Rectangle _sizerBar;
		/// <summary>
		/// True while a preview is on screen at _sizerBar; RemoveIndicator draws again only when
		/// this is set, and it is passed to the draw call.
		/// </summary>
		private bool _indicatorDrawn = false;
		/// <summary>
		/// Non-null only between a left-button press and its release; DrawDragIndicator relies on
		/// it being set.
		/// </summary>
		private DragIndicator _dragIndicator = null;
		private Zone _parentZone;

        /// <summary>
        /// The parent zone is kept because DetermineBackColor queries its color scheme, here and on
        /// each Refresh.
        /// </summary>
        public ResizeIndicator(Zone parentZone)
		{
            _parentZone = parentZone;
            this.DetermineBackColor();
		}

		internal bool Sizing
		{
			get { return _sizing; }
		}

        void DetermineBackColor()
        {
            if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                ColorScheme scheme = this._parentZone.GetColorScheme();

                switch (scheme)
                {
                    case ColorScheme.LightBlue:
                        this.BackColor = Color.FromArgb (158,190,230);
                        break;
                    case ColorScheme.Silver:
                        this.BackColor = Color.FromArgb(178, 182, 189);
                        break;
                    case ColorScheme.DarkGray:
                        this.BackColor = Color.FromArgb(83, 83, 83);
                        break;
                    case ColorScheme.MediumBlue:
                        this.BackColor = Color.FromArgb(53, 73, 106);
                        break;
                    default:
                        {
                            // Legacy and any unlisted scheme take the fill color hint of the
                            // horizontal scroll bar thumb from the current visual style.
                            System.Windows.Forms.VisualStyles.VisualStyleElement element =
                                System.Windows.Forms.VisualStyles.VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal;

                            System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer =
                                new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);

                            this.BackColor = renderer.GetColor(System.Windows.Forms.VisualStyles.ColorProperty.FillColorHint);
                        }
                        break;
                }
            }
            else
            {
                // Without visual styles the scheme is not consulted at all.
                this.BackColor = Color.FromKnownColor(KnownColor.ActiveBorder);
            }
        }

        public override void Refresh()
        {
            // Recomputed before painting so a changed color scheme or visual style takes effect.
            this.DetermineBackColor();
            base.Refresh();
        }

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);

			// Only the dimension across the docked edge is fixed to the bar thickness; Fill and
			// None docks keep their size and cursor.
			switch (Dock)
			{
				case DockStyle.Left:
				case DockStyle.Right:
					Width = RESIZE_INDICATOR_WIDTH;
					Cursor = Cursors.VSplit;
					break;
				case DockStyle.Top:
				case DockStyle.Bottom:
					Height = RESIZE_INDICATOR_WIDTH;
					Cursor = Cursors.HSplit;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The screen point is the preview's center line. For a left or right dock at X = 300 the
		/// bar gets width 5 and X = 300 - 2 = 298, covering 298 to 302; its other extent stays the
		/// control's own screen rectangle.
		/// </summary>
		void DrawSizerBar(Point screenPoint)
		{
			Rectangle rect = RectangleToScreen(ClientRectangle);
			switch (Dock)
			{
				case DockStyle.Left:
				case DockStyle.Right:
					rect.Width = RESIZE_INDICATOR_WIDTH;
					rect.X = screenPoint.X - (int)(rect.Width/2);
					break;
				case DockStyle.Top:
				case DockStyle.Bottom:
					rect.Height = RESIZE_INDICATOR_WIDTH;
					rect.Y = screenPoint.Y - (int)(rect.Height/2);
					break;
			}

			// The old preview is removed while _sizerBar still holds its rectangle; replacing it
			// first would draw at the wrong place.
			RemoveIndicator();
			_sizerBar = rect;
			DrawIndicator();
		}

		public virtual void DrawIndicator()
		{
			DrawDragIndicator(_sizerBar);
			_indicatorDrawn = true;
		}

		public virtual void RemoveIndicator()
		{
			if (_indicatorDrawn)
			{
				DrawDragIndicator(_sizerBar);
				_indicatorDrawn = false;
			}
		}

		protected virtual void DrawDragIndicator(Rectangle rectangle)
		{
			_dragIndicator.Draw(rectangle, 2,
				_indicatorDrawn,false);
		}

		protected virtual void OnResizeNow(int newDimension, ResizeDimension resizeDimension)
		{
			if (ResizeNow != null)
				ResizeNow(this, new ResizeEventArgs(newDimension, resizeDimension));
		}

		/// <summary>
		/// Returns the args object so the caller reads NewDimension after any subscriber has
		/// changed it; with no subscribers the args come back as constructed.
		/// </summary>
		protected virtual FixResizeDimensionEventArgs OnFixResizeDimension(int newDimension, ResizeDimension resizeDimension)
		{
			FixResizeDimensionEventArgs args = new FixResizeDimensionEventArgs(newDimension, resizeDimension);

			if (FixResizeDimension != null)
				FixResizeDimension(this, args);

			return args;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button starts sizing, and a second press during a drag does not create
			// another indicator.
			if (e.Button == MouseButtons.Left && !_sizing)
			{
				_sizing = true;
				_dragIndicator = new DragIndicator(false, null);
				_dragIndicator.TopMost = true;
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// For Right and Bottom docks the pointer's parent-client coordinate is the proposed size.
		/// For Left and Top, the size is measured from the far edge. With a parent width of 400 and
		/// a pointer at X = 100 the proposal is 300; if a subscriber returns 250, the preview is
		/// drawn at 400 - 250 = 150.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_sizing)
			{
				Point screenPoint = PointToScreen(new Point(e.X, e.Y));
				Point sizingPoint = Parent.PointToClient(screenPoint);

				FixResizeDimensionEventArgs fixArgs = null;
				switch (Dock)
				{
					case DockStyle.Right:
						fixArgs = OnFixResizeDimension(sizingPoint.X, ResizeDimension.ResizeWidth);
						sizingPoint.X = fixArgs.NewDimension;
						break;
					case DockStyle.Left:
						fixArgs = OnFixResizeDimension(Parent.Bounds.Width - sizingPoint.X, ResizeDimension.ResizeWidth);
						sizingPoint.X = Parent.Bounds.Width - fixArgs.NewDimension;
						break;
					case DockStyle.Bottom:
						fixArgs = OnFixResizeDimension(sizingPoint.Y, ResizeDimension.ResizeHeight);
						sizingPoint.Y = fixArgs.NewDimension;
						break;
					case DockStyle.Top:
						fixArgs = OnFixResizeDimension(Parent.Bounds.Height - sizingPoint.Y, ResizeDimension.ResizeHeight);
						sizingPoint.Y = Parent.Bounds.Height - fixArgs.NewDimension;
						break;
				}

				Point finalPosition = Parent.PointToScreen(sizingPoint);
				DrawSizerBar(finalPosition);
			}
			base.OnMouseMove (e);
		}

		/// <summary>
		/// Repeats the size calculation from OnMouseMove but skips the preview. The preview is
		/// erased and sizing cleared before ResizeNow is raised.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_sizing)
			{
				Point screenPoint = PointToScreen(new Point(e.X, e.Y));
				Point sizingPoint = Parent.PointToClient(screenPoint);

				FixResizeDimensionEventArgs fixArgs = null;
				RemoveIndicator();
				_sizing = false;
				_dragIndicator.Stop();
				_dragIndicator = null;

				switch (Dock)
				{
					case DockStyle.Right:
						fixArgs = OnFixResizeDimension(sizingPoint.X, ResizeDimension.ResizeWidth);
						OnResizeNow(fixArgs.NewDimension, ResizeDimension.ResizeWidth);
						break;
					case DockStyle.Left:
						fixArgs = OnFixResizeDimension(Parent.Bounds.Width - sizingPoint.X, ResizeDimension.ResizeWidth);
						OnResizeNow(fixArgs.NewDimension, ResizeDimension.ResizeWidth);
						break;
					case DockStyle.Bottom:
						fixArgs = OnFixResizeDimension(sizingPoint.Y, ResizeDimension.ResizeHeight);
						OnResizeNow(fixArgs.NewDimension, ResizeDimension.ResizeHeight);
						break;
					case DockStyle.Top:
						fixArgs = OnFixResizeDimension(Parent.Bounds.Height - sizingPoint.Y, ResizeDimension.ResizeHeight);
						OnResizeNow(fixArgs.NewDimension, ResizeDimension.ResizeHeight);
						break;
					// Fill or None docks end the drag without raising ResizeNow.
					default:
						break;
				}
			}
			base.OnMouseUp (e);
		}
	}
}
