/*
 * Makes a ListBox paint itself through double-buffered user painting. OnPaint fills the clipped
 * area with the back color, then raises OnDrawItem for each item whose rectangle meets the clip,
 * marking items as selected or default according to the selection mode. Drawing of the items
 * themselves is left to DrawItem handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Flicker free ListBox class
    /// </summary>
    public class FlickerFreeListBox : ListBox
        {
        /// <summary>
        /// Construct a flicker free listbox.
        /// </summary>
        public FlickerFreeListBox()
            {
            // UserPaint makes the control paint through OnPaint, OptimizedDoubleBuffer draws
            // off-screen before copying to the screen, and ResizeRedraw repaints the whole control
            // on resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            // OwnerDrawFixed gives every item the same height and hands item drawing to DrawItem
            // handlers.
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            }

        /// <summary>
        /// Flickers free paint override
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
            {
            // Only draw what is visible.
            Region r = new Region(e.ClipRectangle);

            // The whole clip area is cleared first, so space below the last item is blank as well.
            e.Graphics.FillRegion(new SolidBrush(this.BackColor), r);

            // Loop through all items.
            if (this.Items.Count > 0)
                {
                for (int i = 0; i < this.Items.Count; i++)
                    {
                    Rectangle ItemRect = this.GetItemRectangle(i);

                    // Check wether the item is in the visible rectangle.
                    if (e.ClipRectangle.IntersectsWith(ItemRect))
                        {
                        // With SelectionMode.None no condition matches, so every item is drawn in
                        // the default state.
                        if ((this.SelectionMode == SelectionMode.One && this.SelectedIndex == i)
                            || (this.SelectionMode == SelectionMode.MultiSimple && this.SelectedIndices.Contains(i))
                            || (this.SelectionMode == SelectionMode.MultiExtended && this.SelectedIndices.Contains(i)))
                            {
                            this.OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, ItemRect, i, DrawItemState.Selected, this.ForeColor, this.BackColor));
                            }
                        else
                            {
                            this.OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, ItemRect, i, DrawItemState.Default, this.ForeColor, this.BackColor));
                            }
                        r.Complement(ItemRect);
                        }
                    }
                }

            // The base call raises the Paint event for any handlers that draw on top.
            base.OnPaint(e);
            }
        }
    }
