using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	// An instance of this class is used by the method 'FindItemFromPoint'.
	// The code for 'isPointOnArc' assumes the drawing's tranformation matrix
	//  will not cause flipping of the X or Y axis or both. The same is true
	//  for the code in 'isPointOnShape' when the shape contains an arc.

	/// <summary>
	/// Contains the information required for shape hit testing.
	/// </summary>
	internal class FindItemParameters
	{
		private Drawing m_drawing;
		private PointF m_point;
		private PointF m_screenPoint;
		private float m_tolerance;
		private Graphics m_graphics;
		private Pen m_pathPen;
		private int m_penId;
		private PenAlignment m_penAlign;
		private float m_penWidth;

		/// <summary>
		/// Constructor, the 'point' paramenter is in client window coordinates.
		/// </summary>
		/// <param name="drawing">the drawing</param>
		/// <param name="screenPoint">point in screen coordinates</param>
		public FindItemParameters(Drawing drawing, Point screenPoint)
		{
			m_drawing = drawing;
			// Converts the screen pick point to drawing coordinates and fills m_tolerance in
			// drawing units, so every later distance test compares like with like.
			m_point = m_drawing.Presentation.GetDrawingPickPoint(screenPoint, out m_tolerance);
			m_screenPoint = screenPoint;
			// -1 matches the "no pen" id, so the first InitialBoundCheck with a real pen reloads
			// the cached pen data, and a first call with -1 keeps width 0 and centre alignment.
			m_penId = -1;
			m_penAlign = PenAlignment.Center;
			m_penWidth = 0.0f;
		}

		/// <summary>
		/// Tidy up after testing completed.
		/// </summary>
		public void Complete()
		{
			// The widened outline pen is created lazily by IsPointInPath and is owned by this
			// object, so Complete must be called once per hit-test pass to release it.
			if (m_pathPen != null)
			{
				m_pathPen.Dispose();
			}
		}

		/// <summary>
		/// Reference to the drawing.
		/// </summary>
		public Drawing Drawing
		{
			get { return m_drawing; }
		}

		/// <summary>
		/// The point to test against each shape (in drawing coordinates).
		/// </summary>
		public PointF Point
		{
			get { return m_point; }
		}

		/// <summary>
		/// The tolerance to use e.g. used to determine how close the point have to be to a line to be considered a hit.
		/// </summary>
		public float Tolerance { get { return m_tolerance; } }

		/// <summary>
		/// This function is used to do an initial rectangle bound test to see if the point is inside or close to the outside edge of the rect
		/// </summary>
		/// <param name="rect">The rect to test against.</param>
		/// <param name="penId">The pen used to draw the shape, or -1 if no pen was used.</param>
		/// <returns>true if the rect bound test succeeds.</returns>
		internal bool InitialBoundCheck(RectangleF rect, int penId)
		{
			// don't even bother testing items with an empty bound
			if (rect.X == 0 && rect.Y == 0 && rect.Width == 0 && rect.Height == 0)
			{
				return false;
			}

			// does the rect inflated by the tolerance intersect the pick point ?
			Pen pen;
			// Pen data is cached by id, so consecutive items sharing a pen skip the lookup; the
			// alignment and width found here drive every later Is... test until the next bound
			// check.
			if (penId != m_penId)
			{
				// The outline pen's width depends on the previous pen's width, so it must be
				// dropped whenever the pen id changes or IsPointInPath would test with a stale
				// width.
				if (m_pathPen != null)
				{
					m_pathPen.Dispose();
					m_pathPen = null;
				}
				if (penId == -1)
				{
					m_penAlign = PenAlignment.Center;
					m_penWidth = 0.0f;
				}
				else
				{
					pen = Drawing.GetPen(penId);
					m_penAlign = pen.Alignment;
					m_penWidth = pen.Width;
				}
				m_penId = penId;
			}

			// Inflating by the full pen width, not half, also covers inset pens and gives a
			// margin. For example, with tolerance 2 and pen width 4, a 10x10 rect at the origin
			// becomes (-6,-6) to (16,16).
			float inflate = m_tolerance + m_penWidth;
			rect.Inflate(inflate, inflate);
			return rect.Contains(m_point);
		}

		/// <summary>
		/// Test if a stright unbroboken line passes (within m_tolerance) through point.
		/// </summary>
		/// <param name="ptA">Line start.</param>
		/// <param name="ptB">Line end.</param>
		/// <returns>true if point m_point lies on the line.</returns>
		internal bool IsPointOnLine(PointF ptA, PointF ptB)
		{
			// m_penWidth is the value set by the last InitialBoundCheck, so this must run after
			// that check for the same item.
			Line line = new Line(ptA, ptB, m_penWidth);
			return line.IsPointOnLine(m_point, m_tolerance);
		}

		/// <summary>
		/// Test if a point lies inside (or close to the outisde of) a circle
		/// </summary>
		/// <param name="point">Centre of circle.</param>
		/// <param name="radius">Radius of circle.</param>
		/// <param name="isSolid">true if shape is solid and pen insde or centre aligned so all of m_point iside circle must hit.</param>
		/// <returns>true if the displacment of the pick point from the centre of the circle is less than the radius + m_tolerance,
		/// and if the shape is not solid, greater then minimum (radius - m_tolerance - penWidth) allowing for the pen width and the pen alignment</returns>
		internal bool IsPointInCircle(PointF point, float radius, bool isSolid)
		{
			float minRadius = 0.0f;
			// For a solid shape minRadius stays 0, so any point from the centre out to maxRadius
			// is a hit.
			if (!isSolid)
			{
				// radii adjusted for pen width and tolerance, no need to do this for a solidly filled shape though as m_tolerance not involved
				// the pen draws so that is extends to the given distance from the expected outline on the outside of the shape.
				minRadius = radius - m_tolerance;
				if (m_penWidth != 0.0)
				{
					// An inset pen is drawn wholly inside the outline, so the band reaches a full
					// pen width inwards. A centre pen reaches half a width each way, and an inset
					// pen adds nothing outside.
					if (m_penAlign == PenAlignment.Inset)
					{
						minRadius -= m_penWidth;
					}
					else
					{
						minRadius -= m_penWidth * 0.5f;
					}
				}
			}

			// Example: radius 10, tolerance 1, centre pen width 2 gives a hit band from 8 to 12
			// when the circle is not solid.
			float maxRadius = radius + m_tolerance;
			if (m_penWidth != 0.0f && m_penAlign != PenAlignment.Inset)
			{
				maxRadius += m_penWidth / 2.0f;
			}

			// test is complicated by the pen width and pen align
			//  the particular combinations used are not very precise, but the pick tolerance will correct for that!
			float dist = Geom.VectorLength(point, m_point);
			// A non-solid circle whose minRadius goes negative (a small radius with a large
			// tolerance) behaves like a solid one.
			return dist <= maxRadius && dist >= minRadius;
		}

		/// <summary>
		/// Test if a point is inside an ellipse.
		/// </summary>
		/// <param name="point">Centre of ellipse.</param>
		/// <param name="a">major axis of ellipse.</param>
		/// <param name="b">minor axis of ellipse.</param>
		/// <param name="isSolid">true if shape is solid and pen inside or centre aligned so all of m_point iside circle must hit.</param>
		/// <returns>true if the displacement of the pick point from the centre of the ellipse is less than the radius + m_tolerance,
		/// and if the shape is not solid, greater then minimum (radius - m_tolerance - penWidth) allowing for the pen width and the pen alignment.</returns>
		internal bool IsPointInEllipse(PointF point, float a, float b, bool isSolid)
		{
			float a2 = 0.0f, b2 = 0.0f;
			if (!isSolid)
			{
				a2 = a - m_tolerance;
				b2 = b - m_tolerance;
				if (m_penWidth != 0)
				{
					if (m_penAlign == PenAlignment.Inset)
					{
						a2 -= m_penWidth;
						b2 -= m_penWidth;
					}
					else
					{
						a2 -= m_penWidth * 0.5f;
						b2 -= m_penWidth * 0.5f;
					}
				}
			}

			// The inner axes a2 and b2 follow the same pen rules as IsPointInCircle, applied to
			// each semi-axis separately.
			float a3 = a + m_tolerance;
			float b3 = b + m_tolerance;
			if (m_penWidth != 0 && m_penAlign != PenAlignment.Inset)
			{
				a3 += m_penWidth / 2.0f;
				b3 += m_penWidth / 2.0f;
			}

			// The squared offsets are reused for both the outer and inner ellipse tests, which
			// skips square roots.
			float xdiff = (point.X - m_point.X) * (point.X - m_point.X);
			float ydiff = (point.Y - m_point.Y) * (point.Y - m_point.Y);

			if (xdiff / (a3 * a3) + ydiff / (b3 * b3) > 1.0f)
			{
				return false;
			}

			// The inner rejection runs only when both inner axes stay positive; otherwise a thin
			// or solid ellipse counts as filled out to the outer edge.
			if (a2 > 0.0f && b2 > 0.0f)
			{
				if (xdiff / (a2 * a2) + ydiff / (b2 * b2) < 1.0f)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Test if a point lies inside or close to the outline of a polygon
		/// </summary>
		/// <param name="apt">array of points, defining the polygon.</param>
		/// <param name="bSolid">true if shape is solid and pen inside or centre aligned so all of m_point iside circle must hit..</param>
		/// <returns>true if the shape is not solid but the point is inside for a solid shape, or is within the outline (lines) of the polygon.</returns>
		internal bool IsPointInPolygon(PointF[] apt, bool bSolid)
		{
			// An inset pen lies inside the polygon, so a point outside the polygon cannot touch
			// it; the inside test is used to reject early.
			bool adjustForInsetPen = (m_penAlign == PenAlignment.Inset && m_penWidth > 0.0f);
			bool bInside;
			if (bSolid || adjustForInsetPen)
			{
				// Point is in solid area of poly
				bInside = Geom.IsPointInPoly(m_point, apt, m_tolerance);
				if (bSolid)
				{
					// Point is in or close to solid area of poly
					if (bInside) return true;
					// A solid polygon with no pen, or with an inset pen, has nothing drawn outside
					// its area, so a miss on the area is final.
					if (adjustForInsetPen || m_penWidth == 0) return false;
				}
				else
				{
					// Outside, so no chance of being close to an inset outline
					if (!bInside) return false;
				}
			}

			// Check if point lies on lines of polygon
			Line line = new Line();
			// The edge test is taken to treat the width as centred on the edge, so an inset pen is
			// doubled so the inner side still covers the full pen width.
			line.m_fWidth = adjustForInsetPen ? (2.0f * m_penWidth) : m_penWidth;
			int nLines = apt.Length;
			for (int i = 0; i < nLines; i++)
			{
				line.m_ptA = apt[i];
				// The modulo wraps the last vertex back to the first, so the closing edge is
				// tested too.
				line.m_ptB = apt[(i + 1) % nLines];
				if (line.IsPointOnLine(m_point, m_tolerance)) return true;
			}

			// Must not be in or close to the polygon
			return false;
		}

		/// <summary>
		/// Test if the point is on/close to an arc.
		/// </summary>
		/// <param name="centre">The centre of the ellipse.</param>
		/// <param name="a">The major axis of the ellipse.</param>
		/// <param name="b">The minor axis of the ellipse.</param>
		/// <param name="startAngle">Start angle (degress).</param>
		/// <param name="sweepAngle">Sweep angle (degress).</param>
		/// <returns>true if test point </returns>
		internal bool IsPointOnArc(PointF centre, float a, float b, float startAngle, float sweepAngle)
		{
			// Vector from ellipse centre to test point.
			double dx = m_point.X - centre.X;
			double dy = m_point.Y - centre.Y;
			// The angle is taken to the test point itself, not the ellipse's parametric angle, so
			// for a non-circular ellipse the distance is only approximate.
			double rad = Math.Atan2(dy, dx);

			// Generate the circumferential point on the ellipse.
			// Using (k * cos, k * sin) as (x, y) derivations (for k = const)
			// are in U and V in figure 0.6 in dr Dobb's journal Jun 2001 :-
			//  http://www.ddj.com/articles/2001/0106i/0106i.htm
			double xp = a * Math.Cos(rad);
			double yp = b * Math.Sin(rad);

			double xdiff = (xp - dx);
			double ydiff = (yp - dy);
			double dist = Math.Sqrt(xdiff * xdiff + ydiff * ydiff);

			// Only the part of the ellipse between startAngle and startAngle + sweepAngle is
			// tested; a sweep of a full turn or more covers the whole ellipse.
			if (Math.Abs(sweepAngle) < 360.0f)
			{
				double deg = rad * 180.0 / Math.PI;
				double start = sweepAngle < 0.0f ? startAngle + sweepAngle : startAngle;
				double offset = (deg - start) % 360.0;
				if (offset < 0.0)
				{
					offset += 360.0;
				}
				if (offset > Math.Abs(sweepAngle))
				{
					return false;
				}
			}

			return dist < m_penWidth * 0.5 + m_tolerance;
		}

		internal bool IsPointInPath(GraphicsPath path, bool isSolid)
		{
			// The hit-test Graphics is fetched once and kept for later paths in the same pass.
			if (m_graphics == null)
			{
				m_graphics = m_drawing.Presentation.GetBackBufferForHitTest();
			}

			// test for point inside solid poly e.g. text item
			if (isSolid && path.IsVisible(m_point, m_graphics))
			{
				return true;
			}

			// for text, the font does not get stroked with any outline pen
			// but we'll do an outline path test anyway to be consistent
			// with arcs, etc.
			if (m_penId != -1)
			{
				if (m_pathPen == null)
				{
					// The pen is widened by the tolerance on both sides. Example: pen width 3 and
					// tolerance 1.5 give a test pen 6 wide.
					m_pathPen = new Pen(Color.White, m_penWidth + 2.0f * m_tolerance);
				}

				return path.IsOutlineVisible(m_point, m_pathPen, m_graphics);
			}
			// No outline pen, no hit test
			return false;
		}


		internal bool IsPointOnDot(PointF point, DotStyle style)
		{
			PointF vec = new PointF(m_point.X - point.X, m_point.Y - point.Y);
			if (Geom.VectorLength(vec) < m_tolerance)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Test if a tested point lies inside or close to a rectangle of a specified size in pixels and drawn with a specified centre. (i.e. an icon)
		/// </summary>
		/// <param name="drawingPoint">The centre point of the rectangle point in drawing coordinates.</param>
		/// <param name="pixelBox">The size in pixels of the rectangle.</param>
		/// <returns>true if the tested point lies within the rectangle defined by the paramaters.</returns>
		internal bool IsPointOnPixelBasedRectangle(PointF drawingPoint, RectangleF pixelBox)
		{
			Temp.pt1[0] = drawingPoint;
			// Temp.pt1 is a shared scratch buffer, so the transformed centre must be read back
			// before anything else uses it.
			Drawing.Presentation.DrawingToScreenMatrix.TransformPoints(Temp.pt1); // get the screen coords of the item centre
			RectangleF rect = pixelBox;
			rect.Offset(Temp.pt1[0]);
			// Example: a 16x16 box offset by (-8,-8) becomes 18x18, so the test point can sit up
			// to one pixel outside the drawn box.
			rect.Inflate(1.0f, 1.0f); // inflate slightly to allow for roundings errors
			return rect.Contains(m_screenPoint);
		}
	}
}
