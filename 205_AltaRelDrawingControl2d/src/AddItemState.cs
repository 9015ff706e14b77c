using System.Collections.Generic;  // For List<T>.
using System.Windows.Forms;  // For MouseEventArgs.


namespace AltaRel.DrawingControl2d {

	/* Example:
	 *
	 * For as long a you have clicked the points A, B and C and none of CBEF is a revisit:
	 * general state: a set PointCount (=3), a known trailing TrackingPoint and no known remaining points.
	 * External actions: PointCount, TrackingPoint, GetPoint.
	 * Internal actions: SetTrackingPoint, RewindToPoint, EmptyPointList and AddPoint.
	 *
	 *                         PointCount TrackingPoint GetPoint(0-2) GetPoint(3)
	 * External actions:                   /    |  \   /    |  \     /    |  \
	 * Internal actions:                  M/E   M   R     M  /R      M   E   /R
	 *                                    | |   |  \ \    |  | \      |   |  |
	 *                         PointCount | | TrackingPoint | | GetPoint(3)  | ---- in
	 *               SetTrackingPoint | | | |   | GetPoint(0,1,2) | | | | |    | | |
	 *              RewindToPoint | | | | | |   |   | | | | | | | | | |    | | | |
	 *            EmptyPointList | | | | | | |   |   | | | | | | | | | |    | | | |
	 *             AddPoint o o o | | | | | |   |   | | | | | | | | | |    o o o |
	 *                            | | | | | | ACTUAL GUIDES | | | | | |      o   .
	 *                         vector of points .     | | | | | | | | | .    vector of points'
	 *                         : : : : : : : : : o o o : : : : : : : : :
	 * => Intermediate variables: AddItemState::m_addItemPoint[], AddItemState::m_actualPoints, AddItemState::m_activeGuides;
	 *    actionAllowedNow == (inputPoint == addItemPoints[actualPoints] || inputPoint == addItemPoints[actualPoints-1])
	 */

	/// <summary> Element of point list for item being added by input actions. </summary>
	internal struct AddItemPoint {

		/// <summary> Produces or sets the point for tracking. </summary>
		public GuidedPoint Point {
			get { return m_point; }
			set { m_point = value; }
		}
		/// <summary> Produces or sets the guides that correctly work together for this tracking point. </summary>
		public List<Guide> Guides {
			get { return m_guides; }
			// A null or empty list is stored as null. Otherwise a copy is kept, so later edits to
			// the active guides leave this slot unchanged.
			set {
				if (value == null || value.Count == 0)
					m_guides = null;
				else
					m_guides = new List<Guide>(value);  // Copy contents!
			}
		}

		private List<Guide> m_guides;
		private GuidedPoint  m_point;

	}  // end of the struct AddItemPoint.


	/// <summary> State of item being added by input actions. This possibly changes as a result of input actions. </summary>
	public class AddItemState {

		/// <summary> Maximally available points means beware of MaxPoints. </summary>
		public AddItemState(AddItemMouseMode mouseMode, Drawing drawing) {
			m_actualPoints = 0;
			// The slot at index PointCount holds the tracking point, so it exists only while fewer
			// than MaxAddPoints points are stored. ModeData keeps that maximum at 1 or more.
			m_addItemPoint = new AddItemPoint[mouseMode.ModeData.MaxAddPoints];
			m_maxPoints    = mouseMode.ModeData.MaxAddPoints;

			m_activeGuides = new List<Guide>();
			m_drawing = drawing;
		}

		public int PointCount {
			get { return m_actualPoints; }
		}
		public GuidedPoint TrackingPoint {
			// Null once the list is full, because no slot follows the last point.
			get { return m_actualPoints < m_maxPoints? m_addItemPoint[m_actualPoints].Point: null; }
			internal set { if (m_actualPoints < m_maxPoints) m_addItemPoint[m_actualPoints].Point = value; }
		}
		/// <summary>
		/// Returns false for null or for a guide already present. InsertGuide adds without this
		/// check.
		/// </summary>
		public bool AddGuide(Guide guide) {
			if (guide == null)
				return false;
			if (!m_activeGuides.Contains(guide)) {
				m_activeGuides.Add(guide);
				return true;
			}
			return false;
		}
		public void InsertGuide(int index, Guide guide) {
			if (guide == null)
				return;
			m_activeGuides.Insert(index, guide);
		}
		/// <summary>
		/// Out-of-range or equal indices leave the list unchanged.
		/// </summary>
		public void SwitchGuides(int a, int b) {
			if (  a >= 0 && a < m_activeGuides.Count
				&& b >= 0 && b < m_activeGuides.Count
				&& a != b) {
					Guide g = m_activeGuides[a];
					m_activeGuides[a] = m_activeGuides[b];
					m_activeGuides[b] = g;
			}
		}
		public bool RemoveGuide(Guide guide) {
			return m_activeGuides.Remove(guide);
		}
		/// <summary>
		/// Only the first occurrence is replaced.
		/// </summary>
		public bool ReplaceGuide(Guide oldGuide, Guide newGuide) {
		  for (int i = m_activeGuides.Count, j = 0; j < i; j++)
		    if (m_activeGuides[j] == oldGuide) {
					m_activeGuides[j] = newGuide;
					return true;
				}
			return false;
		}

		internal List<Guide> Guides {
			get { return m_activeGuides; }
		}


		/// <summary> Read-only access to a point of the vector of points. </summary>
		public GuidedPoint GetPoint(int i) {
			return m_addItemPoint[i].Point;
		}

		/// <summary> Sets the tracking point after the last point of the vector, without evaluating rules. </summary>
		internal bool SetTrackingPoint(GuidedPoint pt) {  // restrained
			if (m_actualPoints == m_maxPoints)
				return false;
			// Reports a change only when the slot was empty or held a different point, so moving
			// within the same snapped point causes no redraw.
			bool trackingPointHasChanged = m_addItemPoint[m_actualPoints].Point == null || !m_addItemPoint[m_actualPoints].Point.Equals(pt);
			if (trackingPointHasChanged)
				m_addItemPoint[m_actualPoints].Point = pt;
			return trackingPointHasChanged;
		}

		/// <summary> Empties the list of points. </summary>
		internal bool EmptyPointList() {
			// Returns false when the list is already empty, and Cancel then raises no event.
			if (m_actualPoints == 0)
				return false;
			for (int i = 0; i < m_actualPoints; i++) {
				m_addItemPoint[i].Point = null;
				m_addItemPoint[i].Guides = null;
			}
			m_actualPoints = 0;
			return true;
		}

		/// <summary> Reverts to a stored point. </summary>
		internal bool RewindToPoint(int iPtNewTop) {
			// "TestForChangedTrackPoint()" never uses this function and never stumbles accross a revisit.
			if (m_actualPoints == 0 || iPtNewTop >= m_actualPoints)
				return false;
			// Revisiting the last point keeps the list as it is but still reports success.
			if (iPtNewTop == m_actualPoints - 1)
				return true;  // that's no rewind.

			// Because the revisit itself is last in the vector of remaining points:
			GuidedPoint tpNew = m_addItemPoint[iPtNewTop].Point;
			// Restores the active guides saved with the point after the new top.
			if (iPtNewTop < m_actualPoints - 2)  // Then there are at least two guides for the next point.
				m_activeGuides = new List<Guide>(m_addItemPoint[iPtNewTop + 1].Guides);  // Recovers guides.

			// Example: with A, B, C and D stored and a rewind to 1, C and D are cleared, the count
			// becomes 2 and B is copied into slot 2 as the tracking point.
			for (int i = iPtNewTop + 1; i < m_actualPoints; i++) {
				m_addItemPoint[i].Point = null;
				m_addItemPoint[i].Guides = null;
			}
			m_actualPoints = iPtNewTop + 1;
			// This index is below MaxAddPoints because the new count is smaller than the old one.
			m_addItemPoint[m_actualPoints].Point = tpNew;

			return true;
		}

		/// <summary> Finds an input point in the vector of vector-points, -1 when not found. </summary>
		internal int FindPoint(GuidedPoint pt) {
			int iResult = -1;
			// Searches from the newest point down, so when a Revisit has stored duplicates, the
			// latest index is returned.
			for (int i = m_actualPoints - 1; i >= 0; i--)
				if (m_addItemPoint[i].Point.Equals(pt)) {
					iResult = i;
					break;
				}
			return iResult;
		}

		/// <summary> Adds a point to the list of points and sets a new tracking item. </summary>
		internal void AddPoint(GuidedPoint pt) {
			// A full list ignores further points.
			if (m_actualPoints == m_maxPoints) {
				return;
			}
			m_addItemPoint[m_actualPoints].Point = pt;
			m_addItemPoint[m_actualPoints].Guides = m_activeGuides;  // Stores guides.
			++m_actualPoints;
			// The new tracking slot starts as a copy of the added point, so the trailing feedback
			// line has zero length until the mouse moves.
			if (m_actualPoints < m_maxPoints)
				m_addItemPoint[m_actualPoints].Point = pt;  // The revisit point in a vector-point with known TrackPoint.
		}

		/// <summary>
		/// Each active guide may offer a snapped point to the shared finder. With no active guides
		/// or no offer, the result is null and the click or move is ignored.
		/// </summary>
		private GuidedPoint FindPoint(MouseEventArgs e) {
			GuidedPointFinder finder = new GuidedPointFinder(m_drawing, e.Location);
			foreach (var guide in m_activeGuides)
				guide.FindPoint(finder);
			return finder.Result;
		}

		internal bool OnMouseMoveForAdd(MouseEventArgs e) {
			GuidedPoint pt = FindPoint(e);
			return pt != null && SetTrackingPoint(pt);
		}

		/// <summary>
		/// A new point is appended and completes the item at MaxAddPoints. A click on a stored
		/// point picks the first, mid or last revisit action by its index.
		/// </summary>
		internal AddPointResult OnMouseDownForAdd(MouseEventArgs e, AddItemModeData modeData) {
			GuidedPoint pt = FindPoint(e);
			if (pt == null)
				return AddPointResult.NoChange;

			AddPointResult result = AddPointResult.NoChange;
			int pointIndex = FindPoint(pt);
			if (pointIndex == -1) {
				AddPoint(pt);
				if (PointCount == m_maxPoints)
					result = AddPointResult.Complete;
				else
					result = AddPointResult.PointListChanged;
			}
			else {
				AddItemRevisitPoint rpa;
				// With a single point stored, index 0 counts as the first point, not the last.
				if (pointIndex == 0)
					rpa = modeData.RevisitFirstPointAction;
				else
					if (pointIndex < m_actualPoints - 1)
						rpa = modeData.RevisitMidPointAction;
					else
						rpa = modeData.RevisitLastPointAction;
				// Once MinAddPoints is reached, the CompleteIfValid actions complete at once and
				// the list stays filled for the completion handlers. Example: with MinAddPoints 3
				// and the defaults, clicking A again after A, B, C, D completes, but after only A
				// and B it cancels.
				if (m_actualPoints >= modeData.MinAddPoints)
					switch (rpa) {
						case AddItemRevisitPoint.CompleteIfValidElseCancel :
						case AddItemRevisitPoint.CompleteIfValidElseRewind :
						case AddItemRevisitPoint.CompleteIfValidElseRevisit :
						case AddItemRevisitPoint.CompleteIfValidElseIgnore :
							return AddPointResult.Complete;
					}

				switch (rpa) {
					case AddItemRevisitPoint.Ignore :
						break;
					case AddItemRevisitPoint.Cancel :
					case AddItemRevisitPoint.CompleteIfValidElseCancel :
						EmptyPointList();
						result = AddPointResult.Cancel;
						break;
					case AddItemRevisitPoint.Rewind :
					case AddItemRevisitPoint.CompleteIfValidElseRewind :
						RewindToPoint(pointIndex);
						result = AddPointResult.PointListChanged;
						break;
					case AddItemRevisitPoint.Revisit :
					case AddItemRevisitPoint.CompleteIfValidElseRevisit :
						// The same point is stored again, so the list may hold duplicates.
						AddPoint(pt);
						if (m_actualPoints == modeData.MaxAddPoints)
							result = AddPointResult.Complete;
						else
							result = AddPointResult.PointListChanged;
						break;
				}
			}

			return result;
		}


		private int            m_actualPoints;
		private AddItemPoint[] m_addItemPoint;
		private List<Guide>    m_activeGuides;
		private int            m_maxPoints;
		private Drawing        m_drawing;
	}

}  // end of the namespace AltaRel.DrawingControl2d.
