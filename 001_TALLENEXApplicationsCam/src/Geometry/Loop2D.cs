using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TALLENEX.StruCam;
using static TALLENEX.StruCam.Profile;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    /// <summary>
    /// A Loop2D defines the boundary of a Face2D.
    /// </summary>
    public class Loop2D
    {
        public Loop2D(
			ProfileType profileType, 
			ScribeType scribeType )
        {
            mProfileType = profileType;
            mScribeType = scribeType;
        }
        #region PROPERTIES

		private List<Edge2D> mEdges = new List<Edge2D>();
		public List<Edge2D> Edges { get { return mEdges; } }

		private ProfileType mProfileType;
		public ProfileType ProfileType { get { return mProfileType; } }

		private ScribeType mScribeType;
		public ScribeType ScribeType { get { return mScribeType; } }

		#endregion
		#region METHODS

		public Loop2D Clone()
		{
			Loop2D clone = new Loop2D( 
				mProfileType, 
				mScribeType);

			foreach (Edge2D edge in mEdges)
			{
				clone.AddEdge(edge.Clone());
			}
			        
			return clone;
		}

		/// <summary>
		/// Remove edges whose length is exactly zero,
		/// including arcs with radius zero.
		/// </summary>
		public void RemoveZeroLengthEdges()
		{
			// Walks backwards so RemoveAt does not shift the indices still to be visited.
			for (int edgeIndex = mEdges.Count - 1; edgeIndex >= 0; edgeIndex--)
			{
				// Arcs with radius zero.
				if (mEdges[edgeIndex] is ArcEdge2D)
				{
					if ((mEdges[edgeIndex] as ArcEdge2D).Radius == 0.0)
					{
						mEdges.RemoveAt(edgeIndex);
					}
				}
				// Normal edges with length zero.
				else if (mEdges[edgeIndex].DirectionVector == Vector2.Zero)
				{
					mEdges.RemoveAt(edgeIndex);
				}
			}
		}

		public void Reverse()
		{
			foreach (Edge2D edge in mEdges)
			{
				edge.FlipDirection();
			}
			// Each edge is flipped and the list order reversed, so the loop is traversed the other
			// way and stays connected end to start.
			mEdges.Reverse();
		}

		public void AddEdge(
			Edge2D edge)
		{
			mEdges.Add(edge);
		}

		public void RemoveEdge(
			Edge2D edge)
		{
			mEdges.Remove(edge);
		}

		/// <summary>
		/// Remove edges, possibly wrapping at the end.
		/// </summary>
		public void RemoveEdgesWithWrap(
			int index, 
			int count)
		{
			// Precondition: index lies within the list and count is at most Edges.Count. With 10
			// edges, index 8 and count 4, edges 8 and 9 are removed from the end, then edges 0 and
			// 1 from the start.
			if (index + count > Edges.Count)
			{
				int numberRemainingEdgesToRemove = Edges.Count - index;
				int numberRemainingEdgesForStart = count - numberRemainingEdgesToRemove;
				mEdges.RemoveRange(index, numberRemainingEdgesToRemove);
				mEdges.RemoveRange(0, numberRemainingEdgesForStart);
			}
			else
			{
				mEdges.RemoveRange(index, count); 
			}
		}

		/// <summary>
		/// Replace edges with new ones, possibly wrapping at the end.
		/// </summary>
		public void ReplaceEdgesWithWrap(
			int index, 
			int count,
			List<Edge2D> newEdges)
		{
			// See if will wrap at the end.
			bool needToWrap = (index + count > mEdges.Count);

			// Remove the old edges.
			RemoveEdgesWithWrap(index, count);

			// Add the new.
			int insertEdgeIndex;
			// After a wrapped removal the start of the list has shifted, so the new edges are
			// appended at the end to stay between the surviving neighbours.
			if (needToWrap || index >= mEdges.Count)
			{
				insertEdgeIndex = mEdges.Count;
				mEdges.AddRange(newEdges);
			}
			else
			{
				insertEdgeIndex = index;
				mEdges.InsertRange(insertEdgeIndex, newEdges);
			}

			// Wire back together.
			int edgeIndexBefore = insertEdgeIndex - 1;
			// Inserting at 0 has no earlier neighbour, so the edge before is the last one in the
			// loop.
			if (edgeIndexBefore == -1)
			{
				edgeIndexBefore = mEdges.Count - 1;
			}
			// Precondition: newEdges is not empty. The neighbouring vertices are moved onto the
			// new ends so the loop stays closed.
			mEdges[edgeIndexBefore].EndVertex.Position = newEdges[0].StartVertex.Position;

			// Modulo wraps the following neighbour back to the first edge when the new edges were
			// appended at the end.
			int edgeIndexAfter = (insertEdgeIndex + newEdges.Count) % Edges.Count;
			mEdges[edgeIndexAfter].StartVertex.Position = newEdges[newEdges.Count - 1].EndVertex.Position;
		}
		
		public void RemoveEdge(
			int index)
		{
			mEdges.RemoveAt(index);
		}

		public void InsertEdge(
			int index,
			Edge2D edge)
		{
			mEdges.Insert(index, edge);
		}

		/// <summary>
		/// Convert any piecewise linearised curves back into real arcs.
		/// </summary>
		public void ConvertPieceWiseLinearCurvesIntoArcs()
		{
			List<CurveSegment> curveSegments = new List<CurveSegment>();

			// Convert all the edges into curve segments.
			// That's pairs of edges (segments) and a wee bit of extra info
			// such as which direction it curves (clockwise or anti-) and 
			// Also the radius.
			for (int edgeIndex = 0; edgeIndex < mEdges.Count; edgeIndex++)
			{
				CurveSegment curveSegment = new CurveSegment();

				// The last edge pairs with the first, since the loop is closed.
				int edgeIndexNext = (edgeIndex + 1 < mEdges.Count ? edgeIndex + 1 : 0);

				curveSegment.Edge1 = mEdges[edgeIndex];
				curveSegment.Edge2 = mEdges[edgeIndexNext];

				// Calculate the circle centre to see how it curves.
				Vertex2D v0 = curveSegment.Edge1.StartVertex;
				Vertex2D v1 = curveSegment.Edge2.StartVertex;
				Vertex2D v2 = curveSegment.Edge2.EndVertex;
				Vector2 centre = Vector2.Zero;
				double radius = 0.0;
				// When the three points give no circle, Centre stays null and DoSegmentsFormCurve
				// never treats the segment as part of a curve.
				if( Functions.GetCircleFromPoints(v0.Position, v1.Position, v2.Position,  ref centre, ref radius ) )
				{
					curveSegment.Centre = centre;
				}

				curveSegments.Add(curveSegment);
			}

			// Extract chains of segments that form curves.
			List<LinearCurve> curves = new List<LinearCurve>();
			LinearCurve currentCurve = null;
			for (int curveSegmentIndex = 0; curveSegmentIndex < curveSegments.Count; curveSegmentIndex++)
			{
				// Wraps so that the final segment is tested against the first, letting a curve run
				// across the end of the list.
				int curveSegmentIndexNext = (curveSegmentIndex + 1 < curveSegments.Count ? curveSegmentIndex + 1 : 0);

				CurveSegment curveSegment0 = curveSegments[curveSegmentIndex];
				CurveSegment curveSegment1 = curveSegments[curveSegmentIndexNext];

				if (CurveSegment.DoSegmentsFormCurve(curveSegment0, curveSegment1))
				{					
					// Start a new curve?
					if (currentCurve == null)
					{
						currentCurve = new LinearCurve();
						curves.Add(currentCurve);
					}

					// Assume that if the segments are in a curve, then
					// we can carry on the curve for the next segment.
					currentCurve.AddSegment(curveSegment0);
					// AddSegment ignores duplicates, so a segment shared by consecutive matching
					// pairs is only held once.
					currentCurve.AddSegment(curveSegment1);
				}
				else
				{
					// Not a curve, so finish the current curve.
					if (currentCurve != null)
					{
						currentCurve = null;
						// Also skips the segment after the break, so it cannot start a new curve
						// straight after the old one ends.
						curveSegmentIndex++;						
					}
				}
			}
			
			// Process all the new curves...
			if (curves.Count > 0)
			{
				// Special case.  Entire profile is just a hexagon that is a circle.
				// Therefore when the edges wrapped around the last bit were not
				// joined at the end, because we are wrapping around the end.
				// We can detect this because the number of edges in the only curve
				// is the same as the total number of edges in the loop.
				if (curves.Count == 1 && curves[0].Edges.Count == mEdges.Count)
				{
					mEdges.Clear();

					double radius = curves[0].Radius;
					Vertex2D startVertex = new Vertex2D(new Vector2(curves[0].Centre.X, curves[0].Centre.Y - radius));
					Bevel2D bevelA = curves[0].Edges[0].BevelA.Clone();
					Bevel2D bevelB = curves[0].Edges[0].BevelB.Clone();
					mEdges.Add(
						new ArcEdge2D(
						startVertex,
						startVertex,
						curves[0].Centre,
						curves[0].Direction,
						bevelA,
						bevelB));
				}
				else
				{				
					// Fix the front and back of the curve group if
					// the part just spans the last bit of the profile.
					if (curves.Count > 1)
					{
						// Normal case.  the curves wrap at the end of the profile
						// so join them up.
						LinearCurve firstCurve = curves[0];
						LinearCurve lastCurve = curves[curves.Count - 1];
						// A curve that runs across the end of the list is found in two pieces;
						// when the first piece starts with the last piece's final segment, they
						// are joined into one.
						if (firstCurve.Segments[0] == lastCurve.Segments[lastCurve.Segments.Count - 1])
						{
							// Merge the first and last curves.
							foreach (CurveSegment segment in firstCurve.Segments)
							{
								lastCurve.AddSegment(segment);
							}
							curves.Remove(firstCurve);
						}
						// Special case.  The last edge in the aps must be removed,
						// as otherwise it duplicates the start of the curve.
						// This does not affect geometry, but does fool the check
						// for correct bevels.
						else if (firstCurve.Edges[0] == lastCurve.Edges[lastCurve.Edges.Count - 1])
						{
							if (lastCurve.Segments.Count > 2)
							{
								lastCurve.Segments.RemoveAt(lastCurve.Segments.Count - 1);
							}
							else
							{
								curves.Remove(lastCurve);
							}
						}
					}
				
					// Insert the new arcs edges, and delete the linear
					// edges that were in the gap where we inserted the arc.									
					foreach (LinearCurve curve in curves)
					{
						// Only bother if it is more than one edge (ie not a corner)
						if (curve.Edges.Count > 1)
						{
							Edge2D firstEdge = curve.Edges[0];
							Edge2D lastEdge = curve.Edges[curve.Edges.Count - 1];

							// Insert the new arc edge before the first of the old ones.
							int insertEdgeIndex = mEdges.IndexOf(firstEdge);
							Bevel2D bevelA = firstEdge.BevelA.Clone();
							Bevel2D bevelB = firstEdge.BevelB.Clone();
							mEdges.Insert(
								insertEdgeIndex,
								new ArcEdge2D(
								firstEdge.StartVertex,
								lastEdge.EndVertex,
								curve.Centre,
								curve.Direction,
								bevelA,
								bevelB));

							// Remove all the piecewise edges that made up the curve.
							foreach (Edge2D edge in curve.Edges)
							{
								// Removal is by reference, so the shared vertices that the new arc
								// keeps are left in place.
								mEdges.Remove(edge);
							}
						}	
					}			
				}
			}
		}

		[Conditional( "DEBUG" )]
		public void VerifyLoopIsClosed()
		{
			for (int edgeIndex = 0; edgeIndex < mEdges.Count; edgeIndex++)
			{
				Edge2D edge0 = mEdges[edgeIndex];
				Edge2D edge1 = mEdges[(edgeIndex + 1) % mEdges.Count];
			}							  
		}

		/// <summary>
		/// Get area for a 2d loop surface (closed by these edges)
        /// Area = Area of polygon = sum of (all edges) area under each edge =
        /// = sum of (all edges) ( 1/2 * (x2-x1)(y1+y2) ) = sum of (all edges) 1/2 * (x2y1+x2y2-x1y1-x1y2)
        /// Reordering the terms we get: Area = 1/2 * sum of (all edges) (x2y1 - x1y2)
		/// </summary>
		public double GetLoopArea()
		{
			// Get area , sumation of all quads formed by edges to original.
			double area = 0.0;
			foreach (Edge2D edge in mEdges)
			{
				Vector2 v1 = edge.StartVertex.Position;
				Vector2 v2 = edge.EndVertex.Position;
				// note, no need to subtract Origin because in quad(1,2,O) O=(0,0)
				// just math.
				area += (v2.X * v1.Y) - (v1.X * v2.Y);
			}
			area /= 2.0;
			return area;
		}

        public Vector2 GetLoopCentroid()
        {
            Vector2 centroid = Vector2.Zero;
            double area = 0.0;

            foreach (Edge2D edge in mEdges)
            {
                Vector2 v1 = edge.StartVertex.Position;
                Vector2 v2 = edge.EndVertex.Position;

                double a = (v2.X * v1.Y) - (v1.X * v2.Y);

                // Polygon centroid: the sum of (v1+v2)·a divided by 6·area. With zero area this
                // divides by zero.
                centroid += (v1 + v2) * a;
                area += a;
            }

            area /= 2.0;
            centroid /= (6.0 * area);

            return centroid;
        }

		public int AddToEdgeIndex(
			int edgeIndex,
			int value)
		{
			int result = edgeIndex;

			if (value > 0) // Going forwards to higher indices.
			{				
				// For example, with 5 edges, index 3 plus 4 gives 2.
				result = (edgeIndex + value) % Edges.Count;
			} 
			else if (value < 0) // Going backwards to smaller indices.
			{
				// Update the values to cope starting with edgeIndex (in stepsize alignment)
				int startVal = -(-value % Edges.Count);
				result = edgeIndex + startVal;

				// account for negative wrapping
				if (result < 0)
				{
					result = Edges.Count + result;
				}
			}

			return result;
		}

		public bool HasAnyVertexInsideOtherLoop(
			Loop2D other)
		{
			bool result = false;

			// Parameterise both loops as just loops of vertices.
			// This ignores that two adjacent vertices might not be colinear.
			List<Vector2> otherVertices = new List<Vector2>();
			
			foreach (Edge2D edge in other.Edges)
			{
				otherVertices.Add(edge.StartVertex.Position);
			}
			
			foreach (Edge2D edge in mEdges)
			{
				if (PointInPoly2D(otherVertices, edge.StartVertex.Position))
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// PointInPolygon checking code.
        /// </summary>
        private bool PointInPoly2D(List<Vector2> v, Vector2 p)
        {
            int i, j; bool c = false;
            for (i = 0, j = v.Count - 1; i < v.Count; j = i++)
            {
                // Even-odd ray casting toward +X. The half-open Y test keeps a vertex that lies
                // exactly on the ray from being counted twice, and it also skips horizontal edges,
                // so there is no division by zero.
                if ((((v[i].Y <= p.Y) && (p.Y < v[j].Y)) ||
                    ((v[j].Y <= p.Y) && (p.Y < v[i].Y))) &&
                    (p.X < (v[j].X - v[i].X) * (p.Y - v[i].Y) /
                    (v[j].Y - v[i].Y) + v[i].X)) c = !c;
            }
            return c;
        }	

		public override string ToString()
		{
			return String.Format("{0} ({1} edges)", GetType().Name, mEdges.Count);
		}

		#endregion
    }
}
