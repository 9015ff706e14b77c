using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// A 2-dimensional polygon.  This is a closed figure and requires at least 3 coordinates.
	/// </summary>
	public class IsmPolygon2D
	{
#region Constructors
		/// <summary>
		/// Create new polygon from coordinate arrays 
		/// </summary>
		/// <param name="x">Coordinates for x</param>
		/// <param name="y">Coordinates for y</param>
		/// <exception cref="ArgumentException">Thrown if arrays are different lengths or fewer than 3 values are provided.</exception>
		public IsmPolygon2D(double[] x, double[] y)
		{
			// A null x or y fails here with NullReferenceException before any argument check runs.
			int count = x.Length;
			if (count != y.Length)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("x,y", "X and Y coordinate arrays must be same length");
			}
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("x,y", "IsmPolygon2D requires at least 3 coordinates.");
			}

			// Points are copied into a fresh array so later changes to x or y never reach this
			// polygon.
			m_points = new IsmPoint2D[count];
			for (int i = 0; i < count; i++)
			{
				m_points[i] = new IsmPoint2D(x[i], y[i]);
			}
		}

		/// <summary>
		/// Create new polygon from IsmPoint2D array 
		/// </summary>
		/// <param name="points">Points</param>
		public IsmPolygon2D(IsmPoint2D[] points)
		{
			int count = points.Length;
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("points", "IsmPolygon2D requires at least 3 coordinates.");
			}

			// The array is copied, but the point objects themselves are shared with the caller's
			// array.
			m_points = new IsmPoint2D[count];
			for (int i = 0; i < count; i++)
			{
				m_points[i] = points[i];
			}
		}

		/// <summary>
		/// Create new polygon from Common polygon
		/// </summary>
		/// <param name="polygon">Polygon</param>
		public IsmPolygon2D(Bentley.Geometry.Common.IPolygon polygon)
		{
			int count = polygon.GetPointCount();
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("polygon", "IsmPolygon2D requires at least 3 coordinates.");
			}

			// Only X and Y are kept; Z from the source polygon is dropped.
			m_points = new IsmPoint2D[count];

			int index = 0;
			// Assumes Points() yields exactly GetPointCount() items; more would overrun m_points.
			foreach (Bentley.Geometry.DPoint3d pt in polygon.Points())
			{
				m_points[index] = new IsmPoint2D(pt.X, pt.Y);
				index++;
			}
		}

		/// <summary>
		/// Builds every edge once, closing the figure with the wrap edge from the last point back
		/// to point 0.
		/// </summary>
		private void EnsureEdgeCache()
		{
			if (m_cachedEdges == null)
			{
				// lock and recheck inside in case a competing thread beat us here:
				lock (m_cacheLock)
				{
					if (m_cachedEdges == null)
					{
						// The edge array is filled fully before it is published to m_cachedEdges,
						// so a reader that skips the lock never sees a half-built array.
						int count = EdgeCount;
						IsmLineSegment2D[] edges = new IsmLineSegment2D[count];
						for (int i = 0; i < count; i++)
						{
							edges[i] = new IsmLineSegment2D(Point(i), Point((i + 1) % count));
						}
						m_cachedEdges = edges;
					}
				}
			}
		}
#endregion

		/// <summary>
		/// Create a new polygon with the edges as lines inset from the original by the provided distance.  This assumes the original polygon is defined counterclockwise.  
		/// This was specifically designed to inset floor/ceiling slabs, so if the original polygon is convex, the result is guaranteed to be convex in the general 2d sense, 
		/// (but not necessarily strictly convex,  as evidenced by IdenticalPrev below).
		/// </summary>
		/// <param name="insetDistance">Distance to shift the edges (measured perpendicularly to inside of polygon).  Positive distance is assumed.</param>
		/// <returns>New polygon</returns>
		public IsmPolygon2D Inset(double insetDistance)
		{
			// For a counterclockwise polygon the unit normal points outward, so it is negated to
			// move each edge inward.
			const double positiveInsetMultipler = -1.0;         // Multiply edge normal by this to get inset distance for positive insetDistance

			int count = PointCount;
			IsmPoint2D[] insetPts = new IsmPoint2D[PointCount];
			for (int i = 0; i < count; i++)
			{
				// Vertex i is where we need to find the new position, intersection of shifted edges i and i-1.
				int iCurEdge = i;
				// Adding count before the modulo keeps the index non-negative at i = 0; for 4
				// points, vertex 0 takes previous edge 3.
				int iPrevEdge = (((i - 1) + count) % count);

				IsmLineSegment2D lnPrevEdge = Edge(iPrevEdge);
				IsmPoint2D unitNormalPrev = lnPrevEdge.UnitNormalVector();
				IsmPoint2D vectorPrev = unitNormalPrev.Times(positiveInsetMultipler * insetDistance);
				lnPrevEdge = lnPrevEdge.Offset(vectorPrev);

				IsmLineSegment2D lnCurEdge = Edge(iCurEdge);
				IsmPoint2D unitNormal = lnCurEdge.UnitNormalVector();
				IsmPoint2D vector = unitNormal.Times(positiveInsetMultipler * insetDistance);
				lnCurEdge = lnCurEdge.Offset(vector);

				// Parallel offset lines have no single intersection, so the vertex is placed on
				// the shifted current edge instead.
				if (lnCurEdge.NearlyParallel(lnPrevEdge, IsmTolerances.VectorTolerance))
				{
					insetPts[i] = lnCurEdge.StartPoint;   // Edges are parallel, arbitrarily use start point
				}
				else
				{
					insetPts[i] = lnCurEdge.LineIntersection(lnPrevEdge);
				}
			}

			return new IsmPolygon2D(insetPts);
		}

		/// <summary>
		/// Get the edges as a list of IsmLineSegment2D objects in order.
		/// </summary>
		/// <returns>List of lines</returns>
		public List<IsmLineSegment2D> Edges()
		{
			// Zero-length edges between repeated points are skipped, so the list may hold fewer
			// than PointCount segments.
			int count = PointCount;
			List<IsmLineSegment2D> segments = new List<IsmLineSegment2D>(count);
			for (int i = 0; i < count; i++)
			{
				int nextIndex = (i + 1) % count;
				IsmPoint2D pt0 = Point(i);
				IsmPoint2D pt1 = Point(nextIndex);
				if (false == pt1.Equals(pt0))
				{
					IsmLineSegment2D segment = new IsmLineSegment2D(pt0, pt1);
					segments.Add(segment);
				}
			}
			return segments;
		}

		/// <summary>
		/// Get the polygon points as a List of IsmPoint2d objects in order.
		/// Do not modify the returned points 
		/// </summary>
		/// <returns>List of polygon points</returns>
		public List<IsmPoint2D> GetPoints()
		{
			// Only the list is new; the point objects inside it are the polygon's own, which is
			// why callers must not modify them.
			return new List<IsmPoint2D>(m_points);
		}

		/// <summary>
		/// Intersection of segment with polygon perimeter.  This is the largest portion of the input segment that is in polygon.
		/// </summary>
		/// <param name="segment">Input segment.</param>
		/// <param name="parallelTolerance">Two lines are considered parallel if the direction vectors cross at less than this angle.</param>
		/// <param name="colinearEdgeTolerance">Polygon edge is colinear with line if both edge endpoints are within this tolerance.</param>
		/// <returns>List of 1 or 0 segments, depending on whether the intersection is empty.  Polygon's iteration direction determines the order of the points.</returns>
		public List<IsmLineSegment2D> SegmentIntersection(IsmLineSegment2D segment, double parallelTolerance, double colinearEdgeTolerance)
		{
			// The pieces found along the unlimited line are clipped to the extent of the segment
			// itself.
			List<IsmLineSegment2D> intersections = LineIntersection(segment, parallelTolerance, colinearEdgeTolerance);
			List<IsmLineSegment2D> limits = new List<IsmLineSegment2D>();
			limits.Add(segment);
			return IsmMath2D.ColinearSegmentSetIntersection(segment, intersections, limits);
		}

		/// <summary>
		/// Intersection of a line with the polygon.  This is the set of lines in polygon that are within line.
		/// We ignore the lines of polygon that are entirely outside of line.  For simplification, we only consider
		/// the parts of the line that are inside polygon and and the parts of polygon that are colinear with line.
		/// </summary>
		/// <param name="line">Line</param>
		/// <param name="parallelTolerance">Two lines are considered parallel if the direction vectors cross at less than this angle.</param>
		/// <param name="colinearEdgeTolerance">Polygon edge is colinear with line if both edge endpoints are within this tolerance.</param>
		/// <returns>Intersection</returns>
		public List<IsmLineSegment2D> LineIntersection(IsmLineSegment2D line, double parallelTolerance, double colinearEdgeTolerance)
		{
			// Convert to line coordinates so it's easier to find intersections:
			IsmLineSegment2DTransform transform = new IsmLineSegment2DTransform(line);
			IsmLineSegment2D l = transform.ToLineCoordinates(line);
            // Forces both ends to the same Y so the line is exactly horizontal in line
            // coordinates, which the distance and side tests below rely on.
            double dy = l.StartPoint.Y;
            l = new IsmLineSegment2D(l.StartPoint.X, dy, l.EndPoint.X, dy);

			List<IsmPoint2D> intersectionPts = new List<IsmPoint2D>();
			List<IsmLineSegment2D> colinearEdges = new List<IsmLineSegment2D>();

			List<IsmLineSegment2D> edges = Edges();
			int loopCount = edges.Count;
			for (int i = 0; i < loopCount; i++)
			{
				// Convert edge to line coords:
				IsmLineSegment2D edge = transform.ToLineCoordinates(edges[i]);

				// Edge "middle" is colinear if endpoints are near the line:
				if (edge.NearlyParallel(l, parallelTolerance))
				{
					double midDistanceStart = l.DistanceFromLine(edge.StartPoint);
					double midDistanceEnd = l.DistanceFromLine(edge.EndPoint);
					// Both endpoints must lie within tolerance; one near endpoint alone only
					// counts as a crossing.
					if (midDistanceStart <= colinearEdgeTolerance && midDistanceEnd <= colinearEdgeTolerance)
					{
						IsmPoint2D projectedStart = l.ClosestLinePoint(edge.StartPoint);
						IsmPoint2D projectedEnd = l.ClosestLinePoint(edge.EndPoint);
						colinearEdges.Add(new IsmLineSegment2D(projectedStart, projectedEnd));
					}
				}

				IsmPoint2D maybeIntersection = l.LineIntersection(edge);
				if (null != maybeIntersection)
				{
					// Intersection in line domain:
					bool lineStartLeftEdge = IsmMath2D.LeftOn(l.StartPoint, l.EndPoint, edge.StartPoint);
					bool lineStartRightEdge = IsmMath2D.Right(l.StartPoint, l.EndPoint, edge.StartPoint);
					bool lineEndLeftEdge = IsmMath2D.LeftOn(l.StartPoint, l.EndPoint, edge.EndPoint);
					bool lineEndRightEdge = IsmMath2D.Right(l.StartPoint, l.EndPoint, edge.EndPoint);

					bool isCrossing = (lineStartLeftEdge && lineEndRightEdge) || (lineStartRightEdge && lineEndLeftEdge);
					if (isCrossing)
					{
						intersectionPts.Add(maybeIntersection);
					}
				}
			}

			// Pairing below needs an even count; with an odd count the last point is silently
			// dropped by the integer division.
			if (intersectionPts.Count % 2 != 0)
			{
				// This shouldn't happen, but it has happened.  We still
				// need to output something, so don't assert, don't throw.
				// This indicates a polygon whose perimeter must be cleaned:
				IsmLogger.error("Odd number of intersection points in IsmPolygon2D.LineIntersection");
				IsmLogger.error("    polygon = " + UserString());
				IsmLogger.error("    line = " + line.UserString(Int32.MaxValue));
			}

			// Must be in order -- otherwise we will get bad segments when the point pairs puzzle out:
			l.SortByRatio(intersectionPts);

			// Eliminate doubles from line between two corners that is also a perimeter edge:
			int ptCount = intersectionPts.Count;
			// Walks backward so RemoveAt does not shift entries not yet visited; the extra i--
			// skips past the removed pair.
			for (int i = ptCount - 1; i >= 1; i--)
			{
				int prevIndex = i - 1;
				if (intersectionPts[i].Equals(intersectionPts[prevIndex]))
				{
					intersectionPts.RemoveAt(i);
					intersectionPts.RemoveAt(prevIndex);
					i--;
				}
			}

			// Make segments out of pairs of intersection points.  This assumes internal points occur in pairs and we are not tangent to the polygon.
			List<IsmLineSegment2D> list = new List<IsmLineSegment2D>();
			// For example, 4 sorted points give segments 0-1 and 2-3, the spans that lie inside
			// the polygon.
			int segmentCount = intersectionPts.Count / 2;
			for (int i = 0; i < segmentCount; i++)
			{
				// Transform to global:
				IsmPoint2D point0 = transform.ToGlobalCoordinates(intersectionPts[i * 2]);
				IsmPoint2D point1 = transform.ToGlobalCoordinates(intersectionPts[i * 2 + 1]);
				IsmLineSegment2D segment = new IsmLineSegment2D(point0, point1);
				list.Add(segment);
			}

			// Make segments out of colinear edges. 
			foreach (IsmLineSegment2D segment in colinearEdges)
			{
				IsmLineSegment2D segment2 = transform.ToGlobalCoordinates(segment);
				list.Add(segment2);
			}

			// This list can contain hidden or displayed segments that are colinear and overlapping.  We need to merge them, with special rule about hidden/displayed:
			return IsmMath2D.ColinearSegmentUnion(line, list);
		}

		/// <summary>
		/// The coordinates of the corner of the polygon at provided 2-d index.
		/// </summary>
		/// <param name="index">Index.  Must be between 0 and <see cref="PointCount"/>-1</param>
		/// <returns>Requested point</returns>
		/// <exception cref="ArgumentException">If index is out of range.</exception>
		public IsmPoint2D Point(int index)
		{
			if (index < 0 || index >= PointCount)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be non-negative and less than PointCount.");
			}
			return m_points[index];
		}

		/// <summary>
		/// Number of corners in the polygon
		/// </summary>
		public int PointCount
		{
			get { return m_points.Length; }
		}

		/// <summary>
		/// 2-d line at the specified index.  I.e., <see cref="Point">Point(index)</see> to <see cref="Point">Point(index + 1)</see>.
		/// </summary>
		/// <param name="index">Index.  Must be between 0 and <see cref="EdgeCount"/>-1</param>
		/// <remarks>We do some caching.  The returned object is shared with other callers to <see cref="Edge"/> and should not be modified.</remarks>
		public IsmLineSegment2D Edge(int index)
		{
			EnsureEdgeCache();
			if (index < 0 || index >= EdgeCount)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be non-negative and less than EdgeCount.");
			}
			return m_cachedEdges[index];
		}

		/// <summary>
		/// Number of edges.  This is <see cref="PointCount"/>.
		/// </summary>
		public int EdgeCount
		{
			get { return m_points.Length;}
		}

		/// <summary>
		/// Collection of lines that form the perimeter of the polygon.
		/// </summary>
		public IsmCurve2D Perimeter
		{
			get
			{
				IsmPoint2D[] verts = new IsmPoint2D[PointCount];
				for (int i = 0; i < PointCount; i++)
				{
					verts[i] = Point(i);
				}
				return new IsmPolyline2D(verts, IsmPolylineCreationFlags.AddPointToClose);
			}
		}

		/// <summary>
		/// Create new polygon with redundant points removed if the result is a polygon.  If points would result in 2 or fewer points, we stop
		/// and return null.
		/// </summary>
		/// <param name="minPointDistance">Vertices closer than this from their neighbors are removed.  The returned polygon will not have corners closer than this.</param>
		/// <returns>Cleaned polygon if reduction was successful; otherwise, null.</returns>
		public IsmPolygon2D GetReduced(double minPointDistance)
		{
			// A working copy: removals shrink the list and change the modulo used for the
			// neighbours.
			List<IsmPoint2D> modPolygon = m_points.ToList();   // Reduce by propagating minimal edges.
			for (int i = 0; i < modPolygon.Count; i++)
			{
				int index0 = i;
				int index1 = (i + 1) % modPolygon.Count;
				int index2 = (i + 2) % modPolygon.Count;

				Bentley.Geometry.DPoint3d pt0 = modPolygon[index0].ToDPoint3d();
				Bentley.Geometry.DPoint3d pt1 = modPolygon[index1].ToDPoint3d();
				Bentley.Geometry.DPoint3d pt2 = modPolygon[index2].ToDPoint3d();

				bool removePt1 = pt0.Distance(ref pt1) < minPointDistance;
				// Point 1 is removed if it is too close to either neighbour.
				removePt1 = removePt1 || pt2.Distance(ref pt1) < minPointDistance;
				double distance01 = pt0.Distance(ref pt1);
				double distance12 = pt1.Distance(ref pt2);
				double distance02 = pt0.Distance(ref pt2);
				// The triangle inequality is near-equal when point 1 lies nearly on segment 0-2,
				// e.g. 3 + 4 vs 7 for collinear points.
				removePt1 = removePt1 || Math.Abs(distance01 + distance12 - distance02) < minPointDistance;
				if (removePt1)
				{
					// Remove pt1, and back up the loop:
					modPolygon.RemoveAt(index1);
					// Stepping back re-tests the new triple with the same point 0 after the list
					// shrinks.
					i--;
				}
			}

			// Fewer than 3 points would make the constructor throw, so null is returned instead.
			if (modPolygon.Count <= 2)
			{
				// No good, polygon is just a line or something weird.  Bail out.
				return null;
			}

			// OK, we should have a winner:
			return new IsmPolygon2D(modPolygon.ToArray());
		}


		public string UserString()
		{
			return ToString();
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("PointCount=" + PointCount.ToString());
			for (int i = 0; i < PointCount; ++i)
			{
				stringBuilder.Append(",Point(" + i.ToString() + ")=(" + Point(i).ToString() + ")");
			}
			return stringBuilder.ToString();
		}

		private IsmPoint2D[] m_points;					// The points that comprise the polygon.

		private IsmLineSegment2D[] m_cachedEdges;		// Cache edges when we calculate them.
		private object m_cacheLock = new object();
	}
}
