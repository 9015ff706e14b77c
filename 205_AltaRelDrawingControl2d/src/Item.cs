using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	internal abstract class Item
	{
		private object m_id;
		private RectangleF m_bound;
		private bool m_isSelected; // true if item is selected
		/// <summary>
		/// This buffer is static, so all items share it; it is not safe to use from more than one
		/// thread.
		/// </summary>
		protected static PointF[] m_tempPointBuffer = new PointF[0];

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal abstract void Draw(DrawParameters drawParam);

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit test.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal abstract bool IsPointOnShape(FindItemParameters param);

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for in poly test.</param>
		internal abstract void DoInPolyTest(FindItemsInPolyParameters param);

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal abstract RectangleF GetRotatedBoundRect(Matrix mat);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">The unique id of the item</param>
		public Item(object id)
		{
			m_id = id;
			// A null rect marks a bound that has not been calculated yet; derived constructors
			// replace it.
			Geom.SetRectNull(ref m_bound); // +ve m_width indicates valid bound
		}

		/// <summary>
		/// Dispose of managed objects.
		/// </summary>
		internal virtual void DisposeManaged()
		{
		}

		/// <summary>
		/// Item drawing id.
		/// </summary>
		internal object Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// The area (AABB) of the item.
		/// </summary>
		internal RectangleF Bound
		{
			get { return m_bound; }
			set { m_bound = value; }
		}

		/// <summary>
		/// If true draw item using selection colours.
		/// </summary>
		internal bool Selected
		{
			get { return m_isSelected; }
			set { m_isSelected = value; }
		}

		/// <summary>
		/// calculates the AABB of an array of points.
		/// </summary>
		/// <param name="points">the array of points to bound.</param>
		protected void CalcBounds(PointF[] points)
		{
			int n = points.Length;

			if (n == 0)
			{
				Geom.SetRectNull(ref m_bound); // rect with -ve width is invalid
				return;
			}

			PointF min, max;
			min = max = points[0];
			PointF k;

			for (int i = 1; i < n; i++)
			{
				k = points[i];
				// The else-if is safe because min and max both start at the first point, so one
				// value cannot be both a new minimum and a new maximum.
				if (k.X < min.X)
				{
					min.X = k.X;
				}
				else if (k.X > max.X)
				{
					max.X = k.X;
				}
				if (k.Y < min.Y)
				{
					min.Y = k.Y;
				}
				else if (k.Y > max.Y)
				{
					max.Y = k.Y;
				}
			}

			// All points coinciding counts as no bound, so a zero-length shape is never tested or
			// selected.
			if (min == max)
			{
				Geom.SetRectNull(ref m_bound); // rect with -ve width is invalid
				return;
			}

			m_bound.X = min.X;
			m_bound.Y = min.Y;
			m_bound.Width = max.X - min.X;
			m_bound.Height = max.Y - min.Y;
		}
	}

	internal abstract class LineBasedItem : Item
	{
		protected PointF[] m_points;
		protected int m_penId;

		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="points">The points in world coords that collecitvely define the line(s).</param>
		public LineBasedItem(object id, int penId, PointF[] points)
			: base(id)
		{
			m_points = points;
			// The array is held by reference, not copied, so the bound reflects the points only as
			// they were at construction.
			CalcBounds(m_points);
			m_penId = penId;
		}

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			return Geom.MakeRotatedBound(m_points, mat);
		}
	}

	//-------------------------------------------------------------DrawLine--------------------------------------------------

	/// <summary>
	/// Handles lines of all kinds (all drawing and setup code is shared for efficiency).
	/// </summary>
	internal class DrawLine : LineBasedItem
	{

		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="pt">points that collectively define the line.</param>
		public DrawLine(object id, int penId, PointF[] pt)
			: base(id, penId, pt)
		{
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
			// Solid pens draw under the world transform so they scale with the drawing. Dashed
			// pens are drawn in screen space with an identity transform, so the dash length stays
			// constant in pixels at any zoom.
			if (pen.DashStyle == DashStyle.Solid)
			{
				drawParam.UseTransformMatrix();
				// Only the first two points are used; the base class does not check the count.
				drawParam.Graphics.DrawLine(pen, m_points[0], m_points[1]);
			}
			else
			{
				drawParam.UseIdentityMatrix();
				Temp.pt2[0] = m_points[0];
				Temp.pt2[1] = m_points[1];
				drawParam.DrawingToScreenUsingParamArray(Temp.pt2);
				drawParam.Graphics.DrawLine(pen, Temp.pt2[0], Temp.pt2[1]);
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit test.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}
			return param.IsPointOnLine(m_points[0], m_points[1]);
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for in poly test.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			if (param.IsLineInBox(m_points[0], m_points[1]))
			{
				param.AddItem(Id);
			}
		}
	}

	/// <summary>
	/// DrawLines of all kinds (all drawing and setup code is shared for efficiency).
	/// </summary>
	internal class DrawLines : LineBasedItem
	{

		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="points">points that collectively define the line.</param>
		public DrawLines(object id, int penId, PointF[] points)
			: base(id, penId, points)
		{
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
			int n;

			if (pen.DashStyle == DashStyle.Solid)
			{
				drawParam.UseTransformMatrix();
				// Points are taken in pairs as separate segments, so the length must be even or
				// m_points[n + 1] goes out of range.
				for (n = 0; n < m_points.Length; n += 2)
				{
					drawParam.Graphics.DrawLine(pen, m_points[n], m_points[n + 1]);
				}
			}
			else
			{
				drawParam.UseIdentityMatrix();
				PointF[] pts = drawParam.DrawingToScreen(m_points);
				for (n = 0; n < m_points.Length; n += 2)
				{
					drawParam.Graphics.DrawLine(pen, pts[n], pts[n + 1]);
				}
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit test.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			int n = m_points.Length;
			for (int i = 0; i < n; i += 2)
			{
				if (param.IsPointOnLine(m_points[i], m_points[i + 1]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for in poly test.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			int n = m_points.Length;
			for (int i = 0; i < n; i += 2)
			{
				if (param.IsLineInBox(m_points[i], m_points[i + 1]))
				{
					param.AddItem(Id);
					return;
				}
			}
		}
	}

	/// <summary>
	/// DrawPolyline of all kinds (all drawing and setup code is shared for efficiency).
	/// </summary>
	internal class DrawPolyline : LineBasedItem
	{
		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="points">points that collectively define the line.</param>
		public DrawPolyline(object id, int penId, PointF[] points)
			: base(id, penId, points)
		{
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
			if (pen.DashStyle == DashStyle.Solid)
			{
				drawParam.UseTransformMatrix();
				drawParam.Graphics.DrawLines(pen, m_points);
			}
			else
			{
				drawParam.UseIdentityMatrix();
				PointF[] pts = drawParam.DrawingToScreen(m_points);
				drawParam.Graphics.DrawLines(pen, pts);
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit test.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			int n = m_points.Length;
			// Consecutive points are joined. With fewer than two points the loop does not run and
			// nothing is hit.
			for (int i = 0; i < n - 1; i++)
			{
				if (param.IsPointOnLine(m_points[i], m_points[i + 1]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for in poly test.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			int n = m_points.Length;
			for (int i = 0; i < n - 1; i++)
			{
				if (param.IsLineInBox(m_points[i], m_points[i + 1]))
				{
					param.AddItem(Id);
					return;
				}
			}
		}
	}

	//-------------------------------------------------------------DrawPolygon--------------------------------------------------

	/// <summary>
	/// Handles polygons.
	/// </summary>
	internal class DrawPolygon : DrawPolyline
	{
		protected int m_brushId; // to draw solid polygon interior, or -1 for no fill

		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="brushId">id of brush to fill shape with, or -1 for no solid fill.</param>
		/// <param name="points">points that collectively define the polygon outline.</param>
		public DrawPolygon(object id, int penId, int brushId, PointF[] points)
			: base(id, penId, points)
		{
			m_brushId = brushId;
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			if (m_brushId != -1)
			{
				Brush brush = (Selected) ? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
				// The brush and pen each use the transform, so the fill is drawn before the
				// outline and the outline stays on top.
				if (brush != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.FillPolygon(brush, m_points);
				}
			}

			if (m_penId != -1)
			{
				Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
				if (pen != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.DrawPolygon(pen, m_points);
				}
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			// A brush id other than -1 makes the interior count as a hit.
			return param.IsPointInPolygon(m_points, m_brushId != -1);
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			if (param.IsPolygonInBox(m_points))
			{
				param.AddItem(Id);
			}
		}
	}

	/// <summary>
	/// Base class for DrawEllipse and DrawCircle.
	/// </summary>
	internal abstract class DrawCircularItem : Item
	{
		protected PointF m_centre;
		protected int m_penId;
		protected int m_brushId;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="brushId">id of brush to fill shape with, or -1 for no solid fill.</param>
		public DrawCircularItem(object id, int penId, int brushId)
			: base(id)
		{
			m_penId = penId;
			m_brushId = brushId;
		}
	}

	/// <summary>
	/// Handles circles.
	/// </summary>
	internal class DrawCircle : DrawCircularItem
	{
		protected float m_radius;

		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="brushId">id of brush to fill shape with, or -1 for no solid fill.</param>
		/// <param name="centre">Centre of circle.</param>
		/// <param name="radius">Radius of circle.</param>
		public DrawCircle(object id, int penId, int brushId, PointF centre, float radius)
			: base(id, penId, brushId)
		{
			m_brushId = brushId;
			// The bound is the circle's square, and it is also the rect passed to FillEllipse and
			// DrawEllipse.
			Bound = new RectangleF(centre.X - radius, centre.Y - radius, 2.0f * radius, 2.0f * radius);
			m_radius = radius;
			m_centre = centre;
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			if (m_brushId != -1)
			{
				Brush brush = (Selected) ? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
				if (brush != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.FillEllipse(brush, Bound);
				}
			}

			if (m_penId != -1)
			{
				Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
				if (pen != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.DrawEllipse(pen, Bound);
				}
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			return param.IsPointInCircle(m_centre, m_radius, m_brushId != -1);
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			if (param.IsCircleInBox(m_centre, m_radius))
			{
				param.AddItem(Id);
			}
		}

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			Temp.pt1[0] = m_centre;
			mat.TransformPoints(Temp.pt1);
			// Only the centre is transformed; the radius is kept in untransformed units, so this
			// holds only for a transform without scaling.
			return new RectangleF(Temp.pt1[0].X - m_radius, Temp.pt1[0].Y - m_radius, 2.0f * m_radius, 2.0f * m_radius);
		}
	}

	/// <summary>
	/// Code to draw an ellipse outline or a solid ellipse.
	/// </summary>
	internal class DrawEllipse : DrawCircularItem
	{
		// half the width of the ellipse
		protected float m_a;
		// half the height of the ellipse
		protected float m_b;
		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="brushId">id of brush to fill shape with, or -1 for no solid fill.</param>
		/// <param name="centre">Centre of ellipse.</param>
		/// <param name="a">Major axis of ellipse.</param>
		/// <param name="b">Minor axis of ellipse.</param>
		public DrawEllipse(object id, int penId, int brushId, PointF centre, float a, float b)
			: base(id, penId, brushId)
		{
			m_brushId = brushId;
			Bound = new RectangleF(centre.X - a, centre.Y - b, 2.0f * a, 2.0f * b);
			m_a = a;
			m_b = b;
			m_centre = centre;
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			if (m_brushId != -1)
			{
				Brush brush = (Selected) ? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
				if (brush != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.FillEllipse(brush, Bound);
				}
			}

			if (m_penId != -1)
			{
				Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
				if (pen != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.DrawEllipse(pen, Bound);
				}
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit testing.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			return param.IsPointInEllipse(m_centre, m_a, m_b, m_brushId != -1);
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			// Only the ellipse centre is tested, using the pick tolerance.
			if (param.IsPointInBox(m_centre))
			{
				param.AddItem(Id);
			}
		}

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			Temp.pt1[0] = m_centre;
			mat.TransformPoints(Temp.pt1);
			// As for circles, only the centre moves; the axes are not rotated or scaled.
			return new RectangleF(Temp.pt1[0].X - m_a, Temp.pt1[0].Y - m_b, 2.0f * m_a, 2.0f * m_b);
		}
	}

	/// <summary>
	/// Code to draw a arc outline.
	/// </summary>
	internal class DrawArc : Item
	{
		private int m_penId;
		private RectangleF m_box;
		private float m_startAngle;
		private float m_sweepAngle;
		// data to perform hit testing
		private PointF m_centre;
		private float m_a;
		private float m_b;
		private PointF[] m_points;

		/// <summary>
		/// Construct the point list.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">id of pen to draw with.</param>
		/// <param name="box">Ellipse of which the arc is a part.</param>
		/// <param name="startAngle">Angle to start drawing from in degrees (0 == horizontal).</param>
		/// <param name="sweepAngle">Angle to stop drawing at.</param>
		public DrawArc(object id, int penId, RectangleF box, float startAngle, float sweepAngle)
			: base(id)
		{
			m_penId = penId;
			m_box = box;
			m_startAngle = startAngle;
			m_sweepAngle = sweepAngle;

			// Five points plus four for every full 90 degrees of sweep. Example: sweep 200 gives 5
			// + 4*2 = 13 points, 12 steps of about 16.7 degrees.
			int n = 5 + 4 * (int)(Math.Abs(sweepAngle) / 90.0f);
			m_points = new PointF[n];
			m_a = m_box.Width * 0.5f;
			m_b = m_box.Height * 0.5f;
			m_centre = new PointF(m_box.Left + m_a, m_box.Top + m_b);
			// The sweep is divided over n - 1 steps so the last point lands exactly on the arc's
			// end angle.
			double step = (double)(sweepAngle * Math.PI / (180.0 * (n - 1)));
			for (int i = 0; i < n; i++)
			{
				double rad = startAngle * Math.PI / 180.0 + i * step;
				// This is the parametric angle on the ellipse, which only matches GDI+'s DrawArc
				// angles when the box is a circle.
				m_points[i].X = m_centre.X + (float)(m_a * Math.Cos(rad));
				m_points[i].Y = m_centre.Y + (float)(m_b * Math.Sin(rad));
			}

			// m_box is the bound of the full ellipse, not the arc subset (FindItemsInPolyParameters requires the bound of the actual arc)
			Bound = Geom.MakeBoundRect(m_points);

		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
			if (pen != null)
			{
				drawParam.UseTransformMatrix();
				drawParam.Graphics.DrawArc(pen, m_box, m_startAngle, m_sweepAngle);
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			return param.IsPointOnArc(m_centre, m_a, m_b, m_startAngle, m_sweepAngle);
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			int n = m_points.Length;
			// pick two opposite limits and the middle to make sure that this specific subset of the bound ellipse lies is within the selection poly
			if (param.IsPointInBox(m_points[0]) || param.IsPointInBox(m_points[n - 1]) || param.IsPointInBox(m_points[n / 2]))
			{
				param.AddItem(Id);
			}
		}

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			return Geom.MakeRotatedBound(m_points, mat);
		}
	}

	/// <summary>
	/// Code to draw a composed closed or opend shape.
	/// </summary>
	internal class DrawShape : Item
	{
		private GraphicsPath m_path; //!< The GrpahicsPath that defines the outline and (if closed) interior of the shape.
		private int m_penId;
		private int m_brushId;

		/// <summary>
		/// Constructor, the path is built using repeated calls to 'AddLine' etc via 'AddPathItem'.
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">The pen to draw the outline of the shape with, (-1 for no outline).</param>
		/// <param name="brushId">The brush to fill the shape with (-1 for no fill).</param>
		internal DrawShape(object id, int penId, int brushId)
			: base(id)
		{
			m_penId = penId;
			m_brushId = brushId;
			m_path = new GraphicsPath();
			// The figure opened here is closed in BuildComplete, so every path becomes closed,
			// even when it is used as an outline.
			m_path.StartFigure();
		}

		/// <summary>
		/// Finishes the GraphicsPath object.
		/// </summary>
		internal void BuildComplete()
		{
			m_path.CloseFigure();
			// The bound exists only once BuildComplete has run; before that the null bound rejects
			// all hit tests.
			Bound = m_path.GetBounds();
		}

		/// <summary>
		/// Disposes of the GraphicsPath object.
		/// </summary>
		internal override void DisposeManaged()
		{
			if (m_path != null)
			{
				m_path.Dispose();
				m_path = null;
			}
		}

		/// <summary>
		/// Used in FindItemParameters::IsPointInPath and DrawParameters::IsPointInPath, public access allows code that
		/// does not trug the Drawing class to use this.
		/// </summary>
		internal GraphicsPath Path
		{
			get { return m_path; }
		}

		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			if (m_brushId != -1)
			{
				Brush brush = (Selected) ? drawParam.Drawing.GetSelectBrush(m_brushId) : drawParam.Drawing.GetBrush(m_brushId);
				if (brush != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.FillPath(brush, m_path);
				}
			}

			if (m_penId != -1)
			{
				Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
				if (pen != null)
				{
					drawParam.UseTransformMatrix();
					drawParam.Graphics.DrawPath(pen, m_path);
				}
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			// Solid means a brush is set; the outline is tested only when the last bound check's
			// pen is not -1.
			return param.IsPointInPath(m_path, m_brushId != -1);
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			// For curved paths, we'll just test the centre point
			// it would actually be better to do a line in poly using the points
			// returned by 'GetFlattenedPath'
			RectangleF bound = m_path.GetBounds();
			PointF pt = bound.Location;
			pt.X += bound.Width * 0.5f;
			pt.Y += bound.Height * 0.5f;

			if (param.IsPointInBox(pt))
			{
				param.AddItem(Id);
			}
		}

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			return m_path.GetBounds(mat);
		}
	}

	/// <summary>
	/// Code to draw a sine wave curve.
	/// </summary>
	internal class DrawSinCurve : Item
	{
		private int m_penId;
		float m_startX;
		float m_endX;
		float m_amplitude;
		float m_waveLength;
		private int m_nDivisions;
		private PointF[] m_points;

		/// <summary>
		/// Constructor, 
		/// </summary>
		/// <param name="id">id of shape.</param>
		/// <param name="penId">The pen to draw the curve with.</param>
		/// <param name="fStart">The x coordinate the curve starts at.</param>
		/// <param name="fEnd">The x coordinate the curve ends at.</param>
		/// <param name="fAmplitude">The amplitude of the wave.</param>
		/// <param name="fWaveLength">The wave length.</param>
		/// <param name="fOffset">The y offset of the wave.</param>
		/// <param name="nDivisions">The number of 'sub path' lines to use for each 'half' wave</param>
		public DrawSinCurve(object id, int penId, float fStart, float fEnd, float fAmplitude, float fWaveLength, float fOffset, int nDivisions)
			: base(id)
		{
			m_penId = penId;
			m_startX = fStart;
			m_endX = fEnd;
			m_amplitude = fAmplitude;
			m_waveLength = fWaveLength;
			m_nDivisions = nDivisions;

			List<PointF> points = new List<PointF>();

			// y = amplitude * sin(2 * PI * x / waveLength + PI / 2) + offset.

			// start
			PointF pt = new PointF();
			pt.X = fStart;
			// The +PI/2 phase makes this a cosine, so the curve starts at a peak when fStart is 0.
			// Example: wavelength 10 and 5 divisions give a step of 1.
			pt.Y = m_amplitude * (float)Math.Sin(2.0f * Math.PI / fWaveLength * pt.X + 0.5f * Math.PI) + fOffset;
			points.Add(pt);

			float step = fWaveLength / (2 * nDivisions);
			float x = fStart;
			// do-while adds at least one interior point even when the range is shorter than one
			// step, so the end point can fall before it.
			do
			{
				x += step;
				pt.X = x;
				pt.Y = m_amplitude * (float)Math.Sin(2.0f * Math.PI / fWaveLength * pt.X + 0.5f * Math.PI) + fOffset;
				points.Add(pt);
			}
			while (x + step < m_endX);

			// end
			pt.X = m_endX;
			pt.Y = m_amplitude * (float)Math.Sin(2.0f * Math.PI / fWaveLength * pt.X + 0.5f * Math.PI) + fOffset;
			points.Add(pt);

			m_points = points.ToArray();
			Bound = Geom.MakeBoundRect(m_points);
		}


		/// <summary>
		/// Draw the item.
		/// </summary>
		/// <param name="drawParam">parameters for drawing.</param>
		internal override void Draw(DrawParameters drawParam)
		{
			Pen pen = (Selected) ? drawParam.Drawing.GetSelectPen(m_penId) : drawParam.Drawing.GetPen(m_penId);
			if (pen.DashStyle == DashStyle.Solid)
			{
				drawParam.UseTransformMatrix();
				drawParam.Graphics.DrawLines(pen, m_points);
			}
			else
			{
				drawParam.UseIdentityMatrix();
				PointF[] pts = drawParam.DrawingToScreen(m_points);
				drawParam.Graphics.DrawLines(pen, pts);
			}
		}

		/// <summary>
		/// Test if a point is on a shape (to perform hit testing).
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		/// <returns>true if the point is inside or close to the outline of the shape, with respect to the testing tolerance</returns>
		internal override bool IsPointOnShape(FindItemParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return false;
			}

			int n = m_points.Length;
			for (int i = 0; i < n - 1; i++)
			{
				if (param.IsPointOnLine(m_points[i], m_points[i + 1]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Test if a shape is contained (just touching counts too) by a polygonal region.
		/// </summary>
		/// <param name="param">parameters for hit-testing.</param>
		internal override void DoInPolyTest(FindItemsInPolyParameters param)
		{
			if (!param.InitialBoundCheck(Bound, m_penId))
			{
				return;
			}

			int n = m_points.Length;
			for (int i = 0; i < n - 1; i++)
			{
				if (param.IsLineInBox(m_points[i], m_points[i + 1]))
				{
					param.AddItem(Id);
					return;
				}
			}
		}

		/// <summary>
		/// Returns the bounding box to use when the shape is transformed by mat, allowing for the pen drawn width.
		/// </summary>
		/// <param name="mat">The transform of interest.</param>
		/// <returns>The calculated bounidng box.</returns>
		internal override RectangleF GetRotatedBoundRect(Matrix mat)
		{
			return Geom.MakeRotatedBound(m_points, mat);
		}
	}
}
