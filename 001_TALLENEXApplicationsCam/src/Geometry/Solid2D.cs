/*
 * Holds a list of Face2D and offers read-only and deduplicated views of its faces, vertices and
 * edges, deep cloning, a point-containment test and an order-free edge comparison. Faces can only
 * be changed through AddFace and RemoveFace. Vertices and Edges are lazy LINQ queries, so they are
 * evaluated again on every enumeration and reflect the faces as they are at that time.
 */
using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;
using System.Xml.Serialization;
using System.Linq;

namespace TALLENEX.Applications.Cam.Geometry
{
	/// <summary>
	/// A Solid, defined by it's faces.
	/// </summary>
	public class Solid2D
	{
		#region PROPERTIES

		private List<Face2D> mFaces = new List<Face2D>();
		/// <summary>
		/// AsReadOnly wraps the live list, so faces added later show through an existing wrapper.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<Face2D> Faces { get { return mFaces.AsReadOnly(); } }

        public IEnumerable<Vertex2D> Vertices
        {
            get
            {
               // Each edge yields its start and then its end; a vertex shared by adjacent edges is
               // kept once, by default equality.
               return
                (from face in mFaces
                from loop in face.Loops
                from edge in loop.Edges
                from vertex in new Vertex2D[] { edge.StartVertex, edge.EndVertex }
                select vertex).Distinct();
            }
        }

        public IEnumerable<Edge2D> Edges
        {
            get
            {
                return
                    (from face in mFaces
                     from loop in face.Loops
                     from edge in loop.Edges
                     select edge).Distinct();
            }
        }

		#endregion
		#region METHODS

		public Solid2D Clone()
		{
			Solid2D clone = new Solid2D();
			foreach (Face2D face in mFaces)
			{
                clone.AddFace(face.Clone());
			}
			return clone;
		}

		public bool HasAnyGeometry()
		{
			bool result = false;
			foreach (Face2D face in mFaces)
			{
				foreach (Loop2D loop in face.Loops)
				{
					if (loop.Edges.Count > 0)
					{
						result = true;
						// The break leaves only the inner loop; later faces are still visited, but
						// result cannot go back to false.
						break;
					}
				}
			}
			return result;
		}

		public void AddFace(Face2D face)
		{
			mFaces.Add(face);
		}

		public Face2D AddFace()
		{
			Face2D face = new Face2D();			
			mFaces.Add(face);
			return face;
		}

		public void RemoveFace(Face2D face)
		{
			mFaces.Remove(face);
		}

		public void RemoveFace(int index)
		{
			mFaces.RemoveAt(index);
		}

		public bool PointInsideSolid(Vector2 point)
		{
			foreach (Face2D face in mFaces)
			{
				// A point in any one face is enough.
				if (face.PointInsideFace(point))
				{
					return true;
				}
			}

			return false;
		}

		public bool EdgesMatchInAnyOrder_IgnoreZeroLengthEdges(Solid2D other, double tolerence)
		{
			bool result = false;

			// Pull all the edges out into two simple lists.
			List<Edge2D> edges1 = new List<Edge2D>();
			List<Edge2D> edges2 = new List<Edge2D>();
			
			foreach (Face2D face in Faces)
			{
				foreach (Loop2D loop in face.Loops)
				{
					foreach (Edge2D edge in loop.Edges)
					{
						// Edges no longer than the tolerance are left out on both sides, so
						// degenerate edges do not affect the count.
						if (edge.DirectionVector.Length > tolerence)
						{
							edges1.Add(edge);
						}
					}
				}
			}

			foreach (Face2D face in other.Faces)
			{
				foreach (Loop2D loop in face.Loops)
				{
					foreach (Edge2D edge in loop.Edges)
					{
						if (edge.DirectionVector.Length > tolerence)
						{
							edges2.Add(edge);
						}
					}
				}
			}

			// If there are the same number of edges...
			if (edges1.Count == edges2.Count)
			{
				int numberOfMatchesFound = 0;

				// Find the same number in each solid...							
				foreach (Edge2D edge1 in edges1)
				{
					foreach (Edge2D edge2 in edges2)
					{
						if (edge1.Matches(edge2, tolerence))
						{
							// Removing the matched edge stops it from matching a second edge1. The
							// break that follows ends the enumeration before the changed list is
							// read again.
							edges2.Remove(edge2);
							numberOfMatchesFound++;
							break;
						}
					}
				}

				// If two edges in edges1 could only match the same edge2, the second finds
				// nothing, so the match count falls short and the result is false.
				result = (edges1.Count == numberOfMatchesFound &&
					edges2.Count == 0);
			}

			return result;
		}

		#endregion
	}
}
