/*
 * List box that lets the user drag an item to a new position and reports the move through events
 * without reordering Items itself. A left press over an item records that item and raises
 * DragDropBegin, which can cancel the drag. If the drag goes ahead, the control arms a box of the
 * system drag size around the press point. While the pointer is outside that box, mouse-move
 * messages are consumed to track an insertion gap and repaint the red insertion line after each
 * paint. Releasing outside the box turns the gap into a DragDropMove event, and CancelDrag then
 * clears all drag state and the cursor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.Enums;
using Bentley.UI.Controls;
using Bentley.Logging;

namespace Bentley.EC.Controls
    {
    public class DragDropHtmlListBox : HtmlListBox
        {
        /// <summary>
        /// Index of the pressed item that may be dragged, or -1 when no drag is pending.
        /// </summary>
        private int m_itemDrag  = -1;
        /// <summary>
        /// Gap index currently marked: n means above item n, Items.Count means below the last item,
        /// and -1 means no gap is shown.
        /// </summary>
        private int m_itemOver = -1;

        /// <summary>
        /// Drag threshold box centred on the press point; Rectangle.Empty means no drag is armed.
        /// </summary>
        private Rectangle m_dragBox;

        public delegate void MoveEventHandler (object sender, DragDropEventArgs e);
        public delegate void BeginDragEventHandler (object sender, DragDropEventArgs e);


        public event MoveEventHandler DragDropMove;
        public event BeginDragEventHandler DragDropBegin;

        /// <summary>
        /// OldIndex is the pressed item; NewIndex is -1 for DragDropBegin and the gap index for
        /// DragDropMove; Cancel is read only after DragDropBegin.
        /// </summary>
        public class DragDropEventArgs : EventArgs
            {
            private int m_oldIndex = -1;
            private int m_newIndex = -1;
            private bool m_cancel = false;

            public DragDropEventArgs (int oldIndex, int newIndex)
                {
                m_oldIndex = oldIndex;
                m_newIndex = newIndex;
                }

            public int OldIndex
                {
                get { return m_oldIndex; }
                }

            public int NewIndex
                {
                get { return m_newIndex; }
                }

            public bool Cancel
                {
                get { return m_cancel; }
                set { m_cancel = value; }
                }
            }



        public DragDropHtmlListBox ()
            {
            }

        protected override void WndProc (ref Message m)
            {
            if (m.Msg == (int)WindowMessages.MouseMove)
                {
                // Uses the current cursor position rather than the coordinates carried in the
                // message.
                Point p = PointToClient (new Point (MousePosition.X, MousePosition.Y));

                // Gap tracking needs at least two items and an armed drag box that the pointer has
                // left.
                if (this.Items.Count > 1 &&
                    m_dragBox != Rectangle.Empty && !m_dragBox.Contains (p))
                    {
                    Cursor = Cursors.Hand;

                    int overIndex = IndexFromPoint (p);

                    if (overIndex != -1)
                        {
                        // The gap is clamped to at least 1, so no gap is ever placed above the
                        // first item. Example with 20-pixel rows from y = 0: y = 50 is over item
                        // 2, and 50 > 40 + 10 moves the gap to 3, below item 2.
                        overIndex = Math.Max (1, overIndex);

                        Rectangle r = GetItemRectangle (overIndex);
                        if (p.Y > r.Top + r.Height / 2)
                            ++overIndex;
                        }

                    // An unchanged gap swallows the message without repainting.
                    if (m_itemOver == overIndex)
                        return;

                    // Invalidating the old and new 8-pixel strips makes the paint branch erase the
                    // old line and draw the new one.
                    if (m_itemOver != -1)
                        Invalidate (GetInsertionRectangle (m_itemOver));

                    if (overIndex != -1)
                        Invalidate (GetInsertionRectangle (overIndex));

                    m_itemOver = overIndex;
                    // Returning without calling the base class keeps these mouse moves from the
                    // list box while a drag is tracked.
                    return;
                    }

                // disallow mouse capturing, needed to let the thumb do it's job
                IntPtr h = Bentley.UI.Controls.WinForms.User32.GetCapture ();
                // Any other mouse move is dropped while GetCapture reports this control's handle,
                // and is passed to the base class otherwise.
                if (h != IntPtr.Zero && h.Equals (this.Handle))
                    return;
                }

            if (m.Msg == (int)WindowMessages.Paint)
                {
                // The line is drawn after the base paint, through its own Graphics, so it stays on
                // top of the items.
                base.WndProc (ref m);

                if (m_itemOver != -1)
                    {
                    Rectangle r = GetInsertionRectangle (m_itemOver);
                    // Y is the middle of the strip: a strip at top 36 with height 8 gives 36 + (8
                    // + 1) / 2 = 40, which is the item boundary.
                    DrawInsertionLine (r.Left, r.Right, r.Top + (r.Height + 1) / 2);
                    }
                return;
                }

            base.WndProc (ref m);
            }

        protected override void OnMouseDown (MouseEventArgs e)
            {
            base.OnMouseDown (e);

            // Every press first disarms any earlier drag, including presses with other buttons.
            m_dragBox = Rectangle.Empty;
            m_itemDrag = -1;

            if (e.Button == MouseButtons.Left)
                {
                if (this.Items.Count > 0)
                    m_itemDrag = IndexFromPoint (e.X, e.Y);

                if (m_itemDrag != -1)
                    {
                    if (DragDropBegin != null)
                        {
                        DragDropEventArgs ee = new DragDropEventArgs (m_itemDrag, -1);

                        // A handler that sets Cancel stops the drag before the drag box is armed.
                        DragDropBegin (this, ee);
                        if (ee.Cancel)
                            {
                            CancelDrag ();
                            return;
                            }
                        }

                    Size s = SystemInformation.DragSize;
                    // With a drag size of 4 by 4, a press at (100, 50) arms the box (98, 48, 4,
                    // 4); tracking starts only once the pointer leaves it.
                    m_dragBox = new Rectangle (new Point (e.X - s.Width / 2, e.Y - s.Height / 2), s);
                    }
                }
            }

        protected override void OnMouseUp (MouseEventArgs e)
            {
            base.OnMouseUp (e);

            if (this.Items.Count > 1 && m_itemDrag != -1 &&
                m_dragBox != Rectangle.Empty && !m_dragBox.Contains (new Point (e.X, e.Y)))
                {
                int overIndex = IndexFromPoint (e.X, e.Y);

                if (overIndex != -1)
                    {
                    overIndex = Math.Max (1, overIndex);

                    Rectangle r = GetItemRectangle (overIndex);
                    if (e.Y > r.Top + r.Height / 2)
                        ++overIndex;

                    // Dragging item 2 onto gap 2 or gap 3 would leave the order unchanged, so no
                    // DragDropMove is raised for those gaps.
                    if (m_itemDrag != overIndex && m_itemDrag != overIndex - 1)
                        {
                        if (DragDropMove != null)
                            DragDropMove (this, new DragDropEventArgs (m_itemDrag, m_itemDrag > overIndex ? overIndex : overIndex));
                        }
                    // Repainting the whole list removes the insertion line.
                    this.Invalidate ();
                    }
                }

            // Reached on every release, so a plain click also resets the drag state and cursor.
            CancelDrag ();
            }

        private void CancelDrag ()
            {
            m_itemDrag     = -1;
            m_itemOver    = -1;
            m_dragBox   = Rectangle.Empty;

            Cursor = Cursors.Default;
            }

        /// <summary>
        /// Returns an 8-pixel strip centred on the top edge of the given item, or on the bottom
        /// edge of the last item when item equals Items.Count.
        /// </summary>
        private Rectangle GetInsertionRectangle (int item)
            {
            if (item == this.Items.Count)
                {
                Rectangle last = GetItemRectangle (this.Items.Count - 1);
                int left = 0;
                int width = last.Width;
                return new Rectangle (last.Left + left, last.Bottom - 4, width, 8);
                }

            Rectangle r = GetItemRectangle (item);
            int leftt = 0;
            int width2 = r.Width;
            return new Rectangle (r.Left + leftt, r.Top - 4, width2, 8);
            }

        /// <summary>
        /// Draws a red line from X1 to X2 - 1 at Y, with a filled triangle 7 pixels long and 8
        /// pixels tall at each end, each pointing inward.
        /// </summary>
        private void DrawInsertionLine (int X1, int X2, int Y)
            {
            using (Graphics g = CreateGraphics ())
                {
                g.DrawLine (Pens.Red, X1, Y, X2 - 1, Y);

                Point[] p1 = new Point [] { new Point (X1, Y - 4), new Point (X1 + 7, Y), new Point (X1, Y + 4) };
                Point[] p2 = new Point [] { new Point (X2, Y - 4), new Point (X2 - 7, Y), new Point (X2, Y + 4) };

                g.FillPolygon (Brushes.Red, p1);
                g.FillPolygon (Brushes.Red, p2);
                }
            }
        }
    }
