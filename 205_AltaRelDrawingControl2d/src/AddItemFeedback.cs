/*
 * Draws the feedback shown while an item is added point by point: the guides, the points placed so
 * far joined as a polyline, and the current tracking point. The three style classes each hold a
 * brush or pen id and an enabled flag, and the point style also holds a dot style. AddItemFeedback
 * reads all geometry from its AddItemState. Draw does nothing until State is set; after that it
 * calls the replaceable DrawOverride delegate. The default, BasicDraw, draws the guides, then
 * calls the AdditionalDraw delegate, and draws the tracking point last.
 */
using System;  // For Math.
using System.Collections.Generic;  // For List<T>.
using System.Drawing;  // For PointF.


namespace AltaRel.DrawingControl2d {

	public class PointItemFeedbackStyle {

		public PointItemFeedbackStyle(DotStyle pointStyle, int brushId, bool isEnabled) {
			m_pointStyle   = pointStyle;
			m_brushId      = brushId;
			m_isEnabled    = isEnabled;
		}

		public DotStyle Style {
			get { return m_pointStyle; }
			set { m_pointStyle = value; }
		}
		public int BrushId {
			get { return m_brushId; }
			set { m_brushId = value; }
		}
		public bool Enabled {
			get { return m_isEnabled; }
			set { m_isEnabled = value; }
		}

		/// <summary> Copies the values, not the reference. </summary>
		public PointItemFeedbackStyle CreateClone() {
			return new PointItemFeedbackStyle(m_pointStyle, m_brushId, m_isEnabled);
		}

		private DotStyle m_pointStyle;
		private int      m_brushId;
		private bool     m_isEnabled;
	}  // end of the class PointItemFeedbackStyle.

	public class LinearItemFeedbackStyle {

		public LinearItemFeedbackStyle(int penId, bool isEnabled) {
			m_penId = penId;
			m_isEnabled = isEnabled;
		}

		public int Pen {
			get { return m_penId; }
			set { m_penId = value; }
		}
		public bool Enabled {
			get { return m_isEnabled; }
			set { m_isEnabled = value; }
		}

		/// <summary> Copies the values, not the reference. </summary>
		public LinearItemFeedbackStyle CreateClone() {
			return new LinearItemFeedbackStyle(m_penId, m_isEnabled);
		}

		private int  m_penId;
		private bool m_isEnabled;
	}  // end of the class LinearItemFeedbackStyle.

	public class AreaItemFeedbackStyle {

		public AreaItemFeedbackStyle(int brushId, bool isEnabled) {
			m_brushId      = brushId;
			m_isEnabled    = isEnabled;
		}

		public int Brush {
			get { return m_brushId; }
			set { m_brushId = value; }
		}
		public bool Enabled {
			get { return m_isEnabled; }
			set { m_isEnabled = value; }
		}

		/// <summary> Copies the values, not the reference. </summary>
		public AreaItemFeedbackStyle CreateClone() {
			return new AreaItemFeedbackStyle(m_brushId, m_isEnabled);
		}

		private int      m_brushId;
		private bool     m_isEnabled;
	}  // end of the class AreaItemFeedbackStyle.

	public class AddItemFeedback : MouseModeFeedback {

		public AddItemFeedback() {
			m_state = null;
			m_trackPointStyle = new PointItemFeedbackStyle(DotStyle.LargeCircle, -10, true);
			m_addedPointStyle = new PointItemFeedbackStyle(DotStyle.MediumRect, -11, true);
			m_penId = 0;
			m_drawOverride = new AddItemFeedbackDrawer(BasicDraw);
			m_additionalDraw = new AddItemFeedbackDrawer(BasicAdditionalDraw);
		}

		public AddItemState State {
			get { return m_state; }
			internal set { m_state = value; }
		}

		/// <summary>
		/// Only a getter is exposed, so callers change the tracking dot by setting Enabled, BrushId
		/// or Style on the returned object.
		/// </summary>
		public PointItemFeedbackStyle TrackPointStyle {
			get { return m_trackPointStyle; }
		}
		public PointItemFeedbackStyle AddPointStyle {
			get { return m_addedPointStyle; }
		}
		/// <summary>
		/// Pen id for the lines drawn in BasicAdditionalDraw; any negative value turns those lines
		/// off while leaving the dots.
		/// </summary>
		public int MainPen {
			get { return m_penId; }
			set { m_penId = value; }
		}

		public AddItemFeedbackDrawer DrawOverride {
			get { return m_drawOverride; }
			set {
				// Assigning null restores the built-in BasicDraw, so the field is never left null.
				if (value == null)
					m_drawOverride = new AddItemFeedbackDrawer(BasicDraw);
				else
					m_drawOverride = value;
			}
		}
		public AddItemFeedbackDrawer AdditionalDraw {
			get { return m_additionalDraw; }
			set {
				// As with DrawOverride, null restores BasicAdditionalDraw rather than disabling
				// the extra drawing.
				if (value == null)
					m_additionalDraw = new AddItemFeedbackDrawer(BasicAdditionalDraw);
				else
					m_additionalDraw = value;
			}
		}

		protected internal override bool HasFeedbackToDraw {
			// Both conditions must hold here, while Draw itself checks only State.
			get { return IsActive && State != null;  }
		}

		protected internal override void Draw(Layer layer) {
			if (State == null)
				return;
			m_drawOverride.Invoke(layer);
		}

		/// <summary>
		/// The order matters: the tracking point is added after the guides and the placed points.
		/// </summary>
		protected void BasicDraw(Layer layer) {
			DrawGuides(layer);
			if (m_additionalDraw != null)
				m_additionalDraw.Invoke(layer);
			DrawTrackingPoint(layer);
		}
		protected void DrawGuides(Layer layer) {
			List<Guide> guides = State.Guides;
			GuidedPoint trackingPoint = State.TrackingPoint;
			foreach (var guide in guides) {
				// Only the guide that the tracking point belongs to gets true; every other guide
				// is drawn with false, and all get false when there is no tracking point.
				bool drawTrackingPoint = trackingPoint != null && trackingPoint.Guide == guide;
				guide.Draw(layer, drawTrackingPoint);
			}
		}
		protected void DrawTrackingPoint(Layer layer) {
			if (m_trackPointStyle.Enabled && State.TrackingPoint != null)
				layer.AddDot(null, m_trackPointStyle.BrushId, m_trackPointStyle.Style, State.TrackingPoint.Point);
		}

		protected void BasicAdditionalDraw(Layer layer) {
			// Each placed point gets a dot, in index order.
			if (m_addedPointStyle.Enabled)
				for (int i = 0; i < State.PointCount; i++)
					layer.AddDot(null, m_addedPointStyle.BrushId, m_addedPointStyle.Style, State.GetPoint(i).Point);
			// Joins consecutive placed points, then links the last one to the tracking point. With
			// points A, B and C plus tracking point T, this adds the lines A-B, B-C and C-T. With
			// a single point A, the loop adds nothing and only A-T is drawn.
			if (m_penId >= 0 && State.PointCount > 0) {
				PointF p1;
				PointF p2 = State.GetPoint(0).Point;
				for (int i = 0 + 1; i < State.PointCount; i++) {
					p1 = p2;
					p2 = State.GetPoint(i).Point;
					layer.AddLine(null, m_penId, p1, p2);
				}
				// This last segment follows the tracking point, so it is drawn only while a
				// tracking point exists.
				if (State.TrackingPoint != null) {
					p1 = p2;
					p2 = State.TrackingPoint.Point;
					layer.AddLine(null, m_penId, p1, p2);
				}
				
			}
		}

		private AddItemState m_state;

		private AddItemFeedbackDrawer m_drawOverride;
		private AddItemFeedbackDrawer m_additionalDraw;

		private PointItemFeedbackStyle m_trackPointStyle;
		private PointItemFeedbackStyle m_addedPointStyle;
		private int m_penId;

	}  // end of the class AddItemFeedback.


}  // end of the namespace AltaRel.DrawingControl2d.
