using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
	{
	/// <summary>
	/// Public struct to handle limited processing operations for polylines represented as  "array of point" (DGN5-style VerticesProperty).
	/// </summary>
	public struct DPoint3dLineString
		{
		#region DPoint3dLineString
		/// <summary>
		/// ClosestPoint
		/// </summary>
		/// <param name="points"> <c>[System.Collections.Generic.List<Bentley.GeometryNET.DPoint3d>]</c> points</param>
		/// <param name="spacePoint"> <c>[Bentley.GeometryNET.DPoint3d]</c> spacePoint</param>
		/// <param name="index"> <c>[System.Int32]</c> index defining the segment that contains the closest point. the segment starts at index+1 and ends at index. The <paramref name="fraction"/> parameter defines a parameter along the segment.</param>
		/// <param name="fraction"> <c>[System.Double]</c> fraction </param>
		/// <param name="closestPoint"> <c>[Bentley.GeometryNET.DPoint3d]</c> closestPoint</param>
		/// <returns> <c>[System.Boolean]</c> false if there are no points</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool ClosestPoint(List<DPoint3d> points, ref DPoint3d spacePoint, out DPoint3d closestPoint, out int index, out double fraction)
			{
            DPoint3d candidate = new DPoint3d();
			int n;
			int i;
			double d0, d0Candidate, dotProduct, magnitude2;
			DVector3d vector, candidateVector;

			n               = points.Count;

            index = 0;
            fraction = 0.0;

            // An empty list returns false with index 0, fraction 0 and the origin as the closest
            // point.
            if (n <= 0)
                {
                closestPoint = DPoint3d.Zero;
                return false;
                }
            

			candidate = points[0];
			// Starting with the first vertex means a single-point list returns that vertex with
			// index 0.
			d0Candidate = spacePoint.Distance(candidate);
			index     = 0;
            closestPoint = points[0];

			// Vertex i is tested before segment i-1..i, and ties keep the earlier candidate
			// because only strictly smaller distances replace it.
			for (i = 0; i < n;        i++)
				{
				// Always evaluate the vertex itself as a candidate....
				if ((d0 = spacePoint.Distance(points[i])) < d0Candidate)
					{
					d0Candidate  = d0;
					index      = i;
					fraction   = 0.0;
                    closestPoint = points[i];
					}
	    
				if (0 != i)
					{
					// Is the perpendicular projection of the point within the linestring?
					vector =  points[i-1] - points[i];
					// The projection is measured from points[i] back toward points[i-1].
					candidateVector = spacePoint - points[i];

					magnitude2 = vector.MagnitudeSquared;
					dotProduct  = vector.DotProduct(candidateVector);

					// Strict bounds skip projections landing on a vertex, already covered by the
					// vertex test, and also skip zero-length segments.
					if ((0.0 < dotProduct) && (dotProduct < magnitude2))
						{
						magnitude2 = dotProduct / magnitude2;
						candidate = DPoint3d.Add(points[i], vector, magnitude2);
						d0       = candidate.Distance(spacePoint);

						if (d0 < d0Candidate)
							{
							d0Candidate  = d0;
							index      = i-1;
							// The projection parameter runs from points[i] backward, so fraction
							// is converted to run from points[i-1]; a projection at 0.25 from
							// points[i] gives fraction 0.75 with index i-1.
							fraction   = 1.0 - magnitude2;
							closestPoint = candidate;
							}
						}
					}
				}
			return true;
			}
		/// <summary>
		/// ClosestPointXY
		/// </summary>
		/// <param name="points"> <c>[System.Collections.Generic.List<Bentley.GeometryNET.DPoint3d>]</c> points</param>
		/// <param name="spacePoint"> <c>[Bentley.GeometryNET.DPoint3d]</c> spacePoint</param>
		/// <param name="index"> <c>[System.Int32]</c> index defining the segment that contains the closest point. the segment starts at index+1 and ends at index. The <paramref name="fraction"/> parameter defines a parameter along the segment.</param>
		/// <param name="fraction"> <c>[System.Double]</c> fraction </param>
		/// <param name="closestPoint"> <c>[Bentley.GeometryNET.DPoint3d]</c> closestPoint</param>
		/// <returns> <c>[System.Boolean]</c> false if there are no points</returns>
		[return: MarshalAs(UnmanagedType.U1)]
        public static bool ClosestPointXY(List<DPoint3d> points, ref DPoint3d spacePoint, out  DPoint3d closestPoint, out int index, out double fraction)
			{
            DPoint3d candidate = new DPoint3d ();
			int n;
			int i;
			double d0, d0Candidate, dotProduct, magnitude2;
			DVector3d vector, candidateVector;

			n               = points.Count;

            index = 0;
            fraction = 0.0;

            if (n <= 0)
                {
                closestPoint = DPoint3d.Zero;
                return false;
                }
			
			candidate = points[0];
			// Same search as ClosestPoint but measured in plan view, ignoring z.
			d0Candidate = spacePoint.DistanceXY(candidate);
			index     = 0;
            closestPoint = points[0];

			for (i = 0; i < n;        i++)
				{
				// Always evaluate the vertex itself as a candidate....
				if ((d0 = spacePoint.DistanceXY(points[i])) < d0Candidate)
					{
					d0Candidate  = d0;
					index      = i;
					fraction   = 0.0;
                    closestPoint = points[i];
					}
	    
				if (0 != i)
					{
					// Is the perpendicular projection of the point within the linestring?
					vector =  points[i-1] - points[i];
					candidateVector = spacePoint - points[i];

					// Only x and y are used for the projection test, so a segment vertical in plan
					// is skipped.
					magnitude2 = vector.MagnitudeSquaredXY;
					dotProduct  = vector.DotProductXY(candidateVector);

					if ((0.0 < dotProduct) && (dotProduct < magnitude2))
						{
						magnitude2 = dotProduct / magnitude2;
						candidate = DPoint3d.Add(points[i], vector, magnitude2);
						// The candidate is compared by plan distance, the same measure used for
						// vertices.
						d0       = candidate.DistanceXY(spacePoint);

						if (d0 < d0Candidate)
							{
							d0Candidate  = d0;
							index      = i-1;
							// Fraction is measured from points[i-1], as in ClosestPoint.
							fraction   = 1.0 - magnitude2;
                            closestPoint = candidate;
							}
						}
					}
				}
			return true;
		}
		#endregion DPoint3dLineString
		}
	}
