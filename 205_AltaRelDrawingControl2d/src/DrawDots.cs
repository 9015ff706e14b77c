/*
 * Holds many dots of one style and brush as a single item, drawn and tested like one dot repeated
 * over each point. The whole set is selected, hit or matched by a polygon as one unit under one
 * id.
 */
using System.Drawing;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	class DrawDots : Item
	{
		DotStyle m_style;
		int m_brushId;
		PointF[] m_points;

		internal DrawDots(object id, int brushId, DotStyle style, PointF[] points)
			: base(id)
		{
			m_style = style;
			m_brushId = brushId;
			// Copied so later changes to the caller's array do not alter the stored dots or the
			// bound computed from them.
			m_points = (PointF[]) points.Clone();
			Bound = Geom.MakeBoundRect(m_points);
		}

		internal override void Draw(DrawParameters drawParam)
		{
			Brush brush = Selected ? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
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
					halfSize = 1;
					fullSize = 3;
					drawCircle = true;
					break;

				case DotStyle.MediumCircle:
					halfSize = 2;
					fullSize = 5;
					drawCircle = true;
					break;

				case DotStyle.LargeCircle:
					halfSize = 3;
					fullSize = 7;
					drawCircle = true;
					break;
			}

			/* Reset image transform to identity matrix */
			drawParam.UseIdentityMatrix();

			foreach(PointF pt in m_points)
			{
				PointF screenPt = drawParam.DrawingToScreen(pt);
				// Same pixel box as a single dot: the rounded screen point minus halfSize,
				// fullSize pixels square.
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
		}

		internal override bool IsPointOnShape(FindItemParameters param)
		{
			foreach(PointF pt in m_points)
			{
				// Stops at the first dot that is hit.
				if(param.IsPointOnDot(pt, m_style))
					return true;
			}

			return false;
		}

		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if(!param.InitialBoundCheck(Bound, -1))
				return;

			foreach(PointF pt in m_points)
			{
				if(param.IsPointInBox(pt))
				{
					// The break adds the id at most once, however many dots lie in the box.
					param.AddItem(Id);
					break;
				}
			}
		}

		internal override RectangleF GetRotatedBoundRect(System.Drawing.Drawing2D.Matrix mat)
		{
			// TransformPoints works in place, so transforming a copy keeps m_points in drawing
			// coordinates.
			PointF[] rotated = (PointF[]) m_points.Clone();
			mat.TransformPoints(rotated);
			return Geom.MakeBoundRect(rotated);
		}
	}
}
