using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AltaRel.Geometry
{
	/// <summary>
	/// Direction flags of an angle: the signs of its cosine (X) and sine (Y).
	/// </summary>
	[Flags]
	public enum Quadrant
	{
		None,
		X_Pos = 0x01,
		X_Neg = 0x02,
		X_Zero = 0x04,
		Y_Pos = 0x08,
		Y_Neg = 0x10,
		Y_Zero = 0x20,
	}

	/// <summary>
	/// Static 2D geometry helpers on System.Drawing types. A rectangle with a negative width is
	/// the "null" rectangle: no bound at all.
	/// </summary>
	public static class Geom
	{
		public static void SetRectNull(ref RectangleF rect)
		{
			rect = new RectangleF(0.0f, 0.0f, -1.0f, -1.0f);
		}

		public static bool IsRectNull(RectangleF rect)
		{
			return rect.Width < 0.0f;
		}

		/// <summary>True when both dimensions are positive.</summary>
		public static bool IsSizeIn2Dims(SizeF size)
		{
			return size.Width > 0.0f && size.Height > 0.0f;
		}

		/// <summary>Union of two bounds, where a null rectangle adds nothing.</summary>
		public static RectangleF Union(RectangleF a, RectangleF b)
		{
			if (IsRectNull(a))
				return b;
			if (IsRectNull(b))
				return a;
			return RectangleF.Union(a, b);
		}

		public static PointF MidPoint(RectangleF rect)
		{
			return new PointF(rect.X + rect.Width * 0.5f, rect.Y + rect.Height * 0.5f);
		}

		public static float VectorLength(PointF vector)
		{
			return (float)Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
		}

		/// <summary>Distance between two points.</summary>
		public static float VectorLength(PointF a, PointF b)
		{
			return VectorLength(new PointF(b.X - a.X, b.Y - a.Y));
		}

		/// <summary>Axis-aligned bound of the points; null for no points.</summary>
		public static RectangleF MakeBoundRect(PointF[] points)
		{
			RectangleF rect = new RectangleF();
			if (points == null || points.Length == 0)
			{
				SetRectNull(ref rect);
				return rect;
			}
			float minX = points[0].X, maxX = minX, minY = points[0].Y, maxY = minY;
			foreach (PointF pt in points)
			{
				minX = Math.Min(minX, pt.X);
				maxX = Math.Max(maxX, pt.X);
				minY = Math.Min(minY, pt.Y);
				maxY = Math.Max(maxY, pt.Y);
			}
			return RectangleF.FromLTRB(minX, minY, maxX, maxY);
		}

		/// <summary>Bound of the points after transforming them; the caller's points are left unchanged.</summary>
		public static RectangleF MakeRotatedBound(PointF[] points, Matrix mat)
		{
			PointF[] pts = (PointF[])points.Clone();
			if (pts.Length > 0)
				mat.TransformPoints(pts);
			return MakeBoundRect(pts);
		}

		/// <summary>Bound of the rectangle's four corners after transforming them.</summary>
		public static RectangleF MakeRotatedBoundRect(RectangleF rect, Matrix mat)
		{
			if (IsRectNull(rect))
				return rect;
			return MakeRotatedBound(new PointF[] {
				new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
				new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) }, mat);
		}

		/// <summary>Mean of the polygon's vertices.</summary>
		public static PointF PolyCentre(PointF[] poly)
		{
			float x = 0.0f, y = 0.0f;
			foreach (PointF pt in poly)
			{
				x += pt.X;
				y += pt.Y;
			}
			return new PointF(x / poly.Length, y / poly.Length);
		}

		/// <summary>
		/// Which side of the line a->b the point p lies: 1 for a positive cross product (b-a)x(p-a),
		/// -1 for negative, 0 on the line.
		/// </summary>
		public static int SideOfLine(PointF a, PointF b, PointF p)
		{
			double cross = (double)(b.X - a.X) * (p.Y - a.Y) - (double)(b.Y - a.Y) * (p.X - a.X);
			return Math.Sign(cross);
		}

		/// <summary>
		/// True when the point is inside the polygon (even-odd rule), or closer than tolerance to
		/// one of its edges (the closing edge included). A zero tolerance gives the bare inside test.
		/// </summary>
		public static bool IsPointInPoly(PointF pt, PointF[] poly, float tolerance)
		{
			int n = poly.Length;
			bool inside = false;
			for (int i = 0, j = n - 1; i < n; j = i++)
			{
				PointF a = poly[i], b = poly[j];
				if ((a.Y > pt.Y) != (b.Y > pt.Y) &&
					pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			if (inside || tolerance <= 0.0f)
				return inside;
			for (int i = 0; i < n; i++)
			{
				if (Line.DistanceToSegment(pt, poly[i], poly[(i + 1) % n]) < tolerance)
					return true;
			}
			return false;
		}

		/// <summary>Direction flags of an angle in degrees; exact axis angles give the Zero flags.</summary>
		public static Quadrant QuadrantForDegree(float degrees)
		{
			double d = degrees % 360.0;
			if (d < 0.0)
				d += 360.0;
			Quadrant quad;
			if (d == 90.0 || d == 270.0)
				quad = Quadrant.X_Zero;
			else
				quad = (d < 90.0 || d > 270.0) ? Quadrant.X_Pos : Quadrant.X_Neg;
			if (d == 0.0 || d == 180.0)
				quad |= Quadrant.Y_Zero;
			else
				quad |= (d < 180.0) ? Quadrant.Y_Pos : Quadrant.Y_Neg;
			return quad;
		}

		/// <summary>
		/// The circular arc about centre from the direction of startPoint to the direction of
		/// endPoint, sweeping by increasing angle (GDI+ arc convention, degrees). The radius is the
		/// distance to startPoint. False when either point coincides with the centre.
		/// </summary>
		public static bool ArcFromPoints(PointF centre, PointF startPoint, PointF endPoint,
			ref RectangleF box, ref float startAngle, ref float sweepAngle)
		{
			float radius = VectorLength(centre, startPoint);
			if (radius == 0.0f || VectorLength(centre, endPoint) == 0.0f)
				return false;
			startAngle = Angle(centre, startPoint);
			float sweep = Angle(centre, endPoint) - startAngle;
			if (sweep <= 0.0f)
				sweep += 360.0f;
			sweepAngle = sweep;
			box = new RectangleF(centre.X - radius, centre.Y - radius, 2.0f * radius, 2.0f * radius);
			return true;
		}

		/// <summary>
		/// The fillet of the given radius that rounds the corner b between the lines a-b and b-c:
		/// its arc (box, start, sweep) and its tangent points on each line. False when the lines
		/// are degenerate or parallel, or the tangent points would fall beyond a or c.
		/// </summary>
		public static bool FilletFromPoints(PointF a, PointF b, PointF c, float radius,
			ref RectangleF arcBox, ref float arcStart, ref float arcSweep,
			ref PointF lineEnd, ref PointF nextLineStart)
		{
			double lenA = VectorLength(b, a), lenC = VectorLength(b, c);
			if (radius <= 0.0f || lenA == 0.0 || lenC == 0.0)
				return false;
			double ux = (a.X - b.X) / lenA, uy = (a.Y - b.Y) / lenA;
			double vx = (c.X - b.X) / lenC, vy = (c.Y - b.Y) / lenC;
			double theta = Math.Acos(Math.Max(-1.0, Math.Min(1.0, ux * vx + uy * vy)));
			if (theta < 1e-6 || Math.PI - theta < 1e-6)
				return false;
			double tangent = radius / Math.Tan(theta * 0.5);
			if (tangent > lenA || tangent > lenC)
				return false;
			double bx = ux + vx, by = uy + vy, bLen = Math.Sqrt(bx * bx + by * by);
			double toCentre = radius / Math.Sin(theta * 0.5);
			PointF centre = new PointF((float)(b.X + bx / bLen * toCentre), (float)(b.Y + by / bLen * toCentre));
			lineEnd = new PointF((float)(b.X + ux * tangent), (float)(b.Y + uy * tangent));
			nextLineStart = new PointF((float)(b.X + vx * tangent), (float)(b.Y + vy * tangent));
			arcStart = Angle(centre, lineEnd);
			float sweep = Angle(centre, nextLineStart) - arcStart;
			if (sweep > 180.0f)
				sweep -= 360.0f;
			else if (sweep < -180.0f)
				sweep += 360.0f;
			arcSweep = sweep;
			arcBox = new RectangleF(centre.X - radius, centre.Y - radius, 2.0f * radius, 2.0f * radius);
			return true;
		}

		private static float Angle(PointF centre, PointF pt)
		{
			return (float)(Math.Atan2(pt.Y - centre.Y, pt.X - centre.X) * 180.0 / Math.PI);
		}
	}

	/// <summary>
	/// A straight line segment with a drawn width, for hit tests.
	/// </summary>
	public struct Line
	{
		public PointF m_ptA;
		public PointF m_ptB;
		public float m_fWidth;

		public Line(PointF ptA, PointF ptB, float width)
		{
			m_ptA = ptA;
			m_ptB = ptB;
			m_fWidth = width;
		}

		/// <summary>True when the point is within tolerance of the line's drawn width, taken as centred on the line.</summary>
		public bool IsPointOnLine(PointF point, float tolerance)
		{
			return DistanceToSegment(point, m_ptA, m_ptB) <= tolerance + m_fWidth * 0.5f;
		}

		internal static float DistanceToSegment(PointF p, PointF a, PointF b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			double lenSq = dx * dx + dy * dy;
			double t = lenSq == 0.0 ? 0.0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lenSq;
			t = Math.Max(0.0, Math.Min(1.0, t));
			double ex = p.X - (a.X + t * dx), ey = p.Y - (a.Y + t * dy);
			return (float)Math.Sqrt(ex * ex + ey * ey);
		}
	}
}
