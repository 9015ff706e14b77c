/*
 * Builds a local frame for one line segment and converts points, segments and polygons between
 * global coordinates and that frame. The frame's origin is the segment's start point, its x-axis
 * is the segment's unit direction and its y-axis is that direction turned a quarter turn
 * counter-clockwise. The constructor computes both transforms once. Each conversion method after
 * that maps one vertex at a time through the stored transform and sets z back to zero.
 */
using System;

namespace Bentley.Structural.Ism.ApiImp
	{
	internal class IsmLineSegment2DTransform
		{
		IsmLineSegment2D m_lineSegment;
		Bentley.Geometry.DTransform3d m_lineToGlobal;
		Bentley.Geometry.DTransform3d m_globalToLine;

		public IsmLineSegment2DTransform(IsmLineSegment2D lineSegment)
			{
			this.m_lineSegment = lineSegment;

			IsmPoint2D translation = lineSegment.StartPoint;
			IsmPoint2D lineXDirection = lineSegment.UnitVector();
			// (-y, x) is the direction rotated 90 degrees counter-clockwise, so the local y-axis
			// lies to the left of the segment; direction (0,1) gives y-axis (-1,0).
			IsmPoint2D lineYDirection = new IsmPoint2D(-lineXDirection.Y, lineXDirection.X);

			Bentley.Geometry.DPoint3d origin = translation.ToDPoint3d();
			Bentley.Geometry.DVector3d xAxis = lineXDirection.ToDVector3d();
			Bentley.Geometry.DVector3d yAxis = lineYDirection.ToDVector3d();
			double z0;

			// One call fills both the line-to-global and global-to-line transforms; a false result
			// means no inverse exists, and construction throws.
			bool inverseSucceeded = Bentley.Geometry.DTransform3d.InitZProjectionWithInverse(out m_lineToGlobal, out m_globalToLine, out z0, ref origin, ref xAxis, ref yAxis);
			if (!inverseSucceeded)
				{
				IsmExceptionHelper.ThrowInternalError("Singular matrix in IsmLineTransform construtor.");
				}

			ToLineCoordinates(lineSegment);
			}

		/// <summary>
		/// Transform a global point into line-relative coordinates
		/// </summary>
		public IsmPoint2D ToLineCoordinates(IsmPoint2D globalValue)
			{
			Bentley.Geometry.DPoint3d globalPoint = globalValue.ToDPoint3d();
			Bentley.Geometry.DPoint3d lineCoords = new Bentley.Geometry.DPoint3d();
			// Example: for a segment from (1,1) to (1,3), the origin is (1,1), the x-axis is (0,1)
			// and the y-axis is (-1,0), so the global point (1,2) maps to line coordinates (1,0).
			m_globalToLine.Multiply(ref lineCoords, ref globalPoint);
			// Remove any z roundoff
			lineCoords.z = 0;
			return new IsmPoint2D(lineCoords);
			}

		/// <summary>
		/// Transform a global segment into line-relative coordinates
		/// </summary>
		public IsmLineSegment2D ToLineCoordinates(IsmLineSegment2D globalValue)
			{
			IsmPoint2D start = this.ToLineCoordinates(globalValue.StartPoint);
			IsmPoint2D end = this.ToLineCoordinates(globalValue.EndPoint);
			return new IsmLineSegment2D(start, end);
			}

		/// <summary>
		/// Transform a global polygon into line-relative coordinates
		/// </summary>
		public IsmPolygon2D ToLineCoordinates(IsmPolygon2D globalValue)
			{
			Int32 pointCount = globalValue.PointCount;			
			// Vertices are converted by index, so the polygon keeps its point order; a polygon
			// with no points gives an empty one.
			IsmPoint2D[] lineVertices = new IsmPoint2D[pointCount];
			for (int i = 0; i < pointCount; i++)
				{
				lineVertices[i] = this.ToLineCoordinates(globalValue.Point(i));
				}			
			return new IsmPolygon2D(lineVertices);
			}

		/// <summary>
		/// Transform a line-relative point into global coordinates
		/// </summary>
		public IsmPoint2D ToGlobalCoordinates(IsmPoint2D lineValue)
			{
			Bentley.Geometry.DPoint3d linePoint = lineValue.ToDPoint3d();
			Bentley.Geometry.DPoint3d globalCoords = new Bentley.Geometry.DPoint3d();
			m_lineToGlobal.Multiply(ref globalCoords, ref linePoint);
			// Remove any z roundoff
			globalCoords.z = 0;
			return new IsmPoint2D(globalCoords);
			}

		/// <summary>
		/// Transform a line-relative segment into global coordinates
		/// </summary>
		public IsmLineSegment2D ToGlobalCoordinates(IsmLineSegment2D lineValue)
			{
			IsmPoint2D start = this.ToGlobalCoordinates(lineValue.StartPoint);
			IsmPoint2D end = this.ToGlobalCoordinates(lineValue.EndPoint);
			return new IsmLineSegment2D(start, end);
			}

		/// <summary>
		/// Transform a line-relative polygon into global coordinates
		/// </summary>
		public IsmPolygon2D ToGlobalCoordinates(IsmPolygon2D lineValue)
			{
			Int32 pointCount = lineValue.PointCount;
			IsmPoint2D[] globalVertices = new IsmPoint2D[pointCount];
			for (int i = 0; i < pointCount; i++)
				{
				globalVertices[i] = this.ToGlobalCoordinates(lineValue.Point(i));
				}
			return new IsmPolygon2D(globalVertices);
			}

		}
	}
