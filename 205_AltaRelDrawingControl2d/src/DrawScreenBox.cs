/*
 * Outlines a rectangle in blue, given directly in screen pixels, with the drawing transform reset
 * to identity first. It has a null id and takes part in no hit or polygon tests.
 */
using System.Drawing;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	class DrawScreenBox : Item
	{
		Rectangle m_rect;

		public DrawScreenBox(Rectangle rectangle)
			: base(null)
		{
			m_rect = rectangle;
		}

		internal override void Draw(DrawParameters drawParam)
		{
			drawParam.UseIdentityMatrix();
			drawParam.Graphics.DrawRectangle(new Pen(Color.Blue), m_rect);
		}

		internal override bool IsPointOnShape(FindItemParameters param)
		{
			return false;
		}

		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
		}

		internal override RectangleF GetRotatedBoundRect(System.Drawing.Drawing2D.Matrix mat)
		{
			RectangleF rect = new RectangleF();
			Geom.SetRectNull(ref rect);
			return rect;
		}
	}
}
