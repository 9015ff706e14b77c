using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRel.DrawingControl2d
{
    /// <summary>A point within the model that may have other items to snap to</summary>
    /// <remarks>A point in the model is a combination of the item where it come from
    /// and it's sub-point no if it's not the basic point in the item
    /// eg the middle point in a 3 point polyline would have a sub-point no of 1</remarks>
    public class ModelItemPoint
    {
        /// <summary>
        /// Compared by reference in Equals, so two points match only when they come from the same
        /// item object.
        /// </summary>
        private readonly object m_item;      //!< id of the model item this point comes from
        /// <summary>
        /// Equals uses this together with m_item, so points of one multipoint item differ only by
        /// this index.
        /// </summary>
        private readonly int m_subPointNo;   //!< 0 for one-point item's, 0 based index for multipoint items
        /// <summary>
        /// Equals ignores this, so a point keeps matching its item point after it has moved.
        /// </summary>
        private readonly PointF m_point;     //!< point where this model item point is

        /// <summary>Create an empty point</summary>
        public ModelItemPoint()
        {
            m_item = null;
            m_subPointNo = 0;
        }
        
        /// <summary>Copy constructor</summary>
        public ModelItemPoint(ModelItemPoint pt)
        {
            m_item = pt.m_item;
            m_subPointNo = pt.m_subPointNo;
            m_point = pt.m_point;
        }
        
        /// <summary>Create a ModelItemPoint from an id and point no and point</summary>
        public ModelItemPoint(object id, int pointNo, PointF pt)
        {
            m_item = id;
            m_subPointNo = pointNo;
            m_point = pt;
        }

        /// <summary>Create a ModelItemPoint from the item of an ItemFoundAtPoint, a point no and a point</summary>
        public ModelItemPoint(ItemFoundAtPoint foundItem, int pointNo, PointF pt)
        {
            m_item = foundItem.Item;
            m_subPointNo = pointNo;
            m_point = pt;
        }

        /// <summary>Made-from model item</summary>
        public object Item
        {
            get { return m_item; }
        }

        /// <summary>Which point (0 based) in the made-from item this point is</summary>
        public int SubPointNo
        {
            get { return m_subPointNo; }
        }

        /// <summary>Absolute postion that this point is at</summary>
        public PointF Point
        {
            get { return m_point; }
        }

        /// <summary>Test if this point is the same as another point</summary>
        public bool Equals(ModelItemPoint p)
        {
            // Item and SubPointNo decide equality. Two points at the same position but on
            // different items are not equal.
            if (p == null)
            {
                return false;
            }
            return Item == p.Item && SubPointNo == p.SubPointNo;
        }
    }

    /// <summary>A model item which can be indirectly dragged, and any other state infomation</summary>
    /// <remarks>
    /// Indirect dragging is done by declaring a point as an indirect drag point 
    /// in DragItemMouseMode::GetIndirectDragPoints for one-point items. When clicked 
    /// on, these points highlight as a snap point while the cursor hovers over them and 
    /// when the indirect point is committed (left-clicked)
    /// Once an indirect point has been commited, when an indirect selectable item is clicked, an additional drag
    /// point appears, and the drag tool will drag both of these points, and effect the other items
    /// that these items are connected to
    /// </remarks>
    internal class IndirectDragObject
    {
        private object m_originalDrawItem;
        private ModelItemPoint[] m_modelItemPoints;
        private IndirectDragState m_state;

        /// <summary>Initialise an indirect drag object, getting it's indirect drag points from the mode</summary>
        internal IndirectDragObject(object itemId, DragItemMouseMode mode)
        {
            m_originalDrawItem = itemId;
            // May be null when the mode gives no indirect points for this item. Points then stays
            // null.
            m_modelItemPoints = mode.GetIndirectDragPoints(itemId);
            m_state = IndirectDragState.Browsing;
        }

        /// <summary>Update the dragged points, sets the state to committed if potential drag points still exist</summary>
        internal bool PostDrag(DragItemMouseMode mode)
        {
            // The drag has moved the points, so they are fetched again rather than kept. A null
            // result means the item no longer offers indirect points, and the caller then drops
            // the indirect item.
            m_modelItemPoints = mode.GetIndirectDragPoints(m_originalDrawItem);
            if (m_modelItemPoints == null)
            {
                return false;
            }
            // After a drag that succeeds, the item goes back to Committed so the next indirect
            // point can be dragged without clicking it again.
            m_state = IndirectDragState.Committed;
            return true;
        }

        internal IndirectDragState State 
        {
            get { return m_state; }
            set { m_state = value; }
        }

        internal object ItemId
        {
            get { return m_originalDrawItem; }
        }

        internal ModelItemPoint[] Points
        {
            get { return m_modelItemPoints; }
        }
    };
    
    /// <summary>State data/methods of a drag item mouse mode</summary>
    /// <remarks>
    /// State is kept in the mouse mode, because the feedback needs access 
    /// to underlying member functions, and feedback state changes may need to be
    /// similar to state changes in the mouse mode
    /// </remarks>
    public class DragItemState
    {
	    private Drawing m_drawing;                  //!< Drawing that's being draged on
	    private ModelItemPoint m_originalPoint;     //!< Starting point
	    private GuidedPoint m_trackingPoint;        //!< Currently tracked final point
        private List<Guide> m_guides;               //!< Active guides
        private IndirectDragObject m_indirectItem;  //!< Drag indirect item data

        /// <summary>Create a drag item state ready for a drag item mouse mode</summary>
        public DragItemState(Drawing drawing)
        {
            m_originalPoint = null;
            m_trackingPoint = null;
            m_guides = new List<Guide>(4);
            m_indirectItem = null;
            m_drawing = drawing;
        }

        /// <summary>Point being dragged away from</summary>
        public ModelItemPoint OriginalPoint 
        {
            get { return m_originalPoint; }
            internal set { m_originalPoint = value; }
        }

        /// <summary>Point being dragged to</summary>
        public GuidedPoint TrackingPoint 
        {
            get { return m_trackingPoint; }
        }

        /// <summary>Active guides being used in a drag action</summary>
        internal List<Guide> Guides
        {
            get { return m_guides; }
        }

        /// <summary>Is the drag item mode ready for a drag action</summary>
        public bool ReadyToDrag
        {
            get { return m_originalPoint != null && m_guides.Count > 0; }
        }

        /// <summary>
        /// Returns true only when the tracked point really changes, so callers raise events and
        /// redraw only on a change. Null to null and equal points count as no change.
        /// </summary>
        internal bool SetTrackingPoint( GuidedPoint point )
        {
            bool changed = false;
            if (point == null)
            {
                changed = m_trackingPoint != null;
            }
            else
            {
                changed = m_trackingPoint == null || !m_trackingPoint.Equals(point);
            }

            if (changed)
            {
                m_trackingPoint = point;
                changed = true;
            }
            return changed;
        }

        internal bool OnMouseMoveForDrag(MouseEventArgs e)
        {
            // Needs OriginalPoint to be set. It is only called once a drag has started.
            GuidedPointFinder finder = new GuidedPointFinder(m_drawing, e.Location, m_originalPoint.Point);
            // Every active guide is offered the cursor in list order and may set the finder's
            // result. If no guide finds a point, Result is left null and the tracking point is
            // cleared.
            foreach( Guide guide in Guides )
            {
                guide.FindPoint(finder);
            }
            return SetTrackingPoint(finder.Result);
        }

        /// <summary>
        /// Leaves the indirect item alone, unlike ClearDrag.
        /// </summary>
        internal void Clear()
        {
            m_originalPoint = null;
            m_trackingPoint = null;
            m_guides.Clear();
        }

        /// <summary>
        /// Ends a drag but keeps a committed indirect item so further indirect drags stay possible.
        /// </summary>
        internal void ClearDrag(DragItemMouseMode mode)
        {
            m_originalPoint = null;
            m_trackingPoint = null;
            m_guides.Clear();
            // Only an indirect item that was being dragged needs its points fetched again. A
            // browsing or committed item keeps the points it has.
            if (m_indirectItem != null && m_indirectItem.State == IndirectDragState.Dragging )
            {
                if (!m_indirectItem.PostDrag(mode))
                {
                    m_indirectItem = null;
                }
            }
        }

        /// <summary>
        /// Follows the cursor only while nothing is committed or dragging. A committed or dragging
        /// item stays put whatever is under the cursor. Returns true when a redraw is needed.
        /// </summary>
        internal bool SetIndirectItemOnCursorMove(object id, DragItemMouseMode mode)
        {
            bool changed = false;
            if (m_indirectItem == null)
            {
                if (id != null)
                {
                    m_indirectItem = new IndirectDragObject(id, mode);
                    changed = true;
                }
            }
            else if (m_indirectItem.State == IndirectDragState.Browsing)
            {
                if (id == null)
                {
                    m_indirectItem = null;
                    changed = true;
                }
                else if (id != m_indirectItem.ItemId)
                {
                    m_indirectItem = new IndirectDragObject(id, mode);
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// A click on the same item switches it between Committed and Browsing. A click on another
        /// item replaces it with a new item that is already committed. A null id clears it.
        /// </summary>
        internal bool ToggleIndirectItem(object id, DragItemMouseMode mode)
        {
            if (id == null)
            {
                return ClearIndirectItem();
            }
            else if (m_indirectItem != null && m_indirectItem.ItemId == id)
            {
                if (m_indirectItem.State != IndirectDragState.Committed)
                {
                    m_indirectItem.State = IndirectDragState.Committed;
                }
                else
                {
                    m_indirectItem.State = IndirectDragState.Browsing;
                }
            }
            else
            {
                m_indirectItem = new IndirectDragObject(id, mode);
                m_indirectItem.State = IndirectDragState.Committed;
            }
            // Any non-null id changes the state, so the caller always redraws.
            return true;
        }

        internal bool ClearIndirectItem()
        {
            bool changed = m_indirectItem != null;
            if (changed)
            {
                m_indirectItem = null;
            }
            return changed;
        }

        internal IndirectDragObject IndirectBaseItem
        {
            get { return m_indirectItem; }
        }

        /// <summary>
        /// Null unless the indirect item is committed. Browsing and dragging items are left out.
        /// </summary>
        internal IndirectDragObject CommittedIndirectBaseItem
        {
            get
            {
                if (m_indirectItem != null && m_indirectItem.State == IndirectDragState.Committed)
                {
                    return m_indirectItem;
                }
                return null;
            }
        }

        /// <summary>
        /// The found item must be one of the very ModelItemPoint instances held in Points.
        /// DrawIndirectPoints adds each of them as the item of its dot, so hit tests on those dots
        /// give the same objects back. Equal copies are not accepted.
        /// </summary>
        internal bool CanDragIndirectItem(ItemFoundAtPoint item)
        {
            bool canDrag = false;
            var pt = item.Item as ModelItemPoint; 
            if (pt != null && m_indirectItem != null && 
                m_indirectItem.State == IndirectDragState.Committed &&
                m_indirectItem.ItemId == pt.Item)
            {
                var pts = m_indirectItem.Points;
                for (int i=0;i<pts.Length;++i)
                {
                    if (ReferenceEquals(pt,pts[i]))
                    {
                        canDrag = true;
                        break;
                    }
                }
            }
            return canDrag;
        }

        /// <summary>
        /// Setting Dragging here makes ClearDrag fetch the points again once the drag ends.
        /// </summary>
        internal bool InitialiseDragIndirectPoint(ItemFoundAtPoint item)
        {
            bool canDrag = CanDragIndirectItem(item);
            if (canDrag)
            {
                m_indirectItem.State = IndirectDragState.Dragging;
                m_originalPoint = (ModelItemPoint)item.Item;
            }
            return canDrag;
        }

        /// <summary>
        /// Undoes InitialiseDragIndirectPoint when no drag can start, for example when no guides
        /// were added. The item returns to Committed.
        /// </summary>
        internal void CancelDragIndirectPoint()
        {
            m_originalPoint = null;
            if (m_indirectItem != null && m_indirectItem.State == IndirectDragState.Dragging)
            {
                m_indirectItem.State = IndirectDragState.Committed;
            }
        }
    };
    
    /// <summary>Model item drag event args</summary>
    public class DragItemEventArgs
    {
	    private readonly DragItemMouseMode m_data;
	    /// <summary>
	    /// Only the BeginDrag event is built with true. Guides added from the other events are
	    /// ignored.
	    /// </summary>
	    private bool m_allowAddGuide;
        /// <summary>Create a drag event wrapper around mouse mode state and options</summary>
	    public DragItemEventArgs( DragItemMouseMode data, bool allowAddGuide )
	    {
		    m_data = data;
		    m_allowAddGuide = allowAddGuide;
	    }
	    /// <summary>Point being dragged away from</summary>
	    public ModelItemPoint OriginalPoint
	    {
            get { return m_data.State.OriginalPoint; }
	    }
	    /// <summary>Point being dragged to</summary>
	    public GuidedPoint TrackingPoint
	    {
            get { return m_data.State.TrackingPoint; }
	    }
	    /// <summary>Add a guide if this event allows adding guides</summary>
	    public void AddGuide(Guide guide)
	    {
		    if (m_allowAddGuide)
		    {
			    m_data.State.Guides.Add(guide);
		    }
	    }
    };

    /// <summary>A mouse mode which can drag drawing items, see docs</summary>
    public class DragItemMouseMode : MouseMode
    {
	    /// <summary>Triggered while the mouse is dragging an item (when the tracking point changes)</summary>
        public event DragItemEventHandler eventTrackingItemChanged;
	    /// <summary>Triggered when a new item has been dragged (after the left mouse button is pressed over an item)</summary>
        public event DragItemEventHandler eventBeginDrag;
	    /// <summary>Triggered when a drag completes on a tracking point</summary>
        public event DragItemEventHandler eventComplete;
	    /// <summary>Triggered when a drag completes without a tracking point or is aborted</summary>
        public event DragItemEventHandler eventCancelled;

        /// <summary>
        /// Order matches the cursor indices returned by OnMouseMoveOverItem: 0 inactive, 1 over a
        /// draggable item, 2 dragging, 3 over an indirect item.
        /// </summary>
        private static MouseModeCursorInfo[] s_defaultCursors = new MouseModeCursorInfo[] 
	    {
            new MouseModeCursorInfo(Cursors.Arrow,false),
            new MouseModeCursorInfo(Cursors.Cross,false),
            new MouseModeCursorInfo(Cursors.SizeAll,false),
            new MouseModeCursorInfo(Cursors.Arrow,false)
	    };

        private DragItemState m_state;
        private bool m_hasIndirectCursor;
        
        /// <summary>Create a mouse mode with initialised items, layers and cursors</summary>
       	/// <param name="layerNames">A list of layer names used by the mouse mode</param>
        /// <param name="cursorInfo">
        /// Up to 4 user cursors for states in the mouse mode (inactive, over a draggable item, dragging,
        /// over an indirect item). If fewer than 3 cursors are provided then default cursors are used
        /// in their place; null for one of the mouse cursors will also cause that cursor to be swapped
        /// for a default cursor</param>
        public DragItemMouseMode( string[] layerNames, MouseModeCursorInfo[] cursorInfo ) :
            base(MouseModeType.DragItem, layerNames, cursorInfo)
	    {
		    bool defaultCursor = false;
		    if (cursorInfo == null)
		    {
			    cursorInfo = s_defaultCursors;
			    defaultCursor = true;
		    }
            else if (cursorInfo.Length < 3)
            {
                var old = cursorInfo;
                cursorInfo = new MouseModeCursorInfo[3];
                for (int i=0; i < old.Length; ++i)
                {
                    // Copy existsing cursors
                    cursorInfo[i] = old[i];
                }
                for (int i = old.Length; i < 3; ++i)
                {
                    // Use default cursors for other cursors
                    cursorInfo[i] = s_defaultCursors[i];    
                }
                defaultCursor = true;
            }
		    else
		    {
			    // Only the first 4 entries have defaults to fall back on. Any entries after them
			    // are not checked.
			    for (int i=Math.Min(cursorInfo.Length,4)-1; i >= 0; --i)
			    {
                    // Replace null cursors with default cursors
				    if (cursorInfo[i].m_cursor == null)
				    {
					    cursorInfo[i]=s_defaultCursors[i];
					    defaultCursor = true;
				    }
			    }
		    }
		    // The base constructor got the caller's original array, so the cursors are set again
		    // once defaults have been filled in.
		    if (defaultCursor)
		    {
                ResetCursors(cursorInfo);
		    }
		    // Without a fourth cursor, indirect items show cursor 1 instead of cursor 3.
		    m_hasIndirectCursor = cursorInfo.Length > 3;
		    m_state = null;
	    }

        /// <summary>Only cares about items under the cursor while moving</summary>
        public override MousePickFlags PickFlags
        {
            get{ return MousePickFlags.MoveOver; }
        }

        /// <summary>Get drag state data for this mouse mode</summary>
	    public DragItemState State
	    {
		    protected set { m_state = value; }
            get { return m_state; }
	    }

	    /// <summary>Add a guide to the guides in the drag state data</summary>
	    protected void AddGuide(Guide guide)
	    {
		    m_state.Guides.Add(guide);
	    }

	    /// <summary>Clear the guides in the drag state data</summary>
	    protected void ClearGuides()
	    {
		    m_state.Guides.Clear();
	    }

	    /// <summary>Check if a temporary item under the cursor is a draggable indirect point</summary>
	    public bool OnMouseMoveOverTempItem( ItemFoundAtPoint itemFound )
	    {
		    return m_state.CanDragIndirectItem(itemFound);
	    }

        /// <summary>Detect draggable items, choose the cursor and update the browsed indirect item</summary>
	    internal override int OnMouseMoveOverItem(MouseEventArgs e, ItemFoundAtPoint itemFound)
	    {
            // Stays null unless the item is indirect. Hovering over a direct item or over nothing
            // therefore clears a browsing indirect item.
            object dragItem = null;
		    int cursor = 0;
		    if (itemFound.FoundItem)
		    {
			    switch (CanDragItem(itemFound.Item))
			    {
			    case Draggable.Indirect:
				    dragItem = itemFound.Item;
				    cursor = m_hasIndirectCursor ? 3 : 1;
				    break;
			    case Draggable.Yes:
				    cursor = 1;
				    break;
			    }
		    }
		    if (State.SetIndirectItemOnCursorMove( dragItem, this))
		    {
			    RedrawFeedback();
		    }
		    return cursor;
	    }

	    /// <summary>Drag the item, triggering TrackingItemChanged when the tracking point changes</summary>
	    public void OnMouseMoveForDrag(MouseEventArgs e)
	    {
		    if (m_state == null)
		    {
			    return;
		    }
		    if (m_state.OnMouseMoveForDrag( e ))
		    {
			    OnTrackingItemChanged();
			    RedrawFeedback();
		    }
	    }
	  
	    /// <summary>When beginning a drag, set up the drag data (original drag item)</summary>
	    public bool SetStartItem( ItemFoundAtPoint foundItem, Drawing drawing )
	    {
		    if (!foundItem.FoundItem)
		    {
			    if (State.ClearIndirectItem())
			    {
				    RedrawFeedback();
			    }
			    return false;
		    }

		    bool drag = false;
		    switch (CanDragItem(foundItem.Item))
		    {
		    case Draggable.Yes:
			    // OnBeginDrag handlers add the guides. ReadyToDrag needs the original point and at
			    // least one guide, so a drag only starts if some handler added a guide.
			    m_state.OriginalPoint = GetDirectDragPoint(foundItem);
			    OnBeginDrag();
			    drag = m_state.ReadyToDrag;
			    if (drag)
			    {
				    // A direct drag drops any indirect item, whatever its state.
				    m_state.ClearIndirectItem();
				    RedrawFeedback();
			    }
                else
                {
                    // Keeps OriginalPoint null so the feedback shows nothing for a drag that never
                    // started.
                    State.OriginalPoint = null;
                }
			    break;
		    // An indirect item is never dragged directly. A click only toggles its committed
		    // state, so false is returned.
		    case Draggable.Indirect:
			    if (m_state.ToggleIndirectItem( foundItem.Item, this))
			    {
				    RedrawFeedback();
			    }
			    break;
		    }
		    return drag;
	    }

	    internal bool SetStartTempItem( ItemFoundAtPoint foundItem, Drawing drawing )
	    {
		    if (!foundItem.FoundItem)
		    {
			    return false;
		    }

		    bool drag = false;
		    // Only points of a committed indirect item qualify. Success puts the item into
		    // Dragging before the BeginDrag handlers run.
		    if (m_state.InitialiseDragIndirectPoint(foundItem))
		    {
			    OnBeginDrag();
			    drag = m_state.ReadyToDrag;
			    if (drag)
			    {
				    RedrawFeedback();
			    }
			    else
			    {
				    m_state.CancelDragIndirectPoint();
			    }
		    }
		    return drag;
	    }
	    
	    /// <summary>Call OnComplete/OnCanceled/eventComplete/eventCanceled and close the drag</summary>
	    public void Complete( bool isGood, Drawing drawing )
	    {
		    // A good finish with no tracking point still counts as cancelled, because there is no
		    // target.
		    if (isGood && State.TrackingPoint != null)
		    {
			    OnComplete();
		    }
		    else
		    {
			    OnCancelled();
		    }
		    ClearDragData();
	    }

	    /// <summary>Clear the drag data with the feedback (calls State.ClearDrag)</summary>
	    protected virtual void ClearDragData()
	    {
		    DragItemFeedback feedback = FeedbackDrawItem;
		    if (feedback != null)
		    {
			    feedback.ClearData();
		    }
		    // Runs after the events, so handlers can still read OriginalPoint and TrackingPoint.
		    m_state.ClearDrag(this);
            RedrawFeedback();
	    }

	    /// <summary>Ask the application if a model item is potentialy draggable. Must be overridden</summary>
	    protected virtual Draggable CanDragItem( object id )
	    {
		    return Draggable.No;
	    }
	    
	    /// <summary>Which part of ItemFoundAtPoint is/makes the drag point ie ((ModelItemPoint)itemAtPoint.Item).Point</summary>
	    protected virtual ModelItemPoint GetDirectDragPoint( ItemFoundAtPoint itemAtPoint )
	    {
		    // Items that are not a ModelItemPoint give null. ReadyToDrag then fails and no drag
		    // starts.
		    if (itemAtPoint.Item is ModelItemPoint)
		    {
                return (ModelItemPoint)itemAtPoint.Item;
		    }
		    return null;
	    }

	    /// <summary>Provide indirect drag points for a given (direct) item</summary>
        protected internal virtual ModelItemPoint[] GetIndirectDragPoints( object itemId )
	    {
            return null;
	    }

	    /// <summary>Trigger a TrackingItemChanged event</summary>
	    protected virtual void OnTrackingItemChanged()
	    {
		    if (eventTrackingItemChanged != null)
		    {
			    DragItemEventArgs args = new DragItemEventArgs(this, false);
			    eventTrackingItemChanged(args);
		    }
		    // Redraws even with no subscribers. OnMouseMoveForDrag redraws a second time after
		    // this.
		    RedrawFeedback();
	    }

	    /// <summary>Trigger a BeginDrag event (AddGuide is allowed)</summary>
	    protected virtual void OnBeginDrag()
	    {
		    if (eventBeginDrag != null)
		    {
			    DragItemEventArgs args = new DragItemEventArgs(this, true);
			    eventBeginDrag(args);
		    }
	    }

	    /// <summary>Trigger a Complete event</summary>
	    protected virtual void OnComplete()
	    {
		    if (eventComplete != null)
		    {
			    DragItemEventArgs args = new DragItemEventArgs(this, false);
			    eventComplete(args);
		    }
	    }

	    /// <summary>Trigger a Cancelled event</summary>
	    protected virtual void OnCancelled()
	    {
		    if (eventCancelled != null)
		    {
			    DragItemEventArgs args = new DragItemEventArgs(this, false);
			    eventCancelled(args);
		    }
	    }

	    /// <summary>Create the drag state, connect it to the feedback and activate the feedback</summary>
	    protected internal override void Activate(Drawing d)
	    {
		    // The state must exist before the feedback is linked and activated, because drawing
		    // reads State.
		    m_state = new DragItemState(d);
		    DragItemFeedback feedback = FeedbackDrawItem; 
		    if (feedback != null)
		    {
			    feedback.State = State;
		    }
		    base.Activate(d);
		    ActivateFeedback();
	    }

	    /// <summary>Clear the drag data, then disconnect the state from the feedback</summary>
	    protected internal override void Deactivate(Drawing d)
	    {
		    // ClearDragData runs while the state still exists. State is set to null only after the
		    // feedback has been unlinked from it.
		    base.Deactivate(d);
		    ClearDragData();
		    DragItemFeedback feedback = FeedbackDrawItem; 
		    if (feedback != null)
		    {
			    feedback.State = null;
		    }
            State = null;
	    }

	    /// <summary>Return the Feedback if it's a DragItemFeedback</summary>
	    protected internal DragItemFeedback FeedbackDrawItem
	    {
		    get { return Feedback as DragItemFeedback; }
	    }

	    /// <summary>Replace the feedback object connected to the mouse mode</summary>
	    protected void SetFeedback(DragItemFeedback feedback)
	    {
		    // A null feedback is ignored, so the current feedback is kept.
		    if (feedback != null)
		    {
			    Feedback = feedback;
		    }
	    }
    };
    
    /// <summary>Base Class for a drag item feedback object</summary>
    /// <remarks>
    /// This is explicitly tied in with to mouse mode, and it's state which is
    /// passed to it.
    /// </remarks>
    public class DragItemFeedback : MouseModeFeedback
    {
	    private DragItemState m_state;	                //!< Pointer to user state data
	    private DragItemFeedbackDrawer m_drawOverride;	//!< Draws the overall state
	    private DragItemFeedbackDrawer m_additionalDraw;//!< Draws additional state after the overall state

	    protected PointItemFeedbackStyle m_trackPointStyle;		          //!< Tracking point feedback style
	    protected PointItemFeedbackStyle m_originalPointStyle;		      //!< Original point feedback style
	    protected PointItemFeedbackStyle m_browsingIndirectPointStyle;	  //!< Browsing indirect point feedback style
	    protected PointItemFeedbackStyle m_comittedIndirectPointStyle;	  //!< Committed indirect point feedback style

        /// <summary>Create a default feedback with defined styles</summary>
        public DragItemFeedback()
        {
            m_state = null;
            m_state = null;
            m_trackPointStyle = new PointItemFeedbackStyle(DotStyle.LargeCircle,-10,true);            
            m_originalPointStyle = new PointItemFeedbackStyle(DotStyle.MediumCircle,-11,true);
            m_browsingIndirectPointStyle = new PointItemFeedbackStyle(DotStyle.MediumRect,-11,true);
            m_comittedIndirectPointStyle = new PointItemFeedbackStyle(DotStyle.LargeRect,-11,true);

            // Both drawers always hold a delegate. Setting either one to null puts back the
            // default.
            m_drawOverride = new DragItemFeedbackDrawer(BasicDraw);
            m_additionalDraw =new DragItemFeedbackDrawer(BasicAdditionalDraw);
        }

        /// <summary>State from drag mouse mode</summary>
	    public DragItemState State
	    {
            get { return m_state; }
            internal set { m_state = value; }
	    }

        /// <summary>Style of tracking point drawing</summary>
	    public PointItemFeedbackStyle TrackPointStyle
	    {
		    get { return m_trackPointStyle; }
	    }

        /// <summary>Style of original point drawing</summary>
	    public PointItemFeedbackStyle OrginalPointStyle
	    {
		    get { return m_originalPointStyle; }
	    }

        /// <summary>Style of indirect point drawing while hovering</summary>
	    public PointItemFeedbackStyle BrowsingIndirectPointStyle
	    {
		    get { return m_browsingIndirectPointStyle; }
	    }
        
        /// <summary>Style of indirect point drawing (clicked on) </summary>
	    public PointItemFeedbackStyle ComittedIndirectPointStyle
	    {
		    get { return m_comittedIndirectPointStyle; }
	    }

	    /// <summary>Called when the drag action ends</summary>
        public virtual void ClearData()
	    {
	    }

        /// <summary>Function which draws the overall state in this mode</summary>
        public DragItemFeedbackDrawer DrawOverride
        {
            get
            {
                return m_drawOverride;
            }
            set
            {
                if (value == null)
                {
                    m_drawOverride = new DragItemFeedbackDrawer(BasicDraw);
                    return;
                }
                m_drawOverride = value;
            }
        }

        /// <summary>Function which draws additional state after the overall state is drawn</summary>
        public DragItemFeedbackDrawer AdditionalDraw
        {
            get
            {
                return m_additionalDraw;
            }
            set
            {
                if (value == null)
                {
                    m_additionalDraw = new DragItemFeedbackDrawer(BasicAdditionalDraw);
                    return;
                }
                m_additionalDraw = value;
            }
        }

        /// <summary>True while the drag system is active</summary>
	    protected internal override bool HasFeedbackToDraw
	    {
            get { return IsActive && State!=null; }
	    }

        /// <summary>Draw the current status of the drag action</summary>
	    protected internal override void Draw(Layer layer)
	    {
		    if (State == null)
		    {
			    return;
		    }
		    // Calls the override instead of BasicDraw directly. A replacement drawer takes over
		    // all drawing, including AdditionalDraw.
		    m_drawOverride(layer);
	    }

        /// <summary>The function which draws in 'draw mode unless overridden'</summary>
        protected void BasicDraw(Layer layer)
        {
            if (State == null)
            {
                return;
            }

            // Drawn in this order, with AdditionalDraw last, so custom drawing comes after the
            // standard feedback.
            DrawGuides(layer);
            DrawOriginalPoint(layer);
            DrawTrackingPoint(layer);
            DrawIndirectPoints(layer);
            AdditionalDraw(layer);        
        }
        
        /// <summary>Draw the guides (vertical/horizontal and round dots, tracking guide in a different colour)</summary>
        protected void DrawGuides( Layer layer )
	    {
		    List<Guide> guides = State.Guides;
		    GuidedPoint tracking = State.TrackingPoint;
            foreach (Guide g in guides)
            {
                // The tracking guide is found by reference to the guide that produced the tracking
                // point.
                bool isTrackingGuide = tracking != null && tracking.Guide == g;
                g.Draw(layer, isTrackingGuide);
            }
 	    }

        /// <summary>Draw the tracking point</summary>
	    protected void DrawTrackingPoint(Layer layer)
	    {
		    if (m_trackPointStyle.Enabled && State.TrackingPoint != null)
		    {
			    layer.AddDot(null, m_trackPointStyle.BrushId, m_trackPointStyle.Style, State.TrackingPoint.Point);
		    }
	    }

        /// <summary>Draw the original point</summary>
	    protected void DrawOriginalPoint(Layer layer)
	    {
		    if (m_originalPointStyle.Enabled && State.OriginalPoint != null)
		    {
			    layer.AddDot(null, m_originalPointStyle.BrushId, m_originalPointStyle.Style, State.OriginalPoint.Point);
		    }
	    }

        /// <summary>Draw indirect points (browsing and committed)</summary>
	    protected void DrawIndirectPoints(Layer layer)
	    {
            IndirectDragObject iDrag = State.IndirectBaseItem;
            if (iDrag != null)
		    {
                PointItemFeedbackStyle style = m_comittedIndirectPointStyle;
                // Committed and Dragging items both use the committed style. Only a browsing item
                // uses the browsing style.
                if (iDrag.State == IndirectDragState.Browsing)
                {
                    style = m_browsingIndirectPointStyle;
                }
                if (style.Enabled)
                {
                    var ptrs = iDrag.Points;
                    if (ptrs != null)
                    {
                        foreach (ModelItemPoint ptr in ptrs)
                        {
                            // Passing the point itself as the dot's item lets CanDragIndirectItem
                            // recognise it by reference when the dot is hit.
                            layer.AddDot(ptr, style.BrushId, style.Style, ptr.Point);
                        }
                    }
                }
		    }
	    }

        /// <summary>Default additional drawing, draws nothing</summary>
        protected void BasicAdditionalDraw(Layer layer)
        {
        }
    }
}
