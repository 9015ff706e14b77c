using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// A 3-dimensional polygon.  This is a closed figure and requires at least 3 coordinates.
	/// </summary>
	public class IsmPolygon3D : IsmGeometric3D
	{
#region Constructors
		/// <summary>
		/// Create new polygon from coordinate arrays 
		/// </summary>
		/// <param name="x">Coordinates for x</param>
		/// <param name="y">Coordinates for y</param>
		/// <param name="z">Coordinates for z</param>
		/// <exception cref="ArgumentException">Thrown if arrays are different lengths or fewer than 3 values are provided.</exception>
		public IsmPolygon3D(double[] x, double[] y, double[] z)
		{
			int count = x.Length;
			// Count comes from x; a null x throws before the length checks run.
			if (count != y.Length || count != z.Length)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("x,y,z", "X, Y and Z coordinate arrays must be same length.");
			}
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("x,y,z", "IsmPolygon3D requires at least 3 coordinates.");
			}

			m_points = new IsmPoint3D[count];
			for (int i = 0; i < count; i++)
			{
				m_points[i] = new IsmPoint3D(x[i], y[i], z[i]);
			}
		}

		/// <summary>
		/// Create new polygon from IsmPoint3D array 
		/// </summary>
		/// <param name="points">Points</param>
		public IsmPolygon3D(IsmPoint3D[] points)
		{
			int count = points.Length;
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("points", "IsmPolygon3D requires at least 3 coordinates.");
			}

			m_points = new IsmPoint3D[count];
			for (int i = 0; i < count; i++)
			{
				m_points[i] = points[i];
			}
		}

		/// <summary>
		/// Create new polygon from polyline.  This can optionally ignore the final segment if the Creation flag is set to ConsiderPolylineClosed.
		/// Otherwise, the polyline must have at least 4 points.
		/// </summary>
		/// <param name="polyline">Polyline used to initialize polygon.</param>
		/// <param name="creationFlag">Whether the last polyline point closes the figure and is dropped.</param>
		public IsmPolygon3D(IsmPolyline3D polyline, IsmPolygonCreationFlags creationFlag)
		{
			int count = polyline.PointCount;
			// With ConsiderPolylineClosed the last point repeats the first, so it is dropped; a
			// closed triangle needs 4 polyline points.
			if (creationFlag == IsmPolygonCreationFlags.ConsiderPolylineClosed)
			{
				count--;
			}
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("points", "IsmPolygon3D requires at least 3 coordinates.");
			}

			m_points = new IsmPoint3D[count];
			for (int i = 0; i < count; i++)
			{
				m_points[i] = polyline.Point(i);
			}
		}

		/// <summary>
		/// Create new polygon from Common polygon
		/// </summary>
		/// <param name="polygon">Polygon</param>
		public IsmPolygon3D(Bentley.Geometry.Common.IPolygon polygon)
		{
			int count = polygon.GetPointCount();
			if (count < 3)
			{
				IsmExceptionHelper.ThrowArgumentInvalid("polygon", "IsmPolygon3D requires at least 3 coordinates.");
			}

			m_points = new IsmPoint3D[count];

			int index = 0;
			foreach (Bentley.Geometry.DPoint3d pt in polygon.Points())
			{
				m_points[index] = new IsmPoint3D(pt.X, pt.Y, pt.Z);
				index++;
			}
		}

		/// <summary>
		/// Guarantee m_cachedDPoints is set.
		/// </summary>
		private void EnsureDPointCache()
		{
			// The cache is only written under m_cacheLock and fully built before assignment, so
			// the unlocked null check is only a fast path.
			if (m_cachedDPoints == null)
			{
				// lock and recheck inside in case a competing thread beat us here:
				lock (m_cacheLock)
				{
					if (m_cachedDPoints == null)
					{
						int count = PointCount;
						Bentley.Geometry.DPoint3d[] pts = new Bentley.Geometry.DPoint3d[count];
						for (int i = 0; i < count; i++)
						{
							pts[i] = Point(i).ToDPoint3d();
						}
						m_cachedDPoints = pts;
					}
				}
			}
		}

		/// <summary>
		/// Guarantee m_cachedEdges is set.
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
						int count = EdgeCount;
						IsmLineSegment3D[] edges = new IsmLineSegment3D[count];
						for (int i = 0; i < count; i++)
						{
							edges[i] = new IsmLineSegment3D(Point(i), Point((i + 1) % count));
						}
						m_cachedEdges = edges;
					}
				}
			}
		}
	#endregion

		/// <summary>
		/// Formatted string representation of this object.
		/// </summary>
		/// <param name="significantFigures">Number of significant figures for floating point.</param>
		/// <returns>This object in xml format.</returns>
		public override string ToXml(int significantFigures)
		{
			StringBuilder xml = new StringBuilder();
			// Points are written in order with no separators between their own XML fragments.
			xml.Append("<Polygon3D>");		// Type of "this object".

			foreach(IsmPoint3D pt in m_points)
			{
				xml.Append(pt.ToXml(significantFigures));
			}

			xml.Append("</Polygon3D>");		// Type of "this object".

			return xml.ToString();
		}

		/// <summary>
		/// Populate a tree view with the members of this object.
		/// </summary>
		/// <param name="xmlDoc">Xml document into which the tree view will be inserted.</param>
		/// <param name="rootNode">Node to which to append the tree view contents.</param>
		/// <param name="significantFigures">Number of significant figures for floating point.</param>
        /// <param name="nameOverride">A name to override the "default" name of this object.</param>
		/// <param name="userUnit">User unit beginning with ColonHeader</param>
		public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
		{
			XmlElement xmlTopNode = rootNode;

			// Add a user label attribute
			XmlAttribute xmlAttribute2 = xmlDoc.CreateAttribute("displayLabel");
            // nameOverride takes priority over the default label "Polygon3D" in the display text.
            xmlAttribute2.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "Polygon3D");
			xmlTopNode.Attributes.Append(xmlAttribute2);
			// Write the point data
			for (int index = 0; index < m_points.Length; index++)
			{
				IsmPoint3D pt = m_points[index];
				// Labels are zero-based: "Point 0", "Point 1", and so on.
				string ptName = string.Format("Point {0}", index);
				XmlElement xmlPoint3d = xmlDoc.CreateElement("IsmPoint3D");
				pt.GetPropertyObjectTreeViewContent(xmlDoc, xmlPoint3d, significantFigures, ptName, userUnit);
				xmlTopNode.AppendChild(xmlPoint3d);
			}
		}

		/// <summary>
		/// Create a new scaled object (same object if scale factor is 1.0).
		/// </summary>
		/// <param name="scaleFactor">Scale to apply to this object.</param>
		/// <returns>Scaled object.</returns>
		/// <remarks>The name "Scaled" was taken for the IsmPolygon3D.Scaled signature that assumed a scale point of 0,0.  There is no base class for the circular reference problem.</remarks>
		public override IsmGeometric Scaled_Geometric(double scaleFactor)
		{
			// The cast cannot give null, because Scaled always returns a new IsmPolygon3D.
			return Scaled(scaleFactor) as IsmGeometric;
		}

		/// <summary>
		/// Create a common geometry object from this instance.  Used for object file creation/display.
		/// </summary>
		public override Bentley.Geometry.Common.IGeometry CommonGeometry()
		{
			IsmExceptionHelper.ThrowUnimplemented();
			return null;
		}

		/// <summary>
		/// Collection of lines that form the perimeter of the polygon.
		/// </summary>
		public IsmCurve3D Perimeter
		{
			get
			{
				// Cloned so the polyline cannot change this polygon's point array; the point
				// objects are still shared.
				IsmPoint3D[] polyPerim = (IsmPoint3D[])m_points.Clone();
				return new IsmPolyline3D(polyPerim, IsmPolylineCreationFlags.AddPointToClose);
			}
		}

		/// <summary>
		/// Indicates whether vertices are on a common plane.
		/// </summary>
		/// <param name="tolerance">Distance in the normal vector computed from first 3 vertices that, if exceed, will cause the result to be false.  
		/// If tolerance is zero, all polygons will be reported as non-planar.</param>
		/// <returns>Whether the vertices of the polygon are coplanar.</returns>
		public bool IsPlanar(double tolerance)
		{
			// Perimeter is built as IsmPolyline3D, so this cast holds.
			IsmPolyline3D perimeter = (IsmPolyline3D)Perimeter;
			return perimeter.IsPlanar(tolerance);
		}

		/// <summary>
		/// A clone of this object with the points in the opposite direction.
		/// This is the same object perimeter as this polygon, but the points go the other way round the perimeter.
		/// </summary>
		/// <returns>Clone with reversed points</returns>
		public IsmPolygon3D WithPointOrderReversed()
		{
			int pointCount = PointCount;
			IsmPoint3D[] pts = new IsmPoint3D[pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				// For 4 points, index 0 goes to slot 3 and index 3 to slot 0; the start point
				// moves to the end.
				int iOther = pointCount - 1 - i;
				pts[iOther] = Point(i);
			}
			return new IsmPolygon3D(pts);
		}

		/// <summary>
		/// Create a new polygon with all of the points shifted by offset.
		/// </summary>
		/// <param name="offset">Amount to shift.</param>
		/// <returns>Shifted polygon</returns>
		public IsmPolygon3D Offset(IsmPoint3D offset)
		{
			int pointCount = PointCount;
			IsmPoint3D[] pts = new IsmPoint3D[pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				pts[i] = Point(i).Plus(offset);
			}
			return new IsmPolygon3D(pts);
		}

		/// <summary>
		/// Create a new polygon which has the points projected onto the provided plane.
		/// </summary>
		/// <param name="plane">Target plane.</param>
		/// <returns>Modified polygon</returns>
		public IsmPolygon3D SnappedToPlane(IsmPlane3D plane)
		{
			int pointCount = PointCount;
			IsmPoint3D[] pts = new IsmPoint3D[pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				pts[i] = plane.ClosestPoint(Point(i));
			}
			return new IsmPolygon3D(pts);
		}

		/// <summary>
		/// Create a new scaled object (same object if scale factor is 1.0).
		/// </summary>
		/// <param name="scaleFactor">Scale to apply to this object.</param>
		/// <returns>Scaled object.</returns>
		/// <remarks>Scales about 0,0.</remarks>
		public IsmPolygon3D Scaled(double scaleFactor)
		{
			int pointCount = PointCount;
			IsmPoint3D[] pts = new IsmPoint3D[pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				pts[i] = Point(i).Scaled(scaleFactor);
			}
			// A new polygon is always returned, even for a factor of 1.0.
			return new IsmPolygon3D(pts);	// Don't return "this" if scale factor is 1.0, since the test for equality has no tolerance, and the ctor in this object does the same thing.
		}

		/// <summary>
		/// Determine whether any separate vertices are coincident using the default tolerance.
		/// </summary>
		/// <returns>Whether the vertices are coincident</returns>
		public bool HasRedundantPoints()
		{
			// Both tolerances are 0.0; per Equals, a zero absolute tolerance falls back to the
			// global zero tolerance.
			return HasRedundantPoints(0.0, 0.0);
		}

		/// <summary>
		/// Determine whether any separate vertices are coincident using the provided tolerance.
		/// </summary>
		/// <param name="proportionalTolerance">Proportional to magnitude of points</param>
		/// <param name="absoluteTolerance">Absolute.</param>
		/// <returns>Whether the vertices are coincident</returns>
		public bool HasRedundantPoints(double proportionalTolerance, double absoluteTolerance)
		{
			int pointCount = PointCount;
			for (int i = 0; i < pointCount; i++)
			{
				// The wrap pair, last point with point 0, is also checked.
				int next = (i + 1) % pointCount;
				if (Point(i).Equals(Point(next), proportionalTolerance, absoluteTolerance))
				{
					return true;
				}
			}

			return false;			
		}

		/// <summary>
		/// Create new polygon with redundant points removed.
		/// </summary>
		/// <returns>Cleaned polygon.</returns>
		public IsmPolygon3D WithRedundantPointsRemoved()
		{
			return WithRedundantPointsRemoved(0.0, 0.0);
		}

		/// <summary>
		/// Create new polygon with redundant points removed.
		/// </summary>
		/// <param name="proportionalTolerance">Proportional to magnitude of points</param>
		/// <param name="absoluteTolerance">Absolute.</param>
		/// <returns>Cleaned polygon, or null if 2 or less points are left.</returns>
		public IsmPolygon3D WithRedundantPointsRemoved(double proportionalTolerance, double absoluteTolerance)
		{
			// The polygon is immutable, so it is returned unchanged when nothing needs removing.
			if (false == HasRedundantPoints(proportionalTolerance, absoluteTolerance))
			{
				// Return this object (it's immutable).
				return this;
			}
			List<IsmPoint3D> nonRedundant = new List<IsmPoint3D>();
			int pointCount = PointCount;
			for (int i = 0; i < pointCount; i++)
			{
				int next = (i + 1) % pointCount;
				IsmPoint3D pt1 = Point(i);
				IsmPoint3D pt2 = Point(next);
				// Of each coincident run only the last point is kept, since each point is compared
				// with its successor.
				if (!pt1.Equals(pt2, proportionalTolerance, absoluteTolerance))
				{
					// Here, we just skip the redundant point (it's redundant because within tolerance, so pick the one right before it in this case).
					nonRedundant.Add(pt1);
				}
			}

			// Returning null here keeps the constructor from throwing on fewer than 3 points.
			if (nonRedundant.Count < 3)
			{
				// Hard to be much of a polygon with just 2 points.
				return null;
			}
						
			return new IsmPolygon3D(nonRedundant.ToArray());
		}

		/// <summary>
		/// Intersection of an unlimited line with the polygon.
		/// </summary>
		/// <param name="line">Unlimited line.</param>
		/// <returns>Intersection point, or null if there is no intersection.</returns>
		public IsmPoint3D LineIntersection(IsmLineSegment3D line)
		{
			// RayStrikesPolygon takes the cached DPoint3d array, which must exist first.
			EnsureDPointCache();
			
			Bentley.Geometry.DPoint3d lineStart = line.StartPoint.ToDPoint3d();
			Bentley.Geometry.DVector3d lineVector = line.Vector().ToDVector3d();
			Bentley.Geometry.DRay3d ray = new Bentley.Geometry.DRay3d(ref lineStart, ref lineVector);
			double fraction;
			Bentley.Geometry.DVector3d normal;
			// The ray has no end, so hits on either side of the start may be reported; fraction is
			// in units of the line vector.
			if (false == Bentley.Geometry.DPoint3dPolygon.RayStrikesPolygon(m_cachedDPoints, ref ray, out fraction, out normal))
			{
				return null;
			}

			// Point along ray:
			Bentley.Geometry.DPoint3d intersection = ray.PointAtFraction(fraction);

			IsmPoint3D pt = new IsmPoint3D(intersection);
			return pt;
		}

		/// <summary>
		/// Intersection of a line segment with the polygon.
		/// </summary>
		/// <param name="segment">Line segment.</param>
		/// <returns>Intersection point, or null if there is no intersection.</returns>
		public IsmPoint3D SegmentIntersection(IsmLineSegment3D segment)
		{
			EnsureDPointCache();

			Bentley.Geometry.DPoint3d lineStart = segment.StartPoint.ToDPoint3d();
			Bentley.Geometry.DVector3d lineVector = segment.Vector().ToDVector3d();
			Bentley.Geometry.DRay3d ray = new Bentley.Geometry.DRay3d(ref lineStart, ref lineVector);
			double fraction;
			Bentley.Geometry.DVector3d normal;
			if (false == Bentley.Geometry.DPoint3dPolygon.RayStrikesPolygon(m_cachedDPoints, ref ray, out fraction, out normal))
			{
				return null;
			}
			// Fraction 0 is the segment start and 1 is its end, so values outside 0 to 1 lie
			// beyond the segment.
			if (fraction < 0.0 || fraction > 1.0)
			{
				return null;	// Outside of segment. 
			}

			// Point along ray:
			Bentley.Geometry.DPoint3d intersection = ray.PointAtFraction(fraction);

			IsmPoint3D pt = new IsmPoint3D(intersection);
			return pt;
		}

		/// <summary>
		/// Identify whether a provided point that is in this polygon's plane is contained within the polygon's perimeter.  
		/// Use this if it is known that the querying point is in the plane and where the containment status is important.
		/// </summary>
		/// <param name="point">Query point.</param>
		/// <returns>Whether the point is inside the polygon perimeter.  Points not close to the polygon plane always return false.</returns>
		/// <remarks>This could be changed to something faster, but we would need to duplicate more logic from RayStrikesPolygon.</remarks>
		public bool ContainsPlanePoint(IsmPoint3D point)
		{
			// The point is projected onto the plane first; if the projection moves it more than the
			// length tolerance, it is not close to the plane.
			IsmPlane3D plane = Plane();
			IsmPoint3D planePoint = plane.ClosestPoint(point);
			if (!planePoint.Equals(point, 0.0, IsmTolerances.LengthToleranceInApiUnits))
			{
				return false;
			}
			return ContainsKnownPlanePoint(planePoint);
		}

		/// <summary>
		/// Identify whether a provided point that is in this polygon's plane is contained within the polygon's perimeter.  
		/// The querying point is assumed to be in the plane.  The overload that does not have this argument determines whether the point supplied is in the plane.
		/// </summary>
		/// <param name="planePoint">Query point, known to be in plane of polygon.</param>
		/// <returns>Whether the point is inside the polygon perimeter.</returns>
		public bool ContainsKnownPlanePoint(IsmPoint3D planePoint)
		{
			IsmPlane3D plane = Plane();

			// Now that we know it's in the plane, see if it's in the perimeter:
			// Shoot a line from outside the polygon through the point to see if it intersects.
			// Use an unlimited ray so that we can ignore the magnitude:
			double magnitude = Math.Max(planePoint.Magnitude(), 1.0);
			IsmPoint3D normal = plane.Normal.Times(magnitude);
			// The line runs along the plane normal through the point, so it strikes the polygon
			// only if the point lies inside the perimeter.
			IsmLineSegment3D ptToNormal = new IsmLineSegment3D(planePoint, planePoint.Plus(normal));
			IsmPoint3D intersection = LineIntersection(ptToNormal);
			if (null != intersection)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Closest point on this polygon to the queried point.
		/// </summary>
		/// <param name="point">Query point.</param>
		/// <returns>Closest point, guaranteed to be in this polygon.</returns>
		public IsmPoint3D ClosestPoint(IsmPoint3D point)
		{
			// An inside projection is closest because the offset to it is perpendicular to the
			// plane.
			IsmPoint3D candidate = ClosestPlanePoint(point);	// Closest point on infinite plane.
			if (ContainsPlanePoint(candidate))
			{
				return candidate;	// Projection onto infinite plane is on this polygon.
			}

			// Not in the polygon, answer lies somewhere along the perimeter:
			return ClosestEdgePoint(point);
		}

		/// <summary>
		/// Closest point on the plane of this polygon to the queried point.
		/// </summary>
		/// <param name="point">Query point.</param>
		/// <returns>Closest point on the plane containing the perimeter.</returns>
		public IsmPoint3D ClosestPlanePoint(IsmPoint3D point)
		{
			IsmPlane3D plane = Plane();
			return plane.ClosestPoint(point);
		}

		/// <summary>
		/// Closest point on a border segment to the provided point.
		/// </summary>
		/// <param name="point">Query point.</param>
		/// <returns>Closest point along perimeter.</returns>
		public IsmPoint3D ClosestEdgePoint(IsmPoint3D point)
		{
			IsmExceptionHelper.CheckForNullArgument(point, "point");

			// If not in plane, find point along boundary where it's closest:
			IsmPoint3D answerPt = null;
			// Despite its name this holds a plain distance, not a squared one.
			double minSqDist = double.MaxValue;
			int edgeCount = EdgeCount;
			for (int i = 0; i < edgeCount; i++)
			{
				IsmLineSegment3D edge = Edge(i);
				IsmPoint3D closestEdgePoint = edge.ClosestSegmentPoint(point);
				double closestDist = closestEdgePoint.Distance(point);  // Deliberately use no squaring for potentially more accurate results.
				// Strict less-than keeps the earliest edge on ties; null is returned only if no
				// distance is finite.
				if (closestDist < minSqDist)
				{
					minSqDist = closestDist;
					answerPt = closestEdgePoint;
				}
			}

			return answerPt;
		}

		/// <summary>
		/// Plane containing the perimeter of this polygon.
		/// </summary>
		/// <returns>Plane.  Do not modify.</returns>
		public IsmPlane3D Plane()
		{
			if (null == m_cachedPlane)
			{
				// Ok to construct here because we are locking around this piece:
				lock(m_cacheLock)
				{
					if (null == m_cachedPlane)
					{
						// The plane is fitted to all vertices, so a non-planar polygon gets a
						// best-fit plane that some vertices lie off.
						m_cachedPlane = IsmPlane3D.FitToCurve(Perimeter);
					}
				}
			}
			return m_cachedPlane;
		}

		/// <summary>
		/// The point at the specified index in the polygon.  I.e., the Nth corner.
		/// </summary>
		/// <param name="index">Index of point in Polygon.  Must be in range <see cref="PointCount"/> and non-negative.</param>
		/// <returns>Point requested.</returns>
		/// <exception cref="ArgumentException">Thrown when index does not meet requirements above.</exception>
		public IsmPoint3D Point(int index)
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
		/// A segment from one corner at the provided index to the next with wraparound.  I.e., <see cref="Point">Point(index)</see> to <see cref="Point">Point(index + 1)</see> 
		/// or <see cref="Point">Point(0)</see> when index is <see cref="PointCount"/> - 1
		/// </summary>
		/// <param name="index">Index of initial point in polygon.  Must be between 0 and <see cref="EdgeCount"/> - 1</param>
		/// <returns>Line segment.</returns>
		/// <remarks>We do some caching.  The returned object is shared with other callers to <see cref="Edge"/> and should not be modified.</remarks>
		public IsmLineSegment3D Edge(int index)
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
		/// Identify if this object is equivalent with the provided object given the specified tolerance.
		/// </summary>
		/// <param name="other">Object to compare.</param>
		/// <param name="proportionalTolerance">Proportional tolerance multiplied by max magnitude of Euclidean norms.</param>
		/// <param name="absoluteTolerance">Absolute tolerance in model units.  If 0.0, <see cref="Globals.ZeroTolerance"/> is used.</param>
		/// <returns>True if this object is approximately equal to other.</returns>
		public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			IsmPolygon3D poly = other as IsmPolygon3D;
			if (null == poly)
			{
				return false;
			}
			
			// Point order matters: the same outline with a different start point or direction
			// compares unequal.
			int count = PointCount;
			if (count != poly.PointCount)
			{
				return false;
			}

			for (int i = 0; i < count; i++)
			{
				if (!Point(i).Equals(poly.Point(i), proportionalTolerance, absoluteTolerance))
				{
					return false;
				}
			}

			return true;
		}

		#region Obsolete methods
		/// <summary>
		/// Single units--formatted representation
		/// </summary>
		/// <param name="significantFigures">Passed to ToString on double values</param>
		/// <returns>Formatted</returns>
		public override string UserString(int significantFigures)
		{
			IsmExceptionHelper.ThrowUnimplemented();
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
#endregion
		private IsmPoint3D[] m_points;					// The points that comprise the polygon.

		private IsmLineSegment3D[] m_cachedEdges;		// Cache edges when we calculate them.
		private Bentley.Geometry.DPoint3d[] m_cachedDPoints;	// Cache DPoint3d version of points when required.  Used for Mesh representation and polygon intersections.
		private IsmPlane3D m_cachedPlane;				// Cached plane containing vertices.
		private object m_cacheLock = new object();		// Support locking at various points in this class for robustness in multithreaded environment.
	}
}
