/*
 * Represents one dot drawn a fixed number of screen pixels wide at a drawing-space point, whatever
 * the zoom. Drawing maps the point to the screen, while hit and polygon tests hand the point and
 * style to the parameter objects that do the measuring.
 */
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	class DrawDot : Item
	{
		DotStyle m_style;
		int m_brushId;
		PointF m_point;

		internal DrawDot(object id, int brushId, DotStyle style, PointF point)
			: base(id)
		{
			m_style = style;
			m_brushId = brushId;
			m_point = point;
			// Zero-size bound, because the dot's pixel size has no drawing-space extent.
			Bound = new RectangleF(m_point, new SizeF(0.0F, 0.0F));
		}

		internal override void Draw(DrawParameters drawParam)
		{
			Brush brush = Selected ? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
			PointF screenPt = drawParam.DrawingToScreen(m_point);
			bool drawCircle = false;
			int halfSize = 0;
			int fullSize = 1;

			switch(m_style)
			{
				case DotStyle.SmallRect:
					halfSize = 1;
					fullSize = 3;
					break;

				case DotStyle.MediumRect:
					halfSize = 2;
					fullSize = 5;
					break;

				case DotStyle.LargeRect:
					halfSize = 3;
					fullSize = 7;
					break;

				case DotStyle.SmallCircle:
					drawCircle = true;
					halfSize = 1;
					fullSize = 3;
					break;

				case DotStyle.MediumCircle:
					drawCircle = true;
					halfSize = 2;
					fullSize = 5;
					break;

				case DotStyle.LargeCircle:
					drawCircle = true;
					halfSize = 3;
					fullSize = 7;
					break;
			}

			/* Reset image transform to identity matrix */
			drawParam.UseIdentityMatrix();

			// Adding 0.5 before truncating rounds a non-negative coordinate to the nearest pixel;
			// e.g. MediumRect at (10.6, 4.2) gives a 5x5 box from (9, 2), centred on pixel (11,
			// 4). An unlisted style keeps the 1x1 default.
			Rectangle box = new Rectangle((int)(screenPt.X + 0.5F) - halfSize, (int)(screenPt.Y + 0.5F) - halfSize, fullSize, fullSize);
			if(drawCircle)
			{
				drawParam.Graphics.FillEllipse(brush, box);
			}
			else
			{
				drawParam.Graphics.FillRectangle(brush, box);
			}
		}

		internal override bool IsPointOnShape(FindItemParameters param)
		{
			return param.IsPointOnDot(m_point, m_style);
		}

		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if(!param.InitialBoundCheck(Bound, -1))
				return;

			if(param.IsPointInBox(m_point))
				param.AddItem(Id);
		}

		internal override RectangleF GetRotatedBoundRect(System.Drawing.Drawing2D.Matrix mat)
		{
			// Temp.pt1 is a shared scratch array that each call overwrites, and TransformPoints
			// changes it in place.
			Temp.pt1[0] = m_point;
			mat.TransformPoints(Temp.pt1);

			return new RectangleF(Temp.pt1[0], new SizeF(0.0F, 0.0F));
		}
	}
}
