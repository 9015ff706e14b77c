using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Summary description for DrawingControl2d.
	/// </summary>
	public class DrawingControl2d : System.Windows.Forms.UserControl
	{
		private const int WHEEL_DELTA = 120;

		private Drawing m_drawing;				// owned	
		private Point m_panAnchor = new Point(); // window location of anchor for Pan

		private System.Windows.Forms.ToolTip m_tooltip;			// owned
		private string m_strTooltipText;					// the text shown in the tooltip, if any
		private ItemFoundAtPoint m_itemLastMove;			// item found during a mouse move

		private CapturedMouseType m_capturedMouseType;	// type of capured mouse opertation going on, Nothing if none
		private MouseButtons m_capturedMouseButton;		// the button that was responsible for the captured mouse opertation

		private int m_cursorIndex;	// current cursor override return from mouse move handler

		private System.ComponentModel.IContainer components;

	public DrawingControl2d()
	{
		//
		// Required for Windows.Forms Class Composition Designer support
		//
		InitializeComponent();
		m_drawing = new Drawing();
		// The presentation must exist before the first SizeChanged or Paint, because both use it.
		m_drawing.CreatePresentation(this);
		DoubleBuffered = true;
		// Background erasing is skipped and all drawing happens in OnPaint through the
		// presentation, onto the double buffer.
		SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

		m_tooltip = new System.Windows.Forms.ToolTip();
		m_strTooltipText = null;
		m_itemLastMove = null;
	}

	public Drawing Drawing
	{
		get { return m_drawing; }
	}

	// Presentation extracted from m_drawing.
	// Drawing.Presentation is actually the authoritative source, because Drawing's destructor disposes of it.

	internal DrawingPresentation Presentation
	{
		get { return m_drawing.Presentation; }
	}

	protected override void OnMouseCaptureChanged(EventArgs e)
	{
		HideToolTip();
		// Capture taken away by anything other than our own release, such as another window, ends
		// the current operation with no event args, as not accepted.
		FinishCapturedMouseOpertation(null, false);
		base.OnMouseCaptureChanged(e);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		// The control must hold focus before it handles a click, so that keys reach OnKeyDown. If
		// focus is refused, the click is dropped.
		if (Focused == false)
			if (Focus() == false)
				return;

		// While one operation holds the mouse, a second button press does not start another.
		if (CapturedMouseType != CapturedMouseType.Nothing)
			return;

		if (e.Button == MouseButtons.Middle)
		{
			StartPan(e);
		}
		else
		{
			switch (Drawing.MouseMode.Type)
			{
			case MouseModeType.Inert:
				break;

			case MouseModeType.Select:
				DoMouseDownSelect(e, Drawing.MouseMode as QueryMouseMode, false);
				break;

			case MouseModeType.Pan:
				if (e.Button == MouseButtons.Left)
					StartPan(e);
				break;

			case MouseModeType.ZoomPt:
				if (e.Button == MouseButtons.Left)
					Presentation.ZoomAtPoint(1, e.Location);
				else if (e.Button == MouseButtons.Right)
					Presentation.ZoomAtPoint(-1, e.Location);
				break;

			case MouseModeType.ZoomBox:
				if (e.Button == MouseButtons.Left)
					StartZoomBox(e.Location);
				break;

			case MouseModeType.AddItem:
				if (e.Button == MouseButtons.Left)
				{
					AddItemMouseMode asAddItemMouseMode = Drawing.MouseMode as AddItemMouseMode;
					if (asAddItemMouseMode != null)
						asAddItemMouseMode.OnMouseDownForAdd(e);
				}
				break;

			case MouseModeType.DragItem:
				if (e.Button == MouseButtons.Left)
					DoMouseDownDragItem(e);
				break;
			}
		}

		base.OnMouseDown(e);
	}

	protected override void OnMouseDoubleClick(MouseEventArgs e)
	{
		MouseModeType modeType = Drawing.MouseMode.Type;

		if (modeType == MouseModeType.Select)
		{
			DoMouseDownSelect(e, Drawing.MouseMode as QueryMouseMode, true);
		}
		base.OnMouseDoubleClick(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		if (Focused == false)
			if (Focus() == false)
				return;

		// Only a release of the button that started the operation finishes it, so other buttons
		// going up during a drag are ignored.
		if (CapturedMouseType != CapturedMouseType.Nothing && Capture &&
			IsCapturedMouseButton(e.Button))
		{
				FinishCapturedMouseOpertation(e, true);
		}

		base.OnMouseUp(e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (Capture && CapturedMouseType != CapturedMouseType.Nothing)
			DoCapturedMouseMove(e);
		else
			DoUnCapturedMouseMove(e);
		base.OnMouseMove(e);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Presentation.RenderControl(e.Graphics);
	}

	protected override void OnSizeChanged(EventArgs e)
	{
		// This keeps the presentation's window size equal to the client area for zoom and pan
		// calculations.
		Presentation.SetWindowSize(ClientSize);
		base.OnSizeChanged(e);
	}

	protected override bool IsInputKey(Keys keyData)
	{
		switch (keyData)
		{
		// Required so that OnKeyDown will get arrow keys
		case Keys.Escape:
		case Keys.Left:
		case Keys.Up:
		case Keys.Right:
		case Keys.Down:
			return true;
		}
		return base.IsInputKey(keyData);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);

		// hard coded cancel button
		if (e.KeyCode == Keys.Escape)
			CancelMouseMode();

		// Escape is checked before the capture test below, so it can cancel a captured drag, box
		// or pan as well as an add-item mode.
		if (Capture)	// if mouse action going on, ignore keys. They can cause window to close.
			return;

		switch (e.KeyCode)
		{
		case Keys.Home:
			Presentation.Home();
			break;

		case Keys.Left:
			if (e.Control)
			{
				if (Drawing.AllowRotate)
					Presentation.RotateCCW();
			}
			else
			{
				if (Drawing.AllowPan)
					Presentation.ScrollHorz(0.1f);
			}
			break;

		case Keys.Right:
			if (e.Control)
			{
				if (Drawing.AllowRotate)
					Presentation.RotateCW();
			}
			else
			{
				if (Drawing.AllowPan)
					Presentation.ScrollHorz(-0.1f);
			}
			break;

		case Keys.Up:
			if (Drawing.AllowPan)
				Presentation.ScrollVert(0.1f);
			break;

		case Keys.Down:
			if (Drawing.AllowPan)
				Presentation.ScrollVert(-0.1f);
			break;

		case Keys.Add:
			if (Drawing.AllowZoom)
				Presentation.Zoom(+1);
			break;

		case Keys.Subtract:
			if (Drawing.AllowZoom)
				Presentation.Zoom(-1);
			break;
		}
	}

	protected override void OnMouseWheel(MouseEventArgs e)
	{
		if (e.Delta != 0)
		{
			if (Drawing.AllowZoom)
			{
				// Only the sign of Delta is used, so one wheel event zooms one step whatever its
				// size.
				if (e.Delta > 0)
					Presentation.ZoomAtPoint(1, e.Location);
				else
					Presentation.ZoomAtPoint(-1, e.Location);
			}
		}
		base.OnMouseWheel(e);
	}

	private CapturedMouseType CapturedMouseType
	{
		get { return m_capturedMouseType; }

		// The finishing button is derived from the type. A middle-button pan ends on Middle,
		// Nothing clears it, and every other operation ends on Left.
		set
		{ 
			m_capturedMouseType = value;
			if (value == CapturedMouseType.Nothing)
				m_capturedMouseButton = MouseButtons.None;
			else if (value == CapturedMouseType.PanMButton)
				m_capturedMouseButton = MouseButtons.Middle;
			else
				m_capturedMouseButton = MouseButtons.Left;
		}
	}

	private bool IsCapturedMouseButton(MouseButtons button)
	{
		// True when the pressed buttons include the captured one. For example, captured Left with
		// button Left|Right gives true, and captured Middle with button Left gives false.
		return (m_capturedMouseButton & button) == m_capturedMouseButton;
	}

	private void HideToolTip()
	{
		if (m_strTooltipText != null)
		{
			m_tooltip.SetToolTip(this, null);
			m_itemLastMove = null;
			m_strTooltipText = null;
		}
	}

	private void ShowToolTip(string Text)
	{
		if (Text != null && Text.Length > 0)
		{
			m_tooltip.SetToolTip(this, Text);
			m_strTooltipText = Text;
		}
		else
		{
			m_tooltip.SetToolTip(this, null);
			m_strTooltipText = null;
		}
	}

	internal bool CancelMouseMode()
	{
		bool canceled = false;

		if (Capture)
		{
			FinishCapturedMouseOpertation(null, false);
			canceled = true;
		}
		else
		{
			MouseModeType modeType = Drawing.MouseMode.Type;
			if (modeType == MouseModeType.AddItem)
				canceled = CancelAddItem();
		}
		return canceled;
	}

	private void FinishCapturedMouseOpertation(MouseEventArgs e, bool goodRelease)
	{
		switch (CapturedMouseType)
		{
		// If the left button is still down when a box ends, capture was lost rather than released,
		// so the box is ended as not accepted.
		case CapturedMouseType.Box:
			if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
				goodRelease = false;
			Drawing.MouseMode.EndMouseArea(goodRelease, Control.ModifierKeys);
			break;

		case CapturedMouseType.PanLButton:
		case CapturedMouseType.PanMButton:
			EndPan();
			break;

		case CapturedMouseType.ZoomBox:
			Drawing.MouseMode.EndMouseArea(goodRelease, Control.ModifierKeys);
			break;

		case CapturedMouseType.DragItem:
			EndDragItem(e, goodRelease);
			break;

		case CapturedMouseType.DragSelected:
			EndDragSelected(e, goodRelease);
			break;
		}

		// The type is reset before capture is released. Setting Capture to false raises
		// OnMouseCaptureChanged, which calls this method again, and with the type already Nothing
		// that second call runs no end handler.
		CapturedMouseType = CapturedMouseType.Nothing;

		if (Capture)
			Capture = false;

		ShowCursor(0);
	}

	private void DoCapturedMouseMove(MouseEventArgs e)
	{
		switch (CapturedMouseType)
		{
		case CapturedMouseType.PanLButton:
		case CapturedMouseType.PanMButton:
			MousePan(e.Location);
			break;

		case CapturedMouseType.Box:
		case CapturedMouseType.ZoomBox:
			MouseExtendBox(e.Location);
			break;

		case CapturedMouseType.DragItem:
			DragItemMouseMode asDragItemMouseMode = Drawing.MouseMode as DragItemMouseMode;
			if (asDragItemMouseMode != null)
				asDragItemMouseMode.OnMouseMoveForDrag(e);
			break;

		case CapturedMouseType.DragSelected:
			SelectToDragMouseMode asToDragMouseMode = Drawing.MouseMode as SelectToDragMouseMode;
			if (asToDragMouseMode != null)
				asToDragMouseMode.OnMouseMoveForDrag(e);
			break;
		}	
	}

	//-------------------------------------
	// MousePick

	// When the user moves the mouse and it is not already doing something,
	// a MousePick event is usually raised On the item Or item part that lies under the cursor,
	// if it belongs to one of the mode's layers, and if the mode's PickFlags include MoveEvent.
	// What happens next depends on the type of Mouse Mode, the particular item type,
	// and the particular item part hit at the mouse cursor location.
	//
    // Most item releases call the OnMouseMoveOverItem routine, allowing the item to indicate what it wants to show.


	private void DoUnCapturedMouseMove(MouseEventArgs e)
	{
		MouseMode mode = Drawing.MouseMode;

		// if drag item mode and there are other buttons, do special highlighting
		DragItemMouseMode asDragItemMouseMode = mode as DragItemMouseMode;
		if (asDragItemMouseMode != null)
		{
			// When an indirect base item is committed, temporary items under the cursor take
			// precedence over the normal pick below.
			if (asDragItemMouseMode.State.CommittedIndirectBaseItem != null)
			{
				ItemFoundAtPoint found = new ItemFoundAtPoint();
				if (Drawing.FindTempItemAtPoint(e.Location, found))
					if (asDragItemMouseMode.OnMouseMoveOverTempItem(found))
					{
						ChangeCursor(1);
						return;
					}
			}
		}

		// if mouse mode causes display of items as they move, trigger the event on any items found

		MousePickFlags eventType = mode.PickFlags & MousePickFlags._MoveEvent;

		// Temporary items are picked only while the mode's feedback is active.
		if (!mode.IsFeedbackActive)
			eventType = eventType & ~MousePickFlags.Temporary;

		if (eventType != MousePickFlags.None)
		{
			ItemFoundAtPoint found = new ItemFoundAtPoint();
			if (Drawing.FindItemAtPoint(e.Location, Drawing.MouseMode.Layers, found))
			{
				// Only the Item is compared, so moving within the same item does not fire the
				// move-over handler or rebuild the tooltip.
				if (m_itemLastMove == null ||			// new item or part seen?
					(m_itemLastMove.Item != found.Item))
				{
					if ((eventType & MousePickFlags.MoveOver) == MousePickFlags.MoveOver)
					{
						int iCursor = mode.OnMouseMoveOverItem(e, found);
						ChangeCursor(iCursor);
					}

					if ((eventType & MousePickFlags.ToolTip) == MousePickFlags.ToolTip)
					{
						string strToolTip = (found.Item != null) ? mode.GetToolTipText(found.Item) : null;
						ShowToolTip(strToolTip);
					}
					m_itemLastMove = found;
				}
				else if (m_strTooltipText != null)
					m_tooltip.SetToolTip(this, m_strTooltipText);
				// else leave tool tip alone
			}
			else
			{
				if (m_itemLastMove != null)
				{
					// Leaving an item calls the handler with the empty result so the mode can
					// restore its cursor. m_itemLastMove is cleared here only when MoveOver events
					// are wanted.
					if ((eventType & MousePickFlags.MoveOver) == MousePickFlags.MoveOver)
					{
						int iCursor = mode.OnMouseMoveOverItem(e, found);
						ChangeCursor(iCursor);
						m_itemLastMove = null;
					}
				}
				HideToolTip();
			}
		}

		// if add item mode, display any added items that are being built
		if (mode.Type == MouseModeType.AddItem)
		{
			AddItemMouseMode asAddItemMouseMode = mode as AddItemMouseMode;
			if (asAddItemMouseMode != null)
				asAddItemMouseMode.OnMouseMoveForAdd(e);
		}
	}

	//-------------------------------------
	// Pan
	private void StartPan(MouseEventArgs e)
	{
		if (Drawing.AllowPan == false)
			return;
		m_panAnchor = e.Location;
		Presentation.StartMousePan();

		// A left-button pan uses mode cursor 1, and a middle-button pan uses the Pan mode's own
		// cursor.
		if (e.Button == MouseButtons.Left)
		{
			CapturedMouseType = CapturedMouseType.PanLButton;
			ShowCursor(1);
		}
		else
		{
			CapturedMouseType = CapturedMouseType.PanMButton;
			ShowPanCursor();
		}
	}

	private void MousePan(Point ptMouse)
	{
		if (Drawing.AllowPan == false)
			return;
		// The delta is measured from the anchor set at StartPan, not from the previous move. For
		// example, anchor (100,50) and mouse (130,40) give (30,-10).
		Point ptDelta = ptMouse;
		ptDelta.X -= m_panAnchor.X;
		ptDelta.Y -= m_panAnchor.Y;
		Presentation.SetMousePanDelta(ptDelta);
	}

	private void EndPan()
	{
		if (Drawing.AllowPan == false)
			return;
		Presentation.EndMousePan();
	}

	//-------------------------------------
	// Zoom
	private void StartZoomBox(Point ptMouse)
	{
		if (Drawing.AllowZoom == false)
			return;

		// The client size is passed so the mode can relate the box to the visible area.
		Drawing.MouseMode.StartMouseBox(ptMouse, ClientSize);
		CapturedMouseType = CapturedMouseType.ZoomBox;
		ShowCursor(1);
	}

	//-------------------------------------
	// Box
	private void MouseExtendBox(Point mousePoint)
	{
		int iCursor = Drawing.MouseMode.UpdateMouseBox(mousePoint);
		ShowCursor(iCursor);
	}

	//-------------------------------------
	// Query / Select

	private void DoMouseDownSelect(MouseEventArgs e, QueryMouseMode queryMode, bool bDblClick)
	{
		if (queryMode == null)
			return;

		MousePickFlags eventType = MousePickFlags.None;

		switch (e.Button)
		{
		case MouseButtons.Left:
			eventType = bDblClick ? (MousePickFlags.DblClickLeft) : (MousePickFlags.ClickLeft);
			break;
		case MouseButtons.Right:
			eventType = bDblClick ? (MousePickFlags.DblClickRight) : (MousePickFlags.ClickRight);
			break;
		}

		// Set up positive defaults
		CapturedMouseType iCaptured = CapturedMouseType.Nothing;
		ItemFoundAtPoint found = null;

		// Only click kinds enabled in the mode's PickFlags are reported. Buttons other than left
		// and right give None and do nothing.
		eventType = eventType & queryMode.PickFlags;

		if (eventType != 0)
		{
			found = new ItemFoundAtPoint();
			if (Drawing.FindItemAtPoint(e.Location, queryMode.Layers, found))
				iCaptured = queryMode.OnClickedItem(e, eventType, Control.ModifierKeys, found);
			else
			{
				// A miss is still reported as a click on empty space, with a null item, but only
				// when the search set a Layer.
				if (found.Layer != null)
					iCaptured = queryMode.OnClickedItem(e, eventType, Control.ModifierKeys, null);
			}
		}

		CapturedMouseType = iCaptured;

		// Only a Box result needs set-up here. Other capture types returned by the mode are just
		// recorded.
		switch (CapturedMouseType)
		{
		case CapturedMouseType.Box:
			Drawing.MouseMode.StartMouseBox(e.Location, ClientSize);
			ShowCursor(1);
			break;
		}
	}

	//-------------------------------------------
	// Add

	protected bool CancelAddItem()
	{
		bool bExited = false;

		AddItemMouseMode asAddItemMouseMode = Drawing.MouseMode as AddItemMouseMode;
		if (asAddItemMouseMode != null)
		{
			if (asAddItemMouseMode.Cancel())
			{
				ShowCursor(0);
				bExited = true;
			}
		}

		return bExited;
	}

	/////////////////////////////////////////////////////////////////////
	// Drag routines, used for dragging around an existing item
	/////////////////////////////////////////////////////////////////////

	private void DoMouseDownDragItem(MouseEventArgs e)
	{
		DragItemMouseMode asDragItemMouseMode = Drawing.MouseMode as DragItemMouseMode;
		if (asDragItemMouseMode == null)
			return;

		// see if starting on an indirect move object
		ItemFoundAtPoint found = new ItemFoundAtPoint();
		// A hit on a temporary item settles the press even when the mode refuses it, and normal
		// items are not tried.
		if (asDragItemMouseMode.State.CommittedIndirectBaseItem != null)
		{
			if (Drawing.FindTempItemAtPoint(e.Location, found))
			{
				if (asDragItemMouseMode.SetStartTempItem(found, Drawing))
				{
					CapturedMouseType = CapturedMouseType.DragItem;
					ShowCursor(2);
				}
				return;
			}

			// found is reused for the normal pick, so the failed temporary search is cleared
			// first.
			found.SetNoItemFound(null);	// clear out what was found
		}

		Drawing.FindItemAtPoint(e.Location, asDragItemMouseMode.Layers, found);
		if (asDragItemMouseMode.SetStartItem(found, Drawing))
		{
			CapturedMouseType = CapturedMouseType.DragItem;
			ShowCursor(2);
		}
	}

	internal void EndDragItem(MouseEventArgs e, bool doIt)
	{
		DragItemMouseMode asDragItemMouseMode = Drawing.MouseMode as DragItemMouseMode;
		if (asDragItemMouseMode != null)
			asDragItemMouseMode.Complete(doIt, Drawing);
	}

	internal void EndDragSelected(MouseEventArgs e, bool doIt)
	{
		SelectToDragMouseMode asDragSelectMouseMode = Drawing.MouseMode as SelectToDragMouseMode;
		if (asDragSelectMouseMode != null)
			asDragSelectMouseMode.Complete(doIt, Drawing);
	}

	//-------------------------------------

	private void ChangeCursor(int newCursor)
	{
		// A value of -1 from a mode handler means the cursor is left unchanged.
		if (newCursor != -1 && m_cursorIndex != newCursor)
			ShowCursor(newCursor);
	}

	// Section that contains functions to show cursors

	internal void ShowCursor(int i)
	{
		m_cursorIndex = i;
		Cursor = Drawing.GetModeCursor(i);
	}

	private void ShowPanCursor()
	{
		// m_cursorIndex is not updated, so ReshowCursor returns to the mode cursor rather than the
		// pan cursor.
		Cursor = MouseMode.Pan.GetCursor(1);
	}

	private void ReshowCursor()
	{
		Cursor = Drawing.GetModeCursor(m_cursorIndex);
	}

	// Call when the data in the document may have changed and we should see it in the display.
	// We do NOT just rebuild. Instead, we check what we think we know, and if it still seems
	// right, we keep it.
	// If we select a mode, or a display parameter, then we should rebuild
	public void DisplayDataChanges()
	{
		Drawing.DisplayDataChanges();
	}

	protected override void Dispose(bool disposing )
	{
		if (disposing)
		{
			if (components != null) 
			{
				components.Dispose();
				m_drawing.OnControlDispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

	}
	#endregion
}
}
