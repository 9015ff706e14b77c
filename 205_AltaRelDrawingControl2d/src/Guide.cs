using System;
using System.Drawing;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Abstract base class for anything that guides a pointer. 
	/// </summary>
	public abstract class Guide
	{
		public abstract void Draw(Layer layer, bool isActive); 
		public abstract void FindPoint(GuidedPointFinder finder);
	}
 
	/// <summary>
	/// A grid guide object simply pigeon-holes its grid object, which is required 
	/// when we use the grid guide object as a kind of key to identify the grid. 
	/// </summary>
	public class  GridGuide : Guide
	{
		/// <summary>
		/// The guided grid.
		/// </summary>
		private Grid m_grid;

		/// <summary>
		/// Constructor which sets the guided grid.
		/// </summary>
		public GridGuide(Grid grid)
		{
			// The grid may be null. In that case Draw and FindPoint do nothing.
			m_grid = grid; 
		}

		/// <summary>
		/// Draws the guide when active, and possibly when not active
		/// depending on external conditions.
		/// </summary>
		/// <param modelName="isActive">True iff this guide is active.</param>
		/// <param modelName="layer">The layer to draw into.</param>
		public override void Draw(Layer layer, bool isActive)
		{
			if (m_grid == null)
				return; 
			m_grid.DrawForFeedback(layer, isActive); 
		}

		/// <summary>
		/// Finds the single point on this guide to which the cursor snaps.
		/// The point may be a point field point, or it may be a special point
		/// along the guide such as an intersection.
		/// </summary>
		/// <param modelName="finder">Finds the point and, when successful, 
		/// stores it as the Result of the guide.</param>
		public override void FindPoint(GuidedPointFinder finder)
		{
			if (m_grid == null)
				return; 
			m_grid.FindPoint(this, finder); 
		}
	}

	/// <summary>
	/// Contains constants that govern guide feedback drawing.
	/// Used for setting preferences. 
	/// </summary>
	public static class GuidePreferences
	{
		// Real constants
		private static PointItemFeedbackStyle m_activePointStyle = 
			new PointItemFeedbackStyle(DotStyle.SmallCircle, -12, true); 
 
		private static PointItemFeedbackStyle m_inactivePointStyle = 
			new PointItemFeedbackStyle(DotStyle.SmallCircle, -13, true); 
 
		private static LinearItemFeedbackStyle m_activeLinearStyle = 
			new LinearItemFeedbackStyle(0, true); 
 
		private static LinearItemFeedbackStyle m_inactiveLinearStyle = 
			new LinearItemFeedbackStyle(0, true); 
 
		private static AreaItemFeedbackStyle m_activeAreaStyle = 
			new AreaItemFeedbackStyle(0, false); 
 
		private static AreaItemFeedbackStyle m_inactiveAreaStyle = 
			new AreaItemFeedbackStyle(0, false); 
 
		/// <summary>
		/// Each squared value must stay the square of its range. The setters keep the pairs in
		/// step.
		/// </summary>
		private static double m_cursorCoincidenceRange       =  2.0;
		private static double m_cursorCoincidenceRangeSq     =  4.0;
		private static double m_pointCoincidenceRange        =  2.0; 
		private static double m_pointCoincidenceRangeSq      =  4.0;
		
		// Property accessors
		//
		public static PointItemFeedbackStyle ActivePointStyle
			{ get { return m_activePointStyle; } }
			
		public static PointItemFeedbackStyle InactivePointStyle
			{ get { return m_inactivePointStyle; } }
			
		public static LinearItemFeedbackStyle ActiveLinearStyle
			{ get { return m_activeLinearStyle; } }
			
		public static LinearItemFeedbackStyle InactiveLinearStyle
			{ get { return m_inactiveLinearStyle; } }
			
		public static AreaItemFeedbackStyle ActivePlanarStyle
			{ get { return m_activeAreaStyle; } }
			
		public static AreaItemFeedbackStyle InactivePlanarStyle
			{ get { return m_inactiveAreaStyle; } }
			
		public static double CursorCoincidenceRange
		{
			get { return m_cursorCoincidenceRange; }
			set 
			{ 
				// The absolute value keeps the range non-negative, so the square root in the Sq
				// setter returns it unchanged.
				m_cursorCoincidenceRange = Math.Abs(value); 
				m_cursorCoincidenceRangeSq = 
					m_cursorCoincidenceRange * m_cursorCoincidenceRange; 
			}
		}
		
		public static double CursorCoincidenceRangeSq
		{
			get { return m_cursorCoincidenceRangeSq; }
			set 
			{
				// The absolute value guards Math.Sqrt against a negative input.
				m_cursorCoincidenceRangeSq = Math.Abs(value);
				m_cursorCoincidenceRange   = Math.Sqrt(m_cursorCoincidenceRangeSq); 
			}
		}
		
		public static double PointCoincidenceRange
		{
			get { return m_pointCoincidenceRange; }
			set { 	m_pointCoincidenceRange = Math.Abs(value); 
					m_pointCoincidenceRangeSq = 
						m_pointCoincidenceRange * m_pointCoincidenceRange; }
		}
		
		public static double PointCoincidenceRangeSq
		{
			get { return m_pointCoincidenceRangeSq; }
			set { 	m_pointCoincidenceRangeSq = Math.Abs(value);
					m_pointCoincidenceRange   = Math.Sqrt(m_pointCoincidenceRangeSq); }
		}
	}

	/// <summary>
	/// Contains information about a point along a particular guide.
	/// </summary>
	public class  GuidedPoint
	{
		private Guide  m_guide; 
		private PointF m_modelPoint; 
		
		/// <summary>
		/// Constructs a pointer to a point found along a guide.
		/// </summary>
		/// <param modelName="guide">The guide along which the point was found.
		/// May be null. In that case, GuidedPoint simply behaves like an
		/// IdentifiedPoint. </param>
		/// <param modelName="modelPoint">The point that was found. </param>
		public GuidedPoint(Guide guide, PointF modelPoint)
		{
			m_guide = guide; 
			m_modelPoint = modelPoint; 
		}
		
		public Guide Guide
		{
			get { return m_guide; }
		}

		public PointF Point
		{
			get { return m_modelPoint; }
		}
		
		/// <summary>
		/// This GuidedPoint is equal to another iff both of the associated
		/// guides are the same object and the model points are the same.
		/// This is true even if either or both of the Guides is null. 
		/// </summary>
		/// 
		/// <param modelName="pt">The GuidedPoint to which this one should be
		/// compared. </param>
		/// 
		/// <returns>True iff the GuidedPoints have the same point and the 
		/// same Guide object.</returns>
		public virtual bool Equals(GuidedPoint pt)
		{
			if (!SameGuide(pt))
			{
				return false; 
			}
			
			// This is an exact float comparison, with no tolerance.
			return Point.Equals(pt.Point); 
		}
		
		protected bool SameGuide(GuidedPoint pt)
		{
			// A null argument never matches, even when this guide is null.
			if (pt == null)
				return false; 
			else
				return (this.Guide == pt.Guide); 
		}
	}
	
	/// <summary>
	/// A GuidedPointFinder works like a PointFinder, but in addition to finding
	/// the nearest point to a cursor, it also uses information about a particular
	/// "guide" (grid, field, or otherwise) to find a "snap point" along the guide.
	/// </summary>
	public class  GuidedPointFinder
	{
		Graphics                m_graphics;
		System.Drawing.PointF   m_mousePoint; 
		GuidedPoint             m_result; 
		System.Drawing.PointF   m_bestPoint; 
		double                  m_bestPointXYDistance;
		bool                    m_hasBestPoint; 
		float                   m_extraTolerance; 
		
		private Drawing			m_drawing;
		private System.Drawing.Drawing2D.Matrix		m_drawingToScreenMatrix; 
		private System.Drawing.Point			   	m_mouseScreenPoint; 
		
		// Constructors
		// 
		/// <summary>
		/// Constructor for use when finding the first point. 
		/// </summary>
		/// 
		/// <param modelName="drawing">The Drawing we are working with. </param>
		/// 
		/// <param modelName="mousePoint">The point where the mouse is located,
		/// in screen coordinates. </param>
		/// 
		/// <param modelName="firstPoint">The first point, which is already known.
		/// This point does not count as a guided result. It simply 
		/// figures in the set of points against which the nearest mouse point
		/// is to be determined. </param>
		public  GuidedPointFinder(Drawing drawing, System.Drawing.Point mousePoint, 
			System.Drawing.PointF firstPoint)
		{
			// The back buffer Graphics is used only for IsVisible clipping in the tests below.
			m_graphics = drawing.Presentation.GetBackBufferForHitTest(); 
			m_drawingToScreenMatrix = drawing.Presentation.DrawingToScreenMatrix; 
			m_drawing = drawing;
			m_mouseScreenPoint = mousePoint; 
			m_hasBestPoint = false;
			// m_extraTolerance is the drawing-space skip distance that TestPoints uses.
			m_mousePoint = drawing.Presentation.GetDrawingPickPoint(
				mousePoint, out m_extraTolerance); 
			// The first point seeds the best distance but never becomes Result. A guide point must
			// beat it to be reported.
			TestPoint(firstPoint);  
		}
		
		/// <summary>
		/// Constructor for use when the first point is not known, or at least
		/// is not relevant to finding the nearest point to the mouse. 
		/// </summary>
		/// <param modelName="drawing">The drawing we are working with. </param>
		/// <param modelName="mousePoint">The mouse point, in screen coordinates.
		/// </param>
		public  GuidedPointFinder(Drawing drawing, System.Drawing.Point mousePoint)
		{
			m_graphics = drawing.Presentation.GetBackBufferForHitTest(); 
			m_drawingToScreenMatrix = drawing.Presentation.DrawingToScreenMatrix; 
			m_drawing = drawing;
			m_result = null; 
			m_mouseScreenPoint = mousePoint; 
			m_hasBestPoint = false;
			m_mousePoint = drawing.Presentation.GetDrawingPickPoint(
				mousePoint, out m_extraTolerance); 
		}
		
		// Public interface
		//
		public GuidedPoint Result
		{
			get { return m_result; }
		}
		
		/// <summary>
		/// The mouse point, in drawing coordinates. 
		/// </summary>
		public System.Drawing.PointF MousePoint
		{ get { return m_mousePoint; } }

		/// <summary>
		/// Set the result, as when a point that is neither on a field, 
		/// nor on a specific guide, is found to be the nearest point
		/// to the cursor. 
		/// </summary>
		/// 
		/// <param modelName="result">The new result. </param>
		public void SetResult(GuidedPoint result)
		{
			m_result = result; 
		}
		
		/// <summary>
		/// Test whether a drawing coordinate point is closer than the best
		/// point yet identified to the mouse point where the drawing coordinate
		/// point is. 
		/// </summary>
		/// <param modelName="drawingPoint">The point tested, in drawing coordinates.</param>
		/// <returns>True iff the tested point replaced the previous best point.</returns>
		public bool TestPoint(System.Drawing.PointF drawingPoint)
		{
			// Points outside the visible area never become the best point.
			if (!m_graphics.IsVisible(drawingPoint))
				return false; 
			double deltaX = m_mousePoint.X - drawingPoint.X; 
			double deltaY = m_mousePoint.Y - drawingPoint.Y; 
			double distSq = deltaX * deltaX + deltaY * deltaY;
			
			bool better = false; 
			// Strict less-than means a tie keeps the earlier point.
			if (!m_hasBestPoint || distSq < m_bestPointXYDistance)
			{
				m_bestPoint = drawingPoint; 
				m_bestPointXYDistance = distSq;
				better = true; 
				m_hasBestPoint = true; 
			}
			return better; 
		}

		/// <summary>
		/// Test whether a drawing coordinate point is closer than the best
		/// point yet identified to the mouse point where the drawing coordinate
		/// point is. 
		/// </summary>
		/// <param modelName="drawingPoint">The point tested, in drawing coordinates.</param>
		/// <returns>True iff the tested point replaced the previous best point.</returns>
		public bool TestPointNoVisibility(System.Drawing.PointF drawingPoint)
		{
			// Same as TestPoint, but it also accepts points outside the visible area.
			double deltaX = m_mousePoint.X - drawingPoint.X; 
			double deltaY = m_mousePoint.Y - drawingPoint.Y; 
			double distSq = deltaX * deltaX + deltaY * deltaY;
			
			bool better = false; 
			if (!m_hasBestPoint || distSq < m_bestPointXYDistance)
			{
				m_bestPoint = drawingPoint; 
				m_bestPointXYDistance = distSq;
				better = true; 
				m_hasBestPoint = true; 
			}
			return better; 
		}
		
		/// <summary>
		/// Tests an array of points, skipping over the ones that don't improve 
		/// on m_bestPoint. 
		/// </summary>
		/// <param modelName="coords">The coordinate array being tested. </param>
		/// <param modelName="use2pixelTolerance">If true, any point within 2 pixels
		/// of m_bestPoint is automatically skipped.</param>
		/// <returns>The array index of any point that improves on the best point. 
		/// If no point is better than the best point, -1 is returned. 
		/// The array index is valid so long as no other method is invoked
		/// on this object between the call to TestPoints and the use of the
		/// returned index. </returns>
		public int TestPoints(System.Drawing.PointF[] coords, bool use2pixelTolerance)
		{
			int res = -1; 
			System.Drawing.PointF p = m_bestPoint; 
			
			// The bounds tolerance should not be applied other than after the first
			// point has been identified as the "best point". 
			if (use2pixelTolerance && !m_hasBestPoint)
				use2pixelTolerance = false; 
			
			for (int i = 0; i < coords.Length; i++)
			{
				System.Drawing.PointF pt = coords[i]; 
				if (!m_graphics.IsVisible(pt))
					continue; 
				
				if (use2pixelTolerance)
				{
					// Optimization: The previous best point is also tested.
					// The distance tolerance in the previous best point is
					// approximately 2 screen pixels so any point within this
					// distance of a previous best point is skipped.
					float dist = Geom.VectorLength(pt, p); 
					// Points within the tolerance of the previous best are skipped, including the
					// corner shared with the previous box.
					if (dist <= m_extraTolerance)
						continue; 
				}
				
				double deltaX = m_mousePoint.X - pt.X; 
				double deltaY = m_mousePoint.Y - pt.Y; 
				double distSq = deltaX * deltaX + deltaY * deltaY;
				
				// res ends up as the index of the last improving point, which is the nearest among
				// these.
				if (!m_hasBestPoint || distSq < m_bestPointXYDistance)
				{
					m_bestPoint = pt; 
					m_bestPointXYDistance = distSq;
					m_hasBestPoint = true; 
					res = i; 
				}
			}
			return res; 
		}
		
		/// <summary>
		/// For a four-cornered 2D guide. 
		/// </summary>
		/// <param modelName="guide">Which guide we are talking about. </param>
		/// <param modelName="coords">The coordinates. </param>
		public void TestQuadEdges(Guide guide, System.Drawing.PointF[] coords, 
			int firstDivision, int secondDivision)
		{
			// The four primary corners are tested first.
			int i = TestPoints(coords, false); 
			bool bounds = !(i == -1);
			if (bounds)
			{
				SetResult(new GuidedPoint(guide, coords[i])); 
			}
			
			// Corners 0 and 3 coincide only when both axes were clamped to an edge line.
			if (coords[0] == coords[3])
				return;  // We are at a point, possibly well inside a bounding rectangle
			
			if (firstDivision > 1)
			{
				// This narrows coords to the sub-cell holding the mouse at this division, then
				// tests its corners.
				SubDivideBox(firstDivision, coords); 
				// bounds is true once a best point exists, so near-duplicates of it are skipped.
				i = TestPoints(coords, bounds);  // perform the bounds test if not done previously
				if (i != -1)
				{
					SetResult(new GuidedPoint(guide, coords[i]));
					bounds = true; 
				}
				
				if (coords[0] == coords[3])
					return;  // We are at a point, possibly well inside a bounding rectangle
			}
			
			if (secondDivision > 1)
			{
				SubDivideBox(secondDivision, coords); 
				i = TestPoints(coords, bounds);  // perform the bounds test if not done previously
				if (i != -1)
				{
					SetResult(new GuidedPoint(guide, coords[i])); 
				}
			}
			
			// End of test sequence. Result, if any, is ready. 
		}

		/// <summary>
		/// Moves the first and fourth vertices just along a pair of quad edges
		/// that are designated by axis02. If axis02 is false, the second and 
		/// third vertices are moved. The direction of movement is toward the 
		/// vertex that is closer to m_mousePoint (but no closer to m_mousePoint
		/// than the moved vertices). 
		/// </summary>
		/// <param modelName="divisions">Divisions of movement. Steps will be
		/// multiples of one over this count. </param>
		/// <param modelName="coords">The array of coordinates. </param>
		private void SubDivideBox(int divisions, System.Drawing.PointF[] coords)
		{
			// Two passes narrow the box first along edges 0-2 and 1-3, then along edges 0-1 and
			// 2-3.
			SubDivideBox(divisions, coords, true); 
			SubDivideBox(divisions, coords, false); 
		}
		void SubDivideBox(int divisions, System.Drawing.PointF[] coords, 
			bool axis02)
		{
			int index0, index1, index2, index3;
			
			if (axis02)
			{
				index0 = 0; index1 = 2; 
				index2 = 1; index3 = 3; 
			}
			else
			{
				index0 = 0; index1 = 1; 
				index2 = 2; index3 = 3; 
			}

			// Form vectors corresponding to the opposite edges of the box in the 
			// specified axis direction, as specified by axis02.
			System.Drawing.PointF pt0 = coords[index0]; 
			System.Drawing.PointF vec0 = new System.Drawing.PointF(
				coords[index1].X - coords[index0].X, 
				coords[index1].Y - coords[index0].Y);
			System.Drawing.PointF pt1 = coords[index2]; 
			System.Drawing.PointF vec1 = new System.Drawing.PointF(
				coords[index3].X - coords[index2].X, 
				coords[index3].Y - coords[index2].Y);
			
			if (vec0.X == 0 &&  vec0.Y == 0 && vec1.X == 0 && vec1.Y == 0)
				return;  // These are just two coincident points.
			
			float divs = (float) divisions; 
			
			// Case 1: pt0 == pt1 && vec0 == vec1
			//		only one pair of edges being tested (the other pair being degenerate)
			if (pt0 == pt1 && coords[index1] == coords[index3])
			{
				System.Drawing.PointF edgePt1 = pt0; 
				System.Drawing.PointF newPt2 = coords[index1]; 
				float dist1 = Geom.VectorLength(edgePt1, m_mousePoint);
				float dist2 = Geom.VectorLength(newPt2, m_mousePoint);
				
				for (int i = 1; i < divisions; i++)
				{
					System.Drawing.PointF edgePt0 = new System.Drawing.PointF(
						pt0.X + i * vec0.X / divs, 
						pt0.Y + i * vec0.Y / divs);
					float dist0 = Geom.VectorLength(edgePt0, m_mousePoint);
					if (dist1 >= dist2)
					{
						if (dist0 < dist1)
						{
							dist1 = dist0; 
							edgePt1 = edgePt0;
						}
					}
					else
					{
						if (dist0 < dist2)
						{
							dist2 = dist0; 
							newPt2 = edgePt0;
						}
					}
				}
				coords[index0] = coords[index2] = edgePt1; 
				coords[index1] = coords[index3] = newPt2; 
				return;
			}
			
			// Case 2: The quad has a real area. 
			// Take vertices against side 0 and side 1 until the side 0 vertex falls on the
			// opposite side of line from m_mousePoint from the side 1 vertex. 
			System.Drawing.PointF newPt0 = pt0; 
			System.Drawing.PointF newPt1 = pt1; 
			int oldSide = Geom.SideOfLine(newPt0, newPt1, m_mousePoint); 
			// This stops at the first division line that crosses the mouse, leaving the mouse
			// between the old line and the new one. With 5 divisions, lines at 1/5 through 4/5 are
			// tried.
			for (int i = 1; i < divisions; i++)
			{
				System.Drawing.PointF oldPt0 = newPt0; 
				System.Drawing.PointF oldPt1 = newPt1; 
				newPt0 = new System.Drawing.PointF(pt0.X + i * vec0.X / divs, 
					pt0.Y + i * vec0.Y / divs);
				newPt1 = new System.Drawing.PointF(pt1.X + i * vec1.X / divs, 
					pt1.Y + i * vec1.Y / divs);
				int side = Geom.SideOfLine(newPt0, newPt1, m_mousePoint); 
				if (side != oldSide)
				{
					coords[index0] = oldPt0; 
					coords[index1] = newPt0;
					coords[index2] = oldPt1; 
					coords[index3] = newPt1; 
					return; 
				}
			}
			// With no crossing, the mouse lies in the last strip. Only the near vertices move, and
			// index1 and index3 stay at the far edge.
			coords[index0] = newPt0;
			coords[index2] = newPt1; 
		}
	}
	
	/// <summary>
	/// A GuidedIdentifiedPoint exists for guides that were determined by some
	/// user-modifiable kind of construction. 
	/// </summary>
	public class  GuidedIdentifiedPoint : GuidedPoint
	{
		IdentifiedPoint m_identifiedPoint; 
		
		public GuidedIdentifiedPoint(Guide guide, IdentifiedPoint point)
			: base(guide, point.Point)
		{
			m_identifiedPoint = point;

		}

		public IdentifiedPoint ModelPoint
			{ get { return m_identifiedPoint; } }
			
		public override bool Equals(GuidedPoint point)
		{
			if (!SameGuide(point))
				return false; 
			// Identity is compared by reference. A plain GuidedPoint is compared as GuidedPoint
			// compares it.
			GuidedIdentifiedPoint other = point as GuidedIdentifiedPoint;
			if (other == null)
				return base.Equals(point);
			return m_identifiedPoint == other.ModelPoint; 
		}
	}

	/// <summary>
	/// Derived class of Guide for all guides that are simply collections 
	/// of snap points on a drawing. 
	/// </summary>
	public abstract class  PointFieldGuide : Guide
	{
		// fields
		private PointItemFeedbackStyle m_activePointStyle;
		private PointItemFeedbackStyle m_inactivePointStyle;
		
		protected PointFieldGuide()
		{
			// Clone constant preferences, as user might change our desired settings
			// individually via property accessors
			m_activePointStyle   = GuidePreferences.ActivePointStyle.CreateClone(); 
			m_inactivePointStyle = GuidePreferences.InactivePointStyle.CreateClone(); 
		}
		
		public PointItemFeedbackStyle ActivePointStyle { get { return m_activePointStyle; } }
		public PointItemFeedbackStyle InactivePointStyle { get { return m_inactivePointStyle; } }
	} // end class PointFieldGuide

	/// <summary>
	/// PointFields work by remembering a list of special points along with the 
	/// information about what kind of special points they are. 
	/// </summary>
	public class  GeneralPointFieldGuide : PointFieldGuide
	{
		// data
		private System.Drawing.PointF[] m_points;
		
		public GeneralPointFieldGuide(System.Drawing.PointF[] points) 
		{
			// The points are copied, so later changes to the caller's array do not affect this
			// guide.
			m_points = new System.Drawing.PointF[points.Length];
			points.CopyTo(m_points, 0); 
		}

		/// <summary>
		/// Draws the guide when active, and possibly when not active
		/// depending on external conditions.
		/// </summary>
		/// <param modelName="isActive">False if someone might drag this object and the 
		/// user does not want to see a draggable dot. </param>
		/// <param modelName="layer">The layer to draw into.</param>
		public override void Draw(Layer layer, bool isActive)
		{
			PointItemFeedbackStyle dotStyle = isActive ? ActivePointStyle : InactivePointStyle; 
			if (dotStyle.Enabled)
			{  
				int maxJ = m_points.Length; 
				for (int j = 0; j < maxJ; j++)
				{
					// Feedback dots are added with a null owner.
					layer.AddDot(null, dotStyle.BrushId, dotStyle.Style, 
						m_points[j]);  
				}
			}
		}

		/// <summary>
		/// Finds the single point on this guide to which a cursor snaps.
		/// The point may be a point field point, or it may be a special point
		/// along the guide such as an intersection.
		/// </summary>
		/// <param modelName="finder">Finds the point and uses finder.SetResult
		/// to install it. Afterward, GuidedPointFinder. Result is this
		/// guide and point, if finder.SetResult was invoked. </param>
		public override void FindPoint(GuidedPointFinder finder)
		{
			if (m_points == null)
				return; 
			
			int iFound = -1;
			int maxJ = m_points.Length; 
			for (int j = 0; j < maxJ; j++)
			{
				// TestPoint returns true only on improvement, so the last true index is the
				// nearest point in this field.
				if (finder.TestPoint(m_points[j]))
				{
					iFound = j; 
				}
			}
			
			if (iFound != -1)
			{
				// Result is set only when this field beat every point tested before it. Otherwise
				// the earlier result stands.
				finder.SetResult(new GuidedPoint(this, m_points[iFound])); 
			}
		}
	} // end class GeneralPointFieldGuide

	/// <summary>
	/// Derived class of Guide for all guides that are simply collections 
	/// of snap points on a drawing. 
	/// </summary>
	public class  IdentifiedPointFieldGuide : PointFieldGuide
	{
		// data		
		private IdentifiedPoint[] m_points;
		
		public IdentifiedPointFieldGuide(IdentifiedPoint[] points) 
		{
			m_points = new IdentifiedPoint[points.Length];
			points.CopyTo(m_points, 0); 
		}

		/// <summary>
		/// Draws the guide when active, and possibly when not active
		/// depending on external conditions.
		/// </summary>
		/// <param modelName="isActive">False if someone might drag this object and the 
		/// user does not want to see a draggable dot. </param>
		/// <param modelName="layer">The layer to draw into.</param>
		public override void Draw(Layer layer, bool isActive)
		{
			PointItemFeedbackStyle dotStyle = isActive ? ActivePointStyle : InactivePointStyle; 
			if (dotStyle.Enabled)
			{  
				int maxJ = m_points.Length; 
				for (int j = 0; j < maxJ; j++)
				{
					layer.AddDot(null, dotStyle.BrushId, dotStyle.Style, 
						m_points[j].Point);  
				}
			}
		}
		
		/// <summary>
		/// Finds the single point on this guide to which a cursor snaps.
		/// The point may be a point field point, or it may be a special point
		/// along the guide such as an intersection.
		/// </summary>
		/// <param modelName="finder">Finds the point and uses finder.SetResult
		/// to install it. Afterward, GuidedPointFinder. Result is this
		/// guide and point, if finder.SetResult was invoked. </param>
		public override void FindPoint(GuidedPointFinder finder)
		{
			if (m_points == null)
				return; 
			
			int iFound = -1;
			int maxJ = m_points.Length; 
			for (int j = 0; j < maxJ; j++)
			{
				if (finder.TestPoint(m_points[j].Point))
				{
					iFound = j; 
				}
			}
			
			if (iFound != -1)
			{
				finder.SetResult(new GuidedIdentifiedPoint(this, m_points[iFound])); 
			}
		}
	} // end class IdentifiedPointFieldGuide
} // end namespace
