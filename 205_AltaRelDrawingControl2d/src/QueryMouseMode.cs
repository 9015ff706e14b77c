using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// A base class for mouse modes that allow clicking on items
	/// </summary>
	public class QueryMouseMode : MouseMode
	{
		private bool m_allowBox;
		private MousePickFlags m_pickFlags;

		/// <summary>
		/// Box selection starts disabled; derived modes that want it set AllowBox after
		/// construction.
		/// </summary>
		protected QueryMouseMode(string[] layerNames, MousePickFlags pickFlags, MouseModeCursorInfo[] CursorInfo)
			: base(MouseModeType.Select, layerNames, CursorInfo)
		{
			m_allowBox = false;
			m_pickFlags = pickFlags;
		}
		
		/// <summary>
		/// Gets the mouse box mode setting.
		/// </summary>
		public bool AllowBox
		{
			get {return m_allowBox;}
			protected set {m_allowBox = value;}
		}
		
		/// <summary>
		/// Gets the pick flags for this mouse mode
		/// </summary>
		public override MousePickFlags PickFlags
		{
			get {return m_pickFlags;}
		}

		//-------------------------
		
		/// <summary>
		/// Overridden.
		/// </summary>
		internal override int OnMouseMoveOverItem(System.Windows.Forms.MouseEventArgs e, ItemFoundAtPoint itemFound)
		{
			// Move-over reports the item under the cursor, or null when none is found, to
			// eventMoveOver subscribers.
			FireEvent(e.Location, MousePickFlags.MoveOver, System.Windows.Forms.Keys.None, itemFound);
			// Zero means the base behaviour was taken; derived modes return other codes to skip
			// custom actions.
			return 0;
		}
		
		//----------------------------

		//! Event for the click event.
		public event MouseOnItemEventHandler eventLClick;
		
		//! Event for the double click event.
		public event MouseOnItemEventHandler eventLDClick;
		
		//! Event for the right-click event.
		public event MouseOnItemEventHandler eventRClick;
		
		//! Event for the double-right-click event.
		public event MouseOnItemEventHandler eventRDClick;
		
		//! Event for the polygon find event.
		public event MouseOnItemEventHandler eventPolyFind;
		
		//! Event for the automatic selection event.
		public event MouseAutoSelectEventHandler eventAutoSelect;
		
		//! Event for the move over event.
		public event MouseOnItemEventHandler eventMoveOver;
		
		/// <summary>
		/// Call this method to fire an event to anyone who is subscribed
		/// </summary>
		/// <param name="point"></param>
		/// <param name="flags"></param>
		/// <param name="keys"></param>
		/// <param name="itemFound"></param>
		public void FireEvent(Point point, MousePickFlags flags, System.Windows.Forms.Keys keys, ItemFoundAtPoint itemFound)
		{
			// Flag values with no case here, such as the auto-select bits, raise no event.
			switch (flags)
			{
				case MousePickFlags.LClick:    if (eventLClick != null)    {MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, itemFound); eventLClick.Invoke(args);}
											break;

				case MousePickFlags.LDClick:   if (eventLDClick != null)    {MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, itemFound); eventLDClick.Invoke(args);}
											break;

				case MousePickFlags.RClick:    if (eventRClick != null)    {MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, itemFound); eventRClick.Invoke(args);}
											break;

				case MousePickFlags.RDClick:   if (eventRDClick != null)   {MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, itemFound); eventRDClick.Invoke(args);}
											break;

				case MousePickFlags.MoveOver: if (eventMoveOver != null) {MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, itemFound); eventMoveOver.Invoke(args);}
											break;
			}
		}
		
		/// <summary>
		/// Multi-item overload used after a box search; only left click and left double click are
		/// raised.
		/// </summary>
		public void FireEvent(Point point, MousePickFlags flags, System.Windows.Forms.Keys keys, List<ItemInLayerSubSet> items)
		{
			switch (flags)
			{
				case MousePickFlags.LClick:    
					if (eventLClick != null)    
					{
						MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, items); 
						eventLClick.Invoke(args);
					}
					break;

				case MousePickFlags.LDClick:    
					if (eventLDClick != null)    
					{
						MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, items); 
						eventLDClick.Invoke(args);
					}
					break;
					
			}
		}
		
		/// <summary>
		/// Raises eventPolyFind with every item found inside a mouse box, grouped by layer.
		/// </summary>
		public void FireEvent(Point point, System.Windows.Forms.Keys keys, List<ItemInLayerSubSet> items)
		{
			if (eventPolyFind != null)
			{
				MouseOnItemEventArgs args = new MouseOnItemEventArgs(point, keys, items);
				eventPolyFind.Invoke(args);
			}
		}

		/// <summary>
		/// The control refresh always runs, even with no subscriber, so status and tools match the
		/// new selection.
		/// </summary>
		public void FireSelectionChangeEvent(AutoSelectionEventArgs args)
		{
			if (eventAutoSelect != null)
				eventAutoSelect.Invoke(args);
			
			//Update the Control status and tools
			ActiveInDrawing.Presentation.Control.DisplayDataChanges();
		}
		
		/// <summary>
		/// Overridden.
		/// The default behaviour is to call FireEvent and pass in the item
		/// found at the point, returning whether a double down would result
		/// in a MouseBox starting.
		/// </summary>
		/// <param name="mouseEvent"></param>
		/// <param name="flags"></param>
		/// <param name="controlKeys"></param>
		/// <param name="itemAtPoint"></param>
		public virtual CapturedMouseType OnClickedItem(System.Windows.Forms.MouseEventArgs mouseEvent, MousePickFlags flags, System.Windows.Forms.Keys controlKeys, ItemFoundAtPoint itemAtPoint)
		{
			// Always true here; kept as a flag so the event raise at the end can be bypassed.
			bool doFireEvent = true;
			CapturedMouseType newCapture = CapturedMouseType.Nothing;
			// Only the left button can start a box: on empty space, or with Shift held over an
			// item.
			if (mouseEvent.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (itemAtPoint == null)
				{
					if (AllowBox)
						newCapture = CapturedMouseType.Box;
				}
				else if (AllowBox && (controlKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
				{
					newCapture = CapturedMouseType.Box;
				}
			}

			// Auto selection runs only when the click flag matches its button's AutoSelect flag.
			if ((flags == MousePickFlags.LClick && (PickFlags & MousePickFlags.AutoSelectOnLButton) == MousePickFlags.AutoSelectOnLButton) ||
				(flags == MousePickFlags.RClick && (PickFlags & MousePickFlags.AutoSelectOnRButton) == MousePickFlags.AutoSelectOnRButton))
			{
				AutoSelectionEventArgs args = null;
				if (ActiveInDrawing != null)
				{
					// Selection in every layer outside the mode is cleared first; later steps may
					// replace these args with a more specific change.
					if (ActiveInDrawing.ClearSelectionInAllLayers(Layers))
						args = new AutoSelectionEventArgs(SelectionChange.Cleared);
				}
				// Ctrl toggles only when multi-select is allowed; without that flag Ctrl-click
				// behaves like a plain click.
				if ((PickFlags & MousePickFlags.AutoSelectAllowMulti) == MousePickFlags.AutoSelectAllowMulti && 
					(controlKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
				{
					// No toggle while a Shift box is starting, so the box decides the selection
					// instead.
					if (itemAtPoint != null  && newCapture != CapturedMouseType.Box && itemAtPoint.Layer.ToggleSelection(itemAtPoint.Item))
					{
						args = new AutoSelectionEventArgs(SelectionChange.Toggled, itemAtPoint);
					}
				}
				else
				{
					if (itemAtPoint == null)
					{
						bool changed = false;
						foreach(Layer layer in Layers)
						{
							if (layer.ClearSelection())
								changed = true;
						}
						if (changed)
							args = new AutoSelectionEventArgs(SelectionChange.Cleared);
					}
					else
					{
						bool changed = false;
						foreach(Layer layer in Layers)
						{
							// The clicked item's layer is skipped here because SetSelection below
							// replaces its selection.
							if (layer != itemAtPoint.Layer && layer.ClearSelection())
								changed = true;
						}
						if (changed)
							args = new AutoSelectionEventArgs(SelectionChange.Cleared);

						// A successful set overrides the Cleared args, so one Set event is raised.
						if (itemAtPoint.Layer.SetSelection(itemAtPoint.Item))
							args = new AutoSelectionEventArgs(SelectionChange.Set, itemAtPoint);
					}
				}
            
				if (args != null)
					FireSelectionChangeEvent(args);
			}
			if (doFireEvent)
			{
                // The click event is raised after any auto selection, so handlers see the updated
                // selection.
                FireEvent(mouseEvent.Location, flags, controlKeys, itemAtPoint);
			}
			return newCapture;
		}
	}
}
