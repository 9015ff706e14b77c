using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Describe behavior of the mouse 
	/// </summary>
	public class MouseMode : IDisposable
	{
		private MouseModeFeedback	m_usurpedFeedback;
		private bool				m_usurpedWasActive;
		private MouseArea			m_mouseArea;
		private bool				m_disposed;
		private MouseModeType		m_type;
		private Drawing				m_drawingActiveIn;
		private MouseModeCursorInfo[] m_cursorInfo;
		private MouseModeFeedback	m_feedback;
		private string[]			m_layerNames;
		private Layer[]				m_layers;

		/// <summary>
		/// Mouse does nothing.
		/// </summary>
		public static MouseMode Inert;

		/// <summary>
		/// Mouse pans the drawing.
		/// </summary>
		public static MouseMode Pan;

		/// <summary>
		/// Mouse zooms in and out.
		/// </summary>
		public static MouseMode ZoomPt;

		/// <summary>
		/// Mouse lets user zoom in to enclosed rectangle.
		/// </summary>
		public static MouseMode ZoomBox;

		/// <summary>
		/// Constructor for MouseMode
		/// </summary>
		/// <param name="type">Or'd-bit-flag values describing what the mouse mode does between button down, move, up</param>
		/// <param name="cursorInfo">Cursors to use in support of mouse pick, insert, manipulation</param>
		internal MouseMode(MouseModeType type, MouseModeCursorInfo[] cursorInfo)
		{
			m_type = type;
			m_cursorInfo = cursorInfo;
			m_feedback = null;
			m_drawingActiveIn = null;
			m_layerNames = null;
			m_layers = null;
		}

		internal MouseMode(MouseModeType type, string[] layerNames, MouseModeCursorInfo[] cursorInfo)
		{
			m_type = type;
			m_cursorInfo = cursorInfo;
			m_feedback = null;
			m_drawingActiveIn = null;
			m_layerNames = layerNames;
			m_layers = null;
		}

		public MouseModeType Type
		{
			get
			{
				return m_type;
			}
			protected set
			{
				m_type = value;
			}
		}

		public Layer[] Layers
		{
			get
			{
				return m_layers;
			}
		}

		/// <summary>
		/// Allow derived classes to specify what the code should look at in DoMouseMoveOverItem and the other calls. 
		/// </summary>
		public virtual MousePickFlags PickFlags
		{
			get
			{
				return MousePickFlags.None;
			}
		}

		/// <summary>
		/// Any index past the end of the array, or an entry whose cursor is null, falls back to
		/// Cursors.Arrow. Inert has no cursor array, so it always shows the arrow.
		/// </summary>
		internal Cursor GetCursor(int i)
		{
			Cursor result = null;

			// Init. with null, then resort to Arrow as default if null. Thus, if any element of the array is missing, we don't
			// have to create a cursor that is just an arrow.

			if (m_cursorInfo != null && i < m_cursorInfo.Length)
				result = m_cursorInfo[i].m_cursor;

			if (result == null)
				result = Cursors.Arrow;

			return result;
		}

		/// <summary>
		/// Resets the cursors for this mouse mode.
		/// </summary>
		/// <param name="cursorInfo">An array of MouseModeCursorInfo structures that match the length available to each MouseMode
		/// subclasses; but with colors changed if the user wants the cursor drawn differently.</param>
		public void ResetCursors(MouseModeCursorInfo[] cursorInfo)
		{
			m_cursorInfo = cursorInfo;
		}

		/// <summary>
		/// Reset a single cursor.
		/// </summary>
		/// <param name="iCursor">Cursor index.</param>
		/// <param name="CursorInfo">Cursor as defined in a MouseModeCursorInfo structure.</param>
		public void ResetCursor(int iCursor, MouseModeCursorInfo CursorInfo)
		{
			// An index outside the array, or a mode with no cursor array, is ignored without
			// error.
			if (iCursor >= 0 && m_cursorInfo != null && iCursor < m_cursorInfo.Length)
			{
				m_cursorInfo[iCursor] = CursorInfo;
			}
		}

		/// <summary>
		/// Overridable method for MouseMode subclasses and called when mode activates.
		/// </summary>
		/// <param name="d">The Drawing object in which the mouse mode activates.</param>
		protected internal virtual void Activate(Drawing d)
		{
			// Layers are looked up by name in the drawing each time the mode activates, so
			// m_layers lines up index for index with m_layerNames. Modes built without layer names
			// keep Layers null.
			m_drawingActiveIn = d;

			if (m_layerNames != null)
			{
				int count = m_layerNames.Length;
				m_layers	= new Layer[count];
				for (int i = 0; i < count; i++)
					m_layers[i] = d.Layers[m_layerNames[i]];
			}
		}

		/// <summary>
		/// Overridable method for MouseMode subclasses and called when a mode deactivates.
		/// </summary>
		/// <param name="d">Drawing in which the mouse mode deactivates.</param>
		protected internal virtual void Deactivate(Drawing d)
		{
			// Feedback is deactivated before the drawing reference is cleared, because
			// DeactivateFeedback needs that drawing to invalidate its temporary items.
			DeactivateFeedback();
			m_drawingActiveIn = null;
		}

		/// <summary>
		/// Get the drawing where this mouse mode is active.
		/// </summary>
		protected internal Drawing ActiveInDrawing
		{
			get
			{
				return m_drawingActiveIn;
			}
		}

		/// <summary>
		/// Mouse is over an item in one of the Layers bound to this MouseMode. Allow derived classes to do what they want, including
		/// possibly setting different cursor.
		/// </summary>
		/// <param name="e">Mouse motion, may include keyboard modifiers that change the effect of the mouse.</param>
		/// <param name="itemFound">Top object found below the cursor, and its layer.</param>
		/// <returns></returns>
		internal virtual int OnMouseMoveOverItem(MouseEventArgs e, ItemFoundAtPoint itemFound)
		{
			return 0;
		}

		/// <summary>
		/// Allow derived classes to produce different tooltips.
		/// </summary>
		/// <param name="itemId">Serial ID of item.</param>
		/// <returns></returns>
		public virtual string GetToolTipText(object itemId)
		{
			return null;
		}

		/// <summary>
		/// Feedback stuff.
		/// </summary>
		public void ActivateFeedback()
		{
			if (m_feedback != null)
				m_feedback.Activate();
		}
		public void DeactivateFeedback()
		{
			if (m_feedback != null)
			{
				m_feedback.DeActivate();
				if (m_drawingActiveIn != null)
					m_drawingActiveIn.InvalidateTempItems();
			}
		}
		public bool IsFeedbackActive
		{
			get
			{
				return (m_feedback != null  &&  m_feedback.IsActive) ;
			}
		}
		public bool HasFeedbackToDraw
		{
			get
			{
				return (m_feedback != null  &&  m_feedback.HasFeedbackToDraw) ;
			}
		}
		public void DrawFeedback(Layer layer)
		{
			if (m_feedback != null)
				m_feedback.Draw(layer);
		}
		protected internal void RedrawFeedback()
		{
			if (m_drawingActiveIn != null && m_feedback != null)
			{
				if (m_feedback.IsActive)
					m_drawingActiveIn.InvalidateTempItems();
			}
		}

		/// <summary>
		/// The current feedback and whether it was active are saved so RestoreUsurpedFeedback can
		/// put them back. It is deactivated while still in m_feedback, because DeactivateFeedback
		/// only acts on m_feedback.
		/// </summary>
		private void UsurpFeedback(MouseModeFeedback Feedback)
		{
			m_usurpedFeedback = m_feedback;
			if (m_usurpedFeedback != null)
			{
				m_usurpedWasActive = m_usurpedFeedback.IsActive;
				DeactivateFeedback();
			}
			m_feedback = Feedback;
		}

		/// <summary>
		/// Deactivates the box feedback, then puts the saved feedback back and reactivates it only
		/// if it was active when it was taken over.
		/// </summary>
		private void RestoreUsurpedFeedback()
		{
			if (m_feedback != null)
				DeactivateFeedback();

			m_feedback = m_usurpedFeedback;
			if (m_usurpedWasActive && m_feedback != null)
				m_feedback.Activate();
		}

		internal MouseModeFeedback Feedback
		{
			set
			{
				m_feedback = value;
			}
			get
			{
				return m_feedback;
			}
		}

		/// <summary>
		/// Get access to the MouseArea if it is a MouseBox.
		/// </summary>
		internal MouseBox MouseBox
		{
			get
			{
				return m_mouseArea as MouseBox;
			}
		}

		/// <summary>
		/// Allow to start a box or circle to Zoom or {eventually) manipulate some other way. Feedback occurs during the drag operation.
		/// </summary>
		/// <param name="point">Mouse location in the drawing.</param>
		public void StartMouseBox(Point point, Size limit)
		{
			// A box already in progress is ended without processing first, so the feedback it took
			// over is restored. Otherwise the next UsurpFeedback would save the old box feedback
			// and lose the original.
			if (m_mouseArea != null)
				EndMouseArea(false, Control.ModifierKeys);

			m_mouseArea = new MouseBox(point, limit);
			UsurpFeedback(new MouseAreaFeedback(m_mouseArea));
			// The feedback is only shown when the mode is active in a drawing.
			if (m_drawingActiveIn != null)
				ActivateFeedback();
		}

		/// <summary>
		/// Update a box or circle. Feedback occurs during the drag operation.
		/// </summary>
		/// <param name="mousePoint">Mouse location in the drawing.</param>
		/// <returns>Updated successfully if a box. Else update for a circle is not implemented yet.</returns>
		public int UpdateMouseBox(Point mousePoint)
		{
			bool	bRedraw = false;

			MouseBox mouseBox = m_mouseArea as MouseBox;
			if (mouseBox == null)
				return 1;

			if (mouseBox.SetBox(mousePoint, ref bRedraw))
				RedrawFeedback();

			return (bRedraw ? 2 : 1);
		}

		/// <summary>
		/// End a box such as for zoom.  
		/// </summary>
		/// <param name="process">Process mousebox using keys to determine action.</param>
		/// <param name="keys">Get keyboard and query for ctrl, alt shift etc.</param>
		public void EndMouseArea(bool process, Keys keys)
		{
			// The saved feedback is restored only when an area is in progress, before it is
			// processed.
			if (m_mouseArea == null)
				return;
			RestoreUsurpedFeedback();

			if (process)
				ProcessMouseArea(keys);
			// Cleared only after ProcessMouseArea, so overrides can still read MouseBox while
			// processing.
			m_mouseArea = null;
		}

		protected virtual void ProcessMouseArea(Keys keys)
		{
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~MouseMode()
		{
			Dispose(false);
		}

		/// <summary>
		/// Make sure only everything gets disposed that should.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only cursors flagged as owned are disposed. Stock cursors such as Cursors.Cross are
		/// registered with false, so shared system cursors stay usable. The m_disposed flag makes
		/// repeat calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (!m_disposed)
			{
				DisposeCursors();
				m_disposed = true;
			}
		}

		private void DisposeCursors()
		{
			if (m_cursorInfo != null)
			{
				foreach (MouseModeCursorInfo cursorInfo in m_cursorInfo)
				{
					if (cursorInfo.m_ownsCursor)
					{
						cursorInfo.m_cursor.Dispose();
					}
				}
			}
		}

		// Set things up for the standard 4 mouse modes
		private	static bool	m_bInitStandardModes = false;
		/// <summary>
		/// Runs only once. Later calls return at once whatever type is passed. Cursor files are
		/// read as embedded resources from the assembly of the given type.
		/// </summary>
		internal static void InitStatics(Type type)
		{
			if (m_bInitStandardModes == true)
				return;

			Assembly a = type.Assembly;
			// The Pan and ZoomBox arrays each hold three entries. The third entry uses the stock
			// NoMove2D cursor, which this mode does not own.
			MouseModeCursorInfo[] panCursors = new MouseModeCursorInfo[]  {	
												 new MouseModeCursorInfo(a, "AltaRel.DrawingControl2d.Cursors.PanUp.cur"),
												 new MouseModeCursorInfo(a, "AltaRel.DrawingControl2d.Cursors.PanDown.cur"),
												 new MouseModeCursorInfo(Cursors.NoMove2D, false)
											 };

			MouseModeCursorInfo[] zoomPointCursors = new MouseModeCursorInfo[]  {	
														 new MouseModeCursorInfo(a, "AltaRel.DrawingControl2d.ZoomPoint.cur")
													 };

			MouseModeCursorInfo[] zoomBoxCursors = new MouseModeCursorInfo[]  {	
													   new MouseModeCursorInfo(Cursors.Cross, false),
													   new MouseModeCursorInfo(Cursors.Cross, false),
													   new MouseModeCursorInfo(Cursors.NoMove2D, false)
												   };

			Inert		= new MouseMode(MouseModeType.Inert,			(MouseModeCursorInfo[])null);					
			Pan			= new MouseMode(MouseModeType.Pan,				panCursors);					
			ZoomPt		= new MouseMode(MouseModeType.ZoomPt,			zoomPointCursors);				
			ZoomBox		= new ZoomBoxMouseModeDefinition(zoomBoxCursors);					

			m_bInitStandardModes = true;
		}

	}
}
