/*
 * Event payloads for the add-item mouse mode: every property reads through the mode's State at the
 * moment of access, so a handler sees whatever the state holds right then.
 */
namespace AltaRel.DrawingControl2d {

	public class AddItemEventArgs {

		public AddItemEventArgs(AddItemMouseMode data) {
			m_data = data;
		}

		public int PointCount {
			// Once the mode is deactivated its State is null, so these accessors then throw.
			get { return m_data.State.PointCount; }
		}
		public GuidedPoint TrackingPoint {
			get { return m_data.State.TrackingPoint; }
		}
		public GuidedPoint GetPoint(int i) {
			return m_data.State.GetPoint(i);
		}

		private readonly AddItemMouseMode m_data;

	}  // end of the class AddItemEventArgs.


	public class AddItemMoveOverEventArgs : AddItemEventArgs {

		public AddItemMoveOverEventArgs(AddItemMouseMode data, ItemFoundAtPoint item)
			: base(data) {
			m_item = item;
		}

		public ItemFoundAtPoint ItemOver {
			get { return m_item; }
		}

		private ItemFoundAtPoint m_item;

	}  // end of the class AddItemMoveOverEventArgs.

}  // end of the namespace AltaRel.DrawingControl2d.
