/*
 * Base class for mouse modes that build an item by collecting points. Activate creates a fresh
 * AddItemState sized from ModeData and hands it to the AddItemFeedback if one is set; Deactivate
 * clears both. Mouse moves and clicks are passed to the state, which snaps the cursor to the
 * active guides, and the state's answer decides which event is raised. Each notification builds an
 * AddItemEventArgs that reads back through this mode's State, then redraws the feedback.
 * Completion empties the point list after the handlers run, so handlers must read the points
 * during the event.
 */
using System.Windows.Forms;  // For control keys.

using System.Drawing;  // For PointF.


namespace AltaRel.DrawingControl2d {

	public abstract class AddItemMouseMode : MouseMode {

		/// <summary>
		/// The min and max counts in ModeData fix the size of every state created on activation.
		/// </summary>
		protected AddItemMouseMode(MouseModeCursorInfo[] CursorInfo, AddItemModeData ModeData)
			: base(MouseModeType.AddItem, CursorInfo) {
			m_modeData = ModeData;
			m_state = null;
		}

		public AddItemModeData ModeData {
			get { return m_modeData; }
		}
		public AddItemState State {
			get { return m_state; }
			protected set { m_state = value; }
		}

		/// <summary>
		/// Only reports the hovered item to listeners; the add state is not touched here.
		/// </summary>
		internal override int OnMouseMoveOverItem(MouseEventArgs e, ItemFoundAtPoint itemFound) {
			if (eventMoveOverItem != null) {
				AddItemMoveOverEventArgs eventArgs = new AddItemMoveOverEventArgs(this, itemFound);
				eventMoveOverItem(eventArgs);
			}
			return -1;  // Would be ignored anyway.
		}

		public void TestForChangedTrackPoint() {
			// Needed to make the tracking point to follow the cursor when a Control- or Shift-key is pressed:
			if (State == null)
				return;
			// Builds a move event with no buttons at the current cursor position in client
			// coordinates, so the normal move path snaps the tracking point again.
			Point pos = ActiveInDrawing.Presentation.Control.PointToClient(Control.MousePosition);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, pos.X, pos.Y, 0);
			OnMouseMoveForAdd(e);
		}

		public void OnMouseMoveForAdd(MouseEventArgs e) {
			if (State == null)
				return;
			// The event and the redraw happen only when the snapped tracking point really changes,
			// so repeated moves onto the same point do nothing.
			if (State.OnMouseMoveForAdd(e)) {
				OnTrackingItemChanged();
				RedrawFeedback();
			}
		}

		public void OnMouseDownForAdd(MouseEventArgs e) {
			if (State == null)
				return;
			// The state picks the outcome from the clicked point and the revisit rules in
			// ModeData; each result raises one event, and NoChange raises none.
			switch (State.OnMouseDownForAdd(e, m_modeData)) {
				case AddPointResult.NoChange :
					break;
				case AddPointResult.Cancel :
					OnCancelled();
					break;
				case AddPointResult.Complete :
					OnComplete();
					break;
				case AddPointResult.PointListChanged :
					OnPointListChanged();
					break;
			}
		}


		/// <summary> Empties the point-list at hand and rollback. Returns true when the point-list wasn't empty. </summary>
		public bool Cancel() {
			// Unlike the mouse handlers this does not check for a null State, so it throws when
			// the mode is inactive.
			bool lastState = State.EmptyPointList();
			if (lastState)
				OnCancelled();  // To enable the caller to empty the shape list of higher layers, when the function returns true.
			return lastState;
		}

		protected virtual void OnTrackingItemChanged() {
			if (eventTrackingItemChanged != null) {
				AddItemEventArgs eventArgs = new AddItemEventArgs(this);
				eventTrackingItemChanged(eventArgs);
			}
			RedrawFeedback();
		}
		protected virtual void OnPointListChanged() {
			if (eventPointListChanged != null) {
				AddItemEventArgs eventArgs = new AddItemEventArgs(this);
				eventPointListChanged(eventArgs);
			}
			RedrawFeedback();
		}
		protected virtual void OnComplete() {
			if (eventComplete != null) {
				AddItemEventArgs eventArgs = new AddItemEventArgs(this);
				eventComplete(eventArgs);
			}
			// Handlers run before the list is emptied, so they still see the finished points
			// through the event args, and the state is then ready for the next item.
			State.EmptyPointList();
			RedrawFeedback();
		}
		protected virtual void OnCancelled() {
			if (eventCancelled != null) {
				AddItemEventArgs eventArgs = new AddItemEventArgs(this);
				eventCancelled(eventArgs);
			}
			RedrawFeedback();
		}

		public event AddItemEventHandler  eventTrackingItemChanged;
		public event AddItemEventHandler  eventPointListChanged;
		public event AddItemEventHandler  eventComplete;
		public event AddItemEventHandler  eventCancelled;
		public event AddItemMoveOverEventHandler eventMoveOverItem;

		protected internal override void Activate(Drawing d) {
			// The state is created and bound to the feedback before the feedback is activated,
			// because the feedback draws nothing without a state.
			State = new AddItemState(this, d);

			AddItemFeedback fb = FeedbackDrawItem;
			if (fb != null)
				fb.State = State;

			base.Activate(d);
			ActivateFeedback();
		}
		protected internal override void Deactivate(Drawing d) {
			// Base deactivation runs first, then the feedback and the mode drop the state, so any
			// points that were not completed are discarded.
			base.Deactivate(d);
			AddItemFeedback fb = FeedbackDrawItem;
			if (fb != null)
				fb.State = null;

			State = null;
		}

		protected internal AddItemFeedback FeedbackDrawItem {
			// Null when no feedback is set or the feedback is of another type, so callers check
			// before use.
			get { return Feedback as AddItemFeedback; }
		}

		protected void SetFeedback(AddItemFeedback feedback) {
			// A null argument is ignored and the current feedback stays in place.
			if (feedback != null) {
				Feedback = feedback;
			}
		}

		private AddItemModeData m_modeData;
		/// <summary>
		/// Replaced by a new instance on each activation and null while inactive; the mouse
		/// handlers return early when it is null.
		/// </summary>
		private AddItemState m_state;
	}  // end of the class AddItemMouseMode.

}  // end of the namespace AltaRel.DrawingControl2d.
