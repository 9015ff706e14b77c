using System;
using System.Drawing;
using System.Windows.Forms;


namespace Bentley.ClashDetection
{
    /// <summary>
    /// Defines a type of CriteriaListBox that can act as a sink, namely that it can serve as the target of drag/drop operations.
    /// This listbox is associated with an element set control panel.
    /// </summary>
    internal class SinkCriteriaListBox : CriteriaListBox
    {
        ElementSetControl m_Parent;

        private string m_Instructions;

        /// <summary>
        /// Helper method for choosing between two drag drop effects, namely DragDropEffects.Move and DragDropEffects.Copy.
        /// </summary>
        /// <param name="e">Transient Drag/drop event args</param>
        private void SelectDragEffect(DragEventArgs e)
        {
            // Each flag is tested on its own because AllowedEffect can combine several effects at
            // once.
            bool isMoveAllowed = (((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) ? true : false);
            bool isCopyAllowed = (((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) ? true : false);

            // Key state 8 indicates the CTRL key
            if ((8 == (e.KeyState & 8)) && isCopyAllowed)
                e.Effect = DragDropEffects.Copy;
            else if (isMoveAllowed)
                e.Effect = DragDropEffects.Move;
            else if (isCopyAllowed)
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Helper method for retrieving dragdrop data.
        /// </summary>
        /// <param name="e">The associated data object</param>
        /// <returns>The data in CriteriaList form; null if no data</returns>
        private CriteriaList GetCriteriaData(System.Windows.Forms.IDataObject e)
        {
            // A drop from anywhere else, such as plain text, carries no CriteriaList, so callers
            // get null and reject it.
            if (!e.GetDataPresent(typeof(CriteriaList)))
                return null;

            return (CriteriaList)(e.GetData(typeof(CriteriaList)));
        }

        /// <summary>
        /// Keyboard message loop for cut, paste, and delete.
        /// </summary>
        /// <param name="e">The message</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Delete needs no modifier key, while X and V act only together with Ctrl.
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    {
                        if (this.CanDelete())
                            this.Delete(this, e);
                    }
                    break;

                case Keys.X:
                case Keys.V:
                    {
                        switch (e.KeyCode)
                        {
                            case Keys.X:
                                if (e.Control && this.CanCut())
                                    this.Cut(this, e);
                                break;

                            case Keys.V:
                                if (e.Control && this.CanPaste())
                                    this.Paste(this, e);
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Signalled when a drag/drop event enters an area eligible as a drop target.
        /// </summary>
        /// <param name="e">The event</param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            // The drop is rejected at entry when the payload is not criteria, or when every item
            // in it is already in this set.
            CriteriaList payload = GetCriteriaData(e.Data);

            if (null == payload)
                e.Effect = DragDropEffects.None;
            else
            {
                ElementSetControl parent = m_Parent;

                // CanAddToSet is false for an empty payload too, so an empty drag never shows a
                // drop cursor.
                if (!parent.CreatorPanel.CanAddToSet(parent.Id, payload))
                    e.Effect = DragDropEffects.None;
                else
                    this.SelectDragEffect(e);
            }
        }

        /// <summary>
        /// Signalled when a (move/copy) drag/drop operation completes.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragDrop(DragEventArgs e)
        {
            CriteriaList payload = GetCriteriaData(e.Data);

            if (null != payload)
            {
                ElementSetControl parent = m_Parent;

                // AddToSet skips criteria already in the set, so dropping duplicates adds nothing.
                parent.CreatorPanel.AddToSet(parent.Id, payload);
            }
        }

        /// <summary>
        /// Signalled when a drag and drop operation passes over the control.
        /// </summary>
        /// <param name="e">The eventargs</param>
        protected override void OnDragOver(DragEventArgs e)
        {
            // A None effect set on entry is left alone here, so a rejected payload stays rejected
            // while the Ctrl key toggles copy and move for accepted ones.
            if (System.Windows.Forms.DragDropEffects.None != e.Effect)
                this.SelectDragEffect(e);
        }

        /// <summary>
        /// Signalled check for "move" semantics -- which is a Cut. That is, we complete a move action by removing the source material.
        /// Using these move semantics, we can have files "cut" from one folder and "pasted"/moved to another without the need for copy and delete.
        /// </summary>
        /// <param name="draggedItems">The dragged items</param>
        /// <param name="result">The result of the drag drop operation</param>
        protected override void DragCleanUp(CriteriaList draggedItems, DragDropEffects result)
        {
            // Only a completed move removes the dragged items from this set. A copy or a cancelled
            // drag leaves the set unchanged.
            if (System.Windows.Forms.DragDropEffects.Move == result)
            {
                ElementSetControl parent = m_Parent;

                parent.CreatorPanel.RemoveFromSet(parent.Id, draggedItems);
            }
        }

        /// <summary>
        /// Signalled when a paint message is generated.
        /// Used to decorates list control with text when no content is displayed.
        /// </summary>
        /// <param name="e">The event</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The instruction text is drawn only while the list is empty.
            if (0 >= this.Items.Count)
            {
                StringFormat format = new StringFormat();
                Font messageFont;
                SolidBrush brush;

                format.Alignment = StringAlignment.Center;
                messageFont = new Font(this.Font, FontStyle.Italic);
                brush = new SolidBrush(SystemColors.GrayText);

                // Constrain message size to size of control
                {
                    SizeF aSize = e.Graphics.MeasureString(this.m_Instructions, messageFont);
                    Size reservedSize = aSize.ToSize();
                    Point anchorPoint;
                    RectangleF anchorTarget;

                    // Adds 4 pixels of padding on each side around the measured text.
                    reservedSize.Width += 8;
                    reservedSize.Height += 8;

                    // Anchor at center point.
                    {
                        Rectangle container = base.ClientRectangle;
                        Rectangle bounds = base.ClientRectangle;
                        // Centres the text box. For example, a 200-pixel-wide client area and a
                        // 120-pixel-wide box give X = 40.
                        var pt = new Point((bounds.Width - reservedSize.Width)/2, (container.Height - reservedSize.Height)/2);

                        anchorPoint = pt;

                        // When the control is smaller than the text, the offset would be negative.
                        // It is clamped to 0 so the text starts at the top-left corner instead of
                        // off-screen.
                        if (0 > anchorPoint.X)
                            anchorPoint.X = 0;

                        if (0 > anchorPoint.Y)
                            anchorPoint.Y = 0;
                    }

                    anchorTarget = new Rectangle(anchorPoint, reservedSize);

                    e.Graphics.DrawString(this.m_Instructions, messageFont, brush, anchorTarget);
                }
            }
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="parent">The parent element set control panel</param>
        /// <exception cref="System.ArgumentException" />
        public SinkCriteriaListBox(ElementSetControl parent)
        {
            this.m_Parent = parent;
            // If any setup step throws, the finally block disposes the half-built control before
            // the exception propagates.
            bool success = false;
			
			try
		    {
                // Register this as a target for dragdrop operations
				this.AllowDrop = true;
				this.DragAction = DragDropEffects.Copy | DragDropEffects.Move;

                this.m_Instructions = Utility.GetLocalizedString("Text_DragDropInstructions");
                // User painting starts on because a new list is empty and must show the
                // instructions.
                this.SetStyle(ControlStyles.UserPaint, true);

				success = true;
			}
			finally
			{
				if (!success)
					this.Dispose(true);
			}
		}

        /// <summary>
        /// Loads the given criteria list into the list control.
        /// </summary>
        /// <param name="list">The source criteria</param>
        /// <param name="cache">The cache</param>
        public void LoadFrom(CriteriaList list, CriteriaItemCache cache)
        {
            this.BeginUpdate();
            // Items are rebuilt between BeginUpdate and EndUpdate so the list repaints once, not
            // once per item.
            this.Items.Clear();

            foreach (Criteria c in list)
                this.Items.Add(cache.GetItem(c));

            // Custom painting stays on only while the list is empty. A filled list goes back to
            // standard drawing.
            this.SetStyle(ControlStyles.UserPaint, (0 == this.Items.Count));
            this.EndUpdate();
        }

        /// <summary>
        /// Pasting adds only the clipboard criteria not already in this set.
        /// </summary>
        public void Paste(object sender, EventArgs e)
        {
            if (this.CanPaste())
            {
                var parent = this.m_Parent;
                parent.CreatorPanel.AddToSet(parent.Id, this.GetCriteriaData(Clipboard.GetDataObject()));
            }
        }

        public void Cut(object sender, EventArgs e)
        {
            if (this.CanCut())
            {
                // The selection goes to the clipboard before it is removed, so Cut is a copy
                // followed by a delete.
                Clipboard.SetDataObject(this.GetSelectedCriteria());
                this.Delete(sender, e);
            }
        }

        public void Delete(object sender, EventArgs e)
        {
            if (this.CanDelete())
            {
                var parent = this.m_Parent;
                parent.CreatorPanel.RemoveFromSet(parent.Id, this.GetSelectedCriteria());
            }
        }

        public void Clear(object sender, EventArgs e)
        {
            if (this.CanClear())
            {
                var parent = this.m_Parent;
                // Removes every criterion in the list, not just the selected ones.
                parent.CreatorPanel.RemoveFromSet(parent.Id, this.GetCriteria());
            }
        }

        /// <summary>
        /// Determines whether the listbox can paste into it.
        /// </summary>
        /// <returns>true if can paste</returns>
        public bool CanPaste()
        {
            // Only clipboard content of type CriteriaList can be pasted. Anything else disables
            // paste.
            var payload = this.GetCriteriaData(Clipboard.GetDataObject());
            if (null == payload)
                return false;

            var parent = this.m_Parent;
            return parent.CreatorPanel.CanAddToSet(parent.Id, payload);
        }

        /// <summary>
        /// Determines whether the listbox can cut text from it.
        /// </summary>
        /// <returns>true if can cut</returns>
        public bool CanCut()
        {
            return 0 < this.SelectedItems.Count;
        }

        /// <summary>
        /// Determines whether the listbox can delete text from it.
        /// </summary>
        /// <returns>true if can delete</returns>
        public bool CanDelete()
        {
            return 0 < this.SelectedItems.Count;
        }

        /// <summary>
        /// Determines whether the listbox can clear the selected text.
        /// </summary>
        /// <returns>true if can clear</returns>
        public bool CanClear()
        {
            return 0 < this.Items.Count;
        }
    }
}
