using System.Drawing;  // For PointF.


namespace AltaRel.DrawingControl2d {

	/// <summary> Point with an identity object. </summary>
	public class IdentifiedPoint {  // Immutable class.

		/// <summary>
		/// Point stays at its default of (0, 0).
		/// </summary>
		public IdentifiedPoint(object id) {
			m_itemId     = id;
			m_subPointNo = 0;
		}
		public IdentifiedPoint(IdentifiedPoint pt) {
			m_itemId     = pt.m_itemId;
			m_subPointNo = pt.m_subPointNo;
			m_point      = pt.m_point;
		}
		public IdentifiedPoint(object id, PointF point) {
			m_itemId     = id;
			m_subPointNo = 0;
			m_point      = point;
		}
		public IdentifiedPoint(object id, int pointNo, PointF point) {
			m_itemId     = id;
			m_subPointNo = pointNo;
			m_point      = point;
		}

		public object Id {
			get { return m_itemId; }
		}
		public int SubPointNo {
			get { return m_subPointNo; }
		}

		public PointF Point {
			get { return m_point; }
		}

		/// <summary>
		/// Equal when Id is the same object and SubPointNo matches; Point is ignored. This
		/// overloads rather than overrides Object.Equals, so collections keep using reference
		/// equality.
		/// </summary>
		public bool Equals(IdentifiedPoint p) {
			if (p == null)
				return false;
			return Id == p.Id && SubPointNo == p.SubPointNo;
		}


		private readonly object m_itemId;
		private readonly int m_subPointNo = 0;  // When an or more points belong to one Id, this is a number.

		private readonly PointF m_point;

	}  // end of the class IdentifiedPoint.

}  // end of the namespace AltaRel.DrawingControl2d.
