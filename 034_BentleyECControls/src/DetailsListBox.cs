/*
 * Owner-drawn list box that paints each DetailsListBoxItem as an optional image next to a title
 * line. When ShowDetails is on, it adds a second details line and uses the large image. When the
 * list is empty, it paints a greyed placeholder message instead. Setting ShowDetails recomputes
 * the fixed row height, and that flag also decides, in both OnDrawItem and GetDetailsBounds, which
 * image is used and whether details are drawn. Mouse moves can select the item under the pointer
 * and put that item's tooltip text on the control, either always or only when its details text
 * would be clipped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.Enums;


namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Listbox with possible details displayed on each item, also supports a separate image list for both small and large images which
    /// is the same as a view switch of a standard Windows ListView
    /// </summary>
    internal class DetailsListBox : ListBox
        {
        #region ItemDisplayingEventArgs class

        /// <summary>
        /// Hands the item about to be drawn to ItemDisplaying handlers; it is the same object
        /// OnDrawItem goes on to read, so changes made through it show in that draw.
        /// </summary>
        internal class ItemDisplayingEventArgs : EventArgs
            {
            public ItemDisplayingEventArgs (DetailsListBoxItem item)
                {
                m_item = item;
                }

            public DetailsListBoxItem Item
                {
                get { return m_item; }
                }
            private DetailsListBoxItem m_item;
            }

        #endregion

        #region ItemDisplayingEventHandler delegate definition

        internal delegate void ItemDisplayingEventHandler (object sender, ItemDisplayingEventArgs e);

        #endregion

        #region ItemDisplaying event

        /// <summary>
        /// Raised from OnDrawItem through OnItemDisplaying, and only for items whose small and
        /// large images are both null, so it fires again on every repaint of such an item.
        /// </summary>
        public event ItemDisplayingEventHandler ItemDisplaying;

        #endregion

        #region Member variables

        private Font m_titleFont = ControlDefaults.Font;
        private Font m_detailsFont = ControlDefaults.Font;
        private Color m_titleColor = SystemColors.ControlText;
        private Color m_detailsColor = SystemColors.GrayText;
        private bool m_showDetails;
        /// <summary>
        /// Pixels added to both height candidates in the ShowDetails setter.
        /// </summary>
        private int m_highlightBorder = 2;
        /// <summary>
        /// Backs HoverSelection; when true, OnMouseMove selects whichever item is under the
        /// pointer.
        /// </summary>
        private bool m_hover;
        /// <summary>
        /// One tooltip shared by the whole control; OnMouseMove swaps its text as the pointer
        /// crosses items, and its Tag keeps the index of the item whose text was last set.
        /// </summary>
        private ToolTip m_toolTip = new ToolTip();
        private bool m_toolTipEnabled = true;
        /// <summary>
        /// When false, the tooltip is set only if IsTextClipped finds the details text wider than
        /// its drawn area.
        /// </summary>
        private bool m_toolTipAlwaysShown = true;

        #endregion

        /// <summary>
        /// Owner-draw fixed mode makes OnDrawItem paint every row at one shared ItemHeight;
        /// assigning ShowDetails runs its setter, so the first ItemHeight is computed from the
        /// default fonts.
        /// </summary>
        public DetailsListBox ()
            {
            DrawMode = DrawMode.OwnerDrawFixed;
            ShowDetails = true;
            m_toolTip.ShowAlways = true;
            }

        #region Property Methods

        /// <summary>
        /// Changing TitleFont or DetailsFont does not recompute ItemHeight; assign ShowDetails
        /// again afterwards to apply the new font heights.
        /// </summary>
        public Font TitleFont
            {
            get { return m_titleFont; }
            set { m_titleFont = value; }
            }

        public Font DetailsFont
            {
            get { return m_detailsFont; }
            set { m_detailsFont = value; }
            }

        public Color TitleColor
            {
            get { return m_titleColor; }
            set { m_titleColor = value; }
            }

        public Color DetailsColor
            {
            get { return m_detailsColor; }
            set { m_detailsColor = value; }
            }

        public bool ShowDetails
            {
            get
                {
                return m_showDetails;
                }

            set
                {
                // The row must fit both the text lines and the image plus border, so ItemHeight
                // takes the larger of the two figures below.
                m_showDetails = value;

                // recalculate item height
                int titleHeight = TitleFont.Height + (m_showDetails ? DetailsFont.Height : 0) + Margin.Vertical + m_highlightBorder;

                // smallImage Height + border + margin.top + margin. bottom + 2 margin.right
                int imageHeight = (m_showDetails ? 32 : 16) + m_highlightBorder + 2 + 2;
                // Example with both fonts 13 pixels high and a vertical margin of 6: details on
                // gives max(13 + 13 + 6 + 2 = 34, 32 + 2 + 2 + 2 = 38) = 38; details off gives
                // max(13 + 6 + 2 = 21, 16 + 6 = 22) = 22.
                ItemHeight = Math.Max(titleHeight, imageHeight);
                }
            }

        
        public bool HoverSelection
            {
            get { return m_hover; }
            set { m_hover = value; }
            }

        public bool ToolTipEnabled
            {
            get { return m_toolTipEnabled; }
            set { m_toolTipEnabled = value; }
            }

        public bool ToolTipAlwaysShown
            {
            get { return m_toolTipAlwaysShown; }
            set { m_toolTipAlwaysShown = value; }
            }

        #endregion

        #region Mouse Event handlers

        /// <summary>
        /// Runs on every mouse move; tooltip text is reassigned only when it differs from the
        /// hovered item's ToolTip, so moving within one item leaves the tooltip alone.
        /// </summary>
        protected override void OnMouseMove (MouseEventArgs e)
            {
            base.OnMouseMove (e);

            int itemIndex = IndexFromPoint (e.X, e.Y);

            if (itemIndex != -1)
                {
                // Every entry in Items must be a DetailsListBoxItem, since the cast result is used
                // without a null check.
                DetailsListBoxItem item = Items [itemIndex] as DetailsListBoxItem;

                // change selection if hover is enabled
                if (HoverSelection && item != SelectedItem)
                    SelectedItem = item;

                if (ToolTipEnabled && m_toolTip.GetToolTip (this) != item.ToolTip)
                    {
                    // With ToolTipAlwaysShown off, the hovered item's details text is measured
                    // with DetailsFont against the width OnDrawItem gives it.
                    if (ToolTipAlwaysShown || IsTextClipped (itemIndex, item.Details))
                        {
                        // Active is set alongside the text; the Tag records which row the text
                        // belongs to.
                        m_toolTip.SetToolTip (this, item.ToolTip);
                        m_toolTip.Active = true;
                        m_toolTip.Tag = itemIndex;
                        }
                    else
                        m_toolTip.SetToolTip (this, null);
                    }
                }
            else
                m_toolTip.SetToolTip (this, null);
            }

        protected override void OnMouseLeave (EventArgs e)
            {
            base.OnMouseLeave (e);

            // Clearing on leave means that re-entering the same item sets its text again, because
            // GetToolTip no longer matches.
            m_toolTip.SetToolTip (this, null);
            }

        #endregion

        #region Drawing

        /// <summary>
        /// Paints one row inside e.Bounds in this order: background, selection box, top and bottom
        /// lines, ItemDisplaying, image, title, then details.
        /// </summary>
        protected override void OnDrawItem (DrawItemEventArgs e)
            {
            // Avoids indexing Items when the list is empty; the empty-state text is painted by
            // PaintNoResults after the paint message instead.
            if (Items.Count <= 0)
                return;

            DetailsListBoxItem item = Items [e.Index] as DetailsListBoxItem;

            int left = e.Bounds.Left + Margin.Left;

            // erase background
            e.Graphics.FillRectangle (SystemBrushes.Window, e.Bounds);

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                // The selection box starts at the left margin, spans the width minus the
                // horizontal margin, and is inset 2 pixels at top and bottom.
                Rectangle rect = new Rectangle (left, e.Bounds.Top + 2, e.Bounds.Width - Margin.Horizontal, e.Bounds.Height - 4);

                using (SolidBrush backBrush = new SolidBrush (Color.FromArgb (203, 225, 252)))
                    e.Graphics.FillRectangle (Brushes.LemonChiffon, rect);

                using (Pen pen = new Pen (Color.FromArgb (0, 84, 227)))
                    e.Graphics.DrawRectangle (pen, rect);
                }

            // top border
            e.Graphics.DrawLine (SystemPens.GradientInactiveCaption, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);
            // bottom border
            e.Graphics.DrawLine (SystemPens.GradientInactiveCaption, e.Bounds.X, e.Bounds.Bottom, e.Bounds.X + e.Bounds.Width, e.Bounds.Bottom);

            // Raised before the image is read, so an image a handler sets on the item is drawn in
            // this same call.
            OnItemDisplaying (item);

            // GetDetailsBounds repeats this image choice and the left offsets below, so its
            // rectangle lines up with the drawn details.
            Image image = ShowDetails ? item.LargeImage : item.SmallImage;
            if (image != null)
                {
                left += Margin.Left;
                // Centres the image vertically: a 38-pixel row with a 32-pixel image gives top =
                // (38 - 32) / 2 = 3.
                int top = (e.Bounds.Height - image.Height) / 2;

                e.Graphics.DrawImage (image, left, e.Bounds.Top + top);
                left += image.Width + Margin.Left;
                }

            StringFormat strFormat = new StringFormat ();
            strFormat.Alignment = StringAlignment.Near;
            strFormat.LineAlignment = StringAlignment.Near;
            // Text that does not fit is cut at a word boundary and ends with an ellipsis.
            strFormat.Trimming = StringTrimming.EllipsisWord;

            // draw title
            Rectangle titleRect = new Rectangle (left, e.Bounds.Y + Margin.Top + 1, e.Bounds.Right - left - Margin.Right, TitleFont.Height);
            // The title sits one pixel below the top margin, is one TitleFont line tall, and ends
            // at the right margin.
            using (SolidBrush titleBrush = new SolidBrush (TitleColor))
                e.Graphics.DrawString (item.Title, TitleFont, titleBrush, titleRect, strFormat);

            // draw details if needed
            if (ShowDetails)
                {
                // The details line is anchored to the row's bottom edge, one DetailsFont line
                // above the bottom margin, while the title stays anchored to the top.
                Rectangle textRect = new Rectangle (left, e.Bounds.Bottom - DetailsFont.Height - Margin.Bottom, e.Bounds.Right - left - Margin.Right, DetailsFont.Height);
                using (SolidBrush textBrush = new SolidBrush (DetailsColor))
                    e.Graphics.DrawString (item.Details, DetailsFont,
                                           textBrush,
                                           textRect,
                                           strFormat);
                }
            }

        /// <summary>
        /// The base class finishes the paint message first, so the placeholder text lands on top of
        /// what the list box painted.
        /// </summary>
        protected override void WndProc (ref Message m)
            {
            if ((WindowMessages)m.Msg == WindowMessages.Paint)
                {
                base.WndProc (ref m);

                PaintNoResults ();
                }
            else
                base.WndProc (ref m);
            }

        private void PaintNoResults ()
            {
            if (Items.Count != 0)
                return;

            // The Graphics is created from the window handle outside the normal paint arguments,
            // so it is disposed explicitly below.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd (Handle);
            // Text starts 5 pixels from the left and half a font height down, spanning the client
            // area.
            Rectangle rect = new Rectangle (5, Font.Height / 2, ClientRectangle.Width, ClientRectangle.Height);
            StringFormat sf = new StringFormat ();
            sf.LineAlignment = StringAlignment.Near;
            sf.Alignment = StringAlignment.Near;
            // Outside the designer the text comes from the localized strings; in the designer a
            // fixed string is shown.
            ControlPaint.DrawStringDisabled (g, !DesignMode ? LocalizedStrings.DetailsListBox_NoItemsFound : "No items found", Font, BackColor, rect, sf);
            g.Dispose ();
            }

        /// <summary>
        /// Rebuilds, from GetItemRectangle, the details rectangle that OnDrawItem uses for item i;
        /// returns Rectangle.Empty when details are hidden.
        /// </summary>
        private Rectangle GetDetailsBounds (int i)
            {
            Rectangle bounds = GetItemRectangle (i);
            DetailsListBoxItem item = Items [i] as DetailsListBoxItem;

            int left = bounds.Left + Margin.Left;

            Image image = ShowDetails ? item.LargeImage : item.SmallImage;
            // Matches OnDrawItem, which adds the left margin once before the image and once after
            // it.
            if (image != null)
                left += Margin.Left + image.Width + Margin.Left;

            if (ShowDetails)
                return new Rectangle (left, bounds.Bottom - DetailsFont.Height - Margin.Bottom, bounds.Right - left - Margin.Right, DetailsFont.Height);

            return Rectangle.Empty;
            }

        /// <summary>
        /// When ShowDetails is false, the bounds are empty, so any details text that measures wider
        /// than one pixel counts as clipped.
        /// </summary>
        private bool IsTextClipped (int index, string text)
            {
            Rectangle detailsBounds = GetDetailsBounds (index);

            int textWidth = TextRenderer.MeasureText (text, DetailsFont).Width;

            // Allows one extra pixel: with a 200-pixel area, text measuring 201 is not clipped but
            // 202 is.
            return textWidth > detailsBounds.Width + 1;
            }

        /// <summary>
        /// Derived classes can override this to change when ItemDisplaying fires; the base raises
        /// it only when the item has no image of either size.
        /// </summary>
        protected virtual void OnItemDisplaying (DetailsListBoxItem item)
            {
            if (item.SmallImage == null && item.LargeImage == null && ItemDisplaying != null)
                ItemDisplaying (this, new ItemDisplayingEventArgs (item));
            }

        #endregion

        private void InitializeComponent ()
            {
            this.SuspendLayout ();
            this.ResumeLayout (false);
            }
        }
    }
