/*
 * Extends the criteria list box into an editable view of one element set. Drops and pastes of a
 * CriteriaList add criteria, while Delete, Cut, Clear and a finished move-drag remove them. Every
 * change goes out through the parent ElementSetControl's creator panel as key-ins, so the list's
 * own items change only when LoadFrom is called. When the list is empty, user painting draws a
 * centered gray hint instead, and LoadFrom turns that painting on or off by item count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ClashDetection;
using Bentley.MicroStation.WinForms.Controls;
using Bentley.MicroStation.WinForms;

namespace Bentley.ClashDetection
    {
    internal class SinkCriteriaListBox : CriteriaListBox
        {
        private ElementSetControl m_Parent;

        /// <summary>
        /// Localized hint that OnPaint draws while the list has no items.
        /// </summary>
        private string m_Instructions;

        /// <summary>
        /// Picks from the effects the source allows: Copy when Ctrl is held (KeyState bit 8) and
        /// copy is allowed, otherwise Move if allowed, then Copy, else None. With Copy|Move
        /// allowed, a plain drag moves and a Ctrl-drag copies.
        /// </summary>
        private void SelectDragEffect(DragEventArgs e)
            {
            // Is copy allowed?
            bool copy = (0 == ((int) DragDropEffects.Copy & (int) e.AllowedEffect)) ? false : true;
            // Is move allowed?
            bool move = (0 == ((int) DragDropEffects.Move & (int) e.AllowedEffect)) ? false : true;
            if ((copy) && (0 != (e.KeyState & 8)))
                {
                // If control is held, use copy if allowed
                e.Effect = DragDropEffects.Copy;
                }
            else if (move)
                {
                // Prefer move
                e.Effect = DragDropEffects.Move;
                }
            else if (copy)
                {
                // Fall back to copy
                e.Effect = DragDropEffects.Copy;
                }
            else
                {
                // Neither is allowed
                e.Effect = DragDropEffects.None;
                }
            }

        /// <summary>
        /// Returns null when the data holds no CriteriaList, and callers treat that as nothing to
        /// accept.
        /// </summary>
        private CriteriaList GetCriteriaData(System.Windows.Forms.IDataObject e)
            {
            if (!e.GetDataPresent(typeof(CriteriaList))) return null;
            else return (CriteriaList) e.GetData(typeof(CriteriaList));
            }

        /// <summary>
        /// Delete removes the selection, Ctrl+V pastes and Ctrl+X cuts, each only when its Can
        /// check passes.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
            {
            base.OnKeyDown(e);
            Keys key = e.KeyCode;
            if (Keys.Delete == key)
                {
                if (CanDelete()) Delete(this, e);
                }
            else if (Keys.V == key)
                {
                if (e.Control)
                    {
                    if (CanPaste()) Paste(this, e);
                    }
                }
            else if (Keys.X == key)
                {
                if (e.Control)
                    {
                    if (CanCut()) Cut(this, e);
                    }
                }            
            }

        /// <summary>
        /// Refuses the drop when the data carries no criteria or every criterion is already in this
        /// set.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
            {
            CriteriaList list = GetCriteriaData(e.Data);
            if (null == list)
                {
                e.Effect = DragDropEffects.None;
                return;
                }

            ElementSetControl parent = m_Parent;
            if (!parent.CreatorPanel.CanAddToSet(parent.Id, list))
                {
                e.Effect = DragDropEffects.None;
                return;
                }
            SelectDragEffect(e);
            }

        /// <summary>
        /// AddToSet skips criteria already in the set, so a list that overlaps the set adds only
        /// its new entries.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
            {
            CriteriaList list = GetCriteriaData(e.Data);
            if (null != list)
                {
                ElementSetControl parent = m_Parent;
                parent.CreatorPanel.AddToSet(parent.Id, list);
                }
            }

        /// <summary>
        /// A drag refused on entry stays None here. An accepted drag is re-evaluated on every move,
        /// so pressing or releasing Ctrl switches between copy and move.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
            {
            if (DragDropEffects.None == e.Effect) return;
            SelectDragEffect(e);
            }

        /// <summary>
        /// Takes the items dragged out of this list and the drag's final effect. A Move removes
        /// those items from this set, so they remain only where they were dropped; a Copy leaves
        /// this set as it was.
        /// </summary>
        protected override void DragCleanUp(CriteriaList draggedItems, DragDropEffects result)
            {
            // If the drag completed as a move operation, do a cleanup
            if (DragDropEffects.Move == result)
                {
                ElementSetControl parent = m_Parent;
                parent.CreatorPanel.RemoveFromSet(parent.Id, draggedItems);
                }
            }

        protected override void OnPaint(PaintEventArgs e) 
            {
            // Don't forget base implementation
            base.OnPaint(e);
            // Normal drawing comes first; the hint is drawn only when the list is empty.
            if (0 < Items.Count) return;
            
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            
            Font font = new Font(Font, FontStyle.Italic);
            SizeF measurement = e.Graphics.MeasureString(m_Instructions, font);
            Size offset = new System.Drawing.Size((int) measurement.Width, (int) measurement.Height);
            offset.Width += 8;
            offset.Height += 8;
            // Centers the text plus an 8-pixel margin in the client area. A 200x100 client and a
            // 120x15 measurement give a 128x23 box at (36, 38). A client smaller than the box
            // would give a negative offset, so it is clamped to 0.
            Point offsetPoint = new Point((ClientRectangle.Width - offset.Width) / 2, (ClientRectangle.Height - offset.Height) / 2);
            if (0 > offsetPoint.X) offsetPoint.X = 0;
            if (0 > offsetPoint.Y) offsetPoint.Y = 0;
            Brush brush = new SolidBrush(SystemColors.GrayText);
            Rectangle rect = new System.Drawing.Rectangle(offsetPoint, offset);
            RectangleF rectF = rect;
            e.Graphics.DrawString(m_Instructions, font, brush, rectF);
            }

        public SinkCriteriaListBox(ElementSetControl parent)
            {
            m_Parent = parent;            
            bool ok = false;
            try 
                {
                // Accepts drops and offers both copy and move for drags started here.
                AllowDrop = true;
                DragAction = DragDropEffects.Copy | DragDropEffects.Move;
                m_Instructions = Utility.GetLocalizedString("Text_DragDropInstructions");
                // UserPaint starts on because a new list is empty, so the hint shows straight
                // away.
                SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
                ok = true;
                }
            finally
                {
                if (!ok) Dispose(true);
                }
            }

        public void LoadFrom(CriteriaList list, CriteriaItemCache cache)
            {
            // BeginUpdate and EndUpdate hold back repainting while the items are rebuilt, one
            // cache item per criterion.
            BeginUpdate();
            Items.Clear();
            foreach (Criteria criteria in list)
                {
                Items.Add(cache.GetItem(criteria));
                }
            // UserPaint stays on only for an empty list, so the hint appears exactly when there is
            // nothing to show.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, (0 == Items.Count) ? true : false);
            EndUpdate();
            }

        public void Paste(object sender, EventArgs e)
            {
            // CanPaste makes sure the clipboard holds a CriteriaList with at least one new
            // criterion before adding it.
            if (!CanPaste()) return;
            ElementSetControl parent = m_Parent;
            parent.CreatorPanel.AddToSet(parent.Id, GetCriteriaData(Clipboard.GetDataObject()));
            }

        public void Cut(object sender, EventArgs e)
            {
            if (!CanCut()) return;
            // Puts the selected criteria on the clipboard, then removes them from the set through
            // Delete.
            Clipboard.SetDataObject(GetSelectedCriteria());
            Delete(sender, e);            
            }

        public void Delete(object sender, EventArgs e)
            {
            if (!CanDelete()) return;
            ElementSetControl parent = m_Parent;
            parent.CreatorPanel.RemoveFromSet(parent.Id, GetSelectedCriteria());
            }

        public void Clear(object sender, EventArgs e)
            {
            if (!CanClear()) return;
            ElementSetControl parent = m_Parent;
            // Removes every criterion in the list, not just the selected ones.
            parent.CreatorPanel.RemoveFromSet(parent.Id, GetCriteria());
            }

        /// <summary>
        /// True only when the clipboard holds a CriteriaList with at least one criterion missing
        /// from this set.
        /// </summary>
        public bool CanPaste()
            {
            CriteriaList list = GetCriteriaData(Clipboard.GetDataObject());
            if (null == list) return false;
            ElementSetControl parent = m_Parent;
            return parent.CreatorPanel.CanAddToSet(parent.Id, list);
            }

        public bool CanCut()
            {
            if (0 == SelectedItems.Count) return false;
            return true;
            }

        public bool CanDelete()
            {
            if (0 == SelectedItems.Count) return false;
            return true;
            }

        public bool CanClear()
            {
            if (0 == Items.Count) return false;
            return true;
            }
        }
    }
