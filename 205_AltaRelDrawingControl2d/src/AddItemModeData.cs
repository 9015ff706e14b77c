namespace AltaRel.DrawingControl2d {

	public class AddItemModeData {

		/// <summary> That many points are tracked, no more. 1 is the minimum number.  </summary>
		public AddItemModeData(int minAddPoints, int maxAddPoints) {
			// Example: (0, 0) gives 1 and 1; (4, 2) gives 4 and 4, since the maximum never falls
			// below the minimum.
			m_minAddPoints = System.Math.Max(minAddPoints, 1);
			m_maxAddPoints = System.Math.Max(m_minAddPoints, maxAddPoints);
			// Defaults: revisiting the first point completes or cancels, a middle point rewinds,
			// the last point completes or rewinds.
			m_rpaFirst = AddItemRevisitPoint.CompleteIfValidElseCancel;
			m_rpaMid   = AddItemRevisitPoint.Rewind;
			m_rpaLast  = AddItemRevisitPoint.CompleteIfValidElseRewind;
		}

		/// <summary> That many points are tracked, no more. 1 is the minimum number.  </summary>
		public AddItemModeData(int minAddPoints, int maxAddPoints,
													 AddItemRevisitPoint revisitFirstPointAction,
													 AddItemRevisitPoint revisitMidPointAction,
													 AddItemRevisitPoint revisitLastPointAction) {
			m_minAddPoints = System.Math.Max(minAddPoints, 1);
			m_maxAddPoints = System.Math.Max(m_minAddPoints, maxAddPoints);
			m_rpaFirst = revisitFirstPointAction;
			m_rpaMid   = revisitMidPointAction;
			m_rpaLast  = revisitLastPointAction;
		}

		public int MaxAddPoints {
			get { return m_maxAddPoints; }
			// Clamped against the minimum in force when this is set.
			protected set { m_maxAddPoints = System.Math.Max(value, m_minAddPoints); }
		}
		public int MinAddPoints {
			get { return m_minAddPoints; }
			protected set { m_minAddPoints = System.Math.Max(1, value); }
		}
		public AddItemRevisitPoint RevisitFirstPointAction {
			get { return m_rpaFirst; }
		}
		public AddItemRevisitPoint RevisitMidPointAction {
			get { return m_rpaMid; }
		}
		public AddItemRevisitPoint RevisitLastPointAction {
			get { return m_rpaLast; }
		}

		private int m_minAddPoints;
		private int m_maxAddPoints;
		private AddItemRevisitPoint m_rpaFirst;
		private AddItemRevisitPoint m_rpaMid;
		private AddItemRevisitPoint m_rpaLast;

	}  // end of the class AddItemModeData.

}  // end of the namespace AltaRel.DrawingControl2d.
