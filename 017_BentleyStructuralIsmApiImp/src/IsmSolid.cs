using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// This is a general Solid class that does not depend on EC persistence.
	/// </summary>
	internal class IsmSolid
	{
		private static readonly Random s_random = new Random();

		private IsmPolygon3D[] m_faces;
		private IsmLineSegment3D[] m_edges;
		private IsmPoint3D[] m_vertices;
		private bool m_convex;
		private IsmBoundingBox m_boundingBox;

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		/// <value>The bounding box.</value>
		public IsmBoundingBox BoundingBox { get { return m_boundingBox; } }

		private IsmSolid(IsmPolygon3D bottom, IsmPolygon3D top, bool convex)
		{
			// Remove any redundant points.
			bottom = bottom.WithRedundantPointsRemoved();
			top = top.WithRedundantPointsRemoved();

			// Either outline reducing to null leaves the solid with no geometry; IsValid then
			// reports false, and other members would fail on the null arrays.
			if (top == null || bottom == null)
			{
				m_faces = null;
				m_edges = null;
				m_vertices = null;

				return;
			}

			m_convex = convex;

			// Only the first Min(bottom, top) edges of each outline are used, so extra edges on
			// the longer outline are ignored.
			int baseEdgeCount = Math.Min(bottom.EdgeCount, top.EdgeCount);
			int wallCount = baseEdgeCount;
			int vertexCount = 2 * wallCount;
			int edgeCount = 3 * wallCount;
			int faceCount = wallCount + 2;
			m_faces = new IsmPolygon3D[faceCount];
			m_edges = new IsmLineSegment3D[edgeCount];
			m_vertices = new IsmPoint3D[vertexCount];

			int faceIndex = 0;
			int edgeIndex = 0;
			int vertexIndex = 0;

			// Create the bottom and top faces
			m_faces[faceIndex] = bottom.WithPointOrderReversed();
			faceIndex++;
			m_faces[faceIndex] = top;
			faceIndex++;

			IsmPoint3D[] points = new IsmPoint3D[4];
			// Direction from the first bottom point to the first top point; if both coincide this
			// is a zero-length vector.
			IsmPoint3D edgeNormal = top.Point(0).Minus(bottom.Point(0)).UnitVector();

			// Create vertices, edges and wall faces
			for (int wallNumber = 0; wallNumber < wallCount; ++wallNumber)
			{
				IsmLineSegment3D bottomEdge = bottom.Edge(wallNumber);
				IsmLineSegment3D topEdge = top.Edge(wallNumber);

				m_vertices[vertexIndex] = bottomEdge.StartPoint;
				vertexIndex++;
				m_vertices[vertexIndex] = topEdge.StartPoint;
				vertexIndex++;

				m_edges[edgeIndex] = bottomEdge;
				edgeIndex++;
				m_edges[edgeIndex] = topEdge;
				edgeIndex++;

				IsmLineSegment3D vertEdge = new IsmLineSegment3D(bottomEdge.StartPoint, topEdge.StartPoint);

				m_edges[edgeIndex] = new IsmLineSegment3D(bottomEdge.StartPoint, topEdge.StartPoint);
				edgeIndex++;

				// Wall corners run bottom start, bottom end, top end, top start, so the wall
				// outline is traced as a closed loop.
				points[0] = bottomEdge.StartPoint;
				points[1] = bottomEdge.EndPoint;
				points[2] = topEdge.EndPoint;
				points[3] = topEdge.StartPoint;

				IsmPolygon3D wallFace = new IsmPolygon3D(points);

				m_faces[faceIndex] = wallFace;
				faceIndex++;
			}

			SetupBoundingBox();
		}

		public bool IsValid()
		{
			if (m_faces == null)
			{
				return false;
			}

			try
			{
				int faceCount = m_faces.Length;

				// Plane() is called only to see whether it throws, for example on a degenerate
				// wall face; the result is discarded.
				for (int fIx = 0; fIx < faceCount; ++fIx)
				{
					IsmPolygon3D face = m_faces[fIx];
					IsmPlane3D plane = face.Plane();
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void SetupBoundingBox()
		{
			// Create a bounding box enclosing all edges
			IsmBoundingBox boundingBox = null;

			int edgeCount = m_edges.Length;

			for (int edgeIx = 0; edgeIx < edgeCount; ++edgeIx)
			{
				IsmLineSegment3D edge = m_edges[edgeIx];
				IsmBoundingBox b = new IsmBoundingBox(edge);

				if (boundingBox == null)
				{
					boundingBox = b;
				}
				else
				{
					boundingBox = boundingBox.UnionedWith(b);
				}
			}

			m_boundingBox = boundingBox;
		}

		public static IsmSolid NewConvexSolid(IsmPolygon3D bottom, IsmPolygon3D top)
		{
			return new IsmSolid(bottom, top, true);
		}

		public static IsmSolid NewSolid(IsmPolygon3D bottom, IsmPolygon3D top)
		{
			return new IsmSolid(bottom, top, false);
		}

		public bool BoundingBoxesTouch(IsmSolid otherSolid)
		{
			return m_boundingBox.Touches(otherSolid.m_boundingBox);
		}

		public bool Touches(IsmSolid otherSolid)
		{
			if (!BoundingBoxesTouch(otherSolid))
			{
				return false;
			}

			return Touches_AlreadyCheckedBoundingBox(otherSolid);
		}

		public bool Touches_AlreadyCheckedBoundingBox(IsmSolid otherSolid)
		{
			// The convex path is chosen whenever either solid is convex, so the cheaper
			// vertex-containment test runs from the convex side.
			if (m_convex)
			{
				return ConvexTouches(otherSolid);
			}
			else if (otherSolid.m_convex)
			{
				return otherSolid.ConvexTouches(this);
			}
			else
			{
				return NonConvexTouches(otherSolid);
			}
		}

		private bool ConvexTouches(IsmSolid otherSolid)
		{
			// Look for vertex of solid two lying in this solid
			if (AnyVertexInThisConvexSolid(otherSolid))
			{
				return true;
			}

			// Look for a vertex of this solid lying in the other solid
			if (otherSolid.m_convex && otherSolid.AnyVertexInThisConvexSolid(this))
			{
				return true;
			}

			// Look for an edge of this solid intersecting a face of the other solid
			if (AnyEdgeIntersectsAFaceOfThis(otherSolid))
			{
				return true;
			}
			
			// Look for an edge of other solid intersecting a face of the this solid
			if (otherSolid.AnyEdgeIntersectsAFaceOfThis(this))
			{
				return true;
			}

			// With no crossing edges, one solid can only be wholly inside or outside the other, so
			// testing a single vertex settles it.
			if (!otherSolid.m_convex)
			{
				// A point of this solid lies inside the other solid
				return otherSolid.PointInThisNonConvexSolid(m_vertices[0]);
			}

			return false;
		}

		private bool NonConvexTouches(IsmSolid otherSolid)
		{
			// Look for an edge of this solid intersecting a face of the other solid
			if (AnyEdgeIntersectsAFaceOfThis(otherSolid))
			{
				return true;
			}

			// Look for an edge of other solid intersecting a face of the this solid
			if (otherSolid.AnyEdgeIntersectsAFaceOfThis(this))
			{
				return true;
			}

			// A point of the other solid lies inside this solid
			if (PointInThisNonConvexSolid(otherSolid.m_vertices[0]))
			{
				return true;
			}

			// A point of this solid lies inside the other solid
			if (otherSolid.PointInThisNonConvexSolid(m_vertices[0]))
			{
				return true;
			}

			return false;
		}

		private bool AnyVertexInThisConvexSolid(IsmSolid otherSolid)
		{
			IsmPoint3D[] unattachedVertices = otherSolid.m_vertices;

			int unattachedVertexCount = unattachedVertices.Length;

			for (int uvIx = 0; uvIx < unattachedVertexCount; ++uvIx)
			{
				if (PointInThisConvexSolid(unattachedVertices[uvIx]))
				{
					return true;
				}
			}

			return false;
		}

		private bool AnyEdgeIntersectsAFaceOfThis(IsmSolid otherSolid)
		{
			IsmLineSegment3D[] otherEdges = otherSolid.m_edges;

			int otherEdgeCount = otherEdges.Length;
			IsmPolygon3D[] faces = m_faces;
			int faceCount = faces.Length;

			for (int otherEdgeIx = 0; otherEdgeIx < otherEdgeCount; ++otherEdgeIx)
			{
				IsmLineSegment3D otherEdge = otherEdges[otherEdgeIx];

				for (int faceIx = 0; faceIx < faceCount; ++faceIx)
				{
					IsmPolygon3D face = faces[faceIx];

					if (face.SegmentIntersection(otherEdge) != null)
					{
						return true;
					}
				}
			}

			return false;
		}

		private bool PointInThisConvexSolid(IsmPoint3D point)
		{
			IsmPolygon3D[] faces = m_faces;

			int faceCount = faces.Length;

			for (int faceIx = 0; faceIx < faceCount; ++faceIx)
			{
				IsmPolygon3D face = faces[faceIx];
				IsmPoint3D point1 = face.Point(0);
				IsmPoint3D offsetPoint = point.Minus(point1);

				IsmPlane3D plane = face.Plane();
				double testDot = offsetPoint.DotProduct(plane.Normal);

				// Faces are assumed to have outward normals; a positive dot product puts the point
				// strictly outside that face's plane, so a point lying on a face still counts as
				// inside.
				if (testDot > 0.0)
				{
					return false;
				}
			}

			return true;
		}

		private bool PointInThisNonConvexSolid(IsmPoint3D point)
		{
			double oneMmTolerance = 1.0 * IsmUnits.OneMmInApiUnits();

			Random randomU = s_random;
			IsmPoint3D testU;
			lock (randomU)
			{
				// Components fall in [0, 1), so rays point only into the positive octant; the lock
				// is needed because Random is not thread-safe and the instance is shared.
				testU = new IsmPoint3D(randomU.NextDouble(), randomU.NextDouble(), randomU.NextDouble());
			}
			IsmPoint3D testV = testU.UnitVector();
			// Ray length is the bounding box diagonal plus the point's distance to the box's minimum
			// corner, so from any point the segment always reaches past the far side of this solid.
			double solidDiag = m_boundingBox.MaxPoint.Minus(m_boundingBox.MinPoint).Magnitude() + m_boundingBox.MinPoint.Distance(point);
			IsmPoint3D bigTestV = testV.Times(solidDiag);
			IsmPoint3D endPoint = point.Plus(bigTestV);

			IsmLineSegment3D segment = new IsmLineSegment3D(point, endPoint);

			int intersectionCount = 0;

			IsmPolygon3D[] faces = m_faces;
			int faceCount = faces.Length;

			for (int faceIx = 0; faceIx < faceCount; ++faceIx)
			{
				IsmPolygon3D face = faces[faceIx];
				IsmPoint3D closestEdgePoint = face.ClosestEdgePoint(point);

				// If the test point is on any face of this, then answer is definitely true

				if (closestEdgePoint.Distance(point) < oneMmTolerance)
				{
					return true;
				}

				IsmPoint3D intersectionPoint = face.SegmentIntersection(segment);

				if (intersectionPoint != null)
				{
					IsmPoint3D intersectionAdjustedPoint = face.ClosestEdgePoint(intersectionPoint);

					// The ray passes through an edge of the face, so try another ray

					if (intersectionAdjustedPoint.Distance(intersectionPoint) < oneMmTolerance)
					{
						if (intersectionAdjustedPoint.Distance(point) < oneMmTolerance)
						{
							return true;
						}

						// Recursion draws a fresh random direction; it repeats until a ray misses
						// every face edge by at least one millimetre, with no bound on the number
						// of attempts.
						return this.PointInThisNonConvexSolid(point);
					}

					intersectionCount += 1;
				}
			}

			// An odd number of face crossings along the ray means the point is inside; zero or an
			// even count means outside.
			return intersectionCount % 2 == 1;
		}
	}
}
