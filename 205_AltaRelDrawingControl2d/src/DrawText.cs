/*
 * Draws a string anchored at one drawing point at a fixed pixel size, whatever the view zoom. On
 * its first draw it measures the text in pixels and stores a pixel box placed relative to the
 * anchor by the format's alignments. Background fill, point hit tests and polygon tests all use
 * that box together with the anchor. Its drawing-space bounds stay a zero-size rectangle at the
 * anchor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AltaRel.DrawingControl2d
{
	internal class DrawText : Item
	{

		internal DrawText(object id, int fontId, int brushId, int backgroundBrushId, PointF point, string text, StringFormat format)
			: base(id)
		{
			// Only the anchor is known here, because the text's pixel size depends on a Graphics
			// that is available only while drawing.
			Bound = new RectangleF(point, new SizeF(0, 0));
			m_fontId = fontId;
			m_brushId = brushId;
			m_backgroundBrushId = backgroundBrushId;
			m_point = point;
			m_text = text;
			m_format = format;
			m_measured = false;
		}
		
		internal override void Draw(DrawParameters drawParam)
		{
			Brush brush = (Selected == true)? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
			Font font = drawParam.Drawing.GetFont(m_fontId);
			// Measure reads the format's alignments, so a null format is replaced by the drawing's
			// default before measuring.
			if (m_format == null)
				UseDefaultFormat(drawParam.Drawing);
			if (m_measured == false)
			{
				// Measuring under the identity matrix makes MeasureString return a size in pixels,
				// not in drawing units. The result is kept for later draws.
				drawParam.UseIdentityMatrix();
				Measure(drawParam.Graphics, font);
			}
			// PreDraw returns the anchor in screen coordinates and leaves the identity matrix set,
			// so the string is drawn at screen scale.
			PointF pt = PreDraw(drawParam);
			if (m_backgroundBrushId != BrushSet.NoBrush)
			{
				Brush brushBk = (Selected == true)? drawParam.Drawing.GetSelectBrush(m_backgroundBrushId) : drawParam.Drawing.GetBrush(m_backgroundBrushId);
				RectangleF rect = m_pixelBox;
				// The pixel box is stored relative to the anchor, so moving it to the screen
				// anchor gives the background rectangle.
				rect.Offset(pt);
				drawParam.Graphics.FillRectangle(brushBk, rect);
			}
			drawParam.Graphics.DrawString(m_text, font, brush, pt, m_format);
		}

		protected virtual PointF PreDraw(DrawParameters drawParam)
		{
			PointF point = drawParam.DrawingToScreen(m_point);
			drawParam.UseIdentityMatrix();
			return point;
		}

		internal override bool IsPointOnShape(FindItemParameters param)
		{
			
			return param.IsPointOnPixelBasedRectangle(m_point, m_pixelBox);
		}

		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (param.IsPixelBoxCentreInBox(m_point, m_pixelBox))
				param.AddItem(Id);
		}

		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			// Only the anchor is transformed, so the text's extent never widens the rotated
			// bounds.
			Temp.pt1[0] = m_point;
			mat.TransformPoints(Temp.pt1);
			return new RectangleF(Temp.pt1[0], new SizeF(0,0));
		}
		
		protected virtual void UseDefaultFormat(Drawing drawing)
		{
			m_format = drawing.DefaultStringFormat;
		}

		protected void Measure(Graphics graphics, Font font)
		{
			SizeF size = graphics.MeasureString(m_text, font, new PointF(0,0), m_format);
			PointF pt = new PointF();
			
			//X alignment
			StringAlignment align = m_format.Alignment;
			// A Far alignment on text 40 pixels wide gives X = -40, so the text ends at the
			// anchor; Center on a height of 12 gives Y = -6.
			switch (align)
			{
				case StringAlignment.Near:   pt.X = 0;				break;
				case StringAlignment.Far:    pt.X = -size.Width;	break;
				case StringAlignment.Center: pt.X = -size.Width/2;	break;
			}
			
			//Y alignment
			align = m_format.LineAlignment;
			switch (align)
			{
				case StringAlignment.Near:   pt.Y = 0;				break;
				case StringAlignment.Far:    pt.Y = -size.Height;	break;
				case StringAlignment.Center: pt.Y = -size.Height/2;	break;
			}
			m_pixelBox = new RectangleF(pt, size);
			m_measured = true;
		}

		
		protected PointF Point {get{return m_point;}}
		protected StringFormat Format {get{return m_format;} set{m_format = value;}}
		protected RectangleF PixelBox {get{return m_pixelBox;}}
	
		//! The font id.
		private int m_fontId;
		//! The brush id.
		private int m_brushId;
		//! The background brush id.
		private int m_backgroundBrushId;
		//! The point.
		private PointF m_point;
		//! The text.
		private string m_text;
		//! The string format.
		private StringFormat m_format;
		//! True if the text has been measured.
		private bool m_measured;
		//! The measured text box in pixels.
		private RectangleF m_pixelBox;
	}
}
