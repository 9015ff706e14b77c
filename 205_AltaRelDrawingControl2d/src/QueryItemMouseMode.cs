/*
 * Two query mouse modes share the single-item click handling inherited from QueryMouseMode. The
 * box variant turns on AllowBox and handles a completed mouse box: it finds items in that box on
 * the mode's layers, optionally applies them to layer selections, and then raises the polygon-find
 * event with the items found.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// A mouse mode for clicking on a single item
	/// </summary>
	public class QueryItemMouseMode : QueryMouseMode
	{
		public QueryItemMouseMode(string[] layers, MousePickFlags pickFlags, MouseModeCursorInfo[] cursorInfo)
			: base(layers, pickFlags, cursorInfo)
		{

		}
	}

	/// <summary>
	/// A mouse mode for clicking on a single item or any items in a mouse box
	/// </summary>
	public class QueryItemMouseModeAllowBox : QueryMouseMode
	{
		public QueryItemMouseModeAllowBox(string[] layers, MousePickFlags pickFlags, MouseModeCursorInfo[] cursorInfo)
			: base(layers, pickFlags, cursorInfo)
		{
			// With AllowBox set, the inherited click handler starts a box capture on a left press
			// over empty space, or over an item while Shift is held.
			AllowBox = true;
		}

		/// <summary>
		/// Overridden.
		/// </summary>
		/// <param name="keys"></param>
		protected override void  ProcessMouseArea(Keys keys)
		{
			MouseBox box = MouseBox;
			if (box != null && ActiveInDrawing != null)
			{
				Rectangle rect = box.Box;
				// A box no larger than 2 pixels in both directions counts as a click, so nothing
				// is searched or fired.
				if (rect.Height > 2 || rect.Width > 2)
				{
					List<ItemInLayerSubSet> items = new List<ItemInLayerSubSet>();
					ActiveInDrawing.FindItemsInBox(rect, Layers, items);
					// Both bits of the mask must be set in the pick flags for the found items to
					// change any layer selection.
					if ((PickFlags & MousePickFlags.AutoSelOnMouseBoxMask) == MousePickFlags.AutoSelOnMouseBoxMask)
					{
						AutoSelectionEventArgs args = null;
						// Holding Control adds the found items to each layer's existing selection;
						// otherwise each layer's selection is replaced by them.
						if ((keys & Keys.Control) == Keys.Control)
						{
							bool changed = true;
							foreach(ItemInLayerSubSet layerItems in items)
							{
								if (layerItems.Layer.AddToSelection(layerItems.Items))
									changed = true;
							}
							if (changed)
								args = new AutoSelectionEventArgs(SelectionChange.Added, items);
						}
						else
						{
							bool changed = true;
							foreach (ItemInLayerSubSet layerItems in items)
							{
								if (layerItems.Layer.SetSelection(layerItems.Items))
									changed = true;
							}
							if (changed)
								args = new AutoSelectionEventArgs(SelectionChange.Set, items);
						}
						if (args != null)
							FireSelectionChangeEvent(args);
					}
					// The event uses the box's top-left corner and the modifier keys held now, not
					// the keys passed in, and is raised even when the item list is empty.
					FireEvent(box.Box.Location, System.Windows.Forms.Control.ModifierKeys, items);
				}
			}
		}
	}
}
