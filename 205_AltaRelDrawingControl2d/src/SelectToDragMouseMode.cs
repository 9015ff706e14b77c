using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Args for drag events; guides can be added only when allowAddGuide was passed true, which
	/// only OnBeginDrag does.
	/// </summary>
	public class DragSelectedItemEventArgs
	{
		private readonly SelectToDragMouseMode m_data;
		private bool m_allowAddGuide;
		public DragSelectedItemEventArgs(SelectToDragMouseMode data, bool allowAddGuide)
		{
			m_data = data;
			m_allowAddGuide = allowAddGuide;
		}
		public ModelItemPoint OriginalPoint	{get {return m_data.State.OriginalPoint;}}
		public GuidedPoint TrackingPoint	{get {return m_data.State.TrackingPoint;}}
		public List<ItemInLayerSubSet> SelectedItems	{get {return m_data.SelectedItems;}}
		public void AddGuide(Guide guide)
		{
			if (m_allowAddGuide)
				m_data.State.Guides.Add(guide);
		}
	}


	public abstract class SelectToDragMouseMode : QueryItemMouseModeAllowBox
	{

		/// <summary>
		/// Left drag is always added to the pick flags so this mode can capture a drag.
		/// </summary>
		public SelectToDragMouseMode(string[] layers, MousePickFlags pickFlags, MouseModeCursorInfo[] cursorInfo)
			: base(layers, pickFlags | MousePickFlags.LButton_LDrag, cursorInfo)
		{
			bool checkCursors = false;
			if (cursorInfo == null)
			{
				cursorInfo = s_defaultCursors;
				checkCursors = true;
			}
			else
			{
				// Shorter arrays are padded to four; the new slots are null and get filled from
				// the defaults below.
				if (cursorInfo.Length < 4)
				{
					MouseModeCursorInfo[] oldCursorInfo = cursorInfo;
					cursorInfo = new MouseModeCursorInfo[4];
					oldCursorInfo.CopyTo(cursorInfo, 0);
					checkCursors = true;
				}
				for (int i=0; i<4; i++)
				{
					if (cursorInfo[i].m_cursor == null)
					{
						cursorInfo[i] = s_defaultCursors[i];
						checkCursors = true;
					}
				}
			}
			// ResetCursors is called only when defaults were substituted or padding was added.
			if (checkCursors)
				ResetCursors(cursorInfo);
			
			m_dragState = null;
			m_selectedItems = null;
		}

		//! Sets and gets the drag state.
		public DragItemState State
		{
			get {return m_dragState;}
			protected set {m_dragState = value;}
		}
		
		//! Returns the selected items.
		public List<ItemInLayerSubSet> SelectedItems
		{
			get{return m_selectedItems;}
		}

		/// <summary>
		/// Valid only between Activate and Deactivate; m_dragState is null otherwise.
		/// </summary>
		protected void AddGuide(Guide guide)
		{
			m_dragState.Guides.Add(guide);
		}
		
		protected void ClearGuides()
		{
			m_dragState.Guides.Clear();
		}

		
		/// <summary>
		/// Returns the point on the item that represents the drag contact, given the click in
		/// drawing coordinates.
		/// </summary>
		public abstract ModelItemPoint GetDragPoint(object item, PointF modelPoint);
		
		
		//**************
		// Overridden Methods
		
		/// <summary>
		/// Overridden.
		/// </summary>
		/// <param name="d"></param>
		protected internal override void Activate(Drawing d)
		{
			// The state must exist before base activation and feedback activation, which may read
			// State.
			m_dragState = new DragItemState(d);
			DragItemFeedback feedback = FeedbackDrawItem;
			if (feedback != null)
				feedback.State = State;
			base.Activate(d);
			ActivateFeedback();
		}
		
		protected internal override void Deactivate(Drawing d)
		{
			// Base deactivation runs first; ClearDragData still needs m_dragState, which is nulled
			// only afterwards.
			base.Deactivate(d);
			ClearDragData();
			DragItemFeedback feedback = FeedbackDrawItem;
			if (feedback != null)
				feedback.State = null;
			State = null;
		}

		/// <summary>
		/// Overridden.
		/// </summary>
		internal override int OnMouseMoveOverItem(System.Windows.Forms.MouseEventArgs e, ItemFoundAtPoint itemFound)
		{
			// if we pass the drag mouse move over here, the feedback
			// object should just show the projected drag position so
			// just return 3 to avoid any custom actions
			if (itemFound != null && itemFound.SelectionStateInDrawing == FoundItemDrawingState.Selected)
				return 3;
			return base.OnMouseMoveOverItem(e, itemFound);
		}
		
		/// <summary>
		/// Overridden.
		/// </summary>
		public override CapturedMouseType OnClickedItem(System.Windows.Forms.MouseEventArgs mouseEvent, MousePickFlags flags, System.Windows.Forms.Keys controlKeys, ItemFoundAtPoint itemAtPoint)
		{
			// A drag starts only on a left click over an already selected item; anything else
			// falls through to normal clicks.
			if (mouseEvent.Button == System.Windows.Forms.MouseButtons.Left && 
				itemAtPoint != null && itemAtPoint.SelectionStateInDrawing == FoundItemDrawingState.Selected)
			{
				//so far so good - a left click on a selected item.
				
				//now collect up all the selected items - unlikely but it's possible the item
				//was deselect when clicking on it!  That would make the All objects return 0
				
				//fill in member variable with new list of selected items onclick
				m_selectedItems = new List<ItemInLayerSubSet>();
				foreach (Layer layer in Layers)
				{
					List<object> selItems = layer.SelectedItemIds;
					if (selItems != null && selItems.Count > 0)
					{
						ItemInLayerSubSet item = new ItemInLayerSubSet(layer, selItems);
						m_selectedItems.Add(item);
					}
				}
				// An empty list means nothing is selected in these layers, so no drag begins.
				if (m_selectedItems.Count > 0) //note not null - empty list is not null!
				{
					// Converts the screen click into drawing coordinates using the shared scratch
					// array.
					Temp.pt1[0] = (PointF)mouseEvent.Location;
					ActiveInDrawing.Presentation.ScreenToDrawingMatrix.TransformPoints(Temp.pt1);

					//find the point on the item being dragged that is to be used to represent the position contact point
					//such as the closest position (same thing as start if there is only one item?).
					//slightly generic - this is provided for by the virtual function GetDragPoint
					m_dragState.OriginalPoint = GetDragPoint(itemAtPoint.Item, Temp.pt1[0]);
					OnBeginDrag();
					
					// Subscribers to eventBeginDrag decide readiness; if not ready, the original
					// point is dropped and the click is handled normally.
					if (m_dragState.ReadyToDrag == true)
					{
						RedrawFeedback();
						return CapturedMouseType.DragSelected;
					}
					m_dragState.OriginalPoint = null;
				}
			}
			return base.OnClickedItem(mouseEvent, flags, controlKeys, itemAtPoint);
		}
		
		
		//********
		//Drag Control
		public void OnMouseMoveForDrag(System.Windows.Forms.MouseEventArgs e)
		{
			// Moves are ignored while the mode is inactive.
			if (m_dragState == null)
				return;
			
            if (m_dragState.OnMouseMoveForDrag(e))
			{
				OnTrackingItemChanged();
				RedrawFeedback();
			}
		}

		public void Complete(bool isGood, Drawing drawing)
		{
			// A good end still cancels when no tracking point was ever produced.
			if (isGood && State.TrackingPoint != null)
				OnComplete();
			else
				OnCancelled();
			
			ClearDragData();
		}
		
		/// <summary>
		/// Needs m_dragState; calling it after deactivation would throw.
		/// </summary>
		protected virtual void ClearDragData()
		{
			DragItemFeedback feedback = FeedbackDrawItem;
			if (feedback != null)
				feedback.ClearData();
			m_dragState.ClearDrag(null);
			m_selectedItems = null;
			RedrawFeedback();
		}
		
		//*******
		//Events
		
		public event DragSelectedItemEventHandler eventTrackingItemChanged;
		
		public event DragSelectedItemEventHandler eventBeginDrag;
		
		public event DragSelectedItemEventHandler eventComplete;
		
		public event DragSelectedItemEventHandler eventCancelled;
		
		protected virtual void OnTrackingItemChanged()
		{
			if (eventTrackingItemChanged != null)
			{
				DragSelectedItemEventArgs args = new DragSelectedItemEventArgs(this, false);
				eventTrackingItemChanged.Invoke(args);
			}
			RedrawFeedback();
		}

		protected virtual void OnBeginDrag()
		{
			if (eventBeginDrag != null)
			{
				DragSelectedItemEventArgs args = new DragSelectedItemEventArgs(this, true);
				eventBeginDrag.Invoke(args);
			}
		}
		
		protected virtual void OnComplete()
		{
			if (eventComplete != null)
			{
				DragSelectedItemEventArgs args = new DragSelectedItemEventArgs(this, false);
				eventComplete.Invoke(args);
			}
		}

		protected virtual void OnCancelled()
		{
			if (eventCancelled != null)
			{
				DragSelectedItemEventArgs args = new DragSelectedItemEventArgs(this, false);
				eventCancelled.Invoke(args);
			}
		}

		//! Member variable
		private DragItemState m_dragState;
		private List<ItemInLayerSubSet> m_selectedItems;
		
		/// <summary>
		/// Null when the current feedback is not a DragItemFeedback.
		/// </summary>
		protected internal DragItemFeedback FeedbackDrawItem {get {return Feedback as DragItemFeedback;}}
		
		/// <summary>
		/// A null feedback is ignored, leaving the current one in place.
		/// </summary>
		protected void SetFeedback(DragItemFeedback feedback)
		{
			if (feedback != null)
				Feedback = feedback;
		}
		
		//! Default cursors for the drag state.
		private static MouseModeCursorInfo[] s_defaultCursors = 
			{
				new MouseModeCursorInfo(Cursors.Arrow, false), 
				new MouseModeCursorInfo(Cursors.Cross, false), 
				new MouseModeCursorInfo(Cursors.SizeAll, false), 
				new MouseModeCursorInfo(Cursors.Cross, false)
			};
	}
}
